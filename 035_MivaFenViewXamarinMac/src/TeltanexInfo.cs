/*
 * Caches one render list per PDF page with a size limit and drops the least recently accessed page
 * when an insert pushes the count past the limit. Lookups refresh the access time, and storing a
 * page that is already cached replaces its list in place. Unlike the tile cache, it calls nothing
 * on the entries it removes.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
    class TeltanexInfo
    {
        int cacheSize;
        /// <summary>
        /// Keyed by the PdfPage object itself, so lookups match by the page type's equality.
        /// </summary>
        Dictionary<PdfPage, ProcessInfo> entries;

        internal TeltanexInfo()
        {
            cacheSize = 32; //initial cache size

            entries = new Dictionary<PdfPage, ProcessInfo>();
        }

        internal int SelectTeltanex
        {
            get
            {
                return cacheSize;
            }

            set
            {
                cacheSize = value;
            }
        }

        /// <summary>
        /// Example with cacheSize 2: store A, then B, then C. The count reaches 3 and A has the
        /// oldest ticks, so A is removed and B and C remain. Had RemoveLine(A) been called after B
        /// was stored, B would be removed instead.
        /// </summary>
        internal void ProcessTeltanex(PdfPage page, Rendering.PdfRenderList renderList)
        {
            DateTime ltsNow;

            if (entries.ContainsKey(page))
            {
                ProcessInfo pi = entries[page];

                pi.renderList = renderList;
                ltsNow = DateTime.Now;
                pi.lastAccess = ltsNow.Ticks;

                return;
            }

            ProcessInfo pix = new ProcessInfo(renderList);

            ltsNow = DateTime.Now;
            pix.lastAccess = ltsNow.Ticks;

            entries[page] = pix;

            if (entries.Count > cacheSize)
            {
                long older = long.MaxValue;
                PdfPage olderPage = null;

                foreach (var valuePair in entries)
                {
                    if (valuePair.Value.lastAccess < older)
                    {
                        older = valuePair.Value.lastAccess;
                        olderPage = valuePair.Key;
                    }
                }

                // olderPage stays null only if no entry has an access time below long.MaxValue.
                if (olderPage != null)
                {
                    bool xx = entries.Remove(olderPage);	// old page
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown page. A hit counts as an access, so that page is not the
        /// next one evicted.
        /// </summary>
        internal Rendering.PdfRenderList RemoveLine(PdfPage page)
        {
            Rendering.PdfRenderList pdfRenderList = null;

            if (entries.ContainsKey(page))
            {
                ProcessInfo pi = entries[page];

                pi.lastAccess = DateTime.Now.Ticks;

                pdfRenderList = pi.renderList;
            }

            return pdfRenderList;
        }

        internal void UnregisterLine(PdfPage page)
        {
            if (entries.ContainsKey(page))
            {
                bool xx = entries.Remove(page);
            }
        }

        internal void BatchBuildOutline()
        {
            entries.Clear();
        }

        private class ProcessInfo
        {
            internal Rendering.PdfRenderList renderList;
            internal long lastAccess;

            internal ProcessInfo(Rendering.PdfRenderList renderList)
            {
                this.renderList = renderList;
            }
        }
    }
}
