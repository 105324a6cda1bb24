using System;

using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Translates drawing operations into render nodes for the tile renderer.
    /// </summary>
    internal class ResourceScope : DiskInvoker
    {
        /// <summary>
        /// Settings are passed unchanged with every node handed to the tile renderer.
        /// </summary>
        private PdfRendererSettings header;

        /// <summary>
        /// Every node built here goes to this renderer, and nodes reach it in the same order the
        /// drawing calls arrive.
        /// </summary>
        private PdfTileRenderer category;

        /// <summary>
        /// Initializes the interpreter for drawing commands.
        /// </summary>
        /// <param name="source">Contains the source renderer.</param>
        /// <param name="header">Contains the renderer settings.</param>
        internal ResourceScope(PdfTileRenderer source, PdfRendererSettings header)
        {
            // The source renderer is stored without a null check, so a null source fails on the
            // first emitted node rather than here.
            this.category = source;
            this.header = header;
            // The stroke context is made once and reused by every stroke and stroke clip, so later
            // calls must clear or overwrite every field they depend on.
            this.urlHandle.StrokeCtx = new StrokeContext();
        }

        /// <summary>
        /// Gets the renderer.
        /// </summary>
        internal PdfTileRenderer CheckAssistant
        {
            get
            {
                return this.category;
            }
        }

        /// <summary>
        /// Applies the right command to the command node.
        /// </summary>
        /// <param name="colorSpace">Specifies the command.</param>
        /// <returns>Returns the same command object.</returns>
        internal virtual PdfRenderNode ChangeNode(PdfRenderCommand colorSpace)
        {
            // No new node is allocated: the one shared node is relabelled and returned, so
            // whatever the renderer keeps from a previous call sees its fields overwritten by the
            // next one.
            this.urlHandle.Command = colorSpace;
            return this.urlHandle;
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="init">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void PrintServer(PdfRenderingGraphicsState init)
        {
            // Save and restore send the stroke color, alpha and pattern, not the fill ones, along
            // with the CTM, blend mode and soft mask.
            this.urlHandle = this.ChangeNode(PdfRenderCommand.SaveGraphicsState);
            this.urlHandle.Flags = 0;
            this.urlHandle.DisplayItem = init.TestAssistant;
            this.urlHandle.CTM.UpdateFrom(init.CTM);
            this.urlHandle.ColorSpace = init.StrokeColorSpace;
            this.urlHandle.Color = init.StrokeColor;
            this.urlHandle.Alpha = init.StrokeAlpha;
            this.urlHandle.Pattern = init.StrokePattern;
            this.urlHandle.BlendMode = init.BlendMode;
            this.urlHandle.SoftMask = init.ResolveControl;
            this.category.DisconnectPlugin(this.urlHandle, this.header);
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="init">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ConnectActivity(PdfRenderingGraphicsState init)
        {
            // This mirrors the save node field for field, so the renderer can compare the two
            // states directly.
            this.urlHandle = this.ChangeNode(PdfRenderCommand.RestoreGraphicsState);
            this.urlHandle.Flags = 0;
            this.urlHandle.DisplayItem = init.TestAssistant;
            this.urlHandle.CTM.UpdateFrom(init.CTM);
            this.urlHandle.ColorSpace = init.StrokeColorSpace;
            this.urlHandle.Color = init.StrokeColor;
            this.urlHandle.Alpha = init.StrokeAlpha;
            this.urlHandle.Pattern = init.StrokePattern;
            this.urlHandle.BlendMode = init.BlendMode;
            this.urlHandle.SoftMask = init.ResolveControl;
            this.category.DisconnectPlugin(this.urlHandle, this.header);
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="init">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ProcessLine(PdfRenderingGraphicsState init)
        {
            // Only the CTM and blend mode are refreshed, so the color, alpha and soft mask left on
            // the shared node are those of the previous command.
            this.urlHandle = this.ChangeNode(PdfRenderCommand.SetBlendMode);
            this.urlHandle.Flags = 0;
            this.urlHandle.CTM.UpdateFrom(init.CTM);
            this.urlHandle.BlendMode = init.BlendMode;
            this.category.DisconnectPlugin(this.urlHandle, this.header);
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the graphic path of shape to be stroked.</param>
        /// <param name="state">Contains the render state.</param>
        /// <param name="dash">Specifies if the resulting path should be dashed.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BuildActivity(ExtensibleGraphicPath @object, PdfRenderingGraphicsState state, bool dash)
        {
            this.urlHandle = this.ChangeNode(PdfRenderCommand.StrokePath);
            this.urlHandle.Flags = 0;
            @object.ConnectActivity(ref this.urlHandle.LLX, ref this.urlHandle.LLY, ref this.urlHandle.URX, ref this.urlHandle.URY);
            // Half the line width is added on every side because a stroke reaches that far from
            // the path. For example, a width of 4 widens a box from 10 to 20 into one from 8 to
            // 22.
            double padding = state.LineWidth / 2.0;
            this.urlHandle.LLX -= padding;
            this.urlHandle.LLY -= padding;
            this.urlHandle.URX += padding;
            this.urlHandle.URY += padding;
            double x = default(double);
            double y = default(double);
            // Only two opposite corners are transformed, so the box is exact for scaling and
            // translation but can be too small when the CTM rotates or skews.
            state.CTM.TransformPoint(this.urlHandle.LLX, this.urlHandle.LLY, ref x, ref y);
            double x1 = default(double);
            double y1 = default(double);
            state.CTM.TransformPoint(this.urlHandle.URX, this.urlHandle.URY, ref x1, ref y1);
            // Min and max are taken again because a flipping CTM, such as a negative y scale, can
            // swap the transformed corners.
            this.urlHandle.LLX = System.Math.Min(x, x1);
            this.urlHandle.LLY = System.Math.Min(y, y1);
            this.urlHandle.URX = System.Math.Max(x, x1);
            this.urlHandle.URY = System.Math.Max(y, y1);
            this.urlHandle.DisplayItem = @object;
            this.urlHandle.CTM.UpdateFrom(state.CTM);
            // Flags was cleared just above, so bit 1 alone marks a dashed stroke.
            if (dash) this.urlHandle.Flags = 1; // dash
            this.urlHandle.ColorSpace = state.StrokeColorSpace;
            this.urlHandle.Color = state.StrokeColor;
            this.urlHandle.Alpha = state.StrokeAlpha;
            this.urlHandle.Pattern = state.StrokePattern;
            // The begin and segment buffers are cleared in place because the stroke context is
            // shared, and leftover entries from the previous path would otherwise be read as part
            // of this one.
            Array.Clear(this.urlHandle.StrokeCtx.Beg, 0, this.urlHandle.StrokeCtx.Beg.Length);
            Array.Clear(this.urlHandle.StrokeCtx.Seg, 0, this.urlHandle.StrokeCtx.Seg.Length);
            this.urlHandle.StrokeCtx.LineJoin = state.LineJoin;
            this.urlHandle.StrokeCtx.LineCap = state.LineCap;
            this.urlHandle.StrokeCtx.LineWidth = state.LineWidth;
            this.urlHandle.StrokeCtx.MiterLimit = state.MiterLimit;
            // These counters and dash cursors restart at zero so the dash pattern begins at its
            // phase on every new path.
            this.urlHandle.StrokeCtx.Sn = 0;
            this.urlHandle.StrokeCtx.Bn = 0;
            this.urlHandle.StrokeCtx.IsDot = false;
            this.urlHandle.StrokeCtx.DashPattern = state.DashPattern;
            this.urlHandle.StrokeCtx.DashPhase = state.DashPhase;
            this.urlHandle.StrokeCtx.Toggle = false;
            this.urlHandle.StrokeCtx.Offset = 0;
            this.urlHandle.StrokeCtx.Phase = 0.0;
            this.urlHandle.BlendMode = state.BlendMode;
            this.urlHandle.SoftMask = state.ResolveControl;
            this.category.DisconnectPlugin(this.urlHandle, this.header);
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the graphic path of shape to be filled.</param>
        /// <param name="state">Contains the render state.</param>
        /// <param name="fillMode">Specifies the fill rule to be applied.</param>
        /// <param name="fill">Specifies if the resulting path should be filled or outlined.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DisconnectCommand(ExtensibleGraphicPath @object, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool fill)
        {
            this.urlHandle = this.ChangeNode(PdfRenderCommand.FillPath);
            this.urlHandle.Flags = 0;
            // Unlike a stroke, the fill bounds are not padded because a fill never reaches outside
            // its path.
            @object.ConnectActivity(ref this.urlHandle.LLX, ref this.urlHandle.LLY, ref this.urlHandle.URX, ref this.urlHandle.URY);
            double x = default(double);
            double y = default(double);
            state.CTM.TransformPoint(this.urlHandle.LLX, this.urlHandle.LLY, ref x, ref y);
            double x1 = default(double);
            double y1 = default(double);
            state.CTM.TransformPoint(this.urlHandle.URX, this.urlHandle.URY, ref x1, ref y1);
            this.urlHandle.LLX = System.Math.Min(x, x1);
            this.urlHandle.LLY = System.Math.Min(y, y1);
            this.urlHandle.URX = System.Math.Max(x, x1);
            this.urlHandle.URY = System.Math.Max(y, y1);
            this.urlHandle.DisplayItem = @object;
            this.urlHandle.CTM.UpdateFrom(state.CTM);
            this.urlHandle.ColorSpace = state.FillColorSpace;
            this.urlHandle.Color = state.FillColor;
            this.urlHandle.Alpha = state.FillAlpha;
            this.urlHandle.Pattern = state.FillPattern;
            this.urlHandle.BlendMode = state.BlendMode;
            this.urlHandle.SoftMask = state.ResolveControl;
            // Flags is cleared a second time before the bits are built. Bit 1 is fill and bit 2 is
            // the winding rule, so a winding fill gives 3.
            this.urlHandle.Flags = 0;
            if (fill) this.urlHandle.Flags += 1; // fill
            if (fillMode == PdfFillMode.Winding) this.urlHandle.Flags += 2; // winding
            this.category.DisconnectPlugin(this.urlHandle, this.header);
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the graphic path of the clipping shape.</param>
        /// <param name="state">Contains the render state.</param>
        /// <param name="fillMode">Specifies the fill rule to be applied.</param>
        /// <param name="stroke">Specifies if the resulting path should be outlined along the path using optional dash parameters.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DisconnectPlugin(ExtensibleGraphicPath @object, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool stroke)
        {
            // The clip depth is raised before the node is sent, so the renderer already counts
            // this clip.
            state.ClipDepth = state.ClipDepth + 1;
            this.urlHandle = this.ChangeNode(PdfRenderCommand.ClipPath);
            this.urlHandle.Flags = 0;
            this.urlHandle.DisplayItem = @object;
            this.urlHandle.CTM.UpdateFrom(state.CTM);
            this.urlHandle.ColorSpace = state.FillColorSpace;
            this.urlHandle.Color = state.FillColor;
            this.urlHandle.Alpha = state.FillAlpha;
            this.urlHandle.BlendMode = state.BlendMode;
            this.urlHandle.SoftMask = state.ResolveControl;
            this.urlHandle.Flags = 0;
            // Bit 2 is the winding rule, as for fills, and bit 1 marks a stroked clip.
            if (fillMode == PdfFillMode.Winding) this.urlHandle.Flags += 2; // winding
            if (stroke)
            {
                this.urlHandle.Flags += 1; // stroke
                // Only the low 8 bits are kept and placed in bits 24 to 31, so they never overlap
                // the low flag bits. For example, 0x1A3 becomes 0xA3000000.
                uint mask = (uint)(state.LoadToolbox & 0xFF);
                this.urlHandle.Flags += (mask << 24);
            }
            this.category.DisconnectPlugin(this.urlHandle, this.header);
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the graphic path of the clipping shape.</param>
        /// <param name="state">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ListDatabase(ExtensibleGraphicPath @object, PdfRenderingGraphicsState state)
        {
            // This also raises the clip depth, the same as a path clip.
            state.ClipDepth = state.ClipDepth + 1;
            this.urlHandle = this.ChangeNode(PdfRenderCommand.ClipStrokePath);
            this.urlHandle.Flags = 0;
            this.urlHandle.DisplayItem = @object;
            this.urlHandle.CTM.UpdateFrom(state.CTM);
            // A stroke clip uses the stroke color and alpha and resets the shared stroke context
            // exactly as a stroke does. Unlike a stroke, it sends no bounding box.
            this.urlHandle.ColorSpace = state.StrokeColorSpace;
            this.urlHandle.Color = state.StrokeColor;
            this.urlHandle.Alpha = state.StrokeAlpha;
            Array.Clear(this.urlHandle.StrokeCtx.Beg, 0, this.urlHandle.StrokeCtx.Beg.Length);
            Array.Clear(this.urlHandle.StrokeCtx.Seg, 0, this.urlHandle.StrokeCtx.Seg.Length);
            this.urlHandle.StrokeCtx.LineJoin = state.LineJoin;
            this.urlHandle.StrokeCtx.LineCap = state.LineCap;
            this.urlHandle.StrokeCtx.LineWidth = state.LineWidth;
            this.urlHandle.StrokeCtx.MiterLimit = state.MiterLimit;
            this.urlHandle.StrokeCtx.Sn = 0;
            this.urlHandle.StrokeCtx.Bn = 0;
            this.urlHandle.StrokeCtx.IsDot = false;
            this.urlHandle.StrokeCtx.DashPattern = state.DashPattern;
            this.urlHandle.StrokeCtx.DashPhase = state.DashPhase;
            this.urlHandle.StrokeCtx.Toggle = false;
            this.urlHandle.StrokeCtx.Offset = 0;
            this.urlHandle.StrokeCtx.Phase = 0.0;
            this.urlHandle.BlendMode = state.BlendMode;
            this.urlHandle.SoftMask = state.ResolveControl;
            this.category.DisconnectPlugin(this.urlHandle, this.header);
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the shading model to be filled.</param>
        /// <param name="state">Contains the render state.</param>
        /// <param name="chain">Specifies the chained shading flag.</param>
        /// <param name="stroke">Specifies if the stroke alpha should be used instead of the fill alpha.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void PrintActivity(GraphicShading @object, PdfRenderingGraphicsState state, bool chain, bool stroke)
        {
            this.urlHandle = this.ChangeNode(PdfRenderCommand.FillShading);
            this.urlHandle.Flags = 0;
            this.urlHandle.DisplayItem = @object;
            this.urlHandle.CTM.UpdateFrom(state.CTM);
            // The caller decides which alpha applies, since a shading can be painted as a stroke
            // or a fill.
            this.urlHandle.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
            this.urlHandle.BlendMode = state.BlendMode;
            this.urlHandle.SoftMask = state.ResolveControl;
            // Bit 4 marks a chained shading.
            if (chain) this.urlHandle.Flags += 4;
            this.category.DisconnectPlugin(this.urlHandle, this.header);
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the image object to be drawn.</param>
        /// <param name="state">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void TestStub(GraphicImage @object, PdfRenderingGraphicsState state)
        {
            this.urlHandle = this.ChangeNode(PdfRenderCommand.FillImage);
            this.urlHandle.Flags = 0;
            this.urlHandle.DisplayItem = @object;
            this.urlHandle.CTM.UpdateFrom(state.CTM);
            this.urlHandle.Alpha = state.FillAlpha;
            this.urlHandle.BlendMode = state.BlendMode;
            this.urlHandle.SoftMask = state.ResolveControl;
            // Bit 16 is the only flag set on an image.
            this.urlHandle.Flags |= 16;
            this.category.DisconnectPlugin(this.urlHandle, this.header);
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the image object to be drawn.</param>
        /// <param name="state">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ToggleForm(GraphicImage @object, PdfRenderingGraphicsState state)
        {
            this.urlHandle = this.ChangeNode(PdfRenderCommand.FillImageMask);
            this.urlHandle.Flags = 0;
            this.urlHandle.DisplayItem = @object;
            this.urlHandle.CTM.UpdateFrom(state.CTM);
            this.urlHandle.ColorSpace = state.FillColorSpace;
            this.urlHandle.Color = state.FillColor;
            this.urlHandle.Alpha = state.FillAlpha;
            this.urlHandle.Pattern = state.FillPattern;
            this.urlHandle.BlendMode = state.BlendMode;
            this.urlHandle.SoftMask = state.ResolveControl;
            this.category.DisconnectPlugin(this.urlHandle, this.header);
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the resource to be filled with.</param>
        /// <param name="state">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AllocateResource(GraphicPattern @object, PdfRenderingGraphicsState state)
        {
            this.urlHandle = this.ChangeNode(PdfRenderCommand.BeginPatternTile);
            this.urlHandle.Flags = 0;
            this.urlHandle.DisplayItem = @object;
            this.urlHandle.CTM.UpdateFrom(state.CTM);
            this.urlHandle.SoftMask = state.ResolveControl;
            this.category.DisconnectPlugin(this.urlHandle, this.header);
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the pattern object.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AllocateReference(GraphicPattern @object)
        {
            this.urlHandle = this.ChangeNode(PdfRenderCommand.EndPatternTile);
            this.urlHandle.Flags = 0;
            this.urlHandle.DisplayItem = @object;
            // A fresh identity matrix replaces the node's CTM object instead of updating it, so
            // the matrix object earlier nodes referenced is no longer shared.
            this.urlHandle.CTM = new PdfMatrix();
            this.category.DisconnectPlugin(this.urlHandle, this.header);
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the graphic path of shape to be filled.</param>
        /// <param name="state">Contains the render state.</param>
        /// <param name="matrix">Specifies the space transform.</param>
        /// <param name="stroke">Specifies if the stroke pattern is active instead of the fill pattern.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void EnableMemory(ExtensibleGraphicPath @object, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
        {
            this.urlHandle = this.ChangeNode(PdfRenderCommand.RenderPattern);
            // The payload pairs the path with whichever pattern is active, stroke or fill, as
            // chosen by the stroke argument.
            this.urlHandle.DisplayItem = new object[] { @object, stroke ? state.StrokePattern : state.FillPattern };
            this.urlHandle.CTM.UpdateFrom(state.CTM);
            // Bit 8 marks a stroke pattern. Flags is set directly here rather than cleared first.
            this.urlHandle.Flags = stroke ? (uint)8 : (uint)0;
            this.urlHandle.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
            this.urlHandle.SoftMask = state.ResolveControl;
            this.category.DisconnectPlugin(this.urlHandle, this.header);
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="control">Specifies the backdrop contents.</param>
        /// <param name="state">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BatchBuildTemplate(double[] control, PdfRenderingGraphicsState state)
        {
            // With no soft mask in the state, nothing is sent, so begin and end soft mask nodes
            // only appear when a mask is active.
            if (state.ResolveControl != null)
            {
                this.urlHandle = this.ChangeNode(PdfRenderCommand.BeginSoftMask);
                this.urlHandle.Flags = 0;
                this.urlHandle.DisplayItem = new object[] { state.ResolveControl, control };
                this.urlHandle.SoftMask = state.ResolveControl;
                this.urlHandle.CTM.UpdateFrom(state.CTM);
                this.category.DisconnectPlugin(this.urlHandle, this.header);
            }
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="state">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void NavigateConnection(PdfRenderingGraphicsState state)
        {
            // This uses the same null test as the begin soft mask call so that the begin and end
            // nodes stay paired.
            if (state.ResolveControl != null)
            {
                this.urlHandle = this.ChangeNode(PdfRenderCommand.EndSoftMask);
                this.urlHandle.Flags = 0;
                this.urlHandle.DisplayItem = state.ResolveControl;
                this.urlHandle.SoftMask = state.ResolveControl;
                this.urlHandle.CTM.UpdateFrom(state.CTM);
                this.category.DisconnectPlugin(this.urlHandle, this.header);
            }
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="state">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CloseResource(PdfRenderingGraphicsState state)
        {
            // Unlike begin and end soft mask, this is sent even when the soft mask is null, which
            // the renderer receives as a null soft mask.
            this.urlHandle = this.ChangeNode(PdfRenderCommand.SetSoftMask);
            this.urlHandle.Flags = 0;
            this.urlHandle.DisplayItem = state.ResolveControl;
            this.urlHandle.SoftMask = state.ResolveControl;
            this.urlHandle.CTM.UpdateFrom(state.CTM);
            this.category.DisconnectPlugin(this.urlHandle, this.header);
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="clip">Specifies the group clip.</param>
        /// <param name="display">Specifies the original group backdrop.</param>
        /// <param name="state">Contains the render state.</param>
        /// <param name="group">Specifies the group object.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ProcessMenu(double[] clip, double[] display, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            this.urlHandle = this.ChangeNode(PdfRenderCommand.BeginTransparencyGroup);
            this.urlHandle.Flags = 0;
            this.urlHandle.DisplayItem = new object[] { group, display, clip };
            this.urlHandle.CTM.UpdateFrom(state.CTM);
            // The group's own alpha, blend mode and soft mask are captured first. The state is
            // then reset so that content inside the group draws opaque and in normal blend, and
            // these effects are applied once when the group is composited.
            this.urlHandle.Alpha = state.FillAlpha;
            this.urlHandle.BlendMode = state.BlendMode;
            this.urlHandle.SoftMask = state.ResolveControl;
            // These resets must come after the node fields are copied, or the node would carry the
            // neutral values.
            state.FillAlpha = 1.0;
            state.StrokeAlpha = 1.0;
            state.BlendMode = PdfBlendMode.Normal;
            state.ResolveControl = null;
            this.category.DisconnectPlugin(this.urlHandle, this.header);
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="state">Contains the render state.</param>
        /// <param name="group">Specifies the group object.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BuildConnection(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            this.urlHandle = this.ChangeNode(PdfRenderCommand.EndTransparencyGroup);
            this.urlHandle.Flags = 0;
            this.urlHandle.DisplayItem = group;
            // The group end gets a new identity matrix instead of the current CTM.
            this.urlHandle.CTM = new PdfMatrix();
            this.urlHandle.Alpha = state.FillAlpha;
            this.urlHandle.BlendMode = state.BlendMode;
            this.urlHandle.SoftMask = state.ResolveControl;
            this.category.DisconnectPlugin(this.urlHandle, this.header);
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ReduceMenu()
        {
            // A new node is built here instead of reusing the shared one, so this marker does not
            // overwrite a node the renderer may still hold.
            this.urlHandle = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            this.category.DisconnectPlugin(this.urlHandle, this.header);
        }
    }
}
