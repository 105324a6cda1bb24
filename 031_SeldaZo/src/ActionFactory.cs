/*
 * Loads an OpenType or TrueType font into the inherited metric fields of a text serializer, and
 * resolves font names found in documents to installed system fonts. A static map, built once from
 * the system font families plus a few fixed aliases, turns normalized names into family sources.
 * DeleteMemory(string) cleans a name, picks a family, style and weight, opens the matching WPF
 * glyph typeface and passes its stream to DeleteMemory(Stream, int). That overload parses the font
 * into valuesCount and, unless the font has a CFF table, copies head, hhea, OS/2 and post metrics
 * through ViewMenu. The width, name and cmap lookups all read valuesCount, so they need a prior
 * successful load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
namespace SeldaZo
{
	internal class ActionFactory : TextFileSerializer
	{
		private OtfFont valuesCount;

		/// <summary>
		/// Maps lowercased, normalized family names to WPF family sources; it is shared by all
		/// instances and only read after the static constructor fills it.
		/// </summary>
		private static Dictionary<string, string> lockToken;

		internal ActionFactory()
		{
			userDataInitialized = FileProvider.colorAvailable;
		}

		static ActionFactory()
		{
			lockToken = new Dictionary<string, string>();
			using (IEnumerator<FontFamily> enumerator = Fonts.SystemFontFamilies.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					FontFamily current = enumerator.Current;
					// Keys drop one fixed substring and are lowercased so DeleteMemory(string) can
					// match names written without it; a later family whose key collides overwrites
					// the earlier one.
					lockToken[current.Source.Replace(DiskLayout.DetachAction(31563), "").ToLower()] = current.Source;
				}
			}
			// These fixed aliases are set after the system scan, so they replace any system family
			// that produced the same key.
			lockToken[DiskLayout.DetachAction(45391)] = DiskLayout.DetachAction(45402);
			lockToken[DiskLayout.DetachAction(45433)] = DiskLayout.DetachAction(45454);
			lockToken[DiskLayout.DetachAction(45477)] = DiskLayout.DetachAction(45454);
			lockToken[DiskLayout.DetachAction(45492)] = DiskLayout.DetachAction(43921);
			// This entry is only a default: an installed family with the same key wins.
			if (!lockToken.ContainsKey(DiskLayout.DetachAction(45511)))
			{
				lockToken[DiskLayout.DetachAction(45511)] = DiskLayout.DetachAction(45530);
			}
		}

		internal OtfFont BuildLine
		{
			get
			{
				return valuesCount;
			}
		}

		internal override OtfEncodingRecordTable[] IncreaseFunction
		{
			get
			{
				// Null when the parsed font has no cmap table; reading this before a font is
				// loaded throws because valuesCount is still null.
				if (valuesCount.CmapTable == null)
				{
					return null;
				}
				return valuesCount.CmapTable.EncodingRecords;
			}
		}

		internal static bool DisableDrive(Stream colorAvailable)
		{
			// Reads one unsigned value from the stream's current position and accepts the stream
			// only when it equals one of six fixed constants; anything else returns false.
			long num = PdfNumberReader.ReadUInt(colorAvailable, new byte[8]);
			if (num != 65536 && num != 1953784678 && num != 1330926671 && num != 1953658213 && num != 1954115633)
			{
				return num == 131072;
			}
			return true;
		}

		internal byte[] DeleteMemory(Stream colorAvailable, int outputCount)
		{
			// Table identifiers the parser is told to keep; the last one is the identifier checked
			// below for CFF data.
			int[] acceptedChilds = new int[11]
			{
				1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214,
				1128678944
			};
			OtfStreamParser otfStreamParser = new OtfStreamParser(colorAvailable, outputCount, acceptedChilds);
			valuesCount = otfStreamParser.LoadFont();
			// A CFF-based font returns its raw table bytes to the caller and skips the metric
			// setup; any other font returns null after ViewMenu fills the inherited fields.
			if (valuesCount.GetFontTable(1128678944) is OtfCffTable otfCffTable)
			{
				return otfCffTable.TableData;
			}
			ViewMenu();
			return null;
		}

		private void ViewMenu()
		{
			ViewMenuItem = valuesCount.MaxpTable.NumGlyphs;
			OtfHeadTable headTable = valuesCount.HeadTable;
			pathHandle = new BoundingBox(headTable.XMin, headTable.YMin, headTable.XMax, headTable.YMax);
			namesID = headTable.UnitsPerEm;
			OtfHheaTable hheaTable = valuesCount.HheaTable;
			parentPath = hheaTable.Ascender;
			valuesDisposed = hheaTable.Descender;
			// Line height from hhea: ascender 800, descender -200 and line gap 90 give 800 + 200 +
			// 90 = 1090.
			RegisterAction = (short)(parentPath - valuesDisposed + hheaTable.LineGap);
			OtfOS2Table os2Table = valuesCount.Os2Table;
			// OS/2 supplies ascender and descender only when hhea gives no vertical extent,
			// preferring the typo values and falling back to the Windows ones.
			if (parentPath == 0 && valuesDisposed == 0 && os2Table != null)
			{
				if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
				{
					parentPath = os2Table.STypoAscender;
					valuesDisposed = os2Table.STypoDescender;
					containerLength = (short)(parentPath - valuesDisposed + os2Table.STypoLineGap);
				}
				else
				{
					parentPath = (short)os2Table.UsWinAscent;
					// The Windows descent is stored as a positive distance, so it is negated to
					// match the negative descender used above.
					valuesDisposed = (short)(0 - os2Table.UsWinDescent);
					containerLength = (short)(parentPath - valuesDisposed);
				}
			}
			previousNode = (short)hheaTable.AdvanceWidthMax;
			// containerLength is assigned only in the OS/2 fallback above; otherwise cancelHandle
			// takes the value the field already held.
			cancelHandle = containerLength;
			OtfPostTable postTable = valuesCount.PostTable;
			if (postTable != null)
			{
				// The underline offset is moved down by half the thickness using integer division:
				// position -100 and thickness 50 give -125.
				lockID = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
				categoryCount = postTable.UnderlineThickness;
			}
			FreeDrive();
		}

		protected override GlyphDefinition CheckGroup(int colorAvailable, double outputCount)
		{
			BitmapLoader bitmapLoader = new BitmapLoader(this);
			// When bit 4 of SearchMenu.PublishStub is clear and GenerateFile is off, code 0
			// becomes -1 before BitmapLoader resolves it; with bit 4 set, 0 passes through
			// unchanged.
			if ((SearchMenu.PublishStub & 4) != 4 && colorAvailable == 0 && !SearchMenu.GenerateFile)
			{
				colorAvailable = -1;
			}
			return bitmapLoader.ResolvePane(colorAvailable, SearchMenu.GenerateFile, outputCount);
		}

		internal override int RegisterFile(int colorAvailable)
		{
			int result = -1;
			OtfHmtxTable hmtxTable = valuesCount.HmtxTable;
			// Gives the hmtx advance width for a glyph index, or -1 when the table is absent or
			// the index lies outside Widths, for example index 200 in a 200-entry table.
			if (hmtxTable != null && colorAvailable >= 0 && colorAvailable < hmtxTable.Widths.Length)
			{
				result = hmtxTable.Widths[colorAvailable];
			}
			return result;
		}

		internal override int ViewImage(string colorAvailable)
		{
			int num = 0;
			if (valuesCount.PostTable != null)
			{
				// The name is first looked up in the post table's name list. Only if it is absent
				// there is it turned into a character code through the Adobe Glyph List and mapped
				// to a glyph with SaveImage. Unresolved names, and fonts without a post table,
				// give glyph 0.
				num = Array.IndexOf(valuesCount.PostTable.GlyphNames, colorAvailable);
				if (num == -1)
				{
					num = 0;
					int num2 = PdfAdobeGlyphList.LookupGlyphCode(colorAvailable);
					if (num2 != 0)
					{
						num = (ushort)SaveImage(num2);
					}
				}
			}
			return num;
		}

		internal void DeleteMemory(string colorAvailable)
		{
			// A leading marker is dropped as one character. Three lookup keys are then taken from
			// the full lowercased name before any further trimming.
			if (colorAvailable.StartsWith(DiskLayout.DetachAction(1)))
			{
				colorAvailable = colorAvailable.Substring(1);
			}
			string text = colorAvailable.ToLower();
			string key = text.Replace(DiskLayout.DetachAction(38115), "");
			string key2 = text.Replace(DiskLayout.DetachAction(31563), "");
			// Dashes become commas so that suffixes after either are cut together; the bold and
			// italic flags are read from the whole name before that cut.
			colorAvailable = colorAvailable.Replace('-', ',');
			bool flag = colorAvailable.IndexOf(DiskLayout.DetachAction(38017)) != -1;
			bool flag2 = colorAvailable.IndexOf(DiskLayout.DetachAction(45326)) != -1 || colorAvailable.IndexOf(DiskLayout.DetachAction(45339)) != -1;
			// Cut at the first comma, then keep what follows a '+' prefix: 'ABC+Foo-Extra' becomes
			// 'ABC+Foo,Extra', then 'ABC+Foo', then 'Foo'.
			int num = colorAvailable.IndexOf(',');
			if (num != -1)
			{
				colorAvailable = colorAvailable.Substring(0, num);
			}
			num = colorAvailable.IndexOf('+');
			if (num != -1)
			{
				colorAvailable = colorAvailable.Substring(num + 1);
			}
			// Fixed suffixes of two, two, six and four characters are removed in this order, each
			// only if present.
			if (colorAvailable.EndsWith(DiskLayout.DetachAction(45354)))
			{
				colorAvailable = colorAvailable.Remove(colorAvailable.Length - 2, 2);
			}
			if (colorAvailable.EndsWith(DiskLayout.DetachAction(45359)))
			{
				colorAvailable = colorAvailable.Remove(colorAvailable.Length - 2, 2);
			}
			if (colorAvailable.EndsWith(DiskLayout.DetachAction(45326)))
			{
				colorAvailable = colorAvailable.Remove(colorAvailable.Length - 6, 6).Trim();
			}
			if (colorAvailable.EndsWith(DiskLayout.DetachAction(38017)))
			{
				colorAvailable = colorAvailable.Remove(colorAvailable.Length - 4, 4).Trim();
			}
			string key3 = colorAvailable.Replace(DiskLayout.DetachAction(31563), "").ToLower();
			FontStyle style;
			// Candidate keys are tried from the least to the most trimmed form; an empty name and
			// a name with no match each get a fixed family.
			if (colorAvailable == "")
			{
				colorAvailable = DiskLayout.DetachAction(45364);
			}
			else if (lockToken.ContainsKey(text))
			{
				colorAvailable = lockToken[text];
			}
			else if (lockToken.ContainsKey(key))
			{
				colorAvailable = lockToken[key];
			}
			else if (lockToken.ContainsKey(key2))
			{
				colorAvailable = lockToken[key2];
			}
			else if (lockToken.ContainsKey(key3))
			{
				colorAvailable = lockToken[key3];
			}
			else if (lockToken.ContainsKey(colorAvailable.ToLower()))
			{
				colorAvailable = lockToken[colorAvailable.ToLower()];
			}
			else
			{
				colorAvailable = DiskLayout.DetachAction(43921);
			}
			FontFamily fontFamily = new FontFamily(colorAvailable);
			style = (flag2 ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal);
			FontWeight weight = flag ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
			// Stretch is always Medium, and the font stream is parsed for its effect on
			// valuesCount and the inherited metrics.
			if (new Typeface(fontFamily, style, weight, System.Windows.FontStretches.Medium).TryGetGlyphTypeface(out var glyphTypeface))
			{
				Stream stream = glyphTypeface.GetFontStream();
				byte[] result = DeleteMemory(stream, 0);
				stream.Close();
				stream = null;
				return;
			}
			// When no glyph typeface matches, the fixed fallback family is tried with the same
			// style and weight; if that also fails, nothing new is loaded and valuesCount keeps
			// its previous value.
			Typeface typeface = new Typeface(new FontFamily(DiskLayout.DetachAction(43921)), style, weight, System.Windows.FontStretches.Medium);
			if (typeface.TryGetGlyphTypeface(out glyphTypeface))
			{
				using Stream stream2 = glyphTypeface.GetFontStream();
				byte[] result2 = DeleteMemory(stream2, 0);
				stream2.Close();
			}
		}
	}
}
