/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects instead of drawing
 * them. wrapperCache is the head and filterCache the tail. Each override builds one node for its
 * command, copies what it needs from the graphics state (always a new copy of the CTM), links it
 * after filterCache and makes it the new tail, so the list keeps the order of the calls. Fill and
 * stroke nodes also carry a device-space bounding box. Flags bits mark overprint (1), winding fill
 * (2), shading overprint (4), stroked pattern (8) and image (16). SelectAssistant appends the
 * closing ParseComplete node.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using System.ComponentModel;

namespace MivaFen.Render.Uwp
{
    internal class PluginLoader : DomainSite
    {
        /// <summary>
        /// A null root is replaced by a None node, so the list always has a head, and the tail
        /// starts at that head.
        /// </summary>
        internal PluginLoader(PdfRenderNode rootNode)
        {
            wrapperCache = (null == rootNode) ? new PdfRenderNode(PdfRenderCommand.None) : rootNode;
            filterCache = wrapperCache;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ToggleControl(PdfRenderingGraphicsState state)
        {
            PdfRenderNode vRenderNode = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            vRenderNode.DisplayItem = state.FormatBuilder;
            vRenderNode.CTM = new PdfMatrix(state.CTM);
            vRenderNode.ColorSpace = state.StrokeColorSpace;
            vRenderNode.Color = state.StrokeColor;
            vRenderNode.Alpha = state.StrokeAlpha;
            vRenderNode.Pattern = state.StrokePattern;
            vRenderNode.BlendMode = state.BlendMode;
            vRenderNode.SoftMask = state.HideRegistry;
            filterCache.Next = vRenderNode;
            filterCache = vRenderNode;
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ConnectEditor(PdfRenderingGraphicsState state)
        {
            PdfRenderNode vRenderNode = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            vRenderNode.DisplayItem = state.FormatBuilder;
            vRenderNode.CTM = new PdfMatrix(state.CTM);
            vRenderNode.ColorSpace = state.StrokeColorSpace;
            vRenderNode.Color = state.StrokeColor;
            vRenderNode.Alpha = state.StrokeAlpha;
            vRenderNode.Pattern = state.StrokePattern;
            vRenderNode.BlendMode = state.BlendMode;
            vRenderNode.SoftMask = state.HideRegistry;
            filterCache.Next = vRenderNode;
            filterCache = vRenderNode;
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void PublishFunction(PdfRenderingGraphicsState state)
        {
            PdfRenderNode vRenderNode = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            vRenderNode.CTM = new PdfMatrix(state.CTM);
            vRenderNode.BlendMode = state.BlendMode;
            filterCache.Next = vRenderNode;
            filterCache = vRenderNode;
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ProcessXmlFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool overprint)
        {
            PdfRenderNode vRenderNode = new PdfRenderNode(PdfRenderCommand.StrokePath);
            // ConnectEditor writes the path's bounds into the node's four corner fields through
            // ref parameters.
            path.ConnectEditor(ref vRenderNode.LLX, ref vRenderNode.LLY, ref vRenderNode.URX, ref vRenderNode.URY);

            // Widens the box by half the line width on each side so the stroke's outer edge fits
            // inside. Example: bounds (0,0)-(10,10) with width 4 become (-2,-2)-(12,12) before the
            // transform.
            double w = state.LineWidth / 2d;
            vRenderNode.LLX -= w;
            vRenderNode.LLY -= w;
            vRenderNode.URX += w;
            vRenderNode.URY += w;

            double x1;
            double y1;
            // All four corners are transformed. Min and max are then taken because a
            // flipping CTM can swap them; a y-flip maps LLY above URY.
            state.CTM.TransformPoint(vRenderNode.LLX, vRenderNode.LLY, out x1, out y1);
            double x2;
            double y2;
            state.CTM.TransformPoint(vRenderNode.URX, vRenderNode.URY, out x2, out y2);
            double x3;
            double y3;
            state.CTM.TransformPoint(vRenderNode.LLX, vRenderNode.URY, out x3, out y3);
            double x4;
            double y4;
            state.CTM.TransformPoint(vRenderNode.URX, vRenderNode.LLY, out x4, out y4);
            vRenderNode.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            vRenderNode.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            vRenderNode.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            vRenderNode.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            vRenderNode.DisplayItem = path.DeployEditor();
            vRenderNode.CTM = new PdfMatrix(state.CTM);
            // Overprint sets bit 1 only; the stroke node never sets the winding bit.
            if (overprint)
            {
                vRenderNode.Flags = 1u;
            }
            vRenderNode.ColorSpace = state.StrokeColorSpace;
            vRenderNode.Color = state.StrokeColor;
            vRenderNode.Alpha = state.StrokeAlpha;
            vRenderNode.Pattern = state.StrokePattern;
            vRenderNode.StrokeCtx = new StrokeContext();
            vRenderNode.StrokeCtx.LineJoin = state.LineJoin;
            vRenderNode.StrokeCtx.LineCap = state.LineCap;
            vRenderNode.StrokeCtx.LineWidth = state.LineWidth;
            vRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
            // Sn, Bn, IsDot, Toggle, Offset and Phase start at zero/false in every stroke node;
            // only join, cap, width, miter limit and dash values come from the state.
            vRenderNode.StrokeCtx.Sn = 0;
            vRenderNode.StrokeCtx.Bn = 0;
            vRenderNode.StrokeCtx.IsDot = false;
            vRenderNode.StrokeCtx.DashPattern = state.DashPattern;
            vRenderNode.StrokeCtx.DashPhase = state.DashPhase;
            vRenderNode.StrokeCtx.Toggle = false;
            vRenderNode.StrokeCtx.Offset = 0;
            vRenderNode.StrokeCtx.Phase = 0;
            vRenderNode.BlendMode = state.BlendMode;
            vRenderNode.SoftMask = state.HideRegistry;
            filterCache.Next = vRenderNode;
            filterCache = vRenderNode;
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CleanStub(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool overprint)
        {
            PdfRenderNode vRenderNode = new PdfRenderNode(PdfRenderCommand.FillPath);
            // Same device-space box as the stroke node, without the half-width widening.
            path.ConnectEditor(ref vRenderNode.LLX, ref vRenderNode.LLY, ref vRenderNode.URX, ref vRenderNode.URY);

            double x1;
            double y1;
            state.CTM.TransformPoint(vRenderNode.LLX, vRenderNode.LLY, out x1, out y1);
            double x2;
            double y2;
            state.CTM.TransformPoint(vRenderNode.URX, vRenderNode.URY, out x2, out y2);
            double x3;
            double y3;
            state.CTM.TransformPoint(vRenderNode.LLX, vRenderNode.URY, out x3, out y3);
            double x4;
            double y4;
            state.CTM.TransformPoint(vRenderNode.URX, vRenderNode.LLY, out x4, out y4);
            vRenderNode.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            vRenderNode.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            vRenderNode.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            vRenderNode.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            vRenderNode.DisplayItem = path.DeployEditor();
            vRenderNode.CTM = new PdfMatrix(state.CTM);
            vRenderNode.ColorSpace = state.FillColorSpace;
            vRenderNode.Color = state.FillColor;
            vRenderNode.Alpha = state.FillAlpha;
            vRenderNode.Pattern = state.FillPattern;
            vRenderNode.BlendMode = state.BlendMode;
            vRenderNode.SoftMask = state.HideRegistry;

            // Flags is rebuilt from zero: overprint adds 1 and winding adds 2, so a winding fill
            // with overprint stores 3 and an even-odd fill without overprint stores 0.
            vRenderNode.Flags = 0;
            if (overprint) vRenderNode.Flags = vRenderNode.Flags + 1u;
            if (fillMode == PdfFillMode.Winding) vRenderNode.Flags = vRenderNode.Flags + 2u;

            filterCache.Next = vRenderNode;
            filterCache = vRenderNode;
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void QuoteStream(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool overprint)
        {
            // The clip depth is raised before the node is built, so each clip recorded here adds
            // one level to the state that later calls see.
            state.ClipDepth++;
            PdfRenderNode vRenderNode = new PdfRenderNode(PdfRenderCommand.ClipPath);
            vRenderNode.DisplayItem = path.DeployEditor();
            vRenderNode.CTM = new PdfMatrix(state.CTM);
            vRenderNode.ColorSpace = state.FillColorSpace;
            vRenderNode.Color = state.FillColor;
            vRenderNode.Alpha = state.FillAlpha;
            vRenderNode.BlendMode = state.BlendMode;
            vRenderNode.SoftMask = state.HideRegistry;
            // Winding adds 2. Overprint adds 1 and puts the low byte of PublishRegistry in bits
            // 24-31. Example: PublishRegistry 0x1F3 with winding and overprint gives 2 + 1 + (0xF3
            // << 24).
            vRenderNode.Flags = 0;
            if (fillMode == PdfFillMode.Winding) vRenderNode.Flags = vRenderNode.Flags + 2u;
            if (overprint)
            {
                vRenderNode.Flags = vRenderNode.Flags + 1u;
                uint pm = (uint)(state.PublishRegistry & 255);
                vRenderNode.Flags = vRenderNode.Flags + (pm << 24);
            }

            filterCache.Next = vRenderNode;
            filterCache = vRenderNode;
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ResolvePage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // Stroke clips raise the clip depth the same way as fill clips and copy the full
            // stroke settings, but compute no bounding box.
            state.ClipDepth++;
            PdfRenderNode vRenderNode = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            vRenderNode.DisplayItem = path.DeployEditor();
            vRenderNode.CTM = new PdfMatrix(state.CTM);
            vRenderNode.ColorSpace = state.StrokeColorSpace;
            vRenderNode.Color = state.StrokeColor;
            vRenderNode.Alpha = state.StrokeAlpha;
            vRenderNode.StrokeCtx = new StrokeContext();
            vRenderNode.StrokeCtx.LineJoin = state.LineJoin;
            vRenderNode.StrokeCtx.LineCap = state.LineCap;
            vRenderNode.StrokeCtx.LineWidth = state.LineWidth;
            vRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
            vRenderNode.StrokeCtx.Sn = 0;
            vRenderNode.StrokeCtx.Bn = 0;
            vRenderNode.StrokeCtx.IsDot = false;
            vRenderNode.StrokeCtx.DashPattern = state.DashPattern;
            vRenderNode.StrokeCtx.DashPhase = state.DashPhase;
            vRenderNode.StrokeCtx.Toggle = false;
            vRenderNode.StrokeCtx.Offset = 0;
            vRenderNode.StrokeCtx.Phase = 0;
            vRenderNode.BlendMode = state.BlendMode;
            vRenderNode.SoftMask = state.HideRegistry;
            filterCache.Next = vRenderNode;
            filterCache = vRenderNode;
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DisposeTextFile(GraphicShading shading, PdfRenderingGraphicsState state, bool overprint, bool stroke)
        {
            PdfRenderNode vRenderNode = new PdfRenderNode(PdfRenderCommand.FillShading);
            vRenderNode.DisplayItem = shading;
            vRenderNode.CTM = new PdfMatrix(state.CTM);
            // Alpha comes from the stroke or fill side depending on the stroke argument.
            vRenderNode.Alpha = (stroke) ? state.StrokeAlpha : state.FillAlpha;
            vRenderNode.BlendMode = state.BlendMode;
            vRenderNode.SoftMask = state.HideRegistry;
            // Overprint on a shading sets bit 4, not bit 1 as for paths.
            if (overprint) vRenderNode.Flags = vRenderNode.Flags + 4u;
            filterCache.Next = vRenderNode;
            filterCache = vRenderNode;
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ShowDeployment(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode vRenderNode = new PdfRenderNode(PdfRenderCommand.FillImage);
            vRenderNode.DisplayItem = image;
            vRenderNode.CTM = new PdfMatrix(state.CTM);
            vRenderNode.Alpha = state.FillAlpha;
            vRenderNode.BlendMode = state.BlendMode;
            vRenderNode.SoftMask = state.HideRegistry;
            // Bit 16 is ORed in and marks the node as a plain image; the image-mask node below
            // does not set it.
            vRenderNode.Flags = vRenderNode.Flags | 16u;
            filterCache.Next = vRenderNode;
            filterCache = vRenderNode;
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void InsertDialog(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // An image mask is painted in the fill colour, so the node carries the fill colour
            // space, colour, alpha and pattern.
            PdfRenderNode vRenderNode = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            vRenderNode.DisplayItem = image;
            vRenderNode.CTM = new PdfMatrix(state.CTM);
            vRenderNode.ColorSpace = state.FillColorSpace;
            vRenderNode.Color = state.FillColor;
            vRenderNode.Alpha = state.FillAlpha;
            vRenderNode.Pattern = state.FillPattern;
            vRenderNode.BlendMode = state.BlendMode;
            vRenderNode.SoftMask = state.HideRegistry;
            filterCache.Next = vRenderNode;
            filterCache = vRenderNode;
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SelectCommand(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // Starts a pattern tile; its matching end node is added by AddTeltanex with the same
            // pattern object.
            PdfRenderNode vRenderNode = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            vRenderNode.DisplayItem = pattern;
            vRenderNode.CTM = new PdfMatrix(state.CTM);
            vRenderNode.SoftMask = state.HideRegistry;
            filterCache.Next = vRenderNode;
            filterCache = vRenderNode;
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void AddTeltanex(GraphicPattern pattern)
        {
            PdfRenderNode vRenderNode = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            vRenderNode.DisplayItem = pattern;
            // The end node takes a default-constructed PdfMatrix instead of a copy of any state
            // CTM.
            vRenderNode.CTM = new PdfMatrix();
            filterCache.Next = vRenderNode;
            filterCache = vRenderNode;
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ShowDrive(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
        {
            PdfRenderNode vRenderNode = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // DisplayItem is a two-element array: the path's display item, then the stroke or fill
            // pattern chosen by the stroke argument.
            vRenderNode.DisplayItem = new object[] { path.DeployEditor(), (stroke) ? state.StrokePattern : state.FillPattern };
            vRenderNode.CTM = new PdfMatrix(state.CTM);
            // Bit 8 marks a stroked pattern; only the line width and miter limit are copied into
            // the stroke context.
            vRenderNode.Flags = (uint)((stroke) ? 8 : 0);
            vRenderNode.StrokeCtx = new StrokeContext();
            vRenderNode.StrokeCtx.LineWidth = state.LineWidth;
            vRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
            vRenderNode.Alpha = (stroke) ? state.StrokeAlpha : state.FillAlpha;
            vRenderNode.SoftMask = state.HideRegistry;
            filterCache.Next = vRenderNode;
            filterCache = vRenderNode;
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void OpenDockingPane(double[] values, PdfRenderingGraphicsState state)
        {
            // The begin node is added only when a soft mask is set; otherwise the call adds
            // nothing.
            if (null != state.HideRegistry)
            {
                PdfRenderNode vRenderNode = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                // DisplayItem pairs the soft mask with the values array passed in.
                vRenderNode.DisplayItem = new object[] { state.HideRegistry, values };
                vRenderNode.SoftMask = state.HideRegistry;
                vRenderNode.CTM = new PdfMatrix(state.CTM);
                filterCache.Next = vRenderNode;
                filterCache = vRenderNode;
            }
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ResolveNetwork(PdfRenderingGraphicsState state)
        {
            // Like the begin call, the end node is added only when a soft mask is present, so
            // begin and end nodes pair up only if the mask is non-null at both calls.
            if (null != state.HideRegistry)
            {
                PdfRenderNode vRenderNode = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                vRenderNode.DisplayItem = state.HideRegistry;
                vRenderNode.SoftMask = state.HideRegistry;
                vRenderNode.CTM = new PdfMatrix(state.CTM);
                filterCache.Next = vRenderNode;
                filterCache = vRenderNode;
            }
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DisconnectFunction(PdfRenderingGraphicsState state)
        {
            // Unlike the begin/end calls, this node is added even when the soft mask is null.
            PdfRenderNode vRenderNode = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            vRenderNode.DisplayItem = state.HideRegistry;
            vRenderNode.SoftMask = state.HideRegistry;
            vRenderNode.CTM = new PdfMatrix(state.CTM);
            filterCache.Next = vRenderNode;
            filterCache = vRenderNode;
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ChangeContext(double[] bounds, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode vRenderNode = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // DisplayItem is an array of the group, its matrix and its bounds, in that order.
            vRenderNode.DisplayItem = new object[] { group, matrix, bounds };
            vRenderNode.CTM = new PdfMatrix(state.CTM);
            // The node captures the outer alpha, blend mode and soft mask first; the resets below
            // must come after this, or the group would record its own neutral values.
            vRenderNode.Alpha = state.FillAlpha;
            vRenderNode.BlendMode = state.BlendMode;
            vRenderNode.SoftMask = state.HideRegistry;
            filterCache.Next = vRenderNode;
            filterCache = vRenderNode;

            // Content inside the group then draws with full alpha, normal blending and no soft
            // mask; the captured values are applied to the group as a whole.
            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = PdfBlendMode.Normal;
            state.HideRegistry = null;
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SaveTextFile(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode vRenderNode = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            vRenderNode.DisplayItem = group;
            // As with EndPatternTile, the end node uses a default-constructed matrix, while alpha,
            // blend mode and soft mask are read from the state at the time of the call.
            vRenderNode.CTM = new PdfMatrix();
            vRenderNode.Alpha = state.FillAlpha;
            vRenderNode.BlendMode = state.BlendMode;
            vRenderNode.SoftMask = state.HideRegistry;
            filterCache.Next = vRenderNode;
            filterCache = vRenderNode;
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SelectAssistant()
        {
            // Appends the closing node; the list is complete only once this has been called.
            PdfRenderNode vRenderNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            filterCache.Next = vRenderNode;
            filterCache = vRenderNode;
        }

    }//CLASS
}
