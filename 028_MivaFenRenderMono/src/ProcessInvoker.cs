/*
 * Splits a polyline along a repeating list of lengths and hands the result out one vertex at a
 * time. IncreaseEmulator gathers points into fontList, and PublishToolbox finishes the list.
 * InsertStub and PublishCommand set the lengths and the start offset. AddIcon then walks the
 * polyline, returning 1 or 2 per vertex according to the parity of the current length entry.
 * dataCount holds the walk state.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class ProcessInvoker : ViewEditor
	{
		private const int parentData = 32;

		/// <summary>
		/// Length entries added in pairs by InsertStub; rootWindow counts them and childVariable
		/// holds their sum.
		/// </summary>
		private double[] messageInstance;
		private double childVariable;
		private uint rootWindow;
		/// <summary>
		/// activeVersion is the signed start offset, childContainer the current entry and
		/// urlDisposed the part of it already used.
		/// </summary>
		private double activeVersion;
		private double syncObjectID;
		private double urlDisposed;
		private uint childContainer;
		/// <summary>
		/// Length left on the current segment, from keywordsList to nameEnabled; lastFont is
		/// nameEnabled's index.
		/// </summary>
		private double syncObjectSet;
		private FormSettings keywordsList;
		private FormSettings nameEnabled;
		private PackageEditor fontList;
		/// <summary>
		/// Value from WindowSerializer.IncreaseEmulator; nonzero makes the walk continue from the
		/// last point back to the first.
		/// </summary>
		private int currentNames;
		private FormTable dataCount;
		private int lastFont;

		private enum FormTable
		{
			parentData,
			messageInstance,
			childVariable,
			rootWindow
		}

		internal ProcessInvoker()
		{
			messageInstance = new double[32];
			fontList = new PackageEditor();
			dataCount = FormTable.parentData;
			syncObjectID = 0.0;
		}

		internal void UnregisterBookmark()
		{
			childVariable = 0.0;
			rootWindow = 0u;
			urlDisposed = 0.0;
			childContainer = 0u;
		}

		/// <summary>
		/// Once 32 entries (16 pairs) are stored, further calls are ignored.
		/// </summary>
		internal void InsertStub(double parentData, double messageInstance)
		{
			if (rootWindow < 32)
			{
				childVariable += parentData + messageInstance;
				this.messageInstance[(int)rootWindow++] = parentData;
				this.messageInstance[(int)rootWindow++] = messageInstance;
			}
		}

		internal void PublishCommand(double parentData)
		{
			activeVersion = parentData;
			HideFile(System.Math.Abs(parentData));
		}

		/// <summary>
		/// Locates an offset in the repeating lengths. With lengths 3, 2 and offset 6: 6 &gt; 3
		/// leaves 3 at entry 1, 3 &gt; 2 leaves 1 and wraps to entry 0, and 1 ≤ 3 stops with
		/// urlDisposed 1. An offset equal to an entry stays in that entry.
		/// </summary>
		internal void HideFile(double parentData)
		{
			childContainer = 0u;
			urlDisposed = 0.0;
			while (parentData > 0.0)
			{
				if (parentData > messageInstance[childContainer])
				{
					parentData -= messageInstance[childContainer];
					childContainer++;
					urlDisposed = 0.0;
					if (childContainer >= rootWindow)
					{
						childContainer = 0u;
					}
				}
				else
				{
					urlDisposed = parentData;
					parentData = 0.0;
				}
			}
		}

		internal override void SelectReference()
		{
			dataCount = FormTable.parentData;
			fontList.parentData.Clear();
			currentNames = 0;
		}

		/// <summary>
		/// Commands accepted by WindowSerializer.CheckStream add a point via fontList.ShowDialog
		/// and those accepted by DeploySymbol via FindDirectory; any other command only records
		/// WindowSerializer.IncreaseEmulator's result.
		/// </summary>
		internal override void IncreaseEmulator(double parentData, double messageInstance, int childVariable)
		{
			dataCount = FormTable.parentData;
			if (WindowSerializer.CheckStream(childVariable))
			{
				fontList.ShowDialog(new FormSettings(parentData, messageInstance));
			}
			else if (WindowSerializer.DeploySymbol(childVariable))
			{
				fontList.FindDirectory(new FormSettings(parentData, messageInstance));
			}
			else
			{
				currentNames = WindowSerializer.IncreaseEmulator(childVariable);
			}
		}

		/// <summary>
		/// The finishing step runs only in the initial state, which this call leaves.
		/// </summary>
		internal override void PublishToolbox(int parentData)
		{
			if (dataCount == FormTable.parentData)
			{
				fontList.ReduceQueue(currentNames != 0);
				Search(fontList, syncObjectID, currentNames);
			}
			dataCount = FormTable.messageInstance;
			lastFont = 0;
		}

		/// <summary>
		/// Cuts messageInstance worth of length off the end, treating each entry's rootWindow as
		/// the length to the next entry. Whole trailing segments go first, then the new last point
		/// is interpolated. For example, previous (0,0) of length 10, last (10,0) and 4 left give
		/// factor 0.6 and a last point at (6,0). Fewer than two points clears the list.
		/// </summary>
		internal void Search(PackageEditor parentData, double messageInstance, int childVariable = 0)
		{
			if (messageInstance > 0.0 && parentData.parentData.Count > 1)
			{
				double length;
				for (int index = parentData.parentData.Count - 2; index > 0; index--)
				{
					length = parentData.parentData[index].rootWindow;
					if (length > messageInstance)
					{
						break;
					}
					parentData.parentData.RemoveAt(parentData.parentData.Count - 1);
					messageInstance -= length;
				}
				if (parentData.parentData.Count < 2)
				{
					parentData.parentData.Clear();
					return;
				}
				int last = parentData.parentData.Count - 1;
				FormSettings formSettings = parentData.parentData[last - 1];
				FormSettings formSettings2 = parentData.parentData[last];
				length = (formSettings.rootWindow - messageInstance) / formSettings.rootWindow;
				double y = formSettings.messageInstance + (formSettings2.messageInstance - formSettings.messageInstance) * length;
				double x = formSettings.childVariable + (formSettings2.childVariable - formSettings.childVariable) * length;
				formSettings2.messageInstance = y;
				formSettings2.childVariable = x;
				// When BuildBitmap returns false for the moved point, that point is removed.
				if (!formSettings.BuildBitmap(formSettings2))
				{
					parentData.parentData.RemoveAt(parentData.parentData.Count - 1);
				}
				parentData.ReduceQueue(childVariable != 0);
			}
		}

		/// <summary>
		/// Outputs the next vertex through the ref arguments with 1 or 2, or returns 0 when done.
		/// The first call finishes the list, outputs point 0 with 1 and, when activeVersion is not
		/// negative, resets the entry position from it. Fewer than two entries or points ends the
		/// walk.
		/// </summary>
		internal override int AddIcon(ref double parentData, ref double messageInstance)
		{
			int command = 1;
			while (!WindowSerializer.PrintSymbol(command))
			{
				switch (dataCount)
				{
				case FormTable.parentData:
				case FormTable.messageInstance:
					if (dataCount == FormTable.parentData)
					{
						PublishToolbox(0);
					}
					if (rootWindow < 2 || fontList.parentData.Count < 2)
					{
						command = 0;
						break;
					}
					dataCount = FormTable.childVariable;
					lastFont = 1;
					keywordsList = fontList.parentData[0];
					nameEnabled = fontList.parentData[1];
					syncObjectSet = keywordsList.rootWindow;
					parentData = keywordsList.messageInstance;
					messageInstance = keywordsList.childVariable;
					if (activeVersion >= 0.0)
					{
						HideFile(activeVersion);
					}
					return 1;
				case FormTable.childVariable:
				{
					// Odd entries yield 1 and even entries 2.
					double remaining = this.messageInstance[childContainer] - urlDisposed;
					int result = (((childContainer & 1) != 0) ? 1 : 2);
					// The entry ends inside the segment, so the output lies syncObjectSet before
					// the segment end. For example, segment (0,0)-(10,0) of length 10 with entries
					// 3 and 2: remaining 3, 7 left, point 10 - 10 * 7 / 10 = 3, returned as 2.
					if (syncObjectSet > remaining)
					{
						syncObjectSet -= remaining;
						childContainer++;
						if (childContainer >= rootWindow)
						{
							childContainer = 0u;
						}
						urlDisposed = 0.0;
						parentData = nameEnabled.messageInstance - (nameEnabled.messageInstance - keywordsList.messageInstance) * syncObjectSet / keywordsList.rootWindow;
						messageInstance = nameEnabled.childVariable - (nameEnabled.childVariable - keywordsList.childVariable) * syncObjectSet / keywordsList.rootWindow;
						return result;
					}
					urlDisposed += syncObjectSet;
					parentData = nameEnabled.messageInstance;
					messageInstance = nameEnabled.childVariable;
					lastFont++;
					keywordsList = nameEnabled;
					syncObjectSet = keywordsList.rootWindow;
					// For a closed path the last segment ends at point 0, and the walk stops once
					// lastFont passes Count.
					if (currentNames != 0)
					{
						if (lastFont > fontList.parentData.Count)
						{
							dataCount = FormTable.rootWindow;
							return result;
						}
						nameEnabled = ((lastFont < fontList.parentData.Count) ? fontList.parentData[lastFont] : fontList.parentData[0]);
						return result;
					}
					if (lastFont < fontList.parentData.Count)
					{
						nameEnabled = fontList.parentData[lastFont];
						return result;
					}
					dataCount = FormTable.rootWindow;
					return result;
				}
				case FormTable.rootWindow:
					command = 0;
					break;
				}
			}
			return 0;
		}
	}
}
