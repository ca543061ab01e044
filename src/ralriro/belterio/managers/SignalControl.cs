using System;
using System.Collections.Generic;

namespace ralriro.belterio.managers
{
    /// <summary>
    /// The game's message bus: string signals ("kind:argument") and the notice that save data changed.
    /// Listeners may add or remove themselves while a dispatch runs, so each dispatch walks a copy.
    /// </summary>
    public static class SignalControl
    {
        public static class GameSignal
        {
            private static List<Action<string>> listeners = new List<Action<string>>();

            public static void AddListener(Action<string> listener) => listeners.Add(listener);

            public static void RemoveListener(Action<string> listener) => listeners.Remove(listener);

            public static void Dispatch(string signal)
            {
                foreach (var listener in listeners.ToArray())
                    listener(signal);
            }
        }

        public static class GameDataChanged
        {
            private static List<Action> listeners = new List<Action>();

            public static void AddListener(Action listener) => listeners.Add(listener);

            public static void Dispatch()
            {
                foreach (var listener in listeners.ToArray())
                    listener();
            }
        }
    }
}
