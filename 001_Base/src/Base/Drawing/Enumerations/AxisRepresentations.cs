/*
 * Names the two chart axes, X and Y.
 */
namespace Base.Drawing.Enumerations
{
    enum AxisRepresentations { AxisX, AxisY }
}
