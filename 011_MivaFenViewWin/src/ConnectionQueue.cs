/*
 * Collects trace records in a thread-safe queue and writes them out as one <TraceEntries> block.
 * Every method is marked Conditional("LOGGER"), so calls to these methods are dropped unless
 * LOGGER is defined where the call is made.
 */
using System.Diagnostics;
using System.Collections.Concurrent;
using System.IO;

namespace MivaFen.View.Win
{
    class ConnectionQueue
    {
        private ConcurrentQueue<ClientScope> entries;
        internal ConnectionQueue()
        {
            this.entries = new ConcurrentQueue<ClientScope>();
        }
        /// <summary>
        /// Swaps in a new, empty queue, which discards every pending record.
        /// </summary>
        [Conditional("LOGGER")]
        internal void RebuildEmulator()
        {
            this.entries = new ConcurrentQueue<ClientScope>();
        }
        [Conditional("LOGGER")]
        internal void ReplaceReference(ClientScope entry)
        {
            this.entries.Enqueue(entry);
        }

        /// <summary>
        /// Enqueuing a TreeNodeHelper into a ClientScope queue means it must derive from
        /// ClientScope. This overload takes the thread id explicitly instead of reading the current
        /// thread.
        /// </summary>
        [Conditional("LOGGER")]
        internal void CopyEmulator(int ThreadID, DialogEditor EntryType, string Message)
        {
            TreeNodeHelper le = new TreeNodeHelper(ThreadID, EntryType, Message);
            this.entries.Enqueue(le);
        }

        /// <summary>
        /// Each record writes itself through RemoveContext. Records after the first are preceded by
        /// WriteLine("\r\n"), which leaves a blank line between blocks. Enumerating a
        /// ConcurrentQueue reads a snapshot, so records enqueued during output are not written.
        /// </summary>
        [Conditional("LOGGER")]
        internal void FormatReference(StreamWriter w)
        {
            w.WriteLine("<TraceEntries>");
            bool first = true;
            foreach (var item in this.entries)
            {
                if (!first)
                {
                    w.WriteLine("\r\n");
                }
                item.RemoveContext(w);
                first = false;
            }
            w.WriteLine("</TraceEntries>");
        }

        [Conditional("LOGGER")]
        internal void FormatReference(string fileName)
        {
            StreamWriter w = new StreamWriter(fileName);
            try
            {
                w.Flush();
            }
            finally
            {
                if (w != null)
                {
                    w.Dispose();
                }
            }
        }
    }
}
