using DG.Tweening;
using Doozy.Engine.Extensions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ralriro.belterio.ui
{
    public class TaskSlotUI : MonoBehaviour
    {
        /// <summary>
        /// Displayed Task Title / Description.
        /// </summary>
        public TextMeshProUGUI Title;
        /// <summary>
        /// Displayed when the Assignment is completed.
        /// </summary>
        public GameObject completedCheckmark;
        /// <summary>
        /// The Mission that this Task is from.
        /// </summary>
        public MissionID relatedMission { get; set; }
        /// <summary>
        /// The Assignment that this Task is from.
        /// </summary>
        public AssignmentGraph relatedAssignment { get; set; }
        /// <summary>
        /// The AssignmentNode that this Task represents.
        /// </summary>
        public TaskBase representedNode { get; set; }

        /// <summary>
        /// Stays null when this object has no Image; SetOpacity then fades only the title.
        /// </summary>
        private Image  image;

        void Awake()
        {
            image = GetComponent<Image>();
        }


        public void SetOpacity(float alpha)
        {
            Title.alpha = alpha;
            if (image)
            {
                // Color is a struct, so the changed copy must be assigned back for the fade to
                // show.
                image.color = image.color.WithAlpha(alpha);
            }
        }

        public void DisableAndReset(float alpha)
        {
            // Hidden first; the given alpha is what the slot shows when it is next activated.
            gameObject.SetActive(false);
            SetOpacity(alpha);
        }


    }

}
