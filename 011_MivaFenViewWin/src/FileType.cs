/*
 * Collects PageTree log entries in a thread-safe queue and writes them out as one block. Every
 * method carries Conditional("LOGGER"), so calls to them are dropped unless that symbol is defined
 * where they are called. The constructor has no such attribute, so the queue always exists.
 * SortTeltanex and CloneStore add entries, and JoinLine discards all of them by swapping in a new
 * queue.
 */
using System.IO;

using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace MivaFen.View.Win
{
    internal class FileType
    {
        #region Fields

        private ConcurrentQueue<PageTree> entries;

        #endregion

        #region Methods

        internal FileType()
        {
            entries = new ConcurrentQueue<PageTree>();
        }

        [Conditional("LOGGER")]
        internal void JoinLine()
        {
            entries = new ConcurrentQueue<PageTree>();
        }

        [Conditional("LOGGER")]
        internal void SortTeltanex(PageTree entry)
        {
            entries.Enqueue(entry);
        }

        [Conditional("LOGGER")]
        internal void CloneStore(int objectId, ServerDictionary entryType, string message)
        {
            ResourceSet entry = new ResourceSet(objectId, entryType, message);

            entries.Enqueue(entry);
        }

        [Conditional("LOGGER")]
        internal void SearchQueue(StreamWriter writer)
        {
            // Writes the opening text, then each entry through ProcessResource with a separator
            // before every entry except the first, then the closing text. Enumerating a
            // ConcurrentQueue works on a snapshot, so entries added during the write may not
            // appear.
            writer.WriteLine(EditorProvider.JoinLine(6724));

            bool flag = true;

            foreach (PageTree item in entries)
            {
                if (!flag)
                {
                    writer.WriteLine(EditorProvider.JoinLine(6673));
                }

                item.ProcessResource(writer);

                flag = false;
            }

            writer.WriteLine(EditorProvider.JoinLine(6727));
        }

        [Conditional("LOGGER")]
        internal void SearchQueue(string path)
        {
            // Opening a StreamWriter on the path creates the file or empties an existing one, and
            // the writer is disposed when the block ends.
            using (StreamWriter streamWriter = new StreamWriter(path))
            {
                streamWriter.Flush();
            }
        }

        #endregion
    }
}
