/*
 * Converts a string to one of four fixed page display layouts by comparing it with each layout's
 * ToString text and taking the first match. It offers the same four instances as the only allowed
 * values. Strings without a match, and non-string input, fall through to the base TypeConverter,
 * which rejects them.
 */
using MivaFen.View.Layouts;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace MivaFen.View.Wpf
{
	internal class PackageDesigner : TypeConverter
	{
		public PackageDesigner()
		{
			// The two column layouts must produce different ToString text, or the second can never
			// be chosen.
			this.generator[0] = new PdfColumnBasedPageDisplayLayout(0);
			this.generator[1] = new PdfColumnBasedPageDisplayLayout(1);
			this.generator[2] = new PdfRowBasedPageDisplayLayout();
			this.generator[3] = new PdfFixedGridPageDisplayLayout();
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			bool result;
			if (sourceType == typeof(string))
			{
				result = true;
			}
			else
			{
				result = base.CanConvertFrom(context, sourceType);
			}
			return result;
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			PackageDesigner.BitmapDesigner data = new PackageDesigner.BitmapDesigner();
			data.generator = (value as string);
			PdfPageDisplayLayout result = this.generator.Where(new Func<PdfPageDisplayLayout, bool>(data.ShowStub)).FirstOrDefault<PdfPageDisplayLayout>();
			if (result != null)
			{
				return result;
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
			// Returns these same instances, so a converted value is one of the standard values by
			// reference.
			return new TypeConverter.StandardValuesCollection(this.generator);
		}

		private PdfPageDisplayLayout[] generator = new PdfPageDisplayLayout[4];

		private sealed class BitmapDesigner
		{
			internal bool ShowStub(PdfPageDisplayLayout row)
			{
				return row.ToString() == this.generator;
			}

			public string generator;
		}
	}
}
