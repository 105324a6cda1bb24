using MivaFen.Annotations;
using MivaFen.View.Win;

namespace MivaFen.View.Annotations
{
    /// <summary>
    /// Represents a Visual Cloud Square annotation object.
    /// </summary>
    public class PdfVisualCloudSquareAnnotation : PdfVisualSquareAnnotation
    {
        /// <summary>
        /// Typed view kept so the cloud intensity can be read without a cast.
        /// </summary>
        private PdfCloudSquareAnnotation cloudSquareHandle;

        public PdfVisualCloudSquareAnnotation(PdfCloudSquareAnnotation annotation) : base(annotation)
        {
            cloudSquareHandle = annotation;
            // Clouds are regenerated for the new size, as for a plain square.
            this.requiresUpdatedAppearanceOnSizeChange = true;
        }

        /// <summary>
        /// Gets or sets the intensity of the clouds.
        /// </summary>
        public int Intensity
        {
            get
            {
                return cloudSquareHandle.Intensity;
            }
            set
            {
                cloudSquareHandle.Intensity = value;
                // Intensity changes only the cloud drawing, not the bounds, so only a redraw is
                // requested.
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }
    }
}
