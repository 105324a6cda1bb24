/*
 * Describes one path drawn on a page: its items, fill mode, pen, brush and clipping flag, all set
 * from inside the library. VisualBounds scans every point of every item for an axis-aligned box,
 * then widens that box by half the pen width scaled through the CTM. ToString lists the items one
 * per line. Both members read PathItems without a null check, so it must be assigned before either
 * is used.
 */
using System.Text;
using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents the visual information for path object.
    /// </summary>
    public class PdfPathVisualObject : PdfVisualObject
    {
        /// <summary>
        /// Segments of the path in drawing order; items such as CloseSubpath may carry null Points.
        /// </summary>
        private PdfPathItemCollection _pathItems;
        private PdfFillMode _fillMode;
        /// <summary>
        /// A null pen adds no stroke width to VisualBounds; a set pen widens the bounds.
        /// </summary>
        private PdfPen _pen;
        private PdfBrush _brush;
        /// <summary>
        /// Set when the path is used as a clipping path rather than painted.
        /// </summary>
        private bool _isClippingPath;

        internal PdfPathVisualObject(PdfContentStreamContainer owner)
            : base(owner)
        {

        }

        /// <summary>
        /// Gets the specified path items.
        /// </summary>
        public PdfPathItemCollection PathItems
        {
            get
            {
                return _pathItems;
            }
            internal set
            {
                _pathItems = value;
            }
        }

        /// <summary>
        /// Fill mode used for Fill and FillStroke operations.
        /// </summary>
        public PdfFillMode FillMode
        {
            get
            {
                return _fillMode;
            }
            internal set
            {
                _fillMode = value;
            }
        }

        /// <summary>
        /// Gets the pen used for Stroke and FillStroke operations.
        /// </summary>
        public PdfPen Pen
        {
            get
            {
                return _pen;
            }
            internal set
            {
                _pen = value;
            }
        }

        /// <summary>
        /// Gets the brush used for Fill and FillStroke operations. 
        /// </summary>
        public PdfBrush Brush
        {
            get
            {
                return _brush;
            }
            internal set
            {
                _brush = value;
            }
        }

        /// <summary>
        /// Gets whether the path is used as clipping path.
        /// </summary>
        public bool IsClippingPath
        {
            get
            {
                return _isClippingPath;
            }
            internal set
            {
                _isClippingPath = value;
            }
        }

        /// <summary>
        /// Gets the bounding rectangle of the visual object.
        /// </summary>
        public override PdfVisualRectangle VisualBounds
        {
            get
            {
                double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;

                // A path with no items, or with one item and no points, yields a zero-size box at
                // the origin instead of the MaxValue/MinValue seeds.
                if (_pathItems.Count == 0 || (_pathItems.Count == 1 && _pathItems[0].Points == null))
                {
                    minX = 0;
                    minY = 0;
                    maxX = 0;
                    maxY = 0;
                }
                else
                {
                    // Items with null Points add nothing, so only real coordinates reach the
                    // min/max.
                    for (int i = 0; i < _pathItems.Count; i++)
                    {
                        PdfPoint[] points = _pathItems[i].Points;
                        if (points == null)
                        {
                            continue;
                        }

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

                // A stroke reaches half the pen width past the geometry on each side. Example:
                // points (10,20) and (50,80), pen width 2, scale sx=1.5 and sy=1 give sw=3 and
                // sh=2, so the box is (8.5, 19) with width 43 and height 62. The pen is applied to
                // the zero-size case too, so an empty path with pen width 2 and scale 1 gives (-1,
                // -1, 2, 2).
                if(this._pen != null)
                {
                    double sx, sy;
                    // Scale factors come from the CTM, so CTM must be assigned before the bounds
                    // are read on a stroked path.
                    this.ctm.GetScaleFactor(out sx, out sy);
                    double sw = this._pen.Width * sx;
                    double sh = this._pen.Width * sy;
                    minX -= sw/2;
                    minY -= sh/2;
                    maxX += sw/2;
                    maxY += sh/2;
                }

                return new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            // Each item ends with "\n", so the text ends with a newline; an empty path gives "".
            for (int i = 0; i < _pathItems.Count; i++)
            {
                text.Append(_pathItems[i].ToString() + "\n");
            }
            return text.ToString();
        }
    }
}
