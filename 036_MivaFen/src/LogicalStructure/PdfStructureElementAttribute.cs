using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Structure element attribute.
	/// </summary>
	public class PdfStructureElementAttribute
	{
        /// <summary>
        /// Subclasses keep their owner and property entries in this dictionary.
        /// </summary>
        PdfCosDictionary attributesDictionary;

        /// <summary>
        /// Initializes acceptable blank instance of PdfStructureElementAttribute class.
        /// </summary>
        public PdfStructureElementAttribute()
        {
            attributesDictionary = new PdfCosDictionaryContainer();
        }

        /// <summary>
        /// This constructor wraps an existing attribute dictionary and does not add an O entry.
        /// </summary>
        internal PdfStructureElementAttribute(PdfCosDictionary attributesNodeDictionary)
        {
            this.attributesDictionary = attributesNodeDictionary;
        }

        /// <summary>
        /// Gets the underlying Cos dictionary object.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return attributesDictionary;
            }
        }
	}
}
