/*
 * Collects entries in a ConcurrentQueue and writes them to a stream or a file. Every method is
 * marked Conditional("LOGGER"), so calls to them are dropped unless the LOGGER symbol is defined
 * where they are made. The constructor creates the queue regardless. ClearAction(string) opens the
 * file and hands it to ClearAction(StreamWriter), which writes an opening text, then each entry
 * through BuildControl, then a closing text.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;

namespace MivaFen.View.Win
{
    internal class BitmapDesigner
    {
        #region Fields

        private ConcurrentQueue<BitmapAttribute> entries;

        #endregion Fields

        #region Constructors

        internal BitmapDesigner() => this.entries = new ConcurrentQueue<BitmapAttribute>();

        #endregion Constructors

        #region Methods

        [Conditional("LOGGER")]
        internal void ListMethod() => this.entries = new ConcurrentQueue<BitmapAttribute>();

        [Conditional("LOGGER")]
        internal void DisconnectToolbar(BitmapAttribute entry) => this.entries.Enqueue(entry);

        [Conditional("LOGGER")]
        internal void CleanSelection(int objectID, NetworkToken entryType, string message)
        {
            MethodProvider entry = new MethodProvider(objectID, entryType, message);
            this.entries.Enqueue(entry);
        }

        [Conditional("LOGGER")]
        internal void ClearAction(StreamWriter sw)
        {
            sw.WriteLine(AssistantEditor.ListMethod(5611));

            bool first = true;

            // Enumerating a ConcurrentQueue walks a snapshot, so entries added while writing are
            // not part of this pass.
            foreach (BitmapAttribute entry in this.entries)
            {
                // The separator goes only between entries. Three entries get two separators, and
                // an empty queue produces just the opening and closing texts.
                if (!first)
                    sw.WriteLine(AssistantEditor.ListMethod(5560));
                entry.BuildControl(sw);
                first = false;
            }
            sw.WriteLine(AssistantEditor.ListMethod(5614));
        }

        [Conditional("LOGGER")]
        internal void ClearAction(string fileName)
        {
            // This StreamWriter constructor overwrites any existing file at the path. Disposing
            // the writer closes the file.
            using (var sw = new StreamWriter(fileName))
            {
                this.ClearAction(sw);
                sw.Flush();
            }
        }

        #endregion Methods
    }
}
