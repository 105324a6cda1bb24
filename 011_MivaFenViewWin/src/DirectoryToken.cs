/*
 * Base log entry. The constructor stamps it with a new Guid, the UTC time and the creating
 * thread's managed id. DisconnectSolution writes an entry by calling EnableNetwork, HideGroup and
 * ResolveMenu in that order. Derived entries override HideGroup and call the base first, so their
 * extra fields come after the common ones and inside the same opening and closing text.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.IO;

namespace MivaFen.View.Win
{
	internal class DirectoryToken
	{
		private Guid id;
		private PartitionTable entryType;
		private DateTime timestamp;
		private int threadId;
		private string message;

		/// <summary>
		/// The parameterless constructor leaves EntryType at its default and Message null.
		/// </summary>
		public DirectoryToken()
		{
			this.ID = Guid.NewGuid();
			this.Timestamp = DateTime.UtcNow;
			this.ThreadID = Thread.CurrentThread.ManagedThreadId;
		}

		/// <param name="entryType"></param>
		/// <param name="message"></param>
		public DirectoryToken(PartitionTable entryType, string message)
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

		internal PartitionTable EntryType
		{
			get { return this.entryType; }
			set { this.entryType = value; }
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


		/// <param name="writer"></param>
		internal virtual void DisconnectSolution(StreamWriter writer)
		{
			// The order matters: the opening text, then the fields, then the closing text.
			// Overriding only HideGroup is enough to add fields.
			EnableNetwork(writer);
			HideGroup(writer);
			ResolveMenu(writer);
		}

		/// <param name="writer"></param>
		internal virtual void EnableNetwork(StreamWriter writer)
		{
			writer.WriteLine(DirectoryTable.SplitSolution(5493));
		}

		/// <param name="writer"></param>
		internal virtual void HideGroup(StreamWriter writer)
		{
			writer.WriteLine(DirectoryTable.SplitSolution(5500) + this.ID.ToString() + DirectoryTable.SplitSolution(5523));
			writer.WriteLine(DirectoryTable.SplitSolution(5528) + this.EntryType.ToString() + DirectoryTable.SplitSolution(5523));
			writer.WriteLine(DirectoryTable.SplitSolution(5565) + this.Timestamp.ToString(DirectoryTable.SplitSolution(5602)) + DirectoryTable.SplitSolution(5523));
			writer.WriteLine(DirectoryTable.SplitSolution(5605) + this.ThreadID.ToString() + DirectoryTable.SplitSolution(5638));
			// Message must be non-null here, because Replace is called on it. Each occurrence of
			// one delimiter string inside the message is replaced before the message is enclosed
			// by that same delimiter. The Write leaves the line open for whatever follows.
			writer.Write(DirectoryTable.SplitSolution(5641) + this.Message.Replace(DirectoryTable.SplitSolution(5674), DirectoryTable.SplitSolution(5677)) + DirectoryTable.SplitSolution(5674));
		}

		/// <param name="writer"></param>
		internal virtual void ResolveMenu(StreamWriter writer)
		{
			// Starts a new line before the closing text, because the last field was written
			// without a line break.
			writer.Write(Environment.NewLine + DirectoryTable.SplitSolution(5682));
		}
	}
}
