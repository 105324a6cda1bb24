using System;
using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a shading.
	/// </summary>
	public class PdfShadingVisualObject : PdfVisualObject
	{
        #region Fields

        private String shadingID;
        private PdfShading shading;

        #endregion Fields

        #region Internal constructors

        /// <summary>
        /// Creates instance of PdfShadingVisualObject class.
        /// </summary>
        internal PdfShadingVisualObject(PdfContentStreamContainer parentContentStream) : base(parentContentStream)
        {
            // A shading does not override VisualBounds, so it reports the base class's empty
            // rectangle.
            this.type = PdfVisualObjectType.Shading;
        }

        #endregion Internal constructors

        #region Public properties

        /// <summary>
        /// Gets the ID of the shading.
        /// </summary>
        public String ShadingID { get => this.shadingID; internal set => this.shadingID = value; }
        /// <summary>
        /// Gets the shading assigned to this visual object.
        /// </summary>
        public PdfShading Shading { get => this.shading; internal set => this.shading = value; }

        #endregion Public properties
    }
}
