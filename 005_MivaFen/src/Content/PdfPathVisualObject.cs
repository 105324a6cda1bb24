using System;
using System.Linq;
using System.Text;
using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents the visual object that is a path.
    /// </summary>
    public class PdfPathVisualObject : PdfVisualObject
    {
        // The collection of PdfPathItem objects.
        private PdfPathItemCollection m_pathItems;

        // The fill mode of path visual object.
        private PdfFillMode m_fillMode;

        // The pen of path visual object.
        private PdfPen m_pen;

        // The brush of path visual object,
        private PdfBrush m_brush;

        // Determines whether path visual object is a clipping path.
        private bool m_isClippingPath;

        /// <summary>
        /// Unlike the text object, this constructor does not set the type field.
        /// </summary>
        internal PdfPathVisualObject(PdfContentStreamContainer owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Gets the collection of PdfPathItem objects.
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
        /// Gets the fill mode of path visual object.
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
        /// Gets the pen that was used to prints stroke of visual object.
        /// If null then specified visual object does not have stroke.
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
        /// Gets the brush that was used to fill path.
        /// If null then specified visual object does not have fill.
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
        /// Determines whether path visual object is a clipping path.
        /// </summary>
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
        /// Gets the visual bounds of PdfPathVisualObject.
        /// </summary>
        public override PdfVisualRectangle VisualBounds
        {
            get
            {
                double xmin = double.MaxValue;
                double ymin = double.MaxValue;
                double xmax = double.MinValue;
                double ymax = double.MinValue;

                // An empty path, or one whose only item has no points, has no extent and is
                // reported as a zero rectangle at the origin.
                if ((m_pathItems.Count == 0) || ((m_pathItems.Count == 1) && (m_pathItems[0].Points == null)))
                {
                    xmin = ymin = xmax = ymax = 0;
                }
                else
                {
                    // Items without points, such as a subpath close, are skipped so they do not
                    // affect the box.
                    for (int i = 0; i < m_pathItems.Count; i++)
                    {
                        PdfPathItem item = m_pathItems[i];

                        PdfPoint[] points = item.Points;

                        if (points != null)
                        {
                            for (int j = 0; j < points.Length; j++)
                            {
                                if (xmin > points[j].X)
                                    xmin = points[j].X;

                                if (ymin > points[j].Y)
                                    ymin = points[j].Y;

                                if (xmax < points[j].X)
                                    xmax = points[j].X;

                                if (ymax < points[j].Y)
                                    ymax = points[j].Y;
                            }
                        }
                    }
                }

                // A stroked path reaches half the pen width beyond its geometry on each side, so
                // the box grows by that much.
                if (m_pen != null)
                {
                    double sx, sy;

                    // The pen width is given in user space; scaling by the CTM factors turns it
                    // into the same space as the points. For example, width 2 with scale 1.5 adds
                    // 1.5 on each side.
                    ctm.GetScaleFactor(out sx, out sy);

                    double pbsx = m_pen.Width * sx;
                    double pbsy = m_pen.Width * sy;

                    xmin -= pbsx / 2;
                    ymin -= pbsy / 2;
                    xmax += pbsx / 2;
                    ymax += pbsy / 2;
                }

                // Converts the min/max box into origin-plus-size form.
                return new PdfVisualRectangle(xmin, ymin, xmax - xmin, ymax - ymin);
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // Each path item is written on its own line, giving a content-stream-like listing of
            // the path.
            for (int i = 0; i < m_pathItems.Count; i++)
            {
                sb.Append(m_pathItems[i].ToString() + Environment.NewLine);
            }

            return sb.ToString();
        }
    }
}
