/*
 * Labels a mission slot, whose GameObject must also carry a Button, with its mission number
 * written as decimal text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ralriro.belterio.ui {

    [RequireComponent(typeof(Button))]
    public class MissionSlotUI : MonoBehaviour {
        [SerializeField]
        private TextMeshProUGUI missionNumber;
        [SerializeField]
        private Image lockImage;

        public void Initialize(int missionID) {
            missionNumber.text = missionID.ToString();
        }
    }
}
