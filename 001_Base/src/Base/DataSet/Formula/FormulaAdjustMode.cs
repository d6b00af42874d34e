/*
 * AddOn, Extended and Full alias Inherited, Comparative and Screen, with the same values.
 */
namespace Base.DataSet.Formula
{
    public enum FormulaAdjustMode
    {
        Inherited,
        Comparative,
        Screen,
        AddOn = Inherited,
        Extended = Comparative,
        Full = Screen,
    }
}
