/*
 * Keeps a singly linked list of PartitionToken integer pairs in XmlFileStack. The list appends at
 * its tail, can be reordered stably by each pair's first value through insertion sort, and hands
 * each pair in turn, together with a PageCollection, to EditConfig. ActivityProvider,
 * PageCollection, DeploymentSerializer and ToolbarFactory hold state and have no logic beyond
 * storing it. ActivityProvider and PartitionToken each keep a reference to another instance of
 * their own type, so they can form chains. ControlQueue fills two shared string tables once, in
 * its static constructor, and many sizes, indices, steps and bounds here are looked up through
 * PaneManagerContextEditor.SaveLine.
 */
using MivaFen.Graphics.Text;
using ActiproSoftware.SyntaxEditor;
using DevExpress.Skins;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System.Windows.Forms;


namespace MivaFen.Inspector
{
	/// <summary>
	/// Holds integer constants and two shared string tables; the runtime runs the static
	/// constructor once, before the first access to a static field, so both arrays are filled
	/// before any reader sees them.
	/// </summary>
	internal class ControlQueue
	{
		internal const int lineAvailable = -1;
		internal const int managerInitialized = 63;
		internal const int activeMessage = -1;
		internal const int lastPropStore = 61;
		internal const int childVariable = 125;
		internal const int messageCollection = 8205;
		internal const int activeManager = 8204;
		/// <summary>
		/// Its length and every slot position come from SaveLine lookups and its texts from
		/// NavigateXmlFile; it is shared static state, so changing an element is seen by every user
		/// of the class.
		/// </summary>
		internal static string[] addressAvailable;
		/// <summary>
		/// Its first two assignments use the same NavigateXmlFile arguments as the first two of
		/// addressAvailable, so those two strings appear in both tables.
		/// </summary>
		internal static string[] lockMap;

		static ControlQueue()
		{
			// The array is sized by one lookup and each slot index below is another, so any index
			// outside that length throws here, and the type then fails with
			// TypeInitializationException on every later access.
			string[] addresses = new string[PaneManagerContextEditor.SaveLine(1606772)];
			addresses[PaneManagerContextEditor.SaveLine(1606776)] = IconConverterContextEditor.NavigateXmlFile(102799);
			addresses[PaneManagerContextEditor.SaveLine(1606780)] = IconConverterContextEditor.NavigateXmlFile(102808);
			addresses[PaneManagerContextEditor.SaveLine(1606784)] = IconConverterContextEditor.NavigateXmlFile(102817);
			addresses[PaneManagerContextEditor.SaveLine(1606788)] = IconConverterContextEditor.NavigateXmlFile(102826);
			addresses[PaneManagerContextEditor.SaveLine(1606792)] = IconConverterContextEditor.NavigateXmlFile(102835);
			addresses[PaneManagerContextEditor.SaveLine(1606796)] = IconConverterContextEditor.NavigateXmlFile(102844);
			addresses[PaneManagerContextEditor.SaveLine(1606800)] = IconConverterContextEditor.NavigateXmlFile(102853);
			addresses[PaneManagerContextEditor.SaveLine(1606804)] = IconConverterContextEditor.NavigateXmlFile(102862);
			addresses[PaneManagerContextEditor.SaveLine(1606808)] = IconConverterContextEditor.NavigateXmlFile(102871);
			addresses[PaneManagerContextEditor.SaveLine(1606812)] = IconConverterContextEditor.NavigateXmlFile(102880);
			addresses[PaneManagerContextEditor.SaveLine(1606816)] = IconConverterContextEditor.NavigateXmlFile(102889);
			addresses[PaneManagerContextEditor.SaveLine(1606820)] = IconConverterContextEditor.NavigateXmlFile(102898);
			addresses[PaneManagerContextEditor.SaveLine(1606824)] = IconConverterContextEditor.NavigateXmlFile(102907);
			addresses[PaneManagerContextEditor.SaveLine(1606828)] = IconConverterContextEditor.NavigateXmlFile(102916);
			addresses[PaneManagerContextEditor.SaveLine(1606832)] = IconConverterContextEditor.NavigateXmlFile(102925);
			addresses[PaneManagerContextEditor.SaveLine(1606836)] = IconConverterContextEditor.NavigateXmlFile(102934);
			addresses[PaneManagerContextEditor.SaveLine(1606840)] = IconConverterContextEditor.NavigateXmlFile(102943);
			addresses[PaneManagerContextEditor.SaveLine(1606844)] = IconConverterContextEditor.NavigateXmlFile(102952);
			addresses[PaneManagerContextEditor.SaveLine(1606848)] = IconConverterContextEditor.NavigateXmlFile(102961);
			addresses[PaneManagerContextEditor.SaveLine(1606852)] = IconConverterContextEditor.NavigateXmlFile(102970);
			addresses[PaneManagerContextEditor.SaveLine(1606856)] = IconConverterContextEditor.NavigateXmlFile(102979);
			addresses[PaneManagerContextEditor.SaveLine(1606860)] = IconConverterContextEditor.NavigateXmlFile(102988);
			addresses[PaneManagerContextEditor.SaveLine(1606864)] = IconConverterContextEditor.NavigateXmlFile(102997);
			addresses[PaneManagerContextEditor.SaveLine(1606868)] = IconConverterContextEditor.NavigateXmlFile(103006);
			addresses[PaneManagerContextEditor.SaveLine(1606872)] = IconConverterContextEditor.NavigateXmlFile(103015);
			ControlQueue.addressAvailable = addresses;

			// Built the same way as the table above, with its own looked-up length and slot
			// indices.
			string[] locks = new string[PaneManagerContextEditor.SaveLine(1606876)];
			locks[PaneManagerContextEditor.SaveLine(1606880)] = IconConverterContextEditor.NavigateXmlFile(102799);
			locks[PaneManagerContextEditor.SaveLine(1606884)] = IconConverterContextEditor.NavigateXmlFile(102808);
			locks[PaneManagerContextEditor.SaveLine(1606888)] = IconConverterContextEditor.NavigateXmlFile(35091);
			locks[PaneManagerContextEditor.SaveLine(1606892)] = IconConverterContextEditor.NavigateXmlFile(103024);
			locks[PaneManagerContextEditor.SaveLine(1606896)] = IconConverterContextEditor.NavigateXmlFile(35109);
			locks[PaneManagerContextEditor.SaveLine(1606900)] = IconConverterContextEditor.NavigateXmlFile(103029);
			locks[PaneManagerContextEditor.SaveLine(1606904)] = IconConverterContextEditor.NavigateXmlFile(103034);
			locks[PaneManagerContextEditor.SaveLine(1606908)] = IconConverterContextEditor.NavigateXmlFile(103039);
			locks[PaneManagerContextEditor.SaveLine(1606912)] = IconConverterContextEditor.NavigateXmlFile(103044);
			locks[PaneManagerContextEditor.SaveLine(1606916)] = IconConverterContextEditor.NavigateXmlFile(103049);
			locks[PaneManagerContextEditor.SaveLine(1606920)] = IconConverterContextEditor.NavigateXmlFile(13887);
			locks[PaneManagerContextEditor.SaveLine(1606924)] = IconConverterContextEditor.NavigateXmlFile(35112);
			locks[PaneManagerContextEditor.SaveLine(1606928)] = IconConverterContextEditor.NavigateXmlFile(103054);
			locks[PaneManagerContextEditor.SaveLine(1606932)] = IconConverterContextEditor.NavigateXmlFile(103059);
			locks[PaneManagerContextEditor.SaveLine(1606936)] = IconConverterContextEditor.NavigateXmlFile(103064);
			locks[PaneManagerContextEditor.SaveLine(1606940)] = IconConverterContextEditor.NavigateXmlFile(103071);
			locks[PaneManagerContextEditor.SaveLine(1606944)] = IconConverterContextEditor.NavigateXmlFile(103076);
			locks[PaneManagerContextEditor.SaveLine(1606948)] = IconConverterContextEditor.NavigateXmlFile(103083);
			locks[PaneManagerContextEditor.SaveLine(1606952)] = IconConverterContextEditor.NavigateXmlFile(103090);
			locks[PaneManagerContextEditor.SaveLine(1606956)] = IconConverterContextEditor.NavigateXmlFile(103097);
			locks[PaneManagerContextEditor.SaveLine(1606960)] = IconConverterContextEditor.NavigateXmlFile(103104);
			locks[PaneManagerContextEditor.SaveLine(1606964)] = IconConverterContextEditor.NavigateXmlFile(103111);
			locks[PaneManagerContextEditor.SaveLine(1606968)] = IconConverterContextEditor.NavigateXmlFile(103118);
			locks[PaneManagerContextEditor.SaveLine(1606972)] = IconConverterContextEditor.NavigateXmlFile(103125);
			locks[PaneManagerContextEditor.SaveLine(1606976)] = IconConverterContextEditor.NavigateXmlFile(103132);
			ControlQueue.lockMap = locks;
		}
	}

	/// <summary>
	/// A record that links to another ActivityProvider through DisposeMethod and carries two
	/// ProjectTable references, three ints, two DatabaseOptions values and a NetworkDesigner array.
	/// </summary>
	internal class ActivityProvider
	{
		private ActivityProvider lineAvailable;
		private ProjectTable managerInitialized;
		private ProjectTable activeMessage;
		private int lastPropStore;
		private int childVariable;
		private int messageCollection;
		private DatabaseOptions activeManager;
		private DatabaseOptions addressAvailable;
		private NetworkDesigner[] lockMap;

		/// <summary>
		/// Wraps the layout in one new ProjectTable and stores that same object in both
		/// ExitAssistant and EditSymbol, so until one is reassigned, changes made through either
		/// are seen through the other. ReduceDialog gets the int argument and JoinEmulator the
		/// layout's ProcessMenu. CopyLine and ReplaceTextFile start from looked-up values cast to
		/// DatabaseOptions, AttachNetwork stays 0, and the link and array start null. A null layout
		/// throws at the ProcessMenu read.
		/// </summary>
		internal ActivityProvider(int lineAvailable, CommandLayout managerInitialized)
		{
			ProjectTable databaseSynchronizerNega = new ProjectTable();
			databaseSynchronizerNega.RebuildAddin = managerInitialized;

			this.childVariable = lineAvailable;
			this.messageCollection = managerInitialized.ProcessMenu;

			this.managerInitialized = databaseSynchronizerNega;
			this.activeMessage = databaseSynchronizerNega;

			this.activeManager = (DatabaseOptions)PaneManagerContextEditor.SaveLine(1606980);
			this.addressAvailable = (DatabaseOptions)PaneManagerContextEditor.SaveLine(1606984);

			this.lockMap = null;
			this.lineAvailable = null;
		}

		internal ActivityProvider DisposeMethod
		{
			get { return this.lineAvailable; }
			set { this.lineAvailable = value; }
		}

		internal ProjectTable ExitAssistant
		{
			get { return this.managerInitialized; }
			set { this.managerInitialized = value; }
		}

		internal ProjectTable EditSymbol
		{
			get { return this.activeMessage; }
			set { this.activeMessage = value; }
		}

		internal int AttachNetwork
		{
			get { return this.lastPropStore; }
			set { this.lastPropStore = value; }
		}

		internal int ReduceDialog
		{
			get { return this.childVariable; }
			set { this.childVariable = value; }
		}

		internal int JoinEmulator
		{
			get { return this.messageCollection; }
			set { this.messageCollection = value; }
		}

		internal DatabaseOptions CopyLine
		{
			get { return this.activeManager; }
			set { this.activeManager = value; }
		}

		internal DatabaseOptions ReplaceTextFile
		{
			get { return this.addressAvailable; }
			set { this.addressAvailable = value; }
		}

		/// <summary>
		/// Null after construction, so it must be assigned before anything indexes it.
		/// </summary>
		internal NetworkDesigner[] HidePartition
		{
			get { return this.lockMap; }
			set { this.lockMap = value; }
		}
	}

	/// <summary>
	/// A node of the list kept by XmlFileStack: the first constructor argument becomes
	/// ReplaceComponent and the second AttachDrive, and the RebuildAddin link starts null, so a new
	/// token is a one-node list.
	/// </summary>
	internal class PartitionToken
	{
		private PartitionToken lineAvailable;
		private int managerInitialized;
		private int activeMessage;

		internal PartitionToken(int lineAvailable, int managerInitialized)
		{
			this.managerInitialized = lineAvailable;
			this.activeMessage = managerInitialized;
		}

		/// <summary>
		/// Next node; XmlFileStack rewrites this link while appending and sorting, so a token
		/// belongs in one list at a time.
		/// </summary>
		internal PartitionToken RebuildAddin
		{
			get { return this.lineAvailable; }
			set { this.lineAvailable = value; }
		}

		internal int ReplaceComponent
		{
			get { return this.managerInitialized; }
			set { this.managerInitialized = value; }
		}

		internal int AttachDrive
		{
			get { return this.activeMessage; }
			set { this.activeMessage = value; }
		}
	}

	internal partial class XmlFileStack
	{
		/// <summary>
		/// Head of the list; null means empty.
		/// </summary>
		private PartitionToken lineAvailable;

		internal XmlFileStack() { }

		/// <summary>
		/// Appends at the tail by walking from the head each time, so n appends take on the order
		/// of n² link steps. The argument's own link is kept, so a token that already points onward
		/// brings its whole chain along.
		/// </summary>
		internal void NavigateXmlFile(PartitionToken lineAvailable)
		{
			if (this.lineAvailable == null)
			{
				this.lineAvailable = lineAvailable;
			}
			else
			{
				PartitionToken navigatorAssigning = this.lineAvailable;
				while (navigatorAssigning.RebuildAddin != null)
				{
					navigatorAssigning = navigatorAssigning.RebuildAddin;
				}
				navigatorAssigning.RebuildAddin = lineAvailable;
			}
		}

		/// <summary>
		/// Drops only the head reference; the nodes keep their links to each other.
		/// </summary>
		internal void SaveLine()
		{
			this.lineAvailable = null;
		}

		/// <summary>
		/// True when the list is empty; SaveLine makes it true again.
		/// </summary>
		internal bool RebuildAddin
		{
			get { return this.lineAvailable == null; }
		}
		 
		/// <summary>
		/// Insertion sort: detaches each node in turn, inserts it through ToggleDatabase into a new
		/// list ascending by ReplaceComponent, then makes that list the head. Nodes with equal keys
		/// keep their former order.
		/// </summary>
		internal void ReplaceComponent()
		{
			PartitionToken observerValidator = null, databaseSynchronizerNavigate = this.lineAvailable;
			// A step counter that starts at, and grows each node by, looked-up values. Once it
			// passes the looked-up bound the method returns at once, so the head field still
			// points at the first original node, whose link ToggleDatabase has already changed.
			int serverSwitch = PaneManagerContextEditor.SaveLine(1606988);
			while (databaseSynchronizerNavigate != null)
			{
				if (serverSwitch > PaneManagerContextEditor.SaveLine(1606992)) return;
				serverSwitch += PaneManagerContextEditor.SaveLine(1606996);
				// Saved first because ToggleDatabase overwrites this node's link.
				PartitionToken environmentWord = databaseSynchronizerNavigate.RebuildAddin;
				observerValidator = this.ToggleDatabase(observerValidator, databaseSynchronizerNavigate);
				databaseSynchronizerNavigate = environmentWord;
			}
			this.lineAvailable = observerValidator;
		}

		/// <summary>
		/// Walks the list in its current order, so pairs reach EditConfig by ascending first value
		/// only after ReplaceComponent has sorted them; each pair's two values go in as the opening
		/// and closing index.
		/// </summary>
		internal void AttachDrive(PageCollection lineAvailable)
		{
			for (PartitionToken managerInitialized = this.lineAvailable; managerInitialized != null; managerInitialized = managerInitialized.RebuildAddin)
			{
				this.EditConfig(lineAvailable, managerInitialized.ReplaceComponent, managerInitialized.AttachDrive);
			}
		}

		/// <summary>
		/// Resolves one bracket pair of the sequence (opening and closing index): the pair takes
		/// the embedding direction when strong text of that direction lies inside it, otherwise the
		/// opposite direction found inside when the text before the pair has it too, and the
		/// neutral marks after each bracket follow the pair. The character classes it tests (the
		/// two strong directions, the neutral mark) are hidden-table values in this part, as in
		/// every other rule of ToolbarSettings, so it throws that the table is not shipped.
		/// </summary>
		private void EditConfig(PageCollection lineAvailable, int managerInitialized, int activeMessage)
		{
			throw HiddenTable.NotShipped();
		}

		/// <summary>
		/// Inserts one node into the sorted list headed by the first argument and returns the new
		/// head. Example with keys 2→5: inserting 1 goes in front (1&lt;2) and becomes the head;
		/// inserting 3 stops before 5 since 3&lt;5, giving 2→3→5; inserting 5 finds no strictly
		/// larger successor and goes after the existing 5, which keeps the sort stable.
		/// </summary>
		private PartitionToken ToggleDatabase(PartitionToken lineAvailable, PartitionToken managerInitialized)
		{
			if (lineAvailable == null)
			{
				// Clears the link so the node does not drag its old successors into the sorted
				// list.
				managerInitialized.RebuildAddin = null;
				return managerInitialized;
			}
			else
			{
				PartitionToken synchronizationSwitch = lineAvailable;
				if (managerInitialized.ReplaceComponent < synchronizationSwitch.ReplaceComponent)
				{
					managerInitialized.RebuildAddin = synchronizationSwitch;
					return managerInitialized;
				}
				else
				{
					PartitionToken processorEmulator;
					while (synchronizationSwitch != null)
					{
						processorEmulator = synchronizationSwitch.RebuildAddin;
						if (processorEmulator == null)
						{
							// At the tail the node ends the list, so its link is cleared before it
							// is attached.
							managerInitialized.RebuildAddin = null;
							synchronizationSwitch.RebuildAddin = managerInitialized;
							return lineAvailable;
						}
						if (managerInitialized.ReplaceComponent < processorEmulator.ReplaceComponent)
						{
							// Splices the node between the current node and the first successor
							// with a larger key.
							synchronizationSwitch.RebuildAddin = managerInitialized;
							managerInitialized.RebuildAddin = processorEmulator;
							return lineAvailable;
						}
						synchronizationSwitch = processorEmulator;
					}
					return lineAvailable;
				}
			}
		}

		/// <summary>
		/// Stores one DatabaseOptions value at two positions of the array, then scans onward from
		/// each. Items whose ReduceDialog matches a looked-up value take the same value, and a scan
		/// ends at the first item whose DetachStore test succeeds. The first scan is bounded by the
		/// second position and leaves by break; the second is bounded by lastPropStore and leaves
		/// the method by return. All positions reached must lie inside the array or indexing
		/// throws.
		/// </summary>
		private void RemoveProcess(NetworkDesigner[] lineAvailable, int managerInitialized, int activeMessage,
			int lastPropStore, DatabaseOptions childVariable)
		{
			lineAvailable[managerInitialized].AttachNetwork = childVariable;
			lineAvailable[activeMessage].AttachNetwork = childVariable;
		 
			// Each loop test turns a comparison into 0 or 1 and compares that with a looked-up
			// value, so the lookup decides which outcome keeps the loop running; the start offset
			// and the step are lookups too.
			for (int i = managerInitialized + PaneManagerContextEditor.SaveLine(1607104);
				(i > activeMessage - PaneManagerContextEditor.SaveLine(1607124) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1607128);
				i += PaneManagerContextEditor.SaveLine(1607120))
			{
				if ((int)lineAvailable[i].ReduceDialog == PaneManagerContextEditor.SaveLine(1607108))
				{
					lineAvailable[i].AttachNetwork = childVariable;
				}
				else if ((lineAvailable[i].DetachStore == PaneManagerContextEditor.SaveLine(1607112) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1607116))
				{
					break;
				}
			}

			for (int j = activeMessage + PaneManagerContextEditor.SaveLine(1607132);
				(j > lastPropStore ? 1 : 0) == PaneManagerContextEditor.SaveLine(1607152);
				j += PaneManagerContextEditor.SaveLine(1607148))
			{
				if ((int)lineAvailable[j].ReduceDialog == PaneManagerContextEditor.SaveLine(1607136))
				{
					lineAvailable[j].AttachNetwork = childVariable;
				}
				else if ((lineAvailable[j].DetachStore == PaneManagerContextEditor.SaveLine(1607140) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1607144))
				{
					return;
				}
			}
		}
	}

	/// <summary>
	/// A plain record of open fields: two ints, a PdfTextDirection and an int array, with no
	/// behaviour of its own.
	/// </summary>
	internal class DeploymentSerializer
	{
		internal int lineAvailable;
		internal int managerInitialized;
		internal PdfTextDirection activeMessage;
		internal int[] lastPropStore;
	}

	/// <summary>
	/// State handed to EditConfig: a NetworkDesigner array of the kind RemoveProcess writes, two
	/// ints and two DatabaseOptions values, each behind a property that only reads or writes its
	/// field.
	/// </summary>
	internal class PageCollection
	{
		private NetworkDesigner[] lineAvailable;
		private int managerInitialized;
		private int activeMessage;
		private DatabaseOptions lastPropStore;
		private DatabaseOptions childVariable;

		internal NetworkDesigner[] AttachDrive
		{
			get { return this.lineAvailable; }
			set { this.lineAvailable = value; }
		}

		internal int ToggleDatabase
		{
			get { return this.managerInitialized; }
			set { this.managerInitialized = value; }
		}

		internal int EditConfig
		{
			get { return this.activeMessage; }
			set { this.activeMessage = value; }
		}

		internal DatabaseOptions RemoveProcess
		{
			get { return this.lastPropStore; }
			set { this.lastPropStore = value; }
		}

		internal DatabaseOptions DisposeMethod
		{
			get { return this.childVariable; }
			set { this.childVariable = value; }
		}
	}

	/// <summary>
	/// Holds a PackageEditor and three strings, stored in constructor order into ReplaceComponent,
	/// AttachDrive, ToggleDatabase and EditConfig; no argument is checked, so nulls are kept as
	/// given.
	/// </summary>
	internal class ToolbarFactory
	{
		private PackageEditor lineAvailable;
		private string managerInitialized;
		private string activeMessage;
		private string lastPropStore;

		internal ToolbarFactory(PackageEditor lineAvailable, string managerInitialized, string activeMessage, string lastPropStore)
		{
			this.lineAvailable = lineAvailable;
			this.managerInitialized = managerInitialized;
			this.activeMessage = activeMessage;
			this.lastPropStore = lastPropStore;
		}

		internal PackageEditor ReplaceComponent
		{
			get { return this.lineAvailable; }
			set { this.lineAvailable = value; }
		}

		internal string AttachDrive
		{
			get { return this.managerInitialized; }
			set { this.managerInitialized = value; }
		}

		internal string ToggleDatabase
		{
			get { return this.activeMessage; }
			set { this.activeMessage = value; }
		}

		internal string EditConfig
		{
			get { return this.lastPropStore; }
			set { this.lastPropStore = value; }
		}
	}
}
