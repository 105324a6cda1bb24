/*
 * Represents one log record that stamps itself on creation with a new GUID, the current UTC time
 * and the creating thread's managed ID. It writes itself as an XML-style element: WriteTo calls
 * WriteStart, WriteBody and WriteEnd in that order, and each is virtual so a subclass can replace
 * one part.
 */
using System;
using System.IO;
using System.Threading;

namespace MivaFen.View.Wpf
{
	internal class LogEntry
	{
		private Guid id = Guid.Empty;
		private DeploymentOptions type;

		private DateTime timestamp = DateTime.MinValue;
		private int threadId = 0;
		private string message = null;

		public LogEntry()
		{
			this.ID = Guid.NewGuid();
			this.Timestamp = DateTime.UtcNow;
			this.ThreadID = Thread.CurrentThread.ManagedThreadId;
		}

		/// <summary>
		/// Chains to the parameterless constructor so the stamps are set before the type and
		/// message.
		/// </summary>
		public LogEntry(DeploymentOptions entryType, string message)
			: this()
		{
			this.EntryType = entryType;
			this.Message = message;
		}

		internal Guid ID
		{
			get { return this.id; }
			set { this.id = value; }
		}

		internal DeploymentOptions EntryType
		{
			get { return this.type; }
			set { this.type = value; }
		}

		internal DateTime Timestamp
		{
			get { return this.timestamp; }
			set { this.timestamp = value; }
		}

		internal int ThreadID
		{
			get { return this.threadId; }
			set { this.threadId = value; }
		}

		internal string Message
		{
			get { return this.message; }
			set { this.message = value; }
		}

		internal virtual void WriteTo(StreamWriter writer)
		{
			this.WriteStart(writer);
			this.WriteBody(writer);
			this.WriteEnd(writer);
		}

		internal virtual void WriteStart(StreamWriter writer)
		{
			writer.WriteLine("<logEntry>");
		}

		internal virtual void WriteBody(StreamWriter writer)
		{
			writer.WriteLine("<id>" + this.ID.ToString() + "</id>");
			writer.WriteLine("<entryType>" + this.EntryType.ToString() + "</entryType>");
			// Six fractional digits give microsecond resolution; no zone marker is written, though
			// the constructor stores UTC.
			writer.WriteLine("<timestamp>" + this.Timestamp.ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "</timestamp>");
			writer.WriteLine("<thread id=\"" + this.ThreadID.ToString() + "\"/>");
            // Message must be non-null here or Replace throws, and the parameterless constructor
            // leaves it null. Write leaves the line open; WriteEnd supplies the line break.
            writer.Write("<message>" + this.Message.Replace("]]>", "]] >") + "</message>");
		}

		internal virtual void WriteEnd(StreamWriter writer)
		{
			writer.Write(System.Environment.NewLine + "</logEntry>");
		}
	}
}
