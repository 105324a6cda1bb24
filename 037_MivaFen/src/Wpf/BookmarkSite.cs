/*
 * Parses a family of offset-linked binary tables from a seekable stream into object graphs, then
 * answers id lookups against them. Each static reader records the stream position where its table
 * starts, reads fixed 16-bit header fields in order, and then seeks to start plus each nonzero
 * offset to parse a subtable; a zero offset means the subtable is absent and its field stays null.
 * StreamToken dispatches every subtable by a shared type number from 1 to 9, where type 9 goes
 * through BookmarkSite to reach the real type. Reads pass an isValid flag by reference so that any
 * read can mark its record invalid. Lookups return -1, false or null when an id or index is not
 * covered.
 */
namespace MivaFen.Wpf {
	#region BookmarkSite

	internal class BookmarkSite : SolutionLoader {
 
		public BookmarkSite() {
		}
 
		/// <summary>
		/// Reads a wrapper header: a 16-bit format, a 16-bit inner type returned through
		/// parentAddress, and a 32-bit offset. It then seeks to that offset and parses the subtable
		/// with the reader that matches the inner type. Types 1 to 8 use the same readers as
		/// StreamToken. Type 9 and any unknown type yield null, so a wrapper never leads to another
		/// wrapper. The caller uses parentAddress to tag the result with the inner type instead of
		/// 9.
		/// </summary>
		internal static SolutionLoader ReplaceProcess(System.IO.Stream generator, DeviceConverter currentManager, out ushort parentAddress) {
			long start = generator.Position;
			bool valid = true;
			ushort format = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref valid);
			parentAddress = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref valid);
			uint offset = MivaFen.Graphics.Fonts.Otf.OtfTable.InsertDirectory(generator, ref valid);
			// The offset counts from start, the position before the header was read, not from the
			// position after it.
			long position = generator.Seek(start + offset, System.IO.SeekOrigin.Begin);
			switch (parentAddress) {
			case 1:
				return DatabaseSettings.ReplaceProcess(generator);
			case 2:
				return AssemblyQueue.ReplaceProcess(generator);
			case 3:
				return DeviceToken.ReplaceProcess(generator);
			case 4:
				return BookmarkToken.ReplaceProcess(generator);
			case 5:
				return MethodFactory.ReplaceProcess(generator);
			case 6:
				return ToolbarAttribute.ReplaceProcess(generator);
			case 7:
				// Types 7 and 8 get a null second argument, so no outer context is attached to
				// them here.
				return DatabaseToken.ReplaceProcess(generator, null);
			case 8:
				return StreamLoader.ReplaceProcess(generator, null);
			case 9:
				break;
			}
			return null;
		}
 
		public override string ToString() {
			// The text comes from ReferenceConverter.ShowStub with a fixed id; the other ToString
			// overrides below work the same way with their own ids.
			return ReferenceConverter.ShowStub(130947);
		}
	}
	
	#endregion
	
	#region StreamToken

	/// <summary>
	/// One parsed table of the list. The inherited categoryCollection gives the subtable type and
	/// lockDisposed gives the subtable offsets; rootMessage holds the parsed subtables in the same
	/// order as those offsets.
	/// </summary>
	internal class StreamToken : DirectorySettings {
 
		private SolutionLoader[] rootMessage;
 
		internal StreamToken() {
		}
 
		internal SolutionLoader[] ProcessFile {
			get {
				return this.rootMessage;
			}
		}
 
		/// <summary>
		/// currentManager is the declared byte length of the table. When it is positive, the table
		/// is flagged invalid if start plus that length passes the end of the stream, but parsing
		/// still goes on. For example, start 100 and length 50 in a 120-byte stream gives 150 &gt;
		/// 120, so IsValid is false. parentAddress is only passed on to BookmarkSite for type 9.
		/// </summary>
		internal static StreamToken ReplaceProcess(System.IO.Stream generator, int currentManager, DeviceConverter parentAddress) {
			long start = generator.Position;
			StreamToken table = new StreamToken();
 
			if (currentManager > 0) {
				table.IsValid = (start + currentManager <= generator.Length);
			}
			 
			// The loop below depends on this call having set categoryCollection and lockDisposed
			// on table, because they choose the reader and size rootMessage.
			DirectorySettings.PublishXmlFile(table, generator);
			 
			ushort extensionType = 0;
			 
			table.rootMessage = new SolutionLoader[table.lockDisposed.Length];
			 
			for (int index = 0; index < table.lockDisposed.Length; index++) {
				// Every subtable offset counts from the table start and each reader begins from a
				// fresh seek, so readers do not need to restore the stream position.
				long position = generator.Seek((start + table.lockDisposed[index]), System.IO.SeekOrigin.Begin);
				switch (table.categoryCollection) {
				case 1:
					table.rootMessage[index] = DatabaseSettings.ReplaceProcess(generator);
					break;
				case 2:
					table.rootMessage[index] = AssemblyQueue.ReplaceProcess(generator);
					break;
				case 3:
					table.rootMessage[index] = DeviceToken.ReplaceProcess(generator);
					break;
				case 4:
					table.rootMessage[index] = BookmarkToken.ReplaceProcess(generator);
					break;
				case 5:
					table.rootMessage[index] = MethodFactory.ReplaceProcess(generator);
					break;
				case 6:
					table.rootMessage[index] = ToolbarAttribute.ReplaceProcess(generator);
					break;
				case 7:
					table.rootMessage[index] = DatabaseToken.ReplaceProcess(generator, null);
					break;
				case 8:
					table.rootMessage[index] = StreamLoader.ReplaceProcess(generator, null);
					break;
				case 9:
					// extensionType receives the inner type read from the wrapper and is used by
					// the tagging step below.
					table.rootMessage[index] = BookmarkSite.ReplaceProcess(generator, parentAddress, out extensionType);
					break;
				}
				 
				if (table.rootMessage[index] != null) {
					// Tags each subtable with its effective type: the inner type for type-9
					// wrappers, otherwise the table's own type. For example, a type-9 entry whose
					// wrapper holds type 4 is tagged 4. Null results from unknown types are left
					// untagged.
					table.rootMessage[index].IncreaseTemplate = ((table.categoryCollection == 9) ? extensionType : table.categoryCollection);
				}
			}
			return table;
		}
 
		internal override bool EditDevice() {
			return false;
		}
 
		/// <summary>
		/// Reports whether any non-null subtable covers the id and stops at the first hit. It
		/// returns false when rootMessage is empty or every entry is null.
		/// </summary>
		internal override bool JoinAspect(int generator) {
			bool found = false;
			for (int index = 0; index < this.rootMessage.Length; index++) {
				found = (this.rootMessage[index] != null) && this.rootMessage[index].JoinAspect(generator);
				if (found) {
					break;
				}
			}
			return found;
		}
 
		public override string ToString() {
			return ReferenceConverter.ShowStub(131004);
		}
	}
	
	#endregion
	
	#region IconStream

	/// <summary>
	/// Named constants for the subtable type numbers 1 through 9 used by the dispatch switches; 9
	/// is the wrapper type that BookmarkSite reads.
	/// </summary>
	internal class IconStream {
 
		internal const ushort generator = 0x1;
 
		internal const ushort currentManager = 2;
 
		internal const ushort parentAddress = 0x3;
 
		internal const ushort syncObjectLength = 4;
 
		internal const ushort childName = 5;
 
		internal const ushort keywordsHandle = 6;
 
		internal const ushort rootGenerator = 7;

		internal const ushort nodeInstance = 8;
 
		internal const ushort syncObjectList = 0x9;
 
		public IconStream() {
		}
	}
	
	#endregion
	
	#region ActivityTree

	internal class ActivityTree : MivaFen.Graphics.Fonts.Otf.OtfTable {
 
		public ActivityTree() {
		}
 
		/// <summary>
		/// Reads a 16-bit count and then that many consecutive StreamDesigner records. Each record
		/// resolves its own offset against the position where the count was read, so that start is
		/// passed to every record. A count of zero gives an empty array, never null.
		/// </summary>
		internal static StreamDesigner[] ReplaceProcess(System.IO.Stream generator) {
			StreamDesigner[] records = null;
			bool valid = true;
			uint start = (uint)generator.Position;
			ushort count = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref valid);
			records = new StreamDesigner[count];
			for (ushort index = 0; (index < count); index++) {
				records[index] = StreamDesigner.ReplaceProcess(generator, start);
			}
			return records;
		}
	}
	
	#endregion
	
	#region StreamDesigner

	internal class StreamDesigner : MivaFen.Graphics.Fonts.Otf.OtfTable {
 
		private int parentQuery;
 
		private TemplateSet addressCache;
 
		public StreamDesigner() {
		}
 
		internal int AddDisk {
			get {
				return this.parentQuery;
			}
		}
 
		internal TemplateSet NavigateDockingPane {
			get {
				return this.addressCache;
			}
		}
 
		/// <summary>
		/// Reads a 16-bit value and a 16-bit offset. The offset counts from currentManager, the
		/// start of the enclosing array, not from this record. The nested TemplateSet is parsed
		/// only when the offset is nonzero. Afterwards the position is restored, so the next record
		/// in the array is read from just after this one's 4 bytes. For example, array start 200
		/// and offset 30 parse the TemplateSet at 230 and then return.
		/// </summary>
		internal static StreamDesigner ReplaceProcess(System.IO.Stream generator, uint currentManager) {
			StreamDesigner record = new StreamDesigner();
			record.parentQuery = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref record.isValid);
			ushort offset = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref record.isValid);
			if ((offset != 0)) {
				long position = generator.Position;
				generator.Seek((currentManager + offset), System.IO.SeekOrigin.Begin);
				record.addressCache = TemplateSet.ReplaceProcess(generator);
				generator.Position = position;
			}
			return record;
		}
	}
	
	#endregion
	
	#region MethodFactory

	internal class MethodFactory : SolutionLoader {
 
		protected ushort addressList;
 
		protected int userDataAvailable;
 
		private DirectoryQueue sessionCollection;
 
		private DirectoryQueue outputToken;
 
		private StreamDesigner[] urlID;
 
		private TemplateSet[][][] uriList;
 
		public MethodFactory() {
		}
 
		internal ushort TestAssistant {
			get {
				return this.addressList;
			}
			set {
				this.addressList = value;
			}
		}
 
		internal int OrderSymbol {
			get {
				return this.userDataAvailable;
			}
			set {
				this.userDataAvailable = value;
			}
		}
 
		internal DirectoryQueue ReplaceBitmap {
			get {
				return this.sessionCollection;
			}
		}
 
		internal DirectoryQueue InsertView {
			get {
				return this.outputToken;
			}
		}
 
		internal StreamDesigner[] FreeQueue {
			get {
				return this.urlID;
			}
		}
 
		internal TemplateSet[][][] DisconnectProcess {
			get {
				return this.uriList;
			}
		}
 
		/// <summary>
		/// The header holds six 16-bit fields in fixed order: a value kept in addressList, two
		/// coverage offsets, an entries-per-component count kept in userDataAvailable, a records
		/// offset and an array offset. All offsets count from start. Each block is reached by its
		/// own absolute seek, so the four blocks below can be parsed in any order.
		/// </summary>
		internal static MethodFactory ReplaceProcess(System.IO.Stream generator) {
			long start = generator.Position;
			MethodFactory table = new MethodFactory();
			table.addressList = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref table.isValid);
			ushort firstCoverageOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref table.isValid);
			ushort secondCoverageOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref table.isValid);
			table.userDataAvailable = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref table.isValid);
			ushort recordsOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref table.isValid);
			ushort arrayOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref table.isValid);
			if ((firstCoverageOffset > 0)) {
				long position = generator.Seek((start + firstCoverageOffset), System.IO.SeekOrigin.Begin);
				table.sessionCollection = DirectoryQueue.ReplaceProcess(generator);
			}
			if ((secondCoverageOffset > 0)) {
				long position = generator.Seek((start + secondCoverageOffset), System.IO.SeekOrigin.Begin);
				table.outputToken = DirectoryQueue.ReplaceProcess(generator);
			}
			if ((recordsOffset > 0)) {
				long position = generator.Seek((start + recordsOffset), System.IO.SeekOrigin.Begin);
				table.urlID = ActivityTree.ReplaceProcess(generator);
			}
			// The array block has three levels. It starts with a count and that many offsets
			// relative to the array start. Each offset leads to a sub-block that holds a component
			// count followed by componentCount × userDataAvailable anchor offsets, stored row by
			// row.
			if ((arrayOffset > 0)) {
				long position = generator.Seek((start + arrayOffset), System.IO.SeekOrigin.Begin);
				ushort attachCount = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref table.isValid);
				ushort[] attachOffsets = new ushort[attachCount];
				MivaFen.Graphics.Fonts.Otf.OtfTable.QuoteForm(generator, attachOffsets, ref table.isValid);
				table.uriList = new TemplateSet[attachCount][][];
				for (int attachIndex = 0; (attachIndex < attachCount); attachIndex++) {
					generator.Seek((start + (arrayOffset + attachOffsets[attachIndex])), System.IO.SeekOrigin.Begin);
					ushort componentCount = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref table.isValid);
					table.uriList[attachIndex] = new TemplateSet[componentCount][];
					// Anchor offsets are flattened: entry (component c, class k) sits at c *
					// userDataAvailable + k. For example, with 3 per component, component 1 class
					// 2 is index 5.
					ushort[] anchorOffsets = new ushort[componentCount * table.userDataAvailable];
					MivaFen.Graphics.Fonts.Otf.OtfTable.QuoteForm(generator, anchorOffsets, ref table.isValid);
					for (int componentIndex = 0; (componentIndex < componentCount); componentIndex++) {
						table.uriList[attachIndex][componentIndex] = new TemplateSet[table.userDataAvailable];
						for (int classIndex = 0; (classIndex < table.userDataAvailable); classIndex++) {
							if ((anchorOffsets[(componentIndex * table.userDataAvailable) + classIndex] != 0)) {
								// An anchor offset counts from its own sub-block, so its absolute
								// position is start + arrayOffset + that sub-block's offset + the
								// anchor offset. Zero offsets leave the slot null.
								long anchorPosition = generator.Seek((start + ((arrayOffset + attachOffsets[attachIndex]) + anchorOffsets[(componentIndex * table.userDataAvailable) + classIndex])), System.IO.SeekOrigin.Begin);
								table.uriList[attachIndex][componentIndex][classIndex] = TemplateSet.ReplaceProcess(generator);
							}
						}
					}
				}
			}
			return table;
		}
 
		/// <summary>
		/// Returns the entry for sub-block generator, component currentManager and class
		/// parentAddress. It returns null when an index is too large or the stored offset was zero.
		/// Indexes must be non-negative, and uriList exists only if the array offset was nonzero.
		/// </summary>
		internal TemplateSet CloneSolution(int generator, int currentManager, int parentAddress) {
			TemplateSet anchor = null;
			if ((generator < this.uriList.Length)) {
				if (((((currentManager < this.uriList[generator].Length)) && (null != this.uriList[generator][currentManager])) 
							&& (parentAddress < this.uriList[generator][currentManager].Length))) {
					anchor = this.uriList[generator][currentManager][parentAddress];
				}
			}
			return anchor;
		}
 
		/// <summary>
		/// Coverage is tested against the first coverage table only, which exists only if its
		/// offset was nonzero.
		/// </summary>
		internal override bool JoinAspect(int generator) {
			return this.sessionCollection.JoinAspect(generator);
		}
 
		public override string ToString() {
			return ReferenceConverter.ShowStub(131126);
		}
	}
	
	#endregion
	
	#region ToolbarAttribute

	internal class ToolbarAttribute : SolutionLoader {
 
		protected ushort addressList;
 
		private DirectoryQueue syncObjectPosition;
 
		private DirectoryQueue previousPropStore;
 
		private StreamDesigner[] pathHeader;
 
		private TemplateSet[][] userDataHeader;
 
		public ToolbarAttribute() {
		}
 
		internal ushort TestAssistant {
			get {
				return this.addressList;
			}
			set {
				this.addressList = value;
			}
		}
 
		internal DirectoryQueue AttachMenuItem {
			get {
				return this.syncObjectPosition;
			}
		}
 
		internal DirectoryQueue TestControl {
			get {
				return this.previousPropStore;
			}
		}
 
		internal StreamDesigner[] UnregisterFunction {
			get {
				return this.pathHeader;
			}
		}
 
		internal TemplateSet[][] ViewOutline {
			get {
				return this.userDataHeader;
			}
		}
 
		/// <summary>
		/// The header has the same six fields as MethodFactory, but the fourth, classCount, is kept
		/// only locally. The array block has two levels: a base count, then baseCount × classCount
		/// anchor offsets, each relative to the array start.
		/// </summary>
		internal static ToolbarAttribute ReplaceProcess(System.IO.Stream generator) {
			long start = generator.Position;
			ToolbarAttribute table = new ToolbarAttribute();
			table.addressList = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref table.isValid);
			ushort firstCoverageOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref table.isValid);
			ushort secondCoverageOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref table.isValid);
			ushort classCount = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref table.isValid);
			ushort recordsOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref table.isValid);
			ushort arrayOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref table.isValid);
			if ((firstCoverageOffset > 0)) {
				generator.Seek((start + firstCoverageOffset), System.IO.SeekOrigin.Begin);
				table.syncObjectPosition = DirectoryQueue.ReplaceProcess(generator);
			}
			if ((secondCoverageOffset > 0)) {
				long position = generator.Seek((start + secondCoverageOffset), System.IO.SeekOrigin.Begin);
				table.previousPropStore = DirectoryQueue.ReplaceProcess(generator);
			}
			if ((recordsOffset > 0)) {
				long position = generator.Seek((start + recordsOffset), System.IO.SeekOrigin.Begin);
				table.pathHeader = ActivityTree.ReplaceProcess(generator);
			}
			if ((arrayOffset > 0)) {
				long position = generator.Seek((start + arrayOffset), System.IO.SeekOrigin.Begin);
				ushort baseCount = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref table.isValid);
				// Offsets are stored row by row. For example, 2 bases and 3 classes give 6
				// offsets, and base 1 class 0 is index 3.
				ushort[] anchorOffsets = new ushort[(baseCount * classCount)];
				MivaFen.Graphics.Fonts.Otf.OtfTable.QuoteForm(generator, anchorOffsets, ref table.isValid);
				table.userDataHeader = new TemplateSet[baseCount][];
				for (int baseIndex = 0; (baseIndex < baseCount); baseIndex++) {
					table.userDataHeader[baseIndex] = new TemplateSet[classCount];
					for (int classIndex = 0; (classIndex < classCount); classIndex++) {
						if ((anchorOffsets[(baseIndex * classCount) + classIndex] != 0)) {
							generator.Seek((start + (arrayOffset + anchorOffsets[(baseIndex * classCount) + classIndex])), System.IO.SeekOrigin.Begin);
							table.userDataHeader[baseIndex][classIndex] = TemplateSet.ReplaceProcess(generator);
						}
					}
				}
			}
			return table;
		}
 
		/// <summary>
		/// Returns the entry for base generator and class currentManager, or null when an index is
		/// too large or the offset was zero. This requires that the array block was parsed and that
		/// indexes are non-negative.
		/// </summary>
		internal TemplateSet SplitDialog(int generator, int currentManager) {
			TemplateSet anchor = null;
			if ((generator < this.userDataHeader.Length)) {
				if (((null != this.userDataHeader[generator]) 
							&& (currentManager < this.userDataHeader[generator].Length))) {
					anchor = this.userDataHeader[generator][currentManager];
				}
			}
			return anchor;
		}
 
		/// <summary>
		/// Requires the first coverage table, present only if its offset was nonzero.
		/// </summary>
		internal override bool JoinAspect(int generator) {
			return this.syncObjectPosition.JoinAspect(generator);
		}
 
		public override string ToString() {
			return ReferenceConverter.ShowStub(131217);
		}
	}
	
	#endregion
	
	#region AssemblyQueue

	internal class AssemblyQueue : SolutionLoader {
 
		protected ushort addressList;
 
		protected short parentManager;
 
		protected short managerDisposed;
 
		protected DirectoryQueue timerCollection;
 
		public AssemblyQueue() {
		}
 
		internal ushort TestAssistant {
			get {
				return this.addressList;
			}
			set {
				this.addressList = value;
			}
		}
 
		/// <summary>
		/// Peeks the 16-bit format, then steps back two bytes so the format-specific reader sees
		/// the table from its first byte. It dispatches format 1 or 2; any other format, or a
		/// failed read, returns null.
		/// </summary>
		internal static AssemblyQueue ReplaceProcess(System.IO.Stream generator) {
			long start = generator.Position;
			AssemblyQueue table = null;
			bool valid = true;
			ushort format = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref valid);
			if (valid) {
				long position = generator.Seek(-2, System.IO.SeekOrigin.Current);
				switch (format) {
				case 1:
					table = BookmarkInfo.TogglePackage(generator);
					break;
				case 2:
					table = SelectionList.DisconnectAssistant(generator);
					break;
				}
			}
			return table;
		}
 
		/// <summary>
		/// timerCollection must have been set by the format-specific reader, or this call fails.
		/// </summary>
		internal override bool JoinAspect(int generator) {
			return this.timerCollection.JoinAspect(generator);
		}
 
		/// <summary>
		/// Returns the zero-based coverage index of the id, or -1 when the id is not covered.
		/// </summary>
		internal int DeploySolution(int generator) {
			return this.timerCollection.ViewMemory(generator);
		}
	}
	
	#endregion
	
	#region BookmarkDesigner

	internal class BookmarkDesigner : MivaFen.Graphics.Fonts.Otf.OtfTable {
 
		private ushort outputAvailable;
 
		private AddinInfo nameEnabled;
 
		private AddinInfo captionID;
 
		public BookmarkDesigner() {
		}
 
		internal ushort ViewConfig {
			get {
				return this.outputAvailable;
			}
		}
 
		internal AddinInfo DeployConfig {
			get {
				return this.nameEnabled;
			}
		}
 
		internal AddinInfo LoadDevice {
			get {
				return this.captionID;
			}
		}
 
		/// <summary>
		/// Reads an optional 16-bit value when currentManager is true. It then reads up to two
		/// AddinInfo records whose layouts come from the flag words parentAddress and
		/// syncObjectLength. A zero flag word skips its record and leaves the record null. All
		/// fields are read one after another with no seeks, so this order must match the binary
		/// layout.
		/// </summary>
		internal static BookmarkDesigner ReplaceProcess(System.IO.Stream generator, bool currentManager, short parentAddress, short syncObjectLength) {
			BookmarkDesigner record = new BookmarkDesigner();
			if (currentManager) {
				record.outputAvailable = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref record.isValid);
			}
			if ((parentAddress != 0)) {
				record.nameEnabled = AddinInfo.IncreaseQueue(generator, parentAddress);
			}
			if ((syncObjectLength != 0)) {
				record.captionID = AddinInfo.IncreaseQueue(generator, syncObjectLength);
			}
			return record;
		}
	}
	
	#endregion
	
	#region IconDesigner

	internal class IconDesigner : DatabaseSettings {
 
		private AddinInfo childGenerator;
 
		internal IconDesigner() {
		}
 
		internal AddinInfo ResolveView {
			get {
				return this.childGenerator;
			}
		}
 
		/// <summary>
		/// Reads a signed 16-bit field into addressList, a coverage offset relative to start, and a
		/// flag word into nodeID. The flag word sets the layout of the single AddinInfo read right
		/// after it. The coverage is parsed last because reaching it needs a seek away from the
		/// sequential fields.
		/// </summary>
		internal static IconDesigner TogglePackage(System.IO.Stream generator) {
			long start = generator.Position;
			IconDesigner table = new IconDesigner();
			table.addressList = MivaFen.Graphics.Fonts.Otf.OtfTable.CloseXmlFile(generator, ref table.isValid);
			ushort coverageOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref table.isValid);
			table.nodeID = MivaFen.Graphics.Fonts.Otf.OtfTable.CloseXmlFile(generator, ref table.isValid);
			table.childGenerator = AddinInfo.IncreaseQueue(generator, table.nodeID);
			if ((coverageOffset > 0)) {
				generator.Seek((start + coverageOffset), System.IO.SeekOrigin.Begin);
				table.timerCollection = DirectoryQueue.ReplaceProcess(generator);
			}
			return table;
		}
 
		public override string ToString() {
			return ReferenceConverter.ShowStub(131434);
		}
	}
	
	#endregion
	
	#region AddinInfo

	/// <summary>
	/// A record of up to eight optional 16-bit fields whose presence is set by bits of a flag word.
	/// Bits 0x1 to 0x8 select signed fields and bits 0x10 to 0x80 select unsigned fields.
	/// </summary>
	internal class AddinInfo : MivaFen.Graphics.Fonts.Otf.OtfTable {
 
		private short addressList;
 
		internal const short optionsID = 0x1;
 
		internal const short parentReason = 0x2;
 
		internal const short versionMap = 0x4;
 
		internal const short outputDisposed = 0x8;
 
		internal const short userDataPosition = 0x10;
 
		internal const short parentLog = 0x20;
 
		internal const short logCollection = 0x40;
 
		internal const short variableInstance = 0x80;
 
		private short keywordsCollection;
 
		private short firstTimer;
 
		private short captionHeader;
 
		private short reasonInitialized;
 
		private ushort pathCollection;
 
		private ushort dataInitialized;
 
		private ushort parentKeywords;
 
		private ushort childPath;
 
		public AddinInfo() {
		}
 
		internal short TestAssistant {
			get {
				return this.addressList;
			}
		}
 
		internal short ClearSymbol {
			get {
				return this.keywordsCollection;
			}
		}
 
		internal short ExitForm {
			get {
				return this.firstTimer;
			}
		}
 
		internal short CleanDeployment {
			get {
				return this.captionHeader;
			}
		}
 
		internal short ExtractAddin {
			get {
				return this.reasonInitialized;
			}
		}
 
		/// <summary>
		/// Fields are read in ascending bit order and only for set bits, so the record takes two
		/// bytes per set bit among the low eight. For example, flags 0x5 read two signed fields,
		/// into keywordsCollection and captionHeader, for 4 bytes. Higher bits are kept in
		/// addressList but cause no reads.
		/// </summary>
		internal static AddinInfo IncreaseQueue(System.IO.Stream generator, short currentManager) {
			AddinInfo record = new AddinInfo();
			record.addressList = currentManager;
			if (((currentManager 
						& AddinInfo.optionsID) 
						== AddinInfo.optionsID)) {
				record.keywordsCollection = MivaFen.Graphics.Fonts.Otf.OtfTable.CloseXmlFile(generator, ref record.isValid);
			}
			if (((currentManager 
						& AddinInfo.parentReason) 
						== AddinInfo.parentReason)) {
				record.firstTimer = MivaFen.Graphics.Fonts.Otf.OtfTable.CloseXmlFile(generator, ref record.isValid);
			}
			if (((currentManager 
						& AddinInfo.versionMap) 
						== AddinInfo.versionMap)) {
				record.captionHeader = MivaFen.Graphics.Fonts.Otf.OtfTable.CloseXmlFile(generator, ref record.isValid);
			}
			if (((currentManager 
						& AddinInfo.outputDisposed) 
						== AddinInfo.outputDisposed)) {
				record.reasonInitialized = MivaFen.Graphics.Fonts.Otf.OtfTable.CloseXmlFile(generator, ref record.isValid);
			}
			if (((currentManager 
						& AddinInfo.userDataPosition) 
						== AddinInfo.userDataPosition)) {
				record.pathCollection = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref record.isValid);
			}
			if (((currentManager 
						& AddinInfo.parentLog) 
						== AddinInfo.parentLog)) {
				record.dataInitialized = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref record.isValid);
			}
			if (((currentManager 
						& AddinInfo.logCollection) 
						== AddinInfo.logCollection)) {
				record.parentKeywords = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref record.isValid);
			}
			if (((currentManager 
						& AddinInfo.variableInstance) 
						== AddinInfo.variableInstance)) {
				record.childPath = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref record.isValid);
			}
			return record;
		}
	}
	
	#endregion
	
	#region FormResolver

	internal class FormResolver : MivaFen.Graphics.Fonts.Otf.OtfTable {
 
		protected ushort addressList;
 
		public FormResolver() {
		}
 
		internal ushort TestAssistant {
			get {
				return this.addressList;
			}
			set {
				this.addressList = value;
			}
		}
 
		/// <summary>
		/// Reads the 16-bit format and hands the stream, now positioned just after it, to the
		/// format reader; unlike AssemblyQueue it does not step back. Unknown formats return null.
		/// </summary>
		internal static FormResolver ReplaceProcess(System.IO.Stream generator) {
			bool valid = true;
			FormResolver classDefinition = null;
			ushort format = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref valid);
			switch (format) {
			case 1:
				classDefinition = NodeSet.TogglePackage(generator);
				break;
			case 2:
				classDefinition = PartitionSet.DisconnectAssistant(generator);
				break;
			default:
				valid = false;
				break;
			}
			return classDefinition;
		}
 
		/// <summary>
		/// The base mapping returns -1, meaning the id has no value.
		/// </summary>
		internal virtual int BatchBuildCondition(int generator) {
			return -1;
		}
	}
	
	#endregion
	
	#region NodeSet

	internal class NodeSet : FormResolver {
 
		private ushort parentFont;
 
		private ushort[] variableID;
 
		internal NodeSet() {
			this.addressList = 1;
		}
 
		/// <summary>
		/// Reads a starting id and a count, then that many 16-bit values. The array is allocated
		/// only if the header reads stayed valid; otherwise variableID stays null.
		/// </summary>
		internal static NodeSet TogglePackage(System.IO.Stream generator) {
			NodeSet classDefinition = new NodeSet();
			classDefinition.parentFont = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref classDefinition.isValid);
			ushort count = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref classDefinition.isValid);
			if (classDefinition.isValid) {
				classDefinition.variableID = new ushort[count];
				MivaFen.Graphics.Fonts.Otf.OtfTable.QuoteForm(generator, classDefinition.variableID, ref classDefinition.isValid);
			}
			return classDefinition;
		}
 
		/// <summary>
		/// Maps an id to the value at position id − start. For example, with start 10 and values
		/// {3,0,7}, id 12 gives 7, while ids 9 and 13 give -1. variableID must be non-null.
		/// </summary>
		internal override int BatchBuildCondition(int generator) {
			int index = (generator - this.parentFont);
			if ((index >= 0) 
						&& (index < this.variableID.Length)) {
				return this.variableID[index];
			}
			return -1;
		}
	}
	
	#endregion
	
	#region PartitionSet

	internal class PartitionSet : FormResolver {
 
		private ushort[] categoryList;
 
		internal PartitionSet() {
			this.addressList = 2;
		}
 
		/// <summary>
		/// Reads a range count and then that many triples (first, last, value) into one flat array
		/// of length 3 × count.
		/// </summary>
		internal static PartitionSet DisconnectAssistant(System.IO.Stream generator) {
			PartitionSet classDefinition = new PartitionSet();
			ushort rangeCount = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref classDefinition.isValid);
			if (classDefinition.isValid) {
				classDefinition.categoryList = new ushort[(rangeCount * 3)];
				MivaFen.Graphics.Fonts.Otf.OtfTable.QuoteForm(generator, classDefinition.categoryList, ref classDefinition.isValid);
			}
			return classDefinition;
		}
 
		/// <summary>
		/// Scans the triples in order and returns the value of the first range whose inclusive
		/// bounds contain the id. For example, with (5,9,2) and (20,20,1), id 7 gives 2, id 20
		/// gives 1 and id 10 gives -1.
		/// </summary>
		internal override int BatchBuildCondition(int generator) {
			for (int index = 0; (index < this.categoryList.Length); index = (index + 3)) {
				if ((((this.categoryList[index] <= generator) 
							&& (generator <= this.categoryList[(index + 1)])))) {
					return this.categoryList[(index + 2)];
				}
			}
			return -1;
		}
	}
	
	#endregion
	
	#region DirectoryQueue

	/// <summary>
	/// Maps ids to their zero-based coverage index through a dictionary, so each lookup is a single
	/// key test.
	/// </summary>
	internal class DirectoryQueue : MivaFen.Graphics.Fonts.Otf.OtfTable {
 
		private System.Collections.Generic.Dictionary<int, int> urlCount;
 
		internal DirectoryQueue() {
			this.urlCount = new System.Collections.Generic.Dictionary<int, int>();
		}
 
		/// <summary>
		/// Builds the map from the first currentManager entries of generator, giving each id its
		/// position. A repeated id keeps the later position.
		/// </summary>
		internal DirectoryQueue(int[] generator, int currentManager) : 
				this() {
			for (int index = 0; (index < currentManager); index = (index + 1)) {
				this.urlCount[generator[index]] = index;
			}
		}
 
		/// <summary>
		/// Format 1 lists ids, each mapped to its position in the list. Format 2 lists triples
		/// (first, last, starting index), and every id in the inclusive range gets consecutive
		/// indexes from the starting one. An unknown format or a zero count gives an empty map.
		/// </summary>
		internal static DirectoryQueue ReplaceProcess(System.IO.Stream generator) {
			bool valid = true;
			DirectoryQueue coverage = new DirectoryQueue();
			ushort format = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref valid);
			ushort count = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref valid);
			int length = 0;
			switch (format) {
			case 1:
				length = count;
				break;
			case 2:
				length = (count * 3);
				break;
			default:
				valid = false;
				break;
			}
			if ((length != 0)) {
				ushort[] values = new ushort[length];
				MivaFen.Graphics.Fonts.Otf.OtfTable.QuoteForm(generator, values, ref valid);
				switch (format) {
				case 1:
					for (int index = 0; (index < values.Length); index = (index + 1)) {
						coverage.urlCount[values[index]] = index;
					}
					break;
				case 2:
					for (int index = 0; (index < values.Length); index = (index + 3)) {
						ushort first = values[index];
						int last = values[(index + 1)];
						int coverageIndex = values[(index + 2)];
						// For example, the triple (10,12,4) maps 10→4, 11→5 and 12→6. A range with
						// first greater than last adds nothing. Because glyph is an int, a last
						// value of 65535 still ends the loop.
						for (int glyph = first; (glyph <= last); glyph = (glyph + 1)) {
							coverage.urlCount[glyph] = coverageIndex++;
						}
					}
					break;
				}
			}
			return coverage;
		}
 
		/// <summary>
		/// Returns -1 for an id that is not in the map.
		/// </summary>
		internal int ViewMemory(int generator) {
			if (this.urlCount.ContainsKey(generator)) {
				return this.urlCount[generator];
			}
			return -1;
		}
 
		internal bool JoinAspect(int generator) {
			return this.urlCount.ContainsKey(generator);
		}
 
		/// <summary>
		/// Removing an id that is not present leaves the map unchanged.
		/// </summary>
		internal void SortVector(int generator) {
			bool removed = this.urlCount.Remove(generator);
		}
	}
	
	#endregion
	
	#region StreamLoader

	internal class StreamLoader : SolutionLoader {
 
		protected ushort addressList;
 
		private FileCollection reasonHandle;
 
		public StreamLoader() {
		}
 
		internal ushort TestAssistant {
			get {
				return this.addressList;
			}
			set {
				this.addressList = value;
			}
		}
 
		protected FileCollection AttachNode {
			get {
				return this.reasonHandle;
			}
			set {
				this.reasonHandle = value;
			}
		}
 
		/// <summary>
		/// Peeks the format, steps back two bytes and dispatches formats 1 to 3. On success it
		/// stores the format in addressList and attaches currentManager as reasonHandle; otherwise
		/// it returns null.
		/// </summary>
		internal static StreamLoader ReplaceProcess(System.IO.Stream generator, FileCollection currentManager) {
			long start = generator.Position;
			StreamLoader table = null;
			bool valid = true;
			ushort format = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref valid);
			if (valid) {
				generator.Seek(-2, System.IO.SeekOrigin.Current);
				switch (format) {
				case 1:
					table = PackageFactory.TogglePackage(generator);
					break;
				case 2:
					table = ViewToken.DisconnectAssistant(generator);
					break;
				case 3:
					table = AssistantDesigner.ConnectGroup(generator);
					break;
				}
			}
			if ((table != null)) {
				table.reasonHandle = currentManager;
				table.addressList = format;
			}
			return table;
		}
 
		/// <summary>
		/// The base implementation produces no output and returns null.
		/// </summary>
		internal override ushort[] BuildDisk(params ushort[] generator) {
			return null;
		}
 
		public override string ToString() {
			return ReferenceConverter.ShowStub(131609);
		}
	}
	
	#endregion
	
	#region ActionDesigner

	internal class ActionDesigner : MivaFen.Graphics.Fonts.Otf.OtfTable {
 
		private int[] managerMap;
 
		private ushort containerPosition;
 
		private int[] reasonCollection;
 
		private int[] currentCaption;
 
		private int[] userDataID;
 
		public ActionDesigner() {
		}
 
		internal int[] TestTemplate {
			get {
				return this.managerMap;
			}
		}
 
		internal int[] DeployBitmap {
			get {
				return this.reasonCollection;
			}
		}
 
		internal int[] ToggleAspect {
			get {
				return this.currentCaption;
			}
		}
 
		internal int[] AllocateStream {
			get {
				return this.userDataID;
			}
		}
 
		/// <summary>
		/// Reads four count-prefixed arrays one after another. The input array's stored count
		/// includes one element that is not in the data, so only count − 1 values follow it. The
		/// last array holds count pairs stored as 2 × count values. An input count of zero marks
		/// the rule invalid and reads nothing for that array. For example, an input count of 3
		/// reads 2 values.
		/// </summary>
		internal static ActionDesigner ReplaceProcess(System.IO.Stream generator) {
			ActionDesigner rule = new ActionDesigner();
			ushort backtrackCount = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref rule.isValid);
			rule.managerMap = new int[backtrackCount];
			MivaFen.Graphics.Fonts.Otf.OtfTable.QuoteForm(generator, rule.managerMap, ref rule.isValid);
			rule.containerPosition = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref rule.isValid);
			if ((rule.containerPosition == 0)) {
				rule.isValid = false;
			}
			rule.reasonCollection = new int[((rule.containerPosition > 0) ? (rule.containerPosition - 1) : 0)];
			MivaFen.Graphics.Fonts.Otf.OtfTable.QuoteForm(generator, rule.reasonCollection, ref rule.isValid);
			ushort lookaheadCount = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref rule.isValid);
			rule.currentCaption = new int[lookaheadCount];
			MivaFen.Graphics.Fonts.Otf.OtfTable.QuoteForm(generator, rule.currentCaption, ref rule.isValid);
			ushort lookupCount = MivaFen.Graphics.Fonts.Otf.OtfTable.SelectForm(generator, ref rule.isValid);
			rule.userDataID = new int[(lookupCount * 2)];
			MivaFen.Graphics.Fonts.Otf.OtfTable.QuoteForm(generator, rule.userDataID, ref rule.isValid);
			return rule;
		}
	}
	
	#endregion
}
