/*
 * Lets a string property pick one of three page display layouts by name: a string matching a
 * layout's ToString() converts to that instance, and the same three instances form the exclusive
 * list of standard values.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System;
using MivaFen.View.Layouts;

namespace MivaFen.View.Wpf {
    internal class IconSettings : TypeConverter {
        /// <summary>
        /// Held per converter, so each conversion returns one of these instances rather than a new
        /// layout.
        /// </summary>
        private PdfPageDisplayLayout[] pageLayotus = new PdfPageDisplayLayout[] { new PdfColumnBasedPageDisplayLayout(), new PdfRowBasedPageDisplayLayout(), new PdfFixedGridPageDisplayLayout() };

        public IconSettings() {
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            if (sourceType == typeof(string)) {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture, object value) {
            // A non-string value or an unmatched name falls through to the base TypeConverter,
            // which throws NotSupportedException for such values.
            string layoutName = value as string;
            PdfPageDisplayLayout layout = pageLayotus.Where(l => l.ToString() == layoutName).FirstOrDefault();
            if (layout != null) {
                return layout;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
            return new TypeConverter.StandardValuesCollection((ICollection)pageLayotus);
        }
    }
}
