/*
 * Type converter that turns a string into one of three page layout instances (column-based,
 * row-based, fixed-grid) held by the converter. A string matches a layout when it equals that
 * layout's ToString(). The same three objects are listed as exclusive standard values, so the same
 * instances come back on every conversion. A string that matches none of them falls through to the
 * base TypeConverter.ConvertFrom.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Globalization;

namespace MivaFen.View.Wpf
{
	internal class MethodOptions : TypeConverter
	{
		#region Fields

		private MivaFen.View.Layouts.PdfPageDisplayLayout[] _resourceDocument =
				{
					new Layouts.PdfColumnBasedPageDisplayLayout(),
					new Layouts.PdfRowBasedPageDisplayLayout(),					
					new Layouts.PdfFixedGridPageDisplayLayout()
				};

		#endregion Fields

		#region Constructors

		public MethodOptions()
		{
		}

		#endregion Constructors
		
		#region Methods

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
			AssemblyCollection collection = new AssemblyCollection();
			// The helper carries the target string so that its RegisterTemplate method can serve
			// as the Where predicate.
			collection._resourceDocument = value as string;

			MivaFen.View.Layouts.PdfPageDisplayLayout layout =
				this._resourceDocument.Where(
				collection.RegisterTemplate).FirstOrDefault();

			if (layout != null)
			{
				return layout;
			}
			else
			{
				return base.ConvertFrom(context, culture, value);
			}
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(this._resourceDocument);
		}
		
		#endregion Methods

		#region Nested Types

		private class AssemblyCollection
		{
			#region Fields

			public string _resourceDocument;

			#endregion Fields
			
			#region Methods
			
			internal bool RegisterTemplate(Layouts.PdfPageDisplayLayout resourceDocument)
			{
				// Plain string equality: exact and case-sensitive, and a null target matches no
				// layout.
				return resourceDocument.ToString() == this._resourceDocument;
			}

			#endregion Methods
		}

		#endregion Nested Types
	}
}
