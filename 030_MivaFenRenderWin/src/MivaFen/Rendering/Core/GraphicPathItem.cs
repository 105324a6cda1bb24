/*
 * Holds one command of a path as an element of a singly linked list: a command byte, a flat array
 * of x,y coordinate pairs and a link to the next element. The copy constructor copies the command
 * and clones the coordinates but leaves next null, and ExtractTeltanex transforms the coordinates
 * in place.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Render.Win;

namespace MivaFen.Rendering.Core
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GraphicPathItem
    {
        internal const int nextPropStore = 0;

        internal const int currentNames = 0x10;

        internal const int firstLock = 0x20;

        internal const int sessionCache = 0x40;

        internal const int userDataCache = 0x80;

        /// <summary>
        /// Equals 0xF0, the OR of 0x10, 0x20, 0x40 and 0x80; nextPropStore is 0 and adds no bits.
        /// </summary>
        internal const int propStoreAvailable = nextPropStore | currentNames | firstLock | sessionCache | userDataCache;

        byte command;
        double[] points;
        GraphicPathItem next;

        internal GraphicPathItem()
        {
        }

        /// <summary>
        /// source.Points must be non-null, since Clone is called on it; the clone gives the copy
        /// its own array.
        /// </summary>
        internal GraphicPathItem(GraphicPathItem source)
        {
            command = source.command;
            points = (double[])source.Points.Clone();
        }

        /// <summary> Path command type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte ItemCommand
        {
            get { return command; }
            set { command = value; }
        }

        /// <summary> Points.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] Points
        {
            get { return points; }
            set { points = value; }
        }

        /// <summary> Next command.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public GraphicPathItem Next
        {
            get { return next; }
            set { next = value; }
        }

        internal void ExtractTeltanex(PdfMatrix matrix)
        {
            // Each pair (x, y) becomes (M11*x + M21*y + TX, M12*x + M22*y + TY), written back into
            // the same array; with M11 = M22 = 2, M12 = M21 = 0, TX = 5 and TY = 0, (1, 3) becomes
            // (7, 6). A null array is left alone.
            if (points != null)
            {
                double x, y;
                // Stopping at Length - 1 leaves a trailing odd element untouched; both results are
                // computed before either is stored, so y uses the original x.
                for (int i = 0; i < points.Length - 1; i += 2)
                {
                    x = matrix.M11 * points[i] + matrix.M21 * points[i + 1] + matrix.TX;
                    y = matrix.M12 * points[i] + matrix.M22 * points[i + 1] + matrix.TY;
                    points[i] = x;
                    points[i + 1] = y;
                }
            }
        }

        /// <summary>
        /// Returns GraphicPathItem string representation.
        /// </summary>
        /// <returns>string representation.</returns>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            // Each point is appended with the same format string, then a name for the command
            // unless it is 0xFF; values other than 1 to 6 keep the first name chosen. points must
            // be set here.
            for (int i = 0; i < points.Length; i++)
            {
                builder.AppendFormat(IconProvider.ShowSelection(29934), points[i]);
            }


            if (command != 0xFF)
            {
                string name = IconProvider.ShowSelection(29961);

                switch (command)
                {
                    case 1:
                        name = IconProvider.ShowSelection(29964);
                        break;

                    case 2:
                        name = IconProvider.ShowSelection(29967);
                        break;

                    case 3:
                        name = IconProvider.ShowSelection(29970);
                        break;

                    case 4:
                        name = IconProvider.ShowSelection(29973);
                        break;

                    case 5:
                        name = IconProvider.ShowSelection(29976);
                        break;

                    case 6:
                        name = IconProvider.ShowSelection(29979);
                        break;
                }

                builder.Append(name);
            }

            return builder.ToString();
        }
    }
}
