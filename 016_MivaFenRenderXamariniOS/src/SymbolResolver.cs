/*
 * Draws paths, clip regions, images and tiling patterns onto a PdfRenderingSurface, and keeps a
 * stack of graphics contexts. Each context holds a clip box, an optional clip mask and a blend
 * mode. OpenPath pushes a context, DetachActivator pops one, and every drawing method reads the
 * top one. Stroke, fill, clip and image calls share one set of helper objects, so each call resets
 * them first. The call then feeds the path through the current matrix to logID and rootNames,
 * bounded by the clip box, and passes the result with a renderer chosen by blend mode to
 * lineHandle. Patterns are tiled by a second resolver onto a clip-sized offscreen surface, and
 * that surface is then composited back.
 */
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Content;
using MivaFen.Core;
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// One instance draws to one target surface. The pattern methods create a second instance for
	/// an offscreen surface and pass it the same integer settings.
	/// </summary>
	internal class SymbolResolver
	{
		/// <summary>
		/// Passed to the target's DetachActivator whenever a renderer is fetched, and forwarded to
		/// the resolvers that the pattern methods create.
		/// </summary>
		private int nodeInitialized;
		/// <summary>
		/// Given to BuildFile on the target in the constructor and on each clip mask created in
		/// ProcessNetwork, so new masks get the same setting as the target.
		/// </summary>
		private int nextData;
		private object childId;
		/// <summary>
		/// Current transform for paths, line widths and images. CopyPartition rebuilds it from
		/// containerSet and a given matrix.
		/// </summary>
		private PdfMatrix sessionLength;
		/// <summary>
		/// Base matrix set by DisposeServer and returned by NavigateForm. CopyPartition reads it.
		/// </summary>
		private PdfMatrix containerSet;
		/// <summary>
		/// Set by HideTextFile. DisconnectSolution and Deploy start their pattern matrix from it.
		/// </summary>
		private PdfMatrix syncObjectSet;

		/// <summary>
		/// Context stack. The bottom entry is pushed by the constructor and clips to the whole
		/// target, and DetachActivator never pops it.
		/// </summary>
		private Stack<ContextTable> userDataHeader;
		/// <summary>
		/// Indexed by the integer value of the top context's blend mode. The chosen entry becomes
		/// the renderer's syncObjectSet before drawing.
		/// </summary>
		private FileScope[] valuesEnabled;

		/// <summary>
		/// Settings object reused by every draw call. Each call overwrites its color, mask binding
		/// and antialias fields before passing it to lineHandle.
		/// </summary>
		private EditorLayout parentCancel;
		/// <summary>
		/// Reused for binding the top context's mask to its clip box before parentCancel refers to
		/// it.
		/// </summary>
		private StreamSet parentAddress;

		/// <summary>
		/// filterAvailable, valuesList and childNames are reset by ResolveServer at the start of
		/// each path or image draw.
		/// </summary>
		private ResourceManager filterAvailable;
		private GroupEventArgs parentSession;
		private MemoryLayout valuesList;

		/// <summary>
		/// childNames is passed to logID when the path is fed in. logID works with valuesList, and
		/// rootNames is built over parentSession.
		/// </summary>
		private QueueEditor childNames;
		private ServerEditor logID;
		private StreamResolver rootNames;

		/// <summary>
		/// Performs the final draw through NavigateProcess or DisconnectForm. Its nodeInitialized
		/// array is handed on to pattern resolvers.
		/// </summary>
		private PageStack lineHandle;
		/// <summary>
		/// Masks popped by DetachActivator are handed back to this object, and ProcessNetwork asks
		/// it for a mask of the needed size before creating one.
		/// </summary>
		private TreeNodeType userDataInstance;

		/// <summary>
		/// Target surface for every draw, clear and composite.
		/// </summary>
		private PdfRenderingSurface currentCancel;

		/// <summary>
		/// Parameter names shadow the fields. The surface becomes currentCancel, the nextData
		/// argument is stored in the field nodeInitialized, the childId argument in the field
		/// nextData, and the int array goes only to PageStack.
		/// </summary>
		internal SymbolResolver(PdfRenderingSurface nodeInitialized, int nextData, int childId, int[] sessionLength)
		{
			this.currentCancel = nodeInitialized;
			this.nodeInitialized = nextData;
			this.nextData = childId;

			this.sessionLength = new PdfMatrix();
			containerSet = new PdfMatrix();
			syncObjectSet = new PdfMatrix();

			parentCancel = new EditorLayout();
			filterAvailable = new ResourceManager();
			parentSession = new GroupEventArgs(filterAvailable);
			valuesList = new MemoryLayout();

			childNames = new QueueEditor();
			logID = new ServerEditor(1, valuesList);
			rootNames = new StreamResolver(parentSession);

			// Here sessionLength is the int array parameter, not the matrix field.
			lineHandle = new PageStack(sessionLength);
			parentAddress = new StreamSet();
			userDataInstance = new TreeNodeType();
			userDataHeader = new Stack<ContextTable>();

			// BuildFile receives the childId argument, the same value kept in the field nextData
			// for later masks.
			nodeInitialized.BuildFile(childId);

			// Both boxes start as the full surface. The nodeInitialized box is the clip box that
			// every drawing method reads from the top context.
			ImageContext state = new ImageContext();
			state.sessionLength = new BoundingBox(nodeInitialized.Bounds);
			state.nodeInitialized = new BoundingBox(nodeInitialized.Bounds);

			ContextTable context = new ContextTable();
			context.nextData = state;
			userDataHeader.Push(context);

			// The array has 16 slots. Slot 0 and slots 13 to 15 hold ControlFactory instances, and
			// slots 1 to 12 each hold a different type.
			this.valuesEnabled = new FileScope[16];
			valuesEnabled[0] = new ControlFactory();
			valuesEnabled[1] = new ImageList();
			valuesEnabled[2] = new ActivatorEventArgs();
			valuesEnabled[3] = new TreeNode();
			valuesEnabled[4] = new EditorSettings();
			valuesEnabled[5] = new NetworkConverter();
			valuesEnabled[6] = new StreamAttribute();
			valuesEnabled[7] = new ResourceService();
			valuesEnabled[8] = new DatabaseService();
			valuesEnabled[9] = new EditorEditor();
			valuesEnabled[10] = new DialogAttribute();
			valuesEnabled[11] = new DockingPaneOptions();
			valuesEnabled[12] = new ComponentDesigner();
			valuesEnabled[13] = new ControlFactory();
			valuesEnabled[14] = new ControlFactory();
			valuesEnabled[15] = new ControlFactory();
		}

		internal object ConnectDeployment
		{
			get
			{
				return childId;
			}
			set
			{
				childId = value;
			}
		}

		internal PdfMatrix NavigateForm
		{
			get
			{
				return containerSet;
			}
		}

		internal PdfRenderingSurface InsertWindow
		{
			get
			{
				return currentCancel;
			}
		}

		/// <summary>
		/// Returns the top context's mask surface. It can be null, and the draw calls check for
		/// that before binding it to the clip box.
		/// </summary>
		internal IMaskRenderingSurface ViewTreeNode()
		{
			return userDataHeader.Peek().nextData.nextData;
		}

		/// <summary>
		/// UpdateFrom reloads the current transform from containerSet before multiplying. Two calls
		/// with the same globalMatrix therefore give the same result rather than stacking.
		/// </summary>
		internal void CopyPartition(PdfMatrix globalMatrix)
		{
			sessionLength.UpdateFrom(containerSet);
			sessionLength.Multiply(globalMatrix);
		}

		/// <summary>
		/// Only the base changes here. sessionLength keeps its value until CopyPartition runs
		/// again.
		/// </summary>
		internal void DisposeServer(PdfMatrix containerSet)
		{
			this.containerSet = new PdfMatrix(containerSet);
		}

		internal void HideTextFile(PdfMatrix  syncObjectSet)
		{
			this.syncObjectSet = new PdfMatrix(syncObjectSet);
		}

		/// <summary>
		/// Writes the top context's clip box into the ref arguments as left, top, width and height.
		/// Their incoming values are not read.
		/// </summary>
		internal void SortContext(ref int nodeInitialized, ref int nextData, ref int childId, ref int sessionLength)
		{
			ContextTable context = userDataHeader.Peek();
			nodeInitialized = context.nextData.nodeInitialized.X1;
			nextData = context.nextData.nodeInitialized.Y1;
			childId = context.nextData.nodeInitialized.Width;
			sessionLength = context.nextData.nodeInitialized.Height;
		}

		/// <summary>
		/// Clears the whole target with the given color. Neither the clip box nor the mask is
		/// consulted.
		/// </summary>
		internal void ReduceOutline(byte r, byte g, byte b, byte a)
		{
			currentCancel.Clear(r, g, b, a);
		}

		/// <summary>
		/// Pushes a copy of the current context, tagged with the given name.
		/// </summary>
		/// <param name="nodeInitialized">Name of the pushed context.</param>
		internal void OpenPath(string nodeInitialized)
		{
			// The name set here is what DetachActivator compares against when it pops by name.
			ContextTable newContext = new ContextTable(userDataHeader.Peek());
			newContext.nodeInitialized = nodeInitialized;
			userDataHeader.Push(newContext);
		}

		/// <summary>
		/// The blend mode is later cast to int to index valuesEnabled, which has 16 slots, numbered
		/// 0 to 15.
		/// </summary>
		internal void RemoveCommand(PdfBlendMode nodeInitialized)
		{
			userDataHeader.Peek().childId = nodeInitialized;
		}

		internal PdfBlendMode ReplaceStub()
		{
			return userDataHeader.Peek().childId;
		}

		internal void DetachActivator(string nodeInitialized)
		{
			// The root context is never popped. With a name, contexts are popped until one with
			// that name has come off or only the root remains. With null, exactly one is popped.
			// For example, with a stack of root, A, B, C and the name A, the loop pops C, then B,
			// then A.
			if (userDataHeader.Count <= 1)
				return;

			ContextTable poppedContext;
			if (nodeInitialized != null)
			{
				do
				{
					poppedContext = userDataHeader.Pop();
				}
				while (poppedContext.nodeInitialized != nodeInitialized && userDataHeader.Count > 1);
			}
			else
			{
				poppedContext = userDataHeader.Pop();
			}
			// The popped clip mask is cleared and handed back only when the context below does not
			// share it; a shared mask is still in use below and must stay intact, the root's too.
			if (poppedContext.nextData.childId != null)
			{
				if (poppedContext.nextData.childId != userDataHeader.Peek().nextData.childId)
				{
					PdfRenderingSurface renderingSurface = poppedContext.nextData.childId as PdfRenderingSurface;
					renderingSurface.Clear(0);
					userDataInstance.DisconnectForm(poppedContext.nextData.childId);
				}
			}
		}

		/// <summary>
		/// Strokes a path in a solid color. The four resets come first because these helpers are
		/// fields shared by every draw call and still hold the previous call's data.
		/// </summary>
		internal void AttachIcon(GraphicPath path, StrokeContext stroke, bool antialias, byte[] color)
		{
			filterAvailable.ResolveServer();
			valuesList.ResolveServer();
			childNames.ResolveServer();
			rootNames.InsertWindow();

			// OrderForm gets the line expansion of the current matrix, raised to at least 1. For
			// an expansion of 0.5 it gets 1, and for 3 it gets 3.
			double expansion = sessionLength.Expansion;
			if (expansion < 1)
			{
				expansion = 1;
			}
			logID.OrderForm(expansion);
			logID.CopyPartition(path, false, childNames);

			ContextTable context = userDataHeader.Peek();
			// Rasterization is limited to the top context's clip box, given as its two corners.
			rootNames.ViewTreeNode(context.nextData.nodeInitialized.X1, context.nextData.nodeInitialized.Y1, context.nextData.nodeInitialized.X2, context.nextData.nodeInitialized.Y2);
			// The line scale returned here is the one passed to NavigateProcess below.
			double lineScale = rootNames.SelectVector(logID, stroke, sessionLength, 1, false, antialias);

			// The input is ordered red, green, blue, alpha, and is packed as alpha, red, green,
			// blue. For color {255, 0, 0, 128} the result is 0x80FF0000.
			int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
			PaneConverter renderer = currentCancel.DetachActivator(nodeInitialized);
			parentCancel.parentSession = renderer.BatchBuildTreeNode(argb);
			// The renderer's blend setting comes from valuesEnabled at the top context's blend
			// mode, as in every drawing method.
			renderer.syncObjectSet = valuesEnabled[(int)context.childId];
			// When the top context has a mask, it is bound to the clip box and used. Otherwise the
			// field is set to null so a mask from an earlier call is not applied.
			if (context.nextData.nextData != null)
			{
				parentAddress.SplitBookmark(context.nextData.nextData, context.nextData.nodeInitialized.X1, context.nextData.nodeInitialized.Y1, context.nextData.nodeInitialized.Width, context.nextData.nodeInitialized.Height);
				parentCancel.parentCancel = parentAddress;
			}
			else
			{
				parentCancel.parentCancel = null;
			}
			lineHandle.NavigateProcess(rootNames, parentCancel, renderer, false, lineScale);
		}

		/// <summary>
		/// Fills a path with the given fill rule. Unlike stroking, the path is fed through
		/// sessionLength when it is read, and OrderForm always gets 1.
		/// </summary>
		internal void EnableForm(GraphicPath path, PdfFillMode fillMode, bool antialias, byte[] color)
		{
			filterAvailable.ResolveServer();
			valuesList.ResolveServer();
			childNames.ResolveServer();
			rootNames.InsertWindow();

			logID.OrderForm(1);
			logID.ViewTreeNode(path, sessionLength, true, childNames);

			ContextTable context = userDataHeader.Peek();
			rootNames.ViewTreeNode(context.nextData.nodeInitialized.X1, context.nextData.nodeInitialized.Y1, context.nextData.nodeInitialized.X2, context.nextData.nodeInitialized.Y2);
			rootNames.ReplaceStub(logID, 0);
			rootNames.NavigateForm = fillMode;

			int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
			PaneConverter renderer = currentCancel.DetachActivator(nodeInitialized);
			parentCancel.parentSession = renderer.BatchBuildTreeNode(argb);
			// Antialiasing is set only for this draw and cleared afterwards, because AttachIcon
			// never sets this field and would otherwise inherit the value.
			parentCancel.valuesEnabled = antialias;
			renderer.syncObjectSet = valuesEnabled[(int)context.childId];
			if (context.nextData.nextData != null)
			{
				parentAddress.SplitBookmark(context.nextData.nextData, context.nextData.nodeInitialized.X1, context.nextData.nodeInitialized.Y1, context.nextData.nodeInitialized.Width, context.nextData.nodeInitialized.Height);
				parentCancel.parentCancel = parentAddress;
			}
			else
			{
				parentCancel.parentCancel = null;
			}
			lineHandle.NavigateProcess(rootNames, parentCancel, renderer, false, 1);
			parentCancel.valuesEnabled = false;
		}

		/// <summary>
		/// Intersects the top context's clip with a path, or with the path's stroke outline when
		/// stroke is not null, and stores the result as the new mask through BuildPage.
		/// </summary>
		internal void ProcessNetwork(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode, bool accumulate)
		{
			filterAvailable.ResolveServer();
			valuesList.ResolveServer();
			childNames.ResolveServer();
			rootNames.InsertWindow();

			logID.OrderForm(1);
			// A stroked clip feeds the path with a new default matrix; the current matrix then
			// goes to SelectVector below. A plain clip feeds the path through sessionLength
			// directly.
			if (stroke != null)
			{
				logID.ViewTreeNode(path, new PdfMatrix(), false, childNames);
			}
			else
			{
				logID.ViewTreeNode(path, sessionLength, true, childNames);
			}

			ContextTable context = userDataHeader.Peek();
			// When accumulating into a context whose flag is set, the window is ±999999 instead of
			// the clip box. The mask then spans the path's own extent and is not clamped below.
			if (context.nextData.syncObjectSet && accumulate)
			{
				rootNames.ViewTreeNode(-999999, -999999, 999999, 999999);
			}
			else
			{
				rootNames.ViewTreeNode(context.nextData.nodeInitialized.X1, context.nextData.nodeInitialized.Y1, context.nextData.nodeInitialized.X2, context.nextData.nodeInitialized.Y2);
			}

			double lineScale = 1;
			if (stroke != null)
			{
				// The line width is taken from |M11|, falling back to |M12| when M11 is near zero.
				// For a 90° rotation with scale 2, M11 is 0 and M12 has magnitude 2, so the width
				// is 2.
				double lineWidth = Math.Abs(sessionLength.M11);
				if (lineWidth < 0.0001)
				{
					lineWidth = Math.Abs(sessionLength.M12);
				}
				lineScale = rootNames.SelectVector(logID, stroke, sessionLength, lineWidth, false, false);
			}
			else
			{
				rootNames.ReplaceStub(logID, 0);
				rootNames.NavigateForm = fillMode;
			}

			IMaskRenderingSurface mask = null;
			// When UpdateGroup is set, the mask box comes from the extents held by generatorID,
			// with 1 added to the far edges. Otherwise the box is empty, no mask is drawn, and
			// BuildPage receives null.
			BoundingBox maskBounds = rootNames.generatorID.UpdateGroup ?
				new BoundingBox(rootNames.generatorID.containerSet, rootNames.generatorID.syncObjectSet, rootNames.generatorID.userDataHeader + 1, rootNames.generatorID.valuesEnabled + 1) :
				new BoundingBox();
			// Only the far edges are clamped to the clip box; the near edges stay as computed.
			if (!(context.nextData.syncObjectSet && accumulate))
			{
				if (maskBounds.X2 > context.nextData.nodeInitialized.X2)
				{
					maskBounds.X2 = context.nextData.nodeInitialized.X2;
				}
				if (maskBounds.Y2 > context.nextData.nodeInitialized.Y2)
				{
					maskBounds.Y2 = context.nextData.nodeInitialized.Y2;
				}
			}

			if (maskBounds.X2 > maskBounds.X1 && maskBounds.Y2 > maskBounds.Y1)
			{
				// A mask from the pool gets its bounds rewritten. A new mask is created on the
				// target at the box position and given the same BuildFile setting as the target.
				mask = userDataInstance.NavigateProcess(maskBounds.Width, maskBounds.Height);
				if (mask == null)
				{
					mask = currentCancel.HideTextFile(maskBounds.X1, maskBounds.Y1, maskBounds.Width, maskBounds.Height);
					(mask as PdfRenderingSurface).BuildFile(nextData);
				}
				else
				{
					mask.MaskBounds.X1 = maskBounds.X1;
					mask.MaskBounds.Y1 = maskBounds.Y1;
					mask.MaskBounds.X2 = maskBounds.X2;
					mask.MaskBounds.Y2 = maskBounds.Y2;
				}

				PaneConverter renderer = mask.GetMaskRenderer() as PaneConverter;
				// The existing mask limits the new one only outside the accumulating case.
				if (context.nextData.nextData != null && (!context.nextData.syncObjectSet || !accumulate))
				{
					parentAddress.SplitBookmark(context.nextData.nextData, context.nextData.nodeInitialized.X1, context.nextData.nodeInitialized.Y1, context.nextData.nodeInitialized.Width, context.nextData.nodeInitialized.Height);
					parentCancel.parentCancel = parentAddress;
				}
				else
				{
					parentCancel.parentCancel = null;
				}
				lineHandle.NavigateProcess(rootNames, parentCancel, renderer, false, lineScale);
			}

			// Runs even when no mask was drawn, so an empty path still updates the top context,
			// with mask null.
			context.nextData.BuildPage(mask, maskBounds, accumulate);
		}

		/// <summary>
		/// Intersects the top clip with a device rectangle. For clip 0,0–100,100 and x=50, y=50,
		/// width=100, height=100, the new box is 50,50–100,100.
		/// </summary>
		internal void EditActivity(int x, int y, int width, int height)
		{
			ContextTable context = userDataHeader.Peek();
			BoundingBox bounds = new BoundingBox(x, y, x + width, y + height);
			bounds = BoundingBox.Intersect(bounds, context.nextData.nodeInitialized);

			IMaskRenderingSurface mask = null;
			// When a mask already exists, the part inside the new box is taken from it. Otherwise
			// the new clip has no mask.
			if (context.nextData.childId != null)
			{
				mask = context.nextData.childId.Extract(bounds);
			}
			context.nextData.BuildPage(mask, bounds, false);
		}

		internal void DeleteEmulator(IMaskRenderingSurface mask)
		{
			// Replaces the top context's mask with the given one.
			userDataHeader.Peek().nextData.SplitBookmark(mask);
		}

		/// <summary>
		/// Draws an image site, and an optional mask site, through the current matrix. All the
		/// image methods below end here.
		/// </summary>
		internal void JoinProject(ComponentSite image, ComponentSite mask, bool antialias)
		{
			// The current matrix is combined with a scale of 1/width by 1/height and inverted.
			// Each site receives this inverse through ProcessNetwork.
			PdfMatrix imageMatrix = new PdfMatrix(sessionLength);
			imageMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / image.EditActivity.Width, 1.0 / image.EditActivity.Height));
			imageMatrix.Invert();
			image.ProcessNetwork = new ToolboxToken(imageMatrix);

			if (mask != null)
			{
				PdfMatrix maskMatrix = new PdfMatrix(sessionLength);
				maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / mask.EditActivity.Width, 1.0 / mask.EditActivity.Height));
				maskMatrix.Invert();
				mask.ProcessNetwork = new ToolboxToken(maskMatrix);
				// Only the mask site gets EnableForm.
				mask.EnableForm();
			}

			filterAvailable.ResolveServer();
			valuesList.ResolveServer();
			childNames.ResolveServer();
			rootNames.InsertWindow();

			logID.OrderForm(1);
			// The unit square fed through sessionLength gives the outline of the image on the
			// device.
			GraphicPath unitSquare = new DeploymentAttribute(new double[] { 0, 0, 1, 1 });
			logID.ViewTreeNode(unitSquare, sessionLength, false, childNames);

			ContextTable context = userDataHeader.Peek();
			rootNames.ViewTreeNode(context.nextData.nodeInitialized.X1, context.nextData.nodeInitialized.Y1, context.nextData.nodeInitialized.X2, context.nextData.nodeInitialized.Y2);
			rootNames.ReplaceStub(logID, 0);

			PaneConverter renderer = currentCancel.DetachActivator(nodeInitialized);
			// Image draws pass 0 as the color, since the site supplies the pixels.
			parentCancel.parentSession = renderer.BatchBuildTreeNode(0);
			renderer.syncObjectSet = valuesEnabled[(int)context.childId];
			if (context.nextData.nextData != null)
			{
				parentAddress.SplitBookmark(context.nextData.nextData, context.nextData.nodeInitialized.X1, context.nextData.nodeInitialized.Y1, context.nextData.nodeInitialized.Width, context.nextData.nodeInitialized.Height);
				parentCancel.parentCancel = parentAddress;
			}
			else
			{
				parentCancel.parentCancel = null;
			}

			// For a 1×1 target and a QueueStack site (the bilinear choice for opaque images),
			// every pixel of the first strip is replaced by the strip's average color. The single
			// output pixel then shows the image's mean.
			if (currentCancel.Width == 1 && currentCancel.Height == 1 && image is QueueStack)
			{
				byte[] pixels = (image.EditActivity.ImageStream as PdfImageStream).Strips[0];
				int red = 0;
				int green = 0;
				int blue = 0;
				for (int i = 0; i < pixels.Length; i += 3)
				{
					red += pixels[i];
					green += pixels[i + 1];
					blue += pixels[i + 2];
				}
				// This is integer division, so averages round down. For pixels (10,20,30) and
				// (31,41,51), the sums are 41, 61 and 81, giving red 20, green 30, blue 40.
				red /= pixels.Length / 3;
				green /= pixels.Length / 3;
				blue /= pixels.Length / 3;
				for (int i = 0; i < pixels.Length; i += 3)
				{
					pixels[i] = (byte)red;
					pixels[i + 1] = (byte)green;
					pixels[i + 2] = (byte)blue;
				}
			}

			// Antialiasing is cleared after the draw for the same reason as in EnableForm.
			parentCancel.valuesEnabled = antialias;
			lineHandle.DisconnectForm(rootNames, parentCancel, renderer, image);
			parentCancel.valuesEnabled = false;
		}

		/// <summary>
		/// Estimates the image's device size from the lengths of the transformed unit edges,
		/// rounded to the nearest pixel. For a matrix scaling by 200 and 100 with no rotation,
		/// width is 200 and height is 100.
		/// </summary>
		private void SelectVector(out int width, out int height)
		{
			double x0 = 0, y0 = 0;
			sessionLength.TransformPoint(0, 0, ref x0, ref y0);
			double x1 = 0, y1 = 0;
			sessionLength.TransformPoint(1, 0, ref x1, ref y1);
			double x2 = 0, y2 = 0;
			sessionLength.TransformPoint(1, 1, ref x2, ref y2);

			width = (int)(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
			height = (int)(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
		}

		/// <summary>
		/// Draws an opaque image. The downscaling mode applies only when the device size fits
		/// within the image on both axes. A 100×100 image drawn at 50×50 downscales; drawn at
		/// 200×50 it upscales.
		/// </summary>
		internal void GenerateAspect(PdfVisualImage image, double alpha, bool antialias, PdfRendererImageOptions options)
		{
			int width, height;
			SelectVector(out width, out height);

			ComponentSite site = null;
			PdfRendererImageScalingMode scalingMode;
			if (width <= image.Width && height <= image.Height)
			{
				scalingMode = options.OpaqueImageDownscalingMode;
			}
			else
			{
				scalingMode = options.OpaqueImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					// The alpha becomes a byte rounded to nearest. For example, 0.5 gives 128 and
					// 1.0 gives 255.
					site = new DirectoryHelper(image, null, (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					site = new QueueStack(image, null, (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					// The bicubic paths in this class all prepare their filter this way before
					// creating the site.
					AssemblyTree filter = new AssemblyTree();
					filter.ExitGroup(new TeltanexSerializer(), true);
					site = new ViewDesigner(image, null, filter, (byte)(alpha * 255 + 0.5));
					break;
			}

			JoinProject(site, null, antialias);
		}

		/// <summary>
		/// Draws an image with a mask. The mask site depends on the mask's bit depth; any depth
		/// other than 1 or 8 leaves the mask site null.
		/// </summary>
		internal void BatchBuildImage(PdfVisualImage image, double alpha, bool antialias, PdfRendererImageOptions options)
		{
			int width, height;
			SelectVector(out width, out height);

			ComponentSite site = null;
			ComponentSite maskSite = null;
			if (image.Mask != null)
			{
				switch (image.Mask.BitsPerComponent)
				{
					case 1:
						byte[] decode = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
						// The mask is filtered when its device size fits within the mask on both
						// axes, or when the mask asks for interpolation. Otherwise the unfiltered
						// site is used.
						if ((width <= image.Mask.Width && height <= image.Mask.Height) || image.Mask.Interpolate)
						{
							AssemblyTree maskFilter = new AssemblyTree();
							maskFilter.ExitGroup(new TeltanexSerializer(), true);
							maskSite = new SymbolDictionary(image.Mask, null, maskFilter, decode, (byte)(alpha * 255 + 0.5));
						}
						else
						{
							maskSite = new Toolbox(image.Mask, null, decode, (byte)(alpha * 255 + 0.5));
						}
						break;
					case 8:
						if ((width <= image.Mask.Width && height <= image.Mask.Height) || image.Mask.Interpolate)
						{
							AssemblyTree maskFilter = new AssemblyTree();
							maskFilter.ExitGroup(new TeltanexSerializer(), true);
							maskSite = new DomainScope(image.Mask, null, maskFilter, (byte)(alpha * 255 + 0.5));
						}
						else
						{
							maskSite = new StubDesigner(image.Mask, null, (byte)(alpha * 255 + 0.5));
						}
						break;
				}
			}

			PdfRendererImageScalingMode scalingMode;
			if (width <= image.Width && height <= image.Height)
			{
				scalingMode = options.TransparentImageDownscalingMode;
			}
			else
			{
				scalingMode = options.TransparentImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					site = new MenuItemService(image, null, (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					site = new ReferenceToken(image, null, (byte)(alpha * 255 + 0.5), maskSite);
					break;
				case PdfRendererImageScalingMode.Bicubic:
					AssemblyTree filter = new AssemblyTree();
					filter.ExitGroup(new TeltanexSerializer(), true);
					// The bilinear and bicubic paths pass the mask to the image site itself; every
					// mode still passes it to JoinProject.
					site = new TextFileStream(image, null, filter, (byte)(alpha * 255 + 0.5), maskSite);
					break;
			}

			JoinProject(site, maskSite, antialias);
		}

		/// <summary>
		/// Draws an image using the indexed-image scaling options. No palette is passed to the
		/// site.
		/// </summary>
		internal void ConnectStub(PdfVisualImage image, double alpha, bool antialias, PdfRendererImageOptions options)
		{
			int width, height;
			SelectVector(out width, out height);

			ComponentSite site = null;
			PdfRendererImageScalingMode scalingMode;
			if (width <= image.Width && height <= image.Height)
			{
				scalingMode = options.IndexedImageDownscalingMode;
			}
			else
			{
				scalingMode = options.IndexedImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					site = new StubDesigner(image, null, (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					site = new EditorSite(image, null, (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					AssemblyTree filter = new AssemblyTree();
					filter.ExitGroup(new TeltanexSerializer(), true);
					site = new DomainScope(image, null, filter, (byte)(alpha * 255 + 0.5));
					break;
			}

			JoinProject(site, null, antialias);
		}

		/// <summary>
		/// Draws an image with a color table, using the indexed-image scaling options and passing
		/// the colors to every kind of site.
		/// </summary>
		internal void CheckToolbar(PdfVisualImage image, byte[] colors, double alpha, bool antialias, PdfRendererImageOptions options)
		{
			int width, height;
			SelectVector(out width, out height);

			ComponentSite site = null;
			PdfRendererImageScalingMode scalingMode;
			if (width <= image.Width && height <= image.Height)
			{
				scalingMode = options.IndexedImageDownscalingMode;
			}
			else
			{
				scalingMode = options.IndexedImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					site = new Toolbox(image, null, colors, (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					site = new BookmarkLoader(image, null, colors, (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					AssemblyTree filter = new AssemblyTree();
					filter.ExitGroup(new TeltanexSerializer(), true);
					site = new SymbolDictionary(image, null, filter, colors, (byte)(alpha * 255 + 0.5));
					break;
			}

			JoinProject(site, null, antialias);
		}

		/// <summary>
		/// Same as CheckToolbar, but it uses the black-white scaling options and a different site
		/// for bicubic.
		/// </summary>
		internal void ExtractDockingPane(PdfVisualImage image, byte[] colors, double alpha, bool antialias, PdfRendererImageOptions options)
		{
			int width, height;
			SelectVector(out width, out height);

			ComponentSite site = null;
			PdfRendererImageScalingMode scalingMode;
			if (width <= image.Width && height <= image.Height)
			{
				scalingMode = options.BlackWhiteImageDownscalingMode;
			}
			else
			{
				scalingMode = options.BlackWhiteImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					site = new Toolbox(image, null, colors, (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					site = new BookmarkLoader(image, null, colors, (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					AssemblyTree filter = new AssemblyTree();
					filter.ExitGroup(new TeltanexSerializer(), true);
					site = new MemoryStack(image, null, filter, colors, (byte)(alpha * 255 + 0.5));
					break;
			}

			JoinProject(site, null, antialias);
		}

		/// <summary>
		/// Copies the whole surface, starting at its own bounds origin, to destX and destY, with no
		/// mask.
		/// </summary>
		internal void DeployEmulator(PdfRenderingSurface surface, int destX, int destY)
		{
			DeployEmulator(surface, surface.Bounds.X1, surface.Bounds.Y1, surface.Width, surface.Height, destX, destY, null, 0);
		}

		/// <summary>
		/// The copy goes through a renderer set for the top context's blend mode. The clip box is
		/// not applied here.
		/// </summary>
		internal void DeployEmulator(PdfRenderingSurface surface, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int options)
		{
			PaneConverter renderer = currentCancel.DetachActivator(nodeInitialized);
			ContextTable context = userDataHeader.Peek();
			renderer.syncObjectSet = valuesEnabled[(int)context.childId];
			renderer.ReplaceFile(surface, sourceX, sourceY, width, height, destX, destY, mask, options);
		}

		/// <summary>
		/// Fills the top clip box with a tiling pattern. The tiles are drawn onto an offscreen
		/// surface the size of the clip box, and that surface is composited at the clip position.
		/// An empty clip returns without drawing.
		/// </summary>
		internal void DisconnectSolution(GraphicPattern pattern, double alpha)
		{
			ContextTable context = userDataHeader.Peek();
			if (context.nextData.nodeInitialized.Width == 0 || context.nextData.nodeInitialized.Height == 0)
			{
				return;
			}

			BoundingBox clipBounds = context.nextData.nodeInitialized;
			PdfRenderingSurface tile = pattern.Tile;
			PdfMatrix patternMatrix = new PdfMatrix(syncObjectSet);
			patternMatrix.Multiply(pattern.Matrix);

			// Tiles are aligned when the pattern cell starts at 0,0, fills exactly one step, and
			// the matrix only scales or turns by 90°. Tile origins can then be found by stepping
			// whole device steps.
			bool aligned = pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 &&
				pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep &&
				(patternMatrix.IsScaled() || patternMatrix.Is90Rotated());

			// The step and tile size in device pixels come from the transformed cell. Width and
			// height are forced to at least 1 because they are used as divisors below.
			double[] tileRect = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double stepX = tileRect[2] - tileRect[0];
			double stepY = tileRect[3] - tileRect[1];
			int tileWidth = (int)stepX;
			int tileHeight = (int)stepY;
			if (tileWidth == 0)
			{
				tileWidth = 1;
			}
			if (tileHeight == 0)
			{
				tileHeight = 1;
			}

			PdfMatrix inverseMatrix = new PdfMatrix(patternMatrix);
			inverseMatrix.Invert();
			// The clip is mapped back into pattern space, and the tile range is chosen so that
			// every tile touching it is included. With XStep 10, a cell from 0 to 10 and a
			// pattern-space clip from 25 to 47, the columns run from floor(15/10)=1 to
			// ceil(47/10)=5.
			double[] clipRect = inverseMatrix.TransformRectangle(clipBounds.X1, clipBounds.Y1, clipBounds.X2, clipBounds.Y2);
			int firstColumn = (int)Math.Floor((clipRect[0] - pattern.Bbox[2]) / pattern.XStep);
			int lastColumn = (int)Math.Ceiling((clipRect[2] - pattern.Bbox[0]) / pattern.XStep);
			int firstRow = (int)Math.Floor((clipRect[1] - pattern.Bbox[3]) / pattern.YStep);
			int lastRow = (int)Math.Ceiling((clipRect[3] - pattern.Bbox[1]) / pattern.YStep);

			// For aligned tiles the range is also measured in device pixels and only ever widened.
			// Integer division truncates toward zero, so left or top edges before the origin are
			// stepped back by one: X1=-5, origin 0, width 10 gives 0, then -1.
			if (aligned)
			{
				int originX = (int)(patternMatrix.TX + 0.5);
				int originY = (int)(patternMatrix.TY + 0.5);

				int startColumn = (clipBounds.X1 - originX) / tileWidth;
				if (clipBounds.X1 < originX)
				{
					startColumn--;
				}
				if (startColumn < firstColumn)
				{
					firstColumn = startColumn;
				}
				int endColumn = (clipBounds.X2 - originX) / tileWidth;
				if (clipBounds.X2 <= originX)
				{
					endColumn--;
				}
				if (endColumn > lastColumn)
				{
					lastColumn = endColumn;
				}
				int startRow = (clipBounds.Y1 - originY) / tileHeight;
				if (clipBounds.Y1 < originY)
				{
					startRow--;
				}
				if (startRow < firstRow)
				{
					firstRow = startRow;
				}
				int endRow = (clipBounds.Y2 - originY) / tileHeight;
				if (clipBounds.Y2 <= originY)
				{
					endRow--;
				}
				if (endRow > lastRow)
				{
					lastRow = endRow;
				}
			}

			// These offsets place the top-left corner of each transformed cell relative to the
			// pattern origin, for the unaligned loop.
			double offsetX = tileRect[0] - patternMatrix.TX;
			double offsetY = tileRect[1] - patternMatrix.TY;
			// The second resolver draws only into the offscreen surface, so this instance's
			// context stack and matrices stay unchanged.
			PdfRenderingSurface surface = currentCancel.CreateCompatibleSurface(0, 0, clipBounds.Width, clipBounds.Height);
			SymbolResolver resolver = new SymbolResolver(surface, nodeInitialized, nextData, lineHandle.nodeInitialized);
			// When ArgbFill is nonzero, the opaque pixels of the tile are given that color before
			// drawing.
			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			// If the first tile would start right of or below the clip origin, one more column or
			// row is added before it so the gap is covered.
			int x = (int)(patternMatrix.TX + firstColumn * stepX + 0.5) - clipBounds.X1;
			if (x > 0)
			{
				firstColumn--;
			}
			int y = (int)(patternMatrix.TY + firstRow * stepY + 0.5) - clipBounds.Y1;
			if (y > 0)
			{
				firstRow--;
			}

			IMaskRenderingSurface mask = context.nextData.nextData;
			int sourceX, sourceY, destX, destY, width, height;
			if (aligned)
			{
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					x = (int)(patternMatrix.TX + column * stepX + 0.5) - clipBounds.X1;
					// Tiles are cut to the offscreen surface. With tile width 20 and x=-5, the
					// copy starts at source x 5, dest 0, width 15. With clip width 30 and x=25,
					// the width is cut to 5.
					if (x + tile.Bounds.Width >= 0 && x < clipBounds.Width)
					{
						if (x < 0)
						{
							sourceX = -x;
							destX = 0;
							width = tile.Bounds.Width + x;
						}
						else
						{
							sourceX = 0;
							destX = x;
							width = tile.Bounds.Width;
						}
						if (destX + width > clipBounds.Width)
						{
							width = clipBounds.Width - destX;
						}

						for (int row = firstRow; row <= lastRow; row++)
						{
							y = (int)(patternMatrix.TY + row * stepY + 0.5) - clipBounds.Y1;
							if (y + tile.Bounds.Height >= 0 && y < clipBounds.Height)
							{
								if (y < 0)
								{
									sourceY = -y;
									destY = 0;
									height = tile.Bounds.Height - sourceY;
								}
								else
								{
									sourceY = 0;
									destY = y;
									height = tile.Bounds.Height;
								}
								if (destY + height > clipBounds.Height)
								{
									height = clipBounds.Height - destY;
								}
								resolver.DeployEmulator(tile, sourceX, sourceY, width, height, destX, destY, null, 0);
							}
						}
					}
				}
			}
			else
			{
				// Unaligned tiles: each cell origin is transformed on its own, shifted by the
				// offsets, rounded, then culled and cut like the aligned case, using the tile's
				// Width and Height.
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					for (int row = firstRow; row <= lastRow; row++)
					{
						double tileX = column * pattern.XStep;
						double tileY = row * pattern.YStep;
						patternMatrix.TransformPoint(ref tileX, ref tileY);

						x = (int)(tileX + offsetX + 0.5) - clipBounds.X1;
						if (x + tile.Width < 0 || x >= clipBounds.Width)
						{
							continue;
						}
						y = (int)(tileY + offsetY + 0.5) - clipBounds.Y1;
						if (y + tile.Height < 0 || y >= clipBounds.Height)
						{
							continue;
						}

						if (x < 0)
						{
							sourceX = -x;
							destX = 0;
							width = tile.Width + x;
						}
						else
						{
							sourceX = 0;
							destX = x;
							width = tile.Width;
						}
						if (destX + width > clipBounds.Width)
						{
							width = clipBounds.Width - destX;
						}
						if (y < 0)
						{
							sourceY = -y;
							destY = 0;
							height = tile.Height - sourceY;
						}
						else
						{
							sourceY = 0;
							destY = y;
							height = tile.Height;
						}
						if (destY + height > clipBounds.Height)
						{
							height = clipBounds.Height - destY;
						}
						resolver.DeployEmulator(tile, sourceX, sourceY, width, height, destX, destY, null, 0);
					}
				}
			}

			// When the top context has a mask, a mask obtained from it through Merge is adjusted
			// by the alpha byte before compositing. For alpha 0.5 the byte is 128.
			if (mask != null)
			{
				mask = mask.Merge(mask, new BoundingBox());
				mask.Adjust((byte)(255 * alpha + 0.5));
			}
			// Composites the tiled surface onto the target at the clip position, through that
			// mask.
			DeployEmulator(surface, 0, 0, surface.Width, surface.Height, clipBounds.X1, clipBounds.Y1, mask, 0);
		}

		/// <summary>
		/// Tiles a pattern in the same way as DisconnectSolution, except for how the pattern-space
		/// range of tiles is found.
		/// </summary>
		internal void Deploy(GraphicPattern pattern, double alpha)
		{
			ContextTable context = userDataHeader.Peek();
			if (context.nextData.nodeInitialized.Width == 0 || context.nextData.nodeInitialized.Height == 0)
			{
				return;
			}

			BoundingBox clipBounds = context.nextData.nodeInitialized;
			PdfRenderingSurface tile = pattern.Tile;
			PdfMatrix patternMatrix = new PdfMatrix(syncObjectSet);
			patternMatrix.Multiply(pattern.Matrix);

			bool aligned = pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 &&
				pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep &&
				(patternMatrix.IsScaled() || patternMatrix.Is90Rotated());

			double[] tileRect = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double stepX = tileRect[2] - tileRect[0];
			double stepY = tileRect[3] - tileRect[1];
			int tileWidth = (int)stepX;
			int tileHeight = (int)stepY;
			if (tileWidth == 0)
			{
				tileWidth = 1;
			}
			if (tileHeight == 0)
			{
				tileHeight = 1;
			}

			PdfMatrix inverseMatrix = new PdfMatrix(patternMatrix);
			inverseMatrix.Invert();
			// The rectangle mapped back to pattern space runs from the device origin, not from the
			// clip's left and top, to the clip's far corner. The column and row range therefore
			// starts from the pattern-space image of 0,0.
			double[] clipRect = inverseMatrix.TransformRectangle(0, 0, clipBounds.X2, clipBounds.Y2);
			int firstColumn = (int)Math.Floor((clipRect[0] - pattern.Bbox[2]) / pattern.XStep);
			int lastColumn = (int)Math.Ceiling((clipRect[2] - pattern.Bbox[0]) / pattern.XStep);
			int firstRow = (int)Math.Floor((clipRect[1] - pattern.Bbox[3]) / pattern.YStep);
			int lastRow = (int)Math.Ceiling((clipRect[3] - pattern.Bbox[1]) / pattern.YStep);

			// The remaining steps match DisconnectSolution: widen the aligned range, draw the
			// tiles onto an offscreen surface, then composite it through the mask adjusted by
			// alpha.
			if (aligned)
			{
				int originX = (int)(patternMatrix.TX + 0.5);
				int originY = (int)(patternMatrix.TY + 0.5);

				int startColumn = (clipBounds.X1 - originX) / tileWidth;
				if (clipBounds.X1 < originX)
				{
					startColumn--;
				}
				if (startColumn < firstColumn)
				{
					firstColumn = startColumn;
				}
				int endColumn = (clipBounds.X2 - originX) / tileWidth;
				if (clipBounds.X2 <= originX)
				{
					endColumn--;
				}
				if (endColumn > lastColumn)
				{
					lastColumn = endColumn;
				}
				int startRow = (clipBounds.Y1 - originY) / tileHeight;
				if (clipBounds.Y1 < originY)
				{
					startRow--;
				}
				if (startRow < firstRow)
				{
					firstRow = startRow;
				}
				int endRow = (clipBounds.Y2 - originY) / tileHeight;
				if (clipBounds.Y2 <= originY)
				{
					endRow--;
				}
				if (endRow > lastRow)
				{
					lastRow = endRow;
				}
			}

			double offsetX = tileRect[0] - patternMatrix.TX;
			double offsetY = tileRect[1] - patternMatrix.TY;
			PdfRenderingSurface surface = currentCancel.CreateCompatibleSurface(0, 0, clipBounds.Width, clipBounds.Height);
			SymbolResolver resolver = new SymbolResolver(surface, nodeInitialized, nextData, lineHandle.nodeInitialized);
			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			int x = (int)(patternMatrix.TX + firstColumn * stepX + 0.5) - clipBounds.X1;
			if (x > 0)
			{
				firstColumn--;
			}
			int y = (int)(patternMatrix.TY + firstRow * stepY + 0.5) - clipBounds.Y1;
			if (y > 0)
			{
				firstRow--;
			}

			IMaskRenderingSurface mask = context.nextData.nextData;
			int sourceX, sourceY, destX, destY, width, height;
			if (aligned)
			{
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					x = (int)(patternMatrix.TX + column * stepX + 0.5) - clipBounds.X1;
					if (x + tile.Bounds.Width >= 0 && x < clipBounds.Width)
					{
						if (x < 0)
						{
							sourceX = -x;
							destX = 0;
							width = tile.Bounds.Width + x;
						}
						else
						{
							sourceX = 0;
							destX = x;
							width = tile.Bounds.Width;
						}
						if (destX + width > clipBounds.Width)
						{
							width = clipBounds.Width - destX;
						}

						for (int row = firstRow; row <= lastRow; row++)
						{
							y = (int)(patternMatrix.TY + row * stepY + 0.5) - clipBounds.Y1;
							if (y + tile.Bounds.Height >= 0 && y < clipBounds.Height)
							{
								if (y < 0)
								{
									sourceY = -y;
									destY = 0;
									height = tile.Bounds.Height - sourceY;
								}
								else
								{
									sourceY = 0;
									destY = y;
									height = tile.Bounds.Height;
								}
								if (destY + height > clipBounds.Height)
								{
									height = clipBounds.Height - destY;
								}
								resolver.DeployEmulator(tile, sourceX, sourceY, width, height, destX, destY, null, 0);
							}
						}
					}
				}
			}
			else
			{
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					for (int row = firstRow; row <= lastRow; row++)
					{
						double tileX = column * pattern.XStep;
						double tileY = row * pattern.YStep;
						patternMatrix.TransformPoint(ref tileX, ref tileY);

						x = (int)(tileX + offsetX + 0.5) - clipBounds.X1;
						if (x + tile.Width < 0 || x >= clipBounds.Width)
						{
							continue;
						}
						y = (int)(tileY + offsetY + 0.5) - clipBounds.Y1;
						if (y + tile.Height < 0 || y >= clipBounds.Height)
						{
							continue;
						}

						if (x < 0)
						{
							sourceX = -x;
							destX = 0;
							width = tile.Width + x;
						}
						else
						{
							sourceX = 0;
							destX = x;
							width = tile.Width;
						}
						if (destX + width > clipBounds.Width)
						{
							width = clipBounds.Width - destX;
						}
						if (y < 0)
						{
							sourceY = -y;
							destY = 0;
							height = tile.Height - sourceY;
						}
						else
						{
							sourceY = 0;
							destY = y;
							height = tile.Height;
						}
						if (destY + height > clipBounds.Height)
						{
							height = clipBounds.Height - destY;
						}
						resolver.DeployEmulator(tile, sourceX, sourceY, width, height, destX, destY, null, 0);
					}
				}
			}

			if (mask != null)
			{
				mask = mask.Merge(mask, new BoundingBox());
				mask.Adjust((byte)(255 * alpha + 0.5));
			}
			DeployEmulator(surface, 0, 0, surface.Width, surface.Height, clipBounds.X1, clipBounds.Y1, mask, 0);
		}
	}
}
