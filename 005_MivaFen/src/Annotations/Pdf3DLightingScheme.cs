/*
 * Wraps a COS dictionary describing a 3D lighting scheme and exposes its Subtype name as a
 * Pdf3DLightingStyle value. A new instance creates its own dictionary with Artwork written in,
 * while the internal constructor wraps an existing dictionary as is. Every property read or write
 * goes straight to that dictionary, with nothing cached.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// A lighting scheme for a scene.
    /// </summary>
    public class Pdf3DLightingScheme
    {
        PdfCosDictionary m_Dict;

        /// <summary>
        /// Initializes a new instance of the Pdf3DLightingScheme class.
        /// </summary>
        public Pdf3DLightingScheme()
        {
            m_Dict = new PdfCosDictionary();
            // Goes through the Style setter, so the new dictionary holds an explicit Subtype name
            // instead of relying on the getter's default.
            Style = Pdf3DLightingStyle.Artwork;
        }

        internal Pdf3DLightingScheme(PdfCosDictionary dict)
        {
            this.m_Dict = dict;
        }

        internal PdfCosDictionary Dictionary
        {
            get { return m_Dict; }
            set { m_Dict = value; }
        }

        /// <summary>
        /// Gets or sets the lighting style.
        /// </summary>
        public Pdf3DLightingStyle Style
        {
            get
            {
                Pdf3DLightingStyle lightingStyle = Pdf3DLightingStyle.Artwork;
                // A missing Subtype reads as "Artwork", and any name not matched below also leaves
                // lightingStyle at Artwork, e.g. "Sunset" returns Artwork.
                string value = m_Dict.GetKeyValueAsString(PdfNames.Subtype, "Artwork");
                if (value == "Artwork") lightingStyle = Pdf3DLightingStyle.Artwork;
                else if (value == "None") lightingStyle = Pdf3DLightingStyle.None;
                else if (value == "White") lightingStyle = Pdf3DLightingStyle.White;
                else if (value == "Day") lightingStyle = Pdf3DLightingStyle.Day;
                else if (value == "Night") lightingStyle = Pdf3DLightingStyle.Night;
                else if (value == "Hard") lightingStyle = Pdf3DLightingStyle.Hard;
                else if (value == "Primary") lightingStyle = Pdf3DLightingStyle.Primary;
                else if (value == "Blue") lightingStyle = Pdf3DLightingStyle.Blue;
                else if (value == "Red") lightingStyle = Pdf3DLightingStyle.Red;
                else if (value == "Cube") lightingStyle = Pdf3DLightingStyle.Cube;
                else if (value == "CAD") lightingStyle = Pdf3DLightingStyle.CAD;
                else if (value == "Headlamp") lightingStyle = Pdf3DLightingStyle.Headlamp;
                return lightingStyle;
            }
            set
            {
                // Writes the enum member's own name, e.g. Pdf3DLightingStyle.CAD becomes the name
                // CAD, which the getter's string comparisons map back.
                m_Dict[PdfNames.Subtype] = new PdfCosName(value.ToString());
            }
        }
    }
}
