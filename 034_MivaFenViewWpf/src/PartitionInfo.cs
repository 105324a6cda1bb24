/*
 * An entry that records a new Guid, a UTC timestamp and the creating thread's managed id, plus an
 * entry type and a message. SearchAspect writes it to a StreamWriter in three virtual steps:
 * opening text, the field lines, then closing text. All literal text comes from
 * DirectorySet.TestPartition lookups, and subclasses can override any step.
 */
namespace MivaFen.View.Wpf
{
	using System;
	using System.IO;
	using System.Threading;

	internal class PartitionInfo
	{
		private Guid  iD;
		private NodeEditor entryType;
		private DateTime timestamp;
		private int threadID;
		private string message;

		/// <summary>
		/// Stamps ID, Timestamp and ThreadID. The two-argument constructor chains here, so every
		/// instance gets them.
		/// </summary>
		public PartitionInfo()
		{
			ID = Guid.NewGuid();
			Timestamp = DateTime.UtcNow;
			// This is the thread that constructed the entry, which need not be the thread that
			// later writes it.
			ThreadID = Thread.CurrentThread.ManagedThreadId;
		}

		public PartitionInfo(NodeEditor entryType, string message) :
			this()
		{
			this.EntryType = entryType;
			this.Message = message;
		}

		internal Guid ID
		{
			get
			{
				return iD;
			}
			set
			{
				iD = value;
			}
		}

		internal NodeEditor EntryType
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
				return threadID;
			}
			set
			{
				threadID = value;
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

		/// <summary>
		/// Writes opening text, field lines and closing text, in that order.
		/// </summary>
		internal virtual void SearchAspect(StreamWriter writer)
		{
			this.DisconnectPage(writer);
			this.AllocateStub(writer);
			this.UncheckPlugin(writer);
		}

		internal virtual void DisconnectPage(StreamWriter writer)
		{
			writer.WriteLine(DirectorySet.TestPartition(0x23C7));
		}

		internal virtual void AllocateStub(StreamWriter writer)
		{
			// Each field line is a looked-up prefix, the value's ToString and a looked-up suffix.
			// Timestamp is formatted with a looked-up format string.
			writer.WriteLine(DirectorySet.TestPartition(0x23CE) + ID.ToString() + DirectorySet.TestPartition(0x23E5));
			writer.WriteLine(DirectorySet.TestPartition(0x23EA) + EntryType.ToString() + DirectorySet.TestPartition(0x23E5));
			writer.WriteLine(DirectorySet.TestPartition(0x240F) + Timestamp.ToString(DirectorySet.TestPartition(0x2434)) + DirectorySet.TestPartition(0x23E5));
			writer.WriteLine(DirectorySet.TestPartition(0x2437) + ThreadID.ToString() + DirectorySet.TestPartition(0x2458));
			// Message must be non-null, since Replace is called on it. Occurrences of one
			// looked-up string are replaced before writing, the same string is appended after, and
			// no newline follows.
			writer.Write(DirectorySet.TestPartition(0x245B) + Message.Replace(DirectorySet.TestPartition(0x247C), DirectorySet.TestPartition(0x247F)) + DirectorySet.TestPartition(0x247C));
		}

		internal virtual void UncheckPlugin(StreamWriter writer)
		{
			// Starts a new line first, because the message line above ends without one, then
			// writes the closing text without a trailing newline.
			writer.Write(Environment.NewLine + DirectorySet.TestPartition(0x2484));
		}
	}
}
