/*
 * Matches a run of items around the current position against rules and, on a match, applies
 * records to the matched positions. CheckDomain builds one of three subclasses, and those call
 * AddStub. AddStub matches the middle run through DomainList.UncheckEmulator, checks the run after
 * it with UncheckEmulator and the run before it with FindPane, then hands the matched positions to
 * DetachQueue. The 64-slot cancelID buffer is instance state reused by each AddStub call.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class DeploymentSite : ConnectionService
	{
		private enum CommandStack : int
		{
			activeOptions = 0,
			parentFilter = 1,
			messageCount = 2,
		}

		/// <summary>
		/// Tests positions against an array of BitmapManager entries: UpdateSelection asks the
		/// entry at the given index to PublishQueue the item's ClearBookmark and ignores the third
		/// argument.
		/// </summary>
		internal class ResourceConverter : DomainList.ContextEventArgs
		{
			private BitmapManager[] activeOptions;

			private int[] parentFilter;

			/// <summary>
			/// Identity index list 0..n-1, so a rule given as this array refers to the wrapped
			/// entries in order; three entries give {0, 1, 2}.
			/// </summary>
			internal int[] IncreaseDevice => this.parentFilter;

			internal ResourceConverter(BitmapManager[] activeOptions)
			{
				this.activeOptions = activeOptions;
				this.parentFilter = new int[activeOptions.Length];
				for (int i = 0; i < this.parentFilter.Length; i++)
				{
					this.parentFilter[i] = i;
				}
			}

			internal override bool UpdateSelection(MenuSerializer activeOptions, int parentFilter, object messageCount)
			{
				return this.activeOptions[parentFilter].PublishQueue(activeOptions.ClearBookmark);
			}
		}

		/// <summary>
		/// Compares a value instead of using an array. The third argument is cast to
		/// ControlContext, and its QuoteBookmark of the item must equal the index, so an argument
		/// of another type throws InvalidCastException.
		/// </summary>
		internal class ToolboxCollection : DomainList.ContextEventArgs
		{
			internal ToolboxCollection()
			{
			}

			internal override bool UpdateSelection(MenuSerializer activeOptions, int parentFilter, object messageCount)
			{
				return ((ControlContext)messageCount).QuoteBookmark(activeOptions.ClearBookmark) == parentFilter;
			}
		}

		/// <summary>
		/// Position buffer of up to 64 ints, filled by DomainList.UncheckEmulator and then passed
		/// to DetachQueue; the 64 matches the growth limit checked there.
		/// </summary>
		protected int[] cancelID = new int[64];

		/// <summary>
		/// Picks the subclass from LoadDatabase 1, 2 or 3 and casts the same object to the matching
		/// type; any other value returns null.
		/// </summary>
		internal static DeploymentSite CheckDomain(OutlineContext activeOptions)
		{
			DeploymentSite result = null;
			switch (activeOptions.LoadDatabase)
			{
			case 1:
				result = new ServerOptions((PackageDesigner)(object)activeOptions);
				break;
			case 2:
				result = new TemplateProvider((MenuItemService)(object)activeOptions);
				break;
			case 3:
				result = new EmulatorEventArgs((AssemblySet)(object)activeOptions);
				break;
			}
			return result;
		}

		protected bool ClearMenu(AssemblySettings activeOptions, int parentFilter, int[] messageCount, int cancelID, int versionPosition, int pathSet, int[] namesInstance, DomainSettings pathInitialized)
		{
			// Delegates to DomainList.AddStub unless FindPane is set and either run length is
			// nonzero, in which case it returns false without matching.
			if (!activeOptions.FindPane || (versionPosition == 0 && pathSet == 0))
			{
				return DomainList.AddStub(activeOptions, parentFilter, messageCount, cancelID, pathInitialized.NavigateGroup, pathInitialized.FindPane);
			}
			return false;
		}

		/// <summary>
		/// Returns true only when the middle, following and preceding runs all match. Each exit
		/// passes a span to a DetachQueue method: DetachFile on a full match, HideRegistry when
		/// only the preceding run fails, CheckActivator otherwise.
		/// </summary>
		protected bool AddStub(SelectionEditor activeOptions, int parentFilter, int[] messageCount, int cancelID, int[] versionPosition, int pathSet, int[] namesInstance, int pathInitialized, int[] lastFilter, DomainSettings activePropStore)
		{
			// Default end for the failure path: if the middle run fails, the span reported to
			// CheckActivator is empty at SearchDatabase.
			int end = activeOptions.DetachQueue.SearchDatabase;
			int matchEnd = 0;
			if (DomainList.UncheckEmulator(activeOptions, parentFilter, messageCount, cancelID, activePropStore.NavigateGroup, activePropStore.FindPane, ref matchEnd, this.cancelID, null))
			{
				end = matchEnd;
				// A zero matchEnd skips the rest. The following run is matched from matchEnd, and
				// on failure end becomes the position where it stopped.
				if (matchEnd != 0 && this.UncheckEmulator(activeOptions, activePropStore, namesInstance, pathInitialized, matchEnd, ref end))
				{
					int savePane = activeOptions.DetachQueue.SavePane;
					if (!this.FindPane(activeOptions, activePropStore, versionPosition, pathSet, ref savePane))
					{
						activeOptions.DetachQueue.HideRegistry(savePane, end);
						return false;
					}
					activeOptions.DetachQueue.DetachFile(savePane, end);
					// this.cancelID holds the matched positions (parentFilter + 1 of them) and
					// lastFilter holds the records applied to them.
					DetachQueue(activeOptions, parentFilter + 1, this.cancelID, lastFilter, matchEnd);
					return true;
				}
			}
			activeOptions.DetachQueue.CheckActivator(activeOptions.DetachQueue.SearchDatabase, end);
			return false;
		}

		protected virtual DomainList.ContextEventArgs BuildAspect()
		{
			return null;
		}

		protected virtual DomainList.ContextEventArgs CheckVector()
		{
			return null;
		}

		protected virtual DomainList.ContextEventArgs NavigateGroup()
		{
			return null;
		}

		/// <summary>
		/// Matches the following run forward: the stream starts just before versionPosition, uses
		/// the RebuildSolution/DisableComponent pair and must step cancelID times. pathSet gets the
		/// failing position from skipped[0], or one past the last matched position.
		/// </summary>
		protected bool UncheckEmulator(SelectionEditor activeOptions, DomainSettings parentFilter, int[] messageCount, int cancelID, int versionPosition, ref int pathSet)
		{
			MenuInfo stream = activeOptions.DeleteQueue;
			stream.DisableComponent(versionPosition - 1);
			stream.FindPane(parentFilter.RebuildSolution, parentFilter.DisableComponent);
			stream.RebuildSolution(messageCount, 0);
			int[] skipped = new int[1];
			for (int i = 0; i < cancelID; i++)
			{
				if (!stream.CheckDomain(skipped))
				{
					pathSet = skipped[0];
					return false;
				}
			}
			pathSet = stream.CheckVector + 1;
			return true;
		}

		/// <summary>
		/// Same stepping as UncheckEmulator, but it starts at UncheckStore, uses the
		/// BuildAspect/CheckVector pair and steps with ClearMenu. On success versionPosition is the
		/// last matched position itself, not one past it.
		/// </summary>
		protected virtual bool FindPane(SelectionEditor activeOptions, DomainSettings parentFilter, int[] messageCount, int cancelID, ref int versionPosition)
		{
			MenuInfo stream = activeOptions.DeleteQueue;
			stream.DisableComponent(activeOptions.DetachQueue.UncheckStore);
			stream.FindPane(parentFilter.BuildAspect, parentFilter.CheckVector);
			stream.RebuildSolution(messageCount, 0);
			int[] skipped = new int[1];
			for (int i = 0; i < cancelID; i++)
			{
				if (!stream.ClearMenu(skipped))
				{
					versionPosition = skipped[0];
					return false;
				}
			}
			versionPosition = stream.CheckVector;
			return true;
		}

		/// <summary>
		/// Applies records from cancelID, two ints per record: the low 16 bits of the first index
		/// the position list messageCount, and those of the second are an id for ConnectDomain.
		/// After each applied record, the change in UncheckStore + UnregisterReference grows or
		/// shrinks the position list and shifts later positions, keeping at most 64.
		/// </summary>
		internal static void DetachQueue(SelectionEditor activeOptions, int parentFilter, int[] messageCount, int[] cancelID, int versionPosition)
		{
			FormScope pageEditor = activeOptions.DetachQueue;
			int uncheckStore = pageEditor.UncheckStore;
			// end and every position are rebased from SearchDatabase to UncheckStore by the same
			// shift.
			int end = uncheckStore + versionPosition - pageEditor.SearchDatabase;
			int shift = uncheckStore - pageEditor.SearchDatabase;
			for (int i = 0; i < parentFilter; i++)
			{
				messageCount[i] += shift;
			}
			for (int j = 0; j < cancelID.Length; j += 2)
			{
				int index = cancelID[j] & 0xFFFF;
				// A record naming an index past the current count, or a position already past the
				// current length, is skipped.
				if (index >= parentFilter)
				{
					continue;
				}
				int lengthBefore = pageEditor.UncheckStore + pageEditor.UnregisterReference;
				if (messageCount[index] >= lengthBefore)
				{
					continue;
				}
				// Failing to move to the position stops all further records.
				if (!pageEditor.DisconnectAssistant(messageCount[index]))
				{
					break;
				}
				if (!activeOptions.ConnectDomain(cancelID[j + 1] & 0xFFFF))
				{
					continue;
				}
				int delta = pageEditor.UncheckStore + pageEditor.UnregisterReference - lengthBefore;
				if (delta == 0)
				{
					continue;
				}
				end += delta;
				// If the length shrank to before the record's own position, delta is enlarged so
				// end does not fall before it.
				if (end < messageCount[index])
				{
					delta += messageCount[index] - end;
					end = messageCount[index];
				}
				int next = index + 1;
				if (delta > 0)
				{
					// Growth past the 64 position slots stops processing.
					if (delta + parentFilter > 64)
					{
						break;
					}
				}
				else
				{
					// Shrinking is clamped so that at most the entries after index are removed,
					// and next moves to the first kept entry.
					delta = Math.Max(delta, next - parentFilter);
					next -= delta;
				}
				// Example: positions {10, 12, 15}, index 0, delta 2. The copy gives {10, 12, 15,
				// 12, 15}, slots 1 and 2 become 11 and 12, and slots 3 and 4 gain 2, giving {10,
				// 11, 12, 14, 17} with count 5.
				Array.Copy(messageCount, next, messageCount, next + delta, parentFilter - next);
				next += delta;
				parentFilter += delta;
				for (int k = index + 1; k < next; k++)
				{
					messageCount[k] = messageCount[k - 1] + 1;
				}
				for (; next < parentFilter; next++)
				{
					messageCount[next] += delta;
				}
			}
			// Leaves the cursor at the end of the processed span.
			pageEditor.DisconnectAssistant(end);
		}
	}
}
