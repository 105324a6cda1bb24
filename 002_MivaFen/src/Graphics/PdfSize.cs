/*
 * Mutable pair of width and height as doubles; neither setter checks the sign.
 */
namespace MivaFen.Graphics
{
    public class PdfSize
    {
        public PdfSize()
        {
            m_width = 0;
            m_height = 0;
        }

        public PdfSize(double width, double height)
        {
            m_width = width;
            m_height = height;
        }

        public double Width
        {
            get
            {
                return m_width;
            }
            set
            {
                m_width = value;
            }
        }

        public double Height
        {
            get
            {
                return m_height;
            }
            set
            {
                m_height = value;
            }
        }

        /// <summary>
        /// No culture is passed, so the current culture decides the decimal separator: (1.5, 2)
        /// prints as [1.5, 2] or [1,5, 2] depending on that culture.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[{0:0.########}, {1:0.########}]", this.Width, this.Height);
        }

        private double m_width;
        private double m_height;
    }
}
