using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a size.
    /// </summary>
    public class PdfSize
    {
        double m_width;
        double m_height;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSize"/> class.
        /// </summary>
        public PdfSize()
        {
            m_width = 0;
            m_height = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSize"/> class with a width and height.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public PdfSize(double width, double height)
        {
            m_width = width;
            m_height = height;
        }

        /// <summary>
        /// The width.
        /// </summary>
        public double Width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        /// <summary>
        /// The height.
        /// </summary>
        public double Height
        {
            get { return m_height; }
            set { m_height = value; }
        }

        /// <summary>
        ///  Gets string representation of the size object
        /// </summary>
        /// <returns> The string representation of the size object </returns>
        public override string ToString()
        {
            // Current culture is used, so the decimal separator follows the user's locale.
            return String.Format("[{0:0.########}, {1:0.########}]", m_width, m_height);
        }


    } //end of class PdfSize
}
