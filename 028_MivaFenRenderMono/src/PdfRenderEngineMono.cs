/*
 * Records drawing operations as a linked list of render nodes, and writes pixel rows into strip
 * surfaces of three pixel layouts. OptionsInvoker starts from a root node and handles each
 * graphics-state, path, image, shading, pattern, soft-mask and transparency-group callback. For
 * each one it appends a PdfRenderNode carrying the command and the state fields that command
 * needs. OptionsConverter, ActionType and LineSet share one pattern: FindDevice writes the spans
 * of one row, TestActivator writes a run of ARGB ints, and ToggleContext composites a rectangle
 * from another surface row by row, with or without a gray mask. They differ only in pixel layout
 * (four bytes, two bytes of gray and alpha, or one int), which sets the multiplier on every x
 * offset.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// lastHandler holds the head of the list and colorSet the tail; every append sets
	/// colorSet.Next before moving colorSet, so nodes stay singly linked in call order.
	/// </summary>
	class OptionsInvoker : VectorConverter
	{
		/// <summary>
		/// A null root is replaced by a None node, so the tail is never null and the first append
		/// always has a node to link from.
		/// </summary>
		internal OptionsInvoker(PdfRenderNode rootManager)
		{
			lastHandler = rootManager ?? new PdfRenderNode(PdfRenderCommand.None);
			colorSet = lastHandler;
		}

		/// <summary>
		/// Save node: it records the state at save time, but only the stroke colour space, colour,
		/// alpha and pattern are copied, not the fill values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FindDevice(PdfRenderingGraphicsState rootManager)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			renderNode.DisplayItem = rootManager.FormatOptions;
			renderNode.CTM = new PdfMatrix(rootManager.CTM);
			renderNode.ColorSpace = rootManager.StrokeColorSpace;
			renderNode.Color = rootManager.StrokeColor;
			renderNode.Alpha = rootManager.StrokeAlpha;
			renderNode.Pattern = rootManager.StrokePattern;
			renderNode.BlendMode = rootManager.BlendMode;
			renderNode.SoftMask = rootManager.ProcessMethod;

			// Link first, then advance: swapped, the new node would point to itself and the old
			// tail would lose its link.
			this.colorSet.Next = renderNode;
			this.colorSet = renderNode;
		}

		/// <summary>
		/// Mirrors FindDevice with the restore command, recording the state passed in at restore
		/// time.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestActivator(PdfRenderingGraphicsState rootManager)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			renderNode.DisplayItem = rootManager.FormatOptions;
			renderNode.CTM = new PdfMatrix(rootManager.CTM);
			renderNode.ColorSpace = rootManager.StrokeColorSpace;
			renderNode.Color = rootManager.StrokeColor;
			renderNode.Alpha = rootManager.StrokeAlpha;
			renderNode.Pattern = rootManager.StrokePattern;
			renderNode.BlendMode = rootManager.BlendMode;
			renderNode.SoftMask = rootManager.ProcessMethod;

			this.colorSet.Next = renderNode;
			this.colorSet = renderNode;
		}

		/// <summary>
		/// This node carries only the CTM and the new blend mode.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ToggleContext(PdfRenderingGraphicsState rootManager)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			renderNode.CTM = new PdfMatrix(rootManager.CTM);
			renderNode.BlendMode = rootManager.BlendMode;

			this.colorSet.Next = renderNode;
			this.colorSet = renderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SelectPage(ExtensibleGraphicPath rootManager, PdfRenderingGraphicsState fontHeader, bool fontList)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.StrokePath);

			// The path writes its box into the node's four corner fields through ref, in path
			// space, before any transform.
			rootManager.TestActivator(ref renderNode.LLX, ref renderNode.LLY, ref renderNode.URX, ref renderNode.URY);
			// The box is widened by half the line width before the CTM is applied, so the margin
			// scales with the transform. Example: box (0,0)-(10,10) with width 2 becomes
			// (-1,-1)-(11,11).
			double halfWidth = fontHeader.LineWidth / 2.0;
			renderNode.LLX -= halfWidth;
			renderNode.LLY -= halfWidth;
			renderNode.URX += halfWidth;
			renderNode.URY += halfWidth;

			double x, y;
			// All four corners are transformed and then combined with Min/Max, so the box holds
			// under rotation or skew.
			fontHeader.CTM.TransformPoint(renderNode.LLX, renderNode.LLY, out x, out y);
			double x1, y1;
			fontHeader.CTM.TransformPoint(renderNode.URX, renderNode.URY, out x1, out y1);
			double x2, y2, x3, y3;
			fontHeader.CTM.TransformPoint(renderNode.LLX, renderNode.URY, out x2, out y2);
			fontHeader.CTM.TransformPoint(renderNode.URX, renderNode.LLY, out x3, out y3);

			// Continuing the example with a 90-degree rotation mapping (x,y) to (-y,x): the
			// corners land at (1,-1), (-11,11), (-11,-1) and (1,11), giving the device box
			// (-11,-1)-(1,11).
			renderNode.LLX = Math.Min(Math.Min(x, x1), Math.Min(x2, x3));
			renderNode.LLY = Math.Min(Math.Min(y, y1), Math.Min(y2, y3));
			renderNode.URX = Math.Max(Math.Max(x, x1), Math.Max(x2, x3));
			renderNode.URY = Math.Max(Math.Max(y, y1), Math.Max(y2, y3));

			renderNode.DisplayItem = rootManager.ListCondition();
			renderNode.CTM = new PdfMatrix(fontHeader.CTM);
			// Bit 1 of Flags mirrors the boolean; if the boolean is false, Flags keeps whatever
			// value the node constructor gave it.
			if (fontList)
				renderNode.Flags = 1;
			renderNode.ColorSpace = fontHeader.StrokeColorSpace;
			renderNode.Color = fontHeader.StrokeColor;
			renderNode.Alpha = fontHeader.StrokeAlpha;
			renderNode.Pattern = fontHeader.StrokePattern;
			// Each stroke node gets its own new StrokeContext. The counters and toggles start at
			// zero or false, while width, join, cap, miter and dash come from the state.
			renderNode.StrokeCtx = new StrokeContext();
			renderNode.StrokeCtx.LineJoin = fontHeader.LineJoin;
			renderNode.StrokeCtx.LineCap = fontHeader.LineCap;
			renderNode.StrokeCtx.LineWidth = fontHeader.LineWidth;
			renderNode.StrokeCtx.MiterLimit = fontHeader.MiterLimit;
			renderNode.StrokeCtx.Sn = 0;
			renderNode.StrokeCtx.Bn = 0;
			renderNode.StrokeCtx.IsDot = false;
			renderNode.StrokeCtx.DashPattern = fontHeader.DashPattern;
			renderNode.StrokeCtx.DashPhase = fontHeader.DashPhase;
			renderNode.StrokeCtx.Toggle = false;
			renderNode.StrokeCtx.Offset = 0;
			renderNode.StrokeCtx.Phase = 0;
			renderNode.BlendMode = fontHeader.BlendMode;
			renderNode.SoftMask = fontHeader.ProcessMethod;

			this.colorSet.Next = renderNode;
			this.colorSet = renderNode;
		}

		/// <summary>
		/// Fill node: it uses the same four-corner box as SelectPage, but without the line-width
		/// widening.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void QuoteMenu(ExtensibleGraphicPath rootManager, PdfRenderingGraphicsState fontHeader, PdfFillMode fontList, bool lastHandler)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.FillPath);

			rootManager.TestActivator(ref renderNode.LLX, ref renderNode.LLY, ref renderNode.URX, ref renderNode.URY);

			double x, y;
			fontHeader.CTM.TransformPoint(renderNode.LLX, renderNode.LLY, out x, out y);
			double x1, y1;
			fontHeader.CTM.TransformPoint(renderNode.URX, renderNode.URY, out x1, out y1);
			double x2, y2, x3, y3;
			fontHeader.CTM.TransformPoint(renderNode.LLX, renderNode.URY, out x2, out y2);
			fontHeader.CTM.TransformPoint(renderNode.URX, renderNode.LLY, out x3, out y3);

			renderNode.LLX = Math.Min(Math.Min(x, x1), Math.Min(x2, x3));
			renderNode.LLY = Math.Min(Math.Min(y, y1), Math.Min(y2, y3));
			renderNode.URX = Math.Max(Math.Max(x, x1), Math.Max(x2, x3));
			renderNode.URY = Math.Max(Math.Max(y, y1), Math.Max(y2, y3));

			renderNode.DisplayItem = rootManager.ListCondition();
			renderNode.CTM = new PdfMatrix(fontHeader.CTM);
			renderNode.ColorSpace = fontHeader.FillColorSpace;
			renderNode.Color = fontHeader.FillColor;
			renderNode.Alpha = fontHeader.FillAlpha;
			renderNode.Pattern = fontHeader.FillPattern;
			renderNode.BlendMode = fontHeader.BlendMode;
			renderNode.SoftMask = fontHeader.ProcessMethod;
			// Flags is reset here and built from bits: 1 for the boolean, 2 for the Alternate fill
			// mode. Both together give 3.
			renderNode.Flags = 0;
			if (lastHandler)
				renderNode.Flags += 1;
			if (fontList == PdfFillMode.Alternate)
				renderNode.Flags += 2;
			this.colorSet.Next = renderNode;
			this.colorSet = renderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void Find(ExtensibleGraphicPath rootManager, PdfRenderingGraphicsState fontHeader, PdfFillMode fontList, bool lastHandler)
		{
			// Clip node: it computes no bounding box, and it changes the caller's state by raising
			// ClipDepth by one per clip.
			fontHeader.ClipDepth++;
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.ClipPath);

			renderNode.DisplayItem = rootManager.ListCondition();
			renderNode.CTM = new PdfMatrix(fontHeader.CTM);
			renderNode.ColorSpace = fontHeader.FillColorSpace;
			renderNode.Color = fontHeader.FillColor;
			renderNode.Alpha = fontHeader.FillAlpha;
			renderNode.BlendMode = fontHeader.BlendMode;
			renderNode.SoftMask = fontHeader.ProcessMethod;
			renderNode.Flags = 0;
			if (fontList == PdfFillMode.Alternate)
				renderNode.Flags += 2;

			if (lastHandler)
			{
				renderNode.Flags += 1;
				// Only the low 8 bits of SortDatabase are kept and shifted into bits 24-31, above
				// the 1 and 2 bits. Example: SortDatabase 0x1234 in Alternate mode gives
				// 0x34000003.
				uint sortingHint = (uint)(fontHeader.SortDatabase & 0xFF);
				renderNode.Flags += sortingHint << 24;
			}

			this.colorSet.Next = renderNode;
			this.colorSet = renderNode;
		}

		/// <summary>
		/// Stroke-based clip: like Find it raises ClipDepth, but it records stroke colour and a new
		/// StrokeContext and sets no fill-mode bits.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SelectMenu(ExtensibleGraphicPath rootManager, PdfRenderingGraphicsState fontHeader)
		{
			fontHeader.ClipDepth++;
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

			renderNode.DisplayItem = rootManager.ListCondition();
			renderNode.CTM = new PdfMatrix(fontHeader.CTM);
			renderNode.ColorSpace = fontHeader.StrokeColorSpace;
			renderNode.Color = fontHeader.StrokeColor;
			renderNode.Alpha = fontHeader.StrokeAlpha;
			renderNode.StrokeCtx = new StrokeContext();
			renderNode.StrokeCtx.LineJoin = fontHeader.LineJoin;
			renderNode.StrokeCtx.LineCap = fontHeader.LineCap;
			renderNode.StrokeCtx.LineWidth = fontHeader.LineWidth;
			renderNode.StrokeCtx.MiterLimit = fontHeader.MiterLimit;
			renderNode.StrokeCtx.Sn = 0;
			renderNode.StrokeCtx.Bn = 0;
			renderNode.StrokeCtx.IsDot = false;
			renderNode.StrokeCtx.DashPattern = fontHeader.DashPattern;
			renderNode.StrokeCtx.DashPhase = fontHeader.DashPhase;
			renderNode.StrokeCtx.Toggle = false;
			renderNode.StrokeCtx.Offset = 0;
			renderNode.StrokeCtx.Phase = 0;
			renderNode.BlendMode = fontHeader.BlendMode;
			renderNode.SoftMask = fontHeader.ProcessMethod;

			this.colorSet.Next = renderNode;
			this.colorSet = renderNode;
		}

		/// <summary>
		/// Shading node: lastHandler picks stroke alpha over fill alpha, and fontList adds 4 to
		/// Flags. No colour or box is recorded.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CopyEmulator(GraphicShading rootManager, PdfRenderingGraphicsState fontHeader, bool fontList, bool lastHandler)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.FillShading);

			renderNode.DisplayItem = rootManager;
			renderNode.CTM = new PdfMatrix(fontHeader.CTM);
			renderNode.Alpha = lastHandler ? fontHeader.StrokeAlpha : fontHeader.FillAlpha;
			renderNode.BlendMode = fontHeader.BlendMode;
			renderNode.SoftMask = fontHeader.ProcessMethod;
			if (fontList)
				renderNode.Flags += 4;

			this.colorSet.Next = renderNode;
			this.colorSet = renderNode;
		}

		/// <summary>
		/// Image node: only fill alpha, blend mode and soft mask come from the state. Bit 0x10 is
		/// set by OR, so other bits are left as they are.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PrintAssistant(GraphicImage rootManager, PdfRenderingGraphicsState fontHeader)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.FillImage);

			renderNode.DisplayItem = rootManager;
			renderNode.CTM = new PdfMatrix(fontHeader.CTM);
			renderNode.Alpha = fontHeader.FillAlpha;
			renderNode.BlendMode = fontHeader.BlendMode;
			renderNode.SoftMask = fontHeader.ProcessMethod;

			renderNode.Flags |= 0x10;

			this.colorSet.Next = renderNode;
			this.colorSet = renderNode;
		}

		/// <summary>
		/// Unlike FillImage, the image-mask node carries the fill colour space, colour and pattern.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RegisterFile(GraphicImage rootManager, PdfRenderingGraphicsState fontHeader)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.FillImageMask);

			renderNode.DisplayItem = rootManager;
			renderNode.CTM = new PdfMatrix(fontHeader.CTM);
			renderNode.ColorSpace = fontHeader.FillColorSpace;
			renderNode.Color = fontHeader.FillColor;
			renderNode.Alpha = fontHeader.FillAlpha;
			renderNode.Pattern = fontHeader.FillPattern;
			renderNode.BlendMode = fontHeader.BlendMode;
			renderNode.SoftMask = fontHeader.ProcessMethod;

			this.colorSet.Next = renderNode;
			this.colorSet = renderNode;
		}

		/// <summary>
		/// Tile start: it records the pattern with the current CTM and soft mask only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReduceAspect(GraphicPattern rootManager, PdfRenderingGraphicsState fontHeader)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

			renderNode.DisplayItem = rootManager;
			renderNode.CTM = new PdfMatrix(fontHeader.CTM);
			renderNode.SoftMask = fontHeader.ProcessMethod;

			this.colorSet.Next = renderNode;
			this.colorSet = renderNode;
		}

		/// <summary>
		/// Tile end receives no state, so its CTM is a default-constructed PdfMatrix.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void JoinSelection(GraphicPattern rootManager)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.EndPatternTile);

			renderNode.DisplayItem = rootManager;
			renderNode.CTM = new PdfMatrix();

			this.colorSet.Next = renderNode;
			this.colorSet = renderNode;
		}

		/// <summary>
		/// DisplayItem is a two-element array: the path's list, then the stroke or fill pattern
		/// picked by lastHandler. lastHandler also sets Flags to 8 for stroke and 0 for fill. Only
		/// line width and miter limit go into the StrokeContext.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ToggleDomain(ExtensibleGraphicPath rootManager, PdfRenderingGraphicsState fontHeader, PdfMatrix fontList, bool lastHandler)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.RenderPattern);

			renderNode.DisplayItem = new object[] { rootManager.ListCondition(), lastHandler ? fontHeader.StrokePattern : fontHeader.FillPattern };
			renderNode.CTM = new PdfMatrix(fontHeader.CTM);
			renderNode.Flags = lastHandler ? 8u : 0;
			renderNode.StrokeCtx = new StrokeContext();
			renderNode.StrokeCtx.LineWidth = fontHeader.LineWidth;
			renderNode.StrokeCtx.MiterLimit = fontHeader.MiterLimit;
			renderNode.Alpha = lastHandler ? fontHeader.StrokeAlpha : fontHeader.FillAlpha;
			renderNode.SoftMask = fontHeader.ProcessMethod;

			this.colorSet.Next = renderNode;
			this.colorSet = renderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FreeClient(double[] rootManager, PdfRenderingGraphicsState fontHeader)
		{
			// A soft-mask start is appended only when the state has a mask; otherwise nothing is
			// added. DisplayItem pairs the mask with the double array passed in.
			if (fontHeader.ProcessMethod != null)
			{
				PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				renderNode.DisplayItem = new object[] { fontHeader.ProcessMethod, rootManager };
				renderNode.SoftMask = fontHeader.ProcessMethod;
				renderNode.CTM = new PdfMatrix(fontHeader.CTM);
				this.colorSet.Next = renderNode;
				this.colorSet = renderNode;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SortPartition(PdfRenderingGraphicsState rootManager)
		{
			// The end node is likewise skipped when the state has no mask.
			if (rootManager.ProcessMethod != null)
			{
				PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				renderNode.DisplayItem = rootManager.ProcessMethod;
				renderNode.SoftMask = rootManager.ProcessMethod;
				renderNode.CTM = new PdfMatrix(rootManager.CTM);
				this.colorSet.Next = renderNode;
				this.colorSet = renderNode;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void NavigateStub(PdfRenderingGraphicsState rootManager)
		{
			// Unlike the begin/end pair, this is appended unconditionally, so its DisplayItem and
			// SoftMask may be null.
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			renderNode.DisplayItem = rootManager.ProcessMethod;
			renderNode.SoftMask = rootManager.ProcessMethod;
			renderNode.CTM = new PdfMatrix(rootManager.CTM);

			this.colorSet.Next = renderNode;
			this.colorSet = renderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ProcessView(double[] rootManager, double[] fontHeader, PdfRenderingGraphicsState fontList, PdfTransparencyGroup lastHandler)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);

			// DisplayItem holds the group, then fontHeader, then rootManager, which is the reverse
			// of the parameter order.
			renderNode.DisplayItem = new object[] { lastHandler, fontHeader, rootManager };
			renderNode.CTM = new PdfMatrix(fontList.CTM);
			// Alpha, blend mode and mask are read into the node before the reset below. In the
			// other order, the node would record 1.0, Normal and null.
			renderNode.Alpha = fontList.FillAlpha;
			renderNode.BlendMode = fontList.BlendMode;
			renderNode.SoftMask = fontList.ProcessMethod;

			this.colorSet.Next = renderNode;
			this.colorSet = renderNode;

			// This resets the caller's state, so commands recorded afterwards see full alpha,
			// Normal blending and no soft mask. Nothing in this class restores the old values.
			fontList.FillAlpha = 1.0;
			fontList.StrokeAlpha = 1.0;
			fontList.BlendMode = PdfBlendMode.Normal;
			fontList.ProcessMethod = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AddClient(PdfRenderingGraphicsState rootManager, PdfTransparencyGroup fontHeader)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);

			// The end node uses a default-constructed matrix and takes alpha, blend mode and mask
			// from the state given here. If that is the state ProcessView reset, these are the
			// reset values unless the caller changed them back.
			renderNode.DisplayItem = fontHeader;
			renderNode.CTM = new PdfMatrix();
			renderNode.Alpha = rootManager.FillAlpha;
			renderNode.BlendMode = rootManager.BlendMode;
			renderNode.SoftMask = rootManager.ProcessMethod;

			this.colorSet.Next = renderNode;
			this.colorSet = renderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void InsertXmlFile()
		{
			// Appends the ParseComplete node; nothing here stops further appends after it.
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			this.colorSet.Next = renderNode;
			this.colorSet = renderNode;
		}
	}

	/// <summary>
	/// Writes into a byte strip surface at four bytes per pixel, so every x offset relative to
	/// Bounds.X1 is multiplied by 4.
	/// </summary>
	class OptionsConverter : ProcessService
	{
		Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> rootManager;
		/// <summary>
		/// Scratch row reused by TestActivator, sized for 65,536 pixels of four bytes each.
		/// </summary>
		byte[] fontHeader;
		const int fontList = 64 * 1024;

		internal OptionsConverter(Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> rootManager)
		{
			this.rootManager = rootManager;
			fontHeader = new byte[fontList * 4];
		}

		internal override void FindDevice(PaneService rootManager)
		{
			// y is the surface row. previousMessage is read from index 1 through ToggleDomain()
			// inclusive, so index 0 is never read. Example: y = 10 with Bounds.Y1 = 8 writes
			// bitmap row 2, and a span at x = 5 with Bounds.X1 = 0 starts at byte 20.
			int y = rootManager.JoinSelection;
			int fontHeader = rootManager.ToggleDomain();
			for (int i = 1; i <= fontHeader; i++)
			{
				BuilderStack lastHandler = rootManager.previousMessage[i];
				activeTimer.BatchBuildLine(this.rootManager.Bitmap[y - this.rootManager.Bounds.Y1], (lastHandler.rootManager - this.rootManager.Bounds.X1) * 4, lastHandler.fontHeader, rootManager.filterList, rootManager.parentLog, lastHandler.fontList);
			}
		}

		internal override void TestActivator(int rootManager, int fontHeader, int fontList, int[] lastHandler, int colorSet, byte[] activeTimer, int dataCollection)
		{
			// rootManager is x, fontHeader is y, fontList is the pixel count, and lastHandler
			// holds ARGB ints from index colorSet. The byte[] parameter hides the member
			// activeTimer, hence this.activeTimer below.
			for (int i = 0; i < fontList; i++)
			{
				// Each ARGB int is unpacked as R, G, B, A: red (bits 16-23) goes to byte 0, green
				// to 1, blue to 2 and alpha (bits 24-31) to 3. Example: 0x80FF4000 becomes FF 40
				// 00 80.
				this.fontHeader[4 * i + 3] = (byte)((lastHandler[colorSet + i] >> 24) & 255);
				this.fontHeader[4 * i + 0] = (byte)((lastHandler[colorSet + i] >> 16) & 255);
				this.fontHeader[4 * i + 1] = (byte)((lastHandler[colorSet + i] >> 8) & 255);
				this.fontHeader[4 * i + 2] = (byte)((lastHandler[colorSet + i] >> 0) & 255);
			}
			this.activeTimer.BatchBuildLine(this.rootManager.Bitmap[fontHeader - this.rootManager.Bounds.Y1], (rootManager - this.rootManager.Bounds.X1) * 4, fontList, this.fontHeader, colorSet * 4, activeTimer, dataCollection);
		}

		internal override void ToggleContext(Rendering.RenderingSurfaces.PdfRenderingSurface rootManager, int fontHeader, int fontList, int lastHandler, int colorSet, int activeTimer, int dataCollection, Rendering.RenderingSurfaces.IMaskRenderingSurface nodeDisposed, int cancelCollection)
		{
			// Copies a rectangle colorSet rows high and lastHandler pixels wide from the source at
			// (fontHeader, fontList) to this surface at (activeTimer, dataCollection). The source
			// is cast to the same byte strip type, so it must use this layout or .Bitmap throws.
			byte[][] colorSet1 = (rootManager as Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>).Bitmap;
			int i = fontHeader;
			int q = 0;
			byte[][] r;

			// With no mask, one row of 255 bytes as wide as the source serves every row: q = 0
			// makes r[j * q] always r[0], and i = 0 starts at its first byte.
			if (nodeDisposed == null)
			{
				cancelCollection = 0;
				i = 0;
				r = new byte[1][];
				r[0] = new byte[rootManager.Width];
				for (int x = 0; x < r[0].Length; x++)
					r[0][x] = 255;
			}
			else
			{
				// With a mask, q = 1 selects mask row j, and i = fontHeader starts at the source x
				// in one-byte mask pixels, while the source offset is fontHeader * 4. Example:
				// source x 10 reads source byte 40 and mask byte 10.
				q = 1;
				r = (nodeDisposed as Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int j = 0; j < colorSet; j++)
			{
				// The destination row is j + dataCollection - Bounds.Y1 of this surface and the
				// source row is j + fontList minus the source's Bounds.Y1, so both rectangles step
				// down together.
				this.activeTimer.BatchBuildLine(this.rootManager.Bitmap[j + dataCollection - this.rootManager.Bounds.Y1], (activeTimer - this.rootManager.Bounds.X1) * 4, lastHandler, colorSet1[j + fontList - rootManager.Bounds.Y1], fontHeader * 4, r[j * q], i);
			}
		}
	}

	/// <summary>
	/// Same flow as OptionsConverter for a surface of two bytes per pixel, so every x offset is
	/// doubled and ShowEditor does the writing.
	/// </summary>
	class ActionType : ProcessService
	{
		AddinSet rootManager;
		byte[] fontHeader;
		const int fontList = 64 * 1024;

		internal ActionType(AddinSet rootManager)
		{
			this.rootManager = rootManager;
			// Scratch row for 65,536 pixels at two bytes each.
			fontHeader = new byte[fontList * 2];
		}

		internal override int SelectPage(int rootManager)
		{
			// Packs ARGB into alpha at bits 8-15 and the truncated mean of R, G and B at bits 0-7.
			// Example: 0x80FF0000 gives a = 128 and gray = 255/3 = 85, so 0x8055. The sum is an
			// int of at most 765, so the mean always fits a byte.
			byte a = (byte)((rootManager >> 24) & 255);
			byte r = (byte)((rootManager >> 16) & 255);
			byte g = (byte)((rootManager >> 8) & 255);
			byte b = (byte)((rootManager >> 0) & 255);
			byte gray = (byte)((r + g + b) / 3);
			return (a << 8) | gray;
		}

		internal override void FindDevice(PaneService rootManager)
		{
			// Same span loop as OptionsConverter, with each start x scaled by 2.
			int y = rootManager.JoinSelection;
			int fontHeader = rootManager.ToggleDomain();
			for (int i = 1; i <= fontHeader; i++)
			{
				BuilderStack lastHandler = rootManager.previousMessage[i];
				var bitmap = this.rootManager.Bitmap;
				activeTimer.ShowEditor(bitmap[y - this.rootManager.Bounds.Y1], (lastHandler.rootManager - this.rootManager.Bounds.X1) * 2, lastHandler.fontHeader, rootManager.filterList, rootManager.parentLog, lastHandler.fontList);
			}
		}

		internal override void TestActivator(int rootManager, int fontHeader, int fontList, int[] lastHandler, int colorSet, byte[] activeTimer, int dataCollection)
		{
			for (int i = 0; i < fontList; i++)
			{
				// Uses the same averaging as SelectPage, storing gray at byte 2i and alpha at byte
				// 2i+1.
				byte a = (byte)((lastHandler[colorSet + i] >> 24) & 255);
				byte r = (byte)((lastHandler[colorSet + i] >> 16) & 255);
				byte g = (byte)((lastHandler[colorSet + i] >> 8) & 255);
				byte b = (byte)((lastHandler[colorSet + i] >> 0) & 255);
				byte gray = (byte)((r + g + b) / 3);
				this.fontHeader[2 * i + 0] = gray;
				this.fontHeader[2 * i + 1] = a;
			}
			byte[][] bitmap = this.rootManager.Bitmap;
			this.activeTimer.ShowEditor(bitmap[fontHeader - this.rootManager.Bounds.Y1], (rootManager - this.rootManager.Bounds.X1) * 2, fontList, this.fontHeader, colorSet * 2, activeTimer, dataCollection);
		}

		internal override void ToggleContext(Rendering.RenderingSurfaces.PdfRenderingSurface rootManager, int fontHeader, int fontList, int lastHandler, int colorSet, int activeTimer, int dataCollection, Rendering.RenderingSurfaces.IMaskRenderingSurface nodeDisposed, int cancelCollection)
		{
			// Mask handling matches OptionsConverter. The source must be an AddinSet, and its byte
			// offset is fontHeader * 2 against mask offset fontHeader.
			byte[][] colorSet1 = (rootManager as AddinSet).Bitmap;
			int i = fontHeader;
			int q = 0;
			byte[][] r;

			if (nodeDisposed == null)
			{
				cancelCollection = 0;
				i = 0;
				r = new byte[1][];
				r[0] = new byte[rootManager.Width];
				for (int x = 0; x < r[0].Length; x++)
					r[0][x] = 255;
			}
			else
			{
				q = 1;
				r = (nodeDisposed as Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
			}

			var bitmap = this.rootManager.Bitmap;
			for (int j = 0; j < colorSet; j++)
			{
				this.activeTimer.ShowEditor(bitmap[j + dataCollection - this.rootManager.Bounds.Y1], (activeTimer - this.rootManager.Bounds.X1) * 2, lastHandler, colorSet1[j + fontList - rootManager.Bounds.Y1], fontHeader * 2, r[j * q], i);
			}
		}
	}

	/// <summary>
	/// Int-per-pixel surface: offsets stay in pixels and ARGB ints reach BatchBuildLine
	/// unconverted, so no scratch buffer is kept.
	/// </summary>
	class LineSet : ProcessService
	{
		Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> lastHandler;

		internal LineSet(Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> rootManager)
		{
			lastHandler = rootManager;
		}

		internal override void FindDevice(PaneService rootManager)
		{
			int y = rootManager.JoinSelection;
			int fontHeader = rootManager.ToggleDomain();
			for (int i = 1; i <= fontHeader; i++)
			{
				BuilderStack lastHandler = rootManager.previousMessage[i];
				activeTimer.BatchBuildLine(this.lastHandler.Bitmap[y - this.lastHandler.Bounds.Y1], lastHandler.rootManager - this.lastHandler.Bounds.X1, lastHandler.fontHeader, rootManager.filterList, rootManager.parentLog, lastHandler.fontList);
			}
		}

		internal override void TestActivator(int rootManager, int fontHeader, int fontList, int[] lastHandler, int colorSet, byte[] activeTimer, int dataCollection)
		{
			// The input array and its start index colorSet pass straight through; only x and y are
			// shifted by the surface bounds.
			this.activeTimer.BatchBuildLine(this.lastHandler.Bitmap[fontHeader - this.lastHandler.Bounds.Y1], rootManager - this.lastHandler.Bounds.X1, fontList, lastHandler, colorSet, activeTimer, dataCollection);
		}

		internal override void ToggleContext(Rendering.RenderingSurfaces.PdfRenderingSurface rootManager, int fontHeader, int fontList, int lastHandler, int colorSet, int activeTimer, int dataCollection, Rendering.RenderingSurfaces.IMaskRenderingSurface nodeDisposed, int cancelCollection)
		{
			// Mask handling matches the other two. The source must be an int strip surface, and
			// source and mask offsets are both fontHeader, since one int and one mask byte each
			// cover a pixel.
			int[][] colorSet1 = (rootManager as Rendering.RenderingSurfaces.PdfStripRenderingSurface<int>).Bitmap;
			int i = fontHeader;
			int q = 0;
			byte[][] r;

			if (nodeDisposed == null)
			{
				cancelCollection = 0;
				i = 0;
				r = new byte[1][];
				r[0] = new byte[rootManager.Width];
				for (int x = 0; x < r[0].Length; x++)
					r[0][x] = 255;
			}
			else
			{
				q = 1;
				r = (nodeDisposed as Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int j = 0; j < colorSet; j++)
			{
				this.activeTimer.BatchBuildLine(this.lastHandler.Bitmap[j + dataCollection - this.lastHandler.Bounds.Y1], activeTimer - this.lastHandler.Bounds.X1, lastHandler, colorSet1[j + fontList - rootManager.Bounds.Y1], fontHeader, r[j * q], i);
			}
		}
	}
}
