using System.Collections.Generic;

namespace Clone.Core.App.Windows
{
    /// <summary>
    /// 排行榜名字脱敏纯函数:保留首尾字符,中间固定六个 *,与真实长度无关。名字 < 2 个字符返回 null。
    /// </summary>
    public static class RankNameRule
    {
        /// <summary>中间占位的 *,固定 6 个。</summary>
        public const string Stars = "******";

        /// <summary>返回 首字符 + ****** + 末字符;name 为 null 或字符数 < 2 返回 null。</summary>
        public static string SecretName(string name)
        {
            if (name == null)
            {
                return null;
            }
            // 按 code point 数长度。BMP 外字符(emoji)在 .NET 串里是两个代理项,直接用 string.Length 会算错
            List<string> cps = CodePoints(name);
            if (cps.Count < 2)
            {
                return null;
            }
            // Six stars whatever the length, e.g. "Alice" gives "A******e" and "ab" gives
            // "a******b".
            return cps[0] + Stars + cps[cps.Count - 1];
        }

        private static List<string> CodePoints(string s)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < s.Length; i++)
            {
                // An unpaired surrogate is kept as a single unit of its own.
                if (char.IsHighSurrogate(s[i]) && i + 1 < s.Length && char.IsLowSurrogate(s[i + 1]))
                {
                    list.Add(s.Substring(i, 2));
                    i++;
                }
                else
                {
                    list.Add(s[i].ToString());
                }
            }
            return list;
        }
    }
}
