/*
 * Wraps a parsed OpenType/TrueType font so that code points can be mapped to glyph ids, advance
 * widths and kerning can be looked up, glyph outlines can be turned into PDF paths, and PDF font
 * dictionaries can be built for embedding. Tables are kept in a dictionary keyed by integer tag
 * and also in typed fields filled through internal setters. Many methods read the head, hmtx,
 * cmap, OS/2, hhea and post fields directly, so these must be set before those methods run. Code
 * points pass through AddProcess, which tries several cmap subtables and then optional
 * substitution features. The glyph ids found are recorded in toUnicodeMap for the ToUnicode
 * stream. LoadDialog builds either a simple TrueType dictionary or a composite Type0 dictionary;
 * for the simple form, EditActivator must fill the 256-entry width array first.
 */
using System;
using System.IO;
using System.Collections.Generic;

using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Services;
using MivaFen.Xamarin.Mac;
using System.ComponentModel;
using System.Globalization;

namespace MivaFen.Graphics.Fonts.Otf
{
	/// <summary>
	/// Represents object implementing OpenType fonts.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public partial class OtfFont
	{
		/// <summary>
		/// Set only by LoadDialog, from its subset argument, and read back through CloseResource.
		/// </summary>
		private bool isSubset = false;

		private object userObject;

		/// <summary>
		/// Scratch buffer handed to every PdfNumberReader call in this instance, so all outline
		/// reads share it.
		/// </summary>
		private byte[] readBuffer = new byte[32];

		private PdfTrueTypeFontFeatures features;
		/// <summary>
		/// Every table is keyed by its integer tag; GetFontTable looks tables up here, and
		/// ReduceMenu can replace the whole dictionary.
		/// </summary>
		private Dictionary<int, OtfTable> tables = new Dictionary<int, OtfTable>();

		private OtfMaxpTable maxpTable;

		private OtfHmtxTable hmtxTable;

		private OtfCmapTable cmapTable;

		private OtfHeadTable headTable;

		private OtfHheaTable hheaTable;

		private OtfOS2Table os2Table;

		private OtfPostTable postTable;

		private ActivatorQueue queueTable;

		private DatabaseLoader substitutionTable;

		private MenuItemCollection itemTable;

		private ControlContext kernTable;

		/// <summary>
		/// Passed into the ToUnicode builder in SortPage, which may change it; the new value is
		/// stored back after each call.
		/// </summary>
		private bool generatorFlag = true;
		/// <summary>
		/// Both scales are 16.16 fixed point, so 0x10000 stands for 1.0 and leaves values unscaled.
		/// </summary>
		private long xScaleFixed = 0x10000;

		private long yScaleFixed = 0x10000;

		/// <summary>
		/// Maps a glyph id to the code points it stands for; SortPage and OrderStub read it, and
		/// the FreeDialog overloads and RegisterConfig fill it.
		/// </summary>
		private Dictionary<int, int[]> toUnicodeMap = new Dictionary<int, int[]>();

		/// <summary>
		/// One width per single-byte code from 0 to 255, filled by EditActivator and written as the
		/// Widths array of the simple TrueType dictionary.
		/// </summary>
		private double[] widths;

		internal OtfFont()
		{
			// Glyph 0 is registered from the start with one code point of value 0, so the map is
			// never empty.
			toUnicodeMap[0] = new int[1];
		}

		internal bool CloseResource
		{
			get
			{
				return this.isSubset;
			}
		}

		internal object ProcessMenu
		{
			get
			{
				return this.userObject;
			}
			set
			{
				this.userObject = value;
			}
		}

		internal PdfTrueTypeFontFeatures BuildConnection
		{
			get
			{
				return this.features;
			}
			set
			{
				this.features = value;
			}
		}

		internal Dictionary<int, OtfTable> ReduceMenu
		{
			get
			{
				return this.tables;
			}
			set
			{
				this.tables = value;
			}
		}

		/// <summary>
		/// Gets maxp table.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfMaxpTable MaxpTable
		{
			get { return this.maxpTable; }
			internal set { this.maxpTable = value; }
		}

		/// <summary>
		/// Gets Hmtx table.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfHmtxTable HmtxTable
		{
			get { return this.hmtxTable; }
			internal set { this.hmtxTable = value; }
		}

		/// <summary>
		/// Gets CMAP table.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfCmapTable CmapTable
		{
			get { return this.cmapTable; }
			internal set { this.cmapTable = value; }
		}

		/// <summary>
		/// Gets Head table.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfHeadTable HeadTable
		{
			get { return this.headTable; }
			internal set { this.headTable = value; }
		}

		/// <summary>
		/// Gets Hhea table.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfHheaTable HheaTable
		{
			get { return this.hheaTable; }
			internal set { this.hheaTable = value; }
		}

		/// <summary>
		/// Gets OS/2 table.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfOS2Table Os2Table
		{
			get { return this.os2Table; }
			internal set { this.os2Table = value; }
		}

		/// <summary>
		/// Gets Post table.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfPostTable PostTable
		{
			get { return this.postTable; }
			internal set { this.postTable = value; }
		}

		internal ActivatorQueue ReplaceMenuItem
		{
			get
			{
				return this.queueTable;
			}
			set
			{
				this.queueTable = value;
			}
		}

		internal DatabaseLoader LoadImage
		{
			get
			{
				return this.substitutionTable;
			}
			set
			{
				this.substitutionTable = value;
			}
		}

		internal MenuItemCollection CheckDatabase
		{
			get
			{
				return this.itemTable;
			}
			set
			{
				this.itemTable = value;
			}
		}

		internal ControlContext OpenStream
		{
			get
			{
				return this.kernTable;
			}
			set
			{
				this.kernTable = value;
			}
		}

		internal string CheckAssistant
		{
			get
			{
				// Returns the name-table font name when that table exists, otherwise a fixed
				// fallback string; LoadDialog repeats the same lookup.
				TemplateContext nameTable = (this.GetFontTable(0x6E616D65) as TemplateContext);
				if (nameTable != null)
					return nameTable.SelectToolbox();

				return "MivaFen";
			}
		}

		internal bool QuoteImage
		{
			get
			{
				return this.generatorFlag;
			}
			set
			{
				this.generatorFlag = value;
			}
		}

		internal int ListSelection
		{
			// Both this property and ToggleXmlFile return head UnitsPerEm, so headTable must be
			// set or they throw.
			get { return this.headTable.UnitsPerEm; }
		}

		internal int ToggleXmlFile
		{
			get { return this.headTable.UnitsPerEm; }
		}

		internal double RegisterCondition
		{
			get { return 0; }
		}

		internal double CopyToolbar
		{
			get { return 0; }
		}

		internal bool OpenView
		{
			get { return false; }
		}

		/// <summary>
		/// Gets desired OpenType font table by TAG.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfTable GetFontTable(int tableTag)
		{
			// TryGetValue leaves table null for an absent tag, so callers receive null rather than
			// an exception.
			OtfTable table = null;
			bool isTable = this.tables.TryGetValue(tableTag, out table);

			return table;
		}

		internal short UnregisterXmlFile(int firstGid, int secondGid)
		{
			short kerning = 0;

			// Packs the pair into one key with the first glyph in the high 16 bits; for example,
			// glyphs 3 and 5 give 3*65536+5 = 196613.
			int pair = (firstGid << 16) + secondGid;

			ControlContext table = (this.GetFontTable(0x6B65726E) as ControlContext);

			// Subtables are searched in order and the first one holding the pair wins; a missing
			// kern table gives no kerning.
			if (table == null)
				return 0;

			for (int i = 0; i < table.JoinTreeNode.Length; i++)
			{
				if (table.JoinTreeNode[i].TestProject.TryGetValue(pair, out kerning))
					return kerning;
			}

			return 0;
		}

		/// <summary>
		/// Returns the hmtx IncreaseToolbox entry for gid, or 0 when gid is negative or past the
		/// end of that array.
		/// </summary>
		internal int RebuildIcon(int gid)
		{
			int value = 0;

			if (gid >= 0)
			{
				if (gid < this.hmtxTable.IncreaseToolbox.Length)
					value = this.hmtxTable.IncreaseToolbox[gid];
			}

			return value;
		}

		/// <summary>
		/// Rewrites the array in place: each glyph id becomes its IncreaseToolbox value, and any id
		/// that is out of range becomes 0.
		/// </summary>
		internal void EnablePartition(int[] gids)
		{
			for (int i = 0; i < gids.Length; i++)
			{
				if (gids[i] >= 0)
				{
					if (gids[i] < this.hmtxTable.IncreaseToolbox.Length)
					{
						gids[i] = this.hmtxTable.IncreaseToolbox[gids[i]];
						continue;
					}
				}

				gids[i] = 0;
			}
		}

		/// <summary>
		/// The next four methods apply the offset from DeleteXmlFile or TestAssistant to x and y;
		/// DisposeXmlFile and UpdateDisk add it, and SortWindow and ClearDisk subtract it.
		/// </summary>
		internal void DisposeXmlFile(int gid, ref int x, ref int y)
		{
			int intersect = 0;
			int border = 0;

			this.DeleteXmlFile(gid, ref intersect, ref border);

			x += intersect;
			y += border;
		}

		internal void UpdateDisk(int gid, ref int x, ref int y)
		{
			int intersect = 0;
			int border = 0;

			this.TestAssistant(gid, ref intersect, ref border);

			x += intersect;
			y += border;
		}

		internal void SortWindow(int gid, ref int x, ref int y)
		{
			int intersect = 0;
			int border = 0;

			this.DeleteXmlFile(gid, ref intersect, ref border);

			x -= intersect;
			y -= border;
		}

		internal void ClearDisk(int gid, ref int x, ref int y)
		{
			int intersect = 0;
			int border = 0;

			this.TestAssistant(gid, ref intersect, ref border);

			x -= intersect;
			y -= border;
		}

		internal void DeleteXmlFile(int gid, ref int x, ref int y)
		{
			// The adjustment is used only when ResolveControl reports false and FormatConfig
			// reports true; it is then subtracted after FormatConfig has written x and y.
			if (!this.ResolveControl(gid, ref x, ref y))
			{
				if (this.FormatConfig(gid, ref x, ref y))
				{
					int adjustmentX = 0;
					int adjustmentY = 0;

					this.LoadToolbox(gid, ref adjustmentX, ref adjustmentY);

					x -= adjustmentX;
					y -= adjustmentY;
				}
			}
		}

		internal void TestAssistant(int gid, ref int x, ref int y)
		{
			// This mirrors DeleteXmlFile with the two checks swapped, and the LoadToolbox
			// adjustment is added instead of subtracted.
			if (!this.FormatConfig(gid, ref x, ref y))
			{
				if (this.ResolveControl(gid, ref x, ref y))
				{
					int adjustmentX = 0;
					int adjustmentY = 0;

					this.LoadToolbox(gid, ref adjustmentX, ref adjustmentY);

					x += adjustmentX;
					y += adjustmentY;
				}
			}
		}

		internal void LoadToolbox(int gid, ref int x, ref int y)
		{
			// x gets half the RebuildIcon value, which is integer-divided (so 1001 gives 500), and
			// y gets the ascender from ShowAspect.
			x = this.RebuildIcon(gid) / 2;
			y = this.ShowAspect();
		}

		internal int ShowAspect()
		{
			// Without an OS/2 table the ascender is estimated as 80% of the em; for example,
			// UnitsPerEm 2048 gives (int)1638.4 = 1638.
			if (this.os2Table == null)
				return ((int)(this.ToggleXmlFile * 0.8));

			return this.os2Table.STypoAscender;
		}

		/// <summary>
		/// Reads the hmtx Widths entry for gid; a gid of -1 or an empty array gives the fixed
		/// default 0x2EE, and a gid past the end gives the last width.
		/// </summary>
		internal int DisconnectSymbol(int gid)
		{
			if (gid == -1)
				return 0x2EE;

			if (gid >= this.hmtxTable.Widths.Length)
			{
				if (this.hmtxTable.Widths.Length != 0)
					return this.hmtxTable.Widths[this.hmtxTable.Widths.Length - 1];

				return 0x2EE;
			}

			return this.hmtxTable.Widths[gid];
		}

		/// <summary>
		/// Uses the same fallback scheme over IncreaseToolbox; the default is written as 1536 on
		/// one path and 0x600 on the other, which are the same value.
		/// </summary>
		internal ushort AttachTreeNode(int gid)
		{
			if (gid == -1)
				return 1536;

			if (gid >= this.hmtxTable.IncreaseToolbox.Length)
			{
				if (this.hmtxTable.IncreaseToolbox.Length != 0)
					return this.hmtxTable.IncreaseToolbox[this.hmtxTable.IncreaseToolbox.Length - 1];

				return 0x600;
			}

			return this.hmtxTable.IncreaseToolbox[gid];
		}

		/* S16Dot16 Fixed Point callups */
		internal int DeployActivity(short value)
		{
			return MultiplyFixed(value, this.xScaleFixed);
		}

		internal int DetachConnection(short value)
		{
			return MultiplyFixed(value, this.yScaleFixed);
		}

		private int MultiplyFixed(short value, long scale)
		{
			// The product is taken in 64 bits, 0x8000 (one half) is added, and the result is
			// shifted down 16 bits, which rounds to nearest; for example, 100 with scale 0x18000
			// (1.5) gives (9830400+32768)>>16 = 150.
			return (int)((long)(value * scale + 0x8000) >> 16);
		}

		private double MultiplyFixed(short value, double scale)
		{
			return value * scale;
		}

		/* Setup and publishing gids for codePoint */
		internal bool TestToolbox(int codePoint)
		{
			// Reports whether the code point maps to any glyph, with no features applied.
			return (this.AddProcess(codePoint, null) != -1);
		}

		internal int PublishPage(char codePoint, PdfTrueTypeFontFeatures fontFeatures)
		{
			return AddProcess(codePoint, fontFeatures);
		}

		internal int AddProcess(int codePoint, PdfTrueTypeFontFeatures fontFeatures)
		{
			// The result stays -1 whenever no cmap subtable maps the code point, and callers test
			// for that value.
			int gid = -1;

			if (this.cmapTable == null)
				return gid;

			// Subtables are tried in a fixed order, (3,1), (3,10), (3,0), (0,3), then (1,0), and
			// each later lookup runs only while gid is still -1.
			OtfEncodingRecordTable encodingMapper = this.cmapTable.LoadDockingPane(3, 1);
			if (encodingMapper != null)
			{
				if (encodingMapper.EncodingMap.ContainsKey(codePoint))
					gid = encodingMapper.EncodingMap[codePoint];
				else if (codePoint < 256)
				{
					// For a code below 256 that is missing from the (3,1) map, the code is
					// converted through AllocateResource and only the first char of the result is
					// looked up.
					char[] unicode = MenuResolver.CheckDatabase.AllocateResource(codePoint);
					if (encodingMapper.EncodingMap.ContainsKey(unicode[0]))
						gid = encodingMapper.EncodingMap[unicode[0]];
				}
			}

			if (gid == -1)
			{
				OtfEncodingRecordTable mapping10Table = this.cmapTable.LoadDockingPane(3, 10);
				if (mapping10Table != null)
				{
					if (mapping10Table.EncodingMap.ContainsKey(codePoint))
						gid = mapping10Table.EncodingMap[codePoint];
				}
			}

			if (gid == -1)
			{
				OtfEncodingRecordTable mapping00Table = this.cmapTable.LoadDockingPane(3, 0);
				if (mapping00Table != null)
				{
					if (mapping00Table.EncodingMap.ContainsKey(codePoint))
						gid = mapping00Table.EncodingMap[codePoint];
				}
			}

			if (gid == -1)
			{
				OtfEncodingRecordTable mapping30Table = this.cmapTable.LoadDockingPane(0, 3);
				if (mapping30Table != null)
				{
					if (mapping30Table.EncodingMap.ContainsKey(codePoint))
						gid = mapping30Table.EncodingMap[codePoint];
				}
			}

			if (gid == -1)
			{
				// The (1,0) subtable is queried with the code point converted by ToggleForm
				// instead of the raw value.
				int macintoshCodePoint = DiskType.CheckDatabase.ToggleForm((char)codePoint);
				OtfEncodingRecordTable mapping10Table = this.cmapTable.LoadDockingPane(1, 0);
				if (mapping10Table != null)
				{
					if (mapping10Table.EncodingMap.ContainsKey(macintoshCodePoint))
						gid = mapping10Table.EncodingMap[macintoshCodePoint];
				}
			}

			if (gid == -1)
			{
				// A final attempt lets CleanStub choose a subtable from this list of platform and
				// encoding pairs.
				ushort[] cache = new ushort[] { 3, 1, 3, 0, 1, 0, 0, 3, 3, 10 };

				OtfEncodingRecordTable tableMapping = this.cmapTable.CleanStub(cache);
				if (tableMapping != null)
				{
					if (tableMapping.EncodingMap.ContainsKey(codePoint))
						gid = tableMapping.EncodingMap[codePoint];
				}
			}

			// At most one substitution is applied, with priority vertical glyphs, then small caps
			// for uppercase, then small caps for lowercase, then old-style figures. It runs only
			// for a found glyph and only when substitutionTable exists.
			if (fontFeatures != null)
			{
				if (gid != -1)
				{
					if (fontFeatures.EnableVerticalGlyphs)
					{
						if (this.substitutionTable != null)
							gid = this.substitutionTable.IncreaseConnection(gid);
					}
					else if (fontFeatures.EnableSmallCapsForUppercase)
					{
						if (this.substitutionTable != null)
							gid = this.substitutionTable.InsertForm(gid);
					}
					else if (fontFeatures.EnableSmallCapsForLowercase)
					{
						if (this.substitutionTable != null)
							gid = this.substitutionTable.InsertComponent(gid);
					}
					else if (fontFeatures.EnableOldStyleFigures)
					{
						if (this.substitutionTable != null)
							gid = this.substitutionTable.DeployMemory(gid);
					}
				}
			}

			return gid;
		}

		internal int[] SearchResource(int[] codePoints, PdfTrueTypeFontFeatures fontFeatures)
		{
			// Maps each code point on its own first; ligature substitution is applied afterwards
			// to the whole sequence.
			int[] gids = new int[codePoints.Length];

			for (int i = 0; i < codePoints.Length; i++)
				gids[i] = this.AddProcess(codePoints[i], fontFeatures);

			if (fontFeatures != null)
			{
				if (fontFeatures.EnableStandardLigatures)
				{
					if (this.substitutionTable != null)
					{
						// The ids are narrowed to ushort for RebuildPath, so an unmapped -1
						// becomes 65535 at this point.
						ushort[] ugids = new ushort[gids.Length];

						for (int i = 0; i < gids.Length; i++)
							ugids[i] = (ushort)gids[i];

						ugids = this.substitutionTable.RebuildPath(ugids);
						// The int array is rebuilt from the substituted list when its length
						// differs from the original.
						if (ugids.Length != gids.Length)
						{
							gids = new int[ugids.Length];

							for (int i = 0; i < gids.Length; i++)
								gids[i] = ugids[i];
						}
					}
				}
			}

			return gids;
		}

		internal void FreeDialog(int gid)
		{
			// Registers the glyph with a fixed one-element code point array, replacing any earlier
			// entry.
			this.toUnicodeMap[gid] = new int[] {
				42
			};
		}

		internal void FreeDialog(int[] gids)
		{
			for (int i = 0; i < gids.Length; i++)
			{
				this.toUnicodeMap[gids[i]] = new int[] {
					42
				};
			}
		}

		internal void FreeDialog(string text, PdfTrueTypeFontFeatures fontFeatures)
		{
			// Each code point that maps to a glyph is recorded against that glyph; a later
			// character that maps to the same glyph overwrites the earlier entry.
			int[] uChars = ResourceTable.ExtractWindow(text);

			for (int i = 0; i < uChars.Length; i++)
			{
				int gid = AddProcess(uChars[i], fontFeatures);
				if (gid >= 0)
				{
					int[] bChars;

					// Codes from 128 to 159 are stored as the first char returned by
					// AllocateResource instead of the raw code.
					if (uChars[i] >= 128 && uChars[i] < 160)
					{
						char[] un = MenuResolver.CheckDatabase.AllocateResource(uChars[i]);
						bChars = new int[] { un[0] };
					}
					else
						bChars = new int[] { uChars[i] };

					this.toUnicodeMap[gid] = bChars;
				}
			}
		}

		internal void RegisterConfig(int gid, int[] codePoints)
		{
			// Stores the caller's array itself as the entry for gid, replacing any earlier entry.
			this.toUnicodeMap[gid] = codePoints;
		}

		internal PdfBlockStream SortPage(PdfBlockStream output)
		{
			// The builder produces the ToUnicode stream from the current map, and any extra object
			// it makes is written to output before the flag is read back.
			BookmarkFactory builder = new BookmarkFactory(this, this.toUnicodeMap);
			builder.AllocateResource = this.generatorFlag;

			PdfBlockStream stream = builder.CheckAssistant();

			if (builder.AllocateReference != null)
				builder.AllocateReference.WriteTo(output);

			this.generatorFlag = builder.AllocateResource;
			return stream;
		}

		internal PdfPath IncreaseFile(int gid)
		{
			PdfPath handle = null;

			// Both the glyph and location tables are required; if either is missing, null is
			// returned.
			OtfGlyfTable glyfTable = (this.GetFontTable(0x676C7966) as OtfGlyfTable);
			OtfLocaTable locaTable = (this.GetFontTable(0x6C6F6361) as OtfLocaTable);

			if (locaTable != null)
			{
				if (glyfTable != null)
				{
					uint[] offsets = locaTable.Offsets;
					try
					{
						// Needs offsets[gid+1], so the valid range is 0 to Length-2. Glyphs of 10
						// bytes or fewer are skipped and return null; for example, an empty glyph
						// whose two offsets are equal.
						if (gid >= 0 && offsets != null && gid < offsets.Length - 1)
						{
							uint offset = offsets[gid];
							if (offsets[gid + 1] - offset > 10)
							{
								handle = new PdfPath();

								MemoryStream memory = new MemoryStream(glyfTable.TableData);
								memory.Seek(offsets[gid], SeekOrigin.Begin);

								// A positive contour count selects the simple reader, which seeks
								// back to the glyph start. Otherwise the composite reader
								// continues from just after the count.
								short numberOfContours = PdfNumberReader.ReadShort(memory, this.readBuffer);

								if (numberOfContours > 0)
									this.ReadSimpleGlyph(memory, offsets, gid, handle, null);
								else
									this.ReadCompositeGlyph(memory, offsets, handle);
							}
						}
					}
					catch { }
				}
			}

			// An exception inside the try is swallowed, so the path returned may be empty or only
			// partly built.
			return handle;
		}

		private void ReadSimpleGlyph(Stream stream, uint[] offsets, int gid, PdfPath path, PdfMatrix matrix)
		{
			if (gid < 0 || gid >= offsets.Length)
				return;

			long position = stream.Seek(offsets[gid], SeekOrigin.Begin);

			short numberOfContours = PdfNumberReader.ReadShort(stream, this.readBuffer);
			// Only 1 to 128 contours are accepted. A composite component that is itself composite
			// has a count of 0 or below and is dropped here.
			if (numberOfContours <= 0 || numberOfContours > 128)
				return;

			short xMin = PdfNumberReader.ReadShort(stream, this.readBuffer);
			short yMin = PdfNumberReader.ReadShort(stream, this.readBuffer);
			short xMax = PdfNumberReader.ReadShort(stream, this.readBuffer);
			short yMax = PdfNumberReader.ReadShort(stream, this.readBuffer);

			PdfPoint[] points = new PdfPoint[] {
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint()
			};

			int i = 0;
			ushort[] endPtsOfContours = new ushort[(int)numberOfContours];
			for (i = 0; i < numberOfContours; i++)
				endPtsOfContours[i] = PdfNumberReader.ReadUShort(stream, this.readBuffer);


			ushort instructionLength = PdfNumberReader.ReadUShort(stream, this.readBuffer);
			// The hinting instructions are skipped; only the outline data is read.
			long x = stream.Seek(instructionLength, SeekOrigin.Current);

			// The point count is the last contour's end index plus one; the four extra slots hold
			// the zero points appended later.
			int pointsCount = endPtsOfContours[endPtsOfContours.Length - 1] + 1;

			PdfPoint[] unitPoints = new PdfPoint[pointsCount + 4];

			byte[] flags = new byte[pointsCount + 4];

			i = 0;

			for (; i < pointsCount; i++)
			{
				byte flag = (byte)PdfNumberReader.ReadByte(stream);

				flags[i] = flag;
				unitPoints[i] = new PdfPoint();

				// Flag bit 0x08 means the next byte is a repeat count, so the same flag is copied
				// to that many following points.
				if ((flags[i] & 0x08) == 0x08)
				{
					byte repeatCount = (byte)PdfNumberReader.ReadByte(stream);

					for (; repeatCount > 0; repeatCount--)
					{
						i++;
						if (i < pointsCount)
						{
							flags[i] = flag;
							unitPoints[i] = new PdfPoint();
						}
					}
				}
			}

			int value_int = 0;

			int coordinatePositive = 0;
			int coordinateNegative = 0;

			i = 0;
			for (; i < pointsCount; i++)
			{
				value_int = 0;

				// Bit 0x02 selects a one-byte magnitude whose sign comes from bit 0x10. Without
				// 0x02, bit 0x10 means the coordinate is unchanged; otherwise a signed short delta
				// follows.
				if ((flags[i] & 0x02) != 0)
				{
					value_int = PdfNumberReader.ReadByte(stream);
					if ((flags[i] & 0x10) == 0)
						value_int = -value_int;
				}
				else if ((flags[i] & 0x10) == 0)
					value_int = PdfNumberReader.ReadShort(stream, this.readBuffer);

				// Coordinates are stored as deltas, so the running sum gives absolute positions;
				// for example, deltas 100, -20, 5 give x = 100, 80, 85.
				coordinatePositive += value_int;

				unitPoints[i].X = coordinatePositive;

				// Clearing bits 0x02 and 0x10 leaves bit 0, the on-curve flag, as the only low
				// bit, so flags & 3 later reads 0 for off-curve or 1 for on-curve.
				flags[i] &= unchecked((byte)~0x12);
			}

			value_int = 0;

			coordinateNegative = 0;

			i = 0;

			for (; i < pointsCount; i++)
			{
				value_int = 0;
				// The y pass uses bits 0x04 and 0x20 in the same way as the x pass, with its own
				// running sum.
				if ((flags[i] & 0x04) != 0)
				{
					value_int = PdfNumberReader.ReadByte(stream);
					if ((flags[i] & 0x20) == 0)
						value_int = -value_int;
				}
				else if ((flags[i] & 0x20) == 0)
					value_int = PdfNumberReader.ReadShort(stream, this.readBuffer);

				coordinateNegative += value_int;

				unitPoints[i].Y = coordinateNegative;

				flags[i] &= unchecked((byte)~0x12);
			}

			// Four zero points are appended after the outline points, and pointsCount grows to
			// include them.
			System.Array.Copy(points, 0, unitPoints, pointsCount, 4);
			pointsCount += 4;

			if (points[0].X != 0)
			{
				double xAdjustment = points[0].X;

				i = 0;
				for (; i < pointsCount; i++)
					unitPoints[i].X -= xAdjustment;
			}

			// For a composite component, the component's matrix is applied to every point before
			// the path is built.
			if (matrix != null)
				matrix.TransformPoints(unitPoints);

			try
			{
				// A failure while building the path is swallowed, and nothing is added for this
				// glyph.
				PdfPath solution = this.BuildGlyphPath(endPtsOfContours, unitPoints, flags);
				
				path.AddPath(solution);
			}
			catch { }
		}

		private void ReadCompositeGlyph(Stream stream, uint[] offsets, PdfPath path)
		{
			OtfCompositeGlyph component = null;
			ushort targetFlags = 0;

			// All component records are read first because each ReadSimpleGlyph call seeks the
			// shared stream elsewhere, so reading cannot resume afterwards.
			List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();

			short xMin = PdfNumberReader.ReadShort(stream, this.readBuffer);
			PdfNumberReader.ReadShort(stream, this.readBuffer);
			short xMax = PdfNumberReader.ReadShort(stream, this.readBuffer);
			PdfNumberReader.ReadShort(stream, this.readBuffer);

			do
			{
				component = new OtfCompositeGlyph();
				components.Add(component);
				targetFlags = PdfNumberReader.ReadUShort(stream, this.readBuffer);
				component.Flags = targetFlags;
				component.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.readBuffer);

				component.XScale = 1;
				component.YScale = 1;

				// Flag 0x01 makes the two arguments signed 16-bit words; otherwise they are signed
				// bytes.
				if ((targetFlags & 0x01) == 0x01)
				{
					component.Argument1 = PdfNumberReader.ReadShort(stream, this.readBuffer);
					component.Argument2 = PdfNumberReader.ReadShort(stream, this.readBuffer);
				}
				else
				{
					component.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
					component.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
				}

				// The scale is read in one of three forms, each as F2Dot14: 0x08 gives one uniform
				// scale, 0x40 gives separate x and y scales, and 0x80 (or a flags value of exactly
				// 4367) gives a full 2x2.
				if ((targetFlags & 0x08) == 0x08)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.readBuffer);
					component.YScale = component.XScale;
				}
				else if ((targetFlags & 0x40) == 0x40)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.readBuffer);
					component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.readBuffer);
				}
				else if ((targetFlags & 0x80) == 0x80 || targetFlags == 4367)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.readBuffer);
					component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.readBuffer);
					component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.readBuffer);
					component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.readBuffer);
				}

			} while ((targetFlags & 0x20) != 0);

			double xScale = 1;
			double scale01 = 0;
			double scale10 = 0;
			double yScale = 1;
			double argument1 = 0;
			double argument2 = 0;

			for (int i = 0; i < components.Count; i++)
			{
				component = components[i];
				xScale = 1; scale01 = 0; scale10 = 0; yScale = 1; argument1 = 0; argument2 = 0;

				// Scale and offset values are reset for each component, so a component that sets
				// none of its own uses the identity.
				if ((component.Flags & 0x02) == 0x02)
				{
					// Offsets are applied only when flag 0x02 is set, or in the 2x2 branch below,
					// which sets them as well.
					argument1 = component.Argument1;
					argument2 = component.Argument2;
				}

				if ((component.Flags & 0x08) == 0x08 || (component.Flags & 0x40) == 0x40)
				{
					xScale = component.XScale;
					yScale = component.YScale;
				}

				if ((component.Flags & 0x80) == 0x80 || component.Flags == 4367)
				{
					argument1 = component.Argument1;
					argument2 = component.Argument2;

					xScale = component.XScale;
					scale01 = component.Scale01;
					scale10 = component.Scale10;
					yScale = component.YScale;
				}

				PdfMatrix matrix = new PdfMatrix(xScale, scale01, scale10, yScale, argument1, argument2);

				// Each component is drawn by reading its referenced glyph as a simple glyph into
				// the same path.
				this.ReadSimpleGlyph(stream, offsets, component.GlyphIndex, path, matrix);
			}
		}

		private PdfPath BuildGlyphPath(ushort[] endPoints, PdfPoint[] points, byte[] flags)
		{
			PdfPath handle = new PdfPath();
			double unitsPerEm = this.headTable.UnitsPerEm;

			double cx, cy, nx, ny, sx, sy; int i, j = 0;

			bool isLineClose;
			byte state;

			for (int contour = 0; contour < endPoints.Length; contour++)
			{
				isLineClose = true;

				// j is the contour's first point and i its last; cx, cy keep the contour's start
				// point so the contour can be closed back to it.
				i = endPoints[contour];
				cx = points[j].X; cy = points[j].Y;
				nx = points[i].X; ny = points[i].Y;
				sx = cx; sy = cy;

				state = (byte)(flags[j] & 3);

				if (state == 2)
					return null;

				// When the first point is off-curve, the start is the last point if that point is
				// on-curve, and that point is dropped from the walk; otherwise the start is the
				// midpoint of the first and last points.
				if (state == 0)
				{
					if ((flags[i] & 3) == 1)
					{
						cx = nx; cy = ny;
						i--;
					}
					else
					{
						cx = (cx + nx) / 2.0;
						cy = (cy + ny) / 2.0;

						nx = cx; ny = cy;
					}

					// Stepping j back one makes the loop below begin at the first point again.
					j--;
				}

				// Outline coordinates are scaled by 1000/UnitsPerEm to PDF glyph space; for
				// example with a 2048-unit em a point at x=1024 becomes 500.
				handle.StartSubpath(cx * 1000 / unitsPerEm, cy * 1000 / unitsPerEm);

				while (j < i)
				{
					j++;

					state = (byte)(flags[j] & 3);

					if (state == 1)
					{
						handle.AddLineTo((points[j].X * 1000) / unitsPerEm, (points[j].Y * 1000) / unitsPerEm);
						continue;
					}

					if (state == 0)
					{
						// In a run of off-curve points, each pair implies an on-curve midpoint, so
						// one curve segment is emitted for each point up to the next on-curve
						// point.
						bool bFinish = false;
						sx = points[j].X;
						sy = points[j].Y;

						while (j < i)
						{
							j++;

							state = (byte)(flags[j] & 3);

							nx = points[j].X;
							ny = points[j].Y;

							if (state == 1)
							{
								handle.AllocateReference(sx * 1000 / unitsPerEm, sy * 1000 / unitsPerEm, nx * 1000 / unitsPerEm, ny * 1000 / unitsPerEm);
								bFinish = true;

								break;
							}

							if (state != 0)
								return null;

							double midX = (sx + nx) / 2.0;
							double midY = (sy + ny) / 2.0;

							handle.AllocateReference(sx * 1000 / unitsPerEm, sy * 1000 / unitsPerEm, midX * 1000 / unitsPerEm, midY * 1000 / unitsPerEm);

							sx = nx;
							sy = ny;
						}

						if (bFinish)
							continue;

						// When the run reaches the end of the contour, the last curve goes back to
						// the start point, and the closing line is not drawn.
						handle.AllocateReference(sx * 1000 / unitsPerEm, sy * 1000 / unitsPerEm, cx * 1000 / unitsPerEm, cy * 1000 / unitsPerEm);

						isLineClose = false;

						break;
					}

					if (j + 1 > i || (flags[j + 1] & 3) != 2)
						return null;

					j = j + 2;

					double bezierPointX1 = points[j - 2].X;
					double bezierPointY1 = points[j - 2].Y;

					double controlX = points[j - 1].X;
					double controlY = points[j - 1].Y;

					if (j <= i)
					{
						double bezierPointX2 = points[j].X;
						double bezierPointY2 = points[j].Y;

						handle.AddBezierTo(bezierPointX1 * 1000 / unitsPerEm, bezierPointY1 * 1000 / unitsPerEm, controlX * 1000 / unitsPerEm, controlY * 1000 / unitsPerEm, bezierPointX2 * 1000 / unitsPerEm, bezierPointY2 * 1000 / unitsPerEm);
						continue;
					}
					handle.AddBezierTo(bezierPointX1 * 1000 / unitsPerEm, bezierPointY1 * 1000 / unitsPerEm, controlX * 1000 / unitsPerEm, controlY * 1000 / unitsPerEm, cx * 1000 / unitsPerEm, cy * 1000 / unitsPerEm);

					isLineClose = false;

					break;
				}

				// A contour that ended on an on-curve point is closed with a straight line back to
				// its start.
				if (isLineClose)
					handle.AddLineTo(cx * 1000 / unitsPerEm, cy * 1000 / unitsPerEm);

				// The next contour starts just after this contour's end index, which undoes any
				// index shift made above.
				j = endPoints[contour] + 1;
			}

			// CloseSubpath is called once, after all contours have been added.
			handle.CloseSubpath();

			return handle;
		}

		internal PdfCosStream OrderStub()
		{
			// Builds a stream from the whole glyph-to-code-point map collected so far.
			return PdfFont.AttachTreeNode(this.toUnicodeMap);
		}

		internal PdfCosDictionaryContainer LoadDialog(bool subset, bool composite)
		{
			// Non-subset fonts take only the name's '/'; subset fonts add a six-letter tag and '+'.
			string subsetPrefix = subset ? "/" + this.AddDomain() + "+" : "/";
			string fontOrigin = "MivaFen";

			TemplateContext nameTable = (this.GetFontTable(0x6E616D65) as TemplateContext);
			if (nameTable != null)
				fontOrigin = nameTable.SelectToolbox();

			// composite selects the Type0 dictionary with a CID descendant; otherwise the simple
			// single-byte TrueType dictionary is built.
			PdfCosDictionaryContainer ecosfont = composite ? this.CreateType0FontDictionary(subsetPrefix, fontOrigin) : this.CreateTrueTypeFontDictionary(subsetPrefix, fontOrigin);
			this.isSubset = subset;

			return ecosfont;
		}

		internal string AddDomain()
		{
			// The seed sums the GUID bytes weighted by 2^(15-i), so byte 0 counts 32768 times and
			// byte 15 once; TickCount is then added.
			byte[] guid = Guid.NewGuid().ToByteArray();
			int seed = 0;

			for (int i = 0; i < guid.Length; i++)
				seed += guid[i] * (1 << (Math.Max(Math.Min((16 - i - 1), 31), 0)));

			Random random = new Random(System.Environment.TickCount + seed);

			// Each of the six letters is 65 plus a value from 0 to 25, which gives uppercase A to
			// Z.
			int char1 = random.Next(26) + 65;
			int char2 = random.Next(26) + 65;
			int char3 = random.Next(26) + 65;
			int char4 = random.Next(26) + 65;
			int char5 = random.Next(26) + 65;
			int char6 = random.Next(26) + 65;

			return String.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}{4}{5}", (char)char1, (char)char2, (char)char3, (char)char4, (char)char5, (char)char6);
		}

		internal void EditActivator()
		{
			PdfTrueTypeFontFeatures numberOfPhysicalGlyphs = new PdfTrueTypeFontFeatures();

			// Each code from 0 to 255 is mapped through PublishPage with a new default feature
			// object to find its glyph width.
			this.widths = new double[256];

			for (int i = 0; i < 256; i++)
			{
				int gid = PublishPage((char)i, numberOfPhysicalGlyphs);
				if (gid != -1)
				{
					this.widths[i] = DisconnectSymbol(gid);
				}
				else
				{
					// by default remap to space character
					gid = PublishPage(' ', numberOfPhysicalGlyphs);

					// If even the space is unmapped, the width is 0.
					this.widths[i] = (gid == -1) ? 0 : DisconnectSymbol(gid);
				}
			}
		}

		private PdfCosDictionaryContainer CreateTrueTypeFontDictionary(string prefix, string fontName)
		{
			short capHeightUnit;
			short typoAscender;
			short typoDescender;
			short typoLeading = 0;

			// Metrics come from OS/2 when that table is present. Otherwise hhea is used: its
			// ascender also serves as cap height, and leading stays 0.
			if (this.os2Table != null)
			{
				capHeightUnit = this.os2Table.BuildGroup;
				typoAscender = this.os2Table.STypoAscender;
				typoDescender = this.os2Table.STypoDescender;
				typoLeading = this.os2Table.TypoLeading;
			}
			else
			{
				capHeightUnit = this.hheaTable.Ascender;
				typoAscender = this.hheaTable.Ascender;
				typoDescender = this.hheaTable.Descender;
			}

			PdfCosDictionaryContainer fontDescriptor = new PdfCosDictionaryContainer();

			fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
			fontDescriptor[PdfNames.FontName] = new PdfCosName(prefix + fontName);

			// Each metric is scaled to 1000 units per em and truncated; for example, a cap height
			// of 1434 at 2048 units gives 1434000/2048 = 700.19, so 700.
			fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber((int)((double)(capHeightUnit * 1000) / this.headTable.UnitsPerEm));

			int ascent = (int)((double)(typoAscender * 1000) / this.headTable.UnitsPerEm);

			// An ascent of zero falls back to the cap height.
			if (ascent == 0)
				ascent = (int)((double)(capHeightUnit * 1000) / this.headTable.UnitsPerEm);

			fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(ascent);
			fontDescriptor[PdfNames.Descent] = new PdfCosNumber((int)((double)(typoDescender * 1000) / this.headTable.UnitsPerEm));
			fontDescriptor[PdfNames.Leading] = new PdfCosNumber((int)((double)(typoLeading * 1000) / this.headTable.UnitsPerEm));

			// StemV is always the fixed value 80.
			fontDescriptor[PdfNames.StemV] = new PdfCosNumber(80);

			if (this.postTable != null)
				fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(postTable.CloseActivator);

			else
				fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(0);

			double[] bBox = new double[4] { 
				this.headTable.XMin * 1000.0 / this.headTable.UnitsPerEm,
				this.headTable.YMin * 1000.0 / this.headTable.UnitsPerEm, 
				this.headTable.XMax * 1000.0 / this.headTable.UnitsPerEm,
				this.headTable.YMax * 1000.0 / this.headTable.UnitsPerEm
			};

			fontDescriptor[PdfNames.FontBBox] = new PdfCosArray(bBox);

			fontDescriptor[PdfNames.Flags] = new PdfCosNumber(this.ClearOutline);

			fontDescriptor[PdfCustomNames.currentCategory] = PdfCosVolatileNull.FindBitmap;

			PdfCosDictionaryContainer fontDictionary = new PdfCosDictionaryContainer();

			fontDictionary[PdfNames.Type] = PdfNames.Font;
			fontDictionary[PdfNames.Subtype] = PdfNames.TrueType;
			fontDictionary[PdfNames.BaseFont] = new PdfCosName(prefix + fontName);
			fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
			fontDictionary[PdfNames.FirstChar] = new PdfCosNumber(0);
			// The code range 0 to 255 matches the 256 entries EditActivator writes into widths.
			fontDictionary[PdfNames.LastChar] = new PdfCosNumber(255);

			PdfCosArray widthArray = new PdfCosArray(this.widths);
			fontDictionary[PdfNames.Widths] = widthArray;

			fontDictionary[PdfNames.FontDescriptor] = fontDescriptor;
			fontDictionary[PdfCustomNames.currentCategory] = new FunctionSite(this);

			return fontDictionary;
		}

		/// <summary>
		/// The descriptor is built in the same way as in the TrueType case, then wrapped in a CID
		/// descendant and a Type0 parent.
		/// </summary>
		private PdfCosDictionaryContainer CreateType0FontDictionary(string prefix, string fontName)
		{
			short capHeightUnit;
			short typoAscender;
			short typoDescender;
			short typoLeading = 0;

			if (this.os2Table != null)
			{
				capHeightUnit = this.os2Table.BuildGroup;
				typoAscender = this.os2Table.STypoAscender;
				typoDescender = this.os2Table.STypoDescender;
				typoLeading = this.os2Table.TypoLeading;
			}
			else
			{
				capHeightUnit = this.hheaTable.Ascender;
				typoAscender = this.hheaTable.Ascender;
				typoDescender = this.hheaTable.Descender;
			}

			PdfCosDictionaryContainer fontDescriptor = new PdfCosDictionaryContainer();

			fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
			fontDescriptor[PdfNames.FontName] = new PdfCosName(prefix + fontName);

			fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber((int)((double)(capHeightUnit * 1000) / this.headTable.UnitsPerEm));

			int ascent = (int)((double)(typoAscender * 1000) / this.headTable.UnitsPerEm);

			if (ascent == 0)
				ascent = (int)((double)(capHeightUnit * 1000) / this.headTable.UnitsPerEm);

			fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(ascent);
			fontDescriptor[PdfNames.Descent] = new PdfCosNumber((int)((double)(typoDescender * 1000) / this.headTable.UnitsPerEm));
			fontDescriptor[PdfNames.Leading] = new PdfCosNumber((int)((double)(typoLeading * 1000) / this.headTable.UnitsPerEm));

			fontDescriptor[PdfNames.StemV] = new PdfCosNumber(80);

			if (this.postTable != null)
				fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(postTable.CloseActivator);

			else
				fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(0);

			double[] bBox = new double[4] { 
				this.headTable.XMin * 1000.0 / this.headTable.UnitsPerEm,
				this.headTable.YMin * 1000.0 / this.headTable.UnitsPerEm, 
				this.headTable.XMax * 1000.0 / this.headTable.UnitsPerEm,
				this.headTable.YMax * 1000.0 / this.headTable.UnitsPerEm
			};

			fontDescriptor[PdfNames.FontBBox] = new PdfCosArray(bBox);

			fontDescriptor[PdfNames.Flags] = new PdfCosNumber(this.ClearOutline);

			fontDescriptor[PdfCustomNames.currentCategory] = PdfCosVolatileNull.FindBitmap;

			PdfCosDictionary cidSystemInfo = new PdfCosDictionary();

			cidSystemInfo[PdfNames.Registry] = new PdfCosString("Adobe");
			cidSystemInfo[PdfNames.Ordering] = new PdfCosString("Identity");
			cidSystemInfo[PdfNames.Supplement] = new PdfCosNumber(0);

			PdfCosDictionaryContainer fontDictionary = new PdfCosDictionaryContainer();

			fontDictionary[PdfNames.Type] = PdfNames.Font;
			fontDictionary[PdfNames.Subtype] = PdfNames.CIDFontType2;
			fontDictionary[PdfNames.BaseFont] = new PdfCosName(prefix + fontName);
			// With an Identity CIDToGIDMap and Identity-H encoding, the two-byte codes in content
			// streams are used directly as glyph ids.
			fontDictionary[PdfNames.CIDToGIDMap] = PdfNames.Identity;
			fontDictionary[PdfNames.CIDSystemInfo] = cidSystemInfo;
			fontDictionary[PdfNames.FontDescriptor] = fontDescriptor;

			fontDictionary[PdfNames.W] = new PdfCosArray();
			fontDictionary[PdfCustomNames.currentCategory] = new FunctionSite(this);

			PdfCosDictionaryContainer type0FontDictionary = new PdfCosDictionaryContainer();

			type0FontDictionary[PdfNames.Type] = PdfNames.Font;
			type0FontDictionary[PdfNames.Subtype] = PdfNames.Type0;
			type0FontDictionary[PdfNames.BaseFont] = new PdfCosName(prefix + fontName);
			type0FontDictionary[PdfNames.Encoding] = PdfNames.IdentityH;

			PdfCosArray descendantFonts = new PdfCosArray();
			descendantFonts.Add(fontDictionary);

			type0FontDictionary[PdfNames.DescendantFonts] = descendantFonts;
			type0FontDictionary[PdfCustomNames.currentCategory] = new FunctionSite(this);

			return type0FontDictionary;
		}

		internal int ClearOutline
		{
			get
			{
				// Builds the PDF font descriptor flags: 0x1 fixed pitch, 0x4 symbolic or 0x20
				// nonsymbolic, 0x40 italic and 0x40000 force bold. For example, a bold italic
				// nonsymbolic font gives 0x40060.
				int flags = 0;

				if (this.postTable != null)
				{
					if (this.postTable.DisableEmulator != 0)
						flags |= 0x00000001;
				}

				// The font counts as symbolic when the cmap has a (3,0) subtable, and nonsymbolic
				// in every other case, including when the cmap is missing.
				bool isSymbolic = (this.cmapTable != null && this.cmapTable.LoadDockingPane(3, 0) != null);
				flags |= (isSymbolic) ? 0x00000004 : 0x00000020;

				// Bit 0x0002 of the head IncreaseClient value sets the italic flag, and bit 0x0001
				// sets force bold.
				if ((this.headTable.IncreaseClient & 0x0002) != 0)
					flags |= 0x00000040;

				if ((this.headTable.IncreaseClient & 0x0001) != 0)
					flags |= 0x00040000;

				return flags;
			}
		}
	}
}
