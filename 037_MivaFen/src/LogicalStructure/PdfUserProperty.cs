using System;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents a user property.
	/// </summary>
	public class PdfUserProperty
	{
		private PdfCosDictionary m_cDictionary;

		/// <summary>
		/// Creates a new instance of the PdfUserProperty.
		/// </summary>
		public PdfUserProperty()
		{
			// Starts with a name and a value already set, because the setters below reject empty
			// or null entries.
			m_cDictionary = new PdfCosDictionary();
			m_cDictionary[PdfNames.N] = new PdfCosString("note");
			m_cDictionary[PdfNames.V] = new PdfCosString("MivaFen");
		}

		internal PdfUserProperty(PdfCosDictionary cDictionary)
		{
			m_cDictionary = cDictionary;
		}

		#region Internal Properties

		internal PdfCosDictionary CosObject
		{
			get
			{
				return m_cDictionary;
			}
		}

		#endregion

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		public string Name
		{
			get
			{
				return m_cDictionary.GetKeyValueAsString(PdfNames.N, null);
			}
			set
			{
				// Name must be non-empty, so the N entry is always present once this property has
				// been set.
				if ((value == null) || (value.Length <= 0))
				{
					throw new ArgumentNullException("ArgumentCannotBeNullOrEmpty");
				}

				m_cDictionary[PdfNames.N] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		public PdfCosObject Value
		{
			get
			{
				return m_cDictionary[PdfNames.V];
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("ArgumentCannotBeNull");
				}

				m_cDictionary[PdfNames.V] = value;
			}
		}

		/// <summary>
		/// Gets or sets the formatted value for the Value property.
		/// </summary>
		public string FormattedValue
		{
			get
			{
				return m_cDictionary.GetKeyValueAsString(PdfNames.F, null);
			}
			set
			{
				// Null removes the F entry instead of storing an empty string.
				m_cDictionary[PdfNames.F] = value == null ? null : new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets the whether the user interface should ignore the element
		/// and its subordinates in node lists.
		/// </summary>
		public bool Hidden
		{
			get
			{
				return m_cDictionary.GetKeyValueAsBool(PdfNames.H, false);
			}
			set
			{
				m_cDictionary[PdfNames.H] = new PdfCosBoolean(value);
			}
		}
	}
}
