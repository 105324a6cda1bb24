/*
 * Draws fills, strokes, images and tiled patterns onto one PdfRenderingSurface, and keeps a stack
 * of states that each hold clip bounds, a mask surface and a blend mode. Fills, strokes and image
 * quads run the same pipeline: reset the shared edge and line buffers, flatten the path, clip the
 * rasterizer to the top state's dataDisposed box, pick the blend renderer, attach the top mask
 * through maskClipper if there is one, then hand everything to scanlineFiller. ClearStream
 * rasterizes a path into a pooled or newly created mask surface and stores it on the top state.
 * SortTeltanex and BuildSelection push and pop states by group name, and BuildSelection returns
 * unshared masks to maskPool. Patterns are painted tile by tile into a work surface through a
 * second ConnectionHelper and then composed back through the top mask.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Content.ColorSpaces;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class ConnectionHelper
	{
		/// <summary>
		/// rendererIndex picks the renderer from the surface on every draw call; viewIndex is
		/// registered on the target surface and on each mask surface this class creates.
		/// </summary>
		private int rendererIndex;
		private int viewIndex;
		/// <summary>
		/// Held only for callers through AddXmlFile; nothing in this class reads it.
		/// </summary>
		private object tag;

		/// <summary>
		/// Rebuilt only by AddSolution from baseTransform. Fills, strokes, image placement and
		/// ReplaceActivator all read it.
		/// </summary>
		private PdfMatrix renderTransform;

		/// <summary>
		/// Set by ShowPartition. It changes drawing only after the next AddSolution, because
		/// renderTransform is not recomputed here.
		/// </summary>
		private PdfMatrix baseTransform;
		/// <summary>
		/// Read only by FreeView and OrderPackage, so pattern placement does not depend on
		/// renderTransform.
		/// </summary>
		private PdfMatrix patternTransform;

		/// <summary>
		/// Never empty: the constructor pushes a base state and BuildSelection stops popping at a
		/// count of 1, so every Peek in this class has a state to read.
		/// </summary>
		private Stack<PaneEventArgs> states;

		/// <summary>
		/// Indexed by (int)PdfBlendMode on every draw, so blend mode values must fall in 0..15.
		/// </summary>
		private RegistrySerializer[] blendRenderers;

		/// <summary>
		/// One options object is reused by every draw. Each call overwrites uriMap and
		/// keywordsInitialized, and the callers that set logAvailable reset it to false afterwards.
		/// </summary>
		private DiskDictionary renderOptions;
		/// <summary>
		/// One clipper is reused and re-pointed at the top state's mask before each fill that needs
		/// it.
		/// </summary>
		private PathQueue maskClipper;

		/// <summary>
		/// These objects form one pipeline that each draw call resets before use. The flattener
		/// writes into strokeLines, the rasterizer writes edges through edgeWriter into edgeStore,
		/// and scanlineFiller reads the rasterizer.
		/// </summary>
		private OptionsLoader edgeStore;
		private ReferenceStream edgeWriter;
		private LineLayout strokeLines;
		private BitmapHelper pathBitmap;
		private DomainInfo flattener;
		private ProjectLoader rasterizer;
		private PackageSettings scanlineFiller;

		/// <summary>
		/// Mask surfaces handed back by BuildSelection wait here; ClearStream takes one from here
		/// before creating a new one.
		/// </summary>
		private NetworkSite maskPool;

		private PdfRenderingSurface surface;

		/// <summary>
		/// lookupTable goes only to scanlineFiller. FreeView and OrderPackage pass their own
		/// filler's dataDisposed here when they build a painter for tiles.
		/// </summary>
		internal ConnectionHelper(PdfRenderingSurface surface, int rendererIndex, int viewIndex, int[] lookupTable)
		{
			this.surface = surface;
			this.rendererIndex = rendererIndex;
			this.viewIndex = viewIndex;
			this.renderTransform = new PdfMatrix();
			this.baseTransform = new PdfMatrix();
			this.patternTransform = new PdfMatrix();

			this.renderOptions = new DiskDictionary();
			this.edgeStore = new OptionsLoader();
			// Construction order matters: edgeWriter wraps edgeStore, rasterizer wraps edgeWriter,
			// and flattener wraps strokeLines, so each one must exist before the object that uses
			// it.
			this.edgeWriter = new ReferenceStream(this.edgeStore);
			this.strokeLines = new LineLayout();
			this.pathBitmap = new BitmapHelper();
			this.flattener = new DomainInfo(1, this.strokeLines);
			this.rasterizer = new ProjectLoader(this.edgeWriter);
			this.scanlineFiller = new PackageSettings(lookupTable);
			this.maskClipper = new PathQueue();

			this.maskPool = new NetworkSite();

			this.states = new Stack<PaneEventArgs>();
			surface.RegisterView(viewIndex);

			{
				// The base state starts with lockList and dataDisposed both equal to the full
				// surface bounds, so the first draws are clipped only by the surface.
				PaneEditor objectState = new PaneEditor();
				objectState.lockList = new BoundingBox(surface.Bounds);
				objectState.dataDisposed = new BoundingBox(surface.Bounds);
				PaneEventArgs saveState = new PaneEventArgs();
				saveState.generatorToken = objectState;
				this.states.Push(saveState);
			}

			// There is one slot per blend mode value. Slots 0 and 12 to 15 hold separate
			// TreeNodeTable instances, so several blend values share that renderer type.
			this.blendRenderers = new RegistrySerializer[16];
			this.blendRenderers[0] = new TreeNodeTable();
			this.blendRenderers[1] = new StreamInvoker();
			this.blendRenderers[2] = new AspectFactory();
			this.blendRenderers[3] = new CommandSet();
			this.blendRenderers[4] = new StreamAttribute();
			this.blendRenderers[5] = new ContextOptions();
			this.blendRenderers[6] = new LineConverter();
			this.blendRenderers[7] = new MenuItemProvider();
			this.blendRenderers[8] = new OptionsToken();
			this.blendRenderers[9] = new DatabaseScope();
			this.blendRenderers[10] = new ProcessSettings();
			this.blendRenderers[11] = new MemoryInfo();
			this.blendRenderers[12] = new TreeNodeTable();
			this.blendRenderers[13] = new TreeNodeTable();
			this.blendRenderers[14] = new TreeNodeTable();
			this.blendRenderers[15] = new TreeNodeTable();
		}

		internal object AddXmlFile { get { return this.tag; } set { this.tag = value; } }

		/// <summary>
		/// Returns the baseTransform field itself, not the combined renderTransform.
		/// </summary>
		internal PdfMatrix JoinPackage => this.baseTransform;

		internal PdfRenderingSurface DeployTemplate => this.surface;

		/// <summary>
		/// Returns the top state's mask surface. It may be null, and every draw method here treats
		/// null as "no mask".
		/// </summary>
		internal IMaskRenderingSurface BuildStub()
		{
			return this.states.Peek().generatorToken.generatorToken;
		}

		/// <summary>
		/// Sets renderTransform to baseTransform multiplied by matrix. The result is rebuilt from
		/// the base on each call, so repeated calls do not accumulate earlier matrices.
		/// </summary>
		internal void AddSolution(PdfMatrix matrix)
		{
			this.renderTransform.UpdateFrom(this.baseTransform);
			this.renderTransform.Multiply(matrix);
		}

		/// <summary>
		/// Only replaces baseTransform. Call AddSolution afterwards, or renderTransform keeps the
		/// old base.
		/// </summary>
		internal void ShowPartition(PdfMatrix matrix)
		{
			this.baseTransform = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Replaces the pattern base used by FreeView and OrderPackage. It does not affect path or
		/// image drawing.
		/// </summary>
		internal void FindVector(PdfMatrix matrix)
		{
			this.patternTransform = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Reports the top state's clip box through the ref parameters as X1, Y1, Width and Height,
		/// not as two corners.
		/// </summary>
		internal void HidePane(ref int x, ref int y, ref int width, ref int height)
		{
			PaneEventArgs currentState = this.states.Peek();
			x = currentState.generatorToken.dataDisposed.X1;
			y = currentState.generatorToken.dataDisposed.Y1;
			width = currentState.generatorToken.dataDisposed.Width;
			height = currentState.generatorToken.dataDisposed.Height;
		}

		/// <summary>
		/// Passes the four components through to the surface's Clear unchanged. No clip, mask or
		/// blend mode from the state stack is applied.
		/// </summary>
		internal void ProcessToolbox(byte component1, byte component2, byte component3, byte component4)
		{
			this.surface.Clear(component1, component2, component3, component4);
		}

		/// <summary>
		/// Pushes a new PaneEventArgs built from the top state and tags it with groupName, so
		/// BuildSelection can later pop back to exactly this point.
		/// </summary>
		internal void SortTeltanex(string groupName)
		{
			var newState = new PaneEventArgs(this.states.Peek());
			newState.dataDisposed = groupName;
			this.states.Push(newState);
		}

		/// <summary>
		/// The mode is written to the top state only. After SortTeltanex it is the pushed copy that
		/// changes, and popping it in BuildSelection brings the parent's mode back.
		/// </summary>
		internal void ChangeToolbar(PdfBlendMode blendMode)
		{
			PaneEventArgs currentState = this.states.Peek();
			currentState.messageEnabled = blendMode;
		}

		internal PdfBlendMode NavigateGroup()
		{
			return this.states.Peek().messageEnabled;
		}

		/// <summary>
		/// With null, one state is popped. With a name, states are popped until one whose
		/// dataDisposed equals groupName has been removed, or until only the base is left. Example:
		/// with the stack base, A, B, C and the name "A", the code pops C, then B, then A and
		/// stops. The Count &gt; 1 guard keeps the base state from ever being popped.
		/// </summary>
		internal void BuildSelection(string groupName)
		{
			if (this.states.Count > 1)
			{
				PaneEventArgs restoredState;
				if (groupName != null)
				{
					restoredState = this.states.Pop();
					while ((restoredState.dataDisposed != groupName) && this.states.Count > 1)
					{
						restoredState = this.states.Pop();
					}
				}
				else
				{
					restoredState = this.states.Pop();
				}

				// The popped state's mask surface goes back to the pool only if no lower state
				// shares it. A state pushed by SortTeltanex copies its parent's mask reference, so
				// returning a shared mask would clear the parent's clip.
				if (restoredState.generatorToken.messageEnabled != null)
				{
					if (restoredState.generatorToken.messageEnabled != this.states.Peek().generatorToken.messageEnabled)
					{
						(restoredState.generatorToken.messageEnabled as PdfRenderingSurface).Clear(0);
						this.maskPool.HideToolbox(restoredState.generatorToken.messageEnabled);
					}
				}
			}
		}

		/// <summary>
		/// Strokes path with stroke width and joins taken from stroke. Unlike ResolveTeltanex, it
		/// never sets renderOptions.logAvailable and relies on the other callers resetting it to
		/// false; antiAlias goes to the rasterizer instead.
		/// </summary>
		internal void CopyTeltanex(GraphicPath path, StrokeContext stroke, bool antiAlias, byte[] color)
		{
			// Clears the buffers left from the previous draw; skipping this would merge the old
			// path's edges into this one.
			this.edgeStore.DisconnectCommand();
			this.strokeLines.DisconnectCommand();
			this.pathBitmap.DisconnectCommand();

			this.rasterizer.DeployTemplate();

			// The flattening detail follows the transform's Expansion but is never taken below 1.
			// For example, 0.5 becomes 1 and 3 stays 3.
			double zoomScalingFactor = this.renderTransform.Expansion;
			if (zoomScalingFactor < 1)
			{
				zoomScalingFactor = 1;
			}

			this.flattener.IncreaseDatabase(zoomScalingFactor);
			// The path is flattened here without renderTransform. The stroke step in
			// ReplaceActivator applies renderTransform, so widths are laid out in path space
			// first.
			this.flattener.ShowPartition(path.Start, false, this.pathBitmap);

			PaneEventArgs currentState = this.states.Peek();
			// Restricts rasterization to the top state's clip box, passed as two corners X1, Y1,
			// X2, Y2.
			this.rasterizer.BuildStub(currentState.generatorToken.dataDisposed.X1,
							 currentState.generatorToken.dataDisposed.Y1,
							 currentState.generatorToken.dataDisposed.X2,
							 currentState.generatorToken.dataDisposed.Y2);
			this.rasterizer.ReplaceActivator(this.flattener, stroke, this.renderTransform, 1, false, antiAlias);

			// Packs the RGBA byte array into one ARGB int with color[3] as the top byte. For
			// example, {255, 0, 0, 255} gives 0xFF0000 plus 255 << 24, which is 0xFFFF0000 and
			// reads as a negative int.
			int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

			WindowService renderer = this.surface.ResolveTeltanex(this.rendererIndex);

			this.renderOptions.uriMap = renderer.BatchBuildDrive(argb);

			// Selects the blend renderer for the top state's blend mode. The renderer is shared,
			// so this assignment must be made again on every draw.
			renderer.childValues = this.blendRenderers[(int)currentState.messageEnabled];

			// Setup renderer to use mask rendering surface (if it's specified).
			if (currentState.generatorToken.generatorToken != null)
			{
				this.maskClipper.DisableServer(currentState.generatorToken.generatorToken,
											currentState.generatorToken.dataDisposed.X1,
											currentState.generatorToken.dataDisposed.Y1,
											currentState.generatorToken.dataDisposed.Width,
											currentState.generatorToken.dataDisposed.Height);

				this.renderOptions.keywordsInitialized = this.maskClipper;
			}
			else
			{
				this.renderOptions.keywordsInitialized = null;
			}

			this.scanlineFiller.BuildMemory(this.rasterizer, this.renderOptions, renderer, false);
		}

		/// <summary>
		/// Fills path using fillMode. The path is flattened with renderTransform already applied,
		/// so the rasterizer receives device coordinates.
		/// </summary>
		internal void ResolveTeltanex(GraphicPath path, PdfFillMode fillMode, bool antiAlias, byte[] color)
		{
			this.edgeStore.DisconnectCommand();
			this.strokeLines.DisconnectCommand();
			this.pathBitmap.DisconnectCommand();

			this.rasterizer.DeployTemplate();

			this.flattener.IncreaseDatabase(1);
			this.flattener.AddSolution(path.Start, this.renderTransform, true, this.pathBitmap);

			PaneEventArgs currentState = this.states.Peek();
			this.rasterizer.BuildStub(currentState.generatorToken.dataDisposed.X1,
							 currentState.generatorToken.dataDisposed.Y1,
							 currentState.generatorToken.dataDisposed.X2,
							 currentState.generatorToken.dataDisposed.Y2);
			// Adds the flattened edges and then sets the fill rule before scanlineFiller reads the
			// rasterizer.
			this.rasterizer.NavigateGroup(this.flattener, 0);
			this.rasterizer.JoinPackage(fillMode);

			int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

			WindowService renderer = this.surface.ResolveTeltanex(this.rendererIndex);

			this.renderOptions.uriMap = renderer.BatchBuildDrive(argb);
			// antiAlias travels through the shared options object and is cleared again after the
			// fill, so later draws start from false.
			this.renderOptions.logAvailable = antiAlias;

			renderer.childValues = this.blendRenderers[(int)currentState.messageEnabled];

			// Setup renderer to use mask rendering surface (if it's specified).
			if (currentState.generatorToken.generatorToken != null)
			{
				this.maskClipper.DisableServer(currentState.generatorToken.generatorToken,
											currentState.generatorToken.dataDisposed.X1,
											currentState.generatorToken.dataDisposed.Y1,
											currentState.generatorToken.dataDisposed.Width,
											currentState.generatorToken.dataDisposed.Height);

				this.renderOptions.keywordsInitialized = this.maskClipper;
			}
			else
			{
				this.renderOptions.keywordsInitialized = null;
			}

			this.scanlineFiller.BuildMemory(this.rasterizer, this.renderOptions, renderer, false);

			this.renderOptions.logAvailable = false;
		}

		/// <summary>
		/// Rasterizes path as a new clip into a mask surface and stores the mask on the top state
		/// through DisableAction. With stroke set, the mask takes the stroked outline; otherwise it
		/// takes the filled area under fillMode.
		/// </summary>
		internal void ClearStream(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode, bool extend)
		{
			this.edgeStore.DisconnectCommand();
			this.strokeLines.DisconnectCommand();
			this.pathBitmap.DisconnectCommand();

			this.rasterizer.DeployTemplate();
			this.flattener.IncreaseDatabase(1);

			// Stroked clips are flattened with a new PdfMatrix and false, and renderTransform is
			// applied in the stroke step. Filled clips are flattened with renderTransform
			// directly.
			if (stroke != null)
			{
				this.flattener.AddSolution(path.Start, new PdfMatrix(), false, this.pathBitmap);
			}
			else
			{
				this.flattener.AddSolution(path.Start, this.renderTransform, true, this.pathBitmap);
			}

			PaneEventArgs currentState = this.states.Peek();
			// When the top state's childValues flag and extend are both true, the rasterizer gets
			// the literal box from -999999 to 999999 instead of the state's clip, and the X2 and
			// Y2 clamps below are skipped.
			if (currentState.generatorToken.childValues && extend)
			{
				this.rasterizer.BuildStub(-999999, -999999, 999999, 999999);
			}
			else
			{
				this.rasterizer.BuildStub(currentState.generatorToken.dataDisposed.X1, currentState.generatorToken.dataDisposed.Y1, currentState.generatorToken.dataDisposed.X2, currentState.generatorToken.dataDisposed.Y2);
			}

			if (stroke != null)
			{
				// The stroke scale is |M11| of renderTransform. If that is below 0.0001, |M12| is
				// used instead; for example, M11 = 0 and M12 = 2 give 2.
				var strokeMatrix = Math.Abs(this.renderTransform.M11);
				if (strokeMatrix < 0.0001)
				{
					strokeMatrix = Math.Abs(this.renderTransform.M12);
				}
				this.rasterizer.ReplaceActivator(this.flattener, stroke, this.renderTransform, strokeMatrix, false, false);
			}
			else
			{
				this.rasterizer.NavigateGroup(this.flattener, 0);
				this.rasterizer.JoinPackage(fillMode);
			}

			IMaskRenderingSurface nextMaskRenderingSurface = null;

			// The mask box comes from the rasterizer's extent only when EnableToolbox is true;
			// otherwise it is an empty BoundingBox. The +1 on the last two values moves X2 and Y2
			// one pixel out, so a childName of 9 gives X2 = 10.
			var cumulativeBounds = this.rasterizer.reasonInitialized.EnableToolbox ? new BoundingBox(this.rasterizer.reasonInitialized.generatorPosition, this.rasterizer.reasonInitialized.childValues, this.rasterizer.reasonInitialized.childName + 1, this.rasterizer.reasonInitialized.logAvailable + 1) : new BoundingBox();
			// Only the right and bottom edges are clamped to the state's clip; X1 and Y1 are kept
			// as the rasterizer reported them.
			if (!(currentState.generatorToken.childValues && extend))
			{
				if (cumulativeBounds.X2 > currentState.generatorToken.dataDisposed.X2)
				{
					cumulativeBounds.X2 = currentState.generatorToken.dataDisposed.X2;
				}

				if (cumulativeBounds.Y2 > currentState.generatorToken.dataDisposed.Y2)
				{
					cumulativeBounds.Y2 = currentState.generatorToken.dataDisposed.Y2;
				}
			}

			// A box with no area gets no mask surface. DisableAction below still runs, with a null
			// mask.
			if ((cumulativeBounds.X2 > cumulativeBounds.X1) && (cumulativeBounds.Y2 > cumulativeBounds.Y1))
			{
				// Create new mask surface and apply it to all draw operations.
				nextMaskRenderingSurface = this.maskPool.BuildMemory(cumulativeBounds.Width, cumulativeBounds.Height);

				// A null from the pool means no pooled surface could be reused, so a new one is
				// created on the target surface and registered for viewIndex like the target.
				if (nextMaskRenderingSurface == null)
				{
					nextMaskRenderingSurface = this.surface.ProcessToolbox(cumulativeBounds.X1, cumulativeBounds.Y1, cumulativeBounds.Width, cumulativeBounds.Height);
					(nextMaskRenderingSurface as PdfRenderingSurface).RegisterView(this.viewIndex);
				}
				else
				{
					(nextMaskRenderingSurface as PdfRenderingSurface).childName = cumulativeBounds.Width;
					(nextMaskRenderingSurface as PdfRenderingSurface).logAvailable = cumulativeBounds.Height;
					nextMaskRenderingSurface.MaskBounds.X1 = cumulativeBounds.X1;
					nextMaskRenderingSurface.MaskBounds.Y1 = cumulativeBounds.Y1;
					nextMaskRenderingSurface.MaskBounds.X2 = cumulativeBounds.X2;
					nextMaskRenderingSurface.MaskBounds.Y2 = cumulativeBounds.Y2;
				}

				WindowService maskRenderer = nextMaskRenderingSurface.GetMaskRenderer() as WindowService;

				// Setup renderer to use mask rendering surface (if it's specified).
				if ((currentState.generatorToken.generatorToken != null) && (!currentState.generatorToken.childValues || !extend))
				{
					this.maskClipper.DisableServer(currentState.generatorToken.generatorToken,
												currentState.generatorToken.dataDisposed.X1,
												currentState.generatorToken.dataDisposed.Y1,
												currentState.generatorToken.dataDisposed.Width,
												currentState.generatorToken.dataDisposed.Height);

					this.renderOptions.keywordsInitialized = this.maskClipper;
				}
				else
				{
					this.renderOptions.keywordsInitialized = null;
				}

				this.scanlineFiller.BuildMemory(this.rasterizer, this.renderOptions, maskRenderer, false);
			}

			// This runs whether or not a mask was made, so an empty clip box still reaches the top
			// state.
			currentState.generatorToken.DisableAction(nextMaskRenderingSurface, cumulativeBounds, extend);
		}

		/// <summary>
		/// Intersects the given rectangle with the top clip. If the state has a messageEnabled
		/// surface, the matching part is extracted from it, and the result becomes the new mask and
		/// bounds of the top state.
		/// </summary>
		internal void AddSelection(int x, int y, int width, int height)
		{
			PaneEventArgs currentState = this.states.Peek();

			BoundingBox bounds = new BoundingBox(x, y, x + width, y + height);
			bounds = BoundingBox.Intersect(bounds, currentState.generatorToken.dataDisposed);

			IMaskRenderingSurface restoredMask = null;
			if (currentState.generatorToken.messageEnabled != null)
			{
				restoredMask = currentState.generatorToken.messageEnabled.Extract(bounds);
			}

			currentState.generatorToken.DisableAction(restoredMask, bounds, false);
		}

		/// <summary>
		/// Passes mask straight to the top state's PaneEditor through DisableServer.
		/// </summary>
		internal void EnableRegistry(IMaskRenderingSurface mask)
		{
			PaneEventArgs currentState = this.states.Peek();
			currentState.generatorToken.DisableServer(mask);
		}

		/// <summary>
		/// Draws image across the unit square mapped by renderTransform. The sampler gets the
		/// inverse of renderTransform times a scale of 1/width and 1/height, so it can turn device
		/// pixels back into image pixels; a 200 by 100 image uses scale factors 0.005 and 0.01.
		/// </summary>
		internal void CopyImage(DirectorySite image, DirectorySite mask, bool antiAlias)
		{
			PdfMatrix info = new PdfMatrix(this.renderTransform);
			info.Multiply(PdfMatrix.ScaledMatrix(1.0 / image.AddSelection.Width, 1.0 / image.AddSelection.Height));
			info.Invert();
			image.ClearStream = new SymbolLoader(info);

			// mask gets its own inverse matrix built from its own size, so a mask whose resolution
			// differs from the image still lines up over the same unit square.
			if (mask != null)
			{
				PdfMatrix info2 = new PdfMatrix(this.renderTransform);
				info2.Multiply(PdfMatrix.ScaledMatrix(1.0 / mask.AddSelection.Width, 1.0 / mask.AddSelection.Height));
				info2.Invert();
				mask.ClearStream = new SymbolLoader(info2);

				mask.ResolveTeltanex();
			}

			this.edgeStore.DisconnectCommand();
			this.strokeLines.DisconnectCommand();
			this.pathBitmap.DisconnectCommand();

			this.rasterizer.DeployTemplate();
			this.flattener.IncreaseDatabase(1);

			// A closed unit square from (0,0) to (1,1). Under renderTransform it covers the
			// image's device area.
			GraphicPath fillPath = new GraphicPath();
			fillPath.BatchBuildFile(0, 0);
			fillPath.JoinPackage(1, 0);
			fillPath.JoinPackage(1, 1);
			fillPath.JoinPackage(0, 1);
			fillPath.IncreaseDatabase();

			this.flattener.AddSolution(fillPath.Start, this.renderTransform, false, this.pathBitmap);

			PaneEventArgs currentState = this.states.Peek();
			this.rasterizer.BuildStub(currentState.generatorToken.dataDisposed.X1, currentState.generatorToken.dataDisposed.Y1, currentState.generatorToken.dataDisposed.X2, currentState.generatorToken.dataDisposed.Y2);
			this.rasterizer.NavigateGroup(this.flattener, 0);

			WindowService renderer = this.surface.ResolveTeltanex(this.rendererIndex);

			// The solid colour is set to 0 because the pixels come from image through
			// scanlineFiller.HideToolbox, not from a flat fill.
			this.renderOptions.uriMap = renderer.BatchBuildDrive(0);
			renderer.childValues = this.blendRenderers[(int)currentState.messageEnabled];

			// Setup renderer to use mask rendering surface (if it's specified).
			if (currentState.generatorToken.generatorToken != null)
			{
				this.maskClipper.DisableServer(currentState.generatorToken.generatorToken,
											currentState.generatorToken.dataDisposed.X1,
											currentState.generatorToken.dataDisposed.Y1,
											currentState.generatorToken.dataDisposed.Width,
											currentState.generatorToken.dataDisposed.Height);

				this.renderOptions.keywordsInitialized = this.maskClipper;
			}
			else
			{
				this.renderOptions.keywordsInitialized = null;
			}

			// The 1 by 1 case applies only to a LineInfo sampler. The RGB triples of the first
			// strip are averaged and written back into the strip in place. For example, {10,20,30,
			// 30,40,50} becomes two pixels of (20,30,40), with integer division truncating.
			if ((this.surface.Width == 1) && (this.surface.Height == 1) && (image is LineInfo))
			{
				// Fix white borders issue when length of source is equal to 1px (by filling using single colour from mid point).
				byte[] data = ((image.AddSelection.ImageStream as PdfImageStream).Strips[0]);
				int colorR = 0;
				int colorG = 0;
				int colorB = 0;

				for (int i = 0; i < data.Length; i += 3)
				{
					colorR += data[i];
					colorG += data[i + 1];
					colorB += data[i + 2];
				}

				colorR = (colorR / (data.Length / 3));
				colorG = (colorG / (data.Length / 3));
				colorB = (colorB / (data.Length / 3));

				for (int i = 0; i < data.Length; i += 3)
				{
					data[i] = (byte)colorR;
					data[i + 1] = (byte)colorG;
					data[i + 2] = (byte)colorB;
				}
			}

			// The flag is set only for this fill and cleared afterwards, so CopyTeltanex, which
			// never sets it, sees false.
			this.renderOptions.logAvailable = antiAlias;
			this.scanlineFiller.HideToolbox(this.rasterizer, this.renderOptions, renderer, image);

			this.renderOptions.logAvailable = false;
		}

		/// <summary>
		/// Measures how large the unit square becomes in device pixels. Width is the length of the
		/// transformed edge from (0,0) to (1,0), height is the length from (1,0) to (1,1), and both
		/// are rounded half up. A pure scale of 200 by 100 gives 200 and 100.
		/// </summary>
		private void ReplaceActivator(out int width, out int height)
		{
			double xc0, yc0;
			this.renderTransform.TransformPoint(0, 0, out xc0, out yc0);

			double xc1, yc1;
			this.renderTransform.TransformPoint(1, 0, out xc1, out yc1);

			double xc2, yc2;
			this.renderTransform.TransformPoint(1, 1, out xc2, out yc2);

			width = (int)(Math.Sqrt((xc1 - xc0) * (xc1 - xc0) + (yc1 - yc0) * (yc1 - yc0)) + 0.5);
			height = (int)(Math.Sqrt((xc2 - xc1) * (xc2 - xc1) + (yc2 - yc1) * (yc2 - yc1)) + 0.5);
		}

		/// <summary>
		/// Draws an opaque image. When the device size fits inside the image in both directions,
		/// the downscaling mode is used; otherwise the upscaling mode is used. The mode then picks
		/// the sampler class, and CopyImage draws it without a mask.
		/// </summary>
		internal void SaveAssembly(PdfVisualImage image, double opacity, bool antiAlias, PdfRendererImageOptions options)
		{
			this.ReplaceActivator(out int width, out int height);

			DirectorySite info = null;
			PdfRendererImageScalingMode mode;
			if ((width <= image.Width) && (height <= image.Height))
			{
				mode = options.OpaqueImageDownscalingMode;
			}
			else
			{
				mode = options.OpaqueImageUpscalingMode;
			}

			switch (mode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					// Opacity is turned into a byte by rounding half up: 0.5 gives 127.5 + 0.5,
					// which is 128, and 1.0 gives 255.
					info = new PaneTable(image, null, (byte)((opacity * 255.0) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					info = new LineInfo(image, null, (byte)((opacity * 255.0) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					DriveType context = new DriveType();
					context.RegisterView(new FileEventArgs(), true);
					info = new TemplateTree(image, null, context, (byte)((opacity * 255.0) + 0.5));
					break;
			}

			this.CopyImage(info, null, antiAlias);
		}

		/// <summary>
		/// Draws an image with a soft or stencil mask. A mask sampler is built first, from the
		/// mask's bit depth, and is passed to the Bilinear and Bicubic image samplers and to
		/// CopyImage.
		/// </summary>
		internal void UnregisterToolbar(PdfVisualImage image, double opacity, bool antiAlias, PdfRendererImageOptions options)
		{
			this.ReplaceActivator(out int width, out int height);

			DirectorySite info = null;
			DirectorySite mask = null;
			if (image.Mask != null)
			{
				// Only bit depths 1 and 8 build a mask sampler; any other depth leaves mask null.
				switch (image.Mask.BitsPerComponent)
				{
					case 1:
						byte[] colors = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

						// The sampler that takes a DriveType context is used when the device area
						// fits inside the mask or when the mask asks for Interpolate; otherwise
						// the sampler without a context is used.
						if (((width <= image.Mask.Width) && (height <= image.Mask.Height)) || image.Mask.Interpolate)
						{
							DriveType context = new DriveType();
							context.RegisterView(new FileEventArgs(), true);
							mask = new OptionsOptions(image.Mask, null, context, colors, (byte)((opacity * 255.0) + 0.5));
						}
						else
						{
							mask = new OutlineEditor(image.Mask, null, colors, (byte)((opacity * 255.0) + 0.5));
						}
						break;
					case 8:
						if (((width <= image.Mask.Width) && (height <= image.Mask.Height)) || image.Mask.Interpolate)
						{
							DriveType context = new DriveType();
							context.RegisterView(new FileEventArgs(), true);
							mask = new ComponentLoader(image.Mask, null, context, (byte)((opacity * 255.0) + 0.5));
						}
						else
						{
							mask = new ComponentProvider(image.Mask, null, (byte)((opacity * 255.0) + 0.5));
						}
						break;
				}
			}

			// This choice depends on the image's own size, not the mask's, so image and mask can
			// end up with different scaling methods.
			PdfRendererImageScalingMode mode;
			if ((width <= image.Width) && (height <= image.Height))
			{
				mode = options.TransparentImageDownscalingMode;
			}
			else
			{
				mode = options.TransparentImageUpscalingMode;
			}

			switch (mode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					info = new ActivityManager(image, null, (byte)((opacity * 255.0) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					info = new ControlList(image, null, (byte)((opacity * 255.0) + 0.5), mask);
					break;
				case PdfRendererImageScalingMode.Bicubic:
					DriveType context2 = new DriveType();
					context2.RegisterView(new FileEventArgs(), true);
					info = new Memory(image, null, context2, (byte)((opacity * 255.0) + 0.5), mask);
					break;
			}

			// Even when the NearestNeighbour sampler is built without it, mask is still sent to
			// CopyImage, which gives it its own inverse transform.
			this.CopyImage(info, mask, antiAlias);
		}

		/// <summary>
		/// Follows the same down or up choice as SaveAssembly but reads the Indexed options and
		/// takes no palette.
		/// </summary>
		internal void CloseActivity(PdfVisualImage image, double opacity, bool antiAlias, PdfRendererImageOptions options)
		{
			this.ReplaceActivator(out int width, out int height);

			DirectorySite info = null;
			PdfRendererImageScalingMode mode;
			if ((width <= image.Width) && (height <= image.Height))
			{
				mode = options.IndexedImageDownscalingMode;
			}
			else
			{
				mode = options.IndexedImageUpscalingMode;
			}

			switch (mode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					info = new ComponentProvider(image, null, (byte)((opacity * 255.0) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					info = new CommandFactory(image, null, (byte)((opacity * 255.0) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					DriveType context = new DriveType();
					context.RegisterView(new FileEventArgs(), true);
					info = new ComponentLoader(image, null, context, (byte)((opacity * 255.0) + 0.5));
					break;
			}

			this.CopyImage(info, null, antiAlias);
		}

		/// <summary>
		/// Uses the Indexed options and passes palette to every sampler it can choose.
		/// </summary>
		internal void CleanSymbol(PdfVisualImage image, byte[] palette, double opacity, bool antiAlias, PdfRendererImageOptions options)
		{
			this.ReplaceActivator(out int width, out int height);

			DirectorySite info = null;
			PdfRendererImageScalingMode mode;
			if ((width <= image.Width) && (height <= image.Height))
			{
				mode = options.IndexedImageDownscalingMode;
			}
			else
			{
				mode = options.IndexedImageUpscalingMode;
			}

			switch (mode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					info = new OutlineEditor(image, null, palette, (byte)((opacity * 255.0) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					info = new ConfigDictionary(image, null, palette, (byte)((opacity * 255.0) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					DriveType context = new DriveType();
					context.RegisterView(new FileEventArgs(), true);
					info = new OptionsOptions(image, null, context, palette, (byte)((opacity * 255.0) + 0.5));
					break;
			}

			this.CopyImage(info, null, antiAlias);
		}

		/// <summary>
		/// Same as CleanSymbol, but the BlackWhite options decide the mode, and Bicubic uses
		/// StreamStream instead of OptionsOptions.
		/// </summary>
		internal void EnableDisk(PdfVisualImage image, byte[] palette, double opacity, bool antiAlias, PdfRendererImageOptions options)
		{
			this.ReplaceActivator(out int width, out int height);

			DirectorySite info = null;
			PdfRendererImageScalingMode mode;
			if ((width <= image.Width) && (height <= image.Height))
			{
				mode = options.BlackWhiteImageDownscalingMode;
			}
			else
			{
				mode = options.BlackWhiteImageUpscalingMode;
			}

			switch (mode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					info = new OutlineEditor(image, null, palette, (byte)((opacity * 255.0) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					info = new ConfigDictionary(image, null, palette, (byte)((opacity * 255.0) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					DriveType context = new DriveType();
					context.RegisterView(new FileEventArgs(), true);
					info = new StreamStream(image, null, context, palette, (byte)((opacity * 255.0) + 0.5));
					break;
			}

			this.CopyImage(info, null, antiAlias);
		}

		/// <summary>
		/// Copies the whole of source, starting at its Bounds origin and using childName and
		/// logAvailable as width and height, to (x, y) with no mask.
		/// </summary>
		internal void SelectTemplate(PdfRenderingSurface source, int x, int y)
		{
			this.SelectTemplate(source, source.Bounds.X1, source.Bounds.Y1, source.childName, source.logAvailable, x, y, null, 0);
		}

		/// <summary>
		/// Sets the blend renderer for the top state's mode and then lets the renderer copy the
		/// source rectangle. The state's clip box is not applied here.
		/// </summary>
		internal void SelectTemplate(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int flags)
		{
			WindowService renderer = this.surface.ResolveTeltanex(this.rendererIndex);
			PaneEventArgs currentState = this.states.Peek();
			renderer.childValues = this.blendRenderers[(int)currentState.messageEnabled];

			renderer.ConnectIcon(source, sourceX, sourceY, width, height, x, y, mask, flags);
		}

		/// <summary>
		/// Tiles pattern over the top state's clip area. Tiles are painted into a work surface the
		/// size of the clip, and the result is composed back at the clip's top-left through the
		/// current mask.
		/// </summary>
		internal void FreeView(GraphicPattern pattern, double opacity)
		{
			PaneEventArgs currentState = this.states.Peek();
			// An empty clip box means there is nothing to cover, and it also keeps the work
			// surface from having a zero size.
			if ((currentState.generatorToken.dataDisposed.Width == 0) ||
					(currentState.generatorToken.dataDisposed.Height == 0))
			{
				return;
			}

			BoundingBox clipBounds = currentState.generatorToken.dataDisposed;
			PdfRenderingSurface tile = pattern.Tile;

			PdfMatrix transform = new PdfMatrix(this.patternTransform);
			transform.Multiply(pattern.Matrix);

			bool isTransformSimple;
			// The pixel-stepping path is taken only when one tile exactly fills one step, with
			// bbox (0, 0, XStep, YStep), and the transform is a scale or a 90-degree rotation.
			if ((pattern.Bbox[0] == 0) && (pattern.Bbox[1] == 0) && (pattern.Bbox[2] == pattern.XStep) && (pattern.Bbox[3] == pattern.YStep))
			{
				isTransformSimple = transform.IsScaled() || transform.Is90Rotated();
			}
			else
			{
				isTransformSimple = false;
			}

			// rect is the pattern bbox in device space; its width and height give the pixel
			// distance between neighbouring tiles.
			double[] rect = transform.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double width = rect[2] - rect[0];
			double height = rect[3] - rect[1];

			// Truncated sizes are raised to at least 1, because they are used as divisors in the
			// pixel-stepping branch.
			int tileWidth = (int)width;
			int tileHeight = (int)height;
			if (tileWidth == 0)
			{
				tileWidth = 1;
			}
			if (tileHeight == 0)
			{
				tileHeight = 1;
			}

			// The clip is mapped back into pattern space so that the tile index range can be found
			// in XStep and YStep units.
			PdfMatrix reverseTransform = new PdfMatrix(transform);
			reverseTransform.Invert();
			double[] sourceClip = reverseTransform.TransformRectangle(clipBounds.X1, clipBounds.Y1, clipBounds.X2, clipBounds.Y2);

			// The range starts one bbox width early so that tiles reaching into the clip from the
			// left or top are included. For example, a pattern-space clip from 0 to 100 with bbox
			// 0..10 and XStep 10 gives indices floor(-10/10) = -1 through ceil(100/10) = 10.
			int tileXIndex1 = (int)Math.Floor((sourceClip[0] - pattern.Bbox[2]) / pattern.XStep);
			int tileXIndex2 = (int)Math.Ceiling((sourceClip[2] - pattern.Bbox[0]) / pattern.XStep);
			int tileYIndex1 = (int)Math.Floor((sourceClip[1] - pattern.Bbox[3]) / pattern.YStep);
			int tileYIndex2 = (int)Math.Ceiling((sourceClip[3] - pattern.Bbox[1]) / pattern.YStep);

			if (isTransformSimple)
			{
				int txi = (int)(transform.TX + 0.5);
				int tyi = (int)(transform.TY + 0.5);

				// Integer division rounds toward zero, so an index left of txi is moved down by
				// one to act as a floor. For example, X1 = 5, txi = 20 and tileWidth = 10 give
				// -15/10 = -1, which becomes -2. The range is only widened here, never narrowed.
				int tileXIndex = (clipBounds.X1 - txi) / tileWidth;

				if (clipBounds.X1 < txi)
				{
					tileXIndex--;
				}

				if (tileXIndex < tileXIndex1)
				{
					tileXIndex1 = tileXIndex;
				}

				// The right edge uses <= so that a clip ending exactly at txi also steps back one
				// index.
				tileXIndex = (clipBounds.X2 - txi) / tileWidth;
				if (clipBounds.X2 <= txi)
				{
					tileXIndex--;
				}

				if (tileXIndex > tileXIndex2)
				{
					tileXIndex2 = tileXIndex;
				}

				int tileYIndex = (clipBounds.Y1 - tyi) / tileHeight;
				if (clipBounds.Y1 < tyi)
				{
					tileYIndex--;
				}

				if (tileYIndex < tileYIndex1)
				{
					tileYIndex1 = tileYIndex;
				}

				tileYIndex = (clipBounds.Y2 - tyi) / tileHeight;
				if (clipBounds.Y2 <= tyi)
				{
					tileYIndex--;
				}

				if (tileYIndex > tileYIndex2)
				{
					tileYIndex2 = tileYIndex;
				}
			}

			// tx and ty are the offset of the transformed bbox corner from TX and TY. Only the
			// general loop below adds them to each transformed tile origin.
			double tx = rect[0] - transform.TX;
			double ty = rect[1] - transform.TY;

			PdfRenderingSurface workSurface = this.surface.CreateCompatibleSurface(0, 0, clipBounds.Width, clipBounds.Height);

			// The tile painter gets a fresh state stack clipped to the work surface and shares
			// this object's renderer index, view index and the scanline filler's dataDisposed as
			// its lookup table.
			ConnectionHelper tilePainter = new ConnectionHelper(workSurface, this.rendererIndex, this.viewIndex, this.scanlineFiller.dataDisposed);

			// A non-zero ArgbFill recolours the opaque pixels of pattern.Tile itself before
			// copying, so the tile surface stays changed after this call.
			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			// NOTE: getting offsets of first row in visible area.
			int ax = (int)(transform.TX + (tileXIndex1 * width) + 0.5) - clipBounds.X1;
			// If the first tile's edge falls right of or below the clip start, one more index is
			// taken before it so that the gap at the edge is covered.
			if (ax > 0)
			{
				tileXIndex1--;
			}

			int ay = (int)(transform.TY + (tileYIndex1 * height) + 0.5) - clipBounds.Y1;
			if (ay > 0)
			{
				tileYIndex1--;
			}

			// The mask is read before tiling. Tiles are drawn with no mask, and the mask is
			// applied only once, when the work surface is composed.
			IMaskRenderingSurface maskRenderingSurface = this.states.Peek().generatorToken.generatorToken;

			// NOTE: render each tile inside visible area.
			if (isTransformSimple)
			{
				// In this branch each column's x offset is worked out once and reused for every
				// row, since a scale or 90-degree turn keeps columns straight.
				for (int ty1 = tileXIndex1; ty1 <= tileXIndex2; ty1++)
				{
					ax = ((int)(transform.TX + (ty1 * width) + 0.5) - clipBounds.X1);

					// A tile is skipped when it ends before x 0 or starts at or beyond the work
					// surface's width.
					if ((ax + pattern.Tile.Bounds.Width < 0) || (ax >= clipBounds.Width))
					{
						// NOTE: tile located out of vissible area - skip drawing.
						continue;
					}

					int tileLeft, left;
					// A tile that starts left of the surface is cropped: the source starts -ax
					// pixels in and the copied width shrinks by the same amount. For example, ax =
					// -3 with a 10-pixel tile copies source columns 3..9 to x 0.
					if (ax < 0)
					{
						tileLeft = -ax;
						left = 0;
						tileWidth = pattern.Tile.Bounds.Width + ax;
					}
					else
					{
						tileLeft = 0;
						left = ax;
						tileWidth = pattern.Tile.Bounds.Width;
					}

					// The copied width is also cut so that the tile does not run past the right
					// edge of the work surface.
					if ((left + tileWidth) > clipBounds.Width)
					{
						tileWidth = clipBounds.Width - left;
					}

					for (int ty2 = tileYIndex1; ty2 <= tileYIndex2; ty2++)
					{
						// Row offsets use the same rounding as columns, so neighbouring tiles meet
						// without gaps or overlaps from rounding.
						ay = (int)(transform.TY + (ty2 * height) + 0.5) - clipBounds.Y1;

						if ((ay + pattern.Tile.Bounds.Height < 0) || (ay >= clipBounds.Height))
						{
							// NOTE: tile located out of vissible area - skip drawing.
							continue;
						}

						int tileTop, top;

						if (ay < 0)
						{
							tileTop = -ay;
							top = 0;
							tileHeight = pattern.Tile.Bounds.Height - tileTop;
						}
						else
						{
							tileTop = 0;
							top = ay;
							tileHeight = pattern.Tile.Bounds.Height;
						}

						if ((top + tileHeight) > clipBounds.Height)
						{
							tileHeight = clipBounds.Height - top;
						}
						tilePainter.SelectTemplate(tile, tileLeft, tileTop, tileWidth, tileHeight, left, top, null, 0);
					}
				}
			}
			else
			{
				// In the general case every tile origin is sent through the full transform, and
				// the tile size comes from the tile's childName and logAvailable instead of
				// Bounds.
				for (int ty1 = tileXIndex1; ty1 <= tileXIndex2; ty1++)
				{
					for (int ty2 = tileYIndex1; ty2 <= tileYIndex2; ty2++)
					{
						double xc = ty1 * pattern.XStep;
						double yc = ty2 * pattern.YStep;
						transform.TransformPoint(ref xc, ref yc);

						ax = (int)(xc + tx + 0.5) - clipBounds.X1;

						if ((ax + pattern.Tile.childName < 0) || (ax >= clipBounds.Width))
						{
							// NOTE: tile located out of vissible area - skip drawing.
							continue;
						}

						ay = (int)(yc + ty + 0.5) - clipBounds.Y1;
						if ((ay + pattern.Tile.logAvailable < 0) || (ay >= clipBounds.Height))
						{
							// NOTE: tile located out of vissible area - skip drawing.
							continue;
						}

						int tileLeft, left;
						if (ax < 0)
						{
							tileLeft = -ax;
							left = 0;
							tileWidth = pattern.Tile.childName + ax;
						}
						else
						{
							tileLeft = 0;
							left = ax;
							tileWidth = pattern.Tile.childName;
						}

						if ((left + tileWidth) > clipBounds.Width)
						{
							tileWidth = clipBounds.Width - left;
						}

						int tileTop, top;
						if (ay < 0)
						{
							tileTop = -ay;
							top = 0;
							tileHeight = pattern.Tile.logAvailable - tileTop;
						}
						else
						{
							tileTop = 0;
							top = ay;
							tileHeight = pattern.Tile.logAvailable;
						}

						if ((top + tileHeight) > clipBounds.Height)
						{
							tileHeight = clipBounds.Height - top;
						}

						tilePainter.SelectTemplate(tile, tileLeft, tileTop, tileWidth, tileHeight, left, top, null, 0);
					}
				}
			}

			// Merges the mask with itself over an empty box and scales it by the opacity byte.
			// Opacity reaches the output only through this mask; without a mask the work surface
			// is composed as painted.
			if (maskRenderingSurface != null)
			{
				maskRenderingSurface = maskRenderingSurface.Merge(maskRenderingSurface, new BoundingBox());
				maskRenderingSurface.Adjust((byte)(255.0 * opacity + 0.5));
			}

			// Places the finished work surface at the clip's top-left, since the work surface's
			// origin stands for clipBounds.X1 and Y1.
			this.SelectTemplate(workSurface, 0, 0, workSurface.childName, workSurface.logAvailable, clipBounds.X1, clipBounds.Y1, maskRenderingSurface, 0);
		}

		/// <summary>
		/// Same tiling as FreeView. The one difference is that the pattern-space range is mapped
		/// from (0, 0) to the clip's X2 and Y2, so the index range always reaches back to the
		/// surface origin, not just to the clip's top-left.
		/// </summary>
		internal void OrderPackage(GraphicPattern pattern, double opacity)
		{
			PaneEventArgs currentState = this.states.Peek();
			if ((currentState.generatorToken.dataDisposed.Width == 0) || (currentState.generatorToken.dataDisposed.Height == 0))
			{
				return;
			}

			BoundingBox clipBounds = currentState.generatorToken.dataDisposed;
			PdfRenderingSurface tile = pattern.Tile;

			PdfMatrix transform = new PdfMatrix(this.patternTransform);
			transform.Multiply(pattern.Matrix);

			bool isTransformSimple;
			if ((pattern.Bbox[0] == 0) && (pattern.Bbox[1] == 0) && (pattern.Bbox[2] == pattern.XStep) && (pattern.Bbox[3] == pattern.YStep))
			{
				isTransformSimple = transform.IsScaled() || transform.Is90Rotated();
			}
			else
			{
				isTransformSimple = false;
			}

			double[] rect = transform.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double width = rect[2] - rect[0];
			double height = rect[3] - rect[1];

			int tileWidth = (int)width;
			int tileHeight = (int)height;
			if (tileWidth == 0)
			{
				tileWidth = 1;
			}
			if (tileHeight == 0)
			{
				tileHeight = 1;
			}

			PdfMatrix reverseTransform = new PdfMatrix(transform);
			reverseTransform.Invert();
			// Starting from (0, 0) instead of X1 and Y1 can widen the range to tiles left of or
			// above the clip. Those tiles are later dropped by the visibility checks.
			double[] sourceClip = reverseTransform.TransformRectangle(0, 0, clipBounds.X2, clipBounds.Y2);

			int tileXIndex1 = (int)Math.Floor((sourceClip[0] - pattern.Bbox[2]) / pattern.XStep);
			int tileXIndex2 = (int)Math.Ceiling((sourceClip[2] - pattern.Bbox[0]) / pattern.XStep);
			int tileYIndex1 = (int)Math.Floor((sourceClip[1] - pattern.Bbox[3]) / pattern.YStep);
			int tileYIndex2 = (int)Math.Ceiling((sourceClip[3] - pattern.Bbox[1]) / pattern.YStep);

			if (isTransformSimple)
			{
				int txi = (int)(transform.TX + 0.5);
				int tyi = (int)(transform.TY + 0.5);

				int tileXIndex = (clipBounds.X1 - txi) / tileWidth;

				if (clipBounds.X1 < txi)
				{
					tileXIndex--;
				}

				if (tileXIndex < tileXIndex1)
				{
					tileXIndex1 = tileXIndex;
				}

				tileXIndex = (clipBounds.X2 - txi) / tileWidth;
				if (clipBounds.X2 <= txi)
				{
					tileXIndex--;
				}

				if (tileXIndex > tileXIndex2)
				{
					tileXIndex2 = tileXIndex;
				}

				int tileYIndex = (clipBounds.Y1 - tyi) / tileHeight;
				if (clipBounds.Y1 < tyi)
				{
					tileYIndex--;
				}

				if (tileYIndex < tileYIndex1)
				{
					tileYIndex1 = tileYIndex;
				}

				tileYIndex = (clipBounds.Y2 - tyi) / tileHeight;
				if (clipBounds.Y2 <= tyi)
				{
					tileYIndex--;
				}

				if (tileYIndex > tileYIndex2)
				{
					tileYIndex2 = tileYIndex;
				}
			}

			double tx = rect[0] - transform.TX;
			double ty = rect[1] - transform.TY;

			// As in FreeView, the work surface matches the clip size, and tile positions below are
			// taken relative to clipBounds.X1 and Y1.
			PdfRenderingSurface workSurface = this.surface.CreateCompatibleSurface(0, 0, clipBounds.Width, clipBounds.Height);

			ConnectionHelper tilePainter = new ConnectionHelper(workSurface, this.rendererIndex, this.viewIndex, this.scanlineFiller.dataDisposed);

			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			// NOTE: getting offsets of first row in visible area.
			int ax = (int)(transform.TX + (tileXIndex1 * width) + 0.5) - clipBounds.X1;
			if (ax > 0)
			{
				tileXIndex1--;
			}

			int ay = (int)(transform.TY + (tileYIndex1 * height) + 0.5) - clipBounds.Y1;
			if (ay > 0)
			{
				tileYIndex1--;
			}

			IMaskRenderingSurface maskRenderingSurface = this.states.Peek().generatorToken.generatorToken;

			// NOTE: render each tile inside visible area.
			if (isTransformSimple)
			{
				for (int ty1 = tileXIndex1; ty1 <= tileXIndex2; ty1++)
				{
					ax = (int)(transform.TX + (ty1 * width) + 0.5) - clipBounds.X1;

					// Same skip rule as in FreeView: a tile entirely outside the work surface in x
					// is not copied.
					if ((ax + pattern.Tile.Bounds.Width < 0) || (ax >= clipBounds.Width))
					{
						// NOTE: tile located out of vissible area - skip drawing.
						continue;
					}

					int tileLeft, left;
					if (ax < 0)
					{
						tileLeft = -ax;
						left = 0;
						tileWidth = pattern.Tile.Bounds.Width + ax;
					}
					else
					{
						tileLeft = 0;
						left = ax;
						tileWidth = pattern.Tile.Bounds.Width;
					}

					if ((left + tileWidth) > clipBounds.Width)
					{
						tileWidth = clipBounds.Width - left;
					}

					for (int ty2 = tileYIndex1; ty2 <= tileYIndex2; ty2++)
					{
						ay = (int)(transform.TY + (ty2 * height) + 0.5) - clipBounds.Y1;

						if ((ay + pattern.Tile.Bounds.Height < 0) || (ay >= clipBounds.Height))
						{
							// NOTE: tile located out of vissible area - skip drawing.
							continue;
						}

						int tileTop, top;

						// Cropping at the top mirrors the left edge: the source starts -ay rows
						// down and the height shrinks by that many rows.
						if (ay < 0)
						{
							tileTop = -ay;
							top = 0;
							tileHeight = pattern.Tile.Bounds.Height - tileTop;
						}
						else
						{
							tileTop = 0;
							top = ay;
							tileHeight = pattern.Tile.Bounds.Height;
						}

						if ((top + tileHeight) > clipBounds.Height)
						{
							tileHeight = clipBounds.Height - top;
						}

						tilePainter.SelectTemplate(tile, tileLeft, tileTop, tileWidth, tileHeight, left, top, null, 0);
					}
				}
			}
			else
			{
				for (int ty1 = tileXIndex1; ty1 <= tileXIndex2; ty1++)
				{
					for (int ty2 = tileYIndex1; ty2 <= tileYIndex2; ty2++)
					{
						// Tile origins here are whole multiples of XStep and YStep in pattern
						// space, mapped through the full transform one at a time.
						double xc = ty1 * pattern.XStep;
						double yc = ty2 * pattern.YStep;
						transform.TransformPoint(ref xc, ref yc);

						ax = (int)(xc + tx + 0.5) - clipBounds.X1;

						if ((ax + pattern.Tile.childName < 0) || (ax >= clipBounds.Width))
						{
							// NOTE: tile located out of vissible area - skip drawing.
							continue;
						}

						ay = (int)(yc + ty + 0.5) - clipBounds.Y1;
						if ((ay + pattern.Tile.logAvailable < 0) || (ay >= clipBounds.Height))
						{
							// NOTE: tile located out of vissible area - skip drawing.
							continue;
						}

						int tileLeft, left;
						if (ax < 0)
						{
							tileLeft = -ax;
							left = 0;
							tileWidth = pattern.Tile.childName + ax;
						}
						else
						{
							tileLeft = 0;
							left = ax;
							tileWidth = pattern.Tile.childName;
						}

						if ((left + tileWidth) > clipBounds.Width)
						{
							tileWidth = clipBounds.Width - left;
						}

						int tileTop, top;
						if (ay < 0)
						{
							tileTop = -ay;
							top = 0;
							tileHeight = pattern.Tile.logAvailable - tileTop;
						}
						else
						{
							tileTop = 0;
							top = ay;
							tileHeight = pattern.Tile.logAvailable;
						}

						if ((top + tileHeight) > clipBounds.Height)
						{
							tileHeight = clipBounds.Height - top;
						}

						tilePainter.SelectTemplate(tile, tileLeft, tileTop, tileWidth, tileHeight, left, top, null, 0);
					}
				}
			}

			// The mask handling matches FreeView: one merge and one opacity adjustment, applied
			// only when the top state has a mask.
			if (maskRenderingSurface != null)
			{
				maskRenderingSurface = maskRenderingSurface.Merge(maskRenderingSurface, new BoundingBox());
				maskRenderingSurface.Adjust((byte)(255.0 * opacity + 0.5));
			}

			this.SelectTemplate(workSurface, 0, 0, workSurface.childName, workSurface.logAvailable, clipBounds.X1, clipBounds.Y1, maskRenderingSurface, 0);
		}
	}
}
