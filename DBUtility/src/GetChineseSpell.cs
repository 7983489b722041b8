using System.Text;

namespace DBUtility
{
    /// <summary>
    /// 取汉字拼音首字母（用于 NamePY 等拼音码字段）
    /// </summary>
    public static class GetChineseSpell
    {
        // GB2312 一级汉字（按拼音排序）中 A..Z 各声母的起始区位码
        private static readonly int[] areacode = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52698, 52698, 52980, 53689, 54481 };

        /// <summary>
        /// 汉字转为拼音首字母（大写），其他字符原样保留
        /// </summary>
        public static string Convert(string text)
        {
            StringBuilder sb = new StringBuilder();
            Encoding gb = Encoding.GetEncoding(936);
            foreach (char c in text)
            {
                // Characters that encode to a single byte, such as ASCII, are kept unchanged.
                byte[] arrCN = gb.GetBytes(c.ToString());
                if (arrCN.Length < 2)
                {
                    sb.Append(c);
                    continue;
                }
                // Both bytes as one number: 0xB0 0xA1 give 176*256+161 = 45217, the first 'A'
                // entry.
                int code = (arrCN[0] << 8) + arrCN[1];
                // A code outside every range keeps the original character.
                char letter = c;
                for (int i = 0; i < 26; i++)
                {
                    // Letter i covers [areacode[i], next entry); equal neighbours give empty
                    // ranges, so I, U and V never appear. Z ends at 55290.
                    int max = i == 25 ? 55290 : areacode[i + 1];
                    if (areacode[i] <= code && code < max)
                    {
                        letter = (char)('A' + i);
                        break;
                    }
                }
                sb.Append(letter);
            }
            return sb.ToString();
        }
    }
}
