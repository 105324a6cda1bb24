using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using MivaFen.View.Layouts;
using MivaFen.View;

namespace MivaFen.View.Win
{
	/// <summary>
	/// <see cref="TypeConverter"/> class for <see cref="PdfPageDisplayLayout"/> abstract class that enables selecting <see cref="PdfPageDisplayLayout"/> from standard layouts list in design time.
	/// </summary>
	internal class SymbolLoader : TypeConverter
	{
		/// <summary>
		/// Both the standard list and ConvertFrom return these same objects, so a name always
		/// converts back to the instance shown in the list. Each converter holds its own set.
		/// </summary>
		private PdfPageDisplayLayout[] layouts = new PdfPageDisplayLayout[]
		{
			new PdfColumnBasedPageDisplayLayout(0),
			new PdfColumnBasedPageDisplayLayout(1),
			new PdfRowBasedPageDisplayLayout(),
            new PdfFixedGridPageDisplayLayout()
		};

		/// <summary>
		/// Initializes new instance of <see cref="SymbolLoader"/> class.
		/// </summary>
		public SymbolLoader() : base()
		{
		}

		/// <summary>
		/// Determines whether this converter can convert an object in the given source type to the type of this converter.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="sourceType">A <see cref="Type"/> that represents the type you want to convert from.</param>
		/// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Converts the given object to the type of this converter.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="culture">The <see cref="CultureInfo"/> to use as the current culture.</param>
		/// <param name="value">The object to convert. </param>
		/// <returns>An <see cref="object"/> that represents the converted value.</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string nameToConvert = value as string;

			// Exact, case-sensitive match on ToString, and the first match wins, so the two
			// column-based layouts need distinct names. A non-string value becomes null and
			// matches nothing.
			PdfPageDisplayLayout layout = this.layouts.Where(l => l.ToString() == nameToConvert).FirstOrDefault();

			if (layout != null)
			{
				return layout;
			}

			// Unknown names fall to the base converter, which throws NotSupportedException when it
			// cannot convert.
			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Determines whether this object supports a standard set of values that can be picked from a list.
		/// </summary>
		/// <param name="context"> An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <returns>true if <see cref="TypeConverter.GetStandardValues(ITypeDescriptorContext)"/> should be called to find a common set of values the object supports; otherwise, false.</returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Determines whether the list of standard values returned by <see cref="TypeConverter.GetStandardValues(ITypeDescriptorContext)"/> constitutes an exclusive list of values.
		/// </summary>
		/// <param name="context"> An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <returns>true if the <see cref="StandardValuesCollection"/> returned from <see cref="TypeConverter.GetStandardValues(ITypeDescriptorContext)"/> is an exhaustive list of possible values; false if other values are possible.</returns>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// Exclusive means designers offer only this list, with no free-text entry.
			return true;
		}

		/// <summary>
		/// Gets a collection of <see cref="PdfPageDisplayLayout"/> that can typically be used to create new instances of the <see cref="PdfPageDisplayLayout"/> class with a specific set of properties.
		/// This collection is a collection of standard PdfPageDisplayLayouts.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <returns>A <see cref="StandardValuesCollection"/> that holds a standard set of valid values.</returns>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(this.layouts);
		}
	}
}
