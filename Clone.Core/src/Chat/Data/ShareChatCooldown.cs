namespace Clone.Core.Chat.Data;

/// <summary>
/// 分享类聊天统一冷却（<b>5 秒</b>）。
/// 第一次调用必过；只有 <see cref="Refresh"/> 才更新 —> 业务侧只在真的发送成功后调用。
/// </summary>
public sealed class ShareChatCooldown
{
    /// <summary>
    /// The cooldown window is 5 seconds, in the same units as the time passed to Check and Refresh.
    /// </summary>
    public const double Seconds = 5d;
    /// <summary>
    /// The start value is far in the past, so the first Check always passes.
    /// </summary>
    private double mLast = float.MinValue;

    public bool Check(double realtimeSinceStartup) => realtimeSinceStartup - mLast > Seconds;

    public void Refresh(double realtimeSinceStartup) => mLast = realtimeSinceStartup;
}
