/*
 * Loads an OpenType or TrueType font from a stream and serves it to the ControlConverter base.
 * BuildNode parses the listed tables into otfFont. When a CFF table is present it hands back that
 * table's raw bytes; otherwise it fills the inherited metric fields. The other members answer
 * lookups from the loaded font (cmap encodings, advance widths, glyph indices by name) and pass
 * outline building to MenuItemDictionary. BuildNode must run first, since every one of them reads
 * otfFont and it is null until then.
 */
using System;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Services;
using MivaFen.Graphics;
using MivaFen.Core.Encodings;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class AssemblyService : ControlConverter
	{
		OtfFont otfFont;

		internal AssemblyService()
		{
			nextCaption = MethodCollection.previousFilter;
		}

		internal OtfFont RemovePackage
		{
			get { return otfFont; }
		}

		/// <summary>
		/// Null when the font has no cmap table, so callers must handle a missing encoding list.
		/// </summary>
		internal override OtfEncodingRecordTable[] SortStore
		{
			get
			{
				if (otfFont.CmapTable == null)
				{
					return null;
				}

				return otfFont.CmapTable.EncodingRecords;
			}
		}

		internal static bool HideDeployment(System.IO.Stream stream)
		{
			// Only the value at the stream's current position is tested: any of the six accepted
			// signatures gives true, anything else false.
			long signature = PdfNumberReader.ReadUInt(stream, new byte[8]);

			if (signature == 0x00010000 || signature == 0x74746366 || signature == 0x4F54544F || signature == 0x74727565
				|| signature == 0x74797031 || signature == 0x00020000)
			{
				return true;
			}

			return false;
		}

		internal byte[] BuildNode(System.IO.Stream stream, int fontIndex)
		{
			// Table tags passed to the parser; the last one is the same tag used below to fetch
			// the CFF table.
			int[] tables = { 0x636D6170, 0x68656164, 0x68686561, 0x686D7478, 0x6D617870,
							0x4F532F32, 0x6C6F6361, 0x706F7374, 0x686D7478, 0x676C7966, 0x43464620};

			OtfStreamParser parser = new OtfStreamParser(stream, fontIndex, tables);
			otfFont = parser.LoadFont();

			OtfCffTable cffTable = otfFont.GetFontTable(0x43464620) as OtfCffTable;

			// A CFF-flavoured font returns its raw table bytes and skips metric setup. A null
			// result means the metrics were loaded instead, or skipped when head, hhea or maxp is
			// missing.
			if (cffTable != null)
			{
				return cffTable.TableData;
			}

			if (otfFont.HeadTable != null && otfFont.HheaTable != null && otfFont.MaxpTable != null)
			{
				LoadMetrics();
			}

			return null;
		}

		/// <summary>
		/// Copies glyph count, bounding box, units per em, vertical metrics and underline data into
		/// the inherited fields, then calls FreeAction once all of them are set.
		/// </summary>
		private void LoadMetrics()
		{
			ExtractConnection = otfFont.MaxpTable.NumGlyphs;

			OtfHeadTable head = otfFont.HeadTable;
			colorDisposed = new BoundingBox((int)head.XMin, (int)head.YMin, (int)head.XMax, (int)head.YMax);
			pathID = head.UnitsPerEm;

			OtfHheaTable hhea = otfFont.HheaTable;
			colorHeader = hhea.Ascender;
			caption = hhea.Descender;
			// Line height is ascender minus descender plus gap: ascender 1900, descender -500 and
			// gap 0 give 2400.
			FindPlugin = (short)(colorHeader - caption + hhea.LineGap);

			OtfOS2Table os2 = otfFont.Os2Table;

			// When hhea gives zero for both ascender and descender, OS/2 supplies them. The typo
			// values are used if either is non-zero; otherwise the Windows values are used, with
			// the descent negated so it lies below the baseline as hhea's does. Only this branch
			// assigns variableHandle here, which valuesEnabled then copies.
			if (colorHeader == 0 && caption == 0 && os2 != null)
			{
				if (os2.STypoAscender != 0 || os2.STypoDescender != 0)
				{
					colorHeader = os2.STypoAscender;
					caption = os2.STypoDescender;
					variableHandle = (short)(colorHeader - caption + os2.STypoLineGap);
				}
				else
				{
					colorHeader = (short)os2.UsWinAscent;
					caption = (short)(-os2.UsWinDescent);
					variableHandle = (short)(colorHeader - caption);
				}
			}

			captionToken = (short)hhea.AdvanceWidthMax;
			valuesEnabled = variableHandle;

			OtfPostTable post = otfFont.PostTable;

			if (post != null)
			{
				// The stored value is the position moved down by half the thickness: position -100
				// and thickness 50 give -125.
				lastNode = (short)(post.UnderlinePosition - post.UnderlineThickness / 2);
				outputMap = post.UnderlineThickness;
			}

			FreeAction();
		}

		protected override GlyphDefinition ResolveClient(int glyphIndex, double size, ExtensibleGraphicPath path)
		{
			MenuItemDictionary parser = new MenuItemDictionary(this);

			// Unless bit value 4 of UpdatePath is set, glyph 0 becomes -1 when PrintForm is false,
			// an index outside any glyph array.
			if ((InsertToolbar.UpdatePath & 4) != 4)
			{
				if (glyphIndex == 0)
				{
					if (!InsertToolbar.PrintForm)
					{
						glyphIndex = -1;
					}
				}
			}

			return parser.IncreaseTreeNode(glyphIndex, InsertToolbar.PrintForm, size, path);
		}

		/// <summary>
		/// Advance width from hmtx for the glyph, or -1 when the table is missing or the index
		/// falls outside its widths array.
		/// </summary>
		internal override int PublishOptions(int glyphIndex)
		{
			int width = -1;

			OtfHmtxTable hmtx = otfFont.HmtxTable;

			if (hmtx != null)
			{
				if (glyphIndex >= 0)
				{
					if (glyphIndex < hmtx.Widths.Length)
					{
						width = hmtx.Widths[glyphIndex];
					}
				}
			}

			return width;
		}

		/// <summary>
		/// The name is first matched exactly against the post glyph names. Failing that, its code
		/// from the Adobe glyph list is mapped through ReplaceControl. The result is 0 when there
		/// is no post table or neither lookup finds the name.
		/// </summary>
		internal override int InsertProject(string glyphName)
		{
			int glyphIndex = 0;

			MivaFen.Graphics.Fonts.Otf.OtfPostTable post = otfFont.PostTable;

			if (post != null)
			{
				glyphIndex = Array.IndexOf<string>(post.GlyphNames, glyphName);

				if (glyphIndex == -1)
				{
					glyphIndex = 0;

					int code = PdfAdobeGlyphList.LookupGlyphCode(glyphName);

					if (code != 0)
					{
						glyphIndex = (ushort)ReplaceControl(code);
					}
				}
			}

			return glyphIndex;
		}
	}
}
