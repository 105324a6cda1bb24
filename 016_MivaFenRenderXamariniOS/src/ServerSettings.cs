/*
 * Renders paths, clip masks, images and tiling patterns onto one rendering surface while tracking
 * a stack of graphics states. Every drawing call reads the top stack entry for its blend mode and
 * clip record (bounds in lastFont.queryPosition, mask in lastFont.lastFont). It then resets the
 * shared path storages and rasterizer, converts the path through pathConverter, and hands the
 * rasterizer, renderOptions and a renderer from the surface to scanlineRenderer. ProcessFile sets
 * ctm, and ConnectLine must then derive effectiveMatrix before drawing. Save and restore push and
 * pop entries, pooling freed masks. Pattern fills draw tiles through a second instance on a
 * scratch surface, then composite it.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Defines the state of the graphics device.
	/// </summary>
	internal class ServerSettings
	{
		#region Fields

		/// <summary>
		/// The renderer type requested from the surface.
		/// </summary>
		private int rendererType;

		/// <summary>
		/// The surface format.
		/// </summary>
		private int surfaceFormat;

		/// <summary>
		/// An object associated with this renderer.
		/// </summary>
		private object tag;

		/// <summary>
		/// The effective matrix.
		/// </summary>
		private PdfMatrix effectiveMatrix;

		/// <summary>
		/// The current transformation matrix.
		/// </summary>
		private PdfMatrix ctm;

		/// <summary>
		/// The base matrix for patterns.
		/// </summary>
		private PdfMatrix patternBaseMatrix;

		/// <summary>
		/// The graphics state stack.
		/// </summary>
		private Stack<AddinStream> stateStack;

		/// <summary>
		/// The blenders, indexed by blend mode.
		/// </summary>
		private ConditionLayout[] blenders;

		/// <summary>
		/// The render options.
		/// </summary>
		private PluginCollection renderOptions;

		/// <summary>
		/// The clipping mask source.
		/// </summary>
		private QueueContext clipMaskSource;

		/// <summary>
		/// The path storage.
		/// </summary>
		private DriveProvider pathStorage;

		/// <summary>
		/// The path adapter.
		/// </summary>
		private Project pathAdapter;

		/// <summary>
		/// The stroke storage.
		/// </summary>
		private DirectoryFactory strokeStorage;

		/// <summary>
		/// The vertex storage.
		/// </summary>
		private WindowInfo vertexStorage;

		/// <summary>
		/// The path converter.
		/// </summary>
		private ReferenceSite pathConverter;

		/// <summary>
		/// The rasterizer.
		/// </summary>
		private OutlineAttribute rasterizer;

		/// <summary>
		/// The scanline renderer.
		/// </summary>
		private ConfigSerializer scanlineRenderer;

		/// <summary>
		/// The pool of mask surfaces.
		/// </summary>
		private NodeScope maskPool;

		/// <summary>
		/// The rendering surface.
		/// </summary>
		private PdfRenderingSurface surface;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ServerSettings" /> class.
		/// </summary>
		/// <param name="surface">The rendering surface.</param>
		/// <param name="rendererType">The renderer type.</param>
		/// <param name="surfaceFormat">The surface format.</param>
		/// <param name="rendererParameters">The parameters of the scanline renderer.</param>
		internal ServerSettings(PdfRenderingSurface surface, int rendererType, int surfaceFormat, int[] rendererParameters)
		{
			this.surface = surface;
			this.rendererType = rendererType;
			this.surfaceFormat = surfaceFormat;
			this.effectiveMatrix = new PdfMatrix();
			this.ctm = new PdfMatrix();
			this.patternBaseMatrix = new PdfMatrix();
			this.renderOptions = new PluginCollection();
			this.pathStorage = new DriveProvider();
			// The rasterizer reads paths through pathAdapter, which wraps pathStorage, so
			// resetting pathStorage before each draw also empties what the rasterizer will see.
			this.pathAdapter = new Project(this.pathStorage);
			this.strokeStorage = new DirectoryFactory();
			this.vertexStorage = new WindowInfo();
			// pathConverter writes into strokeStorage and is later passed to the rasterizer as its
			// path source, so these three objects are chained and shared by every drawing method.
			this.pathConverter = new ReferenceSite(1, this.strokeStorage);
			this.rasterizer = new OutlineAttribute(this.pathAdapter);
			// rendererParameters are kept by the scanline renderer and read back through
			// scanlineRenderer.queryPosition when a pattern fill builds a second instance, so that
			// instance uses the same parameters.
			this.scanlineRenderer = new ConfigSerializer(rendererParameters);
			this.clipMaskSource = new QueueContext();
			this.maskPool = new NodeScope();

			this.stateStack = new Stack<AddinStream>();
			// The surface is prepared with the surface format before any drawing; masks created
			// later in OrderDatabase get the same call with the same format.
			surface.ProcessDockingPane(surfaceFormat);

			// The base entry's clip record starts as the full surface bounds, in both
			// previousGenerator and queryPosition, so with no clip set every draw is limited only
			// by the surface.
			ResourceStack previousStackEntry = new ResourceStack();
			previousStackEntry.previousGenerator = new BoundingBox(surface.Bounds);
			previousStackEntry.queryPosition = new BoundingBox(surface.Bounds);
			AddinStream graphicsStateStackEntry = new AddinStream();
			graphicsStateStackEntry.lastFont = previousStackEntry;
			// This base entry is the floor of the stack: AddCommand never pops below one entry, so
			// Peek always has something to return.
			this.stateStack.Push(graphicsStateStackEntry);

			// The blenders are indexed by the integer value of the blend mode stored on the top
			// stack entry, so every blend mode used must map to 0 through 15; slots 12 to 15 hold
			// the same type as slot 0.
			this.blenders = new ConditionLayout[16];
			this.blenders[0] = new AssistantEditor();
			this.blenders[1] = new BuilderList();
			this.blenders[2] = new MemoryConverter();
			this.blenders[3] = new GroupSettings();
			this.blenders[4] = new DockingPaneType();
			this.blenders[5] = new EmulatorScope();
			this.blenders[6] = new SymbolFactory();
			this.blenders[7] = new DiskManager();
			this.blenders[8] = new ResourceScope();
			this.blenders[9] = new FileContext();
			this.blenders[10] = new OptionsEventArgs();
			this.blenders[11] = new ReferenceTree();
			this.blenders[12] = new AssistantEditor();
			this.blenders[13] = new AssistantEditor();
			this.blenders[14] = new AssistantEditor();
			this.blenders[15] = new AssistantEditor();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets an object associated with this renderer.
		/// </summary>
		/// <value>
		/// The associated object.
		/// </value>
		internal object ClearDockingPane
		{
			// Stored and returned unchanged; nothing else in this class reads it.
			get { return this.tag; }
			set { this.tag = value; }
		}

		/// <summary>
		/// Gets the current transformation matrix.
		/// </summary>
		/// <value>
		/// The current transformation matrix.
		/// </value>
		internal PdfMatrix AttachLine
		{
			// Returns the stored object itself; ProcessFile later replaces the field with a new
			// PdfMatrix, so a reference taken here keeps the old matrix after that call.
			get { return this.ctm; }
		}

		/// <summary>
		/// Gets the rendering surface.
		/// </summary>
		/// <value>
		/// The rendering surface.
		/// </value>
		internal PdfRenderingSurface InsertContext
		{
			get { return this.surface; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Gets the clipping mask.
		/// </summary>
		/// <returns></returns>
		internal IMaskRenderingSurface EditImage()
		{
			// The clip mask of the current state, or null when the top entry has none; drawing
			// methods use the same field to decide whether to attach clipMaskSource.
			return this.stateStack.Peek().lastFont.lastFont;
		}

		/// <summary>
		/// Sets the effective matrix to the current transformation matrix multiplied by the specified matrix.
		/// </summary>
		/// <param name="matrix">The matrix.</param>
		internal void ConnectLine(PdfMatrix matrix)
		{
			// effectiveMatrix is rebuilt in place from ctm and then multiplied, so it does not
			// follow later ProcessFile calls on its own; call this again after changing ctm.
			this.effectiveMatrix.UpdateFrom(this.ctm);
			this.effectiveMatrix.Multiply(matrix);
		}

		/// <summary>
		/// Sets the current transformation matrix.
		/// </summary>
		/// <param name="matrix">The CTM.</param>
		internal void ProcessFile(PdfMatrix matrix)
		{
			// Only ctm changes here; effectiveMatrix, which the drawing methods use, is updated
			// only by ConnectLine.
			this.ctm = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Sets the base matrix for patterns.
		/// </summary>
		/// <param name="matrix">The matrix.</param>
		internal void DeployResource(PdfMatrix matrix)
		{
			// Read only by the two pattern fill methods, where it is combined with each pattern's
			// own matrix.
			this.patternBaseMatrix = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Gets the bounds of the current clipping region.
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		internal void LoadBookmark(ref int x, ref int y, ref int width, ref int height)
		{
			// Reports the clip bounds of the top entry; with no clip set these are the surface
			// bounds from the constructor.
			AddinStream graphicsStateStackEntry = (AddinStream)this.stateStack.Peek();

			x = graphicsStateStackEntry.lastFont.queryPosition.X1;
			y = graphicsStateStackEntry.lastFont.queryPosition.Y1;
			width = graphicsStateStackEntry.lastFont.queryPosition.Width;
			height = graphicsStateStackEntry.lastFont.queryPosition.Height;
		}

		/// <summary>
		/// Clears the rendering surface with the specified color.
		/// </summary>
		internal void RegisterPath(byte red, byte green, byte blue, byte alpha)
		{
			// Clears the whole surface directly, ignoring clip, mask and blend mode.
			this.surface.Clear(red, green, blue, alpha);
		}

		/// <summary>
		/// Saves the graphics state.
		/// </summary>
		/// <param name="type">The type of the saved state.</param>
		internal void ToggleBitmap(string type)
		{
			// The new entry is built from the current top so the saved state starts as a copy of
			// it; the type string is stored as a tag that AddCommand can later restore to.
			AddinStream currentGraphicsState = new AddinStream((AddinStream)this.stateStack.Peek());
			currentGraphicsState.queryPosition = type;

			// Pushed after tagging so the tagged entry becomes the new top.
			this.stateStack.Push(currentGraphicsState);
		}

		/// <summary>
		/// Sets the blend mode.
		/// </summary>
		/// <param name="blendMode">The blend mode.</param>
		internal void CloseFunction(PdfBlendMode blendMode)
		{
			((AddinStream)this.stateStack.Peek()).activeSyncObject = blendMode;
		}

		/// <summary>
		/// Gets the effective blend mode.
		/// </summary>
		/// <returns>A blend mode that specifies the combination of brush and background colors.</returns>
		internal PdfBlendMode FreeNode()
		{
			// The value returned here is also the index used into blenders by every drawing
			// method.
			return ((AddinStream)this.stateStack.Peek()).activeSyncObject;
		}

		/// <summary>
		/// Restores the graphics state.
		/// </summary>
		/// <param name="type">The type.</param>
		internal void AddCommand(string type)
		{
			// The base entry is never popped, so a restore with only the base on the stack does
			// nothing.
			if (this.stateStack.Count > 1)
			{
				AddinStream graphicsStackEntry;

				if (type != null)
				{
					// With a tag, entries are popped until one whose tag matches type has been
					// removed or only the base remains. Example: stack base, A("text"), B, C;
					// AddCommand("text") pops C, B and A. An unknown tag pops everything above the
					// base.
					do
					{
						graphicsStackEntry = this.stateStack.Pop();
					}
					while ((graphicsStackEntry.queryPosition != type) && this.stateStack.Count > 1);
				}
				else
				{
					// With no tag, exactly one entry is removed.
					graphicsStackEntry = this.stateStack.Pop();
				}

				// Only the entry removed last in this call is examined for a mask to release.
				if (graphicsStackEntry.lastFont.activeSyncObject != null)
				{
					// The mask is cleared to zero and handed to the pool only when the entry now
					// on top does not hold the same mask object, so a mask still in use below is
					// left alone, including when only the base entry remains.
					// Clearing first means a mask taken from the pool later starts empty.
					if ((object)graphicsStackEntry.lastFont.activeSyncObject != (object)this.stateStack.Peek().lastFont.activeSyncObject)
					{
						((PdfRenderingSurface)graphicsStackEntry.lastFont.activeSyncObject).Clear(0);
						// Released masks go to maskPool, where OrderDatabase looks first for a
						// mask of the needed size before making a new one.
						this.maskPool.RegisterDatabase(graphicsStackEntry.lastFont.activeSyncObject);
					}
				}
			}
		}

		/// <summary>
		/// Strokes the path.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="strokeContext">The stroke context.</param>
		/// <param name="rasterizerFlag">The flag passed to the rasterizer.</param>
		/// <param name="paint">The paint.</param>
		internal void ShowView(GraphicPath path, StrokeContext strokeContext, bool rasterizerFlag, byte[] paint)
		{
			// The storages and rasterizer are shared fields, so each draw starts by emptying them;
			// without this, segments from the previous path would be drawn again.
			this.pathStorage.UncheckEmulator();
			this.strokeStorage.UncheckEmulator();
			this.vertexStorage.UncheckEmulator();
			this.rasterizer.InsertContext();

			// The stroke's expansion factor comes from the effective matrix and is never below 1.
			// Example: a matrix that halves sizes gives 0.5, which is raised to 1.0.
			double expansion = this.effectiveMatrix.Expansion;

			if (expansion < 1.0)
			{
				expansion = 1.0;
			}

			this.pathConverter.CopyAssistant(expansion);
			// Unlike the fill path, the stroke path is converted without the effective matrix;
			// that matrix is handed to the rasterizer with the stroke context below.
			this.pathConverter.DeployResource(path.Start, false, this.vertexStorage);

			AddinStream graphicsStackEntry = this.stateStack.Peek();

			// The rasterizer is given the current clip bounds as its limits.
			this.rasterizer.EditImage(graphicsStackEntry.lastFont.queryPosition.X1, graphicsStackEntry.lastFont.queryPosition.Y1, graphicsStackEntry.lastFont.queryPosition.X2, graphicsStackEntry.lastFont.queryPosition.Y2);
			this.rasterizer.ClearActivity(this.pathConverter, strokeContext, this.effectiveMatrix, 1, false, rasterizerFlag);

			// paint holds red, green, blue, alpha in that order and is packed as ARGB. Example:
			// {0x11, 0x22, 0x33, 0xFF} gives 0xFF112233, which is negative as an int but has the
			// right bits.
			int argbColor = (paint[3] << 24) + (paint[0] << 16) + (paint[1] << 8) + paint[2];

			// A renderer for the configured type is taken from the surface; its blender is set
			// from the top entry's blend mode before drawing.
			ProcessDesigner graphics = this.surface.OrderDatabase(this.rendererType);
			this.renderOptions.lockHandle = graphics.ConnectAspect(argbColor);
			graphics.syncObjectAvailable = this.blenders[(int)graphicsStackEntry.activeSyncObject];

			// When the state has a clip mask, clipMaskSource is loaded with it and the clip bounds
			// and attached to renderOptions.
			if (graphicsStackEntry.lastFont.lastFont != null)
			{
				this.clipMaskSource.RemoveSymbol(graphicsStackEntry.lastFont.lastFont, graphicsStackEntry.lastFont.queryPosition.X1, graphicsStackEntry.lastFont.queryPosition.Y1, graphicsStackEntry.lastFont.queryPosition.Width, graphicsStackEntry.lastFont.queryPosition.Height);
				this.renderOptions.nodeCache = this.clipMaskSource;
			}
			else
			{
				// renderOptions is shared between calls, so the mask source must be cleared when
				// there is no clip mask, or the last one would still apply.
				this.renderOptions.nodeCache = null;
			}

			// ShowView never sets uriEnabled and relies on OpenView and CheckLine resetting it to
			// false after use.
			this.scanlineRenderer.ShowControl(this.rasterizer, this.renderOptions, graphics, false);
		}

		/// <summary>
		/// Fills the path.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="fillMode">The fill mode.</param>
		/// <param name="renderFlag">The flag set on the render options while filling.</param>
		/// <param name="paint">The paint.</param>
		internal void OpenView(GraphicPath path, PdfFillMode fillMode, bool renderFlag, byte[] paint)
		{
			this.pathStorage.UncheckEmulator();
			this.strokeStorage.UncheckEmulator();
			this.vertexStorage.UncheckEmulator();
			this.rasterizer.InsertContext();

			// Fills use a factor of 1 and convert the path through the effective matrix here,
			// unlike strokes.
			this.pathConverter.CopyAssistant(1);
			this.pathConverter.ProcessFile(path.Start, this.effectiveMatrix, true, this.vertexStorage);

			AddinStream graphicsStackEntry = this.stateStack.Peek();

			this.rasterizer.EditImage(graphicsStackEntry.lastFont.queryPosition.X1, graphicsStackEntry.lastFont.queryPosition.Y1, graphicsStackEntry.lastFont.queryPosition.X2, graphicsStackEntry.lastFont.queryPosition.Y2);
			// The converted path is added to the rasterizer, and fillMode then decides which parts
			// count as inside.
			this.rasterizer.FreeNode(this.pathConverter, 0);
			this.rasterizer.AttachLine(fillMode);

			int argbColor = (paint[3] << 24) + (paint[0] << 16) + (paint[1] << 8) + paint[2];

			ProcessDesigner graphics = this.surface.OrderDatabase(this.rendererType);
			this.renderOptions.lockHandle = graphics.ConnectAspect(argbColor);
			// renderFlag applies only to this fill; it is reset to false after rendering because
			// renderOptions is shared with the next draw.
			this.renderOptions.uriEnabled = renderFlag;
			graphics.syncObjectAvailable = this.blenders[(int)graphicsStackEntry.activeSyncObject];

            if (graphicsStackEntry.lastFont.lastFont != null)
            {
                this.clipMaskSource.RemoveSymbol(graphicsStackEntry.lastFont.lastFont, graphicsStackEntry.lastFont.queryPosition.X1, graphicsStackEntry.lastFont.queryPosition.Y1, graphicsStackEntry.lastFont.queryPosition.Width, graphicsStackEntry.lastFont.queryPosition.Height);
                this.renderOptions.nodeCache = this.clipMaskSource;
            }
            else
            {
                this.renderOptions.nodeCache = null;
            }

			this.scanlineRenderer.ShowControl(this.rasterizer, this.renderOptions, graphics, false);

			// Reset so a later ShowView, which never sets this field, does not inherit it.
			this.renderOptions.uriEnabled = false;
		}

		/// <summary>
		/// Sets the clipping path.
		/// </summary>
		/// <param name="path">The clipping path.</param>
		/// <param name="strokeContext">The stroke context, or null to clip with the filled path.</param>
		/// <param name="fillMode">The fill mode.</param>
		/// <param name="clipFlag">The clipping flag.</param>
		internal void OrderDatabase(GraphicPath path, StrokeContext strokeContext, PdfFillMode fillMode, bool clipFlag)
		{
			// Builds a new clip from a path: the path is rasterized into an alpha mask and stored
			// on the top entry with its bounds.
			this.pathStorage.UncheckEmulator();
			this.strokeStorage.UncheckEmulator();
			this.vertexStorage.UncheckEmulator();
			this.rasterizer.InsertContext();

			this.pathConverter.CopyAssistant(1);

			if (strokeContext != null)
			{
				// For a stroked clip the path is converted with a fresh matrix instead of
				// effectiveMatrix, because effectiveMatrix is given to the rasterizer with the
				// stroke context below.
				this.pathConverter.ProcessFile(path.Start, new PdfMatrix(), false, this.vertexStorage);
			}
			else
			{
				this.pathConverter.ProcessFile(path.Start, this.effectiveMatrix, true, this.vertexStorage);
			}

			AddinStream graphicsStackEntry = this.stateStack.Peek();

			// When both the state flag and clipFlag are set, the rasterizer gets a very large box
			// instead of the current clip bounds, and the mask bounds below are not pulled in to
			// that clip.
			if (graphicsStackEntry.lastFont.syncObjectAvailable && clipFlag)
			{
				this.rasterizer.EditImage(-999999, -999999, 999999, 999999);
			}
			else
			{
				this.rasterizer.EditImage(graphicsStackEntry.lastFont.queryPosition.X1, graphicsStackEntry.lastFont.queryPosition.Y1, graphicsStackEntry.lastFont.queryPosition.X2, graphicsStackEntry.lastFont.queryPosition.Y2);
			}

			if (strokeContext != null)
			{
				// The stroke width passed to the rasterizer comes from |M11|, falling back to |M12|
				// when |M11| is near zero. Example: a 90 degree rotation scaled by 2 has
				// M11 = 0 and M12 = 2, giving width 2.
				double width = System.Math.Abs(this.effectiveMatrix.M11);

				if (width < 0.0001)
				{
					width = System.Math.Abs(this.effectiveMatrix.M12);
				}

				this.rasterizer.ClearActivity(this.pathConverter, strokeContext, this.effectiveMatrix, width, false, false);
			}
			else
			{
				this.rasterizer.FreeNode(this.pathConverter, 0);
				this.rasterizer.AttachLine(fillMode);
			}

			IMaskRenderingSurface alphaMask = null;
			// The mask bounds come from the rasterizer's extent when JoinReference is set, with 1
			// added to the right and bottom values; otherwise an empty box is used. Example:
			// extent 10, 20, 49, 59 gives a box 10, 20, 50, 60.
			BoundingBox fillBounds = this.rasterizer.syncObjectHandle.JoinReference ? new BoundingBox(this.rasterizer.syncObjectHandle.firstHandler, this.rasterizer.syncObjectHandle.syncObjectAvailable, this.rasterizer.syncObjectHandle.syncObjectToken + 1, this.rasterizer.syncObjectHandle.uriEnabled + 1) : new BoundingBox();

			if (!(graphicsStackEntry.lastFont.syncObjectAvailable && clipFlag))
			{
				// The right and bottom edges are pulled in to the current clip's edges.
				if (fillBounds.X2 > graphicsStackEntry.lastFont.queryPosition.X2)
				{
					fillBounds.X2 = graphicsStackEntry.lastFont.queryPosition.X2;
				}

				if (fillBounds.Y2 > graphicsStackEntry.lastFont.queryPosition.Y2)
				{
					fillBounds.Y2 = graphicsStackEntry.lastFont.queryPosition.Y2;
				}
			}

			// An empty or inverted box makes no mask: alphaMask stays null and only the bounds are
			// recorded below.
			if (fillBounds.X2 > fillBounds.X1 && fillBounds.Y2 > fillBounds.Y1)
			{
				// A pooled mask of the needed size is tried first; pooled masks were cleared to
				// zero when released in AddCommand, so they start empty.
				alphaMask = this.maskPool.ShowControl(fillBounds.Width, fillBounds.Height);

				if (alphaMask == null)
				{
					// On a pool miss a new mask surface is made at the mask bounds and prepared
					// with the same surface format as the main surface.
					alphaMask = this.surface.ToggleBitmap(fillBounds.X1, fillBounds.Y1, fillBounds.Width, fillBounds.Height);
					((PdfRenderingSurface)alphaMask).ProcessDockingPane(this.surfaceFormat);
				}
				else
				{
					((PdfRenderingSurface)alphaMask).syncObjectToken = fillBounds.Width;
					((PdfRenderingSurface)alphaMask).uriEnabled = fillBounds.Height;
					// A reused mask gets its size and MaskBounds overwritten so it matches the new
					// clip area.
					alphaMask.MaskBounds.X1 = fillBounds.X1;
					alphaMask.MaskBounds.Y1 = fillBounds.Y1;
					alphaMask.MaskBounds.X2 = fillBounds.X2;
					alphaMask.MaskBounds.Y2 = fillBounds.Y2;
				}

				ProcessDesigner graphics = alphaMask.GetMaskRenderer() as ProcessDesigner;

				// The existing clip mask is applied while drawing the new mask, so the new clip is
				// limited by the old one, except when both the state flag and clipFlag are set.
				if (graphicsStackEntry.lastFont.lastFont != null && (!graphicsStackEntry.lastFont.syncObjectAvailable || !clipFlag))
				{
					this.clipMaskSource.RemoveSymbol(graphicsStackEntry.lastFont.lastFont, graphicsStackEntry.lastFont.queryPosition.X1, graphicsStackEntry.lastFont.queryPosition.Y1, graphicsStackEntry.lastFont.queryPosition.Width, graphicsStackEntry.lastFont.queryPosition.Height);
					this.renderOptions.nodeCache = this.clipMaskSource;
				}
				else
				{
					this.renderOptions.nodeCache = null;
				}

				// The path is rendered into the mask surface, not the main surface, through the
				// mask's own renderer.
				this.scanlineRenderer.ShowControl(this.rasterizer, this.renderOptions, graphics, false);
			}

			// The top entry's clip record is replaced with the new mask and bounds; alphaMask may
			// be null when the bounds were empty.
			graphicsStackEntry.lastFont.UpdateMenuItem(alphaMask, fillBounds, clipFlag);
		}

		/// <summary>
		/// Intersects the clipping region with the specified rectangle.
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		internal void CleanMenuItem(int x, int y, int width, int height)
		{
			// Narrows the clip to a rectangle without rasterizing a path.
			AddinStream graphicsStackEntry = this.stateStack.Peek();
			// The rectangle is turned into corner form. Example: x 10, y 20, width 30, height 40
			// gives the box 10, 20, 40, 60.
			BoundingBox cropBounds = new BoundingBox(x, y, x + width, y + height);

			cropBounds = BoundingBox.Intersect(cropBounds, graphicsStackEntry.lastFont.queryPosition);

			IMaskRenderingSurface cropMask = null;

			if (graphicsStackEntry.lastFont.activeSyncObject != null)
			{
				// When the state has a mask in activeSyncObject, only the part inside the new
				// bounds is kept.
				cropMask = graphicsStackEntry.lastFont.activeSyncObject.Extract(cropBounds);
			}

			// Stored with clipFlag false, whatever the previous record held.
			graphicsStackEntry.lastFont.UpdateMenuItem(cropMask, cropBounds, false);
		}

		/// <summary>
		/// Applies the specified mask to the current clipping state.
		/// </summary>
		/// <param name="mask">The mask region.</param>
		internal void RemoveControl(IMaskRenderingSurface mask)
		{
			// Hands the mask to the top entry's clip record; how it is combined is decided there.
			this.stateStack.Peek().lastFont.RemoveSymbol(mask);
		}

		/// <summary>
		/// Draws the image graphic with an optional mask.
		/// </summary>
		/// <param name="graphic">The graphic.</param>
		/// <param name="mask">The mask.</param>
		/// <param name="renderFlag">The flag set on the render options while drawing.</param>
		internal void CheckLine(SelectionCollection graphic, SelectionCollection mask, bool renderFlag)
		{
			// The graphic receives the inverse of the effective matrix combined with a 1/width,
			// 1/height scale. Example: a 200 by 100 image uses scales of 0.005 and 0.01, so the
			// unit square drawn below maps onto the image's pixels.
			PdfMatrix matrix = new PdfMatrix(this.effectiveMatrix);
			matrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / graphic.CleanMenuItem.Width, 1.0 / graphic.CleanMenuItem.Height));
			matrix.Invert();
			graphic.OrderDatabase = new PartitionQueue(matrix);

			// A mask gets its own inverse matrix from its own size, since it may differ in size
			// from the image, and OpenView is then called on it.
			if (mask != null)
			{
				PdfMatrix mask_matrix = new PdfMatrix(this.effectiveMatrix);
				mask_matrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / mask.CleanMenuItem.Width, 1.0 / mask.CleanMenuItem.Height));
				mask_matrix.Invert();
				mask.OrderDatabase = new PartitionQueue(mask_matrix);

				mask.OpenView();
			}

			this.pathStorage.UncheckEmulator();
			this.strokeStorage.UncheckEmulator();
			this.vertexStorage.UncheckEmulator();
			this.rasterizer.InsertContext();

			this.pathConverter.CopyAssistant(1);

			// The drawn area is the closed unit square; after the effective matrix it covers
			// exactly where the image lands.
			GraphicPath path = new GraphicPath();
			path.DeployTreeNode(0, 0);
			path.AttachLine(1, 0);
			path.AttachLine(1, 1);
			path.AttachLine(0, 1);
			path.ProcessDockingPane();
			this.pathConverter.ProcessFile(path.Start, this.effectiveMatrix, false, this.vertexStorage);

			AddinStream graphicsStackEntry = this.stateStack.Peek();

			this.rasterizer.EditImage(graphicsStackEntry.lastFont.queryPosition.X1, graphicsStackEntry.lastFont.queryPosition.Y1, graphicsStackEntry.lastFont.queryPosition.X2, graphicsStackEntry.lastFont.queryPosition.Y2);
			this.rasterizer.FreeNode(this.pathConverter, 0);

			ProcessDesigner graphics = this.surface.OrderDatabase(this.rendererType);
			// Colour 0 is passed because the pixels come from the graphic passed to
			// RegisterDatabase, not from a solid paint.
			this.renderOptions.lockHandle = graphics.ConnectAspect(0);
			graphics.syncObjectAvailable = this.blenders[(int)graphicsStackEntry.activeSyncObject];

            if (graphicsStackEntry.lastFont.lastFont != null)
            {
                this.clipMaskSource.RemoveSymbol(graphicsStackEntry.lastFont.lastFont, graphicsStackEntry.lastFont.queryPosition.X1, graphicsStackEntry.lastFont.queryPosition.Y1, graphicsStackEntry.lastFont.queryPosition.Width, graphicsStackEntry.lastFont.queryPosition.Height);
                this.renderOptions.nodeCache = this.clipMaskSource;
            }
            else
            {
                this.renderOptions.nodeCache = null;
            }

			// Workaround.
			if (this.surface.Width == 1 && this.surface.Height == 1 && graphic is ClientResolver)
			{
				byte[] strips = ((PdfImageStream)graphic.CleanMenuItem.ImageStream).Strips[0];

				int red = 0;
				int green = 0;
				int blue = 0;

				for (int i = 0; i < strips.Length; i += 3)
				{
					red += strips[i];
					green += strips[i + 1];
					blue += strips[i + 2];
				}

				red /= (strips.Length / 3);
				green /= (strips.Length / 3);
				blue /= (strips.Length / 3);

				for (int i = 0; i < strips.Length; i += 3)
				{
					strips[i] = (byte)red;
					strips[i + 1] = (byte)green;
					strips[i + 2] = (byte)blue;
				}
			}

			// renderFlag is in effect only for this image draw and is reset right after.
			this.renderOptions.uriEnabled = renderFlag;

			this.scanlineRenderer.RegisterDatabase(this.rasterizer, this.renderOptions, graphics, graphic);
			this.renderOptions.uriEnabled = false;
		}

		/// <summary>
		/// Gets the size in device pixels of the unit square transformed by the effective matrix.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		private void GetDeviceImageSize(out int width, out int height)
		{
			double x0, y0;
			// The unit square's corners (0,0), (1,0) and (1,1) are transformed; width is the
			// length of the first edge and height of the second, each rounded to the nearest
			// integer. Example: a scale of 300 by 150 gives width 300 and height 150.
			this.effectiveMatrix.TransformPoint(0, 0, out x0, out y0);

			double x1, y1;
			this.effectiveMatrix.TransformPoint(1, 0, out x1, out y1);

			double x2, y2;
			this.effectiveMatrix.TransformPoint(1, 1, out x2, out y2);

			width = (int)(System.Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
			height = (int)(System.Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
		}

		/// <summary>
		/// Draws an opaque image.
		/// </summary>
		/// <param name="image">The PDF image.</param>
		/// <param name="opacity">The opacity.</param>
		/// <param name="isMask">if set to <c>true</c> [is mask].</param>
		/// <param name="imageOptions">The options.</param>
		internal void BuildFile(PdfVisualImage image, double opacity, bool isMask, PdfRendererImageOptions imageOptions)
		{
			int width;
			int height;
			// The device size decides between the downscaling and upscaling options below.
			this.GetDeviceImageSize(out width, out height);

			SelectionCollection graphic = null;
			PdfRendererImageScalingMode downscalingMode = PdfRendererImageScalingMode.Bicubic;

			// Downscaling is chosen only when the drawn size fits within the image in both
			// directions. Example: a 400 by 300 image drawn at 300 by 150 downscales; drawn at 500
			// by 150 it upscales.
			if (width <= image.Width && height <= image.Height)
			{
				downscalingMode = imageOptions.OpaqueImageDownscalingMode;
			}
			else
			{
				downscalingMode = imageOptions.OpaqueImageUpscalingMode;
			}

			switch (downscalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					{
						// Opacity is turned into a byte with rounding. Example: 0.5 gives 127.5 +
						// 0.5, which truncates to 128.
						graphic = new SolutionScope(image, null, (byte)(opacity * 255 + 0.5));
					}
					break;
				case PdfRendererImageScalingMode.Bilinear:
					{
						graphic = new ClientResolver(image, null, (byte)(opacity * 255 + 0.5));
					}
					break;
				case PdfRendererImageScalingMode.Bicubic:
					{
						// Only the Bicubic choice builds PartitionOptions, set up with a
						// TreeNodeLoader, for its graphic.
						PartitionOptions options = new PartitionOptions();
						options.ProcessDockingPane(new TreeNodeLoader(), true);
						graphic = new ToolbarOptions(image, null, options, (byte)(opacity * 255 + 0.5));
					}
					break;
			}

			// isMask is passed on as the render flag that CheckLine sets only for this draw.
			this.CheckLine(graphic, null, isMask);
		}

		/// <summary>
		/// Draws a transparent image.
		/// </summary>
		/// <param name="image">The PDF image.</param>
		/// <param name="opacity">The opacity.</param>
		/// <param name="isMask">if set to <c>true</c> [is mask].</param>
		/// <param name="imageOptions">The options.</param>
		internal void JoinAssistant(PdfVisualImage image, double opacity, bool isMask, PdfRendererImageOptions imageOptions)
		{
			int width;
			int height;
			this.GetDeviceImageSize(out width, out height);

			SelectionCollection graphic = null;
			SelectionCollection mask = null;

			// If image contains mask.
			if (image.Mask != null)
			{
				// Only 1-bit and 8-bit masks are built; any other depth leaves mask null and the
				// image is drawn without one.
				int bitsPerPixel = image.Mask.BitsPerComponent;

				if (bitsPerPixel == 1)
				{
					// This fixed table is passed with every 1-bit mask, in both the filtered and
					// unfiltered cases.
					byte[] methods = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

					// A mask that fits within its own size, or asks for interpolation, uses the
					// filtered type with PartitionOptions; otherwise the plain type is used.
					if (width <= image.Mask.Width && height <= image.Mask.Height || image.Mask.Interpolate)
					{
						PartitionOptions options = new PartitionOptions();
						options.ProcessDockingPane(new TreeNodeLoader(), true);
						mask = new FileQueue(image.Mask, null, options, methods, (byte)(opacity * 255 + 0.5));
					}
					else
					{
						mask = new IconQueue(image.Mask, null, methods, (byte)(opacity * 255 + 0.5));
					}
				}
				else
				if (bitsPerPixel == 8)
				{
					if (width <= image.Mask.Width && height <= image.Mask.Height || image.Mask.Interpolate)
					{
						PartitionOptions options = new PartitionOptions();
						options.ProcessDockingPane(new TreeNodeLoader(), true);
						mask = new EditorLoader(image.Mask, null, options, (byte)(opacity * 255 + 0.5));
					}
					else
					{
						mask = new SolutionSettings(image.Mask, null, (byte)(opacity * 255 + 0.5));
					}
				}
			}

			PdfRendererImageScalingMode downscalingMode = PdfRendererImageScalingMode.Bicubic;

			// The graphic's mode uses the image's own size, separately from the mask's choice
			// above.
			if (width <= image.Width && height <= image.Height)
			{
				downscalingMode = imageOptions.TransparentImageDownscalingMode;
			}
			else
			{
				downscalingMode = imageOptions.TransparentImageUpscalingMode;
			}

			switch (downscalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					{
						// The NearestNeighbour graphic is built without the mask; the Bilinear and
						// Bicubic graphics receive it in their constructors.
						graphic = new AddinList(image, null, (byte)(opacity * 255 + 0.5));
					}
					break;
				case PdfRendererImageScalingMode.Bilinear:
					{
						graphic = new DomainHelper(image, null, (byte)(opacity * 255 + 0.5), mask);
					}
					break;
				case PdfRendererImageScalingMode.Bicubic:
					{
						PartitionOptions options = new PartitionOptions();
						options.ProcessDockingPane(new TreeNodeLoader(), true);
						graphic = new TeltanexContext(image, null, options, (byte)(opacity * 255 + 0.5), mask);
					}
					break;
			}

			// The mask is also passed to CheckLine, which sets its inverse matrix and calls
			// OpenView on it.
			this.CheckLine(graphic, mask, isMask);
		}

		/// <summary>
		/// Draws an indexed image.
		/// </summary>
		/// <param name="image">The PDF image.</param>
		/// <param name="opacity">The opacity.</param>
		/// <param name="isMask">if set to <c>true</c> [is mask].</param>
		/// <param name="imageOptions">The options.</param>
		internal void ViewServer(PdfVisualImage image, double opacity, bool isMask, PdfRendererImageOptions imageOptions)
		{
			int width;
			int height;
			this.GetDeviceImageSize(out width, out height);

			SelectionCollection graphic = null;
			PdfRendererImageScalingMode downscalingMode = PdfRendererImageScalingMode.Bicubic;

			// Indexed images use their own pair of options, shared with ToggleMethod.
			if (width <= image.Width && height <= image.Height)
			{
				downscalingMode = imageOptions.IndexedImageDownscalingMode;
			}
			else
			{
				downscalingMode = imageOptions.IndexedImageUpscalingMode;
			}

			switch (downscalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					{
						graphic = new SolutionSettings(image, null, (byte)(opacity * 255 + 0.5));
					}
					break;
				case PdfRendererImageScalingMode.Bilinear:
					{
						graphic = new ConfigContext(image, null, (byte)(opacity * 255 + 0.5));
					}
					break;
				case PdfRendererImageScalingMode.Bicubic:
					{
						PartitionOptions options = new PartitionOptions();
						options.ProcessDockingPane(new TreeNodeLoader(), true);
						graphic = new EditorLoader(image, null, options, (byte)(opacity * 255 + 0.5));
					}
					break;
			}

			// Same path as BuildFile, with graphic types chosen for indexed images and no mask.
			this.CheckLine(graphic, null, isMask);
		}

		/// <summary>
		/// Draws an indexed image with the specified color table.
		/// </summary>
		/// <param name="image">The PDF image.</param>
		/// <param name="colorTable">The color table.</param>
		/// <param name="opacity">The opacity.</param>
		/// <param name="isMask">if set to <c>true</c> [is mask].</param>
		/// <param name="imageOptions">The options.</param>
		internal void ToggleMethod(PdfVisualImage image, byte[] colorTable, double opacity, bool isMask, PdfRendererImageOptions imageOptions)
		{
			int width;
			int height;
			this.GetDeviceImageSize(out width, out height);

			SelectionCollection graphic = null;
			PdfRendererImageScalingMode downscalingMode = PdfRendererImageScalingMode.Bicubic;

			// Uses the same indexed options as ViewServer but passes colorTable into every graphic
			// type.
			if (width <= image.Width && height <= image.Height)
			{
				downscalingMode = imageOptions.IndexedImageDownscalingMode;
			}
			else
			{
				downscalingMode = imageOptions.IndexedImageUpscalingMode;
			}

			switch (downscalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					{
						graphic = new IconQueue(image, null, colorTable, (byte)(opacity * 255 + 0.5));
					}
					break;
				case PdfRendererImageScalingMode.Bilinear:
					{
						graphic = new TeltanexResolver(image, null, colorTable, (byte)(opacity * 255 + 0.5));
					}
					break;
				case PdfRendererImageScalingMode.Bicubic:
					{
						PartitionOptions options = new PartitionOptions();
						options.ProcessDockingPane(new TreeNodeLoader(), true);
						graphic = new FileQueue(image, null, options, colorTable, (byte)(opacity * 255 + 0.5));
					}
					break;
			}

			this.CheckLine(graphic, null, isMask);
		}

		/// <summary>
		/// Draws a black and white image.
		/// </summary>
		/// <param name="image">The PDF image.</param>
		/// <param name="colorTable">The color table.</param>
		/// <param name="opacity">The opacity.</param>
		/// <param name="isMask">if set to <c>true</c> [is mask].</param>
		/// <param name="imageOptions">The options.</param>
		internal void UpdateEmulator(PdfVisualImage image, byte[] colorTable, double opacity, bool isMask, PdfRendererImageOptions imageOptions)
		{
			int width;
			int height;
			this.GetDeviceImageSize(out width, out height);

			SelectionCollection graphic = null;
			PdfRendererImageScalingMode downscalingMode = PdfRendererImageScalingMode.Bicubic;

			// Black and white images have their own option pair; the NearestNeighbour and Bilinear
			// types match ToggleMethod, and only the Bicubic type differs.
			if (width <= image.Width && height <= image.Height)
			{
				downscalingMode = imageOptions.BlackWhiteImageDownscalingMode;
			}
			else
			{
				downscalingMode = imageOptions.BlackWhiteImageUpscalingMode;
			}

			switch (downscalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					{
						graphic = new IconQueue(image, null, colorTable, (byte)(opacity * 255 + 0.5));
					}
					break;
				case PdfRendererImageScalingMode.Bilinear:
					{
						graphic = new TeltanexResolver(image, null, colorTable, (byte)(opacity * 255 + 0.5));
					}
					break;
				case PdfRendererImageScalingMode.Bicubic:
					{
						PartitionOptions options = new PartitionOptions();
						options.ProcessDockingPane(new TreeNodeLoader(), true);
						graphic = new ViewConverter(image, null, options, colorTable, (byte)(opacity * 255 + 0.5));
					}
					break;
			}

			this.CheckLine(graphic, null, isMask);
		}

		/// <summary>
		/// Draws the rendering surface at the specified location.
		/// </summary>
		/// <param name="source">The rendering surface.</param>
		/// <param name="x">The destination x.</param>
		/// <param name="y">The destination y.</param>
		internal void AttachDatabase(PdfRenderingSurface source, int x, int y)
		{
			// Copies the whole source, using its bounds' top-left as source origin and its stored
			// width and height, with no mask.
			this.AttachDatabase(source, source.Bounds.X1, source.Bounds.Y1, source.syncObjectToken, source.uriEnabled, x, y, null, 0);
		}

		/// <summary>
		/// Draws a part of the rendering surface at the specified location.
		/// </summary>
		/// <param name="source">The rendering surface.</param>
		/// <param name="srcX">The source x.</param>
		/// <param name="srcY">The source y.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <param name="dstX">The destination x.</param>
		/// <param name="dstY">The destination y.</param>
		/// <param name="mask">The mask.</param>
		/// <param name="maskX">The mask x.</param>
		internal void AttachDatabase(PdfRenderingSurface source, int srcX, int srcY, int width, int height, int dstX, int dstY, IMaskRenderingSurface mask, int maskX)
		{
			// Each copy takes a renderer for the configured type and sets its blender from the top
			// entry's blend mode, so saved blend modes apply to composited surfaces too.
			ProcessDesigner graphics = this.surface.OrderDatabase(this.rendererType);
			AddinStream graphicsStackEntry = this.stateStack.Peek();
			graphics.syncObjectAvailable = this.blenders[(int)graphicsStackEntry.activeSyncObject];
			graphics.FormatDirectory(source, srcX, srcY, width, height, dstX, dstY, mask, maskX);
		}

		/// <summary>
		/// Fills the clipping region with the tiling pattern.
		/// </summary>
		/// <param name="pattern">The pattern.</param>
		/// <param name="opacity">The opacity.</param>
		internal void AllocateMethod(GraphicPattern pattern, double opacity)
		{
			AddinStream graphicsStackEntry = this.stateStack.Peek();

			// An empty clip area means there is nothing to fill, so no scratch surface is made.
			if (graphicsStackEntry.lastFont.queryPosition.Width == 0 || graphicsStackEntry.lastFont.queryPosition.Height == 0)
			{
				return;
			}

			BoundingBox imageBounds = graphicsStackEntry.lastFont.queryPosition;
			PdfRenderingSurface tile = pattern.Tile;
			// Tiles are placed with patternBaseMatrix combined with the pattern's own matrix, so
			// DeployResource must have set the base first.
			PdfMatrix matrix = new PdfMatrix(this.patternBaseMatrix);
			matrix.Multiply(pattern.Matrix);

			bool localTransform = false;

			// When the cell box starts at the origin and equals one step, and the matrix only
			// scales or rotates by 90 degrees, tiles are placed by whole-pixel steps from the
			// translation instead of transforming each cell origin.
			if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (matrix.IsScaled() || matrix.Is90Rotated()))
			{
				localTransform = true;
			}

			// The transformed cell box gives the step between tiles in device pixels; the integer
			// copies are raised to at least 1 so they can be used as divisors below.
			double[] dst_bounds = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double x_step = dst_bounds[2] - dst_bounds[0];
			double y_step = dst_bounds[3] - dst_bounds[1];
			int xStep = (int)x_step;
			int yStep = (int)y_step;

			if (xStep == 0)
			{
				xStep = 1;
			}

			if (yStep == 0)
			{
				yStep = 1;
			}

			PdfMatrix invertedMatrix = new PdfMatrix(matrix);
			invertedMatrix.Invert();
			// The clip box is mapped back into pattern space to find which cell indices can touch
			// it.
			double[] local_bounds = invertedMatrix.TransformRectangle(imageBounds.X1, imageBounds.Y1, imageBounds.X2, imageBounds.Y2);

			// The ...Y range bounds the column index j and the ...X range the row index i.
			// Example: local left 0, right 100, cell box 0 to 10, XStep 10 gives j from
			// floor(-10/10) = -1 to ceil(100/10) = 10.
			int smallestIttirationNumberY = (int)System.Math.Floor((local_bounds[0] - pattern.Bbox[2]) / pattern.XStep);
			int higherIttirationNumberY = (int)System.Math.Ceiling((local_bounds[2] - pattern.Bbox[0]) / pattern.XStep);

			int smallestIttirationNumberX = (int)System.Math.Floor((local_bounds[1] - pattern.Bbox[3]) / pattern.YStep);
			int higherIttirationNumberX = (int)System.Math.Ceiling((local_bounds[3] - pattern.Bbox[1]) / pattern.YStep);

			if (localTransform)
			{
				int tx = (int)(matrix.TX + 0.5);
				int ty = (int)(matrix.TY + 0.5);

				// Integer division rounds toward zero, so the start is lowered by one when the
				// clip edge is left of the translation. Example: X1 5, tx 20, xStep 10 gives
				// -15/10 = -1, lowered to -2; cell -2 starts at 0 and covers pixel 5.
				int newStartY = (imageBounds.X1 - tx) / xStep;
				if (imageBounds.X1 < tx)
				{
					newStartY--;
				}

				// The pixel-based range only widens the range from pattern space, never narrows
				// it.
				if (newStartY < smallestIttirationNumberY)
				{
					smallestIttirationNumberY = newStartY;
				}

				int newEndY = (imageBounds.X2 - tx) / xStep;
				if (imageBounds.X2 <= tx)
				{
					newEndY--;
				}

				if (newEndY > higherIttirationNumberY)
				{
					higherIttirationNumberY = newEndY;
				}

				int newStartX = (imageBounds.Y1 - ty) / yStep;
				if (imageBounds.Y1 < ty)
				{
					newStartX--;
				}

				if (newStartX < smallestIttirationNumberX)
				{
					smallestIttirationNumberX = newStartX;
				}

				int newEndX = (imageBounds.Y2 - ty) / yStep;
				if (imageBounds.Y2 <= ty)
				{
					newEndX--;
				}

				if (newEndX > higherIttirationNumberX)
				{
					higherIttirationNumberX = newEndX;
				}
			}

			// Offset of the transformed cell box's corner from the translation, added to each
			// transformed cell origin in the general loop.
			double dx = (dst_bounds[0] - matrix.TX);
			double dy = (dst_bounds[1] - matrix.TY);

			PdfRenderingSurface maskMapSurface = this.surface.CreateCompatibleSurface(0, 0, imageBounds.Width, imageBounds.Height);
			// A fresh instance draws onto the scratch surface, so its own stack starts with a base
			// entry covering that whole surface and the tiles are not clipped by this instance's
			// mask.
			ServerSettings maskMapRenderer = new ServerSettings(maskMapSurface, this.rendererType, this.surfaceFormat, this.scanlineRenderer.queryPosition);

			if (pattern.ArgbFill != 0)
			{
				// A non-zero ArgbFill recolours the tile's opaque pixels before any copy is made.
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			// If the first column would start right of the clip's left edge, one more column is
			// added on the left so no gap is left. Example: TX 4, j 0, X1 0 gives x 4, so the
			// start drops by one.
			int x = (int)((matrix.TX + (smallestIttirationNumberY * x_step)) + 0.5) - imageBounds.X1;
			if (x > 0)
			{
				smallestIttirationNumberY--;
			}

			int y = (int)((matrix.TY + (smallestIttirationNumberX * y_step)) + 0.5) - imageBounds.Y1;
			if (y > 0)
			{
				smallestIttirationNumberX--;
			}

			// The clip mask is taken now and applied only when the scratch surface is composited
			// back at the end.
			IMaskRenderingSurface mask = graphicsStackEntry.lastFont.lastFont;

			int dstX;
			int dstY;
			int srcX;
			int srcY;
			int width;
			int height;

			if (localTransform != false)
			{
				for (int j = smallestIttirationNumberY; j <= higherIttirationNumberY; j++)
				{
					x = (int)((matrix.TX + (j * x_step)) + 0.5) - imageBounds.X1;

					// Columns that end before 0 or start at or past the right edge are skipped.
					if (x + pattern.Tile.Bounds.Width < 0 || x >= imageBounds.Width)

					{
						continue;
					}

					// A column starting left of 0 is cut at its start. Example: x -4 with a tile
					// 10 wide gives srcX 4, dstX 0, width 6.
					if (x < 0)
					{
						srcX = -x;
						dstX = 0;
						width = pattern.Tile.Bounds.Width + x;
					}
					else
					{
						srcX = 0;
						dstX = x;
						width = pattern.Tile.Bounds.Width;
					}

					// A column running past the right edge is cut. Example: dstX 95, width 10,
					// clip width 100 gives width 5.
					if (dstX + width > imageBounds.Width)
					{
						width = imageBounds.Width - dstX;
					}

					for (int i = smallestIttirationNumberX; i <= higherIttirationNumberX; i++)
					{
						{
							y = (int)((matrix.TY + (i * y_step)) + 0.5) - imageBounds.Y1;

							if (y + pattern.Tile.Bounds.Height < 0 || y >= imageBounds.Height)
							{
								continue;
							}

							// Rows are cut at the top and bottom the same way as columns.
							if (y < 0)
							{
								srcY = -y;
								dstY = 0;
								height = pattern.Tile.Bounds.Height - srcY;
							}
							else
							{
								srcY = 0;
								dstY = y;
								height = pattern.Tile.Bounds.Height;
							}

							if (dstY + height > imageBounds.Height)
							{
								height = imageBounds.Height - dstY;
							}

							// Each tile piece is copied at scratch-surface coordinates, relative
							// to the clip's top-left.
							maskMapRenderer.AttachDatabase(tile, srcX, srcY, width, height, dstX, dstY, null, 0);
						}
					}
				}
			}
			else
			{
				for (int j = smallestIttirationNumberY; j <= higherIttirationNumberY; j++)
				{
					for (int i = smallestIttirationNumberX; i <= higherIttirationNumberX; i++)
					{
						// Each cell's origin is transformed on its own here, so non-axis-aligned
						// matrices still place tiles at their transformed positions.
						double dstPtX = j * pattern.XStep;
						double dstPtY = i * pattern.YStep;

						matrix.TransformPoint(ref dstPtX, ref dstPtY);

						x = (int)(dstPtX + dx + 0.5) - imageBounds.X1;

						// This loop measures the tile with its stored width and height fields
						// rather than its Bounds.
						if (x + pattern.Tile.syncObjectToken < 0 || x >= imageBounds.Width)
						{
							continue;
						}

						y = (int)(dstPtY + dy + 0.5) - imageBounds.Y1;

						if (y + pattern.Tile.uriEnabled < 0 || y >= imageBounds.Height)
						{
							continue;
						}

						if (x < 0)
						{
							srcX = -x;
							dstX = 0;
							width = pattern.Tile.syncObjectToken + x;
						}
						else
						{
							srcX = 0;
							dstX = x;
							width = pattern.Tile.syncObjectToken;
						}

						if (dstX + width > imageBounds.Width)
						{
							width = imageBounds.Width - dstX;
						}

						if (y < 0)
						{
							srcY = -y;
							dstY = 0;
							height = pattern.Tile.uriEnabled - srcY;
						}
						else
						{
							srcY = 0;
							dstY = y;
							height = pattern.Tile.uriEnabled;
						}

						if (dstY + height > imageBounds.Height)
						{
							height = imageBounds.Height - dstY;
						}

						// Pieces go through the second instance's AttachDatabase, so they use that
						// instance's base-entry blend mode.
						maskMapRenderer.AttachDatabase(tile, srcX, srcY, width, height, dstX, dstY, null, 0);
					}
				}
			}

			if (mask != null)
			{
				// The clip mask is merged with an empty box, and the result has opacity applied;
				// the opacity is used only when the state has a clip mask.
				mask = mask.Merge(mask, new BoundingBox());
				mask.Adjust((byte)((255 * opacity) + 0.5));
			}

			// The scratch surface is copied back at the clip's top-left through the merged mask,
			// using this instance's blend mode.
			this.AttachDatabase(maskMapSurface, 0, 0, ((PdfRenderingSurface)maskMapSurface).syncObjectToken, ((PdfRenderingSurface)maskMapSurface).uriEnabled, imageBounds.X1, imageBounds.Y1, mask, 0);
		}

		/// <summary>
		/// Fills the clipping region with the tiling pattern, with tiles placed from the surface origin.
		/// </summary>
		/// <param name="pattern">The pattern.</param>
		/// <param name="opacity">The opacity.</param>
		internal void Register(GraphicPattern pattern, double opacity)
		{
			// Same procedure as AllocateMethod, except that the cell range is found from the
			// surface origin to the clip's far corner rather than from the clip's own corners.
			AddinStream graphicsStackEntry = this.stateStack.Peek();

			if (graphicsStackEntry.lastFont.queryPosition.Width == 0 || graphicsStackEntry.lastFont.queryPosition.Height == 0)
			{
				return;
			}

			BoundingBox imageBounds = graphicsStackEntry.lastFont.queryPosition;
			PdfRenderingSurface tile = pattern.Tile;
			// The base and pattern matrices are combined in the same order as in AllocateMethod.
			PdfMatrix matrix = new PdfMatrix(this.patternBaseMatrix);
			matrix.Multiply(pattern.Matrix);

			bool localTransform = false;

			// The same test chooses whole-pixel placement here.
			if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (matrix.IsScaled() || matrix.Is90Rotated()))
			{
				localTransform = true;
			}

			double[] dst_bounds = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double x_step = dst_bounds[2] - dst_bounds[0];
			double y_step = dst_bounds[3] - dst_bounds[1];
			int xStep = (int)x_step;
			int yStep = (int)y_step;

			if (xStep == 0)
			{
				xStep = 1;
			}

			if (yStep == 0)
			{
				yStep = 1;
			}

			PdfMatrix invertedMatrix = new PdfMatrix(matrix);
			invertedMatrix.Invert();
			// The box mapped back starts at (0,0), so columns and rows left of or above the clip
			// are counted too; those pieces are then skipped by the bounds tests in the loops.
			double[] local_bounds = invertedMatrix.TransformRectangle(0, 0, imageBounds.X2, imageBounds.Y2);

			int smallestIttirationNumberY = (int)System.Math.Floor((local_bounds[0] - pattern.Bbox[2]) / pattern.XStep);
			int higherIttirationNumberY = (int)System.Math.Ceiling((local_bounds[2] - pattern.Bbox[0]) / pattern.XStep);

			int smallestIttirationNumberX = (int)System.Math.Floor((local_bounds[1] - pattern.Bbox[3]) / pattern.YStep);
			int higherIttirationNumberX = (int)System.Math.Ceiling((local_bounds[3] - pattern.Bbox[1]) / pattern.YStep);

			if (localTransform)
			{
				int tx = (int)(matrix.TX + 0.5);
				int ty = (int)(matrix.TY + 0.5);

				// The same truncation adjustments as in AllocateMethod widen the range in pixel
				// terms.
				int newStartY = (imageBounds.X1 - tx) / xStep;
				if (imageBounds.X1 < tx)
				{
					newStartY--;
				}

				if (newStartY < smallestIttirationNumberY)
				{
					smallestIttirationNumberY = newStartY;
				}

				int newEndY = (imageBounds.X2 - tx) / xStep;
				if (imageBounds.X2 <= tx)
				{
					newEndY--;
				}

				if (newEndY > higherIttirationNumberY)
				{
					higherIttirationNumberY = newEndY;
				}

				int newStartX = (imageBounds.Y1 - ty) / yStep;
				if (imageBounds.Y1 < ty)
				{
					newStartX--;
				}

				if (newStartX < smallestIttirationNumberX)
				{
					smallestIttirationNumberX = newStartX;
				}

				int newEndX = (imageBounds.Y2 - ty) / yStep;
				if (imageBounds.Y2 <= ty)
				{
					newEndX--;
				}

				if (newEndX > higherIttirationNumberX)
				{
					higherIttirationNumberX = newEndX;
				}
			}

			double dx = (dst_bounds[0] - matrix.TX);
			double dy = (dst_bounds[1] - matrix.TY);

			// The scratch surface is still only the size of the clip area.
			PdfRenderingSurface maskMapSurface = this.surface.CreateCompatibleSurface(0, 0, imageBounds.Width, imageBounds.Height);
			ServerSettings maskMapRenderer = new ServerSettings(maskMapSurface, this.rendererType, this.surfaceFormat, this.scanlineRenderer.queryPosition);

			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			// Same one-column extension as AllocateMethod when the first column starts right of
			// the clip edge.
			int x = (int)((matrix.TX + (smallestIttirationNumberY * x_step) + 0.5)) - imageBounds.X1;

			if (x > 0)
			{
				smallestIttirationNumberY--;
			}

			int y = (int)((matrix.TY + (smallestIttirationNumberX * y_step) + 0.5)) - imageBounds.Y1;

			if (y > 0)
			{
				smallestIttirationNumberX--;
			}

			// The clip mask is again applied only at the final composite.
			IMaskRenderingSurface mask = graphicsStackEntry.lastFont.lastFont;

			int dstX;
			int dstY;
			int srcX;
			int srcY;
			int width;
			int height;

			if (localTransform != false)
			{
				for (int j = smallestIttirationNumberY; j <= higherIttirationNumberY; j++)
				{
					{
						// The column's source and destination span are worked out once per column
						// and reused for every row below.
						x = (int)((matrix.TX + (j * x_step) + 0.5)) - imageBounds.X1;

						if (x + pattern.Tile.Bounds.Width < 0 || x >= imageBounds.Width)
						{
							continue;
						}

						if (x < 0)
						{
							srcX = -x;
							dstX = 0;
							width = pattern.Tile.Bounds.Width + x;
						}
						else
						{
							srcX = 0;
							dstX = x;
							width = pattern.Tile.Bounds.Width;
						}

						if (dstX + width > imageBounds.Width)
						{
							width = imageBounds.Width - dstX;
						}
					}

					for (int i = smallestIttirationNumberX; i <= higherIttirationNumberX; i++)
					{
						{
							// Rows are clipped to the scratch surface height as in AllocateMethod.
							y = (int)((matrix.TY + (i * y_step) + 0.5)) - imageBounds.Y1;

							if (y + pattern.Tile.Bounds.Height < 0 || y >= imageBounds.Height)
							{
								continue;
							}

							if (y < 0)
							{
								srcY = -y;
								dstY = 0;
								height = pattern.Tile.Bounds.Height - srcY;
							}
							else
							{
								srcY = 0;
								dstY = y;
								height = pattern.Tile.Bounds.Height;
							}

							if (dstY + height > imageBounds.Height)
							{
								height = imageBounds.Height - dstY;
							}

							maskMapRenderer.AttachDatabase(tile, srcX, srcY, width, height, dstX, dstY, null, 0);
						}
					}
				}
			}
			else
			{
				for (int j = smallestIttirationNumberY; j <= higherIttirationNumberY; j++)
				{
					for (int i = smallestIttirationNumberX; i <= higherIttirationNumberX; i++)
					{
						// General placement transforms each cell origin as in AllocateMethod.
						double dstPtX = j * pattern.XStep;
						double dstPtY = i * pattern.YStep;

						matrix.TransformPoint(ref dstPtX, ref dstPtY);

						x = (int)(dstPtX + dx + 0.5) - imageBounds.X1;

						if (x + pattern.Tile.syncObjectToken < 0 || x >= imageBounds.Width)
						{
							continue;
						}

						y = (int)(dstPtY + dy + 0.5) - imageBounds.Y1;

						if (y + pattern.Tile.uriEnabled < 0 || y >= imageBounds.Height)
						{
							continue;
						}

						if (x < 0)
						{
							srcX = -x;
							dstX = 0;
							width = pattern.Tile.syncObjectToken + x;
						}
						else
						{
							srcX = 0;
							dstX = x;
							width = pattern.Tile.syncObjectToken;
						}

						if (dstX + width > imageBounds.Width)
						{
							width = imageBounds.Width - dstX;
						}

						if (y < 0)
						{
							srcY = -y;
							dstY = 0;
							height = pattern.Tile.uriEnabled - srcY;
						}
						else
						{
							srcY = 0;
							dstY = y;
							height = pattern.Tile.uriEnabled;
						}

						if (dstY + height > imageBounds.Height)
						{
							height = imageBounds.Height - dstY;
						}

						maskMapRenderer.AttachDatabase(tile, srcX, srcY, width, height, dstX, dstY, null, 0);
					}
				}
			}

			// Opacity is again applied only through a merged copy of the clip mask.
			if (mask != null)
			{
				mask = mask.Merge(mask, new BoundingBox());
				mask.Adjust((byte)((255 * opacity) + 0.5));
			}

			// The scratch surface is composited at the clip's top-left, matching the offset used
			// for every tile above.
			this.AttachDatabase(maskMapSurface, 0, 0, ((PdfRenderingSurface)maskMapSurface).syncObjectToken, ((PdfRenderingSurface)maskMapSurface).uriEnabled, imageBounds.X1, imageBounds.Y1, mask, 0);
		}

		#endregion
	}
}
