/*
 * Declares four data holders: a large field record whose arrays and defaults are set in its
 * constructor, a record that formats two fields and a number as text, a matrix-and-range record
 * read by VectorEventArgsContextEditor, and a small struct with constants. Defaults and array
 * sizes come from PaneManagerContextEditor.SaveLine rather than literals in the code.
 */
using System.Globalization;

namespace MivaFen.Inspector
{
	internal class ToolbarTableContextEditor
	{
		public int[] lineAvailable;
		public int managerInitialized;
		public int activeMessage;
		public int lastPropStore;
		public int childVariable;
		public int messageCollection;
		public int activeManager;
		public WindowStackContextEditor addressAvailable;
		public short lockMap;
		public ProjectConverterContextEditor rootUri;
		public IconProviderContextEditor currentName;
		public StoreEventArgsContextEditor categoryEnabled;
		public DomainSettingsContextEditor childAddress;
		public ComponentServiceContextEditor logHeader;
		public ContextDictionaryContextEditor sessionEnabled;
		public short dataHeader;
		public int categorySet;
		public ushort nextWrapper;
		public ushort managerEnabled;
		public double idAvailable;
		public double rootWindow;
		public float sessionDisposed;
		public float firstPath;
		public AssistantScopeContextEditor lineHeader;
		public PartitionListContextEditor reasonPosition;
		public float nameCount;
		public float currentCategory;
		public short[] currentSyncObject;
		public short[][] pathCount;
		public short[] windowSet;
		public short captionCache;
		public DatabaseEventArgsContextEditor[] lastUrl;
		public int childContainer;
		public int keywordsLength;
		public ulong[] generatorSet;
		public ulong[] nextVariable;
		public bool managerHandle;
		public int lastSyncObject;
		public long[] variableAvailable;
		public short[] currentUrl;
		public MemorySettingsContextEditor variableCollection;
		public float[] fontInitialized;
		public short[][] currentLine;
		public int containerCache;
		public string caption;
		public int containerToken;
		public EditorServiceContextEditor[] timerDisposed;
		/// <summary>
		/// Allocates the arrays and casts SaveLine values to the enum-typed defaults; pathCount and
		/// currentLine get only their outer arrays, so each inner short[] stays null until
		/// assigned, and fields not set here keep their default of zero, null or false.
		/// </summary>
		public ToolbarTableContextEditor()
		{
			this.lineAvailable = new int[PaneManagerContextEditor.SaveLine(2924474)];
			this.currentSyncObject = new short[PaneManagerContextEditor.SaveLine(2924478)];
			this.pathCount = new short[PaneManagerContextEditor.SaveLine(2924482)][];
			this.windowSet = new short[PaneManagerContextEditor.SaveLine(2924486)];
			this.currentUrl = new short[PaneManagerContextEditor.SaveLine(2924490)];
			this.currentLine = new short[PaneManagerContextEditor.SaveLine(2924494)][];
			this.addressAvailable = (WindowStackContextEditor)PaneManagerContextEditor.SaveLine(2924498);
			this.currentName = (IconProviderContextEditor)PaneManagerContextEditor.SaveLine(2924502);
			this.categoryEnabled = (StoreEventArgsContextEditor)PaneManagerContextEditor.SaveLine(2924506);
			this.reasonPosition = (PartitionListContextEditor)PaneManagerContextEditor.SaveLine(2924510);
			this.logHeader = (ComponentServiceContextEditor)PaneManagerContextEditor.SaveLine(2924514);
			this.lockMap = (short)PaneManagerContextEditor.SaveLine(2924518);
			this.childAddress = (DomainSettingsContextEditor)PaneManagerContextEditor.SaveLine(2924522);
			this.sessionEnabled = (ContextDictionaryContextEditor)PaneManagerContextEditor.SaveLine(2924526);
			this.dataHeader = (short)PaneManagerContextEditor.SaveLine(2924530);
			this.categorySet = PaneManagerContextEditor.SaveLine(2924534);
			this.activeManager = PaneManagerContextEditor.SaveLine(2924538);
			this.managerHandle = (PaneManagerContextEditor.SaveLine(2924542) != 0);
			this.lineHeader = (AssistantScopeContextEditor)PaneManagerContextEditor.SaveLine(2924546);
			this.rootUri = (ProjectConverterContextEditor)PaneManagerContextEditor.SaveLine(2924550);
			this.lastPropStore = PaneManagerContextEditor.SaveLine(2924554);
			// Only two entries of currentUrl get values here; the rest stay zero.
			this.currentUrl[PaneManagerContextEditor.SaveLine(2924558)] = (short)PaneManagerContextEditor.SaveLine(2924562);
			this.currentUrl[PaneManagerContextEditor.SaveLine(2924566)] = (short)PaneManagerContextEditor.SaveLine(2924570);
			this.variableCollection = (MemorySettingsContextEditor)PaneManagerContextEditor.SaveLine(2924574);
		}
	}
	internal class WindowQueueContextEditor
	{
		public ComponentResolverContextEditor yf;
		public ProjectTypeContextEditor yg;
		public int activeMessage;
		public ulong lastPropStore;
		public WindowQueueContextEditor()
		{
		}
		/// <summary>
		/// Joins five parts: yf's text, a string from IconConverterContextEditor.NavigateXmlFile,
		/// yg's text, a second such string, and lastPropStore formatted with the invariant culture
		/// so the number reads the same under any culture.
		/// </summary>
		public string lineAvailable()
		{
			string[] parts = new string[PaneManagerContextEditor.SaveLine(2924578)];
			parts[PaneManagerContextEditor.SaveLine(2924582)] = this.yf.ToString();
			parts[PaneManagerContextEditor.SaveLine(2924586)] = IconConverterContextEditor.NavigateXmlFile(755151);
			parts[PaneManagerContextEditor.SaveLine(2924590)] = this.yg.ToString();
			parts[PaneManagerContextEditor.SaveLine(2924594)] = IconConverterContextEditor.NavigateXmlFile(1317);
			parts[PaneManagerContextEditor.SaveLine(2924598)] = this.lastPropStore.ToString(CultureInfo.InvariantCulture);
			return string.Concat(parts);
		}
		/// <summary>
		/// Maps a flag to one of two SaveLine values.
		/// </summary>
		public static int managerInitialized(bool lineAvailable)
		{
			if (lineAvailable)
			{
				return PaneManagerContextEditor.SaveLine(2924602);
			}
			return PaneManagerContextEditor.SaveLine(2924606);
		}
	}
	/// <summary>
	/// Holds a 3x3 matrix and per-channel settings; VectorEventArgsContextEditor reads
	/// addressAvailable, lockMap and rootUri as range minima, managerInitialized, activeMessage and
	/// lastPropStore as maxima, childVariable, messageCollection and activeManager as integer
	/// output maxima, and currentName, categoryEnabled and childAddress as exponent divisors.
	/// </summary>
	internal class MemoryHelperContextEditor
	{
		internal float[][] lineAvailable;
		internal float managerInitialized;
		internal float activeMessage;
		internal float lastPropStore;
		internal int childVariable;
		internal int messageCollection;
		internal int activeManager;
		internal float addressAvailable;
		internal float lockMap;
		internal float rootUri;
		internal float currentName;
		internal float categoryEnabled;
		internal float childAddress;
		public MemoryHelperContextEditor()
		{
		}
		/// <summary>
		/// Scalar parameters land in fields of different names, so parameter lastPropStore becomes
		/// field managerInitialized and sessionEnabled becomes childAddress; the three arrays
		/// become matrix rows by reference, so later changes to those arrays show through.
		/// </summary>
		public MemoryHelperContextEditor(float[] lineAvailable, float[] managerInitialized, float[] activeMessage, float lastPropStore, float childVariable, float messageCollection, int activeManager, int addressAvailable, int lockMap, float rootUri, float currentName, float categoryEnabled, float childAddress, float logHeader, float sessionEnabled)
		{
			float[][] rows = new float[PaneManagerContextEditor.SaveLine(2924610)][];
			rows[PaneManagerContextEditor.SaveLine(2924614)] = lineAvailable;
			rows[PaneManagerContextEditor.SaveLine(2924618)] = managerInitialized;
			rows[PaneManagerContextEditor.SaveLine(2924622)] = activeMessage;
			this.lineAvailable = rows;
			this.managerInitialized = lastPropStore;
			this.activeMessage = childVariable;
			this.lastPropStore = messageCollection;
			this.childVariable = activeManager;
			this.messageCollection = addressAvailable;
			this.activeManager = lockMap;
			this.addressAvailable = rootUri;
			this.lockMap = currentName;
			this.rootUri = categoryEnabled;
			this.currentName = childAddress;
			this.categoryEnabled = logHeader;
			this.childAddress = sessionEnabled;
		}
	}
	/// <summary>
	/// Small value type whose constants and flag helper make no use of its instance fields.
	/// </summary>
	internal struct DiskQueueContextEditor
	{
		public const int yh = 2;
		public const int managerInitialized = 2;
		public const int activeMessage = 4;
		public short lastPropStore;
		public short childVariable;
		public ulong messageCollection;
		public short activeManager;
		public short addressAvailable;
		/// <summary>
		/// Like WindowQueueContextEditor.managerInitialized, returns one of two SaveLine values
		/// chosen by the flag.
		/// </summary>
		public static int lineAvailable(bool lineAvailable)
		{
			if (lineAvailable)
			{
				return PaneManagerContextEditor.SaveLine(2924626);
			}
			return PaneManagerContextEditor.SaveLine(2924630);
		}
	}
}
