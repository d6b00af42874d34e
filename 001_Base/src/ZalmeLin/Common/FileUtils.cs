/*
 * Process-wide static service slots; each is null until some code assigns it.
 */
namespace ZalmeLin.Common
{
    public class FileUtils
    {
        // class initialization
        static FileUtils()
        {
        }

        // miembros
        public static IScreenOn screen;
        public static IFileUtil file;
        public static IFormulaEngine formula;
        public static IGZipStream gzipStream;
    }
}
