// Stand-in for UnityEngine.ScriptableObject: a data asset object that gets Awake and OnEnable when created.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Call(so, "Awake");
            Call(so, "OnEnable");
            return so;
        }

        static void Call(object target, string method)
        {
            for (var t = target.GetType(); t != typeof(ScriptableObject); t = t.BaseType)
            {
                var m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (m != null && m.ReturnType == typeof(void))
                {
                    m.CreateDelegate<Action>(target)();
                    return;
                }
            }
        }
    }
}
