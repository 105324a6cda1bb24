/*
 * Represents a path drawn in a content stream as an ordered, read-only list of path items,
 * together with its fill mode, stroking pen, filling brush and a flag marking it as a clipping
 * path, all assigned inside the assembly after construction. Its bounds are computed on demand
 * from the item points and widened by half the pen width, scaled by the current transformation
 * matrix, when a pen is present. Its string form joins the operator text of each item, giving
 * content-stream path syntax.
 */
using System.Linq;
using System.Text;
using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents the path visual object.
    /// </summary>
    public class PdfPathVisualObject : PdfVisualObject
    {
        private PdfPathItemCollection m_pathItems;
        private PdfFillMode m_fillMode;
        private PdfPen m_pen;
        private PdfBrush m_brush;
        private bool m_isClippingPath;

        internal PdfPathVisualObject(PdfContentStreamContainer owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Gets the path items.
        /// </summary>
        public PdfPathItemCollection PathItems
        {
            get
            {
                return m_pathItems;
            }
            internal set
            {
                m_pathItems = value;
            }
        }

        /// <summary>
        /// Gets the fill mode.
        /// </summary>
        public PdfFillMode FillMode
        {
            get
            {
                return m_fillMode;
            }
            internal set
            {
                m_fillMode = value;
            }
        }

        /// <summary>
        /// Gets the pen.
        /// </summary>
        public PdfPen Pen
        {
            get
            {
                return m_pen;
            }
            internal set
            {
                m_pen = value;
            }
        }

        /// <summary>
        /// Gets the brush.
        /// </summary>
        public PdfBrush Brush
        {
            get
            {
                return m_brush;
            }
            internal set
            {
                m_brush = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="PdfPathVisualObject" /> is clipping path.
        /// </summary>
        /// <value>
        ///   <c>true</c> if clipping path; otherwise, <c>false</c>.
        /// </value>
        public bool IsClippingPath
        {
            get
            {
                return m_isClippingPath;
            }
            internal set
            {
                m_isClippingPath = value;
            }
        }

        /// <summary>
        /// Gets the visual bounds.
        /// </summary>
        /// <value>
        /// The visual bounds.
        /// </value>
        public override PdfVisualRectangle VisualBounds
        {
            get
            {
                // The extremes start at the opposite ends of the double range, so the first point
                // visited replaces all four.
                double minX = double.MaxValue;
                double minY = double.MaxValue;
                double maxX = double.MinValue;
                double maxY = double.MinValue;

                // An empty path, or a single item without points such as a lone close-subpath,
                // yields a zero-size rectangle at the origin instead of the extremes seeded above.
                if (m_pathItems.Count == 0 || (m_pathItems.Count == 1 && m_pathItems[0].Points == null))
                {
                    minX = minY = maxX = maxY = 0;
                }
                else
                {
                    for (int i = 0; i < m_pathItems.Count; i++)
                    {
                        PdfPoint[] points = m_pathItems[i].Points;
                        // Items that carry no points, such as close-subpath, add nothing to the
                        // extremes.
                        if (points != null)
                        {
                            for (int j = 0; j < points.Length; j++)
                            {
                                if (minX > points[j].X)
                                {
                                    minX = points[j].X;
                                }
                                if (minY > points[j].Y)
                                {
                                    minY = points[j].Y;
                                }
                                if (maxX < points[j].X)
                                {
                                    maxX = points[j].X;
                                }
                                if (maxY < points[j].Y)
                                {
                                    maxY = points[j].Y;
                                }
                            }
                        }
                    }
                }

                // A stroked path reaches half the line width beyond its geometry on each side, and
                // the width is scaled separately per axis by the CTM scale factors. For example, x
                // from 0 to 100 with pen width 2 and horizontal scale 1.5 gives hPenWidth 3, so
                // minX is -1.5, maxX is 101.5 and the width is 103.
                if (m_pen != null)
                {
                    double ctm_hScale;
                    double ctm_vScale;
                    ctm.GetScaleFactor(out ctm_hScale, out ctm_vScale);

                    double hPenWidth = m_pen.Width * ctm_hScale;
                    double vPenWidth = m_pen.Width * ctm_vScale;

                    minX = minX - hPenWidth / 2.0;
                    minY = minY - vPenWidth / 2.0;
                    maxX = maxX + hPenWidth / 2.0;
                    maxY = maxY + vPenWidth / 2.0;
                }

                // Converts the extremes into an origin corner plus width and height.
                return new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
            }
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this <see cref="PdfPathVisualObject" />.
        /// </summary>
        /// <returns>
        /// </returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // Each item's text is followed by a single space, so the result ends with a trailing
            // space, and it is empty when there are no items.
            for (int i = 0; i < m_pathItems.Count; i++)
            {
                sb.Append(m_pathItems[i].ToString() + " ");
            }

            return sb.ToString();
        }
    }
}
