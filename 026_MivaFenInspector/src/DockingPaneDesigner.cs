/*
 * Draws a page, and the nested page objects reached from it, by running content walks whose events
 * are passed on to a WindowSettings target. CopyMethod and ProcessMenu both go through RunPage,
 * which refreshes the cached resource fields, reads processing switches from a key dictionary, and
 * runs a drawing delegate. RunPage then decides, by exception type, whether to rethrow an error,
 * drop it or record it in the shared _formatFlags list. Each walk is an XmlFileScope built from
 * the cached fields: SaveAspect subscribes fourteen handlers to it before AllocateBookmark runs,
 * and OrderComponent removes them afterwards. Handlers such as ResolveNetwork, UpdateMenu,
 * TraceDescriptor and ClearResource build sessions of their own, so one page can recurse through
 * several nested walks.
 */
using System;
using System.Collections.Generic;

using MivaFen.Graphics;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Each call to CopyMethod or ProcessMenu overwrites most of the cached fields below through
    /// RunPage, so the handlers always see the resources and switches of the latest call on this
    /// instance.
    /// </summary>
    class DockingPaneDesigner
    {
        /// <summary>
        /// Comes from flags.AttachCommand.AttachDrive when one is given, after AddAssembly has been
        /// called on it; otherwise it is a new BuilderSerializer. LoadActivity accumulates into it
        /// and passes it as the sender to the drawing handlers.
        /// </summary>
        private BuilderSerializer _defaultColorSpaces;
        /// <summary>
        /// Set by RunPage only while not stopped, and passed into every XmlFileScope this class
        /// creates.
        /// </summary>
        private bool _isAsync;
        /// <summary>
        /// A copy of resources.ResolveImage in which one looked-up value is replaced by another;
        /// passed into every session as its last argument.
        /// </summary>
        private int _deploymentMode;
        /// <summary>
        /// Taken from flags when present, otherwise a new zeroed array whose length comes from a
        /// lookup; handed unchanged to each session.
        /// </summary>
        private byte[] _colorProfile;
        /// <summary>
        /// Starts from a looked-up value in the constructor, but RunPage replaces it on every call
        /// with whether the "IsDTMProcessing" key is present. ResolveNetwork and TraceDescriptor
        /// compare it against looked-up values to decide whether a page matrix is folded into a
        /// transform.
        /// </summary>
        private bool _isDTMProcessing;
        /// <summary>
        /// The object whose content list ProcessMenu walks; ClearResource also falls back to its
        /// previousKeywords entry.
        /// </summary>
        private PaneInvoker _owner;
        /// <summary>
        /// Returned by PublishReference and stamped on every error that RunPage records in
        /// _formatFlags.
        /// </summary>
        private int _activeState;
        /// <summary>
        /// Owned by the caller, which passes it to the constructor; RunPage appends a
        /// ReferenceInvoker here for each general exception it swallows, so errors surface only
        /// through this list.
        /// </summary>
        private List<ReferenceInvoker> _formatFlags;
        /// <summary>
        /// resources.CleanComponent from the latest RunPage. Sessions receive it as CleanOptions,
        /// and ResolveNetwork uses it to decide whether a PackageList exception is rethrown.
        /// </summary>
        private OutlineContext _localError;
        /// <summary>
        /// Replaced by a new ActionEventArgs on each RunPage. ResolveImage(double[]…) and
        /// TraceDescriptor apply page matrices to it, and the override branches of the two shortcut
        /// handlers pass it to FreeView.
        /// </summary>
        private ActionEventArgs _localTransform;
        /// <summary>
        /// The drawing target. Nearly every handler ends in a call on it, and RunPage calls
        /// QuoteComponent on it after a successful draw.
        /// </summary>
        private WindowSettings _rootContext;
        /// <summary>
        /// Sessions whose walk is currently running. ProcessMenu and ResolveNetwork add a session
        /// before walking and remove it afterwards; DisableAssistant calls ProcessImage on the
        /// entries it visits.
        /// </summary>
        private List<XmlFileScope> _formatDevices;
        private ConfigEditor _processingFlags;
        private PluginDesigner _localEnvironment;
        /// <summary>
        /// resources.SaveAspect captured by RunPage; passed to each new session as its first cache.
        /// </summary>
        private Dictionary<long, object> _formatUrls;
        /// <summary>
        /// resources.ClearResource; used by ProcessMenu and ResolveNetwork sessions, while
        /// UpdateMenu passes a looked-up BookmarkQueue instead.
        /// </summary>
        private BookmarkQueue _localStore;
        private AddinHelper _symbolLocations;
        /// <summary>
        /// When true, RunPage skips the draw delegate entirely: nothing is drawn, QuoteComponent is
        /// not called and no error is recorded. It is set here and by DisableAssistant, never by
        /// RunPage.
        /// </summary>
        private bool _isStopped;

        /// <summary>
        /// Only stores the owner, the state, the shared error list and the colour-related inputs;
        /// the resource caches stay unset until RunPage runs.
        /// </summary>
        internal DockingPaneDesigner(PaneInvoker owner, int state, ResourceList flags, List<ReferenceInvoker> formatFlags)
        {
            _owner = owner;
            _formatDevices = new List<XmlFileScope>();

            // The initial stop and processing switches come from lookups; RunPage later overwrites
            // _isDTMProcessing but leaves _isStopped as it is.
            _isStopped = PaneManagerContextEditor.SaveLine(32897) != 0;
            _isDTMProcessing = PaneManagerContextEditor.SaveLine(32901) != 0;

            _activeState = state;
            _formatFlags = formatFlags;

            // The null-coalescing fallback means _colorProfile is never null once construction
            // completes.
            _colorProfile = flags.AttachCommand.ReplaceComponent ?? new byte[PaneManagerContextEditor.SaveLine(32905)];

            // A supplied serializer gets AddAssembly before it is kept; a freshly created one does
            // not.
            if (flags.AttachCommand.AttachDrive != null)
            {
                _defaultColorSpaces = flags.AttachCommand.AttachDrive;
                _defaultColorSpaces.AddAssembly();
            }
            else
            {
                _defaultColorSpaces = new BuilderSerializer();
            }
        }

        /// <summary>
        /// Exposes the state passed to the constructor; nothing in the class changes it afterwards.
        /// </summary>
        internal int PublishReference
        {
            get { return _activeState; }
        }

        /// <summary>
        /// Stops further RunPage drawing and notifies the live sessions. Because the new _isStopped
        /// value is checked only at the start of RunPage, a draw that is already running carries
        /// on.
        /// </summary>
        internal void DisableAssistant()
        {
            _isStopped = PaneManagerContextEditor.SaveLine(31921) != 0;

            // The start index and step both come from lookups, so which sessions get ProcessImage
            // depends on those values and on how many walks are currently nested.
            for (int i = PaneManagerContextEditor.SaveLine(31925); i < _formatDevices.Count; i += PaneManagerContextEditor.SaveLine(31929))
                _formatDevices[i].ProcessImage();
        }

        /// <summary>
        /// Draws a single page object that belongs to forService rather than a whole page. The work
        /// runs inside RunPage, so it is skipped when stopped and follows the same error rules.
        /// </summary>
        internal void CopyMethod(SymbolStack forService, WindowSettings project, double lastUpdateTime,
                                     double actionTime, ResourceList resources, Dictionary<string, string> dictionary, int options)
        {
            this.RunPage(project, resources, dictionary, delegate
            {
                XmlFileScope sessionContext = new XmlFileScope(
                    _formatUrls,
                    _activeState,
                    _formatFlags,
                    _colorProfile,
                    resources.AttachCommand.ToggleDatabase,
                    resources.ClearResource,
                    resources.OrderComponent,
                    _isAsync,
                    _deploymentMode);

                // ResolveImage finds the target page object for forService, maps its box into
                // forService's display area, and hands it to ResolveNetwork to draw.
                ResolveImage(forService, options);
            });
        }

        /// <summary>
        /// Entry point for a whole page. It captures the shared caches and switches as CopyMethod
        /// does, then walks the page's content streams with a session wired to this object, so the
        /// content is drawn through project at the given scale. Errors are rethrown or logged by
        /// the same rule as in CopyMethod; the canvas is the one project draws on.
        /// </summary>
        internal void ProcessMenu(PdfTileRenderer canvas, WindowSettings project, double scaleX, double scaleY, ResourceList resources, Dictionary<string, string> dictionary)
        {
            _rootContext = project;
            this.RunPage(project, resources, dictionary, delegate
            {
                // The base transform holds scaleX and scaleY in the two scale slots and zero in
                // the other four, so the page is drawn with scaling only and no offset or skew.
                OptionsInvoker state = new OptionsInvoker();
                state.SortRegistry = new ActionEventArgs(scaleX, 0, 0, scaleY, 0, 0);

                // Built from the caches that RunPage has just refreshed, because this delegate
                // runs only after RunPage has captured them.
                XmlFileScope sessionContext = new XmlFileScope(state, _formatUrls, _activeState,
                    _formatFlags, _colorProfile, _defaultColorSpaces, _localStore, _symbolLocations, _isAsync, _deploymentMode);
                sessionContext.CleanOptions = _localError;
                sessionContext.lineHeader = _localEnvironment;
                sessionContext.SaveMenu = _owner;
                sessionContext.AttachSymbol = _processingFlags;
                // Registering the session before the walk is what lets DisableAssistant reach it
                // while AllocateBookmark is running.
                _formatDevices.Add(sessionContext);
                // The handlers must be subscribed before AllocateBookmark starts, or the walk's
                // events would not reach _rootContext.
                SaveAspect(sessionContext);

                try
                {
                    // The page's content streams are walked in order as one content.
                    SolutionList contents = _owner.ClearResource[SelectionLoader.pathPosition] as SolutionList;
                    // When the owner has no content list, nothing is walked, but the finally block
                    // still unsubscribes the session and removes it.
                    if (contents != null)
                    {
                        // Entries that are not WindowType are skipped silently; every stream is
                        // walked with the same session, so state carries over from one stream to
                        // the next.
                        for (int i = 0; i < contents.OpenQueue; i++)
                        {
                            WindowType content = contents[i] as WindowType;
                            if (content != null)
                            {
                                sessionContext.AllocateBookmark(content.SaveMenu, false, false);
                            }
                        }
                    }
                }
                finally
                {
                    // These cleanup steps sit in finally so that an exception from the walk still
                    // leaves the session unsubscribed and out of _formatDevices before RunPage's
                    // catch rules see it.
                    sessionContext.UncheckDirectory();
                    OrderComponent(sessionContext);
                    _formatDevices.Remove(sessionContext);
                }
            });
        }

        /// <summary>
        /// The common frame of CopyMethod and ProcessMenu. It captures the shared resource caches,
        /// reads the processing switches, then runs draw. Errors are rethrown or logged depending
        /// on resources.CleanComponent.
        /// </summary>
        private void RunPage(WindowSettings project, ResourceList resources, Dictionary<string, string> dictionary, Action draw)
        {
            // The caches are refreshed before the _isStopped check, so they are updated even when
            // nothing is drawn.
            _rootContext = project;
            _localTransform = new ActionEventArgs();
            _localStore = resources.ClearResource;
            _symbolLocations = resources.OrderComponent;
            _localEnvironment = resources.DetachRegistry;
            _formatUrls = resources.SaveAspect;

            // Only the presence of a key matters in this dictionary; its values are never read.
            // This line overrides the constructor's value for _isDTMProcessing on every call.
            _isDTMProcessing = dictionary.ContainsKey("IsDTMProcessing");

            _localError = resources.CleanComponent;

            // Each switch is true exactly when its key is present. "IsDTMProcessing" feeds both
            // DisposeMethod here and _isDTMProcessing above. The object reaches every session as
            // AttachSymbol.
            _processingFlags = new ConfigEditor
            {
                EditConfig = dictionary.ContainsKey("MergeRemoteAdornments"),
                DisposeMethod = dictionary.ContainsKey("IsDTMProcessing"),
                ExitAssistant = dictionary.ContainsKey("RestoreProcessAsLegacyMode"),
                EditSymbol = dictionary.ContainsKey("IsLegacyMode"),
                AttachNetwork = dictionary.ContainsKey("IsApprovalProcessCopy"),
                ReduceDialog = dictionary.ContainsKey("UserDeactivationReason"),
            };

            if (!_isStopped)
            {
                // Outside a viewer context, with resources.ResolveImage at or below a looked-up
                // limit, async mode is on only when project is a Method. In every other case a
                // looked-up constant decides.
                _isAsync = (!resources.IsViewerContext && resources.ResolveImage <= PaneManagerContextEditor.SaveLine(32037))
                    ? project is Method
                    : PaneManagerContextEditor.SaveLine(32041) != 0;

                // Copies the mode, then replaces exactly one looked-up value with another; all
                // other values pass through unchanged.
                _deploymentMode = resources.ResolveImage;
                if (_deploymentMode == PaneManagerContextEditor.SaveLine(32045))
                    _deploymentMode = PaneManagerContextEditor.SaveLine(32049);

                try
                {
                    draw();
                    // QuoteComponent runs only when draw returns normally; any exception skips it.
                    project.QuoteComponent();
                }
                catch (PackageList)
                {
                    if (resources.CleanComponent == 0
                        ? PaneManagerContextEditor.SaveLine(32057) != 0
                        : (int)resources.CleanComponent == PaneManagerContextEditor.SaveLine(32053))
                        throw;
                }
                catch (PathDictionary)
                {
                    // A PathDictionary exception is rethrown only for one looked-up CleanComponent
                    // value; in every other case it is dropped without being recorded.
                    if ((int)resources.CleanComponent == PaneManagerContextEditor.SaveLine(32061))
                        throw;
                }
                catch (Exception ex)
                {
                    // Any other exception is rethrown for one looked-up CleanComponent value;
                    // otherwise its message is recorded in _formatFlags with _activeState and a
                    // looked-up kind, and RunPage returns normally.
                    if ((int)resources.CleanComponent == PaneManagerContextEditor.SaveLine(32065))
                        throw;

                    var errorMessage = new ReferenceInvoker(_activeState, (ViewDictionary)PaneManagerContextEditor.SaveLine(32069), ex.Message);
                    _formatFlags.Add(errorMessage);
                }
            }
        }

        /// <summary>
        /// Finds the page object to draw for forService in three steps: through a PaneEventArgs
        /// host, through CleanPackage, or, as a last step, through AttachReference. It then fits
        /// the object's box into the display area.
        /// </summary>
        private void ResolveImage(SymbolStack forService, int options)
        {
            WindowType reason = null;

            PaneEventArgs paneArgs = forService as PaneEventArgs;

            if (paneArgs != null)
            {
                // options selects the host. One looked-up value lets ReduceOptions choose between
                // NavigateActivity and PublishNode; a second value always picks NavigateActivity;
                // any other value picks PublishNode.
                var host = (options == PaneManagerContextEditor.SaveLine(32073))
                    ? (paneArgs.ReduceOptions ? paneArgs.NavigateActivity : paneArgs.PublishNode)
                    : (options == PaneManagerContextEditor.SaveLine(32077)) ? paneArgs.NavigateActivity : paneArgs.PublishNode;
                if (host != null)
                    reason = host.PublishBookmark as WindowType;
            }
            else
            {
                if (forService.CleanPackage != null)
                    reason = forService.CleanPackage.PublishBookmark as WindowType;
            }

            // The SearchControl retry is considered only when no page was found and forService is
            // not a PaneEventArgs; otherwise a looked-up constant decides whether to try it.
            var wasNotConfigured = reason == null && paneArgs == null;
            if (wasNotConfigured ? forService.SearchControl != null : PaneManagerContextEditor.SaveLine(32081) != 0)
            {
                NetworkScope searchControl = forService.SearchControl;
                // The retry happens only when ToggleDatabase exceeds one looked-up threshold and
                // EditConfig exceeds another; when ToggleDatabase is not above its threshold, a
                // constant decides instead.
                var convertAttempted = searchControl.ToggleDatabase > PaneManagerContextEditor.AttachDrive(32085)
                    ? searchControl.EditConfig > PaneManagerContextEditor.AttachDrive(32093)
                    : PaneManagerContextEditor.SaveLine(32101) != 0;
                if (convertAttempted)
                {
                    // CleanPackage is read again after AttachReference, so the page it holds after
                    // that call is used.
                    forService.AttachReference(PaneManagerContextEditor.SaveLine(32105) != 0);
                    if (forService.CleanPackage != null)
                        reason = forService.CleanPackage.PublishBookmark as WindowType;
                }
            }

            if (reason != null)
            {
                var displayArea = forService.ChangeDeployment[SelectionLoader.activePropStore] as SolutionList;
                if (displayArea != null)
                {
                    double north, west, east, south;
                    // The display area's four values come back ordered, so east is not below north
                    // and south is not below west.
                    GetBoundingPoints(displayArea, out north, out west, out east, out south);

                    // Width and height come from the ordered pairs: with north 100 and east 400,
                    // pageWidth is 300.
                    var pageWidth = east - north;
                    var pageHeight = south - west;

                    var panelProperties = reason[SelectionLoader.namesCache] as SolutionList;

                    // Fitting goes ahead only when the page has a namesCache list, neither size
                    // equals its excluded value, and both sizes are under their looked-up limits.
                    // If the list is missing or the first checks fail, a constant decides.
                    var isInRange = (panelProperties != null
                        && pageWidth != PaneManagerContextEditor.AttachDrive(32109)
                        && pageHeight != PaneManagerContextEditor.AttachDrive(32117)
                        && pageWidth < PaneManagerContextEditor.AttachDrive(32125))
                        ? pageHeight < PaneManagerContextEditor.AttachDrive(32133)
                        : PaneManagerContextEditor.SaveLine(32141) != 0;

                    if (isInRange)
                    {
                        // The panel's box is written into a lookup-sized array in the same north,
                        // west, east, south order that GetBoundingPoints produces.
                        double[] panelRange = new double[PaneManagerContextEditor.SaveLine(32145)];
                        GetBoundingPoints(panelProperties,
                            out panelRange[PaneManagerContextEditor.SaveLine(32149)],
                            out panelRange[PaneManagerContextEditor.SaveLine(32153)],
                            out panelRange[PaneManagerContextEditor.SaveLine(32157)],
                            out panelRange[PaneManagerContextEditor.SaveLine(32161)]);

                        var panelContext = reason[SelectionLoader.cancelEnabled] as SolutionList;
                        // A panel matrix comes from the cancelEnabled list when present; otherwise
                        // a default ActionEventArgs is used. RebuildAddin receives both the matrix
                        // and panelRange before the zoom is computed, so the zoom uses panelRange
                        // as it stands after that call.
                        ActionEventArgs panelBox = (panelContext != null) ? MethodTree.SaveLine(panelContext) : new ActionEventArgs();

                        MethodTree.RebuildAddin(panelBox, panelRange);

                        // When the two compared slots are equal, a looked-up fallback replaces the
                        // division. Otherwise the zoom is the display size over the panel's
                        // extent: a pageWidth of 300 over an extent of 150 gives a zoomX of 2.
                        var zoomX = panelRange[PaneManagerContextEditor.SaveLine(32165)] == panelRange[PaneManagerContextEditor.SaveLine(32169)]
                            ? PaneManagerContextEditor.AttachDrive(32181)
                            : (pageWidth / (panelRange[PaneManagerContextEditor.SaveLine(32173)] - panelRange[PaneManagerContextEditor.SaveLine(32177)]));
                        var zoomY = panelRange[PaneManagerContextEditor.SaveLine(32189)] == panelRange[PaneManagerContextEditor.SaveLine(32193)]
                            ? PaneManagerContextEditor.AttachDrive(32205)
                            : (pageHeight / (panelRange[PaneManagerContextEditor.SaveLine(32197)] - panelRange[PaneManagerContextEditor.SaveLine(32201)]));

                        // The default shift moves the scaled panel edge to the origin: an edge at
                        // 50 with a zoom of 2 gives -100.
                        var shiftX = -(panelRange[PaneManagerContextEditor.SaveLine(32213)] * zoomX);
                        var shiftY = -(panelRange[PaneManagerContextEditor.SaveLine(32217)] * zoomY);

                        // For one options value the shift also adds the display area's own corner.
                        // With north at 100, an edge at 50 and a zoom of 2, shiftX is 100 - 100 =
                        // 0.
                        if (options == PaneManagerContextEditor.SaveLine(32221))
                        {
                            shiftX = north - panelRange[PaneManagerContextEditor.SaveLine(32225)] * zoomX;
                            shiftY = west - panelRange[PaneManagerContextEditor.SaveLine(32229)] * zoomY;
                        }

                        OptionsInvoker updatedOptions = new OptionsInvoker();
                        // The two middle matrix slots come from lookups, so only the zoom and
                        // shift slots depend on the page being drawn.
                        updatedOptions.SortRegistry = new ActionEventArgs(zoomX, PaneManagerContextEditor.AttachDrive(32233),
                            PaneManagerContextEditor.AttachDrive(32241), zoomY, shiftX, shiftY);

                        ResolveNetwork(reason, updatedOptions, PaneManagerContextEditor.SaveLine(32249) != 0);
                    }
                }
            }
        }

        /// <summary>
        /// Reads four values at looked-up indexes, then swaps within each pair so that each pair is
        /// ascending. For example, 400, 20, 100, 50 becomes north 100, west 20, east 400, south 50.
        /// </summary>
        private void GetBoundingPoints(SolutionList solution, out double north, out double west, out double east, out double south)
        {
            // bounding box coordinates
            north = solution.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(32253));
            west = solution.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(32257));
            east = solution.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(32261));
            south = solution.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(32265));

            if (east < north)
            {
                var swapValue = east;
                east = north;
                north = swapValue;
            }

            if (south < west)
            {
                var swapValue = south;
                south = west;
                west = swapValue;
            }
        }

        /// <summary>
        /// Must detach exactly the fourteen handlers that SaveAspect attaches; a handler added to
        /// only one of the two lists would stay subscribed, or never be subscribed, on every
        /// session.
        /// </summary>
        private void OrderComponent(XmlFileScope sessionContext)
        {
            sessionContext.pathCount -= ExitToolbar;
            sessionContext.windowSet -= EditBuilder;
            sessionContext.childContainer -= FreeView;
            sessionContext.reasonPosition -= ShowNewShortcutForm;
            sessionContext.nameCount -= AllocateDescriptor;
            sessionContext.currentCategory -= LoadService;
            sessionContext.currentSyncObject -= PrintStaticChart;
            sessionContext.captionCache -= LoadCache;
            sessionContext.lastUrl -= TraceDescriptor;
            sessionContext.keywordsLength -= CloseDescriptor;
            sessionContext.generatorSet -= AssignReference;
            sessionContext.nextVariable -= ResolveNetwork;
            sessionContext.managerHandle -= UpdateMenu;
            sessionContext.lastSyncObject -= LoadActivity;
        }

        /// <summary>
        /// Subscribes this object's handlers to one session. Each session is subscribed once and
        /// detached once by OrderComponent, so the handlers never stack on one session.
        /// </summary>
        private void SaveAspect(XmlFileScope sessionContext)
        {
            sessionContext.pathCount += ExitToolbar;
            sessionContext.windowSet += EditBuilder;
            sessionContext.childContainer += FreeView;
            sessionContext.reasonPosition += ShowNewShortcutForm;
            sessionContext.nameCount += AllocateDescriptor;
            sessionContext.currentCategory += LoadService;
            sessionContext.currentSyncObject += PrintStaticChart;
            sessionContext.captionCache += LoadCache;
            sessionContext.lastUrl += TraceDescriptor;
            sessionContext.keywordsLength += CloseDescriptor;
            sessionContext.generatorSet += AssignReference;
            sessionContext.nextVariable += ResolveNetwork;
            sessionContext.managerHandle += UpdateMenu;
            sessionContext.lastSyncObject += LoadActivity;
        }

        /// <summary>
        /// ResolveNetwork calls ExitToolbar before a nested walk and EditBuilder after it, so these
        /// two forward a matching pair around that walk.
        /// </summary>
        private void ExitToolbar(OptionsInvoker owner)
        {
            _rootContext.DetachStore(owner);
        }

        private void EditBuilder(OptionsInvoker owner)
        {
            _rootContext.PublishReference(owner);
        }

        private void FreeView(OptionsInvoker owner)
        {
            _rootContext.ProcessMenu(owner);
        }

        /// <summary>
        /// Handles the PublishPane side of the options. If there is no override, it draws through
        /// SelectMenuItem. With an override, it brackets the drawing between DetachStore and
        /// PublishReference.
        /// </summary>
        private void ShowNewShortcutForm(BuilderSerializer sender, OptionsInvoker viewVectorEventArgs, bool useAnonymousPage)
        {
            if (viewVectorEventArgs.PublishPane != null)
            {
                // When the pane's ResolveNetwork value differs from a looked-up value, a constant
                // decides; otherwise the override applies only when CheckAddin is set. UpdateMenu
                // fills CheckAddin for tiling elements.
                var hasOverride = (int)viewVectorEventArgs.PublishPane.ResolveNetwork != PaneManagerContextEditor.SaveLine(32269)
                    ? PaneManagerContextEditor.SaveLine(32273) != 0
                    : viewVectorEventArgs.CheckAddin != null;

                if (hasOverride)
                {
                    // With a ReduceDialog the override is drawn through DisposeGroup; without one
                    // it is drawn through FreeView with _localTransform. Both branches first call
                    // CopyMethod with the sender.
                    if (viewVectorEventArgs.CheckAddin.ReduceDialog != null)
                    {
                        _rootContext.DetachStore(viewVectorEventArgs);

                        _rootContext.CopyMethod(sender, viewVectorEventArgs);
                        _rootContext.DisposeGroup(viewVectorEventArgs.CheckAddin.ReduceDialog, viewVectorEventArgs,
                            PaneManagerContextEditor.SaveLine(32277) != 0, PaneManagerContextEditor.SaveLine(32281) != 0);
                        // AttachSymbol is reduced by a looked-up amount before PublishReference
                        // closes the bracket; the other branch reduces it by a separately
                        // looked-up amount.
                        viewVectorEventArgs.AttachSymbol -= PaneManagerContextEditor.SaveLine(32285);

                        _rootContext.PublishReference(viewVectorEventArgs);
                    }
                    else
                    {
                        _rootContext.DetachStore(viewVectorEventArgs);

                        _rootContext.CopyMethod(sender, viewVectorEventArgs);
                        _rootContext.FreeView(sender, viewVectorEventArgs, _localTransform, PaneManagerContextEditor.SaveLine(32289) != 0);
                        viewVectorEventArgs.AttachSymbol -= PaneManagerContextEditor.SaveLine(32293);

                        _rootContext.PublishReference(viewVectorEventArgs);
                    }
                }
                else
                {
                    _rootContext.SelectMenuItem(sender, viewVectorEventArgs, useAnonymousPage);
                }
            }
        }

        /// <summary>
        /// Mirrors ShowNewShortcutForm for the DetachClient side. It uses NavigateAssembly (filled
        /// by UpdateMenu for non-tiling elements), AddAssembly in place of CopyMethod, and
        /// DisableAssistant in place of SelectMenuItem.
        /// </summary>
        private void AllocateDescriptor(BuilderSerializer sender, OptionsInvoker viewVectorEventArgs, MenuLoader options, bool useDataEntryForm)
        {
            if (viewVectorEventArgs.DetachClient != null)
            {
                var hasOverride = (int)viewVectorEventArgs.DetachClient.ResolveNetwork != PaneManagerContextEditor.SaveLine(32297)
                    ? PaneManagerContextEditor.SaveLine(32301) != 0
                    : viewVectorEventArgs.NavigateAssembly != null;

                if (hasOverride)
                {
                    if (viewVectorEventArgs.NavigateAssembly.ReduceDialog != null)
                    {
                        _rootContext.DetachStore(viewVectorEventArgs);

                        _rootContext.AddAssembly(sender, viewVectorEventArgs, options, useDataEntryForm);
                        // Unlike the pane handler, useDataEntryForm is forwarded to DisposeGroup
                        // and FreeView instead of a looked-up value.
                        _rootContext.DisposeGroup(viewVectorEventArgs.NavigateAssembly.ReduceDialog, viewVectorEventArgs, useDataEntryForm,
                            PaneManagerContextEditor.SaveLine(32305) != 0);
                        viewVectorEventArgs.AttachSymbol -= PaneManagerContextEditor.SaveLine(32309);

                        _rootContext.PublishReference(viewVectorEventArgs);
                    }
                    else
                    {
                        _rootContext.DetachStore(viewVectorEventArgs);

                        _rootContext.AddAssembly(sender, viewVectorEventArgs, options, useDataEntryForm);
                        _rootContext.FreeView(sender, viewVectorEventArgs, _localTransform, useDataEntryForm);
                        viewVectorEventArgs.AttachSymbol -= PaneManagerContextEditor.SaveLine(32313);

                        _rootContext.PublishReference(viewVectorEventArgs);
                    }
                }
                else
                {
                    _rootContext.DisableAssistant(sender, viewVectorEventArgs, options, useDataEntryForm);
                }
            }
        }

        /// <summary>
        /// Runs the DetachClient handler and then the PublishPane handler on the same options.
        /// Between the two it may swap SavePage for a looked-up value.
        /// </summary>
        private void LoadService(BuilderSerializer sender, OptionsInvoker viewVectorEventArgs, MenuLoader options, bool useDataEntryForm)
        {
            AllocateDescriptor(sender, viewVectorEventArgs, options, useDataEntryForm);

            // The original SavePage is kept before the swap. It is put back only when
            // ExtractSelection equals the second looked-up value; otherwise the swapped value
            // stays on the options.
            var incrementalChangesPageHeight = viewVectorEventArgs.SavePage;
            if (viewVectorEventArgs.ExtractSelection == PaneManagerContextEditor.AttachDrive(32317))
                viewVectorEventArgs.SavePage = PaneManagerContextEditor.AttachDrive(32325);

            ShowNewShortcutForm(sender, viewVectorEventArgs, useDataEntryForm);

            if (viewVectorEventArgs.ExtractSelection == PaneManagerContextEditor.AttachDrive(32333))
                viewVectorEventArgs.SavePage = incrementalChangesPageHeight;
        }

        private void PrintStaticChart(BuilderSerializer sender, OptionsInvoker viewVectorEventArgs, MenuLoader options, bool useDataEntryForm)
        {
            // The sender's PublishReference runs before the content is added to _rootContext.
            sender.PublishReference();
            _rootContext.AddAssembly(sender, viewVectorEventArgs, options, useDataEntryForm);
        }

        private void LoadCache(ActionDictionary sender, OptionsInvoker viewVectorEventArgs)
        {
            _rootContext.DisposeGroup(sender, viewVectorEventArgs, PaneManagerContextEditor.SaveLine(32341) != 0, PaneManagerContextEditor.SaveLine(32345) != 0);
        }

        private void CloseDescriptor(ActivitySet sender, OptionsInvoker viewVectorEventArgs)
        {
            _rootContext.SaveAspect(sender, viewVectorEventArgs);
        }

        private void AssignReference(ActivitySet sender, OptionsInvoker viewVectorEventArgs)
        {
            _rootContext.OrderComponent(sender, viewVectorEventArgs);
        }

        /// <summary>
        /// Draws a nested page with the caller's transform. The combined matrix comes from the
        /// page's own RebuildConnection and the page's namesCache list. When the page passes the
        /// checks, it is walked in a new session between ExitToolbar and EditBuilder.
        /// </summary>
        private void ResolveNetwork(WindowType page, OptionsInvoker viewVectorEventArgs, bool isIndentationChanged)
        {
            // options is built from the caller's SortRegistry through the ActionEventArgs
            // constructor, and the calls below are applied to options instead of being made on the
            // caller's SortRegistry.
            ActionEventArgs options = new ActionEventArgs(viewVectorEventArgs.SortRegistry);

            DeviceConverter texture = new DeviceConverter(page);
            ActionEventArgs tilingTransform = texture.RebuildConnection;
            if (tilingTransform != null)
                options.DetachStore(tilingTransform, PaneManagerContextEditor.SaveLine(32349) != 0);

            // The session's options copy carries a looked-up ExtractTemplate flag, the combined
            // matrix and a fixed IncreaseDockingPane string.
            OptionsInvoker updatedOptions = new OptionsInvoker(viewVectorEventArgs);
            updatedOptions.ExtractTemplate = PaneManagerContextEditor.SaveLine(32353) != 0;
            updatedOptions.SortRegistry = options;
            updatedOptions.IncreaseDockingPane = "IgnoreGraphicsTransfromBeforTiling";

            // Without a namesCache list nothing is drawn and neither ExitToolbar nor EditBuilder
            // is called.
            SolutionList matrixList = page[SelectionLoader.namesCache] as SolutionList;
            if (matrixList != null)
            {
                var matrix = PackageManager.NavigateXmlFile(matrixList);
                // The page is skipped when its first three matrix slots equal looked-up values and
                // the fourth does as well; when the first three do not, a constant decides. The
                // early return leaves no bracket open.
                var isSkipped = (matrix[PaneManagerContextEditor.SaveLine(32357)] == PaneManagerContextEditor.AttachDrive(32361)
                    && matrix[PaneManagerContextEditor.SaveLine(32369)] == PaneManagerContextEditor.AttachDrive(32373)
                    && matrix[PaneManagerContextEditor.SaveLine(32381)] == PaneManagerContextEditor.AttachDrive(32385))
                    ? matrix[PaneManagerContextEditor.SaveLine(32393)] == PaneManagerContextEditor.AttachDrive(32397)
                    : PaneManagerContextEditor.SaveLine(32405) != 0;
                if (isSkipped)
                    return;

                if ((matrix.Length < PaneManagerContextEditor.SaveLine(32409)) == (PaneManagerContextEditor.SaveLine(32413) != 0))
                {
                    BuilderSerializer matrixSerializer = new DriveLayout(matrix);

                    // When FindIcon is zero and FreeActivator is set, the matrix is folded into
                    // options only if _isDTMProcessing matches a looked-up value. A non-zero
                    // FindIcon defers to a constant.
                    if (viewVectorEventArgs.FindIcon != 0 ? PaneManagerContextEditor.SaveLine(32417) != 0 : viewVectorEventArgs.FreeActivator != null)
                    {
                        if (_isDTMProcessing == (PaneManagerContextEditor.SaveLine(32421) != 0))
                        {
                            MethodTree.RebuildAddin(options, matrix);
                        }
                    }

                    // When the page has a TextFileService stream, a second condition may fold the
                    // matrix in, and ResolveImage(double[]…) passes the matrix to
                    // _rootContext.DetachVector before the walk. SelectIcon then follows the walk.
                    TextFileService textureStream = texture.EditStream as TextFileService;
                    if (textureStream != null)
                    {
                        if (viewVectorEventArgs.FindIcon != 0
                            ? PaneManagerContextEditor.SaveLine(32429) != 0
                            : _isDTMProcessing == (PaneManagerContextEditor.SaveLine(32425) != 0))
                        {
                            MethodTree.RebuildAddin(options, matrix);
                        }

                        ResolveImage(matrix, updatedOptions, textureStream);
                    }

                    ExitToolbar(updatedOptions);
                    options = updatedOptions.SortRegistry;

                    // matrixSerializer, built from the page matrix, becomes the sender, so its
                    // PublishReference runs before AddAssembly.
                    PrintStaticChart(matrixSerializer, updatedOptions, (MenuLoader)PaneManagerContextEditor.SaveLine(32433), PaneManagerContextEditor.SaveLine(32437) != 0);

                    XmlFileScope sessionContext = new XmlFileScope(updatedOptions, _formatUrls, _activeState,
                        _formatFlags, _colorProfile, _defaultColorSpaces, _localStore, _symbolLocations, _isAsync, _deploymentMode);
                    sessionContext.CleanOptions = _localError;
                    sessionContext.lineHeader = _localEnvironment;
                    // Unlike ProcessMenu's session, SaveMenu is a new DeviceConverter of this
                    // page, not _owner.
                    sessionContext.SaveMenu = new DeviceConverter(page);
                    sessionContext.AttachSymbol = _processingFlags;
                    _formatDevices.Add(sessionContext);
                    SaveAspect(sessionContext);

                    try
                    {
                        sessionContext.AllocateBookmark(page.SaveMenu, PaneManagerContextEditor.SaveLine(32441) != 0, PaneManagerContextEditor.SaveLine(32445) != 0);
                    }
                    catch (PackageList)
                    {
                        // Uses the same PackageList rule as RunPage, but reads the cached
                        // _localError, so the value from the latest RunPage applies.
                        if (_localError == 0
                            ? PaneManagerContextEditor.SaveLine(32453) != 0
                            : (int)_localError == PaneManagerContextEditor.SaveLine(32449))
                            throw;
                    }

                    sessionContext.UncheckDirectory();

                    OrderComponent(sessionContext);
                    _formatDevices.Remove(sessionContext);

                    EditBuilder(updatedOptions);

                    if (textureStream != null)
                        SelectIcon(viewVectorEventArgs, textureStream);
                }
            }
        }

        /// <summary>
        /// For a FreeActivator it draws the activator's page through RemoveGroup, and then again
        /// through ResolveNetwork with a reduced options copy. In every case it finishes with
        /// SelectProcess.
        /// </summary>
        private void TraceDescriptor(OptionsInvoker viewVectorEventArgs)
        {
            if (viewVectorEventArgs.FreeActivator != null)
            {
                SolutionList matrixList = viewVectorEventArgs.FreeActivator.DisposeMethod.PublishBookmark[SelectionLoader.namesCache] as SolutionList;
                var matrix = PackageManager.NavigateXmlFile(matrixList);

                // optionsTransform keeps the caller's SortRegistry so that it can be put back
                // after RemoveGroup, whichever branch replaced it.
                ActionEventArgs overrideTransform = new ActionEventArgs(viewVectorEventArgs.SortRegistry);
                ActionEventArgs optionsTransform = viewVectorEventArgs.SortRegistry;

                if (viewVectorEventArgs.FreeActivator.DisposeMethod.RebuildConnection != null)
                    overrideTransform.DetachStore(viewVectorEventArgs.FreeActivator.DisposeMethod.RebuildConnection, PaneManagerContextEditor.SaveLine(32457) != 0);

                // In one mode the page matrix is applied to overrideTransform and to
                // _localTransform. In the other, the caller's SortRegistry is replaced by
                // overrideTransform for the RemoveGroup call.
                if (_isDTMProcessing == (PaneManagerContextEditor.SaveLine(32461) != 0))
                {
                    MethodTree.RebuildAddin(overrideTransform, matrix);
                    MethodTree.RebuildAddin(_localTransform, matrix);
                }
                else
                {
                    viewVectorEventArgs.SortRegistry = overrideTransform;
                }

                _rootContext.RemoveGroup(matrix, viewVectorEventArgs);

                viewVectorEventArgs.SortRegistry = optionsTransform;

                // The copy drops FreeActivator and takes FindIcon, EditView and ProcessControl
                // from lookups, so ResolveNetwork's FindIcon and FreeActivator test sees these
                // values rather than the caller's.
                OptionsInvoker optionsCopy = new OptionsInvoker(viewVectorEventArgs);
                optionsCopy.FreeActivator = null;
                optionsCopy.FindIcon = (PdfBlendMode)PaneManagerContextEditor.SaveLine(32465);
                optionsCopy.EditView = PaneManagerContextEditor.AttachDrive(32469);
                optionsCopy.ProcessControl = PaneManagerContextEditor.AttachDrive(32477);

                // EditStream is set to null only for the length of the ResolveNetwork call; the
                // value kept here is written back right after it.
                DeviceHelper activeContentStream = viewVectorEventArgs.FreeActivator.DisposeMethod.EditStream;
                viewVectorEventArgs.FreeActivator.DisposeMethod.EditStream = null;

                ResolveNetwork(viewVectorEventArgs.FreeActivator.DisposeMethod.PublishBookmark as WindowType, optionsCopy, PaneManagerContextEditor.SaveLine(32485) != 0);

                // restore context
                viewVectorEventArgs.FreeActivator.DisposeMethod.EditStream = activeContentStream;

                _rootContext.ShowConnection(viewVectorEventArgs);
            }

            _rootContext.SelectProcess(viewVectorEventArgs);
        }

        private void LoadReference(ResourceEditor overrideContext, OptionsInvoker viewVectorEventArgs)
        {
            _rootContext.ExitToolbar(overrideContext, viewVectorEventArgs);
        }

        private void QuoteComponent(ResourceEditor overrideContext)
        {
            _rootContext.EditBuilder(overrideContext);
        }

        /// <summary>
        /// Handles an element whose shading type matches a looked-up value. It builds a
        /// ResourceEditor override, can walk the element's own content inside a nested session, and
        /// attaches the override to the tiling or non-tiling side of the options.
        /// </summary>
        private void UpdateMenu(AddinHelper sender, OptionsInvoker viewVectorEventArgs, bool isTilingElement)
        {
            var shadingType = (int)sender.SaveStub(SelectionLoader.outputEnabled, PaneManagerContextEditor.AttachDrive(32489));
            if (shadingType == PaneManagerContextEditor.SaveLine(32497))
            {
                DeviceType activePath = null;
                // One looked-up tiling type picks OptionsSerializer; any other value picks
                // EditorLayout. Both are built from two looked-up values.
                int tilingType = (int)sender.SaveStub(SelectionLoader.nameLength, PaneManagerContextEditor.AttachDrive(32501));
                if (tilingType == PaneManagerContextEditor.SaveLine(32509))
                {
                    activePath = new OptionsSerializer(PaneManagerContextEditor.AttachDrive(32513),
                        PaneManagerContextEditor.AttachDrive(32521));
                }
                else
                {
                    activePath = new EditorLayout(PaneManagerContextEditor.AttachDrive(32529), PaneManagerContextEditor.AttachDrive(32537));
                }

                activePath.EditConfig = new DeviceConverter(sender as WindowType);

                ResourceEditor overrideContext = new ResourceEditor();

                overrideContext.JoinEmulator = sender.SaveStub(SelectionLoader.activeUserData, PaneManagerContextEditor.AttachDrive(32545));
                overrideContext.CopyLine = sender.SaveStub(SelectionLoader.firstHandler, PaneManagerContextEditor.AttachDrive(32553));
                // The default context array has two slots set from lookups; when the element has a
                // cancelEnabled list, the array is replaced entirely by that list.
                double[] contextTransform = new double[PaneManagerContextEditor.SaveLine(32561)];
                contextTransform[PaneManagerContextEditor.SaveLine(32565)] = PaneManagerContextEditor.AttachDrive(32569);
                contextTransform[PaneManagerContextEditor.SaveLine(32577)] = PaneManagerContextEditor.AttachDrive(32581);

                SolutionList matrixList = sender[SelectionLoader.cancelEnabled] as SolutionList;
                if (matrixList != null)
                    contextTransform = PackageManager.NavigateXmlFile(matrixList);

                // The six context values become ReplaceTextFile in order, and overrideOptions
                // starts from an ActionEventArgs constructed from that matrix.
                overrideContext.ReplaceTextFile = new ActionEventArgs(
                    contextTransform[PaneManagerContextEditor.SaveLine(32589)],
                    contextTransform[PaneManagerContextEditor.SaveLine(32593)],
                    contextTransform[PaneManagerContextEditor.SaveLine(32597)],
                    contextTransform[PaneManagerContextEditor.SaveLine(32601)],
                    contextTransform[PaneManagerContextEditor.SaveLine(32605)],
                    contextTransform[PaneManagerContextEditor.SaveLine(32609)]);

                OptionsInvoker overrideOptions = new OptionsInvoker();
                overrideOptions.SortRegistry = new ActionEventArgs(overrideContext.ReplaceTextFile);

                matrixList = sender[SelectionLoader.namesCache] as SolutionList;
                if (matrixList != null)
                {
                    var matrix = PackageManager.NavigateXmlFile(matrixList);
                    // The nested walk runs only for a namesCache list whose length meets the
                    // looked-up condition. It is wrapped by LoadReference and QuoteComponent,
                    // which forward to _rootContext.ExitToolbar and EditBuilder.
                    if ((matrix.Length < PaneManagerContextEditor.SaveLine(32613)) == (PaneManagerContextEditor.SaveLine(32617) != 0))
                    {
                        overrideContext.DisposeMethod = matrix;

                        LoadReference(overrideContext, overrideOptions);

                        // This session gets a BookmarkQueue cast from a lookup instead of
                        // _localStore, and it is not added to _formatDevices, so DisableAssistant
                        // does not reach it.
                        XmlFileScope session = new XmlFileScope(overrideOptions, _formatUrls, _activeState,
                            _formatFlags, _colorProfile, _defaultColorSpaces, (BookmarkQueue)PaneManagerContextEditor.SaveLine(32621), _symbolLocations, _isAsync, _deploymentMode);

                        session.SaveMenu = activePath.EditConfig;
                        session.AttachSymbol = _processingFlags;
                        session.CleanOptions = _localError;

                        SaveAspect(session);

                        session.AllocateBookmark((sender as WindowType).SaveMenu, PaneManagerContextEditor.SaveLine(32625) != 0, PaneManagerContextEditor.SaveLine(32629) != 0);

                        OrderComponent(session);
                        QuoteComponent(overrideContext);
                    }
                }

                double[] outputContext;
                EditorProvider patternContext = null;

                // The flag routes the override to CheckAddin, which ShowNewShortcutForm reads, or
                // to NavigateAssembly, which AllocateDescriptor reads, and picks the matching
                // output array and pattern.
                if (isTilingElement)
                {
                    outputContext = viewVectorEventArgs.FormatTeltanex;
                    viewVectorEventArgs.CheckAddin = overrideContext;

                    patternContext = viewVectorEventArgs.PublishPane as EditorProvider;
                }
                else
                {
                    outputContext = viewVectorEventArgs.LoadCommand;
                    viewVectorEventArgs.NavigateAssembly = overrideContext;

                    patternContext = viewVectorEventArgs.DetachClient as EditorProvider;
                }

                // Colour conversion runs only for one tiling type, and only when the pattern's
                // DetachRegistry list is long enough and holds a DriveLoader at the looked-up
                // index.
                if (tilingType == PaneManagerContextEditor.SaveLine(32633))
                {
                    SolutionOptions overridePaint = null;

                    SolutionList contextObject = patternContext.DetachRegistry as SolutionList;
                    var hasShadingFormat = (contextObject != null && contextObject.OpenQueue > PaneManagerContextEditor.SaveLine(32637))
                        ? contextObject[PaneManagerContextEditor.SaveLine(32641)] is DriveLoader
                        : PaneManagerContextEditor.SaveLine(32645) != 0;
                    if (hasShadingFormat)
                    {
                        var shadingFormat = (contextObject[PaneManagerContextEditor.SaveLine(32649)] as DriveLoader).AddMethod;

                        // Only these three format names select a paint; any other name leaves
                        // overridePaint null, and HidePartition stays unset.
                        switch (shadingFormat)
                        {
                            case "ClipPolygonShader":
                                overridePaint = new PartitionLayout();
                                break;

                            case "SrvColorMap":
                                overridePaint = new StubSite();
                                break;

                            case "PointListSurface":
                                overridePaint = new DialogDictionary();
                                break;
                        }

                        if (overridePaint != null)
                        {
                            byte[] overrideColorBytes = new byte[PaneManagerContextEditor.SaveLine(32653)];
                            overridePaint.AddAssembly(outputContext, PaneManagerContextEditor.SaveLine(32657), overrideColorBytes, PaneManagerContextEditor.SaveLine(32661));

                            // Packs three converted bytes into one value: a looked-up base, plus
                            // two shifted bytes, plus a third unshifted byte. With bytes 1, 2 and
                            // 3, the result is base + (1 << first shift) + (2 << second shift) +
                            // 3.
                            overrideContext.HidePartition = PaneManagerContextEditor.SaveLine(32665)
                                + (overrideColorBytes[PaneManagerContextEditor.SaveLine(32669)] << PaneManagerContextEditor.SaveLine(32673))
                                + (overrideColorBytes[PaneManagerContextEditor.SaveLine(32677)] << PaneManagerContextEditor.SaveLine(32681))
                                + overrideColorBytes[PaneManagerContextEditor.SaveLine(32685)];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hands one type of clip element to ClearResource. Otherwise it rebuilds
        /// _defaultColorSpaces from the outline entries, emits any pending ExitImage, and draws
        /// according to CleanPackage.
        /// </summary>
        private void LoadActivity(OptionsInvoker viewVectorEventArgs)
        {
            if ((int)viewVectorEventArgs.TestOutline.OrderComponent.RemoveProcess.ChangeNetwork == PaneManagerContextEditor.SaveLine(32689))
            {
                ClearResource(viewVectorEventArgs);
            }
            else
            {
                ActionEventArgs viewTransformState = null;

                // DisableAssistant and DisposeGroup bracket all the accumulation in the loop.
                _defaultColorSpaces.DisableAssistant();

                var currentActive = PaneManagerContextEditor.SaveLine(32693);
                for (int i = PaneManagerContextEditor.SaveLine(32697); i < viewVectorEventArgs.ExtractOutline.Count; i += PaneManagerContextEditor.SaveLine(32709))
                {
                    viewTransformState = new ActionEventArgs(viewVectorEventArgs.AddAspect);
                    viewTransformState.ExitAssistant = viewVectorEventArgs.ExtractOutline[i].EditConfig;
                    viewTransformState.EditSymbol = viewVectorEventArgs.ExtractOutline[i].RemoveProcess;

                    if (viewVectorEventArgs.ExtractOutline[i].AttachDrive != null)
                    {
                        // For each item, the entry's state is applied first, and ClearResource is
                        // read before DetachStore adds the item. SelectIcon therefore receives the
                        // value as it was before this item.
                        for (int j = PaneManagerContextEditor.SaveLine(32701); j < viewVectorEventArgs.ExtractOutline[i].AttachDrive.NavigateXmlFile.Count; j += PaneManagerContextEditor.SaveLine(32705))
                        {
                            _defaultColorSpaces.ExitToolbar(viewTransformState.ExitAssistant, viewTransformState.EditSymbol);
                            currentActive = _defaultColorSpaces.ClearResource;

                            _defaultColorSpaces.DetachStore(viewVectorEventArgs.ExtractOutline[i].AttachDrive.NavigateXmlFile[j]);
                            _defaultColorSpaces.SelectIcon(viewTransformState, currentActive);

                            _defaultColorSpaces.PublishReference();
                        }
                    }
                }

                _defaultColorSpaces.DisposeGroup();

                // When CleanPackage equals a looked-up value a constant decides; otherwise any
                // pending ExitImage is drawn once and cleared, so it is not drawn a second time.
                var flushPending = (int)viewVectorEventArgs.CleanPackage == PaneManagerContextEditor.SaveLine(32713)
                    ? PaneManagerContextEditor.SaveLine(32717) != 0
                    : viewVectorEventArgs.ExitImage != null;
                if (flushPending)
                {
                    PrintStaticChart(viewVectorEventArgs.ExitImage, viewVectorEventArgs, (MenuLoader)PaneManagerContextEditor.SaveLine(32721), PaneManagerContextEditor.SaveLine(32725) != 0);
                    viewVectorEventArgs.ExitImage = null;
                }

                // Each case calls a fixed subset of AllocateDescriptor, ShowNewShortcutForm and
                // PrintStaticChart, always in that order. childVariable and unlisted values draw
                // nothing.
                switch (viewVectorEventArgs.CleanPackage)
                {
                    case FileTable.managerInitialized:
                        AllocateDescriptor(_defaultColorSpaces, viewVectorEventArgs, (MenuLoader)PaneManagerContextEditor.SaveLine(32729), PaneManagerContextEditor.SaveLine(32733) != 0);
                        break;

                    case FileTable.activeMessage:
                        ShowNewShortcutForm(_defaultColorSpaces, viewVectorEventArgs, PaneManagerContextEditor.SaveLine(32737) != 0);
                        break;

                    case FileTable.lastPropStore:
                        AllocateDescriptor(_defaultColorSpaces, viewVectorEventArgs, (MenuLoader)PaneManagerContextEditor.SaveLine(32741), PaneManagerContextEditor.SaveLine(32745) != 0);
                        ShowNewShortcutForm(_defaultColorSpaces, viewVectorEventArgs, PaneManagerContextEditor.SaveLine(32749) != 0);
                        break;

                    case FileTable.childVariable:
                        break;

                    case FileTable.messageCollection:
                        AllocateDescriptor(_defaultColorSpaces, viewVectorEventArgs, (MenuLoader)PaneManagerContextEditor.SaveLine(32753), PaneManagerContextEditor.SaveLine(32757) != 0);
                        PrintStaticChart(_defaultColorSpaces, viewVectorEventArgs, (MenuLoader)PaneManagerContextEditor.SaveLine(32761), PaneManagerContextEditor.SaveLine(32765) != 0);
                        break;

                    case FileTable.activeManager:
                        ShowNewShortcutForm(_defaultColorSpaces, viewVectorEventArgs, PaneManagerContextEditor.SaveLine(32769) != 0);
                        PrintStaticChart(_defaultColorSpaces, viewVectorEventArgs, (MenuLoader)PaneManagerContextEditor.SaveLine(32773), PaneManagerContextEditor.SaveLine(32777) != 0);
                        break;

                    case FileTable.addressAvailable:
                        AllocateDescriptor(_defaultColorSpaces, viewVectorEventArgs, (MenuLoader)PaneManagerContextEditor.SaveLine(32781), PaneManagerContextEditor.SaveLine(32785) != 0);
                        ShowNewShortcutForm(_defaultColorSpaces, viewVectorEventArgs, PaneManagerContextEditor.SaveLine(32789) != 0);
                        PrintStaticChart(_defaultColorSpaces, viewVectorEventArgs, (MenuLoader)PaneManagerContextEditor.SaveLine(32793), PaneManagerContextEditor.SaveLine(32797) != 0);
                        break;

                    // lockMap draws nothing. It merges _defaultColorSpaces into ExitImage, or
                    // creates ExitImage from it, so that a later call emits it through the flush
                    // above.
                    case FileTable.lockMap:
                        if (viewVectorEventArgs.ExitImage != null)
                            viewVectorEventArgs.ExitImage.DetachStore(_defaultColorSpaces);
                        else
                            viewVectorEventArgs.ExitImage = new BuilderSerializer((FormOptions)_defaultColorSpaces);

                        break;
                }
            }
        }

        /// <summary>
        /// Turns each outline entry that has a data stream into a synthetic WindowType page and
        /// draws it through ResolveNetwork. The page carries the entry's bounds, the handler's
        /// matrix and the previousKeywords entry.
        /// </summary>
        private void ClearResource(OptionsInvoker viewVectorEventArgs)
        {
            ActionEventArgs viewTransformState = null;
            PluginProvider selectionHandler = viewVectorEventArgs.TestOutline.OrderComponent.RemoveProcess as PluginProvider;

            // A missing previousKeywords entry is taken from _owner, so every synthetic page at
            // the end of the loop gets one.
            if (viewVectorEventArgs.CloseSolution[SelectionLoader.previousKeywords] == null)
                viewVectorEventArgs.CloseSolution[SelectionLoader.previousKeywords] = _owner.PublishBookmark[SelectionLoader.previousKeywords];

            // The copy's tiling side is pointed at the non-tiling data, so both sides of
            // optionsCopy describe the same fill.
            OptionsInvoker optionsCopy = new OptionsInvoker(viewVectorEventArgs);
            optionsCopy.FormatTeltanex = viewVectorEventArgs.LoadCommand;
            optionsCopy.PublishPane = viewVectorEventArgs.DetachClient;

            // One bounds array is reused for every entry; ViewVector refills it on each iteration
            // before it is read.
            double[] dummyBounds = new double[PaneManagerContextEditor.SaveLine(32801)];

            for (int i = PaneManagerContextEditor.SaveLine(32805); i < optionsCopy.ExtractOutline.Count; i += PaneManagerContextEditor.SaveLine(32893))
            {
                viewTransformState = new ActionEventArgs(optionsCopy.AddAspect);
                viewTransformState.ExitAssistant = optionsCopy.ExtractOutline[i].EditConfig;
                viewTransformState.EditSymbol = optionsCopy.ExtractOutline[i].RemoveProcess;

                // Each iteration applies DetachVector with the caller's SortRegistry and then
                // DetachStore with this entry's state, in that order, to the copy's SortRegistry.
                optionsCopy.SortRegistry.DetachVector(viewVectorEventArgs.SortRegistry);
                optionsCopy.SortRegistry.DetachStore(viewTransformState);

                ActionEventArgs contextTransform = selectionHandler.AttachOptions;

                TeltanexManager dataStream = selectionHandler.UncheckGroup(optionsCopy.ExtractOutline[i].DisposeMethod);
                // Entries for which UncheckGroup returns no stream are skipped without drawing.
                if (dataStream != null)
                {
                    optionsCopy.TestOutline.ViewVector(optionsCopy.ExtractOutline[i].DisposeMethod, dummyBounds);

                    // When one bounds slot equals a looked-up value, a different slot is
                    // overwritten with another looked-up value before the box is built.
                    if (dummyBounds[PaneManagerContextEditor.SaveLine(32809)] == PaneManagerContextEditor.AttachDrive(32813))
                    {
                        dummyBounds[PaneManagerContextEditor.SaveLine(32821)] = PaneManagerContextEditor.AttachDrive(32825);
                    }

                    // The whole stream is read into a buffer sized to its Length, starting from a
                    // looked-up position, and becomes the synthetic page's content bytes.
                    dataStream.Position = PaneManagerContextEditor.SaveLine(32833);
                    byte[] dataBuffer = new byte[dataStream.Length];
                    dataStream.Read(dataBuffer, PaneManagerContextEditor.SaveLine(32837), dataBuffer.Length);

                    WindowType page = new WindowType();
                    page.AllocateBookmark = dataBuffer;

                    SolutionList activeSolution = new SolutionList();
                    // The box list holds four scaled bounds values, the first two negated.
                    // ResolveNetwork later reads this namesCache entry as its matrix list.
                    activeSolution.ExtractOutline(new Component(-dummyBounds[PaneManagerContextEditor.SaveLine(32841)] * PaneManagerContextEditor.AttachDrive(32845)));
                    activeSolution.ExtractOutline(new Component(-dummyBounds[PaneManagerContextEditor.SaveLine(32853)] * PaneManagerContextEditor.AttachDrive(32857)));
                    activeSolution.ExtractOutline(new Component(dummyBounds[PaneManagerContextEditor.SaveLine(32865)] * PaneManagerContextEditor.AttachDrive(32869)));
                    activeSolution.ExtractOutline(new Component(dummyBounds[PaneManagerContextEditor.SaveLine(32877)] * PaneManagerContextEditor.AttachDrive(32881)));
                    page[SelectionLoader.namesCache] = activeSolution;

                    // The handler's six AttachOptions values are stored in cancelEnabled, the same
                    // six-value list that UpdateMenu reads as its context matrix.
                    SolutionList propertiesList = new SolutionList();
                    propertiesList.ExtractOutline(new Component(contextTransform.ToggleDatabase));
                    propertiesList.ExtractOutline(new Component(contextTransform.EditConfig));
                    propertiesList.ExtractOutline(new Component(contextTransform.RemoveProcess));
                    propertiesList.ExtractOutline(new Component(contextTransform.DisposeMethod));
                    propertiesList.ExtractOutline(new Component(contextTransform.ExitAssistant));
                    propertiesList.ExtractOutline(new Component(contextTransform.EditSymbol));
                    page[SelectionLoader.cancelEnabled] = propertiesList;

                    page[SelectionLoader.previousKeywords] = optionsCopy.CloseSolution[SelectionLoader.previousKeywords];

                    ResolveNetwork(page, optionsCopy, PaneManagerContextEditor.SaveLine(32889) != 0);
                }
            }
        }

        /// <summary>
        /// Works on a copy made with Array.Copy, so anything RebuildAddin does to its array
        /// argument never reaches matrix. DetachVector then gets both the original and the copy.
        /// </summary>
        private void ResolveImage(double[] matrix, OptionsInvoker viewVectorEventArgs, TextFileService e)
        {
            double[] shadingMatrix = new double[matrix.Length];
            Array.Copy(matrix, shadingMatrix, matrix.Length);

            MethodTree.RebuildAddin(_localTransform, shadingMatrix);
            _rootContext.DetachVector(matrix, shadingMatrix, viewVectorEventArgs, e);
        }

        /// <summary>
        /// Called by ResolveNetwork after the nested walk, and only when the page had a
        /// TextFileService stream.
        /// </summary>
        private void SelectIcon(OptionsInvoker viewVectorEventArgs, TextFileService e)
        {
            _rootContext.BuildBitmap(viewVectorEventArgs, e);
        }
    }
}
