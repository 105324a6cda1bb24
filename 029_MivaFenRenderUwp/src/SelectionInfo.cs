/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects instead of drawing
 * them. The inherited handler field holds the head and nodeMap the tail. Each override builds a
 * node from the values it needs in the graphics state, links it after nodeMap and moves nodeMap to
 * it, so nodes keep call order. The soft-mask begin and end methods append nothing when the state
 * has no soft mask. Flags packs per-node options as bit values. The clip methods and the
 * transparency-group begin method also change the state passed in.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class SelectionInfo : StreamSet
	{
		internal SelectionInfo(PdfRenderNode keywordsToken)
		{
			// A null head is replaced by a None node, so nodeMap is never null when the first
			// append sets nodeMap.Next.
			handler = keywordsToken ?? new PdfRenderNode(PdfRenderCommand.None);
			nodeMap = handler;
		}		

		/// <summary>
		/// Appends a SaveGraphicsState node that holds the state's stroke-side colour, alpha and
		/// pattern, plus its blend mode and soft mask. ShowCommand below builds the same snapshot
		/// as a RestoreGraphicsState node.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PublishFile(PdfRenderingGraphicsState keywordsToken)
		{
			var n = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			n.DisplayItem = keywordsToken.ConnectPage;
			n.CTM = new PdfMatrix(keywordsToken.CTM);
			n.ColorSpace = keywordsToken.StrokeColorSpace;
			n.Color = keywordsToken.StrokeColor;
			n.Alpha = keywordsToken.StrokeAlpha;
			n.Pattern = keywordsToken.StrokePattern;
			n.BlendMode = keywordsToken.BlendMode;
			n.SoftMask = keywordsToken.SortProject;

			nodeMap.Next = n;
			nodeMap = n;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ShowCommand(PdfRenderingGraphicsState keywordsToken)
		{
			var n = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			n.DisplayItem = keywordsToken.ConnectPage;
			n.CTM = new PdfMatrix(keywordsToken.CTM);
			n.ColorSpace = keywordsToken.StrokeColorSpace;
			n.Color = keywordsToken.StrokeColor;
			n.Alpha = keywordsToken.StrokeAlpha;
			n.Pattern = keywordsToken.StrokePattern;
			n.BlendMode = keywordsToken.BlendMode;
			n.SoftMask = keywordsToken.SortProject;

			nodeMap.Next = n;
			nodeMap = n;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void PrintActivity(PdfRenderingGraphicsState keywordsToken)
		{
			// A blend-mode change carries only the CTM and the new blend mode.
			var n = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			n.CTM = new PdfMatrix(keywordsToken.CTM);
			n.BlendMode = keywordsToken.BlendMode;

			nodeMap.Next = n;
			nodeMap = n;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ViewSelection(ExtensibleGraphicPath keywordsToken, PdfRenderingGraphicsState idInitialized, bool pathAvailable)
		{
			var n = new PdfRenderNode(PdfRenderCommand.StrokePath);
			keywordsToken.ShowCommand(ref n.LLX, ref n.LLY, ref n.URX, ref n.URY);

			// Half the line width is added on every side before transforming, so the box covers
			// the stroke and not just the path. For example, a path box (0,0)-(10,10) with
			// LineWidth 2 becomes (-1,-1)-(11,11).
			double lw = idInitialized.LineWidth / 2.0;
			n.LLX -= lw; n.LLY -= lw; n.URX += lw; n.URY += lw;

			double tllx, tlly, turx, tury, tulx, tuly, tlrx, tlry;
			// All four corners are transformed, so under rotation or skew the box covers
			// all of them; Min and Max reorder them when the CTM flips an axis.
			idInitialized.CTM.TransformPoint(n.LLX, n.LLY, out tllx, out tlly);
			idInitialized.CTM.TransformPoint(n.URX, n.URY, out turx, out tury);
			idInitialized.CTM.TransformPoint(n.LLX, n.URY, out tulx, out tuly);
			idInitialized.CTM.TransformPoint(n.URX, n.LLY, out tlrx, out tlry);

			n.LLX = Math.Min(Math.Min(tllx, turx), Math.Min(tulx, tlrx)); n.LLY = Math.Min(Math.Min(tlly, tury), Math.Min(tuly, tlry));
			n.URX = Math.Max(Math.Max(tllx, turx), Math.Max(tulx, tlrx)); n.URY = Math.Max(Math.Max(tlly, tury), Math.Max(tuly, tlry));

			n.DisplayItem = keywordsToken.PublishTemplate();
			n.CTM = new PdfMatrix(idInitialized.CTM);
			// Bit 1 marks strokes called with pathAvailable true.
			if (pathAvailable)
				n.Flags = 1;

			n.ColorSpace = idInitialized.StrokeColorSpace;
			n.Color = idInitialized.StrokeColor;
			n.Alpha = idInitialized.StrokeAlpha;
			n.Pattern = idInitialized.StrokePattern;
			n.StrokeCtx = new StrokeContext();
			n.StrokeCtx.LineJoin = idInitialized.LineJoin;
			n.StrokeCtx.LineCap = idInitialized.LineCap;
			n.StrokeCtx.LineWidth = idInitialized.LineWidth;
			n.StrokeCtx.MiterLimit = idInitialized.MiterLimit;
			// The per-stroke counters and toggles start at zero or false on every node, while the
			// dash pattern and phase come from the state.
			n.StrokeCtx.Sn = 0;
			n.StrokeCtx.Bn = 0;
			n.StrokeCtx.IsDot = false;
			n.StrokeCtx.DashPattern = idInitialized.DashPattern;
			n.StrokeCtx.DashPhase = idInitialized.DashPhase;
			n.StrokeCtx.Toggle = false;
			n.StrokeCtx.Offset = 0;
			n.StrokeCtx.Phase = 0;
			n.BlendMode = idInitialized.BlendMode;
			n.SoftMask = idInitialized.SortProject;
			nodeMap.Next = n;
			nodeMap = n;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CopyAction(ExtensibleGraphicPath keywordsToken, PdfRenderingGraphicsState idInitialized, PdfFillMode pathAvailable, bool handler)
		{
			var n = new PdfRenderNode(PdfRenderCommand.FillPath);
			// Unlike the stroke case, the fill box is not widened before its corners are
			// transformed.
			keywordsToken.ShowCommand(ref n.LLX, ref n.LLY, ref n.URX, ref n.URY);

			double tllx, tlly, turx, tury, tulx, tuly, tlrx, tlry;
			idInitialized.CTM.TransformPoint(n.LLX, n.LLY, out tllx, out tlly);
			idInitialized.CTM.TransformPoint(n.URX, n.URY, out turx, out tury);
			idInitialized.CTM.TransformPoint(n.LLX, n.URY, out tulx, out tuly);
			idInitialized.CTM.TransformPoint(n.URX, n.LLY, out tlrx, out tlry);
			n.LLX = Math.Min(Math.Min(tllx, turx), Math.Min(tulx, tlrx)); n.LLY = Math.Min(Math.Min(tlly, tury), Math.Min(tuly, tlry));
			n.URX = Math.Max(Math.Max(tllx, turx), Math.Max(tulx, tlrx)); n.URY = Math.Max(Math.Max(tlly, tury), Math.Max(tuly, tlry));

			n.DisplayItem = keywordsToken.PublishTemplate();
			n.CTM = new PdfMatrix(idInitialized.CTM);
			n.ColorSpace = idInitialized.FillColorSpace;
			n.Color = idInitialized.FillColor;
			n.Alpha = idInitialized.FillAlpha;
			n.Pattern = idInitialized.FillPattern;
			n.BlendMode = idInitialized.BlendMode;
			n.SoftMask = idInitialized.SortProject;
			// Bit 1 follows handler and bit 2 marks Winding. For example, handler true with
			// Winding gives 3, and any other fill mode without handler gives 0.
			n.Flags = 0;
			if (handler)
				n.Flags++;
			if (pathAvailable == PdfFillMode.Winding)
				n.Flags += 2;

			nodeMap.Next = n;
			nodeMap = n;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ProcessCondition(ExtensibleGraphicPath keywordsToken, PdfRenderingGraphicsState idInitialized, PdfFillMode pathAvailable, bool handler)
		{
			// ClipDepth is raised on the caller's state and stays raised after return. Clip nodes
			// get no bounding box here.
			++idInitialized.ClipDepth;
			var n = new PdfRenderNode(PdfRenderCommand.ClipPath);
			n.DisplayItem = keywordsToken.PublishTemplate();
			n.CTM = new PdfMatrix(idInitialized.CTM);
			n.ColorSpace = idInitialized.FillColorSpace;
			n.Color = idInitialized.FillColor;
			n.Alpha = idInitialized.FillAlpha;
			n.BlendMode = idInitialized.BlendMode;
			n.SoftMask = idInitialized.SortProject;
			n.Flags = 0;
			if (pathAvailable == PdfFillMode.Winding)
				n.Flags += 2;
			if (handler)
			{
				n.Flags++;
				// Only the low 8 bits of SplitToolbar are kept, shifted into bits 24 to 31, and
				// only when handler is true. For example, 300 & 0xFF = 44, so 44 << 24 is added.
				var depth = ((uint)idInitialized.SplitToolbar & 0xFF);
				n.Flags += depth << 24;
			}

			nodeMap.Next = n;
			nodeMap = n;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FormatBitmap(ExtensibleGraphicPath keywordsToken, PdfRenderingGraphicsState idInitialized)
		{
			// Stroke clipping also raises ClipDepth on the caller's state. It copies the stroke
			// settings the way ViewSelection does, but sets no pattern and no bounding box.
			++idInitialized.ClipDepth;
			var n = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			n.DisplayItem = keywordsToken.PublishTemplate();
			n.CTM = new PdfMatrix(idInitialized.CTM);
			n.ColorSpace = idInitialized.StrokeColorSpace;
			n.Color = idInitialized.StrokeColor;
			n.Alpha = idInitialized.StrokeAlpha;
			n.StrokeCtx = new StrokeContext();
			n.StrokeCtx.LineJoin = idInitialized.LineJoin;
			n.StrokeCtx.LineCap = idInitialized.LineCap;
			n.StrokeCtx.LineWidth = idInitialized.LineWidth;
			n.StrokeCtx.MiterLimit = idInitialized.MiterLimit;
			n.StrokeCtx.Sn = 0;
			n.StrokeCtx.Bn = 0;
			n.StrokeCtx.IsDot = false;
			n.StrokeCtx.DashPattern = idInitialized.DashPattern;
			n.StrokeCtx.DashPhase = idInitialized.DashPhase;
			n.StrokeCtx.Toggle = false;
			n.StrokeCtx.Offset = 0;
			n.StrokeCtx.Phase = 0;
			n.BlendMode = idInitialized.BlendMode;
			n.SoftMask = idInitialized.SortProject;
			nodeMap.Next = n;
			nodeMap = n;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EditOptions(GraphicShading keywordsToken, PdfRenderingGraphicsState idInitialized, bool pathAvailable, bool handler)
		{
			var n = new PdfRenderNode(PdfRenderCommand.FillShading);
			n.DisplayItem = keywordsToken;
			n.CTM = new PdfMatrix(idInitialized.CTM);
			// The alpha comes from the stroke side when handler is true and from the fill side
			// otherwise; bit 4 follows pathAvailable.
			n.Alpha = handler ? idInitialized.StrokeAlpha : idInitialized.FillAlpha;
			n.BlendMode = idInitialized.BlendMode;
			n.SoftMask = idInitialized.SortProject;
			if (pathAvailable)
				n.Flags += 4;

			nodeMap.Next = n;
			nodeMap = n;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DeleteGroup(GraphicImage keywordsToken, PdfRenderingGraphicsState idInitialized)
		{
			var n = new PdfRenderNode(PdfRenderCommand.FillImage);
			n.DisplayItem = keywordsToken;
			n.CTM = new PdfMatrix(idInitialized.CTM);
			n.Alpha = idInitialized.FillAlpha;
			n.BlendMode = idInitialized.BlendMode;
			n.SoftMask = idInitialized.SortProject;
			// Bit 16 is set with OR, so any bits already present on the node are kept.
			n.Flags |= 16;

			nodeMap.Next = n;
			nodeMap = n;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RegisterOutline(GraphicImage keywordsToken, PdfRenderingGraphicsState idInitialized)
		{
			// An image mask takes the fill colour, colour space and pattern, unlike FillImage,
			// which takes only the fill alpha.
			var n = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			n.DisplayItem = keywordsToken;
			n.CTM = new PdfMatrix(idInitialized.CTM);
			n.ColorSpace = idInitialized.FillColorSpace;
			n.Color = idInitialized.FillColor;
			n.Alpha = idInitialized.FillAlpha;
			n.Pattern = idInitialized.FillPattern;
			n.BlendMode = idInitialized.BlendMode;
			n.SoftMask = idInitialized.SortProject;

			nodeMap.Next = n;
			nodeMap = n;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void IncreaseXmlFile(GraphicPattern keywordsToken, PdfRenderingGraphicsState idInitialized)
		{
			// A pattern tile's begin node stores the CTM and soft mask. Its end node in
			// InsertActivity stores the pattern with a newly constructed matrix instead of the
			// state's CTM.
			var n = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			n.DisplayItem = keywordsToken;
			n.CTM = new PdfMatrix(idInitialized.CTM);
			n.SoftMask = idInitialized.SortProject;
			nodeMap.Next = n;
			nodeMap = n;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void InsertActivity(GraphicPattern keywordsToken)
		{
			var n = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			n.DisplayItem = keywordsToken;
			n.CTM = new PdfMatrix();
			nodeMap.Next = n;
			nodeMap = n;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CopyDevice(ExtensibleGraphicPath keywordsToken, PdfRenderingGraphicsState idInitialized, PdfMatrix pathAvailable, bool handler)
		{
			var n = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// DisplayItem pairs the path template with the stroke pattern when handler is true, or
			// with the fill pattern otherwise. Flags is then 8 or 0.
			n.DisplayItem = new object[2] { keywordsToken.PublishTemplate(), handler ? idInitialized.StrokePattern : idInitialized.FillPattern };
			n.CTM = new PdfMatrix(idInitialized.CTM);
			n.Flags = (uint)(handler ? 8 : 0);

			// Only the line width and miter limit are copied here; the other StrokeContext members
			// keep their constructed values.
			n.StrokeCtx = new StrokeContext();
			n.StrokeCtx.LineWidth = idInitialized.LineWidth;
			n.StrokeCtx.MiterLimit = idInitialized.MiterLimit;

			n.Alpha = handler ? idInitialized.StrokeAlpha : idInitialized.FillAlpha;
			n.SoftMask = idInitialized.SortProject;

			nodeMap.Next = n;
			nodeMap = n;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FormatMemory(double[] keywordsToken, PdfRenderingGraphicsState idInitialized)
		{
			// The node is appended only when a soft mask is set. DisplayItem pairs that mask with
			// the double array.
			if (idInitialized.SortProject != null)
			{
				var n = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				n.DisplayItem = new object[] { idInitialized.SortProject, keywordsToken };
				n.SoftMask = idInitialized.SortProject;
				n.CTM = new PdfMatrix(idInitialized.CTM);

				nodeMap.Next = n;
				nodeMap = n;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EnableControl(PdfRenderingGraphicsState keywordsToken)
		{
			// The end node is likewise conditional, so a begin and end pair appears only if the
			// state holds a soft mask at both calls.
			if (keywordsToken.SortProject != null)
			{
				var n = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				n.DisplayItem = keywordsToken.SortProject;
				n.SoftMask = keywordsToken.SortProject;
				n.CTM = new PdfMatrix(keywordsToken.CTM);

				nodeMap.Next = n;
				nodeMap = n;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ResolveControl(PdfRenderingGraphicsState keywordsToken)
		{
			// Unlike the begin and end methods, this appends a node even when SortProject is null,
			// recording a null mask.
			var n = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			n.DisplayItem = keywordsToken.SortProject;
			n.SoftMask = keywordsToken.SortProject;
			n.CTM = new PdfMatrix(keywordsToken.CTM);
			nodeMap.Next = n;
			nodeMap = n;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ConnectOptions(double[] keywordsToken, double[] idInitialized, PdfRenderingGraphicsState pathAvailable, PdfTransparencyGroup handler)
		{
			// DisplayItem lists the group first and then the two arrays in reverse parameter
			// order.
			var n = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			n.DisplayItem = new object[] { handler, idInitialized, keywordsToken };
			n.CTM = new PdfMatrix(pathAvailable.CTM);
			n.Alpha = pathAvailable.FillAlpha;
			n.BlendMode = pathAvailable.BlendMode;
			n.SoftMask = pathAvailable.SortProject;

			nodeMap.Next = n;
			nodeMap = n;

			// The group's own alpha, blend mode and soft mask are kept on the node. The state is
			// then reset so that nodes appended for the group's content carry neutral values
			// instead of repeating them.
			pathAvailable.FillAlpha = 1.0;
			pathAvailable.StrokeAlpha = 1.0;
			pathAvailable.BlendMode = PdfBlendMode.Default;
			pathAvailable.SortProject = null;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void QuoteMemory(PdfRenderingGraphicsState keywordsToken, PdfTransparencyGroup idInitialized)
		{
			// The end node reads alpha, blend mode and soft mask from the state at the time of
			// this call, and stores a newly constructed matrix.
			var n = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			n.DisplayItem = idInitialized;
			n.CTM = new PdfMatrix();
			n.Alpha = keywordsToken.FillAlpha;
			n.BlendMode = keywordsToken.BlendMode;
			n.SoftMask = keywordsToken.SortProject;

			nodeMap.Next = n;
			nodeMap = n;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ClearBitmap()
		{
			// The final ParseComplete node carries no state.
			var n = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			nodeMap.Next = n;
			nodeMap = n;
		}
	}
}
