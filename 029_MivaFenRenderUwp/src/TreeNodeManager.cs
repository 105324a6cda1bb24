/*
 * Loads an OpenType-style font from a stream and serves glyph, width and glyph-name lookups for
 * it. TestForm parses the stream. If the font carries a table of the tag it checks, the raw bytes
 * are returned for separate parsing and the metrics stay unset. Otherwise HidePartition copies
 * metrics into the base fields and selects the encoding table. The lookup overrides read the
 * loaded font, so TestForm must run first.
 */
using System.IO;
using MivaFen.Services;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using OtfParsers = MivaFen.Graphics.Fonts.Otf;
using OtfTables = MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Uwp
{
	internal class TreeNodeManager : DriveContext
	{
		private OtfTables.OtfFont timerInitialized;

		internal TreeNodeManager()
		{
			currentId = ToolbarEventArgs.previousKeywords;
		}

		internal OtfTables.OtfFont DisableDialog => timerInitialized;

		internal override OtfTables.OtfEncodingRecordTable[] DisposeDockingPane
		{
			get
			{
				if (timerInitialized.CmapTable == null)
				{
					return null;
				}
				return timerInitialized.CmapTable.EncodingRecords;
			}
		}

		/// <summary>
		/// Reads an unsigned integer header and accepts only six listed values. The read advances
		/// the stream, so callers rewind it.
		/// </summary>
		internal static bool ReplaceDomain(Stream previousKeywords)
		{
			long num = PdfNumberReader.ReadUInt(previousKeywords, new byte[8]);
			if (num != 65536 && num != 1953784678 && num != 1330926671 && num != 1953658213 && num != 1954115633 && num != 131072)
			{
				return false;
			}
			return true;
		}

		internal byte[] TestForm(Stream previousKeywords, int timerHandle)
		{
			int[] disableAlert = new int[11]
			{
				1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214,
				1128678944
			};
			OtfParsers.OtfStreamParser otfStreamParser = new OtfParsers.OtfStreamParser(previousKeywords, timerHandle, disableAlert);
			timerInitialized = otfStreamParser.LoadFont();
			OtfTables.OtfCffTable otfCffTable = timerInitialized.GetFontTable(1128678944) as OtfTables.OtfCffTable;
			if (otfCffTable != null)
			{
				return otfCffTable.TableData;
			}
			HidePartition();
			return null;
		}

		private void HidePartition()
		{
			GenerateQueue = timerInitialized.MaxpTable.NumGlyphs;
			OtfTables.OtfHeadTable headTable = timerInitialized.HeadTable;
			parentUri = new BoundingBox(headTable.XMin, headTable.YMin, headTable.XMax, headTable.YMax);
			outputDisposed = headTable.UnitsPerEm;
			OtfTables.OtfHheaTable hheaTable = timerInitialized.HheaTable;
			colorInstance = hheaTable.Ascender;
			lockToken = hheaTable.Descender;
			// Line height is ascender minus descender plus line gap: 800, -200 and 90 give 1090.
			ShowAssembly = (short)(colorInstance - lockToken + hheaTable.LineGap);
			OtfTables.OtfOS2Table os2Table = timerInitialized.Os2Table;
			// When hhea gives a zero ascender and descender, the OS/2 typo values are used, or
			// else the win values with the descent negated.
			if (colorInstance == 0 && lockToken == 0 && os2Table != null)
			{
				if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
				{
					colorInstance = os2Table.STypoAscender;
					lockToken = os2Table.STypoDescender;
					generatorDisposed = (short)(colorInstance - lockToken + os2Table.STypoLineGap);
				}
				else
				{
					colorInstance = (short)os2Table.UsWinAscent;
					lockToken = (short)(-os2Table.UsWinDescent);
					generatorDisposed = (short)(colorInstance - lockToken);
				}
			}
			containerHandle = (short)hheaTable.AdvanceWidthMax;
			// Copies the line height, including any OS/2 fallback.
			activeSession = generatorDisposed;
			OtfTables.OtfPostTable postTable = timerInitialized.PostTable;
			if (postTable != null)
			{
				// Offsets the position by half the thickness: position -100 and thickness 50 give
				// -125.
				variableCollection = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
				activeOptions = postTable.UnderlineThickness;
			}
			// Runs last, once the font and its encoding records are loaded.
			CloseServer();
		}

		protected override GlyphDefinition SortTextFile(int previousKeywords, double timerHandle)
		{
			PathDictionary pathDictionary = new PathDictionary(this);
			// When the flag with value 4 in CloseActivity is clear and QuoteStream is false, glyph
			// 0 is passed on as -1.
			if ((TestAspect.CloseActivity & 4) != 4)
			{
				if (previousKeywords == 0 && !TestAspect.QuoteStream)
				{
					previousKeywords = -1;
				}
			}
			return pathDictionary.ChangeAspect(previousKeywords, TestAspect.QuoteStream, timerHandle);
		}

		internal override int ViewAspect(int previousKeywords)
		{
			int result = -1;
			OtfTables.OtfHmtxTable hmtxTable = timerInitialized.HmtxTable;
			// An out-of-range index or a missing hmtx table gives -1.
			if (hmtxTable != null && previousKeywords >= 0 && previousKeywords < hmtxTable.Widths.Length)
			{
				result = hmtxTable.Widths[previousKeywords];
			}
			return result;
		}

		internal override int SelectNetwork(string previousKeywords)
		{
			int num = 0;
			if (timerInitialized.PostTable != null)
			{
				// A name's position in the post table's glyph-name array is taken as its glyph
				// index. An unknown name falls back to its Adobe Glyph List code mapped through
				// ExtractMethod. The result is 0 when neither lookup matches or there is no post
				// table.
				num = global::System.Array.IndexOf(timerInitialized.PostTable.GlyphNames, previousKeywords);
				if (num == -1)
				{
					num = 0;
					int num2 = Core.Encodings.PdfAdobeGlyphList.LookupGlyphCode(previousKeywords);
					if (num2 != 0)
					{
						num = (ushort)ExtractMethod(num2);
					}
				}
			}
			return num;
		}
	}
}
