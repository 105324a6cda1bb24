using MivaFen.Core.Encodings;
using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfParser
	{
		protected int[] tableTags;
		protected Stream otfStream;
		protected OtfFont otfFont;

		protected OtfParser(params int[] tableTags)
		{
			this.tableTags = tableTags;
			this.otfFont = new OtfFont();
		}

		/// <summary>
		/// The default set read when no tags are given. The order matters: Head must come before
		/// Hhea, and Maxp before Loca and Post, because those cases read the earlier tables.
		/// </summary>
		internal static int[] AllTableTags = new int[] {
				OtfTableTag.Cmap,
				OtfTableTag.Head,
				OtfTableTag.Hhea,
				OtfTableTag.Maxp,
				OtfTableTag.Os2,
				OtfTableTag.Loca,
				OtfTableTag.Post,
				OtfTableTag.Hmtx,
				OtfTableTag.Name,
				OtfTableTag.Glyf,
				OtfTableTag.Cff,
				OtfTableTag.Cvt,
				OtfTableTag.Fpgm,
				OtfTableTag.Prep
			};

		internal virtual void InitFontParser(PdfTrueTypeFontFeatures pdfFontFeatures)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfFont LoadFont()
		{
			return LoadFont(new PdfTrueTypeFontFeatures(), false);
		}

		internal OtfFont LoadFont(PdfTrueTypeFontFeatures pdfFontFeatures, Boolean skipFontParsing)
		{
			InitFontParser(pdfFontFeatures);

			otfFont.Features = pdfFontFeatures;


			return otfFont;
		}

		protected virtual uint PrepareOtfTableRead(int tableTag)
		{
			return 0;
		}

		protected virtual bool IsOtfTableAvailable(int tableTag)
		{
			return false;
		}

		/// <summary>
		/// Each table is loaded in the order of tableTags, not file order. Tags missing from the
		/// font are skipped.
		/// </summary>
		internal void ReadAllTables(PdfTrueTypeFontFeatures pdfFontFeatures)
		{
			// Read the Table Directory ('tableTags' contains tags to be read/parsed)

			uint tableLength;

			for (int i = 0; i < tableTags.Length; i++)
			{
				if (IsOtfTableAvailable(tableTags[i]) == false)
					continue;

				tableLength = PrepareOtfTableRead(tableTags[i]);

				// The start offset is kept so the raw bytes can be copied again after the typed
				// parser has moved the stream.
				long tableOffset = otfStream.Position;

				OtfTable table = null;

				switch (tableTags[i])
				{
					case OtfTableTag.Avar:
						table = OtfTable.Load(otfStream, tableLength);
						break;

					case OtfTableTag.Cff:
						table = OtfCffTable.Read(otfStream, tableLength);
						break;

					case OtfTableTag.Cvt:
						table = OtfTable.Load(otfStream, tableLength);
						break;

					case OtfTableTag.Cbdt:
						table = OtfTable.Load(otfStream, tableLength);
						break;

					case OtfTableTag.Cblc:
						table = OtfTable.Load(otfStream, tableLength);
						break;

					case OtfTableTag.Cmap:
						table = OtfCmapTable.Read(otfStream, tableLength);
						otfFont.CmapTable = table as OtfCmapTable;
						break;

					case OtfTableTag.Colr:
						table = OtfTable.Load(otfStream, tableLength);
						break;

					case OtfTableTag.Cpal:
						table = OtfTable.Load(otfStream, tableLength);
						break;

					case OtfTableTag.Dsig:
						table = OtfTable.Load(otfStream, tableLength);
						break;

					case OtfTableTag.Fpgm:
						table = OtfTable.Load(otfStream, tableLength);
						break;

					case OtfTableTag.Glyf:
						table = OtfGlyfTable.Read(otfStream, tableLength);
						break;

					case OtfTableTag.Gdef:
						table = OtfTable.Load(otfStream, tableLength);
						break;

					case OtfTableTag.Gsub:
						table = OtfTable.Load(otfStream, tableLength);
						break;

					case OtfTableTag.Gpos:
						table = OtfTable.Load(otfStream, tableLength);
						break;

					case OtfTableTag.Head:
						table = OtfHeadTable.Read(otfStream, tableLength);
						otfFont.HeadTable = table as OtfHeadTable;
						break;

					case OtfTableTag.Hhea:
						// Hhea, Hmtx, Kern, Loca and OS/2 read HeadTable, and Loca and Post read
						// Maxp. A font or tag order without these tables loaded first throws here.
						table = OtfHheaTable.Read(otfStream, tableLength, otfFont.HeadTable.UnitsPerEm);
						otfFont.HheaTable = table as OtfHheaTable;
						break;

					case OtfTableTag.Hmtx:
						OtfHheaTable hheaTable = otfFont.GetFontTable(OtfTableTag.Hhea) as OtfHheaTable;
						table = OtfHmtxTable.Read(otfStream, tableLength, hheaTable.NumberOfHMetrics, otfFont.HeadTable.UnitsPerEm);
						otfFont.HmtxTable = table as OtfHmtxTable;
						break;

					case OtfTableTag.Kern:
						table = OtfTable.Load(otfStream, tableLength);
						break;

					case OtfTableTag.Loca:
						OtfMaxpTable maxpTable = otfFont.GetFontTable(OtfTableTag.Maxp) as OtfMaxpTable;
						table = OtfLocaTable.Read(otfStream, tableLength, otfFont.HeadTable.IndexToLocFormat, maxpTable.NumGlyphs);
						break;

					case OtfTableTag.Maxp:
						table = OtfMaxpTable.Read(otfStream, tableLength);
						otfFont.MaxpTable = table as OtfMaxpTable;
						break;

					case OtfTableTag.Name:
						table = OtfTable.Load(otfStream, tableLength);
						break;

					case OtfTableTag.Os2:
						table = OtfOS2Table.Read(otfStream, tableLength, otfFont.HeadTable.UnitsPerEm);
						otfFont.Os2Table = table as OtfOS2Table;
						break;

					case OtfTableTag.Post:
						OtfMaxpTable postMaxpTable = otfFont.GetFontTable(OtfTableTag.Maxp) as OtfMaxpTable;
						table = OtfPostTable.Read(otfStream, tableLength, postMaxpTable.NumGlyphs);
						otfFont.PostTable = table as OtfPostTable;
						break;

					case OtfTableTag.Prep:
						table = OtfTable.Load(otfStream, tableLength);
						break;

					case OtfTableTag.Svg:
						table = OtfTable.Load(otfStream, tableLength);
						break;
				}

				if (table != null)
				{
					// Every parsed table also keeps its raw bytes, cut to what the stream holds,
					// and is stored by tag, so a repeated tag replaces the earlier entry.
					otfStream.Position = tableOffset;
					long available = Math.Max(0L, otfStream.Length - tableOffset);
					Byte[] tableData = new Byte[Math.Min((long)tableLength, available)];
					otfStream.Read(tableData, 0, tableData.Length);
					table.TableData = tableData;
					otfFont.Tables[tableTags[i]] = table;
				}
			}

			// A font with no usable cmap gets one built from post glyph names looked up in the
			// Adobe glyph list; names that map to 0 are left out.
			if (otfFont.CmapTable == null || (otfFont.CmapTable.EncodingRecords == null 
					|| otfFont.CmapTable.EncodingRecords.Length == 0))
			{
				if (otfFont.PostTable != null)
				{
					OtfEncodingRecordTable cmapEncodingRecord = new OtfEncodingRecordTable();
					OtfPostTable otfPostTable = otfFont.PostTable;

					for (int i = 0; i < otfPostTable.GlyphNames.Length; i++)
					{
						if (otfPostTable.GlyphNames[i] != null)
						{
							int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(otfPostTable.GlyphNames[i]);

							if (glyphCode != 0)
								cmapEncodingRecord.EncodingMap[glyphCode] = i;
						}
					}
					// The synthesized cmap is only installed when at least one name resolved, so
					// CmapTable can still be null afterwards.
					if (cmapEncodingRecord.EncodingMap.Count > 0)
					{
						otfFont.CmapTable = new OtfCmapTable();
						otfFont.CmapTable.EncodingRecords = new OtfEncodingRecordTable[1];
						otfFont.CmapTable.EncodingRecords[0] = cmapEncodingRecord;
					}
				}
			}
		}

		internal static Stream OpenOtfFile(string fileName, int otfIndex)
		{
			return null;
		}
	}
}
