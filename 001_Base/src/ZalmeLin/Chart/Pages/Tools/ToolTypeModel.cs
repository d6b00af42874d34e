/*
 * Defines one fixed drawing-tool item per tool type, each with a localized name and an icon asset,
 * and maps an item back to its ToolTypes value. The items are static instances, and ToToolType
 * tests the given item against each of them in turn. Since ToolTypeItem does not override Equals,
 * only the very same instance matches; an equal-looking new item, or null, yields ToolTypes.None.
 */
using Base.Board.Tools;
using ZalmeLin.Resources;
using System;

namespace ZalmeLin.Chart.Pages.Tools
{
    class ToolTypeItem
    {
        /// <summary>
        /// The name and icon can only be set through the properties below; the class exposes no
        /// getter for either.
        /// </summary>
        string name, icon;

        public string Name { set { name = value; } }
        public string IconUri { set { icon = value; } }

        public ToolTypeItem(string name, string iconUri)
        {
            Name = name; IconUri = iconUri;
        }
    }

    class ToolTypeModel
    {
        /// <summary>
        /// The order of the checks does not matter, since every static item is a distinct instance.
        /// A tool added to the static fields also needs a branch here, or it maps to None.
        /// </summary>
        public static ToolTypes ToToolType(ToolTypeItem item)
        {
            if (Pointer.Equals(item))
                return ToolTypes.Pointer;
            if (Line.Equals(item))
                return ToolTypes.Line;
            if (RegressionLine.Equals(item))
                return ToolTypes.Regression_Line;
            if (Support.Equals(item))
                return ToolTypes.Support;
            if (Paralell.Equals(item))
                return ToolTypes.Paralell;
            if (Regressions.Equals(item))
                return ToolTypes.Regressions;
            if (Channel.Equals(item))
                return ToolTypes.Channel;
            if (RegressionChannel.Equals(item))
                return ToolTypes.Regression_Channel;
            if (StdDevChannel.Equals(item))
                return ToolTypes.Stddev_Channel;
            if (Triangle.Equals(item))
                return ToolTypes.Triangle;
            if (Rectangle.Equals(item))
                return ToolTypes.Rectangle;
            if (Ellipse.Equals(item))
                return ToolTypes.Ellipse;
            if (Polygon.Equals(item))
                return ToolTypes.Polygon;
            return ToolTypes.None;
        }

        /// <summary>
        /// Static fields are initialized before ToToolType first runs, so every comparison sees a
        /// constructed item.
        /// </summary>
        public static ToolTypeItem Pointer = new ToolTypeItem(ResxChart.Tool_Pointer, "ms-appx:///Assets/Tools/Pointer16.png");

        public static ToolTypeItem Line = new ToolTypeItem(ResxChart.Tool_Line, "ms-appx:///Assets/Tools/Line16.png");

        public static ToolTypeItem RegressionLine = new ToolTypeItem(ResxChart.Tool_RegressionLine, "ms-appx:///Assets/Tools/RegressionLine16.png");

        public static ToolTypeItem Support = new ToolTypeItem(ResxChart.Tool_Support, "ms-appx:///Assets/Tools/Support16.png");

        public static ToolTypeItem Paralell = new ToolTypeItem(ResxChart.Tool_Paralell, "ms-appx:///Assets/Tools/Paralell16.png");

        public static ToolTypeItem Channel = new ToolTypeItem(ResxChart.Tool_Channel, "ms-appx:///Assets/Tools/Channel16.png");

        public static ToolTypeItem RegressionChannel = new ToolTypeItem(ResxChart.Tool_RegressionChannel, "ms-appx:///Assets/Tools/RegressionChannel16.png");

        public static ToolTypeItem StdDevChannel = new ToolTypeItem(ResxChart.Tool_StdDevChannel, "ms-appx:///Assets/Tools/StdDevChannel16.png");

        public static ToolTypeItem Regressions = new ToolTypeItem(ResxChart.Tool_Regressions, "ms-appx:///Assets/Tools/Regressions16.png");

        public static ToolTypeItem Triangle = new ToolTypeItem(ResxChart.Tool_Triangle, "ms-appx:///Assets/Tools/Triangle16.png");

        public static ToolTypeItem Rectangle = new ToolTypeItem(ResxChart.Tool_Rectangle, "ms-appx:///Assets/Tools/Rectangle16.png");

        public static ToolTypeItem Ellipse = new ToolTypeItem(ResxChart.Tool_Ellipse, "ms-appx:///Assets/Tools/Ellipse16.png");

        public static ToolTypeItem Polygon = new ToolTypeItem(ResxChart.Tool_Polygon, "ms-appx:///Assets/Tools/Polygon16.png");
    }
}
