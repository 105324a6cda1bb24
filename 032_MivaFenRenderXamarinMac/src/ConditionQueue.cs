/*
 * Records drawing operations as a singly linked list of PdfRenderNode values instead of drawing
 * them. The constructor makes parentKeywords the head and activeUrl the tail. Every override
 * builds one node for its command and fills it from the graphics state it is given. It then links
 * the node after activeUrl and moves activeUrl to it, so following Next from the head gives the
 * commands in call order. InsertLine appends a ParseComplete node. SelectBookmark, LoadGroup and
 * ReplaceRegistry are the only methods that write back into the state.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ConditionQueue : WindowContext
	{
		/// <summary>
		/// When parentNode is null, a fresh node with PdfRenderCommand.None becomes the head, so
		/// activeUrl always has a node to link after.
		/// </summary>
		internal ConditionQueue(PdfRenderNode parentNode)
		{
			this.parentKeywords = (parentNode ?? new PdfRenderNode(PdfRenderCommand.None));
			this.activeUrl = this.parentKeywords;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ToggleDockingPane(PdfRenderingGraphicsState state)
		{
			// The save node records the stroke colour space, colour, alpha and pattern, the blend
			// mode and the soft mask as they are at the save. Fill values are not copied.
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			pdfRenderNode.DisplayItem = state.AddSymbol;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.ColorSpace = state.StrokeColorSpace;
			pdfRenderNode.Color = state.StrokeColor;
			pdfRenderNode.Alpha = state.StrokeAlpha;
			pdfRenderNode.Pattern = state.StrokePattern;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.IncreaseVector;
			// The node is linked first and the tail is moved second, the same two steps that end
			// every override. If they were swapped, the node's Next would point to itself and the
			// old tail would not be linked to it.
			this.activeUrl.Next = pdfRenderNode;
			this.activeUrl = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CleanNode(PdfRenderingGraphicsState state)
		{
			// The restore node carries the same fields as the save node, read from the state
			// passed in at restore time.
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			pdfRenderNode.DisplayItem = state.AddSymbol;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.ColorSpace = state.StrokeColorSpace;
			pdfRenderNode.Color = state.StrokeColor;
			pdfRenderNode.Alpha = state.StrokeAlpha;
			pdfRenderNode.Pattern = state.StrokePattern;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.IncreaseVector;
			this.activeUrl.Next = pdfRenderNode;
			this.activeUrl = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ProcessTemplate(PdfRenderingGraphicsState defaultState)
		{
			// Only a matrix and the blend mode are set here; colour, alpha and soft mask keep
			// whatever the node constructor gives.
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			pdfRenderNode.CTM = new PdfMatrix(defaultState.CTM);
			pdfRenderNode.BlendMode = defaultState.BlendMode;
			this.activeUrl.Next = pdfRenderNode;
			this.activeUrl = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisposeResource(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool testResource)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.StrokePath);
			// path.CleanNode receives the node's LLX, LLY, URX and URY fields by reference. The
			// code below treats the values left there as the path's bounds before the transform.
			path.CleanNode(ref pdfRenderNode.LLX, ref pdfRenderNode.LLY, ref pdfRenderNode.URX, ref pdfRenderNode.URY);
			// Widening by half the line width before the transform lets the width scale with the
			// matrix. Example: width 2 and bounds (0,0)-(10,10) give (-1,-1)-(11,11). Under a CTM
			// that scales by 2, the node ends with (-2,-2)-(22,22).
			double halfWidth = state.LineWidth / 2.0;
			pdfRenderNode.LLX -= halfWidth;
			pdfRenderNode.LLY -= halfWidth;
			pdfRenderNode.URX += halfWidth;
			pdfRenderNode.URY += halfWidth;
			double x1;
			double y1;
			// All four corners are transformed and then reordered with Min/Max, so under a
			// rotation or skew the result still encloses the whole stroke.
			state.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.LLY, out x1, out y1);
			double x2;
			double y2;
			state.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.URY, out x2, out y2);
			double x3;
			double y3;
			state.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.URY, out x3, out y3);
			double x4;
			double y4;
			state.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.LLY, out x4, out y4);
			pdfRenderNode.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
			pdfRenderNode.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
			pdfRenderNode.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
			pdfRenderNode.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
			pdfRenderNode.DisplayItem = path.PrintView();
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			// Flag value 1 is set only when testResource is true; otherwise the flags keep the
			// constructor's value.
			if (testResource)
			{
				pdfRenderNode.Flags = 1u;
			}
			pdfRenderNode.ColorSpace = state.StrokeColorSpace;
			pdfRenderNode.Color = state.StrokeColor;
			pdfRenderNode.Alpha = state.StrokeAlpha;
			pdfRenderNode.Pattern = state.StrokePattern;
			// Each stroke node gets its own StrokeContext with the state's join, cap, width, miter
			// limit and dash settings. Sn, Bn, Offset, Phase, IsDot and Toggle start at zero or
			// false.
			pdfRenderNode.StrokeCtx = new StrokeContext();
			pdfRenderNode.StrokeCtx.LineJoin = state.LineJoin;
			pdfRenderNode.StrokeCtx.LineCap = state.LineCap;
			pdfRenderNode.StrokeCtx.LineWidth = state.LineWidth;
			pdfRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
			pdfRenderNode.StrokeCtx.Sn = 0;
			pdfRenderNode.StrokeCtx.Bn = 0;
			pdfRenderNode.StrokeCtx.IsDot = false;
			pdfRenderNode.StrokeCtx.DashPattern = state.DashPattern;
			pdfRenderNode.StrokeCtx.DashPhase = state.DashPhase;
			pdfRenderNode.StrokeCtx.Toggle = false;
			pdfRenderNode.StrokeCtx.Offset = 0;
			pdfRenderNode.StrokeCtx.Phase = 0.0;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.IncreaseVector;
			this.activeUrl.Next = pdfRenderNode;
			this.activeUrl = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CloneVector(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool clip)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillPath);
			// Bounds are taken in user space and mapped to device space with the same four-corner
			// Min/Max rule as strokes, without any widening.
			path.CleanNode(ref pdfRenderNode.LLX, ref pdfRenderNode.LLY, ref pdfRenderNode.URX, ref pdfRenderNode.URY);
			double x1;
			double y1;
			state.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.LLY, out x1, out y1);
			double x2;
			double y2;
			state.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.URY, out x2, out y2);
			double x3;
			double y3;
			state.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.URY, out x3, out y3);
			double x4;
			double y4;
			state.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.LLY, out x4, out y4);
			pdfRenderNode.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
			pdfRenderNode.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
			pdfRenderNode.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
			pdfRenderNode.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
			pdfRenderNode.DisplayItem = path.PrintView();
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.ColorSpace = state.FillColorSpace;
			pdfRenderNode.Color = state.FillColor;
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.Pattern = state.FillPattern;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.IncreaseVector;
			// Flags are reset to 0 and then built from separate bits, 1 for clip and 2 for
			// even-odd. A clipping even-odd fill therefore gets 3.
			pdfRenderNode.Flags = 0u;
			if (clip)
			{
				pdfRenderNode.Flags += 1u;
			}
			if (fillMode == PdfFillMode.EvenOdd)
			{
				pdfRenderNode.Flags += 2u;
			}
			this.activeUrl.Next = pdfRenderNode;
			this.activeUrl = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SelectBookmark(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool clip)
		{
			// The shared clip depth goes up on every clip node, and LoadGroup does the same; no
			// method in this class lowers it.
			state.ClipDepth = state.ClipDepth + 1;
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ClipPath);
			// Unlike fills and strokes, clip nodes get no bounding box and no fill pattern.
			pdfRenderNode.DisplayItem = path.PrintView();
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.ColorSpace = state.FillColorSpace;
			pdfRenderNode.Color = state.FillColor;
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.IncreaseVector;
			pdfRenderNode.Flags = 0u;
			if (fillMode == PdfFillMode.EvenOdd)
			{
				pdfRenderNode.Flags += 2u;
			}
			if (clip)
			{
				pdfRenderNode.Flags += 1u;
				// With clip set, the low byte of state.DeployNode is placed in the top byte of the
				// flags. Example: DeployNode 3 with even-odd clipping gives 2 + 1 + (3 << 24) =
				// 0x03000003. Values above 255 keep only their low 8 bits.
				uint clipLevel = (uint)(state.DeployNode & 255);
				pdfRenderNode.Flags += (clipLevel << 24);
			}
			this.activeUrl.Next = pdfRenderNode;
			this.activeUrl = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void LoadGroup(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			state.ClipDepth = state.ClipDepth + 1;
			// Clip-stroke nodes copy the same stroke settings as StrokePath nodes, but they get no
			// bounds and no stroke pattern.
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			pdfRenderNode.DisplayItem = path.PrintView();
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.ColorSpace = state.StrokeColorSpace;
			pdfRenderNode.Color = state.StrokeColor;
			pdfRenderNode.Alpha = state.StrokeAlpha;
			pdfRenderNode.StrokeCtx = new StrokeContext();
			pdfRenderNode.StrokeCtx.LineJoin = state.LineJoin;
			pdfRenderNode.StrokeCtx.LineCap = state.LineCap;
			pdfRenderNode.StrokeCtx.LineWidth = state.LineWidth;
			pdfRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
			pdfRenderNode.StrokeCtx.Sn = 0;
			pdfRenderNode.StrokeCtx.Bn = 0;
			pdfRenderNode.StrokeCtx.IsDot = false;
			pdfRenderNode.StrokeCtx.DashPattern = state.DashPattern;
			pdfRenderNode.StrokeCtx.DashPhase = state.DashPhase;
			pdfRenderNode.StrokeCtx.Toggle = false;
			pdfRenderNode.StrokeCtx.Offset = 0;
			pdfRenderNode.StrokeCtx.Phase = 0.0;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.IncreaseVector;
			this.activeUrl.Next = pdfRenderNode;
			this.activeUrl = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FreeComponent(GraphicShading component, PdfRenderingGraphicsState state, bool fill, bool stroke)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillShading);
			pdfRenderNode.DisplayItem = component;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			// Alpha comes from the stroke side when stroke is true and from the fill side
			// otherwise. When fill is true, 4 is added to the flags.
			pdfRenderNode.Alpha = (stroke ? state.StrokeAlpha : state.FillAlpha);
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.IncreaseVector;
			if (fill)
			{
				pdfRenderNode.Flags += 4u;
			}
			this.activeUrl.Next = pdfRenderNode;
			this.activeUrl = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SortBookmark(GraphicImage component, PdfRenderingGraphicsState state)
		{
			// An image node records only the matrix, fill alpha, blend mode and soft mask, with
			// bit 16 ORed into its flags.
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillImage);
			pdfRenderNode.DisplayItem = component;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.IncreaseVector;
			pdfRenderNode.Flags |= 16u;
			this.activeUrl.Next = pdfRenderNode;
			this.activeUrl = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeployNetwork(GraphicImage imageMask, PdfRenderingGraphicsState state)
		{
			// Image masks take the fill colour space, colour and pattern, because a stencil mask
			// is painted with the current fill paint.
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			pdfRenderNode.DisplayItem = imageMask;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.ColorSpace = state.FillColorSpace;
			pdfRenderNode.Color = state.FillColor;
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.Pattern = state.FillPattern;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.IncreaseVector;
			this.activeUrl.Next = pdfRenderNode;
			this.activeUrl = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SaveNetwork(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// The begin node stores the pattern and the current matrix; RegisterControl appends
			// the matching EndPatternTile node for the same pattern.
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			pdfRenderNode.DisplayItem = pattern;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.SoftMask = state.IncreaseVector;
			this.activeUrl.Next = pdfRenderNode;
			this.activeUrl = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RegisterControl(GraphicPattern pattern)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			pdfRenderNode.DisplayItem = pattern;
			// The end node gets a matrix built by the parameterless constructor rather than one
			// taken from a state.
			pdfRenderNode.CTM = new PdfMatrix();
			this.activeUrl.Next = pdfRenderNode;
			this.activeUrl = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ShowTreeNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix ctm, bool stroke)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// DisplayItem is a two-element array: the path, then the stroke or fill pattern chosen
			// by stroke.
			pdfRenderNode.DisplayItem = new object[]
			{
				path.PrintView(),
				stroke ? state.StrokePattern : state.FillPattern
			};
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			// Flag 8 marks a stroked pattern, and only the line width and miter limit are copied
			// into the StrokeContext.
			pdfRenderNode.Flags = (uint)(stroke ? 8 : 0);
			pdfRenderNode.StrokeCtx = new StrokeContext();
			pdfRenderNode.StrokeCtx.LineWidth = state.LineWidth;
			pdfRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
			pdfRenderNode.Alpha = (stroke ? state.StrokeAlpha : state.FillAlpha);
			pdfRenderNode.SoftMask = state.IncreaseVector;
			this.activeUrl.Next = pdfRenderNode;
			this.activeUrl = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestView(double[] bbox, PdfRenderingGraphicsState state)
		{
			// Nothing is appended when the state has no soft mask; otherwise DisplayItem pairs the
			// mask with the given bbox.
			if (state.IncreaseVector != null)
			{
				PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				pdfRenderNode.DisplayItem = new object[]
				{
					state.IncreaseVector,
					bbox
				};
				pdfRenderNode.SoftMask = state.IncreaseVector;
				pdfRenderNode.CTM = new PdfMatrix(state.CTM);
				this.activeUrl.Next = pdfRenderNode;
				this.activeUrl = pdfRenderNode;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SaveTemplate(PdfRenderingGraphicsState state)
		{
			// Uses the same null test as TestView; the end node carries the mask itself as its
			// DisplayItem.
			if (state.IncreaseVector != null)
			{
				PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				pdfRenderNode.DisplayItem = state.IncreaseVector;
				pdfRenderNode.SoftMask = state.IncreaseVector;
				pdfRenderNode.CTM = new PdfMatrix(state.CTM);
				this.activeUrl.Next = pdfRenderNode;
				this.activeUrl = pdfRenderNode;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SortStream(PdfRenderingGraphicsState defaultState)
		{
			// Unlike TestView and SaveTemplate, this method appends its node even when the soft
			// mask is null.
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			pdfRenderNode.DisplayItem = defaultState.IncreaseVector;
			pdfRenderNode.SoftMask = defaultState.IncreaseVector;
			pdfRenderNode.CTM = new PdfMatrix(defaultState.CTM);
			this.activeUrl.Next = pdfRenderNode;
			this.activeUrl = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReplaceRegistry(double[] bbox, double[] background, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			// DisplayItem holds group, background and bbox, in that order.
			pdfRenderNode.DisplayItem = new object[]
			{
				group,
				background,
				bbox
			};
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.IncreaseVector;
			this.activeUrl.Next = pdfRenderNode;
			this.activeUrl = pdfRenderNode;
			// The begin node has already taken the outer alpha, blend mode and soft mask.
			// Resetting the state means nodes appended inside the group see alpha 1.0, Normal
			// blending and no soft mask.
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
			state.IncreaseVector = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BuildControl(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			pdfRenderNode.DisplayItem = group;
			// Like EndPatternTile, this node uses a matrix from the parameterless constructor,
			// while alpha, blend mode and soft mask come from the state passed here.
			pdfRenderNode.CTM = new PdfMatrix();
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.IncreaseVector;
			this.activeUrl.Next = pdfRenderNode;
			this.activeUrl = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void InsertLine()
		{
			// ParseComplete marks the end of the recorded commands and copies nothing from any
			// state.
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			this.activeUrl.Next = pdfRenderNode;
			this.activeUrl = pdfRenderNode;
		}
	}
}
