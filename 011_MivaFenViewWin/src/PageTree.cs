/*
 * The base log entry. Each one carries a new Guid, its UTC creation time and the managed id of the
 * creating thread, plus an entry type and a message. ProcessResource writes an entry in three
 * steps: opening, fields and closing. Subclasses such as ResourceSet and MemorySet override
 * ReplaceEmulator, calling the base first and then appending their own fields.
 */
using System;
using System.IO;
using System.Threading;

namespace MivaFen.View.Win
{
    internal class PageTree
    {
        #region Fields

        private Guid id;

        private ServerDictionary entryType;

        private DateTime timestamp;

        private int threadId;

        private string message;

        #endregion

        #region Lifecycle

        /// <summary>
        /// Both constructors run this one, so every entry receives its identity, time and thread at
        /// creation rather than when it is written.
        /// </summary>
        public PageTree()
        {
            ID = Guid.NewGuid();

            Timestamp = DateTime.UtcNow;

            ThreadID = Thread.CurrentThread.ManagedThreadId;
        }

        public PageTree(ServerDictionary entryType, string message)
            : this()
        {
            EntryType = entryType;

            Message = message;
        }

        #endregion

        #region Properties

        internal Guid ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        internal ServerDictionary EntryType
        {
            get
            {
                return entryType;
            }
            set
            {
                entryType = value;
            }
        }

        internal DateTime Timestamp
        {
            get
            {
                return timestamp;
            }
            set
            {
                timestamp = value;
            }
        }

        internal int ThreadID
        {
            get
            {
                return threadId;
            }
            set
            {
                threadId = value;
            }
        }

        internal string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The order matters: the closing text assumes the field text ended without a newline,
        /// because ReplaceMenuItem begins with Environment.NewLine.
        /// </summary>
        internal virtual void ProcessResource(StreamWriter writer)
        {
            DetachPane(writer);

            ReplaceEmulator(writer);

            ReplaceMenuItem(writer);
        }

        internal virtual void DetachPane(StreamWriter writer)
        {
            writer.WriteLine(EditorProvider.JoinLine(6528));
        }

        /// <summary>
        /// Message must be non-null, because Replace is called on it, and the parameterless
        /// constructor leaves it unassigned. Before writing, every occurrence of one fixed string
        /// in Message is replaced with another. The last line is written without a line break.
        /// </summary>
        internal virtual void ReplaceEmulator(StreamWriter writer)
        {
            writer.WriteLine(EditorProvider.JoinLine(6535) + ID.ToString() + EditorProvider.JoinLine(6558));

            writer.WriteLine(EditorProvider.JoinLine(6563) + EntryType.ToString() + EditorProvider.JoinLine(6558));

            writer.WriteLine(EditorProvider.JoinLine(6600) + Timestamp.ToString(EditorProvider.JoinLine(6637)) + EditorProvider.JoinLine(6558));

            writer.WriteLine(EditorProvider.JoinLine(6640) + ThreadID.ToString() + EditorProvider.JoinLine(6673));

            writer.Write(EditorProvider.JoinLine(6676) + Message.Replace(EditorProvider.JoinLine(6709), EditorProvider.JoinLine(6712)) + EditorProvider.JoinLine(6709));
        }

        internal virtual void ReplaceMenuItem(StreamWriter writer)
        {
            writer.Write(Environment.NewLine + EditorProvider.JoinLine(6717));
        }

        #endregion
    }
}
