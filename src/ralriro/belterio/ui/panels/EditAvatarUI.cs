/*
 * Connects the avatar editing controls to an AvatarAppearance: toggles set gender and skin, arrow
 * buttons step through eyes, top and clothes, and labels show the one-based choice. Listeners are
 * registered once in Awake. Closing only raises onClose for the owner to handle.
 */
using System;
using ralriro.belterio.data.appearance;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ralriro.belterio.ui.panels {
    
    public class EditAvatarUI : MonoBehaviour {
        [SerializeField] AvatarAppearance avatar;
        [SerializeField] Toggle[]         gender;
        [SerializeField] Toggle[]         skinColors;
        [SerializeField] Button           nextEye;
        [SerializeField] Button           prevEye;
        [SerializeField] Button           nextTop;
        [SerializeField] Button           prevTop;
        [SerializeField] Button           nextClothes;
        [SerializeField] Button           prevClothes;
        [SerializeField] TextMeshProUGUI  eyes;
        [SerializeField] TextMeshProUGUI  clothes;
        [SerializeField] TextMeshProUGUI  top;
        [SerializeField] Button           close;

        public Action onClose;

        void Awake() {
            // Toggles fire on both switching on and switching off, so the guard acts only for the
            // newly selected one; the arrays need at least two gender toggles and three skin
            // toggles.
            gender[0].onValueChanged.AddListener(on => { if (on) SetGender(true); });
            gender[1].onValueChanged.AddListener(on => { if (on) SetGender(false); });
            skinColors[0].onValueChanged.AddListener(on => { if (on) SetSkin(0); });
            skinColors[1].onValueChanged.AddListener(on => { if (on) SetSkin(1); });
            skinColors[2].onValueChanged.AddListener(on => { if (on) SetSkin(2); });
            nextEye.onClick.AddListener(() => { ChangeEyes(true); });
            prevEye.onClick.AddListener(() => { ChangeEyes(false); });
            nextTop.onClick.AddListener(() => { ChangeTop(true); });
            prevTop.onClick.AddListener(() => { ChangeTop(false); });
            nextClothes.onClick.AddListener(() => { ChangeClothes(true); });
            prevClothes.onClick.AddListener(() => { ChangeClothes(false); });
            // onClose may be null; this panel does not hide itself here.
            close.onClick.AddListener(() => { onClose?.Invoke(); });
        }

        void ChangeClothes(bool next) {
            avatar.ChangeClothes(next);
            // The label is one-based, so avatar index 0 shows as 1.
            clothes.text = $"{avatar.clothe + 1}";
        }

        void ChangeTop(bool next) {
            avatar.ChangeTop(next);
            top.text = $"{avatar.top + 1}";
        }

        void ChangeEyes(bool next) {
            avatar.ChangeEyes(next);
            eyes.text = $"{avatar.eyes + 1}";
        }

        void SetSkin(int skinId) { avatar.SetSkin(skinId); }

        /// <summary>
        /// Refreshes the top and clothes labels but not the eyes label, reading whatever indices
        /// SetGender leaves.
        /// </summary>
        void SetGender(bool boy) {
            avatar.SetGender(boy);
            top.text = $"{avatar.top + 1}";
            clothes.text = $"{avatar.clothe + 1}";
        }
    }
}
