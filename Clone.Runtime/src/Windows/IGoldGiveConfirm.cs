namespace Clone.Runtime.Windows
{
    /// <summary>
    /// 金币赠送确认窗口接口
    /// </summary>
    public interface IGoldGiveConfirm
    {
        /// <summary>
        /// 设置金币赠送确认信息
        /// </summary>
        /// <param name="userId">目标玩家ID</param>
        /// <param name="giveNum">赠送数量</param>
        /// <param name="iconNum">道具图标ID</param>
        void SetInfo(long userId, long giveNum, int iconNum);
    }
}
