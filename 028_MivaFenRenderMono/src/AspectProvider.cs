/*
 * Draws paths, images and tiling patterns onto one rendering surface, and keeps a stack of
 * transparency states that hold the clip mask, clip bounds, group name and blend mode. Every path
 * draw goes through the same route: reset the shared path buffers, convert the path (flattening it
 * and, for fills, transforming it), hand it to the rasterizer bounded by the active clip box, then
 * let the scanline renderer paint a renderer taken from the target surface, using the blend
 * function and clip mask of the top state. Clipping methods run the same route but paint into a
 * mask surface and store it on the top state. Image methods choose a sampler from the scaling
 * options and call EditVector. Pattern methods blit tiles into a scratch surface owned by a second
 * AspectProvider and composite it back.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Represents a renderer for outputting transparency sessions to memory.
    /// </summary>
    internal class AspectProvider
    {
        /// <summary>
        /// Index passed to targetSurface.CleanDeployment to get the renderer every draw writes
        /// through; scratch providers for patterns receive the same index.
        /// </summary>
        private int renderingSurfaceIndex;
        /// <summary>
        /// Order value passed to OrderClient on the target surface, on every mask surface this
        /// class creates, and on the scratch providers for patterns.
        /// </summary>
        private int clientOrder;

        /// <summary>
        /// Gets or sets the rendering surface used to 
        /// render the transparency session to memory.
        /// </summary>
        internal object DeployPage { get; set; }

        /// <summary>
        /// Base transform times the matrix last given to JoinForm; path, clip and image drawing
        /// read it, pattern drawing does not.
        /// </summary>
        private PdfMatrix currentTransform;
        /// <summary>
        /// The bottom entry is pushed by the constructor and CleanDeployment never pops it, so the
        /// stack always holds at least one state and every Peek in this class has a state to read.
        /// </summary>
        private Stack<EditorSettings> transparencyStates;

        /// <summary>
        /// Returns the base transform set by RemoveCondition, not the concatenated
        /// currentTransform.
        /// </summary>
        internal PdfMatrix DetachToolbox
        {
            get
            {
                return baseTransform;
            }
        }

        /// <summary>
        /// Returns the surface given to the constructor.
        /// </summary>
        internal PdfRenderingSurface ExtractDeployment
        {
            get
            {
                return targetSurface;
            }
        }

        /// <summary>
        /// Indexed by (int)PdfBlendMode; each draw assigns the entry for the top state's blend mode
        /// to the renderer's lockInstance before painting.
        /// </summary>
        private PartitionSet[] blendFunctions;
        /// <summary>
        /// One settings object is shared by every draw, so each draw sets lastHandler and urlToken
        /// itself; a value left from an earlier draw would otherwise be reused.
        /// </summary>
        private ConnectionSettings renderSettings;
        private MenuItemFactory maskReader;
        /// <summary>
        /// These three buffers are shared by all path, clip and image draws and are reset with
        /// RebuildTreeNode at the start of each draw, so one provider handles one draw at a time.
        /// </summary>
        private WindowSite pathStorage;
        private EditorInvoker pathAdapter;
        private ActionType flattenStorage;
        private ClientOptions transformStorage;
        private NodeProvider pathConverter;
        /// <summary>
        /// Reads paths through pathAdapter, which wraps pathStorage; ExtractDeployment on it is
        /// called together with the buffer resets before each new path.
        /// </summary>
        private BookmarkConverter rasterizer;
        /// <summary>
        /// Built from the caller's lookup table; pattern drawing passes its activeNode to the
        /// scratch provider's constructor.
        /// </summary>
        private MenuList scanlineRenderer;
        /// <summary>
        /// Pool that mask surfaces are taken from in EditMemory and returned to in CleanDeployment.
        /// </summary>
        private ClientInvoker maskPool;

        /// <summary>
        /// Creates transparency session renderer that renders
        /// to the specified RenderingSurface instance.
        /// </summary>
        /// <param name="surface">
        /// The RenderingSurface that the transparency session
        /// should be rendered to.
        /// </param>
        /// <param name="renderingSurfaceIndex">Index of the rendering surface.</param>
        /// <param name="clientOrder">Order value applied to the created surfaces.</param>
        /// <param name="lookupTable">Lookup table passed to the scanline renderer.</param>
        internal AspectProvider(
            PdfRenderingSurface surface,
            int renderingSurfaceIndex,
            int clientOrder,
            int[] lookupTable)
        {
            targetSurface = surface;
            this.renderingSurfaceIndex = renderingSurfaceIndex;
            this.clientOrder = clientOrder;

            // All three transforms start as a fresh PdfMatrix; currentTransform only changes when
            // JoinForm runs.
            currentTransform = new PdfMatrix();
            baseTransform = new PdfMatrix();
            baseDisplayTransform = new PdfMatrix();

            renderSettings = new ConnectionSettings();
            pathStorage = new WindowSite();
            pathAdapter = new EditorInvoker(pathStorage);
            flattenStorage = new ActionType();
            transformStorage = new ClientOptions();

            // The converter gets a fixed 1 and writes into flattenStorage; each draw later
            // overrides its factor with IncreasePartition.
            pathConverter = new NodeProvider(1, flattenStorage);
            rasterizer = new BookmarkConverter(pathAdapter);
            scanlineRenderer = new MenuList(lookupTable);
            maskReader = new MenuItemFactory();
            maskPool = new ClientInvoker();

            transparencyStates = new Stack<EditorSettings>();

            // The target surface gets the same order value that later mask surfaces receive.
            surface.OrderClient(clientOrder);

            // The base clip state covers the whole surface: both its currentWrapper and its
            // activeNode start as the surface bounds, and it has no mask.
            var wrapper = new WindowLoader();
            wrapper.currentWrapper = new BoundingBox(surface.Bounds);
            wrapper.activeNode = new BoundingBox(surface.Bounds);

            var session = new EditorSettings();
            session.sessionEnabled = wrapper;

            // This base state is the one CleanDeployment always leaves on the stack.
            transparencyStates.Push(session);

            // Sixteen slots, one for each blend mode filled below.
            blendFunctions = new PartitionSet[16];
            blendFunctions[(int)PdfBlendMode.Normal] = new DockingPaneScope(); 
            blendFunctions[(int)PdfBlendMode.Multiply] = new DirectoryStream();
            blendFunctions[(int)PdfBlendMode.Screen] = new EmulatorStack();
            blendFunctions[(int)PdfBlendMode.Overlay] = new ReferenceType();
            blendFunctions[(int)PdfBlendMode.Darken] = new ToolbarCollection();
            blendFunctions[(int)PdfBlendMode.Lighten] = new DirectoryScope();
            blendFunctions[(int)PdfBlendMode.ColorDodge] = new ReferenceAttribute();
            blendFunctions[(int)PdfBlendMode.ColorBurn] = new ActionQueue();
            blendFunctions[(int)PdfBlendMode.HardLight] = new ConfigAttribute();
            blendFunctions[(int)PdfBlendMode.SoftLight] = new ContextType();
            blendFunctions[(int)PdfBlendMode.Difference] = new MemoryService();
            blendFunctions[(int)PdfBlendMode.Exclusion] = new CommandHelper();
            blendFunctions[(int)PdfBlendMode.Hue] = new ToolboxLayout();
            // Saturation, Color and Luminosity are given new instances of the same
            // DockingPaneScope type used for Normal.
            blendFunctions[(int)PdfBlendMode.Saturation] = new DockingPaneScope();
            blendFunctions[(int)PdfBlendMode.Color] = new DockingPaneScope();
            blendFunctions[(int)PdfBlendMode.Luminosity] = new DockingPaneScope();
        }

        /// <summary>
        /// Gets an instance of the IMaskRenderingSurface class that represents
        /// the current clipping mask.
        /// </summary>
        /// <returns>
        /// An instance of the IMaskRenderingSurface class that represents
        /// the current clipping mask. May be null if no clipping mask is set.
        /// </returns>
        internal IMaskRenderingSurface CheckPath()
        {
            // Reads the mask of the top state's clip wrapper; EditMemory, CopyVector and
            // ChangeDatabase are the calls in this class that replace it.
            return transparencyStates.Peek().sessionEnabled.sessionEnabled;
        }

        private PdfMatrix baseTransform;

        /// <summary>
        /// Updates the current transformation matrix.
        /// </summary>
        /// <param name="matrix">
        /// An instance of the PdfMatrix class that specifies the 
        /// new transformation matrix that should be concatenated 
        /// to the base transformation matrix.
        /// </param>
        internal void JoinForm(PdfMatrix matrix)
        {
            // Starts again from the base transform on every call, so successive calls replace each
            // other rather than accumulate; after RemoveCondition the base change reaches
            // currentTransform only on the next call here.
            currentTransform.UpdateFrom(baseTransform);
            currentTransform.Multiply(matrix);
        }

        /// <summary>
        /// Sets the base transformation matrix.
        /// </summary>
        /// <param name="matrix">
        /// An instance of the PdfMatrix class that specifies
        /// the new base transformation matrix.
        /// </param>
        internal void RemoveCondition(PdfMatrix matrix)
        {
            // Stores a new PdfMatrix built from the argument; currentTransform keeps its old value
            // until JoinForm runs again.
            baseTransform = new PdfMatrix(matrix);
        }

        private PdfMatrix baseDisplayTransform;

        /// <summary>
        /// Sets the base display transformation matrix.
        /// </summary>
        /// <param name="matrix">
        /// An instance of the PdfMatrix class that specifies
        /// the new base display transformation matrix.
        /// </param>
        internal void UpdateQueue(PdfMatrix matrix)
        {
            // Only the pattern methods read this matrix, as the start of the tile transform.
            baseDisplayTransform = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Gets the bounding box of the current clipping mask.
        /// </summary>
        internal void BatchBuildCommand(ref int left, ref int top, ref int width, ref int height)
        {
            // Reports activeNode of the top state's clip wrapper, the same box used to limit
            // rasterizing; on the base state it equals the surface bounds.
            EditorSettings saveState = transparencyStates.Peek();

            left = saveState.sessionEnabled.activeNode.X1;
            top = saveState.sessionEnabled.activeNode.Y1;
            width = saveState.sessionEnabled.activeNode.Width;
            height = saveState.sessionEnabled.activeNode.Height;
        }

        private PdfRenderingSurface targetSurface;

        /// <summary>
        /// Cleans the output surface with the specified color.
        /// </summary>
        /// <param name="red">Red intensity.</param>
        /// <param name="green">Green intensity.</param>
        /// <param name="blue">Blue intensity.</param>
        /// <param name="alpha">Alpha level.</param>
        internal void DetachStore(byte red, byte green, byte blue, byte alpha)
        {
            // Clears the whole target surface; clip masks and blend mode are not consulted.
            targetSurface.Clear(red, green, blue, alpha);
        }

        /// <summary>
        /// Pushes and activates a new transparency group.
        /// </summary>
        /// <param name="group">
        /// Identifier of the new transparency group to push.
        /// </param>
        internal void QuoteMenuItem(string group)
        {
            // The new state is built from the current top, so it starts with the same clip wrapper
            // and blend mode, and is tagged with the group name that CleanDeployment searches for.
            EditorSettings currentState = new EditorSettings(transparencyStates.Peek());
            currentState.activeNode = group;

            transparencyStates.Push(currentState);
        }

        /// <summary>
        /// Sets the current blending mode.
        /// </summary>
        /// <param name="mode">
        /// The blending mode to be set.
        /// </param>
        internal void LoadDeployment(PdfBlendMode mode)
        {
            // Only the top state changes, so popping a group with CleanDeployment brings back the
            // mode that was in force before it.
            transparencyStates.Peek().syncObjectID = mode;
        }

        /// <summary>
        /// Gets the current blending mode.
        /// </summary>
        /// <returns>
        /// Current blending mode.
        /// </returns>
        internal PdfBlendMode DisconnectXmlFile()
        {
            return transparencyStates.Peek().syncObjectID;
        }

        /// <summary>
        /// Cleans up specified transparency session and switches 
        /// to the previous transparency session.
        /// </summary>
        internal void CleanDeployment(string group)
        {
            // With only the base state left nothing is popped, so extra calls are harmless.
            if (transparencyStates.Count > 1)
            {
                EditorSettings currentState;

                // Pops until a state tagged with the group is removed; if no state carries that
                // name, every state above the base is popped.
                if (group != null)
                {
                    currentState = transparencyStates.Pop();

                    // Strings are compared by value here, so a different string instance with the
                    // same text still matches.
                    while (currentState.activeNode != group
                        && transparencyStates.Count > 1)
                    {
                        currentState = transparencyStates.Pop();
                    }
                }
                else
                {
                    currentState = transparencyStates.Pop();
                }

                // Only the last popped state is checked; its wrapper's syncObjectID is the surface
                // to release.
                if (currentState.sessionEnabled.syncObjectID != null)
                {
                    // The surface is released only when the new top does not use the same one, so
                    // a surface still referenced by the remaining state stays alive.
                    if (transparencyStates.Count == 1
                        || currentState.sessionEnabled.syncObjectID != transparencyStates.Peek().sessionEnabled.syncObjectID)
                    {
                        (currentState.sessionEnabled.syncObjectID as PdfRenderingSurface).Clear(0); // transparent black

                        // The released surface is first cleared to zero and then handed back to
                        // maskPool, where EditMemory can reuse it.
                        maskPool.DetachPage(currentState.sessionEnabled.syncObjectID);
                    }
                }
            }
        }

        /// <summary>
        /// Strokes the specified path with the specified color.
        /// </summary>
        /// <param name="path">The path that should be stroked.</param>
        /// <param name="strokeContext">The values to use while stroking the path.</param>
        /// <param name="antiAlias">Whether the edges are smoothed.</param>
        /// <param name="color">Red, green, blue and alpha components of the color.</param>
        internal void UnregisterView(GraphicPath path, StrokeContext strokeContext, bool antiAlias, byte[] color)
        {
            // Resets the shared buffers and the rasterizer so no segments from the previous draw
            // leak into this path.
            pathStorage.RebuildTreeNode();
            flattenStorage.RebuildTreeNode();
            transformStorage.RebuildTreeNode();
            rasterizer.ExtractDeployment();

            // The flattening factor is the transform's Expansion with a floor of 1; for example a
            // matrix expanding by 0.25 still flattens with 1, while one expanding by 3 flattens
            // with 3.
            double factor = currentTransform.Expansion;

            if (factor < 1.0)
                factor = 1.0;

            // flatten the path if needed
            pathConverter.IncreasePartition(factor);
            // For strokes the path is converted without a transform; currentTransform is passed to
            // SavePane below, which builds the outline.
            pathConverter.JoinForm(path, false, transformStorage);

            EditorSettings currentState = transparencyStates.Peek();

            // The rasterizer receives the active clip box of the top state, the same box every
            // path draw uses unless EditMemory asks to ignore bounds.
            rasterizer.CheckPath(
                currentState.sessionEnabled.activeNode.X1, currentState.sessionEnabled.activeNode.Y1,
                currentState.sessionEnabled.activeNode.X2, currentState.sessionEnabled.activeNode.Y2);
            // SavePane turns the path into a stroke outline with the given context and transform
            // and returns a scale that goes to the scanline renderer; antiAlias is passed here
            // rather than through renderSettings.
            double scale = rasterizer.SavePane(pathConverter, strokeContext, currentTransform, 1, false, antiAlias);

            // fill the path
            int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

            // The color bytes are packed as alpha, red, green, blue from high to low, so {255, 0,
            // 0, 128} gives 0x80FF0000; alpha of 128 or more sets the sign bit of the int. The
            // renderer for this draw then comes from the target surface by index.
            TreeNodeProvider surface = targetSurface.CleanDeployment(renderingSurfaceIndex);
            // lastHandler gets whatever the renderer's SplitWindow returns for the packed color.
            renderSettings.lastHandler = surface.SplitWindow(argb);
            // The blend function follows the top state's mode, set by LoadDeployment.
            surface.lockInstance = blendFunctions[(int)currentState.syncObjectID];

            // When a clip mask exists, maskReader is loaded with it and the clip box and becomes
            // urlToken; otherwise urlToken is set to null so a mask from an earlier draw is not
            // applied.
            if (currentState.sessionEnabled.sessionEnabled != null)
            {
                maskReader.ExitBookmark(currentState.sessionEnabled.sessionEnabled,
                    currentState.sessionEnabled.activeNode.X1, currentState.sessionEnabled.activeNode.Y1,
                    currentState.sessionEnabled.activeNode.Width, currentState.sessionEnabled.activeNode.Height);

                renderSettings.urlToken = maskReader;
            }
            else
            {
                renderSettings.urlToken = null;
            }

            // Paints the rasterized outline; the false flag and scale are the same for every
            // stroke.
            scanlineRenderer.UpdateDrive(rasterizer, renderSettings, surface, false, scale);
        }

        /// <summary>
        /// Fills the specified path with the specified color.
        /// </summary>
        /// <param name="path">The path that should be filled.</param>
        /// <param name="fillMode">The fill rule to use.</param>
        /// <param name="antiAlias">Whether the edges are smoothed.</param>
        /// <param name="color">Red, green, blue and alpha components of the color.</param>
        internal void DisableAddin(GraphicPath path, PdfFillMode fillMode, bool antiAlias, byte[] color)
        {
            // Same buffer and rasterizer reset as for strokes.
            pathStorage.RebuildTreeNode();
            flattenStorage.RebuildTreeNode();
            transformStorage.RebuildTreeNode();
            rasterizer.ExtractDeployment();

            // Fills always flatten with factor 1.
            pathConverter.IncreasePartition(1);
            // Unlike strokes, fills are converted through currentTransform here, so the rasterizer
            // receives device coordinates.
            pathConverter.CheckPath(path, currentTransform, true, transformStorage);

            EditorSettings currentState = transparencyStates.Peek();

            rasterizer.CheckPath(currentState.sessionEnabled.activeNode.X1, currentState.sessionEnabled.activeNode.Y1,
                currentState.sessionEnabled.activeNode.X2, currentState.sessionEnabled.activeNode.Y2);
            // Feeds the converted path to the rasterizer; the fill rule is applied through
            // DetachToolbox on the next line.
            rasterizer.DisconnectXmlFile(pathConverter, 0);

            rasterizer.DetachToolbox = fillMode;

            // Same byte packing as in UnregisterView: color[3] high, then color[0], color[1],
            // color[2].
            int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

            TreeNodeProvider surface = targetSurface.CleanDeployment(renderingSurfaceIndex);

            renderSettings.lastHandler = surface.SplitWindow(argb);
            // Anti-aliasing for fills goes through renderSettings.containerAvailable.
            renderSettings.containerAvailable = antiAlias;

            // Blend function and mask handling below match UnregisterView.
            surface.lockInstance = blendFunctions[(int)currentState.syncObjectID];

            if (currentState.sessionEnabled.sessionEnabled != null)
            {
                maskReader.ExitBookmark(currentState.sessionEnabled.sessionEnabled,
                    currentState.sessionEnabled.activeNode.X1, currentState.sessionEnabled.activeNode.Y1,
                    currentState.sessionEnabled.activeNode.Width, currentState.sessionEnabled.activeNode.Height);

                renderSettings.urlToken = maskReader;
            }
            else
            {
                renderSettings.urlToken = null;
            }

            // Fills always paint with scale 1.
            scanlineRenderer.UpdateDrive(rasterizer, renderSettings, surface, false, 1);

            // Cleared after painting because renderSettings is shared and UnregisterView never
            // sets this flag, so a stroke after a fill would otherwise pick it up.
            renderSettings.containerAvailable = false;
        }

        /// <summary>
        /// Intersects the current clipping mask with the specified path.
        /// </summary>
        /// <param name="path">The path that defines the clipping area.</param>
        /// <param name="strokeContext">The values to use while stroking the path, or null to fill it.</param>
        /// <param name="fillMode">The fill rule to use when the path is filled.</param>
        /// <param name="ignoreBounds">Whether the current clipping bounds may be ignored.</param>
        internal void EditMemory(GraphicPath path, StrokeContext strokeContext, PdfFillMode fillMode, bool ignoreBounds)
        {
            // Same reset as the drawing methods; clipping reuses the shared path pipeline.
            pathStorage.RebuildTreeNode();
            flattenStorage.RebuildTreeNode();
            transformStorage.RebuildTreeNode();
            rasterizer.ExtractDeployment();

            pathConverter.IncreasePartition(1);

            // A stroked clip path is converted with a fresh PdfMatrix and transformed later by
            // SavePane; a filled one is transformed during conversion, as in DisableAddin.
            if (strokeContext != null)
            {
                pathConverter.CheckPath(path, new PdfMatrix(), false, transformStorage);
            }
            else
            {
                pathConverter.CheckPath(path, currentTransform, true, transformStorage);
            }

            EditorSettings currentState = transparencyStates.Peek();
            // Only when the wrapper's lockInstance flag and ignoreBounds are both true is the clip
            // box dropped; the rasterizer then gets ±999999, which stands for an unbounded area.
            if (currentState.sessionEnabled.lockInstance && ignoreBounds)
            {
                rasterizer.CheckPath(-999999, -999999, 999999, 999999);
            }
            else
            {
                rasterizer.CheckPath(currentState.sessionEnabled.activeNode.X1, currentState.sessionEnabled.activeNode.Y1,
                    currentState.sessionEnabled.activeNode.X2, currentState.sessionEnabled.activeNode.Y2);
            }

            // Scale handed to the scanline renderer; stays 1 for filled clip paths.
            double skewFactor = 1;
            IMaskRenderingSurface currentClip;
            BoundingBox effectiveRange;

            if (strokeContext != null)
            {
                // The stroke factor is M11, falling back to M12 when M11 is below 0.0001, as with
                // a 90° rotation where M11 is 0 and M12 holds the scale.
                double factor = currentTransform.M11;
                if (factor < 0.0001)
                    factor = currentTransform.M12;

                skewFactor = rasterizer.SavePane(pathConverter, strokeContext, currentTransform, factor, false, false);
            }
            else
            {
                // Filled clips use the fill rule, as in DisableAddin.
                rasterizer.DisconnectXmlFile(pathConverter, 0);
                rasterizer.DetachToolbox = fillMode;
            }

            currentClip = null;
            // When the rasterizer's wrapperID reports UnregisterAddin, its reported extent becomes
            // the mask range, with one added to the two maxima: values 10, 20, 49, 59 give a box
            // from (10, 20) to (50, 60), 40 by 40. Otherwise the range is a default BoundingBox.
            effectiveRange = rasterizer.wrapperID.UnregisterAddin ? new BoundingBox(rasterizer.wrapperID.firstTimer,
                    rasterizer.wrapperID.lockInstance, rasterizer.wrapperID.firstWrapper + 1, rasterizer.wrapperID.containerAvailable + 1)
                : new BoundingBox();

            // Unless bounds are ignored, only the right and bottom edges are clamped to the active
            // clip box; the left and top already come from the rasterizer, which was bounded
            // above.
            if (!currentState.sessionEnabled.lockInstance || !ignoreBounds)
            {
                if (effectiveRange.X2 > currentState.sessionEnabled.activeNode.X2)
                    effectiveRange.X2 = currentState.sessionEnabled.activeNode.X2;

                if (effectiveRange.Y2 > currentState.sessionEnabled.activeNode.Y2)
                    effectiveRange.Y2 = currentState.sessionEnabled.activeNode.Y2;
            }

            // An empty range leaves currentClip null, and that null is still stored on the state
            // below.
            if (effectiveRange.X2 > effectiveRange.X1 && effectiveRange.Y2 > effectiveRange.Y1)
            {
                // A pooled mask surface of the needed size is reused when maskPool has one.
                currentClip = maskPool.UpdateDrive(effectiveRange.Width, effectiveRange.Height);
                if (currentClip == null)
                {
                    // Otherwise a new surface is created from the target at the range's position
                    // and size and given the same order value as the target.
                    currentClip = (IMaskRenderingSurface)targetSurface.UpdateQueue(
                        effectiveRange.X1, effectiveRange.Y1, effectiveRange.Width, effectiveRange.Height);

                    (currentClip as PdfRenderingSurface).OrderClient(clientOrder);
                }
                else
                {
                    // A reused mask keeps its size but is moved to the new range.
                    currentClip.MaskBounds.X1 = effectiveRange.X1;
                    currentClip.MaskBounds.Y1 = effectiveRange.Y1;

                    currentClip.MaskBounds.X2 = effectiveRange.X2;
                    currentClip.MaskBounds.Y2 = effectiveRange.Y2;
                }

                // The clip path is painted into the mask through the mask's own renderer rather
                // than into the target.
                TreeNodeProvider surface = currentClip.GetMaskRenderer() as TreeNodeProvider;

                // The old mask is passed as urlToken so the new mask is drawn only where the old
                // one allows, giving the intersection; when bounds are ignored the old mask is
                // left out.
                if (currentState.sessionEnabled.sessionEnabled != null)
                {
                    if (!currentState.sessionEnabled.lockInstance || !ignoreBounds)
                    {
                        maskReader.ExitBookmark(currentState.sessionEnabled.sessionEnabled,
                            currentState.sessionEnabled.activeNode.X1, currentState.sessionEnabled.activeNode.Y1,
                            currentState.sessionEnabled.activeNode.Width, currentState.sessionEnabled.activeNode.Height);

                        renderSettings.urlToken = maskReader;
                    }
                    else
                    {
                        renderSettings.urlToken = null;
                    }
                }
                else
                {
                    renderSettings.urlToken = null;
                }

                // No blend function is set on this renderer; only the settings and the scale
                // chosen above apply.
                scanlineRenderer.UpdateDrive(rasterizer, renderSettings, surface, false, skewFactor);
            }

            // Stores the new mask, its range and the ignoreBounds flag on the top state's wrapper,
            // replacing the previous clip for the remaining draws of this state.
            currentState.sessionEnabled.QuoteAspect(currentClip, effectiveRange, ignoreBounds);
        }

        /// <summary>
        /// Intersects the top state's clip with a rectangle and stores the result, without
        /// rasterizing anything.
        /// </summary>
        internal void CopyVector(int left, int top, int width, int height)
        {
            EditorSettings currentState = transparencyStates.Peek();

            // Width and height become the right and bottom edges, so (10, 20, 30, 40) gives a box
            // from (10, 20) to (40, 60).
            BoundingBox bounds = new BoundingBox(left, top,
                left + width, top + height);

            // Limited to the current clip box, so the clip can only shrink.
            bounds = BoundingBox.Intersect(bounds, currentState.sessionEnabled.activeNode);

            IMaskRenderingSurface currentClip = null;

            // With no surface in syncObjectID the new clip has a null mask and only the box
            // narrows it.
            if (currentState.sessionEnabled.syncObjectID != null)
            {
                currentClip = currentState.sessionEnabled.syncObjectID.Extract(bounds);
            }

            // false is passed where EditMemory passes ignoreBounds.
            currentState.sessionEnabled.QuoteAspect(currentClip, bounds, false);
        }

        /// <summary>
        /// Replaces the top state's mask through its wrapper's ExitBookmark; bounds are not changed
        /// here.
        /// </summary>
        internal void ChangeDatabase(IMaskRenderingSurface mask)
        {
            transparencyStates.Peek().sessionEnabled.ExitBookmark(mask);
        }

        /// <summary>
        /// Shared back end of every image method: sets up sample transforms, rasterizes the
        /// transformed unit square and paints it with imageSampler, with maskSampler as an optional
        /// second source.
        /// </summary>
        internal void EditVector(
            PartitionStack imageSampler,
            PartitionStack maskSampler,
            bool antiAlias
            )
        {
            // Combines the current transform with a scale by 1/width and 1/height of the sample
            // source, then inverts it, and gives the result to the sampler through FileInvoker;
            // the image is treated as filling the unit square that currentTransform maps to the
            // device.
            PdfMatrix shading = new PdfMatrix(currentTransform);
            shading.Multiply(PdfMatrix.ScaledMatrix(1.0 / imageSampler.CopyVector.Width, 1.0 / imageSampler.CopyVector.Height));
            shading.Invert();
            imageSampler.EditMemory = new FileInvoker(shading);

            // The mask sampler gets its own matrix from its own size, so mask and image may differ
            // in resolution; DisableAddin is then called on it.
            if (maskSampler != null)
            {
                PdfMatrix transform = new PdfMatrix(currentTransform);
                transform.Multiply(PdfMatrix.ScaledMatrix(1.0 / maskSampler.CopyVector.Width, 1.0 / maskSampler.CopyVector.Height));
                transform.Invert();
                maskSampler.EditMemory = new FileInvoker(transform);
                maskSampler.DisableAddin();
            }

            GraphicPath unitRectangle;
            EditorSettings currentState;

            // The shared path buffers are reset before the unit square is built, as in the path
            // methods.
            pathStorage.RebuildTreeNode();
            flattenStorage.RebuildTreeNode();
            transformStorage.RebuildTreeNode();
            rasterizer.ExtractDeployment();

            pathConverter.IncreasePartition(1);

            // just need to add rectangle  
            unitRectangle = new DatabaseType(new double[] { 0, 0, 1, 1 });

            // The unit square {0, 0, 1, 1} is converted through currentTransform, so the
            // rasterizer covers exactly the device area of the image.
            pathConverter.CheckPath(unitRectangle, currentTransform, false, transformStorage);

            currentState = transparencyStates.Peek();

            {
                // The covered area is limited to the active clip box, and the fill uses rule 0
                // passed to DisconnectXmlFile.
                rasterizer.CheckPath(currentState.sessionEnabled.activeNode.X1, currentState.sessionEnabled.activeNode.Y1,
                    currentState.sessionEnabled.activeNode.X2, currentState.sessionEnabled.activeNode.Y2);
                rasterizer.DisconnectXmlFile(pathConverter, 0);
            }

            TreeNodeProvider surface = targetSurface.CleanDeployment(renderingSurfaceIndex);
            // The color handed to SplitWindow is 0 because the sampler supplies the pixels.
            renderSettings.lastHandler = surface.SplitWindow(0);
            // Blend function and mask follow the top state, as in the path methods.
            surface.lockInstance = blendFunctions[(int)currentState.syncObjectID];

            if (currentState.sessionEnabled.sessionEnabled != null)
            {
                maskReader.ExitBookmark(currentState.sessionEnabled.sessionEnabled,
                    currentState.sessionEnabled.activeNode.X1, currentState.sessionEnabled.activeNode.Y1,
                    currentState.sessionEnabled.activeNode.Width, currentState.sessionEnabled.activeNode.Height);

                renderSettings.urlToken = maskReader;
            }
            else
            {
                renderSettings.urlToken = null;
            }

            // Only for a 1×1 target and a FormStack sampler: the first strip of the image is
            // replaced by its average color before painting.
            if (targetSurface.Width == 1)
            {
                if (targetSurface.Height == 1 && imageSampler is FormStack)
                {
                    byte[] rgb = ((PdfImageStream)imageSampler.CopyVector.ImageStream).Strips[0];
                    int argb0 = 0, argb1 = 0, argb2 = 0;

                    // Sums each channel over the strip's RGB triples.
                    for (int i = 0; i < rgb.Length; i += 3)
                    {
                        argb0 += rgb[i];
                        argb1 += rgb[i + 1];
                        argb2 += rgb[i + 2];
                    }

                    // Integer division gives the mean; a strip {10, 20, 30, 30, 40, 50} gives 20,
                    // 30, 40.
                    argb0 /= rgb.Length / 3;
                    argb1 /= rgb.Length / 3;
                    argb2 /= rgb.Length / 3;

                    // Writes the mean back into every pixel of the strip, so the image data is
                    // changed in place.
                    for (int i = 0; i < rgb.Length; i += 3)
                    {
                        rgb[i] = (byte)argb0;
                        rgb[i + 1] = (byte)argb1;
                        rgb[i + 2] = (byte)argb2;
                    }
                }
            }

            // Anti-aliasing is passed through the shared settings and reset after painting, as in
            // DisableAddin.
            renderSettings.containerAvailable = antiAlias;
            scanlineRenderer.DetachPage(rasterizer, renderSettings, surface, imageSampler);
            renderSettings.containerAvailable = false;
        }

        /// <summary>
        /// Returns the device-space size of the unit square transformed
        /// by the current transformation matrix.
        /// </summary>
        /// <param name="width">Length of the transformed horizontal edge.</param>
        /// <param name="height">Length of the transformed vertical edge.</param>
        private void SavePane(out int width, out int height)
        {
            // Maps three corners of the unit square through currentTransform and measures two
            // edges, so rotation and shear are accounted for.
            double left, top, right, bottom;

            currentTransform.TransformPoint(0, 0, out left, out top);
            currentTransform.TransformPoint(1, 0, out right, out bottom);

            double right1, top1;
            currentTransform.TransformPoint(1, 1, out right1, out top1);

            // Edge lengths are rounded to the nearest integer; a transform scaling x by 100 and y
            // by 50 gives 100 and 50.
            width = (int)(Math.Sqrt((right - left) * (right - left) + (bottom - top) * (bottom - top)) + 0.5);
            height = (int)(Math.Sqrt((right1 - right) * (right1 - right) + (top1 - bottom) * (top1 - bottom)) + 0.5);
        }

        /// <summary>
        /// Draws a sampled image that is defined by the script stream.
        /// </summary>
        /// <param name="image">An instance of the PdfVisualImage class that describes the image to draw.</param>
        /// <param name="transparency">Transparency value to use.</param>
        /// <param name="antiAlias">Whether the edges are smoothed.</param>
        /// <param name="options">Image scaling options.</param>
        internal void IncreaseAddin(PdfVisualImage image, double transparency, bool antiAlias, PdfRendererImageOptions options)
        {
            int width, height;

            // Device size of the image, compared below with its pixel size.
            SavePane(out width, out height);

            PartitionStack actualMask = null;
            PdfRendererImageScalingMode mode;

            // Downscaling mode is used only when the image has at least as many pixels as the
            // device area in both directions; a 200×100 image drawn at 100×50 downscales, one
            // drawn at 300×50 upscales.
            if (width <= image.Width && height <= image.Height)
            {
                mode = options.OpaqueImageDownscalingMode;
            }
            else
            {
                mode = options.OpaqueImageUpscalingMode;
            }

            // Transparency in 0..1 becomes a byte rounded to nearest, so 0.5 gives 128 (127.5 +
            // 0.5).
            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    {
                        actualMask = new PathSettings(image, null, (byte)(transparency * 255 + 0.5));
                        break;
                    }

                case PdfRendererImageScalingMode.Bilinear:
                    {
                        actualMask = new FormStack( image, null, (byte)(transparency * 255 + 0.5));
                        break;
                    }

                case PdfRendererImageScalingMode.Bicubic:
                    {
                        // The bicubic choice builds an ActionAttribute set up with a new
                        // TextFileList and passes it to the sampler.
                        ActionAttribute rfilter = new ActionAttribute();
                        rfilter.UncheckDatabase(new TextFileList(), true);

                        actualMask = new Pane(image, null, rfilter, (byte)(transparency * 255 + 0.5));
                        break;
                    }
            }

            // No separate mask sampler is used for plain images.
            EditVector(actualMask, null, antiAlias);
        }

        /// <summary>
        /// Draws a masked sampled image that is defined by the script stream.
        /// </summary>
        internal void ShowMenu(PdfVisualImage image, double transparency, bool antiAlias, PdfRendererImageOptions options)
        {
            int width, height;

            SavePane(out width, out height);

            PartitionStack actualMask = null;
            PartitionStack secondaryMask = null; // for transparent

            // hard mask
            if (image.Mask != null)
            {
                // Only 1-bit and 8-bit masks are handled; any other depth leaves secondaryMask
                // null and the image is drawn without it.
                switch (image.Mask.BitsPerComponent)
                {
                    case 1:

                        // 1-bit mask samples are looked up in this fixed palette.
                        byte[] palette = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
                        // The filtered sampler is used when the mask is downscaled or the mask
                        // asks for interpolation; otherwise the unfiltered one.
                        if ((width <= image.Mask.Width && height <= image.Mask.Height) || image.Mask.Interpolate)
                        {
                            ActionAttribute rfilter = new ActionAttribute();
                            rfilter.UncheckDatabase(new TextFileList(), true);

                            secondaryMask = new AssistantResolver(image.Mask, null, rfilter, palette, (byte)(transparency * 255 + 0.5));
                        }
                        else
                        {
                            secondaryMask = new BuilderInfo(image.Mask, null, palette, (byte)(transparency * 255 + 0.5));
                        }
                        break;
                    // 8-bit masks follow the same filtered-or-unfiltered choice without a palette.
                    case 8:
                        if ((width <= image.Mask.Width && height <= image.Mask.Height) || image.Mask.Interpolate)
                        {
                            ActionAttribute rfilter = new ActionAttribute();
                            rfilter.UncheckDatabase(new TextFileList(), true);

                            secondaryMask = new CommandProvider(image.Mask, null, rfilter, (byte)(transparency * 255 + 0.5));
                        }
                        else
                        {
                            secondaryMask = new EmulatorStream(image.Mask, null, (byte)(transparency * 255 + 0.5));
                        }
                        break;
                }
            }

            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;

            // The image's own size, not the mask's, picks between the transparent-image scaling
            // modes.
            if (width <= image.Width && height <= image.Height)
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
                    {
                        // The nearest-neighbour sampler is built without secondaryMask, while the
                        // other two receive it; EditVector still gets secondaryMask as its mask
                        // sampler in every case.
                        actualMask = new ServerStream(image, null, (byte)(transparency * 255 + 0.5));
                        break;
                    }

                case PdfRendererImageScalingMode.Bilinear:
                    {
                        actualMask = new WindowOptions(image, null, (byte)(transparency * 255 + 0.5), secondaryMask);
                        break;
                    }

                case PdfRendererImageScalingMode.Bicubic:
                    {
                        ActionAttribute rfilter = new ActionAttribute();
                        rfilter.UncheckDatabase(new TextFileList(), true);

                        actualMask = new FormOptions(image, null, rfilter, (byte)(transparency * 255 + 0.5), secondaryMask);
                        break;
                    }
            }

            // secondaryMask may be null here, and EditVector then skips the mask sampler setup.
            EditVector(actualMask, secondaryMask, antiAlias);
        }

        /// <summary>
        /// Draws an indexed image.
        /// </summary>
        internal void ExtractAssistant(PdfVisualImage image, double transparency, bool antiAlias, PdfRendererImageOptions options)
        {
            int width, height;

            SavePane(out width, out height);

            PartitionStack actualMask = null;
            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;

            // Uses the indexed-image scaling options; the size test matches IncreaseAddin.
            if (width <= image.Width && height <= image.Height)
            {
                mode = options.IndexedImageDownscalingMode;
            }
            else
            {
                mode = options.IndexedImageUpscalingMode;
            }

            // Transparency is rounded to a byte as in IncreaseAddin, written with 255.0.
            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    {
                        actualMask = new EmulatorStream(image, null, (byte)(transparency * 255.0 + 0.5));
                        break;
                    }

                case PdfRendererImageScalingMode.Bilinear:
                    {
                        actualMask = new Bookmark(image, null, (byte)(transparency * 255.0 + 0.5));
                        break;
                    }

                case PdfRendererImageScalingMode.Bicubic:
                    {
                        ActionAttribute rfilter = new ActionAttribute();
                        rfilter.UncheckDatabase(new TextFileList(), true);

                        actualMask = new CommandProvider(image, null, rfilter, (byte)(transparency * 255.0 + 0.5));
                        break;
                    }
            }


            // Indexed images are drawn without a mask sampler.
            EditVector(actualMask, null, antiAlias);
        }

        /// <summary>
        /// Draws a monochrome image.
        /// </summary>
        internal void RemoveStore(PdfVisualImage image, byte[] palette, double transparency, bool antiAlias, PdfRendererImageOptions options)
        {
            // The palette from the caller is passed to each sampler; device size is measured the
            // same way as for the other images.
            int width, height;
            SavePane(out width, out height);

            PartitionStack actualMask = null;
            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;

            // Chooses with the indexed-image options.
            if (width <= image.Width && height <= image.Height)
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
                    {
                        actualMask = new BuilderInfo(image, null, palette, (byte)(transparency * 255.0 + 0.5));
                        break;
                    }

                case PdfRendererImageScalingMode.Bilinear:
                    {
                        actualMask = new ConnectionTree(image, null, palette, (byte)(transparency * 255.0 + 0.5));
                        break;
                    }

                case PdfRendererImageScalingMode.Bicubic:
                    {
                        ActionAttribute rfilter = new ActionAttribute();
                        rfilter.UncheckDatabase(new TextFileList(), true);

                        actualMask = new AssistantResolver(image, null, rfilter, palette, (byte)(transparency * 255.0 + 0.5));
                        break;
                    }
            }

            EditVector(actualMask, null, antiAlias);
        }

        /// <summary>
        /// Draws a Black-White image.
        /// </summary>
        internal void CheckRegistry(PdfVisualImage image, byte[] palette, double transparency, bool antiAlias, PdfRendererImageOptions options)
        {
            int width, height;

            SavePane(out width, out height);

            PartitionStack actualMask = null;
            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;

            // Same as RemoveStore except that the black-and-white options are used and the bicubic
            // case builds a GroupProvider.
            if (width <= image.Width && height <= image.Height)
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
                    {
                        actualMask = new BuilderInfo(image, null, palette, (byte)(transparency * 255.0 + 0.5));
                        break;
                    }

                case PdfRendererImageScalingMode.Bilinear:
                    {
                        actualMask = new ConnectionTree(image, null, palette, (byte)(transparency * 255.0 + 0.5));
                        break;
                    }

                case PdfRendererImageScalingMode.Bicubic:
                    {
                        ActionAttribute rfilter = new ActionAttribute();
                        rfilter.UncheckDatabase(new TextFileList(), true);

                        actualMask = new GroupProvider(image, null, rfilter, palette, (byte)(transparency * 255.0 + 0.5));
                        break;
                    }
            }

            EditVector(actualMask, null, antiAlias);
        }

        /// <summary>
        /// Composites a whole surface starting at its bounds origin, without a mask and with flags
        /// 0.
        /// </summary>
        internal void DeployEmulator(PdfRenderingSurface models, int destinationLeft, int destinationTop)
        {
            DeployEmulator(models, models.Bounds.X1, models.Bounds.Y1, models.Width, models.Height,
                destinationLeft, destinationTop, null, 0);
        }

        internal void DeployEmulator(PdfRenderingSurface models,
            int modelOffsetLeft, int modelOffsetTop, int modelWidth, int modelHeight,
            int destinationLeft, int destinationTop, IMaskRenderingSurface mask, int flags)
        {
            // Takes the renderer by index and sets the top state's blend function on it before
            // compositing.
            TreeNodeProvider surface = targetSurface.CleanDeployment(renderingSurfaceIndex);
            EditorSettings currentState = this.transparencyStates.Peek();
            surface.lockInstance = this.blendFunctions[(int)currentState.syncObjectID];

            // Copies the given region of the source onto the target at the destination, with the
            // optional mask and flags.
            surface.ProcessGroup(models, modelOffsetLeft, modelOffsetTop, modelWidth, modelHeight,
                destinationLeft, destinationTop, mask, flags);
        }

        /// <summary>
        /// Renders a tiling pattern into the current clipping area.
        /// </summary>
        /// <param name="pattern">Pattern to render.</param>
        /// <param name="transparency">Transparency value to use.</param>
        internal void JoinTeltanex(GraphicPattern pattern, double transparency)
        {
            // Pattern tiles are drawn in device space from baseDisplayTransform, not from
            // currentTransform.
            EditorSettings currentState = transparencyStates.Peek();

            // An empty clip box means nothing can be visible, so no scratch surface is created.
            if (currentState.sessionEnabled.activeNode.Width == 0 || currentState.sessionEnabled.activeNode.Height == 0)
            {
                return;
            }

            BoundingBox clip = currentState.sessionEnabled.activeNode;
            PdfRenderingSurface tile = pattern.Tile;
            // Tile transform = base display transform times the pattern's matrix.
            PdfMatrix actualTransform = new PdfMatrix(baseDisplayTransform);

            actualTransform.Multiply(pattern.Matrix);

            // Tiles are laid on an integer device grid only when the bbox starts at 0,0 and equals
            // the step in both directions, so tiles abut exactly, and the transform is a plain
            // scale or a 90° rotation.
            bool blitOwnWay;
            if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 &&
                pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep &&
                (actualTransform.IsScaled()
                || actualTransform.Is90Rotated()))
                blitOwnWay = true;
            else
                blitOwnWay = false;

            // w and h are the device size of one tile bbox and serve as the grid step in the grid
            // branch.
            double[] newbb = actualTransform.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double w = newbb[2] - newbb[0];
            double h = newbb[3] - newbb[1];
            int iw, ih;

            // Truncated sizes with a minimum of 1, so the divisions by iw and ih below never
            // divide by zero.
            iw = (int)w;
            ih = (int)h;

            if (iw == 0)
                iw = 1;

            if (ih == 0)
                ih = 1;

            // The inverse maps the clip box back into pattern space to find which tile indices can
            // touch it.
            PdfMatrix ntinv = new PdfMatrix(actualTransform);
            ntinv.Invert();

            double[] cb = ntinv.TransformRectangle(clip.X1, clip.Y1, clip.X2, clip.Y2);
            // Index range of tiles whose bbox can overlap the clip; with XStep 10, bbox 0..10 and
            // clip x from 25 to 47 in pattern space, x0 = floor(15/10) = 1 and x1 = ceil(47/10) =
            // 5.
            int x0 = (int)Math.Floor((cb[0] - pattern.Bbox[2]) / pattern.XStep);
            int x1 = (int)Math.Ceiling((cb[2] - pattern.Bbox[0]) / pattern.XStep);
            int y0 = (int)Math.Floor((cb[1] - pattern.Bbox[3]) / pattern.YStep);
            int y1 = (int)Math.Ceiling((cb[3] - pattern.Bbox[1]) / pattern.YStep);

            // On the grid, the range is widened to cover the clip measured in whole device tiles
            // from the rounded translation.
            if (blitOwnWay)
            {
                int itx = (int)(actualTransform.TX + 0.5);
                int ity = (int)(actualTransform.TY + 0.5);

                int mx, my;
                // Integer division truncates toward zero, so one is subtracted when the clip edge
                // lies before the origin; with clip.X1 = 5, itx = 20 and iw = 10, (−15)/10 = −1
                // becomes −2.
                mx = (clip.X1 - itx) / iw;
                if (clip.X1 < itx) mx--;
                if (mx < x0) x0 = mx;

                mx = (clip.X2 - itx) / iw;
                if (clip.X2 <= itx) mx--;
                if (mx > x1) x1 = mx;

                my = (clip.Y1 - ity) / ih;
                if (clip.Y1 < ity) my--;
                if (my < y0) y0 = my;

                my = (clip.Y2 - ity) / ih;
                if (clip.Y2 <= ity) my--;
                if (my > y1) y1 = my;
            }

            // Offset from the transform's translation to the transformed bbox corner, added to
            // each tile origin in the general branch.
            double xt = newbb[0] - actualTransform.TX;
            double yt = newbb[1] - actualTransform.TY;

            // Tiles are first blitted into a scratch surface the size of the clip box, in
            // clip-relative coordinates.
            PdfRenderingSurface targetColor = targetSurface.CreateCompatibleSurface(0, 0, clip.Width, clip.Height);
            // A second provider drives the scratch surface so the tiles use its own base state,
            // not this provider's clip or blend state.
            AspectProvider targetWrapper = new AspectProvider(targetColor, renderingSurfaceIndex, clientOrder, scanlineRenderer.activeNode);

            // A nonzero ArgbFill recolors the tile's opaque pixels; the tile surface itself is
            // changed.
            if (pattern.ArgbFill !=  0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            int clippedWidth;
            int clippedHeight;
            int modelOffsetLeft;
            int modelOffsetTop;
            int destinationLeft;
            int destinationTop;
            // If the first column would start right of the clip's left edge, one more column is
            // added on the left so no gap is left; the same holds for rows below.
            int left = (int)(actualTransform.TX + x0 * w + 0.5) - clip.X1;
            if (left > 0)
                x0--;

            int top = (int)(actualTransform.TY + y0 * h + 0.5) - clip.Y1;
            if (top > 0)
                y0--;

            // Transparency is applied only through the current clip mask; with no mask the scratch
            // surface is composited as is.
            IMaskRenderingSurface mask = currentState.sessionEnabled.sessionEnabled;

            if (blitOwnWay)
            {
                // Grid branch: each column's position is the rounded translation plus x times w,
                // relative to clip.X1.
                for (int x = x0; x <= x1; x++)
                {
                    left = (int)(actualTransform.TX + x * w + 0.5) - clip.X1;
                    {
                        // Columns wholly left of or right of the scratch surface are skipped.
                        if (left + pattern.Tile.Bounds.Width >= 0
                            && left < clip.Width)
                        {
                            // A column starting left of the surface is cropped: with tile width 10
                            // and left = −4, copying starts 4 pixels into the tile at destination
                            // 0 with width 6.
                            if (left < 0)
                            {
                                modelOffsetLeft = -left;
                                destinationLeft = 0;
                                clippedWidth = pattern.Tile.Bounds.Width + left;
                            }
                            else
                            {
                                modelOffsetLeft = 0;
                                destinationLeft = left;
                                clippedWidth = pattern.Tile.Bounds.Width;
                            }

                            // Clips the right edge; with clip width 25 and left = 20, a 10-pixel
                            // tile is cut to 5.
                            if (destinationLeft + clippedWidth > clip.Width)
                            {
                                clippedWidth = clip.Width - destinationLeft;
                            }

                            // Rows follow the same rules vertically, with tops measured from
                            // clip.Y1.
                            for (int y = y0; y <= y1; y++)
                            {
                                top = (int)(actualTransform.TY + y * h + 0.5) - clip.Y1;

                                if (top + pattern.Tile.Bounds.Height >= 0
                                    && top < clip.Height)
                                {
                                    if (top < 0)
                                    {
                                        modelOffsetTop = -top;
                                        destinationTop = 0;
                                        clippedHeight = pattern.Tile.Bounds.Height - modelOffsetTop;
                                    }
                                    else
                                    {
                                        modelOffsetTop = 0;
                                        destinationTop = top;
                                        clippedHeight = pattern.Tile.Bounds.Height;
                                    }

                                    if (destinationTop + clippedHeight > clip.Height)
                                    {
                                        clippedHeight = clip.Height - destinationTop;
                                    }

                                    // Blits the cropped part of the tile into the scratch surface,
                                    // without mask.
                                    targetWrapper.DeployEmulator(tile,
                                        modelOffsetLeft, modelOffsetTop, clippedWidth, clippedHeight,
                                        destinationLeft, destinationTop,
                                        null, 0);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                {
                    // General branch: each tile index is placed individually through the full
                    // transform, so non-grid transforms and gaps between tiles are kept.
                    for (int x = x0; x <= x1; x++)
                    {
                        for (int y = y0; y <= y1; y++)
                        {
                            // Tile origin in pattern space is index times step; after
                            // transforming, xt and yt move it to the bbox corner.
                            double tx1 = x * pattern.XStep;
                            double ty1 = y * pattern.YStep;

                            actualTransform.TransformPoint(ref tx1, ref ty1);

                            left = (int)(tx1 + xt + 0.5) - clip.X1;

                            // Visibility and cropping use Tile.Width and Tile.Height here, where
                            // the grid branch uses Tile.Bounds.
                            if (left + pattern.Tile.Width >= 0
                                && left < clip.Width)
                            {
                                int top0 = (int)(ty1 + yt + 0.5) - clip.Y1; // top of the tile
                                if (top0 + pattern.Tile.Height >= 0
                                    && top0 < clip.Height)
                                {
                                    // Cropping matches the grid branch: negative offsets move into
                                    // the tile and shrink the copied size.
                                    if (left < 0)
                                    {
                                        modelOffsetLeft = -left;
                                        destinationLeft = 0;

                                        clippedWidth = pattern.Tile.Width + left;
                                    }
                                    else
                                    {
                                        modelOffsetLeft = 0;
                                        destinationLeft = left;

                                        clippedWidth = pattern.Tile.Width;
                                    }

                                    if (destinationLeft + clippedWidth > clip.Width)
                                    {
                                        clippedWidth = clip.Width - destinationLeft;
                                    }

                                    if (top0 < 0)
                                    {
                                        modelOffsetTop = -top0;
                                        destinationTop = 0;

                                        clippedHeight = pattern.Tile.Height - modelOffsetTop;
                                    }
                                    else
                                    {
                                        modelOffsetTop = 0;
                                        destinationTop = top0;

                                        clippedHeight = pattern.Tile.Height;
                                    }

                                    if (destinationTop + clippedHeight > clip.Height)
                                    {
                                        clippedHeight = clip.Height - destinationTop;
                                    }

                                    targetWrapper.DeployEmulator(tile,
                                        modelOffsetLeft, modelOffsetTop, clippedWidth, clippedHeight,
                                        destinationLeft, destinationTop,
                                        null, 0);
                                }
                            }
                        }
                    }
                }
            }

            // process transparency
            if (mask != null)
            {
                // The clip mask of the top state is adjusted in place by the transparency byte
                // before it is used for compositing.
                mask.Adjust((byte)(255.0 * transparency + 0.5));
            }

            // Composites the scratch surface back at the clip's top-left corner through the mask,
            // with the current blend function.
            DeployEmulator(targetColor, 0, 0, targetColor.Width, targetColor.Height, clip.X1, clip.Y1, mask, 0);
        }

        /// <summary>
        /// Renders a tiling pattern into the current clipping area,
        /// with tiles positioned from the surface origin.
        /// </summary>
        /// <param name="pattern">Pattern to render.</param>
        /// <param name="transparency">Transparency value to use.</param>
        internal void RebuildQueue(GraphicPattern pattern, double transparency)
        {
            // Same steps as JoinTeltanex, with tile positions counted from the surface origin
            // instead of from the clip corner.
            EditorSettings currentState = transparencyStates.Peek();

            // Empty clip box: nothing to draw.
            if (currentState.sessionEnabled.activeNode.Width == 0 || currentState.sessionEnabled.activeNode.Height == 0)
            {
                return;
            }

            BoundingBox clip = currentState.sessionEnabled.activeNode;
            PdfRenderingSurface tile = pattern.Tile;
            PdfMatrix actualTransform = new PdfMatrix(baseDisplayTransform);

            actualTransform.Multiply(pattern.Matrix);

            bool blitOwnWay;
            if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 &&
                pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep &&
                (actualTransform.IsScaled()
                || actualTransform.Is90Rotated()))
                blitOwnWay = true;
            else
                blitOwnWay = false;

            double[] newbb = actualTransform.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double w = newbb[2] - newbb[0];
            double h = newbb[3] - newbb[1];
            int iw, ih;

            iw = (int)w;
            ih = (int)h;

            if (iw == 0)
                iw = 1;

            if (ih == 0)
                ih = 1;

            PdfMatrix ntinv = new PdfMatrix(actualTransform);
            ntinv.Invert();

            // Unlike JoinTeltanex, the covered range starts at the surface origin rather than at
            // the clip's left and top edges.
            double[] cb = ntinv.TransformRectangle(0, 0, clip.X2, clip.Y2);
            int x0 = (int)Math.Floor((cb[0] - pattern.Bbox[2]) / pattern.XStep);
            int x1 = (int)Math.Ceiling((cb[2] - pattern.Bbox[0]) / pattern.XStep);
            int y0 = (int)Math.Floor((cb[1] - pattern.Bbox[3]) / pattern.YStep);
            int y1 = (int)Math.Ceiling((cb[3] - pattern.Bbox[1]) / pattern.YStep);

            // Grid widening is the same as in JoinTeltanex.
            if (blitOwnWay)
            {
                int itx = (int)(actualTransform.TX + 0.5);
                int ity = (int)(actualTransform.TY + 0.5);

                int mx, my;
                mx = (clip.X1 - itx) / iw;
                if (clip.X1 < itx) mx--;
                if (mx < x0) x0 = mx;

                mx = (clip.X2 - itx) / iw;
                if (clip.X2 <= itx) mx--;
                if (mx > x1) x1 = mx;

                my = (clip.Y1 - ity) / ih;
                if (clip.Y1 < ity) my--;
                if (my < y0) y0 = my;

                my = (clip.Y2 - ity) / ih;
                if (clip.Y2 <= ity) my--;
                if (my > y1) y1 = my;
            }

            double xt = newbb[0] - actualTransform.TX;
            double yt = newbb[1] - actualTransform.TY;

            // The scratch surface is still the clip's size, yet the grid positions below are not
            // shifted by clip.X1 and clip.Y1.
            PdfRenderingSurface targetColor = targetSurface.CreateCompatibleSurface(0, 0, clip.Width, clip.Height);
            AspectProvider targetWrapper = new AspectProvider(targetColor, renderingSurfaceIndex, clientOrder, scanlineRenderer.activeNode);

            if (pattern.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            int clippedWidth;
            int clippedHeight;
            int modelOffsetLeft;
            int modelOffsetTop;
            int destinationLeft;
            int destinationTop;
            // Start column and row are computed without subtracting the clip corner.
            int left = (int)(actualTransform.TX + x0 * w - 0.0 + 0.5);
            if (left > 0)
                x0--;

            int top = (int)(actualTransform.TY + y0 * h - 0.0 + 0.5);
            if (top > 0)
                y0--;

            IMaskRenderingSurface mask = currentState.sessionEnabled.sessionEnabled;

            if (blitOwnWay)
            {
                for (int x = x0; x <= x1; x++)
                {
                    // Grid columns and rows here are measured from the surface origin; the
                    // cropping that follows is the same as in JoinTeltanex.
                    left = (int)(actualTransform.TX + x * w - 0.0 + 0.5);
                    {
                        if (left + pattern.Tile.Bounds.Width >= 0
                            && left < clip.Width)
                        {
                            if (left < 0)
                            {
                                modelOffsetLeft = -left;
                                destinationLeft = 0;
                                clippedWidth = pattern.Tile.Bounds.Width + left;
                            }
                            else
                            {
                                modelOffsetLeft = 0;
                                destinationLeft = left;
                                clippedWidth = pattern.Tile.Bounds.Width;
                            }

                            if (destinationLeft + clippedWidth > clip.Width)
                            {
                                clippedWidth = clip.Width - destinationLeft;
                            }

                            for (int y = y0; y <= y1; y++)
                            {
                                top = (int)(actualTransform.TY + y * h - 0.0 + 0.5);

                                if (top + pattern.Tile.Bounds.Height >= 0
                                    && top < clip.Height)
                                {
                                    if (top < 0)
                                    {
                                        modelOffsetTop = -top;
                                        destinationTop = 0;
                                        clippedHeight = pattern.Tile.Bounds.Height - modelOffsetTop;
                                    }
                                    else
                                    {
                                        modelOffsetTop = 0;
                                        destinationTop = top;
                                        clippedHeight = pattern.Tile.Bounds.Height;
                                    }

                                    if (destinationTop + clippedHeight > clip.Height)
                                    {
                                        clippedHeight = clip.Height - destinationTop;
                                    }

                                    targetWrapper.DeployEmulator(tile,
                                        modelOffsetLeft, modelOffsetTop, clippedWidth, clippedHeight,
                                        destinationLeft, destinationTop,
                                        null, 0);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                {
                    for (int x = x0; x <= x1; x++)
                    {
                        for (int y = y0; y <= y1; y++)
                        {
                            double tx1 = x * pattern.XStep;
                            double ty1 = y * pattern.YStep;

                            actualTransform.TransformPoint(ref tx1, ref ty1);

                            // The general branch subtracts clip.X1 and clip.Y1, as JoinTeltanex
                            // does.
                            left = (int)(tx1 + xt + 0.5) - clip.X1;

                            if (left + pattern.Tile.Width >= 0
                                && left < clip.Width)
                            {
                                int top0 = (int)(ty1 + yt + 0.5) - clip.Y1; // top of the tile
                                if (top0 + pattern.Tile.Height >= 0
                                    && top0 < clip.Height)
                                {
                                    if (left < 0)
                                    {
                                        modelOffsetLeft = -left;
                                        destinationLeft = 0;

                                        clippedWidth = pattern.Tile.Width + left;
                                    }
                                    else
                                    {
                                        modelOffsetLeft = 0;
                                        destinationLeft = left;

                                        clippedWidth = pattern.Tile.Width;
                                    }

                                    if (destinationLeft + clippedWidth > clip.Width)
                                    {
                                        clippedWidth = clip.Width - destinationLeft;
                                    }

                                    if (top0 < 0)
                                    {
                                        modelOffsetTop = -top0;
                                        destinationTop = 0;

                                        clippedHeight = pattern.Tile.Height - modelOffsetTop;
                                    }
                                    else
                                    {
                                        modelOffsetTop = 0;
                                        destinationTop = top0;

                                        clippedHeight = pattern.Tile.Height;
                                    }

                                    if (destinationTop + clippedHeight > clip.Height)
                                    {
                                        clippedHeight = clip.Height - destinationTop;
                                    }

                                    targetWrapper.DeployEmulator(tile,
                                        modelOffsetLeft, modelOffsetTop, clippedWidth, clippedHeight,
                                        destinationLeft, destinationTop,
                                        null, 0);
                                }
                            }
                        }
                    }
                }
            }

            // process transparency
            if (mask != null)
            {
                // As in JoinTeltanex, transparency changes the clip mask in place and has no
                // effect without one.
                mask.Adjust((byte)(255.0 * transparency + 0.5));
            }

            // Composites the scratch surface at the clip corner through the mask and current blend
            // function.
            DeployEmulator(targetColor, 0, 0, targetColor.Width, targetColor.Height, clip.X1, clip.Y1, mask, 0);
        }
    }
}
