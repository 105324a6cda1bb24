/*
 * Collects feature requests and stage breaks for two tables, then GenerateComponent turns them
 * into a ProcessLoader's per-table lookup lists and bit-packed masks. DisposeMenu and its wrappers
 * queue BookmarkManager entries stamped with the current stage counters. UpdateCommand and
 * RemoveOutline close a stage in table 0 or 1. GenerateComponent sorts and merges the requests,
 * gives each a bit field below bit 31, adds lookups stage by stage and empties the queue, so
 * requests must come before it.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class PaneLoader
	{
		private OtfFont nodePosition;
		private SelectionToken childLog;

		/// <summary>
		/// Stage counter per table; DisableMethod records the current value and then increments it,
		/// and each new bookmark snapshots both counters.
		/// </summary>
		private uint[] childMessage = new uint[2];

		private List<BookmarkManager> versionDisposed = new List<BookmarkManager>();
		/// <summary>
		/// Stage breaks per table in increasing stage order, each pairing a stage number with an
		/// optional callback.
		/// </summary>
		private List<BitmapEditor>[] urlCount = { new List<BitmapEditor>(), new List<BitmapEditor>() };

		internal uint[] currentSyncObject = new uint[2];
		internal bool[] handlerDisposed = new bool[2];
		internal uint[] timerCache = new uint[2];
		internal uint[] sessionAvailable = new uint[2];

		private bool timerMap = false;

		internal PaneLoader(OtfFont nodePosition, SelectionToken childLog)
		{
			this.nodePosition = nodePosition;
			this.childLog = childLog;

			uint positionCount = 3;
			uint componentCount = 3;
			uint[] positionList = new uint[3];
			uint[] componentList = new uint[3];

			SelectionSettings.ProcessMemory(childLog.UpdateSymbol, childLog.versionDisposed, positionList, ref positionCount, componentList, ref componentCount);

			for (uint i = 0; i < 2; i++)
			{
				uint script = SelectionSettings.urlCount[i];
				// timerCache[i] feeds the next call and every later EmulatorService query for that
				// table.
				handlerDisposed[i] = EmulatorService.ProcessControl(nodePosition, script, positionList, positionCount, out timerCache[i], out currentSyncObject[i]);

				bool result = EmulatorService.UpdateSymbol(nodePosition, script, timerCache[i], componentList, componentCount, out sessionAvailable[i]);
			}
		}

		internal bool ProcessMemory { get => timerMap; set => timerMap = value; }

		private void DisableMethod(uint nodePosition, ResourceInvoker childLog)
		{
			BitmapEditor editor = new BitmapEditor();
			urlCount[nodePosition].Add(editor);

			editor.nodePosition = childMessage[nodePosition];
			editor.childLog = childLog;

			// A break records the stage it ends and opens the next one.
			childMessage[nodePosition]++;
		}

		private void UnregisterStub(ProcessLoader nodePosition, uint childLog, uint childMessage, uint versionDisposed, int urlCount, bool currentSyncObject, bool handlerDisposed, bool timerCache, bool sessionAvailable, AssemblyEventArgs timerMap)
		{
			uint[] registers = new uint[32];

			// Only indices below this count become lookups; any others from AllocateToolbox are
			// dropped.
			uint resolveList = EmulatorService.OpenVector(this.nodePosition, SelectionSettings.urlCount[childLog]);
			ushort[] rangeList = EmulatorService.AllocateToolbox(this.nodePosition, SelectionSettings.urlCount[childLog], childMessage, versionDisposed);

			for (int i = 0; i < rangeList.Length; i++)
			{
				if (rangeList[i] < resolveList)
				{
					ProcessLoader.FunctionEditor editor = new ProcessLoader.FunctionEditor();
					nodePosition.currentSyncObject[childLog].Add(editor);

					editor.currentSyncObject = urlCount;
					editor.nodePosition = rangeList[i];
					editor.childLog = currentSyncObject;
					editor.childMessage = handlerDisposed;
					editor.versionDisposed = timerCache;
					editor.urlCount = sessionAvailable;
					editor.handlerDisposed = timerMap;
				}
			}
		}

		internal bool RegisterToolbar(uint nodePosition)
		{
			for (int i = 0; i < 2; i++)
			{
				// Returns true as soon as either table reports the tag; newToken is discarded.
				if (EmulatorService.DisconnectForm(this.nodePosition, SelectionSettings.urlCount[i], timerCache[i], sessionAvailable[i], nodePosition, out var newToken))
				{
					return true;
				}
			}

			return false;
		}

		internal void DisposeMenu(uint nodePosition, VectorEventArgs childLog = VectorEventArgs.nodePosition, uint childMessage = 1)
		{
			if (nodePosition == 0)
			{
				return;
			}

			BookmarkManager index = new BookmarkManager();
			versionDisposed.Add(index);

			index.nodePosition = (AssemblyEventArgs) (int) nodePosition;
			// Sequence numbers start at 1, so the sort in GenerateComponent keeps later calls
			// after earlier ones for the same tag.
			index.childLog = (uint) versionDisposed.Count;
			index.childMessage = childMessage;
			index.versionDisposed = childLog;
			// When the VectorEventArgs.childLog flag is set, the value limit is also the default;
			// otherwise the default is 0.
			index.urlCount = (childLog & VectorEventArgs.childLog) == VectorEventArgs.childLog ? childMessage : 0;
			// The feature starts at the stages current when the call is made.
			index.currentSyncObject[0] = this.childMessage[0];
			index.currentSyncObject[1] = this.childMessage[1];
		}

		internal void RegisterActivator(uint nodePosition, VectorEventArgs childLog = VectorEventArgs.nodePosition, uint childMessage = 1)
		{
			DisposeMenu(nodePosition, VectorEventArgs.childLog | childLog, childMessage);
		}

		internal void ResolveImage(uint nodePosition)
		{
			// Adds a flagged entry with value limit 0. Merged after earlier requests for the same
			// tag, it leaves a limit of 0, and GenerateComponent then skips that tag.
			DisposeMenu(nodePosition, VectorEventArgs.childLog, 0);
		}

		internal void UpdateCommand(ResourceInvoker nodePosition)
		{
			DisableMethod(0, nodePosition);
		}

		internal void RemoveOutline(ResourceInvoker nodePosition)
		{
			DisableMethod(1, nodePosition);
		}

		internal void GenerateComponent(ProcessLoader nodePosition, AddinProvider childLog)
		{
			const int tableCount = 2;

			int highBit = 31;
			int highMask = 1 << highBit;

			// Bit 31 is reserved and set in the global mask from the start.
			nodePosition.ProcessMemory = highMask;

			uint[] requiredFeatures = new uint[tableCount];
			uint[] requiredTags = new uint[tableCount];
			uint[] requiredStages = new uint[tableCount];

			for (uint i = 0; i < 2; i++)
			{
				nodePosition.childMessage[i] = this.currentSyncObject[i];
				nodePosition.versionDisposed[i] = handlerDisposed[i];

				// Fetches a required feature index and its tag for each table; an index of 0xFFFF
				// is treated later as none.
				bool result = EmulatorService.DisableMethod(this.nodePosition, SelectionSettings.urlCount[i], timerCache[i], sessionAvailable[i], out requiredFeatures[i], out requiredTags[i]);
			}

			if (versionDisposed.Count > 0)
			{
				// Any instance serves as comparer because Compare uses only its arguments. The
				// order is by tag, then by call order.
				versionDisposed.Sort(versionDisposed[0]);

				int write;
				int read;
				// Merges runs of equal tags in place: write is the last kept entry and read scans
				// ahead.
				for (write = 0, read = 1; read < versionDisposed.Count; read++)
				{
					if (versionDisposed[read].nodePosition != versionDisposed[write].nodePosition)
					{
						versionDisposed[++write] = versionDisposed[read];
					}
					else
					{
						// A later flagged entry overrides the limit and default outright. An
						// unflagged one clears the flag and keeps the larger limit, so limits 1
						// then 5 give 5.
						if ((versionDisposed[read].versionDisposed & VectorEventArgs.childLog) != 0)
						{
							versionDisposed[write].versionDisposed |= VectorEventArgs.childLog;
							versionDisposed[write].childMessage = versionDisposed[read].childMessage;
							versionDisposed[write].urlCount = versionDisposed[read].urlCount;
						}
						else
						{
							if ((versionDisposed[write].versionDisposed & VectorEventArgs.childLog) != 0)
							{
								versionDisposed[write].versionDisposed = versionDisposed[write].versionDisposed ^ VectorEventArgs.childLog;
							}

							versionDisposed[write].childMessage = Math.Max(versionDisposed[write].childMessage, versionDisposed[read].childMessage);
						}

						// The VectorEventArgs.childMessage flag sticks once any entry has it, and
						// the earliest stage per table wins.
						versionDisposed[write].versionDisposed |= versionDisposed[read].versionDisposed & VectorEventArgs.childMessage;

						versionDisposed[write].currentSyncObject[0] = Math.Min(versionDisposed[write].currentSyncObject[0], versionDisposed[read].currentSyncObject[0]);
						versionDisposed[write].currentSyncObject[1] = Math.Min(versionDisposed[write].currentSyncObject[1], versionDisposed[read].currentSyncObject[1]);
					}
				}

				versionDisposed.RemoveRange(write + 1, versionDisposed.Count - write - 1);
			}

			var oldProcessed = new Dictionary<int, int>[tableCount] { new Dictionary<int, int>(), new Dictionary<int, int>() };

			for (uint i = 0; i < 2; i++)
			{
				EmulatorService.UnregisterStub(this.nodePosition, SelectionSettings.urlCount[i], timerCache[i], sessionAvailable[i], oldProcessed[i]);
			}

			// First free bit for packed values; fields are handed out upward from here and must
			// stay below bit 31.
			int newBitCount = FormInfo.AttachStore(7, 1) + 1;

			int nbits;

			const int limitBitCount = 8;

			for (int index = 0; index < versionDisposed.Count; index++)
			{
				BookmarkManager bookmark = versionDisposed[index];

				// A flagged feature with limit 1 gets no field of its own and uses bit 31.
				if ((bookmark.versionDisposed & VectorEventArgs.childLog) != 0 && bookmark.childMessage == 1)
				{
					nbits = 0;
				}
				else
				{
					nbits = Math.Min(limitBitCount, FormInfo.ListControl(bookmark.childMessage, 1));
				}

				// Features with limit 0, or whose field would reach bit 31, are dropped.
				if (bookmark.childMessage != 0 && newBitCount + nbits < highBit)
				{
					bool found = false;

					var child = new uint[tableCount];

					for (int j = 0; j < 2; j++)
					{
						if (requiredTags[j] == (uint) bookmark.nodePosition)
						{
							// Moves the required feature to this bookmark's stage when the tags
							// match.
							requiredStages[j] = bookmark.currentSyncObject[j];
						}

						if (oldProcessed[j].ContainsKey((int) bookmark.nodePosition))
						{
							child[j] = (uint) oldProcessed[j][(int) bookmark.nodePosition];
							found = true;
						}
						else
						{
							child[j] = 0xFFFF;
						}
					}

					// Tags not already gathered are looked up again only when the sessionAvailable
					// flag is set.
					if (!found && (bookmark.versionDisposed & VectorEventArgs.sessionAvailable) != 0)
					{
						for (int j = 0; j < 2; j++)
						{
							found |= EmulatorService.BuildPlugin(this.nodePosition, SelectionSettings.urlCount[j], (uint) bookmark.nodePosition, out child[j]);
						}
					}

					// The entry is kept even when no table has the tag if the
					// VectorEventArgs.childMessage flag is set.
					if (found || (bookmark.versionDisposed & VectorEventArgs.childMessage) != 0)
					{
						ProcessLoader.TeltanexQueue queue = new ProcessLoader.TeltanexQueue();
						nodePosition.urlCount.Add(queue);

						queue.nodePosition = bookmark.nodePosition;
						queue.childLog[0] = child[0];
						queue.childLog[1] = child[1];
						queue.childMessage[0] = bookmark.currentSyncObject[0];
						queue.childMessage[1] = bookmark.currentSyncObject[1];
						queue.timerCache = (bookmark.versionDisposed & VectorEventArgs.versionDisposed) == 0;
						queue.sessionAvailable = (bookmark.versionDisposed & VectorEventArgs.urlCount) == 0;
						queue.timerMap = (bookmark.versionDisposed & VectorEventArgs.timerMap) != 0;
						queue.rootQuery = (bookmark.versionDisposed & VectorEventArgs.rootQuery) != 0;

						if ((bookmark.versionDisposed & VectorEventArgs.childLog) != 0 && bookmark.childMessage == 1)
						{
							queue.versionDisposed = highBit;
							queue.urlCount = highMask;
						}
						else
						{
							queue.versionDisposed = newBitCount;
							// The field mask covers nbits bits from newBitCount; for example,
							// newBitCount 4 and nbits 3 give 0x70.
							queue.urlCount = (1 << newBitCount + nbits) - (1 << newBitCount);

							newBitCount += nbits;

							// Seeds the global mask with the default shifted into the field and
							// clipped to its bits.
							nodePosition.ProcessMemory |= (int) (bookmark.urlCount << queue.versionDisposed) & queue.urlCount;
						}

						// This is the lowest bit of the field, meaning the value 1 within it; in
						// the bit 31 case it equals highMask.
						queue.currentSyncObject = (1 << queue.versionDisposed) & queue.urlCount;
						queue.handlerDisposed = !found;
					}
				}
			}

			versionDisposed.Clear();

			// Closes the last stage of each table with a break that has no callback.
			UpdateCommand(null);
			RemoveOutline(null);

			for (uint i = 0; i < 2; i++)
			{
				int j = 0;
				int start = 0;

				// Walks stages in order. For each one it adds that stage's lookups to table i,
				// then sorts and merges only that stage's new tail.
				for (int t = 0; t < childMessage[i]; t++)
				{
					if (requiredFeatures[i] != 0xFFFF)
					{
						if (requiredStages[i] == t)
						{
							// The required feature's lookups use the reserved bit 31 mask, all
							// flags false and tag 0.
							UnregisterStub(nodePosition, i, requiredFeatures[i], childLog.nodePosition[i], highMask, false, false, false, false, 0);
						}
					}

					for (int p = 0; p < nodePosition.urlCount.Count; p++)
					{
						if (nodePosition.urlCount[p].childMessage[i] != t)
						{
							continue;
						}

						UnregisterStub(nodePosition, i, nodePosition.urlCount[p].childLog[i], childLog.nodePosition[i], nodePosition.urlCount[p].urlCount, nodePosition.urlCount[p].timerCache, nodePosition.urlCount[p].sessionAvailable, nodePosition.urlCount[p].timerMap, nodePosition.urlCount[p].rootQuery, nodePosition.urlCount[p].nodePosition);
					}

					if (start + 1 < nodePosition.currentSyncObject[i].Count)
					{
						// Runs only when this stage added at least two entries, and sorts only
						// from start so lookups stay grouped by stage. Duplicates of an index OR
						// their masks and keep a flag only if every copy has it.
						nodePosition.currentSyncObject[i].Sort(start, nodePosition.currentSyncObject[i].Count - start, nodePosition.currentSyncObject[i][0]);

						int write;
						int read;
						for (write = start, read = write + 1; read < nodePosition.currentSyncObject[i].Count; read++)
						{
							if (nodePosition.currentSyncObject[i][read].nodePosition != nodePosition.currentSyncObject[i][write].nodePosition)
							{
								nodePosition.currentSyncObject[i][++write] = nodePosition.currentSyncObject[i][read];
							}
							else
							{
								nodePosition.currentSyncObject[i][write].currentSyncObject |= nodePosition.currentSyncObject[i][read].currentSyncObject;
								nodePosition.currentSyncObject[i][write].childLog &= nodePosition.currentSyncObject[i][read].childLog;
								nodePosition.currentSyncObject[i][write].childMessage &= nodePosition.currentSyncObject[i][read].childMessage;
							}
						}

						nodePosition.currentSyncObject[i].RemoveRange(write + 1, nodePosition.currentSyncObject[i].Count - write - 1);
					}

					// start now marks the end of stage t, which the next stage and any range
					// record use.
					start = nodePosition.currentSyncObject[i].Count;

					if (j < urlCount[i].Count)
					{
						// A break at this stage records where the next stage's lookups begin,
						// along with its callback.
						if (urlCount[i][j].nodePosition == t)
						{
							ProcessLoader.DiskInvoker range = new ProcessLoader.DiskInvoker();
							nodePosition.AllocateToolbox[i].Add(range);

							range.nodePosition = (uint) start;
							range.childLog = urlCount[i][j].childLog;
							j++;
						}
					}
				}
			}
		}

		/// <summary>
		/// A pending feature request holding its tag, sequence number, value limit, flags, default
		/// value and one starting stage per table.
		/// </summary>
		private class BookmarkManager : IComparer<BookmarkManager>
		{
			internal AssemblyEventArgs nodePosition;
			internal uint childLog;
			internal uint childMessage;
			internal VectorEventArgs versionDisposed;
			internal uint urlCount;
			internal uint[] currentSyncObject = new uint[2];

			public int Compare(BookmarkManager x, BookmarkManager y)
			{
				if (x.nodePosition == y.nodePosition)
				{
					// Returns 0 only for the same tag and sequence number.
					return x.childLog < y.childLog ? -1 : (x.childLog > y.childLog ? 1 : 0);
				}
				else
				{
					return x.nodePosition < y.nodePosition ? -1 : 1;
				}
			}
		}

		private class BitmapEditor
		{
			internal uint nodePosition;
			internal ResourceInvoker childLog;
		}
	}
}
