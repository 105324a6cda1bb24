/*
 * Drives asynchronous tile rendering for the PdfCoreView it was built with. SelectImage first asks
 * the BookmarkList cache for a tile. When no tile matches the view's QuoteToolbar scale, it gets a
 * render list from the document, and TestToolbar starts a FormCollection job on the thread pool.
 * That job is recorded in a dictionary of in-flight jobs keyed by UnregisterBitmap. Each job posts
 * ShowForm through the view's synchronization context when it ends, which caches and hands over a
 * finished scope or disposes a cancelled one. Cancelled jobs stay in the dictionary until their
 * ShowForm runs.
 */
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
    class EditorProvider
    {
        private PdfCoreView lastNode;
        private BookmarkList nextReason;
        /// <summary>
        /// In-flight jobs by tile key; an entry leaves when a job at an outdated scale is replaced
        /// or when its own ShowForm runs.
        /// </summary>
        private Dictionary<int, FormCollection> captionPosition;
        /// <summary>
        /// Optional renderer factory; when set, each new job gets its own renderer and its scope is
        /// flagged to swap red and blue channels.
        /// </summary>
        private MivaFen.Rendering.Core.IGraphicRendererFactory lineInstance;

        internal EditorProvider(PdfCoreView lastNode)
        {
            this.lastNode = lastNode;
            this.nextReason = new BookmarkList();
            captionPosition = new Dictionary<int, FormCollection>();
        }

        internal BookmarkList JoinAction
        {
            get { return nextReason; }
        }

        internal MivaFen.Rendering.Core.IGraphicRendererFactory OpenMenuItem
        {
            get { return lineInstance; }
            set { lineInstance = value; }
        }

        /// <summary>
        /// Cancels every in-flight job whose key is absent from the given set; the entries stay
        /// until ShowForm removes them.
        /// </summary>
        internal void ResolveDialog(Dictionary<int, ResourceEditor> lastNode)
        {
            foreach (KeyValuePair<int, FormCollection> pair in
            captionPosition)
            {
                if (!lastNode.ContainsKey(pair.Key))
                {
                    pair.Value.LoadStream();
                }
            }
        }

        internal EditorScope SelectImage(ResourceEditor lastNode, double nextReason)
        {
            return SelectImage(lastNode, nextReason, true, true);
        }

        /// <summary>
        /// captionPosition decides whether a missing or wrong-scale tile starts a render.
        /// lineInstance lets the cache return a tile at another scale, so a bitmap can come back
        /// while a render at the current scale is queued.
        /// </summary>
        internal EditorScope SelectImage(ResourceEditor lastNode, double nextReason, bool captionPosition, bool lineInstance)
        {
            EditorScope editorContext = this.nextReason.JoinAction(lastNode.UnregisterBitmap, nextReason, lineInstance);
            if (captionPosition)
            {
                if (editorContext == null || editorContext.variableCollection != this.lastNode.QuoteToolbar)
                {
                    // A null render list means nothing can be rendered, so only the cached result
                    // is returned.
                    PdfRenderList renderList = this.lastNode.Document.ResolveDialog(this.lastNode, lastNode.FreeTreeNode.keywordsLength.Page);
                    if (renderList != null)
                    {
                        TestToolbar(lastNode, renderList);
                    }
                }
            }
            return editorContext;
        }

        internal void TestToolbar(ResourceEditor lastNode, PdfRenderList nextReason)
        {
            double tileScale = this.lastNode.QuoteToolbar;

            // Re-checks the cache accepting any scale; an entry already at the current scale ends
            // the call without starting a job.
            EditorScope editorContext = this.nextReason.JoinAction(lastNode.UnregisterBitmap, tileScale, true);
            if (editorContext == null ||
            editorContext.variableCollection != tileScale)
            {
                // A job already running at the current scale is kept, so the same tile is not
                // queued twice; one at an older scale is cancelled and forgotten.
                if (captionPosition.ContainsKey(lastNode.UnregisterBitmap))
                {
                    FormCollection tileTread = captionPosition[lastNode.UnregisterBitmap];
                    if (tileTread.GenerateSymbol.variableCollection != tileScale)
                    {
                        tileTread.LoadStream();
                        bool returnValue = captionPosition.Remove(lastNode.UnregisterBitmap);
                    }
                }

                if (!captionPosition.ContainsKey(lastNode.UnregisterBitmap))
                {
                    object[] args = new object[] { lineInstance };
                    editorContext = new EditorScope(lastNode);
                    // One int per pixel of the tile's edges, e.g. a 512 by 512 tile needs 262144
                    // entries.
                    editorContext.TestToolbar = new int[(lastNode.colorCount - lastNode.keywordsLength) * (lastNode.rootOptions - lastNode.valuesToken)];
                    editorContext.variableCollection = tileScale;
                    // A non-null factory in the first slot sets the scope's channel-swap flag.
                    editorContext.ResolveDialog(args);

                    // Scale times Dpi / 72 is what FormCollection divides by 100, e.g. scale 150
                    // at 96 dpi gives 200 and a zoom of 2.0.
                    FormCollection tileThread = new FormCollection(editorContext, tileScale * this.lastNode.Dpi / 72d, this.lastNode.PublishDialog, this.lastNode.ShowOutline);
                    if (lineInstance != null)
                    {
                        tileThread.RemoveClient = lineInstance.CreateRenderer();
                    }
                    captionPosition[lastNode.UnregisterBitmap] = tileThread;

                    // Subscribed before queuing so the completion post always finds a handler.
                    tileThread.containerCount += ShowForm;
                    bool returnValue = System.Threading.ThreadPool.QueueUserWorkItem(tileThread.FreeTreeNode, nextReason);
                }
            }
        }

        private void ShowForm(object lastNode)
        {
            FormCollection tileThread = (FormCollection)lastNode;
            tileThread.containerCount -= ShowForm;

            FormCollection current;
            // Removes the entry only if it still holds this very job; && stops early, so a newer
            // job for the same key stays registered.
            bool returnValue = captionPosition.TryGetValue(tileThread.GenerateSymbol.captionPosition.UnregisterBitmap, out current) && current == tileThread && captionPosition.Remove(tileThread.GenerateSymbol.captionPosition.UnregisterBitmap);
            // The job's cancel flag: a finished tile goes to the cache and the view, while a
            // cancelled one has its bitmap disposed.
            if (!tileThread.variableCollection)
            {
                nextReason.PublishWindow(tileThread.GenerateSymbol);
                this.lastNode.EnableStub(tileThread.GenerateSymbol);
            }
            else
            {
                tileThread.GenerateSymbol.SelectImage();
            }
            // Drops the job's reference to the scope, which now belongs to the cache or is
            // disposed.
            tileThread.GenerateSymbol = null;


            // Once no jobs remain, the view is told and cache entries at scales other than the
            // current one are purged.
            if (captionPosition.Count == 0)
            {
                this.lastNode.EditView();
                nextReason.SelectImage(this.lastNode.QuoteToolbar);
            }
        }

        /// <summary>
        /// Cancels every in-flight job whose tile has the given SearchTreeNode value.
        /// </summary>
        internal void OpenTeltanex(int lastNode)
        {
            foreach (KeyValuePair<int, FormCollection> pair
            in captionPosition)
            {
                if (pair.Value.GenerateSymbol.captionPosition.SearchTreeNode == lastNode)
                {
                    pair.Value.LoadStream();
                }
            }
        }

        /// <summary>
        /// Cancels all in-flight jobs; each is removed when its ShowForm runs.
        /// </summary>
        internal void GenerateSymbol()
        {
            foreach (FormCollection tileThread in captionPosition.Values)
            {
                tileThread.LoadStream();
            }
        }

        internal void RemoveClient(ResourceEditor lastNode)
        {
            nextReason.OpenMenuItem(lastNode);
        }

        internal void EnableActivator()
        {
            nextReason.ResolveDialog();
        }
    }
}
