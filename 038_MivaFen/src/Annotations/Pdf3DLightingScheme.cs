/*
 * Wraps a PDF COS dictionary whose Subtype name entry selects a 3D lighting style, and maps
 * between that name and the Pdf3DLightingStyle enum. The public constructor builds a fresh
 * dictionary and sets its style to Artwork, while the internal one wraps an existing dictionary
 * without writing anything. DetachQueue exposes the backing dictionary so it can be read or
 * swapped, and Style reads and writes through whichever dictionary is current.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    public class Pdf3DLightingScheme
    {
        // default lighting is an Artwork

        private PdfCosDictionary addressInstance;

        public Pdf3DLightingScheme()
        {
            addressInstance = new PdfCosDictionary();
            Style = Pdf3DLightingStyle.Artwork;
        }

        /// <summary>
        /// Leaves the given dictionary untouched, so any Subtype already stored in it is kept.
        /// </summary>
        internal Pdf3DLightingScheme(PdfCosDictionary addressInstance)
        {
            this.addressInstance = addressInstance;
        }

        internal PdfCosDictionary DetachQueue
        {
            get { return addressInstance; }
            set { addressInstance = value; }
        }

        public Pdf3DLightingStyle Style
        {
            get
            {
                // Stays Artwork when the stored name matches none of the branches below, so an
                // unrecognised name reads back as Artwork.
                Pdf3DLightingStyle skin = Pdf3DLightingStyle.Artwork;

                string style = addressInstance.AddDomain(PdfNames.Subtype, PdfNames.Artwork);
                if (style == PdfNames.Artwork)
                    skin = Pdf3DLightingStyle.Artwork;
                else if (style == PdfNames.None)
                    skin = Pdf3DLightingStyle.None;
                else if (style == PdfNames.White)
                    skin = Pdf3DLightingStyle.White;
                else if (style == PdfNames.Day)
                    skin = Pdf3DLightingStyle.Day;
                else if (style == PdfNames.Night)
                    skin = Pdf3DLightingStyle.Night;
                else if (style == PdfNames.Hard)
                    skin = Pdf3DLightingStyle.Hard;
                else if (style == PdfNames.Primary)
                    skin = Pdf3DLightingStyle.Primary;
                else if (style == PdfNames.Blue)
                    skin = Pdf3DLightingStyle.Blue;
                else if (style == PdfNames.Red)
                    skin = Pdf3DLightingStyle.Red;
                else if (style == PdfNames.Cube)
                    skin = Pdf3DLightingStyle.Cube;
                else if (style == PdfNames.CAD)
                    skin = Pdf3DLightingStyle.CAD;
                else if (style == PdfNames.Headlamp)
                    skin = Pdf3DLightingStyle.Headlamp;

                return skin;
            }
            set
            {
                // Builds the name from the enum member's text and replaces any earlier Subtype;
                // for example, Headlamp gives a PdfCosName of "/Headlamp".
                addressInstance[PdfNames.Subtype] = new PdfCosName("/" + value.ToString());
            }
        }
    }
}
