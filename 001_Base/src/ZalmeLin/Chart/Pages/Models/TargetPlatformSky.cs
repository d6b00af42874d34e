/*
 * Lists platforms; Other comes first, so it is value zero and the default.
 */
namespace ZalmeLin.Chart.Pages.Models
{
    public enum TargetPlatformSky
    {
        Other,
        iOS,
        Android,
        WinPhone,
        Windows,
    }
}
