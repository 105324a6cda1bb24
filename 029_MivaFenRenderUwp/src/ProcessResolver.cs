/*
 * Records drawing operations as a singly linked chain of PdfRenderNode records instead of drawing
 * them. The constructor makes a head node with command None and points both wrapperEnabled (the
 * head) and pathAvailable (the tail) at it. Every override builds one node from its arguments and
 * the current PdfRenderingGraphicsState, then appends it by setting the tail's Next and moving the
 * tail forward. Nodes therefore follow call order, except that RegisterConfig and UncheckAspect
 * append nothing when no soft mask is set. Each node gets its own PdfMatrix built from the state's
 * CTM at call time.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class ProcessResolver: DiskEventArgs
	{
		internal ProcessResolver()
		{
			this.wrapperEnabled = new PdfRenderNode(PdfRenderCommand.None);
			this.pathAvailable = this.wrapperEnabled;
		}
		/// <summary>
		/// Opens a save point in the chain. The node carries the state's BatchBuildProject as its
		/// display item, plus the stroke-side colour space, colour, alpha and pattern, the blend
		/// mode and the OrderDialog soft mask; no fill-side values are recorded.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void InsertProject(PdfRenderingGraphicsState optionsList)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			pdfRenderNode.DisplayItem = optionsList.BatchBuildProject;
			pdfRenderNode.CTM = new PdfMatrix(optionsList.CTM);
			pdfRenderNode.ColorSpace = optionsList.StrokeColorSpace;
			pdfRenderNode.Color = optionsList.StrokeColor;
			pdfRenderNode.Alpha = optionsList.StrokeAlpha;
			pdfRenderNode.Pattern = optionsList.StrokePattern;
			pdfRenderNode.BlendMode = optionsList.BlendMode;
			pdfRenderNode.SoftMask = optionsList.OrderDialog;
			this.pathAvailable.Next = pdfRenderNode;
			this.pathAvailable = pdfRenderNode;
		}
		/// <summary>
		/// Closes a save point with a RestoreGraphicsState node. It carries the same fields as
		/// InsertProject, taken from the state passed at restore time rather than from the matching
		/// save node.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RemoveStub(PdfRenderingGraphicsState optionsList)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			pdfRenderNode.DisplayItem = optionsList.BatchBuildProject;
			pdfRenderNode.CTM = new PdfMatrix(optionsList.CTM);
			pdfRenderNode.ColorSpace = optionsList.StrokeColorSpace;
			pdfRenderNode.Color = optionsList.StrokeColor;
			pdfRenderNode.Alpha = optionsList.StrokeAlpha;
			pdfRenderNode.Pattern = optionsList.StrokePattern;
			pdfRenderNode.BlendMode = optionsList.BlendMode;
			pdfRenderNode.SoftMask = optionsList.OrderDialog;
			this.pathAvailable.Next = pdfRenderNode;
			this.pathAvailable = pdfRenderNode;
		}
		/// <summary>
		/// Records only a blend-mode change and the CTM; colour, alpha and soft mask are not set
		/// here.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DeletePane(PdfRenderingGraphicsState optionsList)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			pdfRenderNode.CTM = new PdfMatrix(optionsList.CTM);
			pdfRenderNode.BlendMode = optionsList.BlendMode;
			this.pathAvailable.Next = pdfRenderNode;
			this.pathAvailable = pdfRenderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ShowProcess(GraphicPath optionsList, PdfRenderingGraphicsState dataSet, bool childOptions)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.StrokePath);
			// RemoveStub writes the path's bounding box straight into the node's four corner
			// fields through ref parameters.
			optionsList.RemoveStub(ref pdfRenderNode.LLX, ref pdfRenderNode.LLY, ref pdfRenderNode.URX, ref pdfRenderNode.URY);
			// Half the line width reaches past the path on every side, so the box grows by that
			// much before it is transformed. Example: path box (0,0)-(10,10) with LineWidth 2
			// becomes (-1,-1)-(11,11), and under a CTM that scales by 2 it ends as
			// (-2,-2)-(22,22).
			double num = dataSet.LineWidth / 2.0;
			pdfRenderNode.LLX -= num;
			pdfRenderNode.LLY -= num;
			pdfRenderNode.URX += num;
			pdfRenderNode.URY += num;
			double x;
			double y;
			// All four corners are transformed, so under rotation or skew the box still
			// covers the whole transformed shape.
			dataSet.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.LLY, out x, out y);
			double x2;
			double y2;
			dataSet.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.URY, out x2, out y2);
			double x3;
			double y3;
			dataSet.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.URY, out x3, out y3);
			double x4;
			double y4;
			dataSet.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.LLY, out x4, out y4);
			// The stored box is the axis-aligned hull of the four transformed corners, in the
			// space the CTM maps to, not the path's own space.
			pdfRenderNode.LLX = Math.Min(Math.Min(x, x2), Math.Min(x3, x4));
			pdfRenderNode.LLY = Math.Min(Math.Min(y, y2), Math.Min(y3, y4));
			pdfRenderNode.URX = Math.Max(Math.Max(x, x2), Math.Max(x3, x4));
			pdfRenderNode.URY = Math.Max(Math.Max(y, y2), Math.Max(y3, y4));
			pdfRenderNode.DisplayItem = optionsList;
			pdfRenderNode.CTM = new PdfMatrix(dataSet.CTM);
			// Flag value 1 is set only when childOptions is true; otherwise the flags stay as the
			// constructor left them.
			if (childOptions)
			{
				pdfRenderNode.Flags = 1u;
			}
			pdfRenderNode.ColorSpace = dataSet.StrokeColorSpace;
			pdfRenderNode.Color = dataSet.StrokeColor;
			pdfRenderNode.Alpha = dataSet.StrokeAlpha;
			pdfRenderNode.Pattern = dataSet.StrokePattern;
			// A new StrokeContext takes line join, cap, width, miter limit and dash settings from
			// the state, while Sn, Bn, IsDot, Toggle, Offset and Phase start at zero or false for
			// each node.
			pdfRenderNode.StrokeCtx = new StrokeContext();
			pdfRenderNode.StrokeCtx.LineJoin = dataSet.LineJoin;
			pdfRenderNode.StrokeCtx.LineCap = dataSet.LineCap;
			pdfRenderNode.StrokeCtx.LineWidth = dataSet.LineWidth;
			pdfRenderNode.StrokeCtx.MiterLimit = dataSet.MiterLimit;
			pdfRenderNode.StrokeCtx.Sn = 0;
			pdfRenderNode.StrokeCtx.Bn = 0;
			pdfRenderNode.StrokeCtx.IsDot = false;
			pdfRenderNode.StrokeCtx.DashPattern = dataSet.DashPattern;
			pdfRenderNode.StrokeCtx.DashPhase = dataSet.DashPhase;
			pdfRenderNode.StrokeCtx.Toggle = false;
			pdfRenderNode.StrokeCtx.Offset = 0;
			pdfRenderNode.StrokeCtx.Phase = 0.0;
			pdfRenderNode.BlendMode = dataSet.BlendMode;
			pdfRenderNode.SoftMask = dataSet.OrderDialog;
			this.pathAvailable.Next = pdfRenderNode;
			this.pathAvailable = pdfRenderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ClearDeployment(GraphicPath optionsList, PdfRenderingGraphicsState dataSet, PdfFillMode childOptions, bool wrapperEnabled)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillPath);
			// Fill bounds use the path box as is, with no half-width margin, then the same
			// four-corner transform as ShowProcess.
			optionsList.RemoveStub(ref pdfRenderNode.LLX, ref pdfRenderNode.LLY, ref pdfRenderNode.URX, ref pdfRenderNode.URY);
			double x;
			double y;
			dataSet.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.LLY, out x, out y);
			double x2;
			double y2;
			dataSet.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.URY, out x2, out y2);
			double x3;
			double y3;
			dataSet.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.URY, out x3, out y3);
			double x4;
			double y4;
			dataSet.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.LLY, out x4, out y4);
			pdfRenderNode.LLX = Math.Min(Math.Min(x, x2), Math.Min(x3, x4));
			pdfRenderNode.LLY = Math.Min(Math.Min(y, y2), Math.Min(y3, y4));
			pdfRenderNode.URX = Math.Max(Math.Max(x, x2), Math.Max(x3, x4));
			pdfRenderNode.URY = Math.Max(Math.Max(y, y2), Math.Max(y3, y4));
			pdfRenderNode.DisplayItem = optionsList;
			pdfRenderNode.CTM = new PdfMatrix(dataSet.CTM);
			pdfRenderNode.ColorSpace = dataSet.FillColorSpace;
			pdfRenderNode.Color = dataSet.FillColor;
			pdfRenderNode.Alpha = dataSet.FillAlpha;
			pdfRenderNode.Pattern = dataSet.FillPattern;
			pdfRenderNode.BlendMode = dataSet.BlendMode;
			pdfRenderNode.SoftMask = dataSet.OrderDialog;
			// Flags are rebuilt from zero: 1 when wrapperEnabled, plus 2 for even-odd filling.
			// Both together give 3, and a nonzero-winding fill without wrapperEnabled gives 0.
			pdfRenderNode.Flags = 0u;
			if (wrapperEnabled)
			{
				pdfRenderNode.Flags += 1u;
			}
			if (childOptions == PdfFillMode.EvenOdd)
			{
				pdfRenderNode.Flags += 2u;
			}
			this.pathAvailable.Next = pdfRenderNode;
			this.pathAvailable = pdfRenderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FindPane(GraphicPath optionsList, PdfRenderingGraphicsState dataSet, PdfFillMode childOptions, bool wrapperEnabled)
		{
			// ClipDepth is raised on the state passed in before the node is built, so each
			// recorded clip adds one level to that state's depth. No bounding box is computed for
			// clips.
			dataSet.ClipDepth++;
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ClipPath);
			pdfRenderNode.DisplayItem = optionsList;
			pdfRenderNode.CTM = new PdfMatrix(dataSet.CTM);
			pdfRenderNode.ColorSpace = dataSet.FillColorSpace;
			pdfRenderNode.Color = dataSet.FillColor;
			pdfRenderNode.Alpha = dataSet.FillAlpha;
			pdfRenderNode.BlendMode = dataSet.BlendMode;
			pdfRenderNode.SoftMask = dataSet.OrderDialog;
			// Flag layout: 2 for even-odd, 1 when wrapperEnabled, and in that case the low byte of
			// DisconnectSelection in bits 24 to 31. Example: even-odd, wrapperEnabled and
			// DisconnectSelection 0x1234 give 2 + 1 + (0x34 << 24) = 0x34000003.
			pdfRenderNode.Flags = 0u;
			if (childOptions == PdfFillMode.EvenOdd)
			{
				pdfRenderNode.Flags += 2u;
			}
			if (wrapperEnabled)
			{
				pdfRenderNode.Flags++;
				uint num = (uint)((int)dataSet.DisconnectSelection & 255);
				pdfRenderNode.Flags += num << 24;
			}
			this.pathAvailable.Next = pdfRenderNode;
			this.pathAvailable = pdfRenderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ListAddin(GraphicPath optionsList, PdfRenderingGraphicsState dataSet)
		{
			// Like FindPane, this raises ClipDepth first. It records the stroke colour and a full
			// StrokeContext set up the same way as ShowProcess, but sets no flags and no bounds.
			dataSet.ClipDepth++;
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			pdfRenderNode.DisplayItem = optionsList;
			pdfRenderNode.CTM = new PdfMatrix(dataSet.CTM);
			pdfRenderNode.ColorSpace = dataSet.StrokeColorSpace;
			pdfRenderNode.Color = dataSet.StrokeColor;
			pdfRenderNode.Alpha = dataSet.StrokeAlpha;
			pdfRenderNode.StrokeCtx = new StrokeContext();
			pdfRenderNode.StrokeCtx.LineJoin = dataSet.LineJoin;
			pdfRenderNode.StrokeCtx.LineCap = dataSet.LineCap;
			pdfRenderNode.StrokeCtx.LineWidth = dataSet.LineWidth;
			pdfRenderNode.StrokeCtx.MiterLimit = dataSet.MiterLimit;
			pdfRenderNode.StrokeCtx.Sn = 0;
			pdfRenderNode.StrokeCtx.Bn = 0;
			pdfRenderNode.StrokeCtx.IsDot = false;
			pdfRenderNode.StrokeCtx.DashPattern = dataSet.DashPattern;
			pdfRenderNode.StrokeCtx.DashPhase = dataSet.DashPhase;
			pdfRenderNode.StrokeCtx.Toggle = false;
			pdfRenderNode.StrokeCtx.Offset = 0;
			pdfRenderNode.StrokeCtx.Phase = 0.0;
			pdfRenderNode.BlendMode = dataSet.BlendMode;
			pdfRenderNode.SoftMask = dataSet.OrderDialog;
			this.pathAvailable.Next = pdfRenderNode;
			this.pathAvailable = pdfRenderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SelectNode(GraphicShading optionsList, PdfRenderingGraphicsState dataSet, bool childOptions, bool wrapperEnabled)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillShading);
			pdfRenderNode.DisplayItem = optionsList;
			pdfRenderNode.CTM = new PdfMatrix(dataSet.CTM);
			// wrapperEnabled picks the stroke alpha instead of the fill alpha. No colour or
			// pattern is recorded; the shading is the display item.
			pdfRenderNode.Alpha = (wrapperEnabled ? dataSet.StrokeAlpha : dataSet.FillAlpha);
			pdfRenderNode.BlendMode = dataSet.BlendMode;
			pdfRenderNode.SoftMask = dataSet.OrderDialog;
			// childOptions adds 4 to whatever flags the node already has.
			if (childOptions)
			{
				pdfRenderNode.Flags += 4u;
			}
			this.pathAvailable.Next = pdfRenderNode;
			this.pathAvailable = pdfRenderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ResolveFunction(GraphicImage optionsList, PdfRenderingGraphicsState dataSet)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillImage);
			pdfRenderNode.DisplayItem = optionsList;
			pdfRenderNode.CTM = new PdfMatrix(dataSet.CTM);
			pdfRenderNode.Alpha = dataSet.FillAlpha;
			pdfRenderNode.BlendMode = dataSet.BlendMode;
			pdfRenderNode.SoftMask = dataSet.OrderDialog;
			// Value 16 is ORed in, so it is set whatever other bits the node holds. Images record
			// fill alpha but no colour.
			pdfRenderNode.Flags |= 16u;
			this.pathAvailable.Next = pdfRenderNode;
			this.pathAvailable = pdfRenderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void PublishFile(GraphicImage optionsList, PdfRenderingGraphicsState dataSet)
		{
			// Unlike FillImage, an image mask node records the fill colour space, colour and
			// pattern.
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			pdfRenderNode.DisplayItem = optionsList;
			pdfRenderNode.CTM = new PdfMatrix(dataSet.CTM);
			pdfRenderNode.ColorSpace = dataSet.FillColorSpace;
			pdfRenderNode.Color = dataSet.FillColor;
			pdfRenderNode.Alpha = dataSet.FillAlpha;
			pdfRenderNode.Pattern = dataSet.FillPattern;
			pdfRenderNode.BlendMode = dataSet.BlendMode;
			pdfRenderNode.SoftMask = dataSet.OrderDialog;
			this.pathAvailable.Next = pdfRenderNode;
			this.pathAvailable = pdfRenderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ChangeDeployment(GraphicPattern optionsList, PdfRenderingGraphicsState dataSet)
		{
			// Nodes appended between this call and EditResource land between the BeginPatternTile
			// and EndPatternTile nodes. Only the begin node carries the state's CTM and soft mask.
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			pdfRenderNode.DisplayItem = optionsList;
			pdfRenderNode.CTM = new PdfMatrix(dataSet.CTM);
			pdfRenderNode.SoftMask = dataSet.OrderDialog;
			this.pathAvailable.Next = pdfRenderNode;
			this.pathAvailable = pdfRenderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EditResource(GraphicPattern optionsList)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			pdfRenderNode.DisplayItem = optionsList;
			// The end node gets a default-constructed PdfMatrix, not one taken from any state.
			pdfRenderNode.CTM = new PdfMatrix();
			this.pathAvailable.Next = pdfRenderNode;
			this.pathAvailable = pdfRenderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void HideContext(GraphicPath optionsList, PdfRenderingGraphicsState dataSet, PdfMatrix childOptions, bool wrapperEnabled)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// The display item is a two-element array: the path, then the stroke pattern when
			// wrapperEnabled is true or the fill pattern otherwise.
			pdfRenderNode.DisplayItem = new object[]
			{
				optionsList,
				wrapperEnabled ? dataSet.StrokePattern : dataSet.FillPattern
			};
			pdfRenderNode.CTM = new PdfMatrix(dataSet.CTM);
			// Flags are 8 for a stroked pattern and 0 for a filled one. Only LineWidth and
			// MiterLimit are set in the StrokeContext.
			pdfRenderNode.Flags = (uint)(wrapperEnabled ? 8 : 0);
			pdfRenderNode.StrokeCtx = new StrokeContext();
			pdfRenderNode.StrokeCtx.LineWidth = dataSet.LineWidth;
			pdfRenderNode.StrokeCtx.MiterLimit = dataSet.MiterLimit;
			pdfRenderNode.Alpha = (wrapperEnabled ? dataSet.StrokeAlpha : dataSet.FillAlpha);
			pdfRenderNode.SoftMask = dataSet.OrderDialog;
			this.pathAvailable.Next = pdfRenderNode;
			this.pathAvailable = pdfRenderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RegisterConfig(double[] optionsList, PdfRenderingGraphicsState dataSet)
		{
			// With no OrderDialog on the state nothing is appended, so a BeginSoftMask node exists
			// only while a soft mask is active. Its display item pairs that mask with optionsList.
			if (dataSet.OrderDialog != null)
			{
				PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				pdfRenderNode.DisplayItem = new object[]
				{
					dataSet.OrderDialog,
					optionsList
				};
				pdfRenderNode.SoftMask = dataSet.OrderDialog;
				pdfRenderNode.CTM = new PdfMatrix(dataSet.CTM);
				this.pathAvailable.Next = pdfRenderNode;
				this.pathAvailable = pdfRenderNode;
			}
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void UncheckAspect(PdfRenderingGraphicsState optionsList)
		{
			// Same null check as RegisterConfig. Begin and end nodes appear as a pair only if
			// OrderDialog is non-null at both calls.
			if (optionsList.OrderDialog != null)
			{
				PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				pdfRenderNode.DisplayItem = optionsList.OrderDialog;
				pdfRenderNode.SoftMask = optionsList.OrderDialog;
				pdfRenderNode.CTM = new PdfMatrix(optionsList.CTM);
				this.pathAvailable.Next = pdfRenderNode;
				this.pathAvailable = pdfRenderNode;
			}
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ProcessView(PdfRenderingGraphicsState optionsList)
		{
			// Unlike the begin and end pair, a SetSoftMask node is appended even when OrderDialog
			// is null, with null as both display item and mask.
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			pdfRenderNode.DisplayItem = optionsList.OrderDialog;
			pdfRenderNode.SoftMask = optionsList.OrderDialog;
			pdfRenderNode.CTM = new PdfMatrix(optionsList.CTM);
			this.pathAvailable.Next = pdfRenderNode;
			this.pathAvailable = pdfRenderNode;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CopyCommand(double[] optionsList, double[] dataSet, PdfRenderingGraphicsState childOptions, PdfTransparencyGroup wrapperEnabled)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			// The display item order is group, then dataSet, then optionsList, which is the
			// reverse of the parameter order.
			pdfRenderNode.DisplayItem = new object[]
			{
				wrapperEnabled,
				dataSet,
				optionsList
			};
			pdfRenderNode.CTM = new PdfMatrix(childOptions.CTM);
			pdfRenderNode.Alpha = childOptions.FillAlpha;
			pdfRenderNode.BlendMode = childOptions.BlendMode;
			pdfRenderNode.SoftMask = childOptions.OrderDialog;
			this.pathAvailable.Next = pdfRenderNode;
			this.pathAvailable = pdfRenderNode;
			// The resets run after the node is built, so the node keeps the outer alpha, blend
			// mode and soft mask. Every operation recorded afterwards on this state sees alpha 1,
			// Normal blending and no soft mask until the state is changed again.
			childOptions.FillAlpha = 1.0;
			childOptions.StrokeAlpha = 1.0;
			childOptions.BlendMode = PdfBlendMode.Normal;
			childOptions.OrderDialog = null;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void OpenPage(PdfRenderingGraphicsState optionsList, PdfTransparencyGroup dataSet)
		{
			// The end node takes alpha, blend mode and soft mask from the state given here, with a
			// default PdfMatrix instead of the state's CTM.
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			pdfRenderNode.DisplayItem = dataSet;
			pdfRenderNode.CTM = new PdfMatrix();
			pdfRenderNode.Alpha = optionsList.FillAlpha;
			pdfRenderNode.BlendMode = optionsList.BlendMode;
			pdfRenderNode.SoftMask = optionsList.OrderDialog;
			this.pathAvailable.Next = pdfRenderNode;
			this.pathAvailable = pdfRenderNode;
		}
	}
}
