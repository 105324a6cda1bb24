/*
 * A log entry recording a new GUID, the UTC creation time, the creating thread id, an entry type
 * and a message. AddOutline writes it in three steps: an opening string, the fields, and a closing
 * string. Subclasses override JoinBuilder and call the base first, so their own fields are added
 * inside that frame.
 */
using System;
using System.IO;
using System.Threading;

namespace MivaFen.View.Win
{
    class ProjectLoader
    {
        /// <summary>
        /// Identity, time and thread are captured when the entry is created, not when it is
        /// written, so a later write on another thread still shows where the entry came from.
        /// </summary>
        public ProjectLoader()
        {
            ID = Guid.NewGuid();
            Timestamp = DateTime.UtcNow;
            ThreadID = Thread.CurrentThread.ManagedThreadId;
        }



        public ProjectLoader(ComponentLoader entryType, string message)
            : this()
        {
            EntryType = entryType;
            Message = message;
        }


        internal Guid ID
        {
            get { return id; }
            set { id = value; }
        }

        internal ComponentLoader EntryType
        {
            get { return entryType; }
            set { entryType = value; }
        }

        internal DateTime Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }

        internal int ThreadID
        {
            get { return threadID; }
            set { threadID = value; }
        }

        internal string Message
        {
            get { return message; }
            set { message = value; }
        }


        internal virtual void AddOutline(StreamWriter torrentStreamWriter)
        {
            ReduceMemory(torrentStreamWriter);

            JoinBuilder(torrentStreamWriter);

            ExtractMemory(torrentStreamWriter);
        }


        internal virtual void ReduceMemory(StreamWriter torrentStreamWriter)
        {
            torrentStreamWriter.WriteLine(DatabaseDesigner.NavigateActivity(0x1575));
        }

        internal virtual void JoinBuilder(StreamWriter torrentStreamWriter)
        {
            torrentStreamWriter.WriteLine(DatabaseDesigner.NavigateActivity(0x157C) + ID.ToString() + DatabaseDesigner.NavigateActivity(0x1593));
            torrentStreamWriter.WriteLine(DatabaseDesigner.NavigateActivity(0x1598) + EntryType.ToString() + DatabaseDesigner.NavigateActivity(0x1593));
            torrentStreamWriter.WriteLine(DatabaseDesigner.NavigateActivity(0x15BD) + Timestamp.ToString(DatabaseDesigner.NavigateActivity(0x15E2)) + DatabaseDesigner.NavigateActivity(0x1593));
            torrentStreamWriter.WriteLine(DatabaseDesigner.NavigateActivity(0x15E5) + ThreadID.ToString() + DatabaseDesigner.NavigateActivity(0x1606));
            // Within the message, each occurrence of the 0x162A string is replaced by the 0x162D
            // string before the same 0x162A string closes the value. This last field uses Write,
            // so no line break follows it.
            torrentStreamWriter.Write(DatabaseDesigner.NavigateActivity(0x1609) + Message.Replace(DatabaseDesigner.NavigateActivity(0x162A), DatabaseDesigner.NavigateActivity(0x162D)) + DatabaseDesigner.NavigateActivity(0x162A));
        }


        internal virtual void ExtractMemory(StreamWriter torrentStreamWriter)
        {
            // The leading Environment.NewLine ends the field line that JoinBuilder and its
            // overrides leave open.
            torrentStreamWriter.Write(Environment.NewLine + DatabaseDesigner.NavigateActivity(0x1632));
        }

        private Guid id;
        private ComponentLoader entryType;
        private DateTime timestamp;
        private int threadID;
        private string message;

    }
}
