/*
 * A viewer that refreshes itself through a single argument-free Update.
 */
namespace ZalmeLin.Chart.Pages.Models
{
    public interface IViewer
    {
        void Update();
    }
}
