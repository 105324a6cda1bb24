using System;
using System.ComponentModel;
using System.Linq;
using MivaFen.View.Layouts;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Lets a layout be picked from a fixed list or given as a string matching a layout's ToString
    /// text.
    /// </summary>
    internal class ResourceDesigner : TypeConverter
    {
        /// <summary>
        /// Each converter instance holds its own three layout objects, and those same instances are
        /// returned.
        /// </summary>
        private PdfPageDisplayLayout[] layouts = new PdfPageDisplayLayout[]
        {
            new PdfColumnBasedPageDisplayLayout(),
            new PdfRowBasedPageDisplayLayout(),
            new PdfFixedGridPageDisplayLayout()
        };

        /// <summary>
        /// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
        /// </summary>
        public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(String))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts the given object to the type of this converter, using the specified context and culture information.
        /// </summary>
        public override Object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, Object value)
        {
            var codes = value as String;

            // Strings are matched exactly, case included; non-string or unmatched input goes to
            // the base converter, which normally throws.
            var layout = layouts.Where(item => item.ToString() == codes).FirstOrDefault();
            if (layout != null) return layout;

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Returns whether this object supports a standard set of values that can be picked from a list, using the specified context.
        /// </summary>
        public override Boolean GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Returns whether the collection of standard values returned from GetStandardValues is an exclusive list, using the specified context.
        /// </summary>
        public override Boolean GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Only the three listed layouts are offered; free text is not accepted as a choice.
            return true;
        }

        /// <summary>
        /// Returns a collection of standard values for the data type this validator is designed for when provided with a format context.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(layouts);
        }
    }
}
