/*
 * Holds match settings (a bit mask, property flags, two ignore switches, an optional syllable
 * filter and a callback) and judges items against them. After the setters run, OpenToolbar gives a
 * three-way match verdict and SaveQueue a three-way verdict for one AspectTable. The static
 * HideDialog steps the context's ActivityContext over the input, records each matched position and
 * rejects runs with clashing ligature ids or components.
 */
namespace MivaFen.Wpf
{
	internal class ImageSettings
	{
		/// <summary>
		/// Verdict from OpenToolbar: handlerHeader rejects, timerID means the callback accepted,
		/// uriMap means no callback is set.
		/// </summary>
		internal enum ProcessSet
		{
			handlerHeader, timerID, uriMap
		}

		/// <summary>
		/// Verdict from SaveQueue: timerID when the context check fails, uriMap when JoinForm holds
		/// and neither ignore switch blocks it, handlerHeader otherwise.
		/// </summary>
		internal enum OutlineOptions
		{
			handlerHeader, timerID, uriMap
		}

		/// <summary>
		/// Cached answer in HideDialog, so the backward search for a base entry runs at most once
		/// per call.
		/// </summary>
		private enum ControlDictionary
		{
			NotChecked, MayNotSkip, MaySkip
		}

		internal class StoreScope
		{
			internal virtual bool GenerateIcon(AspectTable item, int value, object data)
			{
				return false;
			}
		}

		internal class BookmarkCollection : StoreScope
		{
			internal override bool GenerateIcon(AspectTable item, int value, object data)
			{
				return item.DeletePath == value;
			}
		}
		internal const int handlerHeader = 0x40;
		/// <summary>
		/// All bits set, so every item passes the mask test until GenerateMenuItem narrows it.
		/// </summary>
		private int mask = -1;
		private int lookupProps;
		private bool ignoreZwnj;
		private bool ignoreZwj;
		private bool perSyllable;
		private byte syllable;
		private StoreScope matchFunction;
		private object matchData;
		public ImageSettings()
		{
		}
		internal void SelectAssistant(bool value)
		{
			ignoreZwnj = value;
		}
		internal void ReplaceFile(bool value)
		{
			ignoreZwj = value;
		}
		internal void ShowDockingPane(int value)
		{
			lookupProps = value;
		}
		internal void GenerateMenuItem(int value)
		{
			mask = value;
		}
		internal void EditToolbar(bool value)
		{
			perSyllable = value;
		}
		internal void DeletePath(byte value)
		{
			// Kept only if EditToolbar enabled per-syllable mode beforehand; zero turns the
			// syllable filter in OpenToolbar off.
			syllable = perSyllable ? value : (byte)0;
		}
		internal void OpenDevice(StoreScope function, object data)
		{
			matchFunction = function;
			matchData = data;
		}
		internal ProcessSet OpenToolbar(AspectTable item, int value)
		{
			// Example: mask 0x2 against item flags 0x4 gives 0 and rejects; syllable 3 rejects an
			// item whose CopyDevice is 5.
			if ((item.OpenToolbar & mask) == 0 || (syllable != 0 && syllable != item.CopyDevice))
			{
				return ProcessSet.handlerHeader;
			}
			if (matchFunction != null)
			{
				return matchFunction.GenerateIcon(item, value, matchData) ? ProcessSet.timerID : ProcessSet.handlerHeader;
			}
			else
			{
				return ProcessSet.uriMap;
			}
		}
		internal OutlineOptions SaveQueue(QueueSettings context, AspectTable item)
		{
			if (!context.ViewTeltanex(item, lookupProps))
			{
				return OutlineOptions.timerID;
			}
			if (item.JoinForm() && (ignoreZwnj || !item.FindNetwork()) && (ignoreZwj || !item.BuildRegistry()))
			{
				return OutlineOptions.uriMap;
			}
			else
			{
				return OutlineOptions.handlerHeader;
			}
		}
		internal static bool ToggleAspect(ViewEventArgs context, int count, int[] input, int startIndex, StoreScope function, object data)
		{
			// Counts must agree; the loop starts at 1, comparing SelectActivator[i] with input[i -
			// 1], so a count of 1 matches at once.
			if (count != context.CloseConnection)
			{
				return false;
			}
			AspectTable item = new AspectTable();
			for (int i = 1; i < count; i++)
			{
				item.DeletePath = context.SelectActivator[i];
				if (!function.GenerateIcon(item, input[i - 1], data))
				{
					return false;
				}
			}
			return true;
		}
		internal static bool HideDialog(QueueSettings context, int count, int[] input, int startIndex, StoreScope function, object data, ref int endPosition, int[] matchPositions, int[] totalComponentCount)
		{
			// Runs longer than 0x40 items are refused.
			if (count > handlerHeader)
			{
				return false;
			}
			FormContext buffer = context.ToggleQueue;
			ActivityContext iterator = context.EnableContext;
			iterator.ShowDockingPane(buffer.SelectStore);
			iterator.SelectAssistant(function, data);
			iterator.ReplaceFile(input, startIndex);
			int totalComponents = 0;
			int firstLigatureId = buffer.BatchBuildDomain().ShowProcess();
			int firstLigatureComponent = buffer.BatchBuildDomain().ViewCommand();
			ControlDictionary ligatureBase = ControlDictionary.NotChecked;
			int[] unsafeTo = new int[1];
			for (int i = 0; i < count; i++)
			{
				if (!iterator.OpenToolbar(unsafeTo))
				{
					// The position written into the one-element array by the failed OpenToolbar
					// call is reported as the end.
					endPosition = unsafeTo[0];
					return false;
				}
				// Slot 0 receives the start position afterwards, so matchPositions needs count + 1
				// entries.
				matchPositions[i + 1] = iterator.CheckBuilder;
				int ligatureId = buffer.ToggleSelection[iterator.CheckBuilder].ShowProcess();
				int ligatureComponent = buffer.ToggleSelection[iterator.CheckBuilder].ViewCommand();
				// When the first item is a ligature component, a later item with another id or
				// component is allowed only if the base entry found behind the buffer position
				// yields MaySkip.
				if (firstLigatureId != 0 && firstLigatureComponent != 0)
				{
					if (firstLigatureId != ligatureId || firstLigatureComponent != ligatureComponent)
					{
						if (ligatureBase == ControlDictionary.NotChecked)
						{
							bool found = false;
							AspectTable[] outInfo = buffer.UnregisterTreeNode;
							int position = buffer.ResolveSolution;
							// Walk back over entries sharing firstLigatureId until one with
							// component 0 appears; position then indexes that entry.
							while (position != 0 && outInfo[position - 1].ShowProcess() == firstLigatureId)
							{
								if (outInfo[position - 1].ViewCommand() == 0)
								{
									position--;
									found = true;
									break;
								}
								position--;
							}
							if (found)
							{
								if (iterator.DeletePath(outInfo[position]) == OutlineOptions.timerID)
								{
									ligatureBase = ControlDictionary.MaySkip;
								}
								else
								{
									ligatureBase = ControlDictionary.MayNotSkip;
								}
							}
							else
							{
								ligatureBase = ControlDictionary.MayNotSkip;
							}
						}
						if (ligatureBase == ControlDictionary.MayNotSkip)
						{
							return false;
						}
					}
				}
				else if (ligatureId != 0 && ligatureComponent != 0 && ligatureId != firstLigatureId)
				{
					// Starting outside any component, meeting a component of a different ligature
					// id ends the match.
					return false;
				}
				totalComponents += buffer.ToggleSelection[iterator.CheckBuilder].CloseFunction();
			}
			// One past the last matched position.
			endPosition = iterator.CheckBuilder + 1;
			if (totalComponentCount != null)
			{
				// The starting item's component count is added only when a result slot is
				// supplied.
				totalComponents += buffer.BatchBuildDomain().CloseFunction();
				totalComponentCount[0] = totalComponents;
			}
			matchPositions[0] = buffer.SelectStore;
			return true;
		}
	}
}
