/*
 * Lets a property grid choose a page display layout. The three layouts in the array are the only
 * standard values offered. A string converts back to the one whose ToString text equals it, and
 * the nested MemoryStream carries that string into the Where predicate.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using MivaFen.View.Layouts;
namespace MivaFen.View.Win
{
    internal class OptionsToken : TypeConverter
    {
        /// <summary>
        /// Each converter instance builds its own three layouts, and conversions return these same
        /// objects rather than new ones.
        /// </summary>
        private PdfPageDisplayLayout[] dataSet
            = new PdfPageDisplayLayout[] {new PdfColumnBasedPageDisplayLayout(), new PdfRowBasedPageDisplayLayout(),
            new PdfFixedGridPageDisplayLayout()};
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var valuesHandle
                = new MemoryStream();
            valuesHandle.dataSet = value as string;
            var keywordsList
                = dataSet.Where(valuesHandle.NavigateActivity).FirstOrDefault();
            if (keywordsList != null)
            {
                return keywordsList;
            }
            // No layout's text matched, so the base TypeConverter handles the value, which throws
            // NotSupportedException.
            return base.ConvertFrom(context, culture, value);
        }
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        /// <summary>
        /// Exclusive means the list offers only these layouts, with no free-text entry.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new TypeConverter.StandardValuesCollection(dataSet);
        }

        private sealed class MemoryStream
        {
            public string dataSet;

            /// <summary>
            /// String == is an exact, case-sensitive comparison.
            /// </summary>
            internal bool NavigateActivity(PdfPageDisplayLayout dataSet)
            {
                return dataSet.ToString() == this.dataSet;
            }
        }
    }
}
