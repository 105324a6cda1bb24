/*
 * Wraps a structure attribute dictionary whose owner key O is fixed to List. Its properties read
 * and write list numbering, the continued-list flag and the continued-from identifier straight in
 * the shared CosDictionary, so nothing is cached here.
 */
namespace MivaFen.LogicalStructure
{
    public class PdfStandardListAttribute : PdfStructureElementAttribute
    {
        // constructors
        public PdfStandardListAttribute()
        {
            CosDictionary[Core.PdfNames.O] = Core.PdfNames.List;
        }

        // public functions/procedures
        public PdfStandardListNumbering ListNumbering
        {
            get
            {
                // An absent ListNumbering key reads as the empty string, which is handed to Parse
                // with None as its fallback.
                return CosDictionary.GetKeyValueAsString(Core.PdfNames.ListNumbering, string.Empty).Parse <PdfStandardListNumbering>(PdfStandardListNumbering.None);
            }

            set
            {
                // The enum member's name becomes a PDF name with a leading slash, for example None
                // is written as "/None".
                CosDictionary[Core.PdfNames.ListNumbering] = new Core.Cos.PdfCosName("/" + value.ToString());
            }
        }

        public bool IsContinuedList
        {
            get
            {
                return CosDictionary.GetKeyValueAsBool(Core.PdfNames.ContinuedList, false);
            }

            set
            {
                // Always writes an explicit boolean, so setting false stores false instead of
                // removing the key.
                CosDictionary[Core.PdfNames.ContinuedList] = new Core.Cos.PdfCosBoolean(value);
            }
        }

        public string ContinuedFrom
        {
            get
            {
                return CosDictionary.GetKeyValueAsString(Core.PdfNames.ContinuedFrom, null);
            }

            set
            {
                // A null value stores null under ContinuedFrom; any other string, including an
                // empty one, is written as a PDF string.
                CosDictionary[Core.PdfNames.ContinuedFrom] = value == null ? null : new Core.Cos.PdfCosString(value);
            }
        }
    }
}
