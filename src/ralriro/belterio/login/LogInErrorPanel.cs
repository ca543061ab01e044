/*
 * Shows a header and message for a login failure and, when the OK button hides it, runs OnClose
 * before deactivating.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ralriro.belterio.login
{
    public class LogInErrorPanel : MonoBehaviour
    {
        [SerializeField] private GameObject basePanel;
        [SerializeField] private TextMeshProUGUI header;
        [SerializeField] private TextMeshProUGUI main;
        [SerializeField] private Button okButton;

        public Action OnClose { get; set; }

        private void Awake()
        {
            okButton.onClick.AddListener(Hide);
        }

        public void Show(string headerText, string subText)
        {
            (header.text, main.text) = (headerText, subText);
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            // OnClose runs while the panel is still active, so handlers see it before it is
            // hidden.
            OnClose?.Invoke();
            gameObject.SetActive(false);
        }
    }
}
