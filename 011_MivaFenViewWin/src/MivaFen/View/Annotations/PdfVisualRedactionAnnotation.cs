using MivaFen.Annotations;
using MivaFen.Documents;
using MivaFen.Graphics;
using MivaFen.Forms;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Security;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.View.Win;

namespace MivaFen.View.Annotations
{
    /// <summary>
    /// Represents a visual redaction annotation object.
    /// </summary>
    public class PdfVisualRedactionAnnotation : PdfVisualMarkupAnnotation
    {
        /// <summary>
        /// Typed view of the annotation, kept so redaction members need no cast.
        /// </summary>
        private PdfRedactionAnnotation redactionHandle;

        /// <summary>
        /// Initializes new instance of <see cref="Annotations.PdfVisualRedactionAnnotation"/> class.
        /// </summary>
        /// <param name="annotation">Specifies the annotation object.</param>
        public PdfVisualRedactionAnnotation(PdfRedactionAnnotation annotation) : base(annotation)
        {
            redactionHandle = annotation;
            // The overlay and border are regenerated for the new size rather than stretched.
            this.requiresUpdatedAppearanceOnSizeChange = true;
        }

        /// <summary>
        /// Gets or sets the color to be used as the overlay interior rectangle.
        /// </summary>
        public PdfRgbColor OverlayInteriorColor
        {
            get
            {
                return redactionHandle.OverlayInteriorColor;
            }
            set
            {
                redactionHandle.OverlayInteriorColor = value;
                // Every setter here changes only appearance, never bounds, so each requests only a
                // redraw.
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }

        /// <summary>
        /// Gets or sets redaction annotation border color.
        /// </summary>
        public PdfColor BorderColor
        {
            get
            {
                return redactionHandle.BorderColor;
            }
            set
            {
                redactionHandle.BorderColor = value;
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }

        /// <summary>
        /// Gets or sets redaction annotation border width.
        /// </summary>
        public double BorderWidth
        {
            get
            {
                return redactionHandle.BorderWidth;
            }
            set
            {
                redactionHandle.BorderWidth = value;
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }

        /// <summary>
        /// Gets or sets redaction annotation overlay appearance form XObject.
        /// </summary>
        public PdfFormXObject OverlayAppearance
        {
            get
            {
                return redactionHandle.OverlayAppearance;
            }
            set
            {
                redactionHandle.OverlayAppearance = value;
                // Replacing the overlay form still goes through a redraw so the new content is
                // shown.
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }
    }

}
