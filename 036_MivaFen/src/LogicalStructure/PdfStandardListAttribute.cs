using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// List attribute owner type indicates property setting in List standard structure type.
	/// </summary>
    public class PdfStandardListAttribute : PdfStructureElementAttribute
    {
		/// <summary>
		/// Initializes new instance of PdfStandardListAttribute class.
		/// </summary>
		public PdfStandardListAttribute()
            : base()
        {
            //
            // Set owner to list type.
            //
            CosDictionary[PdfNames.O] = PdfNames.List;
        }

        /// <summary>
        /// Gets or sets list numbering style.
        /// </summary>
        public PdfStandardListNumbering ListNumbering
        {
            get
            {
                // A missing entry reads as an empty name, which maps to None.
                string numberingName = CosDictionary.GetKeyValueAsString(PdfNames.ListNumbering, "");

                return PdfStandardStructureEnumConvert.EnumFrom<PdfStandardListNumbering>(numberingName, PdfStandardListNumbering.None);
            }

            set
            {
				// The enum member name is written as the PDF name, so renaming a member changes
				// the stored value.
				CosDictionary[PdfNames.ListNumbering] = new PdfCosName("/" + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets flag indicating if a list is a continuation of an earlier list (following some discourse that is not part of a list).
        /// </summary>
        public bool IsContinuedList
        {
            get
            {
                // A missing entry reads as false, so an absent key and an explicit false look the
                // same.
                return CosDictionary.GetKeyValueAsBool(PdfNames.ContinuedList, false);
            }

            set
            {
                CosDictionary[PdfNames.ContinuedList] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets text indicating where the list is continued from.
        /// </summary>
        public string ContinuedFrom
        {
            get
            {
                return CosDictionary.GetKeyValueAsString(PdfNames.ContinuedFrom, null);
            }

            set
            {
                // Assigning null removes the entry rather than storing an empty string.
                CosDictionary[PdfNames.ContinuedFrom] = value == null ? null : new PdfCosString(value);
            }
        }
    }
}
