/*
 * Keeps a least-recently-used cache of render lists by PdfPage. Entries are stamped with
 * DateTime.Now.Ticks on store and on hit. Adding a new page beyond ClearMenu entries (32 by
 * default) removes the one with the oldest stamp. Evicted or removed lists are only taken out of
 * the dictionary, and nothing is called on them.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
    class ViewConverter
    {
        private int lastNode;
        private Dictionary<PdfPage, NodeContext> nextReason;

        internal ViewConverter()
        {
            this.lastNode = 32;
            this.nextReason = new Dictionary<PdfPage, NodeContext>();
        }

        internal int ClearMenu
        {
            get { return lastNode; }
            set { lastNode = value; }
        }

        /// <summary>
        /// Storing for a page already present replaces its list without eviction, since the count
        /// does not grow.
        /// </summary>
        internal void PublishWindow(PdfPage lastNode, MivaFen.Rendering.PdfRenderList nextReason)
        {
            if (this.nextReason.ContainsKey(lastNode))
            {
                NodeContext context = this.nextReason[lastNode];
                context.lastNode = nextReason;
                context.nextReason = DateTime.Now.Ticks;
            }
            else
            {
                NodeContext context = new NodeContext(nextReason);
                context.nextReason = DateTime.Now.Ticks;
                this.nextReason[lastNode] = context;

                // e.g. the 33rd page under the default limit removes the oldest, leaving 32.
                if (this.nextReason.Count > this.lastNode)
                {
                    long minTicks = long.MaxValue;
                    PdfPage unrequiredKey = null;

                    foreach (KeyValuePair<PdfPage, NodeContext> pair in this.nextReason)
                    {
                        if (pair.Value.nextReason < minTicks)
                        {
                            minTicks = pair.Value.nextReason;
                            unrequiredKey = pair.Key;
                        }
                    }

                    if (unrequiredKey != null) { bool returnValue = this.nextReason.Remove(unrequiredKey); }


                }

            }
        }

        /// <summary>
        /// Returns null for an unknown page; a hit refreshes the stamp and so moves the entry away
        /// from eviction.
        /// </summary>
        internal MivaFen.Rendering.PdfRenderList JoinAction(PdfPage lastNode)
        {
            MivaFen.Rendering.PdfRenderList renderList = null;

            if (nextReason.ContainsKey(lastNode))
            {
                NodeContext context = nextReason[lastNode];
                context.nextReason = DateTime.Now.Ticks;
                renderList = context.lastNode;
            }

            return renderList;
        }

        internal void OpenMenuItem(PdfPage lastNode)
        {
            if (nextReason.ContainsKey(lastNode)) { bool returnValue = nextReason.Remove(lastNode); }
        }

        internal void ResolveDialog()
        {
            nextReason.Clear();
        }

        private class NodeContext
        {
            internal MivaFen.Rendering.PdfRenderList lastNode;
            internal long nextReason;

            internal NodeContext(MivaFen.Rendering.PdfRenderList lastNode)
            {
                this.lastNode = lastNode;
            }
        }

    }
}
