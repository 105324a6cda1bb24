using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents the visual information related to form xobject.
    /// </summary>
    public class PdfFormXObjectVisualObject : PdfVisualObject
    {
        private string _id;
        //Bounding Box
        private double _width;
        private double _height;

        /// <summary>
        /// This holds the objects drawn inside the form. They can include further nested forms.
        /// </summary>
        private PdfVisualObjectCollection _objects;

        private PdfPoint[] _formXObjectCorners;
        /// <summary>
        /// A form with no Group entry keeps this field null.
        /// </summary>
        private PdfGroupXObject _transparencyGroup;// This property will be null in absence of Transparency Group.

        /// <summary>
        /// Width, Height, VisualObjects, corners and the group stay at their defaults until they
        /// are set internally.
        /// </summary>
        internal PdfFormXObjectVisualObject(PdfContentStreamContainer owner)
            : base(owner)
        {
            this.type = PdfVisualObjectType.FormXObject;
        }

        /// <summary>
        /// Gets the Identifier with which the XObject is invoked by the 'Do' operator.
        /// </summary>
        public string FormXObjectID
        {
            get
            {
                return _id;
            }
            internal set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Gets the WIDTH of the XObject (width of the rectangle, BBOX).
        /// </summary>
        public double Width
        {
            get
            {
                return _width;
            }
            internal set
            {
                _width = value;
            }
        }

        /// <summary>
        /// Gets the height of the XObject (height of the rectangle, BBOX).
        /// </summary>
        public double Height
        {
            get
            {
                return _height;
            }
            internal set
            {
                _height = value;
            }
        }

        /// <summary>
        /// The inner visual objects of the form xobject.
        /// </summary>
        public PdfVisualObjectCollection VisualObjects
        {
            get
            {
                return _objects;
            }
            internal set
            {
                _objects = value;
            }
        }

        /// <summary>
        /// Gets the corners of the XObject, BBOX.
        /// </summary>
        public PdfPoint[] FormXObjectCorners
        {
            get
            {
                return _formXObjectCorners;
            }
            internal set
            {
                _formXObjectCorners = value;
            }
        }

        /// <summary>
        /// Returns the group XObject if "Group" attribute found on XObject, "null" otherwise.
        /// </summary>
        public PdfGroupXObject TransparencyGroup
        {
            get
            {
                return _transparencyGroup;
            }
            internal set
            {
                _transparencyGroup = value;
            }
        }

        /// <summary>
        /// Gets the bounding rectangle of the visual object.
        /// </summary>
        public override PdfVisualRectangle VisualBounds
        {
            get
            {
                // This depends on FormXObjectCorners having been assigned. If it is still null,
                // getting the bounds fails.
                return this._formXObjectCorners.ToVisualRectangle();
            }
        }
    }
}
