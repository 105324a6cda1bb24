/*
 * A log entry of type ServerDictionary.queryID that records a list of ProjectContext snapshots and
 * writes them after the common entry fields. PublishDatabase copies the context's hash code,
 * CleanDialog and AddVector at the moment of the call, so later changes to that context do not
 * alter what is written.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.View.Win
{
    internal class MemorySet : PageTree
    {
        private List<Entry> entries;

        internal MemorySet(string message)
            : base(ServerDictionary.queryID, message)
        {
            entries = new List<Entry>();
        }

        internal void PublishDatabase(ProjectContext context)
        {
            entries.Add(new Entry(context));
        }

        /// <summary>
        /// Appends after the base fields. A separator follows each entry except the last, and the
        /// block ends without a newline, which leaves ReplaceMenuItem to start the next line.
        /// </summary>
        internal override void ReplaceEmulator(StreamWriter writer)
        {
            base.ReplaceEmulator(writer);
            writer.WriteLine(EditorProvider.JoinLine(6763));

            writer.WriteLine(EditorProvider.JoinLine(6768));

            for (int i = 0; i < entries.Count; i++)
            {
                entries[i].Write(writer);

                if (i < (entries.Count - 1))
                {
                    writer.WriteLine(EditorProvider.JoinLine(6763));
                }
            }

            writer.Write(EditorProvider.JoinLine(6727));
        }

        private class Entry
        {
            internal int hashCode;

            internal long key;

            internal int reserved1;

            internal int reserved2;

            internal int value;

            internal Entry(ProjectContext context)
            {
                hashCode = context.GetHashCode();
                key = context.CleanDialog;

                value = context.AddVector;
            }

            /// <summary>
            /// Each value is written on its own line through a format string. The final text has no
            /// line break, so the caller decides what follows it.
            /// </summary>
            internal void Write(StreamWriter writer)
            {
                writer.WriteLine(EditorProvider.JoinLine(7056));

                writer.WriteLine(string.Format(EditorProvider.JoinLine(7062), hashCode));

                writer.WriteLine(string.Format(EditorProvider.JoinLine(7085), key));

                writer.WriteLine(string.Format(EditorProvider.JoinLine(7116), reserved1));

                writer.WriteLine(string.Format(EditorProvider.JoinLine(7145), reserved2));

                writer.WriteLine(string.Format(EditorProvider.JoinLine(7176), value));

                writer.Write(EditorProvider.JoinLine(7053));
            }
        }
    }
}
