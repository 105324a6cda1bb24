/*
 * Draws stroked and filled paths, clip paths, images and tiling patterns onto a
 * PdfRenderingSurface, using a stack of group states that carry the clip box, the mask surface and
 * the blend value. Every path operation clears the shared cell, vertex and flattened-path buffers
 * and flattens the path through pathFlattener into the rasterizer, which writes cells through
 * cellWriter into cellBuffer. scanlineRenderer then renders the result with the shared paint
 * object onto a target whose renderer comes from rasterRenderers, picked by the top state's blend
 * value. HideTextFile must come before SplitActivator, because only SplitActivator rebuilds
 * resfreshCurrentState, the matrix all drawing reads. CopyOutline and ListControl push and pop
 * states, and pattern fills draw their tiles into a temporary surface through a nested instance
 * before compositing it back.
 */
using System;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Each instance has its own buffers and state stack, so the nested instances made for pattern
	/// buffers do not disturb this instance's drawing state.
	/// </summary>
	internal class DockingPaneManager
	{
		#region Private Members

		/// <summary>
		/// Passed to renderingSurface.ListControl on every draw to obtain the target that scanlines
		/// and surface copies are written to.
		/// </summary>
		int deviceType;
		/// <summary>
		/// Passed to SortCommand on the main surface in the constructor, and on each mask surface
		/// newly created in ExitCondition.
		/// </summary>
		int surfaceMode;

		/// <summary>
		/// Only stored and returned through InsertStub; no drawing code here reads it.
		/// </summary>
		object tag;
		/// <summary>
		/// Product of matrix and the CTM last given to SplitActivator. Path, image and tile-size
		/// code all read it, so it keeps its old value after HideTextFile until SplitActivator runs
		/// again.
		/// </summary>
		PdfMatrix resfreshCurrentState;
		/// <summary>
		/// Base matrix replaced by HideTextFile and returned by FreeDomain; it affects drawing only
		/// through SplitActivator.
		/// </summary>
		PdfMatrix matrix;
		/// <summary>
		/// Replaced by ClearSolution; the pattern methods start from it when building the mapping
		/// from pattern space to group-buffer pixels.
		/// </summary>
		PdfMatrix invMatrix;

		/// <summary>
		/// The constructor pushes a base state covering the whole surface, and ListControl never
		/// pops it, so every Peek here finds a state.
		/// </summary>
		Stack<GroupService> activityStack;
		/// <summary>
		/// Indexed by the top state's blend value cast to int, so that value must lie between 0 and
		/// 15 or the lookup throws.
		/// </summary>
		readonly AddinLayout[] rasterRenderers;

		/// <summary>
		/// Shared by every draw call; each call sets its color and mask, and fills reset
		/// sessionDisposed afterwards, so no setting leaks into the next draw.
		/// </summary>
		BookmarkScope paint;
		MethodList clipMask;
		/// <summary>
		/// Cells written by rasterizer through cellWriter; cleared at the start of every path
		/// operation.
		/// </summary>
		ViewStream cellBuffer;
		DirectorySite cellWriter;
		DeviceDesigner vertexStorage;
		FunctionToken flattenedPath;
		/// <summary>
		/// Flattens paths into vertexStorage and flattenedPath; its tolerance factor is set with
		/// BatchBuildPane before each use.
		/// </summary>
		ClientQueue pathFlattener;
		ResourceScope rasterizer;
		ReferenceConverter scanlineRenderer;
		/// <summary>
		/// Pool of mask surfaces: ListControl returns released masks here and ExitCondition asks
		/// for one of the needed size before creating a new surface.
		/// </summary>
		DiskService maskPool;
		PdfRenderingSurface renderingSurface;

		#endregion
		#region Constructors

		/// <summary>
		/// Connects the raster pipeline (cellBuffer to cellWriter to rasterizer, vertexStorage to
		/// pathFlattener) and prepares the surface with SortCommand. It then pushes the base group
		/// state, whose two boxes both start as the surface bounds. The fontset array goes only to
		/// scanlineRenderer, whose handlerID is later handed to the nested instances that pattern
		/// fills create.
		/// </summary>
		internal DockingPaneManager(PdfRenderingSurface renderingSurface, int deviceType, int surfaceMode, int[] fontset)
		{
			this.renderingSurface = renderingSurface;
			this.deviceType = deviceType;
			this.surfaceMode = surfaceMode;

			resfreshCurrentState = new PdfMatrix();
			matrix = new PdfMatrix();
			invMatrix = new PdfMatrix();
			paint = new BookmarkScope();
			cellBuffer = new ViewStream();
			cellWriter = new DirectorySite(cellBuffer);
			vertexStorage = new DeviceDesigner();
			flattenedPath = new FunctionToken();
			pathFlattener = new ClientQueue(1d, vertexStorage);
			rasterizer = new ResourceScope(cellWriter);
			scanlineRenderer = new ReferenceConverter(fontset);
			clipMask = new MethodList();
			maskPool = new DiskService();
			activityStack = new Stack<GroupService>();

			renderingSurface.SortCommand(surfaceMode);
			var bounds = new BoundingBox(renderingSurface.Bounds);
			// fontHeader and handlerID each get their own BoundingBox built from the same bounds,
			// so changing one does not change the other.
			var initialState = new TreeNodeContext { fontHeader = bounds, handlerID = new BoundingBox(renderingSurface.Bounds) };
			activityStack.Push(new GroupService { wrapperHandle = initialState });

			// Sixteen slots chosen by blend value on every draw; slots 13 to 15 hold the same
			// renderer type as slot 0.
			rasterRenderers = new AddinLayout[16];
			rasterRenderers[0] = new NetworkInvoker();
			rasterRenderers[1] = new PartitionDesigner();
			rasterRenderers[2] = new ReferenceScope();
			rasterRenderers[3] = new ViewSerializer();
			rasterRenderers[4] = new TemplateQueue();
			rasterRenderers[5] = new StubCollection();
			rasterRenderers[6] = new PluginConverter();
			rasterRenderers[7] = new MemoryContext();
			rasterRenderers[8] = new BookmarkEventArgs();
			rasterRenderers[9] = new PluginList();
			rasterRenderers[10] = new StreamSerializer();
			rasterRenderers[11] = new DatabaseConverter();
			rasterRenderers[12] = new GroupList();
			rasterRenderers[13] = new NetworkInvoker();
			rasterRenderers[14] = new NetworkInvoker();
			rasterRenderers[15] = new NetworkInvoker();
		}

		#endregion
		#region Internal Properties

		internal object InsertStub
		{
			get { return tag; }
			set { tag = value; }
		}
		/// <summary>
		/// Returns the matrix object itself; HideTextFile replaces the object instead of changing
		/// it, so a reference taken earlier keeps the old matrix.
		/// </summary>
		internal PdfMatrix FreeDomain
		{
			get { return matrix; }
		}
		internal PdfRenderingSurface RemoveFunction
		{
			get { return renderingSurface; }
		}

		#endregion
		#region Internal Methods

		/// <summary>
		/// Returns the mask surface held by the top state; it can be null, which is why every draw
		/// method tests for null before using a mask.
		/// </summary>
		internal IMaskRenderingSurface CheckForm()
		{
			var state = activityStack.Peek();

			return state.wrapperHandle.wrapperHandle;
		}

		/// <summary>
		/// Recomputes the drawing matrix in place by loading matrix and multiplying it by ctm; it
		/// must be called again whenever matrix or the CTM changes.
		/// </summary>
		internal void SplitActivator(PdfMatrix ctm)
		{
			resfreshCurrentState.UpdateFrom(matrix);
			resfreshCurrentState.Multiply(ctm);
		}

		/// <summary>
		/// Replaces the base matrix with a PdfMatrix built from the argument. The
		/// resfreshCurrentState field is not touched until SplitActivator runs.
		/// </summary>
		internal void HideTextFile(PdfMatrix resfreshCurrentState)
		{
			matrix = new PdfMatrix(resfreshCurrentState);
		}

		/// <summary>
		/// Replaces invMatrix; only SearchStream and DisconnectTreeNode read it.
		/// </summary>
		internal void ClearSolution(PdfMatrix textMatrix)
		{
			invMatrix = new PdfMatrix(textMatrix);
		}

		/// <summary>
		/// Reports the top state's clip box through the ref arguments as a corner plus a width and
		/// height.
		/// </summary>
		internal void BatchBuildProject(ref int x, ref int y, ref int width, ref int height)
		{
			var state = activityStack.Peek();

			x = state.wrapperHandle.handlerID.X1;
			y = state.wrapperHandle.handlerID.Y1;
			width = state.wrapperHandle.handlerID.Width;
			height = state.wrapperHandle.handlerID.Height;
		}

		/// <summary>
		/// Goes straight to the surface's Clear, without consulting the state stack.
		/// </summary>
		internal void EnableSymbol(byte red, byte green, byte blue, byte alpha)
		{
			renderingSurface.Clear(red, green, blue, alpha);
		}

		/// <summary>
		/// Pushes a state built from the top one and tagged with groupName, so that ListControl can
		/// later pop back to it by name.
		/// </summary>
		internal void CopyOutline(string groupName)
		{
			var state = new GroupService(activityStack.Peek());
			state.handlerID = groupName;
			activityStack.Push(state);
		}

		/// <summary>
		/// The blend value set here selects the rasterRenderers slot for later draws and surface
		/// copies.
		/// </summary>
		internal void FindSolution(PdfBlendMode blendMode)
		{
			var state = activityStack.Peek();
			state.previousReason = blendMode;
		}

		internal PdfBlendMode CopyFunction()
		{
			var state = activityStack.Peek();

			return state.previousReason;
		}
		/// <summary>
		/// Pops states but never the base one. With a name, it pops until it has popped the state
		/// tagged with that name, or down to the base state if none matches. With null, it pops
		/// exactly one state. Only the last popped state's mask is checked for release.
		/// </summary>
		internal void ListControl(string groupName)
		{
			if (activityStack.Count > 1)
			{
				var state = default(GroupService);

				if (groupName != null)
				{ state = activityStack.Pop(); for (; state.handlerID != groupName && activityStack.Count > 1; state = activityStack.Pop()) { } }
				else { state = activityStack.Pop(); }

				if (state.wrapperHandle.previousReason != null)
				{
					// The popped mask is cleared and returned to maskPool when only the base state
					// remains, or when the mask differs (by !=) from the new top state's mask. A
					// mask still held by the state below stays in use.
					if (activityStack.Count == 1 || state.wrapperHandle.previousReason != activityStack.Peek().wrapperHandle.previousReason)
					{
						(state.wrapperHandle.previousReason as PdfRenderingSurface).Clear(0);
						maskPool.ReplaceVector(state.wrapperHandle.previousReason);
					}
				}
			}
		}

		/// <summary>
		/// Strokes a path. It resets the buffers, flattens the path with a tolerance factor taken
		/// from the matrix expansion, and lets the rasterizer build the stroke outline inside the
		/// clip box. It then renders the outline in the packed stroke color, passing the depth
		/// value that ExitOptions returns on to the scanline renderer.
		/// </summary>
		internal void PublishDirectory(GraphicPath path, StrokeContext strokeFormat, bool strokeOverprintOn, byte[] strokeColorValue)
		{
			// All four buffers are reused across calls, so they are cleared before each path;
			// otherwise cells from the previous shape would be drawn again with this one.
			cellBuffer.ExitTreeNode();
			vertexStorage.ExitTreeNode();
			flattenedPath.ExitTreeNode();
			rasterizer.RemoveFunction();

			double antialiasingRatio = this.resfreshCurrentState.Expansion;

			// The factor is never below the value 1 that fills use; for example, an expansion of
			// 0.25 becomes 1, while 3 stays 3.
			if (antialiasingRatio < 1)
			{ antialiasingRatio = 1; }

			pathFlattener.BatchBuildPane(antialiasingRatio);
			// No matrix goes to the flattener here; the current matrix reaches the stroke only
			// through rasterizer.ExitOptions below.
			pathFlattener.SplitActivator(path, false, flattenedPath);

			var groupData = activityStack.Peek();

			// Rasterizer output is limited to the top state's clip box.
			rasterizer.CheckForm(groupData.wrapperHandle.handlerID.X1, groupData.wrapperHandle.handlerID.Y1, groupData.wrapperHandle.handlerID.X2, groupData.wrapperHandle.handlerID.Y2);

			var maxSourceDepth = rasterizer.ExitOptions(pathFlattener, strokeFormat, this.resfreshCurrentState, 1, false, strokeOverprintOn);

			// Packs byte 3 into bits 24 to 31 and bytes 0, 1 and 2 into bits 16 to 23, 8 to 15 and
			// 0 to 7. For example, {0x10, 0x20, 0x30, 0xFF} gives 0xFF102030, which is negative as
			// an int. The array needs at least four bytes.
			var actualColor = (strokeColorValue[3] << 24) + (strokeColorValue[0] << 16) + (strokeColorValue[1] << 8) + strokeColorValue[2];

			var targetColorspace = renderingSurface.ListControl(deviceType);
			// The target surface converts the packed color before it is stored in paint.
			paint.childReason = targetColorspace.CheckBookmark(actualColor);
			// Reassigned on every call, because the top state's blend value may differ from the
			// one used in the previous draw.
			targetColorspace.idPosition = rasterRenderers[(int)groupData.previousReason];

			// With a mask on the top state, the shared clipMask is pointed at that mask over the
			// clip box. Otherwise keywordsSet is cleared so that a mask set by an earlier draw is
			// not applied.
			if (groupData.wrapperHandle.wrapperHandle != null)
			{
				clipMask.SearchImage(groupData.wrapperHandle.wrapperHandle, groupData.wrapperHandle.handlerID.X1, groupData.wrapperHandle.handlerID.Y1, groupData.wrapperHandle.handlerID.Width, groupData.wrapperHandle.handlerID.Height);
				paint.keywordsSet = clipMask;
			}
			else
			{
				paint.keywordsSet = null;
			}

			scanlineRenderer.EditDockingPane(rasterizer, paint, targetColorspace, false, maxSourceDepth);
		}

		/// <summary>
		/// Fills a path. Unlike the stroke case, the flattener gets the current matrix with a
		/// tolerance factor of 1. The rasterizer takes the flattened outline with the given fill
		/// mode, and the scanline pass runs with depth 1.
		/// </summary>
		internal void ClearQueue(GraphicPath clb, PdfFillMode fillMode, bool nonZeroWindingRule, byte[] fillColorValue)
		{
			cellBuffer.ExitTreeNode();
			vertexStorage.ExitTreeNode();
			flattenedPath.ExitTreeNode();
			rasterizer.RemoveFunction();

			pathFlattener.BatchBuildPane(1);
			pathFlattener.CheckForm(clb, this.resfreshCurrentState, true, flattenedPath);

			var groupData = activityStack.Peek();

			rasterizer.CheckForm(groupData.wrapperHandle.handlerID.X1, groupData.wrapperHandle.handlerID.Y1, groupData.wrapperHandle.handlerID.X2, groupData.wrapperHandle.handlerID.Y2);
			rasterizer.CopyFunction(pathFlattener, 0);
			rasterizer.FreeDomain = fillMode;

			var actualColor = (fillColorValue[3] << 24) + (fillColorValue[0] << 16) + (fillColorValue[1] << 8) + fillColorValue[2];

			var targetColorspace = renderingSurface.ListControl(deviceType);
			paint.childReason = targetColorspace.CheckBookmark(actualColor);
			// Set only for this fill and reset to false after rendering, because paint is shared
			// with strokes and image draws.
			paint.sessionDisposed = nonZeroWindingRule;
			targetColorspace.idPosition = rasterRenderers[(int)groupData.previousReason];

			if (groupData.wrapperHandle.wrapperHandle != null)
			{
				clipMask.SearchImage(groupData.wrapperHandle.wrapperHandle, groupData.wrapperHandle.handlerID.X1, groupData.wrapperHandle.handlerID.Y1, groupData.wrapperHandle.handlerID.Width, groupData.wrapperHandle.handlerID.Height);
				paint.keywordsSet = clipMask;
			}
			else
			{
				paint.keywordsSet = null;
			}

			scanlineRenderer.EditDockingPane(rasterizer, paint, targetColorspace, false, 1);

			paint.sessionDisposed = false;
		}

		/// <summary>
		/// Rasterizes a path into a mask surface sized to the area it covers, then installs that
		/// mask and its box on the top state with ViewServer. The path is stroked when strokeFormat
		/// is given and filled otherwise. If nothing is covered, ViewServer is still called, with a
		/// null mask.
		/// </summary>
		internal void ExitCondition(GraphicPath clb, StrokeContext strokeFormat, PdfFillMode fillMode, bool nonZeroWindingRule)
		{
			cellBuffer.ExitTreeNode();
			vertexStorage.ExitTreeNode();
			flattenedPath.ExitTreeNode();
			rasterizer.RemoveFunction();

			pathFlattener.BatchBuildPane(1);

			// For a stroked path the flattener gets a new PdfMatrix, and the current matrix goes
			// to ExitOptions instead, as in PublishDirectory.
			if (strokeFormat != null)
			{ pathFlattener.CheckForm(clb, new PdfMatrix(), false, flattenedPath); }
			else
			{ pathFlattener.CheckForm(clb, this.resfreshCurrentState, true, flattenedPath); }

			var groupData = activityStack.Peek();

			// When the top state's idPosition and nonZeroWindingRule are both true, the rasterizer
			// bounds become ±999999 instead of the clip box. The result is then neither trimmed to
			// the clip box nor limited by the state's existing mask.
			if (groupData.wrapperHandle.idPosition && nonZeroWindingRule)
			{
				rasterizer.CheckForm(-999999d, -999999d, 999999d, 999999d);
			}
			else
			{
				rasterizer.CheckForm(groupData.wrapperHandle.handlerID.X1, groupData.wrapperHandle.handlerID.Y1, groupData.wrapperHandle.handlerID.X2, groupData.wrapperHandle.handlerID.Y2);
			}

			var maxSourceDepth = 1d;

			if (strokeFormat != null)
			{
				// The stroke scale comes from |M11|, falling back to |M12| when M11 is near zero,
				// as under a 90-degree rotation; for example, M11 = 0 and M12 = -2 give a scale of
				// 2.
				var scaleX = Math.Abs(this.resfreshCurrentState.M11);
				if (scaleX < 0.0001) { scaleX = Math.Abs(this.resfreshCurrentState.M12); }

				maxSourceDepth = rasterizer.ExitOptions(pathFlattener, strokeFormat, this.resfreshCurrentState, scaleX, false, false);
			}
			else
			{
				rasterizer.CopyFunction(pathFlattener, 0);
				rasterizer.FreeDomain = fillMode;
			}

			IMaskRenderingSurface newSoftMask = null;

			// When SelectCondition is true, the rasterizer's reported extent becomes the mask box,
			// with one added to the third and fourth values; otherwise the box is a default
			// BoundingBox.
			var groupBufferBounds = rasterizer.addressEnabled.SelectCondition ? new BoundingBox(rasterizer.addressEnabled.pathCount, rasterizer.addressEnabled.idPosition, rasterizer.addressEnabled.activeOptions + 1, rasterizer.addressEnabled.sessionDisposed + 1) : new BoundingBox();

			// Only the right and bottom edges are pulled in to the clip box; the left and top
			// edges come straight from the rasterizer.
			if (!(groupData.wrapperHandle.idPosition && nonZeroWindingRule))
			{
				if (groupBufferBounds.X2 > groupData.wrapperHandle.handlerID.X2) { groupBufferBounds.X2 = groupData.wrapperHandle.handlerID.X2; }
				if (groupBufferBounds.Y2 > groupData.wrapperHandle.handlerID.Y2) { groupBufferBounds.Y2 = groupData.wrapperHandle.handlerID.Y2; }
			}

			// An empty or inverted box skips mask creation and leaves newSoftMask null; for
			// example, X1 = 50 and X2 = 50 after trimming draws nothing.
			if (groupBufferBounds.X2 > groupBufferBounds.X1 && groupBufferBounds.Y2 > groupBufferBounds.Y1)
			{
				// A pooled mask of this width and height is reused when one is available and only
				// has its bounds moved to this box; only a newly created surface needs
				// SortCommand.
				newSoftMask = maskPool.EditDockingPane(groupBufferBounds.Width, groupBufferBounds.Height);

				if (newSoftMask == null)
				{
					newSoftMask = renderingSurface.ClearSolution(groupBufferBounds.X1, groupBufferBounds.Y1, groupBufferBounds.Width, groupBufferBounds.Height);
					(newSoftMask as PdfRenderingSurface).SortCommand(this.surfaceMode);
				}
				else
				{
					newSoftMask.MaskBounds.X1 = groupBufferBounds.X1;
					newSoftMask.MaskBounds.Y1 = groupBufferBounds.Y1;
					newSoftMask.MaskBounds.X2 = groupBufferBounds.X2;
					newSoftMask.MaskBounds.Y2 = groupBufferBounds.Y2;
				}

				// The path is drawn into the mask's renderer, not onto the main surface.
				var groupSurface = newSoftMask.GetMaskRenderer() as MethodTable;

				// The existing mask limits the new one only in the bounded case; in the unbounded
				// case keywordsSet is cleared.
				if (groupData.wrapperHandle.wrapperHandle != null && !(groupData.wrapperHandle.idPosition && nonZeroWindingRule))
				{
					clipMask.SearchImage(groupData.wrapperHandle.wrapperHandle, groupData.wrapperHandle.handlerID.X1, groupData.wrapperHandle.handlerID.Y1, groupData.wrapperHandle.handlerID.Width, groupData.wrapperHandle.handlerID.Height);
					paint.keywordsSet = clipMask;
				}
				else
				{
					paint.keywordsSet = null;
				}

				scanlineRenderer.EditDockingPane(rasterizer, paint, groupSurface, false, maxSourceDepth);
			}

			// Called whether or not a mask was built, so the top state always receives the new box
			// and the winding flag.
			groupData.wrapperHandle.ViewServer(newSoftMask, groupBufferBounds, nonZeroWindingRule);
		}

		/// <summary>
		/// Applies a rectangular clip. The rectangle is intersected with the current clip box, any
		/// existing mask is cut to that box with Extract, and both go to the top state through
		/// ViewServer with the flag false.
		/// </summary>
		internal void BatchBuildDirectory(int x, int y, int width, int height)
		{
			var groupData = activityStack.Peek();

			// Width and height become the far edges; for example, x = 10 and width = 5 give the
			// span 10 to 15.
			var substractBounds = new BoundingBox(x, y, x + width, y + height);
			substractBounds = BoundingBox.Intersect(substractBounds, groupData.wrapperHandle.handlerID);

			IMaskRenderingSurface mask = null;

			if (groupData.wrapperHandle.previousReason != null)
			{
				mask = groupData.wrapperHandle.previousReason.Extract(substractBounds);
			}

			groupData.wrapperHandle.ViewServer(mask, substractBounds, false);
		}

		/// <summary>
		/// Gives a mask surface that is already built to the top state's SearchImage, without
		/// changing the clip box.
		/// </summary>
		internal void ResolveNode(IMaskRenderingSurface srcRasterMask)
		{
			var groupData = activityStack.Peek();

			groupData.wrapperHandle.SearchImage(srcRasterMask);
		}

		/// <summary>
		/// Shared back end of the image methods. Each renderer gets the inverted product of the
		/// current matrix and a 1/width, 1/height scale. The unit square under the current matrix
		/// is rasterized as the image area, and scanlineRenderer.ReplaceVector fills it from
		/// rasterRenderer. When backgroundRenderer is given, it is set up the same way and prepared
		/// with ClearQueue first.
		/// </summary>
		internal void EditDisk(ActivityQueue rasterRenderer, ActivityQueue backgroundRenderer, bool nonZeroWindingRule)
		{
			var resfreshCurrentState = new PdfMatrix(this.resfreshCurrentState);
			// The scale relates image pixels to the unit square the image occupies; for example, a
			// 200 by 100 image uses 0.005 and 0.01. Inverting the product gives the matrix the
			// renderer receives.
			resfreshCurrentState.Multiply(PdfMatrix.ScaledMatrix(1d / rasterRenderer.BatchBuildDirectory.Width, 1d / rasterRenderer.BatchBuildDirectory.Height));
			resfreshCurrentState.Invert();
			rasterRenderer.ExitCondition = new AspectSet(resfreshCurrentState);

			if (backgroundRenderer != null)
			{
				var bResfreshCurrentState = new PdfMatrix(this.resfreshCurrentState);
				bResfreshCurrentState.Multiply(PdfMatrix.ScaledMatrix(1d / backgroundRenderer.BatchBuildDirectory.Width, 1d / backgroundRenderer.BatchBuildDirectory.Height));
				bResfreshCurrentState.Invert();
				backgroundRenderer.ExitCondition = new AspectSet(bResfreshCurrentState);
				backgroundRenderer.ClearQueue();
			}

			cellBuffer.ExitTreeNode();
			vertexStorage.ExitTreeNode();
			flattenedPath.ExitTreeNode();
			rasterizer.RemoveFunction();

			pathFlattener.BatchBuildPane(1);

			// The unit square 0,0 to 1,1 is flattened under the current matrix, so the rasterized
			// area is wherever the matrix places the image.
			var clb = new BookmarkResolver(new double[] { 0, 0, 1.0, 1.0 });
			pathFlattener.CheckForm(clb, this.resfreshCurrentState, false, flattenedPath);

			var groupImageData = activityStack.Peek();

			rasterizer.CheckForm(groupImageData.wrapperHandle.handlerID.X1, groupImageData.wrapperHandle.handlerID.Y1, groupImageData.wrapperHandle.handlerID.X2, groupImageData.wrapperHandle.handlerID.Y2);
			rasterizer.CopyFunction(pathFlattener, 0);

			var targetColorspace = renderingSurface.ListControl(deviceType);
			// Paint gets color 0; the image's colors come from rasterRenderer, which is passed to
			// ReplaceVector.
			paint.childReason = targetColorspace.CheckBookmark(0);
			targetColorspace.idPosition = rasterRenderers[(int)groupImageData.previousReason];

			if (groupImageData.wrapperHandle.wrapperHandle != null)
			{
				clipMask.SearchImage(groupImageData.wrapperHandle.wrapperHandle, groupImageData.wrapperHandle.handlerID.X1, groupImageData.wrapperHandle.handlerID.Y1, groupImageData.wrapperHandle.handlerID.Width, groupImageData.wrapperHandle.handlerID.Height);
				paint.keywordsSet = clipMask;
			}
			else
			{
				paint.keywordsSet = null;
			}

			// For a 1 by 1 target with a ComponentStack renderer, every RGB triple in the first
			// strip is replaced by the strip's average. For example, triples (10,20,30) and
			// (30,40,50) both become (20,30,40). The sums are ints and the division is integer
			// division, so fractions are dropped.
			if (renderingSurface.Width == 1 && renderingSurface.Height == 1 && rasterRenderer is ComponentStack)
			{
				var rasterImage = rasterRenderer.BatchBuildDirectory;
				var stripBitmap = (rasterImage.ImageStream as PdfImageStream).Strips[0];

				var r = 0;
				var g = 0;
				var b = 0;

				for (var i = 0; i < stripBitmap.Length; i += 3)
				{
					r += stripBitmap[i];
					g += stripBitmap[i + 1];
					b += stripBitmap[i + 2];
				}

				r /= (stripBitmap.Length / 3);
				g /= (stripBitmap.Length / 3);
				b /= (stripBitmap.Length / 3);

				for (var i = 0; i < stripBitmap.Length; i += 3)
				{
					stripBitmap[i] = (byte)r;
					stripBitmap[i + 1] = (byte)g;
					stripBitmap[i + 2] = (byte)b;
				}
			}

			paint.sessionDisposed = nonZeroWindingRule;
			scanlineRenderer.ReplaceVector(rasterizer, paint, targetColorspace, rasterRenderer);

			paint.sessionDisposed = false;
		}
		#endregion
		#region Internal Draw Methods

		/// <summary>
		/// Measures the drawn size of the image's unit square as the lengths of the transformed
		/// edges (0,0)-(1,0) and (1,0)-(1,1), each rounded to the nearest int. A matrix scaling by
		/// 200 and 100 gives 200 by 100; a 90-degree rotation with scale 2 gives 2 by 2, because
		/// lengths ignore direction.
		/// </summary>
		void ExitOptions(out int tileWidth, out int tileHeight)
		{
			var tileX1 = 0.0d;
			var tileY1 = 0.0d;

			resfreshCurrentState.TransformPoint(0, 0, out tileX1, out tileY1);
			var tileX2 = 0.0d;
			var tileY2 = 0.0d;

			resfreshCurrentState.TransformPoint(1, 0, out tileX2, out tileY2);

			var tileX3 = 0.0d;
			var tileY3 = 0.0d;

			resfreshCurrentState.TransformPoint(1, 1, out tileX3, out tileY3);

			tileWidth = (int)(Math.Sqrt((tileX2 - tileX1) * (tileX2 - tileX1) + (tileY2 - tileY1) * (tileY2 - tileY1)) + 0.5);
			tileHeight = (int)(Math.Sqrt((tileX3 - tileX2) * (tileX3 - tileX2) + (tileY3 - tileY2) * (tileY3 - tileY2)) + 0.5);
		}

		/// <summary>
		/// Draws an opaque image. It uses the downscaling mode from rendererOptions when the drawn
		/// size fits within the image in both directions, and the upscaling mode otherwise. It then
		/// builds the matching renderer and passes it to EditDisk with no background renderer.
		/// </summary>
		internal void ChangeGroup(PdfVisualImage image, double opacity, bool nonZeroWindingRule, PdfRendererImageOptions rendererOptions)
		{
			int tileWidth;
			int tileHeight;

			ExitOptions(out tileWidth, out tileHeight);

			ActivityQueue mainRenderer = null;

			var scalingMode = PdfRendererImageScalingMode.Bicubic;

			// For example, a 300 by 200 image drawn at 150 by 100 uses OpaqueImageDownscalingMode;
			// drawn at 400 by 100 it uses the upscaling mode, because one direction grows.
			if (tileWidth <= image.Width && tileHeight <= image.Height)
			{ scalingMode = rendererOptions.OpaqueImageDownscalingMode; }
			else
			{ scalingMode = rendererOptions.OpaqueImageUpscalingMode; }

			// Only these three modes assign mainRenderer; any other mode value reaches EditDisk
			// with mainRenderer still null.
			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					// Opacity becomes a byte rounded to the nearest value: 1.0 gives 255 and 0.5
					// gives 128.
					mainRenderer = new ConfigContext(image, null, (byte)(opacity * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					mainRenderer = new ComponentStack(image, null, (byte)(opacity * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					// Each bicubic renderer gets a ProcessStream with a BookmarkSerializer
					// registered on it; the image methods below repeat the same setup.
					var boolTransformer = new ProcessStream();
					boolTransformer.RegisterComponent(new BookmarkSerializer(), true);

					mainRenderer = new ConditionLayout(image, null, boolTransformer, (byte)(opacity * 255.0 + 0.5));
					break;
			}

			EditDisk(mainRenderer, null, nonZeroWindingRule);
		}

		/// <summary>
		/// Draws an image that may carry a mask. When image.Mask is set, a mask renderer is built
		/// first. The Bilinear and Bicubic main renderers receive it, and it also goes to EditDisk
		/// as the background renderer.
		/// </summary>
		internal void SearchClient(PdfVisualImage image, double opacity, bool nonZeroWindingRule, PdfRendererImageOptions rendererOptions)
		{
			int tileWidth;
			int tileHeight;

			ExitOptions(out tileWidth, out tileHeight);

			ActivityQueue mainRenderer = null;
			ActivityQueue imageMaskRenderer = null;

			if (image.Mask != null)
			{
				// Only 1-bit and 8-bit masks get a renderer; any other depth leaves
				// imageMaskRenderer null.
				switch (image.Mask.BitsPerComponent)
				{
					case 1:

						// Fixed eight-byte lookup table given to both 1-bit mask renderers.
						var blackWhiteMaskColorspace = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

						// Because && binds tighter than ||, the ProcessStream-based renderer is
						// used when the mask is drawn no larger than its own size in both
						// directions, or whenever Interpolate is set.
						if (tileWidth <= image.Mask.Width && tileHeight <= image.Mask.Height || image.Mask.Interpolate)
						{
							var boolTransformer = new ProcessStream();
							boolTransformer.RegisterComponent(new BookmarkSerializer(), true);

							imageMaskRenderer = new ConfigStack(image.Mask, null, boolTransformer, blackWhiteMaskColorspace, (byte)(opacity * 255.0 + 0.5));
						}
						else
						{
							imageMaskRenderer = new SolutionConverter(image.Mask, null, blackWhiteMaskColorspace, (byte)(opacity * 255.0 + 0.5));
						}

						break;

					case 8:

						if (tileWidth <= image.Mask.Width && tileHeight <= image.Mask.Height || image.Mask.Interpolate)
						{
							var boolTransformer = new ProcessStream();
							boolTransformer.RegisterComponent(new BookmarkSerializer(), true);

							imageMaskRenderer = new DeviceSettings(image.Mask, null, boolTransformer, (byte)(opacity * 255.0 + 0.5));
						}
						else
						{
							imageMaskRenderer = new ControlHelper(image.Mask, null, (byte)(opacity * 255.0 + 0.5));
						}

						break;
				}
			}

			var scalingMode = PdfRendererImageScalingMode.Bicubic;

			// The main image's mode depends on the image's own size, independently of the choice
			// made for the mask above.
			if (tileWidth <= image.Width && tileHeight <= image.Height)
			{ scalingMode = rendererOptions.TransparentImageDownscalingMode; }
			else
			{ scalingMode = rendererOptions.TransparentImageUpscalingMode; }

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					// The NearestNeighbour renderer does not receive the mask renderer, although
					// EditDisk still gets it as the background renderer.
					mainRenderer = new MenuInvoker(image, null, (byte)(opacity * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					mainRenderer = new GroupDesigner(image, null, (byte)(opacity * 255.0 + 0.5), imageMaskRenderer);
					break;
				case PdfRendererImageScalingMode.Bicubic:
					var boolTransformer = new ProcessStream();
					boolTransformer.RegisterComponent(new BookmarkSerializer(), true);

					mainRenderer = new SolutionEventArgs(image, null, boolTransformer, (byte)(opacity * 255.0 + 0.5), imageMaskRenderer);
					break;
			}

			EditDisk(mainRenderer, imageMaskRenderer, nonZeroWindingRule);
		}

		/// <summary>
		/// Draws an image with renderers that take no lookup table, choosing the mode from the
		/// Indexed scaling options. DeviceSettings, used here for Bicubic, also serves 8-bit masks
		/// in SearchClient.
		/// </summary>
		internal void UncheckComponent(PdfVisualImage image, double opacity, bool nonZeroWindingRule, PdfRendererImageOptions rendererOptions)
		{
			int tileWidth;
			int tileHeight;

			ExitOptions(out tileWidth, out tileHeight);

			ActivityQueue mainRenderer = null;

			var scalingMode = PdfRendererImageScalingMode.Bicubic;

			if (tileWidth <= image.Width && tileHeight <= image.Height)
			{ scalingMode = rendererOptions.IndexedImageDownscalingMode; }
			else
			{ scalingMode = rendererOptions.IndexedImageUpscalingMode; }

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					mainRenderer = new ControlHelper(image, null, (byte)(opacity * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					mainRenderer = new NetworkSerializer(image, null, (byte)(opacity * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					var boolTransformer = new ProcessStream();
					boolTransformer.RegisterComponent(new BookmarkSerializer(), true);

					mainRenderer = new DeviceSettings(image, null, boolTransformer, (byte)(opacity * 255.0 + 0.5));
					break;
			}

			EditDisk(mainRenderer, null, nonZeroWindingRule);
		}

		/// <summary>
		/// Draws an image with the Indexed scaling options. Every renderer chosen here receives
		/// lookupData together with the opacity byte.
		/// </summary>
		internal void ReplaceView(PdfVisualImage image, byte[] lookupData, double opacity, bool nonZeroWindingRule, PdfRendererImageOptions rendererOptions)
		{
			int tileWidth;
			int tileHeight;

			ExitOptions(out tileWidth, out tileHeight);

			ActivityQueue mainRenderer = null;

			var scalingMode = PdfRendererImageScalingMode.Bicubic;

			if (tileWidth <= image.Width && tileHeight <= image.Height)
			{ scalingMode = rendererOptions.IndexedImageDownscalingMode; }
			else
			{ scalingMode = rendererOptions.IndexedImageUpscalingMode; }

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					mainRenderer = new SolutionConverter(image, null, lookupData, (byte)(opacity * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					mainRenderer = new Database(image, null, lookupData, (byte)(opacity * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					var boolTransformer = new ProcessStream();
					boolTransformer.RegisterComponent(new BookmarkSerializer(), true);

					mainRenderer = new ConfigStack(image, null, boolTransformer, lookupData, (byte)(opacity * 255.0 + 0.5));
					break;
			}

			EditDisk(mainRenderer, null, nonZeroWindingRule);
		}

		/// <summary>
		/// Draws an image with the BlackWhite scaling options, passing zeroColorspaceColor as each
		/// renderer's table. NearestNeighbour and Bilinear use the same renderer types as
		/// ReplaceView, and Bicubic uses TemplateFactory.
		/// </summary>
		internal void DeployTeltanex(PdfVisualImage image, byte[] zeroColorspaceColor, double opacity, bool nonZeroWindingRule, PdfRendererImageOptions rendererOptions)
		{
			int tileWidth;
			int tileHeight;

			ExitOptions(out tileWidth, out tileHeight);

			ActivityQueue mainRenderer = null;

			var scalingMode = PdfRendererImageScalingMode.Bicubic;

			if (tileWidth <= image.Width && tileHeight <= image.Height)
			{ scalingMode = rendererOptions.BlackWhiteImageDownscalingMode; }
			else
			{ scalingMode = rendererOptions.BlackWhiteImageUpscalingMode; }

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					mainRenderer = new SolutionConverter(image, null, zeroColorspaceColor, (byte)(opacity * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					mainRenderer = new Database(image, null, zeroColorspaceColor, (byte)(opacity * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					var boolTransformer = new ProcessStream();
					boolTransformer.RegisterComponent(new BookmarkSerializer(), true);

					mainRenderer = new TemplateFactory(image, null, boolTransformer, zeroColorspaceColor, (byte)(opacity * 255.0 + 0.5));
					break;
			}

			EditDisk(mainRenderer, null, nonZeroWindingRule);
		}

		/// <summary>
		/// Copies the whole source surface, starting at its bounds origin, to dstX and dstY with no
		/// mask and a blend argument of 0.
		/// </summary>
		internal void GeneratePlugin(PdfRenderingSurface srcRenderingSurface, int dstX, int dstY)
		{
			GeneratePlugin(srcRenderingSurface, srcRenderingSurface.Bounds.X1, srcRenderingSurface.Bounds.Y1, srcRenderingSurface.Width, srcRenderingSurface.Height, dstX, dstY, null, 0);
		}

		/// <summary>
		/// Copies a source rectangle onto the target through the top state's blend renderer; the
		/// mask and blendMode go unchanged to OpenImage. The clip box is not consulted here.
		/// </summary>
		internal void GeneratePlugin(PdfRenderingSurface srcRenderingSurface, int srcX, int srcY, int width, int height, int dstX, int dstY, IMaskRenderingSurface srcRasterMask, int blendMode)
		{
			var targetRenderingSurface = renderingSurface.ListControl(deviceType);
			var groupData = activityStack.Peek();

			targetRenderingSurface.idPosition = rasterRenderers[(int)groupData.previousReason];
			targetRenderingSurface.OpenImage(srcRenderingSurface, srcX, srcY, width, height, dstX, dstY, srcRasterMask, blendMode);
		}

		/// <summary>
		/// Fills the current clip box with a tiling pattern. It works out which tile indices can
		/// touch the box and copies each visible tile into a temporary surface of the box's size
		/// through a nested instance. It then applies alpha to the group mask and composites the
		/// buffer at the box's corner.
		/// </summary>
		internal void SearchStream(GraphicPattern pattern, double alpha)
		{
			var groupData = activityStack.Peek();

			// A clip box with no width or height leaves nothing to fill, and returning here also
			// skips creating an empty buffer.
			if (groupData.wrapperHandle.handlerID.Width == 0 || groupData.wrapperHandle.handlerID.Height == 0)
			{
				return;
			}

			var bBox = groupData.wrapperHandle.handlerID;

			var tileRenderingSurface = pattern.Tile;

			// Mapping from pattern space to group-buffer pixels: invMatrix combined with the
			// pattern's own matrix.
			var patternToGroup = new PdfMatrix(invMatrix);
			patternToGroup.Multiply(pattern.Matrix);

			// repeatX holds when the tile box starts at the origin, is exactly one step wide and
			// tall, and the mapping is a pure scale or a 90-degree rotation. Tiles then sit on a
			// regular pixel grid, so the index range below can be widened with integer arithmetic.
			var repeatX = pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (patternToGroup.IsScaled() || patternToGroup.Is90Rotated());

			var transformedPatternBBox = patternToGroup.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			var stepWidth = transformedPatternBBox[2] - transformedPatternBBox[0];
			var stepHeight = transformedPatternBBox[3] - transformedPatternBBox[1];

			// Truncated to int and raised to at least 1, because the widening below divides by
			// these sizes; for example, a step of 0.6 pixels gives 1.
			int tileWidth = (int)stepWidth;
			int tileHeight = (int)stepHeight;

			if (tileWidth == 0) { tileWidth = 1; }
			if (tileHeight == 0) { tileHeight = 1; }

			// calculate bounding box in pattern space

			var patternToGroupInv = new PdfMatrix(patternToGroup);
			patternToGroupInv.Invert();

			// The clip box mapped back into pattern space, so that the loop bounds can be counted
			// in XStep and YStep units.
			var bBoxPattern = patternToGroupInv.TransformRectangle(bBox.X1, bBox.Y1, bBox.X2, bBox.Y2);

			// The range covers every index whose tile box can overlap the clip box. For example, a
			// clip of 0 to 100, a Bbox of 0 to 10 and XStep 10 give floor(-10/10) = -1 through
			// ceil(100/10) = 10.
			var loopx1 = (int)Math.Floor((bBoxPattern[0] - pattern.Bbox[2]) / pattern.XStep);
			var loopx2 = (int)Math.Ceiling((bBoxPattern[2] - pattern.Bbox[0]) / pattern.XStep);
			var loopy1 = (int)Math.Floor((bBoxPattern[1] - pattern.Bbox[3]) / pattern.YStep);
			var loopy2 = (int)Math.Ceiling((bBoxPattern[3] - pattern.Bbox[1]) / pattern.YStep);

			if (repeatX)
			{
				var patternOriginX = (int)(patternToGroup.TX + 0.5);
				var patternOriginY = (int)(patternToGroup.TY + 0.5);

				// C# integer division truncates toward zero, so one tile is subtracted first when
				// the edge lies before the origin, which makes the result round down. For example,
				// X1 = 0, origin 25 and tile width 10 give -25 - 10 = -35, and -35 / 10 = -3,
				// matching floor(-2.5).
				var patternStartGroupX = bBox.X1 - patternOriginX;

				if (bBox.X1 < patternOriginX)
				{ patternStartGroupX -= tileWidth; }

				var k0 = patternStartGroupX / tileWidth;

				if (k0 < loopx1) { loopx1 = k0; }

				var patternEndGroupX = bBox.X2 - patternOriginX;

				// The end edges use <=, so an end edge lying exactly on the origin is also stepped
				// back one tile.
				if (bBox.X2 <= patternOriginX)
				{ patternEndGroupX -= tileWidth; }

				var k1 = patternEndGroupX / tileWidth;

				if (k1 > loopx2) { loopx2 = k1; }

				var patternStartGroupY = bBox.Y1 - patternOriginY;

				if (bBox.Y1 < patternOriginY)
				{ patternStartGroupY -= tileHeight; }

				var k2 = patternStartGroupY / tileHeight;

				if (k2 < loopy1) { loopy1 = k2; }

				var patternEndGroupY = bBox.Y2 - patternOriginY;

				if (bBox.Y2 <= patternOriginY)
				{ patternEndGroupY -= tileHeight; }

				var k3 = patternEndGroupY / tileHeight;

				if (k3 > loopy2) { loopy2 = k3; }
			}

			// Offset of the transformed tile box's corner from the translation; the non-repeat
			// branch adds it to each transformed tile origin.
			var shiftX = transformedPatternBBox[0] - patternToGroup.TX;
			var shiftY = transformedPatternBBox[1] - patternToGroup.TY;

			// create temporary rendering surface and render pattern to the temporary surface

			var groupBuffer = renderingSurface.CreateCompatibleSurface(0, 0, bBox.Width, bBox.Height);

			// The nested instance starts with a base state covering the buffer and no mask, so
			// tiles are copied unmasked; the group mask is applied once, in the final composite.
			var groupImageData = new DockingPaneManager(groupBuffer, this.deviceType, this.surfaceMode, scanlineRenderer.handlerID);

			// A nonzero ArgbFill is applied to the tile with SetColorForOpaquePixels before any
			// copy.
			if (pattern.ArgbFill != 0)
			{
				tileRenderingSurface.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			// If the first tile starts to the right of the box's left edge, one more index to the
			// left is taken so that the gap is covered; the top edge gets the same treatment
			// below.
			var tileX = (int)(patternToGroup.TX + loopx1 * stepWidth + 0.5) - bBox.X1;

			if (tileX > 0)
			{
				loopx1--;
			}

			var tileY = (int)(patternToGroup.TY + loopy1 * stepHeight + 0.5) - bBox.Y1;

			if (tileY > 0)
			{
				loopy1--;
			}

			// The top state's mask is used only in the final composite; alpha reaches the output
			// only through it, so with no mask alpha has no effect.
			var groupMask = groupData.wrapperHandle.wrapperHandle;

			if (repeatX)
			{
				for (var x = loopx1; x <= loopx2; x++)
				{
					// Tile position in buffer pixels, rounded to the nearest value. A tile is
					// skipped when its right edge falls below 0 or when it starts at or past the
					// buffer's width.
					tileX = (int)(patternToGroup.TX + x * stepWidth + 0.5) - bBox.X1;

					if (tileX + pattern.Tile.Bounds.Width >= 0)
					{
						if (tileX < bBox.Width)
						{
							var srcTileX = 0;
							var dstTileX = 0;
							var rTileWidth = 0;

							// A tile hanging over the left edge is copied from srcTileX inward and
							// narrowed; for example, tileX = -3 with a 10-pixel tile copies 7
							// columns starting at column 3 into column 0.
							if (tileX < 0)
							{
								srcTileX = -tileX;
								dstTileX = 0;
								rTileWidth = pattern.Tile.Bounds.Width + tileX;
							}
							else
							{
								srcTileX = 0;
								dstTileX = tileX;
								rTileWidth = pattern.Tile.Bounds.Width;
							}

							// Then trimmed at the right; for example, dstTileX = 95 with width 10
							// in a 100-pixel buffer copies 5 columns.
							if (dstTileX + rTileWidth > bBox.Width)
							{
								rTileWidth = bBox.Width - dstTileX;
							}

							for (var y = loopy1; y <= loopy2; y++)
							{
								// Rows are placed, skipped and trimmed the same way as columns,
								// using the tile's height.
								tileY = (int)(patternToGroup.TY + y * stepHeight + 0.5) - bBox.Y1;

								if (tileY + pattern.Tile.Bounds.Height >= 0)
								{
									if (tileY < bBox.Height)
									{
										var srcTileY = 0;
										var dstTileY = 0;
										var rTileHeight = 0;

										if (tileY < 0)
										{
											srcTileY = -tileY;
											dstTileY = 0;
											rTileHeight = pattern.Tile.Bounds.Height - srcTileY;
										}
										else
										{
											srcTileY = 0;
											dstTileY = tileY;
											rTileHeight = pattern.Tile.Bounds.Height;
										}

										if (dstTileY + rTileHeight > bBox.Height)
										{
											rTileHeight = bBox.Height - dstTileY;
										}

										groupImageData.GeneratePlugin(tileRenderingSurface, srcTileX, srcTileY, rTileWidth, rTileHeight, dstTileX, dstTileY, null, 0);
									}
								}
							}
						}
					}
				}
			}
			else
			{
				for (var x = loopx1; x <= loopx2; x++)
				{
					for (var y = loopy1; y <= loopy2; y++)
					{
						// Without repeatX, each tile origin is transformed separately, shifted to
						// the box corner and rounded. Tiles under other matrices, or whose box
						// differs from one step, therefore land where the matrix puts them.
						var transformedPatternX = x * pattern.XStep;
						var transformedPatternY = y * pattern.YStep;

						patternToGroup.TransformPoint(ref transformedPatternX, ref transformedPatternY);

						tileX = (int)(transformedPatternX + shiftX + 0.5) - bBox.X1;

						// This branch measures tiles with Tile.Width and Tile.Height, while the
						// repeatX branch uses Tile.Bounds.
						if (tileX + pattern.Tile.Width >= 0)
						{
							if (tileX < bBox.Width)
							{
								tileY = (int)(transformedPatternY + shiftY + 0.5) - bBox.Y1;

								if (tileY + pattern.Tile.Height >= 0 && tileY < bBox.Height)
								{
									var srcTileX = 0;
									var dstTileX = 0;
									var rTileWidth = 0;

									if (tileX < 0)
									{
										srcTileX = -tileX;
										dstTileX = 0;
										rTileWidth = pattern.Tile.Width + tileX;
									}
									else
									{
										srcTileX = 0;
										dstTileX = tileX;
										rTileWidth = pattern.Tile.Width;
									}

									if (dstTileX + rTileWidth > bBox.Width)
									{
										rTileWidth = bBox.Width - dstTileX;
									}

									var srcTileY = 0;
									var dstTileY = 0;
									var rTileHeight = 0;

									if (tileY < 0)
									{
										srcTileY = -tileY;
										dstTileY = 0;
										rTileHeight = pattern.Tile.Height - srcTileY;
									}
									else
									{
										srcTileY = 0;
										dstTileY = tileY;
										rTileHeight = pattern.Tile.Height;
									}

									if (dstTileY + rTileHeight > bBox.Height)
									{
										rTileHeight = bBox.Height - dstTileY;
									}

									groupImageData.GeneratePlugin(tileRenderingSurface, srcTileX, srcTileY, rTileWidth, rTileHeight, dstTileX, dstTileY, null, 0);
								}
							}
						}
					}
				}
			}

			if (groupMask != null)
			{
				// For example, an alpha of 0.5 becomes 128 on the mask.
				groupMask.Adjust((byte)(255.0 * alpha + 0.5));
			}

			//render temporary rendering surface to drawing surface using group matrix and soft mask and (blend mode fixed to bNormal)

			GeneratePlugin(groupBuffer, 0, 0, groupBuffer.Width, groupBuffer.Height, bBox.X1, bBox.Y1, groupMask, 0);
		}

		/// <summary>
		/// Same tiling fill as SearchStream, except that the box mapped into pattern space for the
		/// loop bounds starts at 0,0; every other step matches SearchStream.
		/// </summary>
		internal void DisconnectTreeNode(GraphicPattern pattern, double alpha)
		{
			var groupData = activityStack.Peek();

			if (groupData.wrapperHandle.handlerID.Width == 0 || groupData.wrapperHandle.handlerID.Height == 0)
			{
				return;
			}

			var bBox = groupData.wrapperHandle.handlerID;

			var tileRenderingSurface = pattern.Tile;

			var patternToGroup = new PdfMatrix(invMatrix);
			patternToGroup.Multiply(pattern.Matrix);

			var repeatX = pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (patternToGroup.IsScaled() || patternToGroup.Is90Rotated());

			var transformedPatternBBox = patternToGroup.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double stepWidth = transformedPatternBBox[2] - transformedPatternBBox[0];
			double stepHeight = transformedPatternBBox[3] - transformedPatternBBox[1];

			int tileWidth = (int)stepWidth;
			int tileHeight = (int)stepHeight;

			if (tileWidth == 0) { tileWidth = 1; }
			if (tileHeight == 0) { tileHeight = 1; }

			// calculate bounding box in pattern space

			var patternToGroupInv = new PdfMatrix(patternToGroup);
			patternToGroupInv.Invert();

			// Unlike SearchStream, the group box is taken from 0,0 here. Tile positions below are
			// offset by bBox.X1 and bBox.Y1, so tile coordinates are group-buffer coordinates.
			var bBoxPattern = patternToGroupInv.TransformRectangle(0, 0, bBox.X2, bBox.Y2);

			// Because the box starts at 0,0, the index range can also include tiles between the
			// surface origin and the clip box; the offset tests below skip those tiles.
			var loopx1 = (int)Math.Floor((bBoxPattern[0] - pattern.Bbox[2]) / pattern.XStep);
			var loopx2 = (int)Math.Ceiling((bBoxPattern[2] - pattern.Bbox[0]) / pattern.XStep);
			var loopy1 = (int)Math.Floor((bBoxPattern[1] - pattern.Bbox[3]) / pattern.YStep);
			var loopy2 = (int)Math.Ceiling((bBoxPattern[3] - pattern.Bbox[1]) / pattern.YStep);

			if (repeatX)
			{
				var patternOriginX = (int)(patternToGroup.TX + 0.5);
				var patternOriginY = (int)(patternToGroup.TY + 0.5);

				var patternStartGroupX = bBox.X1 - patternOriginX;

				if (bBox.X1 < patternOriginX)
				{ patternStartGroupX -= tileWidth; }

				var k0 = patternStartGroupX / tileWidth;

				if (k0 < loopx1) { loopx1 = k0; }

				var patternEndGroupX = bBox.X2 - patternOriginX;

				if (bBox.X2 <= patternOriginX)
				{ patternEndGroupX -= tileWidth; }

				var k1 = patternEndGroupX / tileWidth;

				if (k1 > loopx2) { loopx2 = k1; }

				var patternStartGroupY = bBox.Y1 - patternOriginY;

				if (bBox.Y1 < patternOriginY)
				{ patternStartGroupY -= tileHeight; }

				var k2 = patternStartGroupY / tileHeight;

				if (k2 < loopy1) { loopy1 = k2; }

				var patternEndGroupY = bBox.Y2 - patternOriginY;

				if (bBox.Y2 <= patternOriginY)
				{ patternEndGroupY -= tileHeight; }

				var k3 = patternEndGroupY / tileHeight;

				if (k3 > loopy2) { loopy2 = k3; }
			}

			var shiftX = transformedPatternBBox[0] - patternToGroup.TX;
			var shiftY = transformedPatternBBox[1] - patternToGroup.TY;

			// create temporary rendering surface and render pattern to the temporary surface

			var groupBuffer = renderingSurface.CreateCompatibleSurface(0, 0, bBox.Width, bBox.Height);

			// Tiles are copied in buffer coordinates and the whole buffer is composited at
			// bBox.X1, bBox.Y1, as in SearchStream.
			var groupImageData = new DockingPaneManager(groupBuffer, this.deviceType, this.surfaceMode, scanlineRenderer.handlerID);

			if (pattern.ArgbFill != 0)
			{
				tileRenderingSurface.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			var tileX = (int)(patternToGroup.TX + loopx1 * stepWidth + 0.5) - bBox.X1;

			if (tileX > 0)
			{
				loopx1--;
			}

			var tileY = (int)(patternToGroup.TY + loopy1 * stepHeight + 0.5) - bBox.Y1;

			if (tileY > 0)
			{
				loopy1--;
			}

			// As in SearchStream, alpha reaches the output only through this mask.
			var groupMask = groupData.wrapperHandle.wrapperHandle;

			if (repeatX)
			{
				for (var x = loopx1; x <= loopx2; x++)
				{
					// Tiles whose right edge falls below 0 after subtracting bBox.X1 are skipped,
					// including those the wider range above added.
					tileX = (int)(patternToGroup.TX + x * stepWidth + 0.5) - bBox.X1;

					if (tileX + pattern.Tile.Bounds.Width >= 0)
					{
						if (tileX < bBox.Width)
						{
							var srcTileX = 0;
							var dstTileX = 0;
							var rTileWidth = 0;

							if (tileX < 0)
							{
								srcTileX = -tileX;
								dstTileX = 0;
								rTileWidth = pattern.Tile.Bounds.Width + tileX;
							}
							else
							{
								srcTileX = 0;
								dstTileX = tileX;
								rTileWidth = pattern.Tile.Bounds.Width;
							}

							if (dstTileX + rTileWidth > bBox.Width)
							{
								rTileWidth = bBox.Width - dstTileX;
							}

							for (var y = loopy1; y <= loopy2; y++)
							{
								tileY = (int)(patternToGroup.TY + y * stepHeight + 0.5) - bBox.Y1;

								if (tileY + pattern.Tile.Bounds.Height >= 0)
								{
									if (tileY < bBox.Height)
									{
										var srcTileY = 0;
										var dstTileY = 0;
										var rTileHeight = 0;

										if (tileY < 0)
										{
											srcTileY = -tileY;
											dstTileY = 0;
											rTileHeight = pattern.Tile.Bounds.Height - srcTileY;
										}
										else
										{
											srcTileY = 0;
											dstTileY = tileY;
											rTileHeight = pattern.Tile.Bounds.Height;
										}

										if (dstTileY + rTileHeight > bBox.Height)
										{
											rTileHeight = bBox.Height - dstTileY;
										}

										groupImageData.GeneratePlugin(tileRenderingSurface, srcTileX, srcTileY, rTileWidth, rTileHeight, dstTileX, dstTileY, null, 0);
									}
								}
							}
						}
					}
				}
			}
			else
			{
				for (var x = loopx1; x <= loopx2; x++)
				{
					for (var y = loopy1; y <= loopy2; y++)
					{
						var transformedPatternX = x * pattern.XStep;
						var transformedPatternY = y * pattern.YStep;

						patternToGroup.TransformPoint(ref transformedPatternX, ref transformedPatternY);

						tileX = (int)(transformedPatternX + shiftX + 0.5) - bBox.X1;

						if (tileX + pattern.Tile.Width >= 0)
						{
							if (tileX < bBox.Width)
							{
								tileY = (int)(transformedPatternY + shiftY + 0.5) - bBox.Y1;

								if (tileY + pattern.Tile.Height >= 0 && tileY < bBox.Height)
								{
									var srcTileX = 0;
									var dstTileX = 0;
									var rTileWidth = 0;

									if (tileX < 0)
									{
										srcTileX = -tileX;
										dstTileX = 0;
										rTileWidth = pattern.Tile.Width + tileX;
									}
									else
									{
										srcTileX = 0;
										dstTileX = tileX;
										rTileWidth = pattern.Tile.Width;
									}

									if (dstTileX + rTileWidth > bBox.Width)
									{
										rTileWidth = bBox.Width - dstTileX;
									}

									var srcTileY = 0;
									var dstTileY = 0;
									var rTileHeight = 0;

									if (tileY < 0)
									{
										srcTileY = -tileY;
										dstTileY = 0;
										rTileHeight = pattern.Tile.Height - srcTileY;
									}
									else
									{
										srcTileY = 0;
										dstTileY = tileY;
										rTileHeight = pattern.Tile.Height;
									}

									if (dstTileY + rTileHeight > bBox.Height)
									{
										rTileHeight = bBox.Height - dstTileY;
									}

									groupImageData.GeneratePlugin(tileRenderingSurface, srcTileX, srcTileY, rTileWidth, rTileHeight, dstTileX, dstTileY, null, 0);
								}
							}
						}
					}
				}
			}

			if (groupMask != null)
			{
				groupMask.Adjust((byte)(255.0 * alpha + 0.5));
			}

			//render temporary rendering surface to drawing surface using group matrix and soft mask and (blend mode fixed to bNormal)

			GeneratePlugin(groupBuffer, 0, 0, groupBuffer.Width, groupBuffer.Height, bBox.X1, bBox.Y1, groupMask, 0);
		}

		#endregion
	}
}
