/*
 * Gathers timed log entries in a concurrent queue and writes them out as a bracketed,
 * comma-separated list of brace-delimited records. Every PerformanceLogger method carries
 * Conditional("LOGGER"), so calls to it are compiled away unless that symbol is defined where they
 * are made. Save(String) opens the file and passes the writer to Save(StreamWriter), which asks
 * each entry to write itself. LogEntry.Write runs WriteStart, WriteBody and WriteEnd in that
 * order, and subclasses extend WriteBody by appending a comma and their own fields.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Diagnostics;
namespace MivaFen.View.Win
{
	class PerformanceLogger
	{
		/// <summary>
		/// Not readonly because Clear replaces it with a fresh empty queue instead of dequeuing
		/// each entry.
		/// </summary>
		private ConcurrentQueue<LogEntry> entries;
		internal PerformanceLogger()
		{
			this.entries = new ConcurrentQueue<LogEntry>();
		}
		[Conditional("LOGGER")]
		internal void Clear()
		{
			this.entries = new ConcurrentQueue<LogEntry>();
		}
		[Conditional("LOGGER")]
		internal void AddEntry(LogEntry entry)
		{
			this.entries.Enqueue(entry);
		}
		[Conditional("LOGGER")]
		internal void AddObjectEntry(int objectId, LogEntryType entryType, String message)
		{
			ObjectLogEntry entryData = new ObjectLogEntry(objectId, entryType, message);
			this.entries.Enqueue(entryData);
		}
		[Conditional("LOGGER")]
		internal void Save(StreamWriter writer)
		{
			// ConcurrentQueue enumeration works on a snapshot, so entries enqueued by other
			// threads during the loop are not written.
			writer.WriteLine("[");
			bool first = true;
			foreach (LogEntry entry in this.entries)
			{
				// The separator goes before every entry except the first, so no comma follows the
				// last record.
				if (!first)
				{
					writer.WriteLine(",");
				}
				entry.Write(writer);
				first = false;
			}
			writer.WriteLine("]");
		}
		[Conditional("LOGGER")]
		internal void Save(String fileName)
		{
			using (StreamWriter writer = new StreamWriter(fileName))
			{
				this.Save(writer);
				writer.Flush();
			}
		}
	}
	class LogEntry
	{
		private System.Guid id;
		private LogEntryType entryType;
		private DateTime timestamp;
		private int threadId;
		private String message;
		/// <summary>
		/// The ID, the UTC time and the managed ID of the creating thread are fixed here, so they
		/// reflect when and where the entry was made, not when it is saved.
		/// </summary>
		public LogEntry()
		{
			this.ID = Guid.NewGuid();
			this.Timestamp = DateTime.UtcNow;
			this.ThreadID = Thread.CurrentThread.ManagedThreadId;
		}
		public LogEntry(LogEntryType entryType, String message)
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
		internal LogEntryType EntryType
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
		internal String Message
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
		internal virtual void Write(StreamWriter writer)
		{
			this.WriteStart(writer);
			this.WriteBody(writer);
			this.WriteEnd(writer);
		}
		internal virtual void WriteStart(StreamWriter writer)
		{
			writer.WriteLine("{");
		}
		internal virtual void WriteBody(StreamWriter writer)
		{
			writer.WriteLine("\"entryID\": \"" + this.ID.ToString() + "\"" + ",");
			writer.WriteLine("\"timeStamp\": \"" + this.EntryType.ToString() + "\"" + ",");
			writer.WriteLine("\"utcTimeStamp\": \"" + this.Timestamp.ToString(@"yyyy-MM-ddTHH:mm:sssZ") + "\"" + ",");
			writer.WriteLine("\"threadID\": " + this.ThreadID.ToString() + ",");
			// Double quotes in Message are backslash-escaped, and Message must be non-null because
			// Replace is called on it. The last field ends without a newline so that subclass
			// overrides can append a comma and further fields, and WriteEnd then supplies the
			// newline before the closing brace.
			writer.Write("\"message\": \"" + this.Message.Replace("\"", "\\\"") + "\"");
		}
		internal virtual void WriteEnd(StreamWriter writer)
		{
			writer.Write(Environment.NewLine + "}");
		}
	}
	class ObjectLogEntry : LogEntry
	{
		private int objectId;
		internal ObjectLogEntry() : 
				base()
		{
		}
		internal ObjectLogEntry(int objectId, LogEntryType entryType, String message)
				: base(entryType, message)
		{
			this.ObjectID = objectId;
		}
		internal int ObjectID
		{
			get
			{
				return this.objectId;
			}
			set
			{
				this.objectId = value;
			}
		}
		internal override void WriteBody(StreamWriter writer)
		{
			base.WriteBody(writer);
			writer.WriteLine(",");
			writer.Write("\"objectID\": " + this.ObjectID.ToString());
		}
	}
	class ObjectListLogEntry : LogEntry
	{
		private List<ObjectInfo> objects;
		internal ObjectListLogEntry(String message) : 
				base(LogEntryType.ObjectList, message)
		{
			this.objects = new List<ObjectInfo>();
		}
		internal void AddObject(ConditionConverter pdfObject)
		{
			this.objects.Add(new ObjectInfo(pdfObject));
		}
		internal override void WriteBody(StreamWriter writer)
		{
			base.WriteBody(writer);
			writer.WriteLine(",");
			writer.WriteLine("\"objects\": [");
			for (int i = 0; i < this.objects.Count; i++)
			{
				this.objects[i].Write(writer);
				// Commas go between objects but not after the last one, and an empty list writes
				// the opening bracket followed directly by the closing one.
				if (i < this.objects.Count - 1)
				{
					writer.WriteLine(",");
				}
			}
			writer.Write("]");
		}
		private class ObjectInfo
		{
			internal int hashCode;
			internal long objectNumber;
			internal int generationNumber;
			internal int objectType;
			internal int batchBuildAction;
			/// <summary>
			/// The values are copied when AddObject is called, so later changes to the source
			/// object do not alter what is written.
			/// </summary>
			internal ObjectInfo(ConditionConverter pdfObject)
			{
				this.hashCode = pdfObject.GetHashCode();
				this.objectNumber = pdfObject.InsertTemplate;
				this.batchBuildAction = pdfObject.BatchBuildAction;
			}
			internal void Write(StreamWriter writer)
			{
				writer.WriteLine("{");
				writer.WriteLine(String.Format("\"HashCode\" : {0},", this.hashCode));
				writer.WriteLine(String.Format("\"ObjectNumber\" : {0},", this.objectNumber));
				writer.WriteLine(String.Format("\"GenerationNumber\" : {0},", this.generationNumber));
				writer.WriteLine(String.Format("\"ObjectType\" : {0},", this.objectType));
				writer.WriteLine(String.Format("\"BatchBuildAction\" : {0}", this.batchBuildAction));
				writer.Write("}");
			}
		}
	}
}
