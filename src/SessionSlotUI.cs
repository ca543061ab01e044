/*
 * Builds one session row: a title derived from the session name, followed by one exercise button
 * for each exercise link.
 */
using ralriro.belterio.exercises;
using ralriro.belterio.managers;
using TMPro;
using UnityEngine;

public class SessionSlotUI : MonoBehaviour
{
    [SerializeField] private ExerciseButtonUI exerciseButtonPrefab;
    [SerializeField] private RectTransform exercisesLayout;

    [Space]
    [SerializeField] private TextMeshProUGUI title;

    public void Initialize(ExerciseSession session)
    {
        var name = session.name;
        // Keeps the text after the first dash, or the whole name if there is none, since IndexOf
        // then gives -1. It then removes "(review)", trims, and adds a space after "Session". For
        // example, "U1-Session3 (review)" becomes "Session 3".
        var dashIndex = name.IndexOf("-", System.StringComparison.Ordinal);
        this.title.text = name
            .Substring(dashIndex + 1)
            .Replace("(review)", "")
            .Trim()
            .Replace("Session", "Session ");

        foreach (var exercise in session.exercises)
        {
            Instantiate(this.exerciseButtonPrefab, this.exercisesLayout).Initialize(exercise);
        }
    }
}
