/*
 * Source of a zoom change: none, from left, from right, or from the wheel.
 */
namespace Base.Drawing.Calculus.Zoom
{
    enum ZoomModifyType { None, FromLeft, FromRight, FromWheel }
}
