using System;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Actions;
using MivaFen.Destinations;
using MivaFen.View.Win;

namespace MivaFen.View.Annotations
{
    /// <summary>
    /// Represents a link annotation object.
    /// </summary>
    public class PdfVisualLinkAnnotation : PdfVisualAnnotation
    {
        private PdfLinkAnnotation linkHandle;

        /// <summary>
        /// Initializes a new instance of <see cref="Annotations.PdfVisualLinkAnnotation"/> class with specified
        /// annotation object.
        /// </summary>
        /// <param name="annotation">Specifies the annotation object.</param>
        public PdfVisualLinkAnnotation(PdfLinkAnnotation annotation) : base(annotation)
        {
            // Typed view of the annotation, kept so link-specific members need no cast.
            linkHandle = annotation;
            // The border is redrawn for the new size rather than scaled.
            this.requiresUpdatedAppearanceOnSizeChange = true;
        }

        /// <summary>
        /// Gets or sets the border that encloses the visible rectangle of a link.
        /// </summary>
        public PdfAnnotationBorder Border
        {
            get
            {
                return linkHandle.Border;
            }
            set
            {
                linkHandle.Border = value;
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }

        /// <summary>
        /// Gets or sets the action that should be performed when the link annotation is activated.
        /// </summary>
        public PdfAction Action
        {
            get
            {
                return linkHandle.Action;
            }
            set
            {
                // Action, Destination and HighlightStyle change only behaviour on activation, so
                // their setters request no redraw.
                linkHandle.Action = value;
            }
        }

        /// <summary>
        /// Gets or sets the destination to be displayed when the link annotation is activated.
        /// </summary>
        public PdfDestination Destination
        {
            get
            {
                return linkHandle.Destination;
            }
            set
            {
                linkHandle.Destination = value;
            }
        }

        /// <summary>
        /// Gets or sets the link annotation visual highlight style.
        /// </summary>
        public PdfLinkAnnotationHighlightStyle HighlightStyle
        {
            get
            {
                return linkHandle.HighlightStyle;
            }
            set
            {
                linkHandle.HighlightStyle = value;
            }
        }
    }
}
