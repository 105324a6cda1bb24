/*
 * Each node holds one render command, the drawing state it needs (CTM, color space and values,
 * alpha, pattern, stroke, blend mode, soft mask, flags) and bounds. Nodes form a singly linked
 * list through the volatile Next field. Two nested providers walk that list: the base one returns
 * Next as is, null at the end, while the viewer one busy-waits until Next is set, so it can follow
 * a list that is still being extended.
 */
#pragma warning disable 1591

namespace MivaFen.Rendering.Core
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using SD = System.Diagnostics;
    using MivaFen.Graphics;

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

        /// <summary>
        /// Starts with bounds from -999999 to 999999, the same sentinel magnitude the path code
        /// uses.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderNode(PdfRenderCommand command)
        {
            Command = command;
            Flags = 0;
            LLX = LLY = -999999;
            URX = URY = 999999;
        }

        /// <summary>
        /// Copies every field except Next, so the copy is unlinked. The Color array and Pattern
        /// object are shared with the source, not cloned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderNode(PdfRenderNode source)
        {
            Command = source.Command;
            DisplayItem = source.DisplayItem;
            CTM = source.CTM;
            ColorSpace = source.ColorSpace;
            Color = source.Color;
            Alpha = source.Alpha;
            Pattern = source.Pattern;
            StrokeCtx = source.StrokeCtx;
            BlendMode = source.BlendMode;
            SoftMask = source.SoftMask;
            Flags = source.Flags;
            LLX = source.LLX;
            LLY = source.LLY;
            URX = source.URX;
            URY = source.URY;
        }

        /// <summary>
        /// Returns null at the end of the list.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class PdfRenderNodeProvider
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public virtual PdfRenderNode GetNextNode(PdfRenderNode node)
            {
                return node.Next;
            }

            public PdfRenderNodeProvider()
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class PdfRenderNodeViewerProvider : PdfRenderNodeProvider
        {
            /// <summary>
            /// Spins without yielding until another party sets Next. Because Next is volatile, each
            /// pass reads it again. The method never returns null and does not return if the list
            /// is never extended.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override PdfRenderNode GetNextNode(PdfRenderNode node)
            {
                while (node.Next == null)
                {
                }
                return node.Next;
            }
            public PdfRenderNodeViewerProvider()
            {
            }
        }
    }
}
