/*
 * Four plain data classes whose properties read and write private fields with no checks.
 * AssistantSettings and WindowInfo each hold a reference to another instance of their own type,
 * null until set, so instances can be linked into chains. AssistantSettings also groups two
 * AddinTable references, three integers, two PackageLoader references and a TextFileScope array.
 * EditorManager starts with every field at its default, and MethodQueue keeps a NodeInvoker and
 * three strings exactly as passed.
 */
namespace MivaFen.Wpf {
	using System.CodeDom.Compiler;

	internal class AssistantSettings
	{
		private AssistantSettings handlerHeader;
		private AddinTable timerID;
		private AddinTable uriMap;
		private int reasonHeader;
		private int messageToken;
		private int firstVersion;
		private PackageLoader outputInstance;
		private PackageLoader variableInstance;
		private TextFileScope[] currentLine;
		/// <summary>
		/// Wraps the given DirectoryLoader in one new AddinTable and stores that same table behind
		/// both ReplaceFile and ShowDockingPane, so changes made through one show through the other
		/// until either is reassigned. The integer argument becomes EditToolbar and DeletePath is
		/// copied from the loader's CopyDevice once, here. Both PackageLoader properties start as
		/// the static PackageLoader.timerID, and GenerateMenuItem keeps its default of 0. A null
		/// loader throws NullReferenceException when CopyDevice is read.
		/// </summary>
		internal AssistantSettings(int handlerHeader, DirectoryLoader timerID)
		{
			AddinTable table = new AddinTable();
			table.AttachEmulator  = timerID;
			this.messageToken = handlerHeader;
			this.firstVersion = timerID.CopyDevice;
			this.timerID = table;
			this.uriMap = table;
			this.outputInstance = PackageLoader.timerID;
			this.variableInstance = PackageLoader.timerID;
			// SaveQueue and SelectAssistant start null, so readers must check them before use.
			this.currentLine = null;
			this.handlerHeader = null;
		}
		/// <summary>
		/// Link to another AssistantSettings, null until assigned; a walk along these links ends at
		/// the first null.
		/// </summary>
		internal AssistantSettings SelectAssistant
		{
			get
			{
				return this.handlerHeader;
			}
			set
			{
				this.handlerHeader = value;
			}
		}
		internal AddinTable ReplaceFile
		{
			get
			{
				return this.timerID;
			}
			set
			{
				this.timerID = value;
			}
		}
		internal AddinTable ShowDockingPane
		{
			get
			{
				return this.uriMap;
			}
			set
			{
				this.uriMap = value;
			}
		}
		internal int GenerateMenuItem
		{
			get
			{
				return this.reasonHeader;
			}
			set
			{
				this.reasonHeader = value;
			}
		}
		internal int EditToolbar
		{
			get
			{
				return this.messageToken;
			}
			set
			{
				this.messageToken = value;
			}
		}
		internal int DeletePath
		{
			get
			{
				return this.firstVersion;
			}
			set
			{
				this.firstVersion = value;
			}
		}
		internal PackageLoader OpenDevice
		{
			get
			{
				return this.outputInstance;
			}
			set
			{
				this.outputInstance = value;
			}
		}
		internal PackageLoader OpenToolbar
		{
			get
			{
				return this.variableInstance;
			}
			set
			{
				this.variableInstance = value;
			}
		}
		internal TextFileScope[] SaveQueue
		{
			get
			{
				return this.currentLine;
			}
			set
			{
				this.currentLine = value;
			}
		}
	}
	internal class WindowInfo
	{
		private WindowInfo handlerHeader;
		private int timerID;
		private int uriMap;
		/// <summary>
		/// The first argument is stored as LoadDisk and the second as ConnectPath, whatever the
		/// parameter names suggest; AttachEmulator starts null.
		/// </summary>
		internal WindowInfo(int handlerHeader, int timerID)
		{
			this.timerID = handlerHeader;
			this.uriMap = timerID;
		}
		internal WindowInfo AttachEmulator
		{
			get
			{
				return this.handlerHeader;
			}
			set
			{
				this.handlerHeader = value;
			}
		}
		internal int LoadDisk
		{
			get
			{
				return this.timerID;
			}
			set
			{
				this.timerID = value;
			}
		}
		internal int ConnectPath
		{
			get
			{
				return this.uriMap;
			}
			set
			{
				this.uriMap = value;
			}
		}
	}
	internal class EditorManager
	{
		private TextFileScope[] handlerHeader;
		private int timerID;
		private int uriMap;
		private PackageLoader reasonHeader;
		private PackageLoader messageToken;
		/// <summary>
		/// Leaves the TextFileScope array and both PackageLoader references null and both integers
		/// at 0, so callers set each property after construction.
		/// </summary>
		public EditorManager()
		{
		}
		internal TextFileScope[] ConnectPath
		{
			get
			{
				return this.handlerHeader;
			}
			set
			{
				this.handlerHeader = value;
			}
		}
		internal int SelectActivator
		{
			get
			{
				return this.timerID;
			}
			set
			{
				this.timerID = value;
			}
		}
		internal int CheckBuilder
		{
			get
			{
				return this.uriMap;
			}
			set
			{
				this.uriMap = value;
			}
		}
		internal PackageLoader CloseConnection
		{
			get
			{
				return this.reasonHeader;
			}
			set
			{
				this.reasonHeader = value;
			}
		}
		internal PackageLoader SelectAssistant
		{
			get
			{
				return this.messageToken;
			}
			set
			{
				this.messageToken = value;
			}
		}
	}
	internal class MethodQueue
	{
		private NodeInvoker handlerHeader;
		private string timerID;
		private string uriMap;
		private string reasonHeader;
		/// <summary>
		/// Stores the arguments in order as LoadDisk, ConnectPath, SelectActivator and
		/// CheckBuilder; null values are kept as given.
		/// </summary>
		internal MethodQueue(NodeInvoker handlerHeader, string timerID, string uriMap, string reasonHeader)
		{
			this.handlerHeader = handlerHeader;
			this.timerID = timerID;
			this.uriMap = uriMap;
			this.reasonHeader = reasonHeader;
		}
		internal NodeInvoker LoadDisk
		{
			get
			{
				return this.handlerHeader;
			}
			set
			{
				this.handlerHeader = value;
			}
		}
		internal string ConnectPath
		{
			get
			{
				return this.timerID;
			}
			set
			{
				this.timerID = value;
			}
		}
		internal string SelectActivator
		{
			get
			{
				return this.uriMap;
			}
			set
			{
				this.uriMap = value;
			}
		}
		internal string CheckBuilder
		{
			get
			{
				return this.reasonHeader;
			}
			set
			{
				this.reasonHeader = value;
			}
		}
	}
}
