using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents an image.
	/// </summary>
	public class PdfImageVisualObject : PdfVisualObject
	{
        #region Fields

        /// <summary>
        /// Bounds come from this image's corners, so the image must not be null.
        /// </summary>
        private PdfVisualImage image;

        #endregion Fields

        #region Internal constructors

        /// <summary>
        /// Creates instance of PdfImageVisualObject class.
        /// </summary>
        internal PdfImageVisualObject(PdfVisualImage image, PdfContentStreamContainer parentContentStream) : base(parentContentStream)
        {
            this.image = image;
            // Set here because the base class does not assign a type.
            this.type = PdfVisualObjectType.Image;
        }

        #endregion Internal constructors

        #region Properties

        /// <summary>
        /// Logical image.
        /// </summary>
        public PdfVisualImage Image => this.image;

        #endregion Properties

        /// <summary>
        /// Gets PdfVisualRectangle that contains the object visualy.
        /// </summary>
        public override PdfVisualRectangle VisualBounds => MathHelper.GetBounds(this.image.ImageCorners);
    }
}
