/*
 * Loads a font from a stream and exposes it as an image provider. GenerateStream parses the font
 * at the given offset using a fixed list of table tags and stores it. If the font has a CFF table,
 * its raw bytes are returned; otherwise metrics are copied from the other tables and null is
 * returned. The width, glyph-name and outline members all read the stored font, so GenerateStream
 * must run first.
 */
using System;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class NodeAttribute : ImageProvider
	{
		private OtfFont font;

		internal NodeAttribute()
		{
			this.categoryID = ResourceList.wrapperPosition;
		}

		internal OtfFont ClearImage
		{
			get
			{
				return this.font;
			}
		}

		internal override OtfEncodingRecordTable[] FreeBookmark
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

		internal static bool PublishActivator(System.IO.Stream stream)
		{
			long num = PdfNumberReader.ReadUInt(stream, new byte[8]);
			return (num == 65536 || num == 1953784678 || num == 1330926671 || num == 1953658213 || num == 1954115633 || num == 131072) ? true : false;
		}

		internal byte[] GenerateStream(System.IO.Stream stream, int offset)
		{
			int[] array = new int[]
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
			OtfStreamParser otfStreamParser = new OtfStreamParser(stream, offset, array);
			this.font = otfStreamParser.LoadFont();
			OtfCffTable otfCffTable = this.font.GetFontTable(1128678944) as OtfCffTable;
			// When a CFF table is found, the caller gets its bytes and the inherited metric fields
			// are not filled here.
			byte[] result;
			if (otfCffTable != null)
			{
				result = otfCffTable.TableData;
			}
			else
			{
				this.LoadMetrics();
				result = null;
			}
			return result;
		}

		private void LoadMetrics()
		{
			this.ConnectQueue = this.font.MaxpTable.NumGlyphs;
			OtfHeadTable headTable = this.font.HeadTable;
			this.keywordsInstance = new BoundingBox((int)headTable.XMin, (int)headTable.YMin, (int)headTable.XMax, (int)headTable.YMax);
			this.categoryAvailable = headTable.UnitsPerEm;
			OtfHheaTable hheaTable = this.font.HheaTable;
			this.nameList = hheaTable.Ascender;
			this.currentPath = hheaTable.Descender;
			this.ResolveComponent = (short)((int)this.nameList - (int)this.currentPath + (int)hheaTable.LineGap);
			OtfOS2Table os2Table = this.font.Os2Table;
			// The OS/2 fallback runs only when hhea reports zero ascender and descender. Typo
			// values are used if either is nonzero, else win metrics, e.g. win ascent 900 and
			// descent 300 give 900, -300 and height 1200.
			if (this.nameList == 0 && this.currentPath == 0 && os2Table != null)
			{
				if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
				{
					this.nameList = os2Table.STypoAscender;
					this.currentPath = os2Table.STypoDescender;
					this.reasonID = (short)((int)this.nameList - (int)this.currentPath + (int)os2Table.STypoLineGap);
				}
				else
				{
					this.nameList = (short)os2Table.UsWinAscent;
					this.currentPath = (short)(-(short)os2Table.UsWinDescent);
					this.reasonID = (short)((int)this.nameList - (int)this.currentPath);
				}
			}
			this.nextOutput = (short)((int)hheaTable.AdvanceWidthMax);
			this.timerAvailable = this.reasonID;
			OtfPostTable postTable = this.font.PostTable;
			if (postTable != null)
			{
				// Integer division halves the thickness, so position -100 and thickness 50 give
				// -125.
				this.uriCollection = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
				this.windowSet = postTable.UnderlineThickness;
			}
			base.OpenStore();
		}

		protected override GlyphDefinition BatchBuildNetwork(int glyphIndex, double fontSize, ExtensibleGraphicPath path)
		{
			ToolboxFactory toolboxFactory = new ToolboxFactory(this);
			// Glyph index 0 becomes -1 when bit 4 of the flags is clear and HideMenuItem is false.
			if ((this.SelectNetwork.AttachDeployment & 4) != 4 && glyphIndex == 0 && !this.SelectNetwork.HideMenuItem)
			{
				glyphIndex = -1;
			}
			return toolboxFactory.DisposeImage(glyphIndex, this.SelectNetwork.HideMenuItem, fontSize, path);
		}

		internal override int LoadBitmap(int glyphIndex)
		{
			int result = -1;
			OtfHmtxTable hmtxTable = this.font.HmtxTable;
			// Returns -1 when there is no hmtx table or the index falls outside its width array.
			if (hmtxTable != null && glyphIndex >= 0 && glyphIndex < hmtxTable.Widths.Length)
			{
				result = (int)hmtxTable.Widths[glyphIndex];
			}
			return result;
		}

		internal override int EditSelection(string glyphName)
		{
			int num = 0;
			if (this.font.PostTable != null)
			{
				// The glyph list is consulted only when the name is absent from the post table. No
				// post table or an unmapped name yields 0, and the ushort cast turns a mapped
				// index of -1 into 65535.
				num = Array.IndexOf<string>(this.font.PostTable.GlyphNames, glyphName);
				if (num == -1)
				{
					num = 0;
					int num2 = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
					if (num2 != 0)
					{
						num = (ushort)base.QuotePath(num2);
					}
				}
			}
			return num;
		}
	}
}
