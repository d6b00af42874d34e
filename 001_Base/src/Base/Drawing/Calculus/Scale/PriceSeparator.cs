/*
 * Holds one tick value produced by the price scale's separator pass.
 */
namespace Base.Drawing.Calculus.Scale
{
    internal class PriceSeparator
    {
        public double Price { get; private set; }

        internal PriceSeparator(double price)
        {
            Price = price;
        }
    }
}
