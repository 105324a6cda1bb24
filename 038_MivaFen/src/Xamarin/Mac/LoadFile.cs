/*
 * Parses binary font tables from a seekable Stream into objects, applies one contextual
 * glyph-replacement rule, and builds numeric curve and lookup tables. Each static reader records
 * the position where its table starts, then reads a header of counts and offsets. It then seeks to
 * that start plus each offset to parse child tables, so the stream must sit at the table start on
 * entry and ends wherever the last child read stopped. Every primitive read takes the table's
 * isValid flag by reference, so one flag is shared by all reads of a table. RegisterEmulator walks
 * a glyph array using the parsed match lists. ConnectionEventArgs, OptionsContext and PluginType
 * turn raw 16-bit entries or curve parameters into normalized or integer tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Holds PageType records keyed by their ClonePlugin value plus an ActivityStream array; each
	/// of the two groups is found through an offset from the table start.
	/// </summary>
	internal class PaneFactory : OtfTable
	{
		private ushort parentAddress;
		/// <summary>
		/// Keyed by each record's ClonePlugin, so a later record with the same key replaces an
		/// earlier one.
		/// </summary>
		private Dictionary<ushort, PageType> captionLength;
		/// <summary>
		/// Sized from a header count, so it is null until BatchBuildDirectory has run.
		/// </summary>
		private ActivityStream[] variableHandle;

		internal PaneFactory()
		{
			this.tag = 1129270354;
			this.captionLength = new Dictionary<ushort, PageType>();
		}

		internal Dictionary<ushort, PageType> LoadToolbox
		{
			get { return this.captionLength; }
		}

		internal ActivityStream[] CopyEditor
		{
			get { return this.variableHandle; }
		}

		/// <summary>
		/// Header order is ushort, record count, uint offset to the records, uint offset to the
		/// streams, then stream count. nextSession is the declared table length, and zero skips the
		/// bounds check.
		/// </summary>
		internal static PaneFactory BatchBuildDirectory(Stream lineMap, uint nextSession)
		{
			long progressMode = lineMap.Position;
			PaneFactory result = new PaneFactory();

			if (nextSession > 0)
			{
				// Example: a table starting at 100 with length 50 is valid only if the stream
				// holds at least 150 bytes.
				result.IsValid = progressMode + nextSession <= lineMap.Length;
			}

			result.parentAddress = ConnectAssistant(lineMap, ref result.isValid);

			ushort requestHandle = ConnectAssistant(lineMap, ref result.isValid);
			uint captionWidth = TestGroup(lineMap, ref result.isValid);
			uint resourceHandle = TestGroup(lineMap, ref result.isValid);
			ushort binSource = ConnectAssistant(lineMap, ref result.isValid);

			// Offsets count from progressMode, captured before any header read, not from the
			// current position, which has already moved past the header.
			long initializerOffset = lineMap.Seek(progressMode + captionWidth, SeekOrigin.Begin);

			for (int i = 0; i < requestHandle; ++i)
			{
				// Records follow each other from the current position; passing 0 as length skips
				// each record's own bounds check.
				PageType item = PageType.BatchBuildDirectory(lineMap, 0);
				result.captionLength[item.ClonePlugin] = item;
			}

			result.variableHandle = new ActivityStream[binSource];

			long eofOffset = lineMap.Seek(progressMode + resourceHandle, SeekOrigin.Begin);

			for (int i = 0; i < binSource; ++i)
			{
				result.variableHandle[i] = ActivityStream.BatchBuildDirectory(lineMap, 0);
			}

			return result;
		}
	}


	/// <summary>
	/// Reads twelve consecutive bytes, keeping the first ten as fields.
	/// </summary>
	internal class ProjectSettings : OtfTable
	{
		private sbyte lastQuery;
		private sbyte propStoreID;
		private byte rootUserData;
		private sbyte logCache;
		private sbyte cancelSet;
		private sbyte uriToken;
		private sbyte variableAvailable;
		private sbyte lineAvailable;
		private sbyte managerInitialized;
		private sbyte parentReason;

		internal ProjectSettings()
		{
			this.tag = 1128418371;
		}

		internal static ProjectSettings BatchBuildDirectory(Stream lineMap, uint nextSession)
		{
			long cacheManager = lineMap.Position;
			ProjectSettings result = new ProjectSettings();

			if (nextSession > 0)
			{
				result.IsValid = cacheManager + nextSession <= lineMap.Length;
			}

			// Each byte is reinterpreted as signed, so 0x80 to 0xFF become -128 to -1;
			// rootUserData alone keeps the unsigned byte.
			result.lastQuery = (sbyte)SearchStub(lineMap, ref result.isValid);
			result.propStoreID = (sbyte)SearchStub(lineMap, ref result.isValid);
			result.rootUserData = SearchStub(lineMap, ref result.isValid);
			result.logCache = (sbyte)SearchStub(lineMap, ref result.isValid);
			result.cancelSet = (sbyte)SearchStub(lineMap, ref result.isValid);
			result.uriToken = (sbyte)SearchStub(lineMap, ref result.isValid);
			result.variableAvailable = (sbyte)SearchStub(lineMap, ref result.isValid);
			result.lineAvailable = (sbyte)SearchStub(lineMap, ref result.isValid);
			result.managerInitialized = (sbyte)SearchStub(lineMap, ref result.isValid);
			result.parentReason = (sbyte)SearchStub(lineMap, ref result.isValid);
			// These two bytes are read so the stream ends twelve bytes past the table start; their
			// values are not kept.
			byte eofFlag1 = SearchStub(lineMap, ref result.isValid);
			byte eofFlag2 = SearchStub(lineMap, ref result.isValid);

			return result;
		}
	}

	internal class TreeNodeOptions : OtfTable
	{
		/// <summary>
		/// Single-bit flags returned by ReplacePane; query also acts as the minimum second header
		/// value that adds a fourth offset to the header.
		/// </summary>
		internal const int query = 2;
		internal const int reasonHandle = 4;
		internal const int childNode = 8;
		internal const int queryInstance = 16;
		internal const int previousReason = 32;
		internal const int queryEnabled = 64;
		/// <summary>
		/// 112 is 16 | 32 | 64, the union of the three highest flags.
		/// </summary>
		internal const int fontLength = 112;

		private ushort lineMap;
		private ushort nextSession;
		private VectorInvoker userDataInstance;
		private BookmarkEventArgs queryDisposed;
		private ushort currentCaption;
		private VectorInvoker lastSession;
		private ReferenceSerializer activeHandler;

		internal TreeNodeOptions()
		{
			this.tag = 1195656518;
		}

		internal ushort ChangeSolution
		{
			get { return this.lineMap; }
			set { this.lineMap = value; }
		}

		internal ushort SelectMemory
		{
			get { return this.nextSession; }
			set { this.nextSession = value; }
		}

		internal VectorInvoker FreeAddin
		{
			get { return this.userDataInstance; }
			set { this.userDataInstance = value; }
		}

		internal BookmarkEventArgs PrintReference
		{
			get { return this.queryDisposed; }
			set { this.queryDisposed = value; }
		}

		internal ushort SearchTemplate
		{
			get { return this.currentCaption; }
			set { this.currentCaption = value; }
		}

		internal VectorInvoker PrintPane
		{
			get { return this.lastSession; }
			set { this.lastSession = value; }
		}

		internal ReferenceSerializer FindEmulator
		{
			get { return this.activeHandler; }
			set { this.activeHandler = value; }
		}

		/// <summary>
		/// True only when the third header word was a nonzero offset and its VectorInvoker was
		/// parsed; ReplacePane needs this.
		/// </summary>
		internal bool AttachGroup
		{
			get { return this.userDataInstance != null; }
		}

		/// <summary>
		/// Header is two ushorts, an offset, an offset, a ushort, an offset, and an optional fourth
		/// offset, all offsets counted from cacheManager.
		/// </summary>
		internal static TreeNodeOptions BatchBuildDirectory(Stream lineMap, uint nextSession)
		{
			long cacheManager = lineMap.Position;
			TreeNodeOptions result = new TreeNodeOptions();

			if (nextSession > 0)
			{
				result.IsValid = cacheManager + nextSession <= lineMap.Length;
			}

			result.lineMap = ConnectAssistant(lineMap, ref result.isValid);
			result.nextSession = ConnectAssistant(lineMap, ref result.isValid);
			ushort loadStart = ConnectAssistant(lineMap, ref result.isValid);
			ushort queryStop = ConnectAssistant(lineMap, ref result.isValid);
			result.currentCaption = ConnectAssistant(lineMap, ref result.isValid);
			ushort settingsQuery = ConnectAssistant(lineMap, ref result.isValid);
			ushort searchCloth = 0;

			// When the second word is 2 or more the header is one ushort longer; below 2,
			// searchCloth stays 0 and FindEmulator stays null.
			if (result.nextSession >= query)
			{
				searchCloth = ConnectAssistant(lineMap, ref result.isValid);
			}

			// A zero offset means the subtable is absent, leaving its property null.
			if (loadStart > 0)
			{
				long updateOffset = lineMap.Seek(cacheManager + loadStart, SeekOrigin.Begin);
				result.userDataInstance = VectorInvoker.BatchBuildDirectory(lineMap);
			}

			if (queryStop > 0)
			{
				long activeOffset = lineMap.Seek(cacheManager + queryStop, SeekOrigin.Begin);
				result.PrintReference = BookmarkEventArgs.BatchBuildDirectory(lineMap);
			}

			if (settingsQuery > 0)
			{
				long clothOffset = lineMap.Seek(cacheManager + settingsQuery, SeekOrigin.Begin);
				result.lastSession = VectorInvoker.BatchBuildDirectory(lineMap);
			}

			if (searchCloth > 0)
			{
				long frameOffset = lineMap.Seek(cacheManager + searchCloth, SeekOrigin.Begin);
				result.activeHandler = ReferenceSerializer.BatchBuildDirectory(lineMap);
			}

			return result;
		}

		/// <summary>
		/// Maps the value CheckPage returns for lineMap to a flag: 1 gives query, 2 gives
		/// reasonHandle, 3 gives childNode with a second lookup in the high byte, and anything else
		/// gives 0.
		/// </summary>
		internal short ReplacePane(int lineMap)
		{
			int projectSettings = this.userDataInstance.CheckPage(lineMap);

			switch (projectSettings)
			{
				case 1: return query;
				case 2: return reasonHandle;
				case 3:
				{
					projectSettings = 0;

					if (this.lastSession != null)
					{
						projectSettings = this.lastSession.CheckPage(lineMap);
					}

					// Example: if the first lookup gives 3 and lastSession gives 5, the result is
					// 8 | (5 << 8) = 0x508 = 1288. A missing lastSession puts 0 in the high byte.
					return (short) (childNode | (projectSettings << 8));
				}
				default: return 0;
			}
		}
	}

	internal class PathLoader : OtfTable
	{
		private ushort[] childQuery;

		internal PathLoader()
		{
		}

		internal ushort[] RemoveAction
		{
			get { return this.childQuery; }
			set { this.childQuery = value; }
		}

		/// <summary>
		/// Reads a ushort count followed by that many ushorts; a count of 0 leaves RemoveAction
		/// null rather than empty.
		/// </summary>
		internal static PathLoader BatchBuildDirectory(Stream lineMap)
		{
			PathLoader result = new PathLoader();

			ushort templateAssistant = ConnectAssistant(lineMap, ref result.isValid);

			if (templateAssistant > 0)
			{
				result.childQuery = new ushort[templateAssistant];
				ToggleBookmark(lineMap, result.childQuery, ref result.isValid);
			}

			return result;
		}
	}

	internal class BookmarkEventArgs : OtfTable
	{
		private PluginCollection rootUrl;
		private PathLoader[] wrapperInstance;

		internal BookmarkEventArgs()
		{
		}

		internal PluginCollection JoinTeltanex
		{
			get { return this.rootUrl; }
			set { this.rootUrl = value; }
		}

		internal PathLoader[] QuoteDirectory
		{
			get { return this.wrapperInstance; }
			set { this.wrapperInstance = value; }
		}

		/// <summary>
		/// Layout is an offset to a PluginCollection, a count, then that many offsets to PathLoader
		/// tables, all counted from cacheManager.
		/// </summary>
		internal static BookmarkEventArgs BatchBuildDirectory(Stream lineMap)
		{
			long cacheManager = lineMap.Position;
			BookmarkEventArgs result = new BookmarkEventArgs();

			ushort bodyBegin = ConnectAssistant(lineMap, ref result.isValid);
			ushort cellPath = ConnectAssistant(lineMap, ref result.isValid);
			ushort[] bodyEnd = new ushort[cellPath];

			// The offset array must be read before any seek, because seeking moves the stream away
			// from the header.
			ToggleBookmark(lineMap, bodyEnd, ref result.isValid);

			if (bodyBegin > 0)
			{
				long tableOffset = lineMap.Seek(cacheManager + bodyBegin, SeekOrigin.Begin);
				result.rootUrl = PluginCollection.BatchBuildDirectory(lineMap);
			}

			result.wrapperInstance = new PathLoader[cellPath];

			for (int i = 0; i < cellPath; ++i)
			{
				long activeOffset = lineMap.Seek(cacheManager + bodyEnd[i], SeekOrigin.Begin);
				result.wrapperInstance[i] = PathLoader.BatchBuildDirectory(lineMap);
			}

			return result;
		}
	}

	/// <summary>
	/// Holds three lists of PluginCollection matchers: glyphs before the input, the input itself,
	/// and glyphs after it. It also holds pairs that say which input glyph to rewrite and with
	/// which lookup.
	/// </summary>
	internal class FunctionAttribute : WindowInfo
	{
		private PluginCollection[] nameToken;
		private PluginCollection[] nextCancel;
		private PluginCollection[] childCategory;
		private int[] windowCollection;

		internal FunctionAttribute()
		{
		}

		internal PluginCollection[] ToggleAddin
		{
			get { return this.nameToken; }
		}

		internal PluginCollection[] CopyOutline
		{
			get { return this.nextCancel; }
		}

		internal PluginCollection[] CloneBuilder
		{
			get { return this.childCategory; }
		}

		internal int[] SortResource
		{
			get { return this.windowCollection; }
		}

		internal static FunctionAttribute SearchMemory(Stream lineMap)
		{
			long cacheManager = lineMap.Position;
			FunctionAttribute result = new FunctionAttribute();

			// fontAvailable is a base-class field filled by the first header word.
			result.fontAvailable = ConnectAssistant(lineMap, ref result.isValid);

			ushort usageBegin = ConnectAssistant(lineMap, ref result.isValid);
			ushort[] usageEnd = new ushort[usageBegin];

			ToggleBookmark(lineMap, usageEnd, ref result.isValid);
			result.nameToken = new PluginCollection[usageBegin];

			ushort uiBegin = ConnectAssistant(lineMap, ref result.isValid);
			ushort[] uiEnd = new ushort[uiBegin];

			ToggleBookmark(lineMap, uiEnd, ref result.isValid);
			result.nextCancel = new PluginCollection[uiBegin];

			ushort undoBegin = ConnectAssistant(lineMap, ref result.isValid);
			ushort[] undoEnd = new ushort[undoBegin];

			ToggleBookmark(lineMap, undoEnd, ref result.isValid);
			result.childCategory = new PluginCollection[undoBegin];

			ushort binBegin = ConnectAssistant(lineMap, ref result.isValid);
			// Each record is two ints, so binBegin records fill binBegin * 2 slots. The even slot
			// is a position inside the matched input, and the odd slot indexes
			// DisablePage.ResolveEmulator.ProcessComponent.
			result.windowCollection = new int[binBegin * 2];

			SelectMenu(lineMap, result.windowCollection, ref result.isValid);

			// Child tables are parsed only after the whole header is read; zero offsets leave null
			// entries.
			for (int i = 0; i < usageBegin; ++i)
			{
				if (usageEnd[i] > 0)
				{
					long tableOffset = lineMap.Seek(cacheManager + usageEnd[i], SeekOrigin.Begin);
					result.nameToken[i] = PluginCollection.BatchBuildDirectory(lineMap);
				}
			}

			for (int i = 0; i < uiBegin; ++i)
			{
				if (uiEnd[i] > 0)
				{
					long activeOffset = lineMap.Seek(cacheManager + uiEnd[i], SeekOrigin.Begin);
					result.nextCancel[i] = PluginCollection.BatchBuildDirectory(lineMap);
				}
			}

			for (int i = 0; i < undoBegin; ++i)
			{
				if (undoEnd[i] > 0)
				{
					long clothOffset = lineMap.Seek(cacheManager + undoEnd[i], SeekOrigin.Begin);
					result.childCategory[i] = PluginCollection.BatchBuildDirectory(lineMap);
				}
			}

			return result;
		}

		/// <summary>
		/// Scans left to right. At each index it tests the input list forward, then nameToken
		/// backward, then childCategory after the input; each test passes only if every list entry
		/// matched.
		/// </summary>
		internal override ushort[] RegisterEmulator(params ushort[] lineMap)
		{
			List<ushort> result = new List<ushort>(lineMap.Length);

			bool rtlOption;
			int j;
			int n;

			for (int i = 0; i < lineMap.Length; ++i)
			{
				rtlOption = false;

				// EnableImage returning -1 means no match; running out of glyphs also stops the
				// loop early, so j stays below the list length and the test fails.
				for (j = 0, n = i; n < lineMap.Length && j < this.nextCancel.Length; ++n, ++j)
				{
					if (this.nextCancel[j].EnableImage(lineMap[n])== -1)
					{
						break;
					}
				}

				if (j == this.nextCancel.Length)
				{
					// nameToken[0] is compared with the glyph just before i, nameToken[1] with the
					// one before that, and so on; near the start of the array there are too few
					// glyphs unless the list is empty.
					for (j = 0, n = i - 1; n >= 0 && j < this.nameToken.Length; --n, ++j)
					{
						if (this.nameToken[j].EnableImage(lineMap[n]) == -1)
						{
							break;
						}
					}

					if (j == this.nameToken.Length)
					{
						// The following list starts right after the matched input, at i plus the
						// input length.
						for (j = 0, n = i + this.nextCancel.Length; n < lineMap.Length && j < this.childCategory.Length; ++n, ++j)
						{
							if (this.childCategory[j].EnableImage(lineMap[n]) == -1)
							{
								break;
							}
						}

						if (j == this.childCategory.Length)
						{
							ushort[] inputGlyphs = new ushort[this.nextCancel.Length];
							Array.Copy(lineMap, i, inputGlyphs, 0, inputGlyphs.Length);

							for (j = 0; j < this.windowCollection.Length; j += 2)
							{
								int lastLoad = this.windowCollection[j] & 0x0000FFFF;
								int emptyOption = this.windowCollection[j + 1] & 0x0000FFFF;

								// Positions beyond the input length are ignored rather than
								// indexing past inputGlyphs.
								if (lastLoad >= this.nextCancel.Length)
								{
									continue;
								}

								int usageID = inputGlyphs[lastLoad];

								// The masked position and lookup index come from the pair; the
								// selected SelectionQueue maps the glyph, and later pairs see
								// earlier rewrites.
								usageID = (ushort)((object)DisablePage.ResolveEmulator.ProcessComponent[emptyOption] as SelectionQueue).RegisterMethod(usageID);
								inputGlyphs[lastLoad] = (ushort)usageID;
							}

							result.AddRange(inputGlyphs);
							rtlOption = true;
							// Skips the consumed input; the loop's ++i adds the final step.
							// Example: an input of length 2 matched at i = 3 sets i to 4, so
							// scanning resumes at 5.
							i = i + this.nextCancel.Length - 1;
						}
					}
				}

				// Unmatched positions copy the original glyph, so output length equals input
				// length.
				if (!rtlOption)
				{
					result.Add(lineMap[i]);
				}
			}

			return result.ToArray();
		}

		/// <summary>
		/// Delegates to the first input list only, so that list must contain at least one entry.
		/// </summary>
		internal override bool GenerateClient(int lineMap)
		{
			return this.nextCancel[0].GenerateClient(lineMap);
		}

		public override string ToString()
		{
			return SolutionSettings.CloneDialog(130540);
		}
	}

	internal class OptionsLoader : OtfTable
	{
		private int wrapperToken;
		private MemoryService reason;

		public OptionsLoader()
		{
		}

		internal int ChangeFile
		{
			get { return this.wrapperToken; }
		}

		internal MemoryService SaveAssembly
		{
			get { return this.reason; }
		}

		/// <summary>
		/// Reads a ushort value and an offset. Unlike the other readers, nextSession is the base
		/// position that the offset is added to, not a length.
		/// </summary>
		internal static OptionsLoader BatchBuildDirectory(Stream lineMap, uint nextSession)
		{
			OptionsLoader result = new OptionsLoader();

			result.wrapperToken = ConnectAssistant(lineMap, ref result.isValid);

			ushort lastLoad = ConnectAssistant(lineMap, ref result.isValid);

			if (lastLoad != 0)
			{
				// The position is saved and restored so the caller continues right after this
				// four-byte record, not inside the child table.
				long cachedPosition = lineMap.Position;
				long splitOffset = lineMap.Seek(nextSession + lastLoad, SeekOrigin.Begin);
				result.reason = MemoryService.BatchBuildDirectory(lineMap);
				lineMap.Position = cachedPosition;
			}

			return result;
		}
	}

	/// <summary>
	/// Holds a header of three ints followed by 16-bit entries taken from a byte array.
	/// </summary>
	internal class ConnectionEventArgs : DockingPaneHelper
	{
		internal int[] lineMap;
		internal int nextSession;
		internal int nextAddress;
		internal int rootOutput;

		/// <summary>
		/// The three header ints sit at nextAddress, +4 and +8, and entries start at +12; the base
		/// receives nextAddress + 8 as its start.
		/// </summary>
		protected internal ConnectionEventArgs(int tagOffset, byte[] nextSession, int nextAddress)
			: base(tagOffset, nextSession, nextAddress, nextAddress + 8
		)
		{
			this.rootOutput = ContextTree.ShowDomain(nextSession, nextAddress + 0);
			this.nextAddress = ContextTree.ShowDomain(nextSession, nextAddress + 4);
			this.nextSession = ContextTree.ShowDomain(nextSession, nextAddress + 8);

			// Clamps the declared count to what the array can hold. Example: length 40 and offset
			// 8 give (40-8-12)/2 = 10 entries, so a declared 50 becomes 10 and a negative count
			// becomes 0.
			int availableEntries = (nextSession.Length - nextAddress - 12) / 2;
			this.nextSession = Math.Max(0, Math.Min(this.nextSession, availableEntries));
			this.lineMap = new int[this.nextSession];

			for (int i = 0; i < this.nextSession; ++i)
			{
				// Masking keeps the low 16 bits, so entries are unsigned 0..65535.
				this.lineMap[i] = ContextTree.PublishPackage(nextSession, nextAddress + 12 + (i*2)) & 0x0000FFFF;
			}
		}

		/// <summary>
		/// Maps 0..65535 onto 0.0..1.0; for example 32768 gives about 0.500008.
		/// </summary>
		internal static double QuoteWindow(int lineMap)
		{
			return lineMap/65535.0;
		}

		/// <summary>
		/// Inverse of QuoteWindow with round-half-up: 0.25 gives floor(16383.75 + 0.5) = 16384.
		/// </summary>
		internal static short BatchBuildMethod(double lineMap)
		{
			return (short) Math.Floor((lineMap*65535.0) + 0.5);
		}

		/// <summary>
		/// Fixed point with eight fraction bits: 384 gives 1.5.
		/// </summary>
		internal static double ReplaceConnection(int lineMap)
		{
			return lineMap/256.0;
		}


		/// <summary>
		/// The index must be within 0 to nextSession - 1.
		/// </summary>
		internal int FormatConfig(int lineMap)
		{
			return this.lineMap[lineMap];
		}
	}

	/// <summary>
	/// Fills an inherited querySet array of startValueID + 1 integers with a curve that is linear
	/// up to a breakpoint and a power curve after it, shifted down by half the range.
	/// </summary>
	internal class OptionsContext : SelectionInvoker
	{
		protected internal OptionsContext(int startValueID, int nextSession, double nextAddress, double rootOutput, double querySet, double propStoreSet, double rootCaption)
			: base(startValueID + 1, nextSession)
		{
			// The querySet parameter is a scale; this.querySet is the inherited output array.
			double deltaAmount = 1.0/startValueID;
			// Breakpoint index. Example: startValueID 4 and nextAddress 0.5 give middle 2, so
			// indices 0..2 use the linear part and 3..4 use the power part.
			int middle = (int) Math.Floor(nextAddress*startValueID);
			rootOutput *= nextSession;
			// Integer half of the range; with nextSession 256 this is 128, so outputs are centred
			// near zero.
			int half = (nextSession + 1)/2;
			int i;

			for (i = 0; i <= middle; ++i)
			{
				// With rootOutput 1 and nextSession 256, i = 2 of 4 gives round(256 * 0.5) - 128 =
				// 0.
				this.querySet[i] = (int) (Math.Floor(rootOutput*(i*deltaAmount) + 0.5) - half);
			}

			querySet *= nextSession;
			rootCaption *= nextSession;

			for (; i <= startValueID; ++i)
			{
				// Scale times (i/startValueID) raised to propStoreSet, minus the scaled offset,
				// rounded and shifted by half.
				this.querySet[i] = (int) (Math.Floor(querySet*Math.Pow(i*deltaAmount, propStoreSet) - rootCaption + 0.5) - half);
			}
		}

		internal static OptionsContext NavigateBitmap(int startValueID, int nextSession, double nextAddress, double rootOutput, double querySet, double propStoreSet, double rootCaption)
		{
			return new OptionsContext(startValueID, nextSession, nextAddress, rootOutput, querySet, propStoreSet, rootCaption);
		}
	}

	/// <summary>
	/// Resamples a ConnectionEventArgs entry list into nextSession floats in the inherited
	/// querySet, using linear interpolation between neighbouring entries.
	/// </summary>
	internal class PluginType : RegistryHelper
	{
		internal PluginType(ConnectionEventArgs startValueID, int nextSession)
			: base(startValueID, nextSession)
		{
			int floorValue;
			int ceilingValue;
			double floorValue1;
			// The float cast makes the division fractional. Without it, 3 entries resampled to 5
			// would give 2/4 = 0 instead of a step of 0.5.
			double deltaValue = (float) (startValueID.nextSession - 1)/(nextSession - 1);

			for (int i = 0; i < nextSession; ++i)
			{
				floorValue1 = i*deltaValue;

				floorValue = (int) Math.Floor(floorValue1);
				ceilingValue = (int) Math.Ceiling(floorValue1);

				// When the sample lands exactly on an entry, that entry's normalized value is used
				// directly.
				if (floorValue == ceilingValue)
				{
					this.querySet[i] = (float) ConnectionEventArgs.QuoteWindow(startValueID.FormatConfig(floorValue));
				}
				else
				{
					double lowPath = ConnectionEventArgs.QuoteWindow(startValueID.FormatConfig(floorValue));
					double highPath = ConnectionEventArgs.QuoteWindow(startValueID.FormatConfig(ceilingValue));
					// Example: step 0.5 with entries 0 and 65535 at positions 0 and 1 gives 0 + (1
					// - 0) * 0.5 = 0.5 at i = 1.
					this.querySet[i] = (float) (lowPath + ((highPath - lowPath)*(floorValue1 - floorValue)));
				}
			}
		}
	}
}
