/*
 * Loads a font through OtfStreamParser and exposes its data to the EmulatorManager base. HideQueue
 * parses the font and either returns CFF table bytes or copies metrics into inherited fields, and
 * the other members answer width, glyph-name and cmap queries from it. Each outline request builds
 * a new LineCollection over this object. The font field is set only by HideQueue, and most other
 * members dereference it without a null check, so HideQueue must run first.
 */
using System.IO;
using MivaFen.Services;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
	internal class AddinDesigner : EmulatorManager
	{
		private OtfFont font;


		internal AddinDesigner()
		{
			userDataCache = TeltanexToken.keywordsToken;
		}

		internal OtfFont DisableBuilder
		{
			get { return font; }
		}

		internal override OtfEncodingRecordTable[] HideTreeNode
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

		internal static bool AttachOutline(Stream stream)
		{
			long version = PdfNumberReader.ReadUInt(stream, new byte[8]);

			// Accepts the stream only when the first value read equals one of six fixed values.
			return version == 65536 || version == 1953784678 || version == 1330926671 || version == 1953658213 || version == 1954115633 || version == 131072;
		}

		internal byte[] HideQueue(Stream stream, int fontIndex)
		{
			int[] tables = new[] { 1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214, 1128678944 };

			OtfStreamParser parser = new OtfStreamParser(stream, fontIndex, tables);

			font = parser.LoadFont();

			// A CFF-typed table returns its bytes with no metrics loaded; otherwise metrics load
			// only when head, hhea and maxp all exist, and null is returned either way.
			if (font.GetFontTable(1128678944) is OtfCffTable cffTable)
			{
				return cffTable.TableData;
			}
			else if (font.HeadTable != null)
			{
				if (font.HheaTable != null && font.MaxpTable != null)
				{
					LoadMetrics();
				}
			}

			return null;
		}

		private void LoadMetrics()
		{
			FreePane = font.MaxpTable.NumGlyphs;

			OtfHeadTable head = font.HeadTable;

			lastWrapper = new BoundingBox((int)head.XMin, (int)head.YMin, (int)head.XMax, (int)head.YMax);
			lineInstance = head.UnitsPerEm;

			OtfHheaTable hhea = font.HheaTable;

			reason = hhea.Ascender;
			previousValues = hhea.Descender;
			// Ascender minus descender plus line gap, e.g. 800 - (-200) + 90 = 1090.
			DeployNode = (short)(reason - previousValues + hhea.LineGap);

			OtfOS2Table os2 = font.Os2Table;

			// OS/2 is consulted only when hhea gives zero for both: typo values if either is
			// non-zero, else win values with the descent negated.
			if (reason == 0 && previousValues == 0 && os2 != null)
			{
				if (os2.STypoAscender != 0 || os2.STypoDescender != 0)
				{
					reason = os2.STypoAscender;
					previousValues = os2.STypoDescender;
					currentCaption = (short)(reason - previousValues + os2.STypoLineGap);
				}
				else
				{
					reason = (short)os2.UsWinAscent;
					previousValues = (short)(-os2.UsWinDescent);
					currentCaption = (short)(reason - previousValues);
				}
			}

			colorHeader = (short)hhea.AdvanceWidthMax;
			// currentCaption is set in this method only in the OS/2 fallback.
			rootUri = currentCaption;

			OtfPostTable post = font.PostTable;

			if (post != null)
			{
				addressPosition = (short)(post.UnderlinePosition - post.UnderlineThickness / 2);
				lastLine = post.UnderlineThickness;
			}

			AddNetwork();
		}

		protected override GlyphDefinition EditDrive(int glyphIndex, double size, ExtensibleGraphicPath path)
		{
			LineCollection reader = new LineCollection(this);

			// Glyph 0 becomes -1 only when bit 4 of FormatMemory is clear and CopyPane is false.
			if ((CloneWindow.FormatMemory & 4) != 4)
			{
				switch (glyphIndex)
				{
					case 0:
						if (!CloneWindow.CopyPane)
						{
							glyphIndex = -1;
						}
						break;
				}
			}

			return reader.ResolveSymbol(glyphIndex, CloneWindow.CopyPane, size, path);
		}

		internal override int BatchBuildOutline(int glyphIndex)
		{
			// Stays -1 when hmtx is missing or the index is outside Widths, e.g. index 300 with
			// 300 widths.
			int width = -1;

			OtfHmtxTable hmtx = font.HmtxTable;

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

		internal override int JoinReference(string glyphName)
		{
			int glyphIndex = 0;

			if (font.PostTable != null)
			{
				glyphIndex = System.Array.IndexOf<string>(font.PostTable.GlyphNames, glyphName);

				if (glyphIndex == -1)
				{
					glyphIndex = 0;

					// Falls back to a character code from the glyph list, mapped by JoinDomain;
					// the ushort cast wraps a negative result, e.g. -1 to 65535.
					int unicode = MivaFen.Core.Encodings.PdfAdobeGlyphList.LookupGlyphCode(glyphName);

					if (unicode != 0)
					{
						glyphIndex = (ushort)JoinDomain(unicode);
					}
				}
			}

			return glyphIndex;
		}
	}
}
