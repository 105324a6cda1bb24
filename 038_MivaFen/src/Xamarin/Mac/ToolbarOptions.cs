/*
 * Manages a growable table of slot records in a FileStream's firstPropStore list, with
 * previousNames as its count and currentValues as the active index. DisposeMenuItem closes the
 * active slot, claims the next slot whose state converts to 0, and fills that slot from a 19-byte
 * header. PublishIcon and InsertResource put the active slot into the lockHandle state.
 * OrderBuilder then hands out those slots' views one at a time, and OrderServer releases a slot by
 * its view.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class ToolbarOptions
	{
		/// <summary>
		/// Slot state: DisposeMenuItem sets firstValues when it claims the slot, lockHandle makes
		/// the slot available to OrderBuilder, OrderBuilder then sets nextPath, and OrderServer
		/// sets childManager. A value converting to 0 is treated as free.
		/// </summary>
		internal ConfigToken previousFilter;

		internal uint firstValues;

		/// <summary>
		/// Read from the header; uint.MaxValue forces parentPropStore on and makes urlPosition the
		/// size passed to ViewInfo.FreePane.
		/// </summary>
		internal uint lockHandle;

		internal uint nextPath;

		internal uint childManager;

		internal uint variableDisposed;

		internal ushort urlPosition;

		internal bool parentPropStore;

		/// <summary>
		/// Extra offset added in SplitVector; reset to 0 each time a slot is claimed.
		/// </summary>
		internal int valuesAvailable;

		/// <summary>
		/// Header byte; only its bit with value 4 is passed on to ViewInfo.SearchDeployment.
		/// </summary>
		internal byte lineCache;

		internal ViewInfo syncObjectPosition;

		internal static int DisposeMenuItem(FileStream previousFilter, SymbolInvoker firstValues, byte[] lockHandle, int nextPath)
		{
			ToolbarOptions toolbarOptions = previousFilter.firstPropStore[previousFilter.currentValues];
			// A previous slot with a nonzero firstValues that is still in the firstValues state,
			// or free, is moved to lockHandle so OrderBuilder can return it.
			if (toolbarOptions.firstValues > 0u && (toolbarOptions.previousFilter == ConfigToken.firstValues || (int)toolbarOptions.previousFilter == 0))
			{
				toolbarOptions.previousFilter = ConfigToken.lockHandle;
			}
			// Scan forward for a slot whose state converts to 0; reaching previousNames raises the
			// count by one and appends one fresh slot, and the scan continues at that index.
			int num = previousFilter.currentValues;
			while ((int)previousFilter.firstPropStore[num].previousFilter != 0)
			{
				num++;
				if (num >= previousFilter.previousNames)
				{
					previousFilter.previousNames = num + 1;
					for (int i = num; i < previousFilter.previousNames; i++)
					{
						previousFilter.firstPropStore.Add(new ToolbarOptions());
						previousFilter.firstPropStore[i].previousFilter = ConfigToken.previousFilter;
						previousFilter.firstPropStore[i].firstValues = 0u;
						previousFilter.firstPropStore[i].syncObjectPosition = null;
					}
				}
			}
			toolbarOptions = previousFilter.firstPropStore[num];
			previousFilter.currentValues = num;
			toolbarOptions.previousFilter = ConfigToken.firstValues;
			toolbarOptions.firstValues = firstValues.lockHandle;
			// The header is four 4-byte values at offsets 0, 4, 8 and 12, one byte at 16 and a
			// 16-bit value at 17, which is 19 bytes, so a shorter firstValues.nextPath throws
			// before any read.
			if (firstValues.nextPath < 19u)
			{
				throw new DirectoryProvider(string.Format(MemoryContext.AttachToolbar(519730), firstValues.previousFilter));
			}
			toolbarOptions.nextPath = (uint)ComponentConverter.AttachToolbar(lockHandle, nextPath);
			toolbarOptions.lockHandle = (uint)ComponentConverter.AttachToolbar(lockHandle, nextPath + 4);
			toolbarOptions.childManager = (uint)ComponentConverter.AttachToolbar(lockHandle, nextPath + 8);
			toolbarOptions.variableDisposed = (uint)ComponentConverter.AttachToolbar(lockHandle, nextPath + 12);
			toolbarOptions.lineCache = lockHandle[nextPath + 16];
			short num2 = (short)ComponentConverter.IncreaseTreeNode(lockHandle, nextPath + 17);
			// Example: 0x8005 sets parentPropStore and gives urlPosition 5; 0x0005 clears both.
			if ((num2 & 0x8000) != 0)
			{
				toolbarOptions.parentPropStore = true;
				toolbarOptions.urlPosition = (ushort)(num2 & 0x7FFF);
			}
			else
			{
				toolbarOptions.parentPropStore = false;
				toolbarOptions.urlPosition = 0;
			}
			if (toolbarOptions.lockHandle == uint.MaxValue && !toolbarOptions.parentPropStore)
			{
				toolbarOptions.parentPropStore = true;
			}
			toolbarOptions.valuesAvailable = 0;
			if (toolbarOptions.lockHandle == uint.MaxValue)
			{
				toolbarOptions.syncObjectPosition = ViewInfo.FreePane(previousFilter, (int)toolbarOptions.nextPath, toolbarOptions.urlPosition);
			}
			else
			{
				toolbarOptions.syncObjectPosition = ViewInfo.FreePane(previousFilter, (int)toolbarOptions.nextPath, (int)toolbarOptions.lockHandle);
			}
			ViewInfo.SearchDeployment(toolbarOptions.syncObjectPosition, toolbarOptions.lineCache & 4);
			return 0;
		}

		internal static int ProcessBookmark(FileStream previousFilter, SymbolInvoker firstValues, byte[] lockHandle, int nextPath)
		{
			return 0;
		}

		/// <summary>
		/// If entries remain between childVersion and lockInitialized and the current one has all
		/// low 32 bits set in nextPath, it gets the remaining length variableDisposed -
		/// childManager, is parsed at offset childManager, and both cursors advance. For example,
		/// 100 - 40 gives a length of 60 and moves childManager to 100.
		/// </summary>
		internal static int PublishIcon(FileStream previousFilter)
		{
			if (previousFilter.childVersion != previousFilter.lockInitialized)
			{
				SymbolInvoker symbolInvoker = previousFilter.syncObjectPosition[previousFilter.childVersion];
				if ((symbolInvoker.nextPath & 0xFFFFFFFFu) == uint.MaxValue)
				{
					symbolInvoker.nextPath = previousFilter.variableDisposed - previousFilter.childManager;
					SymbolInvoker.DisposeMenuItem(previousFilter, symbolInvoker, previousFilter.lockHandle, (int)previousFilter.childManager);
					previousFilter.childManager += symbolInvoker.nextPath;
					previousFilter.childVersion++;
				}
			}
			previousFilter.firstPropStore[previousFilter.currentValues].previousFilter = ConfigToken.lockHandle;
			return 0;
		}

		/// <summary>
		/// Finishes the active slot through PublishIcon and always returns 0.
		/// </summary>
		internal static int InsertResource(FileStream previousFilter, SymbolInvoker firstValues, byte[] lockHandle, int nextPath)
		{
			uint num = previousFilter.firstPropStore[previousFilter.currentValues].firstValues;
			uint num2 = firstValues.lockHandle;
			PublishIcon(previousFilter);
			return 0;
		}

		/// <summary>
		/// With parentPropStore set, the required end is childManager + lockHandle.firstValues +
		/// valuesAvailable, for example 10 + 20 + 0 = 30. If the view's firstValues is below that,
		/// DeleteNetwork is called with 30 before InsertNetwork writes at childManager +
		/// valuesAvailable.
		/// </summary>
		internal static int SplitVector(FileStream previousFilter, ToolbarOptions firstValues, ViewInfo lockHandle, int nextPath, int childManager, VectorContext variableDisposed)
		{
			if (firstValues.parentPropStore)
			{
				int num = childManager + lockHandle.firstValues + firstValues.valuesAvailable;
				if (firstValues.syncObjectPosition.firstValues < num)
				{
					ViewInfo view = ViewInfo.DeleteNetwork(previousFilter, firstValues.syncObjectPosition, firstValues.syncObjectPosition.previousFilter, num);
				}
			}
			int num2 = ViewInfo.InsertNetwork(previousFilter, firstValues.syncObjectPosition, lockHandle, nextPath, childManager + firstValues.valuesAvailable, variableDisposed);
			return 0;
		}

		/// <summary>
		/// Returns the view of the lowest-index slot in the lockHandle state and moves that slot to
		/// nextPath, so repeated calls return each such slot once; returns null when none is left.
		/// </summary>
		internal static ViewInfo OrderBuilder(FileStream previousFilter)
		{
			for (int i = 0; i < previousFilter.previousNames; i++)
			{
				if (previousFilter.firstPropStore[i].previousFilter == ConfigToken.lockHandle)
				{
					previousFilter.firstPropStore[i].previousFilter = ConfigToken.nextPath;
					return previousFilter.firstPropStore[i].syncObjectPosition;
				}
			}
			return null;
		}

		/// <summary>
		/// Matches the slot by view reference, drops the view and sets the childManager state;
		/// returns 0 when found and 1 otherwise.
		/// </summary>
		internal static int OrderServer(FileStream previousFilter, ViewInfo firstValues)
		{
			for (int i = 0; i < previousFilter.previousNames; i++)
			{
				if (ReferenceEquals(previousFilter.firstPropStore[i].syncObjectPosition, firstValues))
				{
					previousFilter.firstPropStore[i].syncObjectPosition = null;
					previousFilter.firstPropStore[i].previousFilter = ConfigToken.childManager;
					return 0;
				}
			}
			return 1;
		}
	}
}
