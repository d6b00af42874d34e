/*
 * Value transforms: logarithmic, linear and percentual, plus Undefined.
 */
namespace Base.Drawing.Enumerations
{
    enum TransformType { Logarithmic, Lineal, Percentual, Undefined }
}
