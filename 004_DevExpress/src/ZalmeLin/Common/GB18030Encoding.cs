using System.Text;

namespace ZalmeLin.Common
{
    /// <summary>
    /// The double-byte Chinese encodings by name ("gb2312" is code page 936), served by the
    /// code-page provider.
    /// </summary>
    static class GB18030Encoding
    {
        public static Encoding GetDBCSEncoding(string name)
        {
            return CodePagesEncodingProvider.Instance.GetEncoding(name);
        }
    }
}
