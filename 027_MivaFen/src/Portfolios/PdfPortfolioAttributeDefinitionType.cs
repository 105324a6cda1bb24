using System;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Specifies type of PDF portfolio attribute definition.
	/// </summary>
	public enum PdfPortfolioAttributeDefinitionType
	{
		/// <summary>
		/// An attribute definition without S (schema) or D (data type) key.
		/// </summary>
		NoType = -2,

		/// <summary>
		/// An attribute definition that is not defined in PDF standard.
		/// </summary>
		Unknown = -1,

		/// <summary>
		/// An attribute has string data type.
		/// </summary>
		String = 0,

		/// <summary>
		/// An attribute has date data type.
		/// </summary>
		Date = 1,

		/// <summary>
		/// An attribute has number data type.
		/// </summary>
		Number = 2,

		/// <summary>
		/// An attribute is file name.
		/// </summary>
		FileName = 3,

		/// <summary>
		/// An attribute is description.
		/// </summary>
		Description = 4,

		/// <summary>
		/// An attribute is modification date.
		/// </summary>
		ModDate = 5,

		/// <summary>
		/// An attribute is creation date.
		/// </summary>
		CreationDate = 6,

		/// <summary>
		/// An attribute is size in bytes.
		/// </summary>
		Size = 7
	}
}
