/*
 * Gradient settings: Global or Local mode, and the direction the gradient runs.
 */
namespace UnityEngine.UI.Extensions
{
    public enum GradientMode { Global, Local }
    public enum GradientDir { Vertical, Horizontal, DiagonalLeftToRight, DiagonalRightToLeft }
}
