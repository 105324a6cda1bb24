/*
 * Coordinates tile rendering for a document view. FormatAssistant separates the requested tile
 * scopes into those that are ready and those that still need drawing. It gathers the latter into
 * one batch with a union bounding box, a shared pixel buffer and the matching render list, and
 * queues the batch on a SelectionSite worker. The worker's callbacks, posted through each batch's
 * context, hand the scopes either to the pane or to the SelectionHelper. The drained-queue
 * callback calls the view. Dispose stops the worker and blocks until it has exited before
 * disposing the helper.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
    internal class StreamHelper : IDisposable
    {
        #region Constructors (1) 

        internal StreamHelper(PdfDocumentView view)
        {
            _selectData = view;
            _extractReference = new SelectionHelper();
            // The worker thread starts here and runs for the life of this object, until Dispose.
            _activeEditor = new SelectionSite(this);
            _activeEditor.currentCategory += PrintBuilder;
            _activeEditor.firstSession += UnregisterBitmap;
            _activeEditor.lockInitialized += IncreaseMenu;
            // Sequence counter stamped onto each batch; as a uint it wraps to zero past its
            // maximum.
            _renderQueue = 0U;
        }

        #endregion Constructors 

        #region Properties (4) 

        internal PdfDocumentView RebuildStore
        {
            get
            {
                return _selectData;
            }
        }

        internal SelectionHelper ExtractReference
        {
            get
            {
                return _extractReference;
            }
        }

        /// <summary>
        /// Passes through to the worker's factory, whose setter also updates a renderer that
        /// already exists.
        /// </summary>
        internal IGraphicRendererFactory ProcessMemory
        {
            get
            {
                return _activeEditor.GenerateXmlFile;
            }
            set
            {
                _activeEditor.GenerateXmlFile = value;
            }
        }

        /// <summary>
        /// True while the worker has a batch queued or in progress.
        /// </summary>
        internal bool EnableQueue
        {
            get
            {
                return _activeEditor.JoinPage;
            }
        }

        #endregion Properties 

        #region Methods (9) 

        // Public Methods (1) 

        public void Dispose()
        {
            // Blocks the caller until the worker thread has left its loop and set the event, so
            // nothing here is torn down while it could still render.
            var copyPanel = new ManualResetEventSlim(false);
            _activeEditor.ExtractForm(copyPanel);
            copyPanel.Wait();
            copyPanel.Dispose();

            _activeEditor.currentCategory -= PrintBuilder;
            _activeEditor.firstSession -= UnregisterBitmap;
            _activeEditor = null;

            _extractReference.Dispose();
        }

        // Private and Internal Methods (8) 

        private void UnregisterBitmap(object state)
        {
            // firstSession handler: the batch was not copied into bitmaps, so its scopes go to the
            // pane's ClearComponent for the batch's layer and then to the helper's RebuildStore.
            var item = (ActionCollection)state;

            item.IncreaseMenu[0].ClonePane.ClearComponent(item.IncreaseMenu, item.DeletePlugin);

            _extractReference.RebuildStore(item.IncreaseMenu);
        }

        private void PrintBuilder(object state)
        {
            // currentCategory handler: the scopes now hold fresh pixels, so both flags are reset
            // before the pane's DisconnectProject receives them with the batch's layer.
            var item = (ActionCollection)state;
            foreach (var paneCount in item.IncreaseMenu)
            {
                paneCount.DetachLine = false;
                paneCount.DisableRegistry = false;
            }

            item.IncreaseMenu[0].ClonePane.DisconnectProject(item.IncreaseMenu, true, item.DeletePlugin);
        }

        private void IncreaseMenu(object state)
        {
            // lockInitialized handler, reached once per drained queue.
            _selectData.CloneReference();
        }

        internal void CleanSymbol(int value)
        {
            _extractReference.EnableQueue(value);
        }

        internal void SelectWindow()
        {
            _extractReference.FormatAssistant();
        }

        internal Dictionary<long, TreeNodeScope> FormatAssistant(Dictionary<long, TreeNodeScope> scopes, ConditionInfo conditions, int layer,
            double scaleX, double scaleY)
        {
            // Every input scope ends up in the result. Ready scopes keep their input key and the
            // others are keyed by their own RebuildMemory; rendered pixels arrive later through
            // the callbacks.
            var result = new Dictionary<long, TreeNodeScope>();
            var pending = new List<TreeNodeScope>();

            foreach (var entry in scopes)
            {
                var scope = _extractReference.ProcessMemory(entry.Value);

                // Each scope is first passed through the helper's ProcessMemory. A returned scope
                // with DetachLine clear counts as ready.
                if (!scope.DetachLine)
                {
                    result.Add(entry.Key, scope);
                    continue;
                }

                // Only pending scopes that conditions.LoadImage does not accept go into the batch,
                // after being reset by ResolvePath and registered with CloseAssistant.
                if (!conditions.LoadImage(entry.Value))
                {
                    pending.Add(scope);

                    scope.ResolvePath();
                    conditions.CloseAssistant(scope);
                }

                result.Add(scope.RebuildMemory, scope);
            }

            if (pending.Count > 0)
            {
                // The page source is chosen from the first pending scope's pane and used for the
                // whole batch.
                var provider = pending[0].ClonePane as DeploymentProvider;
                provider?.EditControl();

                var bounds = CloneOptions(pending);
                ConditionSite pageSource = null;
                PdfRenderList renderList = null;
                ActionCollection item;

                // For a page pane the render list is the page's own. For an annotation pane it is
                // the annotation's slot 2*index + layer, so annotation 2 on layer 1 uses slot 5.
                if (provider != null)
                {
                    pageSource = _selectData.Document.CleanSymbol(_selectData, provider.UncheckComponent.Page);
                    renderList = pageSource.ResolveNode;
                }
                else
                {
                    var resolver = pending[0].ClonePane as ActivityResolver;
                    var page = resolver.HideDrive.VisualPage.Page;
                    var annotation = resolver.HideDrive.Annotation;
                    var annotationIndex = page.Annotations.IndexOf(annotation);
                    // The flag requests an annotation-specific source once; it is cleared so later
                    // batches use the page's source.
                    if (resolver.HideDrive.ListPane)
                    {
                        pageSource = _selectData.Document.SelectWindow(_selectData, annotation);
                        resolver.HideDrive.ListPane = false;
                    }
                    else
                    {
                        pageSource = _selectData.Document.CleanSymbol(_selectData, page);
                    }

                    renderList = pageSource.ProcessReference[2 * annotationIndex + layer];
                }

                // The buffer is stored and passed with the batch, and the same array is reused for
                // the next batch whenever it is large enough.
                _tileBuffer = GenerateResource(bounds);
                item = new ActionCollection(_selectData.UISyncContext, pending, bounds, scaleX, scaleY, pageSource, renderList, _tileBuffer);
                item.DeletePlugin = layer;
                // Post-increment, so the first batch gets 0 and the next gets 1.
                item.CleanSymbol = _renderQueue++;
                // The worker compares every queued batch against this snapshot, so earlier batches
                // that no longer match it are dropped.
                _activeEditor.ListPane(item, new PdfDocumentView.MemoryDesigner(_selectData.DocumentID, _selectData.Zoom, _selectData.ScreenDpi, _selectData.AvailableClientSize));
            }

            return result;
        }

        private int[] CloneOptions(List<TreeNodeScope> scopes)
        {
            // Starting from the int extremes lets the first scope set all four bounds. An empty
            // list would return them unchanged, but FormatAssistant calls this only when scopes
            // are pending.
            var minX = 0x7fffffff;
            var minY = 0x7fffffff;
            var maxX = -2147483648;
            var maxY = -2147483648;

            // Scopes at (0,0) sized 512×512 and at (512,0) sized 512×300 give [0, 0, 1024, 512].
            foreach (var scope in scopes)
            {
                if (scope.BuildMethod < minX)
                    minX = scope.BuildMethod;

                if (scope.ViewMemory < minY)
                    minY = scope.ViewMemory;

                if (scope.BuildMethod + scope.CopyForm > maxX)
                    maxX = scope.BuildMethod + scope.CopyForm;

                if (scope.ViewMemory + scope.EnableAssembly > maxY)
                    maxY = scope.ViewMemory + scope.EnableAssembly;

            }

            return new int[] { minX, minY, maxX, maxY };
        }

        internal int[] GenerateResource(int[] bounds)
        {
            var width = bounds[2] - bounds[0];
            var height = bounds[3] - bounds[1];

            // Padding each side by 256 lets slightly larger later boxes reuse the array. A 1024 by
            // 512 box allocates 1280 × 768 = 983,040 ints, and a later 1100 by 600 box (660,000)
            // then fits.
            if (_tileBuffer == null || _tileBuffer.Length < width * height)
                _tileBuffer = new int[(width + 256) * (height + 256)];

            return _tileBuffer;
        }

        #endregion Methods 

        #region Fields (5) 

        private PdfDocumentView _selectData;

        private SelectionSite _activeEditor;
        private int[] _tileBuffer;
        private SelectionHelper _extractReference;
        private uint _renderQueue;

        #endregion Fields 
    }
}
