/*
 * Splits an EditorTree's items into consecutive ranges and rearranges the items inside each range
 * in place. ConnectPath walks the ranges, taking each range end from EnableReference, and hands
 * each range to ReorderSyllable, which reads its settings from the plan's PathSite.
 * ReorderSyllable first locates a base position. It then moves SelectOutline 2 items toward the
 * base, rotates a leading SelectOutline 1 item forward, and pulls one flagged item back beside the
 * base, adjusting basePos after each move. Spans touched by moves are passed to QuoteGroup.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class BitmapSerializer : MenuItemFactory
	{
		public BitmapSerializer()
		{
		}

		/// <summary>
		/// Returns false on both paths. Each pass hands [start, end) to ReorderSyllable and then
		/// asks EnableReference(end) for the next boundary, so the loop only advances when
		/// EnableReference returns a position beyond its argument.
		/// </summary>
		public bool ConnectPath(DirectoryType plan, OtfFont font, EditorTree buffer)
		{
			bool result;
			if (buffer.EditSolution == 0)
			{
				result = false;
			}
			else
			{
				int count = buffer.EditSolution;
				int start = 0;
				int end = (count != 0) ? buffer.EnableReference(0) : 0;
				while (start < count)
				{
					ReorderSyllable(plan, buffer, start, end);
					start = end;
					end = buffer.EnableReference(start);
				}
				result = false;
			}
			return result;
		}

		private void ReorderSyllable(DirectoryType plan, EditorTree buffer, int start, int end)
		{
			// The plan's CleanPath must be a PathSite, or the cast throws InvalidCastException.
			PathSite pathSite = (PathSite)plan.CleanPath;
			BookmarkLayout[] items = buffer.ClearPane;
			int connectVector = pathSite.ConnectVector;
			// A zero ConnectVector skips this pass; matching items get ClosePage 4 before any
			// later step reads ClosePage.
			if (connectVector != 0)
			{
				for (int i = start; i < end; i++)
				{
					if (items[i].CleanServer == connectVector && items[i].BuildDialog() && items[i].DisconnectPlugin())
					{
						items[i].ClosePage = 4;
						items[i].ToggleDockingPane();
					}
				}
			}
			// pending stays true until an item carrying the HideWindow[4] bit has been placed,
			// either here or in the pass after the leading-item rotation.
			bool pending = pathSite.HideWindow[4] != 0;
			int basePos;
			// Only the first item with SelectOutline 4 or more is examined, because every path
			// through the body ends in break; basePos stays end when no item qualifies.
			for (basePos = start; basePos < end; basePos++)
			{
				if (items[basePos].SelectOutline >= 4)
				{
					if (pending && basePos + 1 < end)
					{
						for (int j = basePos + 1; j < end; j++)
						{
							if ((items[j].OpenStream & pathSite.HideWindow[4]) != 0)
							{
								if (items[j].NavigateTeltanex() && items[j].HideVector())
								{
									break;
								}
								// The flagged item takes the base role unless NavigateTeltanex and
								// HideVector both hold; following ClearSelection items are skipped
								// and the landing item is marked SelectOutline 4.
								basePos = j;
								while (basePos < end && ResourceService.ClearSelection(items[basePos]))
								{
									basePos++;
								}
								if (basePos < end)
								{
									items[basePos].SelectOutline = 4;
								}
								pending = false;
								break;
							}
						}
						if (basePos == end)
						{
							break;
						}
					}
					if (buffer.DisableGroup.FindVector == ToolbarSettings.namesHeader)
					{
						for (int i = basePos + 1; i < end; i++)
						{
							while (i < end && ResourceService.OpenBitmap(items[i]))
							{
								i++;
							}
							if (i == end || !ResourceService.ClearSelection(items[i]))
							{
								break;
							}
							i++;
							while (i < end && ResourceService.OpenBitmap(items[i]))
							{
								i++;
							}
							if (i < end && ResourceService.SelectNode(items[i]) && items[i].SelectOutline == 8)
							{
								basePos = i;
								items[basePos].SelectOutline = 4;
							}
						}
					}
					if (start < basePos && items[basePos].SelectOutline > 4)
					{
						basePos--;
					}
					break;
				}
			}
			// With no base found, the limit steps back one if the last item matches mask 6; a
			// found base is stepped left while it matches mask 3 or 4, never past start.
			if (basePos == end && start < basePos && ResourceService.HideContext(items[basePos - 1], PaneScope.OpenAssistant(6)))
			{
				basePos--;
			}
			if (basePos < end)
			{
				int trailingMask = PaneScope.OpenAssistant(3) | PaneScope.OpenAssistant(4);
				while (start < basePos && ResourceService.HideContext(items[basePos], trailingMask))
				{
					basePos--;
				}
			}
			if (start + 1 < end && start < basePos)
			{
				// Without a base, newPos starts two before end (start 0, end 5, basePos 5 gives
				// 3); otherwise it is the item just before the base.
				int newPos = (basePos == end) ? (basePos - 2) : (basePos - 1);
				if (buffer.DisableGroup.FindVector != ToolbarSettings.namesHeader && buffer.DisableGroup.FindVector != ToolbarSettings.syncObjectLength)
				{
					for (;;)
					{
						int stopMask = PaneScope.OpenAssistant(7) | PaneScope.OpenAssistant(13) | PaneScope.OpenAssistant(4);
						while (newPos > start && !ResourceService.HideContext(items[newPos], stopMask))
						{
							newPos--;
						}
						if (!ResourceService.ClearSelection(items[newPos]) || items[newPos].SelectOutline == 2)
						{
							newPos = start;
							break;
						}
						if (newPos + 1 >= end || items[newPos + 1].ClosePage != 6 || newPos <= start)
						{
							break;
						}
						newPos--;
					}
				}
				if (start < newPos && items[newPos].SelectOutline != 2)
				{
					// Each SelectOutline 2 item met walking down is rotated to newPos by shifting
					// the items between it and newPos left; oldPos 2, newPos 4 turns a,b,c,d,e
					// into a,b,d,e,c. newPos then decrements so later matches stack in front.
					for (int i = newPos; i > start; i--)
					{
						if (items[i - 1].SelectOutline == 2)
						{
							int oldPos = i - 1;
							if (oldPos < basePos && basePos <= newPos)
							{
								basePos--;
							}
							BookmarkLayout moved = items[oldPos];
							for (int j = 0; j < newPos - oldPos; j++)
							{
								items[oldPos + j] = items[oldPos + j + 1];
							}
							items[newPos] = moved;
							buffer.QuoteGroup(newPos, System.Math.Min(end, basePos + 1));
							newPos--;
						}
					}
				}
				else
				{
					for (int i = start; i < basePos; i++)
					{
						if (items[i].SelectOutline == 2)
						{
							buffer.QuoteGroup(i, System.Math.Min(end, basePos + 1));
							break;
						}
					}
				}
			}
			// Rotates the first item forward only when it has SelectOutline 1 and exactly one of
			// ClosePage 14 and HideVector holds; splitAddin chooses the target, and the
			// ClearSelection search is the fallback.
			if (start + 1 < end && items[start].SelectOutline == 1 && ((items[start].ClosePage == 14) ^ items[start].HideVector()))
			{
				FunctionOptions splitAddin = pathSite.HideCommand.SplitAddin;
				int target = 0;
				bool found = false;
				if (splitAddin != FunctionOptions.childName)
				{
					target = start + 1;
					while (target < basePos && !ResourceService.ClearSelection(items[target]))
					{
						target++;
					}
					if (target < basePos && ResourceService.ClearSelection(items[target]))
					{
						if (target + 1 < basePos && ResourceService.OpenBitmap(items[target + 1]))
						{
							target++;
						}
						found = true;
					}
					if (!found && splitAddin == FunctionOptions.generator)
					{
						target = basePos;
						while (target + 1 < end && items[target + 1].SelectOutline <= 5)
						{
							target++;
						}
						found = target < end;
					}
					if (!found && splitAddin == FunctionOptions.parentAddress)
					{
						target = basePos;
						int stopMask = PaneScope.OpenAssistant(11) | PaneScope.OpenAssistant(12) | PaneScope.OpenAssistant(13);
						while (target + 1 < end && (PaneScope.FindVector(items[target + 1].SelectOutline) & stopMask) == 0)
						{
							target++;
						}
						found = target < end;
					}
				}
				if (!found)
				{
					target = start + 1;
					while (target < basePos && !ResourceService.ClearSelection(items[target]))
					{
						target++;
					}
					if (target < basePos && ResourceService.ClearSelection(items[target]))
					{
						if (target + 1 < basePos && ResourceService.OpenBitmap(items[target + 1]))
						{
							target++;
						}
					}
					else
					{
						// With no ClearSelection item before the base, the target is the last item
						// whose SelectOutline is not 13, pulled back once per later item matching
						// mask 7 or 13 when ShowIcon is off.
						target = end - 1;
						while (target > start && items[target].SelectOutline == 13)
						{
							target--;
						}
						if (!pathSite.ShowIcon && ResourceService.ClearSelection(items[target]))
						{
							for (int i = basePos + 1; i < target; i++)
							{
								if ((PaneScope.FindVector(items[i].ClosePage) & (PaneScope.OpenAssistant(7) | PaneScope.OpenAssistant(13))) != 0)
								{
									target--;
								}
							}
						}
					}
				}
				buffer.QuoteGroup(start, target + 1);
				BookmarkLayout first = items[start];
				for (int j = 0; j < target - start; j++)
				{
					items[start + j] = items[start + j + 1];
				}
				items[target] = first;
				if (start < basePos && basePos <= target)
				{
					basePos--;
				}
			}
			if (pending && basePos + 1 < end)
			{
				for (int i = basePos + 1; i < end; i++)
				{
					if ((items[i].OpenStream & pathSite.HideWindow[4]) != 0)
					{
						if (!items[i].HideVector())
						{
							break;
						}
						// Moves the first flagged item to basePos, or further left to just after a
						// mask 7/13/4 item, shifting the items between right; insertPos 1, oldPos
						// 3 turns a,b,c,d into a,d,b,c.
						int insertPos = basePos;
						if (buffer.DisableGroup.FindVector != ToolbarSettings.namesHeader && buffer.DisableGroup.FindVector != ToolbarSettings.syncObjectLength)
						{
							int stopMask = PaneScope.OpenAssistant(7) | PaneScope.OpenAssistant(13) | PaneScope.OpenAssistant(4);
							while (insertPos > start && !ResourceService.HideContext(items[insertPos - 1], stopMask))
							{
								insertPos--;
							}
						}
						if (insertPos > start && ResourceService.ClearSelection(items[insertPos - 1]) && insertPos < end && ResourceService.OpenBitmap(items[insertPos]))
						{
							insertPos++;
						}
						int oldPos = i;
						buffer.QuoteGroup(insertPos, oldPos + 1);
						BookmarkLayout moved = items[oldPos];
						for (int j = oldPos - insertPos - 1; j >= 0; j--)
						{
							items[insertPos + j + 1] = items[insertPos + j];
						}
						items[insertPos] = moved;
						if (insertPos <= basePos && basePos < oldPos)
						{
							basePos++;
						}
						break;
					}
				}
			}
			// A leading SelectOutline 2 item is joined with its predecessor through
			// ProcessMenuItem when that predecessor's flag is in RegisterSymbol(1, 12); otherwise
			// it receives the HideWindow[11] bit.
			if (items[start].SelectOutline == 2)
			{
				if (start != 0 && (PaneScope.FindVector(items[start - 1].DisableGroup()) & PaneScope.RegisterSymbol(1, 12)) != 0)
				{
					buffer.ProcessMenuItem(start - 1, start + 1);
				}
				else
				{
					items[start].OpenStream |= pathSite.HideWindow[11];
				}
			}
			// Runs after all moves, so QuoteGroup covers the range in its final order.
			if (pathSite.ShowIcon && plan.ClearPane.FindVector != ToolbarSettings.syncObjectLength)
			{
				buffer.QuoteGroup(start, end);
			}
		}
	}
}
