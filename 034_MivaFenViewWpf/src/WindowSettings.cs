using System;
using System.IO;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace MivaFen.View.Wpf
{
	//Information about exceptions or warnings.
	//Logs errors.
	internal class WindowSettings
	{
		private System.Collections.Concurrent.ConcurrentQueue<FunctionDictionary> entries;

		//Constructor
		internal WindowSettings()
		{
			// A concurrent queue lets several threads add entries without a lock.
			entries = new System.Collections.Concurrent.ConcurrentQueue<FunctionDictionary>();
		}

		//Clears the log.
		[Conditional("LOGGER")]
		internal void BatchBuildMethod()
		{
			// Clearing swaps in a new queue, so an enumeration already running keeps the old one.
			entries = new System.Collections.Concurrent.ConcurrentQueue<FunctionDictionary>();
		}

		//Adds an Exception to the log.
		[Conditional("LOGGER")]
		internal void GenerateIcon(FunctionDictionary entry)
		{
			this.entries.Enqueue(entry);
		}

		// Adds an exception to the log with info found in most exceptions.
		[Conditional("LOGGER")]
		internal void AttachEmulator(int objectId, ToolboxTable entryType, String message)
		{
			AddinService exception = new AddinService(objectId, entryType, message);
			this.entries.Enqueue(exception);
		}

		//Used to show all of the log information.
		[Conditional("LOGGER")]
		internal void LoadDisk(StreamWriter writer)
		{
			writer.WriteLine(DockingPaneScope.BatchBuildMethod(10076));
			bool delimiter = true;
			foreach (FunctionDictionary info in this.entries)
			{
				// The separator goes between entries only, never before the first or after the
				// last.
				if (!delimiter)
				{
					writer.WriteLine(DockingPaneScope.BatchBuildMethod(10025));
				}
				info.SelectActivator(writer);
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
