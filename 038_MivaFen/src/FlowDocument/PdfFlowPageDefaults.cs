using System;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents the default settings for flow document page.
    /// </summary>
    public class PdfFlowPageDefaults
    {
        private double m_width;
        private double m_height;
        private int m_rotation = 0;
        private PdfFlowContentMargins m_margins;

        /// <summary>
        /// Initializes a new instance of the PdfFlowPageDefaults class.
        /// </summary>
        public PdfFlowPageDefaults()
            : this(612, 792)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfFlowPageDefaults class with specified page size.
        /// </summary>
        /// <param name="width">The width of the page in points (1 point = 1/72 of an inch).</param>
        /// <param name="height">The height of the page in points (1 point = 1/72 of an inch).</param>
        public PdfFlowPageDefaults(double width, double height)
        {
            m_width = width;
            m_height = height;
            m_rotation = 0;
            // Each margin defaults to 36 points, which is half an inch.
            m_margins = new PdfFlowContentMargins(36);
        }

        /// <summary>
        /// Initializes a new flow document page settings with copy of another flow document page settings.
        /// </summary>
        /// <param name="source"></param>
        public PdfFlowPageDefaults(PdfFlowPageDefaults source)
        {
            m_width = source.m_width;
            m_height = source.m_height;
            m_rotation = source.m_rotation;
            // The margins are deep-copied so that editing the copy does not change the source
            // settings.
            m_margins = new PdfFlowContentMargins(source.m_margins);
        }

        /// <summary>
        /// Gets or sets the width of the page in points (1 point = 1/72 of an inch).
        /// </summary>
        public double Width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        /// <summary>
        /// Gets or sets the height of the page in points (1 point = 1/72 of an inch).
        /// </summary>
        public double Height
        {
            get { return m_height; }
            set { m_height = value; }
        }

        /// <summary>
        /// Gets or sets the page rotation angle in degrees.
        /// </summary>
        public int Rotation
        {
            get { return m_rotation; }
            set
            {
                // Only right-angle rotations are accepted; any other value throws and leaves the
                // old rotation in place.
                switch (value)
                {
                    case 0:
                    case 90:
                    case 180:
                    case 270:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("Rotation value is not valid.");
                }
                m_rotation = value;
            }
        }

        /// <summary>
        /// Gets the page margins.
        /// </summary>
        public PdfFlowContentMargins Margins
        {
            // Read-only; the margins are changed in place.
            get { return m_margins; }
        }
    }
}
