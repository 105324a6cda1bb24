/*
 * Loads an OpenType font from a stream and supplies its data to the AddinConverter base.
 * ExtractPlugin checks the stream's leading number first. JoinEditor then parses the font. If a
 * CFF table exists, JoinEditor returns its raw bytes; otherwise it copies head, hhea, maxp, OS/2
 * and post metrics into inherited fields. The width, glyph-name and encoding members all read the
 * font that JoinEditor stores, so it must run first.
 */
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core.Fonts.Cff;
using MivaFen.Services;
using System;
using System.IO;

namespace MivaFen.Render.Uwp
{
	internal class ToolboxManager : AddinConverter
	{
		private OtfFont font;

		internal ToolboxManager()
		{
			outputInstance = AspectScope.captionPosition;
		}

		internal OtfFont UpdateOptions
		{
			get
			{
				return font;
			}
		}

		internal override OtfEncodingRecordTable[] OpenMenu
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

		internal static bool ExtractPlugin(Stream stream)
		{
			// Exactly six values of the leading unsigned number are accepted; any other value
			// returns false.
			long result = PdfNumberReader.ReadUInt(stream, new byte[8]);
			bool result2;
			if (result != 65536L && result != 1953784678L && result != 1330926671L && result != 1953658213L && result != 1954115633L)
			{
				result2 = (result == 131072L);
			}
			else
			{
				result2 = true;
			}
			return result2;
		}

		internal byte[] JoinEditor(Stream stream, int offset)
		{
			int[] trustedTable = new int[]
			{
				1668112752,
				1751474532,
				1751672161,
				1752003704,
				1835104368,
				1330851634,
				1819239265,
				1886352244,
				1752003704,
				1735162214,
				1128678944
			};
			// The last tag in this list is the one requested below and cast to the CFF table type.
			OtfStreamParser parser = new OtfStreamParser(stream, offset, trustedTable);
			font = parser.LoadFont();
			OtfCffTable cffTable = font.GetFontTable(1128678944) as OtfCffTable;
			if (cffTable != null)
			{
				return cffTable.TableData;
			}
			// Metrics are copied only when head, hhea and maxp all exist, and the method returns
			// null in both cases.
			if (font.HeadTable != null && font.HheaTable != null && font.MaxpTable != null)
			{
				DisableCondition();
			}
			return null;
		}

		private void DisableCondition()
		{
			ClearActivator = font.MaxpTable.NumGlyphs;
			OtfHeadTable headTable = font.HeadTable;
			firstData = new BoundingBox((int)headTable.XMin, (int)headTable.YMin, (int)headTable.XMax, (int)headTable.YMax);
			wrapperToken = headTable.UnitsPerEm;
			OtfHheaTable hheaTable = font.HheaTable;
			activeMessage = hheaTable.Ascender;
			optionsEnabled = hheaTable.Descender;
			// Line height is ascender minus descender plus line gap; for example, 800, -200 and 90
			// give 1090.
			FreeAspect = (short)(activeMessage - optionsEnabled + hheaTable.LineGap);
			OtfOS2Table os2Table = font.Os2Table;
			// When hhea gives a zero ascender and descender, the OS/2 typo values are used if
			// either is nonzero, and otherwise the win ascent and the negated win descent;
			// categoryID is set only in these two fallbacks.
			if (activeMessage == 0 && optionsEnabled == 0 && os2Table != null && (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0))
			{
				activeMessage = os2Table.STypoAscender;
				optionsEnabled = os2Table.STypoDescender;
				categoryID = (short)(activeMessage - optionsEnabled + os2Table.STypoLineGap);
			}
			else if (activeMessage == 0 && optionsEnabled == 0 && (os2Table != null && (os2Table.STypoAscender == 0 || os2Table.STypoDescender == 0)))
			{
				activeMessage = (short)os2Table.UsWinAscent;
				optionsEnabled = (short)(-os2Table.UsWinDescent);
				categoryID = (short)(activeMessage - optionsEnabled);
			}
			valuesInitialized = (short)hheaTable.AdvanceWidthMax;
			timer = categoryID;
			OtfPostTable postTable = font.PostTable;
			if (postTable != null)
			{
				// This uses integer division, so a position of -100 and a thickness of 50 give
				// -125.
				childFont = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
				lastWrapper = postTable.UnderlineThickness;
			}
			FindDomain();
		}

		protected override GlyphDefinition OpenDrive(int glyphIndex, double size, ExtensibleGraphicPath path)
		{
			DatabaseInfo databaseInfo = new DatabaseInfo(this);
			// Glyph 0 becomes -1 unless bit value 4 of OpenDockingPane is set or FreeProcess is
			// true.
			if ((CloseBitmap.OpenDockingPane & 4) != 4 && glyphIndex == 0 && !CloseBitmap.FreeProcess)
			{
				glyphIndex = -1;
			}
			return databaseInfo.BuildStub(glyphIndex, CloseBitmap.FreeProcess, size, path);
		}

		internal override int BuildConnection(int glyphIndex)
		{
			// The result stays -1 when there is no hmtx table or the index falls outside its
			// widths array.
			int result = -1;
			OtfHmtxTable hmtxTable = font.HmtxTable;
			if (hmtxTable != null && glyphIndex >= 0 && glyphIndex < hmtxTable.Widths.Length)
			{
				result = hmtxTable.Widths[glyphIndex];
			}
			return result;
		}

		internal override int CheckPartition(string glyphName)
		{
			int num = 0;
			if (font.PostTable != null)
			{
				num = Array.IndexOf<string>(font.PostTable.GlyphNames, glyphName);
				if (num == -1)
				{
					num = 0;
					int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
					if (glyphCode != 0)
					{
						// The ushort cast keeps only the low 16 bits, so -1 becomes 65535; a name
						// found nowhere, or a font without a post table, yields 0.
						num = (int)((ushort)ClearOutline(glyphCode));
					}
				}
			}
			return num;
		}
	}
}
