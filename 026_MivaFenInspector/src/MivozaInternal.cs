/*
 * Parses a family of nested, offset-addressed lookup tables from a binary stream and uses them to
 * rewrite arrays of 16-bit glyph indices. Each DisconnectTeltanex or CloseConfig method records
 * stream.Position as its base, reads counts and offset arrays through GroupScope.FindDialog and
 * OpenMenuItem, and seeks to base plus offset before handing the stream to a child parser, so a
 * parser starts at its table's first byte and does not restore the position afterwards. A shared
 * read-status flag is threaded by ref through every read. After parsing, CloneDeployment,
 * SelectCommand and GenerateNode walk the built tree: DriveCollection chains its subtables, while
 * ViewTable and PluginStream match runs of glyphs against rule lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace MivaFen.Inspector {
	/// <summary>
	/// Represents font table.
	/// </summary>
	class ViewTable : XmlFileFactory {
		/// <summary>
		/// Font mapping table.
		/// </summary>
		private AspectResolver keywordsInstance = null;

		/// <summary>
		/// Unicode mapping table.
		/// </summary>
		private TemplateSite rootNode = null;

		/// <summary>
		/// Font collection.
		/// </summary>
		private QueueSite[][] captionMap = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewTable"/> class.
		/// </summary>
		internal ViewTable() {
		}

		/// <summary>
		/// Gets unicode mapping table.
		/// </summary>
		internal TemplateSite FormatGroup {
			get { return this.rootNode; }
		}

		/// <summary>
		/// Gets font collection.
		/// </summary>
		internal QueueSite[][] AllocatePath {
			get { return this.captionMap; }
		}

		/// <summary>
		/// Parses font table from a stream.
		/// </summary>
		internal static ViewTable CloseConfig(Stream stream) {
			// Every offset read below is relative to this position, so the caller must place the
			// stream at the table's first byte before calling.
			long startPosition = stream.Position;

			ViewTable table = new ViewTable();
			// The four header values are read in a fixed order, and each read advances the stream;
			// reordering them would shift every later field. lastFont collects read status across
			// all reads.
			table.nextPropStore = GroupScope.FindDialog(stream, ref table.lastFont);
			ushort fontMappingTablesOffset = GroupScope.FindDialog(stream, ref table.lastFont);
			ushort unicodeMappingTableOffset = GroupScope.FindDialog(stream, ref table.lastFont);
			ushort fontCollectionCount = GroupScope.FindDialog(stream, ref table.lastFont);

			// The offset array has exactly fontCollectionCount entries and is read in one call
			// straight after the header, before any seek moves the stream.
			ushort[] fontTableOffsets = new ushort[fontCollectionCount];
			GroupScope.OpenMenuItem(stream, fontTableOffsets, ref table.lastFont);

			// The mapping sub-table is parsed only when its offset passes this threshold;
			// otherwise keywordsInstance stays null.
			if (fontMappingTablesOffset > PaneScopeAspectDesigner.HideSolution(1629790)) {
				long newPosition = stream.Seek(startPosition + fontMappingTablesOffset, SeekOrigin.Begin);
				table.keywordsInstance = AspectResolver.DisconnectTeltanex(stream);
			}

			// Same rule for the second sub-table: rootNode is left null when its offset does not
			// pass the threshold.
			if (unicodeMappingTableOffset > PaneScopeAspectDesigner.HideSolution(1629798)) {
				long newPosition = stream.Seek(startPosition + unicodeMappingTableOffset, SeekOrigin.Begin);
				table.rootNode = TemplateSite.DisconnectTeltanex(stream);
			}

			// One slot per collection entry; a slot whose offset fails the check below stays null,
			// which CloneDeployment tests before use.
			table.captionMap = new QueueSite[fontCollectionCount][];

			for (int i = PaneScopeAspectDesigner.HideSolution(1629806); i < fontCollectionCount; i += PaneScopeAspectDesigner.HideSolution(1629830)) {
				if (fontTableOffsets[i] > PaneScopeAspectDesigner.HideSolution(1629810)) {
					long newPosition = stream.Seek(startPosition + fontTableOffsets[i], SeekOrigin.Begin);
					
					// Inside a font table the count and its own offset array come first, and those
					// inner offsets are relative to the font table's start, not to the outer
					// table.
					ushort fontCount = GroupScope.FindDialog(stream, ref table.lastFont);
					ushort[] fontOffsets = new ushort[fontCount];
					GroupScope.OpenMenuItem(stream, fontOffsets, ref table.lastFont);

					table.captionMap[i] = new QueueSite[fontCount];

					for (int j = PaneScopeAspectDesigner.HideSolution(1629818); j < fontCount; j += PaneScopeAspectDesigner.HideSolution(1629826)) {
						// The absolute position is outer base plus font table offset plus entry
						// offset; for example, base 100, font table offset 40 and entry offset 6
						// put the entry at 146.
						long newPosition2 = stream.Seek(startPosition + fontTableOffsets[i] + fontOffsets[j], SeekOrigin.Begin);
						table.captionMap[i][j] = QueueSite.DisconnectTeltanex(stream);
					}
				}
			}
			// The stream is left wherever the last child parser stopped.
			return table;
		}

		/// <summary>
		/// Determines whether the specified code is glyph index.
		/// </summary>
		/// <param name="code">The code.</param>
		/// <returns>
		/// 	<c>true</c> if the specified code is glyph index; otherwise, <c>false</c>.
		/// </returns>
		internal override bool GenerateNode(Int32 code) {
			// Membership is answered entirely by the mapping sub-table parsed in CloseConfig.
			return this.keywordsInstance.GenerateNode(code);
		}

		internal override UInt16[] CloneDeployment(params UInt16[] glyphsIndexes) {
			// Builds a new index list by matching runs that start at each input glyph against the
			// rule sets in captionMap and emitting the glyphs that each matching rule's lookups
			// produce; input glyphs that match nothing are copied through unchanged.
			List<UInt16> clonedIndexes = new List<UInt16>(glyphsIndexes.Length);

			for (int i = TestDisableIcon.mode; i < glyphsIndexes.Length; i += TestDisableIcon.exportService) {
				bool cloned = TestDisableIcon.mode != 0;

				// The mapping index gates whether the glyph takes part in any rule; glyphs absent
				// from keywordsInstance get the SaveToolbox fallback value.
				Int32 mappingTableIndex = this.keywordsInstance.SaveToolbox(glyphsIndexes[i]);

				if (mappingTableIndex >= TestDisableIcon.mode && mappingTableIndex < this.captionMap.Length) {
					// The rule set is chosen by the value that rootNode gives for the current
					// glyph, and that same value is range-checked against captionMap before
					// indexing.
					Int32 fontTableIndex = this.rootNode.UnregisterOutline(glyphsIndexes[i]);
					if (fontTableIndex >= TestDisableIcon.mode && fontTableIndex < this.captionMap.Length) {
						QueueSite[] mapping = this.captionMap[fontTableIndex];
						// A null entry, left by a skipped font table during parsing, simply yields
						// no rules.
						for (Int32 key = TestDisableIcon.mode; mapping != null && key < mapping.Length; key += TestDisableIcon.exportService) {
							QueueSite cloning = mapping[key];
							Int32 j = TestDisableIcon.mode;
							Int32 k = i + TestDisableIcon.packageService;
							// Compares the values of the glyphs following position i, one by one,
							// with the rule's CloneAssistant sequence, stopping at the first
							// mismatch or at the end of the input.
							while (k < glyphsIndexes.Length && j < cloning.CloneAssistant.Length) {
								fontTableIndex = this.rootNode.UnregisterOutline(glyphsIndexes[k]);
								if (fontTableIndex != cloning.CloneAssistant[j]) break;
								k += TestDisableIcon.exportService;
								j += TestDisableIcon.key;
							}

							// Only a rule whose whole CloneAssistant sequence was matched is
							// applied; a partial match falls through to the next rule in the set.
							if (j == cloning.CloneAssistant.Length) {
								Int32[] mappings = cloning.JoinVector;

								// JoinVector is read as pairs: a position within the matched run,
								// then an index into SelectImage.AttachAddin.ChangeTemplate.
								for (j = TestDisableIcon.mode; j + TestDisableIcon.exportService < mappings.Length; j += TestDisableIcon.queueProperty) {
									Int32 mappingIndex = mappings[j];
									Int32 prop = mappings[j + TestDisableIcon.exportService];

									// Pairs whose position lies outside the matched run are
									// skipped, so the glyph read below stays inside the matched
									// sequence.
									if (mappingIndex != TestDisableIcon.mode && (mappingIndex - TestDisableIcon.key < 0 || mappingIndex - TestDisableIcon.key >= cloning.CloneAssistant.Length)) continue;
									// Pairs whose lookup index is out of range, or whose entry is
									// not a DriveCollection, are skipped rather than failing.
									if (prop < 0 || prop >= SelectImage.AttachAddin.ChangeTemplate.Length) continue;
									DriveCollection lookup = SelectImage.AttachAddin.ChangeTemplate[prop] as DriveCollection;
									if (lookup == null) continue;

									// A zero-equivalent position selects the starting glyph
									// itself; any other value is added to i to reach a later glyph
									// in the run.
									Int32 glyphIndex = mappingIndex == TestDisableIcon.mode ? glyphsIndexes[i] : glyphsIndexes[i + mappingIndex];
									// The DriveCollection result is truncated to 16 bits before it
									// is stored.
									Int32 mappedIndex = (UInt16)lookup.SelectCommand(glyphIndex);

									clonedIndexes.Add((UInt16)mappedIndex);
								}
								// Marks the glyph as handled and moves i past the consumed run so
								// those glyphs are not processed again; the break stops trying
								// further rules for this start.
								cloned = TestDisableIcon.disableStep != 0;

								i += cloning.CloneAssistant.Length;

								break;
							}
						}
					}
				}

				// Unhandled glyphs keep their original value, so the output is never shorter than
				// the number of unmatched inputs.
				if (cloned == TestDisableIcon.dislike) clonedIndexes.Add(glyphsIndexes[i]);

			}
			return clonedIndexes.ToArray();
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override String ToString() {
			return ImageOptionsAspectDesigner.BuildDomain(179790);
		}

	}
	/// <summary>
	/// Represents font mapping table.
	/// </summary>
	class AspectResolver : GroupScope {
		/// <summary>
		/// Font mapping dictionary.
		/// </summary>
		private Dictionary<Int32, Int32> parentOptions = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="AspectResolver"/> class.
		/// </summary>
		internal AspectResolver() {
			// Both constructors start from an empty dictionary, so lookups before any parse simply
			// miss.
			this.parentOptions = new Dictionary<Int32, Int32>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AspectResolver"/> class.
		/// </summary>
		/// <param name="keys">The keys.</param>
		/// <param name="count">The count.</param>
		internal AspectResolver(Int32[] keys, Int32 count) : this() {
			for (Int32 i = PaneScopeAspectDesigner.HideSolution(1630082); i < count; i += PaneScopeAspectDesigner.HideSolution(1630086)) {
				// Maps each of the first count keys to its position; the indexer overwrites, so a
				// repeated key keeps the later position.
				this.parentOptions[keys[i]] = i;
			}
		}

		/// <summary>
		/// Parses font mapping table from a stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		internal static AspectResolver DisconnectTeltanex(Stream stream) {
			
			// A local status flag is used here, because this parser has no table instance of its
			// own to hold one.
			Boolean valueSig = true;
			AspectResolver result = new AspectResolver();

			UInt16 keyParseFormat = GroupScope.FindDialog(stream, ref valueSig);
			UInt16 valueParseFormat = GroupScope.FindDialog(stream, ref valueSig);

			Int32 valueLength = TestDisableIcon.mode;
			// The first header value selects the layout: one format reads a flat list, the other
			// reads that many fixed-size records. Any other format clears the flag and leaves
			// valueLength unchanged, so nothing more is read and the mapping stays empty.
			switch (keyParseFormat) {
				case TestDisableIcon.resetRenderTemplate:
					valueLength = valueParseFormat;
					break;
				case TestDisableIcon.core:
					valueLength = valueParseFormat * TestDisableIcon.setProduction;
					break;
				default:
					valueSig = false;
					break;
			}

			if (valueLength > TestDisableIcon.mode) {
				UInt16[] values = new UInt16[valueLength];
				GroupScope.OpenMenuItem(stream, values, ref valueSig);
				switch (keyParseFormat) {
					case TestDisableIcon.resetRenderTemplate: {
						for (Int32 i = TestDisableIcon.mode; i < values.Length; i += TestDisableIcon.exportService) {
							// A flat list maps each value to its own position; Dictionary.Add
							// throws if a value appears twice.
							result.parentOptions.Add(values[i], i);
						}
					}
					break;
					case TestDisableIcon.core: {
						for (Int32 i = TestDisableIcon.mode; i < values.Length; i += TestDisableIcon.packageService) {
							Int32 start = values[i];
							// Each record holds a start, an end and a first mapped value, and
							// every value in the range is mapped to consecutive numbers; for
							// example, start 10, end 12 and first value 5 give 10→5, 11→6 and
							// 12→7. Overlapping ranges make Add throw.
							for (Int32 end = values[i + TestDisableIcon.exportService], k = values[i + TestDisableIcon.key], value = start; value <= end; value += TestDisableIcon.exportService) {
								result.parentOptions.Add(value, k++);
							}
						}
					}
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Gets mapping table index based on a glyph index.
		/// </summary>
		/// <param name="value">The glyph index.</param>
		/// <returns>Mapping table index.</returns>
		internal Int32 SaveToolbox(Int32 value) {
			// Returns the stored position, or the HideSolution fallback for values that are
			// absent; callers range-check the result.
			return this.parentOptions.ContainsKey(value) ? this.parentOptions[value] : PaneScopeAspectDesigner.HideSolution(1630078);
		}

		/// <summary>
		/// Determines whether the specified value is glyph index.
		/// </summary>
		/// <param name="value">The glyph id.</param>
		/// <returns>
		/// 	<c>true</c> if the specified value is glyph index; otherwise, <c>false</c>.
		/// </returns>
		internal Boolean GenerateNode(Int32 value) {
			return this.parentOptions.ContainsKey(value);
		}

		/// <summary>
		/// Removes the value from the mapping; a missing value leaves the dictionary unchanged.
		/// </summary>
		internal void TestTeltanex(Int32 value) {
			Boolean activeSession = this.parentOptions.Remove(value);
		}
	}
	/// <summary>
	/// Represents base font table.
	/// </summary>
	class ProjectEditor : MemoryLayout {
		/// <summary>
		/// Major version.
		/// </summary>
		protected UInt16 nextPropStore;

		/// <summary>
		/// Minor version.
		/// </summary>
		protected Int16 lastMessage;

		/// <summary>
		/// Slope type.
		/// </summary>
		protected Int16 currentColor;

		/// <summary>
		/// Mapping table.
		/// </summary>
		protected AspectResolver keywordsInstance = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectEditor"/> class.
		/// </summary>
		public ProjectEditor() {
		}

		/// <summary>
		/// Gets or sets major version.
		/// </summary>
		internal UInt16 PublishPane {
			get { return this.nextPropStore; }
			set { this.nextPropStore = value; }
		}

		/// <summary>
		/// Parses font mapping table from a stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		internal static ProjectEditor DisconnectTeltanex(Stream stream) {
			// The format is peeked at this position and the stream is then rewound to it, so the
			// chosen parser reads the table from its first byte.
			long startPosition = stream.Position;

			ProjectEditor table = null;

			Boolean sig = true;
			UInt16 format = GroupScope.FindDialog(stream, ref sig);
			// A format read that fails leaves table null.
			if (sig) {
				long newPosition = stream.Seek(startPosition, SeekOrigin.Begin);
				// Only two format values are recognised; any other value returns null, and callers
				// must allow for that.
				switch (format) {
					case TestDisableIcon.queue:
						table = MethodProvider.SplitProject(stream);
						break;
					case TestDisableIcon.outputText:
						table = CommandInfo.CloseConfig(stream);
						break;
				}
				

			}
			return table;
		}

		/// <summary>
		/// Determines whether the specified code is glyph index.
		/// </summary>
		/// <param name="code">The code.</param>
		/// <returns>
		/// 	<c>true</c> if the specified code is glyph index; otherwise, <c>false</c>.
		/// </returns>
		internal override bool GenerateNode(Int32 code) {
			return this.keywordsInstance.GenerateNode(code);
		}

		/// <summary>
		/// Delegates to SaveToolbox, so absent keys yield its fallback value.
		/// </summary>
		internal Int32 FreePage(Int32 key) {
			return this.keywordsInstance.SaveToolbox(key);
		}

	}
	/// <summary>
	/// Represents OpenType collection font table.
	/// </summary>
	class EditorSet : GroupScope  {
		/// <summary>
		/// Tag that identifies font table.
		/// </summary>
		private UInt16 idToken;

		/// <summary>
		/// vhea.
		/// </summary>
		private PluginFactory pathInitialized;

		/// <summary>
		/// vmtx.
		/// </summary>
		private PluginFactory versionHandle;

		/// <summary>
		/// Initializes a new instance of the <see cref="EditorSet"/> class.
		/// </summary>
		public EditorSet() {
		}

		/// <summary>
		/// Gets font table tag.
		/// </summary>
		internal UInt16 ConnectAssembly {
			get { return this.idToken; }
		}

		/// <summary>
		/// Gets vhea font table.
		/// </summary>
		internal PluginFactory PublishSolution {
			get { return this.pathInitialized; }
		}

		/// <summary>
		/// Gets vmtx font table.
		/// </summary>
		internal PluginFactory ShowStream {
			get { return this.versionHandle; }
		}

		/// <summary>
		/// Parses OpenType font table from a stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		internal static EditorSet DisconnectTeltanex(Stream stream, Boolean readFirstFontTable, Int16 vheaLength, Int16 vmtxLength) {
			EditorSet table = new EditorSet();
			// The tag is read only on request, because in some callers the stream is already past
			// it.
			if (readFirstFontTable) {
				table.idToken = GroupScope.FindDialog(stream, ref table.lastFont);
			}

			// Casting to UInt32 makes a negative length compare as a very large unsigned value;
			// each sub-table is parsed only when its length passes the check, and vmtx is read
			// immediately after vhea.
			if ((UInt32)vheaLength > (UInt32)PaneScopeAspectDesigner.HideSolution(1630502)) {
				table.pathInitialized = PluginFactory.ReduceToolbox(stream, vheaLength);
			}

			if ((UInt32)vmtxLength > (UInt32)PaneScopeAspectDesigner.HideSolution(1630506)) {
				table.versionHandle = PluginFactory.ReduceToolbox(stream, vmtxLength);
			}

			return table;
		}

	}
	/// <summary>
	/// Represents unicode mapping table.
	/// </summary>
	class PluginStream : MemoryLayout {
		/// <summary>
		/// Font mapping table.
		/// </summary>
		private AspectResolver keywordsInstance = null;
		/// <summary>
		/// Rule lists indexed by mapping position, one inner array per collection entry, each built
		/// by NodeService.DisconnectTeltanex.
		/// </summary>
		private NodeService[][] colorDisposed = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="PluginStream"/> class.
		/// </summary>
		public PluginStream() {
		}

		/// <summary>
		/// Gets or sets font mapping table.
		/// </summary>
		internal AspectResolver DetachDirectory {
			get { return this.keywordsInstance; }
            set { this.keywordsInstance = value; }
		}

		/// <summary>
		/// Gets or sets mapping array.
		/// </summary>
		internal NodeService[][] ClearTextFile {
			get { return this.colorDisposed; }
            set { this.colorDisposed = value; }
		}

		/// <summary>
		/// Parses unicode mapping table from a stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		internal static PluginStream DisconnectTeltanex(Stream stream) {
			// As with the other parsers, the stream must sit at the table start, and every seek
			// below is relative to it.
			long startPosition = stream.Position;
			PluginStream table = new PluginStream();

			// The header reads advance the stream in fixed order, and the offset array must be
			// read before any seek.
			Int32 highSurrogatesCodePointsOffset = GroupScope.FindDialog(stream, ref table.lastFont);
			Int32 defaultCodePointsOffset = GroupScope.FindDialog(stream, ref table.lastFont);
			UInt16 fontCollectionCount = GroupScope.FindDialog(stream, ref table.lastFont);
			UInt16[] fontOffsets = new UInt16[fontCollectionCount];
			GroupScope.OpenMenuItem(stream, fontOffsets, ref table.lastFont);

			// The mapping is parsed only when its offset passes the threshold; otherwise
			// keywordsInstance stays null and CloneDeployment returns its input unchanged.
			if (defaultCodePointsOffset > PaneScopeAspectDesigner.HideSolution(1630674)) {
				long newPosition = stream.Seek(startPosition + defaultCodePointsOffset, SeekOrigin.Begin);
				table.keywordsInstance = AspectResolver.DisconnectTeltanex(stream);
			}

			table.colorDisposed = new NodeService[fontCollectionCount][];
			for (Int32 i = PaneScopeAspectDesigner.HideSolution(1630682); i < fontCollectionCount; i += PaneScopeAspectDesigner.HideSolution(1630702)) {
				// Unlike ViewTable, every entry is seeked and parsed with no offset check, so each
				// slot in colorDisposed is filled.
				long newPosition = stream.Seek(startPosition + fontOffsets[i], SeekOrigin.Begin);

				UInt16 fontCount = GroupScope.FindDialog(stream, ref table.lastFont);
				UInt16[] gsubTableOffsets = new UInt16[fontCount];
				GroupScope.OpenMenuItem(stream, gsubTableOffsets, ref table.lastFont);

				table.colorDisposed[i] = new NodeService[fontCount];
				for (Int32 j = PaneScopeAspectDesigner.HideSolution(1630690); j < fontCount; j += PaneScopeAspectDesigner.HideSolution(1630698)) {
					// Rule offsets are relative to the entry's start, which itself lies at base
					// plus fontOffsets[i].
					long newPosition2 = stream.Seek(startPosition + fontOffsets[i] + gsubTableOffsets[j], SeekOrigin.Begin);
					table.colorDisposed[i][j] = NodeService.DisconnectTeltanex(stream);
				}
			}
			return table;
		}

		/// <summary>
		/// Determines whether the specified code is glyph index.
		/// </summary>
		/// <param name="code">The code.</param>
		/// <returns>
		/// 	<c>true</c> if the specified code is glyph index; otherwise, <c>false</c>.
		/// </returns>
		internal override bool GenerateNode(Int32 code) {
			return this.keywordsInstance.GenerateNode(code);
		}

		internal override UInt16[] CloneDeployment(params UInt16[] glyphsIndexes) {
			List<UInt16> clonedIndexes = new List<UInt16>();

			// Without a mapping no substitution happens, and the same array instance is returned.
			if (this.keywordsInstance != null) {
				for (Int32 i = TestDisableIcon.mode; i < glyphsIndexes.Length; i += TestDisableIcon.exportService) {
					// The mapping position of the current glyph selects which rule list applies.
					Int32 mappingTableIndex = this.keywordsInstance.SaveToolbox(glyphsIndexes[i]);
					if (mappingTableIndex >= TestDisableIcon.setMode && mappingTableIndex < this.colorDisposed.Length) {
						NodeService[] cloning = this.colorDisposed[mappingTableIndex];
						Boolean cloned = TestDisableIcon.mode != 0;
						// Each rule's DisableIcon sequence is compared with the glyphs that follow
						// i; the first rule that matches completely wins.
						for (Int32 j = TestDisableIcon.mode; j < cloning.Length; j += TestDisableIcon.packageService) {
							Int32 k = TestDisableIcon.mode;
							Int32 l = i + TestDisableIcon.exportService;
							while (l < glyphsIndexes.Length && k < cloning[j].DisableIcon.Length) {
								if (glyphsIndexes[l] != cloning[j].DisableIcon[k]) break;
								l += TestDisableIcon.exportService;
								k += TestDisableIcon.key;
							}
							if (k == cloning[j].DisableIcon.Length) {
								cloned = TestDisableIcon.disableStep != 0;
								// A full match emits the rule's DisposeNode as a single 16-bit
								// index in place of the whole run.
								clonedIndexes.Add((UInt16)cloning[j].DisposeNode);
								// Moves past the glyphs the rule consumed, so the loop increment
								// resumes after the matched run.
								i += k;
								break;
							}
						}
						// No rule matched, so the starting glyph is copied unchanged.
						if (cloned == TestDisableIcon.dislike) {
							clonedIndexes.Add(glyphsIndexes[i]);
						}
					}
					else {
						// Glyphs outside the mapping, or with a position outside colorDisposed,
						// are copied unchanged.
						clonedIndexes.Add(glyphsIndexes[i]);
					}
				}
				glyphsIndexes = clonedIndexes.ToArray();
			}

			return glyphsIndexes;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override String ToString() {
			return ImageOptionsAspectDesigner.BuildDomain(180686);
		}
	}
	/// <summary>
	/// Represents font collection.
	/// </summary>
	class DriveCollection : ConfigHelper {
		/// <summary>
		/// Subtables applied in order by SelectCommand and CloneDeployment; their concrete type is
		/// chosen by activeSession when parsing.
		/// </summary>
		private MemoryLayout[] firstCategory;

		/// <summary>
		/// Initializes a new instance of the <see cref="DriveCollection"/> class.
		/// </summary>
		internal DriveCollection() {

		}

		/// <summary>
		/// Gets or sets font collection.
		/// </summary>
		internal MemoryLayout[] IncreasePage {
			get { return this.firstCategory; }
			set { this.firstCategory = value; }
		}

		/// <summary>
		/// Parses font collection from a stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="activeAddress">Font table offset.</param>
		internal static DriveCollection DisconnectTeltanex(Stream stream, Int32 activeAddress, NodeManager userDataDisposed) {
			long startPosition = stream.Position;
			DriveCollection result = new DriveCollection();

			// When activeAddress is positive enough to check, SelectConnection is set by comparing
			// an overrun flag (1 when base plus activeAddress passes the stream length, else 0)
			// with a HideSolution value.
			if (activeAddress > PaneScopeAspectDesigner.HideSolution(1630770)) {
				result.SelectConnection = (startPosition + activeAddress > stream.Length ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1630774);
			}

			// ConfigHelper.ViewActivity reads the shared header, which fills activeSession and the
			// lastAddress offset array used below.
			ConfigHelper.ViewActivity(result, stream);

			// Holds the count reported by the VectorSettings parser; every other type keeps this
			// initial value.
			UInt16 axisValueCount = (UInt16)PaneScopeAspectDesigner.HideSolution(1630778);

			result.firstCategory = new MemoryLayout[result.lastAddress.Length];
			for (Int32 i = PaneScopeAspectDesigner.HideSolution(1630782); i < result.lastAddress.Length; i += PaneScopeAspectDesigner.HideSolution(1630798)) {
				// Each subtable offset is relative to this collection's start.
				long newPosition = stream.Seek(startPosition + result.lastAddress[i], SeekOrigin.Begin);
				// activeSession, shifted by a base value, chooses the parser; case 7 is rejected
				// with NotSupportedException before anything is stored.
				switch (result.activeSession - PaneScopeAspectDesigner.HideSolution(1630790)) {
					case 0:
						result.firstCategory[i] = AspectCollection.DisconnectTeltanex(stream);
						break;
					case 1:
						result.firstCategory[i] = TeltanexProvider.DisconnectTeltanex(stream);
						break;
					case 2:
						result.firstCategory[i] = TreeNodeContext.DisconnectTeltanex(stream);
						break;
					case 3:
						result.firstCategory[i] = PluginStream.DisconnectTeltanex(stream);
						break;
					case 4:
						result.firstCategory[i] = XmlFileFactory.DisconnectTeltanex(stream, userDataDisposed);
						break;
					case 5:
						result.firstCategory[i] = PackageSettings.DisconnectTeltanex(stream, userDataDisposed);
						break;
					case 6:
						result.firstCategory[i] = VectorSettings.DisconnectTeltanex(stream, userDataDisposed, out axisValueCount);
						break;
					case 7:
						throw new NotSupportedException();
				}
				// Each subtable records either the axis count produced by VectorSettings or the
				// collection's own activeSession, depending on which session type was parsed.
				result.firstCategory[i].EnableControl = result.activeSession == PaneScopeAspectDesigner.HideSolution(1630794) ? axisValueCount : result.activeSession;
			}

			return result;
		}

		/// <summary>
		/// True when activeSession equals singleItemStream, or when it equals fontMappingTable and
		/// either there are no subtables or the first one's EnableControl equals
		/// resetRenderTemplate.
		/// </summary>
		internal override Boolean AttachClient() {
			if (this.activeSession == TestDisableIcon.fontMappingTable) {
				return this.firstCategory.Length == TestDisableIcon.mode || (this.firstCategory[TestDisableIcon.mode].EnableControl == TestDisableIcon.resetRenderTemplate);
			}
			return this.activeSession == TestDisableIcon.singleItemStream;
		}

		/// <summary>
		/// Determines whether the specified key is glyph index.
		/// </summary>
		/// <param name="key">The code.</param>
		/// <returns>
		/// 	<c>true</c> if the specified key is glyph index; otherwise, <c>false</c>.
		/// </returns>
		internal override bool GenerateNode(Int32 key) {
			bool result = TestDisableIcon.mode != 0;
			// Stops at the first subtable that claims the key; with no subtables the initial value
			// is returned.
			for (int i = TestDisableIcon.mode; i < this.firstCategory.Length; i += TestDisableIcon.exportService) {
				result = this.firstCategory[i].GenerateNode(key);
				if (result) break;
			}
			return result;
		}

		/// <summary>
		/// Chains the subtables: each maps the previous result, so with two subtables mapping 3→8
		/// and 8→12 the key 3 yields 12.
		/// </summary>
		internal Int32 SelectCommand(Int32 key) {
			Int32 result = key;
			for (int i = PaneScopeAspectDesigner.HideSolution(1630834); i < this.firstCategory.Length; i += PaneScopeAspectDesigner.HideSolution(1630838)) {
				result = this.firstCategory[i].SelectCommand(result);
			}
			return result;
		}

		/// <summary>
		/// Also chains: each subtable's CloneDeployment receives the array produced by the one
		/// before it.
		/// </summary>
		internal UInt16[] CloneDeployment(UInt16[] glyphIndexes) {
			UInt16[] result = glyphIndexes;
			for (int i = PaneScopeAspectDesigner.HideSolution(1630842); i < this.firstCategory.Length; i += PaneScopeAspectDesigner.HideSolution(1630846)) {
				result = this.firstCategory[i].CloneDeployment(result);
			}
			return result;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override String ToString() {
			// Starts from a default label and replaces it only when activeSession, shifted by the
			// same base as in parsing, falls within the eight cases.
			String result = ImageOptionsAspectDesigner.BuildDomain(180022);
			UInt16 format = this.activeSession;
			switch (format - PaneScopeAspectDesigner.HideSolution(1630850)) {
				case 0:
					result = ImageOptionsAspectDesigner.BuildDomain(180717);
					break; 
				case 1:
					result = ImageOptionsAspectDesigner.BuildDomain(180730);
					break; 
				case 2:
					result = ImageOptionsAspectDesigner.BuildDomain(180747);
					break; 
				case 3:
					result = ImageOptionsAspectDesigner.BuildDomain(180766);
					break; 
				case 4:
					result = ImageOptionsAspectDesigner.BuildDomain(180783);
					break; 
				case 5:
					result = ImageOptionsAspectDesigner.BuildDomain(180798);
					break; 
				case 6:
					result = ImageOptionsAspectDesigner.BuildDomain(180829);
					break; 
				case 7:
					result = ImageOptionsAspectDesigner.BuildDomain(180872);
					break;
			}
			return result;
		}
	}
	/// <summary>
	/// Holds an array of parsed collections, each reached through its own offset; which collection
	/// type is built depends on which context argument is supplied.
	/// </summary>
	class StubTree : GroupScope {
		/// <summary>
		/// Entry count read first from the stream; it sizes both arrays below.
		/// </summary>
		private UInt16 outputInitialized;

		/// <summary>
		/// Offsets, relative to the table start, of each entry parsed into nextCaption.
		/// </summary>
		private UInt16[] reasonMap;

		/// <summary>
		/// Parsed entries; these stay null when both context arguments are null.
		/// </summary>
		private ConfigHelper[] nextCaption;

		/// <summary>
		/// Initializes a new instance of the <see cref="StubTree"/> class.
		/// </summary>
		internal StubTree() {
		}

		/// <summary>
		/// Gets or sets sample location count.
		/// </summary>
		internal UInt16 TestEmulator {
			get { return this.outputInitialized; }
			set { this.outputInitialized = value; }
		}

		/// <summary>
		/// Gets or sets contour index array.
		/// </summary>
		internal UInt16[] GenerateAddin {
			get { return this.reasonMap; }
			set { this.reasonMap = value; }
		}

		/// <summary>
		/// Gets or sets branch ID array.
		/// </summary>
		internal ConfigHelper[] ChangeTemplate {
			get { return this.nextCaption; }
			set { this.nextCaption = value; }
		}

		internal static StubTree DisconnectTeltanex(Stream stream, Int32 activeAddress, NodeManager userDataDisposed, QueueSettings currentNode) {
			long startPosition = stream.Position;
			StubTree result = new StubTree();

			// Same overrun check as in DriveCollection: only an activeAddress above the threshold
			// sets SelectConnection.
			if (activeAddress > PaneScopeAspectDesigner.HideSolution(1630942)) {
				result.SelectConnection = (startPosition + activeAddress > stream.Length ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1630946);
			}

			// The count must be read before the offset array, because it fixes how many offsets
			// follow.
			result.outputInitialized = GroupScope.FindDialog(stream, ref result.lastFont);
			result.reasonMap = new ushort[result.outputInitialized];
			GroupScope.OpenMenuItem(stream, result.reasonMap, ref result.lastFont);
			result.nextCaption = new ConfigHelper[result.outputInitialized];
			// A non-null userDataDisposed takes precedence: entries become DriveCollections even
			// when currentNode is also given.
			if (userDataDisposed != null) {
				for (int i = PaneScopeAspectDesigner.HideSolution(1630950); i < result.outputInitialized; i += PaneScopeAspectDesigner.HideSolution(1630962)) {
					long newPosition = stream.Seek(startPosition + result.reasonMap[i], SeekOrigin.Begin);
					result.nextCaption[i] = DriveCollection.DisconnectTeltanex(stream, PaneScopeAspectDesigner.HideSolution(1630958), userDataDisposed);
				}
			}
			else if (currentNode != null) {
				// Reached only when userDataDisposed is null; entries are parsed by
				// DirectoryFactory with currentNode as context.
				for (int i = PaneScopeAspectDesigner.HideSolution(1630966); i < result.outputInitialized; i += PaneScopeAspectDesigner.HideSolution(1630978)) {
					long newPosition = stream.Seek(startPosition + result.reasonMap[i], SeekOrigin.Begin);
					result.nextCaption[i] = DirectoryFactory.DisconnectTeltanex(stream, PaneScopeAspectDesigner.HideSolution(1630974), currentNode);
				}
			}

			// The stream is left after the last parsed entry, or just after the offset array when
			// no entries were parsed.
			return result;
		}
	}
	class AssistantResolver : GroupScope {
		/// <summary>
		/// First value read from the table, kept as-is.
		/// </summary>
		private UInt16 lineMap;

		/// <summary>
		/// Count read from the stream; it fixes the length of idAvailable.
		/// </summary>
		private UInt16 rootMessage;

		/// <summary>
		/// Array of exactly rootMessage values, read straight after the count.
		/// </summary>
		private UInt16[] idAvailable;

		/// <summary>
		/// Initializes a new instance of the <see cref="AssistantResolver"/> class.
		/// </summary>
		internal AssistantResolver() {
		}

		/// <summary>
		/// Gets or sets left side bearing.
		/// </summary>
		internal UInt16 SearchAspect {
			get { return this.lineMap; }
			set { this.lineMap = value; }
		}

		/// <summary>
		/// Gets or sets ending left side bearing.
		/// </summary>
		internal UInt16 SaveAspect {
			get { return this.rootMessage; }
			set { this.rootMessage = value; }
		}

		/// <summary>
		/// Gets or sets left side bearing array.
		/// </summary>
		internal UInt16[] InsertIcon {
			get { return this.idAvailable; }
			set { this.idAvailable = value; }
		}

		/// <summary>
		/// Parses table from a stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		internal static AssistantResolver DisconnectTeltanex(Stream stream, Int32 activeAddress) {

			// Records the table start for the overrun check below; this parser does no seeking.
			long startPosition = stream.Position;

			AssistantResolver result = new AssistantResolver();

			// When activeAddress passes the threshold, SelectConnection is set from whether base
			// plus activeAddress overruns the stream, as in the other parsers.
			if (activeAddress > PaneScopeAspectDesigner.HideSolution(1631058)) {
				result.SelectConnection = (startPosition + activeAddress > stream.Length ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1631062);
			}

			// The two header values must be read in this order, since the second one sizes the
			// array that follows.
			result.lineMap = GroupScope.FindDialog(stream, ref result.lastFont);

			result.rootMessage = GroupScope.FindDialog(stream, ref result.lastFont);
			result.idAvailable = new ushort[result.rootMessage];
			// A zero count allocates an empty array and reads no further values.
			GroupScope.OpenMenuItem(stream, result.idAvailable, ref result.lastFont);

			return result;
		}
	}

}
