/*
 * Collects SelectionScope entries in a concurrent queue and writes them as one listing between an
 * opening looked-up line and a closing looked-up line. Every member except the constructor is
 * marked Conditional("LOGGER"), so calls to those members are dropped unless LOGGER is defined
 * where they are made.
 */
using System.IO;
using System.Diagnostics;
using System.Collections.Concurrent;

namespace MivaFen.View.Win
{
    internal class SymbolProvider
    {
        private ConcurrentQueue<SelectionScope> entries;

        internal SymbolProvider()
        {
            entries = new ConcurrentQueue<SelectionScope>();
        }

		/// <summary>
		/// Discards collected entries by swapping in a fresh queue rather than draining the old
		/// one.
		/// </summary>
		[Conditional("LOGGER")]
        internal void UpdateGroup()
        {
            entries = new ConcurrentQueue<SelectionScope>();
        }

        [Conditional("LOGGER")]
        internal void JoinSymbol(SelectionScope entry)
        {
            this.entries.Enqueue(entry);
        }

        [Conditional("LOGGER")]
        internal void CheckStub(int objectId, DriveTree kind, string name)
        {
            ControlStream scope = new ControlStream(objectId, kind, name);
            this.entries.Enqueue(scope);
        }

        [Conditional("LOGGER")]
        internal void UnregisterDirectory(StreamWriter writer)
        {
            writer.WriteLine(ProjectToken.UpdateGroup(5611));

            bool isFirst = true;
            // A separator precedes every entry except the first, so three entries produce two
            // separators. The loop enumerates a snapshot of the queue, so entries added during the
            // write are left out.
            foreach (SelectionScope entry in this.entries)
            {
                if (!isFirst)
                {
                    writer.WriteLine(ProjectToken.UpdateGroup(5560));
                }

                entry.ConnectGroup(writer);

                isFirst = false;
            }

            writer.WriteLine(ProjectToken.UpdateGroup(5614));
        }

        [Conditional("LOGGER")]
        internal void UnregisterDirectory(string path)
        {
            // StreamWriter(path) overwrites an existing file, and disposing the writer closes the
            // file after the flush.
            using (StreamWriter writer = new StreamWriter(path))
            {
                UnregisterDirectory(writer);
                writer.Flush();
            }
        }
    }
}
