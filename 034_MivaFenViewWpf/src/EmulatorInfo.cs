/*
 * Collects EditorSerializer records in a concurrent queue and writes them out as a text dump.
 * Records are queued either as given or built as a RegistryType from a time stamp, operation and
 * file name. AddDatabase writes a header, then each record with separators between them, then a
 * footer, either to a given writer or to a new file at a path. Calls to every method are dropped
 * unless the calling code is compiled with LOGGER defined.
 */
namespace MivaFen.View.Wpf
{
    using System.Diagnostics;
    using System.IO;
    using System.Collections.Concurrent;

    internal class EmulatorInfo
    {
        private ConcurrentQueue<EditorSerializer> _updaters;

        #region EmulatorIDEntry Instances

        internal EmulatorInfo()
        {
            _updaters = new ConcurrentQueue<EditorSerializer>();
        }

        #endregion

        #region Methods

        [Conditional("LOGGER")]
        internal void ViewDomain()
        {
            // Swaps in a new queue instead of draining the old one, so all queued records are
            // discarded.
            _updaters = new ConcurrentQueue<EditorSerializer>();
        }

        [Conditional("LOGGER")]
        internal void SearchTextFile(EditorSerializer secondUpdater)
        {
            _updaters.Enqueue(secondUpdater);
        }

        [Conditional("LOGGER")]
        internal void ExtractIcon(int extractTimeStamp, ConditionDesigner operation, string filename)
        {
            RegistryType xUpdater = new RegistryType(extractTimeStamp, operation, filename);
            _updaters.Enqueue(xUpdater);
        }

        [Conditional("LOGGER")]
        internal void AddDatabase(StreamWriter debugWriter)
        {
            debugWriter.WriteLine(ReferenceList.ViewDomain(9355));

            bool first = true;
            foreach (EditorSerializer updater in _updaters)
            {
                // The separator goes only between records, so three records produce two separator
                // lines.
                if(!first)
                    debugWriter.WriteLine(ReferenceList.ViewDomain(9304));

                updater.CloneXmlFile(debugWriter);

                first = false;
            }

            debugWriter.WriteLine(ReferenceList.ViewDomain(9358));
        }

        [Conditional("LOGGER")]
        internal void AddDatabase(string path)
        {
            using (StreamWriter debugWriter = new StreamWriter(path))
            {
                AddDatabase(debugWriter);
                debugWriter.Flush();
            }
        }

        #endregion
    }
}
