/*
 * Records rendering operations as a singly linked chain of PdfRenderNode commands, and writes
 * spans and pixel blocks into strip bitmaps that use 4 or 2 bytes per pixel. ToolboxLoader keeps
 * the chain's tail in uriMap. Each of its overrides builds one node from the graphics state it
 * receives, gives it a new PdfMatrix built from the CTM, and links it after the tail, so nodes sit
 * in call order. Some calls also change the state they get: the clip calls raise ClipDepth, and
 * opening a transparency group resets alpha, blend mode and soft mask. AssemblySerializer and
 * DeviceDictionary take span lists, runs of packed 32-bit pixels or whole surfaces. They repack
 * pixels into a fixed scratch buffer where needed and hand rows to rootVersion at byte offsets
 * measured from the target's Bounds.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	#region LOADERS
	internal class ToolboxLoader : DiskLoader
	{
		/// <summary>
		/// A null start node is replaced by a None node, so the chain always has a head and uriMap
		/// is never null on the first append. optionsToken keeps the head while uriMap moves along
		/// the chain.
		/// </summary>
		internal ToolboxLoader(PdfRenderNode activeUserData)
		{
			optionsToken = (activeUserData == null) ? new PdfRenderNode(PdfRenderCommand.None) : activeUserData;
			uriMap = optionsToken;
		}

		/// <summary>
		/// Emits SaveGraphicsState carrying the stroke-side color settings. The node gets a new
		/// PdfMatrix built from the current CTM rather than the state's own matrix instance.
		/// </summary>
		internal override void ClearBitmap(PdfRenderingGraphicsState activeUserData)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			node.DisplayItem = activeUserData.NavigateDomain;
			node.CTM = new PdfMatrix(activeUserData.CTM);
			node.ColorSpace = activeUserData.StrokeColorSpace;
			node.Color = activeUserData.StrokeColor;
			node.Alpha = activeUserData.StrokeAlpha;
			node.Pattern = activeUserData.StrokePattern;
			node.BlendMode = activeUserData.BlendMode;
			node.SoftMask = activeUserData.ExitAddin;
			// Every append takes these two steps: link the node after the tail, then advance the
			// tail. Without the second step, the next append would replace this node's successor
			// instead of extending the chain.
			uriMap.Next = node;
			uriMap = node;
		}

		/// <summary>
		/// Same fields as the save node, emitted as RestoreGraphicsState.
		/// </summary>
		internal override void FindContext(PdfRenderingGraphicsState activeUserData)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			node.DisplayItem = activeUserData.NavigateDomain;
			node.CTM = new PdfMatrix(activeUserData.CTM);
			node.ColorSpace = activeUserData.StrokeColorSpace;
			node.Color = activeUserData.StrokeColor;
			node.Alpha = activeUserData.StrokeAlpha;
			node.Pattern = activeUserData.StrokePattern;
			node.BlendMode = activeUserData.BlendMode;
			node.SoftMask = activeUserData.ExitAddin;
			uriMap.Next = node;
			uriMap = node;
		}

		/// <summary>
		/// Records only the CTM and blend mode; no color, mask or display item is set.
		/// </summary>
		internal override void EnablePath(PdfRenderingGraphicsState activeUserData)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			node.CTM = new PdfMatrix(activeUserData.CTM);
			node.BlendMode = activeUserData.BlendMode;
			uriMap.Next = node;
			uriMap = node;
		}

		internal override void UpdateTreeNode(ExtensibleGraphicPath activeUserData, PdfRenderingGraphicsState generatorHandle, bool filterList)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);
			activeUserData.FindContext(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
			// Widens the path box by half the line width on each side, since a stroke extends that
			// far past the path. With width 2, the box (0,0,10,5) becomes (-1,-1,11,6).
			double halfLW = generatorHandle.LineWidth / 2;
			node.LLX -= halfLW; node.LLY -= halfLW; node.URX += halfLW; node.URY += halfLW;

			double x1, y1, x2, y2;
			// Only the two stored corners are mapped, then reordered with Min/Max so a flipping
			// CTM still yields LL <= UR. For example, scale (1,-1) sends y values -1 and 6 to 1
			// and -6, giving LLY -6 and URY 1.
			generatorHandle.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
			generatorHandle.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);

			node.LLX = Math.Min(x1, x2);
			node.LLY = Math.Min(y1, y2);
			node.URX = Math.Max(x1, x2);
			node.URY = Math.Max(y1, y2);

			node.DisplayItem = activeUserData.DisableStream();
			node.CTM = new PdfMatrix(generatorHandle.CTM);
			// Bit 1 marks the stroke when filterList is true; otherwise Flags keeps whatever value
			// the new node starts with.
			if (filterList)	node.Flags = 1;

			node.ColorSpace = generatorHandle.StrokeColorSpace;
			node.Color = generatorHandle.StrokeColor;
			node.Alpha = generatorHandle.StrokeAlpha;
			node.Pattern = generatorHandle.StrokePattern;

			// The dash-walk fields Sn, Bn, IsDot, Toggle, Offset and Phase start cleared; only the
			// dash pattern and phase come from the state.
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineJoin = generatorHandle.LineJoin;
			node.StrokeCtx.LineCap = generatorHandle.LineCap; 
			node.StrokeCtx.LineWidth = generatorHandle.LineWidth;
			node.StrokeCtx.MiterLimit = generatorHandle.MiterLimit;
			node.StrokeCtx.Sn = 0;
			node.StrokeCtx.Bn = 0;
			node.StrokeCtx.IsDot = false;
			node.StrokeCtx.DashPattern = generatorHandle.DashPattern;
			node.StrokeCtx.DashPhase = generatorHandle.DashPhase;
			node.StrokeCtx.Toggle = false;
			node.StrokeCtx.Offset = 0;
			node.StrokeCtx.Phase = 0;

			node.BlendMode = generatorHandle.BlendMode;
			node.SoftMask = generatorHandle.ExitAddin;

			uriMap.Next = node;
			uriMap = node;
		}

		internal override void LoadPath(ExtensibleGraphicPath activeUserData, PdfRenderingGraphicsState generatorHandle, PdfFillMode filterList, bool optionsToken)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);
			// No half line width is added here, because a fill covers only the path's own box.
			activeUserData.FindContext(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

			double x1, y1, x2, y2;
			generatorHandle.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
			generatorHandle.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);

			node.LLX = Math.Min(x1, x2);
			node.LLY = Math.Min(y1, y2);
			node.URX = Math.Max(x1, x2);
			node.URY = Math.Max(y1, y2);

			node.DisplayItem = activeUserData.DisableStream();
			node.CTM = new PdfMatrix(generatorHandle.CTM);
			node.ColorSpace = generatorHandle.FillColorSpace;
			node.Color = generatorHandle.FillColor;
			node.Alpha = generatorHandle.FillAlpha;
			node.Pattern = generatorHandle.FillPattern;
			node.BlendMode = generatorHandle.BlendMode;
			node.SoftMask = generatorHandle.ExitAddin;

			// Bit 1 is set when optionsToken is true and bit 2 for nonzero winding. Both together
			// give 3; even-odd without the option gives 0.
			node.Flags = 0;
			if (optionsToken) 
				node.Flags++;
			if (filterList == PdfFillMode.NotZeroWinding)
				node.Flags += 2;
			uriMap.Next = node;
			uriMap = node;
		}

		internal override void ListOutline(ExtensibleGraphicPath activeUserData, PdfRenderingGraphicsState generatorHandle, PdfFillMode filterList, bool optionsToken)
		{
			// ClipDepth rises before the node is built, so each recorded clip raises the state's
			// depth by one. Nothing in this class lowers it.
			generatorHandle.ClipDepth++;

			// Clip nodes carry no bounding box, unlike the stroke and fill nodes.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
			node.DisplayItem = activeUserData.DisableStream();
			node.CTM = new PdfMatrix(generatorHandle.CTM);
			node.ColorSpace = generatorHandle.FillColorSpace;
			node.Color = generatorHandle.FillColor;
			node.Alpha = generatorHandle.FillAlpha;
			node.BlendMode = generatorHandle.BlendMode;
			node.SoftMask = generatorHandle.ExitAddin;

			node.Flags = 0;
			if (filterList == PdfFillMode.NotZeroWinding) node.Flags += 2;
			if (optionsToken)
			{
				node.Flags++;
				// The low byte of ChangeMethod goes into bits 24 to 31, and only when optionsToken
				// is set. For example, ChangeMethod 0x105 with nonzero winding gives 0x05000003.
				uint temp = (uint)(generatorHandle.ChangeMethod & 0xff);
				node.Flags += (temp << 24);
			}
			uriMap.Next = node;
			uriMap = node;
		}

		/// <summary>
		/// Stroke-based clip: it takes the stroke settings and a fresh dash context like
		/// UpdateTreeNode, but sets no bounding box or Pattern, and it also raises ClipDepth.
		/// </summary>
		internal override void RemoveFunction(ExtensibleGraphicPath activeUserData, PdfRenderingGraphicsState generatorHandle)
		{
			generatorHandle.ClipDepth++;

			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			node.DisplayItem = activeUserData.DisableStream();
			node.CTM = new PdfMatrix(generatorHandle.CTM);
			node.ColorSpace = generatorHandle.StrokeColorSpace;
			node.Color = generatorHandle.StrokeColor;
			node.Alpha = generatorHandle.StrokeAlpha;

			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineJoin = generatorHandle.LineJoin;
			node.StrokeCtx.LineCap = generatorHandle.LineCap;
			node.StrokeCtx.LineWidth = generatorHandle.LineWidth;
			node.StrokeCtx.MiterLimit = generatorHandle.MiterLimit;
			node.StrokeCtx.Sn = 0;
			node.StrokeCtx.Bn = 0;
			node.StrokeCtx.IsDot = false;
			node.StrokeCtx.DashPattern = generatorHandle.DashPattern;
			node.StrokeCtx.DashPhase = generatorHandle.DashPhase;
			node.StrokeCtx.Toggle = false;
			node.StrokeCtx.Offset = 0;
			node.StrokeCtx.Phase = 0;

			node.BlendMode = generatorHandle.BlendMode;
			node.SoftMask = generatorHandle.ExitAddin;
			uriMap.Next = node;
			uriMap = node;
		}

		internal override void ExtractTemplate(GraphicShading activeUserData, PdfRenderingGraphicsState generatorHandle, bool filterList, bool optionsToken)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
			node.DisplayItem = activeUserData;		
			node.CTM = new PdfMatrix(generatorHandle.CTM);
			// optionsToken picks stroke alpha over fill alpha; filterList adds 4 to Flags.
			node.Alpha = optionsToken ? generatorHandle.StrokeAlpha : generatorHandle.FillAlpha;
			node.BlendMode = generatorHandle.BlendMode;
			node.SoftMask = generatorHandle.ExitAddin;
			if (filterList)
				node.Flags += 4;
			uriMap.Next = node;
			uriMap = node;
		}

		internal override void IncreaseCommand(GraphicImage activeUserData, PdfRenderingGraphicsState generatorHandle)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
			node.DisplayItem = activeUserData;
			node.CTM = new PdfMatrix(generatorHandle.CTM);
			node.Alpha = generatorHandle.FillAlpha;
			node.BlendMode = generatorHandle.BlendMode;
			node.SoftMask = generatorHandle.ExitAddin;
			// Bit 16 is set with OR, so it ends up set once whatever the node's starting flags
			// are.
			node.Flags |= 16;
			uriMap.Next = node;
			uriMap = node;
		}

		/// <summary>
		/// Image masks are painted with the fill color, color space and pattern, unlike plain
		/// images.
		/// </summary>
		internal override void ToggleAspect(GraphicImage activeUserData, PdfRenderingGraphicsState generatorHandle)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			node.DisplayItem = activeUserData;
			node.CTM = new PdfMatrix(generatorHandle.CTM);
			node.ColorSpace = generatorHandle.FillColorSpace;
			node.Color = generatorHandle.FillColor;
			node.Alpha = generatorHandle.FillAlpha;
			node.Pattern = generatorHandle.FillPattern;
			node.BlendMode = generatorHandle.BlendMode;
			node.SoftMask = generatorHandle.ExitAddin;
			uriMap.Next = node;
			uriMap = node;
		}

		internal override void ReduceAssistant(GraphicPattern activeUserData, PdfRenderingGraphicsState generatorHandle)
		{
			// BeginPatternTile and EndPatternTile bracket the nodes recorded for one tile.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			node.DisplayItem = activeUserData;
			node.CTM = new PdfMatrix(generatorHandle.CTM);
			node.SoftMask = generatorHandle.ExitAddin;
			uriMap.Next = node;
			uriMap = node;
		}

		internal override void DisconnectDomain(GraphicPattern activeUserData)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			node.DisplayItem = activeUserData;
			// The end node uses a default-constructed matrix instead of the state's CTM.
			node.CTM = new PdfMatrix();
			uriMap.Next = node;
			uriMap = node;
		}

		internal override void OpenXmlFile(ExtensibleGraphicPath activeUserData, PdfRenderingGraphicsState generatorHandle, PdfMatrix filterList, bool optionsToken)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// DisplayItem pairs the path stream with the stroke or fill pattern chosen by
			// optionsToken. Flags 8 marks the stroke case, and only line width and miter limit are
			// filled into the stroke context.
			node.DisplayItem = new object[] { activeUserData.DisableStream(), optionsToken ? generatorHandle.StrokePattern : generatorHandle.FillPattern };
			node.CTM = new PdfMatrix(generatorHandle.CTM);
			node.Flags = optionsToken ? 8u : 0u;
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineWidth = generatorHandle.LineWidth;
			node.StrokeCtx.MiterLimit = generatorHandle.MiterLimit;
			node.Alpha = optionsToken ? generatorHandle.StrokeAlpha : generatorHandle.FillAlpha;
			node.SoftMask = generatorHandle.ExitAddin;

			uriMap.Next = node;
			uriMap = node;
		}

		internal override void ReduceEditor(double[] activeUserData, PdfRenderingGraphicsState generatorHandle)
		{
			// Nothing is recorded without a soft mask, so BeginSoftMask and EndSoftMask nodes
			// appear only for masked states. The double array travels with the mask in
			// DisplayItem.
			if (generatorHandle.ExitAddin != null)
			{
				PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				node.DisplayItem = new object[] { generatorHandle.ExitAddin, activeUserData };
				node.SoftMask = generatorHandle.ExitAddin;
				node.CTM = new PdfMatrix(generatorHandle.CTM);

				uriMap.Next = node;
				uriMap = node;
			}		
		}

		internal override void OpenIcon(PdfRenderingGraphicsState activeUserData)
		{
			if (activeUserData.ExitAddin != null)
			{
				PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				node.DisplayItem = activeUserData.ExitAddin;
				node.SoftMask = activeUserData.ExitAddin;
				node.CTM = new PdfMatrix(activeUserData.CTM);

				uriMap.Next = node;
				uriMap = node;
			}
		}

		/// <summary>
		/// Unlike the begin/end pair, SetSoftMask is always recorded, including when the mask is
		/// null.
		/// </summary>
		internal override void FreeStore(PdfRenderingGraphicsState activeUserData)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			node.DisplayItem = activeUserData.ExitAddin;
			node.SoftMask = activeUserData.ExitAddin;
			node.CTM = new PdfMatrix(activeUserData.CTM);

			uriMap.Next = node;
			uriMap = node;
		}

		internal override void EditXmlFile(double[] activeUserData, double[] generatorHandle, PdfRenderingGraphicsState filterList, PdfTransparencyGroup optionsToken)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			// DisplayItem holds the group followed by the two arrays in reverse parameter order:
			// generatorHandle, then activeUserData.
			node.DisplayItem = new object[] { optionsToken, generatorHandle, activeUserData };
			node.CTM = new PdfMatrix(filterList.CTM);
			node.Alpha = filterList.FillAlpha;
			node.BlendMode = filterList.BlendMode;
			node.SoftMask = filterList.ExitAddin;

			uriMap.Next = node;
			uriMap = node;
			// The node captures the outer alpha, blend mode and mask first. The state is then
			// reset to alpha 1, Normal blending and no mask, so content inside the group is
			// recorded without them. Doing the reset first would store the reset values in the
			// node.
			filterList.FillAlpha = 1.0;
			filterList.StrokeAlpha = 1.0;
			filterList.BlendMode = PdfBlendMode.Normal;
			filterList.ExitAddin = null;
		}

		internal override void HideSymbol(PdfRenderingGraphicsState activeUserData, PdfTransparencyGroup generatorHandle)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			node.DisplayItem = generatorHandle;
			// The end node reads alpha, blend mode and mask from the state passed in, and uses a
			// default-constructed matrix.
			node.CTM = new PdfMatrix();
			node.Alpha = activeUserData.FillAlpha;
			node.BlendMode = activeUserData.BlendMode;
			node.SoftMask = activeUserData.ExitAddin;
			uriMap.Next = node;
			uriMap = node;
		}

		internal override void ExitEditor()
		{
			// Final node of the chain, appended after all drawing commands.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			uriMap.Next = node;
			uriMap = node;
		}

	}

	#endregion

	#region SERIALIZERS
	/// <summary>
	/// Writes into a strip surface with 4 bytes per pixel; generatorHandle is a scratch buffer
	/// sized for 65536 such pixels.
	/// </summary>
	internal class AssemblySerializer : CommandService
	{
		private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> activeUserData;
		private byte[] generatorHandle;
		private const int filterList = 65536;

		internal AssemblySerializer(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> activeUserData)
		{
			this.activeUserData = activeUserData;
			generatorHandle = new byte[65536 * 4];
		}
		
		internal override void ClearBitmap(RegistrySite activeUserData)
		{			
			
			// Rows are stored from Bounds.Y1, and bytes from Bounds.X1 at 4 per pixel. With X1 at
			// 100, a span starting at x 103 begins at byte 12.
			int v = activeUserData.DisconnectDomain; //destY
			int count = activeUserData.OpenXmlFile();
			DeploymentLoader blk;
			int i;

			// Spans are read from handlerInstance at indices 1 through count, so this loop never
			// reads index 0.
			for (i = 1; i <= count; i++)
			{
				blk = activeUserData.handlerInstance[i];
				rootVersion.SortPane(
						this.activeUserData.Bitmap[v - this.activeUserData.Bounds.Y1],				//byte[] destBuffer
						(blk.activeUserData - this.activeUserData.Bounds.X1) * 4,							//int startDestIndex
						blk.generatorHandle,																//int nPixelNum
						activeUserData.nextQuery,															//IList<int> index
						activeUserData.syncObjectSet,														//IList<byte> col
						blk.filterList																		//int putType
					);
			}
		}

		internal override void FindContext(int activeUserData, int generatorHandle, int filterList, int[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
		{
			// Repacks each packed int into the scratch buffer with its top byte moved last, so
			// 0x80FF4010 becomes FF 40 10 80. The pixel count must fit the 65536-pixel scratch
			// buffer.
			for (int i = 0; i < filterList; i++)
			{
				this.generatorHandle[4 * i + 3] = (byte)((optionsToken[uriMap + i] >> 24) & 0xff);
				this.generatorHandle[4 * i + 0] = (byte)((optionsToken[uriMap + i] >> 16) & 0xff);
				this.generatorHandle[4 * i + 1] = (byte)((optionsToken[uriMap + i] >> 8) & 0xff);
				this.generatorHandle[4 * i + 2] = (byte)((optionsToken[uriMap + i]) & 0xff);
			}
			
			// The scratch buffer is always filled from index 0, so the unpacked pixels are read
			// from offset 0 as well.
			this.rootVersion.SortPane(this.activeUserData.Bitmap[generatorHandle - this.activeUserData.Bounds.Y1],	//destBuffer
				(activeUserData - this.activeUserData.Bounds.X1) * 4,							//startDestIndex
				filterList,																		//nPixelNum
				this.generatorHandle,															//index
				0,																		//startIndexIndex
				rootVersion,																	//col
				syncObjectCount																	//putType
			);
		}

		/// <summary>
		/// Copies uriMap rows of optionsToken pixels from another strip surface, starting at
		/// (generatorHandle, filterList), to (rootVersion, syncObjectCount) on this surface, with
		/// optional per-pixel alpha from a Gray8 mask. The source must be a
		/// PdfStripRenderingSurface&lt;byte&gt;; otherwise the as-cast yields null and reading
		/// Bitmap throws.
		/// </summary>
		internal override void EnablePath(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface activeUserData, int generatorHandle, int filterList, int optionsToken, int uriMap, int rootVersion, int syncObjectCount,
			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface lineCollection, int lastVariable)
		{
			byte[][] src = (activeUserData as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>).Bitmap;
			int startSrcIndex = generatorHandle;
			int xtag = 0;
			byte[][] srcAlpha;

			// Without a mask, one row of 255s as wide as the source is built, and xtag 0 makes
			// every row reuse it from offset 0. With a mask, xtag 1 selects mask row j, which is
			// read from the source x at one byte per pixel.
			if (lineCollection == null)
			{
				lastVariable = 0;
				startSrcIndex = 0;
				srcAlpha = new byte[1][];
				srcAlpha[0] = new byte[activeUserData.Width];

				for (int i = 0; i < srcAlpha[0].Length; i++)
					srcAlpha[0][i] = 255;
			}
			else
			{
				xtag = 1;
				srcAlpha = (lineCollection as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int j = 0; j < uriMap; j++)
			{
				// Source rows are offset by the source's own Y1 and destination rows by this
				// surface's Y1. Mask rows use j alone, so mask row 0 lines up with the first
				// copied row.
				this.rootVersion.SortPane(this.activeUserData.Bitmap[j + syncObjectCount - this.activeUserData.Bounds.Y1], (rootVersion - this.activeUserData.Bounds.X1) * 4, optionsToken, src[j + filterList - activeUserData.Bounds.Y1],
					generatorHandle*4, srcAlpha[j*xtag], startSrcIndex);
			}
		}

	}

	/// <summary>
	/// Same three write paths for a SymbolFactory bitmap at 2 bytes per pixel (gray, then the top
	/// byte), writing through ClearPlugin instead of SortPane. The scratch buffer holds 65536
	/// two-byte pixels.
	/// </summary>
	internal class DeviceDictionary : CommandService
	{
		private SymbolFactory activeUserData;
		private byte[] generatorHandle;
		private const int filterList = 65536;

		internal DeviceDictionary(SymbolFactory activeUserData)
		{
			this.activeUserData = activeUserData;
			generatorHandle = new byte[65536 * 2];
		}
		/// <summary>
		/// Folds a packed pixel into a 16-bit value: the top byte sits above the integer mean of
		/// the other three bytes. For 0x80FF4010, (255+64+16)/3 = 111, giving 0x806F.
		/// </summary>
		internal override int UpdateTreeNode(int activeUserData)
		{
			byte A = (byte)((activeUserData >> 24) & 0xff);
			byte R = (byte)((activeUserData >> 16) & 0xff);
			byte G = (byte)((activeUserData >> 8) & 0xff);
			byte B = (byte)((activeUserData) & 0xff);
			byte gray = (byte)((R + G + B) / 3);
			return (A << 8) | gray;
		}

		internal override void ClearBitmap(RegistrySite activeUserData)
		{
			int v = activeUserData.DisconnectDomain; //destY
			int count = activeUserData.OpenXmlFile();
			DeploymentLoader blk;
			int i;	
			byte[][] bm = this.activeUserData.Bitmap;

			// Same 1-based span walk as the 4-byte serializer, with the start x scaled by 2.
			for (i = 1; i <= count; i++)
			{
				blk = activeUserData.handlerInstance[i];
				rootVersion.ClearPlugin(
						bm[v - this.activeUserData.Bounds.Y1],			//byte[] destBuffer
						(blk.activeUserData - this.activeUserData.Bounds.X1) * 2,		//int startDestIndex
						blk.generatorHandle,										//int nPixelNum
						activeUserData.nextQuery,									//IList<int> index
						activeUserData.syncObjectSet,								//IList<byte> col
						blk.filterList												//int putType
					);
			}
		}

		internal override void FindContext(int activeUserData, int generatorHandle, int filterList, int[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
		{
			byte a, r, g, b;
			for (int i = 0; i < filterList; i++)
			{
				a = (byte)((optionsToken[uriMap + i] >> 24) & 0xff);
				r = (byte)((optionsToken[uriMap + i] >> 16) & 0xff);
				g = (byte)((optionsToken[uriMap + i] >> 8) & 0xff);
				b = (byte)((optionsToken[uriMap + i]) & 0xff);

				// Gray, computed with the same integer mean as UpdateTreeNode, goes to the even
				// byte and the top byte to the odd byte.
				this.generatorHandle[2 * i + 0] = (byte)((r+g+b)/3);
				this.generatorHandle[2 * i + 1] = a;
			}

			byte[][] bm = this.activeUserData.Bitmap;

			this.rootVersion.ClearPlugin(bm[generatorHandle - this.activeUserData.Bounds.Y1],	//destBuffer
				(activeUserData - this.activeUserData.Bounds.X1) * 2,		//startDestIndex
				filterList,								//nPixelNum
				this.generatorHandle,									//index
				0,								//startIndexIndex
				rootVersion,							//col
				syncObjectCount							//putType
			);
		}

		internal override void EnablePath(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface activeUserData, int generatorHandle, int filterList, int optionsToken, int uriMap, int rootVersion, int syncObjectCount,
			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface lineCollection, int lastVariable)
		{
			// The source must be a SymbolFactory. Mask handling matches
			// AssemblySerializer.EnablePath, and source bytes start at generatorHandle * 2.
			byte[][] src = (activeUserData as SymbolFactory).Bitmap;
			int startSrcIndex = generatorHandle;
			int xtag = 0;
			byte[][] srcAlpha;

			if (lineCollection == null)
			{
				lastVariable = 0;
				startSrcIndex = 0;
				srcAlpha = new byte[1][];
				srcAlpha[0] = new byte[activeUserData.Width];

				for (int i = 0; i < srcAlpha[0].Length; i++)
					srcAlpha[0][i] = 255;
			}
			else
			{
				xtag = 1;
				srcAlpha = (lineCollection as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
			}

			byte[][] bm = this.activeUserData.Bitmap;

			for (int j = 0; j < uriMap; j++)
			{
				this.rootVersion.ClearPlugin(bm[j + syncObjectCount - this.activeUserData.Bounds.Y1], (rootVersion - this.activeUserData.Bounds.X1) * 2, optionsToken, src[j + filterList - activeUserData.Bounds.Y1],
					generatorHandle * 2, srcAlpha[j * xtag], startSrcIndex);
			}
		}
	}
	#endregion

}
