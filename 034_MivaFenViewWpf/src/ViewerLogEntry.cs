/*
 * Base log entry that gives each instance a new Guid, a UTC timestamp and the constructing
 * thread's managed id. WriteHTML writes the entry in three overridable steps: an opening line, the
 * field block and a closing part. ExceptionLogEntry extends the middle step by calling the base
 * and then appending its own text.
 */
using System;
using System.IO;

namespace MivaFen.View.Wpf
{
	//Message parent class.
	internal class ViewerLogEntry
	{
		private System.Guid id;
		private ViewerLogEntryType entryType;
		private DateTime timestamp;
		private int threadId;
		private String message;

		public ViewerLogEntry()
		{
			ID = Guid.NewGuid();
			Timestamp = DateTime.UtcNow;
			// This records the thread that creates the entry, which may differ from the thread
			// that later writes the log.
			ThreadID = System.Threading.Thread.CurrentThread.ManagedThreadId;
		}

		/// <summary>
		/// It chains to the parameterless constructor, so the id, timestamp and thread id are set
		/// before the type and message.
		/// </summary>
		public ViewerLogEntry(ViewerLogEntryType entryType, String message)
			: this()
		{
			this.EntryType = entryType;
			this.Message = message;
		}


		internal Guid ID
		{
			get { return id; }
			set { id = value; }
		}

		internal ViewerLogEntryType EntryType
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
			get { return threadId; }
			set { threadId = value; }
		}

		internal String Message
		{
			get { return message; }
			set { message = value; }
		}

		/// <summary>
		/// CloseConnection ends with Write rather than WriteLine, and SelectAssistant then starts
		/// with a newline before its closing text.
		/// </summary>
		internal virtual void WriteHTML(StreamWriter writer)
		{
			CheckBuilder(writer);
			CloseConnection(writer);
			SelectAssistant(writer);
		}

		internal virtual void CheckBuilder(StreamWriter writer)
		{
			writer.WriteLine(DockingPaneScope.BatchBuildMethod(9880));
		}

		internal virtual void CloseConnection(StreamWriter writer)
		{
			writer.WriteLine(DockingPaneScope.BatchBuildMethod(9887) + ID.ToString() + DockingPaneScope.BatchBuildMethod(9910));
			writer.WriteLine(DockingPaneScope.BatchBuildMethod(9915) + EntryType.ToString() + DockingPaneScope.BatchBuildMethod(9910));
			writer.WriteLine(DockingPaneScope.BatchBuildMethod(9952) + Timestamp.ToString(DockingPaneScope.BatchBuildMethod(9989)) + DockingPaneScope.BatchBuildMethod(9910));
			writer.WriteLine(DockingPaneScope.BatchBuildMethod(9992) + ThreadID.ToString() + DockingPaneScope.BatchBuildMethod(10025));
			// Message must not be null here. The parameterless constructor leaves it unset, and
			// calling Replace on null throws.
			writer.Write(DockingPaneScope.BatchBuildMethod(10028) + Message.Replace(DockingPaneScope.BatchBuildMethod(10061), DockingPaneScope.BatchBuildMethod(10064)) + DockingPaneScope.BatchBuildMethod(10061));
		}

		internal virtual void SelectAssistant(StreamWriter writer)
		{
			writer.Write(Environment.NewLine + DockingPaneScope.BatchBuildMethod(10069));
		}
	}
}
