/*
 * Decides which regions of a PdfDocumentView need rendering and hands them as one batch to a
 * ComponentManager, using a ViewToken as a cache of ImageContext objects. BuildReference checks
 * each requested context out of the cache and gathers those still to render. It then computes
 * their bounding box and shared buffer, picks the render list from the document and queues a
 * ViewManager. The ComponentManager calls back: PrintFile clears the contexts' flags and passes
 * them to their source, ResolveStore passes them to their source and returns them to the cache,
 * and ListAssembly calls the view's CloseMenu. Dispose waits for the manager's signal before
 * releasing the cache.
 */
using MivaFen.Annotations;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace MivaFen.View.Win
{
    internal class MenuItemEditor : IDisposable
    {
        /// <summary>
        /// Sequence number given to each queued ViewManager; as a uint it wraps after its maximum.
        /// </summary>
        private uint checkWindow;
        private PdfDocumentView sortDisk;
        private ComponentManager activator;
        /// <summary>
        /// Shared buffer reused across batches and grown only by TestToolbar.
        /// </summary>
        private int[] closeMenu;
        private ViewToken appPath;

        internal MenuItemEditor(PdfDocumentView text)
        {
            this.sortDisk = text;
            this.appPath = new ViewToken();
            activator = new ComponentManager(this);
            this.activator.keywords += new SendOrPostCallback(this.PrintFile);
            this.activator.syncObjectAvailable += new SendOrPostCallback(this.ResolveStore);
            this.activator.syncObjectLength += new SendOrPostCallback(this.ListAssembly);
            this.checkWindow = 0;
        }

        internal PdfDocumentView JoinSelection
        {
            get { return sortDisk; }
        }

        internal ViewToken EditMethod
        {
            get { return appPath; }
        }

        internal IGraphicRendererFactory ConnectGroup
        {
            get { return activator.UncheckTextFile; }
            set { activator.UncheckTextFile = value; }
        }

        internal bool DisposeDrive
        {
            get { return activator.JoinActivator; }
        }

        /// <summary>
        /// Returns the map of contexts the caller should keep. Contexts already rendered
        /// (LoadPackage false) stay under their original key, and the rest are stored under their
        /// own key. Those that allowance.CheckStub rejects are also registered with allowance and
        /// rendered together in one batch. bySound is added to twice an annotation's index to pick
        /// one of its render lists, and it is passed on to the ViewManager.
        /// </summary>
        internal Dictionary<long, ImageContext> BuildReference(Dictionary<long, ImageContext> activeNodes, TextFileContext allowance, int bySound, double from, double to)
        {
            Dictionary<long, ImageContext> optionsSupport = new Dictionary<long, ImageContext>();
            List<ImageContext> requireBrush = new List<ImageContext>();

            foreach (KeyValuePair<long, ImageContext> entry in activeNodes)
            {
                ImageContext move = this.appPath.ConnectGroup(entry.Value);

                if (!move.LoadPackage)
                {
                    optionsSupport.Add(entry.Key, move);
                    continue;
                }

                if (!allowance.CheckStub(entry.Value))
                {
                    requireBrush.Add(move);
                    move.ResolveVector();
                    allowance.JoinSymbol(move);
                }

                optionsSupport.Add(move.SaveForm, move);
            }

            // The whole batch is rendered from the first context's source: a RegistryCollection
            // uses the page render list; otherwise the source is treated as ConfigInfo and one of
            // an annotation's lists is used.
            if (requireBrush.Count > 0)
            {
                RegistryCollection compare;
                compare = requireBrush[0].UnregisterActivator as RegistryCollection;
                if (compare != null)
                {
                    compare.UpdateFunction();
                }

                int[] alertTarget = this.RebuildPackage(requireBrush);
                OptionsQueue prevPosition = null;
                PdfRenderList help = null;

                if (compare != null)
                {
                    prevPosition = this.sortDisk.Document.RebuildPackage(this.sortDisk, compare.TestSolution.Page);
                    help = prevPosition.UnregisterDirectory;
                }
                else
                {
                    ConfigInfo secondary = requireBrush[0].UnregisterActivator as ConfigInfo;
                    PdfPage updatePosition = secondary.ViewActivator.VisualPage.Page;
                    PdfAnnotation anti = secondary.ViewActivator.Annotation;
                    int startsWith = updatePosition.Annotations.IndexOf(anti);

                    // When the ViewActivator's SaveForm flag is set, render data is built for that
                    // single annotation and the flag is reset, so later batches use the page's
                    // render data.
                    if (secondary.ViewActivator.SaveForm)
                    {
                        prevPosition = this.sortDisk.Document.TestToolbar(this.sortDisk, anti);
                        secondary.ViewActivator.SaveForm = false;
                    }
                    else
                    {
                        prevPosition = this.sortDisk.Document.RebuildPackage(this.sortDisk, updatePosition);
                    }

                    // Slot 2 * index + bySound: annotation 3 with bySound 1 reads slot 7, matching
                    // the pairs ClientTree fills.
                    help = prevPosition.TogglePage[(2 * startsWith) + bySound];
                }

                this.closeMenu = this.TestToolbar(alertTarget);
                // Bounds, the shared buffer and the render data go into one ViewManager, which
                // CheckWindow numbers; the view's current state is captured in a LineType passed
                // alongside it.
                ViewManager unregister = new ViewManager(this.sortDisk.SortDisk, requireBrush, alertTarget, from, to, prevPosition, help, this.closeMenu);
                unregister.UncheckTextFile = bySound;
                unregister.CheckWindow = this.checkWindow++;

                this.activator.AddFunction(unregister, new PdfDocumentView.LineType(this.sortDisk.ViewDrive, this.sortDisk.Zoom, this.sortDisk.EditToolbar, this.sortDisk.OrderLine));
            }

            return optionsSupport;
        }

        /// <summary>
        /// Passes the batch to its first context's source, then offers every context to the cache.
        /// ViewToken.EditMethod skips any whose AllocateStore is still set, so only contexts
        /// already cleared by PrintFile are cached here.
        /// </summary>
        private void ResolveStore(object target)
        {
            ViewManager line = (ViewManager)target;

            line.ListAssembly[0].UnregisterActivator.AllocateRegistry(line.ListAssembly, line.UncheckTextFile);
            this.appPath.JoinSelection(line.ListAssembly);
        }

        /// <summary>
        /// Marks each context as rendered and no longer checked out, then passes the batch to the
        /// first context's source.
        /// </summary>
        private void PrintFile(object target)
        {
            ViewManager parameter = (ViewManager)target;

            foreach (ImageContext entry in parameter.ListAssembly)
            {
                entry.LoadPackage = false;
                entry.AllocateStore = false;
            }

            parameter.ListAssembly[0].UnregisterActivator.DisconnectAspect(parameter.ListAssembly, true, parameter.UncheckTextFile);
        }

        private void ListAssembly(object target)
        {
            this.sortDisk.CloseMenu();
        }

        /// <summary>
        /// Flags cached contexts whose 24-bit key field equals dataArray, so the next
        /// BuildReference renders them again.
        /// </summary>
        internal void CheckWindow(int dataArray)
        {
            appPath.DisposeDrive(dataArray);
        }

        /// <summary>
        /// Disposes and drops every cached context.
        /// </summary>
        internal void IncreaseXmlFile()
        {
            appPath.BuildReference();
        }

        /// <summary>
        /// Bounding box as {left, top, right, bottom} over the offsets and sizes. Example: regions
        /// at (0,0) sized 512×512 and at (512,0) sized 512×300 give {0, 0, 1024, 512}. Called only
        /// with a non-empty list; an empty one would return the int extremes.
        /// </summary>
        private int[] RebuildPackage(List<ImageContext> license)
        {
            int left = int.MaxValue;
            int top = int.MaxValue;
            int right = int.MinValue;
            int bottom = int.MinValue;

            foreach (ImageContext entry in license)
            {
                ImageContext header = entry;
                if (header.CheckSelection < left)
                {
                    left = header.CheckSelection;
                }
                if (header.ShowMenuItem < top)
                {
                    top = header.ShowMenuItem;
                }
                if (header.CheckSelection + header.IncreaseDeployment > right)
                {
                    right = header.CheckSelection + header.IncreaseDeployment;
                }
                if (header.ShowMenuItem + header.CloseAssistant > bottom)
                {
                    bottom = header.ShowMenuItem + header.CloseAssistant;
                }
            }

            return new int[] { left, top, right, bottom };
        }

        /// <summary>
        /// Reuses the buffer while it holds at least width*height ints; otherwise it allocates
        /// (width+256)*(height+256). Example: 1024×512 needs 524288 ints and allocates 1280×768 =
        /// 983040, so a later 1100×600 batch (660000) reuses it.
        /// </summary>
        internal int[] TestToolbar(int[] grid)
        {
            int dialogNeutral = grid[2] - grid[0];
            int actor = grid[3] - grid[1];

            if (this.closeMenu == null || this.closeMenu.Length < dialogNeutral * actor)
            {
                this.closeMenu = new int[(dialogNeutral + 256) * (actor + 256)];
            }

            return this.closeMenu;
        }

        /// <summary>
        /// Blocks until the ComponentManager sets the event passed to OrderReference; only then are
        /// the handlers removed and the cache disposed.
        /// </summary>
        public void Dispose()
        {
            ManualResetEventSlim aspect = new ManualResetEventSlim(false);
            this.activator.OrderReference(aspect);
            aspect.Wait();
            aspect.Dispose();
            this.activator.keywords -= new SendOrPostCallback(this.PrintFile);
            this.activator.syncObjectAvailable -= new SendOrPostCallback(this.ResolveStore);
            activator = null;

            this.appPath.Dispose();
        }
    }
}
