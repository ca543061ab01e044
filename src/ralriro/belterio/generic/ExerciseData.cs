/*
 * Row data for a virtual scroll view: title and link with flags, an icon and a scene.
 */
using VirtualScrollView.data;

namespace ralriro.belterio.generic
{
    public class ExerciseData : IData
    {
        public string title;
        public bool isTitle;
        public string link;
        public bool isLink;
        public ExerciseIcon icon;
        public string scene;
    }
}
