/*
 * Runs a trace-then-color round on top of TracingGameBase. OnShapeComplete finishes tracing, and
 * for compound shapes only after every part is done. It then starts PlayOnCompleteTracingSeq,
 * which spells the word, plays the rocket transition, destroys the traced shape and shows the
 * coloring task. Clicking the coloring image colors it with the current pencil and runs
 * OnColoringTaskComplete, which leads to NextShape. taskIndex and selectedShapeID advance together
 * there, so each shape gets the coloring task at the same position.
 */
using System.Collections;
using System.Collections.Generic;
using IndieStudio.EnglishTracingBook.Game;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[DefaultExecutionOrder(1000000)]
public class TraceAndColorFunctions : TracingGameBase
{
    [SerializeField] private GameObject wordText;
    [SerializeField] private CustomButton coloringImage;
    [SerializeField] private Animator rocketTransition;
    [SerializeField] private ParticleSystem magicPS;
    [SerializeField] private Rainbow rainbow;
    [SerializeField] private List<ColorTask> coloringTasks;
    /// <summary>
    /// When false, the single traced shape counts as the whole drawing, and compoundShape is read
    /// only to pick the next part.
    /// </summary>
    [SerializeField] private bool isCompoundShape = false;
    private ColorTask currentTask;
    /// <summary>
    /// This advances only in NextShape when another shape follows, so coloringTasks needs at least
    /// as many entries as there are shapes.
    /// </summary>
    private int taskIndex;

    [System.Serializable]
    public class ColorTask
    {
        public string text;
        public Sprite outlineSprite;
        public Sprite fillSprite;
    }
    protected override void Start()
    {
        coloringImage.btn.onClick.AddListener(() => OnColoringImageClicked(coloringImage));
        // Assigned before base.Start() so the base setup sees this manager reference.
        ShapesManager.shapesManagerReference = "SShapesManager";
        base.Start();
    }
    protected override void OnShapeComplete()
    {
        shape.completed = true;
        bool completed;
        List<Shape> compoundShapes;
        if (isCompoundShape == true)
        {
            completed = compoundShape.IsCompleted();
            compoundShapes = compoundShape.shapes;
        }
        else
        {
            completed = true;
            // A list with only the traced shape lets the completion loop below handle both cases
            // the same way.
            compoundShapes = new List<Shape>();
            compoundShapes.Add(shape);
        }
        if (completed == true)
        {
            if (handSparkles != null)
            {
                tempEmission.enabled = false;
            }
            DisableHandTracing();
            HideUserTouchHand();

            foreach (Shape shape in compoundShapes)
            {
                if (hideShapeImageOnComplete)
                {
                    shape.content.GetComponent<Image>().enabled = false;
                }
                shape.animator.SetTrigger("Completed");
            }
            AudioSources.instance.PlayCorrectSFX();
            StartCoroutine(PlayOnCompleteTracingSeq());
        }
        else
        {
            // The compound shape is not yet done, so the next part is picked by
            // GetCurrentShapeIndex and auto-traced after 1 second.
            shape = compoundShape.shapes[compoundShape.GetCurrentShapeIndex()];
            StartAutoTracing(shape, 1f);
            AudioSources.instance.PlayCorrectSFX();
        }
    }

    private IEnumerator PlayOnCompleteTracingSeq()
    {
        yield return new WaitForSeconds(1);
        Spell();
        yield return new WaitForSeconds(1.5f);
        // The repetitive source's volume is set to 1 over 1 second for the rocket sound, and later
        // faded to 0 over 3 seconds.
        AudioManager.instance.SetThemeVolume(AudioManager.instance.RepetitiveAudioSource(), 1f, 1f);
        AudioManager.instance.PlayOneShotRepetitiveSFX();
        rocketTransition.Play("Rocket Transition");
        yield return new WaitForSeconds(1.2f);
        // This runs 1.2 seconds into the transition and removes the first child of shapeParent,
        // the traced shape, so the coloring image can take its place.
        Destroy(shapeParent.GetChild(0).gameObject);        
        yield return new WaitForSeconds(2f);
        AudioManager.instance.SetThemeVolume(AudioManager.instance.RepetitiveAudioSource(), 0f, 3f);
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(PlayColoringSequence());
    }
    private IEnumerator PlayColoringSequence()
    {
        // The color is reset to white so the fill sprite shows uncolored until the player clicks
        // it.
        coloringImage.img.color = Color.white;
        currentTask = coloringTasks[taskIndex];
        coloringImage.anim.Play("Pop");
        yield return new WaitForSeconds(0.1f);
        // The sprite changes 0.1 seconds after the pop animation starts.
        coloringImage.img.sprite = currentTask.fillSprite;
        coloringImage.img.SetNativeSize();
        // This takes the first Image found on child 0 of the fill image or its descendants.
        var outlineImage = coloringImage.img.transform.GetChild(0).GetComponentInChildren<Image>();
        outlineImage.sprite = currentTask.outlineSprite;
        outlineImage.SetNativeSize();
        yield return new WaitForSeconds(0.2f);
        wordText.GetComponent<Animator>().Play("Pop");
        yield return new WaitForSeconds(0.1f);
        wordText.GetComponentInChildren<TextMeshProUGUI>().text = currentTask.text;
        
    }
    private void OnColoringImageClicked(CustomButton btn)
    {
        // Colors the fill with the first color key of the current pencil's gradient.
        coloringImage.img.color = currentPencil.color.colorKeys[0].color;
        UIUtilities.instance.SpawnParticles(magicPS, btn.transform.position);
        AudioSources.instance.PlayCorrectSFX();
        StartCoroutine(OnColoringTaskComplete());                
    }
    private IEnumerator OnColoringTaskComplete()
    {
        // The 5.5 second pause covers the 5.2 seconds of waits below.
        UIUtilities.instance.PauseInteraction(5.5f);        
        yield return new WaitForSeconds(0.2f);
        Spell();
        yield return new WaitForSeconds(2);        
        rainbow.SpawnRainbow(3f);
        yield return new WaitForSeconds(3);
        wordText.GetComponent<Animator>().Play("Pop Out");
        coloringImage.anim.Play("Pop Out");
        StartCoroutine(NextShape());
    }
    public override IEnumerator NextShape()
    {
        ShapesManager.Shape.selectedShapeID++;
        yield return new WaitForSeconds(1f);
        // The 1 second wait follows the pop-out animations. When shapes remain, taskIndex advances
        // before CreateShape so the next coloring task matches the next shape.
        if (ShapesManager.Shape.selectedShapeID == letterIndex + totalLettersNumber)
        {
            UIUtilities.instance.OnGameCompleted();
        }
        else
        {
            taskIndex++;
            CreateShape();
        }
    }
}
