/*
 * Defines a render node that carries one drawing command together with the graphics state it
 * needs: transform, color space and color, alpha, pattern, stroke settings, blend mode, soft mask,
 * flags and a bounding box. Nodes form a singly linked list through Next, and the nested providers
 * decide how a reader steps along it. The base provider returns Next as it stands, which may be
 * null. The viewer provider waits until Next is set, so a reader can follow a list that another
 * thread is still appending to.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using System.Xml.Schema;
using System.Xml.Serialization;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

#pragma warning restore 1591

namespace MivaFen.Rendering.Core
{
    [DebuggerDisplay("{Command}")]
    [EditorBrowsable(EditorBrowsableState.Never)]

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

        /// <summary>
        /// Declared volatile so that a reader spinning in the viewer provider sees a successor
        /// written by another thread instead of a cached null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]

        public volatile PdfRenderNode Next;

        [EditorBrowsable(EditorBrowsableState.Never)]

        public PdfRenderNode(PdfRenderCommand command)
        {
            this.Command = command;
            this.Flags = 0u;
            // Bounds start as the wide box from -999999 to 999999 on both axes; Flags starts at
            // zero, and DisplayItem, CTM, colors and Next keep their defaults.
            this.LLX = -999999.0;
            this.LLY = -999999.0;
            this.URX = 999999.0;
            this.URY = 999999.0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]

        public PdfRenderNode(PdfRenderNode source)
        {
            // Copies every state field but not Next, so the copy starts unlinked; Color is an
            // array, so both nodes share the same element storage.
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

            [EditorBrowsable(EditorBrowsableState.Never)]

            public virtual PdfRenderNode GetNextNode(PdfRenderNode node)
            {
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
                // Busy-waits in an empty loop until a successor is linked, so this never returns
                // null and does not return at all if nothing links one.
                while (node.Next == null)
                {
                }
                return node.Next;
            }
        }
    }
}
