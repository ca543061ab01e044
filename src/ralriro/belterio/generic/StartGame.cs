/*
 * Exposes the start button's clicks as the onStart callback, which is invoked only when set.
 */
namespace ralriro.belterio.generic {
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class StartGame : MonoBehaviour {
        public Action onStart;

        public Button startGame;

        private void Start() {
            startGame.onClick.AddListener(() => onStart?.Invoke());
        }
    }
}
