/*
 * Builds an Addin record from a stream by taking a fixed run of 16-bit, 32-bit and byte-array
 * values in the order QuotePackage calls the inherited helpers. It then adds optional trailing
 * fields, and the first value read (cancelSet) decides whether they are present. Every helper call
 * receives the record's uriToken flag by reference, so that one flag carries state across the
 * whole read. messageCount is not read from the stream but derived from three earlier fields. The
 * properties only expose the stored fields; nothing validates or recomputes them after parsing.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Instances can only be created inside this assembly, because the constructor is internal, and
	/// QuotePackage is what normally fills them; the attribute hides the public members from editor
	/// completion.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Addin : ViewCollection
	{
		private ushort cancelSet;

		private short variableHeader;

		private ushort currentKeywords;

		private ushort colorCount;

		private ushort lastAddress;

		private short nodeCount;

		private short outputSet;

		private short propStoreList;

		private short userData;

		private short userDataDisposed;

		private short idEnabled;

		private short activeReason;

		private short managerToken;

		private short dataCache;

		private short optionsToken;

		private short lockLength;

		/// <summary>
		/// Its length comes from SaveLine(1627010), not from stream data, and BuildPlugin then
		/// fills it in place.
		/// </summary>
		private byte[] captionAvailable;

		private uint activeGenerator;

		private uint addressList;

		private uint uriCount;

		private uint colorCollection;

		private uint firstVersion;

		private ushort timerPosition;

		private ushort lockCache;

		private ushort lastWindow;

		private short lastCategory;

		private short dataAvailable;

		private short rootVersion;

		/// <summary>
		/// Derived rather than read: QuotePackage sets it once from lastCategory, dataAvailable and
		/// rootVersion.
		/// </summary>
		private short messageCount;

		private ushort rootLine;

		private ushort versionID;

		/// <summary>
		/// uriID and nextCancel start as SaveLine defaults, and stream values replace them only
		/// when cancelSet passes the check in QuotePackage.
		/// </summary>
		private int uriID;

		private int nextCancel;

		/// <summary>
		/// filterCache and querySet are read from the stream only when cancelSet exceeds
		/// SaveLine(1627026); otherwise filterCache keeps its default of 0 and querySet is computed
		/// instead.
		/// </summary>
		private short filterCache;

		private short querySet;

		internal ushort TestAssembly
		{
			get
			{
				return cancelSet;
			}
			set
			{
				cancelSet = value;
			}
		}

		internal short SplitClient
		{
			get
			{
				return variableHeader;
			}
			set
			{
				variableHeader = value;
			}
		}

		internal ushort PrintDialog
		{
			get
			{
				return currentKeywords;
			}
			set
			{
				currentKeywords = value;
			}
		}

		internal ushort RebuildTextFile
		{
			get
			{
				return colorCount;
			}
			set
			{
				colorCount = value;
			}
		}

		internal ushort DeployProject
		{
			get
			{
				return lastAddress;
			}
			set
			{
				lastAddress = value;
			}
		}

		internal short JoinCommand
		{
			get
			{
				return nodeCount;
			}
			set
			{
				nodeCount = value;
			}
		}

		internal short DeleteTreeNode
		{
			get
			{
				return outputSet;
			}
			set
			{
				outputSet = value;
			}
		}

		internal short ViewLine
		{
			get
			{
				return propStoreList;
			}
			set
			{
				propStoreList = value;
			}
		}

		internal short AttachFile
		{
			get
			{
				return userData;
			}
			set
			{
				userData = value;
			}
		}

		internal short DisposeNetwork
		{
			get
			{
				return userDataDisposed;
			}
			set
			{
				userDataDisposed = value;
			}
		}

		internal short ListComponent
		{
			get
			{
				return idEnabled;
			}
			set
			{
				idEnabled = value;
			}
		}

		internal short ChangeTemplate
		{
			get
			{
				return activeReason;
			}
			set
			{
				activeReason = value;
			}
		}

		internal short ResolveOptions
		{
			get
			{
				return managerToken;
			}
			set
			{
				managerToken = value;
			}
		}

		internal short ListToolbar
		{
			get
			{
				return dataCache;
			}
			set
			{
				dataCache = value;
			}
		}

		internal short Navigate
		{
			get
			{
				return optionsToken;
			}
			set
			{
				optionsToken = value;
			}
		}

		internal short ExitTeltanex
		{
			get
			{
				return lockLength;
			}
			set
			{ lockLength = value; }
		}

		internal byte[] EditQueue
		{
			get
			{
				return captionAvailable;
			}
			set
			{ captionAvailable = value; }
		}

		internal uint RebuildControl
		{
			get
			{
				return activeGenerator;
			}
			set
			{
				activeGenerator = value;
			}
		}

		internal uint RebuildDrive
		{
			get
			{
				return addressList;
			}
			set
			{
				addressList = value;
			}
		}

		internal uint HideCommand
		{
			get
			{
				return uriCount;
			}
			set
			{
				uriCount = value;
			}
		}

		internal uint BuildStub
		{
			get
			{
				return colorCollection;
			}
			set
			{
				colorCollection = value;
			}
		}

		internal uint PrintXmlFile
		{
			get
			{
				return firstVersion;
			}
			set
			{
				firstVersion = value;
			}
		}

		internal ushort RebuildProcess
		{
			get
			{
				return timerPosition;
			}
			set
			{ timerPosition = value; }
		}

		internal ushort NavigateComponent
		{
			get
			{
				return lockCache;
			}
			set
			{
				lockCache = value;
			}
		}

		internal ushort OrderImage
		{
			get
			{
				return lastWindow;
			}
			set
			{
				lastWindow = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short UncheckComponent
		{
			get
			{
				return lastCategory;
			}
			set
			{ lastCategory = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short AllocateDatabase
		{
			get
			{
				return dataAvailable;
			}
			set
			{ dataAvailable = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short EnableAction
		{
			get
			{
				return rootVersion;
			}
			set
			{ rootVersion = value;
			}
		}

		/// <summary>
		/// Setting this does not change the three fields it was derived from, and changing those
		/// fields later does not refresh it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public short ViewAspect
		{
			get
			{
				return messageCount;
			}
			set
			{ messageCount = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort UnregisterRegistry
		{
			get
			{
				return rootLine;
			}
			set
			{ rootLine = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort DeployMenu
		{
			get
			{
				return versionID;
			}
			set
			{ versionID = value;
			}
		}

		internal int ClosePage
		{
			get
			{
				return uriID;
			}
			set
			{
				uriID = value;
			}
		}

		internal int OrderMethod
		{
			get
			{
				return nextCancel;
			}
			set
			{
				nextCancel = value;
			}
		}

		internal short NavigateView
		{
			get
			{
				return filterCache;
			}
			set
			{
				filterCache = value;
			}
		}

		internal short SelectPartition
		{
			get
			{
				return querySet;
			}
			set{
				querySet = value;
			}
		}

		/// <summary>
		/// dataLength is an inherited field; each record type sets its own value in its
		/// constructor, before any parsing.
		/// </summary>
		internal Addin()
		{
			dataLength = PaneManagerContextEditor.SaveLine(1627038);
		}

		/// <summary>
		/// managerInitialized is treated as a byte count from the current stream position: it is
		/// added to that position and compared with the stream length. activeMessage is used only
		/// to scale querySet on the fallback path. The stream must already sit at the start of the
		/// record, because the position is captured first.
		/// </summary>
		internal static Addin QuotePackage(Stream lineAvailable, uint managerInitialized, int activeMessage)
		{
			long position = lineAvailable.Position;
			Addin addin = new Addin();
			// The overrun test runs only for counts above SaveLine(1627002). Example: at position
			// 100 with managerInitialized 50 and a 120-byte stream, 150 > 120 gives 1, and
			// BatchBuild is true only if SaveLine(1627006) is also 1.
			if (managerInitialized > (uint)PaneManagerContextEditor.SaveLine(1627002))
			{
				addin.BatchBuild = ((position + managerInitialized > lineAvailable.Length) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1627006);
			}
			// From here the call order is the record layout. Each helper takes the next value from
			// lineAvailable, so inserting, removing or reordering a line shifts every later field.
			addin.cancelSet = UpdateAddin(lineAvailable, ref addin.uriToken);
			addin.variableHeader = ShowNetwork(lineAvailable, ref addin.uriToken);
			addin.currentKeywords = UpdateAddin(lineAvailable, ref addin.uriToken);
			addin.colorCount = UpdateAddin(lineAvailable, ref addin.uriToken);
			addin.lastAddress = UpdateAddin(lineAvailable, ref addin.uriToken);
			addin.nodeCount = ShowNetwork(lineAvailable, ref addin.uriToken);
			addin.outputSet = ShowNetwork(lineAvailable, ref addin.uriToken);
			addin.propStoreList = ShowNetwork(lineAvailable, ref addin.uriToken);
			addin.userData = ShowNetwork(lineAvailable, ref addin.uriToken);
			addin.userDataDisposed = ShowNetwork(lineAvailable, ref addin.uriToken);
			addin.idEnabled = ShowNetwork(lineAvailable, ref addin.uriToken);
			addin.activeReason = ShowNetwork(lineAvailable, ref addin.uriToken);
			addin.managerToken = ShowNetwork(lineAvailable, ref addin.uriToken);
			addin.dataCache = ShowNetwork(lineAvailable, ref addin.uriToken);
			addin.optionsToken = ShowNetwork(lineAvailable, ref addin.uriToken);
			addin.lockLength = ShowNetwork(lineAvailable, ref addin.uriToken);
			// The buffer is allocated at a fixed size before BuildPlugin fills it.
			addin.captionAvailable = new byte[PaneManagerContextEditor.SaveLine(1627010)];
			BuildPlugin(lineAvailable, addin.captionAvailable, ref addin.uriToken);
			addin.activeGenerator = ReplaceTreeNode(lineAvailable, ref addin.uriToken);
			addin.addressList = ReplaceTreeNode(lineAvailable, ref addin.uriToken);
			addin.uriCount = ReplaceTreeNode(lineAvailable, ref addin.uriToken);
			addin.colorCollection = ReplaceTreeNode(lineAvailable, ref addin.uriToken);
			addin.firstVersion = ReplaceTreeNode(lineAvailable, ref addin.uriToken);
			addin.timerPosition = UpdateAddin(lineAvailable, ref addin.uriToken);
			addin.lockCache = UpdateAddin(lineAvailable, ref addin.uriToken);
			addin.lastWindow = UpdateAddin(lineAvailable, ref addin.uriToken);
			addin.lastCategory = ShowNetwork(lineAvailable, ref addin.uriToken);
			addin.dataAvailable = ShowNetwork(lineAvailable, ref addin.uriToken);
			addin.rootVersion = ShowNetwork(lineAvailable, ref addin.uriToken);
			// The sum is computed in int and then cast to short, so it wraps instead of throwing.
			// Example: 800 - (-200) + 90 = 1090, while 30000 - (-30000) + 0 = 60000 wraps to
			// -5536. The getters return the fields assigned just above.
			addin.messageCount = (short)((addin.UncheckComponent - addin.AllocateDatabase) + addin.EnableAction);
			// These reads follow the derivation, which takes nothing from the stream, so the
			// layout continues directly after rootVersion.
			addin.rootLine = UpdateAddin(lineAvailable, ref addin.uriToken);
			addin.versionID = UpdateAddin(lineAvailable, ref addin.uriToken);
			// The defaults are set first so that records with a small cancelSet still carry
			// defined values.
			addin.uriID = PaneManagerContextEditor.SaveLine(1627014);
			addin.nextCancel = PaneManagerContextEditor.SaveLine(1627018);
			if (addin.cancelSet > PaneManagerContextEditor.SaveLine(1627022))
			{
				// The uint results are cast to int, so any value above int.MaxValue becomes
				// negative.
				addin.uriID = (int)ReplaceTreeNode(lineAvailable, ref addin.uriToken);
				addin.nextCancel = (int)ReplaceTreeNode(lineAvailable, ref addin.uriToken);
			}
			if (addin.cancelSet > PaneManagerContextEditor.SaveLine(1627026))
			{
				addin.filterCache = ShowNetwork(lineAvailable, ref addin.uriToken);
				addin.querySet = ShowNetwork(lineAvailable, ref addin.uriToken);
			}
			else
			{
				// Nothing is read from the stream here; casting the product to short drops any
				// fraction and wraps results that are out of range.
				addin.querySet = (short)(PaneManagerContextEditor.AttachDrive(1627030) * activeMessage);
			}
			return addin;
		}
	}
}
