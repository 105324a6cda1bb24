/*
 * Builds a structure attribute whose O entry is UserProperties and whose P entry holds the array
 * of a property collection, so properties added to the collection appear in the attribute. The
 * internal constructor only wraps an existing dictionary, leaving properties null, so Properties
 * returns null for such an attribute.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
    public class PdfUserProperties : PdfStructureElementAttribute
    {
        private PdfUserPropertyCollection properties;

        /// <summary>
        ///  Initializes new instance of <see cref="PdfUserProperties"/> class.
        /// </summary>
        public PdfUserProperties()
        {
            CosDictionary[PdfNames.O] = PdfNames.UserProperties;
            properties = new PdfUserPropertyCollection();
            CosDictionary[PdfNames.P] = properties.DetachQueue;
        }

        internal PdfUserProperties(PdfCosDictionary dictionary) : base(dictionary)
        {
        }

        /// <summary>
        ///  Gets collection of properties.
        /// </summary>
        public PdfUserPropertyCollection Properties
        {
            get
            {
                return properties;
            }
        }
    }
}
