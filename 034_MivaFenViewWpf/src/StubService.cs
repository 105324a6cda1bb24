/*
 * Collects ServerDesigner log entries in a thread-safe queue and writes them to a StreamWriter.
 * Entries arrive through ReplacePartition, or through EnableControl, which wraps a code, context
 * and message first. CopyFunction starts a fresh queue, and ConnectStub writes a header line, then
 * the entries, then a footer line.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;

namespace MivaFen.View.Wpf
{
    internal class StubService
    {
        private ConcurrentQueue<ServerDesigner> _queue;

        internal StubService()
        {
            _queue = new ConcurrentQueue<ServerDesigner>();
        }

        /// <summary>
        /// Calls to each Conditional method, arguments included, are dropped unless LOGGER is
        /// defined where the call is made.
        /// </summary>
        [Conditional("LOGGER")]
        internal void CopyFunction() => _queue = new ConcurrentQueue<ServerDesigner>();

        [Conditional("LOGGER")]
        internal void ReplacePartition(ServerDesigner serverDesigner) => _queue.Enqueue(serverDesigner);

        [Conditional("LOGGER")]
        internal void EnableControl(int code, DatabaseContext databaseContext, string message)
        {
            PluginFactory item = new PluginFactory(code, databaseContext, message);
            this._queue.Enqueue((ServerDesigner)item);
        }

        [Conditional("LOGGER")]
        internal void ConnectStub(StreamWriter writer)
        {
            writer.WriteLine(PackageList.CopyFunction(8582));
            bool isFirst = true;
            // Enumeration works on a snapshot, so entries enqueued while writing are not written.
            foreach (ServerDesigner serverDesigner in this._queue)
            {
                // isFirst puts the separator only between entries, so three entries give two
                // separators.
                if (!isFirst)
                    writer.WriteLine(PackageList.CopyFunction(8531));
                serverDesigner.FindStub(writer);
                isFirst = false;
            }
            writer.WriteLine(PackageList.CopyFunction(8585));
        }

        [Conditional("LOGGER")]
        internal void ConnectStub(string path)
        {
            using (StreamWriter writer = new StreamWriter(path))
            {
                writer.Flush();
            }
        }
    }
}
