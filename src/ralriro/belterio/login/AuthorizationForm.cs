/*
 * Drives the sign-in form: Initialize wires the buttons to a caller-supplied login callback, and
 * Update re-checks every frame whether sign-in is allowed and handles keyboard shortcuts. A
 * prefilled username marks the login as cached until either field is edited. The sign-in callback
 * receives the field texts, both toggles and that cached flag, so the caller decides whether to
 * reuse a stored session.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ralriro.belterio.login
{
    public class AuthorizationForm : MonoBehaviour
    {
        [SerializeField] private TMP_InputField usernameField;
        [SerializeField] private TMP_InputField passwordField;

        [Space]
        [SerializeField] private Button signInButton;
        [SerializeField] private Button signUpButton;
        [SerializeField] private Button exitButton;

        [Space]
        [SerializeField] private Toggle rememberMeToggle;
        [SerializeField] private Toggle resetProgressToggle;

        /// <summary>
        /// True only between a prefilled Initialize and the first edit of either field.
        /// </summary>
        private bool loginCached;
        public bool connecting { get; set; }

        public void Initialize(string initialUsername, LoginEvent OnLoginButtonClicked)
        {
            usernameField.text = initialUsername;
            // Only a non-empty prefilled username counts as a cached login, and the edit listeners
            // that undo it are attached only in that case.
            if(!string.IsNullOrEmpty(initialUsername))
            {
                loginCached = true;
                usernameField.onValueChanged.AddListener(ClearCachedLoginInfo);
                passwordField.onValueChanged.AddListener(ClearCachedLoginInfo);
            }
            
            signInButton.onClick.AddListener(() => OnLoginButtonClicked(usernameField.text, passwordField.text, rememberMeToggle.isOn, resetProgressToggle.isOn, loginCached));
            signUpButton.onClick.AddListener(() => UrlHandler.OpenURL(ServerControl.BaseDomain + "/signup"));
            exitButton.onClick.AddListener(Application.Quit);
        }

        private void Update()
        {
            // Recomputed each frame, so the button follows field edits and the connecting flag
            // without extra events.
            signInButton.interactable = !connecting && isUsernameFieldValid && isPasswordFieldValid;
            usernameField.interactable = passwordField.interactable = !connecting;

            //Use Tab to switch between fields
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                if (usernameField.isFocused)
                {
                    EventSystem.current.SetSelectedGameObject(passwordField.gameObject);
                }

                if (passwordField.isFocused)
                {
                    EventSystem.current.SetSelectedGameObject(usernameField.gameObject);
                }
            }

            //Hit Enter to Sign-in
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                // Enter only clicks when the button is enabled, so it obeys the same validation
                // and connecting checks.
                if(signInButton.interactable)
                {
                    signInButton.onClick.Invoke();
                }
            }

            //Press [ + LeftAlt to toggle Reset Progress
            if (Input.GetKey(KeyCode.LeftBracket) && Input.GetKeyDown(KeyCode.LeftAlt) || Input.GetKeyDown(KeyCode.LeftBracket) && Input.GetKey(KeyCode.LeftAlt)) 
            {
                // Either key may be pressed first: the toggle flips when one goes down this frame
                // while the other is held.
                resetProgressToggle.gameObject.SetActive(!resetProgressToggle.gameObject.activeInHierarchy);
            }
        }

        /// <summary>
        /// Runs once per cache: it drops the access token, blanks the password unless the user is
        /// typing in it, and unhooks itself from both fields so later edits do nothing.
        /// </summary>
        public void ClearCachedLoginInfo(string s = null)
        {
            loginCached = false;
            ServerControl.AccessToken = null;
            if (!passwordField.isFocused)
            {
                passwordField.text = "";
            }
            usernameField.onValueChanged.RemoveListener(ClearCachedLoginInfo);
            passwordField.onValueChanged.RemoveListener(ClearCachedLoginInfo);
        }

        bool isUsernameFieldValid => isValidEmail(usernameField.text);
        bool isPasswordFieldValid => passwordField.text.Length >= 8 && !passwordField.text.StartsWith(" ") && !passwordField.text.EndsWith(" ");

        bool isValidEmail(string s) => 
            s.Length >= 8 && 
            s.Contains("@") && 
            s.Contains(".") &&
            !s.EndsWith(".") &&
            !s.Contains("@.") &&
            s.All(isValidEmailChar);
            
        /// <summary>
        /// '@' and '.' are allowed explicitly; any other Unicode symbol, such as '+' or '$', or any
        /// whitespace rejects the address.
        /// </summary>
        bool isValidEmailChar(char c) => c == '@' || c == '.' || (!char.IsSymbol(c) && !char.IsWhiteSpace(c)); 
    }
}
