// Stand-in for UnityEngine.UnityException: the engine's exception type, thrown by game code too.
namespace UnityEngine
{
    public class UnityException : System.Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
