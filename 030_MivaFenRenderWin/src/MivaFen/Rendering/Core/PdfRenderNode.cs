/*
 * Each node records one drawing command with the state it needs (matrix, colour, alpha, pattern,
 * stroke context, blend mode, soft mask, flag bits and a device-space box) and points to the next
 * node, so nodes form a singly linked list. A producer links nodes in through Next while a reader
 * walks them with a provider. The base provider returns Next as it is, and the viewer provider
 * waits until Next is set, which lets a reader follow a list that another thread is still
 * extending.
 */
using System;
using System.Diagnostics;
using MivaFen.Graphics;

namespace MivaFen.Rendering.Core
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [DebuggerDisplay("{Command}")]
    public class PdfRenderNode
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfRenderCommand Command;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object DisplayItem;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfMatrix CTM;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfColorSpace ColorSpace;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double[] Color;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double Alpha;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public GraphicPattern Pattern;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public StrokeContext StrokeCtx;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfBlendMode BlendMode;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public GraphicSoftMask SoftMask;

        /// <summary>
        /// Bit field whose meaning depends on Command; the emitting methods in PluginSerializer use
        /// the values 1, 2, 4, 8 and 16 and, for clips, the top byte.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public uint Flags;

        /// <summary>
        /// Together with LLY, URX and URY this is the device-space box of the node; the stroke and
        /// fill emitters overwrite it with the transformed path bounds.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double LLX;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double LLY;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double URX;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double URY;

        // 链接
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public volatile PdfRenderNode Next;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfRenderNode(PdfRenderCommand command)
        {
            Command = command;
            Flags = 0;
            // Bounds start at plus or minus 999999, so a node whose emitter never narrows them
            // spans that whole range.
            LLX = -999999;
            LLY = -999999;
            URX = 999999;
            URY = 999999;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfRenderNode(PdfRenderNode source)
        {
            // Copies every field except Next, so the copy starts unlinked; the Color array is
            // shared with the source, not cloned.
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

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class PdfRenderNodeProvider
        {
            public PdfRenderNodeProvider()
            {
            }

            // 获取下一个节点，没有则返回 null
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public virtual PdfRenderNode GetNextNode(PdfRenderNode node)
            {
                return node.Next;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class PdfRenderNodeViewerProvider
            : PdfRenderNode.PdfRenderNodeProvider
        {
            public PdfRenderNodeViewerProvider()
                : base()
            {
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override PdfRenderNode GetNextNode(PdfRenderNode node)
            {
                // Never returns null: when Next is unset it busy-loops with no sleep or timeout
                // until another thread links a node. Because Next is volatile, each pass re-reads
                // the value, so the loop sees that write.
                if (node.Next == null)
                {
                    while (node.Next == null) ;
                }
                return node.Next;
            }
        }
    }
}
