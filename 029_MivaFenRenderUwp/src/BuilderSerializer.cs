/*
 * Rasterizes PDF page content onto a PdfRenderingSurface. It keeps a stack of graphics states,
 * each holding a clip box, an optional clip mask and a blend mode. Paths become fills, strokes or
 * clip masks through one shared edge table, flattener, rasterizer and span painter. Images and
 * tiling patterns are drawn as well. Callers set the world and page matrices, then call
 * DisableDomain to derive DeviceTransform, which every path and image method reads. Each drawing
 * call clears the shared buffers, flattens, bounds the rasterizer by the top state's clip box, and
 * paints through a NetworkToken whose blend painter matches the state's blend mode.
 */
using System;
using System.Collections.Generic;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Render.Uwp;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class BuilderSerializer
	{
		private int width;
		private int height;
		/// <summary>
		/// Only DisableDomain recomputes this matrix, from WorldTransform and the matrix passed in.
		/// Every path, stroke, clip and image method reads it, so it keeps its old value after
		/// AddContext until DisableDomain runs again.
		/// </summary>
		private PdfMatrix DeviceTransform;
		private PdfMatrix WorldTransform;
		/// <summary>
		/// Set by FormatReference and read only by the two pattern methods, which multiply it by
		/// the pattern's own matrix to place tiles.
		/// </summary>
		private PdfMatrix PageTransform;
		/// <summary>
		/// Never empty. The constructor pushes a base state and UncheckSelection never pops the
		/// last one, so every Peek in this class has a state to return.
		/// </summary>
		private Stack<AssemblyTree> graphicsStack;
		/// <summary>
		/// Indexed by the integer value of the top state's blend mode, so a mode value must lie in
		/// 0 to 15.
		/// </summary>
		private SelectionFactory[] blendPainters;
		/// <summary>
		/// Shared by every paint call. Each call sets containerSet, and the image and fill paths
		/// set valuesList and reset it afterwards, so settings from one call do not leak into the
		/// next.
		/// </summary>
		private ToolboxType paintState;
		private ViewToken clipMask;
		private ConditionEditor edgeTable;
		private ImageService edgeScanner;
		private DockingPaneContext flattenBuffer;
		private MethodToken segmentBuffer;
		private DockingPaneSerializer pathFlattener;
		private DirectoryTable rasterizer;
		private IconCollection spanPainter;
		/// <summary>
		/// Holds clip mask surfaces handed back by UncheckSelection so that DeployEmulator can
		/// reuse one of the same size instead of creating a new surface.
		/// </summary>
		private ToolbarStack maskPool;
		private PdfRenderingSurface surface;

		internal object JoinMenu { get ; set ; }

		internal PdfMatrix ProcessFunction
		{
			get
			{
				return WorldTransform;
			}
		}

		internal PdfRenderingSurface FreeDeployment
		{
			get
			{
				return surface;
			}
		}

		/// <summary>
		/// Returns the clip mask of the current top state, or null when no clip path has produced a
		/// mask for it.
		/// </summary>
		internal IMaskRenderingSurface CloseResource()
		{
			return graphicsStack.Peek().colorInitialized.colorInitialized;
		}

		/// <summary>
		/// The backdrop array goes straight to the span painter. The pattern methods build nested
		/// instances by passing this instance's spanPainter.lineSet here.
		/// </summary>
		internal BuilderSerializer(PdfRenderingSurface surface, int width, int height, int[] backdrop)
		{
			this.surface = surface;
			this.width = width;
			this.height = height;

			WorldTransform = new PdfMatrix();
			PageTransform = new PdfMatrix();
			DeviceTransform = new PdfMatrix();

			paintState = new ToolboxType();
			edgeTable = new ConditionEditor();
			edgeScanner = new ImageService(edgeTable);
			flattenBuffer = new DockingPaneContext();
			segmentBuffer = new MethodToken();
			pathFlattener = new DockingPaneSerializer(1.0, flattenBuffer);
			rasterizer = new DirectoryTable(edgeScanner);
			spanPainter = new IconCollection(backdrop);
			clipMask = new ViewToken();
			maskPool = new ToolbarStack();

			graphicsStack = new Stack<AssemblyTree>();

			// store the top-level bbox
			surface.SortActivator(height);
			// Both boxes of the base state start at the full surface bounds, so drawing before any
			// clip is bounded only by the surface.
			OptionsStream gs = new OptionsStream();
			gs.generatorAvailable = new BoundingBox(surface.Bounds);
			gs.lineSet = new BoundingBox(surface.Bounds);
			AssemblyTree top = new AssemblyTree();
			top.colorInitialized = gs;
			graphicsStack.Push(top);

			// Sixteen slots are filled, one for each possible blend mode index. Slots 13 to 15 use
			// the same painter type as slot 0.
			blendPainters = new SelectionFactory[16];
			blendPainters[0] = new DialogAttribute();
			blendPainters[1] = new DirectoryProvider();
			blendPainters[2] = new PackageList();
			blendPainters[3] = new RegistryType();
			blendPainters[4] = new DirectoryEventArgs();
			blendPainters[5] = new StoreAttribute();
			blendPainters[6] = new TextFileOptions();
			blendPainters[7] = new ConfigInvoker();
			blendPainters[8] = new AssemblyDesigner();
			blendPainters[9] = new ActionInfo();
			blendPainters[10] = new SolutionOptions();
			blendPainters[11] = new GroupTree();
			blendPainters[12] = new Component();
			blendPainters[13] = new DialogAttribute();
			blendPainters[14] = new DialogAttribute();
			blendPainters[15] = new DialogAttribute();
		}

		/// <summary>
		/// Rebuilds DeviceTransform from the current WorldTransform times mat. It starts from a
		/// copy of WorldTransform, so calling it twice with the same mat gives the same result
		/// rather than compounding.
		/// </summary>
		internal void DisableDomain(PdfMatrix mat)
		{
			DeviceTransform.UpdateFrom(WorldTransform);
			DeviceTransform.Multiply(mat);
		}

		/// <summary>
		/// Stores a copy, so later changes to the caller's matrix do not reach this instance.
		/// DeviceTransform is not updated here.
		/// </summary>
		internal void AddContext(PdfMatrix mat)
		{
			WorldTransform = new PdfMatrix(mat);
		}

		internal void FormatReference(PdfMatrix mat)
		{
			PageTransform = new PdfMatrix(mat);
		}

		/// <summary>
		/// Writes the current state's clip box into the four ref arguments, using the X1/Y1 origin
		/// and the box's width and height.
		/// </summary>
		internal void UncheckAddin(ref int x,  ref int y, ref int width, ref int height)
		{

			AssemblyTree gs = graphicsStack.Peek();

			x = gs.colorInitialized.lineSet.X1;
			y = gs.colorInitialized.lineSet.Y1;
			width = gs.colorInitialized.lineSet.Width; 
			height = gs.colorInitialized.lineSet.Height;

		}

		internal void RemoveOptions(byte red, byte green, byte blue, byte alpha)
		{
			surface.Clear(red, green, blue, alpha);
		}

		/// <summary>
		/// Pushes a copy of the top state tagged with key. A later UncheckSelection with the same
		/// key unwinds to this entry and removes it too.
		/// </summary>
		internal void FindSymbol(string key)
		{
			AssemblyTree newGS = new AssemblyTree(graphicsStack.Peek());

			newGS.lineSet = key;
			graphicsStack.Push(newGS);
		}

		/// <summary>
		/// Only the top state's blend mode changes. A pop brings back whatever mode the state below
		/// holds.
		/// </summary>
		internal void ExitPlugin(PdfBlendMode blendMode)
		{
			graphicsStack.Peek().cancelInitialized = blendMode;
		}

		internal PdfBlendMode OrderToolbar()
		{
			return graphicsStack.Peek().cancelInitialized;
		}

		/// <summary>
		/// Pops graphics states but never the base one. A null key pops one state. A key pops until
		/// a state with that key has been popped. For example, with base, A, B, C on the stack and
		/// key A, it pops C, B and A. An unknown key pops everything down to the base.
		/// </summary>
		internal void UncheckSelection(string key)
		{

			if (graphicsStack.Count > 1)
			{
				AssemblyTree oldGS;

				if (key != null)
				{

					// find the layer in question
					oldGS = graphicsStack.Pop();

					// Stops on a match or when only the base state remains, so a missing key
					// cannot empty the stack.
					while (oldGS.lineSet != key && graphicsStack.Count > 1)
					{
						oldGS = graphicsStack.Pop();
					}
				}
				else
				{
					oldGS = graphicsStack.Pop();
				}

				if (oldGS.colorInitialized.cancelInitialized != null)
				{
					// A clip mask is handed back only when the state below does not hold the same
					// mask object. Otherwise that state would lose its clip. This holds for the base
					// state too.
					if (!ReferenceEquals(oldGS.colorInitialized.cancelInitialized, graphicsStack.Peek().colorInitialized.cancelInitialized))
					{
						(oldGS.colorInitialized.cancelInitialized as PdfRenderingSurface).Clear(0);

						// Once cleared to zero, the mask goes back to the pool, where
						// DeployEmulator can pick it up by size.
						maskPool.ExitEditor(oldGS.colorInitialized.cancelInitialized);
					}
				}
			}
		}

		/// <summary>
		/// Strokes a path in one colour. The flattener works on the untransformed path, and the
		/// rasterizer applies DeviceTransform together with the stroke context.
		/// </summary>
		internal void SplitConfig(GraphicPath path, StrokeContext gs, bool strokePath, byte[] color)
		{

			// The edge table, flatten buffer and segment buffer are shared by all drawing calls.
			// They must be emptied first, or the previous path's edges would be painted again.
			edgeTable.CloseLine();
			flattenBuffer.CloseLine();
			segmentBuffer.CloseLine();

			rasterizer.FreeDeployment();

			// The flattening tolerance follows the transform's expansion but is clamped to at
			// least 1.0. An expansion of 0.3 is therefore treated as 1.0.
			double width = DeviceTransform.Expansion;

			if (width < 1.0)
			{
				width = 1.0;
			}

			pathFlattener.BuildAspect(width);

			pathFlattener.DisableDomain(path, false, segmentBuffer);

			AssemblyTree ss = graphicsStack.Peek();

			// The rasterizer is bounded by the top state's clip box, so spans outside it are never
			// produced.
			rasterizer.CloseResource(ss.colorInitialized.lineSet.X1, ss.colorInitialized.lineSet.Y1, ss.colorInitialized.lineSet.X2, ss.colorInitialized.lineSet.Y2);

			rasterizer.HideProject(pathFlattener, gs, DeviceTransform, 1.0, false, strokePath);

			// Packs the RGBA byte array as ARGB. For example, {255, 0, 0, 128} gives 0x80FF0000,
			// alpha in the top byte and red next.
			int backdrop = ((color[3] << 24) | (color[0] << 16) | (color[1] << 8) | color[2]);

			NetworkToken cp = surface.UncheckSelection(this.width);
			paintState.rootAddress = cp.ShowBuilder(backdrop);
			// The blend painter is chosen by the state's blend mode before painting, since the
			// NetworkToken composites through it.
			cp.categoryID = blendPainters[(int)ss.cancelInitialized];

			// With a state clip mask, clipMask wraps it at the clip box origin so painting is
			// masked. Otherwise painting uses no mask.
			if (ss.colorInitialized.colorInitialized != null)
			{
				clipMask.IncreaseServer(ss.colorInitialized.colorInitialized, ss.colorInitialized.lineSet.X1, ss.colorInitialized.lineSet.Y1, ss.colorInitialized.lineSet.Width, ss.colorInitialized.lineSet.Height);
				paintState.containerSet = clipMask;
			}
			else
			{
				paintState.containerSet = null;
			}

			spanPainter.OrderTextFile(rasterizer, paintState, cp, false);
		}

		/// <summary>
		/// Fills a path with the given fill rule. Unlike stroking, the path is transformed by
		/// DeviceTransform while it is flattened, at a fixed tolerance of 1.0.
		/// </summary>
		internal void DetachNode(GraphicPath path, PdfFillMode fillMode, bool strokePath, byte[] color)
		{

			edgeTable.CloseLine();
			flattenBuffer.CloseLine();
			segmentBuffer.CloseLine();

			rasterizer.FreeDeployment();

			pathFlattener.BuildAspect(1.0);

			pathFlattener.CloseResource(path, DeviceTransform, true, segmentBuffer);

			AssemblyTree ss = graphicsStack.Peek();

			rasterizer.CloseResource(ss.colorInitialized.lineSet.X1, ss.colorInitialized.lineSet.Y1, ss.colorInitialized.lineSet.X2, ss.colorInitialized.lineSet.Y2);

			rasterizer.OrderToolbar(pathFlattener, 0);

			rasterizer.ProcessFunction(fillMode);

			int backdrop = ((color[3] << 24) | (color[0] << 16) | (color[1] << 8) | color[2]);

			NetworkToken cp = surface.UncheckSelection(width);
			paintState.rootAddress = cp.ShowBuilder(backdrop);
			// The strokePath flag rides along in paintState only for this paint and is cleared
			// again after painting.
			paintState.valuesList = strokePath;
			cp.categoryID = blendPainters[(int)ss.cancelInitialized];

			if (ss.colorInitialized.colorInitialized != null)
			{
				clipMask.IncreaseServer(ss.colorInitialized.colorInitialized, ss.colorInitialized.lineSet.X1, ss.colorInitialized.lineSet.Y1, ss.colorInitialized.lineSet.Width, ss.colorInitialized.lineSet.Height);
				paintState.containerSet = clipMask;
			}
			else
			{
				paintState.containerSet = null;
			}

			spanPainter.OrderTextFile(rasterizer, paintState, cp, false);

			paintState.valuesList = false;
		}

		/// <summary>
		/// Rasterizes a fill or stroke path into a mask surface, then records that mask and its
		/// bounds in the top state. This is how clipping to a path is set up.
		/// </summary>
		internal void DeployEmulator(GraphicPath pathClone, StrokeContext strokeContext, PdfFillMode fillMode, bool strokePath)
		{
			edgeTable.CloseLine();
			flattenBuffer.CloseLine();
			segmentBuffer.CloseLine();

			rasterizer.FreeDeployment();

			pathFlattener.BuildAspect(1.0);

			// For a stroke, the path is flattened with an identity matrix, and DeviceTransform is
			// applied later by the rasterizer. For a fill, the path is transformed during
			// flattening.
			if (strokeContext != null)
			{
				pathFlattener.CloseResource(pathClone, new PdfMatrix(), false, segmentBuffer);
			}
			else
			{
				pathFlattener.CloseResource(pathClone, DeviceTransform, true, segmentBuffer);
			}

			AssemblyTree ss = graphicsStack.Peek();

			// When the state's categoryID flag is set and this is a stroke, the rasterizer gets a
			// box of plus or minus 999999. The mask is then not limited to the current clip box.
			if (ss.colorInitialized.categoryID && strokePath)
			{
				rasterizer.CloseResource(-999999.0, -999999.0, 999999.0, 999999.0);
			}
			else
			{
				rasterizer.CloseResource(ss.colorInitialized.lineSet.X1, ss.colorInitialized.lineSet.Y1, ss.colorInitialized.lineSet.X2, ss.colorInitialized.lineSet.Y2);
			}

			IMaskRenderingSurface newMask;

			if (strokeContext != null)
			{
				// The stroke scale comes from the matrix's M11. For a transform rotated by 90
				// degrees, M11 is near zero, so M12 is used instead. A 90 degree rotation with
				// scale 2 gives M11 0 and an absolute M12 of 2, so expansion is 2.
				double expansion = Math.Abs(DeviceTransform.M11);

				if (expansion < 0.0001)
				{
					expansion = Math.Abs(DeviceTransform.M12);
				}

				rasterizer.HideProject(pathFlattener, strokeContext, DeviceTransform, expansion, false, false);
			}
			else
			{
				rasterizer.OrderToolbar(pathFlattener, 0);

				rasterizer.ProcessFunction(fillMode);
			}

			newMask = null;

			BoundingBox overallBounds;

			// Bounds come from what the rasterizer actually covered. The +1 on the far edges makes
			// them exclusive, so coverage ending at pixel 19 gives an end of 20.
			if (rasterizer.childSyncObject.AllocateStream)
			{
				overallBounds = new BoundingBox(rasterizer.childSyncObject.firstNames, rasterizer.childSyncObject.categoryID, rasterizer.childSyncObject.colorHandle + 1, rasterizer.childSyncObject.valuesList + 1);
			}
			else
			{
				overallBounds = new BoundingBox();
			}

			// Only the far edges are clamped to the clip box. The near edges come from the
			// rasterizer, which was already bounded by the clip box in this case.
			if (!ss.colorInitialized.categoryID || !strokePath)
			{
				if (overallBounds.X2 > ss.colorInitialized.lineSet.X2)
				{
					overallBounds.X2 = ss.colorInitialized.lineSet.X2;
				}

				if (overallBounds.Y2 > ss.colorInitialized.lineSet.Y2)
				{
					overallBounds.Y2 = ss.colorInitialized.lineSet.Y2;
				}
			}

			// An empty or inverted box leaves newMask null. The state then records a null mask
			// with these bounds.
			if (overallBounds.X2 > overallBounds.X1 && overallBounds.Y2 > overallBounds.Y1)
			{
				// A pooled surface of matching size is reused when available. Otherwise a new mask
				// surface is created at the bounds' position.
				newMask = maskPool.OrderTextFile(overallBounds.Width, overallBounds.Height);

				if (newMask == null)
				{
					newMask = surface.FormatReference(overallBounds.X1, overallBounds.Y1, overallBounds.Width, overallBounds.Height);

					(newMask as PdfRenderingSurface).SortActivator(height);
				}
				else
				{
					// A reused surface keeps its pixels but is moved to the new bounds.
					newMask.MaskBounds.X1 = overallBounds.X1;
					newMask.MaskBounds.Y1 = overallBounds.Y1;
					newMask.MaskBounds.X2 = overallBounds.X2;
					newMask.MaskBounds.Y2 = overallBounds.Y2;
				}

				NetworkToken maskRenderer = newMask.GetMaskRenderer() as NetworkToken;

				// The existing clip mask masks this rasterization only when the clip box was used
				// above, so masks nest unless the unbounded stroke case applies.
				if (ss.colorInitialized.colorInitialized != null && (!ss.colorInitialized.categoryID || !strokePath))
				{
					clipMask.IncreaseServer(ss.colorInitialized.colorInitialized, ss.colorInitialized.lineSet.X1, ss.colorInitialized.lineSet.Y1, ss.colorInitialized.lineSet.Width, ss.colorInitialized.lineSet.Height);
					paintState.containerSet = clipMask;
				}
				else
				{
					paintState.containerSet = null;
				}

				spanPainter.OrderTextFile(rasterizer, paintState, maskRenderer, false);
			}

			// Stores the new mask, its bounds and the stroke flag in the top state, so later
			// drawing calls clip to it.
			ss.colorInitialized.FormatAssembly(newMask, overallBounds, strokePath);

		}

		/// <summary>
		/// Narrows the top state's clip box to the given rectangle. If the state has a
		/// cancelInitialized mask, the part of it inside the new box is extracted and set as the
		/// state's mask. For example, x 10, width 50 against a clip box from 0 to 40 leaves a box
		/// from 10 to 40.
		/// </summary>
		internal void OpenPartition(int x, int y, int width, int height)
		{

			AssemblyTree ss = graphicsStack.Peek();

			BoundingBox new_bbox = new BoundingBox(x, y, x + width, y + height);

			new_bbox = BoundingBox.Intersect(new_bbox, ss.colorInitialized.lineSet);

			IMaskRenderingSurface shadingMask = null;

			if (ss.colorInitialized.cancelInitialized != null)
			{
				shadingMask = ss.colorInitialized.cancelInitialized.Extract(new_bbox);
			}

			ss.colorInitialized.FormatAssembly(shadingMask, new_bbox, false);
		}

		/// <summary>
		/// Hands the mask to the top state, which decides how to combine it.
		/// </summary>
		internal void DeployLine(IMaskRenderingSurface mask)
		{

			AssemblyTree ss = graphicsStack.Peek();

			ss.colorInitialized.IncreaseServer(mask);
		}

		/// <summary>
		/// Draws an image through the helper by rasterizing the unit square under DeviceTransform.
		/// Each helper receives a matrix built from DeviceTransform scaled by one over the image's
		/// width and height, then inverted. helper2, when present, gets its own matrix from its own
		/// image size before DetachNode is called on it.
		/// </summary>
		internal void Exit(NodeHelper helper, NodeHelper helper2, bool blackWhiteImage)
		{

			PdfMatrix imageDecodeTransformMatrix = new PdfMatrix(DeviceTransform);

			imageDecodeTransformMatrix.Multiply(PdfMatrix.ScaledMatrix((1.0 / helper.OpenPartition.Width), 1.0 / helper.OpenPartition.Height));

			imageDecodeTransformMatrix.Invert();

			helper.DeployEmulator = new DockingPaneManager(imageDecodeTransformMatrix);

			if (helper2 != null)
			{
				PdfMatrix transferFunctionTransformMatrix = new PdfMatrix(DeviceTransform);

				transferFunctionTransformMatrix.Multiply(PdfMatrix.ScaledMatrix((1.0 / helper2.OpenPartition.Width), 1.0 / helper2.OpenPartition.Height));

				transferFunctionTransformMatrix.Invert();

				helper2.DeployEmulator = new DockingPaneManager(transferFunctionTransformMatrix);

				helper2.DetachNode();
			}

			edgeTable.CloseLine();
			flattenBuffer.CloseLine();
			segmentBuffer.CloseLine();

			rasterizer.FreeDeployment();

			pathFlattener.BuildAspect(1.0);

			// Image space is the unit square. Flattening it through DeviceTransform gives the
			// device area the image covers.
			GraphicPath si = new IconSet(new double[] { 0, 0, 1, 1 });
			pathFlattener.CloseResource(si, DeviceTransform, false, segmentBuffer);

			AssemblyTree ss = graphicsStack.Peek();

			rasterizer.CloseResource(ss.colorInitialized.lineSet.X1, ss.colorInitialized.lineSet.Y1, ss.colorInitialized.lineSet.X2, ss.colorInitialized.lineSet.Y2);

			rasterizer.OrderToolbar(pathFlattener, 0);

			NetworkToken cp = surface.UncheckSelection(width);
			// Images paint with a zero base colour, since the helper supplies the pixels.
			paintState.rootAddress = cp.ShowBuilder(0);
			cp.categoryID = blendPainters[(int)ss.cancelInitialized];

			if (ss.colorInitialized.colorInitialized != null)
			{
				clipMask.IncreaseServer(ss.colorInitialized.colorInitialized, ss.colorInitialized.lineSet.X1, ss.colorInitialized.lineSet.Y1, ss.colorInitialized.lineSet.Width, ss.colorInitialized.lineSet.Height);
				paintState.containerSet = clipMask;
			}
			else
			{
				paintState.containerSet = null;
			}

			// For a 1 by 1 target with a Control helper, the first strip of the image is replaced
			// in place by its average colour. Pixels (10,20,30) and (30,40,50) both become
			// (20,30,40).
			if (surface.Width == 1)
			{
				if (surface.Height == 1)
				{
					if (helper is Control)
					{
						byte[] data = (helper.OpenPartition.ImageStream as PdfImageStream).Strips[0];

						int red = 0;
						int green = 0;
						int blue = 0;

						for (int i = 0; i < data.Length; i += 3)
						{
							red += data[i];
							green += data[i + 1];
							blue += data[i + 2];
						}

						// Integer division truncates each average.
						red /= data.Length / 3;
						green /= data.Length / 3;
						blue /= data.Length / 3;

						for (int i = 0; i < data.Length; i += 3)
						{
							data[i] = (byte)red;
							data[i + 1] = (byte)green;
							data[i + 2] = (byte)blue;
						}
					}
				}
			}

			// blackWhiteImage reaches the span painter through paintState only for this image and
			// is reset afterwards.
			paintState.valuesList = blackWhiteImage;

			spanPainter.ExitEditor(rasterizer, paintState, cp, helper);

			paintState.valuesList = false;
		}

		/// <summary>
		/// Measures, in device pixels and rounded, the lengths of the unit square's bottom edge and
		/// right edge after DeviceTransform. A pure scale of 200 by 100 gives width 200 and height
		/// 100.
		/// </summary>
		private void HideProject(out int width, out int height)
		{
			double p1X, p1Y;
			double p2X, p2Y;
			double p3X, p3Y;

			DeviceTransform.TransformPoint(0, 0, out p1X, out p1Y);
			DeviceTransform.TransformPoint(1, 0, out p2X, out p2Y);
			DeviceTransform.TransformPoint(1, 1, out p3X, out p3Y);

			width = (int)(Math.Sqrt((p2X - p1X) * (p2X - p1X) + (p2Y - p1Y) * (p2Y - p1Y)) + 0.5);
			height = (int)(Math.Sqrt((p3X - p2X) * (p3X - p2X) + (p3Y - p2Y) * (p3Y - p2Y)) + 0.5);
		}

		/// <summary>
		/// Chooses an opaque-image helper by scaling mode, then draws it with Exit. The downscaling
		/// mode applies when the device size is no larger than the image in both directions, and
		/// the upscaling mode otherwise.
		/// </summary>
		internal void FormatDevice(PdfVisualImage pdfImage, double blackWhiteRatio, bool blackWhiteImage, PdfRendererImageOptions blackWhiteImageOptions)
		{
			int width;
			int height;
			HideProject(out width, out height);

			NodeHelper helper = null;

			switch (width <= pdfImage.Width && height <= pdfImage.Height ? blackWhiteImageOptions.OpaqueImageDownscalingMode : blackWhiteImageOptions.OpaqueImageUpscalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					{
						// The ratio becomes a byte by rounding. A ratio of 0.5 gives 128.
						helper = new ContextProvider(pdfImage, null, (byte)(blackWhiteRatio * 255 + 0.5));
						break;
					}
				case PdfRendererImageScalingMode.Bilinear:
					{
						helper = new Control(pdfImage, null, (byte)(blackWhiteRatio * 255 + 0.5));
						break;
					}
				case PdfRendererImageScalingMode.Bicubic:
					{
						ProcessSerializer imageDecodeDitherSelector = new ProcessSerializer();

						imageDecodeDitherSelector.RebuildIcon(new AspectTable(), true);

						helper = new TemplateEditor(pdfImage, null, imageDecodeDitherSelector, (byte)(blackWhiteRatio * 255 + 0.5));
						break;
					}
			}

			Exit(helper, null, blackWhiteImage);
		}

		/// <summary>
		/// Draws an image with a soft mask. The mask helper depends on the mask's bits per
		/// component, 1 or 8. Any other depth leaves helper2 null. The Bilinear and Bicubic image
		/// helpers receive helper2 directly, and Exit always receives it.
		/// </summary>
		internal void ResolveConnection(PdfVisualImage pdfImage, double blackWhiteRatio, bool blackWhiteImage, PdfRendererImageOptions blackWhiteImageOptions)
		{
			int width;
			int height;
			HideProject(out width, out height);

			NodeHelper helper = null;
			NodeHelper helper2 = null;

			if (pdfImage.Mask != null)
			{
				switch (pdfImage.Mask.BitsPerComponent)
				{
					case 1:
						{

							byte[] maskDecodeTransferFunction = { 0x00, 0x00, 0x00, 0xff,									/* 0 --> opaque black */
																  0xff, 0xff, 0xff, 0xff		 								/* 1 --> opaque white */
															};

							// The smoother dithered mask helper is used when the mask is not
							// enlarged, or when the mask asks for interpolation. Otherwise the
							// plain helper is used.
							if ((width <= pdfImage.Mask.Width && height <= pdfImage.Mask.Height) || pdfImage.Mask.Interpolate)
							{
								ProcessSerializer transferFunctionDitherSelector = new ProcessSerializer();

								transferFunctionDitherSelector.RebuildIcon(new AspectTable(), true);

								helper2 = new DialogStream(pdfImage.Mask, null, transferFunctionDitherSelector, maskDecodeTransferFunction, (byte)(blackWhiteRatio * 255 + 0.5));
							}
							else
							{
								helper2 = new AssemblyLayout(pdfImage.Mask, null, maskDecodeTransferFunction, (byte)(blackWhiteRatio * 255 + 0.5));
							}
							break;
						}
					case 8:
						{
							if ((width <= pdfImage.Mask.Width && height <= pdfImage.Mask.Height) || pdfImage.Mask.Interpolate)
							{
								ProcessSerializer transferFunctionDitherSelector = new ProcessSerializer();

								transferFunctionDitherSelector.RebuildIcon(new AspectTable(), true);

								helper2 = new EmulatorHelper(pdfImage.Mask, null, transferFunctionDitherSelector, (byte)(blackWhiteRatio * 255 + 0.5));
							}
							else
							{
								helper2 = new OptionsScope(pdfImage.Mask, null, (byte)(blackWhiteRatio * 255 + 0.5));
							}
							break;
						}
				}
			}

			switch (width <= pdfImage.Width && height <= pdfImage.Height ? blackWhiteImageOptions.TransparentImageDownscalingMode : blackWhiteImageOptions.TransparentImageUpscalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					{
						helper = new NodeResolver(pdfImage, null, (byte)(blackWhiteRatio * 255 + 0.5));
						break;
					}
				case PdfRendererImageScalingMode.Bilinear:
					{
						helper = new PageManager(pdfImage, null, (byte)(blackWhiteRatio * 255 + 0.5), helper2);

						break;
					}
				case PdfRendererImageScalingMode.Bicubic:
					{
						ProcessSerializer imageDecodeDitherSelector = new ProcessSerializer();

						imageDecodeDitherSelector.RebuildIcon(new AspectTable(), true);

						helper = new RegistryContext(pdfImage, null, imageDecodeDitherSelector, (byte)(blackWhiteRatio * 255 + 0.5), helper2);
						break;
					}
			}

			Exit(helper, helper2, blackWhiteImage);
		}

		/// <summary>
		/// Same as FormatDevice but for indexed images, using the indexed scaling modes and helper
		/// types.
		/// </summary>
		internal void ClearDeployment(PdfVisualImage pdfImage, double blackWhiteRatio, bool blackWhiteImage, PdfRendererImageOptions blackWhiteImageOptions)
		{
			int width;
			int height;
			HideProject(out width, out height);


			NodeHelper helper = null;

			switch (width <= pdfImage.Width && height <= pdfImage.Height ? blackWhiteImageOptions.IndexedImageDownscalingMode : blackWhiteImageOptions.IndexedImageUpscalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					{
						helper = new OptionsScope(pdfImage, null, (byte)(blackWhiteRatio * 255 + 0.5));
						break;
					}
				case PdfRendererImageScalingMode.Bilinear:
					{
						helper = new ReferenceToken(pdfImage, null, (byte)(blackWhiteRatio * 255 + 0.5));
						break;
					}
				case PdfRendererImageScalingMode.Bicubic:
					{
						ProcessSerializer imageDecodeDitherSelector = new ProcessSerializer();

						imageDecodeDitherSelector.RebuildIcon(new AspectTable(), true);

						helper = new EmulatorHelper(pdfImage, null, imageDecodeDitherSelector, (byte)(blackWhiteRatio * 255 + 0.5));
						break;
					}
			}

			Exit(helper, null, blackWhiteImage);
		}

		/// <summary>
		/// Draws an indexed image with the mono_matte table passed to each helper. It selects by
		/// the indexed scaling modes.
		/// </summary>
		internal void SplitMenuItem(PdfVisualImage pdfImage, byte[] mono_matte, double blackWhiteRatio, bool blackWhiteImage, PdfRendererImageOptions blackWhiteImageOptions)
		{
			int width;
			int height;
			HideProject(out width, out height);

			NodeHelper helper = null;

			switch (width <= pdfImage.Width && height <= pdfImage.Height ? blackWhiteImageOptions.IndexedImageDownscalingMode : blackWhiteImageOptions.IndexedImageUpscalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					{
						helper = new AssemblyLayout(pdfImage, null, mono_matte, (byte)(blackWhiteRatio * 255 + 0.5));
						break;
					}
				case PdfRendererImageScalingMode.Bilinear:
					{
						helper = new AssemblyManager(pdfImage, null, mono_matte, (byte)(blackWhiteRatio * 255 + 0.5));
						break;
					}
				case PdfRendererImageScalingMode.Bicubic:
					{
						ProcessSerializer imageDecodeDitherSelector = new ProcessSerializer();

						imageDecodeDitherSelector.RebuildIcon(new AspectTable(), true);

						helper = new DialogStream(pdfImage, null, imageDecodeDitherSelector, mono_matte, (byte)(blackWhiteRatio * 255 + 0.5));
						break;
					}
			}

			Exit(helper, null, blackWhiteImage);
		}


		/// <summary>
		/// Draws a black and white image with the given colour index table. It uses the black and
		/// white scaling modes.
		/// </summary>
		internal void ExtractDockingPane(PdfVisualImage pdfImage, byte[] black_white_color_index, double blackWhiteRatio, bool blackWhiteImage, PdfRendererImageOptions blackWhiteImageOptions)
		{
			int width;
			int height;
			HideProject(out width, out height);

			NodeHelper helper = null;

			switch (width <= pdfImage.Width && height <= pdfImage.Height ? blackWhiteImageOptions.BlackWhiteImageDownscalingMode : blackWhiteImageOptions.BlackWhiteImageUpscalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					{
						helper = new AssemblyLayout(pdfImage, null, black_white_color_index, (byte)(blackWhiteRatio * 255 + 0.5));
						break;
					}
				case PdfRendererImageScalingMode.Bilinear:
					{
						helper = new AssemblyManager(pdfImage, null, black_white_color_index, (byte)(blackWhiteRatio * 255 + 0.5));
						break;
					}
				case PdfRendererImageScalingMode.Bicubic:
					{
						ProcessSerializer imageDecodeDitherSelector = new ProcessSerializer();

						imageDecodeDitherSelector.RebuildIcon(new AspectTable(), true);

						helper = new DockingPaneStream(pdfImage, null, imageDecodeDitherSelector, black_white_color_index, (byte)(blackWhiteRatio * 255 + 0.5));
						break;
					}
			}

			Exit(helper, null, blackWhiteImage);

		}

		/// <summary>
		/// Composites the whole source surface, placed at dx and dy, with no mask.
		/// </summary>
		internal void RebuildView(PdfRenderingSurface surface, int dx, int dy)
		{
			RebuildView(surface, surface.Bounds.X1, surface.Bounds.Y1, surface.Width, surface.Height, dx, dy, null, 0);
		}

		/// <summary>
		/// Composites a region of the source surface onto this instance's own surface, through the
		/// blend painter of the top state. The mask and type go straight to FindMenu.
		/// </summary>
		internal void RebuildView(PdfRenderingSurface surface, int sx, int sy, int sw, int sh, int dx, int dy, IMaskRenderingSurface mask, int type)
		{
			NetworkToken cp = this.surface.UncheckSelection(width);
			AssemblyTree ss = graphicsStack.Peek();
			cp.categoryID = blendPainters[(int)ss.cancelInitialized];
			cp.FindMenu(surface, sx, sy, sw, sh, dx, dy, mask, type);
		}

		/// <summary>
		/// A step of zero, NaN or infinity would break the divisions that compute the tile index
		/// range, so such patterns are skipped.
		/// </summary>
		private static bool IsUsableStep(double step)
		{
			return step != 0d && !double.IsNaN(step) && !double.IsInfinity(step);
		}

		/// <summary>
		/// Tiles a pattern over the top state's clip box. Tiles are drawn into a surface the size
		/// of that box by a nested instance, which is then composited back at the box's origin
		/// through the state mask.
		/// </summary>
		internal void DisconnectDialog(GraphicPattern pattern, double alpha)
		{
			AssemblyTree gs = graphicsStack.Peek();

			// An empty clip box has nothing to fill.
			if (gs.colorInitialized.lineSet.Width == 0 || gs.colorInitialized.lineSet.Height == 0) return;

			if (!IsUsableStep(pattern.XStep) || !IsUsableStep(pattern.YStep)) return;

			BoundingBox gsBounds = gs.colorInitialized.lineSet;

			var patternSurface = pattern.Tile;

			// Tile placement uses the page matrix times the pattern matrix, not DeviceTransform.
			var patternMatrix = new PdfMatrix(PageTransform);
			patternMatrix.Multiply(pattern.Matrix);

			bool scale_and_rotate;

			// When the tile box is exactly [0, 0, XStep, YStep] and the matrix only scales or
			// rotates by 90 degrees, tiles abut. They are then placed by whole device steps along
			// each axis.
			if (pattern.Bbox[0] == 0d && pattern.Bbox[1] == 0d &&
				pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep &&
				(patternMatrix.IsScaled() || patternMatrix.Is90Rotated()))
			{

				scale_and_rotate = true;

			}
			else
			{
				scale_and_rotate = false;
			}

			// dev_bbox is one tile cell in device space, and its extent serves as the device step
			// in each direction.
			var dev_bbox = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			var xstepDev = dev_bbox[2] - dev_bbox[0];
			var ystepDev = dev_bbox[3] - dev_bbox[1];

			var scaled_xstep = (int)xstepDev;
			var scaled_ystep = (int)ystepDev;

			// The integer steps are forced to at least 1 because they are divisors in the
			// scale-and-rotate branch.
			if (scaled_xstep == 0) scaled_xstep = 1;
			if (scaled_ystep == 0) scaled_ystep = 1;

			PdfMatrix inverted = new PdfMatrix(patternMatrix);

			inverted.Invert();

			// Maps the clip box back into pattern space so the tile index range can be found
			// there.
			var gsClip = inverted.TransformRectangle(gsBounds.X1, gsBounds.Y1, gsBounds.X2, gsBounds.Y2);

			// Covers every tile that can overlap the clip box. With the clip box from 0 to 100, a
			// tile box from 0 to 10 and XStep 10, startx is floor(-10/10) = -1 and endx is
			// ceil(100/10) = 10.
			int startx = (int)Math.Floor((gsClip[0] - pattern.Bbox[2]) / pattern.XStep);
			int endx = (int)Math.Ceiling((gsClip[2] - pattern.Bbox[0]) / pattern.XStep);

			int starty = (int)Math.Floor((gsClip[1] - pattern.Bbox[3]) / pattern.YStep);
			int endy = (int)Math.Ceiling((gsClip[3] - pattern.Bbox[1]) / pattern.YStep);

			// handle scale and rotate case
			if (scale_and_rotate)
			{
				int sr_x = (int)(patternMatrix.TX + 0.5);
				int sr_y = (int)(patternMatrix.TY + 0.5);

				// C# integer division truncates toward zero, so the decrement turns it into a
				// floor for points left of the origin. X1 5, origin 12 and step 10 give 0,
				// corrected to -1.
				int x = (gsBounds.X1 - sr_x) / scaled_xstep;

				if (gsBounds.X1 < sr_x) x--;
				if (x < startx) startx = x;

				x = (gsBounds.X2 - sr_x) / scaled_xstep;

				if (gsBounds.X2 <= sr_x) x--;
				if (x > endx) endx = x;

				int y = (gsBounds.Y1 - sr_y) / scaled_ystep;

				if (gsBounds.Y1 < sr_y) y--;
				if (y < starty) starty = y;

				y = (gsBounds.Y2 - sr_y) / scaled_ystep;

				if (gsBounds.Y2 <= sr_y) y--;
				if (y > endy) endy = y;
			}

			// The offset of the cell's device corner from the matrix translation. It is added to
			// each transformed tile origin in the general branch.
			var x_phase = dev_bbox[0] - patternMatrix.TX;
			var y_phase = dev_bbox[1] - patternMatrix.TY;

			// The tile target matches the clip box's size at origin 0,0, so every destination
			// coordinate below is relative to gsBounds.X1 and Y1.
			var sidebandSurface = surface.CreateCompatibleSurface(0, 0, gsBounds.Width, gsBounds.Height);

			// The nested instance has its own base state covering the target surface and its own
			// blend setting. Tile copies are therefore unaffected by this state's mask or blend
			// mode.
			var tm = new BuilderSerializer(sidebandSurface, this.width, this.height, spanPainter.lineSet);

			if (pattern.ArgbFill != 0)
			{
				// A non-zero ArgbFill recolours the opaque pixels of the pattern's tile surface
				// itself before any copy.
				patternSurface.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			// If the first tile starts inside the box, one more column to the left is added so no
			// gap is left at the edge.
			int tile_x0 = ((int)(patternMatrix.TX + startx * xstepDev + 0.5) - gsBounds.X1);

			if (tile_x0 > 0)
				startx--;

			int tile_y0 = ((int)(patternMatrix.TY + starty * ystepDev + 0.5) - gsBounds.Y1);

			if (tile_y0 > 0)
				starty--;

			// The state mask is read now. It is applied only in the final composite.
			IMaskRenderingSurface shadingMask = gs.colorInitialized.colorInitialized;

			if (scale_and_rotate)
			{
				for (int x = startx; x <= endx; x++)
				{
					tile_x0 = ((int)(patternMatrix.TX + x * xstepDev + 0.5) - gsBounds.X1);

					// Tiles entirely left of or beyond the target are skipped.
					if (tile_x0 + pattern.Tile.Bounds.Width < 0) continue;
					if (tile_x0 >= gsBounds.Width) continue;

					int src_x0, dst_x0, dst_x1;

					/* first get horizontal extents */
					if (tile_x0 < 0)
					{
						// A tile that starts left of the target is cut at the source. tile_x0 -3
						// with a tile width of 10 copies from source x 3, at x 0, 7 pixels wide.
						src_x0 = -tile_x0;
						dst_x0 = 0;
						dst_x1 = (pattern.Tile.Bounds.Width + tile_x0);
					}
					else
					{
						src_x0 = 0;
						dst_x0 = tile_x0;
						dst_x1 = pattern.Tile.Bounds.Width;
					}

					// Trims the copy at the right edge. A width of 100, a start of 95 and a tile
					// width of 10 leave 5 pixels.
					if (dst_x0 + dst_x1 > gsBounds.Width) dst_x1 = gsBounds.Width - dst_x0;

					for (int y = starty; y <= endy; y++)
					{
						tile_y0 = ((int)(patternMatrix.TY + y * ystepDev + 0.5) - gsBounds.Y1);

						if (tile_y0 + pattern.Tile.Bounds.Height < 0) continue;
						if (tile_y0 >= gsBounds.Height) continue;

						int src_y0, dst_y0, dst_y1;

						/* then vertical extents */
						if (tile_y0 < 0)
						{
							src_y0 = -tile_y0;
							dst_y0 = 0;
							dst_y1 = (pattern.Tile.Bounds.Height - src_y0);
						}
						else
						{
							src_y0 = 0;
							dst_y0 = tile_y0;
							dst_y1 = (pattern.Tile.Bounds.Height);
						}

						if (dst_y0 + dst_y1 > gsBounds.Height)
							dst_y1 = gsBounds.Height - dst_y0;

						tm.RebuildView(patternSurface, src_x0, src_y0, dst_x1, dst_y1, dst_x0, dst_y0, null, 0);
					}
				}
			}
			else
			{
				for (int x = startx; x <= endx; x++)
				{
					for (int y = starty; y <= endy; y++)
					{
						// In the general branch each tile's origin is the lattice point (x*XStep,
						// y*YStep) mapped through the pattern matrix and shifted by the phase.
						double ex = x * pattern.XStep;
						double ey = y * pattern.YStep;

						patternMatrix.TransformPoint(ref ex, ref ey);

						tile_x0 = ((int)(ex + x_phase + 0.5) - gsBounds.X1);

						if (tile_x0 + pattern.Tile.Width < 0) continue;
						if (tile_x0 >= gsBounds.Width) continue;

						tile_y0 = ((int)(ey + y_phase + 0.5) - gsBounds.Y1);

						if (tile_y0 + pattern.Tile.Height < 0) continue;
						if (tile_y0 >= gsBounds.Height) continue;

						int src_x0, src_y0;
						int dst_x0, dst_y0, dst_x1, dst_y1;

						/* first get horizontal extents */
						if (tile_x0 < 0)
						{
							src_x0 = -tile_x0;
							dst_x0 = 0;
							dst_x1 = (pattern.Tile.Width + tile_x0);
						}
						else
						{
							src_x0 = 0;
							dst_x0 = tile_x0;
							dst_x1 = pattern.Tile.Width;
						}

						if (dst_x0 + dst_x1 > gsBounds.Width)
							dst_x1 = gsBounds.Width - dst_x0;

						/* then vertical extents */
						if (tile_y0 < 0)
						{
							src_y0 = -tile_y0;
							dst_y0 = 0;
							dst_y1 = (pattern.Tile.Height + tile_y0);
						}
						else
						{
							src_y0 = 0;
							dst_y0 = tile_y0;
							dst_y1 = (pattern.Tile.Height);
						}

						if (dst_y0 + dst_y1 > gsBounds.Height)
							dst_y1 = gsBounds.Height - dst_y0;

						tm.RebuildView(patternSurface, src_x0, src_y0, dst_x1, dst_y1, dst_x0, dst_y0, null, 0);
					}
				}
			}

			if (shadingMask != null)
			{
				// Pattern alpha is applied to a copy of the state mask before the final composite. An alpha
				// of 0.5 gives 128.
				shadingMask = shadingMask.Merge(shadingMask, new BoundingBox());
				shadingMask.Adjust((byte) (255 * alpha + 0.5));
			}

			// Composites the tiled surface onto this surface at the clip box origin. Alpha takes
			// effect only when the state had a mask to copy and adjust.
			RebuildView(sidebandSurface, 0, 0, sidebandSurface.Width, sidebandSurface.Height, gsBounds.X1, gsBounds.Y1, shadingMask, 0);

		}

		/// <summary>
		/// Same tiling as DisconnectDialog, with one difference. The pattern-space range is taken
		/// from the box running from the origin to the clip box's far corner, not from the clip box
		/// itself. Tiles are still written relative to gsBounds.X1 and Y1.
		/// </summary>
		internal void EditCondition(GraphicPattern pattern, double alpha)
		{
			AssemblyTree gs = graphicsStack.Peek();

			if (gs.colorInitialized.lineSet.Width == 0 || gs.colorInitialized.lineSet.Height == 0) return;

			if (!IsUsableStep(pattern.XStep) || !IsUsableStep(pattern.YStep)) return;

			BoundingBox gsBounds = gs.colorInitialized.lineSet;

			var patternSurface = pattern.Tile;

			var patternMatrix = new PdfMatrix(PageTransform);
			patternMatrix.Multiply(pattern.Matrix);

			bool scale_and_rotate;

			if (pattern.Bbox[0] == 0d && pattern.Bbox[1] == 0d &&
				pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep &&
				(patternMatrix.IsScaled() || patternMatrix.Is90Rotated()))
			{

				scale_and_rotate = true;

			}
			else
			{
				scale_and_rotate = false;
			}

			var dev_bbox = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			var xstepDev = dev_bbox[2] - dev_bbox[0];
			var ystepDev = dev_bbox[3] - dev_bbox[1];

			var scaled_xstep = (int)xstepDev;
			var scaled_ystep = (int)ystepDev;

			if (scaled_xstep == 0) scaled_xstep = 1;
			if (scaled_ystep == 0) scaled_ystep = 1;

			PdfMatrix inverted = new PdfMatrix(patternMatrix);

			inverted.Invert();

			// Starting the mapped box at 0,0 widens the index range toward the origin whenever the
			// clip box does not start there.
			var gsClip = inverted.TransformRectangle(0, 0, gsBounds.X2, gsBounds.Y2);

			int startx = (int)Math.Floor((gsClip[0] - pattern.Bbox[2]) / pattern.XStep);
			int endx = (int)Math.Ceiling((gsClip[2] - pattern.Bbox[0]) / pattern.XStep);

			int starty = (int)Math.Floor((gsClip[1] - pattern.Bbox[3]) / pattern.YStep);
			int endy = (int)Math.Ceiling((gsClip[3] - pattern.Bbox[1]) / pattern.YStep);

			// handle scale and rotate case
			if (scale_and_rotate)
			{
				int sr_x = (int)(patternMatrix.TX + 0.5);
				int sr_y = (int)(patternMatrix.TY + 0.5);

				int x = (gsBounds.X1 - sr_x) / scaled_xstep;

				if (gsBounds.X1 < sr_x) x--;
				if (x < startx) startx = x;

				x = (gsBounds.X2 - sr_x) / scaled_xstep;

				if (gsBounds.X2 <= sr_x) x--;
				if (x > endx) endx = x;

				int y = (gsBounds.Y1 - sr_y) / scaled_ystep;

				if (gsBounds.Y1 < sr_y) y--;
				if (y < starty) starty = y;

				y = (gsBounds.Y2 - sr_y) / scaled_ystep;

				if (gsBounds.Y2 <= sr_y) y--;
				if (y > endy) endy = y;
			}

			var x_phase = dev_bbox[0] - patternMatrix.TX;
			var y_phase = dev_bbox[1] - patternMatrix.TY;

			// The target surface is sized to the clip box and later composited at its X1 and Y1.
			var patternBitmap = surface.CreateCompatibleSurface(0, 0, gsBounds.Width, gsBounds.Height);

			// The nested renderer gets this instance's width and height and shares the span
			// painter's lineSet.
			var patternRenderer = new BuilderSerializer(patternBitmap, width, height, spanPainter.lineSet);

			if (pattern.ArgbFill != 0)
			{
				patternSurface.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			int tile_x0 = ((int)(patternMatrix.TX + startx * xstepDev + 0.5) - gsBounds.X1);

			if (tile_x0 > 0)
				startx--;

			int tile_y0 = ((int)(patternMatrix.TY + starty * ystepDev + 0.5) - gsBounds.Y1);

			if (tile_y0 > 0)
				starty--;

			IMaskRenderingSurface shadingMask = gs.colorInitialized.colorInitialized;

			if (scale_and_rotate)
			{
				for (int x = startx; x <= endx; x++)
				{
					tile_x0 = ((int)(patternMatrix.TX + x * xstepDev + 0.5) - gsBounds.X1);

					if (tile_x0 + pattern.Tile.Bounds.Width < 0) continue;
					if (tile_x0 >= gsBounds.Width) continue;

					int src_x0, dst_x0, dst_x1;

					/* first get horizontal extents */

					if (tile_x0 < 0)
					{
						src_x0 = -tile_x0;
						dst_x0 = 0;
						dst_x1 = (pattern.Tile.Bounds.Width + tile_x0);
					}
					else
					{
						src_x0 = 0;
						dst_x0 = tile_x0;
						dst_x1 = pattern.Tile.Bounds.Width;
					}

					if (dst_x0 + dst_x1 > gsBounds.Width) dst_x1 = gsBounds.Width - dst_x0;

					for (int y = starty; y <= endy; y++)
					{
						tile_y0 = ((int)(patternMatrix.TY + y * ystepDev + 0.5) - gsBounds.Y1);

						if (tile_y0 + pattern.Tile.Bounds.Height < 0) continue;
						if (tile_y0 >= gsBounds.Height) continue;

						int src_y0, dst_y0, dst_y1;

						/* then vertical extents */
						if (tile_y0 < 0)
						{
							src_y0 = -tile_y0;
							dst_y0 = 0;
							dst_y1 = (pattern.Tile.Bounds.Height - src_y0);
						}
						else
						{
							src_y0 = 0;
							dst_y0 = tile_y0;
							dst_y1 = (pattern.Tile.Bounds.Height);
						}

						if (dst_y0 + dst_y1 > gsBounds.Height)
							dst_y1 = gsBounds.Height - dst_y0;

						patternRenderer.RebuildView(patternSurface, src_x0, src_y0, dst_x1, dst_y1, dst_x0, dst_y0, null, 0);
					}
				}
			}
			else
			{
				for (int x = startx; x <= endx; x++)
				{
					for (int y = starty; y <= endy; y++)
					{
						double ex = x * pattern.XStep;
						double ey = y * pattern.YStep;

						patternMatrix.TransformPoint(ref ex, ref ey);

						tile_x0 = ((int)(ex + x_phase + 0.5) - gsBounds.X1);

						if (tile_x0 + pattern.Tile.Width < 0) continue;
						if (tile_x0 >= gsBounds.Width) continue;

						tile_y0 = ((int)(ey + y_phase + 0.5) - gsBounds.Y1);

						if (tile_y0 + pattern.Tile.Height < 0) continue;
						if (tile_y0 >= gsBounds.Height) continue;

						int src_x0, src_y0;
						int dst_x0, dst_y0, dst_x1, dst_y1;

						/* first get horizontal extents */
						if (tile_x0 < 0)
						{
							src_x0 = -tile_x0;
							dst_x0 = 0;
							dst_x1 = (pattern.Tile.Width + tile_x0);
						}
						else
						{
							src_x0 = 0;
							dst_x0 = tile_x0;
							dst_x1 = pattern.Tile.Width;
						}

						if (dst_x0 + dst_x1 > gsBounds.Width)
							dst_x1 = gsBounds.Width - dst_x0;

						/* then vertical extents */
						if (tile_y0 < 0)
						{
							src_y0 = -tile_y0;
							dst_y0 = 0;
							dst_y1 = (pattern.Tile.Height + tile_y0);
						}
						else
						{
							src_y0 = 0;
							dst_y0 = tile_y0;
							dst_y1 = (pattern.Tile.Height);
						}

						if (dst_y0 + dst_y1 > gsBounds.Height)
							dst_y1 = gsBounds.Height - dst_y0;

						patternRenderer.RebuildView(patternSurface, src_x0, src_y0, dst_x1, dst_y1, dst_x0, dst_y0, null, 0);
					}
				}
			}

			if (shadingMask != null)
			{
				// The state mask is copied before its alpha is adjusted, so the state's own mask
				// is left unchanged.
				shadingMask = shadingMask.Merge(shadingMask, new BoundingBox());
				shadingMask.Adjust((byte) (255 * alpha + 0.5));
			}

			// Alpha applies only through the copied mask. Without a state mask the tiled surface
			// is composited unmasked.
			RebuildView(patternBitmap, 0, 0, patternBitmap.Width, patternBitmap.Height, gsBounds.X1, gsBounds.Y1, shadingMask, 0);

		}
	}
}
