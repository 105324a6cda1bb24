using System.Collections.Concurrent;
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Rendering;

namespace MivaFen.View.Win
{
    /// <summary>
    /// The helper class used for render and extraction cache management.
    /// </summary>
    internal class AssistantLayout
    {
        /// <summary>
        /// Entry limit, default 32. It is checked only on insert, and each insert evicts at most
        /// one entry.
        /// </summary>
        private int cacheSize;
		private Dictionary<PdfPage, QueueDictionary> cacheDictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="AssistantLayout"/> class.
        /// </summary>
        internal AssistantLayout()
        {
            this.cacheSize = 32;
            this.cacheDictionary = new Dictionary<PdfPage, QueueDictionary>();
        }

        /// <summary>
        /// Gets or sets the cache size.
        /// </summary>
        internal int LoadAspect
        {
            get { return cacheSize; }
            // Not validated. With 0, inserting into an empty cache evicts the new entry itself
            // (count 1 > 0), so the cache stays empty. A lowered value shrinks the cache by at
            // most one entry per insert.
            set { cacheSize = value; }
        }

        /// <summary>
        /// Updates the render cache.
        /// </summary>
        internal void UpdatePage(PdfPage page, LineSerializer view)
        {
            if (this.cacheDictionary.ContainsKey(page))
            {
                QueueDictionary queueDictionary = this.cacheDictionary[page];
                queueDictionary.view = view;
                // Replacing the view of a cached page refreshes its stamp and never evicts.
                queueDictionary.lastAccessedTimeStamp = System.DateTime.Now.Ticks;
            }
            else
            {
                QueueDictionary queueDictionary = new QueueDictionary(view);
                queueDictionary.lastAccessedTimeStamp = System.DateTime.Now.Ticks;

                this.cacheDictionary[page] = queueDictionary;

                if (this.cacheDictionary.Count > this.cacheSize) // need to remove oldest.
                {
                    // Local-clock ticks. Among equal stamps, the entry enumerated first is
                    // evicted, because the comparison is strict.
                    long oldestTimeStamp = long.MaxValue;
                    PdfPage oldestKey = null;

                    foreach (KeyValuePair<PdfPage, QueueDictionary> keyValuePair in cacheDictionary) // find oldest.
                    {
                        if (keyValuePair.Value.lastAccessedTimeStamp < oldestTimeStamp)
                        {
                            oldestTimeStamp = keyValuePair.Value.lastAccessedTimeStamp;
                            oldestKey = keyValuePair.Key;
                        }
                    }

                    if (oldestKey != null)
                    {
                        this.cacheDictionary.Remove(oldestKey);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the render cache contents for the specified PdfPage.
        /// </summary>
        /// <param name="page">The PdfPage whose rendering data is requested.</param>
        /// <returns>The cached rendering data or null.</returns>
        internal LineSerializer ExitSolution(PdfPage page)
        {
            LineSerializer renderList = null;

            if (cacheDictionary.ContainsKey(page))
            {
                QueueDictionary queueDictionary = cacheDictionary[page];
                // A read counts as use, so pages read recently survive eviction.
                queueDictionary.lastAccessedTimeStamp = System.DateTime.Now.Ticks;
                renderList = queueDictionary.view;
            }

            return renderList;
        }

        /// <summary>
        /// Removes the cached render lists for the specified PdfPage.
        /// </summary>
        /// <param name="page">The PdfPage whose rendering data must be removed.</param>
        internal void EditResource(PdfPage page)
        {
            if (cacheDictionary.ContainsKey(page))
            {
                // Unlike clearing the whole cache, this leaves the view's lists and text intact.
                bool removed = cacheDictionary.Remove(page);
            }
        }
		
        /// <summary>
        /// Clears the rendering data cache.
        /// </summary>
        internal void DeploySelection()
        {
            foreach (KeyValuePair<PdfPage, QueueDictionary> keyValuePair in cacheDictionary)
            {
                // Empties the annotation lists and text on each view, so other holders of these
                // views see them emptied too.
                keyValuePair.Value.view.EditResource.Clear();
                keyValuePair.Value.view.DeploySelection = null;
            }

            cacheDictionary.Clear();
        }

        /// <summary>
        /// The helper class for instance contains cached values and value last access time stamp.
        /// </summary>
        private class QueueDictionary
        {
            /// <summary>
            /// A mutable entry, so the stamp changes in place without reinserting.
            /// </summary>
            internal LineSerializer view;
            internal long lastAccessedTimeStamp;

            internal QueueDictionary(LineSerializer view)
            {
                this.view = view;
            }
        }
    }
}
