using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
// ReSharper disable InconsistentNaming

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Provides standard list attributes.
	/// </summary>
	public class PdfStandardListAttribute : PdfStructureElementAttribute
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfStandardListAttribute"/> class.
		/// </summary>
		public PdfStandardListAttribute()
		{
			// The owner key marks this attribute dictionary as list attributes; every instance
			// starts with it, so readers can tell it from other attribute owners.
			CosDictionary[PdfNames.O] = PdfNames.List;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the list numbering attribute.
		/// </summary>
		/// <remarks>
		/// This attribute is inherited, unless overridden by a list numbering attribute specified on the element.
		/// <para>Default value is None.</para>
		/// </remarks>
		/// <returns><see cref="PdfStandardListNumbering"/>.</returns>
		public PdfStandardListNumbering ListNumbering
		{
			get
			{
				// A missing key reads as an empty string, which falls back to None, as does any
				// name that matches no enum member.
				return CosDictionary.GetKeyValueAsString(PdfNames.ListNumbering, "").ToEnum<PdfStandardListNumbering>(PdfStandardListNumbering.None);
			}
			set
			{
				// The enum member name is written verbatim as a name with a leading slash, so
				// renaming an enum member changes the stored value.
				CosDictionary[PdfNames.ListNumbering] = new PdfCosName("/" + value.ToString());
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the current list is a continuation of a previous list with an indetical list numbering attribute.
		/// </summary>
		/// <remarks>
		/// This attribute is inherited. Inheritance stops when the value is Undefined and the list are joined as if the value is True.
		/// <para>Default value is false.</para>
		/// </remarks>
		/// <returns>The current value.</returns>
		public bool IsContinuedList
		{
			get
			{
				return CosDictionary.GetKeyValueAsBool(PdfNames.ContinuedList, false);
			}
			set
			{
				CosDictionary[PdfNames.ContinuedList] = new PdfCosBoolean(value);
			}
		}


		/// <summary>
		/// Gets or sets the identifier of a previous list with an identical list numbering attribute.
		/// </summary>
		public string ContinuedFrom
		{
			get
			{
				// Returns null when the key is absent; assigning null removes the entry.
				return CosDictionary.GetKeyValueAsString(PdfNames.ContinuedFrom, null);
			}
			set
			{
				CosDictionary[PdfNames.ContinuedFrom] = value != null ? new PdfCosString(value) : null;
			}
		}

		#endregion

	}
}
