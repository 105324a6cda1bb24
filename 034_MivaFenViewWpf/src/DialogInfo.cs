using System;
using System.Threading;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Holds information about each log entry
    /// </summary>
    internal class DialogInfo
    {
        #region Variables - Private
        /// <summary>
        /// ID, Timestamp and ThreadID are filled in by the parameterless constructor. Timestamp is
        /// in UTC.
        /// </summary>
        private Guid id;
        private ClientTable entryType;
        private DateTime timestamp;
        private int threadId;
        private string message;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructs a new instance
        /// </summary>
        public DialogInfo()
        {
            ID = Guid.NewGuid();
            Timestamp = DateTime.UtcNow;
            ThreadID = Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="DialogInfo"/> with the specified entry type and message
        /// </summary>
        /// <param name="entryType">The <see cref="DialogInfo"/> type</param>
        /// <param name="message">The message</param>
        public DialogInfo(ClientTable entryType, string message)
            : this()
        {
            // constructed the default way, and then...

            EntryType = entryType;
            // Message is not checked for null here. ClearView calls Replace on it, so a null
            // message fails when the entry is written.
            Message = message;
        }
        #endregion

        #region Props - Internal
        /// <summary>
        /// Gets or sets the unique identifier of this <see cref="DialogInfo"/>
        /// </summary>
        internal Guid ID { get { return id; } set { id = value; } }

        /// <summary>
        /// Gets or sets the <see cref="ClientTable"/> of this <see cref="DialogInfo"/>
        /// </summary>
        internal ClientTable EntryType { get { return entryType; } set { entryType = value; } }

        /// <summary>
        /// Gets or sets the timestamp for when this <see cref="DialogInfo"/> was created
        /// </summary>
        internal DateTime Timestamp { get { return timestamp; } set { timestamp = value; } }

        /// <summary>
        /// Gets or sets the ID of the thread in which this <see cref="DialogInfo"/> originated
        /// </summary>
        internal int ThreadID { get { return threadId; } set { threadId = value; } }

        /// <summary>
        /// Gets the <see cref="DialogInfo"/> message
        /// </summary>
        internal string Message { get { return message; } set { message = value; } }
        #endregion

        /// <summary>
        /// Writes an entry as header, fields, then footer. Subclasses can override any of the three
        /// parts.
        /// </summary>
        internal virtual void PublishPartition(System.IO.StreamWriter writer)
        {
            QuoteEmulator(writer);
            ClearView(writer);
            AddPackage(writer);
        }

        internal virtual void QuoteEmulator(System.IO.StreamWriter writer)
        {
            writer.WriteLine(WindowContext.RegisterTemplate(8586));
        }

        internal virtual void ClearView(System.IO.StreamWriter writer)
        {
            writer.WriteLine(WindowContext.RegisterTemplate(8593) + ID.ToString() + WindowContext.RegisterTemplate(8616));
            writer.WriteLine(WindowContext.RegisterTemplate(8621) + EntryType.ToString() + WindowContext.RegisterTemplate(8616));
            writer.WriteLine(WindowContext.RegisterTemplate(8658) + Timestamp.ToString(WindowContext.RegisterTemplate(8695)) + WindowContext.RegisterTemplate(8616));
            writer.WriteLine(WindowContext.RegisterTemplate(8698) + ThreadID.ToString() + WindowContext.RegisterTemplate(8731));
            // Written without a trailing newline. AddPackage begins with Environment.NewLine to
            // end this line.
            writer.Write(WindowContext.RegisterTemplate(8734) + Message.Replace(WindowContext.RegisterTemplate(8767), WindowContext.RegisterTemplate(8770)) + WindowContext.RegisterTemplate(8767));
        }
        
        internal virtual void AddPackage(System.IO.StreamWriter writer)
        {
            writer.Write(Environment.NewLine + WindowContext.RegisterTemplate(8775));
        }
    }
}
