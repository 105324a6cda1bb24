/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects instead of drawing
 * them. variableID holds the head and syncObjectEnabled the tail. The constructor sets both, and
 * every override builds one node tagged with a PdfRenderCommand, fills it from the current
 * PdfRenderingGraphicsState, links it after the tail and makes it the new tail. As a result, node
 * order follows call order, and begin and end operations appear as separate nodes in that order.
 */
using System;
using MivaFen.Graphics;

using MivaFen.Rendering;

using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class DirectoryToken : SymbolTree
	{
		internal DirectoryToken(PdfRenderNode firstNode)
		{
			PdfRenderNode node;
			// A null start still yields a placeholder None node, so the tail is never null and
			// appends need no empty-list check.
			if (firstNode == null)
			{
				node = new PdfRenderNode(PdfRenderCommand.None);
			}
			else
			{
				node = firstNode;
			}
			variableID = node;
			syncObjectEnabled = variableID;
		}

		/// <summary>
		/// Appends a SaveGraphicsState node carrying the current path item and the stroke colour
		/// space, colour, alpha and pattern, plus the blend mode and soft mask.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void EnableXmlFile(PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			node.DisplayItem = state.SelectPath;
			node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.RebuildVector;
			syncObjectEnabled.Next = node;
			syncObjectEnabled = node;
		}

		/// <summary>
		/// Appends a RestoreGraphicsState node with the same set of stroke-side values as the save
		/// node, taken from the state as it is at this call.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void IncreaseLine(PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			node.DisplayItem = state.SelectPath;
			node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.RebuildVector;
			syncObjectEnabled.Next = node;
			syncObjectEnabled = node;
		}

		/// <summary>
		/// Appends a SetBlendMode node on which only the CTM and blend mode are set.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UncheckQueue(PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			node.BlendMode = state.BlendMode;
			syncObjectEnabled.Next = node;
			syncObjectEnabled = node;
		}

		/// <summary>
		/// Appends a StrokePath node whose box is the path's bounds widened by half the line width
		/// and then mapped to device space through the CTM.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ResolveSymbol(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);
			// The path writes its bounds directly into the node's four corner fields through the
			// ref arguments.
			path.IncreaseLine(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
			// Widening by half the width lets the box cover the stroke on both sides of the path:
			// bounds 0,0 to 10,10 with LineWidth 2 become -1,-1 to 11,11.
			double halfWidth = state.LineWidth / 2.0;
			node.LLX -= halfWidth;
			node.LLY -= halfWidth;
			node.URX += halfWidth;
			node.URY += halfWidth;
			double x1;
			double y1;
			state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
			double x2;
			double y2;
			state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
			// Min and Max reorder the two transformed corners because the CTM may flip an axis:
			// with x to 2x and y to -2y, the corners -1,-1 and 11,11 map to -2,2 and 22,-22, which
			// gives -2,-22 to 22,2.
			node.LLX = System.Math.Min(x1, x2);
			node.LLY = System.Math.Min(y1, y2);
			node.URX = System.Math.Max(x1, x2);
			node.URY = System.Math.Max(y1, y2);
			node.DisplayItem = path.DisposeBuilder();
			node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			// When flag is true, Flags is set to exactly 1; otherwise it keeps the value the node
			// was created with.
			if (flag)
			{
				node.Flags = 1u;
			}
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			// A new StrokeContext takes the line join, cap, width, miter limit and dash data from
			// the state, while Sn, Bn, Offset and Phase start at zero and IsDot and Toggle start
			// false.
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineJoin = state.LineJoin;
			node.StrokeCtx.LineCap = state.LineCap;
			node.StrokeCtx.LineWidth = state.LineWidth;
			node.StrokeCtx.MiterLimit = state.MiterLimit;
			node.StrokeCtx.Sn = 0;
			node.StrokeCtx.Bn = 0;
			node.StrokeCtx.IsDot = false;
			node.StrokeCtx.DashPattern = state.DashPattern;
			node.StrokeCtx.DashPhase = state.DashPhase;
			node.StrokeCtx.Toggle = false;
			node.StrokeCtx.Offset = 0;
			node.StrokeCtx.Phase = 0.0;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.RebuildVector;
			syncObjectEnabled.Next = node;
			syncObjectEnabled = node;
		}

		/// <summary>
		/// Appends a FillPath node with the CTM-mapped bounds, without stroke widening, carrying
		/// the fill-side colour space, colour, alpha and pattern.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void JoinStub(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool flag)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);
			path.IncreaseLine(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
			double x1;
			double y1;
			state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
			double x2;
			double y2;
			state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
			node.LLX = System.Math.Min(x1, x2);
			node.LLY = System.Math.Min(y1, y2);
			node.URX = System.Math.Max(x1, x2);
			node.URY = System.Math.Max(y1, y2);
			node.DisplayItem = path.DisposeBuilder();
			node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.Pattern = state.FillPattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.RebuildVector;
			// Flags is rebuilt from zero: 1 for flag and 2 for FillAndStroke, so both together
			// give 3.
			node.Flags = 0u;
			if (flag)
			{
				node.Flags += 1u;
			}
			if (fillMode == MivaFen.Graphics.PdfFillMode.FillAndStroke)
			{
				node.Flags += 2u;
			}
			syncObjectEnabled.Next = node;
			syncObjectEnabled = node;
		}

		/// <summary>
		/// Appends a ClipPath node, raising ClipDepth on the state by one before the node is built.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FreeTemplate(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool flag)
		{
			state.ClipDepth += 1;
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
			node.DisplayItem = path.DisposeBuilder();
			node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.RebuildVector;
			node.Flags = 0u;
			if (fillMode == MivaFen.Graphics.PdfFillMode.FillAndStroke)
			{
				node.Flags += 2u;
			}
			if (flag)
			{
				node.Flags += 1u;
				// With flag set, the low byte of state.DisposeDockingPane goes into the top byte
				// of Flags: 0x105 gives 5, and with FillAndStroke as well, Flags ends as
				// 0x05000003.
				uint depth = (uint)(state.DisposeDockingPane & 0xFF);
				node.Flags += (depth << 24);
			}
			syncObjectEnabled.Next = node;
			syncObjectEnabled = node;
		}

		/// <summary>
		/// Appends a ClipStrokePath node that also raises ClipDepth and carries a stroke context
		/// built as in the StrokePath case, but no bounds are computed.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FreeEmulator(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			state.ClipDepth += 1;
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			node.DisplayItem = path.DisposeBuilder();
			node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineJoin = state.LineJoin;
			node.StrokeCtx.LineCap = state.LineCap;
			node.StrokeCtx.LineWidth = state.LineWidth;
			node.StrokeCtx.MiterLimit = state.MiterLimit;
			node.StrokeCtx.Sn = 0;
			node.StrokeCtx.Bn = 0;
			node.StrokeCtx.IsDot = false;
			node.StrokeCtx.DashPattern = state.DashPattern;
			node.StrokeCtx.DashPhase = state.DashPhase;
			node.StrokeCtx.Toggle = false;
			node.StrokeCtx.Offset = 0;
			node.StrokeCtx.Phase = 0.0;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.RebuildVector;
			syncObjectEnabled.Next = node;
			syncObjectEnabled = node;
		}

		/// <summary>
		/// Appends a FillShading node whose alpha is the stroke alpha or the fill alpha according
		/// to isStroke; flag adds 4 to Flags.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UnregisterPackage(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool isStroke)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
			node.DisplayItem = shading;
			node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			double alpha;
			if (!isStroke)
			{
				alpha = state.FillAlpha;
			}
			else
			{
				alpha = state.StrokeAlpha;
			}
			node.Alpha = alpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.RebuildVector;
			if (flag)
			{
				node.Flags += 4u;
			}
			syncObjectEnabled.Next = node;
			syncObjectEnabled = node;
		}

		/// <summary>
		/// Appends a FillImage node with the fill alpha; bit 16 is set by OR, so other bits already
		/// in Flags are kept.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CheckEditor(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
			node.DisplayItem = image;
			node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.RebuildVector;
			node.Flags |= 16u;
			syncObjectEnabled.Next = node;
			syncObjectEnabled = node;
		}

		/// <summary>
		/// Appends a FillImageMask node that, unlike FillImage, also carries the fill colour space,
		/// colour and pattern.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DetachActivator(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			node.DisplayItem = image;
			node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.Pattern = state.FillPattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.RebuildVector;
			syncObjectEnabled.Next = node;
			syncObjectEnabled = node;
		}

		/// <summary>
		/// Appends a BeginPatternTile node holding the pattern; the matching EndPatternTile node is
		/// appended separately by ProcessDrive.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void OrderFunction(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			node.DisplayItem = pattern;
			node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			node.SoftMask = state.RebuildVector;
			syncObjectEnabled.Next = node;
			syncObjectEnabled = node;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ProcessDrive(GraphicPattern pattern)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			node.DisplayItem = pattern;
			// No state is passed in here, so the end node gets a parameterless PdfMatrix instead
			// of a CTM.
			node.CTM = new MivaFen.Graphics.PdfMatrix();
			syncObjectEnabled.Next = node;
			syncObjectEnabled = node;
		}

		/// <summary>
		/// Appends a RenderPattern node whose item is a two-element array of the path item and the
		/// stroke or fill pattern. Flags is 8 for stroke and 0 for fill, and only line width and
		/// miter limit go into the stroke context.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void QuoteMethod(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, MivaFen.Graphics.PdfMatrix matrix, bool isStroke)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			object[] items = new object[2];
			items[0] = path.DisposeBuilder();
			items[1] = (isStroke ? state.StrokePattern : state.FillPattern);
			node.DisplayItem = items;
			node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			node.Flags = (uint)(isStroke ? 8 : 0);
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineWidth = state.LineWidth;
			node.StrokeCtx.MiterLimit = state.MiterLimit;
			double alpha;
			if (!isStroke)
			{
				alpha = state.FillAlpha;
			}
			else
			{
				alpha = state.StrokeAlpha;
			}
			node.Alpha = alpha;
			node.SoftMask = state.RebuildVector;
			syncObjectEnabled.Next = node;
			syncObjectEnabled = node;
		}

		/// <summary>
		/// Appends BeginSoftMask only when the state has a soft mask in RebuildVector, storing the
		/// mask and values as a two-element item. CheckStore applies the same test, so begin and
		/// end nodes pair up as long as RebuildVector is unchanged between the two calls.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SearchView(double[] values, PdfRenderingGraphicsState state)
		{
			if (state.RebuildVector != null)
			{
				PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				object[] items = new object[2];
				items[0] = state.RebuildVector;
				items[1] = values;
				node.DisplayItem = items;
				node.SoftMask = state.RebuildVector;
				node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
				syncObjectEnabled.Next = node;
				syncObjectEnabled = node;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CheckStore(PdfRenderingGraphicsState state)
		{
			if (state.RebuildVector != null)
			{
				PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				node.DisplayItem = state.RebuildVector;
				node.SoftMask = state.RebuildVector;
				node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
				syncObjectEnabled.Next = node;
				syncObjectEnabled = node;
			}
		}

		/// <summary>
		/// Appends SetSoftMask without checking RebuildVector, so a null soft mask is recorded as
		/// null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void HideResource(PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			node.DisplayItem = state.RebuildVector;
			node.SoftMask = state.RebuildVector;
			node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			syncObjectEnabled.Next = node;
			syncObjectEnabled = node;
		}

		/// <summary>
		/// Appends BeginTransparencyGroup with group, matrix and bounds as a three-element item,
		/// then resets the state's alphas to 1, blend mode to Normal and soft mask to null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DeployTextFile(double[] bounds, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			object[] items = new object[3];
			items[0] = group;
			items[1] = matrix;
			items[2] = bounds;
			node.DisplayItem = items;
			node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.RebuildVector;
			// The node is linked before the reset, so it keeps the outer alpha, blend mode and
			// soft mask, while drawing inside the group is recorded with neutral values.
			syncObjectEnabled.Next = node;
			syncObjectEnabled = node;
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
			state.RebuildVector = null;
		}

		/// <summary>
		/// Appends EndTransparencyGroup with the state's current values and a parameterless
		/// PdfMatrix; the values reset by DeployTextFile are not restored here.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DeleteContext(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			node.DisplayItem = group;
			node.CTM = new MivaFen.Graphics.PdfMatrix();
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.RebuildVector;
			syncObjectEnabled.Next = node;
			syncObjectEnabled = node;
		}

		/// <summary>
		/// Appends a ParseComplete node that carries no item, matrix or colour values.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UncheckDisk()
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			syncObjectEnabled.Next = node;
			syncObjectEnabled = node;
		}
	}
}
