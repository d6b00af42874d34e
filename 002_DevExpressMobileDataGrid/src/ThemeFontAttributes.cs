/*
 * Immutable description of a theme font: family, size, attributes and color. FontObject builds a
 * Xamarin.Forms Font on first use and caches it. ApplyToLabel copies the settings onto a Label,
 * and FontSizeFromNamedSize turns named sizes into fixed numbers. Equality compares the four
 * values and ignores the cached Font.
 */
using System;
using Xamarin.Forms;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.Core;
namespace DevExpress.Mobile.DataGrid {
    public class ThemeFontAttributes {
        private readonly double size;
        private readonly string family;
        private readonly FontAttributes attributes;
        private readonly Color color;
        /// <summary>
        /// Null until FontObject is first read; after that it holds the built Font for reuse.
        /// </summary>
        private Font? fontObject;
        public double Size { get { return size; } }
        public FontAttributes Attributes { get { return attributes; } }
        public Color Color { get { return color; } }
        public Font FontObject {
            get {
                if (!fontObject.HasValue) {
                    // A null or empty family gives the system font at that size. A whitespace-only
                    // family still goes to Font.OfSize, whereas ApplyToLabel skips it.
                    if (!String.IsNullOrEmpty(this.family))
                        fontObject = Font.OfSize(this.family, size).WithAttributes(this.attributes);
                    else
                        fontObject = Font.SystemFontOfSize(this.size, this.attributes);
                }
                return fontObject.Value;
            }
        }
        public ThemeFontAttributes(string family, double size, FontAttributes attributes, Color color) {
            this.size = size;
            this.family = family;
            this.attributes = attributes;
            this.color = color;
            this.fontObject = null;
        }
        /// <summary>
        /// Returns fixed sizes for the five listed names, for example Medium gives 17; any other
        /// value falls back to the platform's system font size.
        /// </summary>
        public static double FontSizeFromNamedSize(NamedSize size) {
            switch (size) {
                case NamedSize.Default:
                    return 11;
                case NamedSize.Micro:
                    return 7;
                case NamedSize.Small:
                    return 9;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 19;
                default:
                    return Font.SystemFontOfSize(size).FontSize;
            }
        }
        public void ApplyToLabel(Label label) {
            if (label == null)
                return;
            // Family, size and attributes are applied only once GridControl reports the platform
            // as initialized, while color is set on every non-null label. A NaN or infinite size
            // is skipped, so the label keeps its current size.
            if (GridControl.PlatformInitialized) {
                if (!String.IsNullOrWhiteSpace(this.family))
                    label.FontFamily = this.family;
                if (!Double.IsNaN(this.size) && !Double.IsInfinity(this.size))
                    label.FontSize = this.size;
                label.FontAttributes = this.attributes;
            }
            label.TextColor = this.color;
            // Grid labels also have underline and strikeout cleared.
            var gridLabel = label as Internal.LabelControl;
            if (gridLabel != null) {
                gridLabel.FontUnderline = false;
                gridLabel.FontStrikeout = false;
            }
        }
        public override bool Equals(object obj) {
            // The exact type check means a subclass instance never equals a ThemeFontAttributes.
            if (obj == null || obj.GetType() != typeof(ThemeFontAttributes))
                return false;
            ThemeFontAttributes other = (ThemeFontAttributes)obj;
            return this.size == other.size && this.family == other.family && this.attributes == other.attributes && this.color == other.color;
        }
        public override int GetHashCode() {
            return this.size.GetHashCode() ^ (this.family != null ? this.family.GetHashCode() : 0) ^ this.attributes.GetHashCode() ^ this.color.GetHashCode();
        }
    }
}
