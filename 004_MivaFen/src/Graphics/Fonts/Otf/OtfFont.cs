/*
 * Wraps a parsed TrueType/OpenType font's tables and turns them into what PDF output needs: glyph
 * lookup through cmap encoding records, advance widths and kerning values, glyph outlines rebuilt
 * from the glyf and loca tables, and the font dictionaries for either a simple TrueType font or a
 * Type0 font with a CIDFontType2 descendant. Tables are kept by tag in tableList and in typed
 * fields, all set through the internal setters before the lookups here run. The HidePackage
 * overloads and DetachSymbol record used glyphs in usedGlyphs, which SearchReference and
 * PublishPartition hand on. FindForm must run before EnableSymbol, because the simple font's
 * Widths array is taken from ansiWidths.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Services;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public partial class OtfFont
	{
		private const int tagName = 0x6E616D65; // 'name'
		private const int tagKern = 0x6B65726E; // 'kern'
		private const int tagGlyf = 0x676C7966; // 'glyf'
		private const int tagLoca = 0x6C6F6361; // 'loca'

		/// <summary>
		/// Set by BatchBuildCondition to the embedding mode it was given, and read back through
		/// EditFunction.
		/// </summary>
		private bool generated;
		private object parser;
		/// <summary>
		/// Scratch buffer handed to PdfNumberReader for multi-byte reads while outlines are parsed.
		/// </summary>
		private byte[] cache;
		private PdfTrueTypeFontFeatures features;
		private Dictionary<int, OtfTable> tableList;
		private OtfMaxpTable maxpTable;
		private OtfHmtxTable hmtxTable;
		private OtfCmapTable cmapTable;
		private OtfHeadTable headTable;
		private OtfHheaTable hheaTable;
		private OtfOS2Table os2Table;
		private OtfPostTable postTable;
		private AssistantInvoker assistantInvoker;
		private PartitionType glyphSubstitution;
		private DatabaseInvoker databaseInvoker;
		private XmlFileEventArgs kernTable;
		/// <summary>
		/// Starts true; SearchReference passes it to AssemblyDesigner and stores whatever value
		/// that object leaves behind.
		/// </summary>
		private bool subsetFlag;
		/// <summary>
		/// Scale factors in 16.16 fixed point for FormatForm and AttachTemplate; 65536 stands for
		/// 1.0, so by default values pass through unchanged.
		/// </summary>
		private long xScaleFactor;
		private long yScaleFactor;
		/// <summary>
		/// The string HidePackage overload keys this by glyph index; the other overloads and
		/// DetachSymbol key it by the integer they are given, with the recorded codes as values.
		/// </summary>
		private Dictionary<int, int[]> usedGlyphs;
		/// <summary>
		/// Advance widths for codes 0 to 255, filled by FindForm and written out by EnableSymbol as
		/// the simple font's Widths array.
		/// </summary>
		private double[] ansiWidths;

		internal OtfFont()
		{
			tableList = new Dictionary<int, OtfTable>();
			cache = new byte[32];
			subsetFlag = true;
			usedGlyphs = new Dictionary<int, int[]>();
			// Key 0 is present from the start, holding a single 0, so the map handed on is never
			// empty.
			usedGlyphs[0] = new int[1];
			xScaleFactor = yScaleFactor = 65536;
		}

		#region props
		internal bool EditFunction { get { return generated; } }

		internal object RegisterTreeNode { get { return parser; } set { parser = value; } }

		internal PdfTrueTypeFontFeatures NavigateDrive { get { return features; } set { features = value; } }

		internal Dictionary<int, OtfTable> FreeConfig { get { return tableList; } set { tableList = value; } }


		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfMaxpTable MaxpTable { get { return maxpTable; } internal set { maxpTable = value; } }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfHmtxTable HmtxTable { get { return hmtxTable; } internal set { hmtxTable = value; } }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfCmapTable CmapTable { get { return cmapTable; } internal set { cmapTable = value; } }


		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfHeadTable HeadTable { get { return headTable; } internal set { headTable = value; } }


		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfHheaTable HheaTable { get { return hheaTable; } internal set { hheaTable = value; } }


		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfOS2Table Os2Table { get { return os2Table; } internal set { os2Table = value; } }


		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfPostTable PostTable { get { return postTable; } internal set { postTable = value; } }


		internal AssistantInvoker AllocateDevice { get { return assistantInvoker; } set { assistantInvoker = value; } }


		internal PartitionType DisableOptions { get { return glyphSubstitution; } set { glyphSubstitution = value; } }


		internal DatabaseInvoker SplitXmlFile { get { return databaseInvoker; } set { databaseInvoker = value; } }

		internal XmlFileEventArgs TestOptions { get { return kernTable; } set { kernTable = value; } }


		/// <summary>
		/// Falls back to a fixed resource string when no name table of the expected type is
		/// registered.
		/// </summary>
		internal string DisconnectNetwork { get { StoreToken nameTable = GetFontTable(tagName) as StoreToken; return nameTable != null ? nameTable.ConnectDevice() : FunctionResolver.OpenNode(891); } }


		internal bool DisposeIcon { get { return subsetFlag; } set { subsetFlag = value; } }

		/// <summary>
		/// Both this property and SearchConnection return the head table's units per em, so the
		/// head table must be set before either is read.
		/// </summary>
		internal int AttachPartition { get { return headTable.UnitsPerEm; } }


		internal int SearchConnection { get { return headTable.UnitsPerEm; } }


		internal double BatchBuildTreeNode { get { return 0; } }


		internal double IncreaseDeployment { get { return 0; } }


		internal bool SearchAction { get { return false; } }

		#endregion

		#region methods
		/// <summary>
		/// Returns null when no table is registered under the tag, so callers have to cast and
		/// null-check the result.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfTable GetFontTable(int tableTag)
		{
			OtfTable table = null;
			bool b = tableList.TryGetValue(tableTag, out table);
			return table;
		}


		/// <summary>
		/// Looks up the pair key (first &lt;&lt; 16) + second across the kern subtables in order,
		/// and the first subtable that holds the key wins; e.g. 5 and 7 give key 327687. Returns 0
		/// when no subtable holds the pair. It expects a table of the kern type to be registered
		/// under the kern tag.
		/// </summary>
		internal short UpdateMethod(int unicode, int glyphIndex)
		{
			short i = 0;
			int cidKey = (unicode << 16) + glyphIndex;
			XmlFileEventArgs kern = GetFontTable(tagKern) as XmlFileEventArgs;

			for (int j = 0; j < kern.ToggleCondition.Length; j++)
			{
				if (kern.ToggleCondition[j].DisableIcon.TryGetValue(cidKey, out i))
				{
					return i;
				}
			}

			return 0;
		}


		/// <summary>
		/// Reads the RemovePath entry of the hmtx table and returns 0 for an index outside the
		/// array.
		/// </summary>
		internal int OrderTeltanex(int glyphIndex)
		{
			int rw = 0;
			if (glyphIndex >= 0 && glyphIndex < hmtxTable.RemovePath.Length)  rw = hmtxTable.RemovePath[glyphIndex];
			return rw;
		}


		/// <summary>
		/// Replaces each index in place with its RemovePath entry, and writes 0 for any index out
		/// of range, so the array keeps its length.
		/// </summary>
		internal void TestActivity(int[] glyphIndex)
		{
			for (int i = 0; i < glyphIndex.Length; i++)
			{
				if (glyphIndex[i] >= 0 && glyphIndex[i] < hmtxTable.RemovePath.Length)  glyphIndex[i] = hmtxTable.RemovePath[glyphIndex[i]];
				else glyphIndex[i] = 0;
			}
		}


		/// <summary>
		/// Accumulates the offsets found by NavigateToolbar into the caller's running totals;
		/// FreeSelection is the same step with subtraction.
		/// </summary>
		internal void ConnectRegistry(int unicode, ref int widthX, ref int widthY)
		{
			int a = 0;
			int b = 0;
			NavigateToolbar(unicode, ref a, ref b);
			widthX += a;
			widthY += b;
		}


		/// <summary>
		/// Same accumulation as ConnectRegistry, but uses ConnectToolbar, which tries the two
		/// lookups in the other order.
		/// </summary>
		internal void ResolveOutline(int unicode, ref int widthX, ref int widthY)
		{
			int a = 0;
			int b = 0;
			ConnectToolbar(unicode, ref a, ref b);
			widthX += a;
			widthY += b;
		}


		internal void FreeSelection(int unicode, ref int widthX, ref int widthY)
		{
			int a = 0;
			int b = 0;
			NavigateToolbar(unicode, ref a, ref b);
			widthX -= a;
			widthY -= b;
		}


		internal void SortProject(int unicode, ref int widthX, ref int widthY)
		{
			int a = 0;
			int b = 0;
			ConnectToolbar(unicode, ref a, ref b);
			widthX -= a;
			widthY -= b;
		}


		/// <summary>
		/// Tries ReduceAction first. Only when that fails and ReplacePath succeeds does it subtract
		/// the ListEditor offset (half the RemovePath value and the ascender) from what ReplacePath
		/// wrote.
		/// </summary>
		internal void NavigateToolbar(int unicode, ref int offsetX, ref int offsetY)
		{
			if (!ReduceAction(unicode, ref offsetX, ref offsetY))
			{
				if (ReplacePath(unicode, ref offsetX, ref offsetY))
				{
					int a = 0;
					int b = 0;
					ListEditor(unicode, ref a, ref b);
					offsetX -= a;
					offsetY -= b;
				}
			}
		}


		/// <summary>
		/// Mirror of NavigateToolbar: ReplacePath is tried first, and a ReduceAction hit has the
		/// ListEditor offset added to it instead of subtracted.
		/// </summary>
		internal void ConnectToolbar(int unicode, ref int offsetX, ref int offsetY)
		{
			if (!ReplacePath(unicode, ref offsetX, ref offsetY))
			{
				if (ReduceAction(unicode, ref offsetX, ref offsetY))
				{
					int a = 0;
					int b = 0;
					ListEditor(unicode, ref a, ref b);
					offsetX += a;
					offsetY += b;
				}
			}
		}


		internal void ListEditor(int unicode, ref int offsetX, ref int offsetY)
		{
			// Integer division truncates, e.g. a RemovePath value of 1001 gives an x offset of
			// 500.
			offsetX = OrderTeltanex(unicode) / 2;
			offsetY = DeleteLine();
		}


		internal int DeleteLine()
		{
			// Without an OS/2 table this uses 80 percent of units per em, truncated; e.g. 2048
			// gives 1638.
			int h1 = os2Table != null ? os2Table.STypoAscender : (int)(SearchConnection * 0.8);
			return h1;
		}


		/// <summary>
		/// Index -1 gives 750. An index past the end of Widths gives the last width, and an empty
		/// array also gives 750.
		/// </summary>
		internal int InsertBookmark(int glyphIndex)
		{
			if (glyphIndex == -1) return 750;
			if (glyphIndex >= hmtxTable.Widths.Length)
			{
				if (hmtxTable.Widths.Length > 0) return hmtxTable.Widths[hmtxTable.Widths.Length - 1];
				return 750;
			}

			return hmtxTable.Widths[glyphIndex];
		}


		/// <summary>
		/// Same fallback scheme as InsertBookmark, applied to RemovePath with 1536 as the default.
		/// </summary>
		internal ushort ReplaceTreeNode(int glyphIndex)
		{
			if (glyphIndex == -1) return 1536;
			if (glyphIndex >= hmtxTable.RemovePath.Length)
			{
				if (hmtxTable.RemovePath.Length > 0) return hmtxTable.RemovePath[hmtxTable.RemovePath.Length - 1];
				return 1536;
			}

			return hmtxTable.RemovePath[glyphIndex];
		}

		internal int FormatForm(short val) { return DeleteBuilder(val, xScaleFactor); }

		internal int AttachTemplate(short val) { return DeleteBuilder(val, yScaleFactor); }

		/// <summary>
		/// Multiplies by a 16.16 factor, adds half of 65536 and shifts right 16, which rounds
		/// halves up; e.g. 3 with factor 32768 (0.5) gives (98304 + 32768) &gt;&gt; 16 = 2.
		/// </summary>
		private int DeleteBuilder(short kern, long val)
		{
			return (int)((kern * val + (1L << 15)) >> 16);
		}

		/// <summary>
		/// Floating-point overload with no rounding or fixed-point shift.
		/// </summary>
		private double DeleteBuilder(short kern, double val)
		{
			return (kern * val);
		}


		/// <summary>
		/// True when any of EditView's lookups finds a glyph; no feature substitution is applied.
		/// </summary>
		internal bool UpdateDisk(int unicode)
		{
			return EditView(unicode, null) != -1;
		}


		internal int EnableImage(char unicode, PdfTrueTypeFontFeatures features)
		{
			return EditView(unicode, features);
		}

		/// <summary>
		/// Returns -1 when nothing maps. The encoding records are tried in a fixed order: (3,1),
		/// (3,10), (3,0), (0,3), (1,0), then a search over a pid list, and each later record is
		/// used only while the index is still -1.
		/// </summary>
		internal int EditView(int unicode, PdfTrueTypeFontFeatures features)
		{
			int glyphIndex = -1;
			if (cmapTable == null) return glyphIndex;

			OtfEncodingRecordTable encodingTable = cmapTable.ResolveEmulator(3, 1);
			if (encodingTable != null)
			{
				if (encodingTable.EncodingMap.ContainsKey(unicode)) glyphIndex = encodingTable.EncodingMap[unicode];
				else if (unicode < 256)
				{
					// For codes below 256 that are missing from the first record, the first
					// character returned by SearchView is tried in the same record.
					char[] chars = MenuItemSet.SplitXmlFile.SearchView(unicode);
					if (encodingTable.EncodingMap.ContainsKey(chars[0])) glyphIndex = encodingTable.EncodingMap[chars[0]];
				}
			}

			if (glyphIndex == -1)
			{
				OtfEncodingRecordTable encodingTable2 = cmapTable.ResolveEmulator(3, 10);
				if (encodingTable2 != null)
				{
					if (encodingTable2.EncodingMap.ContainsKey(unicode)) glyphIndex = encodingTable2.EncodingMap[unicode];
				}
			}

			if (glyphIndex == -1)
			{
				OtfEncodingRecordTable encodingTable3 = cmapTable.ResolveEmulator(3, 0);
				if (encodingTable3 != null)
				{
					if (encodingTable3.EncodingMap.ContainsKey(unicode)) glyphIndex = encodingTable3.EncodingMap[unicode];
				}
			}

			if (glyphIndex == -1)
			{
				OtfEncodingRecordTable encodingTable4 = cmapTable.ResolveEmulator(0, 3);
				if (encodingTable4 != null)
				{
					if (encodingTable4.EncodingMap.ContainsKey(unicode)) glyphIndex = encodingTable4.EncodingMap[unicode];
				}
			}

			if (glyphIndex == -1)
			{
				// Only the (1,0) lookup converts the code through SortContext first, and the cast
				// to char keeps just the low 16 bits of the code.
				int regularUnicode = ContextFactory.SplitXmlFile.SortContext((char)unicode);
				OtfEncodingRecordTable encodingTable5 = cmapTable.ResolveEmulator(1, 0);
				if (encodingTable5 != null)
				{
					if (encodingTable5.EncodingMap.ContainsKey(regularUnicode)) glyphIndex = encodingTable5.EncodingMap[regularUnicode];
				}
			}

			if (glyphIndex == -1)
			{
				// The values are read in pairs and handed to ResolveDrive, which picks the record
				// that is searched last.
				ushort[] pids = { 3, 1, 3, 0, 1, 0, 0, 3, 3, 10 };
				OtfEncodingRecordTable encodingTableR = cmapTable.ResolveDrive(pids);
				if (encodingTableR != null)
				{
					if (encodingTableR.EncodingMap.ContainsKey(unicode)) glyphIndex = encodingTableR.EncodingMap[unicode];
				}
			}

			// At most one substitution is applied, chosen in the order vertical, small caps for
			// uppercase, small caps for lowercase, old-style figures, and only when a glyph was
			// found and a substitution table is set.
			if (glyphIndex != -1 && features != null)
			{
				if (features.EnableVerticalGlyphs && glyphSubstitution != null) glyphIndex = glyphSubstitution.DisconnectReference(glyphIndex);
				else if (features.EnableSmallCapsForUppercase && glyphSubstitution != null) glyphIndex = glyphSubstitution.BuildImage(glyphIndex);
				else if (features.EnableSmallCapsForLowercase && glyphSubstitution != null) glyphIndex = glyphSubstitution.EditToolbar(glyphIndex);
				else if (features.EnableOldStyleFigures && glyphSubstitution != null) glyphIndex = glyphSubstitution.ExitBuilder(glyphIndex);
			}


			return glyphIndex;
		}


		/// <summary>
		/// Maps each code separately, so missing codes stay -1 in the result.
		/// </summary>
		internal int[] CheckOutline(int[] unicodes, PdfTrueTypeFontFeatures features)
		{
			int[] glyphsList = new int[unicodes.Length];
			int j;
			for (j = 0; j < unicodes.Length; j++)
			{
				glyphsList[j] = EditView(unicodes[j], features);
			}

			if (features != null)
			{
				if (features.EnableStandardLigatures && glyphSubstitution != null)
				{
					// Copying to ushort turns a -1 entry into 65535.
					ushort[] glyphIndexes = new ushort[glyphsList.Length];
					for (j = 0; j < glyphsList.Length; j++)
					{
						glyphIndexes[j] = (ushort)glyphsList[j];
					}
					glyphIndexes = glyphSubstitution.RegisterProject(glyphIndexes);

					// The substituted list replaces the original only when ligatures changed its
					// length; a same-length result is not copied back.
					if (glyphIndexes.Length != glyphsList.Length)
					{
						glyphsList = new int[glyphIndexes.Length];
						for (j = 0; j < glyphsList.Length; j++)
						{
							glyphsList[j] = glyphIndexes[j];
						}
					}
				}
			}

			return glyphsList;
		}


		/// <summary>
		/// Marks a key as used by storing the single value 42; the array overload does the same for
		/// each entry, replacing any earlier value.
		/// </summary>
		internal void HidePackage(int unicode) { usedGlyphs[unicode] = new int[] { 42 }; }


		internal void HidePackage(int[] unicodes)
		{
			for (int i = 0; i < unicodes.Length; i++)
			{
				usedGlyphs[unicodes[i]] = new int[] { 42 };
			}
		}


		/// <summary>
		/// Keys usedGlyphs by the glyph index found for each code and stores the code itself as the
		/// value, so codes without a glyph are skipped. Codes 128 to 159 store the first character
		/// from SearchView instead of the raw code.
		/// </summary>
		internal void HidePackage(string keys, PdfTrueTypeFontFeatures features)
		{
			int[] founds; int unicode;
			int[] iz = DirectoryInvoker.NavigateMenuItem(keys);

			for (int i = 0; i < iz.Length; i++)
			{
				unicode = this.EditView(iz[i], features);
				if (unicode >= 0)
				{
					if (iz[i] >= 128 && iz[i] < 160) founds = new int[] { MenuItemSet.SplitXmlFile.SearchView(iz[i])[0] };
					else founds = new int[] { iz[i] };
					usedGlyphs[unicode] = founds;
				}
			}
		}


		/// <summary>
		/// Replaces any existing entry for the key with the caller's array as given.
		/// </summary>
		internal void DetachSymbol(int unicode, int[] indexes) { usedGlyphs[unicode] = indexes; }


		/// <summary>
		/// Builds the output stream from usedGlyphs through AssemblyDesigner. Its AttachAspect part
		/// is written to the source stream only when present, and the subset flag is read back from
		/// it afterwards.
		/// </summary>
		internal PdfBlockStream SearchReference(PdfBlockStream srcStream)
		{
			AssemblyDesigner extInfo = new AssemblyDesigner(this, usedGlyphs);
			extInfo.SearchView = subsetFlag;
			PdfBlockStream cidStream = extInfo.DisconnectNetwork();

			if (extInfo.AttachAspect != null) extInfo.AttachAspect.WriteTo(srcStream);
			subsetFlag = extInfo.SearchView;
			return cidStream;
		}


		/// <summary>
		/// Returns null when either table is missing, the index is out of range, or the glyph's
		/// data spans 10 bytes or less. An exception while parsing is swallowed, and the path built
		/// up to that point is returned.
		/// </summary>
		internal PdfPath HidePage(int glyphIndex)
		{
			PdfPath path = null;

			OtfGlyfTable glyfTable = GetFontTable(tagGlyf) as OtfGlyfTable;
			OtfLocaTable locaTable = GetFontTable(tagLoca) as OtfLocaTable;
			uint[] lofs;
			long offset;

			if (locaTable != null && glyfTable != null)
			{
				lofs = locaTable.Offsets;
				try
				{
					// The check against lofs.Length - 1 is needed because the glyph's end offset
					// is read from the next entry.
					if ((glyphIndex >= 0) && (lofs != null) && (glyphIndex < lofs.Length - 1))
					{
						uint start = lofs[glyphIndex];
						uint end = lofs[glyphIndex + 1];
						if ((end - start) > 10)
						{
							path = new PdfPath();
							MemoryStream glyft = new MemoryStream(glyfTable.TableData);
							offset = glyft.Seek(lofs[glyphIndex], 0);

							// After this read the stream sits on the four bounding-box shorts,
							// which ResolveBitmap and ChangePane both skip.
							short nCoutours = PdfNumberReader.ReadShort(glyft, cache);

							PdfMatrix mat = new PdfMatrix();


							// A positive contour count goes to ResolveBitmap; zero or negative
							// goes to ChangePane, which goes on reading from the current position.
							if (nCoutours > 0)	// simple glyph
							{
								this.ResolveBitmap(glyft, lofs, glyphIndex, path, null);
							}
							else	// composite glyph
							{
								this.ChangePane(glyft, lofs, path);
							}
						}
					}
				}
				catch { }
			}
			return path;
		}

		/// <summary>
		/// Decodes one simple glyph's points into path, transformed by matrix when one is given. It
		/// seeks the shared stream itself, so it can be called for each component of a composite.
		/// Contour counts outside 1 to 128 add nothing.
		/// </summary>
		void ResolveBitmap(Stream glyft, uint[] lofs, int glyphIndex, PdfPath path, PdfMatrix matrix)
		{
			if ((glyphIndex < 0) || (glyphIndex >= lofs.Length))
				return;

			glyft.Seek(lofs[glyphIndex], 0);
			short nCoutours = PdfNumberReader.ReadShort(glyft, this.cache);
			if ((nCoutours <= 0) || (nCoutours > 128))
				return;


			// These four reads skip the bounding box.
			PdfNumberReader.ReadShort(glyft, this.cache);
			PdfNumberReader.ReadShort(glyft, this.cache);
			PdfNumberReader.ReadShort(glyft, this.cache);
			PdfNumberReader.ReadShort(glyft, this.cache);
			PdfPoint[] arc = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

			int i;

			#region read contours
			ushort[] contourEnds = new ushort[nCoutours];
			for (i = 0; i < nCoutours; i++)
			{
				contourEnds[i] = PdfNumberReader.ReadUShort(glyft, this.cache);
			}
			#endregion

			#region read instructions
			int instructionSize = PdfNumberReader.ReadUShort(glyft, this.cache);
			// The instruction bytes are skipped unread; only the outline matters here.
			long pos = glyft.Seek(instructionSize, SeekOrigin.Current);
			#endregion

			// The last contour end is the highest point index, so the point count is one more;
			// four extra slots hold the appended arc points.
			int nPoints = contourEnds[contourEnds.Length - 1] + 1;
			PdfPoint[] points = new PdfPoint[nPoints + 4];
			byte[] flags = new byte[nPoints + 4];

			#region read flags
			for (i = 0; i < nPoints; i++)
			{
				byte v = (byte)PdfNumberReader.ReadByte(glyft);
				flags[i] = v;
				points[i] = new PdfPoint();
				// Bit 0x8 means the next byte is a repeat count for this flag. The copies stop at
				// nPoints, but the whole count is still consumed from the stream.
				if ((flags[i] & 0x8) == 0x8)
				{
					byte repeat = (byte)PdfNumberReader.ReadByte(glyft);
					if (repeat > 0)
					{
						while (repeat > 0)
						{
							repeat--;
							if (i + 1 < nPoints)
							{
								i++;
								flags[i] = v;
								points[i] = new PdfPoint();
							}
						}
					}
				}
			}
			#endregion

			#region read x
			int movx;
			int nowX; nowX = 0;
			for (i = 0; i < nPoints; i++)
			{
				movx = 0;
				// Bit 0x2 reads a one-byte delta whose sign comes from bit 0x10 (set means
				// positive). Without 0x2, a set 0x10 means the same x as before and a clear one
				// reads a signed 16-bit delta. E.g. flags 0x12 with byte 5 give +5, and flags 0x02
				// with byte 5 give -5.
				if ((flags[i] & 0x2) != 0)
				{
					movx = PdfNumberReader.ReadByte(glyft);
					if ((flags[i] & 0x10) == 0)
						movx = -movx;
				}
				else
				{
					if ((flags[i] & 0x10) == 0)
						movx = PdfNumberReader.ReadShort(glyft, this.cache);
				}
				nowX += movx;
				points[i].X = nowX;
				flags[i] = (byte)(flags[i] & (~0x12)); //clear x-short and x-same flags
			}
			#endregion

			#region read y
			int movy;
			int nowY; nowY = 0;
			for (i = 0; i < nPoints; i++)
			{
				movy = 0;
				// The y deltas follow the same scheme with bits 0x04 and 0x20, and they are read
				// only after every x value, because that is the order in which the stream stores
				// them.
				if ((flags[i] & 0x04) != 0)
				{
					movy = PdfNumberReader.ReadByte(glyft);
					if ((flags[i] & 0x20) == 0)
						movy = -movy;
				}
				else
				{
					if ((flags[i] & 0x20) == 0)
						movy = PdfNumberReader.ReadShort(glyft, this.cache);
				}
				nowY += movy;
				points[i].Y = nowY;
				flags[i] = (byte)(flags[i] & (~0x12)); //clear x-short and x-same flags
			}
			#endregion

			#region add arc points
			// The arc points go after the real points, so the matrix and the x shift apply to them
			// as well.
			Array.Copy(arc, 0, points, nPoints, 4);
			nPoints += 4;
			#endregion

			// When the first arc point has a nonzero x, every point, the arc points included, is
			// shifted left by that amount.
			if (arc[0].X != 0)
			{
				double xOffset = arc[0].X;
				for (i = 0; i < nPoints; i++)
				{
					points[i].X -= xOffset;
				}
			}

			if (matrix != null)
			{
				matrix.TransformPoints(points);
			}

			// A failure while building the path is swallowed, so the glyph adds nothing and the
			// caller continues.
			try
			{
				PdfPath glyphPath = this.ListRegistry(contourEnds, points, flags);

				path.AddPath(glyphPath);
			}
			catch { }
		}


		/// <summary>
		/// Reads every component record of a composite glyph, then draws each referenced glyph
		/// through ResolveBitmap with its own matrix. A component that is itself composite adds
		/// nothing, because ResolveBitmap returns on a non-positive contour count.
		/// </summary>
		void ChangePane(Stream glyft, uint[] lofs, PdfPath path)
		{
			OtfCompositeGlyph composite = null;
			ushort flags = 0;
			List<OtfCompositeGlyph> streak = new List<OtfCompositeGlyph>();
			PdfNumberReader.ReadShort(glyft, this.cache);
			PdfNumberReader.ReadShort(glyft, this.cache);
			PdfNumberReader.ReadShort(glyft, this.cache);
			PdfNumberReader.ReadShort(glyft, this.cache);
			do
			{
				composite = new OtfCompositeGlyph();
				streak.Add(composite);
				flags = PdfNumberReader.ReadUShort(glyft, this.cache);
				composite.Flags = flags;
				composite.GlyphIndex = PdfNumberReader.ReadUShort(glyft, this.cache);

				composite.XScale = composite.YScale = 1;

				// Flag bit 0x1 selects 16-bit arguments; otherwise the arguments are signed bytes.
				if ((flags & 0x1) == 0x1) //are 16-bit offsets
				{
					composite.Argument1 = PdfNumberReader.ReadShort(glyft, this.cache);
					composite.Argument2 = PdfNumberReader.ReadShort(glyft, this.cache);
				}
				else
				{
					composite.Argument1 = (sbyte)PdfNumberReader.ReadByte(glyft);
					composite.Argument2 = (sbyte)PdfNumberReader.ReadByte(glyft);
				}

				// At most one scale form is read, with 0x8 taking precedence over 0x40 and 0x80;
				// the flag value 0x110F is also treated as the 2x2 form.
				if ((flags & 0x08) == 0x8) //are 2.14  single scale
				{
					composite.XScale = PdfNumberReader.ReadF2Dot14(glyft, this.cache);
					composite.YScale = composite.XScale;
				}
				else if ((flags & 0x40) == 0x40) //are 2.14
				{
					composite.XScale = PdfNumberReader.ReadF2Dot14(glyft, this.cache);
					composite.YScale = PdfNumberReader.ReadF2Dot14(glyft, this.cache);
				}
				else if ((flags & 0x80) == 0x80 || flags == 0x110F) //are 2x2 matrix 2.14
				{
					composite.XScale = PdfNumberReader.ReadF2Dot14(glyft, this.cache);
					composite.Scale01 = PdfNumberReader.ReadF2Dot14(glyft, this.cache);
					composite.Scale10 = PdfNumberReader.ReadF2Dot14(glyft, this.cache);
					composite.YScale = PdfNumberReader.ReadF2Dot14(glyft, this.cache);
				}
			} while ((flags & (1 << 5)/*moreComponents*/) != 0);

			double xScale = 1;
			double scale01 = 0;
			double scale10 = 0;
			double yScale = 1;
			double offsetX = 0;
			double offsetY = 0;

			// Every component record is read before any is drawn, because ResolveBitmap seeks the
			// shared stream to each component's glyph. The scale and offset variables are reset
			// for each component, so a component that sets none of them is drawn without a
			// transform.
			for (int i = 0; i < streak.Count; i++)
			{
				composite = streak[i];
				xScale = 1;
				scale01 = 0;
				scale10 = 0;
				yScale = 1;
				offsetX = 0;
				offsetY = 0;

				// Without bit 0x02 the arguments are not used as offsets, and the component is
				// placed at the origin unless the 2x2 branch below sets them.
				if ((composite.Flags & 0x02) == 0x02) //are x y values
				{
					offsetX = composite.Argument1;
					offsetY = composite.Argument2;
				}

				if ((composite.Flags & 0x08) == 0x08 || (composite.Flags & 0x40) == 0x40) //are 2.14 scales
				{
					xScale = composite.XScale;
					yScale = composite.YScale;
				}

				// The 2x2 form always takes the arguments as offsets, whether or not bit 0x02 is
				// set.
				if ((composite.Flags & 0x80) == 0x80 || composite.Flags == 0x110F) //are 2x2 matrix 2.14
				{
					offsetX = composite.Argument1;
					offsetY = composite.Argument2;
					xScale = composite.XScale;
					scale01 = composite.Scale01;
					scale10 = composite.Scale10;
					yScale = composite.YScale;
				}

				PdfMatrix matrix = new PdfMatrix(xScale, scale01, scale10, yScale, offsetX, offsetY);

				this.ResolveBitmap(glyft, lofs, composite.GlyphIndex, path, matrix);
			}
		}

		/// <summary>
		/// Turns contour end indexes, points and on/off flags into a path scaled by 1000 over units
		/// per em. Returns null if any contour starts with flag 2 or has a broken cubic sequence.
		/// Flag 1 marks an on-curve point and 0 an off-curve quadratic control; any other value
		/// starts a cubic that needs the following point to carry flag 2.
		/// </summary>
		private PdfPath ListRegistry(ushort[] contourEnds, PdfPoint[] points, byte[] flags)
		{
			PdfPath path = new PdfPath();
			double unitsPerEm = headTable.UnitsPerEm;

			double px, py, cx, cy, nx, ny;
			int endIndex;
			int startIndex = 0;

			for (int j = 0; j < contourEnds.Length; j++)
			{
				bool isClosed = true;

				endIndex = contourEnds[j];

				px = points[startIndex].X;
				py = points[startIndex].Y;
				cx = points[endIndex].X;
				cy = points[endIndex].Y;
				nx = px;
				ny = py;

				byte flag = (byte)(flags[startIndex] & 0x03);

				// A contour cannot start on the second cubic control point, so the whole glyph is
				// rejected.
				if (flag == 2)
				{
					return null;
				}

				// When the first point is off-curve, the start becomes the last point if that
				// point is on-curve, otherwise the midpoint between the first and last points;
				// e.g. points at x 0 and 100 start the contour at x 50.
				if (flag == 0)
				{
					if ((flags[endIndex] & 0x03) == 1)
					{
						px = cx;
						py = cy;
						endIndex--; // the last point starts the contour.
					}
					else
					{
						px = (px + cx) / 2;
						py = (py + cy) / 2;
						cx = px;
						cy = py;
					}
					startIndex--; // this point will be used at the close path.
				}

				// Coordinates are scaled by 1000 over the head table's units per em, e.g. 1024
				// becomes 500 when units per em is 2048.
				path.StartSubpath(px * 1000d / unitsPerEm, py * 1000d / unitsPerEm); //move to

				// startIndex is advanced before each point is read, which is why it was moved back
				// one when the first point is off-curve.
				while (startIndex < endIndex)
				{
					startIndex++;
					flag = (byte)(flags[startIndex] & 0x03);
					if (flag == 1)
					{
						path.AddLineTo(points[startIndex].X * 1000d / unitsPerEm, points[startIndex].Y * 1000d / unitsPerEm);
					}
					else
					{
						if (flag == 0)
						{
							// Quadratic control point.

							bool hasNextCoord = false;

							nx = points[startIndex].X;
							ny = points[startIndex].Y;

							// Consecutive off-curve points are joined by curves through their
							// implied midpoints until an on-curve point appears.
							while (startIndex < endIndex)
							{
								startIndex++;
								flag = (byte)(flags[startIndex] & 0x03);

								double sx, sy;
								double ex, ey;

								ex = points[startIndex].X;
								ey = points[startIndex].Y;

								if (flag == 1)
								{
									// On-curve point.
									path.AttachAspect(nx * 1000d / unitsPerEm, ny * 1000d / unitsPerEm, ex * 1000d / unitsPerEm, ey * 1000d / unitsPerEm);
									hasNextCoord = true;
									break;
								}
								else if (flag == 0)
								{
									// Successive off-curve point => Make a virtual on-curve point.

									sx = (nx + ex) / 2;
									sy = (ny + ey) / 2;
									path.AttachAspect(nx * 1000d / unitsPerEm, ny * 1000d / unitsPerEm, sx * 1000d / unitsPerEm, sy * 1000d / unitsPerEm);
									nx = ex;
									ny = ey;
								}
								else
								{
									return null;
								}
							}
							// Reaching the end of the contour without an on-curve point closes it
							// with a curve back to the start point.
							if (hasNextCoord) continue;  //find next curve
							path.AttachAspect(nx * 1000d / unitsPerEm, ny * 1000d / unitsPerEm, px * 1000d / unitsPerEm, py * 1000d / unitsPerEm);
							isClosed = false;
							break; //close path
						}
						else
						{
							// Cubic control points.
							if (startIndex + 1 > endIndex || (flags[startIndex + 1] & 0x03) != 0x02)
							{
								return null;
							}

							startIndex += 2;

							double ex = points[startIndex - 2].X;
							double ey = points[startIndex - 2].Y;

							double px2 = points[startIndex - 1].X;
							double py2 = points[startIndex - 1].Y;

							// When the cubic's end point lies past the contour end, the curve ends
							// at the contour's start point and closes it.
							if (startIndex <= endIndex)
							{
								double sx2 = points[startIndex].X;
								double sy2 = points[startIndex].Y;

								path.AddBezierTo(ex * 1000d / unitsPerEm, ey * 1000d / unitsPerEm,
								px2 * 1000d / unitsPerEm, py2 * 1000d / unitsPerEm,
								sx2 * 1000d / unitsPerEm, sy2 * 1000d / unitsPerEm);
							}
							else
							{
								path.AddBezierTo(ex * 1000d / unitsPerEm, ey * 1000d / unitsPerEm,
								px2 * 1000d / unitsPerEm, py2 * 1000d / unitsPerEm,
								px * 1000d / unitsPerEm, py * 1000d / unitsPerEm);
								isClosed = false;
								break; //close path
							}
						}
					}
				}

				// A contour that did not already end on its start point is closed with a straight
				// line back to it.
				if (isClosed)
					path.AddLineTo(px * 1000d / unitsPerEm, py * 1000d / unitsPerEm);

				// Continuing from the stored end index undoes the temporary shift made when the
				// first point was off-curve.
				startIndex = contourEnds[j] + 1;
			}

			// A single CloseSubpath runs after all contours; each contour has already returned to
			// its own start point.
			path.CloseSubpath();

			return path;
		}


		/// <summary>
		/// Hands the same usedGlyphs map to PdfFont.ReplaceTreeNode.
		/// </summary>
		internal PdfCosStream PublishPartition() { return PdfFont.ReplaceTreeNode(usedGlyphs); }


		/// <summary>
		/// Without embedding the name is a fixed resource string; with embedding it is
		/// NavigateControl's random name. The key comes from the name table when one is registered
		/// and from a fixed resource string otherwise. name plus key becomes the base font name,
		/// and isComposite chooses between a Type0 font and a simple TrueType font.
		/// </summary>
		internal PdfCosDictionaryContainer BatchBuildCondition(bool embeddMode, bool isComposite)
		{
			string name = !embeddMode ? FunctionResolver.OpenNode(131) : NavigateControl();
			string key = FunctionResolver.OpenNode(891);

			StoreToken nameTable = GetFontTable(tagName) as StoreToken;
			if (nameTable != null) key = nameTable.ConnectDevice();

			PdfCosDictionaryContainer dic = isComposite ? RebuildPath(name, key) : EnableSymbol(name, key);

			this.generated = embeddMode;
			return dic;
		}

		/// <summary>
		/// Seeds Random from the tick count plus a weighted sum of GUID bytes, where byte i is
		/// multiplied by 2^(15 - i), then draws six letters from A to Z (65 plus 0 to 25) into a
		/// resource format string.
		/// </summary>
		internal string NavigateControl()
		{
			byte[] b = Guid.NewGuid().ToByteArray();
			int rnd = 0;

			for (int i = 0; i < b.Length; i++)
			{
				rnd += b[i] * (1 << (15 - i));
			}

			Random r = new Random(Environment.TickCount + rnd);

			int nameA = r.Next(26) + 65;
			int nameB = r.Next(26) + 65;
			int nameC = r.Next(26) + 65;
			int nameD = r.Next(26) + 65;
			int nameE = r.Next(26) + 65;
			int nameF = r.Next(26) + 65;

			string name = string.Format(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(79057), (char)nameA, (char)nameB, (char)nameC, (char)nameD, (char)nameE, (char)nameF);

			return name;
		}


		/// <summary>
		/// Fills ansiWidths for codes 0 to 255 with a default feature set. A code without a glyph
		/// takes the space glyph's width, and 0 when the space glyph is missing too.
		/// </summary>
		internal void FindForm()
		{
			PdfTrueTypeFontFeatures features = new PdfTrueTypeFontFeatures();
			ansiWidths = new double[256];
			for (int i = 0; i < 256; i++)
			{
				int glyphIndex = this.EnableImage((char)i, features); // searching for "current code page" depended indexes

				if (glyphIndex != -1)
					ansiWidths[i] = this.InsertBookmark(glyphIndex);
				else
				{
					glyphIndex = EnableImage(' ', features);
					ansiWidths[i] = glyphIndex != -1 ? this.InsertBookmark(glyphIndex) : 0;
				}
			}
		}

		/// <summary>
		/// Builds a simple TrueType font dictionary with WinAnsiEncoding, codes 0 to 255 and the
		/// ansiWidths array, which FindForm must already have filled.
		/// </summary>
		private PdfCosDictionaryContainer EnableSymbol(string name, string key)
		{
			short capHeight, ascent, descent;
			short lineGap = 0;
			// Without an OS/2 table the hhea ascender is used for both cap height and ascent, and
			// the leading stays 0.
			if (os2Table != null)
			{
				capHeight = os2Table.SaveSelection; ascent = os2Table.STypoAscender; descent = os2Table.STypoDescender; lineGap = os2Table.TypoLeading;
			}
			else
			{
				capHeight = hheaTable.Ascender; ascent = hheaTable.Ascender;
				descent = hheaTable.Descender;
			}


			#region FontDescriptor
			PdfCosDictionaryContainer fdescriptor = new PdfCosDictionaryContainer();
			fdescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
			fdescriptor[PdfNames.FontName] = new PdfCosName(name + key);
			// Metrics are scaled to 1000 units per em and truncated; e.g. 1854 with 2048 units
			// gives 905.
			fdescriptor[PdfNames.CapHeight] = new PdfCosNumber((int)((double)(capHeight * 1000) / headTable.UnitsPerEm));
			int ascent1 = (int)((double)(ascent * 1000) / headTable.UnitsPerEm);
			// When the ascent truncates to 0, the cap height's scaled value is used in its place.
			if (ascent1 == 0) ascent1 = (int)((double)(capHeight * 1000) / headTable.UnitsPerEm);
			fdescriptor[PdfNames.Ascent] = new PdfCosNumber(ascent1);
			fdescriptor[PdfNames.Descent] = new PdfCosNumber((int)((double)(descent * 1000) / headTable.UnitsPerEm));
			fdescriptor[PdfNames.Leading] = new PdfCosNumber((int)((double)(lineGap * 1000) / headTable.UnitsPerEm));
			fdescriptor[PdfNames.StemV] = new PdfCosNumber(80);

			if (postTable != null) fdescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(postTable.CopyPage);
			else fdescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(0);

			double[] box = new double[] { headTable.XMin * 1000d / headTable.UnitsPerEm, headTable.YMin * 1000d / headTable.UnitsPerEm, headTable.XMax * 1000d / headTable.UnitsPerEm, headTable.YMax * 1000d / headTable.UnitsPerEm };
			fdescriptor[PdfNames.FontBBox] = new PdfCosArray(box);

			fdescriptor[PdfNames.Flags] = new PdfCosNumber(CopyTeltanex);
			fdescriptor[PdfCustomNames.containerCache] = PdfCosVolatileNull.BatchBuildStore;
			#endregion


			#region TTF dics

			#region TrueType font dic. Consists a reference of Font Descriptor dictionary.
			PdfCosDictionaryContainer ttfDic = new PdfCosDictionaryContainer();
			ttfDic[PdfNames.Type] = PdfNames.Font;
			ttfDic[PdfNames.Subtype] = PdfNames.TrueType;
			ttfDic[PdfNames.BaseFont] = new PdfCosName(name + key);

			ttfDic[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
			ttfDic[PdfNames.FirstChar] = new PdfCosNumber(0);
			ttfDic[PdfNames.LastChar] = new PdfCosNumber(255);

			PdfCosArray wArray = new PdfCosArray(ansiWidths);
			ttfDic[PdfNames.Widths] = wArray;
			ttfDic[PdfNames.FontDescriptor] = fdescriptor;

			// The font dictionary's cache entry is a ConnectionConverter over this font, while the
			// descriptor uses the BatchBuildStore value.
			ttfDic[PdfCustomNames.containerCache] = new ConnectionConverter(this);
			#endregion
			#endregion

			return ttfDic;
		}

		/// <summary>
		/// Builds a Type0 font with Identity-H encoding whose single descendant is a CIDFontType2
		/// with an identity CID-to-glyph map, so the 2-byte codes written are glyph indexes. The
		/// descriptor is computed exactly as in EnableSymbol.
		/// </summary>
		private PdfCosDictionaryContainer RebuildPath(string name, string key)
		{
			short capHeight, ascent, descent;
			short lineGap = 0;
			if (os2Table != null)
			{
				capHeight = os2Table.SaveSelection; ascent = os2Table.STypoAscender; descent = os2Table.STypoDescender; lineGap = os2Table.TypoLeading;
			}
			else
			{
				capHeight = hheaTable.Ascender; ascent = hheaTable.Ascender;
				descent = hheaTable.Descender;
			}

			#region FontDescriptor
			PdfCosDictionaryContainer fdescriptor = new PdfCosDictionaryContainer();
			fdescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
			fdescriptor[PdfNames.FontName] = new PdfCosName(name + key);
			fdescriptor[PdfNames.CapHeight] = new PdfCosNumber((int)((double)(capHeight * 1000) / headTable.UnitsPerEm));
			int ascent1 = (int)((double)(ascent * 1000) / headTable.UnitsPerEm);
			if (ascent1 == 0) ascent1 = (int)((double)(capHeight * 1000) / headTable.UnitsPerEm);
			fdescriptor[PdfNames.Ascent] = new PdfCosNumber(ascent1);
			fdescriptor[PdfNames.Descent] = new PdfCosNumber((int)((double)(descent * 1000) / headTable.UnitsPerEm));
			fdescriptor[PdfNames.Leading] = new PdfCosNumber((int)((double)(lineGap * 1000) / headTable.UnitsPerEm));
			fdescriptor[PdfNames.StemV] = new PdfCosNumber(80);

			if (postTable != null) fdescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(postTable.CopyPage);
			else fdescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(0);

			double[] box = new double[] { headTable.XMin * 1000d / headTable.UnitsPerEm, headTable.YMin * 1000d / headTable.UnitsPerEm, headTable.XMax * 1000d / headTable.UnitsPerEm, headTable.YMax * 1000d / headTable.UnitsPerEm };
			fdescriptor[PdfNames.FontBBox] = new PdfCosArray(box);

			fdescriptor[PdfNames.Flags] = new PdfCosNumber(CopyTeltanex);
			fdescriptor[PdfCustomNames.containerCache] = PdfCosVolatileNull.BatchBuildStore;
			#endregion





			#region CIDSystemInfo
			PdfCosDictionary cidInfo = new PdfCosDictionary();
			cidInfo[PdfNames.Registry] = new PdfCosString(FunctionResolver.OpenNode(67988));
			cidInfo[PdfNames.Ordering] = new PdfCosString(FunctionResolver.OpenNode(130621));
			cidInfo[PdfNames.Supplement] = new PdfCosNumber(0);
			#endregion

			#region CIDFontType2

			#region The CIDFont dictionary
			PdfCosDictionaryContainer cidDic = new PdfCosDictionaryContainer();
			cidDic[PdfNames.Type] = PdfNames.Font;
			cidDic[PdfNames.Subtype] = PdfNames.CIDFontType2;
			cidDic[PdfNames.BaseFont] = new PdfCosName(name + key);
			cidDic[PdfNames.CIDToGIDMap] = PdfNames.Identity;

			cidDic[PdfNames.CIDSystemInfo] = cidInfo;
			cidDic[PdfNames.FontDescriptor] = fdescriptor;
			// The W array starts empty here; the per-glyph widths are not filled in by this
			// method.
			cidDic[PdfNames.W] = new PdfCosArray();
			cidDic[PdfCustomNames.containerCache] = new ConnectionConverter(this);
			#endregion
			#endregion

			#region Composite dic
			// The Type0 dictionary, the CID font and the descriptor share one base name, and each
			// font dictionary gets its own ConnectionConverter.
			PdfCosDictionaryContainer composite = new PdfCosDictionaryContainer();
			composite[PdfNames.Type] = PdfNames.Font;
			composite[PdfNames.Subtype] = PdfNames.Type0;
			composite[PdfNames.BaseFont] = new PdfCosName(name + key);
			composite[PdfNames.Encoding] = PdfNames.IdentityH;
			PdfCosArray descendantFonts = new PdfCosArray();
			descendantFonts.Add(cidDic);
			composite[PdfNames.DescendantFonts] = descendantFonts;
			composite[PdfCustomNames.containerCache] = new ConnectionConverter(this);
			#endregion






			return composite;
		}


		/// <summary>
		/// Builds the PDF font descriptor flags: 1 for FixedPitch when the post value is nonzero, 4
		/// for Symbolic when a (3,0) cmap record exists and otherwise 32 for Nonsymbolic, 64 for
		/// Italic from head bit 0x0002, and 262144 (1 &lt;&lt; 18) for ForceBold from head bit
		/// 0x0001. E.g. a (3,0) record with head bits 3 gives 4 | 64 | 262144 = 262212.
		/// </summary>
		internal int CopyTeltanex
		{
			get
			{
				int fv = 0;
				if (postTable != null)
				{
					if (postTable.ReduceDrive != 0) fv |= 1;
				}

				bool sym = cmapTable != null ? cmapTable.ResolveEmulator(3, 0) != null : false;
				fv |= sym ? 4 : 32;

				if ((headTable.EditDatabase & 0x0002) != 0) fv |= 1 << 6;
				if ((headTable.EditDatabase & 0x0001) != 0) fv |= 1 << 18;

				return fv;
			}
		}
		#endregion
	}
}
