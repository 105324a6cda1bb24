/*
 * Turns each device call into a PdfRenderNode and hands it to tileRenderer.QuoteDisk, together
 * with the settings given at construction. Every override goes through PrepareNode, which only
 * stamps the command onto the single node inherited from the base and returns it. That one object
 * is therefore overwritten call after call, and any field a method does not assign keeps the
 * previous call's value. Each method copies the parts of the graphics state it needs, such as CTM
 * via UpdateFrom, stroke or fill colour, alpha, blend mode and ListMethod, and encodes options as
 * bit values summed into Flags. Clipping also raises the caller's ClipDepth, and starting a
 * transparency group resets the caller's alpha, blend mode and ListMethod.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class TileRenderingDevice : RenderingDeviceBase
	{
		/// <summary>
		/// Compared with the fillMode argument in FillPath and ClipPath. A match adds 2 to Flags;
		/// any other mode adds nothing.
		/// </summary>
		private const MivaFen.Graphics.PdfFillMode EvenOddFillMode = (MivaFen.Graphics.PdfFillMode)2;

		private MivaFen.Rendering.PdfRendererSettings settings;
		/// <summary>
		/// Both are stored as given, without null checks, and passed on every QuoteDisk call, so a
		/// null tileRenderer throws at the first emitted node.
		/// </summary>
		private MivaFen.Rendering.PdfTileRenderer tileRenderer;

		internal TileRenderingDevice(MivaFen.Rendering.PdfTileRenderer tileRenderer, MivaFen.Rendering.PdfRendererSettings settings)
		{
			this.tileRenderer = tileRenderer;
			this.settings = settings;
			// Runs after the base constructor, so the node already exists. The stroke context must
			// be present because StrokePath and ClipStrokePath clear its Beg and Seg arrays rather
			// than creating a new context.
			currentRenderNode.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
		}

		internal MivaFen.Rendering.PdfTileRenderer TileRenderer
		{
			get
			{
				return tileRenderer;
			}
		}

		/// <summary>
		/// Returns the same object every time, not a new node. Because it is virtual, an override
		/// changes which node every method below fills and emits.
		/// </summary>
		internal virtual MivaFen.Rendering.Core.PdfRenderNode PrepareNode(MivaFen.Rendering.Core.PdfRenderCommand command)
		{
			currentRenderNode.Command = command;
			return currentRenderNode;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SaveGraphicsState(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
			// Records the stroke side of the state (colour space, colour, alpha, pattern) along
			// with CTM, blend mode and ListMethod; fill values are not copied.
			currentRenderNode = PrepareNode(MivaFen.Rendering.Core.PdfRenderCommand.SaveGraphicsState);
			currentRenderNode.Flags = 0;
			currentRenderNode.DisplayItem = graphicsState.NavigatePartition;
			currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
			currentRenderNode.ColorSpace = graphicsState.StrokeColorSpace;
			currentRenderNode.Color = graphicsState.StrokeColor;
			currentRenderNode.Alpha = graphicsState.StrokeAlpha;
			currentRenderNode.Pattern = graphicsState.StrokePattern;
			currentRenderNode.BlendMode = graphicsState.BlendMode;
			currentRenderNode.SoftMask = graphicsState.ListMethod;
			tileRenderer.QuoteDisk(currentRenderNode, settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RestoreGraphicsState(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
			// Copies exactly the same fields as SaveGraphicsState, so the two nodes differ only in
			// their command and in the state values at the time of each call.
			currentRenderNode = PrepareNode(MivaFen.Rendering.Core.PdfRenderCommand.RestoreGraphicsState);
			currentRenderNode.Flags = 0;
			currentRenderNode.DisplayItem = graphicsState.NavigatePartition;
			currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
			currentRenderNode.ColorSpace = graphicsState.StrokeColorSpace;
			currentRenderNode.Color = graphicsState.StrokeColor;
			currentRenderNode.Alpha = graphicsState.StrokeAlpha;
			currentRenderNode.Pattern = graphicsState.StrokePattern;
			currentRenderNode.BlendMode = graphicsState.BlendMode;
			currentRenderNode.SoftMask = graphicsState.ListMethod;
			tileRenderer.QuoteDisk(currentRenderNode, settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SetBlendMode(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
			// Sets only the CTM and the blend mode. Colour, alpha, pattern, DisplayItem and bounds
			// stay as the previous node left them.
			currentRenderNode = PrepareNode(MivaFen.Rendering.Core.PdfRenderCommand.SetBlendMode);
			currentRenderNode.Flags = 0;
			currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
			currentRenderNode.BlendMode = graphicsState.BlendMode;
			tileRenderer.QuoteDisk(currentRenderNode, settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void StrokePath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, bool flagged)
		{
			currentRenderNode = PrepareNode(MivaFen.Rendering.Core.PdfRenderCommand.StrokePath);
			currentRenderNode.Flags = 0;

			// InsertResource writes the path's bounds straight into the node's LLX, LLY, URX and
			// URY through ref, in user space before any transform.
			path.InsertResource(ref currentRenderNode.LLX, ref currentRenderNode.LLY, ref currentRenderNode.URX, ref currentRenderNode.URY);

			// The box is widened by half the line width on every side, because a stroke reaches
			// that far past the path outline. Example: bounds (0,0)-(10,20) with LineWidth 2
			// become (-1,-1)-(11,21).
			double halfLineWidth = graphicsState.LineWidth / 2.0;

			currentRenderNode.LLX -= halfLineWidth;
			currentRenderNode.LLY -= halfLineWidth;
			currentRenderNode.URX += halfLineWidth;
			currentRenderNode.URY += halfLineWidth;

			double x1, y1;
			// Only the two opposite corners are mapped through the CTM. Continuing the example
			// with a CTM that maps (x,y) to (2x,-2y): (-1,-1) becomes (-2,2) and (11,21) becomes
			// (22,-42).
			graphicsState.CTM.TransformPoint(currentRenderNode.LLX, currentRenderNode.LLY, out x1, out y1);
			double x2, y2;
			graphicsState.CTM.TransformPoint(currentRenderNode.URX, currentRenderNode.URY, out x2, out y2);

			// Min and max restore lower-left/upper-right order after a flipping matrix swaps the
			// corners; the example ends as (-2,-42)-(22,2).
			currentRenderNode.LLX = System.Math.Min(x1, x2);
			currentRenderNode.LLY = System.Math.Min(y1, y2);
			currentRenderNode.URX = System.Math.Max(x1, x2);
			currentRenderNode.URY = System.Math.Max(y1, y2);

			currentRenderNode.DisplayItem = path;
			currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);

			// Flags was zeroed above, so a flagged stroke carries exactly 1 and an unflagged one
			// 0.
			if (flagged)
			{
				currentRenderNode.Flags = 1;
			}

			currentRenderNode.ColorSpace = graphicsState.StrokeColorSpace;
			currentRenderNode.Color = graphicsState.StrokeColor;
			currentRenderNode.Alpha = graphicsState.StrokeAlpha;
			currentRenderNode.Pattern = graphicsState.StrokePattern;

			// The stroke context lives on the reused node, so its arrays are cleared here. Without
			// this, a new stroke would still hold the previous stroke's entries.
			System.Array.Clear(currentRenderNode.StrokeCtx.Beg, 0, currentRenderNode.StrokeCtx.Beg.Length);
			System.Array.Clear(currentRenderNode.StrokeCtx.Seg, 0, currentRenderNode.StrokeCtx.Seg.Length);

			currentRenderNode.StrokeCtx.LineJoin = graphicsState.LineJoin;
			currentRenderNode.StrokeCtx.LineCap = graphicsState.LineCap;
			currentRenderNode.StrokeCtx.LineWidth = graphicsState.LineWidth;
			currentRenderNode.StrokeCtx.MiterLimit = graphicsState.MiterLimit;
			// Sn, Bn, IsDot, Toggle, Offset and Phase go back to their starting values; only the
			// line style and dash settings come from the graphics state.
			currentRenderNode.StrokeCtx.Sn = 0;
			currentRenderNode.StrokeCtx.Bn = 0;
			currentRenderNode.StrokeCtx.IsDot = false;
			currentRenderNode.StrokeCtx.DashPattern = graphicsState.DashPattern;
			currentRenderNode.StrokeCtx.DashPhase = graphicsState.DashPhase;
			currentRenderNode.StrokeCtx.Toggle = false;
			currentRenderNode.StrokeCtx.Offset = 0;
			currentRenderNode.StrokeCtx.Phase = 0.0;
			currentRenderNode.BlendMode = graphicsState.BlendMode;
			currentRenderNode.SoftMask = graphicsState.ListMethod;
			this.tileRenderer.QuoteDisk(currentRenderNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FillPath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, MivaFen.Graphics.PdfFillMode fillMode, bool flagged)
		{
			this.currentRenderNode = PrepareNode(MivaFen.Rendering.Core.PdfRenderCommand.FillPath);
			this.currentRenderNode.Flags = 0;

			// FillPath uses the same bounds steps as StrokePath but without the half-width
			// padding, since a fill does not extend past the outline.
			path.InsertResource(ref this.currentRenderNode.LLX, ref this.currentRenderNode.LLY, ref this.currentRenderNode.URX, ref this.currentRenderNode.URY);

			double x1, y1;
			graphicsState.CTM.TransformPoint(this.currentRenderNode.LLX, this.currentRenderNode.LLY, out x1, out y1);
			double x2, y2;
			graphicsState.CTM.TransformPoint(this.currentRenderNode.URX, this.currentRenderNode.URY, out x2, out y2);

			this.currentRenderNode.LLX = System.Math.Min(x1, x2);
			this.currentRenderNode.LLY = System.Math.Min(y1, y2);
			this.currentRenderNode.URX = System.Math.Max(x1, x2);
			this.currentRenderNode.URY = System.Math.Max(y1, y2);

			this.currentRenderNode.DisplayItem = path;
			this.currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);

			// Fill values, not stroke values, are recorded for colour space, colour, alpha and
			// pattern.
			this.currentRenderNode.ColorSpace = graphicsState.FillColorSpace;
			this.currentRenderNode.Color = graphicsState.FillColor;
			this.currentRenderNode.Alpha = graphicsState.FillAlpha;
			this.currentRenderNode.Pattern = graphicsState.FillPattern;
			this.currentRenderNode.BlendMode = graphicsState.BlendMode;
			this.currentRenderNode.SoftMask = graphicsState.ListMethod;

			// Flags is a sum of independent bit values: 1 when flagged, 2 for even-odd. A flagged
			// even-odd fill gives 3, and an unflagged fill in any other mode gives 0.
			this.currentRenderNode.Flags = 0;

			if (flagged)
			{
				this.currentRenderNode.Flags++;
			}

			if (fillMode == EvenOddFillMode)
			{
				this.currentRenderNode.Flags += 2;
			}

			this.tileRenderer.QuoteDisk(this.currentRenderNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ClipPath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, MivaFen.Graphics.PdfFillMode fillMode, bool flagged)
		{
			// Raised before the node is built and never lowered in this class, not even by
			// RestoreGraphicsState. The caller's ClipDepth therefore counts every clip emitted,
			// including ClipStrokePath.
			graphicsState.ClipDepth++;

			this.currentRenderNode = PrepareNode(MivaFen.Rendering.Core.PdfRenderCommand.ClipPath);
			this.currentRenderNode.Flags = 0;

			// No bounds are computed here, so LLX through URY still hold the values of the last
			// node that set them; Pattern is likewise left unchanged.
			this.currentRenderNode.DisplayItem = path;
			this.currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);

			this.currentRenderNode.ColorSpace = graphicsState.FillColorSpace;
			this.currentRenderNode.Color = graphicsState.FillColor;
			this.currentRenderNode.Alpha = graphicsState.FillAlpha;
			this.currentRenderNode.BlendMode = graphicsState.BlendMode;
			this.currentRenderNode.SoftMask = graphicsState.ListMethod;

			this.currentRenderNode.Flags = 0;

			// As in FillPath, even-odd adds 2 and flagged adds 1. Only a flagged clip also packs a
			// byte from CloseProject into the top bits.
			if (fillMode == EvenOddFillMode)
			{
				this.currentRenderNode.Flags += 2;
			}

			if (flagged)
			{
				this.currentRenderNode.Flags++;

				// Masking with 255 keeps the low 8 bits, and the shift by 24 places them in bits
				// 24 to 31, clear of the low option bits. Example: CloseProject 0x1FF gives 0xFF,
				// so a flagged even-odd clip ends with Flags 0xFF000003.
				uint lowByte = (uint)(graphicsState.CloseProject & 255);

				this.currentRenderNode.Flags += lowByte << 24;
			}

			this.tileRenderer.QuoteDisk(this.currentRenderNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ClipStrokePath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
			// Counts toward ClipDepth like ClipPath. Unlike StrokePath, it computes no bounds,
			// leaves Flags at 0 and does not set Pattern.
			graphicsState.ClipDepth++;

			currentRenderNode = PrepareNode(MivaFen.Rendering.Core.PdfRenderCommand.ClipStrokePath);
			currentRenderNode.Flags = 0;

			currentRenderNode.DisplayItem = path;
			currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
			currentRenderNode.ColorSpace = graphicsState.StrokeColorSpace;
			currentRenderNode.Color = graphicsState.StrokeColor;
			currentRenderNode.Alpha = graphicsState.StrokeAlpha;

			// The shared stroke context is reset here exactly as in StrokePath, so the clip stroke
			// does not inherit the previous stroke's arrays or counters.
			System.Array.Clear(currentRenderNode.StrokeCtx.Beg, 0, currentRenderNode.StrokeCtx.Beg.Length);
			System.Array.Clear(currentRenderNode.StrokeCtx.Seg, 0, currentRenderNode.StrokeCtx.Seg.Length);

			currentRenderNode.StrokeCtx.LineJoin = graphicsState.LineJoin;
			currentRenderNode.StrokeCtx.LineCap = graphicsState.LineCap;
			currentRenderNode.StrokeCtx.LineWidth = graphicsState.LineWidth;
			currentRenderNode.StrokeCtx.MiterLimit = graphicsState.MiterLimit;
			currentRenderNode.StrokeCtx.Sn = 0;
			currentRenderNode.StrokeCtx.Bn = 0;
			currentRenderNode.StrokeCtx.IsDot = false;
			currentRenderNode.StrokeCtx.DashPattern = graphicsState.DashPattern;
			currentRenderNode.StrokeCtx.DashPhase = graphicsState.DashPhase;
			currentRenderNode.StrokeCtx.Toggle = false;
			currentRenderNode.StrokeCtx.Offset = 0;
			currentRenderNode.StrokeCtx.Phase = 0.0;
			currentRenderNode.BlendMode = graphicsState.BlendMode;
			currentRenderNode.SoftMask = graphicsState.ListMethod;

			tileRenderer.QuoteDisk(currentRenderNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FillShading(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, bool flagged, bool useStroke)
		{
			this.currentRenderNode = PrepareNode(MivaFen.Rendering.Core.PdfRenderCommand.FillShading);
			this.currentRenderNode.Flags = 0;

			this.currentRenderNode.DisplayItem = shading;
			this.currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
			// useStroke picks which alpha applies. Colour, colour space and pattern are not set,
			// so they carry over from the previous node.
			this.currentRenderNode.Alpha = useStroke ? graphicsState.StrokeAlpha : graphicsState.FillAlpha;
			this.currentRenderNode.BlendMode = graphicsState.BlendMode;
			this.currentRenderNode.SoftMask = graphicsState.ListMethod;

			// A flagged shading adds 4, a different bit from the 1 used by paths, so Flags here is
			// either 0 or 4.
			if (flagged)
			{
				this.currentRenderNode.Flags += 4;
			}

			this.tileRenderer.QuoteDisk(this.currentRenderNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FillImage(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
			currentRenderNode = PrepareNode(MivaFen.Rendering.Core.PdfRenderCommand.FillImage);
			currentRenderNode.Flags = 0;

			currentRenderNode.DisplayItem = image;
			currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
			currentRenderNode.Alpha = graphicsState.FillAlpha;
			currentRenderNode.BlendMode = graphicsState.BlendMode;
			currentRenderNode.SoftMask = graphicsState.ListMethod;

			// Image nodes always carry the 0x10 bit, and Flags was just zeroed, so the result is
			// exactly 16.
			currentRenderNode.Flags |= 0x10;

			tileRenderer.QuoteDisk(currentRenderNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FillImageMask(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
			// Unlike FillImage, it copies the fill colour space, colour and pattern, and it leaves
			// Flags at 0.
			currentRenderNode = PrepareNode(MivaFen.Rendering.Core.PdfRenderCommand.FillImageMask);
			currentRenderNode.Flags = 0;

			currentRenderNode.DisplayItem = image;
			currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
			currentRenderNode.ColorSpace = graphicsState.FillColorSpace;
			currentRenderNode.Color = graphicsState.FillColor;
			currentRenderNode.Alpha = graphicsState.FillAlpha;
			currentRenderNode.Pattern = graphicsState.FillPattern;
			currentRenderNode.BlendMode = graphicsState.BlendMode;
			currentRenderNode.SoftMask = graphicsState.ListMethod;

			tileRenderer.QuoteDisk(currentRenderNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BeginPatternTile(MivaFen.Rendering.Core.GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
			// Only the CTM, ListMethod and the pattern itself are set; alpha and blend mode keep
			// their previous values.
			currentRenderNode = PrepareNode(MivaFen.Rendering.Core.PdfRenderCommand.BeginPatternTile);
			currentRenderNode.Flags = 0;

			currentRenderNode.DisplayItem = pattern;
			currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
			currentRenderNode.SoftMask = graphicsState.ListMethod;

			tileRenderer.QuoteDisk(currentRenderNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void EndPatternTile(MivaFen.Rendering.Core.GraphicPattern pattern)
		{
			currentRenderNode = PrepareNode(MivaFen.Rendering.Core.PdfRenderCommand.EndPatternTile);
			currentRenderNode.Flags = 0;

			currentRenderNode.DisplayItem = pattern;
			// A new PdfMatrix replaces the node's CTM object, and later UpdateFrom calls write
			// into that new object. FirstNode is still this same node until ParseComplete, so its
			// CTM changes too.
			currentRenderNode.CTM = new MivaFen.Graphics.PdfMatrix();

			tileRenderer.QuoteDisk(currentRenderNode, settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RenderPattern(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, MivaFen.Graphics.PdfMatrix matrix, bool useStroke)
		{
			// Flags is assigned outright instead of being zeroed and added to: 8 for a stroked
			// pattern, 0 for a filled one.
			this.currentRenderNode = PrepareNode(MivaFen.Rendering.Core.PdfRenderCommand.RenderPattern);

			// DisplayItem is a two-element array: the path, then whichever of StrokePattern or
			// FillPattern useStroke selects. The matrix argument is not stored.
			this.currentRenderNode.DisplayItem = new object[] { path, useStroke ? graphicsState.StrokePattern : graphicsState.FillPattern };
			this.currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
			this.currentRenderNode.Flags = useStroke ? 8u : 0u;
			this.currentRenderNode.Alpha = useStroke ? graphicsState.StrokeAlpha : graphicsState.FillAlpha;
			this.currentRenderNode.SoftMask = graphicsState.ListMethod;

			this.tileRenderer.QuoteDisk(this.currentRenderNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BeginSoftMask(double[] backdrop, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
			// With no ListMethod on the state, nothing is emitted and currentRenderNode keeps its
			// command from the previous call.
			if (graphicsState.ListMethod != null)
			{
				currentRenderNode = PrepareNode(MivaFen.Rendering.Core.PdfRenderCommand.BeginSoftMask);
				currentRenderNode.Flags = 0;

				// DisplayItem pairs the ListMethod value with the backdrop array, which is stored
				// unchanged.
				currentRenderNode.DisplayItem = new object[] { graphicsState.ListMethod, backdrop };
				currentRenderNode.SoftMask = graphicsState.ListMethod;
				currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);

				tileRenderer.QuoteDisk(currentRenderNode, this.settings);
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void EndSoftMask(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
			// Guarded the same way as BeginSoftMask, so a begin/end pair emits both nodes or
			// neither, provided ListMethod does not change between the two calls.
			if (graphicsState.ListMethod != null)
			{
				currentRenderNode = PrepareNode(MivaFen.Rendering.Core.PdfRenderCommand.EndSoftMask);
				currentRenderNode.Flags = 0;

				currentRenderNode.DisplayItem = graphicsState.ListMethod;
				currentRenderNode.SoftMask = graphicsState.ListMethod;
				currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);

				tileRenderer.QuoteDisk(currentRenderNode, settings);
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SetSoftMask(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
		{
			// Emitted even when ListMethod is null; DisplayItem and SoftMask are then both null.
			currentRenderNode = PrepareNode(MivaFen.Rendering.Core.PdfRenderCommand.SetSoftMask);
			currentRenderNode.Flags = 0;

			currentRenderNode.DisplayItem = graphicsState.ListMethod;
			currentRenderNode.SoftMask = graphicsState.ListMethod;
			currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);

			tileRenderer.QuoteDisk(currentRenderNode, settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BeginTransparencyGroup(double[] bounds, double[] matrix, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, MivaFen.Graphics.PdfTransparencyGroup group)
		{
			this.currentRenderNode = PrepareNode(MivaFen.Rendering.Core.PdfRenderCommand.BeginTransparencyGroup);
			this.currentRenderNode.Flags = 0;

			// The group, the matrix array and the bounds array are packed into DisplayItem in that
			// order.
			this.currentRenderNode.DisplayItem = new object[] { group, matrix, bounds };
			this.currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
			// Alpha, blend mode and ListMethod are read into the node before the state is reset
			// below. Swapping the order would record 1.0, Normal and null instead.
			this.currentRenderNode.Alpha = graphicsState.FillAlpha;
			this.currentRenderNode.BlendMode = graphicsState.BlendMode;
			this.currentRenderNode.SoftMask = graphicsState.ListMethod;
			// Resetting the caller's state means later nodes carry full opacity, Normal blending
			// and no ListMethod until the state is set again, and BeginSoftMask and EndSoftMask
			// emit nothing meanwhile. Nothing here puts the old values back.
			graphicsState.FillAlpha = 1.0;
			graphicsState.StrokeAlpha = 1.0;
			graphicsState.BlendMode = MivaFen.Graphics.PdfBlendMode.Normal;
			graphicsState.ListMethod = null;
			this.tileRenderer.QuoteDisk(this.currentRenderNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void EndTransparencyGroup(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, MivaFen.Graphics.PdfTransparencyGroup group)
		{
			currentRenderNode = PrepareNode(MivaFen.Rendering.Core.PdfRenderCommand.EndTransparencyGroup);
			currentRenderNode.Flags = 0;

			currentRenderNode.DisplayItem = group;
			// A new PdfMatrix replaces the CTM object instead of copying graphicsState.CTM, as in
			// EndPatternTile.
			currentRenderNode.CTM = new MivaFen.Graphics.PdfMatrix();
			// These come from the state as it stands now. After BeginTransparencyGroup's reset,
			// that is 1.0, Normal and null unless something has set them again.
			currentRenderNode.Alpha = graphicsState.FillAlpha;
			currentRenderNode.BlendMode = graphicsState.BlendMode;
			currentRenderNode.SoftMask = graphicsState.ListMethod;

			tileRenderer.QuoteDisk(currentRenderNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ParseComplete()
		{
			// A newly constructed node replaces the reused one, so every field other than the
			// command is whatever the PdfRenderNode constructor sets; CTM and StrokeCtx are not
			// assigned here. FirstNode still returns the earlier node.
			currentRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete);
			tileRenderer.QuoteDisk(currentRenderNode, settings);
		}
	}
}
