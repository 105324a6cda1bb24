/*
 * Turns drawing callbacks into render nodes and passes each one, with the settings object, to the
 * tile renderer's LoadActivity. Every callback except the last reuses one shared node in
 * propStoreHeader. It first stamps the command through UncheckAssistant, then overwrites the
 * fields that command needs, copying CTM, colour, alpha, blend mode and soft mask out of the
 * graphics state. Fields a callback does not assign keep whatever the previous command left in the
 * node. The save/restore, soft-mask and transparency-group callbacks come in begin/end pairs, and
 * the renderer receives them in call order.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	class FileOptions : DomainLayout
	{
		/// <summary>
		/// Passed unchanged alongside every node handed to the renderer.
		/// </summary>
		private PdfRendererSettings settings;
		private PdfTileRenderer renderer;

		/// <summary>
		/// The stroke context is created once here and then reused by both stroke callbacks, which
		/// clear and refill it on every call instead of allocating a new one.
		/// </summary>
		internal FileOptions(PdfTileRenderer renderer, PdfRendererSettings settings)
		{
			this.renderer = renderer;
            this.settings = settings;
			this.propStoreHeader.StrokeCtx = new StrokeContext();
		}

		/// <summary>
		/// Exposes the renderer that receives every node built by this class.
		/// </summary>
		internal PdfTileRenderer CheckStream
		{ 
			get 
			{
				return this.renderer;
			} 
		}

		/// <summary>
		/// Sets only the command on the shared node and returns that node. Callers assign the
		/// result back to propStoreHeader, so an override that returns a different node makes that
		/// node the shared one from then on.
		/// </summary>
		internal virtual PdfRenderNode UncheckAssistant(PdfRenderCommand command)
		{
			this.propStoreHeader.Command = command;

			return this.propStoreHeader;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ViewImage(PdfRenderingGraphicsState state)
		{
			// Records the state being saved so the renderer can pair it with the restore that
			// follows. Only the stroke-side colour fields are copied here.
			this.propStoreHeader = this.UncheckAssistant(PdfRenderCommand.SaveGraphicsState);
			this.propStoreHeader.Flags = 0;

			this.propStoreHeader.DisplayItem = state.CopyDirectory;

			this.propStoreHeader.CTM.UpdateFrom(state.CTM);
			this.propStoreHeader.ColorSpace = state.StrokeColorSpace;
			this.propStoreHeader.Color = state.StrokeColor;
			this.propStoreHeader.Alpha = state.StrokeAlpha;
			this.propStoreHeader.Pattern = state.StrokePattern;
			this.propStoreHeader.BlendMode = state.BlendMode;
			this.propStoreHeader.SoftMask = state.CloneImage;

			this.renderer.LoadActivity(this.propStoreHeader, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CloneDirectory(PdfRenderingGraphicsState state)
		{
			// Fills the same fields as the save callback, so the renderer gets the state as it
			// stands at restore time.
			this.propStoreHeader = this.UncheckAssistant(PdfRenderCommand.RestoreGraphicsState);
			this.propStoreHeader.Flags = 0;

			this.propStoreHeader.DisplayItem = state.CopyDirectory;

			this.propStoreHeader.CTM.UpdateFrom(state.CTM);
			this.propStoreHeader.ColorSpace = state.StrokeColorSpace;
			this.propStoreHeader.Color = state.StrokeColor;
			this.propStoreHeader.Alpha = state.StrokeAlpha;
			this.propStoreHeader.Pattern = state.StrokePattern;
			this.propStoreHeader.BlendMode = state.BlendMode;
			this.propStoreHeader.SoftMask = state.CloneImage;

			this.renderer.LoadActivity(this.propStoreHeader, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ToggleGroup(PdfRenderingGraphicsState state)
		{
			// Sends only the CTM and the new blend mode; colour, alpha and mask fields still hold
			// the previous command's values.
			this.propStoreHeader = this.UncheckAssistant(PdfRenderCommand.SetBlendMode);
			this.propStoreHeader.Flags = 0;

			this.propStoreHeader.CTM.UpdateFrom(state.CTM);
			this.propStoreHeader.BlendMode = state.BlendMode;

			this.renderer.LoadActivity(this.propStoreHeader, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisableAddin(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool clipped)
		{
			this.propStoreHeader = this.UncheckAssistant(PdfRenderCommand.StrokePath);
			this.propStoreHeader.Flags = 0;

			// The path's own bounds arrive through the ref fields in user space, before the CTM is
			// applied.
			path.CloneDirectory(ref this.propStoreHeader.LLX, ref this.propStoreHeader.LLY, ref this.propStoreHeader.URX, ref this.propStoreHeader.URY);
			// The stroke reaches half its width beyond the path on each side. For example, bounds
			// (10,10)-(20,30) with line width 4 give factor 2 and a widened box of (8,8)-(22,32).
			var factor = state.LineWidth / 2.0;
			this.propStoreHeader.LLX -= factor;
			this.propStoreHeader.LLY -= factor;
			this.propStoreHeader.URX += factor;
			this.propStoreHeader.URY += factor;

			double x, y;
			// All four widened corners are mapped into device space.
			state.CTM.TransformPoint(this.propStoreHeader.LLX, this.propStoreHeader.LLY, out x, out y);
			double x1, y1;
			state.CTM.TransformPoint(this.propStoreHeader.URX, this.propStoreHeader.URY, out x1, out y1);
			double x2, y2;
			state.CTM.TransformPoint(this.propStoreHeader.LLX, this.propStoreHeader.URY, out x2, out y2);
			double x3, y3;
			state.CTM.TransformPoint(this.propStoreHeader.URX, this.propStoreHeader.LLY, out x3, out y3);

			// Taking the min and max over all four corners keeps the box correct under rotation or
			// flipping. Under a 90° rotation the mapped lower-left corner is not the device
			// minimum. With a plain scale of 2, the box (8,8)-(22,32) above becomes
			// (16,16)-(44,64).
			this.propStoreHeader.LLX = Math.Min(Math.Min(x, x1), Math.Min(x2, x3));
			this.propStoreHeader.LLY = Math.Min(Math.Min(y, y1), Math.Min(y2, y3));
			this.propStoreHeader.URX = Math.Max(Math.Max(x, x1), Math.Max(x2, x3));
			this.propStoreHeader.URY = Math.Max(Math.Max(y, y1), Math.Max(y2, y3));

			this.propStoreHeader.DisplayItem = path;

			this.propStoreHeader.CTM.UpdateFrom(state.CTM);

			// Flag value 1 is set only when the caller reports the stroke as clipped; otherwise
			// Flags stays 0.
			if (clipped)
			{
				this.propStoreHeader.Flags = 1;
			}

			this.propStoreHeader.ColorSpace = state.StrokeColorSpace;
			this.propStoreHeader.Color = state.StrokeColor;
			this.propStoreHeader.Alpha = state.StrokeAlpha;
			this.propStoreHeader.Pattern = state.StrokePattern;

			// Beg and Seg are cleared in place, so the arrays keep their length while no data from
			// the previous stroke leaks into this one.
			Array.Clear(this.propStoreHeader.StrokeCtx.Beg, 0, this.propStoreHeader.StrokeCtx.Beg.Length);
			Array.Clear(this.propStoreHeader.StrokeCtx.Seg, 0, this.propStoreHeader.StrokeCtx.Seg.Length);

			this.propStoreHeader.StrokeCtx.LineJoin = state.LineJoin;
			this.propStoreHeader.StrokeCtx.LineCap = state.LineCap;
			this.propStoreHeader.StrokeCtx.LineWidth = state.LineWidth;
			this.propStoreHeader.StrokeCtx.MiterLimit = state.MiterLimit;
            // The counters, dash toggle, offset and phase restart at zero for each path, while the
            // dash pattern and its starting phase come from the state.
            this.propStoreHeader.StrokeCtx.Sn = 0;
            this.propStoreHeader.StrokeCtx.Bn = 0;
            this.propStoreHeader.StrokeCtx.IsDot = false;
            this.propStoreHeader.StrokeCtx.DashPattern = state.DashPattern;
            this.propStoreHeader.StrokeCtx.DashPhase = state.DashPhase;
            this.propStoreHeader.StrokeCtx.Toggle = false;
            this.propStoreHeader.StrokeCtx.Offset = 0;
            this.propStoreHeader.StrokeCtx.Phase = 0;

			this.propStoreHeader.BlendMode = state.BlendMode;
            this.propStoreHeader.SoftMask = state.CloneImage;

            this.renderer.LoadActivity(this.propStoreHeader, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AttachPage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool fill)
		{
			this.propStoreHeader = this.UncheckAssistant(PdfRenderCommand.FillPath);
			this.propStoreHeader.Flags = 0;

			// A fill gets no widening; the box is the path's bounds mapped through the CTM in the
			// same four-corner way as the stroke callback.
			path.CloneDirectory(ref this.propStoreHeader.LLX, ref this.propStoreHeader.LLY, ref this.propStoreHeader.URX, ref this.propStoreHeader.URY);

			double x, y;
			state.CTM.TransformPoint(this.propStoreHeader.LLX, this.propStoreHeader.LLY, out x, out y);

			double x1, y1;
			state.CTM.TransformPoint(this.propStoreHeader.URX, this.propStoreHeader.URY, out x1, out y1);

			double x2, y2;
			state.CTM.TransformPoint(this.propStoreHeader.LLX, this.propStoreHeader.URY, out x2, out y2);

			double x3, y3;
			state.CTM.TransformPoint(this.propStoreHeader.URX, this.propStoreHeader.LLY, out x3, out y3);

			this.propStoreHeader.LLX = Math.Min(Math.Min(x, x1), Math.Min(x2, x3));
			this.propStoreHeader.LLY = Math.Min(Math.Min(y, y1), Math.Min(y2, y3));
			this.propStoreHeader.URX = Math.Max(Math.Max(x, x1), Math.Max(x2, x3));
			this.propStoreHeader.URY = Math.Max(Math.Max(y, y1), Math.Max(y2, y3));

			this.propStoreHeader.DisplayItem = path;

			this.propStoreHeader.CTM.UpdateFrom(state.CTM);

			this.propStoreHeader.ColorSpace = state.FillColorSpace;
			this.propStoreHeader.Color = state.FillColor;
			this.propStoreHeader.Alpha = state.FillAlpha;
			this.propStoreHeader.Pattern = state.FillPattern;

			this.propStoreHeader.BlendMode = state.BlendMode;
            this.propStoreHeader.SoftMask = state.CloneImage;

			// Flags is reset again here, so only the two bits below decide its final value.
			this.propStoreHeader.Flags = 0;

            if (fill)
            {
				this.propStoreHeader.Flags += 1;
            }

			// The bits add up: a filled even-odd path gives 1 + 2 = 3, and a nonzero path that is
			// not filled gives 0.
			if (fillMode == PdfFillMode.EvenOdd)
			{
				this.propStoreHeader.Flags += 2;
			}

			this.renderer.LoadActivity(this.propStoreHeader, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void LoadActivity(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool clipOnly)
		{
            // The clip depth on the state rises before the node is sent. Each clip path and each
            // clip stroke adds one.
            state.ClipDepth += 1;

            this.propStoreHeader = this.UncheckAssistant(PdfRenderCommand.ClipPath);

			this.propStoreHeader.Flags = 0;

			this.propStoreHeader.DisplayItem = path;

			this.propStoreHeader.CTM.UpdateFrom(state.CTM);

			this.propStoreHeader.ColorSpace = state.FillColorSpace;
			this.propStoreHeader.Color = state.FillColor;
			this.propStoreHeader.Alpha = state.FillAlpha;
			this.propStoreHeader.BlendMode = state.BlendMode;
            this.propStoreHeader.SoftMask = state.CloneImage;

			this.propStoreHeader.Flags = 0;

			// Even-odd adds 2, matching the fill callback's bit.
			if (fillMode == PdfFillMode.EvenOdd)
			{
				this.propStoreHeader.Flags += 2;
			}

			if (clipOnly)
			{
				this.propStoreHeader.Flags += 1;
				// Only the low 8 bits of FreeConfig are kept, so the shifted value fits in the top
				// byte of the 32-bit flags. For example, FreeConfig 0x1234 gives depth 0x34, and
				// an even-odd clip-only path then ends with Flags 0x34000003.
				UInt32 depth = (UInt32)(state.FreeConfig & 0xff);
				this.propStoreHeader.Flags += depth << 24;
			}

			this.renderer.LoadActivity(this.propStoreHeader, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BatchBuildDrive(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// Same depth bookkeeping as the path clip; this variant clips to the stroke outline,
			// so it carries stroke colour and a freshly reset stroke context, with no bounding box
			// or flags.
			state.ClipDepth += 1;
			this.propStoreHeader = this.UncheckAssistant(PdfRenderCommand.ClipStrokePath);

			this.propStoreHeader.Flags = 0;

			this.propStoreHeader.DisplayItem = path;

			this.propStoreHeader.CTM.UpdateFrom(state.CTM);

			this.propStoreHeader.ColorSpace = state.StrokeColorSpace;
			this.propStoreHeader.Color = state.StrokeColor;
			this.propStoreHeader.Alpha = state.StrokeAlpha;

			Array.Clear(this.propStoreHeader.StrokeCtx.Beg, 0, this.propStoreHeader.StrokeCtx.Beg.Length);
			Array.Clear(this.propStoreHeader.StrokeCtx.Seg, 0, this.propStoreHeader.StrokeCtx.Seg.Length);

			this.propStoreHeader.StrokeCtx.LineJoin = state.LineJoin;
			this.propStoreHeader.StrokeCtx.LineCap = state.LineCap;
			this.propStoreHeader.StrokeCtx.LineWidth = state.LineWidth;
			this.propStoreHeader.StrokeCtx.MiterLimit = state.MiterLimit;
            this.propStoreHeader.StrokeCtx.Sn = 0;
            this.propStoreHeader.StrokeCtx.Bn = 0;
            this.propStoreHeader.StrokeCtx.IsDot = false;
            this.propStoreHeader.StrokeCtx.DashPattern = state.DashPattern;
            this.propStoreHeader.StrokeCtx.DashPhase = state.DashPhase;
            this.propStoreHeader.StrokeCtx.Toggle = false;
            this.propStoreHeader.StrokeCtx.Offset = 0;
            this.propStoreHeader.StrokeCtx.Phase = 0;

			this.propStoreHeader.BlendMode = state.BlendMode;
            this.propStoreHeader.SoftMask = state.CloneImage;

			this.renderer.LoadActivity(this.propStoreHeader, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BatchBuildClient(GraphicShading shading, PdfRenderingGraphicsState state, bool drawFlag, bool stroking)
		{
			this.propStoreHeader = this.UncheckAssistant(PdfRenderCommand.FillShading);

			this.propStoreHeader.Flags = 0;

			this.propStoreHeader.DisplayItem = shading;

			this.propStoreHeader.CTM.UpdateFrom(state.CTM);

			// A shading can paint in either role, so alpha follows the caller's stroking choice.
			this.propStoreHeader.Alpha = stroking ? state.StrokeAlpha : state.FillAlpha;
			this.propStoreHeader.BlendMode = state.BlendMode;
			this.propStoreHeader.SoftMask = state.CloneImage;

			// Flag value 4 is set only when drawFlag is true.
			if (drawFlag)
			{
				this.propStoreHeader.Flags += 4;
			}

			this.renderer.LoadActivity(this.propStoreHeader, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PrintClient(GraphicImage image, PdfRenderingGraphicsState state)
		{
			this.propStoreHeader = this.UncheckAssistant(PdfRenderCommand.FillImage);
			this.propStoreHeader.Flags = 0;

			this.propStoreHeader.DisplayItem = image;

			this.propStoreHeader.CTM.UpdateFrom(state.CTM);

			this.propStoreHeader.Alpha = state.FillAlpha;
			this.propStoreHeader.BlendMode = state.BlendMode;
			this.propStoreHeader.SoftMask = state.CloneImage;

			// Flags was just reset to 0, so every image node ends with exactly 16.
			this.propStoreHeader.Flags |= 16;

			this.renderer.LoadActivity(this.propStoreHeader, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RebuildDeployment(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// An image mask is painted in the fill colour or pattern, so the fill side of the
			// state is copied, unlike the plain image callback.
			this.propStoreHeader = this.UncheckAssistant(PdfRenderCommand.FillImageMask);
			this.propStoreHeader.Flags = 0;

			this.propStoreHeader.DisplayItem = image;

			this.propStoreHeader.CTM.UpdateFrom(state.CTM);

			this.propStoreHeader.ColorSpace = state.FillColorSpace;
			this.propStoreHeader.Color = state.FillColor;
			this.propStoreHeader.Alpha = state.FillAlpha;
			this.propStoreHeader.Pattern = state.FillPattern;
			this.propStoreHeader.BlendMode = state.BlendMode;
			this.propStoreHeader.SoftMask = state.CloneImage;

			this.renderer.LoadActivity(this.propStoreHeader, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ExtractPackage(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// Opens a pattern tile; the matching close is HideStub with the same pattern.
			this.propStoreHeader = this.UncheckAssistant(PdfRenderCommand.BeginPatternTile);

			this.propStoreHeader.Flags = 0;

			this.propStoreHeader.DisplayItem = pattern;

			this.propStoreHeader.CTM.UpdateFrom(state.CTM);

			this.propStoreHeader.SoftMask = state.CloneImage;

			this.renderer.LoadActivity(this.propStoreHeader, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void HideStub(GraphicPattern pattern)
		{
			this.propStoreHeader = this.UncheckAssistant(PdfRenderCommand.EndPatternTile);

			this.propStoreHeader.Flags = 0;

			this.propStoreHeader.DisplayItem = pattern;

			// No state is passed here, so the CTM field gets a fresh matrix instead of a copy.
			// Later callbacks then write into that matrix through UpdateFrom.
			this.propStoreHeader.CTM = new PdfMatrix();

			this.renderer.LoadActivity(this.propStoreHeader, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckImage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroking)
		{
			this.propStoreHeader = this.UncheckAssistant(PdfRenderCommand.RenderPattern);

            // The display item is a two-element array: the path to paint and the pattern chosen by
            // the stroking flag.
            this.propStoreHeader.DisplayItem = new Object[] { path, stroking ? state.StrokePattern : state.FillPattern };
			this.propStoreHeader.CTM.UpdateFrom(state.CTM);
            // Flags is either 8 for a stroke or 0 for a fill; no other bit is set.
            this.propStoreHeader.Flags = stroking ? 8u : 0u;
            this.propStoreHeader.Alpha = stroking ? state.StrokeAlpha : state.FillAlpha;
            this.propStoreHeader.SoftMask = state.CloneImage;

			this.renderer.LoadActivity(this.propStoreHeader, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void GenerateVector(Double[] bounds, PdfRenderingGraphicsState state)
		{
            // Without a soft mask on the state nothing is sent, so no begin node reaches the
            // renderer.
            if (state.CloneImage != null)
            {
				this.propStoreHeader = this.UncheckAssistant(PdfRenderCommand.BeginSoftMask);

				this.propStoreHeader.Flags = 0;

				// The mask and the bounds travel together in one two-element array.
				this.propStoreHeader.DisplayItem = new Object[] {state.CloneImage, bounds};
				this.propStoreHeader.SoftMask = state.CloneImage;
				this.propStoreHeader.CTM.UpdateFrom(state.CTM);

				this.renderer.LoadActivity(this.propStoreHeader, this.settings);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ConnectImage(PdfRenderingGraphicsState state)
		{
            // Uses the same null check as the begin callback, so an end node is sent only when a
            // mask is present at the time of this call.
            if (state.CloneImage != null)
            {
				this.propStoreHeader = this.UncheckAssistant(PdfRenderCommand.EndSoftMask);

				this.propStoreHeader.Flags = 0;

				this.propStoreHeader.DisplayItem = state.CloneImage;
				this.propStoreHeader.SoftMask = state.CloneImage;
				this.propStoreHeader.CTM.UpdateFrom(state.CTM);

				this.renderer.LoadActivity(this.propStoreHeader, this.settings);
			}
		}
                
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceMethod(PdfRenderingGraphicsState state)
        {
			// Unlike the begin and end mask callbacks, this sends a node even when the state's
			// mask is null.
			this.propStoreHeader = this.UncheckAssistant(PdfRenderCommand.SetSoftMask); 

			this.propStoreHeader.Flags = 0;

            this.propStoreHeader.DisplayItem = state.CloneImage;
            this.propStoreHeader.SoftMask = state.CloneImage;
            this.propStoreHeader.CTM.UpdateFrom(state.CTM);

			this.renderer.LoadActivity(this.propStoreHeader, this.settings);
        }
                
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FindSymbol(Double[] bounds, Double[] values, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
			this.propStoreHeader = this.UncheckAssistant(PdfRenderCommand.BeginTransparencyGroup);
			this.propStoreHeader.Flags = 0;

			// Array order is group, values, bounds.
			this.propStoreHeader.DisplayItem = new Object[] { group, values, bounds };

			this.propStoreHeader.CTM.UpdateFrom(state.CTM);
			this.propStoreHeader.Alpha = state.FillAlpha;
			this.propStoreHeader.BlendMode = state.BlendMode;
			this.propStoreHeader.SoftMask = state.CloneImage;

			// The group's outer alpha, blend mode and mask are captured on the node above before
			// the state is reset to neutral values. Content drawn inside the group then does not
			// get them applied a second time. Moving these lines above the node assignments would
			// record the neutral values instead.
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
            state.BlendMode = PdfBlendMode.Normal;
			state.CloneImage = null;

			this.renderer.LoadActivity(this.propStoreHeader, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SelectMemory(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.propStoreHeader = this.UncheckAssistant(PdfRenderCommand.EndTransparencyGroup);
			this.propStoreHeader.Flags = 0;

			this.propStoreHeader.DisplayItem = group;

			// Like the end-pattern callback, this gets a fresh matrix because no CTM is taken from
			// the state.
			this.propStoreHeader.CTM = new PdfMatrix();
								
			this.propStoreHeader.Alpha = state.FillAlpha;
			this.propStoreHeader.BlendMode = state.BlendMode;
			this.propStoreHeader.SoftMask = state.CloneImage;

			this.renderer.LoadActivity(this.propStoreHeader, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PublishDatabase()
		{
            // This replaces the shared node with a new one instead of stamping the old one, so
            // later calls to UncheckAssistant return this new node.
            this.propStoreHeader = new PdfRenderNode(PdfRenderCommand.ParseComplete);

			this.renderer.LoadActivity(this.propStoreHeader, this.settings);
		}
	}
}
