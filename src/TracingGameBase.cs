using System.Collections;
using IndieStudio.EnglishTracingBook.Game;
using UnityEngine;

/// <summary>
/// Base of the tracing exercises over the tracing book. Start finds the scene's ShapesManager by
/// ShapesManager.shapesManagerReference (the subclass sets it first) and opens the book at
/// letterIndex; the exercise plays totalLettersNumber entries from there, each built by
/// CreateShape. The player traces the strokes in order: each stroke's traced event (the player's
/// drag along it) reports through OnStrokeTraced while that stroke is the one guided, and the
/// subclass's OnShapeComplete marks it completed and moves on to the next stroke, or to the next
/// entry with NextShape.
/// </summary>
public abstract class TracingGameBase : MonoBehaviour
{
    /// <summary>Holds the entry being traced as its only child.</summary>
    [SerializeField] protected Transform shapeParent;
    [SerializeField] protected int letterIndex;
    [SerializeField] protected int totalLettersNumber;
    [SerializeField] protected bool hideShapeImageOnComplete;
    [SerializeField] protected ParticleSystem correctAnswerPS;
    /// <summary>The hand that shows the player the stroke to trace.</summary>
    [SerializeField] private Transform hand;
    /// <summary>Sparkles of the hand; optional.</summary>
    [SerializeField] protected ParticleSystem handSparkles;
    /// <summary>The colouring pencil; the scene's pencil buttons change it through SelectPencil.</summary>
    [SerializeField] protected Pencil currentPencil;

    protected CompoundShape compoundShape;
    /// <summary>The stroke to trace now.</summary>
    protected Shape shape;
    protected ParticleSystem.EmissionModule tempEmission;

    ShapesManager shapesManager;
    Coroutine autoTracing;

    protected virtual void Start()
    {
        shapesManager = ShapesManager.GetCurrentShapesManager();
        // The id is static and outlives the scene, so every run starts from this exercise's entry.
        ShapesManager.Shape.selectedShapeID = letterIndex;
        if (handSparkles != null)
        {
            tempEmission = handSparkles.emission;
        }
    }

    public virtual void OnGameBegin()
    {
        CreateShape();
    }

    /// <summary>
    /// Replaces the entry under shapeParent with the book's current one, listens to its strokes
    /// (a stroke traced out of turn is ignored) and guides its first stroke.
    /// </summary>
    protected virtual void CreateShape()
    {
        if (compoundShape)
        {
            Destroy(compoundShape.gameObject);
        }
        compoundShape = Instantiate(shapesManager.GetCurrentShape().gamePrefab, shapeParent).GetComponent<CompoundShape>();
        foreach (var stroke in compoundShape.shapes)
        {
            stroke.traced += () => { if (stroke == shape) OnStrokeTraced(); };
        }
        shape = compoundShape.shapes[0];
        StartAutoTracing(shape, 1f);
    }

    /// <summary>
    /// Tracing input: the player has traced the current stroke to its end. Ignored once that
    /// stroke is completed, which holds after the last stroke until the next entry.
    /// </summary>
    public void OnStrokeTraced()
    {
        if (!shape.completed)
        {
            OnShapeComplete();
        }
    }

    protected abstract void OnShapeComplete();

    public abstract IEnumerator NextShape();

    /// <summary>After the delay, the hand goes to the stroke and sparkles there.</summary>
    protected void StartAutoTracing(Shape s, float delay)
    {
        DisableHandTracing();
        autoTracing = StartCoroutine(AutoTrace(s, delay));
    }

    IEnumerator AutoTrace(Shape s, float delay)
    {
        yield return new WaitForSeconds(delay);
        hand.position = s.transform.position;
        hand.gameObject.SetActive(true);
        if (handSparkles != null)
        {
            tempEmission.enabled = true;
        }
    }

    /// <summary>Cancels a guide still waiting for its delay.</summary>
    protected void DisableHandTracing()
    {
        if (autoTracing != null)
        {
            StopCoroutine(autoTracing);
        }
    }

    protected void HideUserTouchHand()
    {
        hand.gameObject.SetActive(false);
    }

    /// <summary>Says the word of the current entry.</summary>
    protected void Spell()
    {
        AudioManager.instance.PlaySpellingClip(compoundShape.audioClip);
    }

    public void SelectPencil(Pencil pencil)
    {
        currentPencil = pencil;
    }
}
