/*
 * Holds the COS dictionary behind a structure attribute. The public constructor starts an empty
 * dictionary, the internal one wraps a dictionary from a file, and subclasses fill in entries
 * through CosDictionary.
 */
namespace MivaFen.LogicalStructure
{
    public class PdfStructureElementAttribute
    {
        private Core.Cos.PdfCosDictionary dictionary;

        public PdfStructureElementAttribute()
        {
            dictionary = new Core.Cos.PdfCosDictionaryContainer();
        }

        internal PdfStructureElementAttribute(Core.Cos.PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        public Core.Cos.PdfCosDictionary CosDictionary => dictionary;
    }
}
