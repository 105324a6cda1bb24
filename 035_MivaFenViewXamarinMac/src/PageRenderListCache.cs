/*
 * Caches one PdfRenderList per PdfPage and caps the count at Size entries, 32 by default. Every
 * Add and Get stamps the entry with the current clock ticks. When an insert pushes the count over
 * the cap, the entry with the oldest stamp, the least recently used one, is evicted. Replacing the
 * list for a page that is already present updates that entry in place and never evicts.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
    internal class PageRenderListCache
    {
        private class RenderListEntry
        {
            internal PdfRenderList renderList;
            /// <summary>
            /// Last-use time in DateTime ticks. Add and Get both refresh it, and eviction picks the
            /// smallest value.
            /// </summary>
            internal long ticks;

            internal RenderListEntry(PdfRenderList renderList)
            {
                this.renderList = renderList;
            }
        }

        private int m_size;
        private Dictionary<PdfPage, RenderListEntry> m_dictionary;

        internal PageRenderListCache()
        {
            m_size = 32;
            m_dictionary = new Dictionary<PdfPage, RenderListEntry>();
        }

        internal int Size { get { return m_size; } set { m_size = value; } }

        internal void Add(PdfPage page, PdfRenderList renderList)
        {
            if (m_dictionary.ContainsKey(page))
            {
                RenderListEntry scope = m_dictionary[page];
                scope.renderList = renderList;
                scope.ticks = DateTime.Now.Ticks;
            }
            else
            {
                RenderListEntry scope = new RenderListEntry(renderList);
                scope.ticks = DateTime.Now.Ticks;
                m_dictionary[page] = scope;
                // Only a new key can exceed the cap. For example, with Size 32 the 33rd distinct
                // page triggers a linear scan that drops the single oldest entry. Lowering Size
                // does not shrink the cache until the next insert of a new key, and even then only
                // one entry goes.
                if (m_dictionary.Count > m_size)
                {
                    long minTicks = long.MaxValue;
                    PdfPage minPage = null;
                    foreach (var keyvalue in m_dictionary)
                    {
                        if (keyvalue.Value.ticks < minTicks)
                        {
                            minTicks = keyvalue.Value.ticks;
                            minPage = keyvalue.Key;
                        }
                    }
                    if (minPage != null)
                        m_dictionary.Remove(minPage);
                }
            }
        }

        internal PdfRenderList Get(PdfPage page)
        {
            PdfRenderList renderList = null;
            if (m_dictionary.ContainsKey(page))
            {
                RenderListEntry scope = m_dictionary[page];
                scope.ticks = DateTime.Now.Ticks;
                renderList = scope.renderList;
            }
            return renderList;
        }

        internal void Remove(PdfPage page)
        {
            if (m_dictionary.ContainsKey(page))
            {
                m_dictionary.Remove(page);
            }
        }

        internal void Clear()
        {
            m_dictionary.Clear();
        }
    }
}
