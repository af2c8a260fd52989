namespace Clone.Runtime.Windows
{
    /// <summary>
    /// GPS信息结构
    /// </summary>
    public struct GpsInfo
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public int ret;
        
        /// <summary>
        /// 纬度
        /// </summary>
        public double latitude;
        
        /// <summary>
        /// 经度
        /// </summary>
        public double longitude;
        
        /// <summary>
        /// 海拔
        /// </summary>
        public double altitude;
    }
}
