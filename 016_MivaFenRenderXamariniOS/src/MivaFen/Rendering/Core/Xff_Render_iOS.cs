/*
 * Holds the linked render nodes and iOS path helpers for rendering. Each PdfRenderNode carries one
 * render command with the graphics state it needs: transform, color, alpha, pattern, stroke, blend
 * mode and soft mask, plus a bounding box. Nodes are chained through Next and walked by a
 * provider. The viewer provider waits for a successor to be linked before returning it.
 * RectanglePath turns a rectangle into a closed four-point path, and PointD is a mutable pair of
 * doubles.
 */
using System;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using UIKit;
using CoreGraphics;
using Foundation;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using ObjCRuntime;
using CoreText;

namespace MivaFen.Rendering.Core
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerDisplay("{Command}")]
    public class PdfRenderNode
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderCommand Command;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object DisplayItem;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfMatrix CTM;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfColorSpace ColorSpace;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] Color;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double Alpha;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public GraphicPattern Pattern;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public StrokeContext StrokeCtx;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfBlendMode BlendMode;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public GraphicSoftMask SoftMask;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public uint Flags;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double LLX;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double LLY;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double URX;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double URY;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public volatile PdfRenderNode Next;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderNode(PdfRenderCommand command)
        {
            this.Command = command;
            this.Flags = 0;

            // Without real bounds the box defaults to a very wide span, from -999999 to 999999 on
            // each axis.
            this.LLX = -999999;
            this.LLY = -999999;
            this.URX = 999999;
            this.URY = 999999;
        }

        /// <summary>
        /// Copies every field, but reference fields stay shared with the source. For example, both
        /// nodes point at the same Color array, so changing an element through one node shows in
        /// the other. Next is not copied, so the copy starts unlinked.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderNode(PdfRenderNode source)
        {
            this.Command = source.Command;
            this.DisplayItem = source.DisplayItem;

            this.CTM = source.CTM;

            this.ColorSpace = source.ColorSpace;
            this.Color = source.Color;
            this.Alpha = source.Alpha;
            this.Pattern = source.Pattern;
            this.StrokeCtx = source.StrokeCtx;

            this.BlendMode = source.BlendMode;
            this.SoftMask = source.SoftMask;

            this.Flags = source.Flags;

            this.LLX = source.LLX;
            this.LLY = source.LLY;
            this.URX = source.URX;
            this.URY = source.URY;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class PdfRenderNodeProvider
        {
            public PdfRenderNodeProvider()
            {
            }

            /// <summary>
            /// Returns the direct successor, or null at the end of the chain, without waiting.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public virtual PdfRenderNode GetNextNode(PdfRenderNode node)
            {
                return node.Next;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class PdfRenderNodeViewerProvider : PdfRenderNode.PdfRenderNodeProvider
        {
            public PdfRenderNodeViewerProvider()
            {
            }

            /// <summary>
            /// Spins until another thread links a successor, then returns it. Because Next is
            /// volatile, each pass re-reads the field and sees that write. The call does not return
            /// while Next stays null.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override PdfRenderNode GetNextNode(PdfRenderNode node)
            {
                while (node.Next == null) ;

                return node.Next;
            }
        }

    }

}

namespace MivaFen.Render.Xamarin.iOS
{
    internal class RectanglePath : ExtensibleGraphicPath
    {
        /// <summary>
        /// Expects at least four values, read as x0, y0, x1, y1. The points go in order (x0,y0),
        /// (x1,y0), (x1,y1), (x0,y1). For example, {0,0,10,5} gives (0,0), (10,0), (10,5), (0,5).
        /// </summary>
        internal RectanglePath(double[] rect)
            : base(8)
        {
            this.points[0] = rect[0];
            this.points[1] = rect[1];
            this.points[2] = rect[2];
            this.points[3] = rect[1];
            this.points[4] = rect[2];
            this.points[5] = rect[3];
            this.points[6] = rect[0];
            this.points[7] = rect[3];

            this.pointsCount = this.points.Length;
            this.pointsStart = 0;

            // Sets five operators for the four corner points. The first corner gets its own code,
            // the next three share code 1, and a fifth code follows the last point.
            operators[0] = 0;
            operators[1] = 1;
            operators[2] = 1;
            operators[3] = 1;
            operators[4] = 5;

            this.operatorsCount = 5;
            this.operatorsStart = 0;
        }

        /// <summary>
        /// Does nothing, because the constructor already fills in all points and operators.
        /// </summary>
        internal override void BuildPage()
        {
        }
    }

    internal class PointD
    {
        private double x;
        private double y;

        /// <summary>
        /// Leaves both coordinates at their default of 0.
        /// </summary>
        internal PointD()
        {
        }

        internal PointD(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        internal double X { get { return this.x; } set { this.x = value; } }
        internal double Y { get { return this.y; } set { this.y = value; } }
    }
}
