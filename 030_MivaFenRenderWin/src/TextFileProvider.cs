/*
 * Supplies font data and metrics for one font, loaded either from a font file stream or from an
 * installed system font found by name. SearchFile(Stream, int) parses the stream with
 * OtfStreamParser and either returns raw CFF table bytes or fills in the metrics.
 * SearchFile(string) turns a font name into an installed family name and reads that font's tables
 * through GDI. HideXmlFile copies the metrics into the inherited fields, and JoinDisk,
 * ConnectAspect and CheckWindow answer per-glyph queries from the loaded tables.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Security;
using System.Threading;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Win
{
	internal class TextFileProvider : BuilderDictionary
	{
		/// <summary>
		/// The parsed font; it is set by either SearchFile overload and read by every query, so one
		/// of them must run first.
		/// </summary>
		private OtfFont parentPath;

		/// <summary>
		/// Maps lower-case, normalized family names to the names passed to the Font constructor; it
		/// is built once by the static constructor.
		/// </summary>
		private static Dictionary<string, string> urlLength;

		internal OtfFont ClosePage
		{
			get
			{
				return parentPath;
			}
		}

		/// <summary>
		/// Null when the font has no cmap table.
		/// </summary>
		internal override OtfEncodingRecordTable[] UncheckIcon
		{
			get
			{
				if (parentPath.CmapTable == null)
				{
					return null;
				}
				return parentPath.CmapTable.EncodingRecords;
			}
		}

		internal TextFileProvider()
		{
			base.generatorLength = ControlTree.nodeDisposed;
		}

		/// <summary>
		/// Reads the first 32-bit value of the stream and accepts it when it matches one of six
		/// fixed signatures; the stream position advances past the value.
		/// </summary>
		internal static bool CloneComponent(Stream nodeDisposed)
		{
			long num = PdfNumberReader.ReadUInt(nodeDisposed, new byte[8]);
			if (num != 65536 && num != 1953784678 && num != 1330926671 && num != 1953658213 && num != 1954115633)
			{
				return num == 131072;
			}
			return true;
		}

		/// <summary>
		/// rootVariable is passed unchanged to OtfStreamParser, together with the list of table
		/// tags to load.
		/// </summary>
		internal byte[] SearchFile(Stream nodeDisposed, int rootVariable)
		{
			int[] neededTables = new int[11]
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
			OtfStreamParser otfStreamParser = new OtfStreamParser(nodeDisposed, rootVariable, neededTables);
			parentPath = otfStreamParser.LoadFont();
			// When this tag yields a CFF table, its bytes are returned for the caller to parse and
			// no metrics are filled here; otherwise the method returns null.
			OtfCffTable otfCffTable = parentPath.GetFontTable(1128678944) as OtfCffTable;
			if (otfCffTable != null)
			{
				return otfCffTable.TableData;
			}
			// Metrics are filled only when the head, hhea and maxp tables are all present.
			if (parentPath.HeadTable != null && parentPath.HheaTable != null && parentPath.MaxpTable != null)
			{
				HideXmlFile();
			}
			return null;
		}

		/// <summary>
		/// Copies the glyph count, bounding box, units per em, ascent, descent, line spacing and
		/// underline data from the parsed tables, then calls BatchBuildIcon once they are all set.
		/// </summary>
		private void HideXmlFile()
		{
			ListOptions = parentPath.MaxpTable.NumGlyphs;
			OtfHeadTable headTable = parentPath.HeadTable;
			userDataAvailable = new BoundingBox(headTable.XMin, headTable.YMin, headTable.XMax, headTable.YMax);
			lineCount = headTable.UnitsPerEm;
			OtfHheaTable hheaTable = parentPath.HheaTable;
			reasonAvailable = hheaTable.Ascender;
			lockSet = hheaTable.Descender;
			// Line spacing is ascender minus descender plus line gap; for example, 800 - (-200) +
			// 90 = 1090.
			SortBookmark = (short)(reasonAvailable - lockSet + hheaTable.LineGap);
			OtfOS2Table os2Table = parentPath.Os2Table;
			// When hhea gives no ascent or descent, the OS/2 typographic values are used if either
			// is nonzero. Otherwise the Windows values are used, with the descent negated so it is
			// negative like the hhea descender. sessionMap is set only in this fallback.
			if (reasonAvailable == 0 && lockSet == 0 && os2Table != null)
			{
				if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
				{
					reasonAvailable = os2Table.STypoAscender;
					lockSet = os2Table.STypoDescender;
					sessionMap = (short)(reasonAvailable - lockSet + os2Table.STypoLineGap);
				}
				else
				{
					reasonAvailable = (short)os2Table.UsWinAscent;
					lockSet = (short)(0 - os2Table.UsWinDescent);
					sessionMap = (short)(reasonAvailable - lockSet);
				}
			}
			rootFont = (short)hheaTable.AdvanceWidthMax;
			childContainer = sessionMap;
			OtfPostTable postTable = parentPath.PostTable;
			if (postTable != null)
			{
				// Underline position minus half its thickness, with integer division: position
				// -100 and thickness 50 give -125.
				lastVersion = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
				firstPropStore = postTable.UnderlineThickness;
			}
			BatchBuildIcon();
		}

		/// <summary>
		/// A new ProjectType is built for each call. Glyph 0 is passed on as -1 when bit 4 of
		/// IncreaseMenu.DetachCondition is clear and CopySymbol is false.
		/// </summary>
		protected override GlyphDefinition JoinDisk(int nodeDisposed, double rootVariable, ExtensibleGraphicPath lockEnabled)
		{
			ProjectType projectType = new ProjectType(this);
			if ((IncreaseMenu.DetachCondition & 4) != 4 && nodeDisposed == 0 && !IncreaseMenu.CopySymbol)
			{
				nodeDisposed = -1;
			}
			return projectType.SaveOptions(nodeDisposed, IncreaseMenu.CopySymbol, rootVariable, lockEnabled);
		}

		/// <summary>
		/// Returns the glyph's advance width from hmtx, or -1 when the table is missing or the
		/// index falls outside its width array.
		/// </summary>
		internal override int ConnectAspect(int nodeDisposed)
		{
			int result = -1;
			OtfHmtxTable hmtxTable = parentPath.HmtxTable;
			if (hmtxTable != null && nodeDisposed >= 0 && nodeDisposed < hmtxTable.Widths.Length)
			{
				result = hmtxTable.Widths[nodeDisposed];
			}
			return result;
		}

		/// <summary>
		/// Looks the name up in the post table's glyph names. If it is absent there, the name is
		/// mapped to a character code through the Adobe glyph list and then through LoadSelection.
		/// Returns 0 when there is no post table or neither lookup succeeds.
		/// </summary>
		internal override int CheckWindow(string nodeDisposed)
		{
			int num = 0;
			if (parentPath.PostTable != null)
			{
				num = Array.IndexOf(parentPath.PostTable.GlyphNames, nodeDisposed);
				if (num == -1)
				{
					num = 0;
					int num2 = PdfAdobeGlyphList.LookupGlyphCode(nodeDisposed);
					if (num2 != 0)
					{
						num = (ushort)LoadSelection(num2);
					}
				}
			}
			return num;
		}

		/// <summary>
		/// Normalizes a font name and loads the matching installed font through GDI. The name loses
		/// a one-character prefix, everything from the first comma or hyphen, and anything up to a
		/// '+'. When it ends with the matching markers, 2, 2, 6 and then 4 characters are also
		/// removed. The 4-character marker anywhere in the name sets bold, and the 6-character
		/// marker or one other marker sets italic.
		/// </summary>
		[SecuritySafeCritical]
		internal void SearchFile(string nodeDisposed)
		{
			if (nodeDisposed.StartsWith(Pane.SplitSolution(42022)))
			{
				nodeDisposed = nodeDisposed.Substring(1);
			}
			// Three lookup keys are taken from the name before any trimming: the lower-case name
			// as it is, and that name with each of two strings removed.
			string text = nodeDisposed.ToLower();
			string text2 = text.Replace(Pane.SplitSolution(36548), "");
			string text3 = text.Replace(Pane.SplitSolution(42025), "");
			// Hyphens become commas so that the cut at the first comma below also drops a
			// hyphenated part; for example, "Family-X" becomes "Family".
			nodeDisposed = nodeDisposed.Replace('-', ',');
			bool flag = nodeDisposed.IndexOf(Pane.SplitSolution(36450)) != -1;
			bool flag2 = nodeDisposed.IndexOf(Pane.SplitSolution(43961)) != -1 || nodeDisposed.IndexOf(Pane.SplitSolution(43974)) != -1;
			int num = nodeDisposed.IndexOf(',');
			if (num != -1)
			{
				nodeDisposed = nodeDisposed.Substring(0, num);
			}
			num = nodeDisposed.IndexOf('+');
			if (num != -1)
			{
				nodeDisposed = nodeDisposed.Substring(num + 1);
			}
			if (nodeDisposed.EndsWith(Pane.SplitSolution(43989)))
			{
				nodeDisposed = nodeDisposed.Remove(nodeDisposed.Length - 2, 2);
			}
			if (nodeDisposed.EndsWith(Pane.SplitSolution(43994)))
			{
				nodeDisposed = nodeDisposed.Remove(nodeDisposed.Length - 2, 2);
			}
			if (nodeDisposed.EndsWith(Pane.SplitSolution(43961)))
			{
				nodeDisposed = nodeDisposed.Remove(nodeDisposed.Length - 6, 6).Trim();
			}
			if (nodeDisposed.EndsWith(Pane.SplitSolution(36450)))
			{
				nodeDisposed = nodeDisposed.Remove(nodeDisposed.Length - 4, 4).Trim();
			}
			// text4 is the trimmed name in lower case, with the same string removed that the
			// static map strips from its keys, so it can match those keys.
			string text4 = nodeDisposed.Replace(Pane.SplitSolution(42025), "").ToLower();
			FontStyle fontStyle = FontStyle.Regular;
			if (flag)
			{
				fontStyle |= FontStyle.Bold;
			}
			if (flag2)
			{
				fontStyle |= FontStyle.Italic;
			}
			// Keys are tried from the least to the most altered form, and a name that matches
			// nothing falls back to a fixed family. The prefix branch reads a key that the static
			// constructor always adds.
			if (nodeDisposed == "")
			{
				nodeDisposed = Pane.SplitSolution(43999);
			}
			else if (urlLength.ContainsKey(text))
			{
				nodeDisposed = urlLength[text];
			}
			else if (urlLength.ContainsKey(text2))
			{
				nodeDisposed = urlLength[text2];
			}
			else if (urlLength.ContainsKey(text3))
			{
				nodeDisposed = urlLength[text3];
			}
			else if (urlLength.ContainsKey(text4))
			{
				nodeDisposed = urlLength[text4];
			}
			else if (urlLength.ContainsKey(nodeDisposed.ToLower()))
			{
				nodeDisposed = urlLength[nodeDisposed.ToLower()];
			}
			else if (text4.StartsWith(Pane.SplitSolution(44026)) || text4.StartsWith(Pane.SplitSolution(44039)))
			{
				nodeDisposed = urlLength[Pane.SplitSolution(44026)];
			}
			else
			{
				nodeDisposed = Pane.SplitSolution(42556);
			}
			// The font is disposed as soon as the block ends, so LoadFont has to run inside the
			// using block while the font is still alive.
			using (Font parent = new Font(nodeDisposed, 10f, fontStyle))
			{
				OtfGdiParser otfGdiParser = new OtfGdiParser(parent, new int[11]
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
				});
				parentPath = otfGdiParser.LoadFont();
				HideXmlFile();
			}
		}

		/// <summary>
		/// The thread's culture and UI culture are switched to invariant while the installed family
		/// names are read, and the finally block restores both even if the enumeration throws.
		/// </summary>
		static TextFileProvider()
		{
			CultureInfo currentUICulture = Thread.CurrentThread.CurrentUICulture;
			CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
			urlLength = new Dictionary<string, string>();
			try
			{
				Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
				InstalledFontCollection installedFontCollection = new InstalledFontCollection();
				FontFamily[] families = installedFontCollection.Families;
				for (int i = 0; i < families.Length; i++)
				{
					// Keys get the same string removal and lower-casing that SearchFile applies to
					// the names it looks up.
					urlLength[families[i].Name.Replace(Pane.SplitSolution(42025), "").ToLower()] = families[i].Name;
				}
				// Fixed aliases are written after the installed families, so they override any
				// installed entry with the same key.
				urlLength[Pane.SplitSolution(44050)] = Pane.SplitSolution(44061);
				urlLength[Pane.SplitSolution(44092)] = Pane.SplitSolution(44113);
				urlLength[Pane.SplitSolution(44136)] = Pane.SplitSolution(44113);
				urlLength[Pane.SplitSolution(44151)] = Pane.SplitSolution(42556);
				urlLength[Pane.SplitSolution(44170)] = Pane.SplitSolution(44183);
				urlLength[Pane.SplitSolution(44214)] = Pane.SplitSolution(44183);
				urlLength[Pane.SplitSolution(44239)] = Pane.SplitSolution(44183);
				urlLength[Pane.SplitSolution(44026)] = Pane.SplitSolution(44276);
				urlLength[Pane.SplitSolution(44039)] = Pane.SplitSolution(44276);
				// This alias is added only when no installed family already produced the key.
				if (!urlLength.ContainsKey(Pane.SplitSolution(44295)))
				{
					urlLength[Pane.SplitSolution(44295)] = Pane.SplitSolution(44314);
				}
			}
			finally
			{
				Thread.CurrentThread.CurrentUICulture = currentUICulture;
				Thread.CurrentThread.CurrentCulture = currentCulture;
			}
		}
	}
}
