/*
 * Builds a Type 1 font for PDF output, either from a metrics stream plus an optional font program
 * or from a font dictionary already in a document. The stream path parses text metrics through
 * BitmapInvoker or the other metrics form through DriveType. ReadMetrics then turns them into a
 * font dictionary with a 256-entry Widths array and a FontDescriptor, embedding the font program
 * when asked. Both constructors fill m_glyphWidths and the encoding first and call ReadFontMetrics
 * last, because it reads the descriptor back out of the font dictionary.
 */
using System;
using System.Linq;
using System.Text;
using MivaFen.Core.Encodings;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Core.Cos;
using System.IO;
using MivaFen.Win;

namespace MivaFen.Graphics
{
	/// <summary>
	/// The PdfType1Font class represents the Type 1 PDF font.
	/// </summary>
	public class PdfType1Font : PdfFont
	{
		/// <summary>
		/// Advance width for each single-byte code 0–255. It stays null when a loaded font
		/// dictionary has no Widths array, and GetCharWidth then returns 0 for every character.
		/// </summary>
		private double[] m_glyphWidths = null;

		/// <summary>
		/// AFMmetrics picks the parser, and fontStream is read only when embed is true. The
		/// encoding is always MemoryEditor.RemoveAssistant, whatever the metrics say.
		/// ReadFontMetrics must come after cosFont is set, since it reads the descriptor through
		/// CosFont.
		/// </summary>
		internal PdfType1Font(Stream metricsStream, bool AFMmetrics, Stream fontStream, double size, bool embed)
		{
			Size = size;
			MivaFen.Win.DirectoryHelper metricsDictionary;
			if (AFMmetrics)
			{
				metricsDictionary = BitmapInvoker.InsertMethod(metricsStream);
			}
			else
			{
                // The constructor string is read by DriveType only when the metrics hold no face
                // name.
                MivaFen.Win.DriveType metricsReader = new MivaFen.Win.DriveType("");
				metricsDictionary = metricsReader.ConnectActivity(metricsStream);
			}

			cosFont = ReadMetrics(metricsDictionary, embed ? fontStream : null);
			encoding = MemoryEditor.RemoveAssistant;
			ReadFontMetrics();
		}

		internal PdfType1Font(PdfCosDictionary fontDictionary)
		{
			cosFont = fontDictionary;
			PdfCosArray widths = fontDictionary[PdfNames.Widths] as PdfCosArray;
			if (widths != null)
			{
				double[] tmpWidths = widths.ExtractCommand();
				int firstChar = fontDictionary.SplitCommand(ActivatorEditor.ConnectActivity(71900), 0);
				int lastChar = fontDictionary.SplitCommand(ActivatorEditor.ConnectActivity(73354), 255);
				m_glyphWidths = new double[256];
				// Widths entry i belongs to code firstChar + i. With firstChar 32 and 95 widths,
				// codes 32–126 are filled and code 65 gets tmpWidths[33]. The loop starts no lower
				// than 0 and stops at lastChar, at code 255 or at the end of the array, so other
				// codes keep width 0.
				for (int idx = Math.Max(firstChar, 0); idx <= lastChar && idx < m_glyphWidths.Length; idx++)
				{
					int widthIndex = idx - firstChar;
					if (widthIndex < 0 || widthIndex >= tmpWidths.Length) { break; }
					m_glyphWidths[idx] = tmpWidths[widthIndex];
				}
			}

			// Width lookups and text encoding follow this dictionary's Encoding entry rather than
			// the fixed encoding the stream constructor uses.
			PdfCosObject encodingObject = fontDictionary[PdfNames.Encoding];
			encoding = PdfEncoding.DisconnectPartition(encodingObject);
			ReadFontMetrics();
		}

		/// <summary>
		/// Creates the PdfType1Font from AFM metrics and Font external files.
		/// </summary>
		/// <param name="metricsFile">AFM metrics file for a Type 1 font.</param>
		/// <param name="fontFile">Font file for a Type 1 font.</param>
		/// <param name="size">Size of the font.</param>
		/// <param name="embed">Embed font for PDF document.</param>
		/// <returns>New instance of the PdfType1Font class.</returns>
		public static PdfType1Font CreateWithAfmMetrics(string metricsFile, string fontFile, double size, bool embed)
		{
			// Both files are opened read-only and closed when the overload returns. This works
			// because the constructor has already parsed the metrics and copied the font program
			// into its own stream by then.
			using (FileStream settingsStream = new FileStream(metricsFile, FileMode.Open, FileAccess.Read, FileShare.Read))
			using (FileStream lastFontStream = new FileStream(fontFile, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				return CreateWithAfmMetrics(settingsStream, lastFontStream, size, embed);
			}
		}
		public static PdfType1Font CreateWithPfmMetrics(string metricsFile, string fontFile, double size, bool embed)
		{
			using (FileStream settingsStream = new FileStream(metricsFile, FileMode.Open, FileAccess.Read, FileShare.Read))
			using (FileStream lastFontStream = new FileStream(fontFile, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				return CreateWithPfmMetrics(settingsStream, lastFontStream, size, embed);
			}
		}

		/// <summary>
		/// Creates the PdfType1Font from AFM metrics and Font streams.
		/// </summary>
		/// <param name="metricsStream">AFM metrics stream for a Type 1 font.</param>
		/// <param name="fontStream">Font binary file stream for a Type 1 font.</param>
		/// <param name="size">Size of the font.</param>
		/// <param name="embed">Embed font for PDF document.</param>
		/// <returns>New instance of the PdfType1Font class.</returns>
		public static PdfType1Font CreateWithAfmMetrics(Stream metricsStream, Stream fontStream, double size, bool embed)
		{
			return new PdfType1Font(metricsStream, true, fontStream, size, embed);
		}

		public static PdfType1Font CreateWithPfmMetrics(Stream metricsStream, Stream fontStream, double size, bool embed)
		{
			return new PdfType1Font(metricsStream, false, fontStream, size, embed);
		}

		private PdfCosDictionaryContainer ReadMetrics(DirectoryHelper metricsDictionary, Stream lastFontStream)
		{
			// Every code 0–255 gets a width: the one found in CleanDialog, else AllocateAssistant,
			// which both parsers set to the width of code 32 (0 when absent). This is why
			// FirstChar is always 0 and LastChar always 255.
			m_glyphWidths = new double[256];
			for (int charCode = 0; charCode < 256; charCode++)
			{
				if (metricsDictionary.CleanDialog.ContainsKey(charCode))
				{
					m_glyphWidths[charCode] = metricsDictionary.CleanDialog[charCode];
				}
				else
				{
					m_glyphWidths[charCode] = metricsDictionary.AllocateAssistant;
				}
			}

			PdfCosDictionaryContainer dict = new PdfCosDictionaryContainer();
			dict[PdfNames.Type] = PdfNames.FontDescriptor;
			// FontName, BaseFont and Name get the same prefix joined to the converted
			// FindSolution, so the descriptor and the font dictionary agree on the name.
			dict[PdfNames.FontName] = new PdfCosName(ActivatorEditor.ConnectActivity(525) + PaneAttribute.DisconnectMemory(metricsDictionary.FindSolution));
			dict[PdfNames.CapHeight] = new PdfCosNumber(metricsDictionary.DisconnectPartition);
			dict[PdfNames.Ascent] = new PdfCosNumber(metricsDictionary.GenerateSelection);
			dict[PdfNames.Descent] = new PdfCosNumber(metricsDictionary.SearchMenu);
			dict[PdfNames.ItalicAngle] = new PdfCosNumber(metricsDictionary.SortSolution);
			dict[PdfNames.StemV] = new PdfCosNumber(metricsDictionary.DeleteOptions);
			dict[PdfNames.FontBBox] = new PdfCosArray(metricsDictionary.ListComponent);
			dict[PdfNames.Flags] = new PdfCosNumber(metricsDictionary.InsertComponent);

			if (lastFontStream != null)
			{
				int[] fileStreamLengths = new int[3];
				// FileDesigner copies the three segments back to back and reports their header
				// lengths, which become Length1–Length3. The stream is marked FlateDecode, so
				// Filter.FindComponent's output must match that filter. The uncompressed copy is
				// disposed once compressed.
				var file = FileDesigner.InsertMethod(lastFontStream, out fileStreamLengths);
				PdfCosStream fontFileStream = new PdfCosStream();
				fontFileStream.InternalStream = Filter.FindComponent(file);
				file.Dispose();
				file = null;
				fontFileStream[PdfNames.Filter] = PdfNames.FlateDecode;
				fontFileStream[PdfNames.Length1] = new PdfCosNumber(fileStreamLengths[0]);
				fontFileStream[PdfNames.Length2] = new PdfCosNumber(fileStreamLengths[1]);
				fontFileStream[PdfNames.Length3] = new PdfCosNumber(fileStreamLengths[2]);
				dict[PdfNames.FontFile] = fontFileStream;
			}

			PdfCosDictionaryContainer fontDict = new PdfCosDictionaryContainer()
			{
				[PdfNames.Type] = PdfNames.Font,
				[PdfNames.Subtype] = PdfNames.Type1,

			};
			fontDict[PdfNames.BaseFont] = new PdfCosName(ActivatorEditor.ConnectActivity(525) + PaneAttribute.DisconnectMemory(metricsDictionary.FindSolution));
			fontDict[PdfNames.Name] = new PdfCosName(ActivatorEditor.ConnectActivity(525) + PaneAttribute.DisconnectMemory(metricsDictionary.FindSolution));
			// The dictionary always declares WinAnsiEncoding, independent of the encoding object
			// the constructor assigns.
			fontDict[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
			fontDict[PdfNames.FirstChar] = new PdfCosNumber(0);
			fontDict[PdfNames.LastChar] = new PdfCosNumber(255);
			PdfCosArray widthsCosArray = new PdfCosArray(m_glyphWidths);
			fontDict[PdfNames.Widths] = widthsCosArray;
			fontDict[PdfNames.FontDescriptor] = dict;
			return fontDict;
		}

		/// <summary>
		/// When the font has no descriptor, fontMetrics is left as it was. Each numeric entry falls
		/// back to 0, and a missing FontBBox falls back to four zeros.
		/// </summary>
		private void ReadFontMetrics()
		{
			PdfCosDictionary dict = CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (dict != null)
			{
				// Substring(1) drops the first character of the stored name before conversion.
				string fontName = PaneAttribute.GenerateToolbar(dict.ClearEditor(ActivatorEditor.ConnectActivity(69439), ActivatorEditor.ConnectActivity(525)).Substring(1));
				var BBox = dict[PdfNames.FontBBox] as PdfCosArray;
				if (BBox == null)
				{
					BBox = new PdfCosArray(new double[4]); ;
				}
				double ascent = dict.ToggleStream(ActivatorEditor.ConnectActivity(69458), 0);
				double capHeight = dict.ToggleStream(ActivatorEditor.ConnectActivity(69473), 0);
				double descent = dict.ToggleStream(ActivatorEditor.ConnectActivity(69490), 0);
				double italicAngle = dict.ToggleStream(ActivatorEditor.ConnectActivity(69507), 0);
				double stemV = dict.ToggleStream(ActivatorEditor.ConnectActivity(69528), 0);
				double stemH = dict.ToggleStream(ActivatorEditor.ConnectActivity(69545), 0);
				double xHeight = dict.ToggleStream(ActivatorEditor.ConnectActivity(69558), 0);
				double underlineThickness = dict.ToggleStream(ActivatorEditor.ConnectActivity(69571), 0);
				double underlinePosition = dict.ToggleStream(ActivatorEditor.ConnectActivity(69590), 0);

				fontMetrics = new PdfFontMetrics(	fontName,
													ascent,
													capHeight,
													descent,
													italicAngle,
													stemV,
													stemH,
													xHeight,
													underlineThickness,
													underlinePosition,
													BBox.ExtractCommand());
			}
		}

		/// <summary>
		/// Tries one descriptor entry, then the entry ReadFontMetrics reads as ascent, treating -1
		/// as missing; 750 is used when both are absent or negative. The value is per 1000 units of
		/// font size, so size 12 and 700 give 8.4.
		/// </summary>
		internal override double ConnectMemory
		{
			get
			{
				double capHeight = 750;
				PdfCosDictionary dict = CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
				capHeight = dict.ToggleStream(ActivatorEditor.ConnectActivity(69507), -1);
				if (capHeight < 0) { capHeight = dict.ToggleStream(ActivatorEditor.ConnectActivity(69458), -1); }
				if (capHeight < 0) { capHeight = 750; }
				return Size * capHeight / 1000.0;
			}
		}

		internal override double ChangePlugin
		{
			get
			{
				return Size;
			}
		}

		internal override bool EditDatabase
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The encoding argument is ignored: text is always encoded with this font's own encoding,
		/// so the codes match m_glyphWidths.
		/// </summary>
		internal override byte[] DisposeSymbol(PdfEncoding encoding, string str, double[] charCodes, bool SetNonEncodableCharactersToX20)
		{
			return base.DisposeSymbol(this.encoding, str, charCodes, SetNonEncodableCharactersToX20);
		}
		/// <summary>
		/// Gets the width, in text space units, of the specified character if that character were rendered by using this font.
		/// </summary>
		/// <param name="charCode">The character.</param>
		/// <returns>The width, in text space units, of the specified character according to the metrics of this font.</returns>
		public override double GetCharWidth(char charCode)
		{
            // The first code of the encoded character indexes the width table: if 'A' encodes to
            // 65, the width is m_glyphWidths[65]. A code past the table, or a null table, gives 0.
            var encodedStr = encoding.ChangePlugin(charCode.ToString());

			double width = 0;
			if (m_glyphWidths != null && encodedStr[0] < m_glyphWidths.Length)
			{
				width = m_glyphWidths[encodedStr[0]];
			}

            return width;
		}

	}
};
