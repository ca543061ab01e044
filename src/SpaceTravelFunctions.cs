/*
 * Runs one space-travel tracing round on top of TracingGameBase. CreateShape shows the shape's
 * picture and then builds the shape, and OnShapeComplete auto-traces each remaining part of a
 * compound shape. Once every part is done, PlayOnCompleteSeq plays the celebration. It then starts
 * NextShape, which advances selectedShapeID and either builds the next shape or ends the game.
 */
using System.Collections;
using UnityEngine;
using IndieStudio.EnglishTracingBook.Game;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The very high execution order makes Unity run this component's Start after scripts that have a
/// lower order.
/// </summary>
[DefaultExecutionOrder(1000000)]
public class SpaceTravelFunctions : TracingGameBase
{
    [SerializeField] private HeroObject beeny;
    [SerializeField] private Rainbow rainbow;
    [SerializeField] private Image shapePicture;
    [SerializeField] private Image darkOverlay;
    [SerializeField] private ParticleSystem completedPS;
    [SerializeField] private bool showImageOnComplete = true;

    protected override void Start()
    {
        // This is assigned before base.Start() is called, so the base setup already sees this
        // manager reference.
        ShapesManager.shapesManagerReference = "SShapesManager";
        base.Start();
    }
    public override void OnGameBegin()
    {
        base.OnGameBegin();
        beeny.PlayEnterAnim();
    }
    protected override void CreateShape()
    {
        // The picture is taken from the current shape before base.CreateShape() builds the
        // traceable shape.
        shapePicture.sprite = ShapesManager.GetCurrentShapesManager().GetCurrentShape().picture;
        shapePicture.SetNativeSize();                
        base.CreateShape();
    }
    protected override void OnShapeComplete()
    {
        shape.completed = true;
        bool completed = compoundShape.IsCompleted();
        var compoundShapes = compoundShape.shapes;

        if(shape.completed)
        {
            AudioSources.instance.PlaySFXClip(shape.clip);
        }
        if (completed == false)
        {
            // This is reached while parts remain: the next part comes from GetCurrentShapeIndex
            // and is auto-traced after 1 second. The return below keeps the completion steps from
            // running until the last part is finished.
            shape = compoundShape.shapes[compoundShape.GetCurrentShapeIndex()];
            StartAutoTracing(shape, 1f);
            AudioSources.instance.PlayCorrectSFX();
            return;
        }
        if (handSparkles != null)
        {
            tempEmission.enabled = false;
        }
        DisableHandTracing();
        HideUserTouchHand();

        // The loop variable hides the shape field, so the field keeps pointing at the last traced
        // part.
        foreach(Shape shape in compoundShapes)
        {
            if (hideShapeImageOnComplete)
            {
                shape.content.GetComponent<Image>().enabled = false;
            }            
            shape.animator.SetTrigger("Completed");
        }
        StartCoroutine(PlayOnCompleteSeq());
    }

    public override IEnumerator NextShape()
    {
        // The ID is advanced before the 2 second wait. For example, with letterIndex 3 and
        // totalLettersNumber 4, the game ends once the ID reaches 7.
        ShapesManager.Shape.selectedShapeID++;
        yield return new WaitForSeconds(2f);
        if (ShapesManager.Shape.selectedShapeID == letterIndex + totalLettersNumber)
        {
            UIUtilities.instance.OnGameCompleted();
        }
        else
        {
            CreateShape();
        }
    }

    private IEnumerator PlayOnCompleteSeq()
    {
        var shapePictureAnim = shapePicture.GetComponentInParent<Animator>();
        correctAnswerPS.Play();
        beeny.PlayHeroExcited();
        AudioSources.instance.PlayCompletedSFX();

        // With the picture shown, the steps run about 7.6 seconds in total: a 2 second wait,
        // overlay fades up, spelling and pop, 3 seconds of particles, pop out and fade down, then
        // the rainbow and 2 more seconds. Without the picture, the compound shape's clip plays
        // first and its length sets the wait.
        if (showImageOnComplete == true)
        {
            yield return new WaitForSeconds(2f);
            // This fades the overlay to half opacity over 0.5 seconds, and the fade at the pop out
            // returns it to clear.
            darkOverlay.DOFade(0.5f, 0.5f);
            yield return new WaitForSeconds(0.1f);
            Spell();
            completedPS.Play();
            shapePictureAnim.Play("Pop");
            yield return new WaitForSeconds(2.9f);
            completedPS.Stop();
            yield return new WaitForSeconds(0.1f);
            shapePictureAnim.Play("Pop Out");
            darkOverlay.DOFade(0f, 0.5f);
            yield return new WaitForSeconds(0.5f);
            rainbow.SpawnRainbow(3f);
            yield return new WaitForSeconds(2f);
        }
        else
        {
            AudioSources.instance.PlaySFXClip(compoundShape.audioClip);
            yield return new WaitForSeconds(compoundShape.audioClip.length);
            rainbow.SpawnRainbow(3f);
            yield return new WaitForSeconds(2f);
        }

        StartCoroutine(NextShape());
    }
}
