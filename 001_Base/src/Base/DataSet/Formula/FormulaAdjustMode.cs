namespace Base.DataSet.Formula
{
    public enum FormulaAdjustMode
    {
        Inherited,
        Comparative,
        Screen,
    }
}
