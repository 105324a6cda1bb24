/*
 * Collects log entries in memory and writes them out as XML-like markup. Each ServerProvider
 * stamps itself with a new GUID, the UTC time and the creating thread's id, and writes a Row
 * through FindTemplate. Subclasses extend those steps: GroupList appends an object id and
 * ComponentResolver a block of per-item figures. StubContext queues entries in a ConcurrentQueue
 * so several threads can add them, and dumps the queue to a writer or a file. Its methods carry
 * Conditional("LOGGER"), so calls to them are dropped unless that symbol is defined.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Logger display entry info.
	/// </summary>
	internal class ServerProvider
	{
		public ServerProvider()
		{
			ID = Guid.NewGuid();
			Timestamp = DateTime.UtcNow;
			ThreadID = Thread.CurrentThread.ManagedThreadId;
		}
		public ServerProvider(PartitionQueue lastFont, string lastPath)
			: this()
		{
			EntryType = lastFont;
			Message = lastPath;
		}

		private Guid lastFont;
		private PartitionQueue lastPath;
		private DateTime wrapperCount;
		private int propStoreHeader;
		private string handlerHandle;

		internal Guid ID
		{
			get { return lastFont; }
			set { lastFont = value; }
		}
		internal PartitionQueue EntryType
		{
			get { return lastPath; }
			set { lastPath = value; }
		}
		internal DateTime Timestamp
		{
			get { return wrapperCount; }
			set { wrapperCount = value; }
		}
		internal int ThreadID
		{
			get { return propStoreHeader; }
			set { propStoreHeader = value; }
		}
		internal string Message
		{
			get { return handlerHandle; }
			set { handlerHandle = value; }
		}

		internal virtual void FindTemplate(StreamWriter lastFont)
		{
			SelectDisk(lastFont);
			FindComponent(lastFont);
			ReduceGroup(lastFont);
		}

		internal virtual void SelectDisk(StreamWriter lastFont)
		{
			lastFont.WriteLine(@"<Row>");
		}
		internal virtual void FindComponent(StreamWriter lastFont)
		{
			lastFont.WriteLine(@"<Meta Name=""ID"" Value=""" + ID.ToString() + @"""/>");
			lastFont.WriteLine(@"<Meta Name=""Type"" Value=""" + EntryType.ToString() + @"""/>");
			lastFont.WriteLine(@"<Meta Name=""Timestamp"" Value=""" + Timestamp.ToString(@"yyyy/MM/dd HH:mm:ss.FFF") + @"""/>");
			lastFont.WriteLine(@"<Meta Name=""ThreadID"" Value=""" + ThreadID.ToString() + @"""/>");
			// The Message element is written without its closing characters; GroupList and
			// ComponentResolver write them before adding their own output. Only double quotes are
			// escaped, and a null Message throws here on Replace.
			lastFont.Write(@"<Meta Name=""Message"" Value=""" + Message.Replace(@"""", @"&quot;") + @"""");
		}
		internal virtual void ReduceGroup(StreamWriter lastFont)
		{
			lastFont.Write(Environment.NewLine + @"</Row>");
		}
	}

	/// <summary>
	/// Logger instance.
	/// </summary>
	internal class StubContext
	{
		internal StubContext()
		{
			lastFont = new ConcurrentQueue<ServerProvider>();
		}

		private ConcurrentQueue<ServerProvider> lastFont;

		[Conditional(@"LOGGER")]
		internal void ConnectActivity()
		{
			// Replacing the queue discards every entry queued so far.
			lastFont = new ConcurrentQueue<ServerProvider>();
		}
		[Conditional(@"LOGGER")]
		internal void RegisterClient(ServerProvider lastFont)
		{
			this.lastFont.Enqueue(lastFont);
		}
		[Conditional(@"LOGGER")]
		internal void OrderDockingPane(int lastFont, PartitionQueue lastPath, string wrapperCount)
		{
			GroupList propStoreHeader = new GroupList(lastFont, lastPath, wrapperCount);
			this.lastFont.Enqueue(propStoreHeader);
		}

		[Conditional(@"LOGGER")]
		internal void SelectSolution(StreamWriter lastFont)
		{
			lastFont.WriteLine(@"<Table Name=""Log"">");
			bool lastPath = true;
			// From the second entry on, a line holding the characters that close a Meta element is
			// written before the entry.
			foreach (ServerProvider wrapperCount in this.lastFont)
			{
				if (lastPath == false)
				{
					lastFont.WriteLine(@"""/>");
				}
				wrapperCount.FindTemplate(lastFont);
				lastPath = false;
			}
			lastFont.WriteLine(@"</Table>");
		}
		[Conditional(@"LOGGER")]
		internal void SelectSolution(string lastFont)
		{
			// Opening a StreamWriter on a path creates or overwrites that file; Flush runs before
			// the using block disposes the writer.
			using (StreamWriter lastPath = new StreamWriter(lastFont))
			{
				SelectSolution(lastPath);
				lastPath.Flush();
			}
		}
	}

	internal class GroupList : ServerProvider
	{
		internal GroupList() { }
		internal GroupList(int lastFont, PartitionQueue lastPath, string wrapperCount) : base(lastPath, wrapperCount) { ObjectID = lastFont; }

		private int wrapperMap;

		internal int ObjectID
		{
			get { return wrapperMap; }
			set { wrapperMap = value; }
		}

		internal override void FindComponent(StreamWriter lastFont)
		{
			base.FindComponent(lastFont);
			lastFont.WriteLine(@"""/>");
			// The ObjectID element is left open in the same way as Message.
			lastFont.Write(@"<Meta Name=""ObjectID"" Value=""" + ObjectID.ToString());
		}
	}

	internal class ComponentResolver : ServerProvider
	{
		/// <summary>
		/// Always logged under PartitionQueue.wrapperCount, with the text as its message.
		/// </summary>
		internal ComponentResolver(string lastFont) : base(PartitionQueue.wrapperCount, lastFont) { rootUrl = new List<AddinScope>(); }

		private List<AddinScope> rootUrl;

		internal void BatchBuildDatabase(SymbolFactory lastFont)
		{
			rootUrl.Add(new AddinScope(lastFont));
		}

		internal override void FindComponent(StreamWriter lastFont)
		{
			base.FindComponent(lastFont);
			lastFont.WriteLine(@"""/>");
			lastFont.WriteLine("<![CDATA[");
			// Item blocks are separated by the same closing line the table writer uses, with none
			// after the last.
			for (int lastPath = 0; lastPath < rootUrl.Count; lastPath++)
			{
				rootUrl[lastPath].DisconnectMemory(lastFont);
				if (lastPath < rootUrl.Count - 1)
				{
					lastFont.WriteLine(@"""/>");
				}
			}
			lastFont.Write(@"</Table>");
		}

		private class AddinScope
		{
			internal int lastFont;
			internal long lastPath;
			internal int wrapperCount;
			internal int propStoreHeader;
			internal int handlerHandle;

			/// <summary>
			/// Copies the object's hash code, RegisterGroup and SortControl values when added, so
			/// these logged values stay as they were at that moment.
			/// </summary>
			internal AddinScope(SymbolFactory lastFont)
			{
				this.lastFont = lastFont.GetHashCode();
				lastPath = lastFont.RegisterGroup;
				handlerHandle = lastFont.SortControl;
			}

			internal void DisconnectMemory(StreamWriter lastFont)
			{
				lastFont.WriteLine("# " + @"---------- ");
				lastFont.WriteLine(@"#" + string.Format("ID: {0}", this.lastFont));
				lastFont.WriteLine(@"#" + string.Format("Length: {0}", lastPath));
				lastFont.WriteLine(@"#" + string.Format("Page width: {0}pt", wrapperCount));
				lastFont.WriteLine(@"#" + string.Format("Page height: {0}pt", propStoreHeader));
				lastFont.WriteLine(@"#" + string.Format("Font size: {0}pt", handlerHandle));
				lastFont.Write(@"# " + @"---------- ");
			}
		}
	}
}
