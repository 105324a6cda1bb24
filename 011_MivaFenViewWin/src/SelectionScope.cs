/*
 * Log entry holding a new Guid, an entry type, the UTC creation time, the creating thread's id and
 * a message, written out as a correlate XML fragment. ConnectGroup calls the opening-tag, body and
 * closing-tag writers in that order. Each step is virtual, so a subclass can replace one step
 * without the others.
 */
using System;
using System.Threading;
using System.IO;

namespace MivaFen.View.Win
{
	internal class SelectionScope
	{
		private Guid id;
		private DriveTree type;
		private DateTime created;
		private int threadId;
		private string message;

		public SelectionScope()
		{
			this.ID = Guid.NewGuid();
			this.Timestamp = DateTime.UtcNow;
			this.ThreadID = Thread.CurrentThread.ManagedThreadId;
		}

		public SelectionScope(DriveTree type, string message) : this()
		{
			this.EntryType = type;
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

		internal DriveTree EntryType
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}

		internal DateTime Timestamp
		{
			get
			{
				return this.created;
			}
			set
			{
				this.created = value;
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

		internal virtual void ConnectGroup(StreamWriter writer)
		{
			this.DisposeDrive(writer);
			this.BuildReference(writer);
			this.ResolveStore(writer);
		}

		internal virtual void DisposeDrive(StreamWriter writer)
		{
			writer.WriteLine("\t<correlate>");
		}

		internal virtual void BuildReference(StreamWriter writer)
		{
			writer.WriteLine("\t\t<id>" + this.ID.ToString() + "</id>");
			writer.WriteLine("\t\t<type>" + this.EntryType.ToString() + "</type>");
			// The "o" format writes a round-trip ISO 8601 timestamp.
			writer.WriteLine("\t\t<created>" + this.Timestamp.ToString("o") + "</created>");
			writer.WriteLine("\t\t<thread>" + this.ThreadID.ToString() + "</thread>");
			// Only & is escaped in the message. Message must be non-null here, which the
			// parameterless constructor does not ensure. Write is used instead of WriteLine
			// because ResolveStore starts with the newline, so no line break follows the closing
			// tag.
			writer.Write("\t\t<msg>" + this.Message.Replace("&", "&amp;") + "</msg>");
		}

		internal virtual void ResolveStore(StreamWriter writer)
		{
			writer.Write(Environment.NewLine + "\t</correlate>");
		}
	}
}
