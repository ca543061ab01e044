using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ralriro.belterio.ui.panels
{
    /// <summary>
    /// A UI object that overlays the game screen while the player is using the telescope.
    /// </summary>
    public class TelescopeView : MonoBehaviour
    {
        //The close button object
        public Button close;


        void Awake()
        {
            // Awake runs once, so the listener is added only once; if the view starts inactive,
            // this happens on the first Open.
            close.onClick.AddListener(OnClose);
        }

        public void Open()
        {
            gameObject.SetActive(true);
        }

        private void OnClose()
        {
            gameObject.SetActive(false);
        }

    }
}
