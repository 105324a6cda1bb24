/*
 * Renders the page held by the PaneInvoker given to the constructor into images and other outputs.
 * A requested width and height go through a matrix built from the page box, the zoom and the
 * page's CleanComponent value, which yields a pixel box. The code then picks or creates a target
 * surface and drives a renderer over it. ReduceDialog is the main path: it renders synchronously
 * when ResolveImage is below 3, and otherwise waits on events that worker objects signal.
 * HidePartition renders through one PdfTileRenderer, and JoinEmulator and CopyLine drive the
 * designer into a Method result. The latest designer is kept so that ReplaceTextFile can stop it,
 * and the hyperlinks a render collects are exposed through EditConfig afterwards.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Runtime.InteropServices;

namespace MivaFen.Inspector {
    /// <summary>
    /// Holds per-page render state, so one instance should not run two renders at once:
    /// AttachNetwork overwrites the matrix field, each render replaces the designer field, and each
    /// render also replaces EditConfig.
    /// </summary>
    public class SelectionCollection {

        /// <summary>
        /// The page source used by every path: SaveMemory is the zoom, QuoteToolbox is the fallback
        /// page box, PublishProcess locates the page index and CleanComponent feeds the matrix.
        /// </summary>
        PaneInvoker lineAvailable;
        /// <summary>
        /// Matrix built by the latest AttachNetwork call; it is replaced on each call rather than
        /// reset.
        /// </summary>
        ActionEventArgs managerInitialized;
        /// <summary>
        /// Designer of the latest render or layout call; ReplaceTextFile uses it to stop work that
        /// is in progress.
        /// </summary>
        private DockingPaneDesigner activeMessage;
        /// <summary>
        /// Stop flag set by ReplaceTextFile and never cleared in this class, so once set,
        /// JoinEmulator and CopyLine return null from then on; it is volatile so that a write made
        /// on another thread is seen.
        /// </summary>
        private volatile bool lastPropStore;

        /// <summary>
        /// When set, this object supplies the bookmarks, acts as the GraphicRenderer of PDF
        /// canvases and receives AddAssembly after a render; when null, the render calls
        /// RemoveGroup on the target's AddMethod instead and uses a one-entry "Default" bookmark
        /// map.
        /// </summary>
        public OptionsLayout ToggleDatabase {
            get { return childVariable; }
            set { childVariable = value; }
        }
        OptionsLayout childVariable;

        /// <summary>
        /// Hyperlinks collected by the last ReduceDialog, JoinEmulator or CopyLine call; null when
        /// that call found none, not an empty array.
        /// </summary>
        public ReferenceInvoker[] EditConfig {
            get { return messageCollection; }
        }
        ReferenceInvoker[] messageCollection;

        public SelectionCollection(PaneInvoker lineAvailable) {
            this.lineAvailable = lineAvailable;
        }

        /// <summary>
        /// Creates a T and calls BuildBitmap on it with the ReplaceComponent and AttachDrive values
        /// of the box that AttachNetwork computes for the requested size, using the page's default
        /// box.
        /// </summary>
        public T RemoveProcess<T>(double lineAvailable, double managerInitialized) where T : FormAttribute, new() {
            PartitionAttribute fixingInfo = AttachNetwork(lineAvailable, managerInitialized, null);
            T content = new T();
            content.BuildBitmap(fixingInfo.ReplaceComponent, fixingInfo.AttachDrive);
            return content;
        }

        /// <summary>
        /// Square request: the single value is used as both width and height.
        /// </summary>
        public ActionList DisposeMethod(double lineAvailable) {
            return DisposeMethod(lineAvailable, lineAvailable);
        }
        /// <summary>
        /// Returns the pixel extent of the mapped box; for example, coordinates {10, 20, 110, 70}
        /// give 100 by 50.
        /// </summary>
        public ActionList DisposeMethod(double lineAvailable, double managerInitialized) {
            int[] coords = ExitAssistant(lineAvailable, managerInitialized);
            return new ActionList(coords[2] - coords[0], coords[3] - coords[1]);
        }

        /// <summary>
        /// Order of the result is the box's lineAvailable, managerInitialized, activeMessage and
        /// lastPropStore fields, so indexes 2 and 3 are the far edges and indexes 0 and 1 the near
        /// edges.
        /// </summary>
        public int[] ExitAssistant(double lineAvailable, double managerInitialized) {
            PartitionAttribute fixingInfo = AttachNetwork(lineAvailable, managerInitialized, null);
            int[] coords = new int[4];
            coords[0] = fixingInfo.lineAvailable;
            coords[1] = fixingInfo.managerInitialized;
            coords[2] = fixingInfo.activeMessage;
            coords[3] = fixingInfo.lastPropStore;
            return coords;
        }

        /// <summary>
        /// Static form of AttachNetwork for a caller-supplied box and angle-like value; it applies
        /// no zoom, so a size of 200 by 100 gives the factors 100 and -50.
        /// </summary>
        public static int[] EditSymbol(ResourceTree lineAvailable, int managerInitialized, double activeMessage, double lastPropStore) {
            ActionEventArgs matrix = new ActionEventArgs();
            double diff, scaleY, right, bottom;

            // Half the requested size; the Y factor is negated when passed on.
            diff = activeMessage / 2.0;
            scaleY = lastPropStore / 2.0;
            // Composes three steps in this order: the negated SaveLine and ToggleDatabase edges of
            // the box, the half-size factors, then the step built from managerInitialized. The
            // flag passed with each step comes from a configuration lookup, and changing the order
            // changes the result.
            matrix.PublishReference(-lineAvailable.SaveLine, -lineAvailable.ToggleDatabase);
            matrix.DetachStore(ActionEventArgs.ShowConnection(diff, -scaleY), PaneManagerContextEditor.SaveLine(31077) != 0);
            matrix.DetachStore(ActionEventArgs.RemoveGroup(managerInitialized), PaneManagerContextEditor.SaveLine(31081) != 0);
            // The variables are reused here to hold the four box edges that are mapped through the
            // matrix.
            diff = lineAvailable.SaveLine;
            scaleY = lineAvailable.RebuildAddin;
            right = lineAvailable.AttachDrive;
            bottom = lineAvailable.ToggleDatabase;
            double[] coords = matrix.SelectProcess(diff, scaleY, right, bottom);
            int[] final = new int[4];
            // PartitionAttribute.ToggleDatabase turns the four mapped doubles into the integer
            // edges returned to the caller.
            PartitionAttribute.ToggleDatabase(coords[0], coords[1], coords[2], coords[3], out final[0], out final[1], out final[2], out final[3]);
            return final;
        }

        /// <summary>
        /// Builds the matrix stored in the managerInitialized field and maps the page box through
        /// it. A null activeMessage falls back to the page's QuoteToolbox, which covers callers
        /// that pass a PublishNode lookup that found nothing. With zoom 2 and a width of 100,
        /// scaleX is 2 * 100 / 2 = 100.
        /// </summary>
        internal PartitionAttribute AttachNetwork(double lineAvailable, double managerInitialized, ResourceTree activeMessage) {
            double zoom = this.lineAvailable.SaveMemory;
            ResourceTree resMgr = activeMessage;
            if (resMgr == null)
                resMgr = this.lineAvailable.QuoteToolbox;
            this.managerInitialized = new ActionEventArgs();
            double diff, scaleX, scaleY, right, bottom;

            // The requested size is first multiplied by the zoom and then halved.
            scaleX = zoom * lineAvailable / 2.0;
            scaleY = zoom * managerInitialized / 2.0;
            diff = resMgr.SaveLine;
            right = resMgr.AttachDrive;
            bottom = resMgr.ToggleDatabase;
            // Step order matches EditSymbol, except that the factors include the zoom and the
            // third step uses the page's CleanComponent.
            this.managerInitialized.PublishReference(-diff, -bottom);
            this.managerInitialized.DetachStore(ActionEventArgs.ShowConnection(scaleX, -scaleY), PaneManagerContextEditor.SaveLine(31137) != 0);
            this.managerInitialized.DetachStore(ActionEventArgs.RemoveGroup(this.lineAvailable.CleanComponent), PaneManagerContextEditor.SaveLine(31141) != 0);
            diff = resMgr.SaveLine;
            scaleY = resMgr.RebuildAddin;
            right = resMgr.AttachDrive;
            bottom = resMgr.ToggleDatabase;
            double[] coords = this.managerInitialized.SelectProcess(diff, scaleY, right, bottom);
            // The mapped doubles are handed to the PartitionAttribute constructor, which provides
            // the integer edges and the size values read by the callers.
            PartitionAttribute fixingInfo = new PartitionAttribute(coords[0], coords[1], coords[2], coords[3]);
            return fixingInfo;
        }

        #region Create Bitmap
        /// <summary>
        /// Needs a non-null ResourceList; it renders without writing to any stream, using the
        /// AddinEventArgs.lineAvailable default.
        /// </summary>
        public ActionList ReduceDialog(ResourceList lineAvailable) {
            if (lineAvailable == null)
                throw new ArgumentNullException("metafileManager");
            return ReduceDialog(null, AddinEventArgs.lineAvailable, lineAvailable);
        }

        /// <summary>
        /// Square render: the one value becomes both FreeView and RemoveGroup of a new
        /// ResourceList, which is then rendered to the given stream.
        /// </summary>
        public ActionList ReduceDialog(double lineAvailable, Stream managerInitialized, AddinEventArgs activeMessage) {
            ResourceList mf = new ResourceList();
            mf.FreeView = mf.RemoveGroup = lineAvailable;
            return ReduceDialog(managerInitialized, activeMessage, mf);
        }
        /// <summary>
        /// Main render path. It resolves the target size, builds the pixel box, picks or creates
        /// the target surface, renders synchronously or through waited workers depending on
        /// ResolveImage, and can then write the target to a stream. It returns the box's pixel
        /// width and height.
        /// </summary>
        public ActionList ReduceDialog(Stream lineAvailable, AddinEventArgs managerInitialized, ResourceList activeMessage) {
            double origWidth, origHeight, zoom;
            ResourceTree propMgr;

            // A null options object means default settings; the caller's FreeView and RemoveGroup
            // are overwritten below and put back at the end.
            if (activeMessage == null) activeMessage = new ResourceList();

            // When the page belongs to a PublishProcess whose DeployNode is set, that node's
            // ToggleDatabase value replaces OrderComponent on the options.
            if (this.lineAvailable.PublishProcess != null && this.lineAvailable.PublishProcess.DeployNode != null) {
                activeMessage.OrderComponent = this.lineAvailable.PublishProcess.DeployNode.ToggleDatabase;
            }

            origWidth = activeMessage.FreeView;
            origHeight = activeMessage.RemoveGroup;
            zoom = this.lineAvailable.SaveMemory;
            // Box lookup keyed by SaveDevice; when the lookup gives null, the page's QuoteToolbox
            // is used.
            propMgr = this.lineAvailable.PublishNode(activeMessage.SaveDevice);
            if (propMgr == null)
                propMgr = this.lineAvailable.QuoteToolbox;

            int w, h;
            ActionList ph = activeMessage.ExtractStub;
            // A placeholder size overrides FreeView and RemoveGroup. A side counts as given only
            // when its sum is positive, and when only one side is given, both dimensions get the
            // value derived from it.
            if (ph != null) {
                w = (int)(ph.SaveLine + PaneManagerContextEditor.AttachDrive(31169));
                h = (int)(ph.RebuildAddin + PaneManagerContextEditor.AttachDrive(31177));
                if (w <= 0) {
                    if (h <= 0) {
                        // A placeholder with neither side positive cannot produce a size.
                        throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(32773));
                    }
                    else {
                        // the only "h" property was set
                        activeMessage.RemoveGroup = h * PaneManagerContextEditor.AttachDrive(31229) / propMgr.DisposeMethod;
                        activeMessage.FreeView = activeMessage.RemoveGroup;
                    }
                }
                else {
                    if (h <= 0) {
                        // the only "w" property was set
                        activeMessage.FreeView = w * PaneManagerContextEditor.AttachDrive(31217) / propMgr.RemoveProcess;
                        activeMessage.RemoveGroup = activeMessage.FreeView;
                    }
                    else {
                        // both "w" and "h" properties were set
                        activeMessage.FreeView = w * PaneManagerContextEditor.AttachDrive(31197) / propMgr.RemoveProcess;
                        activeMessage.RemoveGroup = h * PaneManagerContextEditor.AttachDrive(31205) / propMgr.DisposeMethod;
                    }
                }
            }

            // From here the size in FreeView and RemoveGroup is final, so the box reflects any
            // placeholder override.
            PartitionAttribute fixingInfo = AttachNetwork(activeMessage.FreeView, activeMessage.RemoveGroup, propMgr);
            FormAttribute content = activeMessage.DetachVector;
            // With an existing target, AddMethod is used. When its PublishPane equals
            // ImageResolver.currentName, a new surface of the box size is made: a PaneDesigner for
            // StreamType targets, or an ImageSet otherwise.
            if (content != null) {
                content = content.AddMethod;
                if (content.PublishPane == ImageResolver.currentName) {
                    if (content is StreamType) {
                        content = new PaneDesigner(fixingInfo.lineAvailable, fixingInfo.managerInitialized,
                            fixingInfo.activeMessage - fixingInfo.lineAvailable, fixingInfo.lastPropStore - fixingInfo.managerInitialized);
                    }
                    else {
                        content = new ImageSet(fixingInfo.lineAvailable, fixingInfo.managerInitialized,
                            fixingInfo.activeMessage - fixingInfo.lineAvailable, fixingInfo.lastPropStore - fixingInfo.managerInitialized);
                    }
                }
                // The surface must accept the box's width and height; otherwise the error reports
                // the surface size next to the box values.
                if (!content.ViewVector(fixingInfo.activeMessage - fixingInfo.lineAvailable, fixingInfo.lastPropStore - fixingInfo.managerInitialized)) {
                    throw new ArgumentException(String.Concat(
                        IconConverterContextEditor.NavigateXmlFile(32826),
                        Environment.NewLine,
                        String.Format(IconConverterContextEditor.NavigateXmlFile(32913), content.SelectIcon, content.SaveDevice),
                        Environment.NewLine,
                        String.Format(IconConverterContextEditor.NavigateXmlFile(32980), fixingInfo.ReplaceComponent, fixingInfo.AttachDrive)));
                }
            }
            else {
                // Without a target, a TreeNodeToken of the box size is created and stored on the
                // options, so the caller can read it afterwards.
                content = new TreeNodeToken(fixingInfo.lineAvailable, fixingInfo.managerInitialized,
                    fixingInfo.activeMessage - fixingInfo.lineAvailable, fixingInfo.lastPropStore - fixingInfo.managerInitialized);
                activeMessage.DetachVector = content;
            }
            content.lockMap = new PartitionAttribute(fixingInfo);
            // When the drawing surface differs from the options' target, the target gets its own
            // copy of the box as well.
            if (activeMessage.DetachVector != null && activeMessage.DetachVector != content) {
                activeMessage.DetachVector.lockMap = new PartitionAttribute(fixingInfo);
            }
            ManualResetEventSlim[] countdownEvents = null;
            var pageTotal = activeMessage.ResolveImage;
            // A ResolveImage of 3 is passed to ShowConnection as 1, although the branch below
            // still treats 3 as a worker mode.
            if (pageTotal == 3) pageTotal = 1;
            content.ShowConnection(pageTotal);

            // Index of this page within its PublishProcess, or 0 for a standalone page.
            int currentPageIndex = this.lineAvailable.PublishProcess != null ? this.lineAvailable.PublishProcess.NavigateAssembly.IndexOf(this.lineAvailable) : 0;
            PdfTileRenderer canvas;
            // Mode 0 is the only one that creates a PdfTileRenderer; every other value creates a
            // BitmapCollection. Modes 1, 4 and the rest map to the collection modes 0, 1 and 2,
            // with one event slot for mode 1 and two for the others.
            switch (activeMessage.ResolveImage) {
                case 0:
                    canvas = new PdfTileRenderer(PaneManagerContextEditor.SaveLine(31289), PaneManagerContextEditor.SaveLine(31293), activeMessage.CloneMenuItem);
                    canvas.GraphicRenderer = childVariable;
                    break;
                case 1:
                    countdownEvents = new System.Threading.ManualResetEventSlim[1];
                    canvas = new BitmapCollection(currentPageIndex, 0, childVariable, countdownEvents);
                    break;
                case 4:
                    countdownEvents = new System.Threading.ManualResetEventSlim[2];
                    canvas = new BitmapCollection(currentPageIndex, 1, childVariable, countdownEvents);
                    break;
                default:
                    countdownEvents = new System.Threading.ManualResetEventSlim[2];
                    canvas = new BitmapCollection(currentPageIndex, 2, childVariable, countdownEvents);
                    break;
            }

            // Rendering is framed by BeginRender and EndRender on every path, and EndRender runs
            // only after drawing or after all waits finish.
            canvas.BeginRender(content, fixingInfo, null, propMgr, activeMessage, this.lineAvailable.CleanComponent, zoom);
            List<ReferenceInvoker> hyperlinks = new List<ReferenceInvoker>();
            // The hyperlinks list is shared with the designer, and it is read after rendering to
            // fill EditConfig.
            this.activeMessage = new DockingPaneDesigner(this.lineAvailable, currentPageIndex, activeMessage, hyperlinks);
            // With no OptionsLayout set, the bookmarks are a new map holding one "Default" entry.
            Dictionary<string, string> bookmarks = childVariable != null ? childVariable.DetachStore : new Dictionary<string, string>();
            if (childVariable == null) {
                bookmarks = new System.Collections.Generic.Dictionary<string, string>();
                bookmarks["Default"] = "Default";
            }
            // Values below 3, which include mode 0 and mode 1, draw on the calling thread through
            // a MemorySite. The designer receives the zoomed half-size as the drawing extent.
            if (activeMessage.ResolveImage < 3) {
                MemorySite gr;
                gr = new MemorySite(canvas, activeMessage);
                this.activeMessage.ProcessMenu(canvas, gr, zoom * activeMessage.FreeView / 2.0, zoom * activeMessage.RemoveGroup / 2.0, activeMessage, bookmarks);
                canvas.EndRender();
                if (childVariable != null) {
                    childVariable.AddAssembly();
                }
                else {
                    activeMessage.DetachVector.AddMethod.RemoveGroup();
                }
            }
            else {
                // Values of 3 and above come here, and none of them used the PdfTileRenderer case,
                // so the cast to BitmapCollection below holds.
                IconTable cr;
                cr = new IconTable(canvas, activeMessage);
                // Slot 1 is created unsignaled and given to the ResourceTable, and the wait below
                // blocks until it is set.
                countdownEvents[1] = new System.Threading.ManualResetEventSlim(false);
                ResourceTable rt = new ResourceTable(this.activeMessage, cr, zoom, activeMessage, bookmarks, countdownEvents[1]);
                rt.ExitAssistant();

                System.Threading.WaitHandle[] handles = new System.Threading.WaitHandle[countdownEvents.Length];

                for (int i = 0; i < handles.Length; i++)
                    handles[i] = countdownEvents[i].WaitHandle;

                // Waits on each event in array order, which returns only after all of them are
                // signalled; they are disposed only after that.
                foreach (System.Threading.ManualResetEventSlim manualResetEvent in countdownEvents)
                    manualResetEvent.WaitHandle.WaitOne();

                for (int i = 0; i < countdownEvents.Length; i++)
                    countdownEvents[i].Dispose();

                canvas.EndRender();

                // Error codes are checked only after EndRender and the cleanup step, so the canvas
                // is finished before any exception leaves.
                BitmapCollection canvas2 = (BitmapCollection)canvas;
                if (childVariable != null) {
                    canvas2.DisableAssistant();
                }
                else {
                    activeMessage.DetachVector.AddMethod.RemoveGroup();
                }

                // A failure from the table worker is rethrown as PathDictionary when it has the
                // bad-image-format code, or when the error handling asks for an exception (the first two
                // handling kinds). Other
                // codes from that worker are ignored here.
                ReferenceInvoker entry = rt.RemoveProcess;
                if (entry != null) {
                    if (entry.ReplaceComponent == ViewDictionary.lineAvailable)
                        throw new PathDictionary(entry.AttachDrive);
                    if (activeMessage.CleanComponent == OutlineContext.lineAvailable ||
                       activeMessage.CleanComponent == OutlineContext.managerInitialized)
                        throw new PathDictionary(entry.AttachDrive);
                }

                // Entries reported by the canvas are checked for the same bad-image-format code,
                // and the first match is thrown.
                List<ReferenceInvoker> entries = canvas2.AddAssembly();
                for (int i = 0; i < entries.Count; i++) {
                    if (entries[i].ReplaceComponent == ViewDictionary.lineAvailable)
                        throw new PathDictionary(entries[i].AttachDrive);
                }
            }

            // With a non-null stream, the surface writes itself out using the options and the
            // event arguments.
            if (lineAvailable != null) {
                content.DetachVector(lineAvailable, activeMessage, managerInitialized);
            }

            messageCollection = null;
            if (hyperlinks.Count > 0) {
                messageCollection = hyperlinks.ToArray();
            }

            // Restores the caller's sizes that the placeholder branch may have changed; the return
            // value reflects the box actually used.
            activeMessage.FreeView = origWidth;
            activeMessage.RemoveGroup = origHeight;
            return new ActionList(fixingInfo.activeMessage - fixingInfo.lineAvailable, fixingInfo.lastPropStore - fixingInfo.managerInitialized);
        }

        /// <summary>
        /// Lays out the page without options and returns the Method result, or null once
        /// ReplaceTextFile has set the stop flag.
        /// </summary>
        public AddinLayout JoinEmulator() {
            return JoinEmulator(null);
        }
        public AddinLayout JoinEmulator(ResourceList lineAvailable) {
            if (lineAvailable == null)
                lineAvailable = new ResourceList();
            List<ReferenceInvoker> hyperlinks = new List<ReferenceInvoker>();
            int currentPage = 0;
            if (this.lineAvailable.PublishProcess != null)
                currentPage = this.lineAvailable.PublishProcess.NavigateAssembly.IndexOf(this.lineAvailable);
            // The designer is stored before the stop check, so ReplaceTextFile can reach it during
            // ProcessMenu.
            activeMessage = new DockingPaneDesigner(this.lineAvailable, currentPage, lineAvailable, hyperlinks);

            if (lastPropStore) {
                return null;
            }
            else {
                Dictionary<string, string> bookmarks;
                if (childVariable != null) {
                    bookmarks = childVariable.DetachStore;
                }
                else {
                    bookmarks = new System.Collections.Generic.Dictionary<string, string>();
                    bookmarks["Default"] = "Default";
                }

                DialogOptions context;
                context = null;
                // An AddinLayout already attached as AttachCommand.EditConfig lends its SaveLine
                // as the context for the new Method; otherwise the context is null.
                AddinLayout asEx = lineAvailable.AttachCommand.EditConfig as AddinLayout;
                if (asEx != null)
                    context = asEx.SaveLine;

                Method resultMgr;
                resultMgr = new Method(context);

                // No canvas is passed, and the fixed 100 by 100 extent is used instead of a size
                // computed from the page box.
                activeMessage.ProcessMenu(null, resultMgr, 100.0, 100.0, lineAvailable, bookmarks);

                AddinLayout result;
                // The result is built from the Method's SelectIcon, and its RebuildAddin is set to
                // the page's CleanComponent value.
                result = new AddinLayout(resultMgr.SelectIcon);
                result.RebuildAddin = this.lineAvailable.CleanComponent;

                messageCollection = null;
                if (hyperlinks.Count > 0) {
                    messageCollection = hyperlinks.ToArray();
                }
                return result;
            }
        }
        /// <summary>
        /// Same flow as JoinEmulator, except that drawing goes through CopyMethod with the
        /// SymbolStack and the extra int.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public AddinLayout CopyLine(SymbolStack lineAvailable, ResourceList managerInitialized, int activeMessage) {
            if (managerInitialized == null)
                managerInitialized = new ResourceList();
            List<ReferenceInvoker> hyperlinks = new List<ReferenceInvoker>();
            int currentPage = 0;
            if (this.lineAvailable.PublishProcess != null)
                currentPage = this.lineAvailable.PublishProcess.NavigateAssembly.IndexOf(this.lineAvailable);
            this.activeMessage = new DockingPaneDesigner(this.lineAvailable, currentPage, managerInitialized, hyperlinks);

            if (lastPropStore) {
                return null;
            }
            else {
                Dictionary<string, string> bookmarks;
                if (childVariable != null) {
                    bookmarks = childVariable.DetachStore;
                }
                else {
                    bookmarks = new System.Collections.Generic.Dictionary<string, string>();
                    bookmarks["Default"] = "Default";
                }

                DialogOptions context;
                context = null;
                AddinLayout asEx = managerInitialized.AttachCommand.EditConfig as AddinLayout;
                if (asEx != null)
                    context = asEx.SaveLine;

                Method resultMgr;
                resultMgr = new Method(context);

                this.activeMessage.CopyMethod(lineAvailable, resultMgr, 100.0, 100.0, managerInitialized, bookmarks, activeMessage);

                AddinLayout result;
                result = new AddinLayout(resultMgr.SelectIcon);
                result.RebuildAddin = this.lineAvailable.CleanComponent;

                messageCollection = null;
                if (hyperlinks.Count > 0) {
                    messageCollection = hyperlinks.ToArray();
                }
                return result;
            }
        }

        /// <summary>
        /// Sets the stop flag first and then stops the current designer. A render that starts
        /// afterwards creates a new designer, and only JoinEmulator and CopyLine check the flag.
        /// </summary>
        public void ReplaceTextFile() {
            lastPropStore = true;
            if (activeMessage != null) {
                activeMessage.DisableAssistant();
            }
        }

        /// <summary>
        /// Renders through a single PdfTileRenderer that gets the AddinLayout as well. Size
        /// handling and the stream write-out match ReduceDialog, and the options' sizes are
        /// restored before returning.
        /// </summary>
        public ActionList HidePartition(AddinLayout lineAvailable, Stream managerInitialized, AddinEventArgs activeMessage, ResourceList lastPropStore) {
            if (lastPropStore == null)
                lastPropStore = new ResourceList();
            double oldW = lastPropStore.FreeView;
            double oldH = lastPropStore.RemoveGroup;
            ResourceTree propMgr = this.lineAvailable.PublishNode(lastPropStore.SaveDevice);
            if (propMgr == null)
                propMgr = this.lineAvailable.QuoteToolbox;
            int w, h;
            ActionList ph = lastPropStore.ExtractStub;
            if (ph != null) {
                w = (int)(ph.SaveLine + PaneManagerContextEditor.AttachDrive(31457));
                h = (int)(ph.RebuildAddin + PaneManagerContextEditor.AttachDrive(31465));
                if (w <= 0) {
                    if (h <= 0) {
                        throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(32773));
                    }
                    else {
                        // the only "h" property was set
                        lastPropStore.RemoveGroup = h * PaneManagerContextEditor.AttachDrive(31517) / propMgr.DisposeMethod;
                        lastPropStore.FreeView = lastPropStore.RemoveGroup;
                    }
                }
                else {
                    if (h <= 0) {
                        // the only "w" property was set
                        lastPropStore.FreeView = w * PaneManagerContextEditor.AttachDrive(31505) / propMgr.RemoveProcess;
                        lastPropStore.RemoveGroup = lastPropStore.FreeView;
                    }
                    else {
                        // both "w" and "h" properties were set
                        lastPropStore.FreeView = w * PaneManagerContextEditor.AttachDrive(31485) / propMgr.RemoveProcess;
                        lastPropStore.RemoveGroup = h * PaneManagerContextEditor.AttachDrive(31493) / propMgr.DisposeMethod;
                    }
                }
            }

            // PublishNode may give null here, and AttachNetwork then falls back to QuoteToolbox,
            // the same box as propMgr.
            PartitionAttribute fixingInfo = AttachNetwork(lastPropStore.FreeView, lastPropStore.RemoveGroup, this.lineAvailable.PublishNode(lastPropStore.SaveDevice));
            FormAttribute content;

            // An existing target is replaced by an ImageSet when its pane is currentName. With no
            // target, a QueueInvoker is made, and it is not stored on the options.
            if (lastPropStore.DetachVector != null) {
                content = lastPropStore.DetachVector.AddMethod;
                if (content.PublishPane == ImageResolver.currentName) {
                    content = new ImageSet(fixingInfo.lineAvailable, fixingInfo.managerInitialized,
                        fixingInfo.activeMessage - fixingInfo.lineAvailable, fixingInfo.lastPropStore - fixingInfo.managerInitialized);
                }
            }
            else {
                content = new QueueInvoker(fixingInfo.lineAvailable, fixingInfo.managerInitialized,
                    fixingInfo.activeMessage - fixingInfo.lineAvailable, fixingInfo.lastPropStore - fixingInfo.managerInitialized);
            }

            // The same size check and error text as in ReduceDialog.
            if (!content.ViewVector(fixingInfo.activeMessage - fixingInfo.lineAvailable, fixingInfo.lastPropStore - fixingInfo.managerInitialized)) {
                throw new ArgumentException(String.Concat(
                    IconConverterContextEditor.NavigateXmlFile(32826),
                    Environment.NewLine,
                    String.Format(IconConverterContextEditor.NavigateXmlFile(32913), content.SelectIcon, content.SaveDevice),
                    Environment.NewLine,
                    String.Format(IconConverterContextEditor.NavigateXmlFile(32980), fixingInfo.ReplaceComponent, fixingInfo.AttachDrive)));
            }

            content.lockMap = new PartitionAttribute(fixingInfo);

            // PdfTileRenderer is built with zero arguments here, and RenderSurface draws the whole
            // surface in one call before EndRender.
            PdfTileRenderer gr = new PdfTileRenderer(0, 0);
            gr.GraphicRenderer = childVariable;
            gr.RenderSurface(content, fixingInfo, null, propMgr, lastPropStore, lineAvailable, this.lineAvailable.CleanComponent, this.lineAvailable.SaveMemory);
            gr.EndRender();

            // Finishing step: the OptionsLayout when one is set, otherwise RemoveGroup on the
            // surface's AddMethod.
            if (childVariable != null) {
                childVariable.AddAssembly();
            }
            else {
                content.AddMethod.RemoveGroup();
            }

            if (managerInitialized != null) {
                content.DetachVector(managerInitialized, lastPropStore, activeMessage);
            }

            lastPropStore.FreeView = oldW; lastPropStore.RemoveGroup = oldH;

            return new ActionList(fixingInfo.activeMessage - fixingInfo.lineAvailable, fixingInfo.lastPropStore - fixingInfo.managerInitialized);
        }

        /// <summary>
        /// Writes a surface to a stream through ContextEventArgs. For a currentName target, the
        /// source is first drawn into the target, which then becomes the surface written, and the
        /// flag passed on becomes 1. The surface must be an XmlFileCollection, or the cast throws
        /// InvalidCastException.
        /// </summary>
        private void DetachStore(FormAttribute lineAvailable, ResourceList managerInitialized, Stream activeMessage) {
            int bookmarkCount = 0;
            BitmapStream sbox;
            StreamType stimer;
            if (managerInitialized.DetachVector != null &&
              managerInitialized.DetachVector.PublishPane == ImageResolver.currentName) {
                bookmarkCount = 1;
                sbox = managerInitialized.DetachVector as BitmapStream;
                if (sbox != null) {
                    // BitmapStream is tried before StreamType, and a target of neither type leaves
                    // the source unchanged while still setting the flag.
                    sbox.AttachBitmap.ToggleDatabase(lineAvailable as ControlHelper, sbox);
                    lineAvailable = sbox;
                }
                else {
                    stimer = managerInitialized.DetachVector as StreamType;
                    if (stimer != null) {
                        stimer.AttachBitmap.ToggleDatabase(lineAvailable as PaneDesigner, stimer);
                        lineAvailable = stimer;
                    }
                }
            }

            ContextEventArgs editContext = new ContextEventArgs(lineAvailable.SelectIcon, lineAvailable.SaveDevice, (XmlFileCollection)lineAvailable, lineAvailable.CheckAddin);
            editContext.ProcessMenu = bookmarkCount;
            editContext.ReduceDialog(activeMessage);
        }

        /// <summary>
        /// Writes a surface through OptionsTable. pageSize is 2 unless the pane is rootUri, in
        /// which case it is 1. A currentName target causes the drawing to be Group4-encoded, and
        /// lastPropStore is then forced to 1.
        /// </summary>
        private void PublishReference(FormAttribute lineAvailable, ResourceList managerInitialized, Stream activeMessage, int lastPropStore) {
            short pageSize = (short)2;
            int currentPage = 0;
            TeltanexManager resultMgr = null;

            if (lineAvailable.PublishPane == ImageResolver.rootUri) {
                pageSize = (short)1;
            }

            // With a black-and-white target, the drawing is binarized into that target (a
            // stream-backed proxy sized to the source), which is recreated when its size does not
            // match.
            if (managerInitialized.DetachVector != null &&
                managerInitialized.DetachVector.PublishPane == ImageResolver.currentName) {
                currentPage = 1;
                Stream command;
                if (managerInitialized.DetachVector is StreamType) {
                    StreamType sbox = managerInitialized.DetachVector as StreamType;
                    // A StreamType target that does not accept the source size is replaced by a
                    // new one of that size and stored on the options.
                    if (!sbox.ViewVector(lineAvailable.SelectIcon, lineAvailable.SaveDevice)) {
                        sbox = new StreamType(lineAvailable.SelectIcon, lineAvailable.SaveDevice);
                        managerInitialized.DetachVector = sbox;
                    }
                    sbox.AttachBitmap.ToggleDatabase(lineAvailable as PaneDesigner, sbox);
                    command = sbox.CreateStream();
                    (command as RowImageStream).RowLength = (lineAvailable.SelectIcon + 1) / 2;
                    lineAvailable = sbox;
                }
                else {
                    BitmapStream proxy = managerInitialized.DetachVector as BitmapStream;
                    if (proxy == null || !proxy.ViewVector(lineAvailable.SelectIcon, lineAvailable.SaveDevice)) {
                        proxy = new BitmapStream(lineAvailable.SelectIcon, lineAvailable.SaveDevice);
                        managerInitialized.DetachVector = proxy;
                    }
                    // The proxy's box covers the full source, from (0, 0) to its width and height.
                    proxy.lockMap = new PartitionAttribute(0, 0, lineAvailable.SelectIcon, lineAvailable.SaveDevice);
                    proxy.AttachBitmap.ToggleDatabase(lineAvailable as ControlHelper, proxy);
                    command = proxy.CreateStream();
                    lineAvailable = proxy;
                }

                Group4Encoder buttonHandler;
                // Encodes the binarized target from its stream; the last argument is a flag read
                // from configuration.
                buttonHandler = new Group4Encoder(lineAvailable.SelectIcon, lineAvailable.SaveDevice, command, PaneManagerContextEditor.SaveLine(31633) != 0);
                resultMgr = buttonHandler.Encode();
                lastPropStore = 1;
            }

            OptionsTable result;
            // Encoded data is used when present; otherwise the table is built from the raw
            // surface, which must be an XmlFileCollection.
            if (resultMgr != null) {
                result = new OptionsTable(lineAvailable.SelectIcon, lineAvailable.SaveDevice, resultMgr);
            }
            else {
                result = new OptionsTable(lineAvailable.SelectIcon, lineAvailable.SaveDevice, (XmlFileCollection)lineAvailable, lineAvailable.CheckAddin);
            }

            // The two option values are truncated to int when copied onto the table.
            result.DisableAssistant = (int)managerInitialized.ShowConnection;
            result.AddAssembly = (int)managerInitialized.SelectProcess;
            result.SaveAspect = pageSize;
            result.DisposeGroup = lineAvailable.ViewPane; result.ProcessMenu = currentPage;
            result.OrderComponent(activeMessage, 0, lastPropStore, 1);
        }
        #endregion

        #region building image
        /// <summary>
        /// Square Bitmap: the single value is used as both width and height.
        /// </summary>
        public Bitmap ReduceDialog(double lineAvailable) {
            return ReduceDialog(lineAvailable, lineAvailable);

        }
        /// <summary>
        /// Creates a RegistryScope&lt;int&gt; sized from the pixel box and renders into it through
        /// the ResourceList overload of ReduceDialog. Its TestOutline pixels are then copied into a
        /// 32bpp ARGB Bitmap in one block, which works because rows of that format need no padding;
        /// this needs TestOutline to hold the pixel rows in order without gaps.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Bitmap ReduceDialog(double lineAvailable, double managerInitialized) {
            RegistryScope<int> content = this.RemoveProcess<RegistryScope<int>>(lineAvailable, managerInitialized);
            ResourceList metafile = new ResourceList(
                lineAvailable,
                managerInitialized,
                content);
            ActionList endPt = ReduceDialog(metafile);
            Bitmap image = new Bitmap(content.SelectIcon, content.SaveDevice, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            System.Drawing.Imaging.BitmapData bmpData = image.LockBits(new Rectangle(0, 0, content.SelectIcon, content.SaveDevice),
                System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            System.Runtime.InteropServices.Marshal.Copy(content.TestOutline, 0,
                bmpData.Scan0, content.TestOutline.Length);
            image.UnlockBits(bmpData);
            return image;
        }

        #endregion

    }
}
