/*
 * Converts between strings and the three page display layouts (column based, row based, fixed
 * grid) for property editing.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Globalization;

using MivaFen.View.Layouts;

namespace MivaFen.View.Win {
    internal class PathAttribute : TypeConverter {
        /// <summary>
        /// Each converter instance owns its own three layout objects, and ConvertFrom and
        /// GetStandardValues both hand out these same instances.
        /// </summary>
        private PdfPageDisplayLayout[] layouts = new PdfPageDisplayLayout[3] { new PdfColumnBasedPageDisplayLayout(), new PdfRowBasedPageDisplayLayout(), new PdfFixedGridPageDisplayLayout() };

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            if (sourceType == typeof(string)) {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            LayoutNameMatcher matcher = new LayoutNameMatcher();
            matcher.name = value as string;
            // A string matches a layout only when it equals that layout's ToString result exactly,
            // case included.
            PdfPageDisplayLayout layout = layouts.Where(matcher.Matches).FirstOrDefault();
            if (layout != null) {
                return layout;
            }

            // Unmatched strings fall back to the base TypeConverter, which rejects the conversion
            // with a NotSupportedException.
            return base.ConvertFrom(context, culture, value);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
            return true;
        }

        /// <summary>
        /// Exclusive standard values limit a property grid's choices to the three layouts.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
            return new StandardValuesCollection(layouts);
        }

        private sealed class LayoutNameMatcher {
            public string name;

            public LayoutNameMatcher() {
            }

            internal bool Matches(PdfPageDisplayLayout layout) {
                return layout.ToString() == this.name;
            }
        }
    }

}
