namespace Clone.Core.App.LuaParams {
    /// <summary>
    ///     LuaParams 的解码小件。
    /// </summary>
    public static class LuaParamDecode {
        /// <summary>
        ///     布尔参数以 1/0 传递，只有 1 为真。
        /// </summary>
        public static bool Bool(int boolVal) => boolVal == 1;
    }
}
