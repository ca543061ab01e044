/*
 * Six setup modes; Basic is 0 and therefore the default value.
 */
namespace Doozy.Engine
{
    public enum SetupMode
    {
        Basic,
        Touch,
        Mouse,
        Controller,
        VR,
        Advanced,
    }
}
