/*
 * Splits a Bookmark's SearchFile items into consecutive ranges and reorders each range in place
 * around a pivot index. ResolvePage walks the ranges, and NavigateTextFile picks the pivot and
 * rotates chosen items before or after it. Each move is reported through EditDomain on the same
 * Bookmark, and the pivot shifts whenever a rotation moves it. Settings come from the
 * MemoryFactory cast from the NetworkQueue's DeleteMenu.
 */
using System;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android {
	internal class ComponentManager : LineDictionary {
		public ComponentManager() {
		}

		/// <summary>
		/// Both paths return false. Ranges are [start, end), with each end taken from
		/// NavigateCommand(start), so NavigateCommand must return more than its argument or the
		/// loop never ends.
		/// </summary>
		public bool ResolvePage(NetworkQueue currentWindow, OtfFont managerLength, Bookmark currentMessage) {
			if (currentMessage.ChangeDomain == 0)
				return false;
			int count = currentMessage.ChangeDomain;
			int start = 0;
			int end = count != 0 ? currentMessage.NavigateCommand(0) : 0;
			while (start < count) {
				NavigateTextFile(currentWindow, currentMessage, start, end);
				start = end;
				end = currentMessage.NavigateCommand(start);
			}
			return false;
		}

		private void NavigateTextFile(NetworkQueue currentWindow, Bookmark managerLength, int currentMessage, int caption) {
			MemoryFactory plan = (MemoryFactory)currentWindow.DeleteMenu;
			ViewStream[] items = managerLength.SearchFile;
			int markerId = plan.ToggleStore;
			bool pending;
			int pivot;
			// Items whose TestDisk equals ToggleStore and that pass AllocateVector and then
			// CloneView get NavigateClient 4 and are registered. A ToggleStore of 0 skips this
			// pass.
			if (markerId != 0) {
				for (int i = currentMessage; i < caption; i++) {
					if (items[i].TestDisk == markerId) {
						if (items[i].AllocateVector()) {
							if (items[i].CloneView()) {
								items[i].NavigateClient = 4;
								items[i].RegisterFunction();
							}
						}
					}
				}
			}
			// pending stays true while an item flagged with SelectNode[4] still waits to be moved
			// after the pivot near the end.
			pending = (plan.SelectNode[4] != 0);
			// The pivot is the first item with SaveSelection of at least 4, or caption if there is
			// none. Every path through the body breaks, so only that item is handled.
			for (pivot = currentMessage; pivot < caption; pivot++) {
				if (items[pivot].SaveSelection >= 4) {
					if (pending && pivot + 1 < caption) {
						for (int next = pivot + 1; next < caption; next++) {
							if ((items[next].JoinFile & plan.SelectNode[4]) != 0) {
								// A flagged follower that fails QuoteOutline or DeleteSelection
								// becomes the pivot, after skipping items that pass
								// UnregisterView. It is forced to SaveSelection 4, and pending is
								// cleared so the later move is skipped.
								if (!items[next].QuoteOutline() || !items[next].DeleteSelection()) {
									pivot = next;
									for (; pivot < caption && DiskSite.UnregisterView(items[pivot]); pivot++) {
									}
									if (pivot < caption) {
										items[pivot].SaveSelection = 4;
									}
									pending = false;
									break;
								}
								break;
							}
						}
						if (pivot == caption) {
							break;
						}
					}
					// In categoryCollection mode, an UnregisterView item, with SelectConfig items
					// skipped around it, can pass the pivot on to a following UpdateBuilder item
					// whose SaveSelection is 8.
					if (managerLength.CleanTeltanex.IncreaseControl == AssistantInvoker.categoryCollection) {
						int scan = pivot + 1;
						while (scan < caption) {
							while (scan < caption && DiskSite.SelectConfig(items[scan]))
								scan++;
							if (scan == caption || !DiskSite.UnregisterView(items[scan]))
								break;
							for (scan++; scan < caption && DiskSite.SelectConfig(items[scan]); scan++) {
							}
							if (scan < caption && DiskSite.UpdateBuilder(items[scan])) {
								if (items[scan].SaveSelection == 8) {
									pivot = scan;
									items[pivot].SaveSelection = 4;
								}
							}
							scan++;
						}
					}
					if (currentMessage >= pivot || items[pivot].SaveSelection <= 4)
						break;
					pivot--;
					break;
				}
			}
			// With no pivot found, it moves onto the last item if that item matches ViewQueue(6).
			if (pivot == caption && currentMessage < pivot) {
				if (DiskSite.SearchTeltanex(items[pivot - 1], Template.ViewQueue(6))) {
					pivot--;
				}
			}
			if (pivot < caption) {
				int trailing = Template.ViewQueue(3) | Template.ViewQueue(4);
				while (currentMessage < pivot && DiskSite.SearchTeltanex(items[pivot], trailing)) {
					pivot--;
				}
			}
			if (currentMessage + 1 < caption && currentMessage < pivot) {
				int last = pivot == caption ? (pivot - 2) : (pivot - 1);
				if (managerLength.CleanTeltanex.IncreaseControl != AssistantInvoker.categoryCollection) {
					if (managerLength.CleanTeltanex.IncreaseControl != AssistantInvoker.caption) {
						// Outside categoryCollection and caption modes, last is walked back to an
						// item matching bits 7, 13 or 4. An item failing UnregisterView or having
						// SaveSelection 2 resets last to the range start, so the else branch runs
						// instead.
						while (true) {
							for (int mask = Template.ViewQueue(7) | Template.ViewQueue(13) | Template.ViewQueue(4); last > currentMessage && !DiskSite.SearchTeltanex(items[last], mask); last--) {
							}
							if (!DiskSite.UnregisterView(items[last])) {
								last = currentMessage;
								break;
							}
							if (items[last].SaveSelection == 2) {
								last = currentMessage;
								break;
							}
							if (last + 1 >= caption || (items[last + 1].NavigateClient != 6 || last <= currentMessage)) {
								break;
							}
							last--;
						}
					}
				}
				if (currentMessage < last && items[last].SaveSelection != 2) {
					// Each SaveSelection 2 item below last is rotated up to last, and the items
					// between shift left. Example: [A, B(2), C, D] from 0 with last 3 becomes [A,
					// C, D, B], and last drops to 2.
					for (int index = last; index > currentMessage; index--) {
						if (items[index - 1].SaveSelection == 2) {
							int source = index - 1;
							if (source < pivot && pivot <= last) {
								pivot--;
							}
							ViewStream moved = items[source];
							for (int offset = 0; offset < last - source; offset++) {
								items[source + offset] = items[source + offset + 1];
							}
							items[last] = moved;
							managerLength.EditDomain(last, Math.Min(caption, pivot + 1));
							last--;
						}
					}
				} else {
					// With no rotation, only the first SaveSelection 2 item before the pivot is
					// reported.
					for (int index = currentMessage; index < pivot; index++) {
						if (items[index].SaveSelection == 2) {
							managerLength.EditDomain(index, Math.Min(caption, pivot + 1));
							break;
						}
					}
				}
			}
			if (currentMessage + 1 < caption) {
				if (items[currentMessage].SaveSelection == 1) {
					// A leading SaveSelection 1 item moves only when the NavigateClient == 14 test
					// and DeleteSelection() disagree.
					if (items[currentMessage].NavigateClient == 14 != items[currentMessage].DeleteSelection()) {
						int target = 0;
						bool located = false;
						RegistryList position = plan.ReduceSymbol.HideDockingPane;
						int stopMask;
						// Outside colorSet, the first UnregisterView item after the start is
						// tried, plus one following SelectConfig item. After that, the
						// currentWindow and currentMessage settings search onward from the pivot.
						if (position != RegistryList.colorSet) {
							target = currentMessage + 1;
							while (target < pivot && !DiskSite.UnregisterView(items[target])) {
								target++;
							}
							if (target < pivot) {
								if (DiskSite.UnregisterView(items[target])) {
									if (target + 1 < pivot && DiskSite.SelectConfig(items[target + 1])) {
										target++;
									}
									located = true;
								}
							}
							if (!located && position == RegistryList.currentWindow) {
								target = pivot;
								while (target + 1 < caption && items[target + 1].SaveSelection <= 5) {
									target++;
								}
								if (target < caption) {
									located = true;
								}
							}
							if (!located && position == RegistryList.currentMessage) {
								target = pivot;
								stopMask = Template.ViewQueue(11) | Template.ViewQueue(12) | Template.ViewQueue(13);
								while (target + 1 < caption && (Template.IncreaseControl(items[target + 1].SaveSelection) & stopMask) == 0) {
									target++;
								}
								if (target < caption) {
									located = true;
								}
							}
						}
						if (!located) {
							target = currentMessage + 1;
							while (target < pivot && !DiskSite.UnregisterView(items[target]))
								target++;
							if (target < pivot) {
								if (DiskSite.UnregisterView(items[target])) {
									if (target + 1 < pivot && DiskSite.SelectConfig(items[target + 1])) {
										target++;
									}
									located = true;
								}
							}
						}
						// The last resort is the final item whose SaveSelection is not 13. When
						// SplitDomain is off, it drops one place for each item past the pivot
						// whose NavigateClient matches bits 7 or 13.
						if (!located) {
							target = caption - 1;
							while (target > currentMessage && items[target].SaveSelection == 13)
								target--;
							if (!plan.SplitDomain) {
								if (DiskSite.UnregisterView(items[target])) {
									for (int k = pivot + 1; k < target; k++) {
										if ((Template.IncreaseControl(items[k].NavigateClient) & (Template.ViewQueue(7) | Template.ViewQueue(13))) != 0) {
											target--;
										}
									}
								}
							}
						}
						// The leading item is rotated to target, and the pivot drops by one if the
						// rotation shifts it.
						managerLength.EditDomain(currentMessage, target + 1);
						ViewStream first = items[currentMessage];
						for (int offset = 0; offset < target - currentMessage; offset++) {
							items[currentMessage + offset] = items[currentMessage + offset + 1];
						}
						items[target] = first;
						if (currentMessage < pivot && pivot <= target) {
							pivot--;
						}
					}
				}
			}
			// Only the first flagged item after the pivot is considered, and it moves only if
			// DeleteSelection passes. It is inserted at the pivot, or in most modes just after the
			// nearest earlier item matching bits 7, 13 or 4.
			if (pending && pivot + 1 < caption) {
				for (int candidate = pivot + 1; candidate < caption; candidate++) {
					if ((items[candidate].JoinFile & plan.SelectNode[4]) != 0) {
						if (!items[candidate].DeleteSelection()) {
							break;
						}
						int insertAt = pivot;
						if (managerLength.CleanTeltanex.IncreaseControl != AssistantInvoker.categoryCollection && managerLength.CleanTeltanex.IncreaseControl != AssistantInvoker.caption) {
							int mask = Template.ViewQueue(7) | Template.ViewQueue(13) | Template.ViewQueue(4);
							while (insertAt > currentMessage && !DiskSite.SearchTeltanex(items[insertAt - 1], mask)) {
								insertAt--;
							}
						}
						if (insertAt > currentMessage) {
							if (DiskSite.UnregisterView(items[insertAt - 1])) {
								if (insertAt < caption && DiskSite.SelectConfig(items[insertAt])) {
									insertAt++;
								}
							}
						}
						int source = candidate;
						managerLength.EditDomain(insertAt, source + 1);
						ViewStream moved = items[source];
						for (int offset = source - insertAt - 1; offset >= 0; offset--) {
							items[insertAt + offset + 1] = items[insertAt + offset];
						}
						items[insertAt] = moved;
						if (insertAt > pivot || pivot >= source) {
							break;
						}
						pivot++;
						break;
					}
				}
			}
			// A leading SaveSelection 2 item gains the SelectNode[11] flags. If the previous
			// item's CleanTeltanex() bits meet ConnectStub(1, 12), that pair goes to ClearProject
			// instead.
			if (items[currentMessage].SaveSelection == 2) {
				if (currentMessage == 0 || (Template.IncreaseControl(items[currentMessage - 1].CleanTeltanex()) & Template.ConnectStub(1, 12)) == 0) {
					items[currentMessage].JoinFile |= plan.SelectNode[11];
				} else {
					managerLength.ClearProject(currentMessage - 1, currentMessage + 1);
				}
			}
			// The whole range is reported unless the window's SearchFile is in caption mode.
			if (plan.SplitDomain) {
				AssistantInvoker script = currentWindow.SearchFile.IncreaseControl;
				if (script != AssistantInvoker.caption) {
					managerLength.EditDomain(currentMessage, caption);
				}
			}
		}
	}
}
