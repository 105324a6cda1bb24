/*
 * Turns requests for page or annotation tiles into render jobs for a ViewScope worker.
 * UncheckBookmark takes each tile from the MenuInvoker pool and collects the ones that need
 * rendering and are not yet on the pending stack. It computes their pixel bounding box, picks a
 * StubResolver and render list, and queues one DeploymentCollection with a reusable pixel buffer.
 * Worker callbacks clear the tiles' flags and hand them to their owner, or hand them to the owner
 * and return them to the pool, or call the view's FreeContext. Dispose waits on an event passed to
 * the worker before disposing the pool.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using MivaFen.Annotations;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Represents a rendering pool.
    /// </summary>
    internal class TreeNodeSerializer : IDisposable
    {
        private uint requestCounter;
        private PdfDocumentView view;
        private ViewScope worker;
        private int[] pixelBuffer;
        private MenuInvoker bitmapCache;

        internal TreeNodeSerializer(PdfDocumentView view)
        {
            this.view = view;
            this.bitmapCache = new MenuInvoker();
            this.worker = new ViewScope(this);
            // messagePosition runs Change, optionsLength runs ListMenu and versionSet runs
            // PrintToolbar.
            this.worker.messagePosition += new SendOrPostCallback(Change);
            this.worker.optionsLength += new SendOrPostCallback(ListMenu);
            this.worker.versionSet += new SendOrPostCallback(PrintToolbar);
            this.requestCounter = 0;
        }
        internal PdfDocumentView NavigateMemory
        {
            get { return view; }
        }
        internal MenuInvoker UnregisterBuilder
        {
            get { return bitmapCache; }
        }

        internal IGraphicRendererFactory DisablePackage
        {
            get { return this.worker.DisposeTextFile; }
            set { this.worker.DisposeTextFile = value; }
        }
        internal bool AllocateAction
        {
            get { return this.worker.FormatTextFile; }
        }
        internal Dictionary<long, BookmarkHelper> UncheckBookmark(Dictionary<long, BookmarkHelper> bitmaps, PathStack pendingStack, int layer, double offsetX, double offsetY)
        {
            // The returned dictionary holds every requested tile, whether ready now or queued for
            // rendering.
            Dictionary<long, BookmarkHelper> renderBitmapDict = new Dictionary<long, BookmarkHelper>();
            List<BookmarkHelper> renderBitmaps = new List<BookmarkHelper>();
            foreach (KeyValuePair<long, BookmarkHelper> item in bitmaps)
            {
                BookmarkHelper bitmap = this.bitmapCache.AllocateAction(item.Value);
                // A tile that needs no rendering is returned as is, under the requested key.
                if (!bitmap.SearchPlugin)
                {
                    renderBitmapDict.Add(item.Key, bitmap);
                }
                else
                {
                    // A tile the pending stack already holds is not queued again but is still
                    // returned. Add throws if two tiles share a key.
                    if (!pendingStack.BatchBuildTemplate(item.Value))
                    {
                        renderBitmaps.Add(bitmap);
                        // Fills the tile's pixel array, if it has one, before the tile is queued.
                        bitmap.SaveLine();
                        pendingStack.UncheckActivity(bitmap);
                    }
                    renderBitmapDict.Add(bitmap.CloneLine, bitmap);
                }
            }
            if (renderBitmaps.Count > 0)
            {
                // The batch's route is chosen from the first tile's owner only. A ConnectionEditor
                // means a whole page; any other owner is cast to ServerSettings and treated as an
                // annotation.
                ConnectionEditor connectionUnit = renderBitmaps[0].ExtractGroup as ConnectionEditor;
                if (connectionUnit != null)
                {
                    connectionUnit.UnregisterXmlFile();
                }
                int[] bitmapDimension = AddPackage(renderBitmaps);

                StubResolver resolver = null;
                PdfRenderList currentOperationList = null;
                if (connectionUnit != null)
                {
                    resolver = this.view.Document.AddPackage(this.view, connectionUnit.ExtractImage.Page);
                    currentOperationList = resolver.CloneSelection;
                }
                else
                {
                    ServerSettings action = renderBitmaps[0].ExtractGroup as ServerSettings;
                    PdfPage page = action.LoadMenuItem.VisualPage.Page;
                    PdfAnnotation annotation = action.LoadMenuItem.Annotation;
                    int idx = page.Annotations.IndexOf(annotation);
                    // AttachFunction works once: it requests an annotation-specific resolver and
                    // is then cleared, so later batches use the page resolver.
                    if (action.LoadMenuItem.AttachFunction)
                    {
                        resolver = this.view.Document.BatchBuildProject(this.view, annotation);
                        action.LoadMenuItem.AttachFunction = false;
                    }
                    else
                    {
                        resolver = this.view.Document.AddPackage(this.view, page);
                    }
                    // There are two lists per annotation, one per layer; annotation index 2 on
                    // layer 1 selects entry 5.
                    currentOperationList = resolver.NavigateMemory[(2 * idx) + layer];
                }
                // The buffer is replaced only when it is too small, so later jobs may receive the
                // same array.
                this.pixelBuffer = BatchBuildProject(bitmapDimension);

                DeploymentCollection item = new DeploymentCollection(this.view.UISyncContext, renderBitmaps, bitmapDimension, offsetX, offsetY, resolver, currentOperationList, this.pixelBuffer);
                item.DisposeTextFile = layer;
                item.LoadMemory = this.requestCounter++;
                // The view's document id, zoom, screen DPI and client size travel with the job.
                this.worker.AttachAssistant(item, new PdfDocumentView.IconType(this.view.DocumentID, this.view.Zoom, this.view.ScreenDpi, this.view.AvailableClientSize));
            }
            return renderBitmapDict;
        }
        private void ListMenu(object state)
        {
            DeploymentCollection parameters = (DeploymentCollection)state;
            // All tiles of a job go to the first tile's owner. In DisablePackage, tiles still
            // marked in use are skipped.
            parameters.PrintToolbar[0].ExtractGroup.FreeAssembly(parameters.PrintToolbar, parameters.DisposeTextFile);
            this.bitmapCache.UnregisterBuilder(parameters.PrintToolbar);
        }
        private void Change(object state)
        {
            DeploymentCollection parameters = (DeploymentCollection)state;
            foreach (BookmarkHelper item in parameters.PrintToolbar)
            {
                // Clearing both flags lets a later DisablePackage pool these tiles.
                item.SearchPlugin = false;
                item.UpdateMethod = false;
            }
            parameters.PrintToolbar[0].ExtractGroup.ExtractGroup(parameters.PrintToolbar, true, parameters.DisposeTextFile, this.view.ExtraData);
        }
        private void PrintToolbar(object state)
        {
            this.view.FreeContext();
        }
        internal void LoadMemory(int pageIndex)
        {
            this.bitmapCache.UncheckBookmark(pageIndex);
        }
        internal void AddRegistry()
        {
            this.bitmapCache.ListMenu();
        }
        private int[] AddPackage(List<BookmarkHelper> bitmaps)
        {
            // Computes the bounding box of the tile offsets. For example, a 512-pixel tile at
            // column 1, row 0 and one at column 2, row 1 give [512, 0, 1536, 1024]. This is only
            // called with a non-empty list.
            int xMin = int.MaxValue;
            int yMin = int.MaxValue;
            int xMax = int.MinValue;
            int yMax = int.MinValue;
            foreach (BookmarkHelper item in bitmaps)
            {
                if (item.AttachOptions < xMin)
                {
                    xMin = item.AttachOptions;
                }
                if (item.ResolveNetwork < yMin)
                {
                    yMin = item.ResolveNetwork;
                }
                if (item.AttachOptions + item.UncheckNode > xMax)
                {
                    xMax = item.AttachOptions + item.UncheckNode;
                }
                if (item.ResolveNetwork + item.DisableToolbar > yMax)
                {
                    yMax = item.ResolveNetwork + item.DisableToolbar;
                }
            }
            return new int[] { xMin, yMin, xMax, yMax };
        }
        internal int[] BatchBuildProject(int[] bounds)
        {
            int width = bounds[2] - bounds[0];
            int height = bounds[3] - bounds[1];
            // The buffer only grows, and a new one adds 256 to each side length. A 1024 by 1024
            // box allocates 1280 * 1280 = 1,638,400 ints.
            if (pixelBuffer == null || pixelBuffer.Length < width * height)
            {
                pixelBuffer = new int[(width + 256) * (height + 256)];
            }
            return pixelBuffer;
        }
        public void Dispose()
        {
            ManualResetEventSlim resetEvent = new ManualResetEventSlim(false);
            // Blocks the calling thread until the event handed to AttachFunction is set; the event
            // is disposed only after that.
            worker.AttachFunction(resetEvent);
            resetEvent.Wait();
            resetEvent.Dispose();

            worker.messagePosition -= new SendOrPostCallback(Change);
            worker.optionsLength -= new SendOrPostCallback(ListMenu);
            worker = null;
            // Disposing the pool disposes every tile it still holds.
            bitmapCache.Dispose();
        }
    }
}
