/*
 * Keeps a growable table of entries in DiskOptions.dataHeader, with logHeader marking the current
 * entry and sessionEnabled its capacity. EditSymbol picks a free slot and fills it from header
 * bytes, then creates the entry's ConnectionSite and initialises it. ReduceDialog and JoinEmulator
 * move on to the next SelectionService in the DiskOptions and reset the current entry's state.
 * CopyLine draws a ConnectionSite into an entry's region, first growing it when needed.
 * ReplaceTextFile and HidePartition search the whole table, by state or by reference, to return or
 * release a region.
 */
namespace MivaFen.Inspector
{
	internal class FileConverter
	{
		internal SolutionStack lineAvailable;
		internal uint managerInitialized;
		internal uint activeMessage;
		internal uint lastPropStore;
		internal uint childVariable;
		internal uint messageCollection;
		internal ushort activeManager;
		internal bool addressAvailable;
		internal int lockMap;
		internal byte rootUri;
		internal ConnectionSite currentName;
		/// <summary>
		/// Starts at the entry under logHeader and may reset its state first. It then scans forward
		/// while the slot's state field is above a threshold. When the index reaches the capacity,
		/// sessionEnabled doubles and fresh entries are appended. The chosen slot gets its fields
		/// from bytes of activeMessage read at offset lastPropStore.
		/// </summary>
		internal static int EditSymbol(DiskOptions lineAvailable, SelectionService managerInitialized, byte[] activeMessage, int lastPropStore)
		{
			FileConverter entry = lineAvailable.dataHeader[lineAvailable.logHeader];
			if ((byte)(entry.managerInitialized == 0u ? PaneManagerContextEditor.SaveLine(1866659) : (int)entry.lineAvailable == PaneManagerContextEditor.SaveLine(1866647) ? PaneManagerContextEditor.SaveLine(1866655) : (int)entry.lineAvailable == PaneManagerContextEditor.SaveLine(1866651) ? 1 : 0) != 0)
			{
				entry.lineAvailable = (SolutionStack)PaneManagerContextEditor.SaveLine(1866663);
			}
			int index = lineAvailable.logHeader;
			int i;
			// For example, if sessionEnabled is 8 when the bounds test fires, the shift makes it
			// 16, and the inner loop creates entries from the current index up to 15. Each new
			// entry gets a state, a managerInitialized value and a null currentName.
			while ((uint)(int)lineAvailable.dataHeader[index].lineAvailable > (uint)PaneManagerContextEditor.SaveLine(1866687))
			{
				index += PaneManagerContextEditor.SaveLine(1866667);
				if ((index < lineAvailable.sessionEnabled ? 1 : 0) == PaneManagerContextEditor.SaveLine(1866671))
				{
					lineAvailable.sessionEnabled <<= 1;
					i = index;
					for (; i < lineAvailable.sessionEnabled; i += PaneManagerContextEditor.SaveLine(1866683))
					{
						lineAvailable.dataHeader.Add(new FileConverter());
						lineAvailable.dataHeader[i].lineAvailable = (SolutionStack)PaneManagerContextEditor.SaveLine(1866675);
						lineAvailable.dataHeader[i].managerInitialized = (uint)PaneManagerContextEditor.SaveLine(1866679);
						lineAvailable.dataHeader[i].currentName = null;
					}
				}
			}
			// The slot found becomes the current entry, so later calls that read
			// dataHeader[logHeader] (ReduceDialog, JoinEmulator) act on it.
			entry = lineAvailable.dataHeader[index];
			lineAvailable.logHeader = index;
			entry.lineAvailable = (SolutionStack)PaneManagerContextEditor.SaveLine(1866691);
			entry.managerInitialized = managerInitialized.activeMessage;
			// The SelectionService's lastPropStore must reach a minimum before the fixed-offset
			// reads below. Otherwise a ResourceQueue is thrown, with the SelectionService's
			// lineAvailable in the message.
			if (managerInitialized.lastPropStore < (uint)PaneManagerContextEditor.SaveLine(1866695))
			{
				throw new ResourceQueue(string.Format(IconConverterContextEditor.NavigateXmlFile(553855), (object)managerInitialized.lineAvailable));
			}
			// Four integers are read through ServerList.NavigateXmlFile at offsets from
			// lastPropStore, followed by a single byte and a short of flags.
			entry.lastPropStore = (uint)ServerList.NavigateXmlFile(activeMessage, lastPropStore);
			entry.activeMessage = (uint)ServerList.NavigateXmlFile(activeMessage, lastPropStore + PaneManagerContextEditor.SaveLine(1866699));
			entry.childVariable = (uint)ServerList.NavigateXmlFile(activeMessage, lastPropStore + PaneManagerContextEditor.SaveLine(1866703));
			entry.messageCollection = (uint)ServerList.NavigateXmlFile(activeMessage, lastPropStore + PaneManagerContextEditor.SaveLine(1866707));
			entry.rootUri = activeMessage[lastPropStore + PaneManagerContextEditor.SaveLine(1866711)];
			short flags = (short)ServerList.SaveLine(activeMessage, lastPropStore + PaneManagerContextEditor.SaveLine(1866715));
			// When the masked flags exceed a constant, addressAvailable is set and activeManager
			// takes the masked flag bits; otherwise both get fixed defaults.
			if ((uint)(flags & PaneManagerContextEditor.SaveLine(1866719)) > (uint)PaneManagerContextEditor.SaveLine(1866723))
			{
				entry.addressAvailable = PaneManagerContextEditor.SaveLine(1866727) != 0;
				entry.activeManager = (ushort)(flags & PaneManagerContextEditor.SaveLine(1866731));
			}
			else
			{
				entry.addressAvailable = PaneManagerContextEditor.SaveLine(1866735) != 0;
				entry.activeManager = (ushort)PaneManagerContextEditor.SaveLine(1866739);
			}
			// The rule on activeMessage and addressAvailable can change addressAvailable again
			// after the flag branch.
			if ((byte)((int)entry.activeMessage != PaneManagerContextEditor.SaveLine(1866743) ? PaneManagerContextEditor.SaveLine(1866751) : (entry.addressAvailable ? 1 : 0) == PaneManagerContextEditor.SaveLine(1866747) ? 1 : 0) != 0)
			{
				entry.addressAvailable = PaneManagerContextEditor.SaveLine(1866755) != 0;
			}
			entry.lockMap = PaneManagerContextEditor.SaveLine(1866759);
			// When activeMessage equals the constant, activeManager is passed to
			// ConnectionSite.ReplaceComponent in its place, so the flag-derived value decides that
			// argument.
			if ((int)entry.activeMessage == PaneManagerContextEditor.SaveLine(1866763))
			{
				entry.currentName = ConnectionSite.ReplaceComponent(lineAvailable, (int)entry.lastPropStore, entry.activeManager);
			}
			else
			{
				entry.currentName = ConnectionSite.ReplaceComponent(lineAvailable, (int)entry.lastPropStore, (int)entry.activeMessage);
			}
			// The new region is initialised with a value taken from the masked rootUri byte.
			ConnectionSite.RemoveProcess(entry.currentName, entry.rootUri & PaneManagerContextEditor.SaveLine(1866767));
			return PaneManagerContextEditor.SaveLine(1866771);
		}
		/// <summary>
		/// Returns a SaveLine constant and reads none of its arguments.
		/// </summary>
		internal static int AttachNetwork(DiskOptions lineAvailable, SelectionService managerInitialized, byte[] activeMessage, int lastPropStore)
		{
			return PaneManagerContextEditor.SaveLine(1866775);
		}
		/// <summary>
		/// Handles the next SelectionService in currentName when the childAddress/categoryEnabled
		/// test passes. The item gets all remaining bytes, messageCollection minus childVariable,
		/// as its length. For example, with messageCollection 500 and childVariable 120 the length
		/// is 380, and childVariable then advances to 500. After that, childAddress moves on.
		/// </summary>
		internal static int ReduceDialog(DiskOptions lineAvailable)
		{
			if ((lineAvailable.childAddress == lineAvailable.categoryEnabled ? 1 : 0) == PaneManagerContextEditor.SaveLine(1866779))
			{
				SelectionService selection = lineAvailable.currentName[lineAvailable.childAddress];
				if (((int)selection.lastPropStore & PaneManagerContextEditor.SaveLine(1866783)) == PaneManagerContextEditor.SaveLine(1866787))
				{
					selection.lastPropStore = lineAvailable.messageCollection - lineAvailable.childVariable;
					int result = SelectionService.EditSymbol(lineAvailable, selection, lineAvailable.activeMessage, (int)lineAvailable.childVariable);
					lineAvailable.childVariable += selection.lastPropStore;
					lineAvailable.childAddress += PaneManagerContextEditor.SaveLine(1866791);
				}
			}
			// The current table entry's state is always rewritten, whether or not an item was
			// processed.
			lineAvailable.dataHeader[lineAvailable.logHeader].lineAvailable = (SolutionStack)PaneManagerContextEditor.SaveLine(1866795);
			return PaneManagerContextEditor.SaveLine(1866799);
		}
		/// <summary>
		/// Reads the current entry's managerInitialized and compares it with the SelectionService's
		/// activeMessage. Whatever the comparison gives, it passes on to ReduceDialog and returns a
		/// constant, ignoring ReduceDialog's result.
		/// </summary>
		internal static int JoinEmulator(DiskOptions lineAvailable, SelectionService managerInitialized, byte[] activeMessage, int lastPropStore)
		{
			uint segmentNumber = lineAvailable.dataHeader[lineAvailable.logHeader].managerInitialized;
			if ((managerInitialized.activeMessage == segmentNumber ? 1 : 0) == PaneManagerContextEditor.SaveLine(1866803))
			{
			}
			int result = ReduceDialog(lineAvailable);
			return PaneManagerContextEditor.SaveLine(1866807);
		}
		/// <summary>
		/// When the entry's addressAvailable flag is set, the region may first be grown to fit.
		/// Then ConnectionSite.EditConfig draws activeMessage into the entry's region at
		/// lastPropStore and childVariable shifted by lockMap, using messageCollection.
		/// </summary>
		internal static int CopyLine(DiskOptions lineAvailable, FileConverter managerInitialized, ConnectionSite activeMessage, int lastPropStore, int childVariable, AssemblyDesigner messageCollection)
		{
			if (managerInitialized.addressAvailable)
			{
				// For example, childVariable 10 plus a source managerInitialized of 20 plus
				// lockMap 0 gives 30. A region whose managerInitialized is 25 is then passed to
				// ConnectionSite.AttachDrive with its own lineAvailable and 30.
				int requiredHeight = childVariable + activeMessage.managerInitialized + managerInitialized.lockMap;
				if (managerInitialized.currentName.managerInitialized < requiredHeight)
				{
					ConnectionSite resized = ConnectionSite.AttachDrive(lineAvailable, managerInitialized.currentName, managerInitialized.currentName.lineAvailable, requiredHeight);
				}
			}
			int result = ConnectionSite.EditConfig(lineAvailable, managerInitialized.currentName, activeMessage, lastPropStore, childVariable + managerInitialized.lockMap, messageCollection);
			return PaneManagerContextEditor.SaveLine(1866811);
		}
		/// <summary>
		/// Returns the region of the first entry whose state matches a constant, and changes that
		/// entry's state so the next call won't return it again. Returns null when no entry in
		/// range matches.
		/// </summary>
		internal static ConnectionSite ReplaceTextFile(DiskOptions lineAvailable)
		{
			for (int i = PaneManagerContextEditor.SaveLine(1866815); i < lineAvailable.sessionEnabled; i += PaneManagerContextEditor.SaveLine(1866827))
			{
				if ((int)lineAvailable.dataHeader[i].lineAvailable == PaneManagerContextEditor.SaveLine(1866819))
				{
					lineAvailable.dataHeader[i].lineAvailable = (SolutionStack)PaneManagerContextEditor.SaveLine(1866823);
					return lineAvailable.dataHeader[i].currentName;
				}
			}
			return null;
		}
		/// <summary>
		/// Releases the entry holding this exact ConnectionSite: it clears the reference and sets
		/// the state. It returns one constant on success and another when nothing matches.
		/// </summary>
		internal static int HidePartition(DiskOptions lineAvailable, ConnectionSite managerInitialized)
		{
			for (int i = PaneManagerContextEditor.SaveLine(1866831); i < lineAvailable.sessionEnabled; i += PaneManagerContextEditor.SaveLine(1866843))
			{
				// The object casts force reference comparison, so two distinct ConnectionSite
				// objects never match, even if the type defines its own equality.
				if ((object)lineAvailable.dataHeader[i].currentName == (object)managerInitialized)
				{
					lineAvailable.dataHeader[i].currentName = null;
					lineAvailable.dataHeader[i].lineAvailable = (SolutionStack)PaneManagerContextEditor.SaveLine(1866835);
					return PaneManagerContextEditor.SaveLine(1866839);
				}
			}
			return PaneManagerContextEditor.SaveLine(1866847);
		}
	}
}
