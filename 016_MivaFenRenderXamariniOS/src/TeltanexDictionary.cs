/*
 * Turns graphics-state and drawing events into render commands for a tile renderer. Each
 * overridden method asks SortVector for a node tagged with one PdfRenderCommand and zeroes or sets
 * its Flags. It then copies the parts of the graphics state that command needs and passes the node
 * with the settings to the renderer's CleanTemplate. Those parts can include the transform, stroke
 * or fill paint, blend mode and soft mask, and sometimes a device-space box or stroke settings.
 * The base SortVector returns the same handlerCollection node each time, so a field a call does
 * not set keeps the previous command's value.
 */
using System;
using System.Linq;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using System.ComponentModel;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Overrides BuilderInvoker members so that each emits at most one render node; its only own
	/// state is the renderer, the settings and the inherited node.
	/// </summary>
	internal class TeltanexDictionary : BuilderInvoker
	{
		/// <summary>
		/// Passed unchanged, with every node, to the renderer.
		/// </summary>
		PdfRendererSettings settings;
		PdfTileRenderer renderer;

		internal TeltanexDictionary (PdfTileRenderer renderer, PdfRendererSettings settings)
		{
			this.renderer = renderer;
			this.settings = settings;
			// The stroke context is created once here. The stroking and stroke-clipping calls then
			// reset it in place, clearing its Beg and Seg arrays rather than replacing them.
			handlerCollection.StrokeCtx = new StrokeContext();
		}

		internal PdfTileRenderer SplitDisk
		{
			get { return renderer; }
		}

		/// <summary>
		/// Tags the shared node with the command and returns it. Every caller assigns the result
		/// back to handlerCollection, so an override returning a different node would become the
		/// node all later calls fill.
		/// </summary>
		internal virtual PdfRenderNode SortVector (PdfRenderCommand command)
		{
			handlerCollection.Command = command;
			return handlerCollection;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AddIcon (PdfRenderingGraphicsState state)
		{
			// Save and restore both record the stroke paint, not the fill paint, along with the
			// transform, blend mode and soft mask. DisplayItem carries the state's ReduceImage.
			handlerCollection = SortVector (PdfRenderCommand.SaveGraphicsState);
			handlerCollection.Flags = 0;

			handlerCollection.DisplayItem = state.ReduceImage;
			// UpdateFrom copies into the node's existing matrix, so the same CTM object stays on
			// the node until EnableXmlFile or HideReference replaces it.
			handlerCollection.CTM.UpdateFrom (state.CTM);

			handlerCollection.ColorSpace = state.StrokeColorSpace;
			handlerCollection.Color = state.StrokeColor;
			handlerCollection.Alpha = state.StrokeAlpha;
			handlerCollection.Pattern = state.StrokePattern;

			handlerCollection.BlendMode = state.BlendMode;
			handlerCollection.SoftMask = state.SearchDrive;

			renderer.CleanTemplate (handlerCollection, settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void InsertMenu (PdfRenderingGraphicsState state)
		{
			handlerCollection = SortVector (PdfRenderCommand.RestoreGraphicsState);
			handlerCollection.Flags = 0;

			handlerCollection.DisplayItem = state.ReduceImage;
			handlerCollection.CTM.UpdateFrom (state.CTM);

			handlerCollection.ColorSpace = state.StrokeColorSpace;
			handlerCollection.Color = state.StrokeColor;
			handlerCollection.Alpha = state.StrokeAlpha;
			handlerCollection.Pattern = state.StrokePattern;

			handlerCollection.BlendMode = state.BlendMode;
			handlerCollection.SoftMask = state.SearchDrive;

			renderer.CleanTemplate (handlerCollection, settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void ToggleToolbox (PdfRenderingGraphicsState state)
		{
			// Only the transform and blend mode are refreshed. Colour, alpha, pattern, soft mask
			// and the box fields keep whatever the previous command left on the shared node.
			handlerCollection = SortVector (PdfRenderCommand.SetBlendMode);
			handlerCollection.Flags = 0;

			handlerCollection.CTM.UpdateFrom (state.CTM);
			handlerCollection.BlendMode = state.BlendMode;

			renderer.CleanTemplate (handlerCollection, settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void DisableTemplate (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, Boolean strokeFlag)
		{
			handlerCollection = SortVector (PdfRenderCommand.StrokePath);
			handlerCollection.Flags = 0;

			// The path writes its own user-space bounds into the node's four box fields through
			// the ref arguments.
			path.InsertMenu (ref handlerCollection.LLX, ref handlerCollection.LLY, ref handlerCollection.URX, ref handlerCollection.URY);

			// Half the line width is added on each side because a stroke reaches that far past the
			// path's centre line. With LineWidth 4, a box of (0,0)-(10,10) becomes
			// (-2,-2)-(12,12).
			Double halfLineWidth = state.LineWidth / 2;

			// adjust bounding box to line width
			handlerCollection.LLX -= halfLineWidth;
			handlerCollection.LLY -= halfLineWidth;
			handlerCollection.URX += halfLineWidth;
			handlerCollection.URY += halfLineWidth;

			// records bounds in device space
			Double x1, y1, x2, y2, x3, y3, x4, y4;

			// All four corners are transformed, so under a rotation or skew the resulting
			// box is the box of all four corners.
			state.CTM.TransformPoint (handlerCollection.LLX, handlerCollection.LLY, out x1, out y1);
			state.CTM.TransformPoint (handlerCollection.URX, handlerCollection.URY, out x2, out y2);
			state.CTM.TransformPoint (handlerCollection.LLX, handlerCollection.URY, out x3, out y3);
			state.CTM.TransformPoint (handlerCollection.URX, handlerCollection.LLY, out x4, out y4);
			// Taking the min and max over the four transformed corners keeps LLX<=URX and LLY<=URY
			// even under a flip or rotation. For (x,y)->(-y,x), the box (-2,-2)-(12,12) gives x
			// values from -12 to 2 and y values from -2 to 12, so the box becomes (-12,-2)-(2,12).
			handlerCollection.LLX = Math.Min (Math.Min (x1, x2), Math.Min (x3, x4));
			handlerCollection.LLY = Math.Min (Math.Min (y1, y2), Math.Min (y3, y4));
			handlerCollection.URX = Math.Max (Math.Max (x1, x2), Math.Max (x3, x4));
			handlerCollection.URY = Math.Max (Math.Max (y1, y2), Math.Max (y3, y4));

			handlerCollection.DisplayItem = path;

			handlerCollection.CTM.UpdateFrom (state.CTM);

			// Bit 0 carries strokeFlag. Flags was zeroed at the start, so it ends as 0 or 1.
			if (strokeFlag) {
				handlerCollection.Flags = 1;

			}

			handlerCollection.ColorSpace = state.StrokeColorSpace;
			handlerCollection.Color = state.StrokeColor;
			handlerCollection.Alpha = state.StrokeAlpha;
			handlerCollection.Pattern = state.StrokePattern;

			// Clearing Beg and Seg, and zeroing the counters, toggle, offset and phase below,
			// keeps nothing from the previous stroked path in this shared StrokeContext. Dash
			// pattern and phase come fresh from the state.
			Array.Clear (handlerCollection.StrokeCtx.Beg, 0, handlerCollection.StrokeCtx.Beg.Length);
			Array.Clear (handlerCollection.StrokeCtx.Seg, 0, handlerCollection.StrokeCtx.Seg.Length);

			handlerCollection.StrokeCtx.LineJoin = state.LineJoin;
			handlerCollection.StrokeCtx.LineCap = state.LineCap;
			handlerCollection.StrokeCtx.LineWidth = state.LineWidth;
			handlerCollection.StrokeCtx.MiterLimit = state.MiterLimit;

			handlerCollection.StrokeCtx.Sn = 0;
			handlerCollection.StrokeCtx.Bn = 0;
			handlerCollection.StrokeCtx.IsDot = false;
			handlerCollection.StrokeCtx.DashPattern = state.DashPattern;
			handlerCollection.StrokeCtx.DashPhase = state.DashPhase;
			handlerCollection.StrokeCtx.Toggle = false;
			handlerCollection.StrokeCtx.Offset = 0;
			handlerCollection.StrokeCtx.Phase = 0;

			handlerCollection.BlendMode = state.BlendMode;
			handlerCollection.SoftMask = state.SearchDrive;

			this.renderer.CleanTemplate (handlerCollection, this.settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void FreeDomain (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, Boolean fillFlag)
		{
			this.handlerCollection = SortVector (PdfRenderCommand.FillPath);
			this.handlerCollection.Flags = 0;

			// Unlike the stroke case, the box is not widened, since a fill covers only the path's
			// interior. The corner transform and min/max steps that follow match DisableTemplate.
			path.InsertMenu (ref this.handlerCollection.LLX, ref this.handlerCollection.LLY, ref this.handlerCollection.URX, ref this.handlerCollection.URY);

			// records bounds in device space
			Double x1, y1, x2, y2, x3, y3, x4, y4;

			state.CTM.TransformPoint (this.handlerCollection.LLX, this.handlerCollection.LLY, out x1, out y1);
			state.CTM.TransformPoint (this.handlerCollection.URX, this.handlerCollection.URY, out x2, out y2);
			state.CTM.TransformPoint (this.handlerCollection.LLX, this.handlerCollection.URY, out x3, out y3);
			state.CTM.TransformPoint (this.handlerCollection.URX, this.handlerCollection.LLY, out x4, out y4);
			this.handlerCollection.LLX = Math.Min (Math.Min (x1, x2), Math.Min (x3, x4));
			this.handlerCollection.LLY = Math.Min (Math.Min (y1, y2), Math.Min (y3, y4));
			this.handlerCollection.URX = Math.Max (Math.Max (x1, x2), Math.Max (x3, x4));
			this.handlerCollection.URY = Math.Max (Math.Max (y1, y2), Math.Max (y3, y4));

			this.handlerCollection.DisplayItem = path;

			this.handlerCollection.CTM.UpdateFrom (state.CTM);

			this.handlerCollection.ColorSpace = state.FillColorSpace;
			this.handlerCollection.Color = state.FillColor;
			this.handlerCollection.Alpha = state.FillAlpha;
			this.handlerCollection.Pattern = state.FillPattern;

			this.handlerCollection.BlendMode = state.BlendMode;
			this.handlerCollection.SoftMask = state.SearchDrive;

			// Flags is rebuilt from zero: bit 0 for fillFlag, bit 1 for even-odd filling. fillFlag
			// true with EvenOddNonZeroWinding gives 1 + 2 = 3, and neither gives 0.
			this.handlerCollection.Flags = 0;
			if (fillFlag) {
				this.handlerCollection.Flags++;
			}
			if (fillMode == PdfFillMode.EvenOddNonZeroWinding) {
				this.handlerCollection.Flags += 1 << 1;
			}

			this.renderer.CleanTemplate (this.handlerCollection, this.settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void CleanTemplate (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, Boolean clipFlag)
		{
			// ClipDepth on the state is raised before the node is built, once per clip command
			// issued here or in PublishBitmap. No bounding box is computed, so the box fields keep
			// their previous values.
			state.ClipDepth++;

			this.handlerCollection = SortVector (PdfRenderCommand.ClipPath);
			this.handlerCollection.Flags = 0;

			this.handlerCollection.DisplayItem = path;

			this.handlerCollection.CTM.UpdateFrom (state.CTM);
			this.handlerCollection.ColorSpace = state.FillColorSpace;
			this.handlerCollection.Color = state.FillColor;
			this.handlerCollection.Alpha = state.FillAlpha;

			this.handlerCollection.BlendMode = state.BlendMode;
			this.handlerCollection.SoftMask = state.SearchDrive;

			// Bit 1 marks even-odd filling and bit 0 marks clipFlag. With clipFlag set, the low
			// byte of ChangeReference goes into bits 24-31. For example, ChangeReference 0x105
			// with even-odd gives 2 + 1 + (5 << 24) = 0x05000003. The 0xFF mask keeps the shifted
			// value within UInt32.
			this.handlerCollection.Flags = 0;

			if (fillMode == PdfFillMode.EvenOddNonZeroWinding) {
				this.handlerCollection.Flags += 1 << 1;
			}
			if (clipFlag) {
				this.handlerCollection.Flags++;
				UInt32 clipDepth = (UInt32) (state.ChangeReference & 0xFF);
				this.handlerCollection.Flags += clipDepth << 24;
			}

			this.renderer.CleanTemplate (this.handlerCollection, this.settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void PublishBitmap (ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// Stroke clipping also raises ClipDepth and resets the stroke settings exactly as
			// DisableTemplate does. It computes no box and sets no Flags bits, and the pattern is
			// not refreshed.
			state.ClipDepth++;

			handlerCollection = SortVector (PdfRenderCommand.ClipStrokePath);
			handlerCollection.Flags = 0;

			handlerCollection.DisplayItem = path;
			handlerCollection.CTM.UpdateFrom (state.CTM);

			handlerCollection.ColorSpace = state.StrokeColorSpace;
			handlerCollection.Color = state.StrokeColor;
			handlerCollection.Alpha = state.StrokeAlpha;

			Array.Clear (handlerCollection.StrokeCtx.Beg, 0, handlerCollection.StrokeCtx.Beg.Length);
			Array.Clear (handlerCollection.StrokeCtx.Seg, 0, handlerCollection.StrokeCtx.Seg.Length);

			handlerCollection.StrokeCtx.LineJoin = state.LineJoin;
			handlerCollection.StrokeCtx.LineCap = state.LineCap;
			handlerCollection.StrokeCtx.LineWidth = state.LineWidth;
			handlerCollection.StrokeCtx.MiterLimit = state.MiterLimit;
			handlerCollection.StrokeCtx.Sn = 0;
			handlerCollection.StrokeCtx.Bn = 0;
			handlerCollection.StrokeCtx.IsDot = false;
			handlerCollection.StrokeCtx.DashPattern = state.DashPattern;
			handlerCollection.StrokeCtx.DashPhase = state.DashPhase;
			handlerCollection.StrokeCtx.Toggle = false;
			handlerCollection.StrokeCtx.Offset = 0;
			handlerCollection.StrokeCtx.Phase = 0;

			handlerCollection.BlendMode = state.BlendMode;
			handlerCollection.SoftMask = state.SearchDrive;

			renderer.CleanTemplate (handlerCollection, this.settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void SortDevice (GraphicShading shading, PdfRenderingGraphicsState state, Boolean shadingFlag, Boolean useStroke)
		{
			this.handlerCollection = SortVector (PdfRenderCommand.FillShading);
			this.handlerCollection.Flags = 0;

			this.handlerCollection.DisplayItem = shading;

			this.handlerCollection.CTM.UpdateFrom (state.CTM);

			// The alpha follows useStroke, and bit 2 (value 4) marks shadingFlag. Colour, colour
			// space and pattern are not refreshed for shadings.
			this.handlerCollection.Alpha = (!useStroke) ? state.FillAlpha : state.StrokeAlpha;
			this.handlerCollection.BlendMode = state.BlendMode;
			this.handlerCollection.SoftMask = state.SearchDrive;

			if (shadingFlag) {
				this.handlerCollection.Flags += 1 << 2;
			}

			this.renderer.CleanTemplate (this.handlerCollection, this.settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void FormatBookmark (GraphicImage image, PdfRenderingGraphicsState state)
		{
			handlerCollection = SortVector (PdfRenderCommand.FillImage);
			handlerCollection.Flags = 0;

			handlerCollection.DisplayItem = image;
			handlerCollection.CTM.UpdateFrom (state.CTM);

			handlerCollection.Alpha = state.FillAlpha;

			handlerCollection.BlendMode = state.BlendMode;
			handlerCollection.SoftMask = state.SearchDrive;

			// Bit 4 (value 16) is the only bit set here, so Flags is always 16 for FillImage.
			handlerCollection.Flags |= 1 << 4;

			renderer.CleanTemplate (handlerCollection, this.settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void ClearTextFile (GraphicImage image, PdfRenderingGraphicsState state)
		{
			// Unlike FillImage, an image mask records the fill colour space, colour, alpha and
			// pattern, and it sets no flag bits.
			handlerCollection = SortVector (PdfRenderCommand.FillImageMask);
			handlerCollection.Flags = 0;

			handlerCollection.DisplayItem = image;
			handlerCollection.CTM.UpdateFrom (state.CTM);

			handlerCollection.ColorSpace = state.FillColorSpace;
			handlerCollection.Color = state.FillColor;
			handlerCollection.Alpha = state.FillAlpha;
			handlerCollection.Pattern = state.FillPattern;

			handlerCollection.BlendMode = state.BlendMode;
			handlerCollection.SoftMask = state.SearchDrive;

			renderer.CleanTemplate (handlerCollection, this.settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void DeployIcon (GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// Only the transform and soft mask are recorded for the tile start. EnableXmlFile
			// sends the EndPatternTile node for a pattern.
			handlerCollection = SortVector (PdfRenderCommand.BeginPatternTile);
			handlerCollection.Flags = 0;

			handlerCollection.DisplayItem = pattern;
			handlerCollection.CTM.UpdateFrom (state.CTM);

			handlerCollection.SoftMask = state.SearchDrive;

			renderer.CleanTemplate (handlerCollection, this.settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void EnableXmlFile (GraphicPattern pattern)
		{
			handlerCollection = SortVector (PdfRenderCommand.EndPatternTile);
			handlerCollection.Flags = 0;

			handlerCollection.DisplayItem = pattern;
			// A new PdfMatrix object replaces the node's matrix instead of being copied into.
			// Later UpdateFrom calls therefore write into this new object.
			handlerCollection.CTM = new PdfMatrix();

			renderer.CleanTemplate (handlerCollection, settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void FindQueue (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, Boolean useStroke)
		{
			this.handlerCollection = SortVector (PdfRenderCommand.RenderPattern);

			// DisplayItem is a two-element array: the path, then the stroke or fill pattern chosen
			// by useStroke. Bit 3 (value 8) marks the stroke case. Flags is assigned outright here
			// rather than zeroed first.
			this.handlerCollection.DisplayItem = new Object[] { path, (!useStroke) ? state.FillPattern : state.StrokePattern};

			this.handlerCollection.CTM.UpdateFrom (state.CTM);
			this.handlerCollection.Flags = (UInt32) ((useStroke) ? 1 << 3 : 0);

			this.handlerCollection.Alpha = (useStroke) ? state.StrokeAlpha : state.FillAlpha;
			this.handlerCollection.SoftMask = state.SearchDrive;

			this.renderer.CleanTemplate (this.handlerCollection, this.settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void DisposeTextFile (Double[] values, PdfRenderingGraphicsState state)
		{
			// Nothing is sent when the state has no soft mask. Otherwise DisplayItem pairs that
			// mask with the given values.
			if (state.SearchDrive != null) {
				handlerCollection = SortVector (PdfRenderCommand.BeginSoftMask);
				handlerCollection.Flags = 0;

				handlerCollection.DisplayItem = new Object[] { state.SearchDrive, values };

				handlerCollection.SoftMask = state.SearchDrive;
				handlerCollection.CTM.UpdateFrom (state.CTM);

				renderer.CleanTemplate (handlerCollection, this.settings);
			}
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void DetachTemplate (PdfRenderingGraphicsState state)
		{
			// Like DisposeTextFile, this emits nothing when the state's soft mask is null.
			if (state.SearchDrive != null) {
				handlerCollection = SortVector (PdfRenderCommand.EndSoftMask);
				handlerCollection.Flags = 0;

				handlerCollection.DisplayItem = state.SearchDrive;

				handlerCollection.SoftMask = state.SearchDrive;
				handlerCollection.CTM.UpdateFrom (state.CTM);

				renderer.CleanTemplate (handlerCollection, settings);
			}
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void UpdateIcon (PdfRenderingGraphicsState state)
		{
			// Unlike the begin and end soft-mask calls, this node is sent even when the soft mask
			// is null, carrying null in both DisplayItem and SoftMask.
			handlerCollection = SortVector (PdfRenderCommand.SetSoftMask);
			handlerCollection.Flags = 0;

			handlerCollection.DisplayItem = state.SearchDrive;

			handlerCollection.SoftMask = state.SearchDrive;
			handlerCollection.CTM.UpdateFrom (state.CTM);

			renderer.CleanTemplate (handlerCollection, settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void DeleteXmlFile (Double[] firstValues, Double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.handlerCollection = SortVector (PdfRenderCommand.BeginTransparencyGroup);
			this.handlerCollection.Flags = 0;

			// The array order is group, secondValues, then firstValues, the reverse of the
			// parameter order.
			this.handlerCollection.DisplayItem = new Object[] { group, secondValues, firstValues };

			this.handlerCollection.CTM.UpdateFrom (state.CTM);
			// Alpha, blend mode and soft mask are copied to the node before the state is reset
			// below, so the node holds the values in force outside the group. Swapping the two
			// steps would record only the defaults. StrokeAlpha is reset too, though the node does
			// not record it.
			this.handlerCollection.Alpha = state.FillAlpha;
			this.handlerCollection.BlendMode = state.BlendMode;
			this.handlerCollection.SoftMask = state.SearchDrive;

			// the transparency group function resets the soft mask, blend mode, and alpha
			state.FillAlpha = 1;
			state.StrokeAlpha = 1;
			state.BlendMode = PdfBlendMode.Normal;
			state.SearchDrive = null;

			this.renderer.CleanTemplate (this.handlerCollection, this.settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void HideReference (PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			handlerCollection = SortVector (PdfRenderCommand.EndTransparencyGroup);
			handlerCollection.Flags = 0;

			handlerCollection.DisplayItem = group;
			// The matrix is replaced as in EnableXmlFile. Alpha, blend mode and soft mask are read
			// from the state as it stands when the group ends.
			handlerCollection.CTM = new PdfMatrix();

			handlerCollection.Alpha = state.FillAlpha;
			handlerCollection.BlendMode = state.BlendMode;
			handlerCollection.SoftMask = state.SearchDrive;

			renderer.CleanTemplate (handlerCollection, this.settings);
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		internal override void AttachStub ()
		{
			// A newly constructed node, not the one from SortVector, is sent for ParseComplete. It
			// stays assigned to handlerCollection, so any later call would tag and fill this node.
			handlerCollection = new PdfRenderNode (PdfRenderCommand.ParseComplete);

			renderer.CleanTemplate (handlerCollection, settings);
		}
	}
}
