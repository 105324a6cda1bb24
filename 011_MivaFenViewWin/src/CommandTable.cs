/*
 * Converts a string into one of four page display layout objects held by the converter, matching
 * it against each layout's ToString text. It also offers those same four objects as the only
 * allowed standard values. Because the array is built once per converter instance, ConvertFrom
 * returns the very object that GetStandardValues lists from that converter.
 */
namespace MivaFen.View.Win
{
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using MivaFen.View.Layouts;

    internal class CommandTable : TypeConverter
    {
        /// <summary>
        /// This order is the order of the standard values list, and if two layouts print the same
        /// text, ConvertFrom returns the first one.
        /// </summary>
        private PdfPageDisplayLayout[] layouts = new PdfPageDisplayLayout[] { new PdfColumnBasedPageDisplayLayout(0), new PdfColumnBasedPageDisplayLayout(1), new PdfRowBasedPageDisplayLayout(), new PdfFixedGridPageDisplayLayout() };

        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A non-string value gives a null name, which matches no layout whose ToString returns
            // text, so it falls through to the base converter.
            LayoutNameMatcher matcher = new LayoutNameMatcher();
            matcher.name = value as string;

            PdfPageDisplayLayout layout = this.layouts.Where(matcher.Matches).FirstOrDefault();
            if (layout != null)
            {
                return layout;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(this.layouts);
        }

        private sealed class LayoutNameMatcher
        {
            public string name;

            public bool Matches(PdfPageDisplayLayout layout) => layout.ToString() == this.name;
        }
    }
}
