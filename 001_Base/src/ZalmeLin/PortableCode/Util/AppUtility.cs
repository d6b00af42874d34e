/*
 * Design-mode flag whose getter always returns false.
 */
namespace ZalmeLin.PortableCode.Util
{
    public static class AppUtility
    {
        public static bool IsDesignMode
        {
            get
            {
                return false;             
            }        
        }     
    }
}
