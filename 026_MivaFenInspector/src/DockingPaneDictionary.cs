using System;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Collects the coverage of one scanline, either into an internal row buffer or directly into a
	/// target pixel buffer, and records it as spans.
	/// </summary>
	internal class DockingPaneDictionary
	{
		private int startX;

		private int capacity;

		private int lastX;

		private int currentY;

		private int spanCount;

		private int coverStart;

		private MenuItemTable target;

		internal bool addressAvailable;

		internal FileLayout lockMap;

		internal byte[] rootUri;

		internal StoreHelper[] currentName;

		internal int categoryEnabled;

		internal DockingPaneDictionary()
		{
			startX = PaneManagerContextEditor.SaveLine(51641);
			capacity = PaneManagerContextEditor.SaveLine(51645);
			lastX = PaneManagerContextEditor.SaveLine(51649);
			rootUri = null;
			currentName = null;
			spanCount = PaneManagerContextEditor.SaveLine(51653);
			coverStart = PaneManagerContextEditor.SaveLine(51657);
		}

		/// <summary>
		/// Prepares the object for rows from minX to maxX. Span storage only grows; rootUri exists
		/// only when no target buffer is given.
		/// </summary>
		internal void AttachNetwork(int minX, int maxX, MenuItemTable buffer)
		{
			target = buffer;
			coverStart = PaneManagerContextEditor.SaveLine(51517);
			int length = maxX - minX + PaneManagerContextEditor.SaveLine(51521);
			if (length > capacity)
			{
				rootUri = buffer != null ? null : new byte[length];
				StoreHelper[] spans = new StoreHelper[length];
				if (currentName == null)
				{
					currentName = spans;
				}
				else
				{
					Array.Copy(currentName, spans, currentName.Length);
					currentName = spans;
				}
				for (int i = capacity; i < length; i += PaneManagerContextEditor.SaveLine(51525))
				{
					currentName[i] = new StoreHelper();
				}
				capacity = length;
			}
			else if (rootUri != null ? PaneManagerContextEditor.SaveLine(51529) != 0 : buffer == null)
			{
				rootUri = new byte[capacity];
			}
			lastX = PaneManagerContextEditor.SaveLine(51533);
			startX = minX;
			spanCount = PaneManagerContextEditor.SaveLine(51537);
		}

		/// <summary>
		/// A pixel next to the previous one extends the current span; any other pixel starts a new
		/// span. When addressAvailable is set, the cover value is replaced by a constant.
		/// </summary>
		internal void ReduceDialog(int x, int cover)
		{
			if (addressAvailable)
			{
				cover = PaneManagerContextEditor.SaveLine(51541);
			}
			x -= startX;
			if (target != null)
			{
				int offset = target.CopyMethod(x, currentY, target.PublishReference.lineAvailable - startX, target.PublishReference.managerInitialized, target.PublishReference.ReplaceComponent);
				byte[] row = target.DisposeGroup(x, currentY);
				row[offset] = (byte)cover;
			}
			else
			{
				rootUri[coverStart + x] = (byte)cover;
			}
			if (x == lastX + PaneManagerContextEditor.SaveLine(51545))
			{
				currentName[spanCount].managerInitialized += PaneManagerContextEditor.SaveLine(51549);
			}
			else
			{
				spanCount += PaneManagerContextEditor.SaveLine(51553);
				currentName[spanCount].lineAvailable = x + startX;
				currentName[spanCount].managerInitialized = PaneManagerContextEditor.SaveLine(51557);
				currentName[spanCount].activeMessage = x;
			}
			lastX = x;
		}

		internal void JoinEmulator(int x, int length, int cover)
		{
			if (addressAvailable)
			{
				cover = PaneManagerContextEditor.SaveLine(51561);
			}
			x -= startX;
			if (target != null)
			{
				int offset = target.CopyMethod(x, currentY, target.PublishReference.lineAvailable - startX, target.PublishReference.managerInitialized, target.PublishReference.ReplaceComponent);
				byte[] row = target.DisposeGroup(x, currentY);
				OptionsManager.OrderPartition(row, offset, (byte)cover, length);
			}
			else
			{
				OptionsManager.OrderPartition(rootUri, coverStart + x, (byte)cover, length);
			}
			if (x == lastX + PaneManagerContextEditor.SaveLine(51565))
			{
				currentName[spanCount].managerInitialized += length;
			}
			else
			{
				spanCount += PaneManagerContextEditor.SaveLine(51569);
				currentName[spanCount].lineAvailable = x + startX;
				currentName[spanCount].managerInitialized = length;
				currentName[spanCount].activeMessage = x;
			}
			// lastX holds the last pixel the run covered, so that an adjacent pixel continues the
			// same span.
			lastX = x + length - PaneManagerContextEditor.SaveLine(51573);
		}

		/// <summary>
		/// Finishes a row. When a mask is set, each span's coverage is scaled by the mask byte with
		/// a rounded multiply and shift.
		/// </summary>
		internal void CopyLine(int y)
		{
			currentY = y;
			if (lockMap != null)
			{
				if (target != null)
				{
					for (int i = PaneManagerContextEditor.SaveLine(51577); (i > DetachStore() ? 1 : 0) == PaneManagerContextEditor.SaveLine(51601); i += PaneManagerContextEditor.SaveLine(51597))
					{
						int offset = target.CopyMethod(currentName[i].lineAvailable, y, target.PublishReference.lineAvailable, target.PublishReference.managerInitialized, target.PublishReference.ReplaceComponent);
						byte[] row = target.DisposeGroup(currentName[i].lineAvailable, y);
						int maskOffset = lockMap.AttachDrive(currentName[i].lineAvailable, y);
						byte[] maskRow = lockMap.ToggleDatabase(y);
						for (int j = PaneManagerContextEditor.SaveLine(51581); j < currentName[i].managerInitialized; j += PaneManagerContextEditor.SaveLine(51593))
						{
							row[offset + j] = (byte)(PaneManagerContextEditor.SaveLine(51585) + row[offset + j] * maskRow[maskOffset + j] >> PaneManagerContextEditor.SaveLine(51589));
						}
					}
				}
				else
				{
					for (int i = PaneManagerContextEditor.SaveLine(51605); (i > DetachStore() ? 1 : 0) == PaneManagerContextEditor.SaveLine(51629); i += PaneManagerContextEditor.SaveLine(51625))
					{
						int maskOffset = lockMap.AttachDrive(currentName[i].lineAvailable, y);
						byte[] maskRow = lockMap.ToggleDatabase(y);
						for (int j = PaneManagerContextEditor.SaveLine(51609); j < currentName[i].managerInitialized; j += PaneManagerContextEditor.SaveLine(51621))
						{
							int index = coverStart + currentName[i].activeMessage + j;
							rootUri[index] = (byte)(PaneManagerContextEditor.SaveLine(51613) + rootUri[index] * maskRow[maskOffset + j] >> PaneManagerContextEditor.SaveLine(51617));
						}
					}
				}
			}
		}

		/// <summary>
		/// Starts a new row by clearing the span list.
		/// </summary>
		internal void ReplaceTextFile(int y)
		{
			lastX = PaneManagerContextEditor.SaveLine(51633);
			spanCount = PaneManagerContextEditor.SaveLine(51637);
			currentY = y;
		}

		internal int HidePartition
		{
			get
			{
				return currentY;
			}
		}

		internal int DetachStore()
		{
			return spanCount;
		}
	}
}
