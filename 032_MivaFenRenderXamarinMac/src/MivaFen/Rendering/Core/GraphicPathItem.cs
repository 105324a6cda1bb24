/*
 * A path is held as a singly linked chain of these items. Each item has a command byte from
 * GraphicPathItemCommand, a flat array of x,y coordinates and a Next link. Items can be copied,
 * transformed in place by an affine matrix, and turned into text for inspection.
 */
using System;
using System.ComponentModel;
using System.Text;
using MivaFen.Graphics;
using static MivaFen.Render.Xamarin.Mac.ActionDictionary;

namespace MivaFen.Rendering.Core
{
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class GraphicPathItem
    {
        internal const int ItemCommandMask = 0x00;
        internal const int PointsMask = 0x10;
        internal const int NextMask = 0x20;
        internal const int TerminalPointMask = 0x40;
        internal const int ItemCommandEndPolyMask = 0x80;
        internal const int ItemCommandEndVirtualPolyMask = 0xF0;

        private byte itemCommand;
        private double[] points;

        private GraphicPathItem next;

        internal GraphicPathItem() { }

        /// <summary>
        /// Copies the command and clones the coordinates, so the copy can be transformed without
        /// changing the source. Next is not copied, so the copy is unlinked. source.Points must be
        /// non-null.
        /// </summary>
        internal GraphicPathItem(GraphicPathItem source)
        {
            itemCommand = source.itemCommand;
            points = (double[])source.Points.Clone();
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public byte ItemCommand { get { return itemCommand; } set { itemCommand = value; } }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public double[] Points { get { return points; } set { points = value; } }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public GraphicPathItem Next { get { return next; } set { next = value; } }

        /// <summary>
        /// Applies the matrix in place to each x,y pair as x' = M11 x + M21 y + TX and y' = M12 x +
        /// M22 y + TY. With a scale of 2 and TX 5, the point 1,3 becomes 7,6. A null array is left
        /// unchanged and an odd trailing value is skipped.
        /// </summary>
        internal void SplitStub(PdfMatrix matrix)
        {
            if (points != null)
            {
                // Both results go to temporaries first because y' still needs the original x.
                double x1, y1;

                for (var i = 0; i < points.Length - 1; i += 2)
                {
                    x1 = matrix.M11 * points[i] + matrix.M21 * points[i + 1] + matrix.TX;
                    y1 = matrix.M12 * points[i] + matrix.M22 * points[i + 1] + matrix.TY;

                    points[i] = x1;
                    points[i + 1] = y1;
                }
            }
        }

        /// <summary>
        /// Lists every coordinate, then appends a command label unless the command byte is 255.
        /// Command values the switch does not match keep the default label. Points must be non-null
        /// here.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < points.Length; i++)
            {
                sb.AppendFormat(FindView(30653), points[i]);
            }
            if (itemCommand != Byte.MaxValue)
            {
                string c = FindView(30680);
                switch (itemCommand)
                {
                    case Core.GraphicPathItemCommand.MoveTo:
                        c = FindView(30683);
                        break;
                    case Core.GraphicPathItemCommand.LineTo:
                        c = FindView(30686);
                        break;
                    case Core.GraphicPathItemCommand.CCurve:
                        c = FindView(30689);
                        break;
                    case Core.GraphicPathItemCommand.VCurve:
                        c = FindView(30692);
                        break;
                    case Core.GraphicPathItemCommand.YCurve:
                        c = FindView(30695);
                        break;
                    case Core.GraphicPathItemCommand.Close:
                        c = FindView(30698);
                        break;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
