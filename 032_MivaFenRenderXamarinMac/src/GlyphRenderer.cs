/*
 * Wraps a parsed OpenType or TrueType font as a rendering context for the Mac renderer.
 * LoadFontFile parses the stream and, for fonts without CFF outlines, copies metrics from the font
 * tables into the inherited fields before SetMetrics runs. The glyph lookups then use the loaded
 * font: advance widths come from hmtx, glyph names from post, and cmap records are exposed to the
 * base class. The Font property and every lookup need LoadFontFile to have run first.
 */
using System;
using System.IO;
using CoreGraphics;
using System.Drawing;
using Foundation;
using AppKit;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Core.Encodings;
using MivaFen.Services;
using MivaFen.Rendering;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Csp;


namespace MivaFen.Render.Xamarin.Mac
{
	internal class GlyphRenderer : RenderingContext
	{
		OtfFont m_OtfFont;

		internal GlyphRenderer()
		{
			m_RenderingDriver = RenderingDriver.SystemDrawing;
		}

		internal OtfFont Font
		{
			get
			{
				return m_OtfFont;
			}
		}

		internal override OtfEncodingRecordTable[] CmapTables
		{
			get
			{
				// A font without a cmap table yields null rather than an empty array.
				if (m_OtfFont.CmapTable == null)
					return null;

				return m_OtfFont.CmapTable.EncodingRecords;
			}
		}

		internal static bool IsSupportedFontType(Stream fontStream)
		{
			// Reads an unsigned value from the stream and accepts only the six listed signature
			// values.
			long value = PdfNumberReader.ReadUInt(fontStream, new byte[8]);
			if (value == 0x10000 || value == 0x74727565 || value == 0x4F54544F || value == 0x74746366 || value == 0x74797031 || value == 0x20000)
				return true;

			return false;
		}

		internal byte[] LoadFontFile(Stream fontStream, int offSet)
		{
			int[] tagMapping = new int[]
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

			OtfStreamParser otfFontParser = new OtfStreamParser(fontStream, offSet, tagMapping);
			m_OtfFont = otfFontParser.LoadFont();

			OtfCffTable cffTable = m_OtfFont.GetFontTable(0x43464620) as OtfCffTable;
			// A font with CFF outlines returns its raw table data and skips the metric setup
			// below; otherwise the metrics are filled in and null is returned.
			if (cffTable != null)
				return cffTable.TableData;

			ReadLocationFormat();
			return null;
		}

		void ReadLocationFormat()
		{
			m_Fields = m_OtfFont.MaxpTable.NumGlyphs;
			OtfHeadTable headTable = m_OtfFont.HeadTable;
			m_BBox = new BoundingBox(headTable.XMin, headTable.YMin, headTable.XMax, headTable.YMax);
			m_UnitsPerEm = headTable.UnitsPerEm;

			OtfHheaTable hheaTable = m_OtfFont.HheaTable;
			m_TypoAscender = hheaTable.Ascender;
			m_TypoDescender = hheaTable.Descender;
			// Line height is ascender minus descender plus gap, so 800, -200 and 90 give 1090.
			m_TypoLineHeight = (short)(m_TypoAscender - m_TypoDescender + hheaTable.LineGap);

			OtfOS2Table os2Table = m_OtfFont.Os2Table;
			// Only when hhea gives zero for both ascender and descender does the OS/2 table supply
			// them, with the typo values tried before the win values.
			if (m_TypoAscender == 0 && m_TypoDescender == 0)
			{
				if (os2Table != null)
				{
					if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
					{
						m_TypoAscender = os2Table.STypoAscender;
						m_TypoDescender = os2Table.STypoDescender;
						m_TypoLineHeight = (short)(m_TypoAscender - m_TypoDescender + os2Table.STypoLineGap);
					}
					else
					{
						m_TypoAscender = (short)os2Table.UsWinAscent;
						// The win descent is stored as a positive number, so it is negated to
						// match the sign of the hhea descender.
						m_TypoDescender = (short)-os2Table.UsWinDescent;
						m_TypoLineHeight = (short)(m_TypoAscender - m_TypoDescender);
					}
				}
			}

			m_MaxAdvanceWidth = (short)hheaTable.AdvanceWidthMax;
			m_WinAnsiLineHeight = m_TypoLineHeight;

			OtfPostTable postTable = m_OtfFont.PostTable;
			if (postTable != null)
			{
				// Moves the underline down by half its thickness, so a position of -100 with a
				// thickness of 50 becomes -125.
				m_UnderlinePosition = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
				m_UnderlineThickness = postTable.UnderlineThickness;
			}

			// Runs last, so every field above is already set when it reads them.
			SetMetrics();
		}

		protected override GlyphDefinition GetGlyphDefinition(int characterCode, double size, ExtensibleGraphicPath parentPath)
		{
			TrueTypeFontGlyphDefinition gd = new TrueTypeFontGlyphDefinition(this);

			if ((TextState.RenderingMode & TextRenderingMode.AntiAliasFill) != TextRenderingMode.AntiAliasFill)
			{
				// A character code of 0 becomes -1 only when anti-aliased fill is off in both the
				// rendering mode and the text state.
				if (characterCode == 0)
				{
					if (!TextState.IsAntiAliasFill)
						characterCode = -1;
				}
			}

			return gd.GetGlyphDefinition(characterCode, TextState.IsAntiAliasFill, size, parentPath);
		}

		internal override int GetAdvanceWidth(int glyphIndex)
		{
			// Stays -1 when there is no hmtx table or the index falls outside its widths array.
			int result = -1;
			OtfHmtxTable hmtxTable = m_OtfFont.HmtxTable;
			if (hmtxTable != null)
			{
				if (glyphIndex >= 0)
				{
					if (glyphIndex < hmtxTable.Widths.Length)
						result = hmtxTable.Widths[(int)glyphIndex];
				}
			}

			return result;
		}

		internal override int GetGlyphIndex(string glyphName)
		{
			int result = 0;
			if (m_OtfFont.PostTable != null)
			{
				// Searches the post table's glyph names first. When the name is missing, the glyph
				// list maps it to a code point, which is then looked up by code. A name found
				// nowhere, or a font with no post table, gives 0.
				result = Array.IndexOf(m_OtfFont.PostTable.GlyphNames, glyphName);
				if (result == -1)
				{
					result = 0;
					int unicode = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
					if (unicode != 0)
						result = (ushort)GetGlyphIndex(unicode);
				}
			}
			return result;
		}
	}
}
