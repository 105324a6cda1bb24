/*
 * Caches one DialogEditor per PdfPage with least-recently-used eviction, using DateTime ticks as
 * the access stamp. ReduceNetwork stores or replaces a renderer, and DisconnectComponent looks one
 * up and refreshes its stamp. AllocateRegistry drops one entry. LoadRegistry clears the annotation
 * data and text each renderer holds, then empties the cache.
 */
namespace MivaFen.View.Win
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a cache of page renderers.
    /// </summary>
    internal class PathEditor
    {
        #region Fields

        /// <summary>
        /// Represents the maximum renderers capacity.
        /// </summary>
        private int capacity;

        /// <summary>
        /// Keyed by page object, so lookups follow PdfPage's own equality.
        /// </summary>
        private Dictionary<PdfPage, RendererEntry> renderers;

        #endregion

        #region  Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PathEditor"/> class.
        /// </summary>
        internal PathEditor()
        {
            this.capacity = 32;
            this.renderers = new Dictionary<PdfPage, RendererEntry>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Represents the renderers capacity.
        /// </summary>
        internal int AttachFile
        {
            get
            {
                return capacity;
            }

            // Changing the capacity evicts nothing by itself. ReduceNetwork removes at most one
            // entry per new page, so a large cut shrinks the cache gradually.
            set
            {
                capacity = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a new renderer to the cache.
        /// </summary>
        internal void ReduceNetwork(PdfPage pdfPage, DialogEditor pdfPageRenderer)
        {
            // Replacing a known page's renderer never evicts anything, because the count does not
            // grow.
            if (this.renderers.ContainsKey(pdfPage))
            {
                RendererEntry existingEntry = this.renderers[pdfPage];
                existingEntry.renderer = pdfPageRenderer;
                existingEntry.lastAccess = DateTime.Now.Ticks;
            }
            else
            {
                RendererEntry newEntry = new RendererEntry(pdfPageRenderer);
                newEntry.lastAccess = DateTime.Now.Ticks;
                
                this.renderers[pdfPage] = newEntry;

                // One removal per insert is enough, since each insert adds only one entry.
                // Example: with capacity 32, adding the 33rd page removes the page with the oldest
                // stamp.
                if (this.renderers.Count > this.capacity)
                {
                    var oldestTicks = long.MaxValue;
                    PdfPage oldestPage = null;
                    foreach (var pair in this.renderers)
                    {
                        if (pair.Value.lastAccess < oldestTicks)
                        {
                            oldestTicks = pair.Value.lastAccess;
                            oldestPage = pair.Key;
                        }
                    }

                    if (oldestPage != null)
                    {
                        // The evicted renderer is only dropped from the dictionary; its contents
                        // are not cleared the way LoadRegistry clears them.
                        this.renderers.Remove(oldestPage);
                    }
                }
            }
        }

        /// <summary>
        /// Takes a renderer for the specified page.
        /// </summary>
        internal DialogEditor DisconnectComponent(PdfPage pdfPage)
        {
            // A hit counts as use and moves the page further from eviction; a miss returns null.
            DialogEditor renderer = null;

            if (renderers.ContainsKey(pdfPage))
            {
                RendererEntry entry = renderers[pdfPage];
                entry.lastAccess = DateTime.Now.Ticks;
                renderer = entry.renderer;
            }

            return renderer;
        }

        /// <summary>
        /// Releases renderer from the cache.
        /// </summary>
        internal void AllocateRegistry(PdfPage pdfPage)
        {
            if (renderers.ContainsKey(pdfPage))
            {
                renderers.Remove(pdfPage);
            }
        }

        /// <summary>
        /// Clears the renderer cache.
        /// </summary>
        internal void LoadRegistry()
        {
            // AllocateRegistry and LoadRegistry hold the per-annotation render data and text
            // fragments that SolutionTable fills in. They are cleared on every cached renderer
            // before the entries are dropped.
            foreach (var pair in renderers)
            {
                pair.Value.renderer.AllocateRegistry.Clear();
                pair.Value.renderer.LoadRegistry = null;
            }

            renderers.Clear();
        }

        #endregion

        #region Inner classes

        private class RendererEntry
        {
            internal DialogEditor renderer;
            internal long lastAccess;

            internal RendererEntry(DialogEditor renderer)
            {
                this.renderer = renderer;
            }
        }

        #endregion
    }
}
