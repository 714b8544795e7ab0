/*
 * Effect event kinds; members after CameraShake take implicit values one through seven, in
 * declared order.
 */
namespace Xft
{
#region Event types
    public enum XftEventType
    {
        CameraShake=0,
        Sound,
        Light,
        CameraRadialBlur,
        CameraGlow,
        CameraRadialBlurMask,
        CameraColorInverse,
        TimeScale,
    }
#endregion
}
