using System;
using System.Collections;
using UnityEngine;

namespace ralriro.belterio.managers
{
    /// <summary>
    /// Runs coroutines and delayed calls for code that is not a MonoBehaviour. They run on a hidden object of
    /// its own that survives scene changes, so switching GameManager off does not stop them.
    /// </summary>
    public static class CoroutineStarter
    {
        private static Runner runner;

        private static Runner Host
        {
            get
            {
                if (runner == null)
                {
                    var host = new GameObject(nameof(CoroutineStarter));
                    UnityEngine.Object.DontDestroyOnLoad(host);
                    runner = host.AddComponent<Runner>();
                }
                return runner;
            }
        }

        public static Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(routine);

        public static void RunNextFrame(Action action) => StartCoroutine(NextFrame(action));

        public static void RunDelayed(float seconds, Action action) => StartCoroutine(Delayed(seconds, action));

        private static IEnumerator NextFrame(Action action)
        {
            yield return null;
            action();
        }

        private static IEnumerator Delayed(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }

        private class Runner : MonoBehaviour { }
    }
}
