/*
 * Loads an OpenType or TrueType font from a stream and exposes its tables to the shared
 * QueueCollection base. RemoveIcon must run first, because every other member reads the font it
 * stores. For CFF-outline fonts, it hands back the raw CFF bytes and fills no metrics. For other
 * fonts, it fills the inherited metric fields from head, hhea, OS/2 and post. Glyph lookups then
 * resolve names through post or the Adobe glyph list, widths through hmtx, and outlines through
 * ComponentService.
 */
using System;
using System.IO;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using Android.Text;
using Android.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ResourceService : QueueCollection
	{
		internal ResourceService()
		{
			this.nameDisposed = ClientResolver.lockHeader;
		}

		internal OtfFont AttachDatabase
		{
			get
			{
				return this.font;
			}
		}

		/// <summary>
		/// Returns null when the loaded font has no cmap table, so callers must handle a missing
		/// encoding list.
		/// </summary>
		internal override OtfEncodingRecordTable[] UncheckPartition
		{
			get
			{
				if (this.font.CmapTable == null)
				{
					return null;
				}
				else
				{
					return this.font.CmapTable.EncodingRecords;
				}
			}
		}

		/// <summary>
		/// Accepts the stream only when its first value matches one of the listed container
		/// signatures. The stream is read from its current position.
		/// </summary>
		internal static bool ListResource(Stream stream)
		{
			byte[] buffer = new byte[8];

			long signature = PdfNumberReader.ReadUInt(stream, buffer);

			if (signature == 0x00010000 || // trueType v1.0
				signature == 0x74727565 || // trueType "true", MAC fonts
				signature == 0x4F54544F || // 'OTTO' CFF compact font FORMAT 
				signature == 0x74797031 || // 'typ1', used by Adobe for PDF cff embeded fonts
				signature == 0x74746366 || // 'ttcf' collection file 
				signature == 0x00020000)
			{
				return true;
			}

			return false;
		}

		internal byte[] RemoveIcon(Stream stream, int fontIndex)
		{
			int[] tableTags = new int[11]{
				0x636D6170, // 1668112752 cmap
				0x68656164, // 1751474532 head
				0x68686561, // 1751672161 hhea
				0x686D7478, // 1752003704 hmtx
				0x6D617870, // 1835104368 maxp
				0x4F532F32, // 1330851634 OS/2
				0x6C6F6361, // 1819239265 loca
				0x706F7374, // 1886352244 post
				0x686D7478, // 1752003704 hmtx
				0x676C7966, // 1735162214 glyf
				0x43464620, // 1128678944 CFF 
				};

			// The parser loads only the tagged tables, which is why cmap, head, hhea, maxp, OS/2,
			// loca, post, hmtx, glyf and CFF are the only tables available later.
			OtfStreamParser parser = new OtfStreamParser(stream, fontIndex, tableTags);

			this.font = parser.LoadFont();

			OtfCffTable cffTable = this.font.GetFontTable(0x43464620) as OtfCffTable;

			// A CFF font returns its table bytes before metrics are read. Every other path returns
			// null, whether metrics were filled or head, hhea or maxp was missing.
			if (cffTable != null)
			{
				return cffTable.TableData;
			}
			else
			{
				if (this.font.HeadTable == null ||
					this.font.HheaTable == null ||
					this.font.MaxpTable == null)
				{
					return null;
				}
			}

			this.ReadFontMetrics();

			return null;
		}

		private void ReadFontMetrics()
		{
			this.AttachProcess = this.font.MaxpTable.NumGlyphs;
			OtfHeadTable head = this.font.HeadTable;
			this.lineAvailable = new BoundingBox((int)head.XMin, (int)head.YMin, (int)head.XMax, (int)head.YMax);
			this.fontDisposed = head.UnitsPerEm;

			OtfHheaTable hhea = this.font.HheaTable;
			this.activeData = hhea.Ascender;
			this.filterCache = hhea.Descender;
			// Line height is ascender minus descender plus line gap. For example, 800, -200 and 90
			// give 1090.
			this.CloseMemory = (short)(this.activeData - this.filterCache + hhea.LineGap);

			OtfOS2Table os2 = this.font.Os2Table;
			// OS/2 values replace hhea only when both hhea ascender and descender are zero.
			// Typographic values are preferred when either is nonzero; otherwise the Windows
			// metrics are used, with the descent negated.
			if (this.activeData == 0 && this.filterCache == 0 && os2 != null)
			{
				if (os2.STypoAscender != 0 || os2.STypoDescender != 0)
				{
					this.activeData = os2.STypoAscender;
					this.filterCache = os2.STypoDescender;
					this.activeUserData = (short)(this.activeData - this.filterCache + os2.STypoLineGap);
				}
				else
				{
					this.activeData = (short)os2.UsWinAscent;
					this.filterCache = (short)(-os2.UsWinDescent);
					this.activeUserData = (short)(this.activeData - this.filterCache);
				}

			}
			this.previousPath = (short)hhea.AdvanceWidthMax;
			this.nextLog = this.activeUserData;

			OtfPostTable post = this.font.PostTable;
			if (post != null)
			{
				// Moves the underline position down by half its thickness. A position of -100 with
				// a thickness of 50 gives -125.
				this.addressID = (short)(post.UnderlinePosition - post.UnderlineThickness / 2);
				this.sessionInitialized = post.UnderlineThickness;
			}

			this.NavigateAssembly();   // should be called after filling PDF metrics
		}

		protected override GlyphDefinition SelectPage(int glyphCode, double width, ExtensibleGraphicPath path)
		{
			ComponentService builder = new ComponentService(this);

			// Bit value 4 of TestResource marks a symbolic font. Only non-symbolic fonts have code
			// 0 remapped to -1, and only when FormatControl is false.
			bool isSymbolic = (((int)this.OrderSelection.TestResource & 4) == 4);

			if (!isSymbolic)
			{
				if (glyphCode == 0)
				{
					if (!this.OrderSelection.FormatControl)
					{
						glyphCode = -1;
					}
				}
			}

			GlyphDefinition glyph = builder.ReduceTeltanex(glyphCode, this.OrderSelection.FormatControl, width, path);

			return glyph;
		}

		/// <summary>
		/// Returns -1 when there is no hmtx table or when the index is negative or past the end of
		/// the widths array.
		/// </summary>
		internal override int ListSelection(int glyphIndex)
		{
			int result = -1;

			OtfHmtxTable hmtx = this.font.HmtxTable;
			if (hmtx != null && glyphIndex >= 0)
			{
				if (glyphIndex < hmtx.Widths.Length)
				{
					result = hmtx.Widths[glyphIndex];
				}
			}

			return result;
		}

		/// <summary>
		/// Tries the post glyph name list first. On a miss, it maps the name to a code through the
		/// Adobe glyph list and then through CleanEditor. It returns 0 when there is no post table
		/// or when neither lookup succeeds.
		/// </summary>
		internal override int DisposeBuilder(string glyphName)
		{
			int result = 0;

			if (this.font.PostTable != null)
			{
				result = Array.IndexOf(this.font.PostTable.GlyphNames, glyphName);

				if (result == -1)
				{
					result = 0;

					int unicode = Core.Encodings.PdfAdobeGlyphList.LookupGlyphCode(glyphName);
					if (unicode != 0)
					{
						result = (ushort)this.CleanEditor(unicode);
					}
				}
			}

			return result;
		}

		private OtfFont font;
	}
}
