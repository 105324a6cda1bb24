using System;
using System.IO;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace MivaFen.View.Wpf
{
	//Information about exceptions or warnings.
	//Logs errors.
	internal class ViewerLog
	{
		private System.Collections.Concurrent.ConcurrentQueue<ViewerLogEntry> entries;

		//Constructor
		internal ViewerLog()
		{
			// A concurrent queue lets several threads add entries without a lock.
			entries = new System.Collections.Concurrent.ConcurrentQueue<ViewerLogEntry>();
		}

		//Clears the log.
		[Conditional("LOGGER")]
		internal void Clear()
		{
			// Clearing swaps in a new queue, so an enumeration already running keeps the old one.
			entries = new System.Collections.Concurrent.ConcurrentQueue<ViewerLogEntry>();
		}

		//Adds an Exception to the log.
		[Conditional("LOGGER")]
		internal void AddLog(ViewerLogEntry entry)
		{
			this.entries.Enqueue(entry);
		}

		// Adds an exception to the log with info found in most exceptions.
		[Conditional("LOGGER")]
		internal void LogMessage(int objectId, ViewerLogEntryType entryType, String message)
		{
			ExceptionLogEntry exception = new ExceptionLogEntry(objectId, entryType, message);
			this.entries.Enqueue(exception);
		}

		//Used to show all of the log information.
		[Conditional("LOGGER")]
		internal void LoadDisk(StreamWriter writer)
		{
			writer.WriteLine(DockingPaneScope.BatchBuildMethod(10076));
			bool delimiter = true;
			foreach (ViewerLogEntry info in this.entries)
			{
				// The separator goes between entries only, never before the first or after the
				// last.
				if (!delimiter)
				{
					writer.WriteLine(DockingPaneScope.BatchBuildMethod(10025));
				}
				info.WriteHTML(writer);
				delimiter = false;
			}
			writer.WriteLine(DockingPaneScope.BatchBuildMethod(10079));
		}

		// Write to log.
		[Conditional("LOGGER")]
		internal void LoadDisk(String path)
		{
			// The writer is always disposed, even if Flush throws.
			StreamWriter logger = new StreamWriter(path);
			try
			{
				LoadDisk(logger);
				logger.Flush();
			}
			finally
			{
				if(logger != null)
				 ((IDisposable)logger).Dispose();
			}
		}
	}
}
