/*
 * Parses an OpenType or TrueType font stream and exposes its tables and metrics to the MenuScope
 * base class. ChangeToolbox checks a stream's leading signature. DeletePackage must be called
 * before the other instance members, since it is the only code that sets the loaded font they
 * read. After loading, the code either hands back raw CFF table bytes or fills the base class's
 * metric fields from the head, hhea, maxp, OS/2 and post tables. Glyph widths, names and cmap
 * encoding records are then answered from the same loaded font.
 */
using System;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class TextFileConverter : MenuScope
	{
		private OtfFont _font;

		internal TextFileConverter()
		{
			dataToken = BuilderProvider.uriCollection;
		}

		internal OtfFont LoadMethod { get { return _font; } }

		/// <summary>
		/// Returns null when the font has no cmap table.
		/// </summary>
		internal override OtfEncodingRecordTable[] ExitControl
		{
			get
			{
				OtfEncodingRecordTable[] encodingRecords = null;

				if (_font.CmapTable != null)
					encodingRecords = _font.CmapTable.EncodingRecords;

				return encodingRecords;
			}
		}

		/// <summary>
		/// Accepts the stream only if the value read from its start equals one of six fixed
		/// signatures.
		/// </summary>
		internal static bool ChangeToolbox(Stream uriCollection)
		{
			var buffer = new byte[8];
			var sign = PdfNumberReader.ReadUInt(uriCollection, buffer);
			bool res = sign == 0x00010000 || sign == 0x74746366 || sign == 0x4F54544F || sign == 0x74727565 || sign == 0x74797031 || sign == 0x00020000;
			return res;
		}

		/// <summary>
		/// Returns the CFF table bytes when the font has one, skipping metric setup. Otherwise
		/// metrics are computed only if head, hhea and maxp are all present, and null is returned.
		/// </summary>
		internal byte[] DeletePackage(Stream uriCollection, int containerCache)
		{
			var neededTables = new int[]
			                   {
				                   (int) OtfTableTag.Cmap,
				                   (int) OtfTableTag.Head,
				                   (int) OtfTableTag.Hhea,
				                   (int) OtfTableTag.Hmtx,
				                   (int) OtfTableTag.Maxp,
				                   (int) OtfTableTag.Os2,
				                   (int) OtfTableTag.Loca,
				                   (int) OtfTableTag.Post,
				                   (int) OtfTableTag.Hmtx,
				                   (int) OtfTableTag.Glyf,
				                   (int) OtfTableTag.Cff
			                   };

			OtfStreamParser parser = new OtfStreamParser(uriCollection, containerCache, neededTables);
			_font = parser.LoadFont();

			// if font is CFF return font data
			OtfCffTable cffTable = _font.GetFontTable((int)OtfTableTag.Cff) as OtfCffTable;

			if (cffTable != null)
				return cffTable.TableData;

			// calculate font metrics
			if (_font.HeadTable != null && _font.HheaTable != null && _font.MaxpTable != null)
				InitFontMetrics();

			return null;
		}

		private void InitFontMetrics()
		{
			FindStream = _font.MaxpTable.NumGlyphs;
			OtfHeadTable headTable = _font.HeadTable;
			rootId = new BoundingBox(headTable.XMin, headTable.YMin, headTable.XMax, headTable.YMax);
			optionsHeader = headTable.UnitsPerEm;

			OtfHheaTable metricTable = _font.HheaTable;
			messageSet = metricTable.Ascender;
			activeId = metricTable.Descender;
			ClearComponent = (short)(messageSet - activeId + metricTable.LineGap);

			OtfOS2Table os2Table = _font.Os2Table;

			// When hhea gives a zero ascender and descender, the OS/2 typographic values are used
			// if either is nonzero. Otherwise the Windows values are used, with the descent
			// negated: UsWinAscent 900 and UsWinDescent 200 give 900, -200 and a line height of
			// 1100.
			if (messageSet == 0 && activeId == 0)
			{
				if (os2Table != null)
				{
					if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
					{
						messageSet = os2Table.STypoAscender;
						activeId = os2Table.STypoDescender;
						wrapper = (short)(messageSet - activeId + os2Table.STypoLineGap);
					}
					else
					{
						messageSet = (short)os2Table.UsWinAscent;
						activeId = (short)-os2Table.UsWinDescent;
						wrapper = (short)(messageSet - activeId);
					}
				}
			}

			userDataCount = (short)metricTable.AdvanceWidthMax;
			parentValues = wrapper;

			OtfPostTable postTable = _font.PostTable;

			if (postTable != null)
			{
				// Integer division halves the thickness, so position -100 with thickness 50 gives
				// -125.
				categoryCount = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
				timerHeader = postTable.UnderlineThickness; 
			}

			ToggleFunction();
		}

		protected override GlyphDefinition DisableSolution(int uriCollection, double containerCache, ExtensibleGraphicPath filterInitialized)
		{
			EmulatorStack context = new EmulatorStack(this);

			// Unless the flag value 4 is set, glyph 0 is turned into -1 when IncreaseFunction is
			// false.
			if ((RemoveVector.DisposeStub & 4) != 4)
			{
				if (uriCollection == 0)
				{
					if (!RemoveVector.IncreaseFunction)
						uriCollection = -1;
				}
			}

			return context.SavePartition(uriCollection, RemoveVector.IncreaseFunction, containerCache, filterInitialized);
		}

		internal override int BuildIcon(int uriCollection)
		{
			// Gives -1 for a negative index, an index past the hmtx widths, or a missing hmtx
			// table.
			int glyphWidth = -1;
			OtfHmtxTable glyphMetrics = _font.HmtxTable;

			if ((object)glyphMetrics != null && uriCollection >= 0)
			{
				if (uriCollection < glyphMetrics.Widths.Length)
					glyphWidth = glyphMetrics.Widths[uriCollection];
			}

			return glyphWidth;
		}

		internal override int AllocateLine(string uriCollection)
		{
			var glyphId = 0;

			if (_font.PostTable != null)
			{
				// Looks the name up in the post table's glyph names first. If it is absent, the
				// name is mapped to a code through the Adobe glyph list and then to a glyph. The
				// result is 0 when nothing matches or the font has no post table.
				glyphId = Array.IndexOf(_font.PostTable.GlyphNames, uriCollection);

				if (glyphId == -1)
				{
					glyphId = 0;
					int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(uriCollection);

					if (glyphCode != 0)
					{
						glyphId = (ushort)EnableContext(glyphCode);
					}
				}
			}

			return glyphId;
		}
	}
}
