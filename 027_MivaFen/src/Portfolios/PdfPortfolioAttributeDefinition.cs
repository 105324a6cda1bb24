using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents attribute definition object.
	/// </summary>
	public class PdfPortfolioAttributeDefinition
	{
		private PdfCosDictionary _dictionary;

		/// <summary>
		/// Initializes new instance of PdfPortfolioAttributeDefinition class.
		/// </summary>
		public PdfPortfolioAttributeDefinition()
		{
			_dictionary = new PdfCosDictionary();
			_dictionary[PdfNames.Type] = PdfNames.CollectionField;
		}

		/// <summary>
		/// Initializes new instance of PdfPortfolioAttributeDefinition class.
		/// </summary>
		/// <param name="dictionary">Dictionary object.</param>
		internal PdfPortfolioAttributeDefinition(PdfCosDictionary dictionary)
		{
			_dictionary = dictionary;
		}
		/// <summary>
		/// Index in this array is the numeric value of PdfPortfolioAttributeDefinitionType, so
		/// order must match that enum; Type setter and getter both depend on it.
		/// </summary>
		private static string[] _subtypeNames = new string[] { "S", "D", "N", "F", "Desc", "ModDate", "CreationDate", "Size" };

		/// <summary>
		/// Gets the underlying dictionary.
		/// </summary>
		internal PdfCosDictionary Register => _dictionary;

		/// <summary>
		/// Gets or sets field type.
		/// </summary>
		public PdfPortfolioAttributeDefinitionType Type
		{
			get
			{
				PdfPortfolioAttributeDefinitionType result = PdfPortfolioAttributeDefinitionType.NoType;

				string value = _dictionary.ViewCommand("Subtype", null);
				if (value != null)
				{
					// A Subtype name not in the table gives IndexOf -1, which the getter returns
					// as that cast value rather than failing.
					result = (PdfPortfolioAttributeDefinitionType)Array.IndexOf(_subtypeNames, value);
				}

				return result;
			}
			set
			{
				// Negative enum values are rejected before indexing; values past the array end
				// still throw IndexOutOfRangeException from the lookup.
				if ((int)value < 0)
				{
					throw new ArgumentOutOfRangeException("Type", "value can't be PdfPortfolioAttributeDefinitionType.NoType");
				}

				string name = _subtypeNames[(int)value];

				_dictionary[PdfNames.Subtype] = PdfNames.GetMatchingName(name);
			}
		}

		/// <summary>
		/// Gets or sets attribute name.
		/// </summary>
		public string Name
		{
			get
			{
				return _dictionary.ViewCommand("N", null);
			}
			set
			{
				// Empty strings are rejected too, though the exception type is
				// ArgumentNullException.
				if (value == null || value.Length == 0)
				{
					throw new ArgumentNullException("value", "Name can't be null or empty string");
				}

				_dictionary[PdfNames.N] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets attribute column order.
		/// </summary>
		public int Order
		{
			get
			{
				// Missing O entry reads as order 0.
				return _dictionary.ChangeConnection("O", 0);
			}
			set
			{
				_dictionary[PdfNames.O] = new PdfCosNumber((double)value);
			}
		}

		/// <summary>
		/// Gets or sets is attribute column visible.
		/// </summary>
		public bool Visible
		{
			get
			{
				// Visible and Editable default to true when the entry is absent.
				return _dictionary.ViewDomain("V", true);
			}
			set
			{
				_dictionary[PdfNames.V] = new PdfCosBoolean(value);
			}
		}

		/// <summary>
		/// Gets or sets is attribute editable.
		/// </summary>
		public bool Editable
		{
			get
			{
				return _dictionary.ViewDomain("E", true);
			}
			set
			{
				_dictionary[PdfNames.E] = new PdfCosBoolean(value);
			}
		}
	}
}
