/*
 * Base for structure attribute objects: it holds the dictionary that derived attribute classes
 * fill and read through CosDictionary.
 */
namespace MivaFen.LogicalStructure
{
    public class PdfStructureElementAttribute
    {
        // private variables
        private Core.Cos.PdfCosDictionary m_cosDictionary;

        // constructors
        public PdfStructureElementAttribute()
        {
            // Attributes created in code start from a new, empty dictionary container.
            m_cosDictionary = new Core.Cos.PdfCosDictionaryContainer();
        }

        // internal constructors

        internal PdfStructureElementAttribute(Core.Cos.PdfCosDictionary cosDictionary)
        {
            // This overload wraps the given dictionary as is, adding no keys.
            m_cosDictionary = cosDictionary;
        }

        // public functions/procedures
        public Core.Cos.PdfCosDictionary CosDictionary
        {
            get
            {
                return m_cosDictionary;
            }
        }
    }
}
