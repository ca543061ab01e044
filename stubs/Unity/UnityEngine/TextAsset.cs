// Stand-in for UnityEngine.TextAsset: a named text file asset.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text = "") => this.text = text;
        public string text { get; }
    }
}
