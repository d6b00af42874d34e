/*
 * Row update callback, with or without an extra ulong flag.
 */
namespace ZalmeLin.Chart.Pages.Models
{
    public interface IUpdater
    {
        void Update(int Row, ulong Flag);
        void Update(int Row);
    }
}
