using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Presents the visual information for the shading.
    /// </summary>
    public class PdfShadingVisualObject : PdfVisualObject
    {
        private string _shadingID;
        private PdfShading _shading;

        /// <summary>
        /// VisualBounds is not overridden, so a shading always reports the base class's empty
        /// rectangle.
        /// </summary>
        internal PdfShadingVisualObject(PdfContentStreamContainer owner)
            : base(owner)
        {
            this.type = PdfVisualObjectType.Shading;
        }

        /// <summary>
        /// Gets the identifier for identifying the resource under /Shading.
        /// </summary>
        public string ShadingID
        {
            get
            {
                return _shadingID;
            }
            internal set
            {
                _shadingID = value;
            }
        }

        /// <summary>
        /// Gets shading.
        /// </summary>
        public PdfShading Shading
        {
            get
            {
                return _shading;
            }
            internal set
            {
                _shading = value;
            }
        }
    }
}
