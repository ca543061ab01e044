/*
 * Base for exercise games. MainControl subscribes to onAnswer and onFinish and calls
 * StartGameQuestions.
 */
using System;
using UnityEngine;

namespace ralriro.belterio.generic
{
    public abstract class GameBase : MonoBehaviour
    {
        public Action<bool> onAnswer;
        public Action onFinish;
        
        public abstract void StartGameQuestions();
        public abstract void DisableClicks();
    }
}
