/*
 * Maps a requested font name to an installed WPF font family, parses that family's font stream
 * through OtfStreamParser and serves the parsed font's metrics, widths, glyph indices and encoding
 * records to the AddinScope base. The static constructor fills a shared lookup from lowercased
 * family names to WPF family sources before any instance exists. GenerateXmlFile(string)
 * normalises the name, picks a family and feeds its stream to GenerateXmlFile(Stream, int), which
 * stores the parsed font in instance. ClearOutline, DetachReference, LoadNetwork and CopyTextFile
 * all read instance, so they need one of those loads to have run first.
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

namespace SeldaZo
{
	internal class DockingPaneTable : AddinScope
	{
		OtfFont instance;

		/// <summary>
		/// Keys are lowercased names; values are family sources that can be passed to the
		/// FontFamily constructor.
		/// </summary>
		private static Dictionary<string, string> addressNetwork;

		internal DockingPaneTable()
			: base()
		{
			this.messageEnabled = DriveEditor.logPosition;
		}

		static DockingPaneTable()
		{
			addressNetwork = new Dictionary<string, string>();

			foreach (FontFamily source in Fonts.SystemFontFamilies)
			{
				// The indexer overwrites, so when two installed families reduce to the same key,
				// the later one in enumeration order wins.
				addressNetwork[source.Source.Replace(DomainResolver.SearchEditor(43642), "").ToLower()] = source.Source;
			}

			// These four assignments overwrite any key taken from the system list, while the entry
			// below is added only when that key is absent.
			addressNetwork[DomainResolver.SearchEditor(45643)] = DomainResolver.SearchEditor(45654);
			addressNetwork[DomainResolver.SearchEditor(45685)] = DomainResolver.SearchEditor(45706);
			addressNetwork[DomainResolver.SearchEditor(45729)] = DomainResolver.SearchEditor(45706);
			addressNetwork[DomainResolver.SearchEditor(45744)] = DomainResolver.SearchEditor(44173);
			if (!addressNetwork.ContainsKey(DomainResolver.SearchEditor(45763)))
			{
				addressNetwork[DomainResolver.SearchEditor(45763)] = DomainResolver.SearchEditor(45782);
			}
		}

		internal OtfFont ClearOutline
		{
			get { return instance; }
		}

		internal override OtfEncodingRecordTable[] DetachReference
		{
			get
			{
				// Returns null when the parsed font has no cmap table, rather than an empty array.
				if (instance.CmapTable == null)
					return null;

				return instance.CmapTable.EncodingRecords;
			}
		}

		internal static bool PrintTextFile(Stream logPosition)
		{
			long format = MivaFen.Services.PdfNumberReader.ReadUInt(logPosition, new byte[8]);

			// Compares the first value read from the stream against six accepted values and does
			// not parse any further.
			return format == 65536L || format == 1953784678L || format == 1330926671L || format == 1953658213L || format == 1954115633L || format == 131072L;
		}

		internal byte[] GenerateXmlFile(Stream logPosition, int managerInitialized)
		{
			int[] tabLookup = { 1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214, 1128678944 };

			// The parser is given the stream, the caller's integer and the list of table values in
			// tabLookup.
			OtfStreamParser someParser = new OtfStreamParser(logPosition, managerInitialized, tabLookup);
			instance = someParser.LoadFont();

			// When the font yields an OtfCffTable, its raw bytes are returned and the metrics copy
			// below is skipped.
			OtfCffTable cffTable = instance.GetFontTable(1128678944) as OtfCffTable;
			if (cffTable != null)
				return cffTable.TableData;

			// Metrics are copied only when head, hhea and maxp were all parsed; otherwise the base
			// fields keep their prior values.
			if (instance.HeadTable != null && instance.HheaTable != null && instance.MaxpTable != null)
				CloneDockingPane();

			return null;
		}

		private void CloneDockingPane()
		{
			this.HideDrive = instance.MaxpTable.NumGlyphs;

			OtfHeadTable headTable = instance.HeadTable;

			this.queryEnabled = new BoundingBox(headTable.XMin, headTable.YMin, headTable.XMax, headTable.YMax);
			this.outputHandle = headTable.UnitsPerEm;

			OtfHheaTable hheaTable = instance.HheaTable;

			this.nextLog = hheaTable.Ascender;
			this.reasonToken = hheaTable.Descender;
			// Line height is ascender minus descender plus gap, because hhea stores the descender
			// as a negative value: 1800, -400 and 100 give 2300.
			this.TestCommand = (short)(nextLog - reasonToken + hheaTable.LineGap);

			OtfOS2Table os2Table = instance.Os2Table;

			// OS/2 values are used only when hhea reports zero for both ascender and descender.
			if (nextLog == 0 && reasonToken == 0 && os2Table != null)
			{
				if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
				{
					this.nextLog = os2Table.STypoAscender;
					this.reasonToken = os2Table.STypoDescender;
					this.timerHandle = (short)(nextLog - reasonToken + os2Table.STypoLineGap);
				}
				else
				{
					this.nextLog = (short)os2Table.UsWinAscent;
					// The win descent is stored as a positive distance, so it is negated to match
					// the hhea sign; 1900 and 500 give 1900, -500 and a height of 2400.
					this.reasonToken = (short)(-os2Table.UsWinDescent);
					this.timerHandle = (short)(nextLog - reasonToken);
				}
			}

			this.firstVersion = (short)hheaTable.AdvanceWidthMax;
			// Takes timerHandle, which only the OS/2 branch above assigns within this method.
			this.nameEnabled = timerHandle;

			OtfPostTable postTable = instance.PostTable;
			if (postTable != null)
			{
				// Shifts the underline by half its thickness: a position of -100 and thickness of
				// 50 give -125.
				this.messagePosition = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
				this.lineCollection = postTable.UnderlineThickness;
			}

			CloneEmulator();
		}

		protected override GlyphDefinition SaveTemplate(int logPosition, double managerInitialized, ExtensibleGraphicPath pathHeader)
		{
			EmulatorAttribute cffGlyphList = new EmulatorAttribute(this);

			// Unless bit value 4 of OrderContext is set, glyph 0 becomes -1 when ViewXmlFile is
			// false; with the bit set, 0 is passed through.
			if ((AttachStream.OrderContext & 4) != 4)
			{
				if (logPosition == 0 && AttachStream.ViewXmlFile == false)
					logPosition = -1;
			}

			return cffGlyphList.SortAddin(logPosition, AttachStream.ViewXmlFile, managerInitialized, pathHeader);
		}

		internal override int LoadNetwork(int logPosition)
		{
			int width = -1;
			OtfHmtxTable hmtxTable = instance.HmtxTable;
			if (hmtxTable != null)
			{
				// Indices outside the widths array, and a missing hmtx table, both yield -1.
				if (logPosition >= 0 && logPosition < hmtxTable.Widths.Length)
				{
					width = hmtxTable.Widths[logPosition];
				}
			}
			return width;
		}

		internal override int CopyTextFile(string logPosition)
		{
			int glyphIndex = 0;
			if (instance.PostTable != null)
			{
				// Tries the post table's glyph names first; only on a miss does it go through the
				// Adobe glyph list code and HideMenu.
				glyphIndex = Array.IndexOf(instance.PostTable.GlyphNames, logPosition);
				// Either way, the result is 0 when the name is not found or there is no post
				// table.
				if (glyphIndex == -1)
				{
					glyphIndex = 0;
					int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(logPosition);
					if (glyphCode != 0)
					{
						glyphIndex = (ushort)HideMenu(glyphCode);
					}
				}
			}
			return glyphIndex;
		}

		internal void GenerateXmlFile(string logPosition)
		{
			if (logPosition.StartsWith(DomainResolver.SearchEditor(1)))
				logPosition = logPosition.Substring(1);

			// The lowercased variants keep the hyphens and style parts, so the first two lookups
			// below try the name as given.
			string logPositionLower = logPosition.ToLower();
			string logPositionLower2 = logPositionLower.Replace(DomainResolver.SearchEditor(38364), "");
			string logPositionLower3 = logPositionLower.Replace(DomainResolver.SearchEditor(43642), "");

			logPosition = logPosition.Replace('-', ',');

			// Style flags are read before the comma cut, so a style after the hyphen still counts.
			bool isBold = (logPosition.IndexOf(DomainResolver.SearchEditor(38266)) >= 0);
			bool isItalic = (logPosition.IndexOf(DomainResolver.SearchEditor(45578)) != -1 || (logPosition.IndexOf(DomainResolver.SearchEditor(45591)) >= 0));

			// Cutting at the first comma drops the style part: "Name-Bold" becomes "Name,Bold",
			// then "Name".
			int index = logPosition.IndexOf(',');
			if (index != -1)
				logPosition = logPosition.Substring(0, index);

			// Drops everything up to the first '+', so "ABCDEF+Name" becomes "Name".
			index = logPosition.IndexOf('+');
			if (index != -1)
				logPosition = logPosition.Substring(index + 1);

			// These four suffix checks strip in this fixed order, each removing a fixed number of
			// characters, and the last two trim the remainder.
			if (logPosition.EndsWith(DomainResolver.SearchEditor(45606)))
				logPosition = logPosition.Remove(logPosition.Length - 2, 2);

			if (logPosition.EndsWith(DomainResolver.SearchEditor(45611)))
				logPosition = logPosition.Remove(logPosition.Length - 2, 2);

			if (logPosition.EndsWith(DomainResolver.SearchEditor(45578)))
				logPosition = logPosition.Remove(logPosition.Length - 6, 6).Trim();

			if (logPosition.EndsWith(DomainResolver.SearchEditor(38266)))
				logPosition = logPosition.Remove(logPosition.Length - 4, 4).Trim();

			string logPosition2 = logPosition.Replace(DomainResolver.SearchEditor(43642), "").ToLower();

			// Lookup goes from the raw lowercased name to the stripped base name; a name left
			// empty by stripping gets a fixed default, and a name found under no key gets a fixed
			// fallback.
			if (logPosition == "")
			{
				logPosition = DomainResolver.SearchEditor(45616);
			}
			else if (addressNetwork.ContainsKey(logPositionLower))
			{
				logPosition = addressNetwork[logPositionLower];
			}
			else if (addressNetwork.ContainsKey(logPositionLower2))
			{
				logPosition = addressNetwork[logPositionLower2];
			}
			else if (addressNetwork.ContainsKey(logPositionLower3))
			{
				logPosition = addressNetwork[logPositionLower3];
			}
			else if (addressNetwork.ContainsKey(logPosition2))
			{
				logPosition = addressNetwork[logPosition2];
			}
			else if (addressNetwork.ContainsKey(logPosition.ToLower()))
			{
				logPosition = addressNetwork[logPosition.ToLower()];
			}
			else
			{
				logPosition = DomainResolver.SearchEditor(44173);
			}

			FontFamily family = new FontFamily(logPosition);
			FontStyle fontStyle = (isItalic ? FontStyles.Italic : FontStyles.Normal);
			FontWeight fontWeight = (isBold ? FontWeights.Bold : FontWeights.Normal);

			Typeface typeface = new Typeface(family, fontStyle, fontWeight, FontStretches.Medium);

			GlyphTypeface glyphTypeface;
			// If the chosen family has no glyph typeface for this style and weight, the fixed
			// fallback family is tried with the same style and weight.
			if (typeface.TryGetGlyphTypeface(out glyphTypeface))
			{
				Stream stream = glyphTypeface.GetFontStream();

				// The returned bytes are not used; the call's effect is the font stored in
				// instance.
				byte[] fontData = GenerateXmlFile(stream, 0);

				stream.Close();
				stream = null;
			}
			else
			{

				Typeface defaultTypeface = new Typeface(new FontFamily(DomainResolver.SearchEditor(44173)), fontStyle, fontWeight, FontStretches.Medium);

				if (defaultTypeface.TryGetGlyphTypeface(out glyphTypeface))
				{
					Stream stream = glyphTypeface.GetFontStream();

					byte[] fontData = GenerateXmlFile(stream, 0);

					stream.Close();
				}
			}
		}
	}
}
