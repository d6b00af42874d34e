/*
 * Formula lifecycle states: disabled, creating, calculating and ready.
 */
namespace Base.Drawing.Enumerations
{
    enum FormulaGlobalState { Disabled, Creating, Calculating, Ready }
}
