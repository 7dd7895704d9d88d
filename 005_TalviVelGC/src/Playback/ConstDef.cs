/*
 * Named limits for balance, -10000 right to 10000 left, and volume, -10000 to 0.
 */
#region 命名空间 Playback
namespace TalviVel.GC.Playback
{
    public enum ConstDef
    {
        //
        // 声道
        //
        GC_VOLUME_BALANCE = 0,
        GC_VOLUME_RIGHTMAX = -10000,
        GC_VOLUME_LEFTMAX = 10000,
        //
        // 音量
        //
        GC_VOLUME_MIN = -10000,
        GC_VOLUME_MAX = 0,
    };
};
#endregion
