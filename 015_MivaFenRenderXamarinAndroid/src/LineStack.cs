/*
 * Turns each drawing event into a render command by filling one shared PdfRenderNode from the
 * current graphics state and passing it, with the stored settings, to the tile renderer's
 * GenerateSymbol. Most overrides call OpenMenuItem to stamp the command on the node, zero Flags,
 * and copy the state's matrix. They then copy the colour, alpha, pattern, blend mode and soft mask
 * that the command needs, set command-specific flag bits, and emit. Because the node is reused,
 * any field a method does not assign keeps the previous command's value. The clip overrides raise
 * state.ClipDepth, and EnableDatabase resets the state's transparency settings after recording
 * them.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System;
	using System.Linq;
	using MivaFen;
	using MivaFen.Graphics;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;

	internal class LineStack : ActionOptions
	{
		/// <summary>
		/// Passed unchanged alongside every node sent to the renderer.
		/// </summary>
		private PdfRendererSettings settings;

		/// <summary>
		/// Receives every node this class emits; it is also exposed through CopyDatabase.
		/// </summary>
		private PdfTileRenderer renderer;

		internal LineStack(PdfTileRenderer renderer, PdfRendererSettings settings)
		{
			this.renderer = renderer;
			this.settings = settings;

			// The base constructor has already built the node and its CTM. The stroke context is
			// added here because ShowForm and RemoveClient clear its Beg and Seg arrays and write
			// its fields without a null check.
			lineInstance.StrokeCtx = new StrokeContext();
		}

		internal PdfTileRenderer CopyDatabase
		{
			get { return renderer; }
		}

		/// <summary>
		/// Stamps the command on the shared node and returns that same node. Callers assign the
		/// result back to lineInstance, so an override that returns a different node makes it the
		/// one that later commands write into.
		/// </summary>
		internal virtual PdfRenderNode OpenMenuItem(PdfRenderCommand command)
		{
			lineInstance.Command = command;

			return lineInstance;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ResolveDialog(PdfRenderingGraphicsState state)
		{
			// Save and restore both record the stroke colour space, colour, alpha and pattern
			// rather than the fill ones, along with the state's matrix, blend mode and soft mask.
			lineInstance = this.OpenMenuItem(PdfRenderCommand.SaveGraphicsState);

			lineInstance.Flags = 0;
			lineInstance.DisplayItem = state.SplitDatabase;
			lineInstance.CTM.UpdateFrom(state.CTM);

			lineInstance.ColorSpace = state.StrokeColorSpace;
			lineInstance.Color = state.StrokeColor;
			lineInstance.Alpha = state.StrokeAlpha;
			lineInstance.Pattern = state.StrokePattern;

			lineInstance.BlendMode = state.BlendMode;
			lineInstance.SoftMask = state.CloneTreeNode;

			renderer.GenerateSymbol(lineInstance, settings);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SelectImage(PdfRenderingGraphicsState state)
		{
			lineInstance = this.OpenMenuItem(PdfRenderCommand.RestoreGraphicsState);

			lineInstance.Flags = 0;
			lineInstance.DisplayItem = state.SplitDatabase;
			lineInstance.CTM.UpdateFrom(state.CTM);

			lineInstance.ColorSpace = state.StrokeColorSpace;
			lineInstance.Color = state.StrokeColor;
			lineInstance.Alpha = state.StrokeAlpha;
			lineInstance.Pattern = state.StrokePattern;

			lineInstance.BlendMode = state.BlendMode;
			lineInstance.SoftMask = state.CloneTreeNode;

			renderer.GenerateSymbol(lineInstance, settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void TestToolbar(PdfRenderingGraphicsState state)
		{
			// Only Flags, CTM and BlendMode are set; DisplayItem, colour and soft mask stay as the
			// previous command left them on the reused node.
			lineInstance = this.OpenMenuItem(PdfRenderCommand.SetBlendMode);

			lineInstance.Flags = 0;
			lineInstance.CTM.UpdateFrom(state.CTM);

			lineInstance.BlendMode = state.BlendMode;

			renderer.GenerateSymbol(lineInstance, settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ShowForm(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool option)
		{
			lineInstance = this.OpenMenuItem(PdfRenderCommand.StrokePath);

			lineInstance.Flags = 0;

			// The path writes its untransformed bounds into the node's box through the ref
			// arguments.
			path.SelectImage(ref lineInstance.LLX, ref lineInstance.LLY, ref lineInstance.URX, ref lineInstance.URY);

			// Half the line width is added on every side so the box covers the stroke's outer
			// edge. With bounds (10,10)-(20,20) and LineWidth 4, delta is 2 and the box becomes
			// (8,8)-(22,22) before the transform.
			double delta = state.LineWidth / 2;

			lineInstance.LLX -= delta;
			lineInstance.LLY -= delta;
			lineInstance.URX += delta;
			lineInstance.URY += delta;

			double x1, y1;
			// All four corners are transformed and bounded with Min and Max, so the box still
			// covers the path under a rotation or skew.
			state.CTM.TransformPoint(lineInstance.LLX, lineInstance.LLY, out x1, out y1);

			double x2, y2;
			state.CTM.TransformPoint(lineInstance.URX, lineInstance.URY, out x2, out y2);

			double x3, y3, x4, y4;
			state.CTM.TransformPoint(lineInstance.LLX, lineInstance.URY, out x3, out y3);
			state.CTM.TransformPoint(lineInstance.URX, lineInstance.LLY, out x4, out y4);

			lineInstance.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
			lineInstance.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
			lineInstance.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
			lineInstance.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

			lineInstance.DisplayItem = path;
			lineInstance.CTM.UpdateFrom(state.CTM);

			// Flag value 1 records the option; this branch assigns rather than adds, so the flags
			// end up exactly 0 or 1.
			if (option)
			{
				lineInstance.Flags = 1;
			}

			lineInstance.ColorSpace = state.StrokeColorSpace;
			lineInstance.Color = state.StrokeColor;
			lineInstance.Alpha = state.StrokeAlpha;
			lineInstance.Pattern = state.StrokePattern;

			// The stroke context is cleared and its counters, offsets and toggle are zeroed for
			// every stroke, so nothing from an earlier stroke or clip-stroke carries into this
			// one.
			Array.Clear(lineInstance.StrokeCtx.Beg, 0, lineInstance.StrokeCtx.Beg.Length);
			Array.Clear(lineInstance.StrokeCtx.Seg, 0, lineInstance.StrokeCtx.Seg.Length);

			lineInstance.StrokeCtx.LineJoin = state.LineJoin;
			lineInstance.StrokeCtx.LineCap = state.LineCap;
			lineInstance.StrokeCtx.LineWidth = state.LineWidth;
			lineInstance.StrokeCtx.MiterLimit = state.MiterLimit;
			lineInstance.StrokeCtx.Sn = 0;
			lineInstance.StrokeCtx.Bn = 0;
			lineInstance.StrokeCtx.IsDot = false;
			lineInstance.StrokeCtx.DashPattern = state.DashPattern;
			lineInstance.StrokeCtx.DashPhase = state.DashPhase;
			lineInstance.StrokeCtx.Toggle = false;
			lineInstance.StrokeCtx.Offset = 0;
			lineInstance.StrokeCtx.Phase = 0;

			lineInstance.BlendMode = state.BlendMode;
			lineInstance.SoftMask = state.CloneTreeNode;

			renderer.GenerateSymbol(lineInstance, settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void OpenTeltanex(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool option)
		{
			this.lineInstance = this.OpenMenuItem(PdfRenderCommand.FillPath);

			this.lineInstance.Flags = 0;

			// Unlike ShowForm, the fill box is not widened by the line width; only the transformed
			// corners of the path's own bounds define it.
			path.SelectImage(ref this.lineInstance.LLX, ref this.lineInstance.LLY, ref this.lineInstance.URX, ref this.lineInstance.URY);

			double x1, y1;
			state.CTM.TransformPoint(this.lineInstance.LLX, this.lineInstance.LLY, out x1, out y1);

			double x2, y2;
			state.CTM.TransformPoint(this.lineInstance.URX, this.lineInstance.URY, out x2, out y2);

			double x3, y3, x4, y4;
			state.CTM.TransformPoint(this.lineInstance.LLX, this.lineInstance.URY, out x3, out y3);
			state.CTM.TransformPoint(this.lineInstance.URX, this.lineInstance.LLY, out x4, out y4);

			this.lineInstance.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
			this.lineInstance.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
			this.lineInstance.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
			this.lineInstance.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

			this.lineInstance.DisplayItem = path;
			this.lineInstance.CTM.UpdateFrom(state.CTM);

			this.lineInstance.ColorSpace = state.FillColorSpace;
			this.lineInstance.Color = state.FillColor;
			this.lineInstance.Alpha = state.FillAlpha;
			this.lineInstance.Pattern = state.FillPattern;

			this.lineInstance.BlendMode = state.BlendMode;
			this.lineInstance.SoftMask = state.CloneTreeNode;

			// Flags is zeroed again so the sums below start from 0. The option adds 1 and odd-even
			// adds 2, giving 0 to 3; for example, an odd-even fill with the option gives 3.
			this.lineInstance.Flags = 0;

			if (option)
			{
				this.lineInstance.Flags += 1;
			}

			if (fillMode == PdfFillMode.OddEven)
			{
				this.lineInstance.Flags += 2; // odd even fill mode
			}

			renderer.GenerateSymbol(this.lineInstance, settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void GenerateSymbol(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool option)
		{
			// The state's clip depth is raised before the node is built, for every fill clip
			// whatever its fill mode or option.
			state.ClipDepth += 1;

			this.lineInstance = this.OpenMenuItem(PdfRenderCommand.ClipPath);

			this.lineInstance.Flags = 0;
			this.lineInstance.DisplayItem = path;
			this.lineInstance.CTM.UpdateFrom(state.CTM);

			// No pattern is copied, so Pattern keeps whatever the previous command left.
			this.lineInstance.ColorSpace = state.FillColorSpace;
			this.lineInstance.Color = state.FillColor;
			this.lineInstance.Alpha = state.FillAlpha;

			this.lineInstance.BlendMode = state.BlendMode;
			this.lineInstance.SoftMask = state.CloneTreeNode;

			this.lineInstance.Flags = 0;

			if (fillMode == PdfFillMode.OddEven)
			{
				this.lineInstance.Flags += 2; // odd even fill mode
			}

			if (option)
			{
				this.lineInstance.Flags += 1;

				// With the option set, the low byte of ReduceBookmark goes into the top byte of
				// Flags, and higher bits are dropped by the mask. For ReduceBookmark 0x1A5 the
				// byte is 0xA5, so an odd-even clip gives 0xA5000000 + 2 + 1 = 0xA5000003.
				uint depth = (uint)(state.ReduceBookmark & 0xff);

				this.lineInstance.Flags += depth << 24;
			}

			renderer.GenerateSymbol(this.lineInstance, settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RemoveClient(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// Same depth increment as the fill clip; the node carries stroke colour and a freshly
			// reset stroke context, but no fill-mode or option bits.
			state.ClipDepth += 1;

			lineInstance = this.OpenMenuItem(PdfRenderCommand.ClipStrokePath);

			lineInstance.Flags = 0;
			lineInstance.DisplayItem = path;
			lineInstance.CTM.UpdateFrom(state.CTM);

			lineInstance.ColorSpace = state.StrokeColorSpace;
			lineInstance.Color = state.StrokeColor;
			lineInstance.Alpha = state.StrokeAlpha;

			Array.Clear(lineInstance.StrokeCtx.Beg, 0, lineInstance.StrokeCtx.Beg.Length);
			Array.Clear(lineInstance.StrokeCtx.Seg, 0, lineInstance.StrokeCtx.Seg.Length);

			lineInstance.StrokeCtx.LineJoin = state.LineJoin;
			lineInstance.StrokeCtx.LineCap = state.LineCap;
			lineInstance.StrokeCtx.LineWidth = state.LineWidth;
			lineInstance.StrokeCtx.MiterLimit = state.MiterLimit;
			lineInstance.StrokeCtx.Sn = 0;
			lineInstance.StrokeCtx.Bn = 0;
			lineInstance.StrokeCtx.IsDot = false;
			lineInstance.StrokeCtx.DashPattern = state.DashPattern;
			lineInstance.StrokeCtx.DashPhase = state.DashPhase;
			lineInstance.StrokeCtx.Toggle = false;
			lineInstance.StrokeCtx.Offset = 0;
			lineInstance.StrokeCtx.Phase = 0;

			lineInstance.BlendMode = state.BlendMode;
			lineInstance.SoftMask = state.CloneTreeNode;

			renderer.GenerateSymbol(lineInstance, settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void EnableActivator(GraphicShading shading, PdfRenderingGraphicsState state, bool option, bool stroke)
		{
			this.lineInstance = this.OpenMenuItem(PdfRenderCommand.FillShading);

			this.lineInstance.Flags = 0;
			this.lineInstance.DisplayItem = shading;
			this.lineInstance.CTM.UpdateFrom(state.CTM);
			// The stroke argument picks which alpha the shading uses, and the option adds flag
			// value 4.
			this.lineInstance.Alpha = (stroke) ? state.StrokeAlpha : state.FillAlpha;

			this.lineInstance.BlendMode = state.BlendMode;
			this.lineInstance.SoftMask = state.CloneTreeNode;

			if (option)
			{
				this.lineInstance.Flags += 4;
			}

			renderer.GenerateSymbol(this.lineInstance, settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void NavigateDomain(GraphicImage image, PdfRenderingGraphicsState state)
		{
			lineInstance = this.OpenMenuItem(PdfRenderCommand.FillImage);

			lineInstance.Flags = 0;
			lineInstance.DisplayItem = image;
			lineInstance.CTM.UpdateFrom(state.CTM);

			lineInstance.Alpha = state.FillAlpha;

			lineInstance.BlendMode = state.BlendMode;
			lineInstance.SoftMask = state.CloneTreeNode;

			// Bit 4 (value 16) is set on every image node, OR-ed onto the zeroed flags.
			lineInstance.Flags |= (1 << 4);

			renderer.GenerateSymbol(lineInstance, settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void LoadStream(GraphicImage image, PdfRenderingGraphicsState state)
		{
			lineInstance = this.OpenMenuItem(PdfRenderCommand.FillImageMask);

			lineInstance.Flags = 0;
			lineInstance.DisplayItem = image;
			lineInstance.CTM.UpdateFrom(state.CTM);

			// An image mask takes the fill colour space, colour, alpha and pattern, none of which
			// the plain image path assigns.
			lineInstance.ColorSpace = state.FillColorSpace;
			lineInstance.Color = state.FillColor;
			lineInstance.Alpha = state.FillAlpha;
			lineInstance.Pattern = state.FillPattern;

			lineInstance.BlendMode = state.BlendMode;
			lineInstance.SoftMask = state.CloneTreeNode;

			renderer.GenerateSymbol(lineInstance, settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FreeTreeNode(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// Starts a pattern tile with the pattern, matrix and soft mask only; colour, alpha and
			// blend fields remain from the earlier command.
			lineInstance = this.OpenMenuItem(PdfRenderCommand.BeginPatternTile);

			lineInstance.Flags = 0;
			lineInstance.DisplayItem = pattern;
			lineInstance.CTM.UpdateFrom(state.CTM);
			lineInstance.SoftMask = state.CloneTreeNode;

			renderer.GenerateSymbol(lineInstance, settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UnregisterBitmap(GraphicPattern pattern)
		{
			lineInstance = this.OpenMenuItem(PdfRenderCommand.EndPatternTile);

			lineInstance.Flags = 0;
			lineInstance.DisplayItem = pattern;
			// A new matrix replaces the node's CTM instead of a copy from state, since no state is
			// passed; later UpdateFrom calls write into this new matrix object.
			lineInstance.CTM = new PdfMatrix();

			renderer.GenerateSymbol(lineInstance, settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SearchTreeNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
		{
			this.lineInstance = this.OpenMenuItem(PdfRenderCommand.RenderPattern);

			// DisplayItem pairs the path with the stroke or fill pattern chosen by stroke. Flags
			// is 8 for stroke and 0 for fill, and BlendMode is not set, so it keeps its previous
			// value.
			this.lineInstance.DisplayItem = new object[2] { path, (stroke) ? state.StrokePattern : state.FillPattern };
			this.lineInstance.CTM.UpdateFrom(state.CTM);
			this.lineInstance.Flags = (uint)((stroke) ? 8 : 0);
			this.lineInstance.Alpha = (stroke) ? state.StrokeAlpha : state.FillAlpha;

			this.lineInstance.SoftMask = state.CloneTreeNode;

			renderer.GenerateSymbol(this.lineInstance, settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SaveDisk(double[] values, PdfRenderingGraphicsState state)
		{
			// A soft-mask begin is emitted only when the state has a soft mask; with a null
			// CloneTreeNode nothing reaches the renderer and the node keeps its previous command.
			if (state.CloneTreeNode != null)
			{
				lineInstance = this.OpenMenuItem(PdfRenderCommand.BeginSoftMask);

				lineInstance.Flags = 0;
				lineInstance.DisplayItem = new object[2] { state.CloneTreeNode, values };
				lineInstance.SoftMask = state.CloneTreeNode;
				lineInstance.CTM.UpdateFrom(state.CTM);

				renderer.GenerateSymbol(lineInstance, settings);
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CleanNetwork(PdfRenderingGraphicsState state)
		{
			// Same null guard as SaveDisk, so begin and end stay paired when both are called with
			// the same soft mask.
			if (state.CloneTreeNode != null)
			{
				lineInstance = this.OpenMenuItem(PdfRenderCommand.EndSoftMask);

				lineInstance.Flags = 0;
				lineInstance.DisplayItem = state.CloneTreeNode;
				lineInstance.SoftMask = state.CloneTreeNode;
				lineInstance.CTM.UpdateFrom(state.CTM);

				renderer.GenerateSymbol(lineInstance, settings);
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RegisterDisk(PdfRenderingGraphicsState state)
		{
			// Unlike SaveDisk and CleanNetwork, this emits even when CloneTreeNode is null, in
			// which case both DisplayItem and SoftMask are null.
			lineInstance = this.OpenMenuItem(PdfRenderCommand.SetSoftMask);

			lineInstance.Flags = 0;
			lineInstance.DisplayItem = state.CloneTreeNode;
			lineInstance.SoftMask = state.CloneTreeNode;
			lineInstance.CTM.UpdateFrom(state.CTM);

			renderer.GenerateSymbol(lineInstance, settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void EnableDatabase(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.lineInstance = this.OpenMenuItem(PdfRenderCommand.BeginTransparencyGroup);

			this.lineInstance.Flags = 0;

			// The array order is group, secondValues, firstValues, the reverse of the parameter
			// order for the two value arrays.
			this.lineInstance.DisplayItem = new object[3] { group, secondValues, firstValues };
			this.lineInstance.CTM.UpdateFrom(state.CTM);

			// The state's alpha, blend mode and soft mask are stored on the node before being
			// reset below; swapping these steps would record 1, Normal and null instead.
			this.lineInstance.Alpha = state.FillAlpha;
			this.lineInstance.BlendMode = state.BlendMode;
			this.lineInstance.SoftMask = state.CloneTreeNode;

			// From here on, commands that read the state see alpha 1, Normal blend and no soft
			// mask until something sets them again.
			state.FillAlpha = 1;
			state.StrokeAlpha = 1;
			state.BlendMode = PdfBlendMode.Normal;
			state.CloneTreeNode = null;

			renderer.GenerateSymbol(this.lineInstance, settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SortAddin(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			lineInstance = this.OpenMenuItem(PdfRenderCommand.EndTransparencyGroup);

			lineInstance.Flags = 0;
			lineInstance.DisplayItem = group;
			// As in UnregisterBitmap, a fresh matrix replaces the CTM. Alpha, blend mode and soft
			// mask are read from the state as it stands at this call.
			lineInstance.CTM = new PdfMatrix();

			lineInstance.Alpha = state.FillAlpha;
			lineInstance.BlendMode = state.BlendMode;
			lineInstance.SoftMask = state.CloneTreeNode;

			renderer.GenerateSymbol(lineInstance, settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UpdateDockingPane()
		{
			// A new node replaces the shared one, and this class gives it no matrix or stroke
			// context. Any later override that calls CTM.UpdateFrom acts on this node, while the
			// base's BatchBuildPartition still refers to the original.
			lineInstance = new PdfRenderNode(PdfRenderCommand.ParseComplete);

			renderer.GenerateSymbol(lineInstance, settings);
		}
	}
}
