/*
 * Reads variable-length binary records out of byte buffers into BookmarkType entries, looks
 * entries up by id across a page and its parent, and sends each entry to a handler chosen from
 * bits of its firstContainer byte. It also holds several small state types: a shared byte table,
 * option holders whose setters reject null, and typed property wrappers over a FormSet key-value
 * store. VectorSerializer keeps no values of its own, because each of its properties reads or
 * writes an entry in a FormSet. MenuItemSite copies inserts, replacements and removals into a list
 * stored in its owner FormSet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
namespace MivaFen.Inspector
{
	/// <summary>
	/// One parsed record. CopyDeployment fills logID, firstContainer, windowList (the id count),
	/// idCache, nodeInstance and valuesID from a buffer, and sets lineEnabled to null.
	/// </summary>
	internal class BookmarkType
	{
		internal uint logID;
		internal byte firstContainer;
		internal uint nodeInstance;
		internal uint valuesID;
		internal int windowList;
		internal uint[] idCache;
		internal object lineEnabled;
		public BookmarkType()
		{
		}
		/// <summary>
		/// Decodes one record that starts at data[offset], where length is the number of bytes
		/// available from offset. It returns null rather than read past that limit, and on success
		/// reports the bytes consumed through size.
		/// </summary>
		internal static BookmarkType CopyDeployment(PageSet page, byte[] data, int offset, int length, ref int size)
		{
			// The buffer is too short for even the fixed leading fields, so nothing is read.
			if (length < ConfigSetDomainLoader.ReplaceFile(1638571))
				return null;
			BookmarkType entry = new BookmarkType();
			entry.logID = (uint)OptionsTree.CloneDialog(data, offset);
			entry.firstContainer = data[offset + ConfigSetDomainLoader.ReplaceFile(1638575)];
			byte flags = data[offset + ConfigSetDomainLoader.ReplaceFile(1638579)];
			uint header;
			int count, position;
			// The flags byte picks one of two layouts: an extended header that holds the id count,
			// or a count packed into the upper bits of the flags byte itself.
			if ((flags & ConfigSetDomainLoader.ReplaceFile(1638583)) == ConfigSetDomainLoader.ReplaceFile(1638587))
			{
				header = (uint)OptionsTree.CloneDialog(data, offset + ConfigSetDomainLoader.ReplaceFile(1638591));
				// Only the masked bits of the header form the count, and the id list starts after
				// a header whose length depends on count through the integer division below.
				count = (int)header & ConfigSetDomainLoader.ReplaceFile(1638595);
				position = ConfigSetDomainLoader.ReplaceFile(1638599) + (count + ConfigSetDomainLoader.ReplaceFile(1638603)) / ConfigSetDomainLoader.ReplaceFile(1638607);
			}
			else
			{
				count = flags >> ConfigSetDomainLoader.ReplaceFile(1638611);
				position = ConfigSetDomainLoader.ReplaceFile(1638615);
			}
			// Up to here position was relative to the record; from here on it is an absolute index
			// into data.
			position += offset;
			entry.windowList = count;
			// Width in bytes of each id, chosen by comparing logID against two thresholds; the
			// same width drives the bounds check and the read loop.
			int idSize = entry.logID <= (uint)ConfigSetDomainLoader.ReplaceFile(1638619) ? ConfigSetDomainLoader.ReplaceFile(1638635) : entry.logID <= (uint)ConfigSetDomainLoader.ReplaceFile(1638623) ? ConfigSetDomainLoader.ReplaceFile(1638631) : ConfigSetDomainLoader.ReplaceFile(1638627);
			// A bit in firstContainer sets how many bytes nodeInstance takes, matching the
			// wide-or-single-byte read further down.
			int extra = (entry.firstContainer & ConfigSetDomainLoader.ReplaceFile(1638639)) != 0 ? ConfigSetDomainLoader.ReplaceFile(1638647) : ConfigSetDomainLoader.ReplaceFile(1638643);
			// The whole record, meaning the ids, nodeInstance and the trailing valuesID, is
			// checked against length before any of it is read, so a truncated buffer yields null
			// rather than an out-of-range read.
			if (position - offset + count * idSize + extra + ConfigSetDomainLoader.ReplaceFile(1638651) > length)
			{
				return null;
			}
			// With no ids the cache stays null rather than becoming an empty array, so readers
			// must test idCache for null.
			if ((uint)count > (uint)ConfigSetDomainLoader.ReplaceFile(1638655))
			{
				uint[] ids = new uint[count * idSize];
				for (int i = ConfigSetDomainLoader.ReplaceFile(1638659); i < count; i += ConfigSetDomainLoader.ReplaceFile(1638671))
				{
					// Each id is read at the chosen width (a single byte, an
					// OptionsTree.ReplaceFile read or an OptionsTree.CloneDialog read), and
					// position then advances by that width.
					ids[i] = (uint)(idSize == ConfigSetDomainLoader.ReplaceFile(1638663) ? data[position] : idSize == ConfigSetDomainLoader.ReplaceFile(1638667) ? OptionsTree.ReplaceFile(data, position) : OptionsTree.CloneDialog(data, position));
					position += idSize;
				}
				entry.idCache = ids;
			}
			else
			{
				entry.idCache = null;
			}
			// nodeInstance is read either as a wide value or as one byte, depending on bits of
			// firstContainer.
			if ((uint)(entry.firstContainer & ConfigSetDomainLoader.ReplaceFile(1638675)) > (uint)ConfigSetDomainLoader.ReplaceFile(1638679))
			{
				entry.nodeInstance = (uint)OptionsTree.CloneDialog(data, position);
				position += ConfigSetDomainLoader.ReplaceFile(1638683);
			}
			else
			{
				entry.nodeInstance = data[position];
				position += ConfigSetDomainLoader.ReplaceFile(1638687);
			}
			entry.valuesID = (uint)OptionsTree.CloneDialog(data, position);
			// size counts from offset through the end of valuesID, so a caller can add it to
			// offset to reach the byte after this record.
			size = position + ConfigSetDomainLoader.ReplaceFile(1638691) - offset;
			entry.lineEnabled = null;
			return entry;
		}
		/// <summary>
		/// Finds the entry whose logID equals id, first among page.rootAddress starting from an
		/// index derived from page.cancelEnabled, then the same way in the firstContainer parent.
		/// Only that one parent level is searched, the first match wins when ids repeat, and null
		/// means neither page matched.
		/// </summary>
		internal static BookmarkType DisableAction(PageSet page, uint id)
		{
			int last = page.cancelEnabled - ConfigSetDomainLoader.ReplaceFile(1638695), index = last;
			PageSet parent = page.firstContainer;
			for (; (index < ConfigSetDomainLoader.ReplaceFile(1638703) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1638707); index -= ConfigSetDomainLoader.ReplaceFile(1638699))
			{
				if (page.rootAddress[index].logID == id)
				{
					return page.rootAddress[index];
				}
			}
			if (parent != null)
			{
				index = parent.cancelEnabled - ConfigSetDomainLoader.ReplaceFile(1638711);
				for (; (index < ConfigSetDomainLoader.ReplaceFile(1638719) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1638723); index -= ConfigSetDomainLoader.ReplaceFile(1638715))
				{
					if (parent.rootAddress[index].logID == id)
					{
						return parent.rootAddress[index];
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Fills a TeltanexService from a fixed layout: four values read by OptionsTree.CloneDialog
		/// at set offsets, then one byte whose masked bits also give windowList as a NodeConverter.
		/// The buffer must hold the whole block, since reads go straight to fixed offsets.
		/// </summary>
		internal static void RegisterResource(TeltanexService target, byte[] data, int offset)
		{
			target.logID = OptionsTree.CloneDialog(data, offset);
			target.firstContainer = OptionsTree.CloneDialog(data, offset + ConfigSetDomainLoader.ReplaceFile(1638727));
			target.nodeInstance = OptionsTree.CloneDialog(data, offset + ConfigSetDomainLoader.ReplaceFile(1638731));
			target.valuesID = OptionsTree.CloneDialog(data, offset + ConfigSetDomainLoader.ReplaceFile(1638735));
			target.idCache = data[offset + ConfigSetDomainLoader.ReplaceFile(1638739)];
			target.windowList = (NodeConverter)(target.idCache & ConfigSetDomainLoader.ReplaceFile(1638743));
		}
		/// <summary>
		/// Returns a fixed result without reading any argument; DisconnectConnection reaches it for
		/// one specific kind.
		/// </summary>
		internal static int UnregisterComponent(PageSet page, BookmarkType entry, byte[] data, int length)
		{
			return ConfigSetDomainLoader.ReplaceFile(1638747);
		}
		/// <summary>
		/// Routes an entry to a handler by kind, the masked bits of its firstContainer byte, and
		/// returns that handler's result. Kinds with no handler return a shared fallback code, and
		/// a few return their own fixed codes without parsing anything.
		/// </summary>
		internal static int DisconnectConnection(PageSet page, BookmarkType entry, byte[] data, int length)
		{
			int kind = entry.firstContainer & ConfigSetDomainLoader.ReplaceFile(1638751);
			if (kind <= ConfigSetDomainLoader.ReplaceFile(1638755))
			{
				if (kind == 0)
					return GroupDesigner.DisableAction(page, entry, data, length);
				// Two separate kind tests share FileContext.CloneDialog: one exact value and a
				// range tested with a single unsigned compare, where a kind below the range start
				// wraps to a large value and fails.
				if (kind == ConfigSetDomainLoader.ReplaceFile(1638759) || (uint)(kind - ConfigSetDomainLoader.ReplaceFile(1638763)) <= (uint)ConfigSetDomainLoader.ReplaceFile(1638767))
					return FileContext.CloneDialog(page, entry, data, length);
				return ConfigSetDomainLoader.ReplaceFile(1638823);
			}
			if (kind <= ConfigSetDomainLoader.ReplaceFile(1638771))
			{
				if (kind == ConfigSetDomainLoader.ReplaceFile(1638775))
					return ConfigSetDomainLoader.ReplaceFile(1638791);
				switch (kind - ConfigSetDomainLoader.ReplaceFile(1638779))
				{
					case 0:
						return ConfigSetDomainLoader.ReplaceFile(1638795);
					case 2:
						return ConfigSetDomainLoader.ReplaceFile(1638799);
					case 3:
						return ConfigSetDomainLoader.ReplaceFile(1638803);
				}
				return ConfigSetDomainLoader.ReplaceFile(1638823);
			}
			// Kinds above both earlier thresholds are matched as offsets from a base value, and
			// several offsets share one handler.
			switch (kind - ConfigSetDomainLoader.ReplaceFile(1638783))
			{
				case 0:
					return ConfigSetDomainLoader.ReplaceFile(1638807);
				case 2:
				case 3:
					return DialogService.LoadDialog(page, entry, data, length);
				case 4:
				case 6:
				case 7:
					return XmlFileCollection.ClearFile(page, entry, data, length);
				case 12:
					return PathEventArgs.DisconnectConnection(page, entry, data, length);
				case 13:
					return PathEventArgs.UnregisterQueue(page, entry, data, length);
				case 14:
					return PathEventArgs.ToggleNetwork(page, entry, data, length);
				case 15:
					// This is the only branch here that changes page state: it sets
					// page.lineEnabled before returning its fixed code.
					page.lineEnabled = (AssemblyFactory)ConfigSetDomainLoader.ReplaceFile(1638811);
					return ConfigSetDomainLoader.ReplaceFile(1638815);
				case 16:
					return ConfigSetDomainLoader.ReplaceFile(1638819);
				case 17:
					return DirectoryProvider.ShowEditor(page, entry, data, length);
				case 1:
				case 5:
				case 8:
				case 9:
				case 10:
				case 11:
					return ConfigSetDomainLoader.ReplaceFile(1638823);
				default:
					// One kind outside the switch offsets goes to UnregisterComponent; every other
					// unmatched kind gets the fallback code.
					if (kind == ConfigSetDomainLoader.ReplaceFile(1638787))
						return UnregisterComponent(page, entry, data, length);
					return ConfigSetDomainLoader.ReplaceFile(1638823);
			}
		}
	}
	/// <summary>
	/// Plain holder for three ushort values, set together by the constructor and one at a time
	/// through the properties.
	/// </summary>
	internal class ToolboxResolver
	{
		private ushort unregisterDirectory;
		private ushort joinControl;
		private ushort detachDirectory;
		internal ToolboxResolver(ushort unregisterDirectory, ushort joinControl, ushort detachDirectory)
		{
			this.unregisterDirectory = unregisterDirectory;
			this.joinControl = joinControl;
			this.detachDirectory = detachDirectory;
		}
		internal ushort UnregisterDirectory
		{
			get
			{
				return unregisterDirectory;
			}
			set
			{
				unregisterDirectory = value;
			}
		}
		internal ushort JoinControl
		{
			get
			{
				return joinControl;
			}
			set
			{
				joinControl = value;
			}
		}
		internal ushort DetachDirectory
		{
			get
			{
				return detachDirectory;
			}
			set
			{
				detachDirectory = value;
			}
		}
	}
	/// <summary>
	/// Shared ViewProvider whose cancelEnabled table is filled so that each visited slot holds its
	/// own index as a byte.
	/// </summary>
	internal class AssemblySite : ViewProvider
	{
		internal AssemblySite()
		{
			lineLength = TextFileTokenDomainLoader.CloneDialog(570558);
			// The byte cast keeps only the low 8 bits, so a slot at index 300 would hold 44, not
			// 300.
			for (int index = ConfigSetDomainLoader.ReplaceFile(2395973); index < cancelEnabled.Length; index += ConfigSetDomainLoader.ReplaceFile(2395977))
			{
				cancelEnabled[index] = (byte)index;
			}
		}
		/// <summary>
		/// Created once when the type initializes; GenerateEmulator returns this same instance to
		/// every caller.
		/// </summary>
		private static AssemblySite instance = new AssemblySite();
		internal static AssemblySite GenerateEmulator
		{
			get
			{
				return instance;
			}
		}
	}
	/// <summary>
	/// Groups five option objects. The constructor gives three of them defaults, while
	/// DisableAction and RegisterResource start null and accept null later.
	/// </summary>
	public class ControlStream
	{
		private DomainConverter detachDirectory;
		private OptionsLoader clearFile;
		private PageOptions copyDeployment;
		private DeploymentAttribute disableAction;
		private ConnectionSet registerResource;
		public ControlStream()
		{
			detachDirectory = new ConnectionLayout((SelectionDesigner)ConfigSetDomainLoader.ReplaceFile(2398293), ConfigSetDomainLoader.DetachDirectory(2398297));
			clearFile = new OptionsLoader((DeploymentResolver)new StreamSite());
			copyDeployment = new PageOptions(ConfigSetDomainLoader.DetachDirectory(2398305), ConfigSetDomainLoader.DetachDirectory(2398313));
		}
		public DomainConverter DetachDirectory
		{
			get
			{
				return detachDirectory;
			}
			set
			{
				// Together with the constructor defaults, the null checks in these three setters
				// keep detachDirectory, clearFile and copyDeployment non-null for the life of the
				// object.
				if (value == null)
				{
					throw new System.ArgumentNullException(TextFileTokenDomainLoader.CloneDialog(101300));
				}
				detachDirectory = value;
			}
		}
		public OptionsLoader ClearFile
		{
			get
			{
				return clearFile;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException(TextFileTokenDomainLoader.CloneDialog(572687));
				}
				clearFile = value;
			}
		}
		public PageOptions CopyDeployment
		{
			get
			{
				return copyDeployment;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException(TextFileTokenDomainLoader.CloneDialog(572698));
				}
				copyDeployment = value;
			}
		}
		public DeploymentAttribute DisableAction
		{
			get
			{
				return disableAction;
			}
			set
			{
				disableAction = value;
			}
		}
		public ConnectionSet RegisterResource
		{
			get
			{
				return registerResource;
			}
			set
			{
				registerResource = value;
			}
		}
	}
	/// <summary>
	/// Read-only view over the list passed in; the list is wrapped rather than copied, so later
	/// changes to it show through.
	/// </summary>
	public class Toolbox : System.Collections.ObjectModel.ReadOnlyCollection<PluginList>
	{
		internal Toolbox(System.Collections.Generic.IList<PluginList> items)
			: base(items)
		{
		}
	}
	/// <summary>
	/// JoinControl has no field of its own; it reads and writes the DisconnectConnection property
	/// of the DockingPaneEventArgs created in the constructor.
	/// </summary>
	public class DiskManager
	{
		private DockingPaneEventArgs unregisterDirectory;
		private WindowInvoker detachDirectory;
		internal byte[] nodeInstance = new byte[ConfigSetDomainLoader.ReplaceFile(2400745)];
		public DiskManager()
		{
			unregisterDirectory = new DockingPaneEventArgs(null);
			detachDirectory = new WindowInvoker(null);
			// This goes through the JoinControl setter, so it must come after unregisterDirectory
			// is created, or the setter would hit a null reference.
			JoinControl = new ProcessSet();
		}
		internal DockingPaneEventArgs UnregisterDirectory
		{
			get
			{
				return unregisterDirectory;
			}
		}
		public ProcessSet JoinControl
		{
			get
			{
				return unregisterDirectory.DisconnectConnection;
			}
			set
			{
				unregisterDirectory.DisconnectConnection = value;
			}
		}
		internal WindowInvoker DetachDirectory
		{
			get
			{
				return detachDirectory;
			}
		}
	}
	/// <summary>
	/// SplitMenu is fixed at construction, and most values have internal setters, while
	/// ToggleProcess and FormatEditor can be set by any caller.
	/// </summary>
	public class OptionsQueue : SelectionService
	{
		private MethodAttribute splitMenu;
		private ResourceScope rebuildBookmark;
		private double exitEditor;
		private double freeSolution;
		private double attachComponent;
		private double buildControl;
		private double cleanConnection;
		private PartitionCollection addEditor;
		private string toggleProcess;
		private FormSet formatEditor;
		internal OptionsQueue(MethodAttribute method, ConfigSerializer serializer)
			: base(serializer)
		{
			splitMenu = method;
			// outputSet is inherited from SelectionService and is set to a fixed value after the
			// base constructor has run.
			outputSet = (NodeQueue)ConfigSetDomainLoader.ReplaceFile(2407646);
		}
		public MethodAttribute SplitMenu
		{
			get
			{
				return splitMenu;
			}
		}
		public ResourceScope RebuildBookmark
		{
			get
			{
				return rebuildBookmark;
			}
			internal set
			{
				rebuildBookmark = value;
			}
		}
		public double ExitEditor
		{
			get
			{
				return exitEditor;
			}
			internal set
			{
				exitEditor = value;
			}
		}
		public double FreeSolution
		{
			get
			{
				return freeSolution;
			}
			internal set
			{
				freeSolution = value;
			}
		}
		public double AttachComponent
		{
			get
			{
				return attachComponent;
			}
			internal set
			{
				attachComponent = value;
			}
		}
		public double BuildControl
		{
			get
			{
				return buildControl;
			}
			internal set
			{
				buildControl = value;
			}
		}
		public double CleanConnection
		{
			get
			{
				return cleanConnection;
			}
			internal set
			{
				cleanConnection = value;
			}
		}
		public PartitionCollection AddEditor
		{
			get
			{
				return addEditor;
			}
			internal set
			{
				addEditor = value;
			}
		}
		/// <summary>
		/// Computed on every read from splitMenu.GenerateEmulator through
		/// BuilderStream.ReplaceFile; nothing is cached.
		/// </summary>
		public override RegistryLayout EnableLine
		{
			get
			{
				return BuilderStream.ReplaceFile(splitMenu.GenerateEmulator);
			}
		}
		public string ToggleProcess
		{
			get
			{
				return toggleProcess;
			}
			set
			{
				toggleProcess = value;
			}
		}
		public FormSet FormatEditor
		{
			get
			{
				return formatEditor;
			}
			set
			{
				formatEditor = value;
			}
		}
		public override string ToString()
		{
			// A null method yields an empty string rather than null.
			return splitMenu != null ? splitMenu.ToString() : "";
		}
	}
	/// <summary>
	/// Collection of XmlFileManager wrappers kept in step with a WindowInfo list stored in the
	/// owner FormSet, with each change applied to both so their indexes line up.
	/// </summary>
	public class MenuItemSite : System.Collections.ObjectModel.Collection<XmlFileManager>
	{
		private FormSet owner;
		internal MenuItemSite(FormSet owner)
		{
			this.owner = owner;
			// Loads the list the owner already holds and wraps each FormSet item; items of any
			// other type are skipped, so the collection can end up shorter than the stored list.
			WindowInfo list = owner.ReduceMenu(TextFileTokenDomainLoader.CloneDialog(426247), null);
			if (list != null)
			{
				for (int index = ConfigSetDomainLoader.ReplaceFile(2410235); index < list.FormatEditor; index += ConfigSetDomainLoader.ReplaceFile(2410239))
				{
					FormSet item = list[index] as FormSet;
					if (item != null)
					{
						XmlFileManager entry = new XmlFileManager(item);
						// The dictionary is already in the stored list, so only the collection is filled
						// here; the overridden InsertItem below is not used.
						base.InsertItem(Count, entry);
					}
				}
			}
		}
		protected override void InsertItem(int index, XmlFileManager newItem)
		{
			// Creates and stores the list on first insert, so an owner with no entry gains one
			// here.
			WindowInfo list = owner.ReduceMenu(TextFileTokenDomainLoader.CloneDialog(426247), null);
			if (list == null)
			{
				list = new WindowInfo();
				owner[TextFileConverter.queryHeader] = list;
			}
			// The item goes into both the collection and the list only when OpenIcon returns a
			// fixed value for its CloneDialog; otherwise the insert is dropped from both without
			// any error.
			if (list.OpenIcon(newItem.CloneDialog) == ConfigSetDomainLoader.ReplaceFile(2410227))
			{
				base.InsertItem(index, newItem);
				list.IncreaseBuilder(index, newItem.CloneDialog);
			}
		}
		protected override void SetItem(int index, XmlFileManager newItem)
		{
			WindowInfo list = owner.ReduceMenu(TextFileTokenDomainLoader.CloneDialog(426247), null);
			if (list == null)
			{
				list = new WindowInfo();
				owner[TextFileConverter.queryHeader] = list;
			}
			// Replaces the item at the same index in both, relying on the two staying aligned.
			base.SetItem(index, newItem);
			list[index] = newItem.CloneDialog;
		}
		protected override void RemoveItem(int index)
		{
			// Captured before removal because the list entry is found by value, not by index.
			XmlFileManager removed = base[index];
			base.RemoveItem(index);
			WindowInfo list = owner[TextFileConverter.queryHeader] as WindowInfo;
			if (list != null)
			{
				list.UncheckDevice(removed.CloneDialog);
				// When the list reaches a fixed count, the owner's entry is removed entirely
				// instead of keeping the list there.
				if (list.FormatEditor == ConfigSetDomainLoader.ReplaceFile(2410231))
				{
					owner[TextFileConverter.queryHeader] = null;
				}
			}
		}
		protected override void ClearItems()
		{
			// Drops the owner's whole entry rather than emptying the stored list, so a later
			// insert creates a fresh WindowInfo.
			base.ClearItems();
			owner[TextFileConverter.queryHeader] = null;
		}
	}
	/// <summary>
	/// Typed view over a FormSet. Getters read values with a fallback default, and setters store
	/// wrapper objects under TextFileConverter keys.
	/// </summary>
	public class VectorSerializer
	{
		private FormSet formSet;
		public VectorSerializer()
		{
			// Sets UnregisterDirectory through its setter so that the starting value is clamped
			// and written into the new PackageLoader.
			formSet = new PackageLoader();
			UnregisterDirectory = ConfigSetDomainLoader.DetachDirectory(2410351);
		}
		/// <summary>
		/// Wraps an existing FormSet without writing any defaults into it.
		/// </summary>
		internal VectorSerializer(FormSet formSet)
		{
			this.formSet = formSet;
		}
		internal FormSet CloneDialog
		{
			get
			{
				return formSet;
			}
			set
			{
				formSet = value;
			}
		}
		public string ReplaceFile
		{
			get
			{
				return formSet.EditStub(TextFileTokenDomainLoader.CloneDialog(16818), null);
			}
			set
			{
				// Empty strings are rejected too, with ArgumentNullException rather than
				// ArgumentException.
				if (string.IsNullOrEmpty(value))
				{
					throw new System.ArgumentNullException(TextFileTokenDomainLoader.CloneDialog(2036), TextFileTokenDomainLoader.CloneDialog(43205));
				}
				formSet[TextFileConverter.firstUri] = new IconInvoker(value);
			}
		}
		public double UnregisterDirectory
		{
			get
			{
				return formSet.ToggleVector(TextFileTokenDomainLoader.CloneDialog(14623), ConfigSetDomainLoader.DetachDirectory(2410299));
			}
			set
			{
				// Out-of-range values are replaced by fixed bounds instead of throwing, so any
				// value written through this setter stays within its range.
				if (value < ConfigSetDomainLoader.DetachDirectory(2410307))
				{
					value = ConfigSetDomainLoader.DetachDirectory(2410315);
				}
				if (value > ConfigSetDomainLoader.DetachDirectory(2410323))
				{
					value = ConfigSetDomainLoader.DetachDirectory(2410331);
				}
				formSet[TextFileConverter.previousPath] = new StoreStack(value);
			}
		}
		public bool JoinControl
		{
			get
			{
				return formSet.ViewRegistry(TextFileTokenDomainLoader.CloneDialog(43264), ConfigSetDomainLoader.ReplaceFile(2410339) != 0);
			}
			set
			{
				formSet[TextFileConverter.nextReason] = new StreamTable(value);
			}
		}
		public double[] DetachDirectory
		{
			get
			{
				double[] values = null;
				// Returns null when no list is stored or when the stored value is not a
				// WindowInfo.
				WindowInfo list = formSet[TextFileConverter.log] as WindowInfo;
				if (list != null)
				{
					values = list.ExtractImage();
				}
				return values;
			}
			set
			{
				if (value != null)
				{
					// Whether the array is rejected depends only on comparing its length with a
					// fixed value; a rejection throws ArgumentOutOfRangeException and stores
					// nothing.
					if ((value.Length == ConfigSetDomainLoader.ReplaceFile(2410343) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(2410347))
					{
						throw new System.ArgumentOutOfRangeException(TextFileTokenDomainLoader.CloneDialog(50037), TextFileTokenDomainLoader.CloneDialog(574597));
					}
					WindowInfo list = new WindowInfo(value);
					formSet[TextFileConverter.log] = list;
				}
				else
				{
					// Assigning null removes the stored list instead of throwing.
					formSet[TextFileConverter.log] = null;
				}
			}
		}
	}
}
