/*
 * Loads an OpenType font from a stream and answers glyph, width and encoding queries for the base
 * class. DeployRegistry parses the font and either returns raw CFF table data or, when there is
 * none, copies head, hhea, OS/2 and post metrics into inherited fields through LoadMetrics. The
 * other members read the `font` field set there, so DeployRegistry must run first.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using System;
	using System.IO;
	using MivaFen;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;
	using MivaFen.Graphics;
	using MivaFen.Services;
	using Encodings = MivaFen.Core.Encodings;

	internal class ActivityDesigner : DriveHelper
	{
		internal ActivityDesigner()
		{
			childAddress = EditorFactory.timerID;
		}

		internal OtfFont RemoveOutline
		{
			get { return font; }
		}

		internal override OtfEncodingRecordTable[] JoinAspect
		{
			get
			{
				// Returns null when the font has no cmap table, so callers must handle a null
				// array.
				if (font.CmapTable == null)
					return null;

				return font.CmapTable.EncodingRecords;
			}
		}

		internal static bool ProcessDirectory(Stream stream)
		{
			long signature = PdfNumberReader.ReadUInt(stream, new byte[8]);
			// True only for one of six fixed signature values; any other value rejects the stream.
			return signature == 65536L || (signature == 1953784678L || signature == 1330926671L) || (signature == 1953658213L || signature == 1954115633L || signature == 131072L);
		}

		internal byte[] DeployRegistry(Stream stream, int fontIndex)
		{
			// These tags go to the parser; the last one is also the tag looked up for the CFF
			// table below.
			var tableTags = new int[]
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
			font = ((OtfParser)otfStreamParser).LoadFont();
			OtfCffTable cffTable = this.font.GetFontTable(1128678944) as OtfCffTable;

			// With a CFF table present, the raw bytes are returned and LoadMetrics is skipped, so
			// the inherited metric fields keep their previous values.
			if (cffTable != null)
				return cffTable.TableData;

			LoadMetrics();
			return null;
		}

		private void LoadMetrics()
		{
			EnableDatabase = font.MaxpTable.NumGlyphs;
			OtfHeadTable headTable = font.HeadTable;
			parentOutput = new BoundingBox((int)headTable.XMin, (int)headTable.YMin, (int)headTable.XMax, (int)headTable.YMax);
			nameHandle = headTable.UnitsPerEm;
			OtfHheaTable hheaTable = font.HheaTable;
			logEnabled = hheaTable.Ascender;
			nextContainer = hheaTable.Descender;
			// Line height is ascender minus descender plus gap, e.g. 800 - (-200) + 90 = 1090.
			ResolveVector = (short)(logEnabled - nextContainer + hheaTable.LineGap);
			OtfOS2Table os2Table = font.Os2Table;

			// The OS/2 fallback is used only when the hhea ascender and descender are both zero.
			if (logEnabled == 0 && nextContainer == 0 && os2Table != null)
			{
				if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
				{
					logEnabled = os2Table.STypoAscender;
					nextContainer = os2Table.STypoDescender;
					nameLength = (short)(logEnabled - nextContainer + os2Table.STypoLineGap);
				}
				else
				{
					logEnabled = (short)os2Table.UsWinAscent;
					// The win descent is stored as a positive number, so it is negated to match
					// the sign of the hhea descender.
					nextContainer = (short)-os2Table.UsWinDescent;
					nameLength = (short)(logEnabled - nextContainer);
				}
			}

			sessionEnabled = (short)hheaTable.AdvanceWidthMax;
			// nameLength is set only in the fallback above, so otherwise this copies whatever
			// value it already held.
			reasonDisposed = nameLength;

			OtfPostTable postTable = font.PostTable;

			if (postTable != null)
			{
				// Moves the position by half the thickness, e.g. position -100 and thickness 50
				// give -125.
				previousLine = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
				activeVariable = postTable.UnderlineThickness;
			}

			CloseEditor();
		}

		protected override GlyphDefinition ViewRegistry(int glyphIndex, double size)
		{
			DeploymentLayout deploymentLayout = new DeploymentLayout(this);

			// Glyph 0 becomes -1 unless bit value 4 of PrintXmlFile is set or FreeFile is true.
			if (((RebuildPage.PrintXmlFile & 4) != 4) && glyphIndex == 0 && !RebuildPage.FreeFile)
				glyphIndex = -1;

			return deploymentLayout.IncreaseDatabase(glyphIndex, RebuildPage.FreeFile, size);
		}

		internal override int BatchBuildTextFile(int glyphIndex)
		{
			int result = -1;
			OtfHmtxTable hmtxTable = this.font.HmtxTable;

			if (hmtxTable != null)
			{
				// Gives -1 when there is no hmtx table or the index is outside the widths array.
				if (glyphIndex >= 0 && glyphIndex < hmtxTable.Widths.Length)
					result = hmtxTable.Widths[glyphIndex];
			}

			return result;
		}

		internal override int HideProject(string glyphName)
		{
			int result = 0;

			if (this.font.PostTable != null)
			{
				result = Array.IndexOf<string>(font.PostTable.GlyphNames, glyphName);

				// If the name is not in the post table, it is looked up as a code and mapped
				// through SaveIcon. The result is 0 when there is no post table or when both
				// lookups fail.
				if (result == -1)
				{
					result = 0;
					int glyphCode = Encodings.PdfAdobeGlyphList.LookupGlyphCode(glyphName);
					if (glyphCode != 0)
					{
						result = (ushort)this.SaveIcon(glyphCode);
					}
				}
			}

			return result;
		}

		private OtfFont font;
	}

}
