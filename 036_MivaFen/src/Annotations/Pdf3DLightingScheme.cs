/*
 * Maps a 3D lighting scheme dictionary's subtype name to and from the Pdf3DLightingStyle enum. The
 * setter builds the name by joining a prefix from string resources with the enum member's
 * identifier. The getter compares the stored name against a fixed list of resource strings. The
 * public constructor creates a plain dictionary and sets Artwork through the setter, while the
 * internal one wraps an existing dictionary unchanged.
 */
using MivaFen.Core;
using MivaFen.Win;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D annotation lighting scheme.
    /// </summary>
    public class Pdf3DLightingScheme
    {
        #region private fields

        private Core.Cos.PdfCosDictionary dictionary;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the Pdf3DLightingScheme class.
        /// </summary>
        public Pdf3DLightingScheme()
        {
            // Creates a plain PdfCosDictionary here, whereas the other 3D wrappers in these files
            // create a PdfCosDictionaryContainer.
            dictionary = new Core.Cos.PdfCosDictionary();
            // Set through the property, so the subtype entry is written at construction rather
            // than left absent.
            Style = Pdf3DLightingStyle.Artwork;
        }

        internal Pdf3DLightingScheme(Core.Cos.PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        #endregion

        #region internal properties

        internal Core.Cos.PdfCosDictionary Dictionary
        {
            get
            {
                return dictionary;
            }
            set
            {
                dictionary = value;
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets lighting style, by default Artwork.
        /// </summary>
        public Pdf3DLightingStyle Style
        {
            get
            {
                // This value is kept when the stored name matches none of the twelve strings
                // checked below.
                Pdf3DLightingStyle result = Pdf3DLightingStyle.Artwork;

                // The fallback equals the Artwork comparison string, so a missing entry also reads
                // as Artwork.
                string lightingStyle = dictionary.GetNameAsString(StringResources.GetString(1103), StringResources.GetString(646291));

                if (lightingStyle == StringResources.GetString(646291))
                {
                    result = Pdf3DLightingStyle.Artwork;
                }
                else if (lightingStyle == StringResources.GetString(1972))
                {
                    result = Pdf3DLightingStyle.None;
                }
                else if (lightingStyle == StringResources.GetString(646308))
                {
                    result = Pdf3DLightingStyle.White;
                }
                else if (lightingStyle == StringResources.GetString(646321))
                {
                    result = Pdf3DLightingStyle.Day;
                }
                else if (lightingStyle == StringResources.GetString(646330))
                {
                    result = Pdf3DLightingStyle.Night;
                }
                else if (lightingStyle == StringResources.GetString(646343))
                {
                    result = Pdf3DLightingStyle.Hard;
                }
                else if (lightingStyle == StringResources.GetString(646354))
                {
                    result = Pdf3DLightingStyle.Primary;
                }
                else if (lightingStyle == StringResources.GetString(646371))
                {
                    result = Pdf3DLightingStyle.Blue;
                }
                else if (lightingStyle == StringResources.GetString(646382))
                {
                    result = Pdf3DLightingStyle.Red;
                }
                else if (lightingStyle == StringResources.GetString(646391))
                {
                    result = Pdf3DLightingStyle.Cube;
                }
                else if (lightingStyle == StringResources.GetString(646402))
                {
                    result = Pdf3DLightingStyle.CAD;
                }
                else if (lightingStyle == StringResources.GetString(646411))
                {
                    result = Pdf3DLightingStyle.Headlamp;
                }

                return result;
            }
            set
            {
                // The stored name is the resource prefix plus value.ToString(), so the enum
                // member's identifier, such as CAD, becomes part of the written name. Renaming an
                // enum member therefore changes what is written.
                dictionary[PdfNames.Subtype] = new Core.Cos.PdfCosName(StringResources.GetString(525) + value.ToString());
            }
        }

        #endregion
    }
}
