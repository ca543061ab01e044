/*
 * Interactible that launches a queued exercise once and then clears it; with none queued, it opens
 * the game console and runs the base interaction.
 */
using ralriro.belterio.db;
using ralriro.belterio.managers;

namespace ralriro.belterio.interactions.objects
{
    public class ExerciseEntry : InteractibleObject
    {
        public string exerciseID { get; private set; }

        /// <summary>
        /// With no exercise queued, the message is just "Play " followed by an empty or null id.
        /// </summary>
        public override string InteractMessage => "Play " + exerciseID;

        protected override void Awake()
        {
            base.Awake();
        }

        public override void Interact()
        {
            if (string.IsNullOrEmpty(exerciseID))
            {
                GameConsoleUI.instance.Open();
                base.Interact();
                return;
            }

            LocationManager.TransitToExercise(exerciseID);
            exerciseID = string.Empty;
        }

        public void AddExercise(string exerciseID)
        {
            this.exerciseID = exerciseID;
        }
    }
}
