/*
 * Holds the cursor state for walking an ActivityScope's items against an OtfFont. The state is a
 * start position, a mask and several flags. Any change made through DisablePane, or through the
 * setters called with a true second argument, re-registers both DirectoryDesigners so they see the
 * new state. UncheckConnection and EditView test an item's flag bits against a mask to decide
 * whether it is skipped. RemoveDomain appends a new item with composed flags. SelectView runs
 * nested lookups through a DiskConverter with a depth budget.
 */
using System.Runtime.CompilerServices;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp;

internal class ConnectionLayout
{
	/// <summary>
	/// Resolves an index through an XmlFileSet into a LineToken and runs that token against a
	/// layout.
	/// </summary>
	internal class DiskConverter
	{
		private XmlFileSet versionID;

		internal DiskConverter(XmlFileSet versionID)
		{
			this.versionID = versionID;
		}

		internal virtual bool UnregisterClient(ConnectionLayout versionID, int lastData)
		{
			LineToken lineToken = this.versionID.HideRegistry(lastData);
			int uriInstance = versionID.uriInstance;
			int wrapperToken = versionID.wrapperToken;
			// The caller's position and wrapperToken are saved first and restored after
			// EnableClient, so the outer walk resumes where it was. Each DisablePane call also
			// re-registers the designers.
			versionID.BatchBuildDatabase(lastData);
			versionID.DisablePane(lineToken.HideRegistry.SelectDockingPane());
			bool result = lineToken.EnableClient(versionID);
			versionID.BatchBuildDatabase(wrapperToken);
			versionID.DisablePane(uriInstance);
			return result;
		}
	}

	private ActivityScope versionID;

	private OtfFont lastData;

	private ProjectCollection colorInitialized;

	private ActivatorStream reasonHeader;

	private bool currentData;

	private DirectoryDesigner pathInstance;

	private DirectoryDesigner firstOptions;

	private int userDataAvailable;

	private int childContainer;

	private bool variable;

	private int addressInitialized;

	private DiskConverter categoryCollection;

	private int childUri;

	private int wrapperToken;

	private int uriInstance;

	private bool activeNode;

	private int syncObjectInitialized;

	/// <summary>
	/// Depth budget for nested SelectView calls. It is lowered before each call and raised again
	/// after it returns.
	/// </summary>
	private int nextVersion = 64;

	private bool timerToken = true;

	private bool handlerCollection = true;

	internal ActivityScope CleanServer => versionID;

	internal OtfFont BuildAction => lastData;

	internal ActivatorStream GenerateServer => reasonHeader;

	internal DirectoryDesigner EnableXmlFile => pathInstance;

	internal DirectoryDesigner EditToolbar => firstOptions;

	internal int DisconnectBookmark
	{
		get
		{
			return userDataAvailable;
		}
		set
		{
			userDataAvailable = value;
		}
	}

	internal int PublishReference
	{
		get
		{
			return childContainer;
		}
		set
		{
			childContainer = value;
		}
	}

	internal int CloneProcess => childUri;

	internal int Deploy => uriInstance;

	internal bool ClearPlugin
	{
		get
		{
			return timerToken;
		}
		set
		{
			timerToken = value;
		}
	}

	internal bool SplitAssistant
	{
		get
		{
			return handlerCollection;
		}
		set
		{
			handlerCollection = value;
		}
	}

	internal bool SortWindow => activeNode;

	internal int InsertCommand => syncObjectInitialized;

	internal bool ShowContext
	{
		get
		{
			return variable;
		}
		set
		{
			variable = value;
		}
	}

	public ConnectionLayout(int versionID, OtfFont lastData, ActivityScope colorInitialized, XmlFileSet reasonHeader)
	{
		// The first argument is only stored and is read back through InsertCommand.
		syncObjectInitialized = versionID;
		this.lastData = lastData;
		this.versionID = colorInitialized;
		this.colorInitialized = lastData.DisconnectBookmark;
		this.reasonHeader = colorInitialized.ShowContext.lastData;
		currentData = this.colorInitialized.CloneDockingPane;
		pathInstance = new DirectoryDesigner();
		firstOptions = new DirectoryDesigner();
		uriInstance = 0;
		timerToken = true;
		handlerCollection = true;
		activeNode = false;
		childUri = 1;
		wrapperToken = -1;
		addressInitialized = -1;
		userDataAvailable = -1;
		childContainer = 0;
		// Registration has to come last because the designers read the fields set above.
		SearchDrive();
	}

	private void SearchDrive()
	{
		// The same layout is registered twice, once as a selection and once as a non-selection
		// view.
		pathInstance.RegisterView(this, isSelection: false);
		firstOptions.RegisterView(this, isSelection: true);
	}

	/// <summary>
	/// Installs a new mask and resets both index fields to their defaults. The designers are
	/// re-registered only when asked.
	/// </summary>
	internal void CheckIcon(int versionID, bool lastData)
	{
		childUri = versionID;
		userDataAvailable = -1;
		childContainer = 0;
		if (lastData)
		{
			SearchDrive();
		}
	}

	internal void AddTextFile(bool versionID, bool lastData)
	{
		handlerCollection = versionID;
		if (lastData)
		{
			SearchDrive();
		}
	}

	internal void ChangeComponent(bool versionID, bool lastData)
	{
		timerToken = versionID;
		if (lastData)
		{
			SearchDrive();
		}
	}

	internal void CloneIcon(bool versionID, bool lastData)
	{
		activeNode = versionID;
		if (lastData)
		{
			SearchDrive();
		}
	}

	internal void ConnectDrive(DiskConverter versionID)
	{
		categoryCollection = versionID;
	}

	internal void BatchBuildDatabase(int versionID)
	{
		wrapperToken = versionID;
	}

	internal void DisablePane(int versionID)
	{
		uriInstance = versionID;
		SearchDrive();
	}

	internal bool SelectView(int versionID)
	{
		// Fails when the depth budget is used up, when no converter is set, or when the scope's
		// counter has run out. The counter is post-decremented on every check that reaches it, so
		// a counter of 1 allows one more call. A failure marks the scope through
		// DisconnectBookmark.
		if (nextVersion == 0 || categoryCollection == null || this.versionID.lastData-- <= 0)
		{
			this.versionID.DisconnectBookmark = true;
			return false;
		}
		nextVersion--;
		bool result = categoryCollection.UnregisterClient(this, versionID);
		nextVersion++;
		return result;
	}

	internal bool UncheckConnection(WindowConverter versionID, int lastData)
	{
		// Rejects the item if it shares any of bits 2, 4 or 8 with the mask. Otherwise, if the
		// item has bit 8, EditView decides. Example: item 0x08 with mask 0x04 shares nothing, so
		// EditView is asked.
		int rebuildAssembly = versionID.RebuildAssembly;
		if ((rebuildAssembly & lastData & 0xE) != 0)
		{
			return false;
		}
		if ((rebuildAssembly & 8) != 0)
		{
			return EditView(versionID.UnregisterStub, rebuildAssembly, lastData);
		}
		return true;
	}

	internal bool EditView(int versionID, int lastData, int colorInitialized)
	{
		// With bit 0x10 in the mask, the mask's upper 16 bits index CleanOptions. Otherwise a
		// non-zero second byte must match the item's. Example: 0x0300 matched against 0x0300 gives
		// true.
		if ((colorInitialized & 0x10) != 0)
		{
			return this.colorInitialized.OrderMemory.CleanOptions[colorInitialized >> 16].DisconnectProcess(versionID);
		}
		if ((colorInitialized & 0xFF00) != 0)
		{
			return (colorInitialized & 0xFF00) == (lastData & 0xFF00);
		}
		return true;
	}

	internal void CheckEditor(int versionID)
	{
		RemoveDomain(versionID, 0, colorInitialized: false, reasonHeader: false);
		this.versionID.NavigateNode(versionID);
	}

	internal void ViewDialog(int versionID, int lastData)
	{
		RemoveDomain(versionID, lastData, colorInitialized: true, reasonHeader: false);
		this.versionID.NavigateNode(versionID);
	}

	/// <summary>
	/// Appends a new item to the scope and copies the stored byte into it when that value is not
	/// -1. Bit 0x10 is always set. The first flag adds 0x20 and clears 0x40, and the second flag
	/// adds 0x40. In the first two branches only bits 0x10 to 0x40 are kept, and the low bits are
	/// replaced by either SplitActivator's result or the given value.
	/// </summary>
	private void RemoveDomain(int versionID, int lastData, bool colorInitialized, bool reasonHeader)
	{
		WindowConverter windowConverter = this.versionID.IncreaseAssistant();
		if (addressInitialized != -1)
		{
			windowConverter.CleanServer = (byte)addressInitialized;
		}
		short rebuildAssembly = windowConverter.RebuildAssembly;
		rebuildAssembly |= 0x10;
		if (colorInitialized)
		{
			rebuildAssembly = (short)(rebuildAssembly | 0x20u);
			rebuildAssembly = (short)(rebuildAssembly & -65);
		}
		if (reasonHeader)
		{
			rebuildAssembly |= 0x40;
		}
		if (this.colorInitialized.CloneDockingPane)
		{
			rebuildAssembly = (short)(rebuildAssembly & 0x70);
			windowConverter.RebuildAssembly = (short)(rebuildAssembly | this.colorInitialized.SplitActivator(versionID));
		}
		else if (lastData != 0)
		{
			rebuildAssembly = (short)(rebuildAssembly & 0x70);
			windowConverter.RebuildAssembly = (short)(rebuildAssembly | lastData);
		}
		else
		{
			windowConverter.RebuildAssembly = rebuildAssembly;
		}
	}

	internal void PublishActivity(int versionID, int lastData)
	{
		RemoveDomain(versionID, lastData, colorInitialized: false, reasonHeader: true);
		bool flag = this.versionID.DisableDeployment(versionID);
	}
}
