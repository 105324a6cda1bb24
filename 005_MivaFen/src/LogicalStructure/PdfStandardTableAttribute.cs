using MivaFen.Core.Cos;
using MivaFen.Core;
// ReSharper disable InconsistentNaming

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Provides standard table attribute.
	/// </summary>
	public class PdfStandardTableAttribute : PdfStructureElementAttribute
	{
		#region Fields

		PdfStringCollection headers;

		#endregion

		#region Constructors
		/// <summary>
		/// Initialize new instance of the <see cref="PdfStandardTableAttribute"/> class.
		/// </summary>
		public PdfStandardTableAttribute()
		{
			// Headers is created empty and stored in the dictionary up front, so the collection
			// and the stored array stay the same object and later edits to Headers reach the
			// dictionary.
			CosDictionary[PdfNames.O] = PdfNames.Table;
			headers = new PdfStringCollection();
			CosDictionary[PdfNames.Headers] = headers.CosObject;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the number of rows spanned by this cell.
		/// </summary>
		public int RowSpan
		{
			get
			{
				return CosDictionary.GetKeyValueAsInt(PdfNames.RowSpan, 0);
			}
			set
			{
				// Zero or negative spans remove the key, and a missing key reads back as 0, so 0
				// means not set rather than a zero-width span.
				CosDictionary[PdfNames.RowSpan] = value > 0 ? new PdfCosNumber(value) : null;
			}
		}

		/// <summary>
		/// Gets or sets the number of columns spanned by this cell.
		/// </summary>
		public int ColSpan
		{
			get
			{
				return CosDictionary.GetKeyValueAsInt(PdfNames.ColSpan, 0);
			}
			set
			{
				CosDictionary[PdfNames.ColSpan] = value > 0 ? new PdfCosNumber(value) : null;
			}
		}

		/// <summary>
		/// Gets the header values.
		/// </summary>
		public PdfStringCollection Headers
		{
			get
			{
				return headers;
			}
		}

		/// <summary>
		/// Gets or sets the headers applicability to individual cells or groups of cells .
		/// </summary>
		/// <remarks>
		/// <para>Default value is <see cref="PdfStandardTableScope.Both"/>.</para>
		/// </remarks>
		public PdfStandardTableScope Scope
		{
			get
			{
				// An absent or unrecognised scope reads as Both.
				return CosDictionary.GetKeyValueAsString(PdfNames.Scope, "").ToEnum<PdfStandardTableScope>(PdfStandardTableScope.Both);
			}
			set
			{
				// Written as the enum member name with a leading slash, matching what the getter
				// parses back.
				CosDictionary[PdfNames.Scope] = new PdfCosName("/" + value.ToString());
			}
		}

		/// <summary>
		/// Gets or sets the short description.
		/// </summary>
		public string Short
		{
			get
			{
				return CosDictionary.GetKeyValueAsString(PdfNames.Short, "");
			}
			set
			{
				CosDictionary[PdfNames.Short] = value != null ? new PdfCosString(value) : null;
			}
		}
		#endregion
	}
}
