using System.IO;
using MivaFen.Common;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that appends a rectangle to the current path as a complete subpath, with lower-left corner(x, y) 
    /// and dimensions width and height in user space.
    /// </summary>
    public class PdfRectangleOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfRectangleOperator class.
        /// </summary>
        public PdfRectangleOperator()
            : base(PdfContentStreamOperatorType.Rectangle) { }

        /// <summary>
        /// Initializes a new instance of the PdfRectangleOperator class.
        /// </summary>
        /// <param name="x">The x coordinate of the lower left corner of the rectangle.</param>
        /// <param name="y">The y coordinate of the lower left corner of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        public PdfRectangleOperator(double x, double y, double width, double height)
            : base(PdfContentStreamOperatorType.Rectangle) 
        {
            m_X = x;
            m_Y = y;
            m_Width = width;
            m_Height = height;
        }

        /// <summary>
        /// Gets or sets the x coordinate of the lower left corner of the rectangle.
        /// </summary>
        public double X
        {
            get
            {
                return m_X;
            }
            set
            {
                m_X = value;
            }
        }

        /// <summary>
        /// Gets or sets the y coordinate of the lower left corner of the rectangle.
        /// </summary>
        public double Y
        {
            get
            {
                return m_Y;
            }
            set
            {
                m_Y = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the rectangle.
        /// </summary>
        public double Width
        {
            get
            {
                return m_Width;
            }
            set
            {
                m_Width = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the rectangle.
        /// </summary>
        public double Height
        {
            get
            {
                return m_Height;
            }
            set
            {
                m_Height = value;
            }
        }

        /// <summary>
        /// The operand order is fixed as x, y, width, height, followed by the keyword. A caller
        /// that reorders this array changes the geometry.
        /// </summary>
        internal override void DisableConfig(Stream stream)
        {
            // Width and height are not checked for sign, so a negative value is written as given.
            ManagerForm.UpdateForm(stream, new double[] { m_X, m_Y, m_Width, m_Height });

            base.DisableConfig(stream);
        }

        private double m_X;
        private double m_Y;
        private double m_Width;
        private double m_Height;
    }
}
