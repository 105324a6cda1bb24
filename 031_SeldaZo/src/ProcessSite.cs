/*
 * Draws paths, images and patterns onto a PDF rendering surface and manages a stack of group
 * states for transparency groups and masks. Every drawing method follows the same steps: reset the
 * shared path, segment and rasterizer objects, flatten the path through the current transform,
 * clip it to the top state's rectangle, pick a renderer from the target surface, attach the
 * blend-mode renderer and any backdrop, then hand off to the scanline renderer. UncheckEditor must
 * run before drawing so transformMatrix reflects the form matrix combined with the object matrix.
 * Pattern fills tile a cell surface into a clip-sized scratch surface through a second instance,
 * then copy that surface to the target.
 */
using System;
using System.Collections.Generic;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using PdfRenderingSurface = MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface;

namespace SeldaZo
{
	/// <summary>
	/// Holds one target surface plus the rendering helpers and group-state stack that all drawing
	/// calls share; an instance is not stateless, so state set by one call (matrices, blend mode,
	/// pushed groups) affects every later call.
	/// </summary>
	class ProcessSite
	{
		/// <summary>
		/// Used as an effectively unbounded clip rectangle when a non-separable form must also
		/// clear backdrop outside its own box.
		/// </summary>
		private const double VeryNegative = -999999d;
		private const double VeryPositive = 999999d;

		/// <summary>
		/// Passed to targetSurface.UpdateDrive on every draw to select the renderer; also passed to
		/// nested instances created for pattern fills.
		/// </summary>
		private int rendererId;
		/// <summary>
		/// Passed to JoinClient on the target and on every form surface this class creates, so all
		/// of them are set up the same way.
		/// </summary>
		private int surfaceOption;
		/// <summary>
		/// Opaque value stored and returned by OrderMenuItem; nothing in this class reads it.
		/// </summary>
		private object tag;
		/// <summary>
		/// Current device transform, rebuilt by UncheckEditor from formMatrix and the object
		/// matrix; path flattening, stroke widths, image mapping and device-size estimates all read
		/// it.
		/// </summary>
		private PdfMatrix transformMatrix;
		/// <summary>
		/// Base matrix that UncheckEditor starts from; replaced, not modified, by SplitStub.
		/// </summary>
		private PdfMatrix formMatrix;
		/// <summary>
		/// Base matrix for pattern and shading fills, combined with each pattern's own matrix in
		/// RemoveMenuItem and CloneXmlFile.
		/// </summary>
		private PdfMatrix patternMatrix;
		/// <summary>
		/// Group-state stack; the entry pushed in the constructor stays at the bottom because
		/// AttachStore never pops once only one entry remains, so Peek is always valid.
		/// </summary>
		private Stack<SymbolLayout> graphicsStates;
		/// <summary>
		/// Blend-mode renderers indexed by the integer value of the top state's PdfBlendMode;
		/// indices outside 0 to 15 would throw when a draw reads this array.
		/// </summary>
		private LineSerializer[] blendModeRenderers;
		private DeploymentFactory fillContext;
		private WindowSettings backdropSource;
		/// <summary>
		/// Path buffers and rasterizer pipeline: edgeBuilder is built over pathStorage and
		/// rasterizer over edgeBuilder, and pathFlattener writes into segmentStorage, so these
		/// objects are shared and must be reset together before each draw.
		/// </summary>
		private MemoryService pathStorage;
		private MenuItemStream edgeBuilder;
		private SymbolFactory segmentStorage;
		private ConnectionInvoker pathPool;
		private DeploymentLoader pathFlattener;
		private DriveTable rasterizer;
		private NetworkManager scanlineRenderer;
		/// <summary>
		/// Holds mask surfaces released by AttachStore so UnregisterAssembly can reuse one of
		/// matching size instead of allocating a new surface.
		/// </summary>
		private SymbolQueue surfacePool;
		private PdfRenderingSurface targetSurface;

		/// <summary>
		/// lookupTable goes only to the scanline renderer; pattern fills forward
		/// scanlineRenderer.windowToken as this argument so nested instances use the same table.
		/// </summary>
		internal ProcessSite(PdfRenderingSurface targetSurface, int rendererId, int surfaceOption, int[] lookupTable)
		{
			this.targetSurface = targetSurface;
			this.rendererId = rendererId;
			this.surfaceOption = surfaceOption;

			transformMatrix = new PdfMatrix();
			formMatrix = new PdfMatrix();
			patternMatrix = new PdfMatrix();
			fillContext = new DeploymentFactory();
			pathStorage = new MemoryService();
			edgeBuilder = new MenuItemStream(pathStorage);
			segmentStorage = new SymbolFactory();
			pathPool = new ConnectionInvoker();
			pathFlattener = new DeploymentLoader(1.0, segmentStorage);
			rasterizer = new DriveTable(edgeBuilder);
			scanlineRenderer = new NetworkManager(lookupTable);
			backdropSource = new WindowSettings();
			surfacePool = new SymbolQueue();
			graphicsStates = new Stack<SymbolLayout>();
			// The target is prepared with surfaceOption before any state is built, the same call
			// made on newly created form surfaces.
			targetSurface.JoinClient(surfaceOption);

			// The base state starts with both its clip rectangle (windowToken) and lockCollection
			// equal to the full surface bounds, so the first draws are clipped only to the
			// surface.
			ResourceList groupState = new ResourceList();
			groupState.lockCollection = new BoundingBox(targetSurface.Bounds);
			groupState.windowToken = new BoundingBox(targetSurface.Bounds);
			SymbolLayout graphicsState = new SymbolLayout();
			graphicsState.childAddress = groupState;
			graphicsStates.Push(graphicsState);

			// Sixteen slots match the casts of PdfBlendMode to int at draw time; slots 12 to 15
			// reuse the same renderer type as slot 0.
			blendModeRenderers = new LineSerializer[16];
			blendModeRenderers[0] = new FunctionOptions();
			blendModeRenderers[1] = new AddinType();
			blendModeRenderers[2] = new ReferenceEditor();
			blendModeRenderers[3] = new ClientDesigner();
			blendModeRenderers[4] = new AssistantDesigner();
			blendModeRenderers[5] = new DomainInvoker();
			blendModeRenderers[6] = new DeploymentManager();
			blendModeRenderers[7] = new RegistryInfo();
			blendModeRenderers[8] = new FormList();
			blendModeRenderers[9] = new StreamInvoker();
			blendModeRenderers[10] = new StreamLayout();
			blendModeRenderers[11] = new ConditionConverter();
			blendModeRenderers[12] = new FunctionOptions();
			blendModeRenderers[13] = new FunctionOptions();
			blendModeRenderers[14] = new FunctionOptions();
			blendModeRenderers[15] = new FunctionOptions();
		}

		/// <summary>
		/// Exposes the opaque tag field for callers; get and set do nothing else.
		/// </summary>
		internal object OrderMenuItem
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}

		/// <summary>
		/// Gets new form matrix after transformations.
		/// </summary>
		internal PdfMatrix EditTemplate
		{
			get
			{
				return formMatrix;
			}
		}

		/// <summary>
		/// Returns the surface this instance draws into.
		/// </summary>
		internal PdfRenderingSurface ReduceSymbol
		{
			get
			{
				return targetSurface;
			}
		}

		/// <summary>
		/// Gets rendering surface used as group backdrop.
		/// </summary>
		internal IMaskRenderingSurface DeleteActivator()
		{
			// Reads the backdrop surface of the top group state; returns null when that state has
			// no backdrop.
			return graphicsStates.Peek().childAddress.childAddress;
		}

		/// <summary>
		/// Rebuilds transformMatrix in place from formMatrix and then multiplies by the object
		/// matrix, so repeated calls do not accumulate earlier object matrices.
		/// </summary>
		internal void UncheckEditor(PdfMatrix matrix)
		{
			transformMatrix.UpdateFrom(formMatrix);
			transformMatrix.Multiply(matrix);
		}

		/// <summary>
		/// Replaces formMatrix with a new instance; takes effect on the next UncheckEditor call,
		/// not on transformMatrix directly.
		/// </summary>
		internal void SplitStub(PdfMatrix matrix)
		{
			formMatrix = new PdfMatrix(matrix);
		}

		internal void CloseMemory(PdfMatrix matrix)
		{
			patternMatrix = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Writes the top state's clip rectangle into the four ref parameters as origin plus size.
		/// </summary>
		internal void UpdateSolution(ref int x, ref int y, ref int width, ref int height)
		{
			SymbolLayout graphicsState = graphicsStates.Peek();
			x = graphicsState.childAddress.windowToken.X1;
			y = graphicsState.childAddress.windowToken.Y1;
			width = graphicsState.childAddress.windowToken.Width;
			height = graphicsState.childAddress.windowToken.Height;
		}

		/// <summary>
		/// Clears the whole target surface with the four given bytes, independent of the clip or
		/// the group stack.
		/// </summary>
		internal void EnableImage(byte first, byte second, byte third, byte fourth)
		{
			targetSurface.Clear(first, second, third, fourth);
		}

		/// <summary>
		/// Pushes a new state built from the current top and labels it with groupTag, so clip,
		/// blend mode and backdrop carry into the group until AttachStore pops it.
		/// </summary>
		internal void AddXmlFile(string groupTag)
		{
			SymbolLayout graphicsState = new SymbolLayout(graphicsStates.Peek());
			graphicsState.windowToken = groupTag;
			graphicsStates.Push(graphicsState);
		}

		/// <summary>
		/// Sets the blend mode on the top state only; popping that state with AttachStore restores
		/// the parent's mode.
		/// </summary>
		internal void ReduceActivator(PdfBlendMode blendMode)
		{
			graphicsStates.Peek().nodeList = blendMode;
		}

		internal PdfBlendMode FormatControl()
		{
			return graphicsStates.Peek().nodeList;
		}

		/// <summary>
		/// Pops one group state, or with a non-null groupTag pops until a state with that tag has
		/// been removed; the loop also stops when only the base state remains, so an unknown tag
		/// unwinds every pushed state.
		/// </summary>
		internal void AttachStore(string groupTag)
		{
			// The base state is never popped, so calling this with nothing pushed does nothing.
			if (graphicsStates.Count > 1)
			{
				SymbolLayout current;
				// Tags are compared with != on strings, which in C# compares contents, not
				// references.
				if (groupTag != null)
				{
					current = graphicsStates.Pop();
					while (current.windowToken != groupTag && graphicsStates.Count > 1)
						current = graphicsStates.Pop();
				}
				else
					current = graphicsStates.Pop();
				// A popped state's surface is released only when it owns one.
				if (current.childAddress.nodeList != null)
				{
					// The surface is cleared and returned to the pool only if the new top state
					// does not share the same surface; a child that inherited its parent's surface
					// through AddXmlFile keeps it alive for the parent.
					if (graphicsStates.Count == 1 || current.childAddress.nodeList != graphicsStates.Peek().childAddress.nodeList)
					{
						(current.childAddress.nodeList as PdfRenderingSurface).Clear(0);
						surfacePool.ShowPage(current.childAddress.nodeList);
					}
				}
			}
		}

		/// <summary>
		/// Strokes a path with a solid color: the path is flattened in user space, then the
		/// rasterizer applies the stroke through transformMatrix, and the stroke is clipped to the
		/// top state's rectangle and blended with its blend mode and backdrop.
		/// </summary>
		internal void AddTreeNode(GraphicPath path, StrokeContext stroke, bool nonSeparable, byte[] color)
		{
			// These four resets run at the start of every drawing method so segments and edges
			// from the previous draw are not reused.
			pathStorage.ResolveView();
			segmentStorage.ResolveView();
			pathPool.ResolveView();
			rasterizer.ReduceSymbol();

			// Expansion values below 1 are raised to 1 before being passed to the flattener, e.g.
			// a transform with expansion 0.25 flattens as if it were 1.0.
			double actualScaling = transformMatrix.Expansion;
			if (actualScaling < 1.0)
				actualScaling = 1.0;

			// The flattener works on untransformed coordinates here (false), because OrderGroup
			// applies transformMatrix when it builds the stroke outline.
			pathFlattener.JoinClient(actualScaling);
			pathFlattener.UncheckEditor(path.Start, false, pathPool);

			SymbolLayout graphicsState = graphicsStates.Peek();
			// Clips rasterized edges to the top state's rectangle, given as corners X1, Y1, X2,
			// Y2.
			rasterizer.DeleteActivator(graphicsState.childAddress.windowToken.X1, graphicsState.childAddress.windowToken.Y1, graphicsState.childAddress.windowToken.X2, graphicsState.childAddress.windowToken.Y2);
			rasterizer.OrderGroup(pathFlattener, stroke, transformMatrix, 1.0, false, nonSeparable);

			// Packs the RGBA byte array into ARGB, with color[3] as alpha; e.g. {0x10, 0x20, 0x30,
			// 0xFF} gives 0xFF102030.
			int argb = (((int)color[3]) << 24) | (((int)color[0]) << 16) | (((int)color[1]) << 8) | ((int)color[2]);

			// The renderer comes from the target surface each time and is handed the blend-mode
			// renderer of the current top state.
			StoreTree renderer = targetSurface.UpdateDrive(rendererId);
			fillContext.handlerAvailable = renderer.DisableToolbox(argb);
			renderer.lockHeader = blendModeRenderers[(int)graphicsState.nodeList];

			// When the group has a backdrop, backdropSource is pointed at the clip rectangle of
			// that backdrop and attached to fillContext; otherwise the field is cleared so a
			// backdrop from an earlier draw is not reused.
			if (graphicsState.childAddress.childAddress != null)
			{
				backdropSource.DisableQueue(graphicsState.childAddress.childAddress, graphicsState.childAddress.windowToken.X1, graphicsState.childAddress.windowToken.Y1, graphicsState.childAddress.windowToken.Width, graphicsState.childAddress.windowToken.Height);
				fillContext.userDataDisposed = backdropSource;
			}
			else
				fillContext.userDataDisposed = null;

			// Runs the scanline fill with everything set up above; the final false is the same
			// value used by every path draw in this class.
			scanlineRenderer.DisposePane(rasterizer, fillContext, renderer, false);
		}

		/// <summary>
		/// Fills a path with a solid color: the path is flattened through transformMatrix (true),
		/// clipped, and filled by the given fill mode.
		/// </summary>
		internal void UpdateDrive(GraphicPath path, PdfFillMode fillMode, bool nonSeparable, byte[] color)
		{
			pathStorage.ResolveView();
			segmentStorage.ResolveView();
			pathPool.ResolveView();
			rasterizer.ReduceSymbol();

			// Flattening tolerance is fixed at 1.0 here, unlike AddTreeNode which scales it by the
			// transform's expansion.
			pathFlattener.JoinClient(1.0);
			pathFlattener.DeleteActivator(path.Start, transformMatrix, true, pathPool);

			SymbolLayout graphicsState = graphicsStates.Peek();
			rasterizer.DeleteActivator(graphicsState.childAddress.windowToken.X1, graphicsState.childAddress.windowToken.Y1, graphicsState.childAddress.windowToken.X2, graphicsState.childAddress.windowToken.Y2);

			rasterizer.FormatControl(pathFlattener, 0);
			// The fill rule is set after the flattened edges are loaded into the rasterizer.
			rasterizer.EditTemplate(fillMode);

			int argb = (((int)color[3]) << 24) | (((int)color[0]) << 16) | (((int)color[1]) << 8) | ((int)color[2]);

			StoreTree renderer = targetSurface.UpdateDrive(rendererId);
			fillContext.handlerAvailable = renderer.DisableToolbox(argb);
			// The non-separable flag is set only for this fill and reset to false at the end, so
			// later fills and strokes do not inherit it.
			fillContext.categoryHandle = nonSeparable;
			renderer.lockHeader = blendModeRenderers[(int)graphicsState.nodeList];

			if (graphicsState.childAddress.childAddress != null)
			{
				backdropSource.DisableQueue(graphicsState.childAddress.childAddress, graphicsState.childAddress.windowToken.X1, graphicsState.childAddress.windowToken.Y1, graphicsState.childAddress.windowToken.Width, graphicsState.childAddress.windowToken.Height);
				fillContext.userDataDisposed = backdropSource;
			}
			else
				fillContext.userDataDisposed = null;

			scanlineRenderer.DisposePane(rasterizer, fillContext, renderer, false);

			fillContext.categoryHandle = false;
		}

		/// <summary>
		/// Rasterizes a stroke or fill into a separate mask surface sized to the shape's bounds,
		/// then hands that surface and its extent to the top group state through DeleteNetwork; no
		/// color is drawn into the target.
		/// </summary>
		internal void UnregisterAssembly(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode, bool nonSeparable)
		{
			pathStorage.ResolveView();
			segmentStorage.ResolveView();
			pathPool.ResolveView();
			rasterizer.ReduceSymbol();

			pathFlattener.JoinClient(1.0);

			// For a stroke the path is flattened with an identity matrix and transformMatrix is
			// applied later by OrderGroup; for a fill the path is transformed while flattening.
			if (stroke != null)
				pathFlattener.DeleteActivator(path.Start, new PdfMatrix(), false, pathPool);
			else
				pathFlattener.DeleteActivator(path.Start, transformMatrix, true, pathPool);

			SymbolLayout graphicsState = graphicsStates.Peek();

			// When the group's lockHeader flag and nonSeparable are both set the clip is
			// effectively unbounded, so the mask also covers area outside the group's rectangle;
			// otherwise it is clipped to that rectangle.
			if (graphicsState.childAddress.lockHeader && nonSeparable)
				// If non separable, clear entire backdrop outside form bounding box
				rasterizer.DeleteActivator(VeryNegative, VeryNegative, VeryPositive, VeryPositive);
			else
				// Next paint operation must cover entire clip extent of backdrop
				rasterizer.DeleteActivator(graphicsState.childAddress.windowToken.X1, graphicsState.childAddress.windowToken.Y1, graphicsState.childAddress.windowToken.X2, graphicsState.childAddress.windowToken.Y2);

			IMaskRenderingSurface form = null;
			BoundingBox formExtent;
			if (stroke != null)
			{
				// M11 serves as the stroke scale; when it is below 0.0001, as with a 90-degree
				// rotation where M11 is 0, M12 is used instead.
				double formScale = transformMatrix.M11;
				if (formScale < 0.0001)
					formScale = transformMatrix.M12;
				rasterizer.OrderGroup(pathFlattener, stroke, transformMatrix, formScale, false, false);
			}
			else
			{
				rasterizer.FormatControl(pathFlattener, 0);
				rasterizer.EditTemplate(fillMode);
			}
			form = null;
			// The rasterizer's bounds are inclusive, so one is added to the far edges; e.g. bounds
			// 10,20 to 49,59 give a 40 by 40 extent. When the rasterizer reports no bounds an
			// empty box is used.
			formExtent = rasterizer.activeCaption.UnregisterPackage ? new BoundingBox(rasterizer.activeCaption.versionAvailable, rasterizer.activeCaption.lockHeader, rasterizer.activeCaption.pathCount + 1, rasterizer.activeCaption.categoryHandle + 1) : new BoundingBox();
			// Outside the unbounded case the extent is trimmed to the clip's far edges; the near
			// edges are not trimmed here.
			if (!(graphicsState.childAddress.lockHeader && nonSeparable))
			{
				if (formExtent.X2 > graphicsState.childAddress.windowToken.X2)
					formExtent.X2 = graphicsState.childAddress.windowToken.X2;
				if (formExtent.Y2 > graphicsState.childAddress.windowToken.Y2)
					formExtent.Y2 = graphicsState.childAddress.windowToken.Y2;
			}
			// An empty or inverted extent skips allocation and drawing, and DeleteNetwork then
			// receives a null form.
			if (formExtent.X2 > formExtent.X1 && formExtent.Y2 > formExtent.Y1)
			{
				// A pooled surface of the requested size is reused when available; otherwise a new
				// one is created from the target at the extent's position and prepared with
				// surfaceOption.
				form = surfacePool.DisposePane(formExtent.Width, formExtent.Height);
				if (form == null)
				{
					form = targetSurface.EnableImage(formExtent.X1, formExtent.Y1, formExtent.Width, formExtent.Height);
					(form as PdfRenderingSurface).JoinClient(surfaceOption);
				}
				else
				{
					(form as PdfRenderingSurface).pathCount = formExtent.Width;
					(form as PdfRenderingSurface).categoryHandle = formExtent.Height;
					// A reused surface keeps its pixels, so its size fields and mask bounds are
					// rewritten to place it at the new extent.
					form.MaskBounds.X1 = formExtent.X1;
					form.MaskBounds.Y1 = formExtent.Y1;
					form.MaskBounds.X2 = formExtent.X2;
					form.MaskBounds.Y2 = formExtent.Y2;
				}

				StoreTree formRenderer = form.GetMaskRenderer() as StoreTree;

				// show group backdrop

				if (graphicsState.childAddress.childAddress != null && (!graphicsState.childAddress.lockHeader || !nonSeparable))
				{
					backdropSource.DisableQueue(graphicsState.childAddress.childAddress, graphicsState.childAddress.windowToken.X1, graphicsState.childAddress.windowToken.Y1, graphicsState.childAddress.windowToken.Width, graphicsState.childAddress.windowToken.Height);
					fillContext.userDataDisposed = backdropSource;
				}
				else
					fillContext.userDataDisposed = null;

				// The shape is drawn into the form's own renderer, not into the target; the
				// backdrop is attached only outside the unbounded non-separable case.
				scanlineRenderer.DisposePane(rasterizer, fillContext, formRenderer, false);
			}

			// Called even when no form was drawn, passing null and the computed extent to the
			// group state.
			graphicsState.childAddress.DeleteNetwork(form, formExtent, nonSeparable);
		}

		/// <summary>
		/// Ends group of path operations composing compatible object.
		/// </summary>
		internal void AttachDockingPane(int x, int y, int width, int height)
		{
			SymbolLayout graphicsState = graphicsStates.Peek();
			// Converts origin plus size into corner form and intersects it with the clip; e.g. x
			// 10, y 10, size 50 by 20 gives 10,10 to 60,30 before intersection.
			BoundingBox compatibleRect = new BoundingBox(x, y, x + width, y + height);
			compatibleRect = BoundingBox.Intersect(compatibleRect, graphicsState.childAddress.windowToken);

			IMaskRenderingSurface childRendering = null;
			// Extracts the part of the group's surface under that rectangle; with no group
			// surface, null is passed on to DeleteNetwork.
			if (graphicsState.childAddress.nodeList != null)
				childRendering = graphicsState.childAddress.nodeList.Extract(compatibleRect);

			// show compatible backdrop
			graphicsState.childAddress.DeleteNetwork(childRendering, compatibleRect, false);
		}

		/// <summary>
		/// Changes isolated group backdrop.
		/// </summary>
		/// <param name="surface">New surface to be set as group backdrop.</param>
		internal void ChangeDrive(IMaskRenderingSurface surface)
		{
			// Replaces the backdrop stored on the top state's group data; later draws read it when
			// they set backdropSource.
			graphicsStates.Peek().childAddress.DisableQueue(surface);
		}

		/// <summary>
		/// Draws an image by filling the unit square mapped through transformMatrix, with the image
		/// renderer supplying colors. Each renderer gets the inverse of transformMatrix combined
		/// with a 1/width by 1/height scale, which maps device points back into image pixel
		/// coordinates; e.g. a 100 by 50 image adds a 0.01 by 0.02 scale before inversion.
		/// </summary>
		internal void QuoteAspect(ConditionSettings imageRenderer, ConditionSettings imageMaskRenderer, bool nonSeparable)
		{
			PdfMatrix mat = new PdfMatrix(transformMatrix);
			mat.Multiply(PdfMatrix.ScaledMatrix(1.0 / imageRenderer.AttachDockingPane.Width, 1.0 / imageRenderer.AttachDockingPane.Height));
			mat.Invert();
			imageRenderer.UnregisterAssembly = new RegistryScope(mat);

			// The mask renderer gets its own inverse built from the mask's dimensions, since the
			// mask may differ in size from the image, and is then updated with UpdateDrive.
			if (imageMaskRenderer != null)
			{
				mat = new PdfMatrix(transformMatrix);
				mat.Multiply(PdfMatrix.ScaledMatrix(1.0 / imageMaskRenderer.AttachDockingPane.Width, 1.0 / imageMaskRenderer.AttachDockingPane.Height));
				mat.Invert();
				imageMaskRenderer.UnregisterAssembly = new RegistryScope(mat);
				imageMaskRenderer.UpdateDrive();
			}

			pathStorage.ResolveView();
			segmentStorage.ResolveView();
			pathPool.ResolveView();
			rasterizer.ReduceSymbol();

			pathFlattener.JoinClient(1.0);

			// The closed unit square is the image's footprint; flattening it through
			// transformMatrix gives the device-space area to fill.
			GraphicPath compositePath = new GraphicPath();
			compositePath.ListAssembly(0, 0);
			compositePath.CheckDevice(1, 0);
			compositePath.CheckDevice(1, 1);
			compositePath.CheckDevice(0, 1);
			compositePath.UnregisterPackage();

			pathFlattener.DeleteActivator(compositePath.Start, transformMatrix, false, pathPool);

			SymbolLayout graphicsState = graphicsStates.Peek();
			rasterizer.DeleteActivator(graphicsState.childAddress.windowToken.X1, graphicsState.childAddress.windowToken.Y1, graphicsState.childAddress.windowToken.X2, graphicsState.childAddress.windowToken.Y2);

			rasterizer.FormatControl(pathFlattener, 0);

			StoreTree renderer = targetSurface.UpdateDrive(rendererId);
			// The solid color is zero because pixel colors come from imageRenderer during the
			// scanline pass.
			fillContext.handlerAvailable = renderer.DisableToolbox(0);
			renderer.lockHeader = blendModeRenderers[(int)graphicsState.nodeList];

			if (graphicsState.childAddress.childAddress != null)
			{
				backdropSource.DisableQueue(graphicsState.childAddress.childAddress, graphicsState.childAddress.windowToken.X1, graphicsState.childAddress.windowToken.Y1, graphicsState.childAddress.windowToken.Width, graphicsState.childAddress.windowToken.Height);
				fillContext.userDataDisposed = backdropSource;
			}
			else
				fillContext.userDataDisposed = null;

			// For a 1 by 1 target drawn with the bilinear opaque renderer, the first strip's RGB
			// triples are averaged and written back so every pixel holds the average; e.g. triples
			// (10,20,30) and (30,40,50) both become (20,30,40). This changes the image's strip
			// data in place.
			if (targetSurface.Width == 1 && targetSurface.Height == 1 && imageRenderer is ConditionContext)
			{
				byte[] strip = (imageRenderer.AttachDockingPane.ImageStream as PdfImageStream).Strips[0];

				int r = 0, g = 0, b = 0;
				for (int i = 0; i < strip.Length; i += 3)
				{
					r += strip[i];
					g += strip[i + 1];
					b += strip[i + 2];
				}

				// Integer division truncates each average toward zero.
				r = r / (strip.Length / 3);
				g = g / (strip.Length / 3);
				b = b / (strip.Length / 3);

				for (int i = 0; i < strip.Length; i += 3)
				{
					strip[i] = (byte)r;
					strip[i + 1] = (byte)g;
					strip[i + 2] = (byte)b;
				}
			}

			// The non-separable flag is set only for the image pass and reset afterwards.
			fillContext.categoryHandle = nonSeparable;
			scanlineRenderer.ShowPage(rasterizer, fillContext, renderer, imageRenderer);
			fillContext.categoryHandle = false;
		}

		/// <summary>
		/// Estimates the image's device size in pixels from the lengths of the unit square's bottom
		/// edge and right edge after transformation, rounded to the nearest integer; e.g. a
		/// transform scaling x by 200 and y by 100 gives 200 by 100.
		/// </summary>
		private void ComputeDeviceSize(out int actualWidth, out int actualHeight)
		{
			double x, y;
			transformMatrix.TransformPoint(0, 0, out x, out y);

			double xx, xy;
			transformMatrix.TransformPoint(1, 0, out xx, out xy);

			double yx, yy;
			transformMatrix.TransformPoint(1, 1, out yx, out yy);

			actualWidth = (int)(System.Math.Sqrt((xx - x) * (xx - x) + (xy - y) * (xy - y)) + 0.5);
			actualHeight = (int)(System.Math.Sqrt((yx - xx) * (yx - xx) + (yy - xy) * (yy - xy)) + 0.5);
		}

		/// <summary>
		/// Draws an opaque image: chooses the opaque downscaling option when the device size fits
		/// within the image on both axes, else the upscaling option, then builds the matching
		/// renderer and draws with no mask.
		/// </summary>
		internal void GenerateEditor(PdfVisualImage image, double alpha01, bool nonSeparable, PdfRendererImageOptions renderingOptions)
		{
			int actualWidth, actualHeight;
			ComputeDeviceSize(out actualWidth, out actualHeight);

			ConditionSettings imageRenderer = null;
			PdfRendererImageScalingMode downscalingMode = PdfRendererImageScalingMode.Bicubic;
			// Example: a 400 by 300 image shown at 200 by 150 uses the downscaling option; shown
			// at 500 by 150 it uses the upscaling option because one axis is larger.
			if (actualWidth <= image.Width && actualHeight <= image.Height)
				downscalingMode = renderingOptions.OpaqueImageDownscalingMode;
			else
				downscalingMode = renderingOptions.OpaqueImageUpscalingMode;

			// A scaling mode outside the three cases leaves imageRenderer null when it reaches
			// QuoteAspect.
			switch (downscalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					imageRenderer = new ImageCollection(image, null, (byte)(alpha01 * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					imageRenderer = new ConditionContext(image, null, (byte)(alpha01 * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					MenuStack colorMap = new MenuStack();
					colorMap.UnregisterPackage(new DeviceCollection(), true);
					imageRenderer = new DiskList(image, null, colorMap, (byte)(alpha01 * 255 + 0.5));
					break;
			}

			QuoteAspect(imageRenderer, null, nonSeparable);
		}

		/// <summary>
		/// Draws an image with an optional mask: picks a mask renderer from the mask's bit depth,
		/// then an image renderer from the transparent-image scaling options, and draws both
		/// through QuoteAspect.
		/// </summary>
		internal void ToggleContext(PdfVisualImage image, double alpha01, bool nonSeparable, PdfRendererImageOptions renderingOptions)
		{
			int actualWidth, actualHeight;
			ComputeDeviceSize(out actualWidth, out actualHeight);

			ConditionSettings imageRenderer = null;
			ConditionSettings imageMaskRenderer = null;

			if (image.Mask != null)
			{
				// Only 1-bit and 8-bit masks get a renderer; other depths leave imageMaskRenderer
				// null and the image is drawn unmasked.
				switch (image.Mask.BitsPerComponent)
				{
					case 1:
						#region Render image mask

						// This table is passed as the decode argument to both 1-bit mask
						// renderers.
						byte[] maskDecodeTable = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

						// The colormap-based renderer is used when the device size fits within the
						// mask, or when the mask requests interpolation even while upscaling.
						if (actualWidth <= image.Mask.Width && actualHeight <= image.Mask.Height || image.Mask.Interpolate)
						{
							MenuStack indexedColorMap = new MenuStack();
							indexedColorMap.UnregisterPackage(new DeviceCollection(), true);
							imageMaskRenderer = new RegistryStack(image.Mask, null, indexedColorMap, maskDecodeTable, (byte)(alpha01 * 255 + 0.5));
						}
						else
						{
							imageMaskRenderer = new ServerToken(image.Mask, null, maskDecodeTable, (byte)(alpha01 * 255 + 0.5));
						}

						#endregion Render image mask
						break;
					case 8:
						#region Render soft mask

						if (actualWidth <= image.Mask.Width && actualHeight <= image.Mask.Height || image.Mask.Interpolate)
						{
							MenuStack indexedColorMap = new MenuStack();
							indexedColorMap.UnregisterPackage(new DeviceCollection(), true);
							imageMaskRenderer = new PartitionService(image.Mask, null, indexedColorMap, (byte)(alpha01 * 255 + 0.5));
						}
						else
						{
							imageMaskRenderer = new EditorList(image.Mask, null, (byte)(alpha01 * 255 + 0.5));
						}

						#endregion Render soft mask
						break;
				}
			}

			// The image renderer's scaling mode is chosen separately from the mask's, using the
			// transparent-image options.
			PdfRendererImageScalingMode downscalingMode = PdfRendererImageScalingMode.Bicubic;
			if (actualWidth <= image.Width && actualHeight <= image.Height)
				downscalingMode = renderingOptions.TransparentImageDownscalingMode;
			else
				downscalingMode = renderingOptions.TransparentImageUpscalingMode;

			switch (downscalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					imageRenderer = new ProcessAttribute(image, null, (byte)(alpha01 * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					imageRenderer = new PackageList(image, null, (byte)(alpha01 * 255 + 0.5), imageMaskRenderer);
					break;
				case PdfRendererImageScalingMode.Bicubic:
					MenuStack colorMap = new MenuStack();
					colorMap.UnregisterPackage(new DeviceCollection(), true);
					imageRenderer = new VectorLayout(image, null, colorMap, (byte)(alpha01 * 255 + 0.5), imageMaskRenderer);
					break;
			}

			// The nearest-neighbour renderer is not given the mask renderer, but QuoteAspect still
			// receives it and sets up its inverse matrix.
			QuoteAspect(imageRenderer, imageMaskRenderer, nonSeparable);
		}

		/// <summary>
		/// Draws an image with the indexed-image scaling options, choosing a renderer by mode as
		/// the other image methods do, with no mask and no decode table.
		/// </summary>
		internal void QuoteCondition(PdfVisualImage image, double alpha01, bool nonSeparable, PdfRendererImageOptions renderingOptions)
		{
			int actualWidth, actualHeight;
			ComputeDeviceSize(out actualWidth, out actualHeight);

			ConditionSettings imageRenderer = null;
			PdfRendererImageScalingMode downscalingMode = PdfRendererImageScalingMode.Bicubic;
			if (actualWidth <= image.Width && actualHeight <= image.Height)
				downscalingMode = renderingOptions.IndexedImageDownscalingMode;
			else
				downscalingMode = renderingOptions.IndexedImageUpscalingMode;

			switch (downscalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					imageRenderer = new EditorList(image, null, (byte)(alpha01 * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					imageRenderer = new ProjectLoader(image, null, (byte)(alpha01 * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					MenuStack colorMap = new MenuStack();
					colorMap.UnregisterPackage(new DeviceCollection(), true);
					imageRenderer = new PartitionService(image, null, colorMap, (byte)(alpha01 * 255 + 0.5));
					break;
			}

			QuoteAspect(imageRenderer, null, nonSeparable);
		}

		/// <summary>
		/// Draws an image using a caller-supplied decode table, choosing the renderer by the
		/// indexed-image scaling options; every renderer built here is given the table.
		/// </summary>
		internal void FindSolution(PdfVisualImage image, byte[] decode, double alpha01, bool nonSeparable, PdfRendererImageOptions renderingOptions)
		{
			int actualWidth, actualHeight;
			ComputeDeviceSize(out actualWidth, out actualHeight);

			ConditionSettings imageRenderer = null;
			PdfRendererImageScalingMode downscalingMode = PdfRendererImageScalingMode.Bicubic;
			if (actualWidth <= image.Width && actualHeight <= image.Height)
				downscalingMode = renderingOptions.IndexedImageDownscalingMode;
			else
				downscalingMode = renderingOptions.IndexedImageUpscalingMode;

			switch (downscalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					imageRenderer = new ServerToken(image, null, decode, (byte)(alpha01 * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					imageRenderer = new XmlFileCollection(image, null, decode, (byte)(alpha01 * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					MenuStack colorMap = new MenuStack();
					colorMap.UnregisterPackage(new DeviceCollection(), true);
					imageRenderer = new RegistryStack(image, null, colorMap, decode, (byte)(alpha01 * 255 + 0.5));
					break;
			}

			QuoteAspect(imageRenderer, null, nonSeparable);
		}

		/// <summary>
		/// Same flow as FindSolution but the scaling mode comes from the black-and-white image
		/// options, and the bicubic case uses a different renderer type.
		/// </summary>
		internal void NavigateTreeNode(PdfVisualImage image, byte[] decode, double alpha01, bool nonSeparable, PdfRendererImageOptions renderingOptions)
		{
			int actualWidth, actualHeight;
			ComputeDeviceSize(out actualWidth, out actualHeight);

			ConditionSettings imageRenderer = null;
			PdfRendererImageScalingMode downscalingMode = PdfRendererImageScalingMode.Bicubic;
			if (actualWidth <= image.Width && actualHeight <= image.Height)
				downscalingMode = renderingOptions.BlackWhiteImageDownscalingMode;
			else
				downscalingMode = renderingOptions.BlackWhiteImageUpscalingMode;

			switch (downscalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					imageRenderer = new ServerToken(image, null, decode, (byte)(alpha01 * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					imageRenderer = new XmlFileCollection(image, null, decode, (byte)(alpha01 * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					MenuStack colorMap = new MenuStack();
					colorMap.UnregisterPackage(new DeviceCollection(), true);
					imageRenderer = new ControlAttribute(image, null, colorMap, decode, (byte)(alpha01 * 255 + 0.5));
					break;
			}

			QuoteAspect(imageRenderer, null, nonSeparable);
		}

		/// <summary>
		/// Copies compatible rendering surface to current rendering surface.
		/// </summary>
		internal void CleanControl(PdfRenderingSurface surface, int destinationX, int destinationY)
		{
			// Copies the whole source surface, from its own bounds origin and size, to the
			// destination point, with no backdrop and option 0.
			CleanControl(surface, surface.Bounds.X1, surface.Bounds.Y1, surface.pathCount, surface.categoryHandle, destinationX, destinationY, null, 0);
		}

		internal void CleanControl(PdfRenderingSurface surface, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface backdrop, int option)
		{
			StoreTree renderer = targetSurface.UpdateDrive(rendererId);
			SymbolLayout graphicsState = graphicsStates.Peek();
			// Uses the current top state's blend mode, so copies blend the same way as path and
			// image draws.
			renderer.lockHeader = blendModeRenderers[(int)graphicsState.nodeList];

			renderer.ShowPane(surface, sourceX, sourceY, width, height, destinationX, destinationY, backdrop, option);
		}

		/// <summary>
		/// Fills current clip with pattern resource.
		/// </summary>
		/// <param name="pattern">Pattern used to to paint.</param>
		/// <param name="alpha01">Alpha value.</param>
		internal void RemoveMenuItem(GraphicPattern pattern, double alpha01)
		{
			// Fills the current clip rectangle with a tiled pattern: tiles are copied into a
			// scratch surface the size of the clip, which is then copied to the target at the clip
			// origin with the group backdrop scaled by alpha.
			SymbolLayout graphicsState = graphicsStates.Peek();

			// An empty clip returns before any surface is allocated.
			if (graphicsState.childAddress.windowToken.Width == 0 || graphicsState.childAddress.windowToken.Height == 0)
				return;

			BoundingBox coloringRect = graphicsState.childAddress.windowToken;
			PdfRenderingSurface patternRendering = pattern.Tile;
			PdfMatrix mat = new PdfMatrix(patternMatrix);
			mat.Multiply(pattern.Matrix);

			#region Check if pattern rectangle is aligned with clip rectangle

			// A pattern counts as aligned when its box starts at 0,0, spans exactly one step in
			// each direction, and the combined matrix is a pure scale or a 90-degree rotation, so
			// tiles can be placed by integer offsets from the translation.
			bool aligned;
			if ((pattern.Bbox[0] == 0) && (pattern.Bbox[1] == 0) && (pattern.Bbox[2] == pattern.XStep) && (pattern.Bbox[3] == pattern.YStep) && (mat.IsScaled() || mat.Is90Rotated()))
				aligned = true;
			else
				aligned = false;

			#endregion Check if pattern rectangle is aligned with clip rectangle

			// Width and height of the pattern cell in device space come from its transformed
			// bounding rectangle.
			double[] transformedPatternRect = mat.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double transformedPatternWidth = transformedPatternRect[2] - transformedPatternRect[0];
			double transformedPatternHeight = transformedPatternRect[3] - transformedPatternRect[1];

			// Truncated cell sizes are clamped to at least 1 because they divide device offsets in
			// the aligned range below.
			int actualTransformedPatternWidth = (int)transformedPatternWidth;
			int actualTransformedPatternHeight = (int)transformedPatternHeight;

			if (actualTransformedPatternWidth == 0)
				actualTransformedPatternWidth = 1;
			if (actualTransformedPatternHeight == 0)
				actualTransformedPatternHeight = 1;

			#region Compute pattern cell range

			// The clip is mapped into pattern space to find which cell indices can overlap it.
			PdfMatrix inverseMat = new PdfMatrix(mat);
			inverseMat.Invert();

			double[] clipRectInPatternSpace = inverseMat.TransformRectangle(coloringRect.X1, coloringRect.Y1, coloringRect.X2, coloringRect.Y2);

			// Start index subtracts the box's far edge and end index its near edge, so any cell
			// whose box touches the clip is included; e.g. clip 0 to 100, box 0 to 10, step 10
			// gives indices -1 to 10.
			int patternIndexXStart = (int)System.Math.Floor((clipRectInPatternSpace[0] - pattern.Bbox[2]) / pattern.XStep);
			int patternIndexXEnd = (int)System.Math.Ceiling((clipRectInPatternSpace[2] - pattern.Bbox[0]) / pattern.XStep);
			int patternIndexYStart = (int)System.Math.Floor((clipRectInPatternSpace[1] - pattern.Bbox[3]) / pattern.YStep);
			int patternIndexYEnd = (int)System.Math.Ceiling((clipRectInPatternSpace[3] - pattern.Bbox[1]) / pattern.YStep);

			// For aligned patterns the range is widened by a device-pixel estimate, so rounding in
			// the inverse mapping cannot drop an edge cell.
			if (aligned)
			{
				int x = (int)(mat.TX + 0.5);
				int y = (int)(mat.TY + 0.5);

				// C# integer division truncates toward zero, so one is subtracted when the clip
				// edge lies left of the origin; e.g. X1 5, origin 12, width 10 gives 0, corrected
				// to -1.
				int patternIndexXStart2 = (coloringRect.X1 - x) / actualTransformedPatternWidth;
				if (coloringRect.X1 < x)
					patternIndexXStart2--;
				if (patternIndexXStart2 < patternIndexXStart)
					patternIndexXStart = patternIndexXStart2;
				int patternIndexXEnd2 = (coloringRect.X2 - x) / actualTransformedPatternWidth;
				if (coloringRect.X2 <= x)
					patternIndexXEnd2--;
				if (patternIndexXEnd2 > patternIndexXEnd)
					patternIndexXEnd = patternIndexXEnd2;

				int patternIndexYStart2 = (coloringRect.Y1 - y) / actualTransformedPatternHeight;
				if (coloringRect.Y1 < y)
					patternIndexYStart2--;
				if (patternIndexYStart2 < patternIndexYStart)
					patternIndexYStart = patternIndexYStart2;
				int patternIndexYEnd2 = (coloringRect.Y2 - y) / actualTransformedPatternHeight;
				if (coloringRect.Y2 <= y)
					patternIndexYEnd2--;
				if (patternIndexYEnd2 > patternIndexYEnd)
					patternIndexYEnd = patternIndexYEnd2;
			}

			#endregion Compute pattern cell range

			// Offset from the matrix translation to the transformed box's minimum corner, added to
			// each transformed cell origin in the non-aligned loop.
			double patternTxTy0X = transformedPatternRect[0] - mat.TX;
			double patternTxTy0Y = transformedPatternRect[1] - mat.TY;

			// The scratch surface covers only the clip rectangle, so tile positions below are
			// relative to its X1, Y1, and a nested instance with its own base state draws into it.
			PdfRenderingSurface fillSurface = targetSurface.CreateCompatibleSurface(0, 0, coloringRect.Width, coloringRect.Height);
			ProcessSite fillRenderer = new ProcessSite(fillSurface, rendererId, surfaceOption, scanlineRenderer.windowToken);

			// A nonzero ArgbFill recolors the tile's opaque pixels before copying; this changes
			// pattern.Tile itself, so the color remains for later uses of the same tile.
			if (pattern.ArgbFill != 0)
				patternRendering.SetColorForOpaquePixels(pattern.ArgbFill);

			int transformedPatternX;
			int transformedPatternY;
			int sourcePointX;
			int sourcePointY;
			int destinationPointX;
			int destinationPointY;
			int width;
			int height;

			// If the first cell's left edge lands inside the clip, one more cell is added on the
			// left so no gap is left at the edge.
			int startX = (int)(mat.TX + patternIndexXStart * transformedPatternWidth + 0.5) - coloringRect.X1;
			if (startX > 0)
				patternIndexXStart--;

			int startY = (int)(mat.TY + patternIndexYStart * transformedPatternHeight + 0.5) - coloringRect.Y1;
			if (startY > 0)
				patternIndexYStart--;

			// The group backdrop is read before tiling; it is scaled by alpha and passed as the
			// backdrop of the final copy.
			IMaskRenderingSurface selectCategory = graphicsState.childAddress.childAddress;

			// Aligned tiles are positioned by translation plus index times the cell size; other
			// tiles transform each cell origin through the full matrix.
			if (aligned)
			{
				for (int patternIndexX = patternIndexXStart; patternIndexX <= patternIndexXEnd; patternIndexX++)
				{
					transformedPatternX = (int)(mat.TX + patternIndexX * transformedPatternWidth + 0.5) - coloringRect.X1;

					if (transformedPatternX + pattern.Tile.Bounds.Width < 0)
						continue;
					if (transformedPatternX >= coloringRect.Width)
						continue;

					// A tile starting left of the clip is copied from an offset inside it; e.g.
					// position -3 with width 10 copies columns 3 to 9 to column 0, width 7.
					if (transformedPatternX < 0)
					{
						sourcePointX = -transformedPatternX;
						destinationPointX = 0;
						width = pattern.Tile.Bounds.Width + transformedPatternX;
					}
					else
					{
						sourcePointX = 0;
						destinationPointX = transformedPatternX;
						width = pattern.Tile.Bounds.Width;
					}
					// Trims the right side so the copy stays inside the scratch surface; e.g.
					// destination 95, width 10, clip width 100 gives width 5.
					if (destinationPointX + width > coloringRect.Width)
						width = coloringRect.Width - destinationPointX;

					for (int patternIndexY = patternIndexYStart; patternIndexY <= patternIndexYEnd; patternIndexY++)
					{
						transformedPatternY = (int)(mat.TY + patternIndexY * transformedPatternHeight + 0.5) - coloringRect.Y1;

						if (transformedPatternY + pattern.Tile.Bounds.Height < 0)
							continue;
						if (transformedPatternY >= coloringRect.Height)
							continue;

						// Same trimming on the vertical axis; height is reduced by the hidden rows
						// at the top.
						if (transformedPatternY < 0)
						{
							sourcePointY = -transformedPatternY;
							destinationPointY = 0;
							height = pattern.Tile.Bounds.Height - sourcePointY;
						}
						else
						{
							sourcePointY = 0;
							destinationPointY = transformedPatternY;
							height = pattern.Tile.Bounds.Height;
						}
						if (destinationPointY + height > coloringRect.Height)
							height = coloringRect.Height - destinationPointY;

						fillRenderer.CleanControl(patternRendering, sourcePointX, sourcePointY, width, height, destinationPointX, destinationPointY, null, 0);
					}
				}
			}
			else
			{
				// Every cell in the range is visited; cells whose tile lies entirely outside the
				// scratch surface are skipped by the checks below.
				for (int patternIndexX = patternIndexXStart; patternIndexX <= patternIndexXEnd; patternIndexX++)
				{
					for (int patternIndexY = patternIndexYStart; patternIndexY <= patternIndexYEnd; patternIndexY++)
					{
						double transformedPatternXdouble = patternIndexX * pattern.XStep;
						double transformedPatternYdouble = patternIndexY * pattern.YStep;

						// Transforms the cell origin index times step into device space; adding
						// patternTxTy0X and patternTxTy0Y gives the tile's top-left corner.
						mat.TransformPoint(ref transformedPatternXdouble, ref transformedPatternYdouble);

						// Tile size here comes from the tile surface's pathCount and
						// categoryHandle fields, whereas the aligned loop reads Bounds.
						transformedPatternX = (int)(transformedPatternXdouble + patternTxTy0X + 0.5) - coloringRect.X1;

						if (transformedPatternX + pattern.Tile.pathCount < 0)
							continue;
						if (transformedPatternX >= coloringRect.Width)
							continue;

						transformedPatternY = (int)(transformedPatternYdouble + patternTxTy0Y + 0.5) - coloringRect.Y1;

						if (transformedPatternY + pattern.Tile.categoryHandle < 0)
							continue;
						if (transformedPatternY >= coloringRect.Height)
							continue;

						if (transformedPatternX < 0)
						{
							sourcePointX = -transformedPatternX;
							destinationPointX = 0;
							width = pattern.Tile.pathCount + transformedPatternX;
						}
						else
						{
							sourcePointX = 0;
							destinationPointX = transformedPatternX;
							width = pattern.Tile.pathCount;
						}
						if (destinationPointX + width > coloringRect.Width)
							width = coloringRect.Width - destinationPointX;

						if (transformedPatternY < 0)
						{
							sourcePointY = -transformedPatternY;
							destinationPointY = 0;
							height = pattern.Tile.categoryHandle - sourcePointY;
						}
						else
						{
							sourcePointY = 0;
							destinationPointY = transformedPatternY;
							height = pattern.Tile.categoryHandle;
						}
						if (destinationPointY + height > coloringRect.Height)
							height = coloringRect.Height - destinationPointY;

						fillRenderer.CleanControl(patternRendering, sourcePointX, sourcePointY, width, height, destinationPointX, destinationPointY, null, 0);
					}
				}
			}

			// The backdrop is scaled by the alpha byte, e.g. alpha 0.5 gives 128, before the
			// scratch surface is composited.
			if (selectCategory != null)
				selectCategory.Adjust((byte)(255 * alpha01 + 0.5));

			// copy pattern surface
			CleanControl(fillSurface, 0, 0, fillSurface.pathCount, fillSurface.categoryHandle, coloringRect.X1, coloringRect.Y1, selectCategory, 0);
		}

		/// <summary>
		/// Fills the clip with a shading pattern by the same tiling steps as RemoveMenuItem, into a
		/// clip-sized scratch surface copied to the target with the alpha-scaled backdrop.
		/// </summary>
		internal void CloneXmlFile(GraphicPattern shadingPattern, double alpha01)
		{
			SymbolLayout graphicsState = graphicsStates.Peek();

			if (graphicsState.childAddress.windowToken.Width == 0 || graphicsState.childAddress.windowToken.Height == 0)
				return;

			BoundingBox coloringRect = graphicsState.childAddress.windowToken;
			PdfRenderingSurface patternRendering = shadingPattern.Tile;
			PdfMatrix mat = new PdfMatrix(patternMatrix);
			mat.Multiply(shadingPattern.Matrix);

			#region Check if pattern rectangle is aligned with fill rectangle

			bool aligned;
			if ((shadingPattern.Bbox[0] == 0) && (shadingPattern.Bbox[1] == 0) && (shadingPattern.Bbox[2] == shadingPattern.XStep) && (shadingPattern.Bbox[3] == shadingPattern.YStep) && (mat.IsScaled() || mat.Is90Rotated()))
				aligned = true;
			else
				aligned = false;

			#endregion Check if pattern rectangle is aligned with fill rectangle

			double[] transformedPatternRect = mat.TransformRectangle(shadingPattern.Bbox[0], shadingPattern.Bbox[1], shadingPattern.Bbox[2], shadingPattern.Bbox[3]);

			double transformedPatternWidth = transformedPatternRect[2] - transformedPatternRect[0];
			double transformedPatternHeight = transformedPatternRect[3] - transformedPatternRect[1];

			int actualTransformedPatternWidth = (int)transformedPatternWidth;
			int actualTransformedPatternHeight = (int)transformedPatternHeight;

			if (actualTransformedPatternWidth == 0)
				actualTransformedPatternWidth = 1;
			if (actualTransformedPatternHeight == 0)
				actualTransformedPatternHeight = 1;

			#region Compute Pattern Cell Range

			PdfMatrix inverseMat = new PdfMatrix(mat);
			inverseMat.Invert();

			// The inverse mapping here starts at the device origin, not at the clip's X1, Y1, so
			// the index range spans from 0,0 to the clip's far corner.
			double[] clipRectInPatternSpace = inverseMat.TransformRectangle(0, 0, coloringRect.X2, coloringRect.Y2);

			int patternIndexXStart = (int)System.Math.Floor((clipRectInPatternSpace[0] - shadingPattern.Bbox[2]) / shadingPattern.XStep);
			int patternIndexXEnd = (int)System.Math.Ceiling((clipRectInPatternSpace[2] - shadingPattern.Bbox[0]) / shadingPattern.XStep);
			int patternIndexYStart = (int)System.Math.Floor((clipRectInPatternSpace[1] - shadingPattern.Bbox[3]) / shadingPattern.YStep);
			int patternIndexYEnd = (int)System.Math.Ceiling((clipRectInPatternSpace[3] - shadingPattern.Bbox[1]) / shadingPattern.YStep);

			if (aligned)
			{
				int x = (int)(mat.TX + 0.5);
				int y = (int)(mat.TY + 0.5);

				int patternIndexXStart2 = (coloringRect.X1 - x) / actualTransformedPatternWidth;
				if (coloringRect.X1 < x)
					patternIndexXStart2--;
				if (patternIndexXStart2 < patternIndexXStart)
					patternIndexXStart = patternIndexXStart2;
				int patternIndexXEnd2 = (coloringRect.X2 - x) / actualTransformedPatternWidth;
				if (coloringRect.X2 <= x)
					patternIndexXEnd2--;
				if (patternIndexXEnd2 > patternIndexXEnd)
					patternIndexXEnd = patternIndexXEnd2;

				int patternIndexYStart2 = (coloringRect.Y1 - y) / actualTransformedPatternHeight;
				if (coloringRect.Y1 < y)
					patternIndexYStart2--;
				if (patternIndexYStart2 < patternIndexYStart)
					patternIndexYStart = patternIndexYStart2;
				int patternIndexYEnd2 = (coloringRect.Y2 - y) / actualTransformedPatternHeight;
				if (coloringRect.Y2 <= y)
					patternIndexYEnd2--;
				if (patternIndexYEnd2 > patternIndexYEnd)
					patternIndexYEnd = patternIndexYEnd2;
			}

			#endregion Compute Pattern Cell Range

			double patternTxTy0X = transformedPatternRect[0] - mat.TX;
			double patternTxTy0Y = transformedPatternRect[1] - mat.TY;

			PdfRenderingSurface fillSurface = targetSurface.CreateCompatibleSurface(0, 0, coloringRect.Width, coloringRect.Height);
			ProcessSite fillRenderer = new ProcessSite(fillSurface, rendererId, surfaceOption, scanlineRenderer.windowToken);

			if (shadingPattern.ArgbFill != 0)
				patternRendering.SetColorForOpaquePixels(shadingPattern.ArgbFill);

			int transformedPatternX;
			int transformedPatternY;
			int sourcePointX;
			int sourcePointY;
			int destinationPointX;
			int destinationPointY;
			int width;
			int height;

			// This start check measures from the device origin, without subtracting
			// coloringRect.X1 as the tiling method does.
			int startX = (int)(mat.TX + patternIndexXStart * transformedPatternWidth + 0.5);
			if (startX > 0)
				patternIndexXStart--;

			int startY = (int)(mat.TY + patternIndexYStart * transformedPatternHeight + 0.5);
			if (startY > 0)
				patternIndexYStart--;

			IMaskRenderingSurface selectCategory = graphicsState.childAddress.childAddress;
			if (aligned)
			{
				for (int patternIndexX = patternIndexXStart; patternIndexX <= patternIndexXEnd; patternIndexX++)
				{
					// Aligned tile positions here are not shifted by coloringRect.X1 or Y1, while
					// the non-aligned loop below does subtract them.
					transformedPatternX = (int)(mat.TX + patternIndexX * transformedPatternWidth + 0.5);

					if (transformedPatternX + shadingPattern.Tile.Bounds.Width < 0)
						continue;
					if (transformedPatternX >= coloringRect.Width)
						continue;

					if (transformedPatternX < 0)
					{
						sourcePointX = -transformedPatternX;
						destinationPointX = 0;
						width = shadingPattern.Tile.Bounds.Width + transformedPatternX;
					}
					else
					{
						sourcePointX = 0;
						destinationPointX = transformedPatternX;
						width = shadingPattern.Tile.Bounds.Width;
					}
					if (destinationPointX + width > coloringRect.Width)
						width = coloringRect.Width - destinationPointX;

					for (int patternIndexY = patternIndexYStart; patternIndexY <= patternIndexYEnd; patternIndexY++)
					{
						transformedPatternY = (int)(mat.TY + patternIndexY * transformedPatternHeight + 0.5);

						if (transformedPatternY + shadingPattern.Tile.Bounds.Height < 0)
							continue;
						if (transformedPatternY >= coloringRect.Height)
							continue;

						if (transformedPatternY < 0)
						{
							sourcePointY = -transformedPatternY;
							destinationPointY = 0;
							height = shadingPattern.Tile.Bounds.Height - sourcePointY;
						}
						else
						{
							sourcePointY = 0;
							destinationPointY = transformedPatternY;
							height = shadingPattern.Tile.Bounds.Height;
						}
						if (destinationPointY + height > coloringRect.Height)
							height = coloringRect.Height - destinationPointY;

						fillRenderer.CleanControl(patternRendering, sourcePointX, sourcePointY, width, height, destinationPointX, destinationPointY, null, 0);
					}
				}
			}
			else
			{
				for (int patternIndexX = patternIndexXStart; patternIndexX <= patternIndexXEnd; patternIndexX++)
				{
					for (int patternIndexY = patternIndexYStart; patternIndexY <= patternIndexYEnd; patternIndexY++)
					{
						double transformedPatternXdouble = patternIndexX * shadingPattern.XStep;
						double transformedPatternYdouble = patternIndexY * shadingPattern.YStep;

						mat.TransformPoint(ref transformedPatternXdouble, ref transformedPatternYdouble);

						// The non-aligned placement matches the tiling method: transformed cell
						// origin plus box offset, relative to the clip origin.
						transformedPatternX = (int)(transformedPatternXdouble + patternTxTy0X + 0.5) - coloringRect.X1;

						if (transformedPatternX + shadingPattern.Tile.pathCount < 0)
							continue;
						if (transformedPatternX >= coloringRect.Width)
							continue;

						transformedPatternY = (int)(transformedPatternYdouble + patternTxTy0Y + 0.5) - coloringRect.Y1;

						if (transformedPatternY + shadingPattern.Tile.categoryHandle < 0)
							continue;
						if (transformedPatternY >= coloringRect.Height)
							continue;

						if (transformedPatternX < 0)
						{
							sourcePointX = -transformedPatternX;
							destinationPointX = 0;
							width = shadingPattern.Tile.pathCount + transformedPatternX;
						}
						else
						{
							sourcePointX = 0;
							destinationPointX = transformedPatternX;
							width = shadingPattern.Tile.pathCount;
						}
						if (destinationPointX + width > coloringRect.Width)
							width = coloringRect.Width - destinationPointX;

						if (transformedPatternY < 0)
						{
							sourcePointY = -transformedPatternY;
							destinationPointY = 0;
							height = shadingPattern.Tile.categoryHandle - sourcePointY;
						}
						else
						{
							sourcePointY = 0;
							destinationPointY = transformedPatternY;
							height = shadingPattern.Tile.categoryHandle;
						}
						if (destinationPointY + height > coloringRect.Height)
							height = coloringRect.Height - destinationPointY;

						fillRenderer.CleanControl(patternRendering, sourcePointX, sourcePointY, width, height, destinationPointX, destinationPointY, null, 0);
					}
				}
			}

			// Alpha scaling of the backdrop and the final copy match the tiling method's last
			// steps.
			if (selectCategory != null)
				selectCategory.Adjust((byte)(255 * alpha01 + 0.5));

			// copy shading surface
			CleanControl(fillSurface, 0, 0, fillSurface.pathCount, fillSurface.categoryHandle, coloringRect.X1, coloringRect.Y1, selectCategory, 0);
		}
	}
}
