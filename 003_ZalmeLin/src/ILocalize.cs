using System.Globalization;

namespace ZalmeLin
{
    /// <summary>
    /// The platform's language: the phone's culture, and setting it on the calling thread.
    /// </summary>
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale();
    }
}
