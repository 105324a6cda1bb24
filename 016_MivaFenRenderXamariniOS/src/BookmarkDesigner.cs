/*
 * Turns each drawing operation of a PDF page into a PdfRenderNode command and passes it, with the
 * stored settings, to the tile renderer through BatchBuildServer. Each override first gets the
 * node from DeleteCommand, which stamps the command on the shared nameSet and returns it. It then
 * resets Flags and copies the parts of the graphics state it needs, such as CTM, colour, alpha,
 * pattern, blend mode and soft mask. Path strokes and fills also compute a device-space bounding
 * box, and stroke commands reset the node's StrokeContext. Pattern tiles, soft masks and
 * transparency groups get begin and end commands, and CloseTextFile ends the stream with a fresh
 * ParseComplete node.
 */
using MivaFen.Graphics;
using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Flags is a bit set built per command. Bit 1 carries the caller's flag for strokes, fills and
    /// clips, 2 marks even-odd filling, 4 the shading flag, 8 a stroked pattern and 16 an image.
    /// Flagged clip fills also put the low byte of DeployStream in bits 24 to 31.
    /// </summary>
    internal class BookmarkDesigner : PartitionResolver
    {
        
        /// <summary>
        /// The StrokeContext is created once here on the shared node. Stroke commands later clear
        /// and refill it instead of allocating a new one per stroke.
        /// </summary>
        internal BookmarkDesigner(PdfTileRenderer renderer, PdfRendererSettings settings) : base()
        {
            this.renderer = renderer;
            this.settings = settings;
            this.nameSet.StrokeCtx = new StrokeContext();
        }

        
        /// <summary>
        /// Exposes the renderer that receives every command built here.
        /// </summary>
        internal PdfTileRenderer AllocateStore
        {
            get
            {
                return this.renderer;
            }
        }
        
        /// <summary>
        /// Returns the one shared node and overwrites only its Command, so every other field keeps
        /// its last value until the calling method sets it. Because the method is virtual, a
        /// subclass can return a different node; each caller stores the result back in nameSet
        /// before filling it.
        /// </summary>
        internal virtual PdfRenderNode DeleteCommand(PdfRenderCommand command)
        {
            this.nameSet.Command = command;
            return this.nameSet;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PrintXmlFile(PdfRenderingGraphicsState state)
        {
            // Save and restore both copy the stroke-side colour space, colour, alpha and pattern,
            // plus the blend mode and soft mask. LoadForm is passed as the display item.
            this.nameSet = this.DeleteCommand(PdfRenderCommand.SaveGraphicsState);
            this.nameSet.Flags = 0U;
            this.nameSet.DisplayItem = state.LoadForm;
            this.nameSet.CTM.UpdateFrom(state.CTM);
            this.nameSet.ColorSpace = state.StrokeColorSpace;
            this.nameSet.Color = state.StrokeColor;
            this.nameSet.Alpha = state.StrokeAlpha;
            this.nameSet.Pattern = state.StrokePattern;
            this.nameSet.BlendMode = state.BlendMode;
            this.nameSet.SoftMask = state.ToggleDomain;
            this.renderer.BatchBuildServer(this.nameSet, this.settings);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void NavigateComponent(PdfRenderingGraphicsState state)
        {
            this.nameSet = this.DeleteCommand(PdfRenderCommand.RestoreGraphicsState);
            this.nameSet.Flags = 0U;
            this.nameSet.DisplayItem = state.LoadForm;
            this.nameSet.CTM.UpdateFrom(state.CTM);
            this.nameSet.ColorSpace = state.StrokeColorSpace;
            this.nameSet.Color = state.StrokeColor;
            this.nameSet.Alpha = state.StrokeAlpha;
            this.nameSet.Pattern = state.StrokePattern;
            this.nameSet.BlendMode = state.BlendMode;
            this.nameSet.SoftMask = state.ToggleDomain;
            this.renderer.BatchBuildServer(this.nameSet, this.settings);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void EnableToolbox(PdfRenderingGraphicsState state)
        {
            // A blend-mode change writes only Flags, CTM and BlendMode; the node's other fields
            // stay as the previous command set them.
            this.nameSet = this.DeleteCommand(PdfRenderCommand.SetBlendMode);
            this.nameSet.Flags = 0U;
            this.nameSet.CTM.UpdateFrom(state.CTM);
            this.nameSet.BlendMode = state.BlendMode;
            this.renderer.BatchBuildServer(this.nameSet, this.settings);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FindFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
        {
            this.nameSet = this.DeleteCommand(PdfRenderCommand.StrokePath);
            this.nameSet.Flags = 0U;
            // NavigateComponent writes the path's untransformed bounds straight into the node's
            // four corner fields through ref arguments.
            path.NavigateComponent(ref this.nameSet.LLX, ref this.nameSet.LLY, ref this.nameSet.URX, ref this.nameSet.URY);
            // The box grows by half the line width on every side because a stroke reaches that far
            // past the path. For bounds (0,0)-(10,10) and LineWidth 2 it becomes (-1,-1)-(11,11).
            double halfWidth = state.LineWidth / 2.0;
            this.nameSet.LLX -= halfWidth;
            this.nameSet.LLY -= halfWidth;
            this.nameSet.URX += halfWidth;
            this.nameSet.URY += halfWidth;
            double x1;
            double y1;
            // All four corners are transformed, because under rotation or skew any corner can
            // become the extreme one. With a 90° rotation mapping (x,y) to (-y,x), the corners
            // above go to (1,-1), (-11,11), (-11,-1) and (1,11), which gives the device box
            // (-11,-1)-(1,11).
            state.CTM.TransformPoint(this.nameSet.LLX, this.nameSet.LLY, out x1, out y1);
            double x2;
            double y2;
            state.CTM.TransformPoint(this.nameSet.URX, this.nameSet.URY, out x2, out y2);
            double x3;
            double y3;
            state.CTM.TransformPoint(this.nameSet.LLX, this.nameSet.URY, out x3, out y3);
            double x4;
            double y4;
            state.CTM.TransformPoint(this.nameSet.URX, this.nameSet.LLY, out x4, out y4);
            // The min and max of the transformed corners form the axis-aligned device-space box
            // that replaces the path-space values.
            this.nameSet.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            this.nameSet.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            this.nameSet.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            this.nameSet.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
            this.nameSet.DisplayItem = path;
            this.nameSet.CTM.UpdateFrom(state.CTM);
            // For strokes the caller's flag is the only bit set, so Flags is 0 or 1.
            if (flag)
            {
                this.nameSet.Flags = 1U;
            }
            this.nameSet.ColorSpace = state.StrokeColorSpace;
            this.nameSet.Color = state.StrokeColor;
            this.nameSet.Alpha = state.StrokeAlpha;
            this.nameSet.Pattern = state.StrokePattern;
            // The segment and dash scratch state of the reused StrokeContext is cleared, and its
            // counters, toggle, offset and phase are zeroed, so nothing from the previous stroke
            // carries into this one. Only join, cap, width, miter limit and dash settings come
            // from the state.
            Array.Clear(this.nameSet.StrokeCtx.Beg, 0, this.nameSet.StrokeCtx.Beg.Length);
            Array.Clear(this.nameSet.StrokeCtx.Seg, 0, this.nameSet.StrokeCtx.Seg.Length);
            this.nameSet.StrokeCtx.LineJoin = state.LineJoin;
            this.nameSet.StrokeCtx.LineCap = state.LineCap;
            this.nameSet.StrokeCtx.LineWidth = state.LineWidth;
            this.nameSet.StrokeCtx.MiterLimit = state.MiterLimit;
            this.nameSet.StrokeCtx.Sn = 0;
            this.nameSet.StrokeCtx.Bn = 0;
            this.nameSet.StrokeCtx.IsDot = false;
            this.nameSet.StrokeCtx.DashPattern = state.DashPattern;
            this.nameSet.StrokeCtx.DashPhase = state.DashPhase;
            this.nameSet.StrokeCtx.Toggle = false;
            this.nameSet.StrokeCtx.Offset = 0;
            this.nameSet.StrokeCtx.Phase = 0.0;
            this.nameSet.BlendMode = state.BlendMode;
            this.nameSet.SoftMask = state.ToggleDomain;
            this.renderer.BatchBuildServer(this.nameSet, this.settings);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void BatchBuildServer(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
            // Fills use the same corner transform as strokes but without the half-width padding,
            // and they take the fill-side colour space, colour, alpha and pattern.
            this.nameSet = this.DeleteCommand(PdfRenderCommand.FillPath);
            this.nameSet.Flags = 0U;
            path.NavigateComponent(ref this.nameSet.LLX, ref this.nameSet.LLY, ref this.nameSet.URX, ref this.nameSet.URY);
            double x1;
            double y1;
            state.CTM.TransformPoint(this.nameSet.LLX, this.nameSet.LLY, out x1, out y1);
            double x2;
            double y2;
            state.CTM.TransformPoint(this.nameSet.URX, this.nameSet.URY, out x2, out y2);
            double x3;
            double y3;
            state.CTM.TransformPoint(this.nameSet.LLX, this.nameSet.URY, out x3, out y3);
            double x4;
            double y4;
            state.CTM.TransformPoint(this.nameSet.URX, this.nameSet.LLY, out x4, out y4);
            this.nameSet.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            this.nameSet.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            this.nameSet.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            this.nameSet.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
            this.nameSet.DisplayItem = path;
            this.nameSet.CTM.UpdateFrom(state.CTM);
            this.nameSet.ColorSpace = state.FillColorSpace;
            this.nameSet.Color = state.FillColor;
            this.nameSet.Alpha = state.FillAlpha;
            this.nameSet.Pattern = state.FillPattern;
            this.nameSet.BlendMode = state.BlendMode;
            this.nameSet.SoftMask = state.ToggleDomain;
            // Flags is rebuilt from the two inputs: flag adds 1 and even-odd filling adds 2. A
            // flagged even-odd fill gets 3, and an unflagged nonzero fill gets 0.
            this.nameSet.Flags = 0U;
            if (flag)
            {
                this.nameSet.Flags += 1U;
            }
            if (fillMode == PdfFillMode.EvenOdd)
            {
                this.nameSet.Flags += 2U;
            }
            this.renderer.BatchBuildServer(this.nameSet, this.settings);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void IncreaseIcon(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
            // ClipDepth is raised on the caller's state before the node is built, so each clip
            // command adds one level. Unlike strokes and fills, no bounding box is computed here.
            state.ClipDepth++;
            this.nameSet = this.DeleteCommand(PdfRenderCommand.ClipPath);
            this.nameSet.Flags = 0U;
            this.nameSet.DisplayItem = path;
            this.nameSet.CTM.UpdateFrom(state.CTM);
            this.nameSet.ColorSpace = state.FillColorSpace;
            this.nameSet.Color = state.FillColor;
            this.nameSet.Alpha = state.FillAlpha;
            this.nameSet.BlendMode = state.BlendMode;
            this.nameSet.SoftMask = state.ToggleDomain;
            this.nameSet.Flags = 0U;
            if (fillMode == PdfFillMode.EvenOdd)
            {
                this.nameSet.Flags += 2U;
            }
            if (flag)
            {
                this.nameSet.Flags += 1U;
                // Only when the flag is set does the low byte of DeployStream go into bits 24 to
                // 31. With even-odd filling and DeployStream 0x1234 this gives 0x34000000 + 2 + 1
                // = 0x34000003.
                uint streamBits = (uint)(state.DeployStream & 255);
                this.nameSet.Flags += streamBits << 24;
            }
            this.renderer.BatchBuildServer(this.nameSet, this.settings);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void AttachMenuItem(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // Clipping to a stroke outline also raises ClipDepth and prepares the StrokeContext
            // the same way a stroke does, but it sets no flag bits and computes no bounding box.
            state.ClipDepth++;
            this.nameSet = this.DeleteCommand(PdfRenderCommand.ClipStrokePath);
            this.nameSet.Flags = 0U;
            this.nameSet.DisplayItem = path;
            this.nameSet.CTM.UpdateFrom(state.CTM);
            this.nameSet.ColorSpace = state.StrokeColorSpace;
            this.nameSet.Color = state.StrokeColor;
            this.nameSet.Alpha = state.StrokeAlpha;
            Array.Clear(this.nameSet.StrokeCtx.Beg, 0, this.nameSet.StrokeCtx.Beg.Length);
            Array.Clear(this.nameSet.StrokeCtx.Seg, 0, this.nameSet.StrokeCtx.Seg.Length);
            this.nameSet.StrokeCtx.LineJoin = state.LineJoin;
            this.nameSet.StrokeCtx.LineCap = state.LineCap;
            this.nameSet.StrokeCtx.LineWidth = state.LineWidth;
            this.nameSet.StrokeCtx.MiterLimit = state.MiterLimit;
            this.nameSet.StrokeCtx.Sn = 0;
            this.nameSet.StrokeCtx.Bn = 0;
            this.nameSet.StrokeCtx.IsDot = false;
            this.nameSet.StrokeCtx.DashPattern = state.DashPattern;
            this.nameSet.StrokeCtx.DashPhase = state.DashPhase;
            this.nameSet.StrokeCtx.Toggle = false;
            this.nameSet.StrokeCtx.Offset = 0;
            this.nameSet.StrokeCtx.Phase = 0.0;
            this.nameSet.BlendMode = state.BlendMode;
            this.nameSet.SoftMask = state.ToggleDomain;
            this.renderer.BatchBuildServer(this.nameSet, this.settings);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void EnableNode(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool isStroke)
        {
            this.nameSet = this.DeleteCommand(PdfRenderCommand.FillShading);
            this.nameSet.Flags = 0U;
            this.nameSet.DisplayItem = shading;
            this.nameSet.CTM.UpdateFrom(state.CTM);
            PdfRenderNode pdfRenderNode = this.nameSet;
            double alpha;
            // A shading painted as a stroke takes the stroke alpha, otherwise the fill alpha. The
            // flag adds bit 4.
            if (!isStroke)
            {
                alpha = state.FillAlpha;
            }
            else
            {
                alpha = state.StrokeAlpha;
            }
            pdfRenderNode.Alpha = alpha;
            this.nameSet.BlendMode = state.BlendMode;
            this.nameSet.SoftMask = state.ToggleDomain;
            if (flag)
            {
                this.nameSet.Flags += 4U;
            }
            this.renderer.BatchBuildServer(this.nameSet, this.settings);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RegisterDirectory(GraphicImage image, PdfRenderingGraphicsState state)
        {
            this.nameSet = this.DeleteCommand(PdfRenderCommand.FillImage);
            this.nameSet.Flags = 0U;
            this.nameSet.DisplayItem = image;
            this.nameSet.CTM.UpdateFrom(state.CTM);
            this.nameSet.Alpha = state.FillAlpha;
            this.nameSet.BlendMode = state.BlendMode;
            this.nameSet.SoftMask = state.ToggleDomain;
            // Since Flags was just zeroed, every FillImage node ends up with Flags exactly 16.
            this.nameSet.Flags |= 16U;
            this.renderer.BatchBuildServer(this.nameSet, this.settings);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void AddPlugin(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // An image mask is painted in the fill colour. Unlike FillImage, it copies the fill
            // colour space, colour and pattern and leaves bit 16 clear.
            this.nameSet = this.DeleteCommand(PdfRenderCommand.FillImageMask);
            this.nameSet.Flags = 0U;
            this.nameSet.DisplayItem = image;
            this.nameSet.CTM.UpdateFrom(state.CTM);
            this.nameSet.ColorSpace = state.FillColorSpace;
            this.nameSet.Color = state.FillColor;
            this.nameSet.Alpha = state.FillAlpha;
            this.nameSet.Pattern = state.FillPattern;
            this.nameSet.BlendMode = state.BlendMode;
            this.nameSet.SoftMask = state.ToggleDomain;
            this.renderer.BatchBuildServer(this.nameSet, this.settings);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void AttachAction(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // The begin node records the pattern with the state's CTM and soft mask. Its matching
            // end node in SelectEditor gets a newly constructed matrix instead of a state CTM.
            this.nameSet = this.DeleteCommand(PdfRenderCommand.BeginPatternTile);
            this.nameSet.Flags = 0U;
            this.nameSet.DisplayItem = pattern;
            this.nameSet.CTM.UpdateFrom(state.CTM);
            this.nameSet.SoftMask = state.ToggleDomain;
            this.renderer.BatchBuildServer(this.nameSet, this.settings);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SelectEditor(GraphicPattern pattern)
        {
            this.nameSet = this.DeleteCommand(PdfRenderCommand.EndPatternTile);
            this.nameSet.Flags = 0U;
            this.nameSet.DisplayItem = pattern;
            this.nameSet.CTM = new PdfMatrix();
            this.renderer.BatchBuildServer(this.nameSet, this.settings);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void PublishBitmap(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
        {
            this.nameSet = this.DeleteCommand(PdfRenderCommand.RenderPattern);
            PdfRenderNode pdfRenderNode = this.nameSet;
            // DisplayItem becomes a two-element array: the path at index 0 and, at index 1, the
            // fill or stroke pattern chosen by isStroke.
            object[] items = new object[]
            {
                path,
                null
            };
            int patternIndex = 1;
            GraphicPattern pattern;
            if (!isStroke)
            {
                pattern = state.FillPattern;
            }
            else
            {
                pattern = state.StrokePattern;
            }
            items[patternIndex] = pattern;
            pdfRenderNode.DisplayItem = items;
            this.nameSet.CTM.UpdateFrom(state.CTM);
            // Stroke patterns get Flags 8 and the stroke alpha; fill patterns get 0 and the fill
            // alpha.
            this.nameSet.Flags = ((!isStroke) ? 0U : 8U);
            this.nameSet.Alpha = ((!isStroke) ? state.FillAlpha : state.StrokeAlpha);
            this.nameSet.SoftMask = state.ToggleDomain;
            this.renderer.BatchBuildServer(this.nameSet, this.settings);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void PublishMenuItem(double[] values, PdfRenderingGraphicsState state)
        {
            // Nothing is emitted when the state has no soft mask. Otherwise the begin node carries
            // the mask and the values array together as its display item.
            if (state.ToggleDomain != null)
            {
                this.nameSet = this.DeleteCommand(PdfRenderCommand.BeginSoftMask);
                this.nameSet.Flags = 0U;
                this.nameSet.DisplayItem = new object[]
                {
                    state.ToggleDomain,
                    values
                };
                this.nameSet.SoftMask = state.ToggleDomain;
                this.nameSet.CTM.UpdateFrom(state.CTM);
                this.renderer.BatchBuildServer(this.nameSet, this.settings);
            }
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SelectStream(PdfRenderingGraphicsState state)
        {
            // Like the begin call, the end node is emitted only when a soft mask is present. Begin
            // and end therefore stay paired only if ToggleDomain is the same at both calls.
            if (state.ToggleDomain != null)
            {
                this.nameSet = this.DeleteCommand(PdfRenderCommand.EndSoftMask);
                this.nameSet.Flags = 0U;
                this.nameSet.DisplayItem = state.ToggleDomain;
                this.nameSet.SoftMask = state.ToggleDomain;
                this.nameSet.CTM.UpdateFrom(state.CTM);
                this.renderer.BatchBuildServer(this.nameSet, this.settings);
            }
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void NavigateTeltanex(PdfRenderingGraphicsState state)
        {
            // Unlike begin and end, this command is emitted even when ToggleDomain is null, and
            // then a null mask is passed to the renderer.
            this.nameSet = this.DeleteCommand(PdfRenderCommand.SetSoftMask);
            this.nameSet.Flags = 0U;
            this.nameSet.DisplayItem = state.ToggleDomain;
            this.nameSet.SoftMask = state.ToggleDomain;
            this.nameSet.CTM.UpdateFrom(state.CTM);
            this.renderer.BatchBuildServer(this.nameSet, this.settings);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void AllocateProcess(double[] first, double[] second, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            this.nameSet = this.DeleteCommand(PdfRenderCommand.BeginTransparencyGroup);
            this.nameSet.Flags = 0U;
            // The display item holds group, second and first in that order, the reverse of the
            // parameter order for the two arrays.
            this.nameSet.DisplayItem = new object[]
            {
                group,
                second,
                first
            };
            this.nameSet.CTM.UpdateFrom(state.CTM);
            // The group's own alpha, blend mode and soft mask are copied to the node before the
            // state is reset. Reversing these steps would record the reset values instead.
            this.nameSet.Alpha = state.FillAlpha;
            this.nameSet.BlendMode = state.BlendMode;
            this.nameSet.SoftMask = state.ToggleDomain;
            // Content drawn inside the group then starts from alpha 1.0, normal blending and no
            // soft mask, while the node keeps the group's own values.
            state.FillAlpha = 1.0;
            state.StrokeAlpha = 1.0;
            state.BlendMode = PdfBlendMode.Normal;
            state.ToggleDomain = null;
            this.renderer.BatchBuildServer(this.nameSet, this.settings);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CloneCondition(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            // The end node takes whatever alpha, blend mode and soft mask the state holds at this
            // call, with a newly constructed matrix as its CTM.
            this.nameSet = this.DeleteCommand(PdfRenderCommand.EndTransparencyGroup);
            this.nameSet.Flags = 0U;
            this.nameSet.DisplayItem = group;
            this.nameSet.CTM = new PdfMatrix();
            this.nameSet.Alpha = state.FillAlpha;
            this.nameSet.BlendMode = state.BlendMode;
            this.nameSet.SoftMask = state.ToggleDomain;
            this.renderer.BatchBuildServer(this.nameSet, this.settings);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CloseTextFile()
        {
            // A new node is built here instead of going through DeleteCommand, and it replaces
            // nameSet. Later commands reuse this node, not the one whose StrokeContext the
            // constructor created.
            this.nameSet = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            this.renderer.BatchBuildServer(this.nameSet, this.settings);
        }

        /// <summary>
        /// Passed unchanged with every node sent to the renderer.
        /// </summary>
        private PdfRendererSettings settings;

        /// <summary>
        /// Receives every node this class builds.
        /// </summary>
        private PdfTileRenderer renderer;
    }
}
