/*
 * Turns drawing operations into render nodes and hands each one to a tile renderer. Every
 * operation calls SelectDevice to stamp a command onto one shared node, fills that node from the
 * current graphics state and the call's arguments, and passes it with the stored settings to the
 * renderer's UpdatePath. Because the same node is refilled on each call, fields an operation does
 * not set keep the values of the previous one. AddinInvoker builds a closed four-corner path from
 * a four-value array, and FileFactory holds a pair of doubles.
 */
using System.ComponentModel;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Holds the tile renderer and settings for its whole life and forwards one node per operation.
	/// The node in the inherited cancelPosition field is reused across all operations except
	/// AddImage, which replaces it with a new node.
	/// </summary>
	internal class AssistantLayout : PluginInvoker
	{
        /// <summary>
        /// Settings passed unchanged as the second argument of every UpdatePath call.
        /// </summary>
        private MivaFen.Rendering.PdfRendererSettings uriCache;
        /// <summary>
        /// Receiver of every node built here; DetachConnection exposes it.
        /// </summary>
        private MivaFen.Rendering.PdfTileRenderer handlerInitialized;

        /// <summary>
        /// The constructor body dereferences cancelPosition, so the inherited node must already
        /// exist by then.
        /// </summary>
        internal AssistantLayout(MivaFen.Rendering.PdfTileRenderer managerCache, MivaFen.Rendering.PdfRendererSettings uriCache)
		{
            this.handlerInitialized = managerCache;
            this.uriCache = uriCache;
            // One stroke context is made here and then reset in place by each stroke or
            // stroke-clip call rather than recreated.
            this.cancelPosition.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
		}

		internal MivaFen.Rendering.PdfTileRenderer DetachConnection
		{
			get
			{
				return this.handlerInitialized;
			}
		}

		/// <summary>
		/// Stamps the command onto the shared node and returns that same node, so callers assign it
		/// back to cancelPosition and keep editing one object.
		/// </summary>
		internal virtual MivaFen.Rendering.Core.PdfRenderNode SelectDevice(MivaFen.Rendering.Core.PdfRenderCommand managerCache)
		{
            this.cancelPosition.Command = managerCache;
            return this.cancelPosition;
		}

		/// <summary>
		/// Emits SaveGraphicsState carrying the stroke-side colour, alpha and pattern, plus the
		/// CTM, blend mode and soft mask in force at the save.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReduceDeployment(MivaFen.Rendering.PdfRenderingGraphicsState managerCache)
		{
            this.cancelPosition = this.SelectDevice(MivaFen.Rendering.Core.PdfRenderCommand.SaveGraphicsState);
            this.cancelPosition.Flags = 0;
            this.cancelPosition.DisplayItem = managerCache.UpdateDevice;
            // UpdateFrom writes into the node's existing matrix, so the node does not share the
            // state's CTM object and later state changes do not reach it.
            this.cancelPosition.CTM.UpdateFrom(managerCache.CTM);
            this.cancelPosition.ColorSpace = managerCache.StrokeColorSpace;
            this.cancelPosition.Color = managerCache.StrokeColor;
            this.cancelPosition.Alpha = managerCache.StrokeAlpha;
            this.cancelPosition.Pattern = managerCache.StrokePattern;
            this.cancelPosition.BlendMode = managerCache.BlendMode;
            this.cancelPosition.SoftMask = managerCache.JoinDirectory;
            this.handlerInitialized.UpdatePath(this.cancelPosition, this.uriCache);
		}

		/// <summary>
		/// Emits RestoreGraphicsState with the same fields as the save, taken from the state passed
		/// in.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FormatSolution(MivaFen.Rendering.PdfRenderingGraphicsState managerCache)
		{
            this.cancelPosition = this.SelectDevice(MivaFen.Rendering.Core.PdfRenderCommand.RestoreGraphicsState);
            this.cancelPosition.Flags = 0;
            this.cancelPosition.DisplayItem = managerCache.UpdateDevice;
            this.cancelPosition.CTM.UpdateFrom(managerCache.CTM);
            this.cancelPosition.ColorSpace = managerCache.StrokeColorSpace;
            this.cancelPosition.Color = managerCache.StrokeColor;
            this.cancelPosition.Alpha = managerCache.StrokeAlpha;
            this.cancelPosition.Pattern = managerCache.StrokePattern;
            this.cancelPosition.BlendMode = managerCache.BlendMode;
            this.cancelPosition.SoftMask = managerCache.JoinDirectory;
            this.handlerInitialized.UpdatePath(this.cancelPosition, this.uriCache);
		}

		/// <summary>
		/// Emits SetBlendMode; only Flags, the CTM and the blend mode are refreshed, so the other
		/// fields still hold the previous operation's values.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ListNetwork(MivaFen.Rendering.PdfRenderingGraphicsState managerCache)
		{
            this.cancelPosition = this.SelectDevice(MivaFen.Rendering.Core.PdfRenderCommand.SetBlendMode);
            this.cancelPosition.Flags = 0;
            this.cancelPosition.CTM.UpdateFrom(managerCache.CTM);
            this.cancelPosition.BlendMode = managerCache.BlendMode;
            this.handlerInitialized.UpdatePath(this.cancelPosition, this.uriCache);
		}

		/// <summary>
		/// Emits StrokePath with a device-space bounding box. Flags is 1 when the boolean argument
		/// is true and 0 otherwise.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SortDevice(MivaFen.Rendering.Core.ExtensibleGraphicPath managerCache, MivaFen.Rendering.PdfRenderingGraphicsState uriCache, bool handlerInitialized)
		{
            this.cancelPosition = this.SelectDevice(MivaFen.Rendering.Core.PdfRenderCommand.StrokePath);
            this.cancelPosition.Flags = 0;

            // The four corner fields, passed by ref, are read afterwards as the path's box in user
            // space.
            managerCache.FormatSolution(ref this.cancelPosition.LLX, ref this.cancelPosition.LLY, ref this.cancelPosition.URX, ref this.cancelPosition.URY);

            // The box grows by half the line width on every side because a stroke reaches that far
            // from its centre line. For example, box (0,0)-(10,4) with LineWidth 2 becomes
            // (-1,-1)-(11,5).
            double lineWidthByTwo = uriCache.LineWidth / 2;

            this.cancelPosition.LLX -= lineWidthByTwo;
            this.cancelPosition.LLY -= lineWidthByTwo;
            this.cancelPosition.URX += lineWidthByTwo;
            this.cancelPosition.URY += lineWidthByTwo;

            // The corners are transformed in a fixed order: lower-left, upper-right, upper-left,
            // lower-right. With a CTM that flips y, (-1,-1) maps to (-1,1) and (11,5) maps to
            // (11,-5), so the raw corners are out of order until the Min and Max step below.
            double llx, lly;
            uriCache.CTM.TransformPoint(this.cancelPosition.LLX, this.cancelPosition.LLY, out llx, out lly);

            double urx, ury;
            uriCache.CTM.TransformPoint(this.cancelPosition.URX, this.cancelPosition.URY, out urx, out ury);
            double ulx, uly;
            uriCache.CTM.TransformPoint(this.cancelPosition.LLX, this.cancelPosition.URY, out ulx, out uly);
            double lrx, lry;
            uriCache.CTM.TransformPoint(this.cancelPosition.URX, this.cancelPosition.LLY, out lrx, out lry);

            // All four corners are transformed, then reordered with Min and Max, so a
            // flip or a rotation by any angle still yields a box with LL at or below UR that
            // covers all four corners.
            this.cancelPosition.LLX = System.Math.Min(System.Math.Min(llx, urx), System.Math.Min(ulx, lrx));
            this.cancelPosition.LLY = System.Math.Min(System.Math.Min(lly, ury), System.Math.Min(uly, lry));
            this.cancelPosition.URX = System.Math.Max(System.Math.Max(llx, urx), System.Math.Max(ulx, lrx));
            this.cancelPosition.URY = System.Math.Max(System.Math.Max(lly, ury), System.Math.Max(uly, lry));

            // DisplayItem and the CTM are set only after the box is finished; the box already
            // carries the CTM.
            this.cancelPosition.DisplayItem = managerCache;
            this.cancelPosition.CTM.UpdateFrom(uriCache.CTM);
            if (handlerInitialized)
            {
                this.cancelPosition.Flags = 1;
            }

            this.cancelPosition.ColorSpace = uriCache.StrokeColorSpace;
            this.cancelPosition.Color = uriCache.StrokeColor;
            this.cancelPosition.Alpha = uriCache.StrokeAlpha;
            this.cancelPosition.Pattern = uriCache.StrokePattern;
            // The stroke context is shared across strokes, so its arrays are cleared and its
            // counters, dash toggle, offset and phase are reset. Without this, data from the
            // previous stroke would carry into this one.
            System.Array.Clear(this.cancelPosition.StrokeCtx.Beg, 0, this.cancelPosition.StrokeCtx.Beg.Length);
            System.Array.Clear(this.cancelPosition.StrokeCtx.Seg, 0, this.cancelPosition.StrokeCtx.Seg.Length);
            this.cancelPosition.StrokeCtx.LineJoin = uriCache.LineJoin;
            this.cancelPosition.StrokeCtx.LineCap = uriCache.LineCap;
            this.cancelPosition.StrokeCtx.LineWidth = uriCache.LineWidth;
            this.cancelPosition.StrokeCtx.MiterLimit = uriCache.MiterLimit;
            this.cancelPosition.StrokeCtx.Sn = 0;
            this.cancelPosition.StrokeCtx.Bn = 0;
            this.cancelPosition.StrokeCtx.IsDot = false;
            this.cancelPosition.StrokeCtx.DashPattern = uriCache.DashPattern;
            this.cancelPosition.StrokeCtx.DashPhase = uriCache.DashPhase;
            this.cancelPosition.StrokeCtx.Toggle = false;
            this.cancelPosition.StrokeCtx.Offset = 0;
            this.cancelPosition.StrokeCtx.Phase = 0.0;
            this.cancelPosition.BlendMode = uriCache.BlendMode;
            this.cancelPosition.SoftMask = uriCache.JoinDirectory;
            this.handlerInitialized.UpdatePath(this.cancelPosition, this.uriCache);
		}

		/// <summary>
		/// Emits FillPath with the same four-corner device box as a stroke but without the
		/// line-width growth, using the fill-side colour, alpha and pattern.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void LoadToolbox(MivaFen.Rendering.Core.ExtensibleGraphicPath managerCache, MivaFen.Rendering.PdfRenderingGraphicsState uriCache, MivaFen.Graphics.PdfFillMode handlerInitialized, bool cancelPosition)
		{
            this.cancelPosition = this.SelectDevice(MivaFen.Rendering.Core.PdfRenderCommand.FillPath);
            this.cancelPosition.Flags = 0;

            managerCache.FormatSolution(ref this.cancelPosition.LLX, ref this.cancelPosition.LLY, ref this.cancelPosition.URX, ref this.cancelPosition.URY);

            double llx, lly;
            uriCache.CTM.TransformPoint(this.cancelPosition.LLX, this.cancelPosition.LLY, out llx, out lly);

            double urx, ury;
            uriCache.CTM.TransformPoint(this.cancelPosition.URX, this.cancelPosition.URY, out urx, out ury);
            double ulx, uly;
            uriCache.CTM.TransformPoint(this.cancelPosition.LLX, this.cancelPosition.URY, out ulx, out uly);
            double lrx, lry;
            uriCache.CTM.TransformPoint(this.cancelPosition.URX, this.cancelPosition.LLY, out lrx, out lry);

            this.cancelPosition.LLX = System.Math.Min(System.Math.Min(llx, urx), System.Math.Min(ulx, lrx));
            this.cancelPosition.LLY = System.Math.Min(System.Math.Min(lly, ury), System.Math.Min(uly, lry));
            this.cancelPosition.URX = System.Math.Max(System.Math.Max(llx, urx), System.Math.Max(ulx, lrx));
            this.cancelPosition.URY = System.Math.Max(System.Math.Max(lly, ury), System.Math.Max(uly, lry));

            this.cancelPosition.DisplayItem = managerCache;
            this.cancelPosition.CTM.UpdateFrom(uriCache.CTM);
            this.cancelPosition.ColorSpace = uriCache.FillColorSpace;
            this.cancelPosition.Color = uriCache.FillColor;
            this.cancelPosition.Alpha = uriCache.FillAlpha;
            this.cancelPosition.Pattern = uriCache.FillPattern;
            this.cancelPosition.BlendMode = uriCache.BlendMode;
            this.cancelPosition.SoftMask = uriCache.JoinDirectory;
            // Flags is zeroed again here, so it depends only on the two tests below. Bit 1 comes
            // from the boolean and bit 2 from even-odd mode, giving 0 to 3; for example, even-odd
            // with the boolean true gives 3.
            this.cancelPosition.Flags = 0;
            if (cancelPosition)
            {
                this.cancelPosition.Flags += 1;
            }
            if (handlerInitialized == MivaFen.Graphics.PdfFillMode.EvenOdd)
            {
                this.cancelPosition.Flags += 2;
            }

            this.handlerInitialized.UpdatePath(this.cancelPosition, this.uriCache);
		}

		/// <summary>
		/// Emits ClipPath and raises the caller's ClipDepth first, so the graphics state passed in
		/// is changed by this call. No bounding box is computed for clips.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void UpdatePath(MivaFen.Rendering.Core.ExtensibleGraphicPath managerCache, MivaFen.Rendering.PdfRenderingGraphicsState uriCache, MivaFen.Graphics.PdfFillMode handlerInitialized, bool cancelPosition)
		{
			uriCache.ClipDepth += 1;

            this.cancelPosition = this.SelectDevice(MivaFen.Rendering.Core.PdfRenderCommand.ClipPath);
            this.cancelPosition.Flags = 0;

            this.cancelPosition.DisplayItem = managerCache;
            this.cancelPosition.CTM.UpdateFrom(uriCache.CTM);
            this.cancelPosition.ColorSpace = uriCache.FillColorSpace;
            this.cancelPosition.Color = uriCache.FillColor;
            this.cancelPosition.Alpha = uriCache.FillAlpha;
            this.cancelPosition.BlendMode = uriCache.BlendMode;
            this.cancelPosition.SoftMask = uriCache.JoinDirectory;
            this.cancelPosition.Flags = 0;

            // Bit 2 marks even-odd mode, as in FillPath.
            if (handlerInitialized == MivaFen.Graphics.PdfFillMode.EvenOdd)
            {
                this.cancelPosition.Flags += 2;
            }
            // When the boolean is set, bit 1 is added and the low byte of ToggleImage goes into
            // the top byte of Flags. For example, ToggleImage 0x1234 keeps 0x34 and adds
            // 0x34000000; with even-odd mode as well, Flags is 0x34000003.
            if (cancelPosition)
            {
                this.cancelPosition.Flags += 1;
                uint toggleImage = (uint)(uriCache.ToggleImage & 0xFF);
                this.cancelPosition.Flags += toggleImage << 24;
            }

            this.handlerInitialized.UpdatePath(this.cancelPosition, this.uriCache);
		}

		/// <summary>
		/// Emits ClipStrokePath. It raises ClipDepth like ClipPath and resets the shared stroke
		/// context the same way StrokePath does, using stroke-side colour and alpha.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void AllocateEditor(MivaFen.Rendering.Core.ExtensibleGraphicPath managerCache, MivaFen.Rendering.PdfRenderingGraphicsState uriCache)
		{
			uriCache.ClipDepth += 1;
            this.cancelPosition = this.SelectDevice(MivaFen.Rendering.Core.PdfRenderCommand.ClipStrokePath);
            this.cancelPosition.Flags = 0;

            this.cancelPosition.DisplayItem = managerCache;
            this.cancelPosition.CTM.UpdateFrom(uriCache.CTM);
            this.cancelPosition.ColorSpace = uriCache.StrokeColorSpace;
            this.cancelPosition.Color = uriCache.StrokeColor;
            this.cancelPosition.Alpha = uriCache.StrokeAlpha;
            System.Array.Clear(this.cancelPosition.StrokeCtx.Beg, 0, this.cancelPosition.StrokeCtx.Beg.Length);
            System.Array.Clear(this.cancelPosition.StrokeCtx.Seg, 0, this.cancelPosition.StrokeCtx.Seg.Length);
            this.cancelPosition.StrokeCtx.LineJoin = uriCache.LineJoin;
            this.cancelPosition.StrokeCtx.LineCap = uriCache.LineCap;
            this.cancelPosition.StrokeCtx.LineWidth = uriCache.LineWidth;
            this.cancelPosition.StrokeCtx.MiterLimit = uriCache.MiterLimit;
            this.cancelPosition.StrokeCtx.Sn = 0;
            this.cancelPosition.StrokeCtx.Bn = 0;
            this.cancelPosition.StrokeCtx.IsDot = false;
            this.cancelPosition.StrokeCtx.DashPattern = uriCache.DashPattern;
            this.cancelPosition.StrokeCtx.DashPhase = uriCache.DashPhase;
            this.cancelPosition.StrokeCtx.Toggle = false;
            this.cancelPosition.StrokeCtx.Offset = 0;
            this.cancelPosition.StrokeCtx.Phase = 0.0;
            this.cancelPosition.BlendMode = uriCache.BlendMode;
            this.cancelPosition.SoftMask = uriCache.JoinDirectory;
            this.handlerInitialized.UpdatePath(this.cancelPosition, this.uriCache);
		}

		/// <summary>
		/// Emits FillShading. The second boolean picks stroke alpha over fill alpha, and the first
		/// sets bit 4 in Flags.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ClearProject(MivaFen.Rendering.Core.GraphicShading managerCache, MivaFen.Rendering.PdfRenderingGraphicsState uriCache, bool handlerInitialized, bool cancelPosition)
		{
            this.cancelPosition = this.SelectDevice(MivaFen.Rendering.Core.PdfRenderCommand.FillShading);
            this.cancelPosition.Flags = 0;

            this.cancelPosition.DisplayItem = managerCache;
            this.cancelPosition.CTM.UpdateFrom(uriCache.CTM);
            this.cancelPosition.Alpha = cancelPosition ? uriCache.StrokeAlpha : uriCache.FillAlpha;
            this.cancelPosition.BlendMode = uriCache.BlendMode;
            this.cancelPosition.SoftMask = uriCache.JoinDirectory;

            if (handlerInitialized)
            {
                this.cancelPosition.Flags += 4;
            }
            this.handlerInitialized.UpdatePath(this.cancelPosition, this.uriCache);
		}

		/// <summary>
		/// Emits FillImage with fill alpha. Flags was just zeroed, so the OR leaves exactly 16.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ResolvePane(MivaFen.Rendering.Core.GraphicImage managerCache, MivaFen.Rendering.PdfRenderingGraphicsState uriCache)
		{
            this.cancelPosition = this.SelectDevice(MivaFen.Rendering.Core.PdfRenderCommand.FillImage);
            this.cancelPosition.Flags = 0;

            this.cancelPosition.DisplayItem = managerCache;
            this.cancelPosition.CTM.UpdateFrom(uriCache.CTM);
            this.cancelPosition.Alpha = uriCache.FillAlpha;
            this.cancelPosition.BlendMode = uriCache.BlendMode;
            this.cancelPosition.SoftMask = uriCache.JoinDirectory;
            this.cancelPosition.Flags |= 16;
            this.handlerInitialized.UpdatePath(this.cancelPosition, this.uriCache);
		}

		/// <summary>
		/// Emits FillImageMask and, unlike FillImage, copies the fill colour space, colour and
		/// pattern with which the mask is painted.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ConnectBookmark(MivaFen.Rendering.Core.GraphicImage managerCache, MivaFen.Rendering.PdfRenderingGraphicsState uriCache)
		{
            this.cancelPosition = this.SelectDevice(MivaFen.Rendering.Core.PdfRenderCommand.FillImageMask);
            this.cancelPosition.Flags = 0;

            this.cancelPosition.DisplayItem = managerCache;
            this.cancelPosition.CTM.UpdateFrom(uriCache.CTM);
            this.cancelPosition.ColorSpace = uriCache.FillColorSpace;
            this.cancelPosition.Color = uriCache.FillColor;
            this.cancelPosition.Alpha = uriCache.FillAlpha;
            this.cancelPosition.Pattern = uriCache.FillPattern;
            this.cancelPosition.BlendMode = uriCache.BlendMode;
            this.cancelPosition.SoftMask = uriCache.JoinDirectory;
			this.handlerInitialized.UpdatePath(this.cancelPosition, this.uriCache);
		}

		/// <summary>
		/// Emits BeginPatternTile with the pattern as DisplayItem, plus the current CTM and soft
		/// mask.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RegisterAction(MivaFen.Rendering.Core.GraphicPattern managerCache, MivaFen.Rendering.PdfRenderingGraphicsState uriCache)
		{
            this.cancelPosition = this.SelectDevice(MivaFen.Rendering.Core.PdfRenderCommand.BeginPatternTile);
            this.cancelPosition.Flags = 0;

            this.cancelPosition.DisplayItem = managerCache;
            this.cancelPosition.CTM.UpdateFrom(uriCache.CTM);
            this.cancelPosition.SoftMask = uriCache.JoinDirectory;
            this.handlerInitialized.UpdatePath(this.cancelPosition, this.uriCache);
		}

		/// <summary>
		/// Emits EndPatternTile. This needs no graphics state, so it takes only the pattern.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void LoadDirectory(MivaFen.Rendering.Core.GraphicPattern managerCache)
		{
            this.cancelPosition = this.SelectDevice(MivaFen.Rendering.Core.PdfRenderCommand.EndPatternTile);
            this.cancelPosition.Flags = 0;

            this.cancelPosition.DisplayItem = managerCache;
            // A new matrix object replaces the node's CTM instead of being updated in place; later
            // UpdateFrom calls then write into this new object.
            this.cancelPosition.CTM = new MivaFen.Graphics.PdfMatrix();
            this.handlerInitialized.UpdatePath(this.cancelPosition, this.uriCache);
		}

		/// <summary>
		/// Emits RenderPattern. DisplayItem pairs the path with the stroke or fill pattern, chosen
		/// by the boolean, which also picks the alpha and sets Flags to 8 for stroke or 0 for fill.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EditGroup(MivaFen.Rendering.Core.ExtensibleGraphicPath managerCache, MivaFen.Rendering.PdfRenderingGraphicsState uriCache, MivaFen.Graphics.PdfMatrix handlerInitialized, bool cancelPosition)
		{
            this.cancelPosition = this.SelectDevice(MivaFen.Rendering.Core.PdfRenderCommand.RenderPattern);
            // The array order is path first, then pattern; the receiver reads DisplayItem as this
            // pair.
            this.cancelPosition.DisplayItem = new object[] { managerCache, cancelPosition ? uriCache.StrokePattern : uriCache.FillPattern };
            this.cancelPosition.CTM.UpdateFrom(uriCache.CTM);
            this.cancelPosition.Flags = (uint)(cancelPosition ? 8 : 0);
            this.cancelPosition.Alpha = cancelPosition ? uriCache.StrokeAlpha : uriCache.FillAlpha;
            this.cancelPosition.SoftMask = uriCache.JoinDirectory;
            this.handlerInitialized.UpdatePath(this.cancelPosition, this.uriCache);
		}

		/// <summary>
		/// Emits BeginSoftMask only when the state has a soft mask; with none, nothing is sent and
		/// the node is left untouched.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisposeAspect(double[] managerCache, MivaFen.Rendering.PdfRenderingGraphicsState uriCache)
		{
			if (uriCache.JoinDirectory != null)
			{
                this.cancelPosition = this.SelectDevice(MivaFen.Rendering.Core.PdfRenderCommand.BeginSoftMask);
                this.cancelPosition.Flags = 0;
                // The pair is the soft mask followed by the double array argument.
                this.cancelPosition.DisplayItem = new object[] { uriCache.JoinDirectory, managerCache };
                this.cancelPosition.SoftMask = uriCache.JoinDirectory;
                this.cancelPosition.CTM.UpdateFrom(uriCache.CTM);
                this.handlerInitialized.UpdatePath(this.cancelPosition, this.uriCache);
			}
		}

		/// <summary>
		/// Emits EndSoftMask under the same non-null test as BeginSoftMask, so the two are sent or
		/// skipped together for the same mask.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ClearToolbar(MivaFen.Rendering.PdfRenderingGraphicsState managerCache)
		{
			if (managerCache.JoinDirectory != null)
			{
                this.cancelPosition = this.SelectDevice(MivaFen.Rendering.Core.PdfRenderCommand.EndSoftMask);
                this.cancelPosition.Flags = 0;
                this.cancelPosition.DisplayItem = managerCache.JoinDirectory;
                this.cancelPosition.SoftMask = managerCache.JoinDirectory;
                this.cancelPosition.CTM.UpdateFrom(managerCache.CTM);
                this.handlerInitialized.UpdatePath(this.cancelPosition, this.uriCache);
			}
		}

		/// <summary>
		/// Emits SetSoftMask without a null test, so a null soft mask is also forwarded.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void HideGroup(MivaFen.Rendering.PdfRenderingGraphicsState managerCache)
		{
            this.cancelPosition = this.SelectDevice(MivaFen.Rendering.Core.PdfRenderCommand.SetSoftMask);
            this.cancelPosition.Flags = 0;
            this.cancelPosition.DisplayItem = managerCache.JoinDirectory;
            this.cancelPosition.SoftMask = managerCache.JoinDirectory;
            this.cancelPosition.CTM.UpdateFrom(managerCache.CTM);
            this.handlerInitialized.UpdatePath(this.cancelPosition, this.uriCache);
		}

		/// <summary>
		/// Emits BeginTransparencyGroup. DisplayItem holds the group, then the second array, then
		/// the first, which is the reverse of the parameter order.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void OrderVector(double[] managerCache, double[] uriCache, MivaFen.Rendering.PdfRenderingGraphicsState handlerInitialized, MivaFen.Graphics.PdfTransparencyGroup cancelPosition)
		{
            this.cancelPosition = this.SelectDevice(MivaFen.Rendering.Core.PdfRenderCommand.BeginTransparencyGroup);
            this.cancelPosition.Flags = 0;
            this.cancelPosition.DisplayItem = new object[] { cancelPosition, uriCache, managerCache };
            this.cancelPosition.CTM.UpdateFrom(handlerInitialized.CTM);
            // The current fill alpha, blend mode and soft mask are copied to the node before the
            // state is reset below; reversing these steps would send the reset values instead.
            this.cancelPosition.Alpha = handlerInitialized.FillAlpha;
            this.cancelPosition.BlendMode = handlerInitialized.BlendMode;
            this.cancelPosition.SoftMask = handlerInitialized.JoinDirectory;

            // Resetting both alphas to 1, the blend mode to Normal and the soft mask to null means
            // the group's contents are drawn without the outer effects, which stay recorded on the
            // begin node.
            handlerInitialized.FillAlpha = 1.0;
            handlerInitialized.StrokeAlpha = 1.0;
            handlerInitialized.BlendMode = MivaFen.Graphics.PdfBlendMode.Normal;
            handlerInitialized.JoinDirectory = null;
            this.handlerInitialized.UpdatePath(this.cancelPosition, this.uriCache);
		}

		/// <summary>
		/// Emits EndTransparencyGroup with a new CTM object and the fill alpha, blend mode and soft
		/// mask held by the state at the time of this call.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CleanDirectory(MivaFen.Rendering.PdfRenderingGraphicsState managerCache, MivaFen.Graphics.PdfTransparencyGroup uriCache)
		{
            this.cancelPosition = this.SelectDevice(MivaFen.Rendering.Core.PdfRenderCommand.EndTransparencyGroup);
            this.cancelPosition.Flags = 0;
            this.cancelPosition.DisplayItem = uriCache;
            this.cancelPosition.CTM = new MivaFen.Graphics.PdfMatrix();
            this.cancelPosition.Alpha = managerCache.FillAlpha;
            this.cancelPosition.BlendMode = managerCache.BlendMode;
            this.cancelPosition.SoftMask = managerCache.JoinDirectory;
            this.handlerInitialized.UpdatePath(this.cancelPosition, this.uriCache);
		}

		/// <summary>
		/// Emits ParseComplete on a newly built node that replaces cancelPosition. Later
		/// SelectDevice calls return this new node, whose stroke context is not set in this class.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void AddImage()
		{
            this.cancelPosition = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete);
            this.handlerInitialized.UpdatePath(this.cancelPosition, this.uriCache);
		}
	}

    /// <summary>
    /// A path made of four points from one four-value array, with a fixed operator list.
    /// </summary>
    internal class AddinInvoker : MivaFen.Rendering.Core.ExtensibleGraphicPath
    {
        /// <summary>
        /// The array needs at least four values. Elements 0 and 2 act as x, and elements 1 and 3
        /// act as y. For example, [0,0,10,5] gives points (0,0), (10,0), (10,5) and (0,5).
        /// </summary>
        internal AddinInvoker(double[] managerCache)
            : base(8)
        {
            this.points[0] = managerCache[0];
            this.points[1] = managerCache[1];
            this.points[2] = managerCache[2];
            this.points[3] = managerCache[1];
            this.points[4] = managerCache[2];
            this.points[5] = managerCache[3];
            this.points[6] = managerCache[0];
            this.points[7] = managerCache[3];
            // The count comes from the points array length, so the eight values written here, four
            // x and y pairs, fill it exactly.
            this.pointsCount = this.points.Length;
            this.pointsStart = 0;
            // Five operator codes describe the four points; the last code takes no point of its
            // own.
            this.operators[0] = 0;
            this.operators[1] = 1;
            this.operators[2] = 1;
            this.operators[3] = 1;
            this.operators[4] = 5;
            this.operatorsCount = 5;
            this.operatorsStart = 0;
        }

        /// <summary>
        /// The override does nothing, so the fixed contents set in the constructor stay as they
        /// are.
        /// </summary>
        internal override void ReduceDeployment()
        {
        }
    }

    /// <summary>
    /// Holds two doubles, each read and written through one property.
    /// </summary>
    internal class FileFactory
    {
        private double managerCache;
        private double uriCache;

        /// <summary>
        /// Leaves both values at 0.
        /// </summary>
        internal FileFactory()
        {
        }

        internal FileFactory(double managerCache, double uriCache)
        {
            this.managerCache = managerCache;
            this.uriCache = uriCache;
        }

        internal double ViewStream
        {
            get
            {
                return this.managerCache;
            }
            set
            {
                this.managerCache = value;
            }
        }

        internal double RebuildSolution
        {
            get
            {
                return this.uriCache;
            }
            set
            {
                this.uriCache = value;
            }
        }
    }
}
