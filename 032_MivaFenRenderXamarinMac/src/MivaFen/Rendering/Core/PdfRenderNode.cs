/*
 * Describes one drawing step for a renderer as a node in a singly linked list. Each node carries a
 * command, the item to draw and its graphics state (matrix, color space and color, alpha, pattern,
 * stroke settings, blend mode, soft mask), plus flags and a bounding box. Nodes are chained
 * through the volatile Next field. The nested providers define how a consumer steps to the
 * following node: either directly, or by waiting until another thread has linked it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using MivaFen.Graphics;

namespace MivaFen.Rendering.Core
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerDisplay("{Command}")]
    public class PdfRenderNode
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderNode(PdfRenderCommand command)
        {
            // A new node starts with no flags and a ±999999 box, the same sentinel span that
            // GraphicPath uses for its bounds.
            this.Command = command;

            this.Flags = 0;
            this.LLX = -999999;
            this.LLY = -999999;
            this.URX = 999999;
            this.URY = 999999;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderNode(PdfRenderNode source)
        {
            // Copies every field except Next, so the copy starts unlinked; reference-type fields
            // such as Color and Pattern are shared with the source, not cloned.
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
        /// <summary>
        /// volatile makes each read see the latest write from any thread, which the viewer
        /// provider's wait loop depends on.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public volatile PdfRenderNode Next;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class PdfRenderNodeProvider
        {
            public PdfRenderNodeProvider()
            {
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public virtual PdfRenderNode GetNextNode(PdfRenderNode node)
            {
                // Returns Next as it is, which is null at the end of the list.
                return node.Next;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class PdfRenderNodeViewerProvider : PdfRenderNodeProvider
        {
            public PdfRenderNodeViewerProvider()
            {
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override PdfRenderNode GetNextNode(PdfRenderNode node)
            {
                // Spins until a producer sets Next, so this call never returns null and does not
                // return at all while no successor is linked.
                while(node.Next == null)
                {
                }

                return node.Next;
            }
        }
    }
}
