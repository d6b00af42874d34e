// Stand-in for NPinyin.PyCode (the NPinyin library is not served here): String2Spell gives the
// pinyin initials of Chinese text, so stock names can be searched by initials. It covers the
// level-1 characters of GB2312 (the 3755 common hanzi, stored in pinyin order) by the classic
// boundary method; ASCII and every other character pass through unchanged.
using System.Text;

namespace NPinyin
{
    public static class PyCode
    {
        // GB2312 code of the first level-1 character of each initial, in pinyin order; the last
        // entry ends level 1 (0xD7F9). Letters I, U and V start no syllable.
        private static readonly int[] bounds =
        {
            0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6, 0xC0AC,
            0xC2E8, 0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9,
            0xD4D1, 0xD7FA,
        };
        private const string letters = "ABCDEFGHJKLMNOPQRSTWXYZ";

        private static readonly Encoding gb2312;

        static PyCode()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            gb2312 = Encoding.GetEncoding(936);
        }

        public static string String2Spell(string text)
        {
            if (text == null)
                return null;
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
                sb.Append(Initial(c));
            return sb.ToString();
        }

        private static char Initial(char c)
        {
            if (c < 0x80)
                return c;
            byte[] b = gb2312.GetBytes(c.ToString());
            if (b.Length != 2)
                return c;
            int code = (b[0] << 8) | b[1];
            for (int i = 0; i < letters.Length; i++)
            {
                if (code >= bounds[i] && code < bounds[i + 1])
                    return letters[i];
            }
            return c;
        }
    }
}
