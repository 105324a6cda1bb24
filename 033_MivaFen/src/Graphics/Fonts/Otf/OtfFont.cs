/*
 * Holds the parsed tables of one OpenType font and turns them into what a PDF writer needs: glyph
 * IDs for characters, advance widths, kerning, glyph outlines as PdfPath objects, and the font
 * dictionaries, widths and font stream for embedding. Characters go through GetGlyphId, which
 * tries a chain of cmap subtables and then optional Substitutions. Callers record the glyphs they
 * draw in _usedGlyphs through AddUsedGlyphs or SetGlyphCharacters, and CreateFontStream and
 * CreateCharacterMapStream later read that same map, so glyphs must be recorded first. Outlines
 * are read straight from the raw glyph bytes located through the loca offsets and scaled to a
 * 1000-unit em. The head and hmtx tables must be assigned before metric, outline or dictionary
 * methods run, since those read them without null checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Services;
using MivaFen.Uwp;

namespace MivaFen.Graphics.Fonts.Otf
{
	/// <summary>
	/// Represents OpenType font. Provides access to the tables of font.
	/// </summary>
	/// <remarks>For internal use only.</remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public partial class OtfFont
	{
		/// <summary>
		/// Set only by CreateFontDictionary, to the subset choice of the last dictionary built.
		/// </summary>
		private bool _isSubset;
		private object _tag;
		/// <summary>
		/// Scratch buffer handed to every PdfNumberReader call during outline reading; each read
		/// overwrites it.
		/// </summary>
		private readonly byte[] _pathData;
		private PdfTrueTypeFontFeatures _features;
		/// <summary>
		/// Parsed tables keyed by their integer tag; GetFontTable looks them up here.
		/// </summary>
		private Dictionary<int, OtfTable> _tables;
		private OtfMaxpTable _maxp;
		private OtfHmtxTable _hmtx;
		private OtfCmapTable _cmap;
		private OtfHeadTable _head;
		private OtfHheaTable _hhea;
		private OtfOS2Table _os2;
		private OtfPostTable _post;
		/// <summary>
		/// Starts true and is handed to LineCollection.SortImage in CreateFontStream, then replaced
		/// by the value the parser leaves, so it carries from one stream build to the next.
		/// </summary>
		private bool _contentState;
		/// <summary>
		/// 16.16 fixed-point scale factors where 65536 stands for 1.0, so ScaleX and ScaleY return
		/// their input unchanged at the values the constructor sets.
		/// </summary>
		private long _scaleX;
		private long _scaleY;
		/// <summary>
		/// Maps each used glyph ID to the characters it stands for; the constructor seeds glyph 0
		/// with a single character 0, and a lone '*' (42) marks a glyph recorded without a known
		/// character.
		/// </summary>
		private Dictionary<int, int[]> _usedGlyphs;
		/// <summary>
		/// 256 widths indexed by character code, filled by BuildWidths and written as the Widths
		/// array by CreateTrueTypeDictionary.
		/// </summary>
		private double[] _glyphWidths;

		/// <summary>
		/// The table starts empty and the typed table fields stay null until assigned through their
		/// internal setters.
		/// </summary>
		internal OtfFont()
		{
			_tables = new Dictionary<int, OtfTable>();
			_pathData = new byte[32];
			_contentState = true;
			_usedGlyphs = new Dictionary<int, int[]>();
			_usedGlyphs[0] = new int[1];
			_scaleX = _scaleY = 65536;
		}

		internal bool IsSubset { get { return _isSubset; } }
		internal object UserTag { get { return _tag; } set { _tag = value; } }
		internal PdfTrueTypeFontFeatures Options { get { return _features; } set { _features = value; } }
		internal Dictionary<int, OtfTable> Tables { get { return _tables; } set { _tables = value; } }
		/// <summary>
		/// Gets the 'maxp' table of <see cref="OtfFont"/>.
		/// </summary>
		/// <remarks>For internal use only.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfMaxpTable MaxpTable { get { return _maxp; } internal set { _maxp = value; } }
		/// <summary>
		/// Gets the 'hmtx' table of <see cref="OtfFont"/>.
		/// </summary>
		/// <remarks>For internal use only.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfHmtxTable HmtxTable { get { return _hmtx; } internal set { _hmtx = value; } }
		/// <summary>
		/// Gets the 'cmap' table of <see cref="OtfFont"/>.
		/// </summary>
		/// <remarks>For internal use only.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfCmapTable CmapTable { get { return _cmap; } internal set { _cmap = value; } }
		/// <summary>
		/// Gets the 'head' table of <see cref="OtfFont"/>.
		/// </summary>
		/// <remarks>For internal use only.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfHeadTable HeadTable { get { return _head; } internal set { _head = value; } }
		/// <summary>
		/// Gets the 'hhea' table of <see cref="OtfFont"/>.
		/// </summary>
		/// <remarks>For internal use only.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfHheaTable HheaTable { get { return _hhea; } internal set { _hhea = value; } }
		/// <summary>
		/// Gets the 'OS2' table of <see cref="OtfFont"/>.
		/// </summary>
		/// <remarks>For internal use only.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfOS2Table Os2Table { get { return _os2; } internal set { _os2 = value; } }
		/// <summary>
		/// Gets the 'post' table of <see cref="OtfFont"/>.
		/// </summary>
		/// <remarks>For internal use only.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfPostTable PostTable { get { return _post; } internal set { _post = value; } }

		internal ProjectCollection LayoutData { get; set; }
		internal DeploymentOptions Substitutions { get; set; }
		internal DeploymentTree LayoutTree { get; set; }
		internal BitmapResolver KerningTable { get; set; }

		/// <summary>
		/// Looks up the table stored under tag 1851878757 and, when it is a MenuItemInfo, returns
		/// its AllocateDisk result; otherwise "Unknown".
		/// </summary>
		internal string PostScriptName
		{
			get
			{
				MenuItemInfo t_nameTable = GetFontTable(1851878757) as MenuItemInfo;

				if (t_nameTable != null)
					return t_nameTable.AllocateDisk();

				return "Unknown";
			}
		}

		internal bool ContentState { get { return _contentState; } set { _contentState = value; } }

		/// <summary>
		/// UnitsPerEm and EmHeight both read the head table, so they throw a NullReferenceException
		/// if HeadTable was never set.
		/// </summary>
		internal int UnitsPerEm { get { return _head.UnitsPerEm; } }
		internal int EmHeight { get { return _head.UnitsPerEm; } }
		/// <summary>
		/// These always return 0, 0 and false.
		/// </summary>
		internal double OffsetX { get { return 0; } }
		internal double OffsetY { get { return 0; } }
		internal bool IsSpecial { get { return false; } }

		/// <summary>
		/// Gets <see cref="OtfTable"/> with specified table tag value.
		/// </summary>
		/// <param name="tableTag">Tag of table to get.</param>
		/// <returns>An <see cref=" OtfTable"/> with specified table tag value.</returns>
		/// <remarks>For internal use only.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfTable GetFontTable(int tableTag)
		{
			// TryGetValue leaves t_result null when the tag is absent, so a missing table yields
			// null.
			OtfTable t_result = null;
			bool t_tryGetValue = _tables.TryGetValue(tableTag, out t_result);
			return t_result;
		}

		/// <summary>
		/// Searches the subtables of the table under tag 1801810542 (when it is a BitmapResolver)
		/// in order and returns the first value found for the packed pair key, so an earlier
		/// subtable wins over a later one for the same pair.
		/// </summary>
		internal short GetKerning(int firstGlyph, int secondGlyph)
		{
			short t_result = 0;
			// The pair key packs the first glyph into the high 16 bits, e.g. glyphs 3 and 7 give
			// 0x00030007. A font without a kern table gives zero kerning.
			int t_longKey = (firstGlyph << 16) + secondGlyph;
			BitmapResolver t_kernTable = GetFontTable(1801810542) as BitmapResolver;
			if (t_kernTable == null)
				return 0;
			for (int i = 0; i < t_kernTable.ShowResource.Length; i++)
			{
				if (t_kernTable.ShowResource[i].DeployServer.TryGetValue(t_longKey, out t_result))
				{
					return t_result;
				}
			}
			return 0;
		}

		/// <summary>
		/// Reads the advance from _hmtx.SplitSelection; negative or too-large IDs give 0 rather
		/// than an exception.
		/// </summary>
		internal int GetAdvanceWidth(int glyphID)
		{
			int t_result = 0;

			if (glyphID >= 0)
				if (glyphID < _hmtx.SplitSelection.Length)
				{
					t_result = _hmtx.SplitSelection[glyphID];
				}
			return t_result;
		}

		/// <summary>
		/// Works in place: each glyph ID is replaced by its advance, or by 0 when out of range, so
		/// callers must copy the IDs first if they still need them.
		/// </summary>
		internal void GetAdvanceWidths(int[] glyphIDs)
		{
			for (int i = 0; i < glyphIDs.Length; i++)
			{
				if (glyphIDs[i] >= 0)
					if (glyphIDs[i] < _hmtx.SplitSelection.Length)
					{
						glyphIDs[i] = _hmtx.SplitSelection[glyphIDs[i]];
						continue;
					}

				glyphIDs[i] = 0;
			}
		}

		/// <summary>
		/// GetShift starts from fresh zero deltas, so the values passed in are only accumulated,
		/// never read by it.
		/// </summary>
		internal void AddShift(int glyphID, ref int outlineDelta, ref int colorDelta)
		{
			int t_outlineDelta = 0;
			int t_colorDelta = 0;
			GetShift(glyphID, ref t_outlineDelta, ref t_colorDelta);
			outlineDelta += t_outlineDelta;
			colorDelta += t_colorDelta;
		}

		/// <summary>
		/// Same as AddShift but through GetReverseShift; SubtractShift and SubtractReverseShift
		/// below mirror these two with subtraction.
		/// </summary>
		internal void AddReverseShift(int glyphID, ref int outlineDelta, ref int colorDelta)
		{
			int t_outlineDelta = 0;
			int t_colorDelta = 0;
			GetReverseShift(glyphID, ref t_outlineDelta, ref t_colorDelta);
			outlineDelta += t_outlineDelta;
			colorDelta += t_colorDelta;
		}

		internal void SubtractShift(int glyphID, ref int outlineDelta, ref int colorDelta)
		{
			int t_outlineDelta = 0;
			int t_colorDelta = 0;
			GetShift(glyphID, ref t_outlineDelta, ref t_colorDelta);
			outlineDelta -= t_outlineDelta;
			colorDelta -= t_colorDelta;
		}

		internal void SubtractReverseShift(int glyphID, ref int outlineDelta, ref int colorDelta)
		{
			int t_outlineDelta = 0;
			int t_colorDelta = 0;
			GetReverseShift(glyphID, ref t_outlineDelta, ref t_colorDelta);
			outlineDelta -= t_outlineDelta;
			colorDelta -= t_colorDelta;
		}

		/// <summary>
		/// RemoveDomain is tried first; only when it returns false is PublishActivity tried, and
		/// only when that returns true is the default shift (half advance, ascender) taken off what
		/// it wrote. The order matters because both calls write into the same ref arguments.
		/// </summary>
		internal void GetShift(int glyphID, ref int outlineDelta, ref int colorDelta)
		{
			if (!RemoveDomain(glyphID, ref outlineDelta, ref colorDelta))
			{
				if (PublishActivity(glyphID, ref outlineDelta, ref colorDelta))
				{
					int t_outlineDelta = 0;
					int t_colorDelta = 0;
					GetDefaultShift(glyphID, ref t_outlineDelta, ref t_colorDelta);
					outlineDelta -= t_outlineDelta;
					colorDelta -= t_colorDelta;
				}
			}
		}

		/// <summary>
		/// Mirror of GetShift with the two lookups swapped, PublishActivity first, and the default
		/// shift added instead of subtracted.
		/// </summary>
		internal void GetReverseShift(int glyphID, ref int outlineDelta, ref int colorDelta)
		{
			if (!PublishActivity(glyphID, ref outlineDelta, ref colorDelta))
			{
				if (RemoveDomain(glyphID, ref outlineDelta, ref colorDelta))
				{
					int t_outlineDelta = 0;
					int t_colorDelta = 0;
					GetDefaultShift(glyphID, ref t_outlineDelta, ref t_colorDelta);
					outlineDelta += t_outlineDelta;
					colorDelta += t_colorDelta;
				}
			}
		}

		/// <summary>
		/// An advance of 1000 and an ascender of 800 give deltas (500, 800); integer division
		/// truncates, so an advance of 1001 still gives 500.
		/// </summary>
		internal void GetDefaultShift(int glyphID, ref int outlineDelta, ref int colorDelta)
		{
			outlineDelta = GetAdvanceWidth(glyphID) / 2;
			colorDelta = GetAscender();
		}

		/// <summary>
		/// Without _os2 the ascender falls back to 80% of the em, truncated: an em of 2048 gives
		/// 1638.
		/// </summary>
		internal int GetAscender()
		{
			if (_os2 == null)
				return (int)(EmHeight * 0.8);
			else
				return _os2.STypoAscender;
		}

		/// <summary>
		/// Takes the width from _hmtx.Widths, with 750 for ID -1 and for an empty array; IDs past
		/// the end reuse the last width.
		/// </summary>
		internal int GetGlyphWidth(int glyphID)
		{
			if (glyphID == -1)
				return 750;

			if (glyphID >= _hmtx.Widths.Length)
			{
				if (_hmtx.Widths.Length != 0)
					return _hmtx.Widths[_hmtx.Widths.Length - 1];
				else
					return 750;
			}

			return _hmtx.Widths[glyphID];
		}

		/// <summary>
		/// Same fallback scheme as GetGlyphWidth, but over _hmtx.SplitSelection and with 1536 as
		/// the default.
		/// </summary>
		internal ushort GetAdvanceWidthOrLast(int glyphID)
		{
			if (glyphID == -1)
				return 1536;

			if (glyphID >= _hmtx.SplitSelection.Length)
			{
				if (_hmtx.SplitSelection.Length != 0)
					return _hmtx.SplitSelection[_hmtx.SplitSelection.Length - 1];
				else
					return 1536;
			}

			return _hmtx.SplitSelection[glyphID];
		}

		internal int ScaleX(short em)
		{
			return GetDeltaFromField(em, _scaleX);
		}

		internal int ScaleY(short em)
		{
			return GetDeltaFromField(em, _scaleY);
		}

		/// <summary>
		/// 16.16 fixed-point multiply; adding 32768 before the arithmetic shift rounds halves up.
		/// With factor 98304 (1.5), em 3 gives (294912 + 32768) &gt;&gt; 16 = 5, and em -3 gives
		/// (-294912 + 32768) &gt;&gt; 16 = -4.
		/// </summary>
		private int GetDeltaFromField(short em, long factor)
		{
			return (int)(((em * factor) + 32768) >> 16);
		}

		/// <summary>
		/// Floating-point overload without rounding; ScaleX and ScaleY use the long overload.
		/// </summary>
		private double GetDeltaFromField(short em, double factor)
		{
			return em * factor;
		}

		/// <summary>
		/// Looks up without options, so substitutions never change the answer; any result but -1,
		/// glyph 0 included, counts as present.
		/// </summary>
		internal bool HasGlyph(int code)
		{
			return GetGlyphId(code, null) != -1;
		}

		internal int GetCharGlyphId(char character, PdfTrueTypeFontFeatures options)
		{
			return GetGlyphId(character, options);
		}

		/// <summary>
		/// Tries cmap subtables in a fixed order and stops at the first hit: (3,1), (3,10), (3,0),
		/// (0,3), then (1,0) with the code converted by ReduceComponent, then OrderBuilder's
		/// choice. Returns -1 when the cmap is missing or nothing matches.
		/// </summary>
		internal int GetGlyphId(int character, PdfTrueTypeFontFeatures options)
		{
			int t_glyphID = -1;

			if (_cmap == null)
				return t_glyphID;

			OtfEncodingRecordTable t_cmapSubtable = null;

			t_cmapSubtable = _cmap.ShowEmulator(3, 1);
			if (t_cmapSubtable != null)
			{
				if (t_cmapSubtable.EncodingMap.ContainsKey(character))
				{
					t_glyphID = t_cmapSubtable.EncodingMap[character];
				}
				else if (character < 256)
				{
					// For codes below 256 missing from the (3,1) subtable, the first char
					// SortImage returns for the code is tried in that same subtable.
					char[] t_chars = StreamTree.CloneProcess.SortImage(character);
					if (t_cmapSubtable.EncodingMap.ContainsKey(t_chars[0]))
					{
						t_glyphID = t_cmapSubtable.EncodingMap[t_chars[0]];
					}
				}
			}

			if (t_glyphID == -1)
			{
				t_cmapSubtable = _cmap.ShowEmulator(3, 10);
				if (t_cmapSubtable != null)
				{
					if (t_cmapSubtable.EncodingMap.ContainsKey(character))
					{
						t_glyphID = t_cmapSubtable.EncodingMap[character];
					}
				}
			}

			if (t_glyphID == -1)
			{
				t_cmapSubtable = _cmap.ShowEmulator(3, 0);
				if (t_cmapSubtable != null)
				{
					if (t_cmapSubtable.EncodingMap.ContainsKey(character))
					{
						t_glyphID = t_cmapSubtable.EncodingMap[character];
					}
				}
			}

			if (t_glyphID == -1)
			{
				t_cmapSubtable = _cmap.ShowEmulator(0, 3);
				if (t_cmapSubtable != null)
				{
					if (t_cmapSubtable.EncodingMap.ContainsKey(character))
					{
						t_glyphID = t_cmapSubtable.EncodingMap[character];
					}
				}
			}

			if (t_glyphID == -1)
			{
				// The (1,0) subtable is searched with the converted code, not with the character
				// itself.
				int t_macRoman = SymbolLoader.CloneProcess.ReduceComponent((char)character);

				t_cmapSubtable = _cmap.ShowEmulator(1, 0);
				if (t_cmapSubtable != null)
				{
					if (t_cmapSubtable.EncodingMap.ContainsKey(t_macRoman))
					{
						t_glyphID = t_cmapSubtable.EncodingMap[t_macRoman];
					}
				}
			}

			if (t_glyphID == -1)
			{
				// Final attempt: the subtable OrderBuilder returns for this number list is
				// searched with the unconverted character.
				t_cmapSubtable = _cmap.OrderBuilder(new ushort[]{ 3, 1, 3, 0,
																  1, 0, 0, 3,
																  3, 10 });
				if (t_cmapSubtable != null)
				{
					if (t_cmapSubtable.EncodingMap.ContainsKey(character))
					{
						t_glyphID = t_cmapSubtable.EncodingMap[character];
					}
				}
			}

			// Only the first enabled feature is applied, in the order vertical, uppercase small
			// caps, lowercase small caps, old-style figures; with both small-caps options set only
			// PrintPartition runs. A -1 result never reaches Substitutions.
			if ((t_glyphID != -1) && (options != null))
			{
				if (options.EnableVerticalGlyphs && (Substitutions != null))
					t_glyphID = Substitutions.CloseDevice(t_glyphID);
				else
				if (options.EnableSmallCapsForUppercase && (Substitutions != null))
					t_glyphID = Substitutions.PrintPartition(t_glyphID);
				else
				if (options.EnableSmallCapsForLowercase && (Substitutions != null))
					t_glyphID = Substitutions.SelectEmulator(t_glyphID);
				else
				if (options.EnableOldStyleFigures && (Substitutions != null))
					t_glyphID = Substitutions.CloneForm(t_glyphID);
			}

			return t_glyphID;
		}

		/// <summary>
		/// Maps each character separately, then with standard ligatures on passes the whole run to
		/// NavigateServer; the array is replaced only when the returned length differs, such as
		/// three glyphs becoming two. In the ushort copy an unmapped -1 becomes 65535.
		/// </summary>
		internal int[] GetGlyphIds(int[] characters, PdfTrueTypeFontFeatures options)
		{
			int[] t_glyphIDs = new int[characters.Length];
			for (int i = 0; i < characters.Length; i++)
			{
				t_glyphIDs[i] = GetGlyphId(characters[i], options);
			}

			if (options != null)
				if (options.EnableStandardLigatures && (Substitutions != null))
				{
					ushort[] t_us = new ushort[t_glyphIDs.Length];
					for (int i = 0; i < t_glyphIDs.Length; i++)
					{
						t_us[i] = (ushort)t_glyphIDs[i];
					}
					t_us = Substitutions.NavigateServer(t_us);
					if (t_us.Length != t_glyphIDs.Length)
					{
						t_glyphIDs = new int[t_us.Length];
						for (int i = 0; i < t_glyphIDs.Length; i++)
						{
							t_glyphIDs[i] = t_us[i];
						}
					}
				}
			return t_glyphIDs;
		}

		internal void AddUsedGlyphs(int glyphID)
		{
			// Any entry already recorded for this glyph is replaced by the '*' marker.
			_usedGlyphs[glyphID] = new int[]{ '*' };
		}

		internal void AddUsedGlyphs(int[] glyphIDs)
		{
			for (int i = 0; i < glyphIDs.Length; i++)
			{
				_usedGlyphs[glyphIDs[i]] = new int[]{ '*' };
			}
		}

		/// <summary>
		/// Converts the string with WindowTree.EnableClient, maps each code through GetGlyphId with
		/// the given options and skips codes without a glyph; a later code mapping to the same
		/// glyph overwrites the earlier entry.
		/// </summary>
		internal void AddUsedGlyphs(string characters, PdfTrueTypeFontFeatures options)
		{
			int[] t_chars = WindowTree.EnableClient(characters);
			for (int i = 0; i < t_chars.Length; i++)
			{
				int t_glyphId = GetGlyphId(t_chars[i], options);
				if (t_glyphId >= 0)
				{
					int[] t_value;
					// Codes 128 to 159 are stored as the first char SortImage returns for them
					// rather than as the code itself.
					if ((t_chars[i] >= 128) && (t_chars[i] < 160))
						t_value = new int[] { StreamTree.CloneProcess.SortImage(t_chars[i])[0] };
					else
						t_value = new int[] { t_chars[i] };
					_usedGlyphs[t_glyphId] = t_value;
				}
			}
		}

		/// <summary>
		/// Replaces the characters recorded for a glyph outright; passing null stores null.
		/// </summary>
		internal void SetGlyphCharacters(int glyphID, int[] characters)
		{
			_usedGlyphs[glyphID] = characters;
		}

		/// <summary>
		/// LineCollection builds the stream from this font and the used-glyph map, so every glyph
		/// must be recorded before the call. Any UncheckAssembly the parser produces is written
		/// into the given content stream.
		/// </summary>
		internal PdfBlockStream CreateFontStream(PdfBlockStream content)
		{
			LineCollection t_parser = new LineCollection(this, _usedGlyphs);
			t_parser.SortImage = _contentState;
			PdfBlockStream t_pdfStream = t_parser.ClearPlugin();
			if (t_parser.UncheckAssembly != null)
			{
				t_parser.UncheckAssembly.WriteTo(content);
			}
			_contentState = t_parser.SortImage;
			return t_pdfStream;
		}

		/// <summary>
		/// Returns null when either table is missing, the ID is out of range, or the glyph's data
		/// is 10 bytes or fewer, which holds no more than the contour count and bounding box, so
		/// empty glyphs get no path. Any exception while reading is swallowed and the partly built
		/// path is returned.
		/// </summary>
		internal PdfPath GetGlyphPath(int glyphID)
		{
			PdfPath t_path = null;

			OtfGlyfTable t_glyfTable = GetFontTable(1735162214) as OtfGlyfTable;
			OtfLocaTable t_locaTable = GetFontTable(1819239265) as OtfLocaTable;
			if (t_locaTable != null)
				if (t_glyfTable != null)
				{
					uint[] t_offsets = t_locaTable.Offsets;
					try
					{
						if ((glyphID >= 0) && (t_offsets != null) && (glyphID < t_offsets.Length - 1))
						{
							uint t_offset = t_offsets[glyphID];
							// Offsets 100 and 110 give 10 bytes and no path; 100 and 140 give 40
							// bytes and a read.
							if ((t_offsets[glyphID + 1] - t_offset) > 10)
							{
								t_path = new PdfPath();
								MemoryStream t_stream = new MemoryStream(t_glyfTable.TableData);
								t_stream.Seek(t_offsets[glyphID], SeekOrigin.Begin);
								short t_numberOfContours = PdfNumberReader.ReadShort(t_stream, _pathData);
								// A positive contour count means a simple glyph; zero or negative
								// goes to the composite reader, which continues from the stream
								// position just after the count.
								if (t_numberOfContours > 0)
								{
									ReadSimpleGlyph(t_stream, t_offsets, glyphID, t_path, null);
								}
								else
								{
									ReadCompositeGlyph(t_stream, t_offsets, t_path);
								}
							}
						}
					}
					catch { }
				}
			return t_path;
		}

		/// <summary>
		/// Seeks to the glyph itself, so it serves both the top-level glyph and composite
		/// components. Glyphs with 0 or more than 128 contours add nothing. The optional matrix
		/// places a component within its composite.
		/// </summary>
		private void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, PdfPath path, PdfMatrix matrix)
		{
			if ((glyphIndex < 0) || (glyphIndex >= offsets.Length))
				return;

			stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);
			short t_numberOfContours = PdfNumberReader.ReadShort(stream, _pathData);

			if ((t_numberOfContours <= 0) || (t_numberOfContours > 128))
				return;
			// The four bounding-box values are read only to move past them.
			PdfNumberReader.ReadShort(stream, _pathData);
			PdfNumberReader.ReadShort(stream, _pathData);
			PdfNumberReader.ReadShort(stream, _pathData);
			PdfNumberReader.ReadShort(stream, _pathData);

			PdfPoint[] t_min = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

			int i = 0;

			ushort[] t_endPoints = new ushort[t_numberOfContours];
			for (i = 0; i < t_numberOfContours; i++)
			{
				t_endPoints[i] = PdfNumberReader.ReadUShort(stream, _pathData);
			}

			int t_instructionLength = PdfNumberReader.ReadUShort(stream, _pathData);
			// Hinting instructions are skipped unread.
			stream.Seek(t_instructionLength, SeekOrigin.Current);

			// Endpoints are cumulative indices, so the last one plus one is the point count:
			// endpoints 3 and 9 give 10 points in two contours.
			int t_numberOfPoints = t_endPoints[t_endPoints.Length - 1] + 1;

			byte t_flag;
			// Four extra slots receive the t_min points appended below; no contour reaches them
			// because each ends at its endpoint.
			PdfPoint[] t_points = new PdfPoint[t_numberOfPoints + 4];
			byte[] t_flags = new byte[t_numberOfPoints + 4];
			for (i = 0; i < t_numberOfPoints; i++)
			{
				t_flag = (byte)PdfNumberReader.ReadByte(stream);
				t_flags[i] = t_flag;

				t_points[i] = new PdfPoint();

				// Bit 0x08 means the next byte is a repeat count: flag 0x09 followed by 2 gives
				// this point and the next two flag 0x09. Repeats past the point count are dropped.
				if ((t_flags[i] & 0x08) == 0x08)
				{
					byte t_repeat = (byte)PdfNumberReader.ReadByte(stream);
					for (; t_repeat > 0; t_repeat--)
					{
						i++;
						if (i < t_numberOfPoints)
						{
							t_flags[i] = t_flag;
							t_points[i] = new PdfPoint();
						}
					}
				}
			}


			int t_delta = 0;
			int t_value2 = 0;
			// X deltas: with 0x02 set one byte follows, positive only when 0x10 is set; with 0x02
			// clear, 0x10 set means delta 0 and 0x10 clear a signed 16-bit delta. Deltas
			// accumulate, so a positive 5 then a negative 3 give X values 5 and 2.
			for (i = 0; i < t_numberOfPoints; i++)
			{
				t_delta = 0;
				if ((t_flags[i] & 0x02) != 0x00)
				{
					t_delta = PdfNumberReader.ReadByte(stream);
					if ((t_flags[i] & 0x10) == 0x00)
						t_delta = -t_delta;
				}
				else if ((t_flags[i] & 0x10) == 0x00)
				{
					t_delta = PdfNumberReader.ReadShort(stream, _pathData);
				}

				t_value2 += t_delta;
				t_points[i].X = t_value2;

				// Clearing 0x02 and 0x10 leaves the on-curve bit 0x01 as the only low bit
				// CreateContourPath tests.
				t_flags[i] = (byte)(t_flags[i] & (~0x12));
			}

			t_delta = 0;
			t_value2 = 0;
			// Y deltas follow all X deltas in the stream and use bits 0x04 and 0x20 the same way.
			for (i = 0; i < t_numberOfPoints; i++)
			{
				t_delta = 0;
				if ((t_flags[i] & 0x04) != 0x00)
				{
					t_delta = PdfNumberReader.ReadByte(stream);
					if ((t_flags[i] & 0x20) == 0x00)
						t_delta = -t_delta;
				}
				else if ((t_flags[i] & 0x20) == 0x00)
				{
					t_delta = PdfNumberReader.ReadShort(stream, _pathData);
				}

				t_value2 += t_delta;
				t_points[i].Y = t_value2;

				t_flags[i] = (byte)(t_flags[i] & (~0x12));
			}

			Array.Copy(t_min, 0, t_points, t_numberOfPoints, 4);
			t_numberOfPoints += 4;
			if (t_min[0].X != 0)
			{
				double t_shift = t_min[0].X;
				for (i = 0; i < t_numberOfPoints; i++)
				{
					t_points[i].X -= t_shift;
				}
			}
			// The transform works in font units; scaling to 1000 units happens later in
			// CreateContourPath.
			if (matrix != null)
			{
				matrix.TransformPoints(t_points);
			}

			// An error while building the contours drops this glyph's outline without stopping the
			// caller.
			try
			{
				PdfPath t_subpath = CreateContourPath(t_endPoints, t_points, t_flags);
				path.AddPath(t_subpath);
			}
			catch { }
		}

		/// <summary>
		/// Two passes: all component records are read first, because drawing a component through
		/// ReadSimpleGlyph seeks elsewhere in the stream. Records continue while flag 0x20 is set.
		/// </summary>
		private void ReadCompositeGlyph(Stream stream, uint[] Offsets, PdfPath path)
		{
			OtfCompositeGlyph t_glyph = null;

			ushort t_flags = 0;
			List<OtfCompositeGlyph> t_glyphs = new List<OtfCompositeGlyph>();

			/*short t_xMin = */
			PdfNumberReader.ReadShort(stream, _pathData);
			/*short t_yMin = */
			PdfNumberReader.ReadShort(stream, _pathData);
			/*short t_xMax = */
			PdfNumberReader.ReadShort(stream, _pathData);
			/*short t_yMax = */
			PdfNumberReader.ReadShort(stream, _pathData);

			do
			{
				t_glyph = new OtfCompositeGlyph();
				t_glyphs.Add(t_glyph);
				t_flags = PdfNumberReader.ReadUShort(stream, _pathData);

				t_glyph.Flags = t_flags;
				t_glyph.GlyphIndex = PdfNumberReader.ReadUShort(stream, _pathData);
				t_glyph.XScale = 1.0;
				t_glyph.YScale = 1.0;

				// 0x01 selects 16-bit arguments, otherwise signed bytes, so byte 0xFE becomes -2.
				if ((t_flags & 0x01) == 0x01)
				{
					t_glyph.Argument1 = PdfNumberReader.ReadShort(stream, _pathData);
					t_glyph.Argument2 = PdfNumberReader.ReadShort(stream, _pathData);
				}
				else
				{
					unchecked
					{
						t_glyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
						t_glyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
					}
				}

				// Scales are F2Dot14, where 0x4000 reads as 1.0: 0x08 gives one uniform scale,
				// 0x40 separate X and Y, 0x80 four values.
				if ((t_flags & 0x08) == 0x08)
				{
					t_glyph.XScale = PdfNumberReader.ReadF2Dot14(stream, _pathData);
					t_glyph.YScale = t_glyph.XScale;
				}
				else if ((t_flags & 0x40) == 0x40)
				{
					t_glyph.XScale = PdfNumberReader.ReadF2Dot14(stream, _pathData);
					t_glyph.YScale = PdfNumberReader.ReadF2Dot14(stream, _pathData);
				}
				else if ((t_flags & 0x80) == 0x80 ||
						 (t_flags == 4367))
				{
					t_glyph.XScale = PdfNumberReader.ReadF2Dot14(stream, _pathData);
					t_glyph.Scale01 = PdfNumberReader.ReadF2Dot14(stream, _pathData);
					t_glyph.Scale10 = PdfNumberReader.ReadF2Dot14(stream, _pathData);
					t_glyph.YScale = PdfNumberReader.ReadF2Dot14(stream, _pathData);
				}
			}
			while ((t_flags & 0x20) != 0);


			double t_xScale = 1.0;
			double t_scale01 = 0;
			double t_scale10 = 0;
			double t_yScale = 1.0;
			double t_argument1 = 0;
			double t_argument2 = 0;
			// Offsets and scales are reset for each component. Only simple glyphs are drawn as
			// components, so nested composites add nothing.
			for (int i = 0; i < t_glyphs.Count; i++)
			{
				t_glyph = t_glyphs[i];
				t_xScale = 1.0; t_scale01 = 0; t_scale10 = 0; t_yScale = 1.0; t_argument1 = 0; t_argument2 = 0;
				// Arguments become an offset only when 0x02 is set; otherwise the component keeps
				// a zero offset unless the 0x80 case below applies.
				if ((t_glyph.Flags & 0x02) == 0x02)
				{
					t_argument1 = t_glyph.Argument1;
					t_argument2 = t_glyph.Argument2;
				}

				if ((t_glyph.Flags & 0x08) == 0x08 ||
					(t_glyph.Flags & 0x40) == 0x40)
				{
					t_xScale = t_glyph.XScale;
					t_yScale = t_glyph.YScale;
				}

				// 0x80, or flags exactly 4367, takes the arguments and all four scale values
				// regardless of 0x02.
				if ((t_glyph.Flags & 0x80) == 0x80 ||
					 t_glyph.Flags == 4367)
				{
					t_argument1 = t_glyph.Argument1;
					t_argument2 = t_glyph.Argument2;
					t_xScale = t_glyph.XScale;
					t_scale01 = t_glyph.Scale01;
					t_scale10 = t_glyph.Scale10;
					t_yScale = t_glyph.YScale;
				}

				PdfMatrix t_matrix = new PdfMatrix(t_xScale, t_scale01, t_scale10, t_yScale, t_argument1, t_argument2);

				ReadSimpleGlyph(stream, Offsets, t_glyph.GlyphIndex, path, t_matrix);
			}
		}

		/// <summary>
		/// Walks each contour from its first point to its endpoint, scaling every coordinate by
		/// 1000 / UnitsPerEm, so 1024 in a 2048 em becomes 500. On-curve points add lines,
		/// off-curve points add quadratic segments through UncheckAssembly with control and end
		/// point, low-bit value 2 leads to AddBezierTo, and a bad sequence returns null for the
		/// whole path.
		/// </summary>
		private PdfPath CreateContourPath(ushort[] endPts, PdfPoint[] points, byte[] flags)
		{
			PdfPath t_result = new PdfPath();
			int b = 0;

			for (int i = 0; i < endPts.Length; i++)
			{
				bool t_isLineDrawn = true;

				int t_end = endPts[i];
				double t_x0 = points[b].X;
				double t_y0 = points[b].Y;
				double t_x1 = points[t_end].X;
				double t_y1 = points[t_end].Y;

				double t_mpx = t_x0;
				double t_mpy = t_y0;
				// A contour starting off-curve begins at its endpoint when that is on-curve, with
				// the end moved back one; otherwise at the midpoint of first and last points. b
				// steps back so the first point is visited again in the loop.
				byte t_flag = (byte)(flags[b] & 0x03);
				if (t_flag == 0x02)
					return null;
				else if (t_flag == 0x00)
				{
					if ((flags[t_end] & 0x03) == 0x01)
					{
						t_x0 = t_x1;
						t_y0 = t_y1;
						t_end--;
					}
					else
					{
						t_x0 = (t_x0 + t_x1) / 2.0;
						t_y0 = (t_y0 + t_y1) / 2.0;
						t_x1 = t_x0;
						t_y1 = t_y0;
					}
					b--;
				}

				t_result.StartSubpath(t_x0 * 1000.0 / UnitsPerEm, t_y0 * 1000.0 / UnitsPerEm);

				while (b < t_end)
				{
					b++;

					t_flag = (byte)(flags[b] & 0x03);
					if (t_flag == 0x01)
					{
						t_result.AddLineTo(points[b].X * 1000.0 / UnitsPerEm, points[b].Y * 1000.0 / UnitsPerEm);
					}
					else
					{
						if (t_flag == 0x00)
						{
							bool t_subpathIsClosed = false;

							t_mpx = points[b].X;
							t_mpy = points[b].Y;

							// Two off-curve points in a row imply an on-curve point halfway:
							// controls (0,0) then (10,20) give a segment ending at (5,10), and
							// (10,20) becomes the next control.
							while (b < t_end)
							{
								b++;
								t_flag = (byte)(flags[b] & 0x03);

								double t_cx = points[b].X;
								double t_cy = points[b].Y;

								if (t_flag == 0x01)
								{
									t_result.UncheckAssembly(t_mpx * 1000.0 / UnitsPerEm, t_mpy * 1000.0 / UnitsPerEm, t_cx * 1000.0 / UnitsPerEm, t_cy * 1000.0 / UnitsPerEm);
									t_subpathIsClosed = true;
									break;
								}
								else if (t_flag == 0x00)
								{
									double t_cnx = (t_mpx + t_cx) / 2.0;
									double t_cny = (t_mpy + t_cy) / 2.0;
									t_result.UncheckAssembly(t_mpx * 1000.0 / UnitsPerEm, t_mpy * 1000.0 / UnitsPerEm, t_cnx * 1000.0 / UnitsPerEm, t_cny * 1000.0 / UnitsPerEm);
									t_mpx = t_cx;
									t_mpy = t_cy;
								}
								else
								{
									return null;
								}
							}

							if (t_subpathIsClosed)
								continue;

							// Running out while off-curve closes the contour with a curve back to
							// the start point, so no closing line follows.
							t_result.UncheckAssembly(t_mpx * 1000.0 / UnitsPerEm, t_mpy * 1000.0 / UnitsPerEm, t_x0 * 1000.0 / UnitsPerEm, t_y0 * 1000.0 / UnitsPerEm);
							t_isLineDrawn = false;
							break;
						}
						else
						{
							// Two points with low bits 2 serve as controls before an end point;
							// when that end point lies past the contour, the curve returns to the
							// start.
							if (b + 1 > t_end || (flags[b + 1] & 0x03) != 0x02)
								return null;

							b += 2;
							double t_bx = points[b - 2].X;
							double t_by = points[b - 2].Y;
							double t_cx = points[b - 1].X;
							double t_cy = points[b - 1].Y;

							if (b <= t_end)
							{
								double t_anex = points[b].X;
								double t_aney = points[b].Y;
								t_result.AddBezierTo(t_bx * 1000.0 / UnitsPerEm, t_by * 1000.0 / UnitsPerEm, t_cx * 1000.0 / UnitsPerEm, t_cy * 1000.0 / UnitsPerEm, t_anex * 1000.0 / UnitsPerEm, t_aney * 1000.0 / UnitsPerEm);
							}
							else
							{
								t_result.AddBezierTo(t_bx * 1000.0 / UnitsPerEm, t_by * 1000.0 / UnitsPerEm, t_cx * 1000.0 / UnitsPerEm, t_cy * 1000.0 / UnitsPerEm, t_x0 * 1000.0 / UnitsPerEm, t_y0 * 1000.0 / UnitsPerEm);
								t_isLineDrawn = false;
								break;
							}
						}
					}
				}
				// Closes the contour with a straight line back to its start point.
				if (t_isLineDrawn)
					t_result.AddLineTo(t_x0 * 1000.0 / UnitsPerEm, t_y0 * 1000.0 / UnitsPerEm);

				// The next contour starts right after this endpoint, wherever b stopped.
				b = endPts[i] + 1;
			}
			t_result.CloseSubpath();
			return t_result;

		}

		/// <summary>
		/// Reflects only glyphs recorded in _usedGlyphs before the call.
		/// </summary>
		internal PdfCosStream CreateCharacterMapStream()
		{
			return PdfFont.AddTextFile(_usedGlyphs);
		}

		/// <summary>
		/// Prefixes the name with a random subset tag or just "/", takes the name from the table
		/// under tag 1851878757 when it is a MenuItemInfo, and records the subset choice in
		/// IsSubset after building.
		/// </summary>
		internal PdfCosDictionaryContainer CreateFontDictionary(bool subset, bool type0)
		{
			string t_value;
			if (subset)
				t_value = CreateSubsetTag();
			else
				t_value = "/";
			string fontName = "Unknown";
			MenuItemInfo t_nameTable = GetFontTable(1851878757) as MenuItemInfo;
			if (t_nameTable != null)
				fontName = t_nameTable.AllocateDisk();

			PdfCosDictionaryContainer t_result;
			if (type0)
				t_result = CreateType0Dictionary(t_value, fontName);
			else
				t_result = CreateTrueTypeDictionary(t_value, fontName);

			_isSubset = subset;
			return t_result;
		}

		/// <summary>
		/// Each of six random bytes becomes a letter A to Z as byte % 26 + 65: byte 200 gives 18,
		/// so 'S'. The result is "/", six letters and "+".
		/// </summary>
		internal string CreateSubsetTag()
		{
			byte[] t_bytes = new byte[16];
			using (RandomNumberGenerator t_gen = RandomNumberGenerator.Create())
			{
				t_gen.GetBytes(t_bytes);
			}
			return ("/" +
					char.ConvertFromUtf32(t_bytes[0]%26 + 65) +
					char.ConvertFromUtf32(t_bytes[1]%26 + 65) +
					char.ConvertFromUtf32(t_bytes[2]%26 + 65) +
					char.ConvertFromUtf32(t_bytes[3]%26 + 65) +
					char.ConvertFromUtf32(t_bytes[4]%26 + 65) +
					char.ConvertFromUtf32(t_bytes[5]%26 + 65) +
					"+");
		}

		/// <summary>
		/// Fills one width per character code 0 to 255 using default features; codes without a
		/// glyph take the space's width, or 0 if there is no space. CreateTrueTypeDictionary reads
		/// these widths, so this must run first.
		/// </summary>
		internal void BuildWidths()
		{
			PdfTrueTypeFontFeatures t_features = new PdfTrueTypeFontFeatures();

			_glyphWidths = new double[256];

			for (int i = 0; i < 256; i++)
			{
				int t_value = GetCharGlyphId((char)i, t_features);
				if (t_value != -1)
				{
					_glyphWidths[i] = GetGlyphWidth(t_value);
				}
				else
				{
					t_value = GetCharGlyphId(' ', t_features);
					_glyphWidths[i] = t_value != -1 ? GetGlyphWidth(t_value) : 0;
				}
			}
		}

		/// <summary>
		/// Metrics come from _os2 when present, else from _hhea with the ascender standing in for
		/// cap height and a line gap of 0. Values are scaled to 1000 units and truncated: an
		/// ascender of 1854 in a 2048 em gives 905.
		/// </summary>
		private PdfCosDictionaryContainer CreateTrueTypeDictionary(string fontName, string postScriptName)
		{
			short t_capHeight;
			short t_ascender;
			short t_descender;
			short t_linegap = 0;
			if (_os2 != null)
			{
				t_capHeight = _os2.HideDialog;
				t_ascender = _os2.STypoAscender;
				t_descender = _os2.STypoDescender;
				t_linegap = _os2.TypoLeading;
			}
			else
			{
				t_capHeight = _hhea.Ascender;
				t_ascender = _hhea.Ascender;
				t_descender = _hhea.Descender;
			}

			PdfCosDictionaryContainer t_fontDescriptor = new PdfCosDictionaryContainer();
			t_fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
			t_fontDescriptor[PdfNames.FontName] = new PdfCosName(fontName + postScriptName);
			t_fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber((double)(int)(t_capHeight * 1000.0 / _head.UnitsPerEm));
			int t_v = (int)(t_ascender * 1000.0 / _head.UnitsPerEm);
			// An ascent that scales to 0 is replaced by the scaled cap height.
			if (t_v == 0)
			{
				t_v = (int)(t_capHeight * 1000.0 / _head.UnitsPerEm);
			}
			t_fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(t_v);
			t_fontDescriptor[PdfNames.Descent] = new PdfCosNumber((double)(int)(t_descender * 1000.0 / _head.UnitsPerEm));
			t_fontDescriptor[PdfNames.Leading] = new PdfCosNumber((double)(int)(t_linegap * 1000.0 / _head.UnitsPerEm));
			// StemV is always written as 80.
			t_fontDescriptor[PdfNames.StemV] = new PdfCosNumber(80);
			if (_post != null)
			{
				t_fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(_post.BuildDisk);
			}
			else
			{
				t_fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(0);
			}

			double[] t_ds = new double[]{ _head.XMin * 1000.0 / _head.UnitsPerEm,
										  _head.YMin * 1000.0 / _head.UnitsPerEm,
										  _head.XMax * 1000.0 / _head.UnitsPerEm,
										  _head.YMax * 1000.0 / _head.UnitsPerEm};
			t_fontDescriptor[PdfNames.FontBBox] = new PdfCosArray(t_ds);
			t_fontDescriptor[PdfNames.Flags] = new PdfCosNumber(DescriptorFlags);
			t_fontDescriptor[PdfCustomNames.colorInitialized] = PdfCosVolatileNull.SelectCommand;

			//TTF Dictionary

			PdfCosDictionaryContainer t_pdfCosDictionary = new PdfCosDictionaryContainer() 
			{
				[PdfNames.Type] = PdfNames.Font,
				[PdfNames.Subtype] = PdfNames.TrueType
			};

			t_pdfCosDictionary[PdfNames.BaseFont] = new PdfCosName(fontName + postScriptName);
			// FirstChar 0 and LastChar 255 match the 256 entries BuildWidths fills.
			t_pdfCosDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
			t_pdfCosDictionary[PdfNames.FirstChar] = new PdfCosNumber(0);
			t_pdfCosDictionary[PdfNames.LastChar] = new PdfCosNumber(255);

			PdfCosArray widths = new PdfCosArray(_glyphWidths);
			t_pdfCosDictionary[PdfNames.Widths] = widths;
			t_pdfCosDictionary[PdfNames.FontDescriptor] = t_fontDescriptor;

			t_pdfCosDictionary[PdfCustomNames.colorInitialized] = new DialogDesigner(this);

			return t_pdfCosDictionary;

		}

		/// <summary>
		/// Builds a Type0 font with Identity-H encoding whose single CIDFontType2 descendant uses
		/// an Identity CID-to-glyph map; the descriptor is built as in CreateTrueTypeDictionary,
		/// and both font levels carry a DialogDesigner for this font.
		/// </summary>
		private PdfCosDictionaryContainer CreateType0Dictionary(string fontName, string postScriptName)
		{
			short t_capHeight;
			short t_ascender;
			short t_descender;
			short t_linegap = 0;
			if (_os2 != null)
			{
				t_capHeight = _os2.HideDialog;
				t_ascender = _os2.STypoAscender;
				t_descender = _os2.STypoDescender;
				t_linegap = _os2.TypoLeading;
			}
			else
			{
				t_capHeight = _hhea.Ascender;
				t_ascender = _hhea.Ascender;
				t_descender = _hhea.Descender;
			}

			PdfCosDictionaryContainer t_fontDescriptor = new PdfCosDictionaryContainer();
			t_fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
			t_fontDescriptor[PdfNames.FontName] = new PdfCosName(fontName + postScriptName);
			t_fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber((double)(int)(t_capHeight * 1000.0 / _head.UnitsPerEm));
			int t_v = (int)(t_ascender * 1000.0 / _head.UnitsPerEm);
			if (t_v == 0)
			{
				t_v = (int)(t_capHeight * 1000.0 / _head.UnitsPerEm);
			}
			t_fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(t_v);
			t_fontDescriptor[PdfNames.Descent] = new PdfCosNumber((int)(t_descender * 1000.0 / _head.UnitsPerEm));
			t_fontDescriptor[PdfNames.Leading] = new PdfCosNumber((int)(t_linegap * 1000.0 / _head.UnitsPerEm));
			t_fontDescriptor[PdfNames.StemV] = new PdfCosNumber(80);
			if (_post != null)
			{
				t_fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(_post.BuildDisk);
			}
			else
			{
				t_fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(0);
			}

			double[] t_ds = new double[] { _head.XMin * 1000.0 / _head.UnitsPerEm,
										  _head.YMin * 1000.0 / _head.UnitsPerEm,
										  _head.XMax * 1000.0 / _head.UnitsPerEm,
										  _head.YMax * 1000.0 / _head.UnitsPerEm};
			t_fontDescriptor[PdfNames.FontBBox] = new PdfCosArray(t_ds);
			t_fontDescriptor[PdfNames.Flags] = new PdfCosNumber(DescriptorFlags);
			t_fontDescriptor[PdfCustomNames.colorInitialized] = PdfCosVolatileNull.SelectCommand;

			PdfCosDictionary t_cidSystemInfo = new PdfCosDictionary();
			t_cidSystemInfo[PdfNames.Registry] = new PdfCosString("Adobe");
			t_cidSystemInfo[PdfNames.Ordering] = new PdfCosString("Identity");
			t_cidSystemInfo[PdfNames.Supplement] = new PdfCosNumber(0);

			//CIDFontType2 Dictionary

			PdfCosDictionaryContainer t_pdfDescendantCosDictionary = new PdfCosDictionaryContainer();
			t_pdfDescendantCosDictionary[PdfNames.Type] = PdfNames.Font;
			t_pdfDescendantCosDictionary[PdfNames.Subtype] = PdfNames.CIDFontType2;
			t_pdfDescendantCosDictionary[PdfNames.BaseFont] = new PdfCosName(fontName + postScriptName);
			t_pdfDescendantCosDictionary[PdfNames.CIDToGIDMap] = PdfNames.Identity;
			t_pdfDescendantCosDictionary[PdfNames.CIDSystemInfo] = t_cidSystemInfo;
			t_pdfDescendantCosDictionary[PdfNames.FontDescriptor] = t_fontDescriptor;
			// W is written as an empty array.
			t_pdfDescendantCosDictionary[PdfNames.W] = new PdfCosArray();

			t_pdfDescendantCosDictionary[PdfCustomNames.colorInitialized] = new DialogDesigner(this);

			//Type0 Dictionary
			PdfCosDictionaryContainer t_pdfCosDictionary = new PdfCosDictionaryContainer() 
			{
				[PdfNames.Type] = PdfNames.Font,
				[PdfNames.Subtype] = PdfNames.Type0
			};

			t_pdfCosDictionary[PdfNames.BaseFont] = new PdfCosName(fontName + postScriptName);
			t_pdfCosDictionary[PdfNames.Encoding] = PdfNames.IdentityH;
			PdfCosArray t_descendants = new PdfCosArray();
			t_descendants.Add(t_pdfDescendantCosDictionary);
			t_pdfCosDictionary[PdfNames.DescendantFonts] = t_descendants;

			t_pdfCosDictionary[PdfCustomNames.colorInitialized] = new DialogDesigner(this);

			return t_pdfCosDictionary;
		}

		/// <summary>
		/// PDF descriptor flags: 1 (FixedPitch) when _post.OrderAssistant is nonzero, 4 (Symbolic)
		/// when the cmap has a (3,0) subtable, else 32 (Nonsymbolic), 64 (Italic) for
		/// DisconnectAddin bit 2 and 262144 (ForceBold) for bit 1. A symbolic font with
		/// DisconnectAddin 2 gives 4 | 64 = 68.
		/// </summary>
		internal int DescriptorFlags
		{
			get
			{
				int t_result = 0;
				if (_post != null)
				{
					if (_post.OrderAssistant != 0)
						t_result |= 1;
				}
				bool t_isSymbolic = _cmap != null ? _cmap.ShowEmulator(3, 0) != null : false;
				t_result |= t_isSymbolic ? 4 : 32;
				if ((_head.DisconnectAddin & 2) != 0)
					t_result |= 64;

				if ((_head.DisconnectAddin & 1) != 0)
					t_result |= 262144;

				return t_result;
			}
		}
	}
}
