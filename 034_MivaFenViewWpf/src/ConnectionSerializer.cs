/*
 * Converts a string into one of three page display layout objects (column-based, row-based, fixed
 * grid) by matching it against each object's ToString. It also offers those same three objects as
 * the complete, exclusive list of standard values. Strings that match none, and non-string input,
 * are passed to the base converter.
 */
using System;
using System.ComponentModel;
using System.Linq;
using MivaFen.View.Layouts;

namespace MivaFen.View.Wpf
{
	class ConnectionSerializer : TypeConverter
	{
		PdfPageDisplayLayout[] layouts = new PdfPageDisplayLayout[] 
		{
			new PdfColumnBasedPageDisplayLayout() as PdfPageDisplayLayout,
			new PdfRowBasedPageDisplayLayout() as PdfPageDisplayLayout,
			new PdfFixedGridPageDisplayLayout() as PdfPageDisplayLayout,
		};

		public ConnectionSerializer()
			: base()
		{
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// The 'as' cast turns a non-string value into null, which no layout's ToString equals.
			// The first layout whose text matches exactly is returned, and it is the shared
			// instance held in the array, not a new one.
			var item = layouts.Where(s => s.ToString() == value as string).FirstOrDefault();
			if (item != null)
			{
				return item;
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

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new TypeConverter.StandardValuesCollection(layouts);
		}
	}
}
