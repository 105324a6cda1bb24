/*
 * Collects ProjectLoader entries in a ConcurrentQueue so that several threads can add entries at
 * the same time, and writes them in arrival order to a stream or a file. Every method carries
 * Conditional("LOGGER"), so calls to it are dropped unless the LOGGER symbol is defined where the
 * call is made.
 */
using System.IO;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace MivaFen.View.Win
{
    internal class LineDictionary
    {
        internal LineDictionary()
        {
            queue = new ConcurrentQueue<ProjectLoader>();
        }


        [Conditional("LOGGER")]
        internal void NavigateActivity()
        {
            // Clears the log by swapping in a new queue; a write that is already enumerating the
            // old queue finishes on that queue.
            queue = new ConcurrentQueue<ProjectLoader>();
        }


        [Conditional("LOGGER")]
        internal void AttachFile(ProjectLoader logger)
        {
            queue.Enqueue(logger);
        }

        [Conditional("LOGGER")]
        internal void ReduceNetwork(int objectID, ComponentLoader entryType, string message)
        {
            FunctionOptions logger = new FunctionOptions(objectID, entryType, message);

            queue.Enqueue(logger);
        }

        [Conditional("LOGGER")]
        internal void DisconnectComponent(StreamWriter torrentStreamWriter)
        {
            torrentStreamWriter.WriteLine(DatabaseDesigner.NavigateActivity(0x1639));

            bool isFirst = true;
            // Enumerating a ConcurrentQueue walks a snapshot, so entries added during the write
            // are left for the next write.
            foreach (ProjectLoader logger in queue)
            {
                // isFirst keeps the 0x1606 separator between entries only: two entries give one
                // separator.
                if (!isFirst)
                {
                    torrentStreamWriter.WriteLine(DatabaseDesigner.NavigateActivity(0x1606));
                }

                logger.AddOutline(torrentStreamWriter);

                isFirst = false;
            }

            torrentStreamWriter.WriteLine(DatabaseDesigner.NavigateActivity(0x163C));
        }

        [Conditional("LOGGER")]
        internal void DisconnectComponent(string xmlSafePath)
        {
            // The file is created or overwritten, and the finally block disposes the writer even
            // when writing throws.
            StreamWriter torrentStreamWriter = new StreamWriter(xmlSafePath);

            try
            {
                DisconnectComponent(torrentStreamWriter);
                torrentStreamWriter.Flush();
            }
            finally
            {
                if (torrentStreamWriter != null)
                {
                    torrentStreamWriter.Dispose();
                }
            }
        }

        private ConcurrentQueue<ProjectLoader> queue;
    }

}
