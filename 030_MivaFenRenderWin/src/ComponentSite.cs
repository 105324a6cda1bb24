/*
 * Records drawing operations as a singly linked chain of PdfRenderNode objects rather than drawing
 * them. Each override of a ConditionCollection callback builds one node tagged with a
 * PdfRenderCommand and copies in the parts of the passed graphics state that command needs. It
 * then appends the node after the tail held in pathID, so nodes appear in exactly the order the
 * callbacks are invoked. The head and tail fields are shared with the base class. The clip
 * callbacks and transparency-group entry also change fields on the caller's state object.
 * DisconnectResource appends the ParseComplete node that ends the chain.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System;
using System.ComponentModel;

namespace MivaFen.Render.Win
{
	class ComponentSite : ConditionCollection
	{
		/// <summary>
		/// When a node is given, the chain continues from it, and the first append overwrites that
		/// node's Next, dropping any successor it had. Without one, the chain starts from a fresh
		/// None node, which replaces the identity-CTM head the base constructor built.
		/// </summary>
		internal ComponentSite(PdfRenderNode previousWindow)
		{
			parentUserData = (previousWindow != null ? previousWindow : new PdfRenderNode(PdfRenderCommand.None));
			pathID = parentUserData;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PublishSymbol(PdfRenderingGraphicsState previousWindow)
		{
			// The save node records the CTM, the stroke colour space, colour, alpha and pattern,
			// the blend mode and the soft mask held in ProcessStream; no fill state is stored.
			PdfRenderNode dispatchId = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			dispatchId.DisplayItem = previousWindow.UpdatePlugin;
			dispatchId.CTM = new PdfMatrix(previousWindow.CTM);
			dispatchId.ColorSpace = previousWindow.StrokeColorSpace;
			dispatchId.Color = previousWindow.StrokeColor;
			dispatchId.Alpha = previousWindow.StrokeAlpha;
			dispatchId.Pattern = previousWindow.StrokePattern;
			dispatchId.BlendMode = previousWindow.BlendMode;			
			dispatchId.SoftMask = previousWindow.ProcessStream;
			// To append, link the new node after the current tail, then advance the tail; swapping
			// these two lines would make the new node point to itself. Every method below ends the
			// same way.
			this.pathID.Next = dispatchId;
			this.pathID = dispatchId;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RegisterSymbol(PdfRenderingGraphicsState previousWindow)
		{
			// The restore node carries the same fields as the save node, read from the state as it
			// stands at restore time.
			PdfRenderNode dispatchId = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			dispatchId.DisplayItem = previousWindow.UpdatePlugin;
			dispatchId.CTM = new PdfMatrix(previousWindow.CTM);
			dispatchId.ColorSpace = previousWindow.StrokeColorSpace;
			dispatchId.Color = previousWindow.StrokeColor;
			dispatchId.Alpha = previousWindow.StrokeAlpha;
			dispatchId.Pattern = previousWindow.StrokePattern;
			dispatchId.BlendMode = previousWindow.BlendMode;			
			dispatchId.SoftMask = previousWindow.ProcessStream;
			this.pathID.Next = dispatchId;
			this.pathID = dispatchId;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ClearMenuItem(PdfRenderingGraphicsState previousWindow)
		{
			// Only the CTM and the blend mode go with a blend-mode change; colour, alpha and mask
			// stay unset on this node.
			PdfRenderNode dispatchId = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			dispatchId.CTM = new PdfMatrix(previousWindow.CTM);
			dispatchId.BlendMode = previousWindow.BlendMode;
			this.pathID.Next = dispatchId;
			this.pathID = dispatchId;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void OrderDatabase(ExtensibleGraphicPath previousWindow, PdfRenderingGraphicsState childManager, bool firstId)
		{
			PdfRenderNode dispatchId = new PdfRenderNode(PdfRenderCommand.StrokePath);
			// The path's bounds are read straight into the node's four corner fields, in the
			// path's own coordinates.
			previousWindow.UncheckMemory(ref dispatchId.LLX, ref dispatchId.LLY, ref dispatchId.URX, ref dispatchId.URY);
			// Half the line width pads every side, because a stroke reaches that far past the path
			// centre; bounds 10,10 to 50,30 with width 4 become 8,8 to 52,32.
			Double lw2 = childManager.LineWidth / 2;
			dispatchId.LLX -= lw2;
			dispatchId.LLY -= lw2;
			dispatchId.URX += lw2;
			dispatchId.URY += lw2;
			Double llx, lly;
			// Both corners go through the CTM and are then re-paired with Min and Max, because a
			// mirroring matrix such as a y-flip turns the lower corner into the upper one.
			childManager.CTM.TransformPoint(dispatchId.LLX, dispatchId.LLY, out llx, out lly);
			Double urx, ury;
			childManager.CTM.TransformPoint(dispatchId.URX, dispatchId.URY, out urx, out ury);
			dispatchId.LLX = Math.Min(llx, urx);
			dispatchId.LLY = Math.Min(lly, ury);
			dispatchId.URX = Math.Max(llx, urx);
			dispatchId.URY = Math.Max(lly, ury);
			dispatchId.DisplayItem = previousWindow.EditAssistant();
			// Each node gets its own PdfMatrix instance built from the CTM instead of holding the
			// state's matrix object.
			dispatchId.CTM = new PdfMatrix(childManager.CTM);
			// Flags becomes 1 when the caller passes true; otherwise Flags keeps the value the
			// node constructor gave it.
			if (firstId)
			{
				dispatchId.Flags = 1;
			}
			dispatchId.ColorSpace = childManager.StrokeColorSpace;
			dispatchId.Color = childManager.StrokeColor;
			dispatchId.Alpha = childManager.StrokeAlpha;
			dispatchId.Pattern = childManager.StrokePattern;
			// Join, cap, width, miter and dash settings come from the state, while Sn, Bn, Offset
			// and Phase start at zero and Toggle and IsDot start false for each new stroke.
			dispatchId.StrokeCtx = new StrokeContext();
			dispatchId.StrokeCtx.LineJoin = childManager.LineJoin;
			dispatchId.StrokeCtx.LineCap = childManager.LineCap;
			dispatchId.StrokeCtx.LineWidth = childManager.LineWidth;
			dispatchId.StrokeCtx.MiterLimit = childManager.MiterLimit;
			dispatchId.StrokeCtx.Sn = 0;
			dispatchId.StrokeCtx.Bn = 0;
			dispatchId.StrokeCtx.IsDot = false;
			dispatchId.StrokeCtx.DashPattern = childManager.DashPattern;
			dispatchId.StrokeCtx.DashPhase = childManager.DashPhase;
			dispatchId.StrokeCtx.Toggle = false;
			dispatchId.StrokeCtx.Offset = 0;
			dispatchId.StrokeCtx.Phase = 0;
			dispatchId.BlendMode = childManager.BlendMode;			
			dispatchId.SoftMask = childManager.ProcessStream;
			this.pathID.Next = dispatchId;
			this.pathID = dispatchId;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FindAspect(ExtensibleGraphicPath previousWindow, PdfRenderingGraphicsState childManager, PdfFillMode firstId, bool categoryToken)
		{
			PdfRenderNode dispatchId = new PdfRenderNode(PdfRenderCommand.FillPath);
			// Fill bounds use the same corner transform as strokes, but without line-width
			// padding.
			previousWindow.UncheckMemory(ref dispatchId.LLX, ref dispatchId.LLY, ref dispatchId.URX, ref dispatchId.URY);
			Double llx, lly;
			childManager.CTM.TransformPoint(dispatchId.LLX, dispatchId.LLY, out llx, out lly);
			Double urx, ury;
			childManager.CTM.TransformPoint(dispatchId.URX, dispatchId.URY, out urx, out ury);
			dispatchId.LLX = Math.Min(llx, urx);
			dispatchId.LLY = Math.Min(lly, ury);
			dispatchId.URX = Math.Max(llx, urx);
			dispatchId.URY = Math.Max(lly, ury);
			dispatchId.DisplayItem = previousWindow.EditAssistant();
			dispatchId.CTM = new PdfMatrix(childManager.CTM);
			dispatchId.ColorSpace = childManager.FillColorSpace;
			dispatchId.Color = childManager.FillColor;
			dispatchId.Alpha = childManager.FillAlpha;
			dispatchId.Pattern = childManager.FillPattern;
			dispatchId.BlendMode = childManager.BlendMode;			
			dispatchId.SoftMask = childManager.ProcessStream;
			// Flags is rebuilt from zero: plus 1 when categoryToken is true and plus 2 for
			// even-odd filling. An even-odd fill with the flag gives 3, and a non-even-odd fill
			// without it gives 0.
			dispatchId.Flags = 0;
			if (categoryToken)
			{
				dispatchId.Flags += 1;
			}
			if (firstId == PdfFillMode.EvenOdd)
			{
				dispatchId.Flags += 2;
			}
			this.pathID.Next = dispatchId;
			this.pathID = dispatchId;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ResolvePartition(ExtensibleGraphicPath previousWindow, PdfRenderingGraphicsState childManager, PdfFillMode firstId, bool categoryToken)
		{
			// ClipDepth is raised on the caller's own state object before the node is built, so
			// the caller sees one more level after each clip.
			childManager.ClipDepth = childManager.ClipDepth + 1;
			PdfRenderNode dispatchId = new PdfRenderNode(PdfRenderCommand.ClipPath);
			dispatchId.DisplayItem = previousWindow.EditAssistant();
			dispatchId.CTM = new PdfMatrix(childManager.CTM);
			dispatchId.ColorSpace = childManager.FillColorSpace;
			dispatchId.Color = childManager.FillColor;
			dispatchId.Alpha = childManager.FillAlpha;
			dispatchId.BlendMode = childManager.BlendMode;			
			dispatchId.SoftMask = childManager.ProcessStream;
			// Flags gets plus 2 for even-odd and plus 1 when categoryToken is true, and in that
			// case the low byte of UncheckDrive also goes into bits 24 to 31. For example,
			// UncheckDrive 0x1234 with even-odd and true gives 2 + 1 + 0x34000000 = 0x34000003.
			dispatchId.Flags = 0;
			if (firstId == PdfFillMode.EvenOdd)
			{
				dispatchId.Flags += 2;
			}
			if (categoryToken)
			{
				dispatchId.Flags += 1;
				UInt32 lowByte = (UInt32)(childManager.UncheckDrive & 0xff);
				dispatchId.Flags += (lowByte << 24);
			}
			this.pathID.Next = dispatchId;
			this.pathID = dispatchId;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FreeAction(ExtensibleGraphicPath previousWindow, PdfRenderingGraphicsState childManager)
		{
			// The stroke-based clip also deepens ClipDepth and carries the same stroke context a
			// stroke node gets; neither clip node records bounds.
			childManager.ClipDepth = childManager.ClipDepth + 1;
			PdfRenderNode dispatchId = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			dispatchId.DisplayItem = previousWindow.EditAssistant();
			dispatchId.CTM = new PdfMatrix(childManager.CTM);
			dispatchId.ColorSpace = childManager.StrokeColorSpace;
			dispatchId.Color = childManager.StrokeColor;
			dispatchId.Alpha = childManager.StrokeAlpha;
			dispatchId.StrokeCtx = new StrokeContext();
			dispatchId.StrokeCtx.LineJoin = childManager.LineJoin;
			dispatchId.StrokeCtx.LineCap = childManager.LineCap;
			dispatchId.StrokeCtx.LineWidth = childManager.LineWidth;
			dispatchId.StrokeCtx.MiterLimit = childManager.MiterLimit;
			dispatchId.StrokeCtx.Sn = 0;
			dispatchId.StrokeCtx.Bn = 0;
			dispatchId.StrokeCtx.IsDot = false;
			dispatchId.StrokeCtx.DashPattern = childManager.DashPattern;
			dispatchId.StrokeCtx.DashPhase = childManager.DashPhase;
			dispatchId.StrokeCtx.Toggle = false;
			dispatchId.StrokeCtx.Offset = 0;
			dispatchId.StrokeCtx.Phase = 0;
			dispatchId.BlendMode = childManager.BlendMode;			
			dispatchId.SoftMask = childManager.ProcessStream;
			this.pathID.Next = dispatchId;
			this.pathID = dispatchId;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void QuoteOptions(GraphicShading previousWindow, PdfRenderingGraphicsState childManager, bool firstId, bool categoryToken)
		{
			PdfRenderNode dispatchId = new PdfRenderNode(PdfRenderCommand.FillShading);
			dispatchId.DisplayItem = previousWindow;
			dispatchId.CTM = new PdfMatrix(childManager.CTM);
			// Alpha comes from the stroke side when categoryToken is true, and from the fill side
			// otherwise.
			dispatchId.Alpha = (categoryToken ? childManager.StrokeAlpha : childManager.FillAlpha);
			dispatchId.BlendMode = childManager.BlendMode;			
			dispatchId.SoftMask = childManager.ProcessStream;
			// Adds 4 to whatever Flags value the node constructor set, instead of resetting it
			// first.
			if (firstId)
			{
				dispatchId.Flags += 4;
			}
			this.pathID.Next = dispatchId;
			this.pathID = dispatchId;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RebuildBookmark(GraphicImage previousWindow, PdfRenderingGraphicsState childManager)
		{
			PdfRenderNode dispatchId = new PdfRenderNode(PdfRenderCommand.FillImage);
			dispatchId.DisplayItem = previousWindow;
			dispatchId.CTM = new PdfMatrix(childManager.CTM);
			dispatchId.Alpha = childManager.FillAlpha;
			dispatchId.BlendMode = childManager.BlendMode;			
			dispatchId.SoftMask = childManager.ProcessStream;
			// Sets bit 0x10 on image nodes and leaves the other flag bits as constructed.
			dispatchId.Flags |= 0x10;
			this.pathID.Next = dispatchId;
			this.pathID = dispatchId;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BatchBuildForm(GraphicImage previousWindow, PdfRenderingGraphicsState childManager)
		{
			// Image masks also record the fill colour, colour space and pattern, since a PDF
			// stencil mask is painted in the current fill colour.
			PdfRenderNode dispatchId = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			dispatchId.DisplayItem = previousWindow;
			dispatchId.CTM = new PdfMatrix(childManager.CTM);
			dispatchId.ColorSpace = childManager.FillColorSpace;
			dispatchId.Color = childManager.FillColor;
			dispatchId.Alpha = childManager.FillAlpha;
			dispatchId.Pattern = childManager.FillPattern;
			dispatchId.BlendMode = childManager.BlendMode;			
			dispatchId.SoftMask = childManager.ProcessStream;
			this.pathID.Next = dispatchId;
			this.pathID = dispatchId;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CloneTreeNode(GraphicPattern previousWindow, PdfRenderingGraphicsState childManager)
		{
			PdfRenderNode dispatchId = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			dispatchId.DisplayItem = previousWindow;
			dispatchId.CTM = new PdfMatrix(childManager.CTM);
			dispatchId.SoftMask = childManager.ProcessStream;
			this.pathID.Next = dispatchId;
			this.pathID = dispatchId;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SortOptions(GraphicPattern previousWindow)
		{
			// With no state passed in, the end-of-tile node gets a new default matrix instead of a
			// CTM.
			PdfRenderNode dispatchId = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			dispatchId.DisplayItem = previousWindow;
			dispatchId.CTM = new PdfMatrix();
			this.pathID.Next = dispatchId;
			this.pathID = dispatchId;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EditAssistant(ExtensibleGraphicPath previousWindow, PdfRenderingGraphicsState childManager, PdfMatrix firstId, bool categoryToken)
		{
			PdfRenderNode dispatchId = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// DisplayItem pairs the path's EditAssistant result with the stroke pattern when
			// categoryToken is true, and with the fill pattern otherwise. Flags is 8 for the
			// stroke case and 0 otherwise, and only width and miter limit go into the stroke
			// context.
			dispatchId.DisplayItem = new Object[] { previousWindow.EditAssistant(), (categoryToken ? childManager.StrokePattern : childManager.FillPattern) };
			dispatchId.CTM = new PdfMatrix(childManager.CTM);
			dispatchId.Flags = (categoryToken ? (uint)8 : 0);
			dispatchId.StrokeCtx = new StrokeContext();
			dispatchId.StrokeCtx.LineWidth = childManager.LineWidth;
			dispatchId.StrokeCtx.MiterLimit = childManager.MiterLimit;
			dispatchId.Alpha = (categoryToken ? childManager.StrokeAlpha : childManager.FillAlpha);
			dispatchId.SoftMask = childManager.ProcessStream;
			this.pathID.Next = dispatchId;
			this.pathID = dispatchId;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UpdateDatabase(Double[] previousWindow, PdfRenderingGraphicsState childManager)
		{
			// Nothing is appended when no soft mask is active; otherwise the node pairs the mask
			// with the passed array.
			if (childManager.ProcessStream != null)
			{
				PdfRenderNode dispatchId = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				dispatchId.DisplayItem = new Object[] { childManager.ProcessStream, previousWindow };
				dispatchId.SoftMask = childManager.ProcessStream;
				dispatchId.CTM = new PdfMatrix(childManager.CTM);
				this.pathID.Next = dispatchId;
				this.pathID = dispatchId;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void LoadProcess(PdfRenderingGraphicsState previousWindow)
		{
			// The matching end node is likewise skipped whenever ProcessStream is null at the time
			// of this call.
			if (previousWindow.ProcessStream != null)
			{
				PdfRenderNode dispatchId = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				dispatchId.DisplayItem = previousWindow.ProcessStream;
				dispatchId.SoftMask = previousWindow.ProcessStream;
				dispatchId.CTM = new PdfMatrix(previousWindow.CTM);
				this.pathID.Next = dispatchId;
				this.pathID = dispatchId;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EditPane(PdfRenderingGraphicsState previousWindow)
		{
			// Unlike the begin and end nodes, this node is appended even when ProcessStream is
			// null, and then it carries a null mask.
			PdfRenderNode dispatchId = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			dispatchId.DisplayItem = previousWindow.ProcessStream;
			dispatchId.SoftMask = previousWindow.ProcessStream;
			dispatchId.CTM = new PdfMatrix(previousWindow.CTM);
			this.pathID.Next = dispatchId;
			this.pathID = dispatchId;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void JoinServer(Double[] previousWindow, Double[] childManager, PdfRenderingGraphicsState firstId, PdfTransparencyGroup categoryToken)
		{
			PdfRenderNode dispatchId = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			// DisplayItem holds the group first, then the two arrays in reverse parameter order:
			// categoryToken, childManager, previousWindow.
			dispatchId.DisplayItem = new Object[] { categoryToken, childManager, previousWindow };
			dispatchId.CTM = new PdfMatrix(firstId.CTM);
			dispatchId.Alpha = firstId.FillAlpha;
			dispatchId.BlendMode = firstId.BlendMode;
			dispatchId.SoftMask = firstId.ProcessStream;
			this.pathID.Next = dispatchId;
			this.pathID = dispatchId;
			// Once the node has taken the outer alpha, blend mode and soft mask, the state is
			// reset to alpha 1, Normal blending and no mask for what follows. Doing the reset
			// first would store these neutral values in the begin node.
			firstId.FillAlpha = 1;
			firstId.StrokeAlpha = 1;
			firstId.BlendMode = PdfBlendMode.Normal;
			firstId.ProcessStream = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ExtractOutline(PdfRenderingGraphicsState previousWindow, PdfTransparencyGroup childManager)
		{
			// The closing node takes alpha, blend mode and mask from the state passed at this
			// point, with a new default matrix.
			PdfRenderNode dispatchId = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			dispatchId.DisplayItem = childManager;
			dispatchId.CTM = new PdfMatrix();
			dispatchId.Alpha = previousWindow.FillAlpha;
			dispatchId.BlendMode = previousWindow.BlendMode;
			dispatchId.SoftMask = previousWindow.ProcessStream;
			this.pathID.Next = dispatchId;
			this.pathID = dispatchId;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisconnectResource()
		{
			// The terminator node carries no state; a later call would still append after it.
			PdfRenderNode dispatchId = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			this.pathID.Next = dispatchId;
			this.pathID = dispatchId;
		}
	}
}
