/*
 * Lets a layout be chosen by name. A string converts to whichever of the three built-in layout
 * instances has a matching ToString, and those three are offered as the exclusive list of standard
 * values.
 */
using MivaFen.View.Layouts;
using System.Linq;

namespace MivaFen.View.Wpf
{
    internal class OutlineAttribute : System.ComponentModel.TypeConverter
    {
        /// <summary>
        /// Each converter instance holds its own three layouts and hands out these same objects on
        /// every conversion.
        /// </summary>
        private PdfPageDisplayLayout[] layouts = new PdfPageDisplayLayout[] { new PdfColumnBasedPageDisplayLayout(), new PdfRowBasedPageDisplayLayout(), new PdfFixedGridPageDisplayLayout() };

        public OutlineAttribute()
        {
        }

        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string name = value as string;
            // Matching is exact and case-sensitive on ToString; with no match, or a non-string
            // value, the base converter is called, which throws for types it cannot convert.
            var result = layouts.Where<PdfPageDisplayLayout>(layout => layout.ToString() == name).FirstOrDefault();
            if (result != null)
                return result;

            return base.ConvertFrom(context, culture, value);
        }

        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            return new System.ComponentModel.TypeConverter.StandardValuesCollection(layouts);
        }
    }
}
