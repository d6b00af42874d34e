/*
 * Lists field kinds: volume, price, percent, technical, up/down, string, time, integer and other.
 */
using Base.Context.Storage;
using Base.Util;
using Base.Context;

namespace ZalmeLin.Chart.Pages.Models
{
    public enum FieldType
    {
        VolumeField,
        PriceField,
        PercentField,
        TechField,
        UpdownField,
        StringField,
        TimeField,
        IntField,
        OtherField
    }
}
