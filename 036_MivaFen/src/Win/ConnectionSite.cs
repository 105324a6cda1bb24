/*
 * Configures a ViewSet subclass. The constructor sets inherited flags. GenerateDialog and
 * RemoveNetwork register entries in ordered stages on a PartitionProvider's ReduceGroup.
 * PrintOptions and ShowActivity handle a few code values themselves and pass the rest to
 * PageTable. ToggleOptions packs two bytes into each processed OutlineDesigner, and the static
 * predicates and the WindowStack comparer read them back later.
 */
namespace MivaFen.Win
{
	internal class ConnectionSite : ViewSet
	{
		/// <summary>
		/// These are small integer indices. ExitAction passes nextColor, filterInitialized and
		/// timerHeader to NodeContext.DisconnectMemory to build part of its mask.
		/// </summary>
		internal const int addressAvailable = 0;
		internal const int dataHeader = 1;
		internal const int urlHeader = 2;
		internal const int childKeywords = 3;
		internal const int previousContainer = 4;
		internal const int syncObjectCollection = 5;
		internal const int userDataPosition = 6;
		internal const int queryList = 7;
		internal const int addressInstance = 8;
		internal const int firstUrl = 9;
		internal const int nextColor = 10;
		internal const int queryHeader = 11;
		internal const int uriPosition = 12;
		internal const int wrapperCollection = 13;
		internal const int activeFont = 14;
		internal const int filterInitialized = 15;
		internal const int timerHeader = 16;
		internal const int activeLock = 17;
		/// <summary>
		/// versionID equals 11, the same value as queryHeader, so either name gives the same int.
		/// </summary>
		internal const int versionID = 11;

		//
		// [M] Konstruktorer.
		//

		/// <summary>
		/// [M] Konstruktor.
		/// </summary>
		internal ConnectionSite()
		{
			// These flags are inherited from ViewSet. previousNode and pathSet are the only ones
			// this constructor sets to false.
			handlerHandle = true;
			wrapperMap = true;
			rootUrl = true;
			urlHandle = true;
			previousNode = false;
			handlerInstance = true;
			nameHandle = true;
			pathSet = false;
			lockEnabled = true;
			// wrapperCount and lastPath take fixed values from DiskManager and AddinResolver and
			// do not depend on any argument.
			wrapperCount = DiskManager.propStoreHeader;
			lastPath = AddinResolver.lastFont;
		}

		/// <summary>
		/// Each entry pairs a value built by ToolboxEditor.DisconnectMemory from four codes with a
		/// MethodInfo flag mask. GenerateDialog registers the first eleven and the last six in
		/// separate stages, so inserting an entry before index 11 moves a later entry into the
		/// other stage.
		/// </summary>
		internal static ViewContext[] valuesEnabled = new ViewContext[]
			{
				new ViewContext(ToolboxEditor.DisconnectMemory(110, 117, 107, 116), MethodInfo.lastPath | MethodInfo.propStoreHeader | MethodInfo.handlerHandle | MethodInfo.nameHandle), // [E] nukt
				new ViewContext(ToolboxEditor.DisconnectMemory(97, 107, 104, 110), MethodInfo.lastPath | MethodInfo.propStoreHeader | MethodInfo.handlerHandle | MethodInfo.nameHandle), // [E] akhn
				new ViewContext(ToolboxEditor.DisconnectMemory(114, 112, 104, 102), MethodInfo.propStoreHeader | MethodInfo.handlerHandle | MethodInfo.nameHandle), // [E] rphf
				new ViewContext(ToolboxEditor.DisconnectMemory(114, 107, 114, 102), MethodInfo.lastPath | MethodInfo.propStoreHeader | MethodInfo.handlerHandle | MethodInfo.nameHandle), // [E] rkrf
				new ViewContext(ToolboxEditor.DisconnectMemory(112, 114, 101, 102), MethodInfo.propStoreHeader | MethodInfo.handlerHandle | MethodInfo.nameHandle), // [E] pref
				new ViewContext(ToolboxEditor.DisconnectMemory(98, 108, 119, 102), MethodInfo.propStoreHeader | MethodInfo.handlerHandle | MethodInfo.nameHandle), // [E] blwf
				new ViewContext(ToolboxEditor.DisconnectMemory(97, 98, 118, 102), MethodInfo.propStoreHeader | MethodInfo.handlerHandle | MethodInfo.nameHandle), // [E] abvf
				new ViewContext(ToolboxEditor.DisconnectMemory(104, 97, 108, 102), MethodInfo.propStoreHeader | MethodInfo.handlerHandle | MethodInfo.nameHandle), // [E] half
				new ViewContext(ToolboxEditor.DisconnectMemory(112, 115, 116, 102), MethodInfo.propStoreHeader | MethodInfo.handlerHandle | MethodInfo.nameHandle), // [E] pstf
				new ViewContext(ToolboxEditor.DisconnectMemory(118, 97, 116, 117), MethodInfo.lastPath | MethodInfo.propStoreHeader | MethodInfo.handlerHandle | MethodInfo.nameHandle), // [E] vatu
				new ViewContext(ToolboxEditor.DisconnectMemory(99, 106, 99, 116), MethodInfo.lastPath | MethodInfo.propStoreHeader | MethodInfo.handlerHandle | MethodInfo.nameHandle), // [E] cjct
				new ViewContext(ToolboxEditor.DisconnectMemory(105, 110, 105, 116), MethodInfo.propStoreHeader | MethodInfo.handlerHandle | MethodInfo.nameHandle), // [E] init
				new ViewContext(ToolboxEditor.DisconnectMemory(112, 114, 101, 115), MethodInfo.lastPath | MethodInfo.propStoreHeader | MethodInfo.handlerHandle | MethodInfo.nameHandle), // [E] pres
				new ViewContext(ToolboxEditor.DisconnectMemory(97, 98, 118, 115), MethodInfo.lastPath | MethodInfo.propStoreHeader | MethodInfo.handlerHandle | MethodInfo.nameHandle), // [E] abvs
				new ViewContext(ToolboxEditor.DisconnectMemory(98, 108, 119, 115), MethodInfo.lastPath | MethodInfo.propStoreHeader | MethodInfo.handlerHandle | MethodInfo.nameHandle), // [E] blws
				new ViewContext(ToolboxEditor.DisconnectMemory(112, 115, 116, 115), MethodInfo.lastPath | MethodInfo.propStoreHeader | MethodInfo.handlerHandle | MethodInfo.nameHandle), // [E] psts
				new ViewContext(ToolboxEditor.DisconnectMemory(104, 97, 108, 110), MethodInfo.lastPath | MethodInfo.propStoreHeader | MethodInfo.handlerHandle | MethodInfo.nameHandle) // [E] haln
			};

		internal override void GenerateDialog(PartitionProvider lastFont)
		{
			// The ToolboxHelper stage is connected first and receives the two entries added
			// directly through OrderEditor, before any table entry.
			lastFont.ReduceGroup.ConnectMemory(new ToolboxHelper());

			lastFont.ReduceGroup.OrderEditor(ToolboxEditor.DisconnectMemory(108, 111, 99, 108), MethodInfo.nameHandle, 1);
			lastFont.ReduceGroup.OrderEditor(ToolboxEditor.DisconnectMemory(99, 99, 109, 112), MethodInfo.nameHandle, 1);
			// i is declared outside both loops so that the second loop resumes at index 11, where
			// the first one stops.
			int i = 0;
			lastFont.ReduceGroup.ConnectMemory(new PathLoader());
			// Entries 0 to 10 come after the PathLoader stage. Each of them is followed by
			// ConnectMemory(null), which the second loop never calls.
			for (; i < 11; i++)
			{
				lastFont.ReduceGroup.AllocatePartition(valuesEnabled[i].RegisterClient, valuesEnabled[i].OrderDockingPane, 1);
				lastFont.ReduceGroup.ConnectMemory(null);
			}
			// Entries 11 to 16 all follow a single AssistantSite stage, with no ConnectMemory call
			// between them.
			lastFont.ReduceGroup.ConnectMemory(new AssistantSite());
			for (; i < valuesEnabled.Length; i++)
			{
				lastFont.ReduceGroup.AllocatePartition(valuesEnabled[i].RegisterClient, valuesEnabled[i].OrderDockingPane, 1);
			}
		}

		internal override void RemoveNetwork(PartitionProvider lastFont)
		{
			// One entry is added through IncreaseSelection, and then an ActivityList stage is
			// connected after it.
			lastFont.ReduceGroup.IncreaseSelection(ToolboxEditor.DisconnectMemory(108, 105, 103, 97));
			lastFont.ReduceGroup.ConnectMemory(new ViewSet.ActivityList());
		}

		/// <summary>
		/// [M] Hämta Ny ConnectionInfo.
		/// </summary>
		internal override object EnableDevice(ControlType lastFont)
		{
			return new ConnectionInfo(lastFont);
		}

		internal override void ExtractBookmark(ControlType lastFont, ConfigCollection lastPath, MivaFen.Graphics.Fonts.Otf.OtfFont wrapperCount)
		{
			var registryData = lastFont.ListComponent;

			ListControl(lastFont, lastPath, wrapperCount);
		}

		internal override bool PrintOptions(ViewManager lastFont, int lastPath, out int wrapperCount, out int propStoreHeader)
		{
			// Both outputs are zeroed first, so the early false return still assigns them, as C#
			// requires for out parameters.
			wrapperCount = propStoreHeader = 0;

			// These four values always report false with zero outputs and skip PageTable. Every
			// other value is decided by PageTable.IncreaseSelection.
			switch (lastPath)
			{
				case 2353:
				case 2524:
				case 2525:
				case 2964:
					return false;
			}

			return PageTable.IncreaseSelection(lastFont, lastPath, out wrapperCount, out propStoreHeader);
		}

		internal override bool ShowActivity(ViewManager lastFont, int lastPath, int wrapperCount, out int propStoreHeader)
		{
			propStoreHeader = 0;

			// If ConnectionOptions.ReplaceStream accepts what PageTable.FindComponent gives for
			// the first value, the pair is never combined, whatever the second value is.
			if (ConnectionOptions.ReplaceStream(PageTable.FindComponent(lastPath)))
			{
				return false;
			}

			// This pair is checked before the table lookup, so it wins over any PageTable entry.
			// For example, 2479 then 2492 yields 2527 and true.
			if (lastPath == 2479 && wrapperCount == 2492) // [E] Ya + Nukta -> Yya.
			{
				propStoreHeader = 2527;
				return true;
			}

			return PageTable.ConnectMemory(lastFont, lastPath, wrapperCount, out propStoreHeader);
		}

		internal override void ToggleOptions(ControlType lastFont, ConfigCollection lastPath, MivaFen.Graphics.Fonts.Otf.OtfFont wrapperCount)
		{
			// Only the first SortControl items of AttachStream are packed. Items past that count
			// keep whatever bytes they already held.
			int propStoreHeader = lastPath.SortControl;
			var target = lastPath.AttachStream;

			for (int i = 0; i < propStoreHeader; i++)
			{
				LoadResource(target[i]);
			}
		}

		/// <summary>
		/// [M] Gör ett sorterbart index av Active-/Position Informationen.
		/// </summary>
		private void LoadResource(OutlineDesigner lastFont)
		{
			// IncreasePage returns a packed int, and the byte casts drop every bit above 15. For
			// example, 0x0305 stores 5 in UpdateTemplate and 3 in FindSolution.
			int handlerHandle = BookmarkTable.IncreasePage(lastFont.AllocatePartition);
			lastFont.UpdateTemplate = (byte)(handlerHandle & 0xFF); // [E] Aktiv.
			lastFont.FindSolution = (byte)(handlerHandle >> 8); // [E] Position.
		}

		internal static bool UnregisterOutline(OutlineDesigner lastFont, int lastPath)
		{
			// When ChangeMenu is true the item matches nothing. Otherwise the stored
			// UpdateTemplate byte is mapped through NodeContext.SelectSolution to a mask, and the
			// result is true if that mask shares any bit with lastPath.
			if (lastFont.ChangeMenu())
			{
				return false;
			}

			return (NodeContext.SelectSolution(lastFont.UpdateTemplate) & lastPath) != 0;
		}

		/// <summary>
		/// This is true when the item's mask overlaps the mask for index 6 or the mask for index 5.
		/// </summary>
		internal static bool FreeOptions(OutlineDesigner lastFont)
		{
			return UnregisterOutline(lastFont, NodeContext.DisconnectMemory(6)
				| NodeContext.DisconnectMemory(5));
		}

		internal static bool ExitAction(OutlineDesigner lastFont)
		{
			// The seven masks are ORed, so a match on any one of them is enough. Three come from
			// named constants (15, 16 and 10) and four from literal indices.
			return UnregisterOutline(lastFont, NodeContext.DisconnectMemory(1)
				| NodeContext.DisconnectMemory(18)
				| NodeContext.DisconnectMemory(filterInitialized)
				| NodeContext.DisconnectMemory(timerHeader)
				| NodeContext.DisconnectMemory(2)
				| NodeContext.DisconnectMemory(nextColor)
				| NodeContext.DisconnectMemory(11));
		}

		internal static bool JoinFile(OutlineDesigner lastFont)
		{
			// This tests the single mask for index 4, with the same ChangeMenu rule as the other
			// predicates.
			return UnregisterOutline(lastFont, NodeContext.DisconnectMemory(4));
		}

		/// <summary>
		/// Orders OutlineDesigner items by ascending FindSolution, the position byte that
		/// LoadResource stores. Equal positions compare as 0.
		/// </summary>
		internal class WindowStack : System.Collections.Generic.IComparer<OutlineDesigner>
		{
			#region IComparer<OutlineDesigner> Members

			public int Compare(OutlineDesigner x, OutlineDesigner y)
			{
				//
				// [N] To keep the list sorted we must return the correct
				//     value depending on the ordering.
				//
				byte posX = x.FindSolution;
				// Mixing byte and int makes no difference, since both compare numerically. For
				// example, positions 2 and 7 give -1, and 7 and 2 give 1.
				int posY = y.FindSolution;
				return posX > posY ? 1 : (posX < posY ? -1 : 0);
			}

			#endregion
		}
	}
}
