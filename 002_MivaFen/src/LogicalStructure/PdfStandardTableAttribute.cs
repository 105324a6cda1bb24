using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Represents the standard structure attribute of type table.
    /// </summary>
    public class PdfStandardTableAttribute : PdfStructureElementAttribute
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so the array stored under Headers
        /// stays the one this collection writes to.
        /// </summary>
        private PdfStringCollection headers;

        /// <summary>
        /// Gets or sets the number of rows spanned by the current cell.
        /// </summary>
        public int RowSpan
        {
            get
            {
                // Returns 0 when no row span is stored.
                return CosDictionary.GetKeyValueAsInteger(PdfNames.RowSpan, 0);
            }

            set
            {
                // Zero or a negative value stores null under the key, and the getter then reads 0;
                // for example, setting -2 reads back as 0.
                CosDictionary[PdfNames.RowSpan] = value <= 0 ? null : new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the number of columns which the cell spans. The skipped entries in the parent table row do not participate in column numbering.
        /// </summary>
        public int ColSpan
        {
            get
            {
                return CosDictionary.GetKeyValueAsInteger(PdfNames.ColSpan, 0);
            }

            set
            {
                // Same rule as RowSpan: only positive spans are written.
                CosDictionary[PdfNames.ColSpan] = value > 0 ? new PdfCosNumber(value) : null;
            }
        }

        /// <summary>
        /// Gets the table cell headers.
        /// </summary>
        public PdfStringCollection Headers
        {
            get
            {
                return headers;
            }
        }

        /// <summary>
        /// Gets or sets the scope of the table or table cell header.
        /// </summary>
        public PdfStandardTableScope Scope
        {
            get
            {
                // Falls back to Both when the key is missing or the stored name does not map to
                // the enum.
                return PdfSyntaxHelper.ParseEnum<PdfStandardTableScope>(CosDictionary.GetKeyValueAsString(PdfNames.Scope, ""), PdfStandardTableScope.Both);
            }

            set
            {
                CosDictionary[PdfNames.Scope] = new PdfCosName("/" + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the abbreviated cell header name/description.
        /// </summary>
        public string Short
        {
            get
            {
                // Returns an empty string when no short name is stored.
                return CosDictionary.GetKeyValueAsString(PdfNames.Short, "");
            }

            set
            {
                CosDictionary[PdfNames.Short] = value == null ? (PdfCosString)null : new PdfCosString(value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStandardTableAttribute"/> class.
        /// </summary>
        public PdfStandardTableAttribute()
        {
            // Sets the owner key to Table and ties the header collection's array into the
            // dictionary, so headers added later land in the PDF data.
            CosDictionary[PdfNames.O] = PdfNames.Table;
            headers = new PdfStringCollection();
            CosDictionary[PdfNames.Headers] = headers.CosObject;
        }
    }
}
