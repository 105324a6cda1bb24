/*
 * Describes an artifact through the attribute dictionary inherited from the base class. It marks
 * that dictionary with an owner entry and exposes the artifact's type, subtype and bounding box as
 * typed properties read from and written to it.
 */
namespace MivaFen.LogicalStructure
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Win;

    /// <summary>
    /// Represent artifact attribute.
    /// </summary>
    public class PdfStandardArtifactAttribute : PdfStructureElementAttribute
    {
        /// <summary>
        /// Creates a new instance of the <see cref="PdfStandardArtifactAttribute"/> class.
        /// </summary>
        public PdfStandardArtifactAttribute()
        {
            // Each instance sets the owner key to Artifact when created, so the dictionary
            // identifies itself as an artifact attribute.
            CosDictionary[PdfNames.O] = PdfNames.Artifact;
        }

        /// <summary>
        /// Gets or sets the standard artifact type.
        /// </summary>
        public PdfStandardArtifactType Type
        {
            get
            {
                // A missing Type entry yields an empty string, which is passed to ParseEnum along
                // with Layout as the fallback.
                return PdfEncoding.ParseEnum<PdfStandardArtifactType>(CosDictionary.GetKeyValueAsString(PdfNames.Type, ""), PdfStandardArtifactType.Layout);
            }

            set
            {
                // The enum member name is written as a PDF name with a leading slash.
                CosDictionary[PdfNames.Type] = new PdfCosName("/" + value.ToString());
            }
        }

        /// <summary>
        /// Subtype of standard artifact.
        /// </summary>
        public PdfStandardArtifactSubtype Subtype
        {
            get
            {
                // Works like Type, with Unknown as the fallback.
                return PdfEncoding.ParseEnum<PdfStandardArtifactSubtype>(CosDictionary.GetKeyValueAsString(PdfNames.Subtype, ""), PdfStandardArtifactSubtype.Unknown);
            }

            set
            {
                CosDictionary[PdfNames.Subtype] = new PdfCosName("/" + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the bounding box.
        /// </summary>
        public PdfStandardRectangle BoundingBox
        {
            get
            {
                PdfStandardRectangle rectangle = null;

                var rectArray = CosDictionary[PdfNames.BBox] as PdfCosArray;
                if (rectArray != null)
                {
                    // Only an array of exactly four entries becomes a rectangle. A missing entry,
                    // a non-array or an array of another length gives null.
                    if (rectArray.Length == 4)
                    {
                        rectArray.ToRectangle();

                        rectangle = new PdfStandardRectangle(rectArray.ToRectangle());
                    }
                }

                return rectangle;
            }

            set
            {
                // Null stores null under BBox; otherwise the rectangle's own array is stored.
                CosDictionary[PdfNames.BBox] = value == null ? null : value.CosArray;
            }
        }
    }
}
