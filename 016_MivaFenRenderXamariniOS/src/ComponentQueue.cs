/*
 * Turns drawing operations into render nodes and hands each one to a tile renderer. Every
 * overridden hook gets the one node inherited from XmlFileList through SplitServer, stamps it with
 * a PdfRenderCommand and clears Flags. It then copies only the graphics-state fields that command
 * needs and calls RegisterDatabase on the renderer with the stored settings. Because the same node
 * object is refilled on every call, any field a hook does not assign keeps the value an earlier
 * command wrote. Clip hooks also raise state.ClipDepth, and the transparency-group hook resets
 * alpha, blend mode and soft mask on the caller's state.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using MivaFen.Graphics;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;

	/// <summary>
	/// Overrides the empty hooks of XmlFileList; the ones it leaves alone (UpdatePage, JoinClient,
	/// ChangeComponent, LoadSolution) still do nothing for this type.
	/// </summary>
	internal class ComponentQueue : XmlFileList
	{
		/// <summary>
		/// Passed unchanged to the renderer together with every node.
		/// </summary>
		private PdfRendererSettings rendererSettings;
		/// <summary>
		/// Receives every node built here; exposed through IncreaseToolbox.
		/// </summary>
		private PdfTileRenderer commandQueue;

		internal ComponentQueue(PdfTileRenderer renderingContext, PdfRendererSettings rendererSettings)
		{
			commandQueue = renderingContext;
			this.rendererSettings = rendererSettings;
			// The base constructor has already created lastRenderNode; its stroke context is
			// allocated once here, and the stroke hooks clear its Beg and Seg arrays in place
			// rather than allocating a new context.
			lastRenderNode.StrokeCtx = new StrokeContext();
		}

		internal PdfTileRenderer IncreaseToolbox
		{
			get { return commandQueue; }
		}
		/// <summary>
		/// Creates nothing: it writes the command into the shared node and returns that same
		/// instance, so assigning the result back to lastRenderNode leaves the reference unchanged
		/// here. Since it is virtual, a subclass returning another node would make lastRenderNode
		/// and lastWrapper differ.
		/// </summary>
		internal virtual PdfRenderNode SplitServer(PdfRenderCommand commandType)
		{
			lastRenderNode.Command = commandType;
			return lastRenderNode;
		}
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		override internal void CheckQueue(PdfRenderingGraphicsState state)
		{
			// Records a save point with the CTM, stroke colour settings, blend mode and soft mask
			// in effect at the save, with state.GenerateCondition as the display item.
			lastRenderNode = SplitServer(PdfRenderCommand.SaveGraphicsState);
			lastRenderNode.Flags = 0;

			lastRenderNode.DisplayItem = state.GenerateCondition;

			lastRenderNode.CTM.UpdateFrom(state.CTM);
			lastRenderNode.ColorSpace = state.StrokeColorSpace;
			lastRenderNode.Color = state.StrokeColor;
			lastRenderNode.Alpha = state.StrokeAlpha;
			lastRenderNode.Pattern = state.StrokePattern;
			lastRenderNode.BlendMode = state.BlendMode;
			lastRenderNode.SoftMask = state.ClearActivator;

			commandQueue.RegisterDatabase(lastRenderNode, rendererSettings);
		}
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		override internal void InsertProject(PdfRenderingGraphicsState state)
		{
			// Fills the same fields as the save node, but takes them from the state passed in at
			// restore time.
			lastRenderNode = SplitServer(PdfRenderCommand.RestoreGraphicsState);
			lastRenderNode.Flags = 0;

			lastRenderNode.DisplayItem = state.GenerateCondition;

			lastRenderNode.CTM.UpdateFrom(state.CTM);
			lastRenderNode.ColorSpace = state.StrokeColorSpace;
			lastRenderNode.Color = state.StrokeColor;
			lastRenderNode.Alpha = state.StrokeAlpha;
			lastRenderNode.Pattern = state.StrokePattern;
			lastRenderNode.BlendMode = state.BlendMode;
			lastRenderNode.SoftMask = state.ClearActivator;

			commandQueue.RegisterDatabase(lastRenderNode, rendererSettings);
		}
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		override internal void DeploySymbol(PdfRenderingGraphicsState state)
		{
			// Only the CTM and blend mode are refreshed; colour, alpha, mask and bounds keep
			// whatever earlier nodes wrote.
			lastRenderNode = SplitServer(PdfRenderCommand.SetBlendMode);
			lastRenderNode.Flags = 0;
			lastRenderNode.CTM.UpdateFrom(state.CTM);
			lastRenderNode.BlendMode = state.BlendMode;

			commandQueue.RegisterDatabase(lastRenderNode, rendererSettings);
		}
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		override internal void FindToolbox(GraphicPath path, PdfRenderingGraphicsState state, bool isRgb)
		{
			lastRenderNode = SplitServer(PdfRenderCommand.StrokePath);
			lastRenderNode.Flags = 0;

			// Writes the path's box into the four bounds fields in path space, before any CTM is
			// applied.
			path.DeploySymbol(ref lastRenderNode.LLX, ref lastRenderNode.LLY, ref lastRenderNode.URX, ref lastRenderNode.URY);

			// The path bounding box does not contain the entire stroke, because of line width.

			double b = state.LineWidth / 2;

			// Half the line width goes on each side: a box (0,0)-(10,10) with width 2 becomes
			// (-1,-1)-(11,11).
			lastRenderNode.LLX -= b;
			lastRenderNode.LLY -= b;
			lastRenderNode.URX += b;
			lastRenderNode.URY += b;

			double x = 0;
			double y = 0;
			// All four corners are mapped, so the box also holds under rotation or skew.
			state.CTM.TransformPoint(lastRenderNode.LLX, lastRenderNode.LLY, out x, out y);

			double x1 = 0;
			double y1 = 0;
			state.CTM.TransformPoint(lastRenderNode.URX, lastRenderNode.URY, out x1, out y1);
			double x2 = 0;
			double y2 = 0;
			state.CTM.TransformPoint(lastRenderNode.LLX, lastRenderNode.URY, out x2, out y2);
			double x3 = 0;
			double y3 = 0;
			state.CTM.TransformPoint(lastRenderNode.URX, lastRenderNode.LLY, out x3, out y3);

			// The min and max over the four mapped corners give an axis-aligned box; with a CTM
			// that scales by 2, the box above becomes (-2,-2)-(22,22).
			lastRenderNode.LLX = System.Math.Min(System.Math.Min(x, x1), System.Math.Min(x2, x3));
			lastRenderNode.LLY = System.Math.Min(System.Math.Min(y, y1), System.Math.Min(y2, y3));
			lastRenderNode.URX = System.Math.Max(System.Math.Max(x, x1), System.Math.Max(x2, x3));
			lastRenderNode.URY = System.Math.Max(System.Math.Max(y, y1), System.Math.Max(y2, y3));

			lastRenderNode.DisplayItem = path;

			lastRenderNode.CTM.UpdateFrom(state.CTM);

			// Flags was zeroed above, so 0x01 is the only flag a stroke node can carry.
			if(isRgb)
				lastRenderNode.Flags = 0x01;

			lastRenderNode.ColorSpace = state.StrokeColorSpace;
			lastRenderNode.Color = state.StrokeColor;
			lastRenderNode.Alpha = state.StrokeAlpha;
			lastRenderNode.Pattern = state.StrokePattern;

			// Clear StrokeCtx (no alloc)
			System.Array.Clear(lastRenderNode.StrokeCtx.Beg, 0, lastRenderNode.StrokeCtx.Beg.Length);
			System.Array.Clear(lastRenderNode.StrokeCtx.Seg, 0, lastRenderNode.StrokeCtx.Seg.Length);

			lastRenderNode.StrokeCtx.LineJoin = state.LineJoin;
			lastRenderNode.StrokeCtx.LineCap = state.LineCap;
			lastRenderNode.StrokeCtx.LineWidth = state.LineWidth;
			lastRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
			// The shared stroke context is reused, so these counters and toggles are zeroed on
			// every stroke to keep values from the previous stroke from carrying over.
			lastRenderNode.StrokeCtx.Sn = 0;
			lastRenderNode.StrokeCtx.Bn = 0;
			lastRenderNode.StrokeCtx.IsDot = false;
			lastRenderNode.StrokeCtx.DashPattern = state.DashPattern;
			lastRenderNode.StrokeCtx.DashPhase = state.DashPhase;
			lastRenderNode.StrokeCtx.Toggle = false;
			lastRenderNode.StrokeCtx.Offset = 0;
            lastRenderNode.StrokeCtx.Phase = 0;

			lastRenderNode.BlendMode = state.BlendMode;
			lastRenderNode.SoftMask = state.ClearActivator;

			commandQueue.RegisterDatabase(lastRenderNode, rendererSettings);
		}
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		override internal void SplitDatabase(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool inClipping)
		{
			lastRenderNode = SplitServer(PdfRenderCommand.FillPath);
			lastRenderNode.Flags = 0;

			// Unlike the stroke hook, the box is not widened before its four corners are mapped.
			path.DeploySymbol(ref lastRenderNode.LLX, ref lastRenderNode.LLY, ref lastRenderNode.URX, ref lastRenderNode.URY);

			double x = 0;
			double y = 0;
			state.CTM.TransformPoint(lastRenderNode.LLX, lastRenderNode.LLY, out x, out y);

			double x1 = 0;
			double y1 = 0;
			state.CTM.TransformPoint(lastRenderNode.URX, lastRenderNode.URY, out x1, out y1);
			double x2 = 0;
			double y2 = 0;
			state.CTM.TransformPoint(lastRenderNode.LLX, lastRenderNode.URY, out x2, out y2);
			double x3 = 0;
			double y3 = 0;
			state.CTM.TransformPoint(lastRenderNode.URX, lastRenderNode.LLY, out x3, out y3);

			lastRenderNode.LLX = System.Math.Min(System.Math.Min(x, x1), System.Math.Min(x2, x3));
			lastRenderNode.LLY = System.Math.Min(System.Math.Min(y, y1), System.Math.Min(y2, y3));
			lastRenderNode.URX = System.Math.Max(System.Math.Max(x, x1), System.Math.Max(x2, x3));
			lastRenderNode.URY = System.Math.Max(System.Math.Max(y, y1), System.Math.Max(y2, y3));

			lastRenderNode.DisplayItem = path;

			lastRenderNode.CTM.UpdateFrom(state.CTM);
			lastRenderNode.ColorSpace = state.FillColorSpace;
			lastRenderNode.Color = state.FillColor;
			lastRenderNode.Alpha = state.FillAlpha;
			lastRenderNode.Pattern = state.FillPattern;

			lastRenderNode.BlendMode = state.BlendMode;
			lastRenderNode.SoftMask = state.ClearActivator;

			// Flags is zeroed right before the bits are added, so += acts as a bitwise OR:
			// clipping adds 1 and even-odd adds 2, so both together give 3.
			lastRenderNode.Flags = 0;

			if(inClipping)
				lastRenderNode.Flags += 1;
			if(fillMode == PdfFillMode.EvenOdd)
				lastRenderNode.Flags += 2;

			commandQueue.RegisterDatabase(lastRenderNode, rendererSettings);
		}
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		override internal void FindPath(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool toggleClip)
		{
			// Changes the caller's state: each fill clip raises ClipDepth by one before the node
			// is built.
			state.ClipDepth++;

			lastRenderNode = SplitServer(PdfRenderCommand.ClipPath);
			lastRenderNode.Flags = 0;

			// No bounding box is computed here, so the bounds fields still hold the values the
			// previous node left.
			lastRenderNode.DisplayItem = path;

			lastRenderNode.CTM.UpdateFrom(state.CTM);
			lastRenderNode.ColorSpace = state.FillColorSpace;
			lastRenderNode.Color = state.FillColor;
			lastRenderNode.Alpha = state.FillAlpha;

			lastRenderNode.BlendMode = state.BlendMode;
			lastRenderNode.SoftMask = state.ClearActivator;

			lastRenderNode.Flags = 0;

			if(fillMode == PdfFillMode.EvenOdd)
				lastRenderNode.Flags += 0x02;
			if(toggleClip)
			{
				lastRenderNode.Flags += 0x01;

				System.UInt32 u = (System.UInt32)(state.OrderEmulator & 0xFF); // Limit is 255.

				// Only the low byte of OrderEmulator goes into bits 24-31; OrderEmulator 300 gives
				// 300 & 0xFF = 44, so Flags becomes 0x2C000001, or 0x2C000003 with even-odd.
				lastRenderNode.Flags += u << 24;
			}

			commandQueue.RegisterDatabase(lastRenderNode, rendererSettings);
		}
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		override internal void RegisterDatabase(GraphicPath path, PdfRenderingGraphicsState state)
		{
			// Stroke clip: raises ClipDepth like FindPath, but copies the stroke colour and a
			// reset stroke context instead of setting a fill rule.
			state.ClipDepth++;

			lastRenderNode = SplitServer(PdfRenderCommand.ClipStrokePath);
			lastRenderNode.Flags = 0;

			lastRenderNode.DisplayItem = path;

			lastRenderNode.CTM.UpdateFrom(state.CTM);
			lastRenderNode.ColorSpace = state.StrokeColorSpace;
			lastRenderNode.Color = state.StrokeColor;
			lastRenderNode.Alpha = state.StrokeAlpha;

			// Clear StrokeCtx (no alloc)
			System.Array.Clear(lastRenderNode.StrokeCtx.Beg, 0, lastRenderNode.StrokeCtx.Beg.Length);
			System.Array.Clear(lastRenderNode.StrokeCtx.Seg, 0, lastRenderNode.StrokeCtx.Seg.Length);

			lastRenderNode.StrokeCtx.LineJoin = state.LineJoin;
			lastRenderNode.StrokeCtx.LineCap = state.LineCap;
			lastRenderNode.StrokeCtx.LineWidth = state.LineWidth;
			lastRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
			lastRenderNode.StrokeCtx.Sn = 0;
			lastRenderNode.StrokeCtx.Bn = 0;
			lastRenderNode.StrokeCtx.IsDot = false;
			lastRenderNode.StrokeCtx.DashPattern = state.DashPattern;
			lastRenderNode.StrokeCtx.DashPhase = state.DashPhase;
			lastRenderNode.StrokeCtx.Toggle = false;
            lastRenderNode.StrokeCtx.Offset = 0;
            lastRenderNode.StrokeCtx.Phase = 0;

			lastRenderNode.BlendMode = state.BlendMode;
			lastRenderNode.SoftMask = state.ClearActivator;

			commandQueue.RegisterDatabase(lastRenderNode, rendererSettings);
		}
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		override internal void ExitFunction(GraphicShading shading, PdfRenderingGraphicsState state, bool beneathMask, bool useStroke)
		{
			lastRenderNode = SplitServer(PdfRenderCommand.FillShading);
			lastRenderNode.Flags = 0;

			lastRenderNode.DisplayItem = shading;
			lastRenderNode.CTM.UpdateFrom(state.CTM);
			// useStroke picks which alpha applies; flag 0x04 marks beneathMask.
			lastRenderNode.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
			lastRenderNode.BlendMode = state.BlendMode;
			lastRenderNode.SoftMask = state.ClearActivator;

			if(beneathMask)
				lastRenderNode.Flags += 0x04;

			commandQueue.RegisterDatabase(lastRenderNode, rendererSettings);
		}
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		override internal void BatchBuildCondition(GraphicImage image, PdfRenderingGraphicsState state)
		{
			lastRenderNode = SplitServer(PdfRenderCommand.FillImage);
			lastRenderNode.Flags = 0;

			lastRenderNode.DisplayItem = image;

			lastRenderNode.CTM.UpdateFrom(state.CTM);
			lastRenderNode.Alpha = state.FillAlpha;
			lastRenderNode.BlendMode = state.BlendMode;
			lastRenderNode.SoftMask = state.ClearActivator;
			// Flags is 0 at this point, so the |= leaves exactly 0x10.
			lastRenderNode.Flags |= 0x10;

			commandQueue.RegisterDatabase(lastRenderNode, rendererSettings);
		}
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		override internal void RemoveStub(GraphicImage image, PdfRenderingGraphicsState state)
		{
			lastRenderNode = SplitServer(PdfRenderCommand.FillImageMask);
			lastRenderNode.Flags = 0;

			lastRenderNode.DisplayItem = image;

			lastRenderNode.CTM.UpdateFrom(state.CTM);
			// Unlike FillImage, a mask image takes the fill colour space, colour and pattern,
			// because its pixels are painted in the fill colour.
			lastRenderNode.ColorSpace = state.FillColorSpace;
			lastRenderNode.Color = state.FillColor;
			lastRenderNode.Alpha = state.FillAlpha;
			lastRenderNode.Pattern = state.FillPattern;
			lastRenderNode.BlendMode = state.BlendMode;
			lastRenderNode.SoftMask = state.ClearActivator;

			commandQueue.RegisterDatabase(lastRenderNode, rendererSettings);
		}
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		override internal void SavePackage(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// Opens a pattern tile with the current CTM and soft mask; JoinEmulator queues the
			// EndPatternTile node.
			lastRenderNode = SplitServer(PdfRenderCommand.BeginPatternTile);
			lastRenderNode.Flags = 0;

			lastRenderNode.DisplayItem = pattern;

			lastRenderNode.CTM.UpdateFrom(state.CTM);
			lastRenderNode.SoftMask = state.ClearActivator;

			commandQueue.RegisterDatabase(lastRenderNode, rendererSettings);
		}
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		override internal void JoinEmulator(GraphicPattern pattern)
		{
			lastRenderNode = SplitServer(PdfRenderCommand.EndPatternTile);
			lastRenderNode.Flags = 0;

			lastRenderNode.DisplayItem = pattern;

			// A new matrix object replaces the node's CTM, so later UpdateFrom calls write into
			// this instance instead of the one held before.
			lastRenderNode.CTM = new PdfMatrix(); // Identity matrix.

			commandQueue.RegisterDatabase(lastRenderNode, rendererSettings);
		}
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		override internal void ProcessConfig(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
		{
			lastRenderNode = SplitServer(PdfRenderCommand.RenderPattern);

			// The display item pairs the path with the stroke or fill pattern, chosen by
			// useStroke, in that order.
			lastRenderNode.DisplayItem = new object[] { path, useStroke ? state.StrokePattern : state.FillPattern };

			lastRenderNode.CTM.UpdateFrom(state.CTM);

			// Flags is assigned outright rather than cleared and added to: 0x08 for stroke, 0 for
			// fill.
			lastRenderNode.Flags = useStroke ? 0x08u : 0x00u;
			lastRenderNode.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
			lastRenderNode.SoftMask = state.ClearActivator;

			commandQueue.RegisterDatabase(lastRenderNode, rendererSettings);
		}
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		override internal void SplitSolution(double[] backdrop, PdfRenderingGraphicsState state)
		{
			// Without a soft mask nothing is queued, and lastRenderNode keeps its previous
			// command.
			if(state.ClearActivator != null)
			{
				lastRenderNode = SplitServer(PdfRenderCommand.BeginSoftMask);
				lastRenderNode.Flags = 0;

				lastRenderNode.DisplayItem = new object[] { state.ClearActivator, backdrop }; // 0: PdfSoftMask || 1: Effective Backdrop color

				lastRenderNode.SoftMask = state.ClearActivator;
				lastRenderNode.CTM.UpdateFrom(state.CTM);

				commandQueue.RegisterDatabase(lastRenderNode, rendererSettings);
			}
		}
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		override internal void ToggleSelection(PdfRenderingGraphicsState state)
		{
			if(state.ClearActivator != null)
			{
				lastRenderNode = SplitServer(PdfRenderCommand.EndSoftMask);
				lastRenderNode.Flags = 0;

				lastRenderNode.DisplayItem = state.ClearActivator;

				lastRenderNode.SoftMask = state.ClearActivator;
				lastRenderNode.CTM.UpdateFrom(state.CTM);

				commandQueue.RegisterDatabase(lastRenderNode, rendererSettings);
			}
		}
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		override internal void CloseStub(PdfRenderingGraphicsState state)
		{
			// Unlike BeginSoftMask and EndSoftMask, this node is queued even when ClearActivator
			// is null, so a null mask is passed on as well.
			lastRenderNode = SplitServer(PdfRenderCommand.SetSoftMask);
			lastRenderNode.Flags = 0;

			lastRenderNode.DisplayItem = state.ClearActivator;

			lastRenderNode.SoftMask = state.ClearActivator;
			lastRenderNode.CTM.UpdateFrom(state.CTM);

			commandQueue.RegisterDatabase(lastRenderNode, rendererSettings);
		}
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		override internal void NavigateMemory(double[] group, double[] backdrop, PdfRenderingGraphicsState state, PdfTransparencyGroup definition)
		{
			lastRenderNode = SplitServer(PdfRenderCommand.BeginTransparencyGroup);
			lastRenderNode.Flags = 0;

			lastRenderNode.DisplayItem = new object[] { definition, backdrop, group };

			lastRenderNode.CTM.UpdateFrom(state.CTM);
			// The node keeps the group's own alpha, blend mode and soft mask, which must be read
			// before the state is reset below.
			lastRenderNode.Alpha = state.FillAlpha;
			lastRenderNode.BlendMode = state.BlendMode;
			lastRenderNode.SoftMask = state.ClearActivator;

			// Resets the caller's state so content inside the group starts with alpha 1, Normal
			// blending and no soft mask; moving this above the node assignments would lose the
			// group's values.
			state.FillAlpha = 1;
			state.StrokeAlpha = 1;
			state.BlendMode = PdfBlendMode.Normal;
			state.ClearActivator = null;

			commandQueue.RegisterDatabase(lastRenderNode, rendererSettings);
		}
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		override internal void SelectWindow(PdfRenderingGraphicsState state, PdfTransparencyGroup definition)
		{
			lastRenderNode = SplitServer(PdfRenderCommand.EndTransparencyGroup);
			lastRenderNode.Flags = 0;

			lastRenderNode.DisplayItem = definition;

			lastRenderNode.CTM = new PdfMatrix(); // Identity Matrix

			// The end node takes alpha, blend mode and mask from the state passed in, not from the
			// begin node, and uses a fresh matrix.
			lastRenderNode.Alpha = state.FillAlpha;
			lastRenderNode.BlendMode = state.BlendMode;
			lastRenderNode.SoftMask = state.ClearActivator;

			commandQueue.RegisterDatabase(lastRenderNode, rendererSettings);
		}
	}
}
