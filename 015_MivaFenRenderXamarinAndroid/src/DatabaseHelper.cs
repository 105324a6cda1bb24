/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects instead of drawing
 * them. Each override builds one node with a command, a snapshot of the relevant graphics-state
 * fields and a new PdfMatrix built from the current CTM, then appends it at the tail held in
 * childOptions. The list order is therefore exactly the order in which the overrides are called,
 * ending with a ParseComplete node when JoinAssistant runs. The clip overrides raise
 * state.ClipDepth as a side effect, and BatchBuildFile resets alpha, blend mode and soft mask on
 * the passed state after recording them.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Xamarin.Android
{
	class DatabaseHelper: FileConverter
	{
		/// <summary>
		/// A null head is replaced by a fresh node with PdfRenderCommand.None. The tail starts at
		/// the head, so the first appended node becomes head.Next.
		/// </summary>
		internal DatabaseHelper(PdfRenderNode head)
		{
			userDataDisposed = (head == null) ? new PdfRenderNode(PdfRenderCommand.None) : head;
			childOptions = userDataDisposed;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UpdateFile(PdfRenderingGraphicsState state)
		{
			// The save node records the stroke colour space, colour, alpha and pattern only, never
			// the fill ones.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			node.DisplayItem = state.FindAspect;
			// A new PdfMatrix is built from the CTM here rather than storing the state's own
			// matrix object, and every other node does the same.
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.AddDevice;

			// Link the node after the current tail, then make it the new tail; every override ends
			// with this pair of steps.
			childOptions.Next = node;
			childOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertTreeNode(PdfRenderingGraphicsState state)
		{
			// Restore records the same fields as save, so the two nodes carry comparable
			// snapshots.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			node.DisplayItem = state.FindAspect;
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.AddDevice;

			childOptions.Next = node;
			childOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ProcessCommand(PdfRenderingGraphicsState state)
		{
			// A blend-mode change carries only the CTM and blend mode; colour, alpha and soft mask
			// stay at their node defaults.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			node.CTM = new PdfMatrix(state.CTM);
			node.BlendMode = state.BlendMode;

			childOptions.Next = node;
			childOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SearchAssistant(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flattened)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);
			// The path writes its untransformed bounds into the four node corners through the ref
			// arguments.
			path.InsertTreeNode(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
			// Grow the box by half the line width on every side, so the stroke's outer edge is
			// inside it. For bounds (0,0)-(10,10) and width 2, the box becomes (-1,-1)-(11,11).
			double w2 = state.LineWidth / 2;
			node.LLX -= w2; node.LLY -= w2;
			node.URX += w2; node.URY += w2;
			double x1, y1, x2, y2;
			// Only the two corners are transformed, then sorted with Min/Max so LL stays below UR
			// even when the CTM flips an axis. For example, a CTM that negates y maps (-1,-1) and
			// (11,11) to (-1,1) and (11,-11), which gives LL (-1,-11) and UR (11,1).
			state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
			state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
			node.LLX = Math.Min(x1, x2); node.LLY = Math.Min(y1, y2);
			node.URX = Math.Max(x1, x2); node.URY = Math.Max(y1, y2);

			node.DisplayItem = path.ViewDomain();
			node.CTM = new PdfMatrix(state.CTM);
			if (flattened)
			{
				// The flattened bit is assigned directly here, replacing whatever value the
				// constructor left in Flags.
				node.Flags = 0x00000001;
			}
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			// Each stroke gets a fresh StrokeContext: its line and dash settings come from the
			// state, and its Sn, Bn, IsDot, Toggle, Offset and Phase are reset to zero or false.
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineJoin = state.LineJoin;
			node.StrokeCtx.LineCap = state.LineCap;
			node.StrokeCtx.LineWidth = state.LineWidth;
			node.StrokeCtx.MiterLimit = state.MiterLimit;
			node.StrokeCtx.Sn = 0;
			node.StrokeCtx.Bn = 0;
			node.StrokeCtx.IsDot = false;
			node.StrokeCtx.DashPattern = state.DashPattern;
			node.StrokeCtx.DashPhase = state.DashPhase;
			node.StrokeCtx.Toggle = false;
			node.StrokeCtx.Offset = 0;
			node.StrokeCtx.Phase = 0.0;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.AddDevice;

			childOptions.Next = node;
			childOptions = node;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ChangeAction(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flattened)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);
			// Fill bounds are computed like stroke bounds but without widening them by the line
			// width.
			path.InsertTreeNode(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
			double x1, y1, x2, y2;
			state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
			state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
			node.LLX = Math.Min(x1, x2); node.LLY = Math.Min(y1, y2);
			node.URX = Math.Max(x1, x2); node.URY = Math.Max(y1, y2);

			node.DisplayItem = path.ViewDomain();
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.Pattern = state.FillPattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.AddDevice;

			// Flags is cleared and the bits are then ORed in: 0x1 when flattened and 0x2 for
			// even-odd, so a flattened even-odd fill ends with 0x3.
			node.Flags = 0x00000000;
			if (flattened)
			{
				node.Flags |= 0x00000001;
			}
			if (fillMode == PdfFillMode.EvenOdd)
			{
				node.Flags |=  0x00000002; // Even-odd
			}

			childOptions.Next = node;
			childOptions = node;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeletePlugin(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flattened)
		{
			// The state is changed before the node is built, so each clip call raises ClipDepth by
			// one.
			state.ClipDepth++;

			// Clip nodes get no bounds, so LLX through URY keep their constructor values.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
            node.DisplayItem = path.ViewDomain();
			node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.AddDevice;

			node.Flags = 0x00000000;
			if (fillMode == PdfFillMode.EvenOdd)
			{
				node.Flags |= 0x00000002; // Even-odd
			}

			if (flattened)
			{
				node.Flags |= 0x00000001;
				// Only flattened clips carry a depth tag: the low 8 bits of CheckProcess move into
				// bits 24 to 31. For CheckProcess 0x1A3 the tag is 0xA3, and a flattened even-odd
				// clip then has Flags 0xA3000003.
				uint DepthTag = (uint)(state.CheckProcess & 0xFF);
				node.Flags |= (DepthTag << 24);
			}

			childOptions.Next = node;
			childOptions = node;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateDialog(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// Stroke clips also raise ClipDepth and copy the stroke settings, but they set no
			// flags.
			state.ClipDepth++;

			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			node.DisplayItem = path.ViewDomain();
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineJoin = state.LineJoin;
			node.StrokeCtx.LineCap = state.LineCap;
			node.StrokeCtx.LineWidth = state.LineWidth;
			node.StrokeCtx.MiterLimit = state.MiterLimit;
			node.StrokeCtx.Sn = 0;
			node.StrokeCtx.Bn = 0;
			node.StrokeCtx.IsDot = false;
			node.StrokeCtx.DashPattern = state.DashPattern;
			node.StrokeCtx.DashPhase = state.DashPhase;
			node.StrokeCtx.Toggle = false;
			node.StrokeCtx.Offset = 0;
			node.StrokeCtx.Phase = 0.0;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.AddDevice;

			childOptions.Next = node;
			childOptions = node;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void QuoteDrive(GraphicShading shading, PdfRenderingGraphicsState state, bool clip, bool useStroke)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
			node.DisplayItem = shading;
			node.CTM = new PdfMatrix(state.CTM);
			// Shadings take the stroke alpha when useStroke is true and the fill alpha otherwise.
			node.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.AddDevice;

			if (clip)
			{
				// The clip bit is ORed into whatever Flags the constructor set, unlike the fill
				// and clip-path overrides, which clear Flags first.
				node.Flags |= 0x00000004;
			}

			childOptions.Next = node;
			childOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BatchBuildPath(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
			node.DisplayItem = image;
			node.CTM = new PdfMatrix(state.CTM);
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.AddDevice;
			// FillImage nodes always carry bit 0x10. They record no colour, because only
			// FillImageMask copies the fill colour, colour space and pattern.
			node.Flags |= 0x00000010;

			childOptions.Next = node;
			childOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ChangeContext(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			node.DisplayItem = image;
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.Pattern = state.FillPattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.AddDevice;

			childOptions.Next = node;
			childOptions = node;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OpenConfig(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// The begin and end pattern-tile nodes both carry the pattern as their DisplayItem, so
			// a consumer can match the two.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			node.DisplayItem = pattern;
			node.CTM = new PdfMatrix(state.CTM);
			node.SoftMask = state.AddDevice;

			childOptions.Next = node;
			childOptions = node;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateAssistant(GraphicPattern pattern)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			node.DisplayItem = pattern;
			// The end node takes a default PdfMatrix instead of a CTM, because this override
			// receives no state.
			node.CTM = new PdfMatrix();

			childOptions.Next = node;
			childOptions = node;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExtractStream(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// DisplayItem pairs the path data with the stroke or fill pattern, chosen by the
			// stroke argument.
			node.DisplayItem = new object[] { path.ViewDomain(), stroke ? state.StrokePattern : state.FillPattern };
			node.CTM = new PdfMatrix(state.CTM);
            // Bit 0x8 marks a stroked pattern; a filled one leaves Flags at 0.
            node.Flags = (uint)(stroke ? 0x00000008 : 0x00000000);
            node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineWidth = state.LineWidth;
			node.StrokeCtx.MiterLimit = state.MiterLimit;
			node.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
			node.SoftMask = state.AddDevice;

			childOptions.Next = node;
			childOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachTreeNode(double[] values, PdfRenderingGraphicsState state)
		{
			// Nothing is appended when no soft mask is set. The end override checks the state
			// again when it is called, so a begin and its end appear only if AddDevice is non-null
			// at both calls.
			if (state.AddDevice != null)
			{
				PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				node.DisplayItem = new object[] { state.AddDevice, values };
				node.SoftMask = state.AddDevice;
				node.CTM = new PdfMatrix(state.CTM);

				childOptions.Next = node;
				childOptions = node;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExitDirectory(PdfRenderingGraphicsState state)
		{
			if (state.AddDevice != null)
			{
				PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				node.DisplayItem = state.AddDevice;
				node.SoftMask = state.AddDevice;
				node.CTM = new PdfMatrix(state.CTM);

				childOptions.Next = node;
				childOptions = node;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RebuildProject(PdfRenderingGraphicsState state)
		{
			// Unlike the begin and end overrides, SetSoftMask is appended even when AddDevice is
			// null.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			node.DisplayItem = state.AddDevice;
			node.SoftMask = state.AddDevice;
			node.CTM = new PdfMatrix(state.CTM);

			childOptions.Next = node;
			childOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BatchBuildFile(double[] values, double[] bounds, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			// DisplayItem holds the group, its bounds and the values array in that order.
			node.DisplayItem = new object[] { group, bounds, values };
			node.CTM = new PdfMatrix(state.CTM);
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.AddDevice;

			childOptions.Next = node;
			childOptions = node;
		
            // These resets must follow the node creation above, because the node has to keep the
            // outer alpha, blend mode and soft mask while the group's content is then recorded
            // with alpha 1, Normal blend and no soft mask.
            state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
			state.AddDevice = null;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveCommand(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			node.DisplayItem = group;
			node.CTM = new PdfMatrix();
			// The end node records alpha, blend mode and soft mask as they are in the state when
			// the group closes.
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.AddDevice;

			childOptions.Next = node;
			childOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinAssistant()
		{
			// The ParseComplete node carries no state and marks the end of the recorded list.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);

			childOptions.Next = node;
			childOptions = node;
		}
	}
} // Namespace MivaFen.Render.Xamarin.Android
