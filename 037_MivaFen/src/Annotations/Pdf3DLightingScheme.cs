/*
 * Wraps a PDF COS dictionary and exposes its Subtype name as a typed 3D lighting style. The getter
 * maps the known names to Pdf3DLightingStyle values, and the setter writes the enum member's name
 * back. The public constructor starts from an empty dictionary set to Artwork. The internal one
 * wraps a dictionary from an existing document without changing it, and Header hands that same
 * dictionary to the owning code.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D artwork lighting scheme.
    /// </summary>
    public class Pdf3DLightingScheme
    {
        /// <summary>
        /// Every property reads and writes this dictionary directly, so any change is seen by every
        /// other object that holds a reference to it.
        /// </summary>
        private PdfCosDictionary handlerHeader;

        /// <summary>
        /// Initializes new instance of Pdf3DLightingScheme class.
        /// </summary>
        public Pdf3DLightingScheme()
        {
            handlerHeader = new PdfCosDictionary();
            // Subtype is written through the setter so that a new scheme carries an explicit value
            // instead of relying on the getter's default.
            Style = Pdf3DLightingStyle.Artwork;
        }

        internal Pdf3DLightingScheme(PdfCosDictionary handlerHeader)
        {
            this.handlerHeader = handlerHeader;
        }

        internal PdfCosDictionary Header
        {
            get { return handlerHeader; }
            set { handlerHeader = value; }
        }

        /// <summary>
        /// Gets or sets lighting scheme of the 3D artwork.
        /// </summary>
        public Pdf3DLightingStyle Style
        {
            get
            {
                var value = Pdf3DLightingStyle.Artwork;
                // A missing Subtype reads as "Artwork". Any name not matched below also leaves the
                // Artwork default, so a name such as "Foo" comes back as Artwork.
                var stringValue = handlerHeader.GetNameValue(PdfNames.Subtype, "Artwork");

                if (stringValue == "Artwork") value = Pdf3DLightingStyle.Artwork;
                else if (stringValue == "None") value = Pdf3DLightingStyle.None;
                else if (stringValue == "White") value = Pdf3DLightingStyle.White;
                else if (stringValue == "Day") value = Pdf3DLightingStyle.Day;
                else if (stringValue == "Night") value = Pdf3DLightingStyle.Night;
                else if (stringValue == "Hard") value = Pdf3DLightingStyle.Hard;
                else if (stringValue == "Primary") value = Pdf3DLightingStyle.Primary;
                else if (stringValue == "Blue") value = Pdf3DLightingStyle.Blue;
                else if (stringValue == "Red") value = Pdf3DLightingStyle.Red;
                else if (stringValue == "Cube") value = Pdf3DLightingStyle.Cube;
                else if (stringValue == "CAD") value = Pdf3DLightingStyle.CAD;
                else if (stringValue == "Headlamp") value = Pdf3DLightingStyle.Headlamp;

                return value;
            }
            set
            {
                // Writes the enum member's name; for example, Headlamp becomes the name Headlamp.
                // This round-trips only while each member name equals the string the getter
                // compares.
                handlerHeader[PdfNames.Subtype] = new PdfCosName(value.ToString());
            }
        }
    }
}
