namespace Clone.Runtime.Windows
{
    /// <summary>
    /// HTTP结果码
    /// </summary>
    public static class EHttpResultCode
    {
        /// <summary>
        /// 0 成功
        /// </summary>
        public const int Success = 0;

        /// <summary>
        /// 1 失败
        /// </summary>
        public const int Fail = 1;

        /// <summary>
        /// 2 错误
        /// </summary>
        public const int Error = 2;
    }
}
