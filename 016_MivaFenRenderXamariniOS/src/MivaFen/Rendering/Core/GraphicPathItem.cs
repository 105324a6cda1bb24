/*
 * Keeps path segments as a singly linked list. Each item has a command byte from
 * GraphicPathItemCommand, a flat array of x,y pairs and a Next link. ConnectActivity transforms
 * the pairs in place through an affine matrix, and ToString lists the coordinates followed by a
 * command name.
 */
using System.ComponentModel;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Render.Xamarin.iOS;

namespace MivaFen.Rendering.Core
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class GraphicPathItemCommand
    {
        public const byte Stop = 0;
        public const byte MoveTo = 1;
        public const byte LineTo = 2;
        public const byte CCurve = 3;
        public const byte VCurve = 4;
        public const byte YCurve = 5;
        public const byte Close = 6;

        /// <summary>
        /// EndPoly has the same value, 15, as Mask, the low four bits that carry the command.
        /// </summary>
        public const byte EndPoly = 15;

        public const byte Mask = 15;

        public GraphicPathItemCommand() { }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class GraphicPathItem
    {
        internal const int MASK_V0 = 0;
        internal const int MASK_V1 = 16;
        internal const int MASK_V2 = 32;
        internal const int MASK_V3 = 64;
        internal const int MASK_V4 = 128;

        /// <summary>
        /// The four MASK_V flags are the high-nibble bits, and MASK_vALL is their union:
        /// 16+32+64+128 = 0xF0, which does not overlap Mask.
        /// </summary>
        internal const int MASK_vALL = 0xF0;


        private byte command;
        private double[] points;

        private GraphicPathItem next;

        internal GraphicPathItem() { }

        /// <summary>
        /// Copies the command and a clone of the points but leaves Next null, so the copy stands
        /// outside the list and its coordinates change independently of the source.
        /// </summary>
        internal GraphicPathItem(GraphicPathItem source)
        {
            command = source.command;
            points = (double[])source.Points.Clone();
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public byte ItemCommand
        {
            get { return command; }
            set { command = value; }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public double[] Points
        {
            get { return points; }
            set { points = value; }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public GraphicPathItem Next
        {
            get { return next; }
            set { next = value; }
        }

        /// <summary>
        /// Applies x' = M11*x + M21*y + TX and y' = M12*x + M22*y + TY. With M11=M22=2, TX=10, TY=5
        /// and the other terms 0, the point (3,4) becomes (16,13). A null array is left unchanged
        /// and a trailing odd value is skipped.
        /// </summary>
        internal void ConnectActivity(PdfMatrix matrix)
        {
            if (points != null)
            {
                double x, y;

                for (int i = 0; i < points.Length - 1; i += 2)
                {
                    x = matrix.M11 * points[i] + matrix.M21 * points[i + 1] + matrix.TX;
                    y = matrix.M12 * points[i] + matrix.M22 * points[i + 1] + matrix.TY;
                    // Both results are held in locals first, so y is computed from the original x.
                    points[i] = x;
                    points[i + 1] = y;
                }
            }
        }

        public override string ToString()
        {
            var builder = new StringBuilder();

            for (int i = 0; i < points.Length; i++)
            {
                builder.AppendFormat(EmulatorTree.FindAction(30653), points[i]);
            }

            // A command of 255 prints no name. The switch compares the whole byte, so 0 and any
            // value with high-nibble flags set keep the default name looked up first.
            if (command != 255)
            {
                string commandName = EmulatorTree.FindAction(30680);

                switch (command)
                {
                    case 1: commandName = EmulatorTree.FindAction(30683); break;
                    case 2: commandName = EmulatorTree.FindAction(30686); break;
                    case 3: commandName = EmulatorTree.FindAction(30689); break;
                    case 4: commandName = EmulatorTree.FindAction(30692); break;
                    case 5: commandName = EmulatorTree.FindAction(30695); break;
                    case 6: commandName = EmulatorTree.FindAction(30698); break;
                }

                builder.Append(commandName);
            }

            return builder.ToString();
        }
    }
}
