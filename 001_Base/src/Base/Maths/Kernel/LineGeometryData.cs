/*
 * Declares an empty internal class with no fields or behavior.
 */
using Base.Maths.Formulas;
using Base.Drawing.Calculus;
using Base.Maths.Formulas.Base;

namespace Base.Maths.Kernel
{
    internal class LineGeometryData { }
}
