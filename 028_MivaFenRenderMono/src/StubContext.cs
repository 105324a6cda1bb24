/*
 * Loads an OpenType font from a stream and serves it through MenuStack. SaveAspect parses the
 * listed tables. A font with a CFF table hands back that table's raw data, while one with head,
 * hhea and maxp tables fills the inherited metric fields instead. Advance widths come from hmtx,
 * glyph names resolve through post and the Adobe glyph list, and outlines are built by
 * AssistantToken.
 */
using System;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Mono
{
	internal class StubContext : MenuStack
	{
		internal StubContext()
		{
			this.urlInitialized = DockingPaneLayout.rootPath;
		}

		internal OtfFont DisableConfig
		{
			get
			{
				return this.font;
			}
		}

		internal override OtfEncodingRecordTable[] ConnectClient
		{
			get
			{
				if (this.font.CmapTable == null)
				{
					return null;
				}
				return this.font.CmapTable.EncodingRecords;
			}
		}

		internal static bool CopyNode(Stream stream)
		{
			// Accepts the stream when its first four-byte unsigned value equals any of six listed
			// signatures.
			long signature = PdfNumberReader.ReadUInt(stream, new byte[8]);
			if (signature != 65536L && signature != 1953784678L)
			{
				if (signature != 1330926671L && signature != 1953658213L && signature != 1954115633L)
				{
					return signature == 131072L;
				}
			}
			return true;
		}

		internal byte[] SaveAspect(Stream stream, int fontIndex)
		{
			int[] tableTags = new int[]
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
			OtfStreamParser otfStreamParser = new OtfStreamParser(stream, fontIndex, tableTags);
			this.font = otfStreamParser.LoadFont();
			// With a CFF table, its raw bytes are returned and no metrics are loaded; otherwise
			// the method returns null.
			OtfCffTable otfCffTable = this.font.GetFontTable(1128678944) as OtfCffTable;
			if (otfCffTable != null)
			{
				return otfCffTable.TableData;
			}
			if (this.font.HeadTable != null && this.font.HheaTable != null && this.font.MaxpTable != null)
			{
				this.LoadMetrics();
			}
			return null;
		}

		private void LoadMetrics()
		{
			this.ReduceCondition = this.font.MaxpTable.NumGlyphs;
			OtfHeadTable headTable = this.font.HeadTable;
			this.activeCategory = new BoundingBox(headTable.XMin, headTable.YMin, headTable.XMax, headTable.YMax);
			this.timerInstance = headTable.UnitsPerEm;
			OtfHheaTable hheaTable = this.font.HheaTable;
			this.filterList = hheaTable.Ascender;
			this.activeReason = hheaTable.Descender;
			// Line spacing is the ascender minus the descender plus the line gap: 800, -200 and 90
			// give 1090.
			this.ProcessActivity = (short)((int)this.filterList - (int)this.activeReason + hheaTable.LineGap);
			OtfOS2Table os2Table = this.font.Os2Table;
			// OS/2 values are used only when hhea gives both the ascender and the descender as
			// zero. wrapperSet, and through it firstContainer, is set only in this fallback.
			if (this.filterList == 0 && this.activeReason == 0 && os2Table != null)
			{
				if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
				{
					this.filterList = os2Table.STypoAscender;
					this.activeReason = os2Table.STypoDescender;
					this.wrapperSet = (short)((int)this.filterList - (int)this.activeReason + os2Table.STypoLineGap);
				}
				else
				{
					this.filterList = (short)os2Table.UsWinAscent;
					this.activeReason = (short)(-os2Table.UsWinDescent);
					this.wrapperSet = (short)((int)this.filterList - (int)this.activeReason);
				}
			}
			this.lockList = (short)hheaTable.AdvanceWidthMax;
			this.firstContainer = this.wrapperSet;
			OtfPostTable postTable = this.font.PostTable;
			if (postTable != null)
			{
				// The underline position is moved down by half the thickness, using integer
				// division: -100 and 50 give -125.
				this.parentUri = (short)((int)postTable.UnderlinePosition - (int)postTable.UnderlineThickness / 2);
				this.queryCollection = postTable.UnderlineThickness;
			}
			this.DisconnectMenu();
		}

		protected override GlyphDefinition ShowBookmark(int glyphIndex, double fontSize, ExtensibleGraphicPath path)
		{
			AssistantToken assistantToken = new AssistantToken(this);
			// Unless bit 4 of InsertTeltanex is set, a request for glyph 0 is passed on as -1 when
			// DisconnectPartition is false.
			if ((ExitResource.InsertTeltanex & 4) != 4)
			{
				if (glyphIndex == 0 && !ExitResource.DisconnectPartition)
				{
					glyphIndex = -1;
				}
			}
			return assistantToken.FindCommand(glyphIndex, ExitResource.DisconnectPartition, fontSize, path);
		}

		internal override int CheckWindow(int glyphIndex)
		{
			int width = -1;
			OtfHmtxTable hmtxTable = this.font.HmtxTable;
			if (hmtxTable != null && glyphIndex >= 0 && glyphIndex < hmtxTable.Widths.Length)
			{
				width = (int)hmtxTable.Widths[glyphIndex];
			}
			return width;
		}

		internal override int ChangeNode(string glyphName)
		{
			int glyphIndex = 0;
			if (this.font.PostTable != null)
			{
				// Names not found in post fall back to the Adobe glyph list. The ushort cast turns
				// a negative index into a large positive one, so -1 becomes 65535. Unmatched
				// names, and fonts with no post table, give 0.
				glyphIndex = Array.IndexOf<string>(this.font.PostTable.GlyphNames, glyphName);
				if (glyphIndex == -1)
				{
					glyphIndex = 0;
					int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
					if (glyphCode != 0)
					{
						glyphIndex = (ushort)this.TestRegistry(glyphCode);
					}
				}
			}
			return glyphIndex;
		}

		/// <summary>
		/// Parsed font set by SaveAspect; the members that read it throw until then.
		/// </summary>
		private OtfFont font;
	}
}
