// Stand-in for UnityEngine.UI.Extensions.NonDrawingGraphic: a Graphic that only takes raycasts.
namespace UnityEngine.UI.Extensions
{
    public class NonDrawingGraphic : Graphic { }
}
