/*
 * Opens a font stream, keeps the parsed font, and answers metric, width, glyph-name and encoding
 * lookups from its tables. DisposeActivity checks a stream's leading version value.
 * AllocateDatabase then parses the font and, when no CFF table exists, copies head, hhea, OS/2,
 * maxp and post values into inherited fields. The font field stays null until AllocateDatabase
 * runs, and ReplaceDirectory and the width and name lookups read it directly, so AllocateDatabase
 * must run first.
 */
using System;
using IO = System.IO;
using MivaFen.Rendering.Core.Fonts;

using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Services;
using MivaFen.Rendering.Core;
using MivaFen.Core.Encodings;

namespace MivaFen.Render.Mono
{
	internal class FunctionManager : NetworkConverter
	{
		OtfFont font = null;

		internal FunctionManager()
		{
			this.syncObjectEnabled = ContextAttribute.idHeader;
		}

		internal OtfFont SearchDockingPane
		{
			get
			{
				return font;
			}
		}

		internal override OtfEncodingRecordTable[] ReplaceDirectory
		{
			get
			{
				// A font without a cmap table yields null rather than an empty array.
				if (font.CmapTable == null)
				{
					return null;
				}

				return this.font.CmapTable.EncodingRecords;
			}
		}

		/// <summary>
		/// Returns true only when the first uint read from the stream equals one of the six version
		/// values below; any other value gives false.
		/// </summary>
		internal static bool DisposeActivity(IO.Stream stream)
		{
			byte[] tag = new byte[8];

			uint version = PdfNumberReader.ReadUInt(stream, tag);

			if (version == 0x00010000 || version == 0x74727565)
			{
				return true;
			}

			if (version == 0x4f54544f || version == 0x74746366 || version == 0x74797031)
			{
				return true;
			}

			if (version == 0x00020000)
			{
				return true;
			}

			return false;
		}

		internal byte[] AllocateDatabase(IO.Stream stream, int fontIndex)
		{
			int[] requiredTables =
            { 
            	0x636D6170, // cmap
            	0x68656164, // head
            	0x68686561, // hhea
            	0x686D7478, // hmtx
            	0x6D617870, // maxp
            	0x4F532F32, // OS/2
            	0x6C6F6361, // loca
            	0x706F7374, // post
	            0x686D7478, // hmtx
	            0x676C7966, // glyf
	            0x43464620, // CFF
            };

			OtfStreamParser parser = new OtfStreamParser(stream, fontIndex, requiredTables);
			font = parser.LoadFont();

			// When a CFF table is present, its raw bytes are returned and LoadMetrics is skipped.
			// A null return therefore means the metric fields were filled instead.
			OtfCffTable cffTable = font.GetFontTable(0x43464620) as OtfCffTable;

			if (cffTable != null)
			{
				return cffTable.TableData;
			}

			LoadMetrics();

			return null;
		}

		/// <summary>
		/// Copies font-wide metrics into inherited fields and needs font set first. For example,
		/// hhea ascender 800, descender -200 and line gap 90 give ChangeMenuItem 1090.
		/// </summary>
		private void LoadMetrics()
		{
			this.SearchDatabase = font.MaxpTable.NumGlyphs;
			OtfHeadTable headTable = font.HeadTable;

			this.rootUrl = new BoundingBox((int)headTable.XMin, (int)headTable.YMin, (int)headTable.XMax, (int)headTable.YMax);
			this.lineHandle = (int)headTable.UnitsPerEm;

			OtfHheaTable hheaTable = font.HheaTable;

			this.windowToken = hheaTable.Ascender;
			this.generatorCollection = hheaTable.Descender;
			this.ChangeMenuItem = (short)(this.windowToken - this.generatorCollection + hheaTable.LineGap);

			OtfOS2Table os2Table = font.Os2Table;

			// OS/2 is consulted only when hhea gives zero for both ascender and descender. Typo
			// values are used if either is nonzero; otherwise win values are used, with the
			// descent negated to match the hhea sign. handlerInstance is set only on this path.
			if (this.windowToken == 0 && this.generatorCollection == 0 && os2Table != null)
			{
				if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
				{
					this.windowToken = os2Table.STypoAscender;
					this.generatorCollection = os2Table.STypoDescender;
					this.handlerInstance = (short)(this.windowToken - this.generatorCollection + os2Table.STypoLineGap);
				}
				else
				{
					this.windowToken = (short)os2Table.UsWinAscent;
					this.generatorCollection = (short)-os2Table.UsWinDescent;
					this.handlerInstance = (short)(this.windowToken - this.generatorCollection);
				}
			}

			this.versionList = (short)hheaTable.AdvanceWidthMax;
			this.nextLog = this.handlerInstance;

			OtfPostTable postTable = font.PostTable;

			if (postTable != null)
			{
				// Moves the underline position down by half the thickness: position -100 with
				// thickness 50 gives -125.
				this.userDataAvailable = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
				this.variableToken = (short)postTable.UnderlineThickness;
			}

			// Runs only after every metric field above has been assigned.
			this.RegisterReference();
		}

		protected override GlyphDefinition HideDialog(int code, double size, ExtensibleGraphicPath path)
		{
			DockingPaneSite glyph = new DockingPaneSite(this);

			// Code 0 becomes -1 only when CopyPartition lacks some WithinSet bit and
			// GenerateOptions is false; otherwise the code passes through unchanged.
			if ((this.UnregisterBitmap.CopyPartition & KeywordList.WithinSet) != KeywordList.WithinSet)
			{
				if (this.UnregisterBitmap.GenerateOptions == false)
				{
					if (code == 0)
					{
						code = -1;
					}
				}
			}
			return glyph.DisablePage(code, this.UnregisterBitmap.GenerateOptions, size, path);
		}

		internal override int QuoteBookmark(int glyphIndex)
		{
			// Returns -1 when there is no hmtx table or the index lies outside Widths; with 10
			// widths, index 10 gives -1.
			int width = -1;

			OtfHmtxTable hmtxTable = font.HmtxTable;

			if (hmtxTable != null)
			{
				if (glyphIndex >= 0 && glyphIndex < hmtxTable.Widths.Length)
				{
					width = hmtxTable.Widths[glyphIndex];
				}
			}

			return width;
		}

		internal override int ClearMenuItem(string glyphName)
		{
			// Falls back to glyph 0 when there is no post table or neither lookup finds the name.
			int glyphIndex = 0;

			if (this.font.PostTable != null)
			{
				glyphIndex = Array.IndexOf<string>(this.font.PostTable.GlyphNames, glyphName);

				if (glyphIndex == -1)
				{
					glyphIndex = 0;

					// A name missing from the post table is mapped to a character code and then to
					// a glyph through SelectFunction; the ushort cast keeps the result within 0 to
					// 65535.
					int charCode = PdfAdobeGlyphList.LookupGlyphCode(glyphName);

					if (charCode != 0)
					{
						glyphIndex = (ushort)SelectFunction(charCode);
					}
				}
			}

			return glyphIndex;
		}
	}
}
