using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// This class represents a user props attribute of structure element.
    /// </summary>
    public class PdfUserProperties : PdfStructureElementAttribute
    {
        private PdfUserPropertyCollection properties;
        /// <summary>
        /// Represents a user props attribute of structure element.
        /// </summary>
        public PdfUserProperties()
        {
            // The O entry marks this attribute as the user properties owner.
            CosDictionary[PdfNames.O] = PdfNames.UserProperties;

            properties = new PdfUserPropertyCollection();
            // P holds the collection's own array, so later additions show up in the dictionary.
            CosDictionary[PdfNames.P] = properties.CosObject;
        }

        internal PdfUserProperties(PdfCosDictionary cosDictionary)
            : base(cosDictionary)
        {
            PdfCosArray propertiesArray = cosDictionary[PdfNames.P] as PdfCosArray;
            if (propertiesArray != null)
            {
                properties = new PdfUserPropertyCollection(propertiesArray);
            }
        }

        /// <summary>
        /// Gets collection of user properties.
        /// </summary>
        public PdfUserPropertyCollection Properties => properties;
    }
}
