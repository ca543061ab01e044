// Stand-in for UnityStandardAssets.Water.WaterBase: the water component Displace and GerstnerDisplace require; none of its members is used.
namespace UnityStandardAssets.Water
{
    public class WaterBase : UnityEngine.MonoBehaviour { }
}
