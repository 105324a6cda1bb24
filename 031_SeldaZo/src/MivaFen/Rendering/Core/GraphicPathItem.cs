/*
 * Stores one path segment: a command byte, a flat array of coordinates read as x,y pairs, and a
 * link to the following item. ChangeWindow transforms the coordinates in place by a PdfMatrix.
 * ToString lists the coordinates followed by a name for commands 1 to 6.
 */
namespace MivaFen.Rendering.Core
{
    using System;
    using System.ComponentModel;
    using System.Text;
    using MivaFen.Content;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.RenderingSurfaces;

    /// <summary>
    /// Represents a linked list node.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GraphicPathItem
    {
        internal const int fontToken = 0;
        internal const int nextNode = 16;
        internal const int currentData = 32;
        internal const int parentId = 64;
        internal const int syncObjectCache = 128;
        internal const int propStoreInstance = 240;
        private byte command;
        private double[] points;
        private GraphicPathItem next;

        internal GraphicPathItem()
        {
            ;
        }

        /// <summary>
        /// Clones the points array, so transforming the copy leaves the source unchanged. The
        /// command is copied but Next is not, so the copy starts unlinked. source.Points must be
        /// non-null for Clone to succeed.
        /// </summary>
        internal GraphicPathItem(GraphicPathItem source)
        {
            this.command = source.command;
            this.points = (double[])source.Points.Clone();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte ItemCommand
        {
            get
            {
                return this.command;
            }
            set
            {
                this.command = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] Points
        {
            get
            {
                return this.points;
            }
            set
            {
                this.points = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public GraphicPathItem Next
        {
            get
            {
                return this.next;
            }
            set
            {
                this.next = value;
            }
        }

        internal void ChangeWindow(PdfMatrix matrix)
        {
            if (this.points != null)
            {
                double m0, m1;

                // The bound of Length - 1 keeps i + 1 in range, and a trailing unpaired value is
                // left as it is.
                for (int i = 0; i < this.points.Length - 1; i += 2)
                {
                    // Row-vector affine form: x' = M11*x + M21*y + TX and y' = M12*x + M22*y + TY.
                    // For example, M11 = M22 = 2 and TX = 10, with the rest 0, map (1, 3) to (12,
                    // 6).
                    m0 = matrix.M11 * this.points[i] + matrix.M21 * this.points[i + 1] + matrix.TX;
                    m1 = matrix.M12 * this.points[i] + matrix.M22 * this.points[i + 1] + matrix.TY;
                    // Both results are held in m0 and m1 before being written back, because m1
                    // still needs the original x.
                    this.points[i] = m0;
                    this.points[i + 1] = m1;
                }
            }
        }

        /// <summary>
        /// Returns a <see cref="T:System.String" /> that represents the current <see cref="T:System.Object" />.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String" /> that represents the current <see cref="T:System.Object" />.
        /// </returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            // Requires points to be non-null.
            for (int i = 0; i < this.points.Length; i++)
            {
                builder.AppendFormat("{0}, ", this.points[i]);
            }

            // Command 255 gets no name, and any other value outside 1 to 6 appends a single space.
            if (this.command != 255)
            {
                string str = " ";

                switch (this.command)
                {
                    case 1:
                        str = "Move";
                        break;
                    case 2:
                        str = "Line";
                        break;
                    case 3:
                        str = "BezieC";
                        break;
                    case 4:
                        str = "BezieY";
                        break;
                    case 5:
                        str = "BezieV";
                        break;
                    case 6:
                        str = "Rectangle";
                        break;
                }

                builder.Append(str);
            }

            return builder.ToString();
        }
    }
}
