/*
 * Type converter that turns a layout name string into one of four page display layout instances it
 * holds. It also offers those same instances as the exclusive list of standard values, so a
 * property using it can only take these layouts.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using MivaFen.View.Layouts;

namespace MivaFen.View.Wpf
{
    internal class PageDisplayLayoutConverter : TypeConverter
    {
        /// <summary>
        /// ConvertFrom and GetStandardValues both hand out these exact objects, so a converted
        /// value is one of these instances for the life of the converter.
        /// </summary>
        private PdfPageDisplayLayout[] m_Layouts = new PdfPageDisplayLayout[] { new PdfColumnBasedPageDisplayLayout(0),
                                                                                new PdfColumnBasedPageDisplayLayout(1),
                                                                                new PdfRowBasedPageDisplayLayout(),
                                                                                new PdfFixedGridPageDisplayLayout() };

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
            string valueString = value as string;

            // Matches the string against each layout's ToString() and keeps the first match; a
            // null or non-string value matches nothing.
            var layout = m_Layouts.Where(m_Layout => m_Layout.ToString() == valueString).FirstOrDefault();
            
            if(layout != null)
            {
                return layout;
            }
            // With no match, the call falls to the TypeConverter base, which raises a
            // NotSupportedException.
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

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new TypeConverter.StandardValuesCollection(m_Layouts);
        }
    }
}
