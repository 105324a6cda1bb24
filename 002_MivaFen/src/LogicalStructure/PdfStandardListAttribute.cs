using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Represents the standard structure attribute of type list.
    /// </summary>
    public class PdfStandardListAttribute : PdfStructureElementAttribute
    {
        /// <summary>
        /// Gets or sets the numbering style.
        /// </summary>
        public PdfStandardListNumbering ListNumbering
        {
            get
            {
                // Reads the stored name and maps it to the enum through PdfSyntaxHelper, falling
                // back to None when the key is absent.
                return PdfSyntaxHelper.ParseEnum<PdfStandardListNumbering>(CosDictionary.GetKeyValueAsString(PdfNames.ListNumbering, ""), PdfStandardListNumbering.None);
            }

            set
            {
                // Writes the enum member name as a PDF name with a leading slash, so the stored
                // text follows the enum spelling exactly.
                CosDictionary[PdfNames.ListNumbering] = new PdfCosName("/" + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the list is continue from the pervious list.
        /// </summary>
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
        /// Gets or sets the name of the pervious list from which the current list is continue.
        /// </summary>
        public string ContinuedFrom
        {
            get
            {
                return CosDictionary.GetKeyValueAsString(PdfNames.ContinuedFrom, null);
            }

            set
            {
                // A null value stores null under the key; a non-null value is wrapped as a PDF
                // string.
                CosDictionary[PdfNames.ContinuedFrom] = value == null ? (PdfCosString)null : new PdfCosString(value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStandardListAttribute"/> class.
        /// </summary>
        public PdfStandardListAttribute()
        {
            // The owner key marks this dictionary as a list attribute, so it must be set at
            // construction before any other key is read.
            CosDictionary[PdfNames.O] = PdfNames.List;
        }
    }
}
