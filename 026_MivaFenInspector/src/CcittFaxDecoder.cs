/*
 * Builds a decoder whose options come from an AddinHelper, falling back to a new one when none is
 * passed. The constructor reads each int or bool option through AttachConnection or SaveMemory. It
 * then derives the row-buffer length from columns, allocates two equal-length byte buffers and
 * sets the remaining counters and the bit buffer to their starting values. The order matters: the
 * buffer length needs columns, and childAddress needs the int already read into the lineAvailable
 * field.
 */
namespace MivaFen.Inspector
{
	internal partial class CcittFaxDecoder
	{
		internal CcittFaxDecoder(AddinHelper lineAvailable)
		{
			// The parameter shadows the int field of the same name, so the unqualified
			// lineAvailable below is the helper and this.lineAvailable is the field. Replacing
			// null here keeps every helper call below from dereferencing null.
			if (lineAvailable == null)
			{
				lineAvailable = new AddinHelper();
			}
			this.lineAvailable = lineAvailable.AttachConnection(IconConverterContextEditor.NavigateXmlFile(183914), PaneManagerContextEditor.SaveLine(1811023));
			// Each bool option passes a SaveLine result compared with zero, so any nonzero value
			// counts as true.
			this.managerInitialized = lineAvailable.SaveMemory(IconConverterContextEditor.NavigateXmlFile(500804), PaneManagerContextEditor.SaveLine(1811027) != 0);
			this.activeMessage = lineAvailable.SaveMemory(IconConverterContextEditor.NavigateXmlFile(500781), PaneManagerContextEditor.SaveLine(1811031) != 0);
			this.lastPropStore = lineAvailable.SaveMemory(IconConverterContextEditor.NavigateXmlFile(500713), PaneManagerContextEditor.SaveLine(1811035) != 0);
			this.activeManager = lineAvailable.SaveMemory(IconConverterContextEditor.NavigateXmlFile(499237), PaneManagerContextEditor.SaveLine(1811039) != 0);
			this.columns = lineAvailable.AttachConnection(IconConverterContextEditor.NavigateXmlFile(499882), PaneManagerContextEditor.SaveLine(1811043));
			// Buffer size is derived from columns, so columns must be read first:
			// subtract a base, shift right, then add an offset. The right shift on an int is
			// arithmetic, so a value below the base stays negative. A negative result makes the
			// allocations below throw OverflowException.
			this.addressAvailable = ((this.columns - PaneManagerContextEditor.SaveLine(1811047) >> PaneManagerContextEditor.SaveLine(1811051)) + PaneManagerContextEditor.SaveLine(1811055));
			// dataHeader and referenceRow always share the length addressAvailable, so an index
			// valid in one is valid in the other.
			this.dataHeader = new byte[this.addressAvailable];
			this.referenceRow = new byte[this.addressAvailable];
			this.lockMap = PaneManagerContextEditor.SaveLine(1811059);
			this.usedBits = PaneManagerContextEditor.SaveLine(1811063);
			this.bitBuffer = (uint)PaneManagerContextEditor.SaveLine(1811067);
			this.nextWrapper = (ResourceInvoker)PaneManagerContextEditor.SaveLine(1811071);
			this.position = PaneManagerContextEditor.SaveLine(1811075);
			this.logHeader = (PaneManagerContextEditor.SaveLine(1811079) != 0);
			this.categoryEnabled = PaneManagerContextEditor.SaveLine(1811083);
			// Compares the int field set from AttachConnection at the top of the constructor, so
			// that assignment must stay before this one.
			this.childAddress = ((this.lineAvailable < PaneManagerContextEditor.SaveLine(1811087)) ? PaneManagerContextEditor.SaveLine(1811095) : PaneManagerContextEditor.SaveLine(1811091));
			this.messageCollection = PaneManagerContextEditor.SaveLine(1811099);
		}

		private int lineAvailable;

		private bool managerInitialized;

		private bool activeMessage;

		private bool lastPropStore;

		private int columns;

		private int messageCollection;

		private bool activeManager;

		/// <summary>
		/// Holds the length used for both dataHeader and referenceRow when the constructor
		/// allocates them.
		/// </summary>
		private int addressAvailable;

		private int lockMap;

		private int usedBits;

		private int position;

		private int categoryEnabled;

		private int childAddress;

		private bool logHeader;

		/// <summary>
		/// Because bitBuffer is unsigned, right shifts on it fill with zeros, unlike the arithmetic
		/// shift used for the buffer length.
		/// </summary>
		private uint bitBuffer;

		private byte[] dataHeader;

		private byte[] referenceRow;

		private ResourceInvoker nextWrapper;

		private static byte[] managerEnabled;

		private static byte[] idAvailable;

		private const int rootWindow = 8;

		private const int sessionDisposed = 7;

		private const int firstPath = 7;

		private const int lineHeader = 6;

		private const int reasonPosition = -1;

		private const int nameCount = -2;

		private const int currentCategory = -3;

		private const int currentSyncObject = -4;

		private const int pathCount = -5;

		private const int windowSet = 0;

		private const int captionCache = 1;

		private const int lastUrl = 2;

		private const int childContainer = 3;

		private const int keywordsLength = 4;

		private const int generatorSet = 5;

		private const int nextVariable = 6;

		/// <summary>
		/// These are jagged arrays, so each inner row can have its own length.
		/// </summary>
		private static int[][] managerHandle;

		private static int[][] lastSyncObject;

		private static int[][] variableAvailable;

		private static byte[] currentUrl;

		private static byte[] variableCollection;
	}
}
