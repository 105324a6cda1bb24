using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Win;

namespace MivaFen.View.Annotations
{
    /// <summary>
    /// Represents a Visual Rubber Stamp annotation object.
    /// </summary>
    public class PdfVisualRubberStampAnnotation : PdfVisualMarkupAnnotation
    {
        /// <summary>
        /// Typed view of the annotation, kept so stamp members need no cast.
        /// </summary>
        private PdfRubberStampAnnotation rubberStampHandle;

        /// <summary>
        /// Initializes a new instance of <see cref="Annotations.PdfVisualRubberStampAnnotation"/> class with specified
        /// annotation object.
        /// </summary>
        /// <param name="annotation">Specifies the annotation object.</param>
        public PdfVisualRubberStampAnnotation(PdfRubberStampAnnotation annotation) : base(annotation)
        {
            rubberStampHandle = annotation;
            // A stamp keeps its appearance when resized and is scaled in proportion rather than
            // redrawn.
            this.requiresUpdatedAppearanceOnSizeChange = false;
            this.supportsProportionalResize = true;
        }

        /// <summary>
        /// Gets or sets the rubber stamp name.
        /// </summary>
        public string StampName
        {
            get
            {
                return rubberStampHandle.StampName;
            }
            set
            {
                if (value != StampName)
                {
                    // The stamp name can change the bounds, so the rectangle is read before and
                    // after the name is set.
                    PdfVisualRectangle oldVisualRectangle = rubberStampHandle.VisualRectangle;
                    this.rubberStampHandle.StampName = value;
                    EnableTemplate(oldVisualRectangle, rubberStampHandle.VisualRectangle, PartitionDesigner.nameHandle);
                }
            }
        }

        /// <summary>
        /// Gets or sets the rubber stamp color.
        /// </summary>
        public PdfColor Color
        {
            get
            {
                return rubberStampHandle.Color;
            }
            set
            {
                rubberStampHandle.Color = value;
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }
    }
}
