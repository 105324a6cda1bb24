/*
 * Turns graphics operations, together with the PdfRenderingGraphicsState they run under, into
 * PdfRenderNode records and hands each record to the PdfTileRenderer through ConnectBookmark,
 * along with the stored settings. Every handler gets its node from UpdateMenu. In this class
 * UpdateMenu only stamps the command on the inherited previousReason node, so that one node object
 * is refilled for each operation. A handler resets Flags and copies the CTM, blend mode, soft mask
 * and whichever stroke or fill attributes its command needs. Stroke and fill handlers also compute
 * a device-space bounding box. Flag bits differ by command: 1, 2, 4, 8, 16 and a byte packed into
 * bits 24–31.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class MenuManager : PackageScope
    {
        private PdfTileRenderer renderer;
        private PdfRendererSettings settings;

        internal MenuManager(PdfTileRenderer renderer, PdfRendererSettings settings)
        {
            this.renderer = renderer;
            this.settings = settings;

            // One StrokeContext is created here and kept on the node. ListTemplate and
            // FreeDockingPane reset its arrays and counters on each call instead of allocating a
            // new one.
            previousReason.StrokeCtx = new StrokeContext();
        }

        internal PdfTileRenderer DisposeTemplate => renderer;

        /// <summary>
        /// Returns the node with only its command changed, so every other field still holds what
        /// the previous operation wrote. This is why callers reset Flags and overwrite the fields
        /// they use. The method is virtual so a subclass can supply a different node.
        /// </summary>
        internal virtual PdfRenderNode UpdateMenu(PdfRenderCommand command)
        {
	        previousReason.Command = command;

	        return previousReason;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateAspect(PdfRenderingGraphicsState state)
        {
	        // Save nodes snapshot the stroke color space, color, alpha and pattern, plus the blend
	        // mode and soft mask. Fill attributes are not copied.
	        previousReason = UpdateMenu(PdfRenderCommand.SaveGraphicsState);

			previousReason.Flags = 0;
			previousReason.DisplayItem = state.HideToolbox;
	        previousReason.CTM.UpdateFrom(state.CTM);
			previousReason.ColorSpace = state.StrokeColorSpace;
	        previousReason.Color = state.StrokeColor;
			previousReason.Alpha = state.StrokeAlpha;
			previousReason.Pattern = state.StrokePattern;
			previousReason.BlendMode = state.BlendMode;
	        previousReason.SoftMask = state.ReducePartition;

			renderer.ConnectBookmark(previousReason, settings);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExtractPath(PdfRenderingGraphicsState state)
        {
            // Matches UpdateAspect field for field; only the command differs.
            previousReason = UpdateMenu(PdfRenderCommand.RestoreGraphicsState);

            previousReason.Flags = 0;
            previousReason.DisplayItem = state.HideToolbox;
            previousReason.CTM.UpdateFrom(state.CTM);
            previousReason.ColorSpace = state.StrokeColorSpace;
            previousReason.Color = state.StrokeColor;
            previousReason.Alpha = state.StrokeAlpha;
            previousReason.Pattern = state.StrokePattern;
            previousReason.BlendMode = state.BlendMode;
            previousReason.SoftMask = state.ReducePartition;

			renderer.ConnectBookmark(previousReason, settings);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void Join(PdfRenderingGraphicsState state)
        {
	        // Only Flags, the CTM and the blend mode are refreshed. With the base UpdateMenu,
	        // fields such as Color or SoftMask keep whatever the previous operation left in the
	        // node.
	        previousReason = UpdateMenu(PdfRenderCommand.SetBlendMode);
			previousReason.Flags = 0;
			previousReason.CTM.UpdateFrom(state.CTM);
			previousReason.BlendMode = state.BlendMode;

			renderer.ConnectBookmark(previousReason, settings);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ListTemplate(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool evenOdd)
        {
            previousReason = UpdateMenu(PdfRenderCommand.StrokePath);

            previousReason.Flags = 0;
            // ExtractPath writes the path's untransformed bounding box into LLX, LLY, URX and URY
            // through the ref parameters.
            path.ExtractPath(ref previousReason.LLX, ref previousReason.LLY, ref previousReason.URX, ref previousReason.URY);
            // The stroke reaches half the line width past the centerline on each side. For
            // example, an x range of 10..20 with width 4 widens to 8..22. The padding is applied
            // in path space, before the CTM.
            var lineWidth = state.LineWidth / 2;
            previousReason.LLX -= lineWidth;
            previousReason.LLY -= lineWidth;
            previousReason.URX += lineWidth;
            previousReason.URY += lineWidth;

            // All four corners are transformed, so under a rotation or skew the box still
            // covers the true transformed bounds.
            state.CTM.TransformPoint(previousReason.LLX, previousReason.LLY, out var llxT, out var llyT);
            state.CTM.TransformPoint(previousReason.URX, previousReason.URY, out var urxT, out var uryT);
            state.CTM.TransformPoint(previousReason.LLX, previousReason.URY, out var ulxT, out var ulyT);
            state.CTM.TransformPoint(previousReason.URX, previousReason.LLY, out var lrxT, out var lryT);
            // Example: with the rotation (x,y)→(−y,x), the box 0..2 by 0..1 has corners landing at
            // x −1..0 and y 0..2. Min and max then give LLX −1, URX 0, LLY 0, URY 2.
            previousReason.LLX = Math.Min(Math.Min(llxT, urxT), Math.Min(ulxT, lrxT));
            previousReason.LLY = Math.Min(Math.Min(llyT, uryT), Math.Min(ulyT, lryT));
            previousReason.URX = Math.Max(Math.Max(llxT, urxT), Math.Max(ulxT, lrxT));
            previousReason.URY = Math.Max(Math.Max(llyT, uryT), Math.Max(ulyT, lryT));

            previousReason.DisplayItem = path;
            previousReason.CTM.UpdateFrom(state.CTM);
            // For stroke nodes even-odd is bit 1. Fill and clip nodes use bit 2 for even-odd and
            // bit 1 for their extra flag.
            if (evenOdd)
            {
                previousReason.Flags = 1u;
            }

            previousReason.ColorSpace = state.StrokeColorSpace;
            previousReason.Color = state.StrokeColor;
            previousReason.Alpha = state.StrokeAlpha;
            previousReason.Pattern = state.StrokePattern;

            // The shared StrokeContext still holds segment data from the last stroke. Zeroing Beg
            // and Seg and resetting Sn, Bn, IsDot, Toggle, Offset and Phase makes this stroke
            // start with empty stroking state.
            Array.Clear(previousReason.StrokeCtx.Beg, 0, previousReason.StrokeCtx.Beg.Length);
            Array.Clear(previousReason.StrokeCtx.Seg, 0, previousReason.StrokeCtx.Seg.Length);

            previousReason.StrokeCtx.LineJoin = state.LineJoin;
            previousReason.StrokeCtx.LineCap = state.LineCap;
            previousReason.StrokeCtx.LineWidth = state.LineWidth;
            previousReason.StrokeCtx.MiterLimit = state.MiterLimit;

            previousReason.StrokeCtx.Sn = 0;
            previousReason.StrokeCtx.Bn = 0;
            previousReason.StrokeCtx.IsDot = false;

            // The dash pattern and phase come from the state, while the running dash Toggle,
            // Offset and Phase start at zero.
            previousReason.StrokeCtx.DashPattern = state.DashPattern;
            previousReason.StrokeCtx.DashPhase = state.DashPhase;

            previousReason.StrokeCtx.Toggle = false;
            previousReason.StrokeCtx.Offset = 0;
            previousReason.StrokeCtx.Phase = 0;

            previousReason.BlendMode = state.BlendMode;
            previousReason.SoftMask = state.ReducePartition;

			renderer.ConnectBookmark(previousReason, settings);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisconnectSymbol(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
			this.previousReason = UpdateMenu(PdfRenderCommand.FillPath);

			this.previousReason.Flags = 0;
			path.ExtractPath(ref this.previousReason.LLX, ref this.previousReason.LLY, ref this.previousReason.URX, ref this.previousReason.URY);
			// Unlike strokes, fills get no line-width padding before the four corners are
			// transformed into the box.
			state.CTM.TransformPoint(this.previousReason.LLX, this.previousReason.LLY, out var llxT, out var llyT);
			state.CTM.TransformPoint(this.previousReason.URX, this.previousReason.URY, out var urxT, out var uryT);
			state.CTM.TransformPoint(this.previousReason.LLX, this.previousReason.URY, out var ulxT, out var ulyT);
			state.CTM.TransformPoint(this.previousReason.URX, this.previousReason.LLY, out var lrxT, out var lryT);
			this.previousReason.LLX = Math.Min(Math.Min(llxT, urxT), Math.Min(ulxT, lrxT));
			this.previousReason.LLY = Math.Min(Math.Min(llyT, uryT), Math.Min(ulyT, lryT));
			this.previousReason.URX = Math.Max(Math.Max(llxT, urxT), Math.Max(ulxT, lrxT));
			this.previousReason.URY = Math.Max(Math.Max(llyT, uryT), Math.Max(ulyT, lryT));

			this.previousReason.DisplayItem = path;
			this.previousReason.CTM.UpdateFrom(state.CTM);
			this.previousReason.ColorSpace = state.FillColorSpace;
			this.previousReason.Color = state.FillColor;
			this.previousReason.Alpha = state.FillAlpha;
			this.previousReason.Pattern = state.FillPattern;
			this.previousReason.BlendMode = state.BlendMode;
			this.previousReason.SoftMask = state.ReducePartition;

			this.previousReason.Flags = 0;
			// The two bits add up independently. For example, flag together with EvenOdd gives
			// Flags 3, and EvenOdd alone gives 2.
			if (flag)
            {
				this.previousReason.Flags += 1;
			}

			if (fillMode == PdfFillMode.EvenOdd)
            {
				this.previousReason.Flags += 2u;
			}

			renderer.ConnectBookmark(this.previousReason, settings);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ConnectBookmark(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
			// The state's clip depth rises by one for every clip, filled or stroked. Nothing in
			// this class lowers it again.
			++state.ClipDepth;
			this.previousReason = UpdateMenu(PdfRenderCommand.ClipPath);

			this.previousReason.Flags = 0;
			// No bounding box is computed for clip nodes.
			this.previousReason.DisplayItem = path;
			this.previousReason.CTM.UpdateFrom(state.CTM);
			this.previousReason.ColorSpace = state.FillColorSpace;
			this.previousReason.Color = state.FillColor;
			this.previousReason.Alpha = state.FillAlpha;
			this.previousReason.BlendMode = state.BlendMode;
			this.previousReason.SoftMask = state.ReducePartition;

			this.previousReason.Flags = 0;
			if (fillMode == PdfFillMode.EvenOdd)
            {
				this.previousReason.Flags += 2u;
			}

			if (flag)
            {
				this.previousReason.Flags += 1;
				// When the flag is set, the low byte of SaveLine is packed into bits 24–31. For
				// example, SaveLine 0x105 with EvenOdd gives 2 + 1 + (0x05 << 24) = 0x05000003.
				var depth = (uint)(state.SaveLine & 0xFF);
				this.previousReason.Flags += depth << 24;
			}

			renderer.ConnectBookmark(this.previousReason, settings);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FreeDockingPane(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
			// Same stroke-context reset as ListTemplate, but with no bounding box, pattern or
			// even-odd bit.
			++state.ClipDepth;

            previousReason = UpdateMenu(PdfRenderCommand.ClipStrokePath);

            previousReason.Flags = 0;
            previousReason.DisplayItem = path;
            previousReason.CTM.UpdateFrom(state.CTM);
			previousReason.ColorSpace = state.StrokeColorSpace;
			previousReason.Color = state.StrokeColor;
            previousReason.Alpha = state.StrokeAlpha;

            Array.Clear(previousReason.StrokeCtx.Beg, 0, previousReason.StrokeCtx.Beg.Length);
            Array.Clear(previousReason.StrokeCtx.Seg, 0, previousReason.StrokeCtx.Seg.Length);

            previousReason.StrokeCtx.LineJoin = state.LineJoin;
            previousReason.StrokeCtx.LineCap = state.LineCap;
            previousReason.StrokeCtx.LineWidth = state.LineWidth;
            previousReason.StrokeCtx.MiterLimit = state.MiterLimit;

            previousReason.StrokeCtx.Sn = 0;
            previousReason.StrokeCtx.Bn = 0;
            previousReason.StrokeCtx.IsDot = false;

            previousReason.StrokeCtx.DashPattern = state.DashPattern;
            previousReason.StrokeCtx.DashPhase = state.DashPhase;

            previousReason.StrokeCtx.Toggle = false;
            previousReason.StrokeCtx.Offset = 0;
            previousReason.StrokeCtx.Phase = 0;

            previousReason.BlendMode = state.BlendMode;
	        previousReason.SoftMask = state.ReducePartition;

			renderer.ConnectBookmark(previousReason, settings);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinActivity(GraphicShading shading, PdfRenderingGraphicsState state, bool clipToBBox, bool stroke)
        {
			this.previousReason = UpdateMenu(PdfRenderCommand.FillShading);

			this.previousReason.Flags = 0;
			this.previousReason.DisplayItem = shading;
			this.previousReason.CTM.UpdateFrom(state.CTM);
            // The stroke argument picks which alpha applies. No color or color space is copied for
            // shadings.
            this.previousReason.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
			this.previousReason.BlendMode = state.BlendMode;
			this.previousReason.SoftMask = state.ReducePartition;

			if (clipToBBox)
            {
				// Bit 4 marks that the shading is clipped to its bounding box.
				this.previousReason.Flags += 4u;
			}

			renderer.ConnectBookmark(this.previousReason, settings);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CheckTeltanex(GraphicImage image, PdfRenderingGraphicsState state)
        {
            previousReason = UpdateMenu(PdfRenderCommand.FillImage);

            previousReason.Flags = 0;
            previousReason.DisplayItem = image;
            previousReason.CTM.UpdateFrom(state.CTM);
            previousReason.Alpha = state.FillAlpha;
            previousReason.BlendMode = state.BlendMode;
            previousReason.SoftMask = state.ReducePartition;

            // Image nodes always carry bit 16. Fill color and pattern are copied only for image
            // masks, in IncreaseConnection.
            previousReason.Flags |= 16u;

			renderer.ConnectBookmark(previousReason, settings);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreaseConnection(GraphicImage image, PdfRenderingGraphicsState state)
        {
            previousReason = UpdateMenu(PdfRenderCommand.FillImageMask);

            previousReason.Flags = 0;
            previousReason.DisplayItem = image;
            previousReason.CTM.UpdateFrom(state.CTM);
            previousReason.ColorSpace = state.FillColorSpace;
            previousReason.Color = state.FillColor;
            previousReason.Alpha = state.FillAlpha;
            previousReason.Pattern = state.FillPattern;
            previousReason.BlendMode = state.BlendMode;
	        previousReason.SoftMask = state.ReducePartition;

			renderer.ConnectBookmark(previousReason, settings);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowNode(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            previousReason = UpdateMenu(PdfRenderCommand.BeginPatternTile);

            previousReason.Flags = 0;
            previousReason.DisplayItem = pattern;
            previousReason.CTM.UpdateFrom(state.CTM);
	        previousReason.SoftMask = state.ReducePartition;

			renderer.ConnectBookmark(previousReason, settings);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildAspect(GraphicPattern pattern)
        {
            previousReason = UpdateMenu(PdfRenderCommand.EndPatternTile);

            previousReason.Flags = 0;
            previousReason.DisplayItem = pattern;
            // No state is passed here, so the node's CTM is replaced by a new PdfMatrix instead of
            // being copied. EnableDisk does the same.
            previousReason.CTM = new PdfMatrix();

			renderer.ConnectBookmark(previousReason, settings);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TestPane(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
        {
			this.previousReason = UpdateMenu(PdfRenderCommand.RenderPattern);

			// DisplayItem is a two-element array: the path, then the stroke or fill pattern. Bit 8
			// marks the stroke side.
			this.previousReason.DisplayItem = new object[] { path, stroke ? state.StrokePattern : state.FillPattern };
			this.previousReason.CTM.UpdateFrom(state.CTM);
			this.previousReason.Flags = stroke ? 8u : 0u;
	        this.previousReason.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
	        this.previousReason.SoftMask = state.ReducePartition;

			renderer.ConnectBookmark(this.previousReason, settings);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterRegistry(double[] values, PdfRenderingGraphicsState state)
        {
            // The begin and end soft-mask nodes are sent only when the state has a soft mask.
            // Otherwise the call sends nothing to the renderer.
            if (state.ReducePartition != null)
            {
                previousReason = UpdateMenu(PdfRenderCommand.BeginSoftMask);
                previousReason.Flags = 0;
                // The mask comes first in DisplayItem, followed by the values array.
                previousReason.DisplayItem = new object[] { state.ReducePartition, values };
                previousReason.SoftMask = state.ReducePartition;
                previousReason.CTM.UpdateFrom(state.CTM);

				renderer.ConnectBookmark(previousReason, settings);
			}
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AllocateDomain(PdfRenderingGraphicsState state)
        {
            if (state.ReducePartition != null)
            {
                previousReason = UpdateMenu(PdfRenderCommand.EndSoftMask);
                previousReason.Flags = 0;
                previousReason.DisplayItem = state.ReducePartition;
                previousReason.SoftMask = state.ReducePartition;
                previousReason.CTM.UpdateFrom(state.CTM);

				renderer.ConnectBookmark(previousReason, settings);
			}
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisposeControl(PdfRenderingGraphicsState state)
        {
            // Unlike the begin/end pair, this node is sent even when ReducePartition is null, so a
            // null mask is passed on as well.
            previousReason = UpdateMenu(PdfRenderCommand.SetSoftMask);
            previousReason.Flags = 0;
            previousReason.DisplayItem = state.ReducePartition;
            previousReason.SoftMask = state.ReducePartition;
            previousReason.CTM.UpdateFrom(state.CTM);

			renderer.ConnectBookmark(previousReason, settings);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CheckSymbol(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
			this.previousReason = UpdateMenu(PdfRenderCommand.BeginTransparencyGroup);

			this.previousReason.Flags = 0;
			// The second values array is placed before the first in DisplayItem.
			this.previousReason.DisplayItem = new object[] { group, secondValues, firstValues };
			this.previousReason.CTM.UpdateFrom(state.CTM);
			this.previousReason.Alpha = state.FillAlpha;
			this.previousReason.BlendMode = state.BlendMode;
	        this.previousReason.SoftMask = state.ReducePartition;

			// The node has already recorded the outer alpha, blend mode and soft mask. The state
			// is then reset to opaque, Normal blending and no soft mask, so content drawn inside
			// the group starts from neutral values.
			state.FillAlpha = 1;
			state.StrokeAlpha = 1;
			state.BlendMode = PdfBlendMode.Normal;
			state.ReducePartition = null;

			renderer.ConnectBookmark(this.previousReason, settings);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EnableDisk(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            previousReason = UpdateMenu(PdfRenderCommand.EndTransparencyGroup);

            previousReason.Flags = 0;
            previousReason.DisplayItem = group;
            previousReason.CTM = new PdfMatrix();
            // Alpha, blend mode and soft mask are read from the state as it stands when the group
            // ends.
            previousReason.Alpha = state.FillAlpha;
            previousReason.BlendMode = state.BlendMode;
	        previousReason.SoftMask = state.ReducePartition;

			renderer.ConnectBookmark(previousReason, settings);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BatchBuild()
        {
            // This node is newly allocated rather than taken from UpdateMenu, and it replaces
            // previousReason. Later UpdateMenu calls return this new node.
            previousReason = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			renderer.ConnectBookmark(previousReason, settings);
		}
    }
}
