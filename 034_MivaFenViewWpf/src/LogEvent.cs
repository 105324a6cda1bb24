/*
 * Holds one log entry: a new GUID, an entry type, a UTC creation time, the creating thread's
 * managed id and a message. DumpToFile writes it as a header, the fields and a footer. Each step
 * is virtual, so subclasses can extend one part, and all fixed text comes from
 * ConditionQueue.RebuildConfig keyed by numbers.
 */
using System;
using System.IO;
using System.Threading;

namespace MivaFen.View.Wpf
{
    class LogEvent
    {
        // events that are logged

        #region // fields

        // Logging Entity Fields
        private Guid id;
        /// <summary>
        /// This is the entry kind, written through its ToString.
        /// </summary>
        private ProcessEventArgs entryType;
        private DateTime timestamp;
        private int threadId;
        private string message;

        #endregion

        // Constructors
        public LogEvent()
        {
            // The id, time and thread are captured when the entry is created, not when it is
            // written. ThreadID is the thread that built the entry.
            ID = Guid.NewGuid();
            Timestamp = DateTime.UtcNow;
            ThreadID = Thread.CurrentThread.ManagedThreadId;
        }

        public LogEvent(ProcessEventArgs entryType, string message)
            : this()
        {
            EntryType = entryType;
            // Message stays null after the parameterless constructor, and WriteFields calls
            // Replace on it, so it must be set before dumping.
            Message = message;
        }

        #region // properties

        // properties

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

        internal ProcessEventArgs EntryType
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

        // Methods

        #region // DumpToFile

        internal virtual void DumpToFile(StreamWriter writer)
        {
            // header

            WriteHeader(writer);

            // id, type, date, thread, message

            WriteFields(writer);

            // The order is fixed: header, fields, footer. The footer opens a new line because
            // WriteFields ends with Write, not WriteLine.
            WriteFooter(writer);
        }

        #endregion

        #region // Header

        /// <summary>
        /// The header is one line of text from RebuildConfig.
        /// </summary>
        internal virtual void WriteHeader(StreamWriter writer)
        {
            // Header

            writer.WriteLine(ConditionQueue.RebuildConfig(9086));
        }

        #endregion

        #region // Fields

        /// <summary>
        /// The first four fields are each written as one line with a label and a closing string.
        /// The message follows with Write, so its line is left open for the footer or a subclass.
        /// </summary>
        internal virtual void WriteFields(StreamWriter writer)
        {
            // id

            writer.WriteLine(ConditionQueue.RebuildConfig(9093) + ID.ToString() + ConditionQueue.RebuildConfig(9116));

            // type

            writer.WriteLine(ConditionQueue.RebuildConfig(9121) + EntryType.ToString() + ConditionQueue.RebuildConfig(9116));

            // timestamp

            writer.WriteLine(ConditionQueue.RebuildConfig(9158) + Timestamp.ToString(ConditionQueue.RebuildConfig(9195)) + ConditionQueue.RebuildConfig(9116));

            // thread

            writer.WriteLine(ConditionQueue.RebuildConfig(9198) + ThreadID.ToString() + ConditionQueue.RebuildConfig(9231));

            // logging message

            writer.Write(ConditionQueue.RebuildConfig(9234) + Message.Replace(ConditionQueue.RebuildConfig(9267), ConditionQueue.RebuildConfig(9270)) + ConditionQueue.RebuildConfig(9267));
        }

        #endregion

        #region // Footer

        /// <summary>
        /// Environment.NewLine ends the message line before the closing text. No line break
        /// follows, so consecutive entries continue on the same line.
        /// </summary>
        internal virtual void WriteFooter(StreamWriter writer)
        {
            // Footer

            writer.Write(Environment.NewLine + ConditionQueue.RebuildConfig(9275));
        }

        #endregion
    }
}
