using System;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a Form XObject.
	/// </summary>
	public class PdfFormXObjectVisualObject : PdfVisualObject
	{
        #region Fields

        private String formXObjectID;
        private Double width;
        private Double height;
        private PdfVisualObjectCollection visualObjects;
        /// <summary>
        /// Corners of the form as drawn. VisualBounds reads them, so they must be set before it is
        /// used.
        /// </summary>
        private PdfPoint[] formXObjectCorners;
        /// <summary>
        /// The transparency group XObject this form carries, as set by the library. It stays null
        /// until assigned.
        /// </summary>
        private PdfGroupXObject transparencyGroup;

        #endregion Fields

        #region Internal constructors

        /// <summary>
        /// Creates instance of PdfFormXObjectVisualObject class.
        /// </summary>
        internal PdfFormXObjectVisualObject(PdfContentStreamContainer parentContentStream) : base(parentContentStream)
        {
            // The subclass sets the type, because the base constructor leaves it at its default
            // value.
            this.type = PdfVisualObjectType.FormXObject;
        }

        #endregion Internal constructors

        #region Public properties

        /// <summary>
        /// Gets the ID of the Form XObject.
        /// </summary>
        public String FormXObjectID { get => this.formXObjectID; internal set => this.formXObjectID = value; }
        /// <summary>
        /// Gets width of the Form XObject.
        /// </summary>
        public Double Width { get => this.width; internal set => this.width = value; }
        /// <summary>
        /// Gets height of the Form XObject.
        /// </summary>
        public Double Height { get => this.height; internal set => this.height = value; }
        /// <summary>
        /// Gets visual objects of the Form XObject.
        /// </summary>
        public PdfVisualObjectCollection VisualObjects { get => this.visualObjects; internal set => this.visualObjects = value; }
        /// <summary>
        /// Gets the corners of the Form XObject.
        /// </summary>
        public PdfPoint[] FormXObjectCorners { get => this.formXObjectCorners; internal set => this.formXObjectCorners = value; }
        /// <summary>
        /// Gets transparency group XObject.
        /// </summary>
        public PdfGroupXObject TransparencyGroup { get => this.transparencyGroup; internal set => this.transparencyGroup = value; }

        #endregion Public properties

        /// <summary>
        /// Gets PdfVisualRectangle that contains the object visualy.
        /// </summary>
        public override PdfVisualRectangle VisualBounds => MathHelper.GetBounds(this.formXObjectCorners);
    }
}
