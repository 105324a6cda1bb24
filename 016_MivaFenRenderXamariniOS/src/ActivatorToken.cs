/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects, one node per call,
 * so the sequence can be walked later in the same order. Most overrides build a node tagged with a
 * PdfRenderCommand, copy the graphics-state values that command uses from digest (transform,
 * colour, alpha, pattern, blend mode, soft mask, stroke settings), then link it after the tail
 * held in addressMap. Paired commands such as save/restore, pattern tile begin/end, soft mask
 * begin/end and transparency group begin/end therefore appear in the list in exactly the order the
 * caller issued them. Stroke and fill nodes also carry a device-space bounding box.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ActivatorToken : SymbolToken
	{
		/// <summary>
		/// addressMap and nextVersion both start at the same node, and only addressMap moves as
		/// nodes are appended, so nextVersion keeps the first node. A null firstNode is replaced by
		/// a node with PdfRenderCommand.None, so there is always a tail to append after.
		/// </summary>
		internal ActivatorToken(PdfRenderNode firstNode)
		{
			addressMap = nextVersion = firstNode ?? new PdfRenderNode(PdfRenderCommand.None);
		}

		/// <summary>
		/// Appends a SaveGraphicsState node that carries the display item, the stroke-side colour
		/// space, colour, alpha and pattern, and the blend mode and soft mask current in digest.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CloneActivator(PdfRenderingGraphicsState digest)
		{
			var node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);

			node.DisplayItem = digest.DisconnectAssistant;
			node.CTM = new PdfMatrix(digest.CTM);
			node.ColorSpace = digest.StrokeColorSpace;
			node.Color = digest.StrokeColor;
			node.Alpha = digest.StrokeAlpha;
			node.Pattern = digest.StrokePattern;
			node.BlendMode = digest.BlendMode;
			node.SoftMask = digest.GenerateGroup;

			// The new node is linked before the tail moves; swapping these two lines would make
			// the node point to itself and leave it out of the chain.
			addressMap.Next = node;
			addressMap = node;
		}

		/// <summary>
		/// Holds the same fields as the save node but is tagged RestoreGraphicsState, taking the
		/// values in digest at the moment of the call.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void NavigateAssembly(PdfRenderingGraphicsState digest)
		{
			var node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);

			node.DisplayItem = digest.DisconnectAssistant;
			node.CTM = new PdfMatrix(digest.CTM);
			node.ColorSpace = digest.StrokeColorSpace;
			node.Color = digest.StrokeColor;
			node.Alpha = digest.StrokeAlpha;
			node.Pattern = digest.StrokePattern;
			node.BlendMode = digest.BlendMode;
			node.SoftMask = digest.GenerateGroup;

			addressMap.Next = node;
			addressMap = node;
		}

		/// <summary>
		/// Only the transform and blend mode are set on this node; colour, alpha and mask fields
		/// are not touched here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SearchTreeNode(PdfRenderingGraphicsState digest)
		{
			var node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);

			node.CTM = new PdfMatrix(digest.CTM);
			node.BlendMode = digest.BlendMode;

			addressMap.Next = node;
			addressMap = node;
		}

		/// <summary>
		/// Stroke node. The path's box is widened by half the line width, because a stroke reaches
		/// that far on each side of the outline, and is then mapped to device space.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FreePane(ExtensibleGraphicPath path, PdfRenderingGraphicsState digest, bool strokeAdjust)
		{
			var node = new PdfRenderNode(PdfRenderCommand.StrokePath);

			path.NavigateAssembly(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

			// Example: a line width of 4 gives d = 2, so a path box of (10,10)-(20,20) becomes
			// (8,8)-(22,22) before the transform.
			double d = digest.LineWidth / 2;

			node.LLX -= d;
			node.LLY -= d;
			node.URX += d;
			node.URY += d;

			double x;
			double y;

			// All four corners are transformed, then min and max are taken, so a flipping CTM
			// still gives LLX <= URX and LLY <= URY.
			digest.CTM.TransformPoint(node.LLX, node.LLY, out x, out y);

			double x1;
			double y1;

			digest.CTM.TransformPoint(node.URX, node.URY, out x1, out y1);

			double x2, y2, x3, y3;

			// The off-diagonal corners are needed because under rotation or skew the extreme x or
			// y can come from them rather than from the lower-left and upper-right corners.
			digest.CTM.TransformPoint(node.LLX, node.URY, out x2, out y2);
			digest.CTM.TransformPoint(node.URX, node.LLY, out x3, out y3);

			node.LLX = System.Math.Min(System.Math.Min(x, x1), System.Math.Min(x2, x3));
			node.LLY = System.Math.Min(System.Math.Min(y, y1), System.Math.Min(y2, y3));
			node.URX = System.Math.Max(System.Math.Max(x, x1), System.Math.Max(x2, x3));
			node.URY = System.Math.Max(System.Math.Max(y, y1), System.Math.Max(y2, y3));

			node.DisplayItem = path.Connect();
			node.CTM = new PdfMatrix(digest.CTM);

			// Bit 0x01 marks stroke adjustment, and no other flag bit is set for a stroke node.
			if (strokeAdjust == true) node.Flags = 0x01;

			node.ColorSpace = digest.StrokeColorSpace;
			node.Color = digest.StrokeColor;
			node.Alpha = digest.StrokeAlpha;
			node.Pattern = digest.StrokePattern;

			// Each stroke node gets its own StrokeContext: the line style comes from digest, while
			// Sn, Bn, IsDot, Toggle, Offset and Phase start at zero or false.
			node.StrokeCtx = new StrokeContext();

			node.StrokeCtx.LineJoin = digest.LineJoin;
			node.StrokeCtx.LineCap = digest.LineCap;
			node.StrokeCtx.LineWidth = digest.LineWidth;
			node.StrokeCtx.MiterLimit = digest.MiterLimit;
			node.StrokeCtx.Sn = 0;
			node.StrokeCtx.Bn = 0;
			node.StrokeCtx.IsDot = false;
			node.StrokeCtx.DashPattern = digest.DashPattern;
			node.StrokeCtx.DashPhase = digest.DashPhase;
			node.StrokeCtx.Toggle = false;
			node.StrokeCtx.Offset = 0;
			node.StrokeCtx.Phase = 0;

			node.BlendMode = digest.BlendMode;
			node.SoftMask = digest.GenerateGroup;

			addressMap.Next = node;
			addressMap = node;
		}

		/// <summary>
		/// Fill node. It uses the same four-corner box as the stroke but with no line-width
		/// padding, and takes the fill-side colour fields.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ConnectPage(ExtensibleGraphicPath path, PdfRenderingGraphicsState digest, PdfFillMode mode, bool strokeAdjust)
		{
			var node = new PdfRenderNode(PdfRenderCommand.FillPath);

			path.NavigateAssembly(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

			double x;
			double y;

			digest.CTM.TransformPoint(node.LLX, node.LLY, out x, out y);

			double x1;
			double y1;

			digest.CTM.TransformPoint(node.URX, node.URY, out x1, out y1);

			double x2, y2, x3, y3;

			digest.CTM.TransformPoint(node.LLX, node.URY, out x2, out y2);
			digest.CTM.TransformPoint(node.URX, node.LLY, out x3, out y3);

			node.LLX = System.Math.Min(System.Math.Min(x, x1), System.Math.Min(x2, x3));
			node.LLY = System.Math.Min(System.Math.Min(y, y1), System.Math.Min(y2, y3));
			node.URX = System.Math.Max(System.Math.Max(x, x1), System.Math.Max(x2, x3));
			node.URY = System.Math.Max(System.Math.Max(y, y1), System.Math.Max(y2, y3));

			node.DisplayItem = path.Connect();
			node.CTM = new PdfMatrix(digest.CTM);

			node.ColorSpace = digest.FillColorSpace;
			node.Color = digest.FillColor;
			node.Alpha = digest.FillAlpha;
			node.Pattern = digest.FillPattern;

			node.BlendMode = digest.BlendMode;
			node.SoftMask = digest.GenerateGroup;

			// Flags are built up from zero: 0x01 for stroke adjust and 0x02 for even-odd; with
			// both set the result is 0x03, and nonzero winding without adjust gives 0.
			node.Flags = 0;

			if (strokeAdjust == true)
				node.Flags += 0x01;

			if (mode == PdfFillMode.EvenOddRule)
				node.Flags += 0x02;

			addressMap.Next = node;
			addressMap = node;
		}

		/// <summary>
		/// Clips by the path. digest.ClipDepth is raised before the node is recorded, and no
		/// bounding box is computed.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RemovePlugin(ExtensibleGraphicPath path, PdfRenderingGraphicsState digest, PdfFillMode mode, bool strokeAdjust)
		{
			digest.ClipDepth++;

			var node = new PdfRenderNode(PdfRenderCommand.ClipPath);

			node.DisplayItem = path.Connect();
			node.CTM = new PdfMatrix(digest.CTM);

			node.ColorSpace = digest.FillColorSpace;
			node.Color = digest.FillColor;
			node.Alpha = digest.FillAlpha;

			node.BlendMode = digest.BlendMode;
			node.SoftMask = digest.GenerateGroup;

			node.Flags = 0;

			if (mode == PdfFillMode.EvenOddRule)
				node.Flags += 0x02;

			if (strokeAdjust == true)
			{
				node.Flags += 0x01;

				// With stroke adjust, the low byte of digest.CloneQueue goes into the top 8 bits
				// of Flags. For example, CloneQueue 0x1234 gives 0x34, which adds 0x34000000;
				// together with 0x01 and an even-odd 0x02 the result is 0x34000003.
				uint clipDepth = (uint)(digest.CloneQueue & 0xff);

				node.Flags += (clipDepth << 24);
			}

			addressMap.Next = node;
			addressMap = node;
		}

		/// <summary>
		/// Clips to a stroked outline. ClipDepth is raised just as in RemovePlugin, and the node
		/// carries the full stroke settings but leaves Flags unset.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void NavigateCommand(ExtensibleGraphicPath path, PdfRenderingGraphicsState digest)
		{
			digest.ClipDepth++;

			var node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

			node.DisplayItem = path.Connect();
			node.CTM = new PdfMatrix(digest.CTM);

			node.ColorSpace = digest.StrokeColorSpace;
			node.Color = digest.StrokeColor;
			node.Alpha = digest.StrokeAlpha;

			node.StrokeCtx = new StrokeContext();

			node.StrokeCtx.LineJoin = digest.LineJoin;
			node.StrokeCtx.LineCap = digest.LineCap;
			node.StrokeCtx.LineWidth = digest.LineWidth;
			node.StrokeCtx.MiterLimit = digest.MiterLimit;
			node.StrokeCtx.Sn = 0;
			node.StrokeCtx.Bn = 0;
			node.StrokeCtx.IsDot = false;
			node.StrokeCtx.DashPattern = digest.DashPattern;
			node.StrokeCtx.DashPhase = digest.DashPhase;
			node.StrokeCtx.Toggle = false;
			node.StrokeCtx.Offset = 0;
			node.StrokeCtx.Phase = 0;

			node.BlendMode = digest.BlendMode;
			node.SoftMask = digest.GenerateGroup;

			addressMap.Next = node;
			addressMap = node;
		}

		/// <summary>
		/// Shading fill with no colour fields. groupAttributes picks the stroke alpha when true and
		/// the fill alpha otherwise, and lineCap adds bit 0x04 to Flags.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RemoveReference(GraphicShading shading, PdfRenderingGraphicsState digest, bool lineCap, bool groupAttributes)
		{
			var node = new PdfRenderNode(PdfRenderCommand.FillShading);

			node.DisplayItem = shading;
			node.CTM = new PdfMatrix(digest.CTM);

			node.Alpha = groupAttributes ? digest.StrokeAlpha : digest.FillAlpha;
			node.BlendMode = digest.BlendMode;
			node.SoftMask = digest.GenerateGroup;

			if (lineCap == true) node.Flags += 0x04;

			addressMap.Next = node;
			addressMap = node;
		}

		/// <summary>
		/// Image draw: apart from the image and transform, the node carries only fill alpha, blend
		/// mode and soft mask.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisconnectFunction(GraphicImage image, PdfRenderingGraphicsState digest)
		{
			var node = new PdfRenderNode(PdfRenderCommand.FillImage);

			node.DisplayItem = image;
			node.CTM = new PdfMatrix(digest.CTM);

			node.Alpha = digest.FillAlpha;

			node.BlendMode = digest.BlendMode;
			node.SoftMask = digest.GenerateGroup;

			node.Flags |= 0x010;

			addressMap.Next = node;
			addressMap = node;
		}

		/// <summary>
		/// An image mask node also takes the fill colour space, colour and pattern, unlike the
		/// plain image node above.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void UpdatePartition(GraphicImage image, PdfRenderingGraphicsState digest)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);

			node.DisplayItem = image;
			node.CTM = new PdfMatrix(digest.CTM);

			node.ColorSpace = digest.FillColorSpace;
			node.Color = digest.FillColor;
			node.Alpha = digest.FillAlpha;
			node.Pattern = digest.FillPattern;

			node.BlendMode = digest.BlendMode;
			node.SoftMask = digest.GenerateGroup;

			addressMap.Next = node;
			addressMap = node;
		}

		/// <summary>
		/// Starts a pattern tile, which AttachMenu closes with an EndPatternTile node for the same
		/// pattern.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void InsertToolbox(GraphicPattern pattern, PdfRenderingGraphicsState digest)
		{
			var node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

			node.DisplayItem = pattern;
			node.CTM = new PdfMatrix(digest.CTM);

			node.SoftMask = digest.GenerateGroup;

			addressMap.Next = node;
			addressMap = node;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void AttachMenu(GraphicPattern pattern)
		{
			var node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);

			node.DisplayItem = pattern;
			// The end-of-tile node uses a default PdfMatrix rather than the current transform, and
			// carries no other state.
			node.CTM = new PdfMatrix();

			addressMap.Next = node;
			addressMap = node;
		}

		/// <summary>
		/// Pattern-painted path. DisplayItem is a two-element array of the path and a pattern, and
		/// both the pattern and the alpha come from the stroke or fill side according to stroking.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisposeStub(ExtensibleGraphicPath path, PdfRenderingGraphicsState digest, PdfMatrix matrix, bool stroking)
		{
			var node = new PdfRenderNode(PdfRenderCommand.RenderPattern);

			node.DisplayItem = new object[] { path.Connect(), stroking ? digest.StrokePattern : digest.FillPattern };
			node.CTM = new PdfMatrix(digest.CTM);

			// 0x08 marks a stroked pattern. Only the line width and miter limit are filled into
			// StrokeCtx.
			node.Flags = stroking ? 0x08u : 0x00u;
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineWidth = digest.LineWidth;
			node.StrokeCtx.MiterLimit = digest.MiterLimit;
			node.Alpha = stroking ? digest.StrokeAlpha : digest.FillAlpha;
			node.SoftMask = digest.GenerateGroup;

			addressMap.Next = node;
			addressMap = node;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ListAssistant(double[] pageMatte, PdfRenderingGraphicsState digest)
		{
			// A BeginSoftMask node, whose DisplayItem is the pair [mask, pageMatte], is appended
			// only when a soft mask is set; otherwise the call appends nothing.
			if (digest.GenerateGroup != null)
			{
				var node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);

				node.DisplayItem = new object[] { digest.GenerateGroup, pageMatte };
				node.SoftMask = digest.GenerateGroup;
				node.CTM = new PdfMatrix(digest.CTM);

				addressMap.Next = node;
				addressMap = node;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void JoinCommand(PdfRenderingGraphicsState digest)
		{
			// The same non-null check as ListAssistant, evaluated again at this call, decides
			// whether an EndSoftMask node is appended.
			if (digest.GenerateGroup != null)
			{
				var node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);

				node.DisplayItem = digest.GenerateGroup;
				node.SoftMask = digest.GenerateGroup;
				node.CTM = new PdfMatrix(digest.CTM);

				addressMap.Next = node;
				addressMap = node;
			}
		}

		/// <summary>
		/// Unlike the begin/end pair, SetSoftMask is recorded even when GenerateGroup is null, in
		/// which case DisplayItem and SoftMask are null.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void OpenContext(PdfRenderingGraphicsState digest)
		{
			var node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);

			node.DisplayItem = digest.GenerateGroup;
			node.SoftMask = digest.GenerateGroup;

			node.CTM = new PdfMatrix(digest.CTM);

			addressMap.Next = node;
			addressMap = node;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void IncreaseDockingPane(double[] backdrop, double[] pageMatte, PdfRenderingGraphicsState digest, PdfTransparencyGroup group)
		{
			var node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);

			// DisplayItem is the three-element array [group, pageMatte, backdrop]. The node keeps
			// the group's own alpha, blend mode and soft mask.
			node.DisplayItem = new object[] { group, pageMatte, backdrop };
			node.CTM = new PdfMatrix(digest.CTM);

			node.Alpha = digest.FillAlpha;
			node.BlendMode = digest.BlendMode;
			node.SoftMask = digest.GenerateGroup;

			addressMap.Next = node;
			addressMap = node;

			// These resets come after the node is appended, so the group's alpha, blend and mask
			// stay on the begin node and the group's contents are recorded with alpha 1, Normal
			// blending and no mask. Resetting first would record the defaults on the begin node.
			digest.FillAlpha = 1;
			digest.StrokeAlpha = 1;
			digest.BlendMode = PdfBlendMode.Normal;
			digest.GenerateGroup = null;
		}

		/// <summary>
		/// Ends the group with a default matrix and whatever alpha, blend mode and soft mask digest
		/// holds at this point.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RebuildMemory(PdfRenderingGraphicsState digest, PdfTransparencyGroup group)
		{
			var node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);

			node.DisplayItem = group;
			node.CTM = new PdfMatrix();

			node.Alpha = digest.FillAlpha;
			node.BlendMode = digest.BlendMode;
			node.SoftMask = digest.GenerateGroup;

			addressMap.Next = node;
			addressMap = node;
		}

		/// <summary>
		/// Appends a final ParseComplete node that carries no graphics state.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisconnectMenuItem()
		{
			var node = new PdfRenderNode(PdfRenderCommand.ParseComplete);

			addressMap.Next = node;
			addressMap = node;
		}
	}
}
