/*
 * Holds the mutable state for a lookup pass over a ClientManager: flags, the current
 * nextFont/rootLog pair, a nesting budget and two TeltanexDesigner helpers. The helpers are reset
 * whenever relevant state changes. AttachMenuItem runs a nested lookup through the registered
 * DirectoryLayout, which swaps nextFont and rootLog for the nested call and restores them
 * afterwards. ReplaceStream and ReplaceServer decide whether a ContextSerializer entry passes a
 * flag mask. HideStub, CloneDisk and CopyCommand rewrite the current entry's flags before
 * forwarding its index to the ClientManager.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono;

internal class DiskQueue
{
	internal class DirectoryLayout
	{
		private readonly ImageAttribute activeUserData;

		internal DirectoryLayout(ImageAttribute activeUserData)
		{
			this.activeUserData = activeUserData;
		}

		/// <summary>
		/// Saves nextFont and rootLog, points them at the nested index and the view's value, and
		/// runs the view. It then restores both so the outer pass resumes where it was.
		/// </summary>
		internal virtual bool EditComponent(DiskQueue activeUserData, int generatorHandle)
		{
			ViewInvoker viewInvoker = this.activeUserData.FormatActivity(generatorHandle);
			int syncObjectCount = activeUserData.rootLog;
			int lockInstance = activeUserData.nextFont;
			activeUserData.PublishAssistant(generatorHandle);
			activeUserData.SplitAssembly(viewInvoker.SearchTemplate.ClearRegistry());
			bool result = viewInvoker.ClearPlugin(activeUserData);
			// Restoring through SplitAssembly also re-runs SelectProject, so both helpers are
			// reset again for the outer rootLog.
			activeUserData.PublishAssistant(lockInstance);
			activeUserData.SplitAssembly(syncObjectCount);
			return result;
		}
	}

	/// <summary>
	/// Remaining nesting depth for AttachMenuItem. It starts at 64, and each active nested call
	/// holds one unit.
	/// </summary>
	private int handlerSet = 64;

	private bool dataInitialized = true;

	private bool lastFont = true;

	private readonly ClientManager activeUserData;

	private readonly OtfFont generatorHandle;

	private readonly ConditionContext filterList;

	private readonly PluginInfo optionsToken;

	private readonly bool uriMap;

	private readonly TeltanexDesigner rootVersion;

	private readonly TeltanexDesigner syncObjectCount;

	private int lineCollection;

	private int lastVariable;

	private bool syncObjectSet;

	private readonly int handlerInstance;

	private DirectoryLayout nextQuery;

	private int pathID;

	private int nextFont;

	private int rootLog;

	private bool versionInstance;

	private readonly int lockInstance;

	internal ClientManager OpenIcon => activeUserData;

	internal OtfFont FreeStore => generatorHandle;

	internal PluginInfo EditXmlFile => optionsToken;

	internal TeltanexDesigner HideSymbol => rootVersion;

	internal TeltanexDesigner ExitEditor => syncObjectCount;

	internal int SortDomain
	{
		get
		{
			return lineCollection;
		}
		set
		{
			lineCollection = value;
		}
	}

	internal int ConnectAddin
	{
		get
		{
			return lastVariable;
		}
		set
		{
			lastVariable = value;
		}
	}

	internal int LoadConnection => pathID;

	internal int DisableStream => rootLog;

	internal bool FormatAssembly
	{
		get
		{
			return dataInitialized;
		}
		set
		{
			dataInitialized = value;
		}
	}

	internal bool ClearAssistant
	{
		get
		{
			return lastFont;
		}
		set
		{
			lastFont = value;
		}
	}

	internal bool ReplaceTextFile => versionInstance;

	internal int BatchBuildEditor => lockInstance;

	internal bool InsertDrive
	{
		get
		{
			return syncObjectSet;
		}
		set
		{
			syncObjectSet = value;
		}
	}

	/// <summary>
	/// The font's SortDomain context and the client's current PluginInfo are captured once here,
	/// and uriMap caches the context's FormatDevice flag. UncheckFile reads FormatDevice live
	/// instead of using this cache.
	/// </summary>
	public DiskQueue(int activeUserData, OtfFont generatorHandle, ClientManager filterList, ImageAttribute optionsToken)
	{
		lockInstance = activeUserData;
		this.generatorHandle = generatorHandle;
		this.activeUserData = filterList;
		this.filterList = generatorHandle.SortDomain;
		this.optionsToken = filterList.InsertDrive.generatorHandle;
		uriMap = this.filterList.FormatDevice;
		rootVersion = new TeltanexDesigner();
		syncObjectCount = new TeltanexDesigner();
		rootLog = 0;
		dataInitialized = true;
		lastFont = true;
		versionInstance = false;
		pathID = 1;
		nextFont = -1;
		handlerInstance = -1;
		lineCollection = -1;
		lastVariable = 0;
		SelectProject();
	}

	/// <summary>
	/// Resets both TeltanexDesigner helpers against this queue: rootVersion without takePriority,
	/// syncObjectCount with it.
	/// </summary>
	private void SelectProject()
	{
		rootVersion.ClearBitmap(this, takePriority: false);
		syncObjectCount.ClearBitmap(this, takePriority: true);
	}

	/// <summary>
	/// Sets pathID and returns lineCollection and lastVariable to -1 and 0, the constructor's
	/// values. The helpers are reset only when generatorHandle is true.
	/// </summary>
	internal void BatchBuildStub(int activeUserData, bool generatorHandle)
	{
		pathID = activeUserData;
		lineCollection = -1;
		lastVariable = 0;
		if (generatorHandle)
		{
			SelectProject();
		}
	}

	/// <summary>
	/// CopyPath, JoinBookmark and EditFile share one pattern: store a single flag, and reset the
	/// helpers only when asked.
	/// </summary>
	internal void CopyPath(bool activeUserData, bool generatorHandle)
	{
		lastFont = activeUserData;
		if (generatorHandle)
		{
			SelectProject();
		}
	}

	internal void JoinBookmark(bool activeUserData, bool generatorHandle)
	{
		dataInitialized = activeUserData;
		if (generatorHandle)
		{
			SelectProject();
		}
	}

	internal void EditFile(bool activeUserData, bool generatorHandle)
	{
		versionInstance = activeUserData;
		if (generatorHandle)
		{
			SelectProject();
		}
	}

	internal void PrintRegistry(DirectoryLayout activeUserData)
	{
		nextQuery = activeUserData;
	}

	internal void PublishAssistant(int activeUserData)
	{
		nextFont = activeUserData;
	}

	/// <summary>
	/// Changing rootLog resets the helpers, unlike PublishAssistant, which only records nextFont.
	/// </summary>
	internal void SplitAssembly(int activeUserData)
	{
		rootLog = activeUserData;
		SelectProject();
	}

	internal bool AttachMenuItem(int activeUserData)
	{
		// Fails and sets the client's SortDomain flag when the depth is exhausted, no layout is
		// registered, or the client's counter was already zero or below. That counter is
		// decremented only when the first two checks pass.
		if (handlerSet == 0 || nextQuery == null || this.activeUserData.generatorHandle-- <= 0)
		{
			this.activeUserData.SortDomain = true;
			return false;
		}
		// The depth is held around the nested call. For example, at handlerSet = 1 one more
		// nesting runs, and any call made inside it fails.
		handlerSet--;
		bool result = nextQuery.EditComponent(this, activeUserData);
		handlerSet++;
		return result;
	}

	internal bool ReplaceStream(ContextSerializer activeUserData, int generatorHandle)
	{
		short num = activeUserData.OpenXmlFile;
		// Rejects the entry when it shares any of the bit values 2, 4 or 8 with the mask. For
		// example, OpenXmlFile 0x12 with mask 0x02 fails; with mask 0x01 it passes and, having no
		// bit 8, returns true.
		if ((num & generatorHandle & 0xE) != 0)
		{
			return false;
		}
		// Entries with bit 8 go on to ReplaceServer, with the entry's flags as generatorHandle and
		// the mask as filterList.
		if ((num & 8) != 0)
		{
			return ReplaceServer(activeUserData.IncreaseCommand, num, generatorHandle);
		}
		return true;
	}

	/// <summary>
	/// When the mask has bit 0x10, the test is delegated to the set chosen by the mask's upper 16
	/// bits. Otherwise it passes when the mask's 0xFF00 byte is zero or equals the entry's. For
	/// example, mask 0x0300 accepts flags 0x0308 but not 0x0408.
	/// </summary>
	internal bool ReplaceServer(int activeUserData, int generatorHandle, int filterList)
	{
		if ((filterList & 0x10) != 0)
		{
			return this.filterList.UnregisterPane.IncreaseToolbar[filterList >> 16].FormatConnection(activeUserData);
		}
		return (filterList & 0xFF00) == 0 || (filterList & 0xFF00) == (generatorHandle & 0xFF00);
	}

	internal void HideStub(int activeUserData)
	{
		UncheckFile(activeUserData, 0, visible: false, move: false);
		this.activeUserData.OpenAspect(activeUserData);
	}

	internal void CloneDisk(int activeUserData, int generatorHandle)
	{
		UncheckFile(activeUserData, generatorHandle, visible: true, move: false);
		this.activeUserData.OpenAspect(activeUserData);
	}

	/// <summary>
	/// Rewrites the flags of the ClientManager's current entry. Bit 0x10 is always set; visible
	/// sets 0x20 and clears 0x40, and move sets 0x40.
	/// </summary>
	private void UncheckFile(int activeUserData, int generatorHandle, bool visible, bool move)
	{
		ContextSerializer contextSerializer = this.activeUserData.NavigateDomain();
		if (handlerInstance != -1)
		{
			contextSerializer.OpenIcon = (byte)handlerInstance;
		}
		short num = contextSerializer.OpenXmlFile;
		num |= 0x10;
		if (visible)
		{
			num |= 0x20;
			num &= -65;
		}
		if (move)
		{
			num |= 0x40;
		}
		// When a class value is supplied, num is masked to 112 (0x70), keeping only bits 0x10,
		// 0x20 and 0x40, and the class bits are ORed in. For example, num 0x1B with visible and
		// generatorHandle 0x0200 gives 0x0230.
		if (filterList.FormatDevice)
		{
			num &= 112;
			contextSerializer.OpenXmlFile = (short)((uint)num | (uint)filterList.RebuildSymbol(activeUserData));
		}
		else if (generatorHandle != 0)
		{
			num &= 112;
			contextSerializer.OpenXmlFile = (short)(num | generatorHandle);
		}
		else
		{
			contextSerializer.OpenXmlFile = num;
		}
	}

	/// <summary>
	/// Performs the same flag rewrite with bit 0x40 set, but hands the index to DisposeSelection
	/// rather than OpenAspect.
	/// </summary>
	internal void CopyCommand(int activeUserData, int generatorHandle)
	{
		UncheckFile(activeUserData, generatorHandle, visible: false, move: true);
		this.activeUserData.DisposeSelection(activeUserData);
	}
}
