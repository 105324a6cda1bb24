/*
 * Wraps an OpenType font parsed from a stream as a QueueFactory. ViewMethod reads a leading
 * unsigned number and accepts only a fixed set of values. DeployToolbox parses the listed tables
 * and returns the CFF table bytes when that table is present. Otherwise it fills the inherited
 * metric fields from the head, hhea, OS/2 and post tables. Later calls read advance widths from
 * hmtx, resolve glyph names, and build outlines through PluginSite.
 */
using System;

using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Services;
using MivaFen.Core.Encodings;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class PageLoader : QueueFactory
	{
		private OtfFont keywordsEnabled;

		internal OtfFont BuildNode
		{
			get
			{
				return keywordsEnabled;
			}
		}

		internal override OtfEncodingRecordTable[] RegisterPath
		{
			get
			{
				if (keywordsEnabled.CmapTable == null)
				{
					return null;
				}
				return keywordsEnabled.CmapTable.EncodingRecords;
			}
		}

		internal PageLoader()
		{
			parentPath = ConnectionInvoker.nextData;
		}

		internal static bool ViewMethod(System.IO.Stream nextData)
		{
			long version = PdfNumberReader.ReadUInt(nextData, new byte[8]);
			// The result is true only for these six values; any other leading number gives false.
			return version == 65536 || version == 1953784678 || version == 1330926671 || version == 1953658213 || version == 1954115633 || version == 131072;
		}

		internal byte[] DeployToolbox(System.IO.Stream nextData, int pathCache)
		{
			int[] fontTables = new int[11]
			{
				1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214,
				1128678944
			};
			keywordsEnabled = new OtfStreamParser(nextData, pathCache, fontTables).LoadFont();
			// When the font has a CFF table, its raw bytes are returned and metric setup is
			// skipped; only fonts without one run ShowBookmark.
			if (keywordsEnabled.GetFontTable(1128678944) is OtfCffTable otfCffTable)
			{
				return otfCffTable.TableData;
			}
			ShowBookmark();
			return null;
		}

		private void ShowBookmark()
		{
			RebuildTemplate = keywordsEnabled.MaxpTable.NumGlyphs;
			OtfHeadTable headTable = keywordsEnabled.HeadTable;
			idAvailable = new BoundingBox((int)headTable.XMin, (int)headTable.YMin, (int)headTable.XMax, (int)headTable.YMax);
			urlCollection = headTable.UnitsPerEm;
			OtfHheaTable hheaTable = keywordsEnabled.HheaTable;
			propStoreInstance = hheaTable.Ascender;
			lastPath = hheaTable.Descender;
			// Example: ascender 800, descender -200 and line gap 90 give 1090.
			ChangeTreeNode = (short)(propStoreInstance - lastPath + hheaTable.LineGap);
			OtfOS2Table os2Table = keywordsEnabled.Os2Table;
			// When hhea gives 0 for both ascender and descender, the OS/2 typo values are used. If
			// those are also 0, the Windows ascent and descent are used, with the descent negated
			// because OS/2 stores it as a positive number.
			if (propStoreInstance == 0 && lastPath == 0 && os2Table != null)
			{
				if (os2Table.STypoAscender == 0 && os2Table.STypoDescender == 0)
				{
					propStoreInstance = (short)os2Table.UsWinAscent;
					lastPath = (short)(-os2Table.UsWinDescent);
					currentUserData = (short)(propStoreInstance - lastPath);
				}
				else
				{
					propStoreInstance = os2Table.STypoAscender;
					lastPath = os2Table.STypoDescender;
					currentUserData = (short)(propStoreInstance - lastPath + os2Table.STypoLineGap);
				}
			}
			versionHeader = (short)hheaTable.AdvanceWidthMax;
			currentLine = currentUserData;
			OtfPostTable postTable = keywordsEnabled.PostTable;
			if (postTable != null)
			{
				// The underline position is lowered by half the thickness: position -100 with
				// thickness 50 gives -125.
				firstFont = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
				fontEnabled = postTable.UnderlineThickness;
			}
			UpdateComponent();
		}

		protected override GlyphDefinition SortReference(int nextData, double pathCache)
		{
			PluginSite facePath = new PluginSite(this);
			// Glyph 0 is passed on as -1 unless bit value 4 of InsertDatabase is set or
			// PrintFunction is true.
			if ((NavigateStore.InsertDatabase & 4) != 4 && nextData == 0 && !NavigateStore.PrintFunction)
			{
				nextData = -1;
			}
			return facePath.ShowGroup(nextData, NavigateStore.PrintFunction, pathCache);
		}

		internal override int AttachDisk(int nextData)
		{
			int result = -1;
			OtfHmtxTable hmtxTable = keywordsEnabled.HmtxTable;
			// A missing hmtx table or an out-of-range index gives -1.
			if (hmtxTable != null && nextData >= 0 && nextData < hmtxTable.Widths.Length)
			{
				result = hmtxTable.Widths[nextData];
			}
			return result;
		}

		internal override int QuoteComponent(string nextData)
		{
			int glyphIndex = 0;
			if (keywordsEnabled.PostTable != null)
			{
				glyphIndex = Array.IndexOf<string>(keywordsEnabled.PostTable.GlyphNames, nextData);
				if (glyphIndex == -1)
				{
					glyphIndex = 0;
					int unicode = PdfAdobeGlyphList.LookupGlyphCode(nextData);
					if (unicode != 0)
					{
						glyphIndex = (ushort)NavigateDirectory(unicode);
					}
				}
			}
			return glyphIndex;
		}
	}
}
