/*
 * Shows one exercise of a session as a button. Initialize gets the exercise's four-part index from
 * ExerciseManager, wires the click and fills in the title, image and challenge token. After that,
 * Update asks the manager every frame whether that index is completed or active, and uses the
 * answer to set whether the button can be clicked, the lock image and the tick image. A click
 * clears the popups. On the next frame it opens the video UI for entries named "Video" or "Chant",
 * and otherwise moves to the exercise's location.
 */
using ralriro.belterio.exercises;
using ralriro.belterio.managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ExerciseButtonUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI title;
    [SerializeField] private Image gameImage;
    [SerializeField] private Button button;
    [SerializeField] private GameObject lockImage;
    [SerializeField] private GameObject tickImage;
    [SerializeField] private GameObject tokenImage;
    
    private bool isCompleted;
    private bool isActive;
    private (int, int, int, int) index;

    private void Update()
    {
        this.isCompleted = Singleton<ExerciseManager>.instance.isCompleted(this.index);
        this.isActive = Singleton<ExerciseManager>.instance.isActive(this.index);
        // The button can be clicked when its exercise is active or completed; in every other case
        // the lock image is shown.
        this.button.interactable = this.isActive || this.isCompleted;
        this.lockImage.SetActive(!this.button.interactable);
        this.tickImage.SetActive(this.isCompleted);
    }

    public void Initialize(ExerciseSession.ExerciseLink exercise)
    {
        this.index = Singleton<ExerciseManager>.instance.GetIndex(exercise);
        this.button.onClick.AddListener(() =>
        {
            GameManager.instance.mainUI.ClearAllPopups();
           // isCompleted is read when this deferred action runs, so it holds the value from the
           // latest Update.
           CoroutineStarter.RunNextFrame(() =>
           {
               if (exercise.Name is "Video" or "Chant")
               {
                   GameManager.instance.mainUI.videoUI.Open(exercise.exerciseID, isCompleted);
                   return;
               }
               
               LocationManager.TransitToExercise(exercise.exerciseID);
           });
        });

        // The click handler is attached before this check, so it stays wired even when there is no
        // exercise; only the title, image and token setup are skipped.
        if (exercise.exercise == null)
        {
            Debug.LogError($"{exercise.Name} - {index} has no valid link.");
            return;
        }

        this.title.text = exercise.exercise.DisplayName;
        this.gameImage.sprite = exercise.exercise.sprite;

        if (exercise.exercise.isChallengingExercise)
        {
            this.tokenImage.SetActive(true);
        }
    }
}
