/*
 * Base for the three subclasses that ExitTeltanex picks, sharing chained-context matching.
 * QuoteFile matches the input through ContextStream and records the matched positions in
 * sessionCollection. It then checks lookahead forward from the match end and backtrack backward
 * from CheckDomain through the converter's PathTable. A failure reports the range it tried; on
 * success UnregisterAction applies the records and keeps the recorded positions in step with any
 * change in length.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class FormFactory : ToolboxTable
	{
		/// <summary>
		/// Holds the matched positions; UnregisterAction stops rather than grow past 64 entries.
		/// </summary>
		protected int[] sessionCollection = new int[64];


		public FormFactory()
		{
		}


		/// <summary>
		/// Picks the subclass from ProcessTeltanex 1, 2 or 3; any other value yields null, so
		/// callers must check.
		/// </summary>
		internal static FormFactory ExitTeltanex(PackageCollection collection)
		{
			FormFactory factory = null;
			switch (collection.ProcessTeltanex)
			{
			case 1:
				factory = new TemplateInvoker((ConfigSerializer) collection);
				break;

			case 2:
				factory = new ServerEditor((MenuItemStream) collection);
				break;

			case 3:
				factory = new DriveFactory((MethodTable) collection);
				break;
			}
			return factory;
		}


		protected bool AddSelection(NetworkDictionary dictionary, int count, int[] codes, int length, int backtrackCount, int lookaheadCount, int[] inputCodes, BuilderLoader loader)
		{
			// Backtrack and lookahead are rejected only when dictionary.InsertPlugin is set;
			// otherwise the input sequence alone decides.
			if (dictionary.InsertPlugin ? backtrackCount == 0 && lookaheadCount == 0 : true)
			{
				return ContextStream.QuoteFile(dictionary, count, codes, length, loader.ExtractStore, loader.InsertPlugin);
			}
			return false;
		}


		protected bool QuoteFile(OutlineConverter converter, int count, int[] codes, int length, int[] backtrackCodes, int backtrackCount, int[] lookaheadCodes, int lookaheadCount, int[] records, BuilderLoader loader)
		{
			int position = converter.PublishDomain.RemoveIcon;
			int matchEnd = 0;
			// A zero matchEnd counts as no match. On failure, position holds RemoveIcon if the
			// input did not match, otherwise matchEnd or the lookahead position where matching
			// stopped.
			if (!ContextStream.PublishDomain(converter, count, codes, length, loader.ExtractStore, loader.InsertPlugin, ref matchEnd, sessionCollection, null) || ((position = matchEnd) == 0 || !PublishDomain(converter, loader, lookaheadCodes, lookaheadCount, matchEnd, ref position)))
			{
				converter.PublishDomain.SelectFunction(converter.PublishDomain.RemoveIcon, position);
				return false;
			}
			int start = converter.PublishDomain.TestEditor;
			if (!InsertPlugin(converter, loader, backtrackCodes, backtrackCount, ref start))
			{
				converter.PublishDomain.ProcessTextFile(start, position);
				return false;
			}
			converter.PublishDomain.ListImage(start, position);
			UnregisterAction(converter, count + 1, sessionCollection, records, matchEnd);
			return true;
		}


		/// <summary>
		/// The base returns no context from these three virtual hooks.
		/// </summary>
		protected virtual ContextStream.BuilderContext SelectProcess()
		{
			return null;
		}


		protected virtual ContextStream.BuilderContext SplitAspect()
		{
			return null;
		}


		protected virtual ContextStream.BuilderContext ExtractStore()
		{
			return null;
		}


		protected bool PublishDomain(OutlineConverter converter, BuilderLoader loader, int[] codes, int count, int start, ref int position)
		{
			PathTable table = converter.UpdatePane;
			table.DetachContext(start - 1);
			table.InsertPlugin(loader.ProcessPackage, loader.DetachContext);
			table.ProcessPackage(codes, 0);
			int[] buffer = new int[1];
			for (int i = 0; i < count; i++)
			{
				if (!table.ExitTeltanex(buffer))
				{
					position = buffer[0];
					return false;
				}
			}
			// Position ends one past the last lookahead match, so the reported range has an
			// exclusive end.
			position = table.SplitAspect + 1;
			return true;
		}


		protected virtual bool InsertPlugin(OutlineConverter converter, BuilderLoader loader, int[] codes, int count, ref int position)
		{
			PathTable table = converter.UpdatePane;
			table.DetachContext(converter.PublishDomain.CheckDomain);
			table.InsertPlugin(loader.SelectProcess, loader.SplitAspect);
			table.ProcessPackage(codes, 0);
			int[] buffer = new int[1];
			for (int i = 0; i < count; i++)
			{
				if (!table.AddSelection(buffer))
				{
					position = buffer[0];
					return false;
				}
			}
			// Backtrack keeps the table position without the +1 used for lookahead, which gives an
			// inclusive start.
			position = table.SplitAspect;
			return true;
		}


		internal static void UnregisterAction(OutlineConverter converter, int count, int[] positions, int[] records, int matchEnd)
		{
			ActivitySettings settings = converter.PublishDomain;
			int current = settings.CheckDomain;
			// Positions recorded relative to RemoveIcon are rebased onto CheckDomain: with
			// RemoveIcon 10, CheckDomain 14 and matchEnd 13, shift is 4, end is 17 and position 11
			// becomes 15.
			int end = current + matchEnd - settings.RemoveIcon;
			int shift = current - settings.RemoveIcon;
			for (int i = 0; i < count; i++)
			{
				positions[i] += shift;
			}
			for (int r = 0; r < records.Length; r += 2)
			{
				// Records come in pairs: the low 16 bits of the first pick a matched position, and
				// those of the second go to SortToolbar; indexes at or past count are skipped.
				int index = records[r] & UInt16.MaxValue;
				if (index < count)
				{
					// limit captures CheckDomain + SortStub before the record runs, and positions
					// at or past it are skipped; delta below is how far that sum moved.
					int limit = settings.CheckDomain + settings.SortStub;
					if (positions[index] < limit)
					{
						if (!settings.ExtractEmulator(positions[index]))
						{
							break;
						}
						if (converter.SortToolbar(records[r + 1] & UInt16.MaxValue))
						{
							int delta = settings.CheckDomain + settings.SortStub - limit;
							if (delta != 0)
							{
								end += delta;
								if (end < positions[index])
								{
									delta += positions[index] - end;
									end = positions[index];
								}
								int next = index + 1;
								if (delta > 0)
								{
									// Growth that would take count past 64 entries stops all
									// further records.
									if (delta + count > 64)
									{
										break;
									}
								}
								else
								{
									// Shrinking removes at most the entries after index, so delta
									// is bounded by next - count.
									delta = Math.Max(delta, next - count);
									next -= delta;
								}
								// Tail entries move by delta, and new slots after index get
								// consecutive positions. For example, index 1, count 3, delta 2
								// copies positions[2] to positions[4], sets [2] and [3] to
								// positions[1]+1 and +2, makes count 5 and adds 2 to positions[4].
								for (int j = count - next - 1; j >= 0; j--)
								{
									positions[next + delta + j] = positions[next + j];
								}
								next += delta;
								count += delta;
								for (int k = index + 1; k < next; k++)
								{
									positions[k] = positions[k - 1] + 1;
								}
								for (; next < count; next++)
								{
									positions[next] += delta;
								}
							}
						}
					}
				}
			}
			// Finally moves to end, the rebased and resized match end.
			bool moved = settings.ExtractEmulator(end);
		}


		/// <summary>
		/// Matches when layouts[index] accepts the attribute's CheckServer; PrintStore exposes the
		/// identity map 0..n-1 built in the constructor.
		/// </summary>
		internal class PartitionScope : ContextStream.BuilderContext
		{
			private ImageLayout[] layouts;
			private int[] indices;

			internal PartitionScope(ImageLayout[] layouts)
			{
				this.layouts = layouts;
				indices = new int[layouts.Length];
				for (int i = 0; i < indices.Length; i++)
				{
					indices[i] = i;
				}
			}


			internal int[] PrintStore
			{
				get
				{
					return indices;
				}
			}


			internal override bool BatchBuildSelection(EmulatorAttribute attribute, int index, object state)
			{
				return layouts[index].RegisterDatabase(attribute.CheckServer);
			}
		}


		internal class ConnectionManager : ContextStream.BuilderContext
		{
			internal ConnectionManager()
			{
			}


			internal override bool BatchBuildSelection(EmulatorAttribute attribute, int index, object state)
			{
				// state must be a MethodScope or the cast throws InvalidCastException; the test
				// passes when PrintControl returns index.
				return ((MethodScope) state).PrintControl(attribute.CheckServer) == index;
			}
		}


		private enum StreamProvider
		{
			Unknown = 0,
			First = 1,
			Second = 2
		}
	}
}
