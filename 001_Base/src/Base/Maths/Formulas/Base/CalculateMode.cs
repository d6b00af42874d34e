/*
 * Whether a calculation runs as complete or partial.
 */
namespace Base.Maths.Formulas.Base
{
    enum CalculateMode { Complete, Partial }
}
