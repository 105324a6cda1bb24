/*
 * Wraps a font loaded from a stream as a BitmapInfo font source. OrderDatabase checks the stream's
 * leading value against accepted signatures. AddNetwork then parses the font into the font field,
 * which every other member reads, so it must run first. If a CFF table is found, its raw bytes are
 * returned to the caller. Otherwise metrics are copied from the head, hhea, OS/2 and post tables
 * into inherited fields. Widths come from hmtx, and glyph names resolve through post names and
 * then the Adobe glyph list.
 */
using System;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Mono
{
	internal class WindowLayout : BitmapInfo
	{
		private OtfFont font;

		internal WindowLayout()
		{
			managerToken = DockingPaneType.dataEnabled;
		}

		internal OtfFont NavigateFile
		{
			get
			{
				return font;
			}
		}

		internal override OtfEncodingRecordTable[] CloseNode
		{
			get
			{
				if (font.CmapTable == null)
				{
					return null;
				}
				return font.CmapTable.EncodingRecords;
			}
		}

		internal static bool OrderDatabase(Stream stream)
		{
			long num = PdfNumberReader.ReadUInt(stream, new byte[8]);
			if (num != 65536 && num != 1953784678 && num != 1330926671 && num != 1953658213 && num != 1954115633 && num != 131072)
			{
				return false;
			}
			return true;
		}

		internal byte[] AddNetwork(Stream stream, int fontIndex)
		{
			int[] array = new int[11]
			{
				1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214,
				1128678944
			};
			OtfStreamParser otfStreamParser = new OtfStreamParser(stream, fontIndex, array);
			font = otfStreamParser.LoadFont();
			// When this table is missing, the CFF data path is skipped and metrics are read here
			// instead.
			OtfCffTable otfCffTable = font.GetFontTable(1128678944) as OtfCffTable;
			if (otfCffTable != null)
			{
				return otfCffTable.TableData;
			}
			ReadMetrics();
			return null;
		}

		private void ReadMetrics()
		{
			ResolveEditor = font.MaxpTable.NumGlyphs;
			OtfHeadTable headTable = font.HeadTable;
			manager = new BoundingBox(headTable.XMin, headTable.YMin, headTable.XMax, headTable.YMax);
			messageID = headTable.UnitsPerEm;
			OtfHheaTable hheaTable = font.HheaTable;
			lastReason = hheaTable.Ascender;
			activeSession = hheaTable.Descender;
			// The descender is negative, so subtracting it adds its size: 800 - (-200) + 90 gives
			// 1090.
			UncheckTeltanex = (short)(lastReason - activeSession + hheaTable.LineGap);
			OtfOS2Table os2Table = font.Os2Table;
			// The OS/2 values are used only when hhea gives both ascent and descent as zero.
			if (lastReason == 0 && activeSession == 0 && os2Table != null)
			{
				if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
				{
					lastReason = os2Table.STypoAscender;
					activeSession = os2Table.STypoDescender;
					keywordsInstance = (short)(lastReason - activeSession + os2Table.STypoLineGap);
				}
				else
				{
					lastReason = (short)os2Table.UsWinAscent;
					// The OS/2 win descent is stored as positive, so it is negated to match the
					// hhea sign.
					activeSession = (short)(-os2Table.UsWinDescent);
					keywordsInstance = (short)(lastReason - activeSession);
				}
			}
			versionEnabled = (short)hheaTable.AdvanceWidthMax;
			lineCount = keywordsInstance;
			OtfPostTable postTable = font.PostTable;
			if (postTable != null)
			{
				// This moves the position down by half the thickness: -100 and 50 give -125.
				valuesEnabled = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
				activeFilter = postTable.UnderlineThickness;
			}
			ToggleMethod();
		}

		protected override GlyphDefinition RebuildWindow(int glyphIndex, double size, ExtensibleGraphicPath path)
		{
			NodeManager nodeManager = new NodeManager(this);
			// Glyph 0 becomes -1 unless bit 4 of SelectMenu is set or BuildDomain is true.
			if ((ConnectDomain.SelectMenu & 4) != 4 && glyphIndex == 0 && !ConnectDomain.BuildDomain)
			{
				glyphIndex = -1;
			}
			return nodeManager.SavePage(glyphIndex, ConnectDomain.BuildDomain, size, path);
		}

		internal override int SaveMemory(int glyphIndex)
		{
			int result = -1;
			OtfHmtxTable hmtxTable = font.HmtxTable;
			// Returns -1 when there is no hmtx table or the index is out of range.
			if (hmtxTable != null && glyphIndex >= 0 && glyphIndex < hmtxTable.Widths.Length)
			{
				result = hmtxTable.Widths[glyphIndex];
			}
			return result;
		}

		internal override int CloseDeployment(string glyphName)
		{
			int num = 0;
			// Without a post table, every name maps to glyph 0.
			if (font.PostTable != null)
			{
				num = Array.IndexOf(font.PostTable.GlyphNames, glyphName);
				if (num == -1)
				{
					num = 0;
					int num2 = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
					if (num2 != 0)
					{
						num = (ushort)ClonePane(num2);
					}
				}
			}
			return num;
		}
	}
}
