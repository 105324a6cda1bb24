/*
 * Wraps a structure attribute dictionary whose owner key O is fixed to Table. It exposes row and
 * column spans, the Headers string collection, Scope and Short over the shared CosDictionary.
 * Headers is the one member backed by a field: one collection is created in the constructor and
 * its CosContent is stored under the Headers key right away.
 */
namespace MivaFen.LogicalStructure
{
    public class PdfStandardTableAttribute : PdfStructureElementAttribute
    {
        // private variables
        private Core.Cos.PdfStringCollection headersHandler;

        // constructors
        public PdfStandardTableAttribute()
        {
            CosDictionary[Core.PdfNames.O] = Core.PdfNames.Table;

            // Created once per attribute, and Headers always returns this same instance.
            headersHandler = new Core.Cos.PdfStringCollection();

            CosDictionary[Core.PdfNames.Headers] = headersHandler.CosContent;
        }

        public int RowSpan
        {
            get
            {
                return CosDictionary.GetKeyValueAsInt(Core.PdfNames.RowSpan, 0);
            }

            set
            {
                // A span of 0 or less stores null, and the getter reports 0 whenever no number can
                // be read.
                CosDictionary[Core.PdfNames.RowSpan] = value > 0 ? new Core.Cos.PdfCosNumber(value) : null;
            }
        }

        public int ColSpan
        {
            get
            {
                return CosDictionary.GetKeyValueAsInt(Core.PdfNames.ColSpan, 0);
            }

            set
            {
                CosDictionary[Core.PdfNames.ColSpan] = value > 0 ? new Core.Cos.PdfCosNumber(value) : null;
            }
        }

        public Core.Cos.PdfStringCollection Headers
        {
            get
            {
                return headersHandler;
            }
        }

        public PdfStandardTableScope Scope
        {
            get
            {
                // An absent Scope reads as the empty string and is handed to Parse with Both as
                // its fallback.
                return CosDictionary.GetKeyValueAsString(Core.PdfNames.Scope, string.Empty).Parse<PdfStandardTableScope>(PdfStandardTableScope.Both);
            }

            set
            {
                // The enum name gets a leading slash, for example Both is written as "/Both".
                CosDictionary[Core.PdfNames.Scope] = new Core.Cos.PdfCosName("/" + value.ToString());
            }
        }

        public string Short
        {
            get
            {
                return CosDictionary.GetKeyValueAsString(Core.PdfNames.Short, string.Empty);
            }

            set
            {
                // Only null stores null under Short; an empty string is written as a PDF string.
                CosDictionary[Core.PdfNames.Short] = value == null ? null : new Core.Cos.PdfCosString(value);
            }
        }
    }
}
