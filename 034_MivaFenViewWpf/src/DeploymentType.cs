namespace MivaFen.View.Wpf
{
    using System;
    using System.Linq;

    using MivaFen.View.Layouts;

    /// <summary>
    /// Provides a type converter to convert PDF page display layout between different data types.
    /// </summary>
    internal class DeploymentType : System.ComponentModel.TypeConverter
    {
        /// <summary>
        /// Display layout array.
        /// </summary>
        PdfPageDisplayLayout[] displayLayouts =
        {
            new PdfColumnBasedPageDisplayLayout(0),
            new PdfColumnBasedPageDisplayLayout(1),
            new PdfRowBasedPageDisplayLayout(),
            new PdfFixedGridPageDisplayLayout()
        };

        /// <summary>
        /// Initialize a new instance of the DeploymentType class.
        /// </summary>
        public DeploymentType()
        {

        }

        /// <summary>
        /// Returns whether this converter can convert an object of the given type to the type of PdfPageDisplayLayout.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="sourceType">A Type that represents the type you want to convert from.</param>
        /// <returns>Whether this converter can perform the conversion.</returns>
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings are handled here; other source types fall back to the base converter.
            if (sourceType == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts the given object to the type of this converter, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">The System.Globalization.CultureInfo to use as the current culture.</param>
        /// <param name="value">The System.Object to convert.</param>
        /// <returns> An System.Object that represents the converted value.</returns>
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // The source string is matched against each layout's ToString(). A non-string value
            // becomes null and never matches.
            EmulatorLayout layout = new EmulatorLayout();
            layout.logPosition = value as string;

            // The first matching layout instance from the array is returned, so the same string
            // always yields the same shared object.
            PdfPageDisplayLayout displayLayout = this.displayLayouts.Where(layout.SearchEditor).FirstOrDefault();
            if (displayLayout != null)
            {
                return displayLayout;
            }

            // If nothing matches, the base converter runs, which throws NotSupportedException.
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Returns whether this object supports a standard set of values that can be picked from a list, using a specified context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <returns>Whether this object supports a standard set of values that can be picked from a list.</returns>
        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Returns whether the collection of standard values returned from GetStandardValues(System.ComponentModel.ITypeDescriptorContext) is an exclusive list.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <returns>Whether the collection of standard values returned from the GetStandardValues method is an exclusive list of possible values, using the specified context.</returns>
        public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Exclusive, because only the four shared layouts in displayLayouts are offered.
            return true;
        }

        /// <summary>
        /// Returns a collection of standard values for the data type this validator is designed for when provided with a format context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <returns>A TypeConverter.StandardValuesCollection that holds a standard set of valid values.</returns>
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(displayLayouts);
        }


        private sealed class EmulatorLayout
        {
            public string logPosition;

            public EmulatorLayout()
            {
            }

            internal bool SearchEditor(PdfPageDisplayLayout pdfPageDisplayLayout)
            {
                // The match is an exact, case-sensitive string comparison.
                return pdfPageDisplayLayout.ToString() == this.logPosition;
            }
        }
    }
}
