/*
 * LogEntry captures an identifier, a UTC timestamp and the creating thread when it is constructed.
 * It writes itself to a stream in three overridable steps: start, content and end. LogAdvanced
 * holds these entries in a concurrent queue and renders them all, with a separator between
 * neighbours, to a writer or to a file. Every LogAdvanced method is marked Conditional("LOGGER"),
 * so calls to it compile away unless the calling code defines that symbol. All fixed text comes
 * from ActionList.ShowStub.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;

namespace MivaFen.View.Wpf
{
    internal class LogEntry
    {
        /// <summary>
        /// Stamps each entry at creation with a fresh Guid, the current UTC time and the managed
        /// thread id of the constructing thread.
        /// </summary>
        public LogEntry()
        {
            ID = Guid.NewGuid();
            Timestamp = DateTime.UtcNow;
            ThreadID = System.Threading.Thread.CurrentThread.ManagedThreadId;
        }

        public LogEntry(LogEntryType entryType, string message) : this()
        {
            EntryType = entryType;
            Message = message;
        }

        internal Guid ID { get; set; }

        internal LogEntryType EntryType { get; set; }

        internal DateTime Timestamp { get; set; }

        internal int ThreadID { get; set; }

        internal string Message { get; set; }

        /// <summary>
        /// Template method: subclasses can override any step, while the start, content, end order
        /// stays fixed here.
        /// </summary>
        internal virtual void WriteHTML(StreamWriter log)
        {
            WriteStart(log);
            WriteContent(log);
            WriteEnd(log);
        }

        internal virtual void WriteStart(StreamWriter log)
        {
            log.WriteLine(ActionList.ShowStub(9165));
        }

        internal virtual void WriteContent(StreamWriter log)
        {
            log.WriteLine(ActionList.ShowStub(9172) + ID.ToString() + ActionList.ShowStub(9195));
            log.WriteLine(ActionList.ShowStub(9200) + EntryType.ToString() + ActionList.ShowStub(9195));
            log.WriteLine(ActionList.ShowStub(9237) + Timestamp.ToString(ActionList.ShowStub(9274)) + ActionList.ShowStub(9195));
            log.WriteLine(ActionList.ShowStub(9277) + ThreadID.ToString() + ActionList.ShowStub(9310));
            // A null Message throws NullReferenceException at the Replace call.
            log.Write(ActionList.ShowStub(9313) + Message.Replace(ActionList.ShowStub(9346), ActionList.ShowStub(9349)) + ActionList.ShowStub(9346));
        }

        internal virtual void WriteEnd(StreamWriter log)
        {
            log.Write(Environment.NewLine + ActionList.ShowStub(9354));
        }
    }

    internal class LogAdvanced
    {
        private ConcurrentQueue<LogEntry> fLogEntries;

        internal LogAdvanced()
        {
            fLogEntries = new ConcurrentQueue<LogEntry>();
        }

        /// <summary>
        /// Swaps in a new queue instead of draining the old one; an enumeration already running
        /// keeps walking the old queue.
        /// </summary>
        [Conditional("LOGGER")]
        internal void Clear()
        {
            fLogEntries = new ConcurrentQueue<LogEntry>();
        }

        [Conditional("LOGGER")]
        internal void AddLog(LogEntry logEntry)
        {
            fLogEntries.Enqueue(logEntry);
        }

        [Conditional("LOGGER")]
        internal void LogMessage(int id, LogEntryType entryType, string message)
        {
            // The object is enqueued into a queue of LogEntry, so ToolbarOptions must derive from
            // LogEntry.
            ToolbarOptions logEntry = new ToolbarOptions(id, entryType, message);
            fLogEntries.Enqueue(logEntry);
        }

        [Conditional("LOGGER")]
        internal void WriteHTML(StreamWriter log)
        {
            log.WriteLine(ActionList.ShowStub(9361));
            // The separator goes only between entries, so three entries produce two separators and
            // an empty queue produces none.
            bool firstRow = true;
            // Enumerating a ConcurrentQueue walks a moment-in-time snapshot, so entries added
            // during the write are left out.
            foreach (LogEntry logEntry in fLogEntries)
            {
                if (!firstRow)
                    log.WriteLine(ActionList.ShowStub(9310));
                logEntry.WriteHTML(log);
                firstRow = false;
            }
            log.WriteLine(ActionList.ShowStub(9364));
        }

        [Conditional("LOGGER")]
        internal void WriteHTML(String fileName)
        {
            // Creates the file or overwrites it; the finally block disposes the writer even when
            // writing throws.
            StreamWriter log = new StreamWriter(fileName);
            try
            {
                WriteHTML(log);
                log.Flush();
            }
            finally
            {
                if (log != null)
                    ((IDisposable)log).Dispose();
            }
        }
    }
}
