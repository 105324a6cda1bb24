/*
 * Models a path as an ordered list of path items with an optional pen, a brush, a fill mode and a
 * clipping flag, all set only from inside the assembly. VisualBounds scans every point of every
 * item and widens the box by half the pen width. ToString and ToContentStreamOperators walk the
 * same items in order and join each item's own text with CRLF. Every member reads pathItems
 * directly, so it must be set before any of them is used.
 */
using System;
using System.Text;
using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a path.
	/// </summary>
	public class PdfPathVisualObject : PdfVisualObject
	{
        #region Fields

        private PdfPathItemCollection pathItems;
		private PdfPen pen;
        private PdfBrush brush;
        private PdfFillMode fillMode;
        private Boolean isClippingPath;

        #endregion Fields

        #region Internal constructors

        /// <summary>
        /// Creates instance of PdfPathVisualObject class.
        /// </summary>
        internal PdfPathVisualObject(PdfContentStreamContainer parentContentStream) : base(parentContentStream)
        {
        }

        #endregion Internal constructors

        #region Properties

        /// <summary>
        /// Gets the path items.
        /// </summary>
        public PdfPathItemCollection PathItems { get => this.pathItems; internal set => this.pathItems = value; }
        /// <summary>
        /// Gets the used fill mode.
        /// </summary>
        public PdfFillMode FillMode { get => this.fillMode; internal set => this.fillMode = value; }
        /// <summary>
        /// Gets pen.
        /// </summary>
        public PdfPen Pen { get => this.pen; internal set => this.pen = value; }
        /// <summary>
        /// Gets brush.
        /// </summary>
        public PdfBrush Brush { get => this.brush; internal set => this.brush = value; }
        /// <summary>
        /// Gets a value wether this path is clipping path.
        /// </summary>
        public Boolean IsClippingPath { get => this.isClippingPath; internal set => this.isClippingPath = value; }

        #endregion Properties

        /// <summary>
        /// Gets PdfVisualRectangle that contains the object visualy.
        /// </summary>
        public override PdfVisualRectangle VisualBounds
        {
            get
            {
                // Min starts at MaxValue and max at MinValue so the first point seen replaces all
                // four.
                Double minX = Double.MaxValue;
                Double minY = Double.MaxValue;
                Double maxX = Double.MinValue;
                Double maxY = Double.MinValue;

                // An empty path gives a zero-size rectangle at the origin instead of the start
                // values.
                if (this.pathItems.Count == 0)
                {
                    minX = (minY = (maxX = (maxY = 0d)));
                }
                else
                {
                    for (Int32 i = 0; i < this.pathItems.Count; i++)
                    {
                        PdfPoint[] points = this.pathItems[i].Points;

                        // Items with null points, such as a close-subpath step, add nothing to the
                        // bounds.
                        if (points != null)
                        {
                            for (Int32 j = 0; j < points.Length; j++)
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

                // A stroke reaches half its width past the geometry on every side, so each edge
                // moves out by Width / 2: points (10, 20) and (30, 50) with pen width 2 give x 9,
                // y 19, width 22, height 32. With no pen the box is the bare geometry.
                if (this.pen != null)
                {
                    minX = (minX - (this.pen.Width / 2d));
                    minY = (minY - (this.pen.Width / 2d));
                    maxX = (maxX + (this.pen.Width / 2d));
                    maxY = (maxY + (this.pen.Width / 2d));
                }

                return new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
            }
        }

        /// <summary>
        /// Gets the string representation of the object.
        /// </summary>
        /// <returns>Converted string.</returns>
        public override String ToString()
        {
            // Each item's text ends with CRLF, so a non-empty result ends with a line break and an
            // empty path gives an empty string.
            StringBuilder sb = new StringBuilder();

            for (Int32 i = 0; i < this.pathItems.Count; i++)
            {
                sb.Append(this.pathItems[i].ToString() + "\r\n");
            }

            return sb.ToString();
        }

        #region Internal methods

        /// <summary>
        /// Holds only the items' path-building operators, with no stroke, fill or clip operator
        /// appended; item order is kept because each PDF path operator continues from the current
        /// point left by the one before.
        /// </summary>
        internal String ToContentStreamOperators()
        {
            StringBuilder sb = new StringBuilder();

            for (Int32 i = 0; i < this.pathItems.Count; i++)
            {
                sb.Append(this.pathItems[i].ToContentStreamOperators() + "\r\n");
            }

            return sb.ToString();
        }

		#endregion Internal methods
	}
}
