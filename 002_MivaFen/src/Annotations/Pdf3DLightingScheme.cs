/*
 * Wraps a 3D lighting scheme dictionary and maps its /Subtype name to a Pdf3DLightingStyle value.
 * The public constructor creates a dictionary and sets Artwork through the Style setter, so
 * /Subtype is present from the start. The internal constructor wraps an existing dictionary as it
 * is.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D annotation lighting scheme.
    /// </summary>
    public class Pdf3DLightingScheme
    {
        PdfCosDictionary dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DLightingScheme"/> class.
        /// </summary>
        public Pdf3DLightingScheme()
        {
            this.dictionary = new PdfCosDictionary();

            this.Style = Pdf3DLightingStyle.Artwork;
        }

        internal Pdf3DLightingScheme(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return this.dictionary;
            }

            set
            {
                this.dictionary = value;
            }
        }

        /// <summary>
        /// Gets or sets lighting style.
        /// </summary>
        public Pdf3DLightingStyle Style
        {
            get
            {
                Pdf3DLightingStyle scheme = Pdf3DLightingStyle.Artwork;

                // A missing /Subtype, and any name not matched below, reads as Artwork.
                string name = this.dictionary.GetKeyValueAsString("/Subtype", "/Artwork");

                // Each branch compares with an enum member name prefixed by a slash, the same
                // string the setter writes, so set values read back unchanged.
                if (name == "/Artwork")
                {
                    scheme = Pdf3DLightingStyle.Artwork;
                }
                else if (name == "/None")
                {
                    scheme = Pdf3DLightingStyle.None;
                }
                else if (name == "/White")
                {
                    scheme = Pdf3DLightingStyle.White;
                }
                else if (name == "/Day")
                {
                    scheme = Pdf3DLightingStyle.Day;
                }
                else if (name == "/Night")
                {
                    scheme = Pdf3DLightingStyle.Night;
                }
                else if (name == "/Hard")
                {
                    scheme = Pdf3DLightingStyle.Hard;
                }
                else if (name == "/Primary")
                {
                    scheme = Pdf3DLightingStyle.Primary;
                }
                else if (name == "/Blue")
                {
                    scheme = Pdf3DLightingStyle.Blue;
                }
                else if (name == "/Red")
                {
                    scheme = Pdf3DLightingStyle.Red;
                }
                else if (name == "/Cube")
                {
                    scheme = Pdf3DLightingStyle.Cube;
                }
                else if (name == "/CAD")
                {
                    scheme = Pdf3DLightingStyle.CAD;
                }
                else if (name == "/Headlamp")
                {
                    scheme = Pdf3DLightingStyle.Headlamp;
                }

                return scheme;
            }

            set
            {
                // The name is built from the enum member's name: Headlamp gives /Headlamp and CAD
                // gives /CAD, which the getter matches exactly; an undefined numeric value such as
                // 42 would give /42, which reads back as Artwork.
                this.dictionary[PdfNames.Subtype] = new PdfCosName("/" + value.ToString());
            }
        }
    }
}
