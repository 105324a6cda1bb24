/*
 * Translates each graphics operation of a page into a render command on a reusable PdfRenderNode
 * and hands it, with the stored settings, to the tile renderer. Most handlers follow the same
 * sequence: ConnectDomain stamps the command on the node, Flags is cleared, fields are copied from
 * the current graphics state, and renderer.ToggleDrive consumes the node. As written,
 * ConnectDomain returns the same node each time, so any field a handler does not set still holds
 * what the previous command left in it. The clip handlers also increase state.ClipDepth, and the
 * transparency-group handler writes defaults back into the state it is given.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class DatabaseContext : FunctionToken
	{
        /// <summary>
        /// The constructor attaches a single StrokeContext to the node in firstKeywords; the stroke
        /// and stroke-clip handlers reset that object's fields for each stroke instead of creating
        /// a new one.
        /// </summary>
        internal DatabaseContext(PdfTileRenderer renderer, PdfRendererSettings settings)
		{
            this.renderer = renderer;
            this.settings = settings;
            firstKeywords.StrokeCtx = new StrokeContext();
		}

		/// <summary>
		/// Passed unchanged with every node to renderer.ToggleDrive.
		/// </summary>
		private PdfRendererSettings settings;

		private PdfTileRenderer renderer;

        internal PdfTileRenderer ExitPane
        {
            get { return renderer; }
        }

        /// <summary>
        /// Stamps the command on the node held in firstKeywords and returns that same object, so
        /// handlers that assign the result back leave the field pointing where it was. All other
        /// fields keep their previous values until the caller overwrites them. Being virtual, a
        /// subclass can hand out a different node per command.
        /// </summary>
        internal virtual PdfRenderNode ConnectDomain(PdfRenderCommand command)
        {
            firstKeywords.Command = command;
            return firstKeywords;
        }

        /// <summary>
        /// Emits SaveGraphicsState with the matrix, the stroke-side colour space, colour, alpha and
        /// pattern, the blend mode and the soft mask taken from the state at the moment of the
        /// call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisconnectServer(PdfRenderingGraphicsState state)
        {
            firstKeywords = ConnectDomain(PdfRenderCommand.SaveGraphicsState);
            // Flags is cleared because the node is shared and may still carry bits from the
            // previous command.
            firstKeywords.Flags = 0u;
            firstKeywords.DisplayItem = state.CloneDeployment;
            firstKeywords.CTM.UpdateFrom(state.CTM);
            firstKeywords.ColorSpace = state.StrokeColorSpace;
            firstKeywords.Color = state.StrokeColor;
            firstKeywords.Alpha = state.StrokeAlpha;
            firstKeywords.Pattern = state.StrokePattern;
            firstKeywords.BlendMode = state.BlendMode;
            firstKeywords.SoftMask = state.OrderDrive;
            renderer.ToggleDrive(firstKeywords, settings);
        }

        /// <summary>
        /// Emits RestoreGraphicsState with the same set of fields as the save handler above, read
        /// from the state as it is when restore is called.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CloneImage(PdfRenderingGraphicsState state)
        {
            firstKeywords = ConnectDomain(PdfRenderCommand.RestoreGraphicsState);
            firstKeywords.Flags = 0u;
            firstKeywords.DisplayItem = state.CloneDeployment;
            firstKeywords.CTM.UpdateFrom(state.CTM);
            firstKeywords.ColorSpace = state.StrokeColorSpace;
            firstKeywords.Color = state.StrokeColor;
            firstKeywords.Alpha = state.StrokeAlpha;
            firstKeywords.Pattern = state.StrokePattern;
            firstKeywords.BlendMode = state.BlendMode;
            firstKeywords.SoftMask = state.OrderDrive;
            renderer.ToggleDrive(firstKeywords, settings);
        }

        /// <summary>
        /// Sends only the matrix and the blend mode; colour, alpha, pattern and soft mask on the
        /// node are left from whatever command came before.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ResolveReference(PdfRenderingGraphicsState state)
        {
            firstKeywords = ConnectDomain(PdfRenderCommand.SetBlendMode);
            firstKeywords.Flags = 0u;
            firstKeywords.CTM.UpdateFrom(state.CTM);
            firstKeywords.BlendMode = state.BlendMode;
            renderer.ToggleDrive(firstKeywords, settings);
        }

        /// <summary>
        /// Emits StrokePath with a device-space bounding box of the stroked outline, the
        /// stroke-side paint fields and a freshly reset stroke setup in StrokeCtx.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void AttachView(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flagged)
        {
            this.firstKeywords = ConnectDomain(PdfRenderCommand.StrokePath);
            this.firstKeywords.Flags = 0u;
            // path.CloneImage writes the path's bounds into the node's four box fields through the
            // ref parameters.
            path.CloneImage(ref this.firstKeywords.LLX, ref this.firstKeywords.LLY, ref this.firstKeywords.URX, ref this.firstKeywords.URY);
            // The box is widened by half the line width on every side, in user space before
            // transforming, because a stroke extends that far past the path's geometry. Example:
            // bounds (0,0)-(10,5) with LineWidth 2 become (-1,-1)-(11,6).
            double halfWidth = state.LineWidth / 2.0;
            this.firstKeywords.LLX -= halfWidth;
            this.firstKeywords.LLY -= halfWidth;
            this.firstKeywords.URX += halfWidth;
            this.firstKeywords.URY += halfWidth;
            double x1;
            double y1;
            // All four corners are transformed and then re-sorted with Min and Max. This keeps
            // the box valid under flips, rotation and skew.
            state.CTM.TransformPoint(this.firstKeywords.LLX, this.firstKeywords.LLY, out x1, out y1);
            double x2;
            double y2;
            state.CTM.TransformPoint(this.firstKeywords.URX, this.firstKeywords.URY, out x2, out y2);
            double x3;
            double y3;
            state.CTM.TransformPoint(this.firstKeywords.LLX, this.firstKeywords.URY, out x3, out y3);
            double x4;
            double y4;
            state.CTM.TransformPoint(this.firstKeywords.URX, this.firstKeywords.LLY, out x4, out y4);
            // Example: with a matrix that negates y, the corners of (-1,-1)-(11,6) map to (-1,1),
            // (11,-6), (-1,-6) and (11,1); the minimum and maximum give the box (-1,-6)-(11,1)
            // instead of one with LLY above URY.
            this.firstKeywords.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            this.firstKeywords.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            this.firstKeywords.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            this.firstKeywords.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
            this.firstKeywords.DisplayItem = path;
            this.firstKeywords.CTM.UpdateFrom(state.CTM);
            // Flagged strokes carry bit value 1; no other Flags bit is used for strokes.
            if (flagged)
            {
                this.firstKeywords.Flags = 1u;
            }
            this.firstKeywords.ColorSpace = state.StrokeColorSpace;
            this.firstKeywords.Color = state.StrokeColor;
            this.firstKeywords.Alpha = state.StrokeAlpha;
            this.firstKeywords.Pattern = state.StrokePattern;
            // StrokeCtx is reused from one stroke to the next, so its Beg and Seg arrays are
            // zeroed and Sn, Bn, IsDot, Toggle, Offset and Phase are set back to zero or false;
            // otherwise values from the previous stroke would carry into this one.
            Array.Clear(firstKeywords.StrokeCtx.Beg, 0, firstKeywords.StrokeCtx.Beg.Length);
            Array.Clear(firstKeywords.StrokeCtx.Seg, 0, firstKeywords.StrokeCtx.Seg.Length);
            this.firstKeywords.StrokeCtx.LineJoin = state.LineJoin;
            this.firstKeywords.StrokeCtx.LineCap = state.LineCap;
            this.firstKeywords.StrokeCtx.LineWidth = state.LineWidth;
            this.firstKeywords.StrokeCtx.MiterLimit = state.MiterLimit;
            this.firstKeywords.StrokeCtx.Sn = 0;
            this.firstKeywords.StrokeCtx.Bn = 0;
            this.firstKeywords.StrokeCtx.IsDot = false;
            // Dash pattern and dash phase are copied from the state, while the working fields
            // Toggle, Offset and Phase below start from zero for every stroke.
            this.firstKeywords.StrokeCtx.DashPattern = state.DashPattern;
            this.firstKeywords.StrokeCtx.DashPhase = state.DashPhase;
            this.firstKeywords.StrokeCtx.Toggle = false;
            this.firstKeywords.StrokeCtx.Offset = 0;
            this.firstKeywords.StrokeCtx.Phase = 0.0;
            this.firstKeywords.BlendMode = state.BlendMode;
            this.firstKeywords.SoftMask = state.OrderDrive;
            this.renderer.ToggleDrive(this.firstKeywords, this.settings);
        }

        /// <summary>
        /// Emits FillPath with the transformed bounding box of the path, which is not widened since
        /// a fill has no line width, and with the fill-side colour space, colour, alpha and
        /// pattern.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DetachProject(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
        {
            this.firstKeywords = ConnectDomain(PdfRenderCommand.FillPath);
            this.firstKeywords.Flags = 0u;
            path.CloneImage(ref this.firstKeywords.LLX, ref this.firstKeywords.LLY, ref this.firstKeywords.URX, ref this.firstKeywords.URY);
            double x1;
            double y1;
            state.CTM.TransformPoint(this.firstKeywords.LLX, this.firstKeywords.LLY, out x1, out y1);
            double x2;
            double y2;
            state.CTM.TransformPoint(this.firstKeywords.URX, this.firstKeywords.URY, out x2, out y2);
            double x3;
            double y3;
            state.CTM.TransformPoint(this.firstKeywords.LLX, this.firstKeywords.URY, out x3, out y3);
            double x4;
            double y4;
            state.CTM.TransformPoint(this.firstKeywords.URX, this.firstKeywords.LLY, out x4, out y4);
            this.firstKeywords.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            this.firstKeywords.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            this.firstKeywords.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            this.firstKeywords.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
            this.firstKeywords.DisplayItem = path;
            this.firstKeywords.CTM.UpdateFrom(state.CTM);
            this.firstKeywords.ColorSpace = state.FillColorSpace;
            this.firstKeywords.Color = state.FillColor;
            this.firstKeywords.Alpha = state.FillAlpha;
            this.firstKeywords.Pattern = state.FillPattern;
            this.firstKeywords.BlendMode = state.BlendMode;
            this.firstKeywords.SoftMask = state.OrderDrive;
            // Flags is a bit set built up by addition from zero: 1 when flagged and 2 for even-odd
            // filling. Example: flagged with EOFill gives 3, an unflagged nonzero-winding fill
            // gives 0.
            this.firstKeywords.Flags = 0u;
            if (flagged)
            {
                this.firstKeywords.Flags += 1u;
            }
            if (fillMode == PdfFillMode.EOFill)
            {
                this.firstKeywords.Flags += 2u;
            }
            this.renderer.ToggleDrive(this.firstKeywords, this.settings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ToggleDrive(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
        {
            state.ClipDepth++;
            this.firstKeywords = ConnectDomain(PdfRenderCommand.ClipPath);
            this.firstKeywords.Flags = 0u;
            this.firstKeywords.DisplayItem = path;
            this.firstKeywords.CTM.UpdateFrom(state.CTM);
            this.firstKeywords.ColorSpace = state.FillColorSpace;
            this.firstKeywords.Color = state.FillColor;
            this.firstKeywords.Alpha = state.FillAlpha;
            this.firstKeywords.BlendMode = state.BlendMode;
            this.firstKeywords.SoftMask = state.OrderDrive;
            this.firstKeywords.Flags = 0u;
            if (fillMode == PdfFillMode.EOFill)
            {
                this.firstKeywords.Flags += 2u;
            }
            // When flagged, bit 1 is set and the low byte of state.SplitPath is placed in bits 24
            // to 31. Example: SplitPath 3, flagged, with EOFill gives 2 + 1 + (3 << 24) =
            // 0x03000003; a SplitPath of 259 also contributes only 3, because of the mask with
            // 255.
            if (flagged)
            {
                this.firstKeywords.Flags += 1u;
                uint splitBits = (uint)(state.SplitPath & 255);
                this.firstKeywords.Flags += splitBits << 24;
            }
            this.renderer.ToggleDrive(this.firstKeywords, this.settings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RemoveDrive(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            state.ClipDepth++;
            firstKeywords = ConnectDomain(PdfRenderCommand.ClipStrokePath);
            firstKeywords.Flags = 0u;
            firstKeywords.DisplayItem = path;
            firstKeywords.CTM.UpdateFrom(state.CTM);
            firstKeywords.ColorSpace = state.StrokeColorSpace;
            firstKeywords.Color = state.StrokeColor;
            firstKeywords.Alpha = state.StrokeAlpha;
            Array.Clear(firstKeywords.StrokeCtx.Beg, 0, firstKeywords.StrokeCtx.Beg.Length);
            Array.Clear(firstKeywords.StrokeCtx.Seg, 0, firstKeywords.StrokeCtx.Seg.Length);
            firstKeywords.StrokeCtx.LineJoin = state.LineJoin;
            firstKeywords.StrokeCtx.LineCap = state.LineCap;
            firstKeywords.StrokeCtx.LineWidth = state.LineWidth;
            firstKeywords.StrokeCtx.MiterLimit = state.MiterLimit;
            firstKeywords.StrokeCtx.Sn = 0;
            firstKeywords.StrokeCtx.Bn = 0;
            firstKeywords.StrokeCtx.IsDot = false;
            firstKeywords.StrokeCtx.DashPattern = state.DashPattern;
            firstKeywords.StrokeCtx.DashPhase = state.DashPhase;
            firstKeywords.StrokeCtx.Toggle = false;
            firstKeywords.StrokeCtx.Offset = 0;
            firstKeywords.StrokeCtx.Phase = 0.0;
            firstKeywords.BlendMode = state.BlendMode;
            firstKeywords.SoftMask = state.OrderDrive;
            renderer.ToggleDrive(firstKeywords, this.settings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SplitPage(GraphicShading shading, PdfRenderingGraphicsState state, bool flagged, bool useStroke)
        {
            this.firstKeywords = ConnectDomain(PdfRenderCommand.FillShading);
            this.firstKeywords.Flags = 0u;
            this.firstKeywords.DisplayItem = shading;
            this.firstKeywords.CTM.UpdateFrom(state.CTM);
            PdfRenderNode node = this.firstKeywords;
            double alpha;
            if (!useStroke)
            {
                alpha = state.FillAlpha;
            }
            else
            {
                alpha = state.StrokeAlpha;
            }
            node.Alpha = alpha;
            this.firstKeywords.BlendMode = state.BlendMode;
            this.firstKeywords.SoftMask = state.OrderDrive;
            if (flagged)
            {
                this.firstKeywords.Flags += 4u;
            }
            this.renderer.ToggleDrive(this.firstKeywords, this.settings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RebuildAspect(GraphicImage image, PdfRenderingGraphicsState state)
        {
            firstKeywords = ConnectDomain(PdfRenderCommand.FillImage);
            firstKeywords.Flags = 0u;
            firstKeywords.DisplayItem = image;
            firstKeywords.CTM.UpdateFrom(state.CTM);
            firstKeywords.Alpha = state.FillAlpha;
            firstKeywords.BlendMode = state.BlendMode;
            firstKeywords.SoftMask = state.OrderDrive;
            firstKeywords.Flags |= 16u;
            renderer.ToggleDrive(firstKeywords, this.settings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FormatDeployment(GraphicImage image, PdfRenderingGraphicsState state)
        {
            firstKeywords = ConnectDomain(PdfRenderCommand.FillImageMask);
            firstKeywords.Flags = 0u;
            firstKeywords.DisplayItem = image;
            firstKeywords.CTM.UpdateFrom(state.CTM);
            firstKeywords.ColorSpace = state.FillColorSpace;
            firstKeywords.Color = state.FillColor;
            firstKeywords.Alpha = state.FillAlpha;
            firstKeywords.Pattern = state.FillPattern;
            firstKeywords.BlendMode = state.BlendMode;
            firstKeywords.SoftMask = state.OrderDrive;
            renderer.ToggleDrive(firstKeywords, this.settings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void QuoteForm(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            firstKeywords = ConnectDomain(PdfRenderCommand.BeginPatternTile);
            firstKeywords.Flags = 0u;
            firstKeywords.DisplayItem = pattern;
            firstKeywords.CTM.UpdateFrom(state.CTM);
            firstKeywords.SoftMask = state.OrderDrive;
            renderer.ToggleDrive(firstKeywords, this.settings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CheckDirectory(GraphicPattern pattern)
        {
            firstKeywords = ConnectDomain(PdfRenderCommand.EndPatternTile);
            firstKeywords.Flags = 0u;
            firstKeywords.DisplayItem = pattern;
            firstKeywords.CTM = new PdfMatrix();
            renderer.ToggleDrive(firstKeywords, settings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void UpdateToolbar(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
        {
            this.firstKeywords = ConnectDomain(PdfRenderCommand.RenderPattern);
            PdfRenderNode node = this.firstKeywords;
            object[] items = new object[2];
            items[0] = path;
            object[] target = items;
            int index = 1;
            GraphicPattern pattern;
            if (!useStroke)
            {
                pattern = state.FillPattern;
            }
            else
            {
                pattern = state.StrokePattern;
            }
            target[index] = pattern;
            node.DisplayItem = items;
            this.firstKeywords.CTM.UpdateFrom(state.CTM);
            // Flags is assigned outright here rather than cleared first and added to.
            this.firstKeywords.Flags = (uint)(useStroke ? 8 : 0);
            this.firstKeywords.Alpha = (useStroke ? state.StrokeAlpha : state.FillAlpha);
            this.firstKeywords.SoftMask = state.OrderDrive;
            this.renderer.ToggleDrive(this.firstKeywords, this.settings);
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void OrderXmlFile(double[] values, PdfRenderingGraphicsState state)
        {
            if (state.OrderDrive != null)
            {
                firstKeywords = ConnectDomain(PdfRenderCommand.BeginSoftMask);
                firstKeywords.Flags = 0u;
                firstKeywords.DisplayItem = new object[]
                {
                                state.OrderDrive,
                                values
                };
                firstKeywords.SoftMask = state.OrderDrive;
                firstKeywords.CTM.UpdateFrom(state.CTM);
                renderer.ToggleDrive(firstKeywords, this.settings);
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void NavigateAssembly(PdfRenderingGraphicsState state)
        {
            if (state.OrderDrive != null)
            {
                firstKeywords = ConnectDomain(PdfRenderCommand.EndSoftMask);
                firstKeywords.Flags = 0u;
                firstKeywords.DisplayItem = state.OrderDrive;
                firstKeywords.SoftMask = state.OrderDrive;
                firstKeywords.CTM.UpdateFrom(state.CTM);
                renderer.ToggleDrive(firstKeywords, settings);
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RebuildNetwork(PdfRenderingGraphicsState state)
        {
            firstKeywords = ConnectDomain(PdfRenderCommand.SetSoftMask);
            firstKeywords.Flags = 0u;
            firstKeywords.DisplayItem = state.OrderDrive;
            firstKeywords.SoftMask = state.OrderDrive;
            firstKeywords.CTM.UpdateFrom(state.CTM);
            renderer.ToggleDrive(firstKeywords, settings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DisconnectPartition(double[] firstArray, double[] secondArray, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            this.firstKeywords = ConnectDomain(PdfRenderCommand.BeginTransparencyGroup);
            this.firstKeywords.Flags = 0u;
            this.firstKeywords.DisplayItem = new object[]
            {
                                group,
                                secondArray,
                                firstArray
            };
            this.firstKeywords.CTM.UpdateFrom(state.CTM);
            // The node records the state's fill alpha, blend mode and soft mask before they are
            // reset below; doing the reset first would send the defaults instead.
            this.firstKeywords.Alpha = state.FillAlpha;
            this.firstKeywords.BlendMode = state.BlendMode;
            this.firstKeywords.SoftMask = state.OrderDrive;
            // As in the PDF transparency model, the group's content starts with opacity 1, Normal
            // blending and no soft mask. Both fill and stroke alpha are reset, although only the
            // fill alpha was recorded on the node.
            state.FillAlpha = 1.0;
            state.StrokeAlpha = 1.0;
            state.BlendMode = PdfBlendMode.Normal;
            state.OrderDrive = null;
            this.renderer.ToggleDrive(this.firstKeywords, this.settings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void Rebuild(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            firstKeywords = ConnectDomain(PdfRenderCommand.EndTransparencyGroup);
            firstKeywords.Flags = 0u;
            firstKeywords.DisplayItem = group;
            firstKeywords.CTM = new PdfMatrix();
            firstKeywords.Alpha = state.FillAlpha;
            firstKeywords.BlendMode = state.BlendMode;
            firstKeywords.SoftMask = state.OrderDrive;
            renderer.ToggleDrive(firstKeywords, this.settings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RemoveTreeNode()
        {
            firstKeywords = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            renderer.ToggleDrive(firstKeywords, settings);
        }
    }
}
