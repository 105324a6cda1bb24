/*
 * Records drawing operations as a singly linked list of PdfRenderNode commands instead of drawing
 * them. The constructor keeps a head node in fontHeader and uses pathCount as the tail. Each
 * override builds at most one node from the graphics state it is given and appends it at
 * pathCount, so the nodes keep call order. HideTextFile appends ParseComplete to end the list.
 * Some overrides also change the state they receive: the clip overrides raise ClipDepth, and
 * CheckForm resets alpha, blend mode and ViewDeployment.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.Linq;
using System.ComponentModel;

namespace MivaFen.Render.Xamarin.Android
{
	internal class MemoryEventArgs : BuilderManager
	{
		internal MemoryEventArgs(PdfRenderNode root)
		{
			// With a null root a None node becomes the head; the first append replaces whatever
			// Next the head already had.
			fontHeader = root ?? new PdfRenderNode(PdfRenderCommand.None);
			pathCount = fontHeader;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ViewServer(PdfRenderingGraphicsState state)
		{
			// Save node records the stroke colour settings, blend mode and ViewDeployment, not the
			// fill ones; CTM is a new PdfMatrix built from state.CTM, so the node gets its own
			// matrix object.
			PdfRenderNode nodeSVGS = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			nodeSVGS.DisplayItem = state.ShowControl;
			nodeSVGS.CTM = new PdfMatrix(state.CTM);
			nodeSVGS.ColorSpace = state.StrokeColorSpace;
			nodeSVGS.Color = state.StrokeColor;
			nodeSVGS.Alpha = state.StrokeAlpha;
			nodeSVGS.Pattern = state.StrokePattern;
			nodeSVGS.BlendMode = state.BlendMode;
			nodeSVGS.SoftMask = state.ViewDeployment;
			pathCount.Next = nodeSVGS;
			pathCount = nodeSVGS;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SearchImage(PdfRenderingGraphicsState state)
		{
			// Restore node records the same fields as the save node, read from the state at
			// restore time.
			PdfRenderNode nodeENDGS = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			nodeENDGS.DisplayItem = state.ShowControl;
			nodeENDGS.CTM = new PdfMatrix(state.CTM);
			nodeENDGS.ColorSpace = state.StrokeColorSpace;
			nodeENDGS.Color = state.StrokeColor;
			nodeENDGS.Alpha = state.StrokeAlpha;
			nodeENDGS.Pattern = state.StrokePattern;
			nodeENDGS.BlendMode = state.BlendMode;
			nodeENDGS.SoftMask = state.ViewDeployment;
			pathCount.Next = nodeENDGS;
			pathCount = nodeENDGS;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void OpenImage(PdfRenderingGraphicsState state)
		{
			// A blend mode change carries only CTM and BlendMode.
			PdfRenderNode nodeSBM = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			nodeSBM.CTM = new PdfMatrix(state.CTM);
			nodeSBM.BlendMode = state.BlendMode;
			pathCount.Next = nodeSBM;
			pathCount = nodeSBM;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CheckBookmark(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flagged)
		{
			PdfRenderNode nodeSP = new PdfRenderNode(PdfRenderCommand.StrokePath);

			// Bound

			path.SearchImage(ref nodeSP.LLX, ref nodeSP.LLY, ref nodeSP.URX, ref nodeSP.URY);

			// Widens the path bounds by half the line width before mapping them: width 4 turns
			// (10,10)-(20,20) into (8,8)-(22,22).
			double halfLineWidth = state.LineWidth / 2.0;
			nodeSP.LLX -= halfLineWidth;
			nodeSP.LLY -= halfLineWidth;
			nodeSP.URX += halfLineWidth;
			nodeSP.URY += halfLineWidth;

			double x, y;
			state.CTM.TransformPoint(nodeSP.LLX, nodeSP.LLY, out x, out y);

			double right, top;
			state.CTM.TransformPoint(nodeSP.URX, nodeSP.URY, out right, out top);

			// Min and max reorder the mapped corners when the CTM flips an axis: with y scaled by
			// -1, corners (8,-8) and (22,-22) give LLY -22 and URY -8.
			nodeSP.LLX = Math.Min(x, right);
			nodeSP.LLY = Math.Min(y, top);
			nodeSP.URX = Math.Max(x, right);
			nodeSP.URY = Math.Max(y, top);


			// The node holds path.CopyOutline() rather than the path passed in.
			nodeSP.DisplayItem = path.CopyOutline();
			nodeSP.CTM = new PdfMatrix(state.CTM);

			// A flagged stroke sets Flags to 1; otherwise Flags is left as the node was created.
			if (flagged == true)
				nodeSP.Flags = 1U;

			nodeSP.ColorSpace = state.StrokeColorSpace;
			nodeSP.Color = state.StrokeColor;
			nodeSP.Alpha = state.StrokeAlpha;
			nodeSP.Pattern = state.StrokePattern;

			// Join, cap, width, miter limit and dash come from the state; Sn, Bn, Offset and Phase
			// start at 0 with IsDot and Toggle false.
			nodeSP.StrokeCtx = new StrokeContext();
			nodeSP.StrokeCtx.LineJoin = state.LineJoin;
			nodeSP.StrokeCtx.LineCap = state.LineCap;
			nodeSP.StrokeCtx.LineWidth = state.LineWidth;
			nodeSP.StrokeCtx.MiterLimit = state.MiterLimit;
			nodeSP.StrokeCtx.Sn = 0;
			nodeSP.StrokeCtx.Bn = 0;
			nodeSP.StrokeCtx.IsDot = false;
			nodeSP.StrokeCtx.DashPattern = state.DashPattern;
			nodeSP.StrokeCtx.DashPhase = state.DashPhase;
			nodeSP.StrokeCtx.Toggle = false;
			nodeSP.StrokeCtx.Offset = 0;
			nodeSP.StrokeCtx.Phase = 0;

			nodeSP.BlendMode = state.BlendMode;
			nodeSP.SoftMask = state.ViewDeployment;

			pathCount.Next = nodeSP;
			pathCount = nodeSP;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ExtractSelection(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
		{
			PdfRenderNode nodeFP = new PdfRenderNode(PdfRenderCommand.FillPath);

			// Bound
			path.SearchImage(ref nodeFP.LLX, ref nodeFP.LLY, ref nodeFP.URX, ref nodeFP.URY);

			// Fill bounds are mapped and reordered the same way as stroke bounds, but without
			// line-width widening.
			double x, y;
			state.CTM.TransformPoint(nodeFP.LLX, nodeFP.LLY, out x, out y);

			double right, top;
			state.CTM.TransformPoint(nodeFP.URX, nodeFP.URY, out right, out top);

			nodeFP.LLX = Math.Min(x, right);
			nodeFP.LLY = Math.Min(y, top);
			nodeFP.URX = Math.Max(x, right);
			nodeFP.URY = Math.Max(y, top);


			nodeFP.DisplayItem = path.CopyOutline();
			nodeFP.CTM = new PdfMatrix(state.CTM);
			// Fill nodes take the fill colour space, colour, alpha and pattern instead of the
			// stroke ones.
			nodeFP.ColorSpace = state.FillColorSpace;
			nodeFP.Color = state.FillColor;
			nodeFP.Alpha = state.FillAlpha;
			nodeFP.Pattern = state.FillPattern;

			nodeFP.BlendMode = state.BlendMode;
			nodeFP.SoftMask = state.ViewDeployment;


			// Bit 0 marks flagged and bit 1 the even-odd rule, so a flagged even-odd fill gets 3.
			nodeFP.Flags = 0U;


			if (flagged)
				++nodeFP.Flags;

			if (fillMode == PdfFillMode.EvenOddRule)
				nodeFP.Flags += 2;

			pathCount.Next = nodeFP;
			pathCount = nodeFP;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisposeStub(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
		{
			// Each clip path raises state.ClipDepth before its node is recorded.
			++state.ClipDepth;

			PdfRenderNode nodeCP = new PdfRenderNode(PdfRenderCommand.ClipPath);
			nodeCP.DisplayItem = path.CopyOutline();
			nodeCP.CTM = new PdfMatrix(state.CTM);

			nodeCP.ColorSpace = state.FillColorSpace;
			nodeCP.Color = state.FillColor;
			nodeCP.Alpha = state.FillAlpha;

			nodeCP.BlendMode = state.BlendMode;
			nodeCP.SoftMask = state.ViewDeployment;

			nodeCP.Flags = 0U;

			if (fillMode == PdfFillMode.EvenOddRule)
				nodeCP.Flags += 2;

			if (flagged)
			{
				++nodeCP.Flags;

				// When flagged, the low byte of DisableAssembly goes into bits 24 to 31: value
				// 0x105, flagged, even-odd gives 2 + 1 + 0x05000000 = 0x05000003.
				UInt32 rule = (UInt32)state.DisableAssembly & 0xFF;
				nodeCP.Flags += rule << 24;
			}

			pathCount.Next = nodeCP;
			pathCount = nodeCP;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SortCommand(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// Stroke clips also raise ClipDepth and carry a full stroke context like
			// CheckBookmark, but no pattern and no bounds.
			++state.ClipDepth;

			PdfRenderNode nodeCXP = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			nodeCXP.DisplayItem = path.CopyOutline();
			nodeCXP.CTM = new PdfMatrix(state.CTM);

			nodeCXP.ColorSpace = state.StrokeColorSpace;
			nodeCXP.Color = state.StrokeColor;
			nodeCXP.Alpha = state.StrokeAlpha;

			nodeCXP.StrokeCtx = new StrokeContext();
			nodeCXP.StrokeCtx.LineJoin = state.LineJoin;
			nodeCXP.StrokeCtx.LineCap = state.LineCap;
			nodeCXP.StrokeCtx.LineWidth = state.LineWidth;
			nodeCXP.StrokeCtx.MiterLimit = state.MiterLimit;
			nodeCXP.StrokeCtx.Sn = 0;
			nodeCXP.StrokeCtx.Bn = 0;
			nodeCXP.StrokeCtx.IsDot = false;
			nodeCXP.StrokeCtx.DashPattern = state.DashPattern;
			nodeCXP.StrokeCtx.DashPhase = state.DashPhase;
			nodeCXP.StrokeCtx.Toggle = false;
			nodeCXP.StrokeCtx.Offset = 0;
			nodeCXP.StrokeCtx.Phase = 0;

			nodeCXP.BlendMode = state.BlendMode;
			nodeCXP.SoftMask = state.ViewDeployment;

			pathCount.Next = nodeCXP;
			pathCount = nodeCXP;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SelectCondition(GraphicShading shading, PdfRenderingGraphicsState state, bool flagged, bool useStroke)
		{
			PdfRenderNode nodeSH = new PdfRenderNode(PdfRenderCommand.FillShading);
			nodeSH.DisplayItem = shading;
			nodeSH.CTM = new PdfMatrix(state.CTM);
			// useStroke picks which alpha is used; no colour or colour space is set on this node.
			nodeSH.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;

			nodeSH.BlendMode = state.BlendMode;
			nodeSH.SoftMask = state.ViewDeployment;
			// Flagged shading adds 4 to Flags.
			if (flagged == true)
				nodeSH.Flags += 4;

			pathCount.Next = nodeSH;
			pathCount = nodeSH;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RegisterComponent(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode nodeIM = new PdfRenderNode(PdfRenderCommand.FillImage);
			nodeIM.DisplayItem = image;
			nodeIM.CTM = new PdfMatrix(state.CTM);

			nodeIM.Alpha = state.FillAlpha;

			nodeIM.BlendMode = state.BlendMode;
			nodeIM.SoftMask = state.ViewDeployment;
			// Image nodes set bit 4 of Flags (value 16) and carry fill alpha but no colour.
			nodeIM.Flags |= (1 << 4);
			pathCount.Next = nodeIM;
			pathCount = nodeIM;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ToggleDisk(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode nodeIMM = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			nodeIMM.DisplayItem = image;
			nodeIMM.CTM = new PdfMatrix(state.CTM);
			// An image mask, unlike a plain image, also carries the fill colour space, colour and
			// pattern.
			nodeIMM.ColorSpace = state.FillColorSpace;
			nodeIMM.Color = state.FillColor;
			nodeIMM.Alpha = state.FillAlpha;
			nodeIMM.Pattern = state.FillPattern;
			nodeIMM.BlendMode = state.BlendMode;
			nodeIMM.SoftMask = state.ViewDeployment;
			pathCount.Next = nodeIMM;
			pathCount = nodeIMM;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BatchBuildPane(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			PdfRenderNode nodeBT = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			nodeBT.DisplayItem = pattern;
			nodeBT.CTM = new PdfMatrix(state.CTM);
			nodeBT.SoftMask = state.ViewDeployment;
			pathCount.Next = nodeBT;
			pathCount = nodeBT;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RemoveDrive(GraphicPattern pattern)
		{
			// The end tile call receives no state, so its node gets a default PdfMatrix and no
			// soft mask.
			PdfRenderNode nodeRT = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			nodeRT.DisplayItem = pattern;
			nodeRT.CTM = new PdfMatrix();
			pathCount.Next = nodeRT;
			pathCount = nodeRT;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void GenerateDevice(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
		{
			PdfRenderNode nodeP = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// DisplayItem is a two-element array of the path outline and the stroke or fill
			// pattern chosen by useStroke; Flags 8 marks the stroke case.
			nodeP.DisplayItem = new object[] { path.CopyOutline(), useStroke ? state.StrokePattern : state.FillPattern };
			nodeP.CTM = new PdfMatrix(state.CTM);
			nodeP.Flags = useStroke ? 8U : 0U;
			// Only line width and miter limit are copied into this stroke context.
			nodeP.StrokeCtx = new StrokeContext();
			nodeP.StrokeCtx.LineWidth = state.LineWidth;
			nodeP.StrokeCtx.MiterLimit = state.MiterLimit;
			nodeP.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
			nodeP.SoftMask = state.ViewDeployment;
			pathCount.Next = nodeP;
			pathCount = nodeP;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void InsertStub(double[] bounds, PdfRenderingGraphicsState state)
		{
			// Begin and end soft mask nodes are appended only while state.ViewDeployment is set;
			// with none, nothing is added.
			if (state.ViewDeployment != null)
			{
				PdfRenderNode nodeBSM = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				// DisplayItem pairs the soft mask with the bounds passed in.
				nodeBSM.DisplayItem = new object[] { state.ViewDeployment, bounds };
				nodeBSM.SoftMask = state.ViewDeployment;
				nodeBSM.CTM = new PdfMatrix(state.CTM);
				pathCount.Next = nodeBSM;
				pathCount = nodeBSM;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FreeDomain(PdfRenderingGraphicsState state)
		{
			if (state.ViewDeployment != null)
			{
				PdfRenderNode nodeESM = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				nodeESM.DisplayItem = state.ViewDeployment;
				nodeESM.SoftMask = state.ViewDeployment;
				nodeESM.CTM = new PdfMatrix(state.CTM);
				pathCount.Next = nodeESM;
				pathCount = nodeESM;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RemoveFunction(PdfRenderingGraphicsState state)
		{
			// SetSoftMask is appended even when ViewDeployment is null.
			PdfRenderNode nodeSM = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			nodeSM.DisplayItem = state.ViewDeployment;
			nodeSM.SoftMask = state.ViewDeployment;
			nodeSM.CTM = new PdfMatrix(state.CTM);
			pathCount.Next = nodeSM;
			pathCount = nodeSM;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CheckForm(double[] boundingBox, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode nodeBTRPG = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			// DisplayItem holds group, matrix and bounding box in that order.
			nodeBTRPG.DisplayItem = new object[] { group, matrix, boundingBox };
			nodeBTRPG.CTM = new PdfMatrix(state.CTM);
			// The group node keeps the incoming fill alpha, blend mode and soft mask before the
			// state is reset to 1, 1, Normal and null.
			nodeBTRPG.Alpha = state.FillAlpha;
			nodeBTRPG.BlendMode = state.BlendMode;
			nodeBTRPG.SoftMask = state.ViewDeployment;
			pathCount.Next = nodeBTRPG;
			pathCount = nodeBTRPG;
			// reset state for group
			state.FillAlpha = 1;
			state.StrokeAlpha = 1;
			state.BlendMode = PdfBlendMode.Normal;
			state.ViewDeployment = null;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SplitActivator(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode nodeETRPG = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			nodeETRPG.DisplayItem = group;
			nodeETRPG.CTM = new PdfMatrix(); // identity
			// Alpha, blend mode and soft mask are read from the state as it is at this call, not
			// from the values saved at group start.
			nodeETRPG.Alpha = state.FillAlpha;
			nodeETRPG.BlendMode = state.BlendMode;
			nodeETRPG.SoftMask = state.ViewDeployment;
			pathCount.Next = nodeETRPG;
			pathCount = nodeETRPG;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void HideTextFile()
		{
			// Create end of parsing node. 
			PdfRenderNode nodePCompleteN = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			// Add node to command sequence.
			pathCount.Next = nodePCompleteN;
			pathCount = nodePCompleteN;
		}
	}
}
