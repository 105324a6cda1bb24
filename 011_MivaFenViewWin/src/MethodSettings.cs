/*
 * Collects log entries in a thread-safe queue and writes them to a stream or a file. Every method
 * carries Conditional("LOGGER"), so calls to them are compiled away in callers built without that
 * symbol.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;

namespace MivaFen.View.Win
{
	internal class MethodSettings
	{
		private ConcurrentQueue<DirectoryToken> entries;

		internal MethodSettings()
		{
			this.entries = new ConcurrentQueue<DirectoryToken>();
		}


		[Conditional("LOGGER")]
		internal void SplitSolution()
		{
			// Replaces the queue instead of draining it, which discards all queued entries at
			// once.
			this.entries = new ConcurrentQueue<DirectoryToken>();
		}

		/// <param name="entry"></param>
		[Conditional("LOGGER")]
		internal void SaveOptions(DirectoryToken entry)
		{
			this.entries.Enqueue(entry);
		}

		/// <param name="objectId"></param>
		/// <param name="entryType"></param>
		/// <param name="message"></param>
		[Conditional("LOGGER")]
		internal void BuildProcess(int objectId, PartitionTable entryType, string message)
		{
			BookmarkEditor entry = new BookmarkEditor(objectId, entryType, message);
			this.entries.Enqueue(entry);
		}

		/// <param name="writer"></param>
		[Conditional("LOGGER")]
		internal void ExitGroup(StreamWriter writer)
		{
			writer.WriteLine(DirectoryTable.SplitSolution(5689));

			bool first = true;

			// Enumerating a ConcurrentQueue works on a snapshot. Entries enqueued by other threads
			// during the write are not included and do not cause an exception.
			foreach (DirectoryToken entry in this.entries)
			{
				if (!first)
				{
					// The separator is written only before the second and later entries, so the
					// list has no trailing separator.
					writer.WriteLine(DirectoryTable.SplitSolution(5638));
				}
				entry.DisconnectSolution(writer);
				first = false;
			}

			writer.WriteLine(DirectoryTable.SplitSolution(5692));
		}

		/// <param name="path"></param>
		[Conditional("LOGGER")]
		internal void ExitGroup(string path)
		{
			// This StreamWriter constructor creates the file or overwrites an existing one.
			using (StreamWriter writer = new StreamWriter(path))
			{
				this.ExitGroup(writer);
				writer.Flush();
			}
		}
	}
}
