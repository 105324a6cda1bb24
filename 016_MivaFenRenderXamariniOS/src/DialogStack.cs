/*
 * Turns graphics-state and drawing callbacks into PdfRenderNode commands. Each one goes to the
 * tile renderer given to the constructor, together with the stored settings. Every override picks
 * its command through ChangeBitmap, which by default stamps the command onto the inherited idCount
 * node and returns that same node, so one node object is refilled and passed to
 * target.BatchBuildToolbox on each callback. Any field a callback does not set keeps the value the
 * previous callback left in it. Flags carries per-command values such as clip, even-odd, extent,
 * pattern stroke and image, and ClipPath also puts a clip extent byte in the top eight bits. The
 * two clip callbacks raise state.ClipDepth, and BeginTransparencyGroup resets alpha, blend mode
 * and soft mask on the state after recording them in the node.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;
    using System.ComponentModel;
    using MivaFen.Rendering;
	using MivaFen.Rendering.Core;
    using MivaFen.Graphics;

	class DialogStack : LineEventArgs
    {
		private PdfRendererSettings settings;
		/// <summary>
		/// Receives every node built here; UpdateDeployment exposes it read-only.
		/// </summary>
		private PdfTileRenderer target;

		internal DialogStack(PdfTileRenderer target, PdfRendererSettings settings)
		{
			this.target = target;
			this.settings = settings;
			// Needs the inherited idCount node to exist already; the stroke commands below clear
			// and refill this one StrokeContext rather than creating a new one per stroke.
			idCount.StrokeCtx = new StrokeContext ();
		}

		internal PdfTileRenderer UpdateDeployment
		{
			get { return target; }
		}

		/// <summary>
		/// Returns the shared node with only its command replaced; every other field still holds
		/// the previous command's values until the caller overwrites it.
		/// </summary>
		internal virtual PdfRenderNode ChangeBitmap(PdfRenderCommand command)
		{
			idCount.Command = command;
			return idCount;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DetachVector (PdfRenderingGraphicsState state)
		{
			idCount = this.ChangeBitmap(PdfRenderCommand.SaveGraphicsState);

			// Flags is cleared first because the shared node may still carry values from an
			// earlier fill, clip or image command.
			idCount.Flags = 0;
			idCount.DisplayItem = state.SelectMemory;

			idCount.CTM.UpdateFrom(state.CTM);

			idCount.ColorSpace = state.StrokeColorSpace;
			idCount.Color = state.StrokeColor;
			idCount.Alpha = state.StrokeAlpha;
			idCount.Pattern = state.StrokePattern;
			idCount.BlendMode = state.BlendMode;
			idCount.SoftMask = state.ReduceDrive;

			target.BatchBuildToolbox(idCount, settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void CheckEmulator (PdfRenderingGraphicsState state)
		{
			// Copies the same stroke-side fields as the save command, taken from the state as it
			// is at restore time; only the command differs.
			idCount = this.ChangeBitmap(PdfRenderCommand.RestoreGraphicsState);

			idCount.Flags = 0;
			idCount.DisplayItem = state.SelectMemory;

			idCount.CTM.UpdateFrom(state.CTM);

			idCount.ColorSpace = state.StrokeColorSpace;
			idCount.Color = state.StrokeColor;
			idCount.Alpha = state.StrokeAlpha;
			idCount.Pattern = state.StrokePattern;
			idCount.BlendMode = state.BlendMode;
			idCount.SoftMask = state.ReduceDrive;

			target.BatchBuildToolbox(idCount, settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void LoadConfig (PdfRenderingGraphicsState state)
		{
			// Only flags, matrix and blend mode are refreshed here; color, alpha, pattern and soft
			// mask stay as the previous command left them in the node.
			idCount = this.ChangeBitmap(PdfRenderCommand.SetBlendMode);

			idCount.Flags = 0;
			idCount.CTM.UpdateFrom(state.CTM);
			idCount.BlendMode = state.BlendMode;

			target.BatchBuildToolbox(idCount, settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void ProcessSymbol (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isClippingPath)
		{
			idCount = this.ChangeBitmap(PdfRenderCommand.StrokePath);

			idCount.Flags = 0;
			// The path writes its own box into the four corner fields through the ref arguments,
			// in path space before the CTM is applied.
			path.CheckEmulator (ref idCount.LLX, ref idCount.LLY, ref idCount.URX, ref idCount.URY);

			// Widens the box by half the line width so the stroke outline is covered: a path box
			// (0,0)-(10,4) with LineWidth 2 becomes (-1,-1)-(11,5) before the corners are
			// transformed.
			double d = state.LineWidth / 2;
			idCount.LLX -= d;
			idCount.LLY -= d;
			idCount.URX += d;
			idCount.URY += d;

			double lowerX = default(double), lowerY = default(double);
			state.CTM.TransformPoint(idCount.LLX, idCount.LLY, ref lowerX, ref lowerY);
			double upperX = default(double), upperY = default(double);
			state.CTM.TransformPoint(idCount.URX, idCount.URY, ref upperX, ref upperY);
			double upperLeftX = default(double), upperLeftY = default(double);
			state.CTM.TransformPoint(idCount.LLX, idCount.URY, ref upperLeftX, ref upperLeftY);
			double lowerRightX = default(double), lowerRightY = default(double);
			state.CTM.TransformPoint(idCount.URX, idCount.LLY, ref lowerRightX, ref lowerRightY);
			// All four corners are transformed and then ordered, so a CTM with rotation or skew
			// still gives a covering box.
			idCount.LLX = Math.Min(Math.Min(lowerX, upperX), Math.Min(upperLeftX, lowerRightX));
			idCount.LLY = Math.Min(Math.Min(lowerY, upperY), Math.Min(upperLeftY, lowerRightY));
			idCount.URX = Math.Max(Math.Max(lowerX, upperX), Math.Max(upperLeftX, lowerRightX));
			idCount.URY = Math.Max(Math.Max(lowerY, upperY), Math.Max(upperLeftY, lowerRightY));

			idCount.DisplayItem = path;

			idCount.CTM.UpdateFrom(state.CTM);

			// Value 1 marks a stroke used as a clip; Flags was zeroed above, so for StrokePath
			// this is the only value it can hold besides 0.
			if (isClippingPath)
			{
				idCount.Flags = 1;
			}

			idCount.ColorSpace = state.StrokeColorSpace;
			idCount.Color = state.StrokeColor;
			idCount.Alpha = state.StrokeAlpha;
			idCount.Pattern = state.StrokePattern;

			// Beg and Seg are emptied and the counters, dash toggle, offset and phase are zeroed
			// so nothing from the previous stroke carries into this one; dash pattern and phase
			// are read fresh from the state.
			Array.Clear (idCount.StrokeCtx.Beg, 0, idCount.StrokeCtx.Beg.Length);
			Array.Clear (idCount.StrokeCtx.Seg, 0, idCount.StrokeCtx.Seg.Length);

			idCount.StrokeCtx.LineJoin = state.LineJoin;
			idCount.StrokeCtx.LineCap = state.LineCap;
			idCount.StrokeCtx.LineWidth = state.LineWidth;
			idCount.StrokeCtx.MiterLimit = state.MiterLimit;
			idCount.StrokeCtx.Sn = 0;
			idCount.StrokeCtx.Bn = 0;
			idCount.StrokeCtx.IsDot = false;

			idCount.StrokeCtx.DashPattern = state.DashPattern;
			idCount.StrokeCtx.DashPhase = state.DashPhase;
			idCount.StrokeCtx.Toggle = false;
			idCount.StrokeCtx.Offset = 0;
			idCount.StrokeCtx.Phase = 0;

			idCount.BlendMode = state.BlendMode;
			idCount.SoftMask = state.ReduceDrive;
			target.BatchBuildToolbox(idCount, settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void ShowTeltanex (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isClippingPath)
		{
			idCount = this.ChangeBitmap(PdfRenderCommand.FillPath);
			idCount.Flags = 0;
			// Unlike the stroke case, the box is not widened; only the four transformed corners
			// set its extent.
			path.CheckEmulator (ref idCount.LLX, ref idCount.LLY, ref idCount.URX, ref idCount.URY);

			double lowerX = default(double), lowerY = default(double);
			state.CTM.TransformPoint(idCount.LLX, idCount.LLY, ref lowerX, ref lowerY);
			double upperX = default(double), upperY = default(double);
			state.CTM.TransformPoint(idCount.URX, idCount.URY, ref upperX, ref upperY);
			double upperLeftX = default(double), upperLeftY = default(double);
			state.CTM.TransformPoint(idCount.LLX, idCount.URY, ref upperLeftX, ref upperLeftY);
			double lowerRightX = default(double), lowerRightY = default(double);
			state.CTM.TransformPoint(idCount.URX, idCount.LLY, ref lowerRightX, ref lowerRightY);
			idCount.LLX = Math.Min(Math.Min(lowerX, upperX), Math.Min(upperLeftX, lowerRightX));
			idCount.LLY = Math.Min(Math.Min(lowerY, upperY), Math.Min(upperLeftY, lowerRightY));
			idCount.URX = Math.Max(Math.Max(lowerX, upperX), Math.Max(upperLeftX, lowerRightX));
			idCount.URY = Math.Max(Math.Max(lowerY, upperY), Math.Max(upperLeftY, lowerRightY));

			idCount.DisplayItem = path;

			idCount.CTM.UpdateFrom(state.CTM);

			idCount.ColorSpace = state.FillColorSpace;
			idCount.Color = state.FillColor;
			idCount.Alpha = state.FillAlpha;
			idCount.Pattern = state.FillPattern;
			idCount.BlendMode = state.BlendMode;
			idCount.SoftMask = state.ReduceDrive;

			// Values add independently: 1 for a clipping path and 2 for even-odd filling, so an
			// even-odd clip fill gives 3.
			idCount.Flags = 0;
			if (isClippingPath)
			{
				idCount.Flags += 1;
			}
			if (fillMode == PdfFillMode.EvenOdd)
			{
				idCount.Flags += 2;
			}

			target.BatchBuildToolbox(idCount, settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void BatchBuildToolbox (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool includeExtent)
		{
			// Raises the clip depth on the state before the node is sent; nothing in this class
			// lowers it again.
			state.ClipDepth++;
			idCount = this.ChangeBitmap(PdfRenderCommand.ClipPath);

			idCount.Flags = 0;
			idCount.DisplayItem = path;

			idCount.CTM.UpdateFrom(state.CTM);

			idCount.ColorSpace = state.FillColorSpace;
			idCount.Color = state.FillColor;
			idCount.Alpha = state.FillAlpha;
			idCount.BlendMode = state.BlendMode;
			idCount.SoftMask = state.ReduceDrive;

			// Adds 2 for even-odd and 1 when an extent is included, and the extent also puts the
			// low byte of state.FreePlugin into bits 24 to 31. Example: FreePlugin 0x1234 with
			// even-odd and extent gives 2 + 1 + (0x34 << 24) = 0x34000003.
			idCount.Flags = 0;
			if (fillMode == PdfFillMode.EvenOdd)
			{
				idCount.Flags += 2;
			}

			if(includeExtent)
			{
				idCount.Flags += 1;
				var extent = (uint)(state.FreePlugin);

				extent &= 0xFF;
				idCount.Flags += extent << 24;
			}

			target.BatchBuildToolbox(idCount, settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void ViewPath (ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			state.ClipDepth++;
			idCount = this.ChangeBitmap(PdfRenderCommand.ClipStrokePath);

			idCount.Flags = 0;
			idCount.DisplayItem = path;

			idCount.CTM.UpdateFrom(state.CTM);

			// Stroke clips take the stroke color and alpha plus a freshly reset StrokeCtx, as
			// StrokePath does, but no bounding box is computed here.
			idCount.ColorSpace = state.StrokeColorSpace;
			idCount.Color = state.StrokeColor;
			idCount.Alpha = state.StrokeAlpha;

			Array.Clear (idCount.StrokeCtx.Beg, 0, idCount.StrokeCtx.Beg.Length);
			Array.Clear (idCount.StrokeCtx.Seg, 0, idCount.StrokeCtx.Seg.Length);

			idCount.StrokeCtx.LineJoin = state.LineJoin;
			idCount.StrokeCtx.LineCap = state.LineCap;
			idCount.StrokeCtx.LineWidth = state.LineWidth;
			idCount.StrokeCtx.MiterLimit = state.MiterLimit;
			idCount.StrokeCtx.Sn = 0;
			idCount.StrokeCtx.Bn = 0;
			idCount.StrokeCtx.IsDot = false;

			idCount.StrokeCtx.DashPattern = state.DashPattern;
			idCount.StrokeCtx.DashPhase = state.DashPhase;
			idCount.StrokeCtx.Toggle = false;
			idCount.StrokeCtx.Offset = 0;
			idCount.StrokeCtx.Phase = 0;

			idCount.BlendMode = state.BlendMode;
			idCount.SoftMask = state.ReduceDrive;

			target.BatchBuildToolbox(idCount, settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void EditCommand (GraphicShading shading, PdfRenderingGraphicsState state, bool includeExtent, bool isClippingPath)
		{
			idCount = this.ChangeBitmap(PdfRenderCommand.FillShading);

			idCount.Flags = 0;
			idCount.DisplayItem = shading;
			idCount.CTM.UpdateFrom(state.CTM);

			// A true isClippingPath selects the stroke alpha, otherwise the fill alpha; value 4 in
			// Flags records includeExtent.
			idCount.Alpha = isClippingPath ? state.StrokeAlpha : state.FillAlpha;
			idCount.BlendMode = state.BlendMode;
			idCount.SoftMask = state.ReduceDrive;

			if (includeExtent)
			{
				idCount.Flags += 4;
			}

			target.BatchBuildToolbox(idCount, settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void DisposeXmlFile (GraphicImage image, PdfRenderingGraphicsState state)
		{
			idCount = this.ChangeBitmap(PdfRenderCommand.FillImage);

			idCount.Flags = 0;
			idCount.DisplayItem = image;
			idCount.CTM.UpdateFrom(state.CTM);

			idCount.Alpha = state.FillAlpha;
			idCount.BlendMode = state.BlendMode;
			idCount.SoftMask = state.ReduceDrive;

			// Every FillImage node carries value 16 in Flags, and no color, color space or pattern
			// is set for it.
			idCount.Flags |= 16;

			target.BatchBuildToolbox(idCount, settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void QuoteDirectory (GraphicImage mask, PdfRenderingGraphicsState state)
		{
			idCount = this.ChangeBitmap(PdfRenderCommand.FillImageMask);

			idCount.Flags = 0;
			idCount.DisplayItem = mask;
			idCount.CTM.UpdateFrom(state.CTM);

			// An image mask takes the fill color space, color and pattern, which FillImage leaves
			// untouched in the node.
			idCount.ColorSpace = state.FillColorSpace;
			idCount.Color = state.FillColor;
			idCount.Alpha = state.FillAlpha;
			idCount.Pattern = state.FillPattern;
			idCount.BlendMode = state.BlendMode;
			idCount.SoftMask = state.ReduceDrive;

			target.BatchBuildToolbox(idCount, settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void ExitQueue (GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			idCount = this.ChangeBitmap(PdfRenderCommand.BeginPatternTile);

			idCount.Flags = 0;
			idCount.DisplayItem = pattern;
			idCount.CTM.UpdateFrom(state.CTM);
			idCount.SoftMask = state.ReduceDrive;

			target.BatchBuildToolbox(idCount, settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void InsertServer (GraphicPattern pattern)
		{
			idCount = this.ChangeBitmap(PdfRenderCommand.EndPatternTile);

			idCount.Flags = 0;
			idCount.DisplayItem = pattern;
			// A new PdfMatrix object replaces the node's matrix instead of copying a CTM; later
			// UpdateFrom calls write into this new object.
			idCount.CTM = new PdfMatrix ();

			target.BatchBuildToolbox(idCount, settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void CloseContext (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isClippingPath)
		{
			idCount = this.ChangeBitmap(PdfRenderCommand.RenderPattern);

			// DisplayItem is a two-element array: the path, then the stroke pattern when
			// isClippingPath is true or the fill pattern otherwise. The same flag picks the alpha
			// and sets Flags to 8.
			idCount.DisplayItem = new object[] { path, isClippingPath ?  state.StrokePattern : state.FillPattern };
			idCount.CTM.UpdateFrom(state.CTM);
			idCount.Flags = isClippingPath ? 8u : 0u;

			idCount.Alpha = isClippingPath ? state.StrokeAlpha : state.FillAlpha;
			idCount.SoftMask = state.ReduceDrive;

			target.BatchBuildToolbox(idCount, settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void UpdateView (double[] backdrop, PdfRenderingGraphicsState state)
		{
			// Begin and end soft mask send nothing when the state has no soft mask, so an end node
			// is sent only if ReduceDrive is non-null at that moment, whatever it was at begin.
			if (state.ReduceDrive != null)
			{
				idCount = this.ChangeBitmap(PdfRenderCommand.BeginSoftMask);

				idCount.Flags = 0;
				// Bundles the soft mask with the backdrop array, in that order.
				idCount.DisplayItem = new object[]{ state.ReduceDrive, backdrop };
				idCount.SoftMask = state.ReduceDrive;
				idCount.CTM.UpdateFrom (state.CTM);

				target.BatchBuildToolbox (idCount, settings);
			}
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void ExitDockingPane (PdfRenderingGraphicsState state)
		{
			if (state.ReduceDrive != null)
			{
				idCount = this.ChangeBitmap(PdfRenderCommand.EndSoftMask);

				idCount.Flags = 0;
				idCount.DisplayItem = state.ReduceDrive;
				idCount.SoftMask = state.ReduceDrive;
				idCount.CTM.UpdateFrom (state.CTM);

				target.BatchBuildToolbox (idCount, settings);
			}
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void ToggleAssembly (PdfRenderingGraphicsState state)
		{
			idCount = this.ChangeBitmap(PdfRenderCommand.SetSoftMask);

			idCount.Flags = 0;
			// Unlike begin and end, this sends a node even when ReduceDrive is null, carrying null
			// as both display item and soft mask.
			idCount.DisplayItem = state.ReduceDrive;
			idCount.SoftMask = state.ReduceDrive;
			idCount.CTM.UpdateFrom(state.CTM);

			target.BatchBuildToolbox(idCount, settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void ClearPath (double[] backdrop, double[] color, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			idCount = this.ChangeBitmap(PdfRenderCommand.BeginTransparencyGroup);

			idCount.Flags = 0;
			// DisplayItem holds group, color and backdrop in that order.
			idCount.DisplayItem = new object[]{ group, color, backdrop };
			idCount.CTM.UpdateFrom(state.CTM);

			idCount.Alpha = state.FillAlpha;
			idCount.BlendMode = state.BlendMode;
			idCount.SoftMask = state.ReduceDrive;

			// The node has already copied alpha, blend mode and soft mask, so resetting them on
			// the state afterwards makes drawing inside the group start from alpha 1, Normal
			// blending and no soft mask. Swapping the order would record the reset values instead.
			state.FillAlpha = state.StrokeAlpha = 1;
			state.BlendMode = PdfBlendMode.Normal;
			state.ReduceDrive = null;

			target.BatchBuildToolbox(idCount, settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void SortBuilder (PdfRenderingGraphicsState state, PdfTransparencyGroup guideView)
		{
			idCount = this.ChangeBitmap(PdfRenderCommand.EndTransparencyGroup);

			idCount.Flags = 0;
			idCount.DisplayItem = guideView;
			idCount.CTM = new PdfMatrix ();
			// Alpha, blend mode and soft mask are read from the state as it is when the group
			// ends.
			idCount.Alpha = state.FillAlpha;
			idCount.BlendMode = state.BlendMode;
			idCount.SoftMask = state.ReduceDrive;

			target.BatchBuildToolbox (idCount, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SortWindow ()
		{
			// Creates a separate node rather than reusing the shared one, so the completion
			// command is not overwritten through idCount.
			var completeNode = new PdfRenderNode (PdfRenderCommand.ParseComplete);

			target.BatchBuildToolbox (completeNode, settings);
		}
	}
}
