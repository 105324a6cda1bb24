using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Represents PDF standard artifact attribute dictionary.
    /// </summary>
    public class PdfStandardArtifactAttribute : PdfStructureElementAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStandardArtifactAttribute"/> class.
        /// </summary>
        public PdfStandardArtifactAttribute()
        {
            // O = Artifact marks this attribute dictionary as an artifact attribute.
            CosDictionary[PdfNames.O] = PdfNames.Artifact;
        }

        /// <summary>
        /// Gets or sets artifact category.
        /// </summary>
        /// <value>Artifact category</value>
        /// <remarks>
        /// <para>
        /// Default value is <c>Layout</c>.
        /// </para>
        /// </remarks>
        public PdfStandardArtifactType Type
        {
            get
            {
                // A missing or unrecognised Type falls back to Layout.
                return PdfEnumConverter.FromString(CosDictionary.GetKeyValueAsString(PdfNames.Type, ""), PdfStandardArtifactType.Layout);
            }
            set
            {
                // The enum name is stored as a PDF name, so Pagination becomes "/Pagination".
                CosDictionary[PdfNames.Type] = new PdfCosName(PdfStructureTypeName.Slash + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets artifact sub type.
        /// </summary>
        /// <value>Artifact sub type enumeration value.</value>
        /// <remarks>
        /// <para>
        /// Default value is <c>PdfStandardArtifactSubtype.Unknown</c>.
        /// </para>
        /// </remarks>
        public PdfStandardArtifactSubtype Subtype
        {
            get
            {
                // A missing or unrecognised Subtype falls back to Unknown.
                return PdfEnumConverter.FromString(CosDictionary.GetKeyValueAsString(PdfNames.Subtype, ""), PdfStandardArtifactSubtype.Unknown);
            }
            set
            {
                CosDictionary[PdfNames.Subtype] = new PdfCosName(PdfStructureTypeName.Slash + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the artifacts rectangular area.
        /// </summary>
        /// <value>The artifacts rectangular area.</value>
        public PdfStandardRectangle BoundingBox
        {
            get
            {
                PdfStandardRectangle bBox = null;

                PdfCosArray cosArray = CosDictionary[PdfNames.BBox] as PdfCosArray;

                if (cosArray != null)
                {
                    // Only a four-number array is read as a rectangle; any other length gives
                    // null.
                    if (cosArray.Length == 4)
                    {
                        cosArray.CloneArray();
                        // The rectangle is built from a copy of the array, so changing it does not
                        // change the stored BBox.
                        bBox = new PdfStandardRectangle(cosArray.CloneArray());
                    }
                }

                return bBox;
            }
            set
            {
                // The rectangle's own array is stored rather than a copy, and null removes BBox.
                CosDictionary[PdfNames.BBox] = value != null ? value.CosArray : null;
            }
        }
    }
}
