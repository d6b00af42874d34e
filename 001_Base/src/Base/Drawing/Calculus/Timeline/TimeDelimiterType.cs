/*
 * Time units from year down to second, plus a Default choice.
 */
namespace Base.Drawing.Calculus.Timeline
{
    enum TimeDelimiterType { Year, Month, Week, Day, Hour, Minute, Second, Default }
}
