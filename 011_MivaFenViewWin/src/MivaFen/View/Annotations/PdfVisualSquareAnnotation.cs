using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.View.Win;

namespace MivaFen.View.Annotations
{
    /// <summary>
    /// Represents a Visual Square annotation object.
    /// </summary>
    public class PdfVisualSquareAnnotation : PdfVisualMarkupAnnotation
    {
        /// <summary>
        /// Typed view of the annotation, kept so square-specific members need no cast.
        /// </summary>
        private PdfSquareAnnotation squareHandle;

        /// <summary>
        /// Initializes a new instance of <see cref="Annotations.PdfVisualSquareAnnotation"/> class with specified
        /// annotation object.
        /// </summary>
        /// <param name="annotation">Specifies the annotation object.</param>
        public PdfVisualSquareAnnotation(PdfSquareAnnotation annotation) : base(annotation)
        {
            squareHandle = annotation;
            // Border and fill are redrawn for the new size rather than scaled.
            this.requiresUpdatedAppearanceOnSizeChange = true;
        }

        /// <summary>
        /// Gets or sets the color used to fill the square.
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                return squareHandle.InteriorColor;
            }
            set
            {
                squareHandle.InteriorColor = value;
                // Fill and border changes keep the bounds, so only a redraw is requested.
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }

        /// <summary>
        /// Gets or sets the square annotation border/outline style.
        /// </summary>
        public PdfAnnotationBorder Border
        {
            get
            {
                return squareHandle.Border;
            }
            set
            {
                squareHandle.Border = value;
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }
    }
}
