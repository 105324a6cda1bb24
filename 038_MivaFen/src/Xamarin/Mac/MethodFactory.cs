/*
 * Reorders the ControlManager items of a PackageCollection in place, one segment at a time.
 * SelectTeltanex walks the collection in ranges [start, end) where each end comes from
 * FindFunction, and hands every range to CloneRegistry. CloneRegistry settles a pivot position pos
 * inside the range, then moves selected items by shifting their neighbours one slot and calls
 * SortAssistant over each span it touches. The pos index is adjusted after every shift so later
 * steps still point at the same item.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class MethodFactory : FileScope
	{
		public bool SelectTeltanex(SelectionEventArgs args, MivaFen.Graphics.Fonts.Otf.OtfFont font, PackageCollection collection)
		{
			// An empty collection returns false at once; the loop path also ends in false, so the
			// result never reports work done.
			if (collection.RemoveCondition == 0)
			{
				return false;
			}
			int count = collection.RemoveCondition;
			int start = 0;
			int end = count != 0 ? collection.FindFunction(0) : 0;
			while (start < count)
			{
				CloneRegistry(args, collection, start, end);
				start = end;
				end = collection.FindFunction(start);
			}
			return false;
		}

		private void CloneRegistry(SelectionEventArgs args, PackageCollection collection, int start, int end)
		{
			// The cast throws InvalidCastException if FreeGroup holds another type; the site
			// supplies the match id, the RebuildIcon masks and the AddForm and RemoveActivity
			// settings used below.
			ResourceSite site = (ResourceSite)args.FreeGroup;
			ControlManager[] items = collection.ProcessControl;
			int id = site.TestLine;
			bool pending;
			int pos;
			// With a nonzero TestLine, matching items that pass ToggleMethod and QuoteAssembly get
			// UncheckControl set to 4 and RegisterIcon called before any reordering.
			if (id != 0)
			{
				for (int index = start; index < end; index++)
				{
					if (items[index].ExtractAssistant == id)
					{
						if (items[index].ToggleMethod())
						{
							if (items[index].QuoteAssembly())
							{
								items[index].UncheckControl = PathDesigner.colorHandle;
								items[index].RegisterIcon();
							}
						}
					}
				}
			}
			// pending means the mask at RebuildIcon[4] is nonzero, so a later item whose CleanFile
			// shares bits with it may be pulled forward to the pivot.
			pending = site.RebuildIcon[PathDesigner.colorHandle] != 0;
			pos = start;
			// The body breaks on the first item whose IncreaseBitmap is at least 4, so pos ends at
			// that item, one before it, or at end when none qualifies.
			for (; pos < end; pos++)
			{
				if (items[pos].IncreaseBitmap >= PathDesigner.colorHandle)
				{
					// If the matching item passes CopyImage and JoinDialog, only the inner loop
					// breaks and pos stays; otherwise pos jumps to it, skips ShowGroup items, and
					// the first other item is marked 4.
					if (pending && (pos + 1) < end)
					{
						for (int next = pos + 1; next < end; next++)
						{
							if ((items[next].CleanFile & site.RebuildIcon[PathDesigner.colorHandle]) != 0)
							{
								if (items[next].CopyImage())
								{
									if (items[next].JoinDialog())
									{
										break;
									}
								}
								pos = next;
								for (; pos < end && ConfigEventArgs.ShowGroup(items[pos]); pos++)
								{
								}
								if (pos < end)
								{
									items[pos].IncreaseBitmap = PathDesigner.colorHandle;
								}
								pending = false;
								break;
							}
						}
						if (pos == end)
						{
							break;
						}
					}
					// In this network mode the scan looks for a ShowGroup item followed, past any
					// ToggleDomain items, by an UncheckConnection item with IncreaseBitmap 8, and
					// moves the pivot there with value 4.
					if (collection.ToggleNetwork.RemoveLine == RegistrySite.optionsPosition)
					{
						int scan = pos + 1;
						while (scan < end)
						{
							for (; scan < end && ConfigEventArgs.ToggleDomain(items[scan]); scan++)
							{
							}
							if (scan == end || !ConfigEventArgs.ShowGroup(items[scan]))
							{
								break;
							}
							scan++;
							for (; scan < end && ConfigEventArgs.ToggleDomain(items[scan]); scan++)
							{
							}
							if (scan < end && ConfigEventArgs.UncheckConnection(items[scan]))
							{
								if (items[scan].IncreaseBitmap == 8)
								{
									pos = scan;
									items[pos].IncreaseBitmap = PathDesigner.colorHandle;
								}
							}
							scan++;
						}
					}
					if (start >= pos)
					{
						break;
					}
					// An item above 4 makes pos step back one: with start 0 and item 3 at 6, pos
					// becomes 2.
					if (items[pos].IncreaseBitmap <= PathDesigner.colorHandle)
					{
						break;
					}
					pos--;
					break;
				}
			}
			// With no pivot found, the last item can still become the pivot if it matches the mask
			// from StubProvider.RemoveLine(6).
			if (pos == end && start < pos)
			{
				if (ConfigEventArgs.IncreaseDevice(items[pos - 1], StubProvider.RemoveLine(6)))
				{
					pos--;
				}
			}
			if (pos < end)
			{
				// The pivot walks back over items matching the masks for 3 and 4, stopping at
				// start.
				int mask = StubProvider.RemoveLine(PathDesigner.keywordsLength) | StubProvider.RemoveLine(PathDesigner.colorHandle);
				while (start < pos && ConfigEventArgs.IncreaseDevice(items[pos], mask))
				{
					pos--;
				}
			}
			if ((start + 1) < end && start < pos)
			{
				// When pos equals end the search begins two below it, e.g. end 5 gives target 3.
				int target = pos == end ? pos - 2 : pos - 1;
				if (collection.ToggleNetwork.RemoveLine != RegistrySite.optionsPosition)
				{
					if (collection.ToggleNetwork.RemoveLine != RegistrySite.keywordsLength)
					{
						while (true)
						{
							int boundaryMask = StubProvider.RemoveLine(7) | StubProvider.RemoveLine(13) | StubProvider.RemoveLine(PathDesigner.colorHandle);
							while (target > start && !ConfigEventArgs.IncreaseDevice(items[target], boundaryMask))
							{
								target--;
							}

							var groupEnable = ConfigEventArgs.ShowGroup(items[target]);
							var bitmapEnable = items[target].IncreaseBitmap != PathDesigner.activeWrapper;

							// condition is true when the item is not ShowGroup or its
							// IncreaseBitmap equals 2, and then target collapses to start so no
							// item is moved after it.
							var condition = groupEnable
								? !bitmapEnable
								: true;

							if (condition == true)
							{
								target = start;
								break;
							}

							if ((target + 1) >= end)
							{
								break;
							}
							if (items[target + 1].UncheckControl != 6)
							{
								break;
							}
							if (target <= start)
							{
								break;
							}
							target--;
						}
					}
				}
				// Each item valued 2 found below target is rotated up to target, shifting the
				// items between down one; e.g. source 1 and target 3 moves items 2 and 3 to 1 and
				// 2.
				if (start < target && items[target].IncreaseBitmap != PathDesigner.activeWrapper)
				{
					for (int index = target; index > start; index--)
					{
						if (items[index - 1].IncreaseBitmap == PathDesigner.activeWrapper)
						{
							int source = index - 1;
							if (source < pos && pos <= target)
							{
								pos--;
							}
							ControlManager moved = items[source];
							for (int offset = 0; offset < target - source; offset++)
							{
								items[source + offset] = items[source + offset + 1];
							}
							items[target] = moved;
							collection.SortAssistant(target, Math.Min(end, pos + 1));
							target--;
						}
					}
				}
				else
				{
					// When nothing is moved, only the span from the first item valued 2 up to the
					// pivot is passed to SortAssistant.
					for (int index = start; index < pos; index++)
					{
						if (items[index].IncreaseBitmap == PathDesigner.activeWrapper)
						{
							collection.SortAssistant(index, Math.Min(end, pos + 1));
							break;
						}
					}
				}
			}
			if ((start + 1) < end)
			{
				if (items[start].IncreaseBitmap == PathDesigner.versionToken)
				{
					var conditionA = items[start].UncheckControl == 14;
					// This holds when exactly one of UncheckControl == 14 and JoinDialog() is
					// true.
					var condition = (conditionA == !items[start].JoinDialog());
					if (condition)
					{
						// The mode picks where the first item goes: after the first ShowGroup item
						// (plus one ToggleDomain item), or, for the other two modes, forward from
						// the pivot.
						ProcessDictionary mode = site.RemoveActivity.CloseDockingPane;
						int dest = start + 1;
						bool found = false;
						if (mode != ProcessDictionary.colorHandle)
						{
							while (dest < pos && !ConfigEventArgs.ShowGroup(items[dest]))
							{
								dest++;
							}
							if (dest < pos && ConfigEventArgs.ShowGroup(items[dest]))
							{
								if ((dest + 1) < pos && ConfigEventArgs.ToggleDomain(items[dest + 1]))
								{
									dest++;
								}
								found = true;
							}
							if (!found && mode == ProcessDictionary.activeContainer)
							{
								dest = pos;
								for (; (dest + 1) < end && items[dest + 1].IncreaseBitmap <= 5; dest++)
								{
								}
								// If pos equals end, dest equals end too and found stays false.
								found = dest < end;
							}
							if (!found && mode == ProcessDictionary.activeWrapper)
							{
								dest = pos;
								int mask = StubProvider.RemoveLine(11) | StubProvider.RemoveLine(12) | StubProvider.RemoveLine(13);
								while ((dest + 1) < end && (StubProvider.ProcessTeltanex(items[dest + 1].IncreaseBitmap) & mask) == 0)
								{
									dest++;
								}
								found = dest < end;
							}
						}
						if (!found)
						{
							dest = start + 1;
							for (; dest < pos && !ConfigEventArgs.ShowGroup(items[dest]); dest++)
							{
							}
							if (dest < pos && ConfigEventArgs.ShowGroup(items[dest]))
							{
								if ((dest + 1) < pos && ConfigEventArgs.ToggleDomain(items[dest + 1]))
								{
									dest++;
								}
							}
							else
							{
								// The fallback aims at the last item, skipping back over items
								// valued 13; when AddForm is false and that item is ShowGroup,
								// each item past the pivot whose UncheckControl hits the 7 or 13
								// mask pulls dest back one.
								dest = end - 1;
								for (; dest > start && items[dest].IncreaseBitmap == 13; dest--)
								{
								}

								var condition2 = ConfigEventArgs.ShowGroup(items[dest]);

								if (site.AddForm == false && condition2)
								{
									for (int index = pos + 1; index < dest; index++)
									{
										if ((StubProvider.ProcessTeltanex(items[index].UncheckControl) & (StubProvider.RemoveLine(7) | StubProvider.RemoveLine(13))) != 0)
										{
											dest--;
										}
									}
								}
							}
						}
						// The span is sorted before the rotation; e.g. start 0 and dest 3 moves
						// items 1 to 3 down to 0 to 2 and the old first item to 3.
						collection.SortAssistant(start, dest + 1);
						ControlManager first = items[start];
						for (int offset = 0; offset < dest - start; offset++)
						{
							items[start + offset] = items[start + offset + 1];
						}
						items[dest] = first;
						if (start < pos && pos <= dest)
						{
							pos--;
						}
					}
				}
			}
			// Only the first later item matching the RebuildIcon[4] mask is tried, and it must
			// pass JoinDialog to be moved.
			if (pending && (pos + 1) < end)
			{
				for (int candidate = pos + 1; candidate < end; candidate++)
				{
					if ((items[candidate].CleanFile & site.RebuildIcon[PathDesigner.colorHandle]) != 0)
					{
						if (!items[candidate].JoinDialog())
						{
							break;
						}
						int insertAt = pos;
						if (collection.ToggleNetwork.RemoveLine != RegistrySite.optionsPosition)
						{
							if (collection.ToggleNetwork.RemoveLine != RegistrySite.keywordsLength)
							{
								int mask = StubProvider.RemoveLine(7) | StubProvider.RemoveLine(13) | StubProvider.RemoveLine(PathDesigner.colorHandle);
								while (insertAt > start && !ConfigEventArgs.IncreaseDevice(items[insertAt - 1], mask))
								{
									insertAt--;
								}
							}
						}
						if (insertAt > start)
						{
							if (ConfigEventArgs.ShowGroup(items[insertAt - 1]) && insertAt < end && ConfigEventArgs.ToggleDomain(items[insertAt]))
							{
								insertAt++;
							}
						}
						int source = candidate;
						// Items from insertAt to source-1 shift up one and the candidate lands at
						// insertAt; e.g. insertAt 2 and source 5 moves items 2 to 4 into 3 to 5.
						collection.SortAssistant(insertAt, source + 1);
						ControlManager item = items[source];
						for (int offset = source - insertAt - 1; offset >= 0; offset--)
						{
							items[insertAt + offset + 1] = items[insertAt + offset];
						}
						items[insertAt] = item;
						if (insertAt > pos || pos >= source)
						{
							break;
						}
						pos++;
						break;
					}
				}
			}
			if (items[start].IncreaseBitmap == PathDesigner.activeWrapper)
			{
				// A leading item valued 2 takes the RebuildIcon[11] bits unless the item before it
				// matches the UnregisterLine(1, 12) mask, in which case JoinOutline spans both
				// items.
				if (start == 0 || (StubProvider.ProcessTeltanex(items[start - 1].ToggleNetwork()) & StubProvider.UnregisterLine(1, 12)) == 0)
				{
					items[start].CleanFile |= site.RebuildIcon[11];
				}
				else
				{
					collection.JoinOutline(start - 1, start + 1);
				}
			}
			if (site.AddForm)
			{
				if (args.ProcessControl.RemoveLine != RegistrySite.keywordsLength)
				{
					collection.SortAssistant(start, end);
				}
			}
		}
	}
}
