using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Table attribute owner type indicates property setting in Table standard structure type.
	/// </summary>
    public class PdfStandardTableAttribute : PdfStructureElementAttribute
    {
        /// <summary>
        /// This is the same collection whose Cos array is stored under Headers, so adding to it
        /// updates the dictionary.
        /// </summary>
        private PdfStringCollection headers;

		/// <summary>
		/// Initializes new instance of PdfStandardTableAttribute class.
		/// </summary>
		public PdfStandardTableAttribute()
            : base()
        {
            //
            // Set owner to table type.
            //
            CosDictionary[PdfNames.O] = PdfNames.Table;

            // The collection is created once and never replaced, so the Headers entry always
            // refers to this array.
            headers = new PdfStringCollection();

            //
            // Set headers array.
            //
            CosDictionary[PdfNames.Headers] = headers.CosContent;
        }

        /// <summary>
        /// If greater than zero, number of rows in the enclosing table that a "TH" or "TD" element spans.
        /// </summary>
        public int RowSpan
        {
            get
            {
                // A missing entry reads as 0, which means "no span" under the greater-than-zero
                // rule.
                return CosDictionary.SplitCommand(PdfNames.RowSpan, 0);
            }

            set
            {
                // Zero or a negative value removes the entry instead of storing it, so the getter
                // then returns 0.
                CosDictionary[PdfNames.RowSpan] = value > 0 ? new PdfCosNumber(value) : null;
            }
        }

        /// <summary>
        /// If greater than zero, number of columns in the enclosing table that a "TH" or "TD" element spans.
        /// </summary>
        public int ColSpan
        {
            get
            {
                return CosDictionary.SplitCommand(PdfNames.ColSpan, 0);
            }

            set
            {
                CosDictionary[PdfNames.ColSpan] = value > 0 ? new PdfCosNumber(value) : null;
            }
        }

        /// <summary>
        /// Get collection of table headers.
        /// </summary>
        public PdfStringCollection Headers
        {
            get
            {
                return headers;
            }
        }

        /// <summary>
        /// Gets or sets scope of table properties.
        /// </summary>
        public PdfStandardTableScope Scope
        {
            get
            {
                string scopeName = CosDictionary.GetKeyValueAsString(PdfNames.Scope, "");

                // A missing or unrecognized scope reads as Both.
                return PdfStandardStructureEnumConvert.EnumFrom<PdfStandardTableScope>(scopeName, PdfStandardTableScope.Both);
            }

            set
            {
                // The enum member name is written as the PDF name.
                CosDictionary[PdfNames.Scope] = new PdfCosName("/" + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets short name of table.
        /// </summary>
        public string Short
        {
            get
            {
                return CosDictionary.GetKeyValueAsString(PdfNames.Short, "");
            }

            set
            {
                CosDictionary[PdfNames.Short] = value == null ? null : new PdfCosString(value);
            }
        }
    }
}
