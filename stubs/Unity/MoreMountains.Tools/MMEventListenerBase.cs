// Stand-in for MoreMountains.Tools.MMEventListenerBase: the marker interface under MMEventListener<T> (src/MoreMountains/Tools/MMEventListener.cs).
namespace MoreMountains.Tools
{
    public interface MMEventListenerBase { }
}
