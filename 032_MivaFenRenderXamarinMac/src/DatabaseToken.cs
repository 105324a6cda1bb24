/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects, one node per call.
 * The constructor sets outputHeader as the head and dataList as the current tail. Every method
 * builds a node for its command and fills it from the PdfRenderingGraphicsState. It then links the
 * node after dataList and moves dataList to it, so the order of calls becomes the order of the
 * list. Each node holds a CTM built from the state, colour, alpha, blend mode, the state's
 * CloneClient as SoftMask, and per-command flag bits. The clip methods and the transparency-group
 * start also change the state that is passed in.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class DatabaseToken : AspectLoader
    {
        /// <summary>
        /// When firstNode is given, recording continues after it, and the first append overwrites
        /// its Next; with null, a None node heads the list.
        /// </summary>
        internal DatabaseToken(PdfRenderNode firstNode)
        {
            outputHeader = (firstNode == null) ? new PdfRenderNode(PdfRenderCommand.None) : firstNode;

            // The tail has to start at the head so the first append links from it.
            dataList = outputHeader;
        }

		internal override void ShowDisk(PdfRenderingGraphicsState state)
		{
			// A SaveGraphicsState node takes the whole stroke-side state, and state.FreeNetwork
			// becomes its DisplayItem; DeleteView records the same set for RestoreGraphicsState.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);

            node.DisplayItem = state.FreeNetwork;
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
		    node.BlendMode = state.BlendMode;
		    node.SoftMask = state.CloneClient;

            // Link first, then advance: with the two lines swapped, the node would point to itself
            // and the old tail would never reach it.
            dataList.Next = node;
			dataList = node;
		}

		internal override void DeleteView(PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);

            node.DisplayItem = state.FreeNetwork;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.CloneClient;

            dataList.Next = node;
			dataList = node;
		}

		internal override void UncheckPartition(PdfRenderingGraphicsState state)
		{
			// Only the CTM and blend mode are recorded for a blend-mode change; colour, alpha and
			// soft mask are left unset.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);

			node.CTM = new PdfMatrix(state.CTM);
			node.BlendMode = state.BlendMode;

            dataList.Next = node;
			dataList = node;
		}

        internal override void UnregisterView(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool background)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);

			// path.DeleteView writes the path's box into the node's four bound fields by ref, in
			// the path's own coordinates.
			path.DeleteView(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

			// Widening by half the line width before the transform covers the part of the stroke
			// outside the path's box: with width 4, a box (0,0)-(10,10) becomes (-2,-2)-(12,12).
			double halfLineWidth = state.LineWidth / 2;

			node.LLX -= halfLineWidth;
			node.LLY -= halfLineWidth;
			node.URX += halfLineWidth;
			node.URY += halfLineWidth;

			double llxLocalSpace;
			double llyLocalSpace;

			// All four corners are transformed, so the result encloses the whole transformed box
			// under rotation or skew.
			state.CTM.TransformPoint(node.LLX, node.LLY, out llxLocalSpace, out llyLocalSpace);

			double urxLocalSpace;
			double uryLocalSpace;

			state.CTM.TransformPoint(node.URX, node.URY, out urxLocalSpace, out uryLocalSpace);

			double ulxLocalSpace;
			double ulyLocalSpace;

			state.CTM.TransformPoint(node.LLX, node.URY, out ulxLocalSpace, out ulyLocalSpace);

			double lrxLocalSpace;
			double lryLocalSpace;

			state.CTM.TransformPoint(node.URX, node.LLY, out lrxLocalSpace, out lryLocalSpace);

			// Taking the min and max over the four transformed corners gives an axis-aligned box;
			// a CTM that only scales by 2 turns (-2,-2)-(12,12) into (-4,-4)-(24,24).
			node.LLX = Math.Min(Math.Min(llxLocalSpace, urxLocalSpace), Math.Min(ulxLocalSpace, lrxLocalSpace));
			node.LLY = Math.Min(Math.Min(llyLocalSpace, uryLocalSpace), Math.Min(ulyLocalSpace, lryLocalSpace));
			node.URX = Math.Max(Math.Max(llxLocalSpace, urxLocalSpace), Math.Max(ulxLocalSpace, lrxLocalSpace));
			node.URY = Math.Max(Math.Max(llyLocalSpace, uryLocalSpace), Math.Max(ulyLocalSpace, lryLocalSpace));

			node.DisplayItem = path.ExtractStore();
			node.CTM = new PdfMatrix(state.CTM);

			if (background)
			{
				// Bit 1 marks a background stroke, and strokes set no other flag bit here.
				node.Flags = 1;
			}

			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			// A new StrokeContext takes join, cap, width, miter limit and dash settings from the
			// state; its counters start at zero and its toggles at false.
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
			node.SoftMask = state.CloneClient;

			dataList.Next = node;
			dataList = node;
		}

		internal override void ConnectRegistry(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool background)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);

			// Fill bounds follow the same corner transform as strokes, but without widening by the
			// line width.
			path.DeleteView(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

			double llxLocalSpace;
			double llyLocalSpace;

			state.CTM.TransformPoint(node.LLX, node.LLY, out llxLocalSpace, out llyLocalSpace);

			double urxLocalSpace;
			double uryLocalSpace;

			state.CTM.TransformPoint(node.URX, node.URY, out urxLocalSpace, out uryLocalSpace);

			double ulxLocalSpace;
			double ulyLocalSpace;

			state.CTM.TransformPoint(node.LLX, node.URY, out ulxLocalSpace, out ulyLocalSpace);

			double lrxLocalSpace;
			double lryLocalSpace;

			state.CTM.TransformPoint(node.URX, node.LLY, out lrxLocalSpace, out lryLocalSpace);

			node.LLX = Math.Min(Math.Min(llxLocalSpace, urxLocalSpace), Math.Min(ulxLocalSpace, lrxLocalSpace));
			node.LLY = Math.Min(Math.Min(llyLocalSpace, uryLocalSpace), Math.Min(ulyLocalSpace, lryLocalSpace));
			node.URX = Math.Max(Math.Max(llxLocalSpace, urxLocalSpace), Math.Max(ulxLocalSpace, lrxLocalSpace));
			node.URY = Math.Max(Math.Max(llyLocalSpace, uryLocalSpace), Math.Max(ulyLocalSpace, lryLocalSpace));

			node.DisplayItem = path.ExtractStore();
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.Pattern = state.FillPattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.CloneClient;

			// Fill flags: bit 1 means background and bit 2 means the even-odd rule, so a
			// background EvenOdd fill gives 3 and a plain nonzero fill gives 0.
			node.Flags = 0;

			if (background)
			{
				node.Flags += 1;
			}

			if (fillMode == PdfFillMode.EvenOdd)
			{
				node.Flags += 2;
			}

			dataList.Next = node;
			dataList = node;
		}

        internal override void BatchBuildTemplate(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool useMask)
        {
            // ClipDepth is raised on the caller's state, once per clip path recorded; clip nodes
            // get no bounds.
            state.ClipDepth++;

            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);

            node.DisplayItem = path.ExtractStore();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.CloneClient;

            node.Flags = 0;

            if (fillMode == PdfFillMode.EvenOdd)
            {
                node.Flags += 2;
            }

            if (useMask)
            {
                node.Flags += 1;
                uint flag = ((uint)state.CopyFunction & 0xFF) << 24;
                node.Flags += flag;
            }

            dataList.Next = node;
            dataList = node;
        }

		internal override void SelectComponent(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// A stroke clip also counts one clip level, records stroke colour and stroke settings,
			// and sets no flags.
			state.ClipDepth++;

			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

			node.DisplayItem = path.ExtractStore();
			node.CTM = new PdfMatrix(state.CTM);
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
			node.SoftMask = state.CloneClient;

			dataList.Next = node;
			dataList = node;
		}

		internal override void ExitDomain(GraphicShading shading, PdfRenderingGraphicsState state, bool withFlag, bool useStroke)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
			node.DisplayItem = shading;
			node.CTM = new PdfMatrix(state.CTM);
			// useStroke picks stroke alpha over fill alpha; shading nodes record no colour or
			// colour space.
			node.Alpha = (!useStroke) ? state.FillAlpha : state.StrokeAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.CloneClient;

			if (withFlag)
			{
				node.Flags += 4;
			}

			dataList.Next = node;
			dataList = node;
		}

		internal override void PublishBookmark(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
			node.DisplayItem = image;
			node.CTM = new PdfMatrix(state.CTM);
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.CloneClient;
			// Image nodes carry bit 16, OR-ed into the node's starting Flags.
			node.Flags |= 16;

			dataList.Next = node;
			dataList = node;
		}

		internal override void ViewTreeNode(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			node.DisplayItem = image;
			node.CTM = new PdfMatrix(state.CTM);
			// Unlike FillImage, the mask node also records the fill colour space, colour and
			// pattern.
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.Pattern = state.FillPattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.CloneClient;

			dataList.Next = node;
			dataList = node;
		}

		internal override void OpenDisk(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			node.DisplayItem = pattern;
			node.CTM = new PdfMatrix(state.CTM);
			node.SoftMask = state.CloneClient;

			dataList.Next = node;
			dataList = node;
		}

		internal override void DisableNetwork(GraphicPattern pattern)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			node.DisplayItem = pattern;
			// No state is passed to end a tile, so the node gets a default-constructed PdfMatrix
			// instead of a CTM.
			node.CTM = new PdfMatrix();

			dataList.Next = node;
			dataList = node;
		}

		internal override void CleanOptions(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// DisplayItem pairs the path's store with the fill or stroke pattern, picked by
			// stroke; flag 8 means stroking, and only line width and miter limit go into the
			// stroke context.
			node.DisplayItem = new object[] { path.ExtractStore(), !stroke ? state.FillPattern : state.StrokePattern };
			node.CTM = new PdfMatrix(state.CTM);
			node.Flags = (stroke) ? 8u : 0u;
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineWidth = state.LineWidth;
			node.StrokeCtx.MiterLimit = state.MiterLimit;
			node.Alpha = (stroke) ? state.StrokeAlpha : state.FillAlpha;
            node.SoftMask = state.CloneClient;

			dataList.Next = node;
			dataList = node;
		}

		internal override void CleanEditor(double[] values, PdfRenderingGraphicsState state)
		{
			// Begin and end soft-mask nodes are appended only while the state has a CloneClient;
			// with null, nothing is recorded.
			if (state.CloneClient != null)
			{
				PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				node.DisplayItem = new object[] { state.CloneClient, values };
				node.SoftMask = state.CloneClient;
				node.CTM = new PdfMatrix(state.CTM);

				dataList.Next = node;
				dataList = node;
			}
		}

		internal override void FindVector(PdfRenderingGraphicsState state)
		{
			if (state.CloneClient != null)
			{
				PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				node.DisplayItem = state.CloneClient;
                node.SoftMask = state.CloneClient;
				node.CTM = new PdfMatrix(state.CTM);

				dataList.Next = node;
				dataList = node;
			}
		}

		internal override void TestPath(PdfRenderingGraphicsState state)
		{
			// Unlike the begin and end soft-mask calls, this appends a node even when CloneClient
			// is null.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			node.DisplayItem = state.CloneClient;
			node.SoftMask = state.CloneClient;
			node.CTM = new PdfMatrix(state.CTM);

			dataList.Next = node;
			dataList = node;
		}

		internal override void EditStub(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			// DisplayItem holds group, then secondValues, then firstValues: the two arrays are
			// stored in the reverse of their parameter order.
			node.DisplayItem = new object[] { group, secondValues, firstValues };
			node.CTM = new PdfMatrix(state.CTM);
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.CloneClient;

			dataList.Next = node;
			dataList = node;

			// The node has already kept the outer alpha, blend mode and soft mask, so the state
			// can now be reset to alpha 1, Normal and no soft mask for drawing inside the group.
			// Moving these lines above the node's creation would record the reset values instead.
			state.FillAlpha = 1;
			state.StrokeAlpha = 1;
			state.BlendMode = PdfBlendMode.Normal;
			state.CloneClient = null;
		}

		internal override void LoadAssembly(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			// The end node records alpha, blend mode and soft mask as they stand at this call,
			// with a default-constructed PdfMatrix.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			node.DisplayItem = group;
			node.CTM = new PdfMatrix();
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.CloneClient;

			dataList.Next = node;
			dataList = node;
		}

		internal override void ClearDatabase()
		{
			// The ParseComplete node carries only its command and no state.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);

			dataList.Next = node;
			dataList = node;
		}
    }
}
