/*
 * Turns a stream of drawing callbacks into a singly linked list of PdfRenderNode commands that can
 * be replayed later. The constructor fixes a head node. Each override then builds one node tagged
 * with a PdfRenderCommand and snapshots the parts of the PdfRenderingGraphicsState that command
 * needs. It links the node after the current tail and makes it the new tail; the soft-mask begin
 * and end methods do this only when a mask is set. Nodes therefore stay in the order the callbacks
 * arrive, so callers must issue begin/end pairs such as pattern tiles, soft masks and transparency
 * groups in nesting order. Stroke and fill nodes also carry a device-space bounding box, and
 * ViewTreeNode appends a closing ParseComplete node.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Acts as a recorder: it keeps the list head in sessionLength and the current tail in
	/// containerSet, and within these methods nodes are only ever appended.
	/// </summary>
	internal class BuilderInfo : TeltanexProvider
	{

		internal BuilderInfo(PdfRenderNode nodeInitialized)
		{
			// A null argument gets a fresh node with command None as head, so containerSet is
			// never null and every later append can write containerSet.Next without a check.
			sessionLength = nodeInitialized != null ? nodeInitialized : new PdfRenderNode(PdfRenderCommand.None);
			// Head and tail start equal; when an existing node is passed in, new nodes are chained
			// after it, replacing whatever its Next held.
			containerSet = sessionLength;
		}




		/// <summary>
		/// Records a SaveGraphicsState node that snapshots the stroke-side color settings, blend
		/// mode, soft mask and CTM at the moment of the save.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BuildPage(PdfRenderingGraphicsState nodeInitialized)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);

			renderNode.DisplayItem = nodeInitialized.FreeToolbar;
			renderNode.CTM = new PdfMatrix(nodeInitialized.CTM);
			renderNode.ColorSpace = nodeInitialized.StrokeColorSpace;
			renderNode.Color = nodeInitialized.StrokeColor;
			renderNode.Alpha = nodeInitialized.StrokeAlpha;
			renderNode.Pattern = nodeInitialized.StrokePattern;
			renderNode.BlendMode = nodeInitialized.BlendMode;
			renderNode.SoftMask = nodeInitialized.FindLine;

			// Every recorder method ends with this two-step append; setting Next before moving the
			// tail keeps the chain unbroken.
			containerSet.Next = renderNode;
			containerSet = renderNode;
		}




		/// <summary>
		/// Records the RestoreGraphicsState counterpart with the same fields as the save node,
		/// taken from the state as it stands when this is called.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SplitBookmark(PdfRenderingGraphicsState nodeInitialized)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);

			renderNode.DisplayItem = nodeInitialized.FreeToolbar;
			renderNode.CTM = new PdfMatrix(nodeInitialized.CTM);
			renderNode.ColorSpace = nodeInitialized.StrokeColorSpace;
			renderNode.Color = nodeInitialized.StrokeColor;
			renderNode.Alpha = nodeInitialized.StrokeAlpha;
			renderNode.Pattern = nodeInitialized.StrokePattern;
			renderNode.BlendMode = nodeInitialized.BlendMode;
			renderNode.SoftMask = nodeInitialized.FindLine;

			containerSet.Next = renderNode;
			containerSet = renderNode;
		}




		/// <summary>
		/// Records only the CTM and the new blend mode; colors and mask are not part of this node.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ReplaceFile(PdfRenderingGraphicsState nodeInitialized)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.SetBlendMode);

			renderNode.CTM = new PdfMatrix(nodeInitialized.CTM);
			renderNode.BlendMode = nodeInitialized.BlendMode;

			containerSet.Next = renderNode;
			containerSet = renderNode;
		}




		/// <summary>
		/// Records a stroke of the path, with a device-space bounding box and a full stroke
		/// context; childId sets Flags to 1.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BatchBuildTreeNode(ExtensibleGraphicPath nodeInitialized, PdfRenderingGraphicsState nextData, bool childId)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.StrokePath);

			// The path writes its own box into the node's four coordinates through ref before they
			// are widened and transformed.
			nodeInitialized.SplitBookmark(ref renderNode.LLX, ref renderNode.LLY, ref renderNode.URX, ref renderNode.URY);

			// Half the line width is added on every side because a stroke extends that far beyond
			// the path's geometry. Example: width 4 turns a box (0,0)-(10,10) into
			// (-2,-2)-(12,12), and a CTM scaling by 2 then yields (-4,-4)-(24,24).
			double lineWitdhHalf = nextData.LineWidth / 2.0;

			renderNode.LLX -= lineWitdhHalf;
			renderNode.LLY -= lineWitdhHalf;
			renderNode.URX += lineWitdhHalf;
			renderNode.URY += lineWitdhHalf;

			double llX = 0, llY = 0;
			double urX = 0, urY = 0;
			double ulX = 0, ulY = 0;
			double lrX = 0, lrY = 0;

			// All four corners are transformed, so under rotation or skew the mapped box still
			// covers the whole rectangle.
			nextData.CTM.TransformPoint(renderNode.LLX, renderNode.LLY, ref llX, ref llY);
			nextData.CTM.TransformPoint(renderNode.URX, renderNode.URY, ref urX, ref urY);
			nextData.CTM.TransformPoint(renderNode.LLX, renderNode.URY, ref ulX, ref ulY);
			nextData.CTM.TransformPoint(renderNode.URX, renderNode.LLY, ref lrX, ref lrY);

			// Example: a 90-degree rotation (x,y)->(-y,x) maps box (0,0)-(10,5) to corners (0,0),
			// (-5,10), (-5,0) and (0,10), so the rebuilt axis-aligned box is (-5,0)-(0,10).
			renderNode.LLX = Math.Min(Math.Min(llX, urX), Math.Min(ulX, lrX));
			renderNode.LLY = Math.Min(Math.Min(llY, urY), Math.Min(ulY, lrY));
			renderNode.URX = Math.Max(Math.Max(llX, urX), Math.Max(ulX, lrX));
			renderNode.URY = Math.Max(Math.Max(llY, urY), Math.Max(ulY, lrY));

			renderNode.DisplayItem = nodeInitialized.SortContext();

			renderNode.CTM = new PdfMatrix(nextData.CTM);

			if (childId)
			{
				// Flags is assigned here rather than combined, so any value the node constructor
				// set is replaced when childId is true.
				renderNode.Flags = 0x00000001;
			}

			renderNode.ColorSpace = nextData.StrokeColorSpace;
			renderNode.Color = nextData.StrokeColor;
			renderNode.Alpha = nextData.StrokeAlpha;
			renderNode.Pattern = nextData.StrokePattern;

			// The node gets its own new StrokeContext; dash pattern and phase come from the state
			// while Sn, Bn, Toggle, Offset and Phase start at zero or false.
			renderNode.StrokeCtx = new StrokeContext();

			renderNode.StrokeCtx.LineJoin = nextData.LineJoin;
			renderNode.StrokeCtx.LineCap = nextData.LineCap;
			renderNode.StrokeCtx.LineWidth = nextData.LineWidth;
			renderNode.StrokeCtx.MiterLimit = nextData.MiterLimit;

			renderNode.StrokeCtx.Sn = 0;
			renderNode.StrokeCtx.Bn = 0;
			renderNode.StrokeCtx.IsDot = false;
			renderNode.StrokeCtx.DashPattern = nextData.DashPattern;
			renderNode.StrokeCtx.DashPhase = nextData.DashPhase;
			renderNode.StrokeCtx.Toggle = false;
			renderNode.StrokeCtx.Offset = 0;
			renderNode.StrokeCtx.Phase = 0.0;

			renderNode.BlendMode = nextData.BlendMode;
			renderNode.SoftMask = nextData.FindLine;

			containerSet.Next = renderNode;
			containerSet = renderNode;
		}




		/// <summary>
		/// Records a fill of the path using the fill-side color, alpha and pattern; its box is
		/// transformed as in BatchBuildTreeNode but is not widened by half the line width.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void UpdateOptions(ExtensibleGraphicPath nodeInitialized, PdfRenderingGraphicsState nextData, PdfFillMode childId, bool sessionLength)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.FillPath);

			nodeInitialized.SplitBookmark(ref renderNode.LLX, ref renderNode.LLY, ref renderNode.URX, ref renderNode.URY);

			double llX = 0, llY = 0;
			double urX = 0, urY = 0;
			double ulX = 0, ulY = 0;
			double lrX = 0, lrY = 0;

			nextData.CTM.TransformPoint(renderNode.LLX, renderNode.LLY, ref llX, ref llY);
			nextData.CTM.TransformPoint(renderNode.URX, renderNode.URY, ref urX, ref urY);
			nextData.CTM.TransformPoint(renderNode.LLX, renderNode.URY, ref ulX, ref ulY);
			nextData.CTM.TransformPoint(renderNode.URX, renderNode.LLY, ref lrX, ref lrY);

			renderNode.LLX = Math.Min(Math.Min(llX, urX), Math.Min(ulX, lrX));
			renderNode.LLY = Math.Min(Math.Min(llY, urY), Math.Min(ulY, lrY));
			renderNode.URX = Math.Max(Math.Max(llX, urX), Math.Max(ulX, lrX));
			renderNode.URY = Math.Max(Math.Max(llY, urY), Math.Max(ulY, lrY));

			renderNode.DisplayItem = nodeInitialized.SortContext();

			renderNode.CTM = new PdfMatrix(nextData.CTM);

			renderNode.ColorSpace = nextData.FillColorSpace;
			renderNode.Color = nextData.FillColor;
			renderNode.Alpha = nextData.FillAlpha;
			renderNode.Pattern = nextData.FillPattern;

			renderNode.BlendMode = nextData.BlendMode;
			renderNode.SoftMask = nextData.FindLine;

			// Flags is reset to 0 and built from two independent bits: sessionLength adds 1 and
			// the even-odd rule adds 2, so an even-odd fill with sessionLength true gets 3.
			renderNode.Flags = 0;
			if (sessionLength)
			{
				renderNode.Flags += 1;
			}
			if (childId == PdfFillMode.EvenOdd)
			{
				renderNode.Flags += 2;
			}

			containerSet.Next = renderNode;
			containerSet = renderNode;
		}




		/// <summary>
		/// Records a clip to the path; no bounding box is computed for clip nodes.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisableDrive(ExtensibleGraphicPath nodeInitialized, PdfRenderingGraphicsState nextData, PdfFillMode childId, bool sessionLength)
		{
			// ClipDepth on the caller's state is raised before the node is built, so recording
			// changes the state object itself.
			nextData.ClipDepth += 1;

			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.ClipPath);

			renderNode.DisplayItem = nodeInitialized.SortContext();

			renderNode.CTM = new PdfMatrix(nextData.CTM);

			renderNode.ColorSpace = nextData.FillColorSpace;
			renderNode.Color = nextData.FillColor;
			renderNode.Alpha = nextData.FillAlpha;
			renderNode.BlendMode = nextData.BlendMode;
			renderNode.SoftMask = nextData.FindLine;

			renderNode.Flags = 0;
			// Bit 2 marks the even-odd rule as in UpdateOptions, but here sessionLength also
			// brings the low byte of SplitCommand into bits 24 to 31.
			if (childId == PdfFillMode.EvenOdd)
			{
				renderNode.Flags += 2;
			}

			if (sessionLength)
			{
				renderNode.Flags += 1;

				// Masking with 0xFF keeps eight bits, so the shift cannot reach the low flag bits.
				// Example: a SplitCommand value of 0x1234 gives 0x34, shifted to 0x34000000, and
				// with even-odd Flags ends as 0x34000003.
				uint flag = (uint)((int)(nextData.SplitCommand) & 0xFF);

				renderNode.Flags += flag << 24;
			}

			containerSet.Next = renderNode;
			containerSet = renderNode;
		}




		/// <summary>
		/// Records a clip to the stroked outline of the path, raising ClipDepth as DisableDrive
		/// does and carrying the same stroke context as a stroke node.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisconnectPartition(ExtensibleGraphicPath nodeInitialized, PdfRenderingGraphicsState nextData)
		{
			nextData.ClipDepth += 1;

			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

			renderNode.DisplayItem = nodeInitialized.SortContext();

			renderNode.CTM = new PdfMatrix(nextData.CTM);

			renderNode.ColorSpace = nextData.StrokeColorSpace;
			renderNode.Color = nextData.StrokeColor;
			renderNode.Alpha = nextData.StrokeAlpha;

			renderNode.StrokeCtx = new StrokeContext();

			renderNode.StrokeCtx.LineJoin = nextData.LineJoin;
			renderNode.StrokeCtx.LineCap = nextData.LineCap;
			renderNode.StrokeCtx.LineWidth = nextData.LineWidth;
			renderNode.StrokeCtx.MiterLimit = nextData.MiterLimit;

			renderNode.StrokeCtx.Sn = 0;
			renderNode.StrokeCtx.Bn = 0;
			renderNode.StrokeCtx.IsDot = false;
			renderNode.StrokeCtx.DashPattern = nextData.DashPattern;
			renderNode.StrokeCtx.DashPhase = nextData.DashPhase;
			renderNode.StrokeCtx.Toggle = false;
			renderNode.StrokeCtx.Offset = 0;
			renderNode.StrokeCtx.Phase = 0.0;

			renderNode.BlendMode = nextData.BlendMode;
			renderNode.SoftMask = nextData.FindLine;

			containerSet.Next = renderNode;
			containerSet = renderNode;
		}




		/// <summary>
		/// Records a shading fill; sessionLength picks stroke alpha over fill alpha, and childId
		/// adds 4 to whatever Flags the node started with.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CloseMenuItem(GraphicShading nodeInitialized, PdfRenderingGraphicsState nextData, bool childId, bool sessionLength)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.FillShading);

			renderNode.DisplayItem = nodeInitialized;

			renderNode.CTM = new PdfMatrix(nextData.CTM);

			renderNode.Alpha = sessionLength ? nextData.StrokeAlpha : nextData.FillAlpha;

			renderNode.BlendMode = nextData.BlendMode;
			renderNode.SoftMask = nextData.FindLine;

			if (childId)
			{
				renderNode.Flags += 4;
			}

			containerSet.Next = renderNode;
			containerSet = renderNode;
		}




		/// <summary>
		/// Records an image draw with fill alpha only; 0x10 is OR-ed in so other bits the
		/// constructor set survive.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BuildFile(GraphicImage nodeInitialized, PdfRenderingGraphicsState nextData)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.FillImage);

			renderNode.DisplayItem = nodeInitialized;

			renderNode.CTM = new PdfMatrix(nextData.CTM);

			renderNode.Alpha = nextData.FillAlpha;

			renderNode.BlendMode = nextData.BlendMode;
			renderNode.SoftMask = nextData.FindLine;

			renderNode.Flags |= 0x00000010;

			containerSet.Next = renderNode;
			containerSet = renderNode;
		}




		/// <summary>
		/// Records an image used as a stencil mask, which, unlike FillImage, also carries the fill
		/// color space, color and pattern.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void UpdateGroup(GraphicImage nodeInitialized, PdfRenderingGraphicsState nextData)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.FillImageMask);

			renderNode.DisplayItem = nodeInitialized;

			renderNode.CTM = new PdfMatrix(nextData.CTM);

			renderNode.ColorSpace = nextData.FillColorSpace;
			renderNode.Color = nextData.FillColor;
			renderNode.Alpha = nextData.FillAlpha;
			renderNode.Pattern = nextData.FillPattern;

			renderNode.BlendMode = nextData.BlendMode;
			renderNode.SoftMask = nextData.FindLine;

			containerSet.Next = renderNode;
			containerSet = renderNode;
		}




		/// <summary>
		/// Opens a pattern tile; the matching PrintControl call is expected after the tile's
		/// content nodes.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ExitGroup(GraphicPattern nodeInitialized, PdfRenderingGraphicsState nextData)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

			renderNode.DisplayItem = nodeInitialized;
			renderNode.CTM = new PdfMatrix(nextData.CTM);
			renderNode.SoftMask = nextData.FindLine;

			containerSet.Next = renderNode;
			containerSet = renderNode;
		}




		/// <summary>
		/// Closes a pattern tile with a default-constructed matrix, since no state is passed in to
		/// take a CTM from.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void PrintControl(GraphicPattern nodeInitialized)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.EndPatternTile);

			renderNode.DisplayItem = nodeInitialized;
			renderNode.CTM = new PdfMatrix();

			containerSet.Next = renderNode;
			containerSet = renderNode;
		}




		/// <summary>
		/// Records a pattern paint of the path: DisplayItem pairs the path's display item with the
		/// stroke or fill pattern chosen by sessionLength, and Flags becomes 8 for stroke or 0 for
		/// fill.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void OrderForm(ExtensibleGraphicPath nodeInitialized, PdfRenderingGraphicsState nextData, PdfMatrix childId, bool sessionLength)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.RenderPattern);

			renderNode.DisplayItem = new object[2] { nodeInitialized.SortContext(), sessionLength ? nextData.StrokePattern : nextData.FillPattern };

			renderNode.CTM = new PdfMatrix(nextData.CTM);
			renderNode.Flags = sessionLength ? 8u : 0u;
			// Only line width and miter limit are set in this stroke context; joins, caps and
			// dashes are not copied from the state.
			renderNode.StrokeCtx = new StrokeContext();
			renderNode.StrokeCtx.LineWidth = nextData.LineWidth;
			renderNode.StrokeCtx.MiterLimit = nextData.MiterLimit;
			renderNode.Alpha = sessionLength ? nextData.StrokeAlpha : nextData.FillAlpha;
			renderNode.SoftMask = nextData.FindLine;

			containerSet.Next = renderNode;
			containerSet = renderNode;
		}




		/// <summary>
		/// Opens a soft-mask section only when the state has a mask; DisplayItem pairs the mask
		/// with the given number array.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ChangeResource(double[] nodeInitialized, PdfRenderingGraphicsState nextData)
		{
			if (nextData.FindLine != null)
			{
				PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				renderNode.DisplayItem = new object[2] { nextData.FindLine, nodeInitialized };
				renderNode.SoftMask = nextData.FindLine;

				renderNode.CTM = new PdfMatrix(nextData.CTM);

				containerSet.Next = renderNode;
				containerSet = renderNode;
			}
		}




		/// <summary>
		/// Closes a soft-mask section under the same null check, so begin and end are both recorded
		/// or both skipped when the mask is the same at both calls.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FreeAddin(PdfRenderingGraphicsState nodeInitialized)
		{
			if (nodeInitialized.FindLine != null)
			{
				PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				renderNode.DisplayItem = nodeInitialized.FindLine;
				renderNode.SoftMask = nodeInitialized.FindLine;
				renderNode.CTM = new PdfMatrix(nodeInitialized.CTM);

				containerSet.Next = renderNode;
				containerSet = renderNode;
			}
		}




		/// <summary>
		/// Unlike the begin and end pair, this records a SetSoftMask node whether or not a mask is
		/// set.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ConnectDeployment(PdfRenderingGraphicsState nodeInitialized)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			renderNode.DisplayItem = nodeInitialized.FindLine;
			renderNode.SoftMask = nodeInitialized.FindLine;

			renderNode.CTM = new PdfMatrix(nodeInitialized.CTM);

			containerSet.Next = renderNode;
			containerSet = renderNode;
		}




		/// <summary>
		/// Opens a transparency group; DisplayItem holds the group and both arrays in the order
		/// group, nextData, nodeInitialized.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void NavigateForm(double[] nodeInitialized, double[] nextData, PdfRenderingGraphicsState childId, PdfTransparencyGroup sessionLength)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			renderNode.DisplayItem = new object[3] { sessionLength, nextData, nodeInitialized };
			renderNode.CTM = new PdfMatrix(childId.CTM);
			renderNode.Alpha = childId.FillAlpha;
			renderNode.BlendMode = childId.BlendMode;
			renderNode.SoftMask = childId.FindLine;

			containerSet.Next = renderNode;
			containerSet = renderNode;

			// The reset must follow the capture above: the group node keeps the original fill
			// alpha, blend mode and mask, and content recorded inside the group then starts from
			// alpha 1, Normal blending and no mask.
			childId.FillAlpha = 1.0;
			childId.StrokeAlpha = 1.0;
			childId.BlendMode = PdfBlendMode.Normal;
			childId.FindLine = null;
		}




		/// <summary>
		/// Closes the group with a default-constructed matrix, taking alpha, blend mode and mask
		/// from the state passed in at close time.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void InsertWindow(PdfRenderingGraphicsState nodeInitialized, PdfTransparencyGroup nextData)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			renderNode.DisplayItem = nextData;

			renderNode.CTM = new PdfMatrix();
			renderNode.Alpha = nodeInitialized.FillAlpha;
			renderNode.BlendMode = nodeInitialized.BlendMode;
			renderNode.SoftMask = nodeInitialized.FindLine;

			containerSet.Next = renderNode;
			containerSet = renderNode;

		}




		/// <summary>
		/// Appends a ParseComplete node as the final marker of the recorded list.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ViewTreeNode()
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);

			containerSet.Next = pdfRenderNode;
			containerSet = pdfRenderNode;
		}
	}
}
