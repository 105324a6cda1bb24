using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents single user property.
	/// </summary>
	public class PdfUserProperty
	{
		private PdfCosDictionary _dictionary;

		/// <summary>
		/// Initializes a new instance of the PdfUserProperty class.
		/// </summary>
		public PdfUserProperty()
		{ 
			_dictionary = new PdfCosDictionary();
			// A new property starts with a non-empty default name and value, so N and V are always
			// present.
			_dictionary[PdfNames.N] = new PdfCosString(XfinityUtils.GetString("defaultPdfUserPropertyName"));
			_dictionary[PdfNames.V] = new PdfCosString(XfinityUtils.GetString("defaultPdfUserPropertyValue"));
		}

		internal PdfUserProperty(PdfCosDictionary dictionary)
		{
			_dictionary = dictionary;
		}

		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return _dictionary;
			}
		}

		/// <summary>
		/// Gets or sets user property name.
		/// </summary>
		public string Name
		{
			get
			{
				return _dictionary.GetKeyValueAsString(PdfNames.N, null);
			}
			set
			{
				// An empty name is rejected as well as null.
				if (string.IsNullOrEmpty(value))
				{
					throw new System.ArgumentNullException(XfinityUtils.GetString("nameString"));
				}

				 _dictionary[PdfNames.N] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets property value.
		/// </summary>
		public PdfCosObject Value
		{
			get
			{
				return _dictionary[PdfNames.V];
			}
			set
			{
				// V cannot be removed; only FormattedValue accepts null, which clears F.
				if (value == null)
				{
					throw new System.ArgumentNullException(XfinityUtils.GetString("ValueString"));
				}

				_dictionary[PdfNames.V] = value;
			}
		}

		/// <summary>
		/// Gets or sets formatted user property value that must be shown to the user.
		/// </summary>
		public string FormattedValue
		{
			get
			{
				return _dictionary.GetKeyValueAsString(PdfNames.F, null);
			}
			set
			{
				_dictionary[PdfNames.F] = value == null ? null : new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets user property visibility.
		/// </summary>
		public bool Hidden
		{
			get
			{
				// A missing H reads as false, meaning the property is visible.
				return _dictionary.GetKeyValueAsBool(PdfNames.H, false);
			}
			set
			{
				_dictionary[PdfNames.H] = new PdfCosBoolean(value);
			}
		}
	}
}
