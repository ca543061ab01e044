/*
 * Forwards play-again clicks to whatever onReplay handlers are attached at click time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ralriro.belterio.generic
{
    public class EndScreen : MonoBehaviour
    {
        public Action onReplay;
        public Button playAgain;

        void Start()
        {
            playAgain.onClick.AddListener(() => onReplay?.Invoke());
        }
    }
}
