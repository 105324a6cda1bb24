/*
 * Holds one trace record and writes it out as an XML-like <TraceEntry> block. The record is a
 * fresh Guid, the UTC creation time and the creating thread's managed id, plus an entry type and
 * message from the caller. RemoveContext produces the output in three virtual steps: opening tag,
 * field elements, closing tag. A subclass can override any one step and keep the others.
 */
using System;
using System.IO;
using System.Threading;

namespace MivaFen.View.Win
{
    class ClientScope
    {
        private Guid id;
        private DialogEditor entryType;
        private DateTime timestamp;
        private int threadId;
        private string message;
        /// <summary>
        /// Identity, time and thread are captured here, at construction, so they describe where the
        /// record was made rather than where it is later written.
        /// </summary>
        public ClientScope()
        {
            this.ID = Guid.NewGuid();
            this.Timestamp = DateTime.UtcNow;
            this.ThreadID = System.Threading.Thread.CurrentThread.ManagedThreadId;
        }
        /// <summary>
        /// Chains to the parameterless constructor first, so the id, timestamp and thread id are
        /// set before the type and message.
        /// </summary>
        public ClientScope(DialogEditor entryType, string message)
            : this()
        {
            this.EntryType = entryType;
            this.Message = message;
        }

        internal Guid ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        internal DialogEditor EntryType
        {
            get
            {
                return this.entryType;
            }
            set
            {
                this.entryType = value;
            }
        }

        internal DateTime Timestamp
        {
            get
            {
                return this.timestamp;
            }
            set
            {
                this.timestamp = value;
            }
        }

        internal int ThreadID
        {
            get
            {
                return this.threadId;
            }
            set
            {
                this.threadId = value;
            }
        }

        internal string Message
        {
            get
            {
                return this.message;
            }
            set
            {
                this.message = value;
            }
        }

        /// <summary>
        /// The order is fixed: opening tag, then fields, then closing tag. The closing step starts
        /// with a newline because QuoteRegistry writes the Message element with Write, not
        /// WriteLine.
        /// </summary>
        internal virtual void RemoveContext(StreamWriter w)
        {
            this.BuildSelection(w);
            this.QuoteRegistry(w);
            this.UncheckConfig(w);
        }
        internal virtual void BuildSelection(StreamWriter w)
        {
            w.WriteLine("<TraceEntry>");
        }

        internal virtual void QuoteRegistry(StreamWriter w)
        {
            w.WriteLine("<ID>" + this.ID.ToString() + "</ID>");
            w.WriteLine("<EntryType>" + this.EntryType.ToString() + "</EntryType>");
            w.WriteLine("<Timestamp>" + this.Timestamp.ToString("yyyy-MM-dd hh:mm:ss.fff") + "</Timestamp>");
            w.WriteLine("<ThreadID>" + this.ThreadID.ToString() + "</ThreadID>");
            // Message must be non-null, since Replace is called on it. Only '<' is turned into an
            // entity before the text is embedded.
            w.Write("<Message>" + this.Message.Replace("<", "&lt;") + "</Message>");
        }

        internal virtual void UncheckConfig(StreamWriter w)
        {
            w.Write(Environment.NewLine + "</TraceEntry>");
        }
    }
}
