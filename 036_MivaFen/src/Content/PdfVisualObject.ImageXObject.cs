using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents the visual information for image.
    /// </summary>
    public class PdfImageVisualObject : PdfVisualObject
    {
        private PdfVisualImage _image;

        /// <summary>
        /// The image supplies the bounds through its ImageCorners, so it must not be null when
        /// VisualBounds is read.
        /// </summary>
        internal PdfImageVisualObject(PdfVisualImage image, PdfContentStreamContainer owner)
            : base(owner)
        {
            this._image = image;
            this.type = PdfVisualObjectType.Image;
        }

        /// <summary>
        /// The image itself.
        /// </summary>
        public PdfVisualImage Image
        {
            get
            {
                return this._image;
            }
        }

        /// <summary>
        /// Gets the bounding rectangle of the visual object.
        /// </summary>
        public override PdfVisualRectangle VisualBounds
        {
            get
            {
                return this._image.ImageCorners.ToVisualRectangle();
            }
        }
    }
}
