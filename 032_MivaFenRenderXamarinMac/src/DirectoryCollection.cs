/*
 * Rasterizes filled and stroked paths, clip paths, images and tiled patterns onto a
 * PdfRenderingSurface. It keeps a stack of graphics states, and the top state supplies the clip
 * rectangle, the clip mask and the blend mode for every draw. Each path draw runs one chain:
 * pathBuilder turns the GraphicPath into segments through pathFlattener, rasterizer scan-converts
 * them inside the clip rectangle, and spanFiller writes spans through the surface's renderer. The
 * image methods choose a scaled image source by comparing device size with image size, then draw a
 * unit square through the same chain. The pattern methods copy tiles into a temporary surface
 * driven by a second instance of this class, then copy that surface into place.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    #region DirectoryCollection class

    /// <summary>
    /// One instance drives one surface. currentMatrix is rebuilt from baseMatrix only when
    /// AllocateWindow runs, so a caller that changes the base with ToggleServer must call
    /// AllocateWindow again before the new base affects drawing. Every drawing method reads its
    /// clip rectangle, clip mask and blend mode from the top of stateStack at the moment of the
    /// call.
    /// </summary>
    internal class DirectoryCollection
    {
		#region FIELDS

	    /// <summary>
	    /// Passed to surface.EditServer on every draw to get the renderer that receives spans or
	    /// copies. It is also handed on unchanged to the pattern managers built in SaveServer and
	    /// SearchView.
	    /// </summary>
	    private int rendererId;
	    
        /// <summary>
        /// Passed to RebuildStream for the main surface in the constructor and for each newly
        /// created mask surface in DisableActivator. It is also forwarded to pattern managers, so
        /// they build their surfaces in the same format.
        /// </summary>
        private int surfaceFormat;
        
        /// <summary>
        /// Only stored and returned through QuoteSelection; no drawing code here reads it.
        /// </summary>
        private object userState;
        
        /// <summary>
        /// Matrix used by every draw. It is always the product baseMatrix × (argument of the last
        /// AllocateWindow call); until that first call it is the default PdfMatrix.
        /// </summary>
        private PdfMatrix currentMatrix;
        
        /// <summary>
        /// Set by ToggleServer as a copy, so later changes to the caller's matrix do not reach it.
        /// </summary>
        private PdfMatrix baseMatrix;
        
        /// <summary>
        /// Starting matrix for pattern placement. SaveServer and SearchView multiply it by the
        /// pattern's own matrix; they do not use currentMatrix.
        /// </summary>
        private PdfMatrix patternBaseMatrix;
        
        /// <summary>
        /// Graphics-state stack. The constructor pushes a bottom entry and JoinDatabase never pops
        /// below one entry, so every Peek in this class finds a state.
        /// </summary>
        private Stack<ConfigSerializer> stateStack;
        
        /// <summary>
        /// Blend functions indexed by the integer value of the state's PdfBlendMode; all sixteen
        /// slots are filled, with slots 0 and 12 to 15 holding separate BuilderToken instances. A
        /// mode value outside 0 to 15 makes the index throw IndexOutOfRangeException.
        /// </summary>
        private FunctionLoader[] blendFunctions;

        private PdfRenderingSurface surface;
        
        /// <summary>
        /// Per-draw settings shared with spanFiller: idID holds the colour value from
        /// SearchRegistry, syncObjectEnabled the clip mask or null, and uriAvailable the antialias
        /// flag. Because the object is reused, each draw sets all three before spanFiller runs.
        /// </summary>
        private SelectionCollection fillContext;
        
        /// <summary>
        /// Reused clip-mask reader. Before each draw it is reloaded with SaveAddin from the top
        /// state's mask and clip rectangle, so it never carries a previous state's mask into a
        /// later draw.
        /// </summary>
        private OutlineProvider clipMask;
        
        /// <summary>
        /// The same object is given to scanConverter in the constructor, so the rasterizer and the
        /// draw methods that call CheckResource on it share one buffer.
        /// </summary>
        private PaneEventArgs edgeBuffer;
        
        private ProcessConverter scanConverter;
        
        private ReferenceStream spanFiller;
        
        /// <summary>
        /// Receives the segments pathBuilder produces from a GraphicPath; cleared with
        /// CheckResource before each path.
        /// </summary>
        private SolutionManager segmentList;
        
        private DirectoryResolver pathFlattener;
        
        private ActivityManager rasterizer;
        
        /// <summary>
        /// Built with 1.0 and pathFlattener. Each draw passes its own value to ResolveRegistry
        /// first: the clamped matrix expansion for strokes and 1.0 for fills, clips and images.
        /// </summary>
        private ConfigLoader pathBuilder;
		
		/// <summary>
		/// Pool of mask surfaces. DisableActivator asks it for a mask of a given size, and
		/// JoinDatabase hands masks back through CheckNode when a popped state no longer shares
		/// them.
		/// </summary>
		private LineHelper maskSurfacePool;
		
		#endregion

		#region CONSTRUCTORS

        /// <summary>
        /// spanTable is given to spanFiller. A pattern manager receives the spanFiller's
        /// logPosition in the same argument position, so it draws with the same spans as its
        /// parent.
        /// </summary>
        internal DirectoryCollection(PdfRenderingSurface surface, int rendererId, int surfaceFormat, int[] spanTable)
        {
            // The surface must be set before RebuildStream and before its Bounds are read for the
            // bottom state's rectangles.
            this.surface = surface;
            this.rendererId = rendererId;
            this.surfaceFormat = surfaceFormat;
            
            this.currentMatrix = new PdfMatrix();
            
            this.baseMatrix = new PdfMatrix();
            
            this.patternBaseMatrix = new PdfMatrix();
		      
            this.fillContext = new SelectionCollection();
          
            // The wiring order matters: scanConverter wraps edgeBuffer, pathBuilder wraps
            // pathFlattener and rasterizer wraps scanConverter, so each object is created before
            // the one that holds it.
            this.edgeBuffer = new PaneEventArgs();
            this.scanConverter = new ProcessConverter(edgeBuffer);
            this.pathFlattener = new DirectoryResolver();
		
		    this.segmentList = new SolutionManager();
		
            this.pathBuilder = new ConfigLoader(1.0, pathFlattener);
            
            this.rasterizer = new ActivityManager(scanConverter);
		
            this.spanFiller = new ReferenceStream(spanTable);
		    
		    this.clipMask = new OutlineProvider();
			    
		    this.maskSurfacePool = new LineHelper();
		    
			this.stateStack = new Stack<ConfigSerializer>();
		    
		    // The surface is prepared in surfaceFormat before the bottom state is built from its
		    // Bounds.
		    surface.RebuildStream(surfaceFormat);
		
		    // The bottom state starts with versionHandle and logPosition both equal to the full
		    // surface bounds, so the first draws are clipped only to the surface edges. No mask is
		    // set here, so TestMenuItem returns that state's default until a clip is added.
		    var solutionStack = new SolutionStack();
		    solutionStack.versionHandle = new BoundingBox(surface.Bounds);
		    solutionStack.logPosition = new BoundingBox(surface.Bounds);
		    
		    var state = new ConfigSerializer();
		    state.lineCollection = solutionStack;
		    stateStack.Push(state);
		
		    // The array is indexed directly by a PdfBlendMode value in every draw and copy, so a
		    // slot must exist for every mode value that can be stored through ClearServer.
		    this.blendFunctions = new FunctionLoader[16];
		       
		    this.blendFunctions[0] = new BuilderToken();
		    this.blendFunctions[1] = new StreamProvider();
		    this.blendFunctions[2] = new EmulatorEditor();
		    this.blendFunctions[3] = new MenuSerializer();
		    this.blendFunctions[4] = new EmulatorInfo();
		    this.blendFunctions[5] = new ViewSerializer();
		    this.blendFunctions[6] = new WindowHelper();
		    this.blendFunctions[7] = new ClientQueue();
		    this.blendFunctions[8] = new DiskSerializer();
		    this.blendFunctions[9] = new ResourceManager();
		    this.blendFunctions[10] = new PluginAttribute();
		    this.blendFunctions[11] = new EmulatorTable();
		    this.blendFunctions[12] = new BuilderToken();
		    this.blendFunctions[13] = new BuilderToken();
		    this.blendFunctions[14] = new BuilderToken();
		    this.blendFunctions[15] = new BuilderToken();
        }
        
        #endregion
		
		/// <summary>
		/// Plain storage for caller data; setting it has no effect on drawing.
		/// </summary>
		internal object QuoteSelection
		{
			get {
				return this.userState;
			}
			
			set {
				this.userState = value;
			}
		}
		
		/// <summary>
		/// Returns the live baseMatrix object, not a copy. ToggleServer replaces the field instead
		/// of changing the object, so a reference taken earlier keeps the old matrix.
		/// </summary>
		internal PdfMatrix DisableTeltanex
		{
			get {
				return this.baseMatrix;
			}
		}
		
		internal PdfRenderingSurface DetachPlugin
		{
			get {
				return this.surface;
			}
		}
		
		/// <summary>
		/// Returns the mask that draws on the top state use for clipping; clipMask is loaded from
		/// this same value when it is not null.
		/// </summary>
		internal IMaskRenderingSurface TestMenuItem()
		{
			return this.stateStack.Peek().lineCollection.lineCollection;
		}

        /// <summary>
        /// currentMatrix is overwritten with baseMatrix and then multiplied by the argument, so
        /// successive calls do not accumulate; each call starts again from the base.
        /// </summary>
        internal void AllocateWindow(PdfMatrix matrix)
        {
            this.currentMatrix.UpdateFrom(this.baseMatrix);
            this.currentMatrix.Multiply(matrix);
        }
		
		/// <summary>
		/// Stores a copy of the argument. currentMatrix is not recomputed here.
		/// </summary>
		internal void ToggleServer(PdfMatrix matrix)
		{
			this.baseMatrix = new PdfMatrix(matrix);
		}
		
		internal void AddTemplate(PdfMatrix matrix)
		{
			this.patternBaseMatrix = new PdfMatrix(matrix);
		}

        /// <summary>
        /// Reports the top state's clip rectangle as origin and size; with only the bottom state
        /// this is the full surface bounds.
        /// </summary>
        internal void FormatActivity(ref int x, ref int y, ref int width, ref int height)
        {
            ConfigSerializer state = this.stateStack.Peek();

            x = state.lineCollection.logPosition.X1;
            y = state.lineCollection.logPosition.Y1;
            width = state.lineCollection.logPosition.Width;
            height = state.lineCollection.logPosition.Height;
        }

        internal void DisableMenuItem(byte red, byte green, byte blue, byte alpha)
        {
            surface.Clear(red, green, blue, alpha);
        }
		
		/// <summary>
		/// The new state is a copy of the current top, so it inherits the clip rectangle, masks and
		/// blend mode. stateName only labels it, so JoinDatabase can later pop back to it.
		/// </summary>
		internal void CloneIcon(string stateName)
		{
			ConfigSerializer state = new ConfigSerializer(this.stateStack.Peek());
			state.logPosition = stateName;
			this.stateStack.Push(state);
		}
		
		/// <summary>
		/// Changes the blend mode of the current top state in place, so it lasts until that state
		/// is popped. A state copied later by CloneIcon inherits it.
		/// </summary>
		internal void ClearServer(PdfBlendMode blendMode)
		{
			var state = this.stateStack.Peek();
			state.messageList = blendMode;
		}
		
		internal PdfBlendMode ExitSelection()
		{
			var state = this.stateStack.Peek();
			return state.messageList;
		}
		
		/// <summary>
		/// Pops states while more than one remains. With stateName null, exactly one state is
		/// popped. Otherwise states are popped until the popped one carries stateName (compared by
		/// string value) or only the bottom is left. Example: with stack base, "a", "b", "c", the
		/// call JoinDatabase("b") pops "c", then "b", and stops, leaving base and "a". With a name
		/// that is not on the stack, everything above the bottom is removed. With only the bottom
		/// left, nothing happens.
		/// </summary>
		internal void JoinDatabase(string stateName)
		{
			if (this.stateStack.Count > 1) {
				ConfigSerializer state;
				
				if (stateName != null) {
					state = this.stateStack.Pop();
					
					while (state.logPosition != stateName && this.stateStack.Count > 1) {
						state = this.stateStack.Pop();
					}
				} else {
					state = this.stateStack.Pop();
				}
				
				// A popped state's mask surface is cleared and given back to the pool only when
				// the new top state is not still using that same object. This also holds when only
				// the bottom state is left.
				if (state.lineCollection.messageList != null) {
					if ((object) state.lineCollection.messageList != (object) this.stateStack.Peek().lineCollection.messageList) {
						((PdfRenderingSurface) ((object) state.lineCollection.messageList)).Clear(0);
						this.maskSurfacePool.CheckNode((IMaskRenderingSurface) state.lineCollection.messageList);
					}
				}
			}
		}

        /// <summary>
        /// Strokes a path in one colour. Unlike EditServer, the path is built with ToggleServer and
        /// no matrix, and currentMatrix goes to the rasterizer together with strokeContext.
        /// antialias is passed to ReplaceMenuItem rather than stored in fillContext.
        /// </summary>
        internal void AllocateConnection(GraphicPath path, StrokeContext strokeContext, bool antialias, byte[] color)
        {
            // Every path-drawing method begins with these four calls, because these buffers and
            // the rasterizer are fields shared by all draws on this instance.
            this.edgeBuffer.CheckResource();
            this.pathFlattener.CheckResource();
            this.segmentList.CheckResource();

            this.rasterizer.DetachPlugin();

            // The expansion is raised to at least 1.0 before it reaches pathBuilder. A matrix that
            // shrinks the path (for example expansion 0.25) is therefore handled as 1.0.
            double expansion = this.currentMatrix.Expansion;

            if (expansion < 1.0) {
                expansion = 1.0;
            }

            this.pathBuilder.ResolveRegistry(expansion);

            this.pathBuilder.ToggleServer(path.Start, false, this.segmentList);

            var state = this.stateStack.Peek();

            // The rasterizer is limited to the top state's clip rectangle, given as its X1, Y1,
            // X2, Y2 corners.
            this.rasterizer.TestMenuItem(state.lineCollection.logPosition.X1, state.lineCollection.logPosition.Y1, state.lineCollection.logPosition.X2, state.lineCollection.logPosition.Y2);

            this.rasterizer.ReplaceMenuItem(this.pathBuilder, strokeContext, this.currentMatrix, 1.0, false, antialias);

            // Packs the four bytes as color[3] in the top byte, then color[0], color[1], color[2].
            // Example: {255, 0, 0, 128} gives 0x80FF0000. When color[3] is 128 or more the int is
            // negative, and its bit pattern is what SearchRegistry receives.
            var fontID = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

            var activitySerializer = this.surface.EditServer(this.rendererId);

            this.fillContext.idID = activitySerializer.SearchRegistry(fontID);

            // The renderer's blend function is replaced on every draw, so a blend mode changed by
            // ClearServer applies from the next draw on.
            activitySerializer.sessionAvailable = this.blendFunctions[(int) state.messageList];

            // Without a mask on the top state, syncObjectEnabled is set to null explicitly, so a
            // mask from an earlier draw is not reused.
            if (state.lineCollection.lineCollection != null) {
                this.clipMask.SaveAddin(state.lineCollection.lineCollection, state.lineCollection.logPosition.X1, state.lineCollection.logPosition.Y1, state.lineCollection.logPosition.Width, state.lineCollection.logPosition.Height);
                this.fillContext.syncObjectEnabled = clipMask;
            } else {
                this.fillContext.syncObjectEnabled = null;
            }

            this.spanFiller.UncheckRegistry(this.rasterizer, this.fillContext, activitySerializer, false);
        }

        /// <summary>
        /// Fills a path in one colour using fillMode. The path is flattened through currentMatrix,
        /// and the antialias flag travels to spanFiller through fillContext.uriAvailable.
        /// </summary>
        internal void EditServer(GraphicPath path, PdfFillMode fillMode, bool antialias, byte[] color)
        {
            this.edgeBuffer.CheckResource();
            this.pathFlattener.CheckResource();
            this.segmentList.CheckResource();

            this.rasterizer.DetachPlugin();

            this.pathBuilder.ResolveRegistry(1.0);

            // The path is transformed by currentMatrix while it is built, with the flag set to
            // true; strokes in AllocateConnection take the matrix at the rasterizer step instead.
            this.pathBuilder.AllocateWindow(path.Start, this.currentMatrix, true, this.segmentList);

            var state = this.stateStack.Peek();

            this.rasterizer.TestMenuItem(state.lineCollection.logPosition.X1, state.lineCollection.logPosition.Y1, state.lineCollection.logPosition.X2, state.lineCollection.logPosition.Y2);

            // ExitSelection loads the built segments into the rasterizer, and DisableTeltanex sets
            // the fill rule; both run before spanFiller reads the rasterizer.
            this.rasterizer.ExitSelection(this.pathBuilder, 0);
            this.rasterizer.DisableTeltanex(fillMode);

            var fontID = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

            var activitySerializer = this.surface.EditServer(this.rendererId);

            this.fillContext.idID = activitySerializer.SearchRegistry(fontID);

            this.fillContext.uriAvailable = antialias;
            activitySerializer.sessionAvailable = this.blendFunctions[(int) state.messageList];

            if (state.lineCollection.lineCollection != null) {
                this.clipMask.SaveAddin(state.lineCollection.lineCollection, state.lineCollection.logPosition.X1, state.lineCollection.logPosition.Y1, state.lineCollection.logPosition.Width, state.lineCollection.logPosition.Height);
                this.fillContext.syncObjectEnabled = clipMask;
            } else {
                this.fillContext.syncObjectEnabled = null;
            }

            this.spanFiller.UncheckRegistry(this.rasterizer, this.fillContext, activitySerializer, false);

            // The antialias flag is cleared after the fill because fillContext is shared, and
            // AllocateConnection never sets this field itself.
            this.fillContext.uriAvailable = false;
        }

        /// <summary>
        /// Turns a path into a clip mask on the top state instead of painting the surface. It
        /// builds the path as a stroke when strokeContext is given and as a fill otherwise, renders
        /// spans into a mask surface sized to the path's pixel bounds, and stores the result with
        /// SaveDrive. With combineClip set and the state's sessionAvailable flag true, the current
        /// clip rectangle is not applied.
        /// </summary>
        internal void DisableActivator(GraphicPath path, StrokeContext strokeContext, PdfFillMode fillMode, bool combineClip)
        {
            this.edgeBuffer.CheckResource();
            this.pathFlattener.CheckResource();
            this.segmentList.CheckResource();

            this.rasterizer.DetachPlugin();

            this.pathBuilder.ResolveRegistry(1.0);

            // For strokes the path is built with an identity PdfMatrix and currentMatrix is given
            // to the rasterizer later; for fills currentMatrix is applied while building, as in
            // EditServer.
            if (strokeContext != null) {
                this.pathBuilder.AllocateWindow(path.Start, new PdfMatrix(), false, this.segmentList);
            } else {
                this.pathBuilder.AllocateWindow(path.Start, this.currentMatrix, true, this.segmentList);
            }

            ConfigSerializer state = this.stateStack.Peek();

            // When both flags are true, the rasterizer bounds are opened to ±999999 so the path is
            // not cut to the current clip rectangle.
            if ((bool) (state.lineCollection.sessionAvailable & combineClip)) {
                this.rasterizer.TestMenuItem(-999999, -999999, 999999, 999999);
            } else {
                this.rasterizer.TestMenuItem(state.lineCollection.logPosition.X1, state.lineCollection.logPosition.Y1, state.lineCollection.logPosition.X2, state.lineCollection.logPosition.Y2);
            }

            if (strokeContext != null) {
                // The stroke width value passed to the rasterizer is the matrix's M11, or M12 when
                // M11 is below 0.0001. This covers a matrix rotated by 90 degrees, where M11 is 0.
                // A negative M11 also falls through to M12.
                double lineWidth = this.currentMatrix.M11;

                if (lineWidth < 0.0001) {
                    lineWidth = this.currentMatrix.M12;
                }

                this.rasterizer.ReplaceMenuItem(this.pathBuilder, strokeContext, this.currentMatrix, lineWidth, false, false);
            } else {
                this.rasterizer.ExitSelection(this.pathBuilder, 0);
                this.rasterizer.DisableTeltanex(fillMode);
            }

            IMaskRenderingSurface maskRenderingSurface = null;

            // When the rasterizer's dataPosition reports FindLine, its four values become X1, Y1
            // and one past the last two, matching the x + width end used by DisableAddin.
            // Otherwise the box is a default BoundingBox, and the size test below decides whether
            // it holds any pixels.
            BoundingBox maskBounds = (this.rasterizer.dataPosition.FindLine) ? new BoundingBox(this.rasterizer.dataPosition.lineMap, this.rasterizer.dataPosition.sessionAvailable, this.rasterizer.dataPosition.managerInstance + 1, this.rasterizer.dataPosition.uriAvailable + 1) : new BoundingBox();

            // Only X2 and Y2 are cut to the clip rectangle here; the lower corner comes from the
            // rasterizer bounds set above, which already began at the clip's X1 and Y1 in this
            // case.
            if (!((bool) (state.lineCollection.sessionAvailable & combineClip))) {
                if (maskBounds.X2 > state.lineCollection.logPosition.X2) {
                    maskBounds.X2 = state.lineCollection.logPosition.X2;
                }

                if (maskBounds.Y2 > state.lineCollection.logPosition.Y2) {
                    maskBounds.Y2 = state.lineCollection.logPosition.Y2;
                }
            }

            // An empty or inverted box skips mask creation, so SaveDrive below receives a null
            // mask with the empty box.
            if (maskBounds.X2 > maskBounds.X1 && maskBounds.Y2 > maskBounds.Y1) {
                maskRenderingSurface = this.maskSurfacePool.UncheckRegistry(maskBounds.Width, maskBounds.Height);
                
				// With no pooled mask of this size, a new mask surface is created at the box's
				// origin and prepared in surfaceFormat. A pooled mask instead has its size fields
				// and MaskBounds rewritten to the new box, because it may come from a different
				// place.
				if (maskRenderingSurface == null) {
                    maskRenderingSurface = this.surface.DisableMenuItem(maskBounds.X1, maskBounds.Y1, maskBounds.Width, maskBounds.Height);
                    ((PdfRenderingSurface) maskRenderingSurface).RebuildStream(this.surfaceFormat);
                } else {
                    ((PdfRenderingSurface) maskRenderingSurface).managerInstance = maskBounds.Width;
                    ((PdfRenderingSurface) maskRenderingSurface).uriAvailable = maskBounds.Height;

                    maskRenderingSurface.MaskBounds.X1 = maskBounds.X1;
                    maskRenderingSurface.MaskBounds.Y1 = maskBounds.Y1;
                    maskRenderingSurface.MaskBounds.X2 = maskBounds.X2;
                    maskRenderingSurface.MaskBounds.Y2 = maskBounds.Y2;
                }

                var deviceRgbColorSpace = maskRenderingSurface.GetMaskRenderer() as ActivitySerializer;

                // The previous clip mask is applied while drawing the new mask only when the new
                // clip is not being combined with it; in the combined case syncObjectEnabled is
                // null.
                if (state.lineCollection.lineCollection != null) {
                    if ((!((bool) state.lineCollection.sessionAvailable)) || (!((bool) combineClip))) {
                        this.clipMask.SaveAddin(state.lineCollection.lineCollection, state.lineCollection.logPosition.X1, state.lineCollection.logPosition.Y1, state.lineCollection.logPosition.Width, state.lineCollection.logPosition.Height);
                        this.fillContext.syncObjectEnabled = clipMask;
                    } else {
                        this.fillContext.syncObjectEnabled = null;
                    }
                } else {
                    this.fillContext.syncObjectEnabled = null;
                }

                this.spanFiller.UncheckRegistry(this.rasterizer, this.fillContext, deviceRgbColorSpace, false);
            }

            // SaveDrive runs even when no mask was drawn, so the state's clip always records the
            // new box and the combineClip flag.
            state.lineCollection.SaveDrive(maskRenderingSurface, maskBounds, (bool) combineClip);
        }

        /// <summary>
        /// Clips to a pixel rectangle. The box runs from (x, y) to (x + width, y + height) and is
        /// intersected with the current clip rectangle; for example (10, 10, 50, 20) inside a clip
        /// of 0,0–40,100 gives 10,10–40,30. If the state holds a mask in messageList, the part of
        /// that mask inside the box is extracted and stored with the box.
        /// </summary>
        internal void DisableAddin(int x, int y, int width, int height)
        {
            var state = this.stateStack.Peek();

            BoundingBox maskBounds = new BoundingBox(x, y, x + width, y + height);

            maskBounds = BoundingBox.Intersect(maskBounds, state.lineCollection.logPosition);

            IMaskRenderingSurface maskRenderingSurface = null;

            if (state.lineCollection.messageList != null) {
                maskRenderingSurface = state.lineCollection.messageList.Extract(maskBounds);
            }

            state.lineCollection.SaveDrive(maskRenderingSurface, maskBounds, false);
        }

        /// <summary>
        /// Replaces the top state's clip mask with the given mask through SaveAddin; earlier states
        /// are not touched.
        /// </summary>
        internal void HideProject(IMaskRenderingSurface mask)
        {
            var state = this.stateStack.Peek();
            state.lineCollection.SaveAddin(mask);
        }

        /// <summary>
        /// Draws an image source over the unit square mapped by currentMatrix. Each source gets the
        /// inverse of currentMatrix combined with a scale by the reciprocal of that source's width
        /// and height, so the unit square is related to the image's pixel grid. A non-null
        /// maskSource gets its own inverse matrix and a DisableAddin call before drawing begins.
        /// </summary>
        internal void DisposeToolbar(DeploymentDesigner imageSource, DeploymentDesigner maskSource, bool antialias)
        {
            PdfMatrix maskMatrix = new PdfMatrix(this.currentMatrix);
            maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / imageSource.DisposeToolbar.Width, 1.0 / imageSource.DisposeToolbar.Height));
            maskMatrix.Invert();

            imageSource.HideProject = new PaneInfo(maskMatrix);

            if (maskSource != null) {
                PdfMatrix patternMatrix = new PdfMatrix(this.currentMatrix);
                patternMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / maskSource.DisposeToolbar.Width, 1.0 / maskSource.DisposeToolbar.Height));
                patternMatrix.Invert();

                maskSource.HideProject = new PaneInfo(patternMatrix);

                maskSource.DisableAddin();
            }

            this.edgeBuffer.CheckResource();
            this.pathFlattener.CheckResource();
            this.segmentList.CheckResource();

            this.rasterizer.DetachPlugin();

            this.pathBuilder.ResolveRegistry(1.0);

			// The path is the closed unit square (0,0), (1,0), (1,1), (0,1); currentMatrix maps it
			// onto the device area the image covers.
			GraphicPath imagePath = new GraphicPath();
			imagePath.SortDisk(0,0);
			imagePath.QuoteSelection(1,0);
			imagePath.QuoteSelection(1,1);
			imagePath.QuoteSelection(0,1);
			imagePath.RebuildStream();

            this.pathBuilder.AllocateWindow(imagePath.Start, this.currentMatrix, false, this.segmentList);

            var state = this.stateStack.Peek();

            this.rasterizer.TestMenuItem(state.lineCollection.logPosition.X1, state.lineCollection.logPosition.Y1, state.lineCollection.logPosition.X2, state.lineCollection.logPosition.Y2);

            this.rasterizer.ExitSelection(this.pathBuilder, 0);

            var activitySerializer = this.surface.EditServer(this.rendererId);

            // Images pass 0 to SearchRegistry instead of a packed colour, because pixel values
            // come from the image source given to CheckNode.
            this.fillContext.idID = activitySerializer.SearchRegistry(0);

            activitySerializer.sessionAvailable = this.blendFunctions[(int) state.messageList];

            if (state.lineCollection.lineCollection != null) {
                this.clipMask.SaveAddin(state.lineCollection.lineCollection, state.lineCollection.logPosition.X1, state.lineCollection.logPosition.Y1, state.lineCollection.logPosition.Width, state.lineCollection.logPosition.Height);
                this.fillContext.syncObjectEnabled = clipMask;
            } else {
                this.fillContext.syncObjectEnabled = null;
            }

            // On a 1×1 target surface with a ProcessSet source, every 3-byte pixel of the image
            // stream's first strip is replaced by the strip's average. The strip is changed in
            // place. Example: bytes 10,20,30,30,40,50 become 20,30,40,20,30,40.
            if (this.surface.Width == 1 && this.surface.Height == 1 && imageSource is ProcessSet) {
                byte[] buffer = (imageSource.DisposeToolbar.ImageStream as PdfImageStream).Strips[0];
                int blue = 0;
                int green = 0;
                int red = 0;

                for (int i = 0; i < buffer.Length; i += 3) {
                    blue += buffer[i];
                    green += buffer[i + 1];
                    red += buffer[i + 2];
                }

                blue /= buffer.Length / 3;
                green /= buffer.Length / 3;
                red /= buffer.Length / 3;

                for (int i = 0; i < buffer.Length; i += 3) {
                    buffer[i] = (byte) blue;
                    buffer[i + 1] = (byte) green;
                    buffer[i + 2] = (byte) red;
                }
            }

            this.fillContext.uriAvailable = antialias;
            // CheckNode takes the image source in place of a colour; the antialias flag reaches it
            // through fillContext and is cleared afterwards, as in EditServer.
            this.spanFiller.CheckNode(this.rasterizer, this.fillContext, activitySerializer, imageSource);

            this.fillContext.uriAvailable = false;
        }

        /// <summary>
        /// Measures the device size of the unit square under currentMatrix: width is the length of
        /// the edge from (0,0) to (1,0), and height the length of the edge from (1,0) to (1,1),
        /// each rounded to the nearest integer. Example: a matrix that scales x by 200 and y by 100
        /// gives 200 by 100; the same matrix rotated by 90 degrees gives the same sizes.
        /// </summary>
        private void GetDeviceImageSize(out int deviceWidth, out int deviceHeight)
        {
            double w1Xres, w1Yres, w2Xres, w2Yres, h1Xres, h1Yres;

            this.currentMatrix.TransformPoint(0.0, 0.0, out w1Xres, out w1Yres);
            this.currentMatrix.TransformPoint(1.0, 0.0, out w2Xres, out w2Yres);
            this.currentMatrix.TransformPoint(1.0, 1.0, out h1Xres, out h1Yres);

            deviceWidth = (int) (System.Math.Sqrt((w2Xres - w1Xres) * (w2Xres - w1Xres) + (w2Yres - w1Yres) * (w2Yres - w1Yres)) + 0.5);
            deviceHeight = (int) (System.Math.Sqrt((h1Xres - w2Xres) * (h1Xres - w2Xres) + (h1Yres - w2Yres) * (h1Yres - w2Yres)) + 0.5);
        }

        /// <summary>
        /// Draws an opaque image. If the device size is no larger than the image in both
        /// directions, the downscaling mode is used; otherwise the upscaling mode. Opacity becomes
        /// a byte by rounding, so 0.5 gives 128.
        /// </summary>
        internal void DeployQueue(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions imageOptions)
        {
            int width, height;

            this.GetDeviceImageSize(out width, out height);

            DeploymentDesigner deviceRgbWithBitmap = null;
            PdfRendererImageScalingMode downscalingMode;

            if (width <= image.Width && height <= image.Height) {
                downscalingMode = imageOptions.OpaqueImageDownscalingMode;
            } else {
                downscalingMode = imageOptions.OpaqueImageUpscalingMode;
            }

            switch (downscalingMode) {
                case PdfRendererImageScalingMode.NearestNeighbour: {
                        deviceRgbWithBitmap = new SymbolProvider(image, null, (byte) (opacity * 255 + 0.5));
												break;
                    }

                case PdfRendererImageScalingMode.Bilinear: {
                        deviceRgbWithBitmap = new ProcessSet(image, null, (byte) (opacity * 255 + 0.5));
												break;
                    }

                case PdfRendererImageScalingMode.Bicubic: {
						DockingPaneStack imageDrawer = new DockingPaneStack();
                        imageDrawer.RebuildStream(new PageDesigner(), true);
                        deviceRgbWithBitmap = new PageToken(image, null, imageDrawer, (byte) (opacity * 255 + 0.5));
						break;
                    }
            }

            this.DisposeToolbar(deviceRgbWithBitmap, null, antialias);
        }

        /// <summary>
        /// Draws an image that has an alpha mask. A 1-bit mask is read through
        /// stencilAlphaMapFormat and an 8-bit mask directly; any other bit depth leaves alphaMask
        /// null. The mask's reader is chosen by comparing the device size with the mask size, or by
        /// the mask's Interpolate flag.
        /// </summary>
        internal void DetachIcon(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions imageOptions)
        {
            int width, height;

            this.GetDeviceImageSize(out width, out height);

            DeploymentDesigner deviceRgbWithAlpha = null;
            DeploymentDesigner alphaMask = null;

            if (image.Mask != null) {
                var bitsPerComponent = image.Mask.BitsPerComponent;

                switch (bitsPerComponent) {
                    case 1: {
                            byte[] stencilAlphaMapFormat = new byte[] { 0x00, 0x00, 0x00, 0xff, 0xff, 0xff, 0xff, 0xff };

						// The smoothing reader is used when the target is no larger than the mask
						// in both directions or the mask asks for interpolation; otherwise the
						// plain reader is used.
						if (width <= image.Mask.Width && height <= image.Mask.Height || image.Mask.Interpolate) {
							DockingPaneStack stencilDrawer = new DockingPaneStack();
                            stencilDrawer.RebuildStream(new PageDesigner(), true);
                            alphaMask = new PathSerializer(image.Mask, null, stencilDrawer, stencilAlphaMapFormat, (byte) (opacity * 255 + 0.5));
                        } else {
                            alphaMask = new BuilderDesigner(image.Mask, null, stencilAlphaMapFormat, (byte) (opacity * 255 + 0.5));
                        }

												break;
                    }

                    case 8: {
						if (width <= image.Mask.Width && height <= image.Mask.Height || image.Mask.Interpolate) {
							DockingPaneStack masker = new DockingPaneStack();
                            masker.RebuildStream(new PageDesigner(), true);
							alphaMask = new NodeStream(image.Mask, null, masker, (byte) (opacity * 255 + 0.5));
						} else {
							alphaMask = new DialogInvoker(image.Mask, null, (byte) (opacity * 255 + 0.5));
						}	
						
						break;
                    }
                }
            }

            PdfRendererImageScalingMode downscalingMode;

            if (width <= image.Width && height <= image.Height) {
                downscalingMode = imageOptions.TransparentImageDownscalingMode;
            } else {
                downscalingMode = imageOptions.TransparentImageUpscalingMode;
            }

            // Only the Bilinear and Bicubic sources receive alphaMask; the NearestNeighbour source
            // is built from the image alone. The mask is still passed to DisposeToolbar in every
            // case.
            switch (downscalingMode) {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    deviceRgbWithAlpha = new ResourceConverter(image, null, (byte) (opacity * 255 + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bilinear: {
                        deviceRgbWithAlpha =
                          new BookmarkAttribute(image,
                                                 null,
                                                 (byte) (opacity * 255 + 0.5),
                                                 alphaMask);
												break;
                    }

                case PdfRendererImageScalingMode.Bicubic: {
						DockingPaneStack imageDrawer = new DockingPaneStack();
                        imageDrawer.RebuildStream(new PageDesigner(), true);
                        deviceRgbWithAlpha = new PaneQueue(image, null, imageDrawer, (byte) (opacity * 255 + 0.5), alphaMask);
												break;
                    }
            }

            this.DisposeToolbar(deviceRgbWithAlpha, alphaMask, antialias);
        }

        /// <summary>
        /// Draws an indexed-colour image, choosing between the indexed downscaling and upscaling
        /// modes by comparing the device size with the image size.
        /// </summary>
        internal void PublishCondition(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions imageOptions)
        {
            int width, height;

            this.GetDeviceImageSize(out width, out height);

            DeploymentDesigner indexedColors = null;
            PdfRendererImageScalingMode downscalingMode;

            if (width <= image.Width && height <= image.Height) {
                downscalingMode = imageOptions.IndexedImageDownscalingMode;
            } else {
                downscalingMode = imageOptions.IndexedImageUpscalingMode;
            }

            switch (downscalingMode) {
                case PdfRendererImageScalingMode.NearestNeighbour: {
                        indexedColors = new DialogInvoker(image, null, (byte) (opacity * 255 + 0.5));
												break;
                    }

                case PdfRendererImageScalingMode.Bilinear: {
                        indexedColors = new StoreQueue(image, null, (byte) (opacity * 255 + 0.5));
												break;
                    }

                case PdfRendererImageScalingMode.Bicubic: {
						DockingPaneStack imageDrawer = new DockingPaneStack();
                        imageDrawer.RebuildStream(new PageDesigner(), true);
                        indexedColors = new NodeStream(image, null, imageDrawer, (byte) (opacity * 255 + 0.5));
												break;
                    }
            }
			
            this.DisposeToolbar(indexedColors, null, antialias);
        }

        /// <summary>
        /// Draws the image as a stencil in the given colour. The scaling mode comes from the
        /// indexed-image options.
        /// </summary>
        internal void ChangeDevice(PdfVisualImage image, byte[] color, double opacity, bool antialias, PdfRendererImageOptions imageOptions)
        {
            int width, height;

            this.GetDeviceImageSize(out width, out height);

            DeploymentDesigner stencilMask = null;
            PdfRendererImageScalingMode downscalingMode;

            if (width <= image.Width && height <= image.Height) {
                downscalingMode = imageOptions.IndexedImageDownscalingMode;
            } else {
                downscalingMode = imageOptions.IndexedImageUpscalingMode;
            }

            switch (downscalingMode) {
                case PdfRendererImageScalingMode.NearestNeighbour: {
                        stencilMask = new BuilderDesigner(image, null, color, (byte) (opacity * 255 + 0.5));
												break;
                    }

                case PdfRendererImageScalingMode.Bilinear: {
                        stencilMask = new SelectionQueue(image, null, color, (byte) (opacity * 255 + 0.5));
												break;
                    }

                case PdfRendererImageScalingMode.Bicubic: {
						DockingPaneStack imageDrawer = new DockingPaneStack();
                        imageDrawer.RebuildStream(new PageDesigner(), true);
                        stencilMask = new PathSerializer(image, null, imageDrawer, color, (byte) (opacity * 255 + 0.5));
												break;
                    }
            }

            this.DisposeToolbar(stencilMask, null, antialias);
        }

        /// <summary>
        /// Draws a black-and-white image as a stencil in the given colour, using the
        /// black-and-white scaling options; only the Bicubic source differs from ChangeDevice.
        /// </summary>
        internal void DeleteComponent(PdfVisualImage image, byte[] color, double opacity, bool antialias, PdfRendererImageOptions imageOptions)
        {
            int width, height;

            this.GetDeviceImageSize(out width, out height);

            DeploymentDesigner stencilMask = null;
            PdfRendererImageScalingMode downscalingMode;

            if (width <= image.Width && height <= image.Height) {
                downscalingMode = imageOptions.BlackWhiteImageDownscalingMode;
            } else {
                downscalingMode = imageOptions.BlackWhiteImageUpscalingMode;
            }

            switch (downscalingMode) {
                case PdfRendererImageScalingMode.NearestNeighbour: {
                        stencilMask = new BuilderDesigner(image, null, color, (byte) (opacity * 255 + 0.5));
												break;
                    }

                case PdfRendererImageScalingMode.Bilinear: {
                        stencilMask = new SelectionQueue(image, null, color, (byte) (opacity * 255 + 0.5));
												break;
                    }

                case PdfRendererImageScalingMode.Bicubic: {
						DockingPaneStack imageDrawer = new DockingPaneStack();
                        imageDrawer.RebuildStream(new PageDesigner(), true);
                        stencilMask = new BitmapEventArgs(image, null, imageDrawer, color, (byte) (opacity * 255 + 0.5));
												break;
                    }
            }

            this.DisposeToolbar(stencilMask, null, antialias);
        }

        /// <summary>
        /// Copies the whole source, starting at its bounds origin and sized by its managerInstance
        /// and uriAvailable fields, to the destination point with no mask.
        /// </summary>
        internal void QuoteProcess(PdfRenderingSurface source, int destinationX, int destinationY)
        {
            this.QuoteProcess(source, source.Bounds.X1, source.Bounds.Y1, source.managerInstance, source.uriAvailable, destinationX, destinationY, null, 0);
        }

        /// <summary>
        /// Copies a rectangle from source to this surface. The top state's blend function is
        /// installed first, as in the path draws; the clip rectangle and clip mask of the state are
        /// not applied here unless passed in as mask.
        /// </summary>
        internal void QuoteProcess(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int options)
        {
            var activitySerializer = this.surface.EditServer(this.rendererId);
            ConfigSerializer state = this.stateStack.Peek();

            activitySerializer.sessionAvailable = this.blendFunctions[(int) state.messageList];

            activitySerializer.RegisterNetwork(source, sourceX, sourceY, width, height, destinationX, destinationY, mask, options);
        }

        /// <summary>
        /// Fills the current clip rectangle with a tiled pattern. The pattern matrix is
        /// patternBaseMatrix times pattern.Matrix. Tiles are copied into a temporary surface the
        /// size of the clip rectangle, and that surface is then copied onto this one at the clip's
        /// origin under the clip mask. An empty clip rectangle returns before anything is
        /// allocated.
        /// </summary>
        internal void SaveServer(GraphicPattern pattern, double opacity)
        {
            ConfigSerializer state = this.stateStack.Peek();

            if (state.lineCollection.logPosition.Width == 0 || state.lineCollection.logPosition.Height == 0) {
                return;
            }

            BoundingBox patternBounds = state.lineCollection.logPosition;
            PdfRenderingSurface patternTile = pattern.Tile;

            PdfMatrix patternMatrix = new PdfMatrix(this.patternBaseMatrix);
            patternMatrix.Multiply(pattern.Matrix);

            bool tas = false;

            // Pixel-grid tiling is chosen when the bbox starts at the origin, its far corner
            // equals the steps, and the matrix is only scaled or rotated by 90 degrees. Tiles then
            // abut exactly and can be placed by integer offsets.
            if (pattern.Bbox[0] == 0.0 && pattern.Bbox[1] == 0.0) {
                if (pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep) {
                    if (patternMatrix.IsScaled() || patternMatrix.Is90Rotated()) {
                        tas = true;
                    }
                }
            }

            double[] patternRectangle = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

            double patternWidth = patternRectangle[2] - patternRectangle[0];
            double patternHeight = patternRectangle[3] - patternRectangle[1];

            // The integral tile size is truncated and raised to at least 1, because it is used as
            // a divisor in the pixel-grid range below.
            int patternIntegralWidth = (int) (patternWidth);
            int patternIntegralHeight = (int) (patternHeight);

            if (patternIntegralWidth == 0) {
                patternIntegralWidth = 1;
            }

            if (patternIntegralHeight == 0) {
                patternIntegralHeight = 1;
            }

            PdfMatrix invertedPatternMatrix = new PdfMatrix(patternMatrix);
            invertedPatternMatrix.Invert();

            double[] boundsRectangle = invertedPatternMatrix.TransformRectangle(patternBounds.X1, patternBounds.Y1, patternBounds.X2, patternBounds.Y2);

            // The clip rectangle is mapped into pattern space, and the tile index range covers
            // every tile whose bbox can overlap it. Example: left edge 0, right edge 100, bbox
            // 0,0,10,10 and XStep 10 give xFrom = floor(-10/10) = -1 and xTo = ceil(100/10) = 10.
            int xFrom = (int) (System.Math.Floor((boundsRectangle[0] - pattern.Bbox[2]) / pattern.XStep));
            int xTo = (int) (System.Math.Ceiling((boundsRectangle[2] - pattern.Bbox[0]) / pattern.XStep));

            int yFrom = (int) (System.Math.Floor((boundsRectangle[1] - pattern.Bbox[3]) / pattern.YStep));
            int yTo = (int) (System.Math.Ceiling((boundsRectangle[3] - pattern.Bbox[1]) / pattern.YStep));

            if (tas) {
                int tmpX = (int) (patternMatrix.TX + 0.5);
                int tmpY = (int) (patternMatrix.TY + 0.5);

                // C# integer division rounds toward zero, so one is subtracted when the offset is
                // negative to get a floor instead. Example: X1 = 5, tmpX = 20, width 10: -15/10 =
                // -1, then -2. The result only widens xFrom and never narrows it.
                int v1 = (patternBounds.X1 - tmpX) / patternIntegralWidth;

                if (patternBounds.X1 < tmpX) {
                    --v1;
                }

                if (v1 < xFrom) {
                    xFrom = v1;
                }

                int v2 = (patternBounds.X2 - tmpX) / patternIntegralWidth;

                if (patternBounds.X2 <= tmpX) {
                    --v2;
                }

                if (v2 > xTo) {
                    xTo = v2;
                }

                v1 = (patternBounds.Y1 - tmpY) / patternIntegralHeight;

                if (patternBounds.Y1 < tmpY) {
                    --v1;
                }

                if (v1 < yFrom) {
                    yFrom = v1;
                }

                v2 = (patternBounds.Y2 - tmpY) / patternIntegralHeight;

                if (patternBounds.Y2 <= tmpY) {
                    --v2;
                }

                if (v2 > yTo) {
                    yTo = v2;
                }
            }

            // dx and dy are the offsets from the pattern's translation to the device-space corner
            // of the bbox; the general loop adds them to each transformed tile origin.
            double dx = patternRectangle[0] - patternMatrix.TX;
            double dy = patternRectangle[1] - patternMatrix.TY;

            PdfRenderingSurface patternSurface = this.surface.CreateCompatibleSurface(0, 0, patternBounds.Width, patternBounds.Height);

            // The temporary surface gets its own manager with a fresh state stack, so copies into
            // it use that manager's bottom state and not this instance's clip or blend mode.
            DirectoryCollection patternManager = new DirectoryCollection(patternSurface, this.rendererId, this.surfaceFormat, this.spanFiller.logPosition);

            // A non-zero ArgbFill recolours the opaque pixels of the pattern's own tile before any
            // copy, so the tile itself is changed.
            if (pattern.ArgbFill != 0) {
                patternTile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            // If the first tile column would start right of the clip's left edge, one more column
            // is added on the left so that no strip is left uncovered; the same check follows for
            // rows.
            int px = (int) (patternMatrix.TX + xFrom * (double) patternWidth + 0.5) - patternBounds.X1;

            if (px > 0) {
                --xFrom;
            }
			
            int py = (int) (patternMatrix.TY + yFrom * (double) patternHeight + 0.5) - patternBounds.Y1;

            if (py > 0) {
                --yFrom;
            }
			
            // The mask is read from the state before drawing, and the same object is changed by
            // Adjust below.
            var colorMask = state.lineCollection.lineCollection;

            if (tas) {
                for (int x = xFrom; x <= xTo; ++x) {
                    // Pixel-grid position of tile column x, relative to the clip's left edge.
                    // Tiles entirely left of the surface or starting past its right edge are
                    // skipped.
                    px = (int) (patternMatrix.TX + x * (double) patternWidth + 0.5) - patternBounds.X1;

                    if (px + pattern.Tile.Bounds.Width < 0 || px >= patternBounds.Width) {
                        continue;
                    }

                    int xPositionInPattern;
                    int xPositionInPatternBitmap;
                    int xByteCount;

                    // A tile starting left of the surface is copied from -px onward; one running
                    // past the right edge is cut to fit. Example: tile width 10 at px = -3 copies
                    // source columns 3 to 9 into columns 0 to 6; at px = 95 in a 100-wide surface,
                    // only 5 columns are copied.
                    if (px < 0) {
                        xPositionInPattern = -px;
                        xPositionInPatternBitmap = 0;
                        xByteCount = pattern.Tile.Bounds.Width + px;
                    } else {
                        xPositionInPattern = 0;
                        xPositionInPatternBitmap = px;
                        xByteCount = pattern.Tile.Bounds.Width;
                    }

                    if (xPositionInPatternBitmap + xByteCount > patternBounds.Width) {
                        xByteCount = patternBounds.Width - xPositionInPatternBitmap;
                    }

                    for (int y = yFrom; y <= yTo; ++y) {
                        py = (int) (patternMatrix.TY + y * (double) patternHeight + 0.5) - patternBounds.Y1;

                        if (py + pattern.Tile.Bounds.Height < 0 || py >= patternBounds.Height) {
                            continue;
                        }

                        int yPositionInPattern;
                        int yPositionInPatternBitmap;
                        int yByteCount;

                        if (py < 0) {
                            yPositionInPattern = -py;
                            yPositionInPatternBitmap = 0;
                            yByteCount = pattern.Tile.Bounds.Height - yPositionInPattern;
                        } else {
                            yPositionInPattern = 0;
                            yPositionInPatternBitmap = py;
                            yByteCount = pattern.Tile.Bounds.Height;
                        }

                        if (yPositionInPatternBitmap + yByteCount > patternBounds.Height) {
                            yByteCount = patternBounds.Height - yPositionInPatternBitmap;
                        }

                        patternManager.QuoteProcess(patternTile, xPositionInPattern, yPositionInPattern, xByteCount, yByteCount, xPositionInPatternBitmap, yPositionInPatternBitmap, null, 0);
                    }
                }
            } else {
                // General case: each tile origin (i·XStep, j·YStep) is transformed by
                // patternMatrix, shifted by dx and dy, rounded, and made relative to the clip
                // origin. The tile size here comes from the tile's managerInstance and
                // uriAvailable fields rather than its Bounds.
                double x, y;

                for (int i = xFrom; i <= xTo; ++i) {
                    for (int j = yFrom; j <= yTo; ++j) {
                        x = i * pattern.XStep;
                        y = j * pattern.YStep;

                        patternMatrix.TransformPoint(ref x, ref y);

                        px = (int) (x + dx + 0.5) - patternBounds.X1;

                        if (px + pattern.Tile.managerInstance < 0 || px >= patternBounds.Width) {
                            continue;
                        }

                        py = (int) (y + dy + 0.5) - patternBounds.Y1;

                        if (py + pattern.Tile.uriAvailable < 0 || py >= patternBounds.Height) {
                            continue;
                        }

                        int xPositionInPattern;
                        int xPositionInPatternBitmap;
                        int xByteCount;

                        if (px < 0) {
                            xPositionInPattern = -px;
                            xPositionInPatternBitmap = 0;
                            xByteCount = pattern.Tile.managerInstance + px;
                        } else {
                            xPositionInPattern = 0;
                            xPositionInPatternBitmap = px;
                            xByteCount = pattern.Tile.managerInstance;
                        }

                        if (xPositionInPatternBitmap + xByteCount > patternBounds.Width) {
                            xByteCount = patternBounds.Width - xPositionInPatternBitmap;
                        }

                        int yPositionInPattern;
                        int yPositionInPatternBitmap;
                        int yByteCount;

                        if (py < 0) {
                            yPositionInPattern = -py;
                            yPositionInPatternBitmap = 0;
                            yByteCount = pattern.Tile.uriAvailable - yPositionInPattern;
                        } else {
                            yPositionInPattern = 0;
                            yPositionInPatternBitmap = py;
                            yByteCount = pattern.Tile.uriAvailable;
                        }

                        if (yPositionInPatternBitmap + yByteCount > patternBounds.Height) {
                            yByteCount = patternBounds.Height - yPositionInPatternBitmap;
                        }

                        patternManager.QuoteProcess(patternTile, xPositionInPattern, yPositionInPattern, xByteCount, yByteCount, xPositionInPatternBitmap, yPositionInPatternBitmap, null, 0);
                    }
                }
            }

            // The clip mask receives the opacity as a rounded byte before the final copy, so the
            // pattern's opacity is applied through the mask. Without a mask, the copy is made at
            // full strength.
            if (colorMask != null) {
                colorMask.Adjust((byte) (255 * opacity + 0.5));
            }

            // The whole temporary surface lands at the clip rectangle's origin, with colorMask
            // limiting where it shows.
            this.QuoteProcess(patternSurface, 0, 0, patternSurface.managerInstance, patternSurface.uriAvailable, patternBounds.X1, patternBounds.Y1, colorMask, 0);
        }

        /// <summary>
        /// Works like SaveServer but measures the area from the surface origin: the pattern-space
        /// range is taken from the rectangle 0,0 to the clip's X2,Y2, and in the pixel-grid branch
        /// tile positions are not offset by the clip's X1 and Y1. The general branch still
        /// subtracts them, as SaveServer does.
        /// </summary>
        internal void SearchView(GraphicPattern pattern, double opacity)
        {
            ConfigSerializer state = this.stateStack.Peek();

            if (state.lineCollection.logPosition.Width == 0 || state.lineCollection.logPosition.Height == 0) {
                return;
            }

            BoundingBox patternBounds = state.lineCollection.logPosition;
            PdfRenderingSurface patternTile = pattern.Tile;

            PdfMatrix patternMatrix = new PdfMatrix(this.patternBaseMatrix);
            patternMatrix.Multiply(pattern.Matrix);

            bool tas = false;

            if (pattern.Bbox[0] == 0.0 && pattern.Bbox[1] == 0.0) {
                if (pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep) {
                    if (patternMatrix.IsScaled() || patternMatrix.Is90Rotated()) {
                        tas = true;
                    }
                }
            }

            double[] patternRectangle = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

            double patternWidth = patternRectangle[2] - patternRectangle[0];
            double patternHeight = patternRectangle[3] - patternRectangle[1];

            int patternIntegralWidth = (int) (patternWidth);
            int patternIntegralHeight = (int) (patternHeight);

            if (patternIntegralWidth == 0) {
                patternIntegralWidth = 1;
            }

            if (patternIntegralHeight == 0) {
                patternIntegralHeight = 1;
            }

            PdfMatrix invertedPatternMatrix = new PdfMatrix(patternMatrix);
            invertedPatternMatrix.Invert();

            // The mapped rectangle starts at 0,0 instead of the clip's X1,Y1, so the tile range
            // covers everything from the surface origin to the clip's far corner.
            double[] boundsRectangle = invertedPatternMatrix.TransformRectangle(0, 0, patternBounds.X2, patternBounds.Y2);

            int xFrom = (int) (System.Math.Floor((boundsRectangle[0] - pattern.Bbox[2]) / pattern.XStep));
            int xTo = (int) (System.Math.Ceiling((boundsRectangle[2] - pattern.Bbox[0]) / pattern.XStep));

            int yFrom = (int) (System.Math.Floor((boundsRectangle[1] - pattern.Bbox[3]) / pattern.YStep));
            int yTo = (int) (System.Math.Ceiling((boundsRectangle[3] - pattern.Bbox[1]) / pattern.YStep));

            if (tas) {
                int tmpX = (int) (patternMatrix.TX + 0.5);
                int tmpY = (int) (patternMatrix.TY + 0.5);

                int v1 = (patternBounds.X1 - tmpX) / patternIntegralWidth;

                if (patternBounds.X1 < tmpX) {
                    --v1;
                }

                if (v1 < xFrom) {
                    xFrom = v1;
                }

                int v2 = (patternBounds.X2 - tmpX) / patternIntegralWidth;

                if (patternBounds.X2 <= tmpX) {
                    --v2;
                }

                if (v2 > xTo) {
                    xTo = v2;
                }

                v1 = (patternBounds.Y1 - tmpY) / patternIntegralHeight;

                if (patternBounds.Y1 < tmpY) {
                    --v1;
                }

                if (v1 < yFrom) {
                    yFrom = v1;
                }

                v2 = (patternBounds.Y2 - tmpY) / patternIntegralHeight;

                if (patternBounds.Y2 <= tmpY) {
                    --v2;
                }

                if (v2 > yTo) {
                    yTo = v2;
                }
            }

            double dx = patternRectangle[0] - patternMatrix.TX;
            double dy = patternRectangle[1] - patternMatrix.TY;

            PdfRenderingSurface patternSurface = this.surface.CreateCompatibleSurface(0, 0, patternBounds.Width, patternBounds.Height);

            DirectoryCollection patternManager = new DirectoryCollection(patternSurface, this.rendererId, this.surfaceFormat, this.spanFiller.logPosition);

            if (pattern.ArgbFill != 0) {
                patternTile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            // The "- 0.0" leaves the value unchanged: px is the tile column's absolute pixel
            // position, not one relative to the clip origin.
            int px = (int) (patternMatrix.TX + xFrom * (double) patternWidth - 0.0 + 0.5);

            if (px > 0) {
                --xFrom;
            }
			
			int py = (int) (patternMatrix.TY + yFrom * (double) patternHeight - 0.0 + 0.5);

            if (py > 0) {
                --yFrom;
            }
			
			var colorMask = state.lineCollection.lineCollection;

            if (tas) {
                for (int x = xFrom; x <= xTo; ++x) {
                    // The tile's absolute position is tested against the clip's width, so in this
                    // branch tiles are placed as if the clip started at the surface origin.
                    px = (int) (patternMatrix.TX + x * (double) patternWidth - 0.0 + 0.5);

                    if (px + pattern.Tile.Bounds.Width < 0 || px >= patternBounds.Width) {
                        continue;
                    }

                    int xPositionInPattern;
                    int xPositionInPatternBitmap;
                    int xByteCount;

                    if (px < 0) {
                        xPositionInPattern = -px;
                        xPositionInPatternBitmap = 0;
                        xByteCount = pattern.Tile.Bounds.Width + px;
                    } else {
                        xPositionInPattern = 0;
                        xPositionInPatternBitmap = px;
                        xByteCount = pattern.Tile.Bounds.Width;
                    }

                    if (xPositionInPatternBitmap + xByteCount > patternBounds.Width) {
                        xByteCount = patternBounds.Width - xPositionInPatternBitmap;
                    }

                    for (int y = yFrom; y <= yTo; ++y) {
                        py = (int) (patternMatrix.TY + y * (double) patternHeight - 0.0 + 0.5);

                        if (py + pattern.Tile.Bounds.Height < 0 || py >= patternBounds.Height) {
                            continue;
                        }

                        int yPositionInPattern;
                        int yPositionInPatternBitmap;
                        int yByteCount;

                        if (py < 0) {
                            yPositionInPattern = -py;
                            yPositionInPatternBitmap = 0;
                            yByteCount = pattern.Tile.Bounds.Height - yPositionInPattern;
                        } else {
                            yPositionInPattern = 0;
                            yPositionInPatternBitmap = py;
                            yByteCount = pattern.Tile.Bounds.Height;
                        }

                        if (yPositionInPatternBitmap + yByteCount > patternBounds.Height) {
                            yByteCount = patternBounds.Height - yPositionInPatternBitmap;
                        }

                        patternManager.QuoteProcess(patternTile, xPositionInPattern, yPositionInPattern, xByteCount, yByteCount, xPositionInPatternBitmap, yPositionInPatternBitmap, null, 0);
                    }
                }
            } else {
                double x, y;

                for (int i = xFrom; i <= xTo; ++i) {
                    for (int j = yFrom; j <= yTo; ++j) {
                        x = i * pattern.XStep;
                        y = j * pattern.YStep;

                        patternMatrix.TransformPoint(ref x, ref y);

                        // Unlike the pixel-grid branch of this method, the general branch makes
                        // positions relative to the clip origin, exactly as SaveServer does.
                        px = (int) (x + dx + 0.5) - patternBounds.X1;

                        if (px + pattern.Tile.managerInstance < 0 || px >= patternBounds.Width) {
                            continue;
                        }

                        py = (int) (y + dy + 0.5) - patternBounds.Y1;

                        if (py + pattern.Tile.uriAvailable < 0 || py >= patternBounds.Height) {
                            continue;
                        }

                        int xPositionInPattern;
                        int xPositionInPatternBitmap;
                        int xByteCount;

                        if (px < 0) {
                            xPositionInPattern = -px;
                            xPositionInPatternBitmap = 0;
                            xByteCount = pattern.Tile.managerInstance + px;
                        } else {
                            xPositionInPattern = 0;
                            xPositionInPatternBitmap = px;
                            xByteCount = pattern.Tile.managerInstance;
                        }

                        if (xPositionInPatternBitmap + xByteCount > patternBounds.Width) {
                            xByteCount = patternBounds.Width - xPositionInPatternBitmap;
                        }

                        int yPositionInPattern;
                        int yPositionInPatternBitmap;
                        int yByteCount;

                        if (py < 0) {
                            yPositionInPattern = -py;
                            yPositionInPatternBitmap = 0;
                            yByteCount = pattern.Tile.uriAvailable - yPositionInPattern;
                        } else {
                            yPositionInPattern = 0;
                            yPositionInPatternBitmap = py;
                            yByteCount = pattern.Tile.uriAvailable;
                        }

                        if (yPositionInPatternBitmap + yByteCount > patternBounds.Height) {
                            yByteCount = patternBounds.Height - yPositionInPatternBitmap;
                        }

                        patternManager.QuoteProcess(patternTile, xPositionInPattern, yPositionInPattern, xByteCount, yByteCount, xPositionInPatternBitmap, yPositionInPatternBitmap, null, 0);
                    }
                }
            }

            if (colorMask != null) {
                colorMask.Adjust((byte) (255 * opacity + 0.5));
            }

            // Copied to the clip's origin under the opacity-adjusted mask, as in SaveServer.
            this.QuoteProcess(patternSurface, 0, 0, patternSurface.managerInstance, patternSurface.uriAvailable, patternBounds.X1, patternBounds.Y1, colorMask, 0);
        }
    }

    #endregion
}
