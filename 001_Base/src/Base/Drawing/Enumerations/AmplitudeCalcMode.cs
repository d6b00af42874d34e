/*
 * Ways the amplitude is set: automatic, custom or fixed.
 */
namespace Base.Drawing.Enumerations
{
    enum AmplitudeCalcMode { Auto, Custom, Fix }
}
