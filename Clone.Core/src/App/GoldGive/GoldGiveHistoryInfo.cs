namespace Clone.Core.App.GoldGive
{
    /// <summary>
    ///     One gift in the history.
    /// </summary>
    public sealed class GoldGiveHistoryInfo
    {
        /// <summary>
        /// The history row's fields keep the server's names and casing.
        /// </summary>
        public long id;
        public long receiveUserId;
        public string receiveUserName;
        public long JQNum;
        public int propId;
        public string createDate;
    }
}
