/*
 * Loads a font, either from a raw font stream or by turning a font name into an installed WPF
 * typeface and reading that typeface's stream. The name path cleans up the requested name and
 * looks it up in a static map, built once from the system font families plus fixed aliases, before
 * it falls back to a default family. Parsing fills otfFont. When the font has no CFF table,
 * LoadMetrics copies head, hhea, OS/2 and post values into the inherited metric fields. Widths,
 * glyph-name lookup and encoding records all read otfFont, so a font must be loaded before any of
 * them is used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using MivaFen.Services;

namespace SeldaZo
{
	internal class ClientLoader : PackageCollection
	{
		/// <summary>
		/// Holds the parsed font that every accessor below reads. It is null until an InsertPlugin
		/// overload runs, and each later load replaces it.
		/// </summary>
		private OtfFont otfFont;

		/// <summary>
		/// Maps a lowercased family key, with one marker substring removed, to the exact family
		/// Source string that WPF accepts.
		/// </summary>
		private static Dictionary<string, string> fontFamilies;

		internal ClientLoader()
		{
			queryInstance = DockingPaneInvoker.dataPosition;
		}

		static ClientLoader()
		{
			fontFamilies = (new Dictionary<string, string>());
			using (IEnumerator<FontFamily> enumerator = System.Windows.Media.Fonts.SystemFontFamilies.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					FontFamily family = enumerator.Current;
					// If two installed families produce the same key, the later one overwrites the
					// earlier one.
					fontFamilies[family.Source.Replace(ReferenceTable.CloseTeltanex(43642), "").ToLower()] = family.Source;
				}
			}
			// The fixed aliases are written after the installed families, so they overwrite any
			// installed family that has the same key. Two of these aliases point to the same
			// family.
			fontFamilies[ReferenceTable.CloseTeltanex(45643)] = ReferenceTable.CloseTeltanex(45654);
			fontFamilies[ReferenceTable.CloseTeltanex(45685)] = ReferenceTable.CloseTeltanex(45706);
			fontFamilies[ReferenceTable.CloseTeltanex(45729)] = ReferenceTable.CloseTeltanex(45706);
			fontFamilies[ReferenceTable.CloseTeltanex(45744)] = ReferenceTable.CloseTeltanex(44173);
			// This alias is added only when no installed family already produced the key, so a
			// real installed family keeps priority.
			if (!fontFamilies.ContainsKey(ReferenceTable.CloseTeltanex(45763)))
			{
				fontFamilies[ReferenceTable.CloseTeltanex(45763)] = ReferenceTable.CloseTeltanex(45782);
			}
		}

		internal OtfFont ClearRegistry
		{
			get
			{
				return otfFont;
			}
		}

		internal override OtfEncodingRecordTable[] DisposeQueue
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

		/// <summary>
		/// Reads an unsigned value from the stream and returns true only for one of six fixed
		/// signature values. The nested ifs act as an OR chain, so any other value returns false.
		/// </summary>
		internal static bool OpenTemplate(Stream stream)
		{
			long signature = PdfNumberReader.ReadUInt(stream, new byte[8]);
			if (signature != 0x10000L)
			{
				if (signature != 0x74727565L)
				{
					if (signature != 0x4F54544FL)
					{
						if (signature != 0x74746366L && signature != 0x74797031L)
						{
							return signature == 0x20000L;
						}
					}
				}
			}
			return true;
		}

		internal byte[] InsertPlugin(Stream stream, int fontIndex)
		{
			// These are the four-byte tags of the tables the parser is asked to load. 0x43464620
			// is the same tag that is later fetched as an OtfCffTable.
			int[] tables = new int[]
				{
					0x636d6170,
					0x68656164,
					0x68686561,
					0x686d7478,
					0x6d617870,
					0x4f532f32,
					0x6c6f6361,
					0x706f7374,
					0x686d7478,
					0x676c7966,
					0x43464620
				};
			OtfStreamParser parser = new OtfStreamParser(stream, fontIndex, tables);
			otfFont = parser.LoadFont();
			// A font with a CFF table returns that table's raw bytes and skips LoadMetrics, so the
			// inherited metric fields keep their earlier values. All other fonts return null.
			OtfCffTable cffTable = otfFont.GetFontTable(0x43464620) as OtfCffTable;
			if (cffTable != null)
			{
				return cffTable.TableData;
			}
			// LoadMetrics dereferences head, hhea and maxp, so it runs only when all three tables
			// were parsed.
			if (otfFont.HeadTable != null && otfFont.HheaTable != null && otfFont.MaxpTable != null)
			{
				LoadMetrics();
			}
			return null;
		}

		private void LoadMetrics()
		{
			base.FreeContext = otfFont.MaxpTable.NumGlyphs;
			OtfHeadTable head = otfFont.HeadTable;
			nextFilter = new BoundingBox((int)head.XMin, (int)head.YMin, (int)head.XMax, (int)head.YMax);
			keywords = head.UnitsPerEm;
			OtfHheaTable hhea = otfFont.HheaTable;
			windowInitialized = hhea.Ascender;
			rootContainer = hhea.Descender;
			// Line height comes from hhea. For example, ascender 900, descender -300 and gap 0
			// give 900 + 300 + 0 = 1200.
			EnableCondition = (short)(windowInitialized - rootContainer + hhea.LineGap);
			OtfOS2Table os2 = otfFont.Os2Table;
			// OS/2 values are used only when hhea reports zero for both ascender and descender.
			// rootQuery is assigned only on this path, so otherwise colorCollection receives
			// whatever rootQuery already held.
			if (windowInitialized == 0)
			{
				if (rootContainer == 0)
				{
					if (os2 != null)
					{
						// Typo metrics are used when either of them is nonzero. For example, 800,
						// -200 and gap 100 give rootQuery 800 + 200 + 100 = 1100.
						if (os2.STypoAscender != 0 || os2.STypoDescender != 0)
						{
							windowInitialized = os2.STypoAscender;
							rootContainer = os2.STypoDescender;
							rootQuery = (short)(windowInitialized - rootContainer + os2.STypoLineGap);
						}
						else
						{
							windowInitialized = (short)os2.UsWinAscent;
							rootContainer = (short)(-os2.UsWinDescent);
							rootQuery = (short)(windowInitialized - rootContainer);
						}
					}
				}
			}
			activeUserData = (short)hhea.AdvanceWidthMax;
			colorCollection = rootQuery;
			OtfPostTable post = otfFont.PostTable;
			if (post != null)
			{
				// The underline position is moved down by half the thickness, using integer
				// division. For example, position -100 and thickness 50 give -125.
				rootManager = (short)(post.UnderlinePosition - post.UnderlineThickness / 2);
				rootCaption = post.UnderlineThickness;
			}
			IncreaseBitmap();
		}

		protected override GlyphDefinition CloneBookmark(int glyphIndex, double size, ExtensibleGraphicPath path)
		{
			DeviceInfo builder = new DeviceInfo(this);
			// Glyph 0 is passed on as -1 unless bit 4 of ReplacePlugin.FormatTextFile is set or
			// ReplacePlugin.DisposeTreeNode is true. All other indices pass through unchanged.
			if ((ReplacePlugin.FormatTextFile & 4) != 4)
			{
				if (glyphIndex == 0)
				{
					if (!ReplacePlugin.DisposeTreeNode)
					{
						glyphIndex = -1;
					}
				}
			}
			return builder.UncheckActivity(glyphIndex, ReplacePlugin.DisposeTreeNode, size, path);
		}

		/// <summary>
		/// Returns the advance width from hmtx. It returns -1 when there is no hmtx table or the
		/// index falls outside the widths array.
		/// </summary>
		internal override int FormatLine(int glyphIndex)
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
		/// Returns 0 when there is no post table, or when neither the name search nor the
		/// glyph-list code finds the glyph. A code of 0 counts as not found.
		/// </summary>
		internal override int SelectTeltanex(string glyphName)
		{
			int glyphIndex = 0;
			if (otfFont.PostTable != null)
			{
				glyphIndex = Array.IndexOf<string>(otfFont.PostTable.GlyphNames, glyphName);
				if (glyphIndex == -1)
				{
					glyphIndex = 0;
					int code = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
					if (code != 0)
					{
						glyphIndex = (ushort)ExitSelection(code);
					}
				}
			}
			return glyphIndex;
		}

		/// <summary>
		/// Bold and italic are detected from markers anywhere in the name. The family is the text
		/// before the first comma or hyphen, with any prefix up to '+' removed. For example,
		/// XYZABC+Sample-Wide becomes XYZABC+Sample,Wide, then XYZABC+Sample, then Sample.
		/// </summary>
		internal void InsertPlugin(string fontName)
		{
			if (fontName.StartsWith(ReferenceTable.CloseTeltanex(1)))
			{
				fontName = fontName.Substring(1);
			}
			// These three keys are built from the whole name, before the style part and the prefix
			// are cut off. That lets a map entry for the complete name win over the shorter keys.
			string lowerName = fontName.ToLower();
			string firstVariant = lowerName.Replace(ReferenceTable.CloseTeltanex(38364), "");
			string secondVariant = lowerName.Replace(ReferenceTable.CloseTeltanex(43642), "");
			// Hyphens become commas so that the single comma cut below also removes a hyphenated
			// style part.
			fontName = fontName.Replace('-', ',');
			bool isBold = !(fontName.IndexOf(ReferenceTable.CloseTeltanex(38266)) == -1);
			bool isItalic = fontName.IndexOf(ReferenceTable.CloseTeltanex(45578)) != -1;
			if (!isItalic)
			{
				isItalic = !(fontName.IndexOf(ReferenceTable.CloseTeltanex(45591)) == -1);
			}
			int separator = fontName.IndexOf(',');
			if (separator != -1)
			{
				fontName = fontName.Substring(0, separator);
			}
			separator = fontName.IndexOf('+');
			if (separator != -1)
			{
				fontName = fontName.Substring(separator + 1);
			}
			// Each suffix removal strips a fixed number of characters that matches its marker:
			// two, two, six for the italic marker and four for the bold marker.
			if (fontName.EndsWith(ReferenceTable.CloseTeltanex(45606)))
			{
				fontName = fontName.Remove(fontName.Length - 2, 2);
			}
			if (fontName.EndsWith(ReferenceTable.CloseTeltanex(45611)))
			{
				fontName = fontName.Remove(fontName.Length - 2, 2);
			}
			if (fontName.EndsWith(ReferenceTable.CloseTeltanex(45578)))
			{
				fontName = fontName.Remove(fontName.Length - 6, 6).Trim();
			}
			if (fontName.EndsWith(ReferenceTable.CloseTeltanex(38266)))
			{
				fontName = fontName.Remove(fontName.Length - 4, 4).Trim();
			}
			string baseName = fontName.Replace(ReferenceTable.CloseTeltanex(43642), "").ToLower();
			// Five keys are tried in order. A name that ends up empty gets a fixed default, and a
			// name that matches no key falls back to another fixed family.
			if (string.IsNullOrEmpty(fontName))
			{
				fontName = ReferenceTable.CloseTeltanex(45616);
			}
			else if (fontFamilies.ContainsKey(lowerName))
			{
				fontName = fontFamilies[lowerName];
			}
			else if (fontFamilies.ContainsKey(firstVariant))
			{
				fontName = fontFamilies[firstVariant];
			}
			else if (fontFamilies.ContainsKey(secondVariant))
			{
				fontName = fontFamilies[secondVariant];
			}
			else if (fontFamilies.ContainsKey(baseName))
			{
				fontName = fontFamilies[baseName];
			}
			else if (fontFamilies.ContainsKey(fontName.ToLower()))
			{
				fontName = fontFamilies[fontName.ToLower()];
			}
			else
			{
				fontName = ReferenceTable.CloseTeltanex(44173);
			}
			FontFamily family = new FontFamily(fontName);
			FontStyle style = isItalic ? FontStyles.Italic : FontStyles.Normal;
			FontWeight weight = isBold ? FontWeights.Bold : FontWeights.Normal;
			Typeface typeface = new Typeface(family, style, weight, FontStretches.Medium);
			GlyphTypeface glyphTypeface;
			// The stream is parsed as face 0 and then closed. If the same style and weight also
			// fail on the fallback family, otfFont keeps its previous value.
			if (typeface.TryGetGlyphTypeface(out glyphTypeface))
			{
				Stream stream = glyphTypeface.GetFontStream();
				InsertPlugin(stream, 0);
				stream.Close();
				stream = null;
				return;
			}
			Typeface fallbackTypeface = new Typeface(new FontFamily(ReferenceTable.CloseTeltanex(44173)), style, weight, FontStretches.Medium);
			if (fallbackTypeface.TryGetGlyphTypeface(out glyphTypeface))
			{
				Stream fallbackStream = glyphTypeface.GetFontStream();
				InsertPlugin(fallbackStream, 0);
				fallbackStream.Close();
			}
		}
	}
}
