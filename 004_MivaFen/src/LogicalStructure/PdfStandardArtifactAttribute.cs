using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.Android;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Represents standard artifact attributes.
    /// </summary>
    public class PdfStandardArtifactAttribute : PdfStructureElementAttribute
    {
        #region Constructors

        /// <summary>
        /// Initializes new instance of <see cref="PdfStandardArtifactAttribute"/> class.
        /// </summary>
        public PdfStandardArtifactAttribute()
            : base()
        {
            // Attribute owner is Standard Artifact.
            CosDictionary[PdfNames.O] = PdfNames.Artifact;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the value of the artifact attribute.       
        /// </summary>
        public PdfStandardArtifactType Type
        {
            get
            {
                // A missing Type entry is read as an empty string, and the getter then falls back
                // to Layout.
                return FunctionSettings.SplitTextFile<PdfStandardArtifactType>(CosDictionary.GetKeyValueAsString(PdfNames.Type, string.Empty), PdfStandardArtifactType.Layout);
            }

            set
            {
                // The name is stored as a fixed prefix plus the enum member name, so renaming an
                // enum member changes what gets written and what the getter can parse back.
                CosDictionary[PdfNames.Type] = new PdfCosName(FunctionResolver.OpenNode(131) + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the value of the artifact subtype attribute.
        /// </summary>
        public PdfStandardArtifactSubtype Subtype
        {
            get
            {
                // A missing or unmatched Subtype falls back to Unknown rather than throwing.
                return FunctionSettings.SplitTextFile<PdfStandardArtifactSubtype>(CosDictionary.GetKeyValueAsString(PdfNames.Subtype, string.Empty), PdfStandardArtifactSubtype.Unknown);
            }

            set
            {
                CosDictionary[PdfNames.Subtype] = new PdfCosName(FunctionResolver.OpenNode(131) + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the value of the bounding box attribute.
        /// </summary>
        public PdfStandardRectangle BoundingBox
        {
            get
            {
                PdfStandardRectangle boundingBox = null;

                // A BBox entry that is not an array is treated the same as a missing one.
                PdfCosArray bboxArray = CosDictionary[PdfNames.BBox] as PdfCosArray;

                if (bboxArray != null)
                {
                    // Only a four-element array makes a rectangle; any other length returns null.
                    if (bboxArray.Length == 4)
                    {
                        // Get real values.
                        double[] bbox = bboxArray.DeleteBuilder();

                        boundingBox = new PdfStandardRectangle(bboxArray.DeleteBuilder());
                    }
                }

                return boundingBox;
            }

            set
            {
                // Assigning null passes null to the dictionary for the BBox key.
                CosDictionary[PdfNames.BBox] = value?.OpenNode;
            }
        }
        #endregion
    }
}
