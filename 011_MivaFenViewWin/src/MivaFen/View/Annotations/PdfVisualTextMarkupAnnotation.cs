using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.View.Win;

namespace MivaFen.View.Annotations
{
    /// <summary>
    /// Represents a Visual Text Markup annotation object.
    /// </summary>
    public class PdfVisualTextMarkupAnnotation : PdfVisualMarkupAnnotation
    {
        /// <summary>
        /// Typed view of the annotation, kept so markup colour can be read without a cast.
        /// </summary>
        private PdfTextMarkupAnnotation textMarkupHandle;

        /// <summary>
        /// Initializes new instance of <see cref="Annotations.PdfVisualTextMarkupAnnotation"/> class with specified
        /// annotation object.
        /// </summary>
        /// <param name="annotation">Specifies the text markup annotation.</param>
        public PdfVisualTextMarkupAnnotation(PdfTextMarkupAnnotation annotation)
            : base(annotation)
        {
            this.textMarkupHandle = annotation;
            this.requiresUpdatedAppearanceOnSizeChange = true;
        }

        /// <summary>
        /// Gets or sets the rgb color to be used for text markup modification.
        /// </summary>
        public PdfColor TextMarkupColor
        {
            get
            {
                return this.textMarkupHandle.TextMarkupColor;
            }
            set
            {
                this.textMarkupHandle.TextMarkupColor = value;
                // Unlike the other colour setters, this request also passes the underlying
                // annotation.
                DisconnectPartition(PartitionDesigner.pathSet, this.textMarkupHandle);
            }
        }
    }

}
