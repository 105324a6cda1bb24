/*
 * A record that stamps itself at creation with a new Guid, the UTC time and the current managed
 * thread ID, and that also holds an entry kind and a message. BuildControl writes the record to a
 * stream in three virtual steps: an opening, the fields, and a closing. Subclasses such as
 * MethodProvider and PartitionLayout override the middle step to add their own fields after the
 * base ones. Every fixed piece of text comes from AssistantEditor.ListMethod.
 */
using System;
using System.IO;
using System.Threading;

namespace MivaFen.View.Win
{
    internal class BitmapAttribute
    {
        #region Constructors

        /// <summary>
        /// Both constructors run this code, so every entry gets a fresh ID and creation time.
        /// </summary>
        public BitmapAttribute()
        {
            ID = Guid.NewGuid();
            Timestamp = DateTime.UtcNow;
            ThreadID = Thread.CurrentThread.ManagedThreadId;
        }

        public BitmapAttribute(NetworkToken entryType, string message) : this()
        {
            EntryType = entryType;
            Message = message;
        }

        #endregion Constructors

        #region Properties

        internal Guid ID { get; set; }

        internal NetworkToken EntryType { get; set; }

        internal DateTime Timestamp { get; set; }

        internal int ThreadID { get; set; }

        internal string Message { get; set; }

        #endregion Properties

        #region Methods

        internal virtual void BuildControl(StreamWriter writer)
        {
            CopyTextFile(writer);
            SplitSolution(writer);
            ProcessFunction(writer);
        }

        internal virtual void CopyTextFile(StreamWriter writer) => writer.WriteLine(AssistantEditor.ListMethod(5415));

        internal virtual void SplitSolution(StreamWriter writer)
        {
            // Each field is written on its own line between a fetched prefix and a fetched suffix.
            // Timestamp is formatted with a fetched format string.
            writer.WriteLine(AssistantEditor.ListMethod(5422) + ID.ToString() + AssistantEditor.ListMethod(5445));
            writer.WriteLine(AssistantEditor.ListMethod(5450) + EntryType.ToString() + AssistantEditor.ListMethod(5445));
            writer.WriteLine(AssistantEditor.ListMethod(5487) + Timestamp.ToString(AssistantEditor.ListMethod(5524)) + AssistantEditor.ListMethod(5445));
            writer.WriteLine(AssistantEditor.ListMethod(5527) + ThreadID.ToString() + AssistantEditor.ListMethod(5560));
            // Inside the message, each occurrence of the text that ends this field is replaced
            // before writing. A null Message throws at this call.
            writer.Write(AssistantEditor.ListMethod(5563) + Message.Replace(AssistantEditor.ListMethod(5596), AssistantEditor.ListMethod(5599)) + AssistantEditor.ListMethod(5596));
        }

        internal virtual void ProcessFunction(StreamWriter writer) => writer.Write(Environment.NewLine + AssistantEditor.ListMethod(5604));

        #endregion Methods
    }
}
