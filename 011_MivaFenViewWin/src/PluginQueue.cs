using System;
using System.Linq;
using System.ComponentModel;
using MivaFen.View.Layouts;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Represents PdfPageDisplayLayout type converter for PropertyGrid.
    /// </summary>
    internal class PluginQueue : TypeConverter
    {
        /// <summary>
        /// One instance per layout; ConvertFrom returns these same objects, so a chosen value is
        /// always a member of this array.
        /// </summary>
        PdfPageDisplayLayout[] layouts = new PdfPageDisplayLayout[]
        {
            new PdfColumnBasedPageDisplayLayout(PdfColumnBasedLayoutFlow.Horizontal),
            new PdfColumnBasedPageDisplayLayout(PdfColumnBasedLayoutFlow.Vertical),
            new PdfRowBasedPageDisplayLayout(),
            new PdfFixedGridPageDisplayLayout()
        };

        /// <summary>
        /// Returns whether this converter can convert an object 
        /// of the given type to the type of this converter, 
        /// using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
        /// <param name="sourceType">A <see cref="T:System.Type" /> that represents the type you want to convert from.</param>
        /// <returns><b>true</b> if this converter can perform the conversion, else <b>false</b>.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Strings are accepted so the grid can turn typed or picked text back into a layout.
            if (sourceType == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts the given value to the type of this converter.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
        /// <param name="culture">The <see cref="T:System.Globalization.CultureInfo" /> to use as the current culture.</param>
        /// <param name="value">The value to convert.</param>
        /// <returns>An <see cref="T:System.Object" /> that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Protect against potentially null inputs
            string stringValue = value as string;
            // Matching is by ToString, so every layout here needs a distinct ToString; a null or
            // unmatched value falls through to the base converter, which throws for input it
            // cannot convert.
            PdfPageDisplayLayout layout = this.layouts.Where(state => state.ToString() == stringValue).FirstOrDefault();
            if (layout != null)
            {
                return layout;
            }

            // Defer to base type converter
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Determines if this object supports a standard set of values 
        /// that can be picked from a list, using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
        /// <returns><b>true</b> if <see cref="M:System.ComponentModel.TypeConverter.GetStandardValues" /> should be called to find a common set of values the object supports; otherwise, <b>false</b>.</returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Determines if the list of standard values returned 
        /// from <see cref="M:System.ComponentModel.TypeConverter.GetStandardValues" /> 
        /// is an exclusive list, using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
        /// <returns><b>true</b> if the <see cref="T:System.ComponentModel.TypeConverter.StandardValuesCollection" /> returned from <see cref="M:System.ComponentModel.TypeConverter.GetStandardValues" /> is an exhaustive list of possible values; <b>false</b> if other values are possible.</returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive, so the grid shows a drop-down list and accepts no free text outside these
            // layouts.
            return true;
        }

        /// <summary>
        /// Returns a collection of standard values valid 
        /// for the given context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
        /// <returns>A <see cref="T:System.ComponentModel.TypeConverter.StandardValuesCollection" /> that holds a standard set of valid values.</returns>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Lists the same shared instances the converter matches against.
            return new StandardValuesCollection(this.layouts);
        }

    }
}
