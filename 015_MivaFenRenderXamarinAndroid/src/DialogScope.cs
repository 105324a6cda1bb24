/*
 * Draws filled and stroked paths, images and tiled patterns onto one PdfRenderingSurface through a
 * scanline pipeline built in the constructor. Path points feed an edge queue, the flattener writes
 * into its own point buffer, the rasterizer reads the edge queue, and the scanline renderer paints
 * the rasterizer's output through a renderer from the surface, using a blend-mode entry and an
 * optional clip mask. A stack of ClientDictionary states holds the clip window, blend mode and
 * mask surfaces. UncheckWindow pushes a copy of the top state and AttachStream pops it, so the two
 * calls are meant to be paired. Every draw call clears and reuses the same buffers, so only one
 * draw can be in progress per instance. Pattern methods copy tiles into a nested DialogScope on a
 * compatible surface and then composite that surface back through the current mask.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Owns one target surface, the drawing pipeline objects and the graphics state stack, and
	/// reuses all of them across draw calls.
	/// </summary>
	internal class DialogScope
	{
		/// <summary>
		/// Passed to renderingSurface.AttachStream on every draw to get the renderer, and handed on
		/// to the nested scopes that pattern drawing creates.
		/// </summary>
		private int rendererKind;

		/// <summary>
		/// Applied through InsertDatabase to the main surface and to every mask surface created in
		/// LoadAssembly, so mask surfaces share the target's pixel format.
		/// </summary>
		private int pixelFormat;

		private MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface renderingSurface;

		/// <summary>
		/// Opaque value that is only stored and returned through ExtractBuilder; nothing in this
		/// class reads it.
		/// </summary>
		private object tag;

		/// <summary>
		/// Rebuilt by InsertClient from pageTransform; used to flatten and stroke paths and to map
		/// images to device space.
		/// </summary>
		private MivaFen.Graphics.PdfMatrix currentTransform;

		/// <summary>
		/// Base matrix that InsertClient starts from; QuoteStore replaces it.
		/// </summary>
		private MivaFen.Graphics.PdfMatrix pageTransform;

		/// <summary>
		/// Used only by the pattern methods, as the base matrix that pattern.Matrix is combined
		/// with.
		/// </summary>
		private MivaFen.Graphics.PdfMatrix patternTransform;

		/// <summary>
		/// The constructor pushes a base entry that AttachStream never pops, so every Peek in this
		/// class has a state to read.
		/// </summary>
		private Stack<ClientDictionary> stateStack;

		/// <summary>
		/// Indexed by the integer value of the top state's blend mode; holds 16 entries, four of
		/// which are separate IconScope instances (slots 0, 13, 14 and 15).
		/// </summary>
		private StoreSettings[] blendModeRenderers;

		/// <summary>
		/// Shared by all draws; containerAvailable and nameEnabled are set before each draw, and
		/// childColor is reset to false afterwards so it does not carry into later draws.
		/// </summary>
		private ProjectDictionary paintContext;

		/// <summary>
		/// Reused for each draw; it is loaded with the current mask and window only when the top
		/// session has a mask.
		/// </summary>
		private DriveToken clipMask;

		/// <summary>
		/// Wrapped by edgeQueue; cleared at the start of every path or image draw so points from
		/// the previous draw are not rasterized again.
		/// </summary>
		private XmlFileSite pathPoints;

		private Queue edgeQueue;

		/// <summary>
		/// Output buffer of pathFlattener; cleared together with pathPoints.
		/// </summary>
		private RegistryInfo flattenedPoints;

		private SolutionScope pathSegments;

		private ImageAttribute pathFlattener;

		/// <summary>
		/// Reads edges from edgeQueue; its clip box is set again from the state window on every
		/// draw.
		/// </summary>
		private ActionProvider rasterizer;

		/// <summary>
		/// Built from rendererParameters; its firstWindow field is passed as rendererParameters to
		/// the nested scopes that pattern drawing creates.
		/// </summary>
		private TeltanexList scanlineRenderer;

		/// <summary>
		/// Hands out mask surfaces by size in LoadAssembly and takes them back, cleared, in
		/// AttachStream.
		/// </summary>
		private ConfigList maskSurfacePool;

		/// <summary>
		/// Order matters here: edgeQueue needs pathPoints, pathFlattener needs flattenedPoints and
		/// rasterizer needs edgeQueue, so each buffer is created before the object that wraps it.
		/// </summary>
		internal DialogScope(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int rendererKind, int pixelFormat, int[] rendererParameters)
		{
			this.renderingSurface = surface;

			this.rendererKind = rendererKind;
			this.pixelFormat = pixelFormat;

			this.currentTransform = new MivaFen.Graphics.PdfMatrix();
			this.pageTransform = new MivaFen.Graphics.PdfMatrix();
			this.patternTransform = new MivaFen.Graphics.PdfMatrix();

			this.paintContext = new ProjectDictionary();
			this.pathPoints = new XmlFileSite();
			this.edgeQueue = new Queue(this.pathPoints);
			this.flattenedPoints = new RegistryInfo();
			this.pathSegments = new SolutionScope();
			this.pathFlattener = new ImageAttribute(1d, this.flattenedPoints);
			this.rasterizer = new ActionProvider(this.edgeQueue);
			this.scanlineRenderer = new TeltanexList(rendererParameters);
			this.clipMask = new DriveToken();
			this.maskSurfacePool = new ConfigList();

			this.stateStack = new Stack<ClientDictionary>();

			this.renderingSurface.InsertDatabase(pixelFormat);

			// The initial session covers the full surface bounds in both boxes, built as separate
			// BoundingBox objects so that narrowing one box leaves the other as it was.
			TreeNodeStack session = new TreeNodeStack();
			session.valuesToken = new MivaFen.Rendering.Core.BoundingBox(this.renderingSurface.Bounds);
			session.firstWindow = new MivaFen.Rendering.Core.BoundingBox(this.renderingSurface.Bounds);

			ClientDictionary context = new ClientDictionary();
			context.currentSession = session;
			// Base state; AttachStream stops popping when one entry is left, so this entry stays
			// for the scope's lifetime.
			this.stateStack.Push(context);

			this.blendModeRenderers = new StoreSettings[16];
			this.blendModeRenderers[0] = new IconScope();
			this.blendModeRenderers[1] = new ConnectionOptions();
			this.blendModeRenderers[2] = new TemplateToken();
			this.blendModeRenderers[3] = new ConditionType();
			this.blendModeRenderers[4] = new FunctionSettings();
			this.blendModeRenderers[5] = new DockingPaneAttribute();
			this.blendModeRenderers[6] = new ActionEditor();
			this.blendModeRenderers[7] = new ActivityConverter();
			this.blendModeRenderers[8] = new DomainSite();
			this.blendModeRenderers[9] = new DeviceLayout();
			this.blendModeRenderers[10] = new ToolbarLoader();
			this.blendModeRenderers[11] = new BookmarkService();
			this.blendModeRenderers[12] = new NetworkToken();
			this.blendModeRenderers[13] = new IconScope();
			this.blendModeRenderers[14] = new IconScope();
			this.blendModeRenderers[15] = new IconScope();
		}

		/// <summary>
		/// Plain get and set of the tag field, with no other effect.
		/// </summary>
		internal object ExtractBuilder
		{
			get
			{
				return this.tag;
			}
			set
			{
				this.tag = value;
			}
		}

		internal MivaFen.Graphics.PdfMatrix ResolveTreeNode
		{
			get
			{
				return this.pageTransform;
			}
		}

		internal MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface BatchBuildTemplate
		{
			get
			{
				return this.renderingSurface;
			}
		}

		/// <summary>
		/// Returns the mask held by the top state's session, or null when that state has no mask.
		/// </summary>
		internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface OrderEditor()
		{
			ClientDictionary context = this.stateStack.Peek();
			return context.currentSession.currentSession;
		}

		/// <summary>
		/// Copies pageTransform into currentTransform before multiplying, so repeated calls start
		/// from the page base each time instead of compounding; calling with the same matrix twice
		/// yields the same result.
		/// </summary>
		internal void InsertClient(MivaFen.Graphics.PdfMatrix transform)
		{
			this.currentTransform.UpdateFrom(this.pageTransform);
			this.currentTransform.Multiply(transform);
		}

		/// <summary>
		/// Stores a copy; currentTransform keeps its old value until the next InsertClient call.
		/// </summary>
		internal void QuoteStore(MivaFen.Graphics.PdfMatrix transform)
		{
			this.pageTransform = new MivaFen.Graphics.PdfMatrix(transform);
		}

		internal void AddCommand(MivaFen.Graphics.PdfMatrix transform)
		{
			this.patternTransform = new MivaFen.Graphics.PdfMatrix(transform);
		}

		/// <summary>
		/// Reports the top state's clip window as origin plus size; x and y are its X1 and Y1
		/// corner.
		/// </summary>
		internal void ChangeDrive(ref int x, ref int y, ref int width, ref int height)
		{
			ClientDictionary context = this.stateStack.Peek();
			x = context.currentSession.firstWindow.X1;
			y = context.currentSession.firstWindow.Y1;
			width = context.currentSession.firstWindow.Width;
			height = context.currentSession.firstWindow.Height;
		}

		/// <summary>
		/// Clears the whole surface with the given color; the state stack's window is not passed to
		/// this call.
		/// </summary>
		internal void DeleteSymbol(byte red, byte green, byte blue, byte alpha)
		{
			this.renderingSurface.Clear(red, green, blue, alpha);
		}

		/// <summary>
		/// Pushes a copy of the top state labelled with name, so that AttachStream(name) can later
		/// pop back to the state below it.
		/// </summary>
		internal void UncheckWindow(string name)
		{
			ClientDictionary context = new ClientDictionary(this.stateStack.Peek());
			context.firstWindow = name;
			this.stateStack.Push(context);
		}

		/// <summary>
		/// Changes only the top state, so popping it brings back the blend mode of the state below.
		/// </summary>
		internal void SplitResource(MivaFen.Graphics.PdfBlendMode blendMode)
		{
			ClientDictionary context = this.stateStack.Peek();
			context.valuesMap = blendMode;
		}

		internal MivaFen.Graphics.PdfBlendMode AttachImage()
		{
			ClientDictionary context = this.stateStack.Peek();
			return context.valuesMap;
		}

		/// <summary>
		/// With a name, pops until the state carrying that name has been popped or only the base
		/// remains; with stack [base, A, B, C] and name "A", it pops C, B, then A. An unknown name
		/// therefore pops everything except the base. Null pops exactly one state. The base state
		/// is never popped.
		/// </summary>
		internal void AttachStream(string name)
		{
			if (this.stateStack.Count > 1)
			{
				ClientDictionary context;

				if (name != null)
				{
					context = this.stateStack.Pop();

					while (context.firstWindow != name && this.stateStack.Count > 1)
					{
						context = this.stateStack.Pop();
					}
				}
				else
				{
					context = this.stateStack.Pop();
				}

				// Only the state popped last is examined; its mask surface is cleared and returned
				// to the pool unless the new top state still uses the same surface, and when only
				// the base remains it is always returned.
				if (context.currentSession.valuesMap != null)
				{
					if (this.stateStack.Count == 1 || context.currentSession.valuesMap != this.stateStack.Peek().currentSession.valuesMap)
					{
						(context.currentSession.valuesMap as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Clear(0);
						this.maskSurfacePool.SplitDirectory(context.currentSession.valuesMap);
					}
				}
			}
		}

		/// <summary>
		/// Strokes a path: the path is flattened untransformed, then the rasterizer strokes it with
		/// currentTransform and returns an alpha factor that scales coverage in the scanline pass.
		/// </summary>
		internal void ReplaceResource(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.Core.StrokeContext borderStrokeStyle, bool isUniform, byte[] borderColors)
		{
			// All three buffers and the rasterizer are reset first because every draw method
			// shares them.
			this.pathPoints.FreeConfig();
			this.flattenedPoints.FreeConfig();
			this.pathSegments.FreeConfig();

			this.rasterizer.BatchBuildTemplate();

			// Flattening tolerance follows the transform's Expansion but never goes below 1.0; an
			// expansion of 0.4 uses 1.0 and 3.0 uses 3.0.
			double length = this.currentTransform.Expansion;

			if (length < 1.0)
			{
				length = 1.0;
			}

			this.pathFlattener.GenerateOptions(length);
			this.pathFlattener.InsertClient(path, false, this.pathSegments);

			ClientDictionary context = this.stateStack.Peek();

			// Limits rasterization to the top state's clip window.
			this.rasterizer.OrderEditor(context.currentSession.firstWindow.X1, context.currentSession.firstWindow.Y1, context.currentSession.firstWindow.X2, context.currentSession.firstWindow.Y2);

			double borderAlpha = this.rasterizer.UncheckSolution(this.pathFlattener, borderStrokeStyle, this.currentTransform, 1.0, false, isUniform);

			// Packs the colour with element 3 in the top byte, then elements 0, 1 and 2; {10, 20,
			// 30, 255} gives 0xFF0A141E.
			int borderColor = (borderColors[3] << 24) + (borderColors[0] << 16) + (borderColors[1] << 8) + borderColors[2];

			IconInvoker annotationRenderer = this.renderingSurface.AttachStream(this.rendererKind);
			this.paintContext.containerAvailable = annotationRenderer.HidePackage(borderColor);
			// The blend mode's integer value indexes the 16-entry table; a value outside 0–15
			// would throw IndexOutOfRangeException.
			annotationRenderer.propStoreHeader = this.blendModeRenderers[(int)context.valuesMap];

			// When the state has a mask, clipMask is loaded with it and the window and passed to
			// painting; otherwise nameEnabled is null and no mask is applied.
			if (context.currentSession.currentSession != null)
			{
				this.clipMask.TogglePane(context.currentSession.currentSession, context.currentSession.firstWindow.X1, context.currentSession.firstWindow.Y1, context.currentSession.firstWindow.Width, context.currentSession.firstWindow.Height);
				this.paintContext.nameEnabled = this.clipMask;
			}
			else
			{
				this.paintContext.nameEnabled = null;
			}

			this.scanlineRenderer.OpenDisk(this.rasterizer, this.paintContext, annotationRenderer, false, borderAlpha);
		}

		/// <summary>
		/// Fills a path: it is flattened through currentTransform at tolerance 1.0, added to the
		/// rasterizer and filled using fillMode as the fill rule.
		/// </summary>
		internal void FreeMemory(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Graphics.PdfFillMode fillMode, bool opacityEnabled, byte[] backgroundColors)
		{
			this.pathPoints.FreeConfig();
			this.flattenedPoints.FreeConfig();
			this.pathSegments.FreeConfig();

			this.rasterizer.BatchBuildTemplate();

			this.pathFlattener.GenerateOptions(1.0);
			this.pathFlattener.OrderEditor(path, this.currentTransform, true, this.pathSegments);

			ClientDictionary context = this.stateStack.Peek();
			this.rasterizer.OrderEditor(context.currentSession.firstWindow.X1, context.currentSession.firstWindow.Y1, context.currentSession.firstWindow.X2, context.currentSession.firstWindow.Y2);

			this.rasterizer.AttachImage(this.pathFlattener, 0);
			this.rasterizer.ResolveTreeNode = fillMode;

			int backgroundColor = (backgroundColors[3] << 24) + (backgroundColors[0] << 16) + (backgroundColors[1] << 8) + backgroundColors[2];

			IconInvoker annotationRenderer = this.renderingSurface.AttachStream(this.rendererKind);
			this.paintContext.containerAvailable = annotationRenderer.HidePackage(backgroundColor);
			// The opacity flag applies to this draw only and is set back to false once painting is
			// done.
			this.paintContext.childColor = opacityEnabled;
			annotationRenderer.propStoreHeader = this.blendModeRenderers[(int)context.valuesMap];

			if (context.currentSession.currentSession != null)
			{
				this.clipMask.TogglePane(context.currentSession.currentSession, context.currentSession.firstWindow.X1, context.currentSession.firstWindow.Y1, context.currentSession.firstWindow.Width, context.currentSession.firstWindow.Height);
				this.paintContext.nameEnabled = this.clipMask;
			}
			else
			{
				this.paintContext.nameEnabled = null;
			}

			this.scanlineRenderer.OpenDisk(this.rasterizer, this.paintContext, annotationRenderer, false, 1.0);

			this.paintContext.childColor = false;
		}

		/// <summary>
		/// Renders a path into a mask surface and stores that surface and its box in the top
		/// session through GenerateResource. With a stroke style the path is flattened with an
		/// identity matrix and stroked with currentTransform; without one it is flattened through
		/// currentTransform and filled.
		/// </summary>
		internal void LoadAssembly(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.Core.StrokeContext borderStrokeStyle, MivaFen.Graphics.PdfFillMode fillMode, bool useXStep)
		{
			this.pathPoints.FreeConfig();
			this.flattenedPoints.FreeConfig();
			this.pathSegments.FreeConfig();

			this.rasterizer.BatchBuildTemplate();

			this.pathFlattener.GenerateOptions(1.0);

			if (borderStrokeStyle != null)
			{
				this.pathFlattener.OrderEditor(path, new MivaFen.Graphics.PdfMatrix(), false, this.pathSegments);
			}
			else
			{
				this.pathFlattener.OrderEditor(path, this.currentTransform, true, this.pathSegments);
			}

			ClientDictionary context = this.stateStack.Peek();

			// When the session flag propStoreHeader and useXStep are both true, the clip box is
			// ±999999, so the mask is not limited to the current window.
			if ((context.currentSession.propStoreHeader == true) && (useXStep == true))
			{
				this.rasterizer.OrderEditor(-999999, -999999, 999999, 999999);
			}
			else
			{
				this.rasterizer.OrderEditor(context.currentSession.firstWindow.X1, context.currentSession.firstWindow.Y1, context.currentSession.firstWindow.X2, context.currentSession.firstWindow.Y2);
			}

			double borderAlpha = 1.0;

			if (borderStrokeStyle != null)
			{
				// Stroke scale is M11 unless M11 is below 0.0001, in which case M12 is used; M11 =
				// 0 or M11 = -1 both switch to M12.
				double d = this.currentTransform.M11;

				if (d < 0.0001)
				{
					d = this.currentTransform.M12;
				}

				borderAlpha = this.rasterizer.UncheckSolution(this.pathFlattener, borderStrokeStyle, this.currentTransform, d, false, false);
			}
			else
			{
				this.rasterizer.AttachImage(this.pathFlattener, 0);
				this.rasterizer.ResolveTreeNode = fillMode;
			}

			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface surface = null;

			// Uses the rasterizer's covered extent with one added to both upper edges, or an empty
			// box when rootColor.EnablePackage is false; with extent 10..19 the box's X1 is 10 and
			// X2 is 20.
			MivaFen.Rendering.Core.BoundingBox bbox = this.rasterizer.rootColor.EnablePackage ? new MivaFen.Rendering.Core.BoundingBox(this.rasterizer.rootColor.queryInitialized, this.rasterizer.rootColor.propStoreHeader, this.rasterizer.rootColor.childWrapper + 1, this.rasterizer.rootColor.childColor + 1) : new MivaFen.Rendering.Core.BoundingBox();

			// In window-limited mode only the upper edges are clamped to the window; the lower
			// edges come from the rasterizer's clip box.
			if ((context.currentSession.propStoreHeader == false) || (useXStep == false))
			{
				if (bbox.X2 > context.currentSession.firstWindow.X2)
				{
					bbox.X2 = context.currentSession.firstWindow.X2;
				}

				if (bbox.Y2 > context.currentSession.firstWindow.Y2)
				{
					bbox.Y2 = context.currentSession.firstWindow.Y2;
				}
			}

			// An empty box skips allocation and painting, and GenerateResource below then receives
			// a null surface.
			if (bbox.X2 > bbox.X1 && bbox.Y2 > bbox.Y1)
			{
				// A pooled surface of matching size is reused when available; otherwise a new one
				// is created from the target and given the target's pixel format.
				surface = this.maskSurfacePool.OpenDisk(bbox.Width, bbox.Height);

				if (surface == null)
				{
					surface = this.renderingSurface.AddCommand(bbox.X1, bbox.Y1, bbox.Width, bbox.Height);
					(surface as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).InsertDatabase(this.pixelFormat);
				}
				else
				{
					// A reused surface still carries the bounds of its last use, so they are moved
					// to this box.
					surface.MaskBounds.X1 = bbox.X1;
					surface.MaskBounds.Y1 = bbox.Y1;
					surface.MaskBounds.X2 = bbox.X2;
					surface.MaskBounds.Y2 = bbox.Y2;
				}

				IconInvoker annotationRenderer = surface.GetMaskRenderer() as IconInvoker;

				// An existing mask clips the new one only in window-limited mode; in unbounded
				// mode it is not applied.
				if (context.currentSession.currentSession != null && ((context.currentSession.propStoreHeader == false) || (useXStep == false)))
				{
					this.clipMask.TogglePane(context.currentSession.currentSession, context.currentSession.firstWindow.X1, context.currentSession.firstWindow.Y1, context.currentSession.firstWindow.Width, context.currentSession.firstWindow.Height);
					this.paintContext.nameEnabled = this.clipMask;
				}
				else
				{
					this.paintContext.nameEnabled = null;
				}

				this.scanlineRenderer.OpenDisk(this.rasterizer, this.paintContext, annotationRenderer, false, borderAlpha);
			}

			context.currentSession.GenerateResource(surface, bbox, useXStep);
		}

		/// <summary>
		/// The last two arguments are added to the first two as a size; (10, 20, 30, 40) gives the
		/// box (10, 20, 40, 60) before it is intersected with the window.
		/// </summary>
		internal void RebuildDatabase(int x1, int y1, int x2, int y2)
		{
			ClientDictionary context = this.stateStack.Peek();

			MivaFen.Rendering.Core.BoundingBox rectunion = new MivaFen.Rendering.Core.BoundingBox(x1, y1, x1 + x2, y1 + y2);
			rectunion = MivaFen.Rendering.Core.BoundingBox.Intersect(rectunion, context.currentSession.firstWindow);

			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface surface = null;

			// When the session has a valuesMap surface, the intersected area is extracted from it;
			// otherwise null is stored together with the box.
			if (context.currentSession.valuesMap != null)
			{
				surface = context.currentSession.valuesMap.Extract(rectunion);
			}

			context.currentSession.GenerateResource(surface, rectunion, false);
		}

		internal void CleanPane( MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface surface )
		{
			ClientDictionary context = this.stateStack.Peek();
			context.currentSession.TogglePane(surface);
		}

		/// <summary>
		/// Draws an image as the unit square under currentTransform. The transform combined with a
		/// scale of 1/width and 1/height, then inverted, gives the image source a matrix from
		/// device space back to its pixel grid; a soft mask gets its own matrix from its own size.
		/// </summary>
		internal void SearchPlugin(TreeNodeDictionary image, TreeNodeDictionary softMask, bool opacityEnabled)
		{
			MivaFen.Graphics.PdfMatrix imageTransform = new MivaFen.Graphics.PdfMatrix(this.currentTransform);

			imageTransform.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(1.0 / image.RebuildDatabase.Width, 1.0 / image.RebuildDatabase.Height));
			imageTransform.Invert();

			image.LoadAssembly = new BuilderOptions(imageTransform);

			if (softMask != null)
			{
				MivaFen.Graphics.PdfMatrix imageTransform2 = new MivaFen.Graphics.PdfMatrix(this.currentTransform);

				imageTransform2.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(1.0 / softMask.RebuildDatabase.Width, 1.0 / softMask.RebuildDatabase.Height));
				imageTransform2.Invert();

				softMask.LoadAssembly = new BuilderOptions(imageTransform2);
				// FreeMemory is called on the soft mask only after its matrix has been assigned.
				softMask.FreeMemory();
			}

			this.pathPoints.FreeConfig();
			this.flattenedPoints.FreeConfig();
			this.pathSegments.FreeConfig();

			this.rasterizer.BatchBuildTemplate();

			this.pathFlattener.GenerateOptions(1.0);

			// The unit square that the image matrices are built against; only its covered pixels
			// receive image samples.
			MivaFen.Rendering.Core.GraphicPath path = new AssistantSerializer(new double[] { 0, 0, 1, 1 });

			this.pathFlattener.OrderEditor(path, this.currentTransform, false, this.pathSegments);

			ClientDictionary context = this.stateStack.Peek();

			this.rasterizer.OrderEditor(context.currentSession.firstWindow.X1, context.currentSession.firstWindow.Y1, context.currentSession.firstWindow.X2, context.currentSession.firstWindow.Y2);

			this.rasterizer.AttachImage(this.pathFlattener, 0);

			IconInvoker annotationRenderer = this.renderingSurface.AttachStream(this.rendererKind);
			this.paintContext.containerAvailable = annotationRenderer.HidePackage(0);
			annotationRenderer.propStoreHeader = this.blendModeRenderers[(int)context.valuesMap];

			if (context.currentSession.currentSession != null)
			{
				this.clipMask.TogglePane(context.currentSession.currentSession, context.currentSession.firstWindow.X1, context.currentSession.firstWindow.Y1, context.currentSession.firstWindow.Width, context.currentSession.firstWindow.Height);
				this.paintContext.nameEnabled = this.clipMask;
			}
			else
			{
				this.paintContext.nameEnabled = null;
			}

			// On a 1×1 target with a RegistryStream source, every RGB triple in the first strip is
			// replaced by the strip's integer-truncated average; (10,20,30) and (31,40,50) both
			// become (20,30,40). This changes the image's stream data in place.
			if (this.renderingSurface.Width == 1 && this.renderingSurface.Height == 1 && image is RegistryStream)
			{
				MivaFen.Content.PdfVisualImage bmp = image.RebuildDatabase;
				byte[] pf = (bmp.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];

				int sumr = 0;
				int sumg = 0;
				int sumb = 0;

				for (int i = 0; i < pf.Length; i += 3)
				{
					sumr += pf[i + 0];
					sumg += pf[i + 1];
					sumb += pf[i + 2];
				}

				sumr = sumr / (pf.Length / 3);
				sumg = sumg / (pf.Length / 3);
				sumb = sumb / (pf.Length / 3);

				for (int i = 0; i < pf.Length; i += 3)
				{
					pf[i + 0] = (byte)sumr;
					pf[i + 1] = (byte)sumg;
					pf[i + 2] = (byte)sumb;
				}
			}

			paintContext.childColor = opacityEnabled;

			this.scanlineRenderer.SplitDirectory(this.rasterizer, this.paintContext, annotationRenderer, image);

			paintContext.childColor = false;
		}

		/// <summary>
		/// Measures the device size of the unit square: width is the distance from T(0,0) to
		/// T(1,0), height from T(1,0) to T(1,1), each rounded to the nearest integer. A scale of
		/// 100 by 50 gives 100 and 50, and a 90° rotation gives the same two sizes.
		/// </summary>
		private void UncheckSolution(out int width, out int height)
		{
			double x, y;

			this.currentTransform.TransformPoint(0, 0, out x, out y);

			double x1, y1;

			this.currentTransform.TransformPoint(1, 0, out x1, out y1);

			double x2, y2;

			this.currentTransform.TransformPoint(1, 1, out x2, out y2);

			width = (int)(Math.Sqrt((x1 - x) * (x1 - x) + (y1 - y) * (y1 - y)) + 0.5);
			height = (int)(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
		}

		/// <summary>
		/// Draws an opaque image. The downscaling setting is used only when the device size is no
		/// larger than the image in both directions; otherwise the upscaling setting is used. Alpha
		/// is rounded to a byte, so 0.5 gives 128.
		/// </summary>
		internal void SortEmulator(MivaFen.Content.PdfVisualImage image, double alpha, bool opacityEnabled, MivaFen.Rendering.PdfRendererImageOptions parameters)
		{
			int width, height;

			this.UncheckSolution(out width, out height);

			TreeNodeDictionary image2 = null;

			MivaFen.Rendering.PdfRendererImageScalingMode mode = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;

			if (width <= image.Width && height <= image.Height)
			{
				mode = parameters.OpaqueImageDownscalingMode;
			}
			else
			{
				mode = parameters.OpaqueImageUpscalingMode;
			}

			switch (mode)
			{
				case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
					image2 = new ControlStream(image, null, (byte)((alpha * 255.0) + 0.5));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
					image2 = new RegistryStream(image, null, (byte)((alpha * 255.0) + 0.5));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
					TemplateHelper colorSpaceParameters = new TemplateHelper();
					colorSpaceParameters.CloneClient(new DeviceTable(), true);
					image2 = new ClientSerializer(image, null, colorSpaceParameters, (byte)((alpha * 255.0) + 0.5));
					break;
			}

			this.SearchPlugin(image2, null, opacityEnabled);
		}

		/// <summary>
		/// Draws an image with a mask. A 1-bit mask uses the fixed decode table and an 8-bit mask
		/// uses none; other bit depths leave softMask null. Each mask takes its filtered variant
		/// when downscaled or when Interpolate is set, and its plain variant otherwise.
		/// </summary>
		internal void OrderMenu(MivaFen.Content.PdfVisualImage image, double alpha, bool opacityEnabled, MivaFen.Rendering.PdfRendererImageOptions parameters)
		{
			int width, height;

			this.UncheckSolution(out width, out height);

			TreeNodeDictionary image2 = null;
			TreeNodeDictionary softMask = null;

			if (image.Mask != null)
			{
				int bitsPerComponent = image.Mask.BitsPerComponent;

				if (bitsPerComponent == 1)
				{
					byte[] decode = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

					if ((width <= image.Mask.Width && height <= image.Mask.Height) || image.Mask.Interpolate)
					{
						TemplateHelper colorSpaceParameters = new TemplateHelper();
						colorSpaceParameters.CloneClient(new DeviceTable(), true);
						softMask = new AssistantToken(image.Mask, null, colorSpaceParameters, decode, (byte)((alpha * 255.0) + 0.5));
					}
					else
					{
						softMask = new PaneAttribute(image.Mask, null, decode, (byte)((alpha * 255.0) + 0.5));
					}
				}
				else if (bitsPerComponent == 8)
				{
					if ((width <= image.Mask.Width && height <= image.Mask.Height) || image.Mask.Interpolate)
					{
						TemplateHelper colorSpaceParameters = new TemplateHelper();
						colorSpaceParameters.CloneClient(new DeviceTable(), true);
						softMask = new BitmapFactory(image.Mask, null, colorSpaceParameters, (byte)((alpha * 255.0) + 0.5));
					}
					else
					{
						softMask = new ResourceDictionary(image.Mask, null, (byte)((alpha * 255.0) + 0.5));
					}
				}
			}

			// The transparent-image settings pick the image sampler; only the Bilinear and Bicubic
			// variants receive softMask in their constructors, while softMask goes to SearchPlugin
			// in all three cases.
			MivaFen.Rendering.PdfRendererImageScalingMode mode = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;

			if (width <= image.Width && height <= image.Height)
			{
				mode = parameters.TransparentImageDownscalingMode;
			}
			else
			{
				mode = parameters.TransparentImageUpscalingMode;
			}

			switch (mode)
			{
				case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
					image2 = new StoreTree(image, null, (byte)((alpha * 255.0) + 0.5));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
					image2 = new ActivatorResolver(image, null, (byte)((alpha * 255.0) + 0.5), softMask);
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
					TemplateHelper colorSpaceParameters = new TemplateHelper();
					colorSpaceParameters.CloneClient(new DeviceTable(), true);
					image2 = new PaneHelper(image, null, colorSpaceParameters, (byte)((alpha * 255.0) + 0.5), softMask);
					break;
			}

			this.SearchPlugin(image2, softMask, opacityEnabled);
		}

		/// <summary>
		/// Draws an image without decode values, choosing between the indexed-image downscaling and
		/// upscaling settings by the same size test as the other image methods.
		/// </summary>
		internal void SelectDockingPane(MivaFen.Content.PdfVisualImage image, double alpha, bool opacityEnabled, MivaFen.Rendering.PdfRendererImageOptions parameters)
		{
			int width, height;

			this.UncheckSolution(out width, out height);

			TreeNodeDictionary image2 = null;

			MivaFen.Rendering.PdfRendererImageScalingMode mode = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;

			if (width <= image.Width && height <= image.Height)
			{
				mode = parameters.IndexedImageDownscalingMode;
			}
			else
			{
				mode = parameters.IndexedImageUpscalingMode;
			}

			switch (mode)
			{
				case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
					image2 = new ResourceDictionary(image, null, (byte)((alpha * 255.0) + 0.5));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
					image2 = new MenuItemContext(image, null, (byte)((alpha * 255.0) + 0.5));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
					TemplateHelper colorSpaceParameters = new TemplateHelper();
					colorSpaceParameters.CloneClient(new DeviceTable(), true);
					image2 = new BitmapFactory(image, null, colorSpaceParameters, (byte)((alpha * 255.0) + 0.5));
					break;
			}

			this.SearchPlugin(image2, null, opacityEnabled);
		}

		/// <summary>
		/// Takes a decode table but reads the same indexed-image scaling settings as
		/// SelectDockingPane; the decode table is passed on to each sampler.
		/// </summary>
		internal void UnregisterTemplate(MivaFen.Content.PdfVisualImage image, byte[] decode, double alpha, bool opacityEnabled, MivaFen.Rendering.PdfRendererImageOptions parameters)
		{
			int width, height;

			this.UncheckSolution(out width, out height);

			TreeNodeDictionary image2 = null;

			MivaFen.Rendering.PdfRendererImageScalingMode mode = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;

			if (width <= image.Width && height <= image.Height)
			{
				mode = parameters.IndexedImageDownscalingMode;
			}
			else
			{
				mode = parameters.IndexedImageUpscalingMode;
			}

			switch (mode)
			{
				case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
					image2 = new PaneAttribute(image, null, decode, (byte)((alpha * 255.0) + 0.5));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
					image2 = new PageResolver(image, null, decode, (byte)((alpha * 255.0) + 0.5));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
					TemplateHelper colorSpaceParameters = new TemplateHelper();
					colorSpaceParameters.CloneClient(new DeviceTable(), true);
					image2 = new AssistantToken(image, null, colorSpaceParameters, decode, (byte)((alpha * 255.0) + 0.5));
					break;
			}

			this.SearchPlugin(image2, null, opacityEnabled);
		}

		/// <summary>
		/// Same as UnregisterTemplate except that the black-and-white scaling settings are read and
		/// the Bicubic case uses CommandSet.
		/// </summary>
		internal void DeleteTemplate(MivaFen.Content.PdfVisualImage image, byte[] decode, double alpha, bool opacityEnabled, MivaFen.Rendering.PdfRendererImageOptions parameters)
		{
			int width, height;

			this.UncheckSolution(out width, out height);

			TreeNodeDictionary image2 = null;

			MivaFen.Rendering.PdfRendererImageScalingMode mode = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;

			if (width <= image.Width && height <= image.Height)
			{
				mode = parameters.BlackWhiteImageDownscalingMode;
			}
			else
			{
				mode = parameters.BlackWhiteImageUpscalingMode;
			}

			switch (mode)
			{
				case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
					image2 = new PaneAttribute(image, null, decode, (byte)((alpha * 255.0) + 0.5));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
					image2 = new PageResolver(image, null, decode, (byte)((alpha * 255.0) + 0.5));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
					TemplateHelper colorSpaceParameters = new TemplateHelper();
					colorSpaceParameters.CloneClient(new DeviceTable(), true);
					image2 = new CommandSet(image, null, colorSpaceParameters, decode, (byte)((alpha * 255.0) + 0.5));
					break;
			}

			this.SearchPlugin(image2, null, opacityEnabled);
		}

		/// <summary>
		/// Copies the whole surface from its own bounds origin to (dx, dy) without a mask.
		/// </summary>
		internal void ClonePane(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int dx, int dy)
		{
			this.ClonePane(surface, surface.Bounds.X1, surface.Bounds.Y1, surface.Width, surface.Height, dx, dy, null, 0);
		}

		/// <summary>
		/// Copies a sw by sh region from (sx, sy) to (dx, dy) through the renderer, using the top
		/// state's blend mode and, when given, softMask read at softMaskOffset.
		/// </summary>
		internal void ClonePane(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int sx, int sy, int sw, int sh, int dx, int dy, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface softMask, int softMaskOffset)
		{
			IconInvoker annotationRenderer = this.renderingSurface.AttachStream(this.rendererKind);

			ClientDictionary context = this.stateStack.Peek();
			annotationRenderer.propStoreHeader = this.blendModeRenderers[(int)context.valuesMap];

			annotationRenderer.OpenTextFile(surface, sx, sy, sw, sh, dx, dy, softMask, softMaskOffset);
		}

		/// <summary>
		/// Tiles a pattern over the current clip window. Tiles are copied into a window-sized
		/// temporary surface by a nested scope, and that surface is then composited at the window
		/// origin through the current mask scaled by opacity.
		/// </summary>
		internal void ViewCommand(MivaFen.Rendering.Core.GraphicPattern pattern, double opacity)
		{
			ClientDictionary context = this.stateStack.Peek();

			// An empty window has nothing to draw, and its zero size would also create a
			// zero-sized temporary surface.
			if (context.currentSession.firstWindow.Width == 0 || context.currentSession.firstWindow.Height == 0)
			{
				return;
			}

			MivaFen.Rendering.Core.BoundingBox bbox = context.currentSession.firstWindow;

			MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface tile = pattern.Tile;

			MivaFen.Graphics.PdfMatrix combinedTransform = new MivaFen.Graphics.PdfMatrix(this.patternTransform);
			combinedTransform.Multiply(pattern.Matrix);

			// True when the pattern box is exactly one step, [0, 0, XStep, YStep], and the
			// transform passes IsScaled or Is90Rotated; tiles are then placed at integer pixel
			// pitch instead of by transforming each tile origin.
			bool help = (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (combinedTransform.IsScaled() == true || combinedTransform.Is90Rotated() == true));

			bool emptyPattern = help;

			// Device-space extent of one tile; its size, truncated and raised to at least 1, is
			// the pixel pitch, so the integer divisions below never divide by zero.
			double[] bbox2 = combinedTransform.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double bboxWidth = bbox2[2] - bbox2[0];
			double bboxHeight = bbox2[3] - bbox2[1];

			int tileWidth = (int)(bboxWidth);
			int tileHeight = (int)(bboxHeight);

			if (tileWidth == 0)
			{
				tileWidth = 1;
			}

			if (tileHeight == 0)
			{
				tileHeight = 1;
			}

			MivaFen.Graphics.PdfMatrix combinedTransformi = new MivaFen.Graphics.PdfMatrix(combinedTransform);
			combinedTransformi.Invert();

			// The window is mapped back into pattern space to find which tile indices can reach
			// it; a tile index counts if any part of its box overlaps. For window x 0..100, box
			// 0..10 and XStep 10 the range is floor(-10/10) = -1 to ceil(100/10) = 10.
			double[] bboxInv = combinedTransformi.TransformRectangle(bbox.X1, bbox.Y1, bbox.X2, bbox.Y2);
			int bboxi0 = (int)Math.Floor((bboxInv[0] - pattern.Bbox[2]) / pattern.XStep);
			int bboxi2 = (int)Math.Ceiling((bboxInv[2] - pattern.Bbox[0]) / pattern.XStep);

			int bboxj0 = (int)Math.Floor((bboxInv[1] - pattern.Bbox[3]) / pattern.YStep);
			int bboxj2 = (int)Math.Ceiling((bboxInv[3] - pattern.Bbox[1]) / pattern.YStep);

			// In the integer-pitch case the range is widened with pixel arithmetic so that
			// rounding of the transformed range cannot drop an edge tile.
			if (emptyPattern)
			{
				int x0 = (int)(combinedTransform.TX + 0.5);
				int y0 = (int)(combinedTransform.TY + 0.5);

				// Integer division truncates toward zero, so the index is stepped down when the
				// edge lies left of the origin; X1 = 5, x0 = 12, pitch 10 gives (-7)/10 = 0,
				// corrected to -1.
				int bboxi0s = ((bbox.X1 - x0) / tileWidth);

				if (bbox.X1 < x0)
				{
					bboxi0s--;
				}

				if (bboxi0s < bboxi0)
				{
					bboxi0 = bboxi0s;
				}

				int bboxi2s = ((bbox.X2 - x0) / tileWidth);

				// The upper edge uses <= because the window's X2 is exclusive, so an edge that
				// falls exactly on the origin still needs one step down.
				if (bbox.X2 <= x0)
				{
					bboxi2s--;
				}

				if (bboxi2s > bboxi2)
				{
					bboxi2 = bboxi2s;
				}

				int bboxj0s = ((bbox.Y1 - y0) / tileHeight);

				if (bbox.Y1 < y0)
				{
					bboxj0s--;
				}

				if (bboxj0s < bboxj0)
				{
					bboxj0 = bboxj0s;
				}

				int bboxj2s = ((bbox.Y2 - y0) / tileHeight);

				if (bbox.Y2 <= y0)
				{
					bboxj2s--;
				}

				if (bboxj2s > bboxj2)
				{
					bboxj2 = bboxj2s;
				}
			}

			// Offset from the transformed pattern origin to the tile box's corner; the general
			// loop adds it to each transformed tile origin.
			double dx = (bbox2[0] - combinedTransform.TX);
			double dy = (bbox2[1] - combinedTransform.TY);

			MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surfacei = this.renderingSurface.CreateCompatibleSurface(0, 0, bbox.Width, bbox.Height);

			// The nested scope starts with its own fresh state and a window covering the temporary
			// surface, so tiles are not clipped by this scope's mask while they are copied.
			DialogScope ri = new DialogScope(surfacei, this.rendererKind, this.pixelFormat, this.scanlineRenderer.firstWindow);

			// A nonzero ArgbFill recolors the opaque pixels of pattern.Tile itself before any
			// copy.
			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			// When the first tile starts right of the window's left edge, a gap would remain, so
			// one more column is added; TX 3, index 0 and X1 0 give 3, so the first index becomes
			// -1 and covers -7..3.
			int surfacei_x = (int)(combinedTransform.TX + bboxi0 * bboxWidth + 0.5) - bbox.X1;

			if (surfacei_x > 0)
			{
				bboxi0--;
			}

			int surfacei_y = (int)(combinedTransform.TY + bboxj0 * bboxHeight + 0.5) - bbox.Y1;

			if (surfacei_y > 0)
			{
				bboxj0--;
			}

			// Read before the loops so the final composite uses the mask of the state that was
			// current when the call began.
			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface softMaski = context.currentSession.currentSession;

			if (emptyPattern)
			{
				for (int bboxi = bboxi0; bboxi <= bboxi2; bboxi++)
				{
					// Column position is the transformed origin plus index times tile width,
					// rounded and made relative to the window; it is computed once per column and
					// reused for every row.
					surfacei_x = (int)(combinedTransform.TX + bboxi * bboxWidth + 0.5) - bbox.X1;

					// Skips columns lying wholly left or right of the temporary surface.
					if (surfacei_x + pattern.Tile.Bounds.Width < 0 || surfacei_x >= bbox.Width)
					{
						continue;
					}

					int tileOffsetX;
					int surfaceOffsetX;
					int tileSubWidth;

					// A tile starting left of the surface skips its first columns; at position -4
					// with width 10, copying starts at tile column 4 with width 6 to surface x 0.
					if (surfacei_x < 0)
					{
						tileOffsetX = -surfacei_x; //left
						surfaceOffsetX = 0;
						tileSubWidth = pattern.Tile.Bounds.Width + surfacei_x;
					}
					else
					{
						tileOffsetX = 0; //left
						surfaceOffsetX = surfacei_x;
						tileSubWidth = pattern.Tile.Bounds.Width;
					}

					// Trims the copy so it does not run past the surface's right edge.
					if (surfaceOffsetX + tileSubWidth > bbox.Width)
					{
						tileSubWidth = bbox.Width - surfaceOffsetX;
					}

					for (int bboxj = bboxj0; bboxj <= bboxj2; bboxj++)
					{
						surfacei_y = (int)(combinedTransform.TY + bboxj * bboxHeight + 0.5) - bbox.Y1;

						if (surfacei_y + pattern.Tile.Bounds.Height < 0)
						{
							continue;
						}

						if (surfacei_y >= bbox.Height)
						{
							continue;
						}

						int tileOffsetY;
						int surfaceOffsetY;
						int tileSubHeight;

						// Same clipping on the vertical axis, done per tile inside the row loop.
						if (surfacei_y < 0)
						{
							tileOffsetY = -surfacei_y; //top
							surfaceOffsetY = 0;
							tileSubHeight = pattern.Tile.Bounds.Height - tileOffsetY;
						}
						else
						{
							tileOffsetY = 0; //top
							surfaceOffsetY = surfacei_y;
							tileSubHeight = pattern.Tile.Bounds.Height;
						}

						if (surfaceOffsetY + tileSubHeight > bbox.Height)
						{
							tileSubHeight = bbox.Height - surfaceOffsetY;
						}

						ri.ClonePane(tile, tileOffsetX, tileOffsetY, tileSubWidth, tileSubHeight, surfaceOffsetX, surfaceOffsetY, null, 0);
					}
				}
			}
			else
			{
				// General case: each tile origin (i*XStep, j*YStep) is transformed separately and
				// offset by dx and dy to the tile box corner before it is clipped against the
				// surface as in the integer-pitch branch.
				for (int bboxi = bboxi0; bboxi <= bboxi2; bboxi++)
				{
					for (int bboxj = bboxj0; bboxj <= bboxj2; bboxj++)
					{
						double x = bboxi * pattern.XStep;
						double y = bboxj * pattern.YStep;

						combinedTransform.TransformPoint(ref x, ref y);

						surfacei_x = (int)(x + dx + 0.5) - bbox.X1;

						if (surfacei_x + pattern.Tile.Width < 0 || surfacei_x >= bbox.Width)
						{
							continue;
						}

						surfacei_y = (int)(y + dy + 0.5) - bbox.Y1;

						if (surfacei_y + pattern.Tile.Height < 0)
						{
							continue;
						}

						if (surfacei_y >= bbox.Height)
						{
							continue;
						}

						int tileOffsetX;
						int surfaceOffsetX;
						int tileSubWidth;

						if (surfacei_x < 0)
						{
							tileOffsetX = -surfacei_x; //left
							surfaceOffsetX = 0;
							tileSubWidth = pattern.Tile.Width + surfacei_x;
						}
						else
						{
							tileOffsetX = 0; //left
							surfaceOffsetX = surfacei_x;
							tileSubWidth = pattern.Tile.Width;
						}

						if (surfaceOffsetX + tileSubWidth > bbox.Width)
						{
							tileSubWidth = bbox.Width - surfaceOffsetX;
						}

						int tileOffsetY;
						int surfaceOffsetY;
						int tileSubHeight;

						if (surfacei_y < 0)
						{
							tileOffsetY = -surfacei_y; //top
							surfaceOffsetY = 0;
							tileSubHeight = pattern.Tile.Height - tileOffsetY;
						}
						else
						{
							tileOffsetY = 0; //top
							surfaceOffsetY = surfacei_y;
							tileSubHeight = pattern.Tile.Height;
						}

						if (surfaceOffsetY + tileSubHeight > bbox.Height)
						{
							tileSubHeight = bbox.Height - surfaceOffsetY;
						}

						ri.ClonePane(tile, tileOffsetX, tileOffsetY, tileSubWidth, tileSubHeight, surfaceOffsetX, surfaceOffsetY, null, 0);
					}
				}
			}

			// The current mask's Adjust is called with opacity as a rounded byte, so 0.5 passes
			// 128, before it is used for the composite.
			if (softMaski != null)
			{
				softMaski.Adjust((byte)((255.0 * opacity) + 0.5));
			}

			// Composites the finished tile surface at the window's origin through this scope's
			// renderer, blend mode and mask.
			this.ClonePane(surfacei, 0, 0, surfacei.Width, surfacei.Height, bbox.X1, bbox.Y1, softMaski, 0);
		}

		/// <summary>
		/// Follows ViewCommand step by step, with two differences: the index range comes from
		/// inverse-mapping the box (0, 0, X2, Y2), and in the integer-pitch branch tile positions
		/// are measured from surface origin 0 rather than from the window's X1 and Y1.
		/// </summary>
		internal void SearchAssistant(MivaFen.Rendering.Core.GraphicPattern pattern, double opacity)
		{
			ClientDictionary context = this.stateStack.Peek();

			if (context.currentSession.firstWindow.Width == 0 || context.currentSession.firstWindow.Height == 0)
			{
				return;
			}

			MivaFen.Rendering.Core.BoundingBox bbox = context.currentSession.firstWindow;

			MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface tile = pattern.Tile;

			MivaFen.Graphics.PdfMatrix combinedTransform = new MivaFen.Graphics.PdfMatrix(this.patternTransform);
			combinedTransform.Multiply(pattern.Matrix);

			bool help = (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (combinedTransform.IsScaled() == true || combinedTransform.Is90Rotated() == true));

			bool emptyPattern = help;

			double[] bbox2 = combinedTransform.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double bboxWidth = bbox2[2] - bbox2[0];
			double bboxHeight = bbox2[3] - bbox2[1];

			int tileWidth = (int)(bboxWidth);
			int tileHeight = (int)(bboxHeight);

			if (tileWidth == 0)
			{
				tileWidth = 1;
			}

			if (tileHeight == 0)
			{
				tileHeight = 1;
			}

			MivaFen.Graphics.PdfMatrix combinedTransformi = new MivaFen.Graphics.PdfMatrix(combinedTransform);
			combinedTransformi.Invert();

			// Maps the box from the origin to the window's far corner rather than the window
			// itself, so the index range covers area left of and above the window too.
			double[] bboxInv = combinedTransformi.TransformRectangle(0, 0, bbox.X2, bbox.Y2);
			int bboxi0 = (int)Math.Floor((bboxInv[0] - pattern.Bbox[2]) / pattern.XStep);
			int bboxi2 = (int)Math.Ceiling((bboxInv[2] - pattern.Bbox[0]) / pattern.XStep);

			int bboxj0 = (int)Math.Floor((bboxInv[1] - pattern.Bbox[3]) / pattern.YStep);
			int bboxj2 = (int)Math.Ceiling((bboxInv[3] - pattern.Bbox[1]) / pattern.YStep);

			if (emptyPattern)
			{
				int x0 = (int)(combinedTransform.TX + 0.5);
				int y0 = (int)(combinedTransform.TY + 0.5);

				int bboxi0s = ((bbox.X1 - x0) / tileWidth);

				if (bbox.X1 < x0)
				{
					bboxi0s--;
				}

				if (bboxi0s < bboxi0)
				{
					bboxi0 = bboxi0s;
				}

				int bboxi2s = ((bbox.X2 - x0) / tileWidth);

				if (bbox.X2 <= x0)
				{
					bboxi2s--;
				}

				if (bboxi2s > bboxi2)
				{
					bboxi2 = bboxi2s;
				}

				int bboxj0s = ((bbox.Y1 - y0) / tileHeight);

				if (bbox.Y1 < y0)
				{
					bboxj0s--;
				}

				if (bboxj0s < bboxj0)
				{
					bboxj0 = bboxj0s;
				}

				int bboxj2s = ((bbox.Y2 - y0) / tileHeight);

				if (bbox.Y2 <= y0)
				{
					bboxj2s--;
				}

				if (bboxj2s > bboxj2)
				{
					bboxj2 = bboxj2s;
				}
			}

			double dx = (bbox2[0] - combinedTransform.TX);
			double dy = (bbox2[1] - combinedTransform.TY);

			MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surfacei = this.renderingSurface.CreateCompatibleSurface(0, 0, bbox.Width, bbox.Height);

			DialogScope ri = new DialogScope(surfacei, this.rendererKind, this.pixelFormat, this.scanlineRenderer.firstWindow);

			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			// No window offset is subtracted here, unlike ViewCommand, so a positive value means
			// the first tile starts right of surface origin 0.
			int surfacei_x = (int)(combinedTransform.TX + bboxi0 * bboxWidth - 0 + 0.5);

			if (surfacei_x > 0)
			{
				bboxi0--;
			}

			int surfacei_y = (int)(combinedTransform.TY + bboxj0 * bboxHeight - 0 + 0.5);

			if (surfacei_y > 0)
			{
				bboxj0--;
			}

			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface softMaski = context.currentSession.currentSession;

			if (emptyPattern)
			{
				for (int bboxi = bboxi0; bboxi <= bboxi2; bboxi++)
				{
					surfacei_x = (int)(combinedTransform.TX + bboxi * bboxWidth - 0 + 0.5);

					if (surfacei_x + pattern.Tile.Bounds.Width < 0 || surfacei_x >= bbox.Width)
					{
						continue;
					}

					int tileOffsetX;
					int surfaceOffsetX;
					int tileSubWidth;

					if (surfacei_x < 0)
					{
						tileOffsetX = -surfacei_x; //left
						surfaceOffsetX = 0;
						tileSubWidth = pattern.Tile.Bounds.Width + surfacei_x;
					}
					else
					{
						tileOffsetX = 0; //left
						surfaceOffsetX = surfacei_x;
						tileSubWidth = pattern.Tile.Bounds.Width;
					}

					if (surfaceOffsetX + tileSubWidth > bbox.Width)
					{
						tileSubWidth = bbox.Width - surfaceOffsetX;
					}

					for (int bboxj = bboxj0; bboxj <= bboxj2; bboxj++)
					{
						surfacei_y = (int)(combinedTransform.TY + bboxj * bboxHeight - 0 + 0.5);

						if (surfacei_y + pattern.Tile.Bounds.Height < 0)
						{
							continue;
						}

						if (surfacei_y >= bbox.Height)
						{
							continue;
						}

						int tileOffsetY;
						int surfaceOffsetY;
						int tileSubHeight;

						if (surfacei_y < 0)
						{
							tileOffsetY = -surfacei_y; //top
							surfaceOffsetY = 0;
							tileSubHeight = pattern.Tile.Bounds.Height - tileOffsetY;
						}
						else
						{
							tileOffsetY = 0; //top
							surfaceOffsetY = surfacei_y;
							tileSubHeight = pattern.Tile.Bounds.Height;
						}

						if (surfaceOffsetY + tileSubHeight > bbox.Height)
						{
							tileSubHeight = bbox.Height - surfaceOffsetY;
						}

						ri.ClonePane(tile, tileOffsetX, tileOffsetY, tileSubWidth, tileSubHeight, surfaceOffsetX, surfaceOffsetY, null, 0);
					}
				}
			}
			else
			{
				for (int bboxi = bboxi0; bboxi <= bboxi2; bboxi++)
				{
					for (int bboxj = bboxj0; bboxj <= bboxj2; bboxj++)
					{
						double x = bboxi * pattern.XStep;
						double y = bboxj * pattern.YStep;

						combinedTransform.TransformPoint(ref x, ref y);

						// The general branch still subtracts the window's X1 and Y1, as in
						// ViewCommand.
						surfacei_x = (int)(x + dx + 0.5) - bbox.X1;

						if (surfacei_x + pattern.Tile.Width < 0 || surfacei_x >= bbox.Width)
						{
							continue;
						}

						surfacei_y = (int)(y + dy + 0.5) - bbox.Y1;

						if (surfacei_y + pattern.Tile.Height < 0)
						{
							continue;
						}

						if (surfacei_y >= bbox.Height)
						{
							continue;
						}

						int tileOffsetX;
						int surfaceOffsetX;
						int tileSubWidth;

						if (surfacei_x < 0)
						{
							tileOffsetX = -surfacei_x; //left
							surfaceOffsetX = 0;
							tileSubWidth = pattern.Tile.Width + surfacei_x;
						}
						else
						{
							tileOffsetX = 0; //left
							surfaceOffsetX = surfacei_x;
							tileSubWidth = pattern.Tile.Width;
						}

						if (surfaceOffsetX + tileSubWidth > bbox.Width)
						{
							tileSubWidth = bbox.Width - surfaceOffsetX;
						}

						int tileOffsetY;
						int surfaceOffsetY;
						int tileSubHeight;

						if (surfacei_y < 0)
						{
							tileOffsetY = -surfacei_y; //top
							surfaceOffsetY = 0;
							tileSubHeight = pattern.Tile.Height - tileOffsetY;
						}
						else
						{
							tileOffsetY = 0; //top
							surfaceOffsetY = surfacei_y;
							tileSubHeight = pattern.Tile.Height;
						}

						if (surfaceOffsetY + tileSubHeight > bbox.Height)
						{
							tileSubHeight = bbox.Height - surfaceOffsetY;
						}

						ri.ClonePane(tile, tileOffsetX, tileOffsetY, tileSubWidth, tileSubHeight, surfaceOffsetX, surfaceOffsetY, null, 0);
					}
				}
			}

			if (softMaski != null)
			{
				softMaski.Adjust((byte)((255.0 * opacity) + 0.5));
			}

			// Composites at the window origin, as ViewCommand does, through the mask read at the
			// start of the call.
			this.ClonePane(surfacei, 0, 0, surfacei.Width, surfacei.Height, bbox.X1, bbox.Y1, softMaski, 0);
		}
	}
}
