/*
 * Presents a COS dictionary as a 3D lighting scheme whose only property, Style, maps the Subtype
 * name to a Pdf3DLightingStyle value. The public constructor starts from an empty PdfCosDictionary
 * and writes Artwork through the Style setter, while the internal constructor wraps an existing
 * dictionary unchanged. Reading compares the name against twelve fixed strings, and writing stores
 * the enum member's text. For those twelve members, a value that is written reads back the same.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a lighting scheme.
    /// </summary>
    public class Pdf3DLightingScheme
    {
        PdfCosDictionary versionCache;

        /// <summary>
        /// Initializes a new instance of the Pdf3DLightingScheme class.
        /// </summary>
        public Pdf3DLightingScheme()
        {
            // No Type entry is written, so Subtype is the only entry a new scheme has.
            versionCache = new PdfCosDictionary();
            Style = Pdf3DLightingStyle.Artwork;
        }

        internal Pdf3DLightingScheme(PdfCosDictionary versionCache)
        {
            this.versionCache = versionCache;
        }

        internal PdfCosDictionary OpenNode
        {
            get { return versionCache; }
            set { versionCache = value; }
        }

        /// <summary>
        /// A name specifying the style of the light.
        /// </summary>
        public Pdf3DLightingStyle Style
        {
            get
            {
                // Artwork is the getter's fallback for a name that matches none of the strings
                // below. Through the default passed on the next line, it is also the result when
                // Subtype is absent.
                Pdf3DLightingStyle style = Pdf3DLightingStyle.Artwork;
                string subtype = versionCache.NavigateControl(@"Subtype", @"Artwork");

                // The comparisons are case-sensitive, so a name such as cad reads as Artwork.
                if (subtype == @"Artwork")
                {
                    style = Pdf3DLightingStyle.Artwork;
                }
                else if (subtype == @"None")
                {
                    style = Pdf3DLightingStyle.None;
                }
                else if (subtype == @"White")
                {
                    style = Pdf3DLightingStyle.White;
                }
                else if (subtype == @"Day")
                {
                    style = Pdf3DLightingStyle.Day;
                }
                else if (subtype == @"Night")
                {
                    style = Pdf3DLightingStyle.Night;
                }
                else if (subtype == @"Hard")
                {
                    style = Pdf3DLightingStyle.Hard;
                }
                else if (subtype == @"Primary")
                {
                    style = Pdf3DLightingStyle.Primary;
                }
                else if (subtype == @"Blue")
                {
                    style = Pdf3DLightingStyle.Blue;
                }
                else if (subtype == @"Red")
                {
                    style = Pdf3DLightingStyle.Red;
                }
                else if (subtype == @"Cube")
                {
                    style = Pdf3DLightingStyle.Cube;
                }
                else if (subtype == @"CAD")
                {
                    style = Pdf3DLightingStyle.CAD;
                }
                else if (subtype == @"Headlamp")
                {
                    style = Pdf3DLightingStyle.Headlamp;
                }

                return style;
            }

            // A value outside the named enum members is written by ToString as its digits, and it
            // then reads back as Artwork.
            set
            {
                // The name is the enum member's text; for example, Day
                // is written as "Day".
                versionCache[Core.PdfNames.Subtype] = new PdfCosName(value.ToString());
            }
        }
    }
}
