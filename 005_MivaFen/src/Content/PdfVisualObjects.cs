using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents a PDF form XObject visual object
    /// </summary>
    public class PdfFormXObjectVisualObject : PdfVisualObject
    {
        #region Constructors

        internal PdfFormXObjectVisualObject(PdfContentStreamContainer Host)
            : base(Host)
        {
            // The type is set here so callers can tell a form from other visual objects without a
            // type check.
            this.type = PdfVisualObjectType.FormXObject;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the form XObject ID
        /// </summary>
        public string FormXObjectID { get; internal set; }

        /// <summary>
        /// Gets the width
        /// </summary>
        public double Width { get; internal set; }

        /// <summary>
        /// Gets the height
        /// </summary>
        public double Height { get; internal set; }

        /// <summary>
        /// Gets the visual objects
        /// </summary>
        public PdfVisualObjectCollection VisualObjects { get; internal set; }

        /// <summary>
        /// Gets the form XObject corners
        /// </summary>
        public PdfPoint[] FormXObjectCorners { get; internal set; }

        /// <summary>
        /// Gets the form XObject transparency group
        /// </summary>
        public PdfGroupXObject TransparencyGroup { get; internal set; }

        /// <summary>
        /// Gets the visual bounds
        /// </summary>
        public override PdfVisualRectangle VisualBounds
        {
            // Bounds come from the form's corner points after the transform, so they still hold
            // for rotated or skewed forms.
            get { return ActivityFactory.DisconnectForm(this.FormXObjectCorners); }
        }

        #endregion
    }

    /// <summary>
    /// Represents a PDF shading visual object
    /// </summary>
    public class PdfShadingVisualObject : PdfVisualObject
    {
        #region Constructors

        internal PdfShadingVisualObject(PdfContentStreamContainer Host)
            : base(Host)
        {
            this.type = PdfVisualObjectType.Shading;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the shading ID
        /// </summary>
        public string ShadingID { get; internal set; }

        /// <summary>
        /// Gets the shading
        /// </summary>
        public PdfShading Shading { get; internal set; }

        #endregion
    }

    /// <summary>
    /// Represents a PDF image visual object
    /// </summary>
    public class PdfImageVisualObject : PdfVisualObject
    {
        private PdfVisualImage _image;

        #region Constructors

        /// <summary>
        /// The image is set once here and cannot be replaced; Image and VisualBounds both read this
        /// instance.
        /// </summary>
        internal PdfImageVisualObject(PdfVisualImage image, PdfContentStreamContainer Host)
            : base(Host)
        {
            this._image = image;
            this.type = PdfVisualObjectType.Image;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the image
        /// </summary>
        public PdfVisualImage Image
        {
            get { return this._image; }
        }

        /// <summary>
        /// Gets the visual bounds
        /// </summary>
        public override PdfVisualRectangle VisualBounds
        {
            // Bounds are worked out from the image's corner points on every read, so they follow
            // the image's current corners.
            get { return ActivityFactory.DisconnectForm(this._image.ImageCorners); }
        }

        #endregion
    }
}
