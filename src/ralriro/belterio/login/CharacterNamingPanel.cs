/*
 * Collects a character name: SpawnAndInitialize shows the panel with a fresh confirm handler, and
 * Update keeps the confirm button enabled only for names of 2 to 12 characters, letting Enter
 * confirm as well.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ralriro.belterio.login
{
    public class CharacterNamingPanel : MonoBehaviour
    {
        [SerializeField] private TMP_InputField nameField;
        [SerializeField] private Button confirmButton;

        /// <summary>
        /// Shows the panel; confirming stores the typed name as SaveLoadManager.PlayerName, hides the panel and calls back.
        /// </summary>
        public void SpawnAndInitialize(Action onConfirmed)
        {
            // Clearing first means a repeated call replaces the previous callback instead of
            // firing both.
            confirmButton.onClick.RemoveAllListeners();
            confirmButton.onClick.AddListener(() =>
            {
                SaveLoadManager.PlayerName = nameField.text;
                gameObject.SetActive(false);
                onConfirmed();
            });
            gameObject.SetActive(true);
        }

        private void Update()
        {
            confirmButton.interactable = isCharacterNameValid;
            
            if(confirmButton.interactable)
            {
                if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
                {
                    confirmButton.onClick.Invoke();
                }
            }
        }

        /// <summary>
        /// Length counts every character, spaces included, so a name of two spaces is accepted.
        /// </summary>
        bool isCharacterNameValid => nameField.text.Length >= 2 && nameField.text.Length <= 12; 
    }
}
