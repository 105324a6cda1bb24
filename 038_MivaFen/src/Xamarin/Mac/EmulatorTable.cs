using System;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Cursor over the glyph run of an icon set that steps forward or backward, skipping entries
	/// the helper says to ignore, and optionally advancing through a marker array.
	/// </summary>
	internal class EmulatorTable
	{
		internal enum CommandQueue : int
		{
			activeContainer = 0,
			versionToken = 1,
			activeWrapper = 2
		}

		private IconSet iconSet;

		private EmulatorHelper helper;

		private int[] markers;

		private int markerIndex;

		private int itemCount;

		private int position;

		/// <summary>
		/// Resets the cursor state for a new run; must be called before any other member, since the
		/// others dereference helper and iconSet.
		/// </summary>
		internal void BatchBuildOutline(IconSet iconSet, bool forced)
		{
			this.iconSet = iconSet;
			itemCount = this.iconSet.UpdateStore.RemoveCondition;
			markers = null;
			helper = new EmulatorHelper();
			helper.ExtractAssistant(null, null);
			helper.AddForm(this.iconSet.FreeGroup);
			EmulatorHelper current = helper;
			var enableGet = this.iconSet.IncreaseNetwork != 1;

			// When IncreaseNetwork is 1 the flag is always true; otherwise it needs both forced
			// and FindComponent.
			bool flag = enableGet
				? forced && this.iconSet.FindComponent
				: true;
			current.RemoveActivity(flag);
			helper.CloseDockingPane(forced || this.iconSet.ViewDeployment);
			// Forced mode passes -1 instead of the icon set's own value.
			helper.TestLine(forced ? -1 : this.iconSet.RemoveCondition);
			helper.RebuildDatabase(this.iconSet.IncreaseNetwork == 0 && this.iconSet.AddDisk);
			helper.CloneRegistry(0);
		}

		internal int IncreasePartition
		{
			get
			{
				return position;
			}
		}

		internal void UnregisterOptions(int value)
		{
			helper.AddForm(value);
		}

		internal void RemoveActivity(EmulatorHelper.ActivityList list, object state)
		{
			helper.ExtractAssistant(list, state);
		}

		internal void CloseDockingPane(int[] markers, int markerIndex)
		{
			this.markers = markers;
			this.markerIndex = markerIndex;
		}

		internal void AddForm(int position)
		{
			this.position = position;
			itemCount = iconSet.UpdateStore.RemoveCondition;
			EmulatorHelper current = helper;

			// Only the entry at the collection's current position supplies a value; any other
			// position passes 0.
			byte value = position != iconSet.UpdateStore.AddDisk
				? (byte)0
				: iconSet.UpdateStore.ToggleMethod().UpdateStore;
			current.CloneRegistry(value);
		}

		internal void TestLine(int position)
		{
			this.position = position;
		}

		internal void RebuildDatabase()
		{
			SortActivator();
		}

		internal EmulatorHelper.EmulatorService CloneRegistry(ControlManager item)
		{
			return helper.CleanFile(iconSet, item);
		}

		/// <summary>
		/// Maps the helper's two verdicts to match (activeContainer), mismatch-stop (versionToken)
		/// or skip (activeWrapper).
		/// </summary>
		internal EmulatorTable.CommandQueue ExtractAssistant(ControlManager item)
		{
			EmulatorHelper.EmulatorService service = helper.CleanFile(iconSet, item);
			if (service == EmulatorHelper.EmulatorService.versionToken)
			{
				return EmulatorTable.CommandQueue.activeWrapper;
			}
			EmulatorHelper.ConfigInfo config = helper.RebuildTreeNode(item, RebuildIcon());
			if (config == EmulatorHelper.ConfigInfo.versionToken || (config == EmulatorHelper.ConfigInfo.activeWrapper && service == EmulatorHelper.EmulatorService.activeContainer))
			{
				return EmulatorTable.CommandQueue.activeContainer;
			}
			if (service == EmulatorHelper.EmulatorService.activeContainer)
			{
				return EmulatorTable.CommandQueue.versionToken;
			}
			return EmulatorTable.CommandQueue.activeWrapper;
		}

		/// <summary>
		/// Scans forward from the current position; on a match it leaves position on that entry and
		/// consumes a marker. On a stop, result[0] is the index after the stopping entry; on
		/// running out, it is itemCount. result may be null.
		/// </summary>
		internal bool RebuildTreeNode(int[] result)
		{
			// position stops at itemCount - 1 because it is incremented before use.
			int last = itemCount - 1;
			while (position < last)
			{
				position++;
				switch (ExtractAssistant(iconSet.UpdateStore.ProcessControl[position]))
				{
				case EmulatorTable.CommandQueue.activeContainer:
				{
					ShowReference();
					return true;
				}
				case EmulatorTable.CommandQueue.versionToken:
				{
					if (result != null)
					{
						result[0] = position + 1;
					}
					return false;
				}
				case EmulatorTable.CommandQueue.activeWrapper:
				{
					break;
				}
				}
			}
			if (result != null)
			{
				result[0] = itemCount;
			}
			return false;
		}

		/// <summary>
		/// Backward counterpart of RebuildTreeNode; on running out, result[0] is 0.
		/// </summary>
		internal bool CleanFile(int[] result)
		{
			int first = 0;
			while (position > first)
			{
				position--;
				switch (ExtractAssistant(iconSet.UpdateStore.FindComponent[position]))
				{
				case EmulatorTable.CommandQueue.activeContainer:
				{
					ShowReference();
					return true;
				}
				case EmulatorTable.CommandQueue.versionToken:
				{
					if (result != null)
					{
						// Clamped so a stop at index 0 yields 0 rather than -1.
						result[0] = Math.Max(1, position) - 1;
					}
					return false;
				}
				case EmulatorTable.CommandQueue.activeWrapper:
				{
					break;
				}
				}
			}
			if (result != null)
			{
				result[0] = 0;
			}
			return false;
		}

		/// <summary>
		/// Without markers every lookup is made against 0.
		/// </summary>
		internal int RebuildIcon()
		{
			if (markers != null)
			{
				return markers[markerIndex];
			}
			return 0;
		}

		/// <summary>
		/// The marker index moves only when markers are set, and nothing here bounds it against the
		/// array length.
		/// </summary>
		internal void ShowReference()
		{
			if (markers != null)
			{
				markerIndex++;
			}
		}

		internal void SortActivator()
		{
			if (markers != null)
			{
				markerIndex--;
			}
		}
	}
}
