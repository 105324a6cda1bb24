/*
 * Parses binary table structures from an OpenType font stream into objects and applies one of them
 * as a contextual glyph substitution. Each parser is a static IncreaseNetwork or OrderActivator
 * method. It notes the stream position where its structure starts and, when given a positive
 * length, first checks that the structure fits in the stream. It then reads fixed fields in stream
 * order and seeks to each non-zero offset, measured from that start, to parse child structures.
 * Every read gets the object's isValid flag by reference, so the flag is shared across the whole
 * parse. OptionsList.FindFile uses the parsed class definitions and rule sets to rewrite a run of
 * glyph ids.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac {
	
	/// <summary>
	/// Holds mutable settings behind plain properties and does no work of its own; every property
	/// reads and writes exactly one backing field.
	/// </summary>
	internal class DeploymentDesigner {
		
		internal DeploymentDesigner() {
			// BatchBuildSolution starts at -1 rather than 0, and UnregisterDeployment starts at
			// NetworkSet.variableSet; all other fields keep their defaults.
			this.namesPosition = -1;
			this.rootReason = NetworkSet.variableSet;
		}
		
		private int firstFilter;
		
		private OutlineList activeUrl;
		
		private OutlineList variableSet;
		
		private bool valuesInitialized;
		
		private bool propStoreList;
		
		private int namesPosition;
		
		private NetworkSet rootReason;
		
		private int pathCollection;
		
		private int firstSession;
		
		private int userDataInitialized;
		
		private int previousManager;
		
		internal int CloseDatabase {
			get {
				return this.firstFilter;
			}
			set {
				this.firstFilter = value;
			}
		}
		
		internal OutlineList TestActivator {
			get {
				return this.activeUrl;
			}
			set {
				this.activeUrl = value;
			}
		}
		
		internal OutlineList UncheckAddin {
			get {
				return this.variableSet;
			}
			set {
				this.variableSet = value;
			}
		}
		
		internal bool IncreaseCondition {
			get {
				return this.valuesInitialized;
			}
			set {
				this.valuesInitialized = value;
			}
		}
		
		internal bool ShowComponent {
			get {
				return this.propStoreList;
			}
			set {
				this.propStoreList = value;
			}
		}
		
		internal int BatchBuildSolution {
			get {
				return this.namesPosition;
			}
			set {
				this.namesPosition = value;
			}
		}
		
		internal NetworkSet UnregisterDeployment {
			get {
				return this.rootReason;
			}
			set {
				this.rootReason = value;
			}
		}
		
		internal int ExitProcess {
			get {
				return this.pathCollection;
			}
			set {
				this.pathCollection = value;
			}
		}
		
		internal int AttachSolution {
			get {
				return this.firstSession;
			}
			set {
				this.firstSession = value;
			}
		}
		
		internal int SearchSelection {
			get {
				return this.userDataInitialized;
			}
			set {
				this.userDataInitialized = value;
			}
		}
		
		internal int CloseStore {
			get {
				return this.previousManager;
			}
			set {
				this.previousManager = value;
			}
		}
	}
	
	/// <summary>
	/// Reads two consecutive 16-bit values and exposes them through read-only properties; the
	/// stream is left just past the second value.
	/// </summary>
	internal class ClientInfo : MivaFen.Graphics.Fonts.Otf.OtfTable {
		
		private ushort captionID;
		
		private ushort parentLine;
		
		internal ClientInfo() {
		}
		
		internal ushort NavigateDockingPane {
			get {
				return this.captionID;
			}
		}
		
		internal ushort CheckMethod {
			get {
				return this.parentLine;
			}
		}
		
		internal static ClientInfo IncreaseNetwork(Stream firstFilter, uint activeUrl) {
			ClientInfo result = new ClientInfo();
			// A zero length skips the bounds check, so IsValid keeps its default and only the read
			// helpers can change it. For example, at position 100 with length 8 in a 104-byte
			// stream, 108 > 104 marks the table invalid before any field is read.
			if ((activeUrl > 0)) {
				result.IsValid = ((firstFilter.Position + activeUrl) <= firstFilter.Length);
			}
			result.captionID = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			result.parentLine = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			return result;
		}
	}
	
	/// <summary>
	/// Parses a header of four 32-bit values, two TeltanexService structures, two 16-bit values and
	/// four bytes, then an array of StubType records whose location and count come from that
	/// header.
	/// </summary>
	internal class MemoryQueue : MivaFen.Graphics.Fonts.Otf.OtfTable {
		
		private uint parentLog;
		
		private uint versionCollection;
		
		private TeltanexService firstUrl;
		
		private TeltanexService firstContainer;
		
		private ushort messageDisposed;
		
		private ushort containerToken;
		
		private byte lineDisposed;
		
		private byte lastHandler;
		
		private byte activeName;
		
		private byte lineCache;
		
		private StubType[] addressInstance;
		
		internal MemoryQueue() {
		}
		
		internal ushort UpdateStore {
			get {
				return this.messageDisposed;
			}
		}
		
		internal ushort CleanTeltanex {
			get {
				return this.containerToken;
			}
		}
		
		internal StubType[] UpdateActivator {
			get {
				return this.addressInstance;
			}
		}
		
		internal static MemoryQueue IncreaseNetwork(Stream firstFilter, uint activeUrl, uint variableSet) {
			long firstContainer = firstFilter.Position;
			MemoryQueue result = new MemoryQueue();
			if ((activeUrl > 0)) {
				result.IsValid = ((firstContainer + activeUrl) <= firstFilter.Length);
			}
			// The first 32-bit value is kept only locally; it is the offset of the record array,
			// relative to variableSet rather than to this header's own position.
			uint memoryPath = OtfTable.ResolveNetwork(firstFilter, ref result.isValid);
			result.parentLog = OtfTable.ResolveNetwork(firstFilter, ref result.isValid);
			result.versionCollection = OtfTable.ResolveNetwork(firstFilter, ref result.isValid);
			uint addressInstance = OtfTable.ResolveNetwork(firstFilter, ref result.isValid);
			result.firstUrl = TeltanexService.IncreaseNetwork(firstFilter, 0);
			result.firstContainer = TeltanexService.IncreaseNetwork(firstFilter, 0);
			result.messageDisposed = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			result.containerToken = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			result.lineDisposed = OtfTable.CleanToolbar(firstFilter, ref result.isValid);
			result.lastHandler = OtfTable.CleanToolbar(firstFilter, ref result.isValid);
			result.activeName = OtfTable.CleanToolbar(firstFilter, ref result.isValid);
			result.lineCache = OtfTable.CleanToolbar(firstFilter, ref result.isValid);
			// Records sit at a fixed 8-byte stride, so each one is reached by an absolute seek
			// instead of reading on from the previous record. With variableSet 100 and offset 40,
			// record 2 starts at 100 + 40 + 2 * 8 = 156. Every record gets the same base, 140 in
			// this example, for its own offsets.
			long recordsPosition = firstFilter.Seek(((variableSet + memoryPath)), SeekOrigin.Begin);
			// The array length is the third 32-bit header value; a count of zero yields an empty
			// array and skips the loop.
			result.addressInstance = new StubType[result.versionCollection];
			for (uint i = 0; (i < result.versionCollection); i++) {
				long recordPosition = firstFilter.Seek(((variableSet + (memoryPath + (i * 8)))), SeekOrigin.Begin);
				result.addressInstance[i] = StubType.IncreaseNetwork(firstFilter, 0, (variableSet + memoryPath));
			}
			return result;
		}
	}
	
	/// <summary>
	/// Reads a 32-bit factor followed by a SolutionResolver, and overrides DeployEditor to scale a
	/// difference of two 16-bit values by that factor.
	/// </summary>
	internal class MethodSite : StreamAttribute {
		
		private uint lastCategory;
		
		private SolutionResolver lineList;
		
		internal MethodSite() {
		}
		
		internal static MethodSite IncreaseNetwork(Stream firstFilter) {
			MethodSite result = new MethodSite();
			result.lastCategory = OtfTable.ResolveNetwork(firstFilter, ref result.isValid);
			result.lineList = SolutionResolver.IncreaseNetwork(firstFilter, 0);
			return result;
		}
		
		/// <summary>
		/// The two ushorts are promoted to int before subtracting, and the int times uint product
		/// is computed as long before the cast. For example, 10 and 4 with a factor of 3 give (10 -
		/// 4) * 3 = 18.
		/// </summary>
		internal override uint DeployEditor(ushort firstFilter, ushort activeUrl) {
			return (uint)((firstFilter - activeUrl)* this.lastCategory);
		}
	}
	
	/// <summary>
	/// Reads a 32-bit value, a 16-bit record count and another 16-bit value, then that many
	/// WindowManager records read one after another.
	/// </summary>
	internal class CommandInvoker : MivaFen.Graphics.Fonts.Otf.OtfTable {
		
		internal CommandInvoker() {
			this.tag = 1146308935;
		}
		
		private uint userDataInitialized;
		
		private ushort wrapperHandle;
		
		private ushort lineCache;
		
		private WindowManager[] generatorDisposed;
		
		internal uint RebuildMemory {
			get {
				return this.userDataInitialized;
			}
			set {
				this.userDataInitialized = value;
			}
		}
		
		internal ushort DisposePath {
			get {
				return this.wrapperHandle;
			}
			set {
				this.wrapperHandle = value;
			}
		}
		
		internal ushort ProcessDomain {
			get {
				return this.lineCache;
			}
			set {
				this.lineCache = value;
			}
		}
		
		internal WindowManager[] AttachContext {
			get {
				return this.generatorDisposed;
			}
			set {
				this.generatorDisposed = value;
			}
		}
		
		internal static CommandInvoker IncreaseNetwork(Stream firstFilter, uint activeUrl) {
			CommandInvoker result = new CommandInvoker();
			if ((activeUrl > 0)) {
				result.IsValid = ((firstFilter.Position + activeUrl) <= firstFilter.Length);
			}
			// The table's start position is captured before any field is read, so each
			// WindowManager can resolve its offsets against the table start rather than against
			// its own position.
			long firstSession = firstFilter.Position;
			result.userDataInitialized = OtfTable.ResolveNetwork(firstFilter, ref result.isValid);
			result.wrapperHandle = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			result.lineCache = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			// The array length is the 16-bit count just read, so a count of 3 reads three
			// consecutive records and a count of 0 reads none.
			result.generatorDisposed = new WindowManager[result.wrapperHandle];
			for (int i = 0; (i < result.wrapperHandle); i++) {
				result.generatorDisposed[i] = WindowManager.IncreaseNetwork(firstFilter, 0, firstSession);
			}
			return result;
		}
	}
	
	/// <summary>
	/// Parses a header of 16-bit fields, three or four of which are offsets to optional
	/// sub-structures, and maps a value's class from the first of those to a set of bit flags.
	/// </summary>
	internal class DomainSet : MivaFen.Graphics.Fonts.Otf.OtfTable {
		
		internal const int childCaption = 0x2;
		
		internal const int cancelPosition = 0x4;
		
		internal const int queryPosition = 0x8;
		
		internal const int previousWindow = 0x10;
		
		internal const int keywordsCount = 0x20;
		
		internal const int activeLock = 0x40;
		
		/// <summary>
		/// Equals the union of the 0x10, 0x20 and 0x40 constants.
		/// </summary>
		internal const int fontPosition = 0x70;
		
		internal DomainSet() {
			this.tag = 1195656518;
		}
		
		private ushort firstFilter;
		
		private ushort activeUrl;
		
		private CommandConverter pathAvailable;
		
		private PartitionDesigner messageHandle;
		
		private ushort dataLength;
		
		private CommandConverter uriCache;
		
		private NetworkOptions parentSession;
		
		internal ushort CleanMemory {
			get {
				return this.firstFilter;
			}
			set {
				this.firstFilter = value;
			}
		}
		
		internal ushort AddPane {
			get {
				return this.activeUrl;
			}
			set {
				this.activeUrl = value;
			}
		}
		
		internal CommandConverter SaveOutline {
			get {
				return this.pathAvailable;
			}
			set {
				this.pathAvailable = value;
			}
		}
		
		internal PartitionDesigner TestConfig {
			get {
				return this.messageHandle;
			}
			set {
				this.messageHandle = value;
			}
		}
		
		internal ushort AllocateDisk {
			get {
				return this.dataLength;
			}
			set {
				this.dataLength = value;
			}
		}
		
		internal CommandConverter ConnectNode {
			get {
				return this.uriCache;
			}
			set {
				this.uriCache = value;
			}
		}
		
		internal NetworkOptions UnregisterTemplate {
			get {
				return this.parentSession;
			}
			set {
				this.parentSession = value;
			}
		}
		
		/// <summary>
		/// True only when the first offset read was non-zero, because pathAvailable is assigned
		/// nowhere else in this class.
		/// </summary>
		internal bool ReplaceConfig {
			get {
				return (this.pathAvailable != null);
			}
		}
		
		internal static DomainSet IncreaseNetwork(Stream firstFilter, uint activeUrl) {
			// Every offset below is added to this position. A zero offset means the sub-structure
			// is absent and its property stays null.
			long startPause = firstFilter.Position;
			DomainSet result = new DomainSet();
			if ((activeUrl > 0)) {
				result.IsValid = ((startPause + activeUrl) <= firstFilter.Length);
			}
			result.firstFilter = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			result.activeUrl = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			ushort searchStore = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			ushort leaveCondition = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			result.dataLength = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			ushort deleteQueue = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			ushort generatorActivator = 0;
			// The extra offset exists only when the second header value is 2 or more; otherwise it
			// stays 0 and the last sub-structure is never read.
			if ((result.activeUrl >= 2)) {
				generatorActivator = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			}
			// All header fields are already consumed before the first seek, so the position does
			// not need to be restored between sub-structures. The stream ends wherever the last
			// parsed sub-structure left it.
			if ((searchStore > 0)) {
				long contextAllocate = firstFilter.Seek((startPause + searchStore), SeekOrigin.Begin);
				result.pathAvailable = CommandConverter.IncreaseNetwork(firstFilter);
			}
			if ((leaveCondition > 0)) {
				long designerPosition = firstFilter.Seek((startPause + leaveCondition), SeekOrigin.Begin);
				result.TestConfig = PartitionDesigner.IncreaseNetwork(firstFilter);
			}
			if ((deleteQueue > 0)) {
				long converterPosition = firstFilter.Seek((startPause + deleteQueue), SeekOrigin.Begin);
				result.uriCache = CommandConverter.IncreaseNetwork(firstFilter);
			}
			if ((generatorActivator > 0)) {
				long optionsPosition = firstFilter.Seek((startPause + generatorActivator), SeekOrigin.Begin);
				result.parentSession = NetworkOptions.IncreaseNetwork(firstFilter);
			}
			return result;
		}
		
		/// <summary>
		/// Looks up the value's class through pathAvailable and turns it into flags. Class 1 gives
		/// 0x2 and class 2 gives 0x4. Class 3 gives 0x8 with a second class, from uriCache, placed
		/// in the high byte. Any other class gives 0. This requires pathAvailable to have been
		/// parsed.
		/// </summary>
		internal short ListXmlFile(int firstFilter) {
			int searchStore = this.pathAvailable.DetachDomain(firstFilter);
			switch (searchStore) {
					case 1:
						return ((short)(childCaption));
					case 2:
						return ((short)(cancelPosition));
					case 3:
						searchStore = 0;
						if ((this.uriCache != null)) {
							searchStore = this.uriCache.DetachDomain(firstFilter);
						}
						// For example, class 3 with a second class of 2 returns 0x8 | (2 << 8) =
						// 0x208. If uriCache is absent, the second class is 0 and the result is
						// 0x8.
						return ((short)((queryPosition | (searchStore << 8))));
					default:
						return 0;
			}
		}
	}
	
	/// <summary>
	/// Reads an optional offset to a WindowTable, then a 16-bit count and that many ComponentInfo
	/// records, each given the table start as its base.
	/// </summary>
	internal class BitmapQueue : MivaFen.Graphics.Fonts.Otf.OtfTable {
		
		private ushort childAddress;
		
		private WindowTable generatorInitialized;
		
		private ushort firstName;
		
		private ComponentInfo[] managerID;
		
		internal BitmapQueue() {
		}
		
		internal ushort ChangeBitmap {
			get {
				return this.childAddress;
			}
			set {
				this.childAddress = value;
			}
		}
		
		internal WindowTable ClearMenuItem {
			get {
				return this.generatorInitialized;
			}
			set {
				this.generatorInitialized = value;
			}
		}
		
		internal ushort HideDomain {
			get {
				return this.firstName;
			}
			set {
				this.firstName = value;
			}
		}
		
		internal ComponentInfo[] SortMenuItem {
			get {
				return this.managerID;
			}
			set {
				this.managerID = value;
			}
		}
		
		internal static BitmapQueue IncreaseNetwork(Stream firstFilter, int activeUrl) {
			long offset = firstFilter.Position;
			BitmapQueue result = new BitmapQueue();
			if ((activeUrl > 0)) {
				result.IsValid = ((offset + activeUrl) <= firstFilter.Length);
			}
			result.childAddress = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			if ((result.childAddress != 0)) {
				// The WindowTable offset sits before the record count. The position is saved and
				// restored around the child parse so that the count is read from just after the
				// offset field.
				long currentPosition = firstFilter.Position;
				long subTableOffset = firstFilter.Seek((offset + result.childAddress), SeekOrigin.Begin);
				result.generatorInitialized = WindowTable.IncreaseNetwork(firstFilter, 0);
				firstFilter.Position = currentPosition;
			}
			result.firstName = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			// When the count is 0, the array is empty and no records are read.
			result.managerID = new ComponentInfo[result.firstName];
			for (int i = 0; (i < result.firstName); i++) {
				result.managerID[i] = ComponentInfo.IncreaseNetwork(firstFilter, 0, offset);
			}
			return result;
		}
	}
	
	/// <summary>
	/// Holds a contextual substitution built from a coverage lookup, three class definitions
	/// (preceding, input and following glyphs) and, for each input class, a list of rules. FindFile
	/// applies these rules to a glyph sequence.
	/// </summary>
	internal class OptionsList : XmlFileToken {
		
		private TeltanexManager currentOptions;
		
		private CommandConverter previousUrl;
		
		private CommandConverter optionsToken;
		
		private CommandConverter wrapperAvailable;
		
		private ActivatorTree[][] versionCount;
		
		internal OptionsList() {
		}
		
		internal TeltanexManager InsertDevice {
			get {
				return this.currentOptions;
			}
		}
		
		internal CommandConverter DisposeView {
			get {
				return this.previousUrl;
			}
		}
		
		internal CommandConverter OpenDrive {
			get {
				return this.optionsToken;
			}
		}
		
		internal CommandConverter AllocateDeployment {
			get {
				return this.wrapperAvailable;
			}
		}
		
		internal ActivatorTree[][] ListServer {
			get {
				return this.versionCount;
			}
		}
		
		/// <summary>
		/// Reads the header in order: a format value, four offsets, a rule-set count and that many
		/// rule-set offsets. It then resolves each non-zero offset against the table start. The
		/// stream position after return is wherever the last parsed structure ended.
		/// </summary>
		internal static OptionsList OrderActivator(Stream firstFilter) {
			long offset = firstFilter.Position;
			OptionsList result = new OptionsList();
			result.currentCancel = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			ushort inputMode = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			ushort childNode = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			ushort firstState = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			ushort selectionInstance = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			ushort childOwner = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			// The rule-set offsets are read in one call that fills this array, so the header is
			// fully consumed before any seek.
			ushort[] setLayer = new ushort[childOwner];
			OtfTable.SelectBitmap(firstFilter, setLayer, ref result.isValid);
			if ((inputMode > 0)) {
				long outputPath = firstFilter.Seek((offset + inputMode), SeekOrigin.Begin);
				result.currentOptions = TeltanexManager.IncreaseNetwork(firstFilter);
			}
			if ((childNode > 0)) {
				long definingDomain = firstFilter.Seek((offset + childNode), SeekOrigin.Begin);
				result.previousUrl = CommandConverter.IncreaseNetwork(firstFilter);
			}
			if ((firstState > 0)) {
				long confirmChild = firstFilter.Seek((offset + firstState), SeekOrigin.Begin);
				result.optionsToken = CommandConverter.IncreaseNetwork(firstFilter);
			}
			if ((selectionInstance > 0)) {
				long getValue = firstFilter.Seek((offset + selectionInstance), SeekOrigin.Begin);
				result.wrapperAvailable = CommandConverter.IncreaseNetwork(firstFilter);
			}
			// The outer array has one slot per rule-set offset. Slots whose offset is 0 stay null,
			// and FindFile checks for that before using a slot.
			result.versionCount = new ActivatorTree[childOwner][];
			ushort bitmapQueue;
			for (int instanceDomain = 0; (instanceDomain < childOwner); instanceDomain++) {
				if ((setLayer[instanceDomain] != 0)) {
					long enableAdditional = firstFilter.Seek((offset + setLayer[instanceDomain]), SeekOrigin.Begin);
					bitmapQueue = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
					ushort[] saveManager = new ushort[bitmapQueue];
					OtfTable.SelectBitmap(firstFilter, saveManager, ref result.isValid);
					result.versionCount[instanceDomain] = new ActivatorTree[bitmapQueue];
					for (int cloneMonitor = 0; (cloneMonitor < bitmapQueue); cloneMonitor++) {
						// Rule offsets are relative to their rule set, not to the table. For
						// example, a table at 1000, a set offset of 50 and a rule offset of 6 give
						// an absolute position of 1056.
						long closeContents = firstFilter.Seek((offset + (setLayer[instanceDomain] + saveManager[cloneMonitor])), SeekOrigin.Begin);
						result.versionCount[instanceDomain][cloneMonitor] = ActivatorTree.IncreaseNetwork(firstFilter);
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Walks the glyph ids left to right. At each glyph covered by currentOptions, it takes the
		/// glyph's input class and tries that class's rules in order. The first rule whose input,
		/// preceding and following classes all match is applied. Glyphs where no rule applies are
		/// copied unchanged. The result is a new array, and the input array is not modified.
		/// </summary>
		internal override ushort[] FindFile(params ushort[] firstFilter) {
			System.Collections.Generic.List<ushort> result = new System.Collections.Generic.List<ushort>(firstFilter.Length);
			bool addInstance;
			for (int domainLine = 0; (domainLine < firstFilter.Length); domainLine++) {
				addInstance = false;
				// RebuildLine returns -1 for a glyph outside the coverage, and such a glyph goes
				// straight to the copy step.
				int classDeployment = this.currentOptions.RebuildLine(firstFilter[domainLine]);
				if (((classDeployment != -1) 
							&& (classDeployment < this.versionCount.Length))) {
					// The input class of the current glyph picks the rule set, so only rules
					// written for that class are tried.
					int containerMenu = this.optionsToken.DetachDomain(firstFilter[domainLine]);
					if (((containerMenu >= 0) 
								&& (containerMenu < this.versionCount.Length) 
								&& (this.versionCount[containerMenu] != null))) {
						foreach (ActivatorTree container in this.versionCount[containerMenu]) {
							int containerActivator = 0;
							// The remaining input classes are matched forward from the next glyph.
							// A rule needing more glyphs than remain stops early with a short
							// count and does not match.
							int containerMemory = (domainLine + 1);
							while (((containerMemory < firstFilter.Length) 
										&& (containerActivator < container.HidePath.Length))) {
								containerMenu = this.optionsToken.DetachDomain(firstFilter[containerMemory]);
								if ((containerMenu != container.HidePath[containerActivator])) {
									break;
								}
								containerMemory = (containerMemory + 1);
								containerActivator = (containerActivator + 1);
							}
							if ((containerActivator == container.HidePath.Length)) {
								containerActivator = 0;
								// Preceding classes are compared backward from the glyph before
								// the current one, so element 0 of UpdateToolbox describes the
								// nearest preceding glyph.
								containerMemory = (domainLine - 1);
								while (((containerMemory >= 0) 
											&& (containerActivator < container.UpdateToolbox.Length))) {
									containerMenu = this.previousUrl.DetachDomain(firstFilter[containerMemory]);
									if ((containerMenu != container.UpdateToolbox[containerActivator])) {
										break;
									}
									containerMemory = (containerMemory - 1);
									containerActivator = (containerActivator + 1);
								}
								if ((containerActivator == container.UpdateToolbox.Length)) {
									containerActivator = 0;
									// Following classes start just past the matched input run: for
									// a run beginning at index 4 with two further input glyphs,
									// the check starts at 4 + 2 + 1 = 7.
									containerMemory = (domainLine 
												+ (container.HidePath.Length + 1));
									while (((containerMemory < firstFilter.Length) 
												&& (containerActivator < container.PrintStore.Length))) {
										containerMenu = this.wrapperAvailable.DetachDomain(firstFilter[containerMemory]);
										if ((containerMenu != container.PrintStore[containerActivator])) {
											break;
										}
										containerMemory = (containerMemory + 1);
										containerActivator = (containerActivator + 1);
									}
									if ((containerActivator == container.PrintStore.Length)) {
										int[] dateData = container.ResolveResource;
										containerActivator = 0;
										// ResolveResource is read as pairs of a position within
										// the matched run and an index into UncheckReference. A
										// trailing odd element is ignored by the (i + 1) < Length
										// test.
										for (; ((containerActivator + 1) < dateData.Length); containerActivator = (containerActivator + 2)) {
											int domainContext = dateData[containerActivator];
											int clsidInformation = dateData[(containerActivator + 1)];
											// Pairs with a negative value or a position beyond the
											// run are skipped, so they add nothing to the output.
											if (((domainContext < 0) 
														|| (domainContext > container.HidePath.Length) 
														|| (clsidInformation < 0))) {
												continue;
											}
											int instanceSolution = firstFilter[(domainLine + domainContext)];
											// If the referenced entry is not a QueueManager, the
											// glyph at that position is emitted unchanged. For
											// example, with input [g0, g1, g2], a rule matching g0
											// and g1 and pairs [0, 5, 1, 5] emits the results of
											// entry 5 for g0 and for g1.
											QueueManager substitution = ((object)DisableMemory.FindBookmark.UncheckReference[clsidInformation]) as QueueManager;
											if ((substitution != null)) {
												instanceSolution = (ushort)(substitution.BuildFunction(instanceSolution));
											}
											result.Add((ushort)(instanceSolution));
										}
										addInstance = true;
										// Moves the index to the last glyph of the matched run, so
										// the outer loop's increment resumes right after it. In
										// the example above, the index becomes 1 and g2 is handled
										// next. The output for the run holds one entry per valid
										// pair, in pair order.
										domainLine = (domainLine + container.HidePath.Length);
										break;
									}
								}
							}
						}
					}
				}
				// Reached when no rule matched, including when the glyph is not covered or its
				// class has no rule set.
				if ((addInstance == false)) {
					result.Add(firstFilter[domainLine]);
				}
			}
			return result.ToArray();
		}
		
		/// <summary>
		/// Symbol membership comes entirely from the coverage structure read at the first offset.
		/// </summary>
		internal override bool CleanSymbol(int firstFilter) {
			return this.currentOptions.CleanSymbol(firstFilter);
		}
		
		public override string ToString() {
			return AssistantResolver.AllocateStore(130471);
		}
	}
	
	/// <summary>
	/// Stores one rule as four integer arrays read consecutively, each preceded by its own 16-bit
	/// count. The last array holds value pairs.
	/// </summary>
	internal class StreamManager : MivaFen.Graphics.Fonts.Otf.OtfTable {
		
		private int[] sessionSet;
		
		private ushort messageMap;
		
		private int[] generatorPosition;
		
		private int[] outputCache;
		
		private int[] cancelSet;
		
		public StreamManager() {
		}
		
		internal int[] UpdateToolbox {
			get {
				return this.sessionSet;
			}
		}
		
		internal int[] HidePath {
			get {
				return this.generatorPosition;
			}
		}
		
		internal int[] PrintStore {
			get {
				return this.outputCache;
			}
		}
		
		internal int[] ResolveResource {
			get {
				return this.cancelSet;
			}
		}
		
		internal static StreamManager IncreaseNetwork(Stream firstFilter) {
			StreamManager result = new StreamManager();
			ushort contextAllocate = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			result.sessionSet = new int[contextAllocate];
			OtfTable.SelectBitmap(firstFilter, result.sessionSet, ref result.isValid);
			result.messageMap = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			// The stored count includes one element that is not in the stream, so count - 1 values
			// are read; a count of 0 is clamped to an empty array instead of a negative length.
			result.generatorPosition = new int[((result.messageMap > 0) ? (result.messageMap - 1) : 0)];
			OtfTable.SelectBitmap(firstFilter, result.generatorPosition, ref result.isValid);
			ushort lookaheadCount = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			result.outputCache = new int[lookaheadCount];
			OtfTable.SelectBitmap(firstFilter, result.outputCache, ref result.isValid);
			ushort recordCount = OtfTable.ClearBuilder(firstFilter, ref result.isValid);
			// Each record holds two values, so a record count of 3 reads six integers into a flat
			// array that FindFile consumes two at a time.
			result.cancelSet = new int[(recordCount * 2)];
			OtfTable.SelectBitmap(firstFilter, result.cancelSet, ref result.isValid);
			return result;
		}
	}
}
