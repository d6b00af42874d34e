/*
 * Defines three shared scale items with localized names and icons, and maps one to TransformType.
 * The item class keeps the default Equals, so only these instances match; any other object gives
 * Undefined.
 */
using System;
using Base.DataSet.Historic;
using ZalmeLin.Resources;
using Base.Drawing.Enumerations;

namespace ZalmeLin.Chart.Pages.Models
{
	internal class ScaleTypeModel
	{
		public static ScaleTypeItem Lineal = new ScaleTypeItem(ResxChart.Scale_Lineal, "ms-appx:///Assets/Scales/CxSxLineal16.png");
		public static ScaleTypeItem Logaritmic = new ScaleTypeItem(ResxChart.Scale_Logaritmic, "ms-appx:///Assets/Scales/CxSxLogaritmic16.png");
		public static ScaleTypeItem Percentual = new ScaleTypeItem(ResxChart.Scale_Percentual, "ms-appx:///Assets/Scales/CxSxPercentual16.png");

		public static TransformType ToScaleType(ScaleTypeItem type)
		{
			if (Lineal.Equals(type)) return TransformType.Lineal;
			else if (Logaritmic.Equals(type)) return TransformType.Logarithmic;
			else if (Percentual.Equals(type)) return TransformType.Percentual;
			return TransformType.Undefined;
		}
	}
}
