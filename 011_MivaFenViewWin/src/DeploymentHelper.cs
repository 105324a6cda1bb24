/*
 * Base log entry that stamps itself with a new GUID, the UTC creation time and the creating
 * managed thread id, and stores an entry kind and a message. ListProject writes one entry as an
 * opening tag, the field elements and a closing tag by calling the three virtual methods in that
 * order. Subclasses such as AssemblyInfo and FunctionEditor override SaveNode and call the base
 * version first.
 */
using System;
using System.IO;
using System.Threading;

namespace MivaFen.View.Win
{
    internal class DeploymentHelper
    {
        private Guid id;
        private ConnectionSet entryType;
        private DateTime timestamp;
        private int threadId;
        private string message;

        public DeploymentHelper()
        {
            ID = System.Guid.NewGuid();
            Timestamp = DateTime.UtcNow;
            ThreadID = Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Chains to the parameterless constructor so the ID, timestamp and thread id are set
        /// before the kind and message.
        /// </summary>
        public DeploymentHelper(ConnectionSet entryType, string message)
            : this()
        {
            this.EntryType = entryType;
            this.Message = message;
        }

        internal Guid ID
        {
            get { return id; }
            set { this.id = value; }
        }

        internal ConnectionSet EntryType
        {
            get { return entryType; }
            set { this.entryType = value; }
        }

        internal DateTime Timestamp
        {
            get { return timestamp; }
            set { this.timestamp = value; }
        }

        internal int ThreadID
        {
            get { return threadId; }
            set { this.threadId = value; }
        }

        internal string Message
        {
            get { return message; }
            set { this.message = value; }
        }

        internal virtual void ListProject(StreamWriter writer)
        {
            this.FormatBookmark(writer);
            this.SaveNode(writer);
            this.DeployAction(writer);
        }

        internal virtual void FormatBookmark(StreamWriter writer)
        {
            writer.WriteLine("<DebugScope>");
        }

        internal virtual void SaveNode(StreamWriter writer)
        {
            writer.WriteLine("    <ID>" + this.ID.ToString() + "</ID>");
            writer.WriteLine("    <EntryType>" + this.EntryType.ToString() + "</EntryType>");
            writer.WriteLine("    <Timestamp>" + this.Timestamp.ToString("yyyy-MM-ddLHH:mm:ss.ffffff") + "</Timestamp>");
            writer.WriteLine("    <ThreadID>" + this.ThreadID.ToString() + "</ThreadID>");
            // Write leaves this line open, so overrides begin with WriteLine before adding
            // elements. Message must not be null, and only '<' is escaped.
            writer.Write("    <Message>" + this.Message.Replace("<", "&lt;") + "</Message>");
        }

        internal virtual void DeployAction(StreamWriter writer)
        {
            // The leading newline ends the line that SaveNode left open.
            writer.Write(Environment.NewLine + "</DebugScope>");
        }
    }
}
