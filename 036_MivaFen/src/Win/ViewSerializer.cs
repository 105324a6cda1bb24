/*
 * Builds a PDF Type0 font with one CIDFontType2 descendant from fixed tables in RegistryTable,
 * derives its metrics from that dictionary, fits text to a width and encodes each character as two
 * bytes. Every constructor, and every change of face, sets the dictionary first and then runs
 * LoadAction, which reads the font descriptor through CosFont. Name entries are indexed by face,
 * while the face divided by four picks the family row for all other data.
 */
namespace MivaFen.Win {
	using System;
	using System.Globalization;
	using System.Text;
	using MivaFen;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;

	internal class ViewSerializer : PdfFont {
		private ComponentStack fontFace;

		internal ViewSerializer(PdfStandardFontFace standardFontFace, double size) {
			int faceValue = (int)standardFontFace;
			// The standard enum value sits 100 above the matching face, so 105 becomes face 5.
			this.fontFace = (ComponentStack)(faceValue - 100);
			Size = size;
			cosFont = ProcessSelection();
			LoadAction();
		}

		internal ViewSerializer(ComponentStack fontFace, double size) {
			this.fontFace = fontFace;
			Size = size;
			cosFont = ProcessSelection();
			LoadAction();
		}

		/// <summary>
		/// fontFace keeps its default here, so BatchBuildDisk reads the family 0 row whatever the
		/// dictionary holds.
		/// </summary>
		internal ViewSerializer(PdfCosDictionary fontDictionary) {
			cosFont = fontDictionary;
			LoadAction();
		}
		
		internal ComponentStack ConnectRegistry {
			get {
				return fontFace;
			}
			set {
				if (value != fontFace) {
					fontFace = value;
					// The dictionary and metrics are rebuilt only when the face really changes.
					cosFont = ProcessSelection();
					LoadAction();
				}
			}
		}
		
		public override double GetCharWidth(char charCode) {
			return CloseOutline(charCode);
		}

		/// <summary>
		/// Widths are in thousandths of the font size: codes below 256 take 500 and all others take
		/// 1000, so at size 12 'A' measures 6.
		/// </summary>
		internal double CloseOutline(char charCode) {
			if (charCode < 256) {
				return 500;
			}
			return 1000;
		}

		private PdfCosDictionaryContainer ProcessSelection() {
			int faceIndex = (int)fontFace;
			// Four consecutive faces share one family row, so face 6 and face 7 both use family 1.
			int familyIndex = faceIndex / 4;

			PdfCosDictionary styleDictionary = new PdfCosDictionary();
			styleDictionary[PdfNames.Panose] = new PdfCosString(RegistryTable.syncObjectLength[familyIndex][3]);
			
			PdfCosDictionaryContainer descriptor = new PdfCosDictionaryContainer();
			descriptor[PdfNames.Type] = PdfNames.FontDescriptor;
			descriptor[PdfNames.FontName] = new PdfCosName(RegistryTable.reasonToken[faceIndex]);
			descriptor[PdfNames.Flags] = new PdfCosNumber(RegistryTable.rootReason[familyIndex]);
			descriptor[PdfNames.FontBBox] = new ProcessScope(RegistryTable.colorAvailable[familyIndex]);
			descriptor[PdfNames.ItalicAngle] = new PdfCosNumber(RegistryTable.sessionHeader[familyIndex][0]);
			descriptor[PdfNames.Ascent] = new PdfCosNumber(RegistryTable.sessionHeader[familyIndex][1]);
			descriptor[PdfNames.Descent] = new PdfCosNumber(RegistryTable.sessionHeader[familyIndex][2]);
			descriptor[PdfNames.Leading] = new PdfCosNumber(RegistryTable.sessionHeader[familyIndex][3]);
			descriptor[PdfNames.CapHeight] = new PdfCosNumber(RegistryTable.sessionHeader[familyIndex][4]);
			descriptor[PdfNames.XHeight] = new PdfCosNumber(RegistryTable.sessionHeader[familyIndex][5]);
			descriptor[PdfNames.StemV] = new PdfCosNumber(RegistryTable.sessionHeader[familyIndex][6]);
			descriptor[PdfNames.StemH] = new PdfCosNumber(RegistryTable.sessionHeader[familyIndex][7]);
			descriptor[PdfNames.AvgWidth] = new PdfCosNumber(RegistryTable.sessionHeader[familyIndex][8]);
			descriptor[PdfNames.MaxWidth] = new PdfCosNumber(RegistryTable.sessionHeader[familyIndex][9]);
			descriptor[PdfNames.MissingWidth] = new PdfCosNumber(RegistryTable.sessionHeader[familyIndex][10]);
			descriptor[PdfNames.Style] = styleDictionary;
			
			PdfCosDictionary systemInfo = new PdfCosDictionary();
			systemInfo[PdfNames.Registry] = new PdfCosString(RegistryTable.syncObjectLength[familyIndex][0]);
			systemInfo[PdfNames.Ordering] = new PdfCosString(RegistryTable.syncObjectLength[familyIndex][1]);
			systemInfo[PdfNames.Supplement] = new ProcessScope(RegistryTable.syncObjectLength[familyIndex][2]);

			PdfCosDictionaryContainer descendantFont = new PdfCosDictionaryContainer();
			descendantFont[PdfNames.Type] = PdfNames.Font;
			descendantFont[PdfNames.Subtype] = PdfNames.CIDFontType2;
			descendantFont[PdfNames.BaseFont] = new PdfCosName(RegistryTable.reasonToken[faceIndex]);
			descendantFont[PdfNames.CIDSystemInfo] = systemInfo;
			descendantFont[PdfNames.FontDescriptor] = descriptor;
			// Per-glyph widths come from the family table, with 1000 as the default for glyphs it
			// does not list.
			descendantFont[PdfNames.W] = new ProcessScope(RegistryTable.activeOutput[familyIndex]);
			descendantFont[PdfNames.DW] = new PdfCosNumber(1000);

			PdfCosDictionaryContainer font = new PdfCosDictionaryContainer {
				[PdfNames.Type] = PdfNames.Font,
				[PdfNames.Subtype] = PdfNames.Type0,
				[PdfNames.Encoding] = new PdfCosName(RegistryTable.previousGenerator[familyIndex]),
				[PdfNames.BaseFont] = new PdfCosName(RegistryTable.reasonToken[faceIndex])
			};
			PdfCosArray descendantFonts = new PdfCosArray();
			descendantFonts.Add(descendantFont);
			font[PdfNames.DescendantFonts] = descendantFonts;

			return font;
		}

		private void LoadAction() {
			// The descriptor is taken from the first descendant font, the shape that
			// ProcessSelection builds, so a dictionary given to the third constructor must have
			// the same shape.
			PdfCosDictionary descriptor = (((CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary);
			// The looked-up value has its first character dropped before StoreService turns it
			// into the metrics name.
			string fontName = StoreService.FindReference(descriptor.UnregisterQueue(CommandInvoker.SortCommand(68831), CommandInvoker.SortCommand(525)).Substring(1));
			
			PdfCosArray boundingBox = descriptor[PdfNames.FontBBox] as PdfCosArray;
			if (boundingBox == null) {
				ProcessScope boxContent = descriptor[PdfNames.FontBBox] as ProcessScope;
				if (boxContent != null) {
					// A box stored as text is split on spaces and brackets and must yield exactly
					// four parts, and any part that fails to parse becomes 0.
					string[] parts = boxContent.ListSelection.Split(new char[] {' ', '[', ']'}, StringSplitOptions.RemoveEmptyEntries);

					if (parts.Length == 4) {
						boundingBox = new PdfCosArray();
						double value = 0;
						for (int index = 0; index < parts.Length; index++) {
							double.TryParse(parts[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
							boundingBox.Add(new PdfCosNumber(value));
						}
					}
				}
			}

			// Any other layout, or no box at all, falls back to 0 0 1000 1000.
			if (boundingBox == null) {
				boundingBox = new PdfCosArray(new double[]{0, 0, 1000, 1000});
			}

			// Each of the nine metrics is read with 0 passed as the fallback value.
			double firstValue = descriptor.DeleteCondition(CommandInvoker.SortCommand(68850), (double)0);
			double secondValue = descriptor.DeleteCondition(CommandInvoker.SortCommand(68865), (double)0);
			double thirdValue = descriptor.DeleteCondition(CommandInvoker.SortCommand(68882), (double)0);
			double fourthValue = descriptor.DeleteCondition(CommandInvoker.SortCommand(68899), (double)0);
			double fifthValue = descriptor.DeleteCondition(CommandInvoker.SortCommand(68920), (double)0);
			double sixthValue = descriptor.DeleteCondition(CommandInvoker.SortCommand(68937), (double)0);
			double seventhValue = descriptor.DeleteCondition(CommandInvoker.SortCommand(68950), (double)0);
			double eighthValue = descriptor.DeleteCondition(CommandInvoker.SortCommand(68963), (double)0);
			double ninthValue = descriptor.DeleteCondition(CommandInvoker.SortCommand(68982), (double)0);

			fontMetrics = new PdfFontMetrics(fontName, firstValue, secondValue, thirdValue, fourthValue, fifthValue, sixthValue, seventhValue, eighthValue, ninthValue, boundingBox.ExitCommand());
		}

		internal override double BatchBuildDisk {
			get {
				int familyIndex = (int)fontFace / 4;
				// Index 4 is the row entry that ProcessSelection writes as CapHeight, so size 10
				// with an entry of 700 gives 7.
				return Size * RegistryTable.sessionHeader[familyIndex][4] / 1000;
			}
		}

		internal override double NavigateToolbar {
			get {
				return Size;
			}
		}

		internal override bool NavigateConnection {
			get {
				return false;
			}
		}

		protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo) {
			int length = text.Length;
			int i = 0;
			int lastIndex = 0, lastSpace = 0, lineBreak = -1;
			double fittedWidth = 0;
			int result = 0;
			char[] limiters = new char[] {' ', '\r', '\n'};

			// Walks the characters until a line break or until the next character would push the
			// sum past width. For example, size 10, width 10 and "ab cd" stop at index 2, since
			// the space would make the sum 15.
			while (i < length) {
				lastIndex = i;

				// lastSpace keeps track of the last seen space
				if (text[i] == ' ') {
					lastSpace = i;
				}

				// new line terminator
				if (text[i] == '\r' || text[i] == '\n') {
					lineBreak = i;

					break;
				}

				double charWidth = GetCharWidth(text[i]) * Size / 1000;

				if ((fittedWidth + charWidth) > width) {
					break;
				}

				fittedWidth += charWidth;
				i++;
			}

			// A stop on a line break also consumes the break character. Otherwise the cut falls at
			// the character that overflows, not at the last space, and empty text returns 0.
			if (lineBreak == i) {
				result = lineBreak + 1;
			} else if ((lastIndex == i && i > 0) || i == length) {
				// if some characters fit, OR if the text is read to the end, the length is simply i
				result = i; 
			} else if (lastIndex == 0) {
				// use the last recorded space if exists
				if (lastSpace == 0) {
					// When not even the first character fits, the length runs through the first
					// space or line break, or covers the whole text if there is none, so something
					// is always consumed.
					int next = text.IndexOfAny(limiters, lastSpace);

					if (next == -1) {
						result = text.Length;
					} else {
						result = next + 1;
					}
				} else {
					result = lastSpace + 1;
				}
			} else {
				result = lastIndex + 1;
			}

			return result;
		}

		internal override byte[] SelectActivator(string text, bool option) {
			// Each UTF-16 code unit is written as its high byte and then its low byte through the
			// same format string, so 'A' gives 0x00 then 0x41, between the opening and closing
			// strings.
			StringBuilder content = new StringBuilder(CommandInvoker.SortCommand(23834));

			for (int index = 0; index < text.Length; index++) {
				int code = (int)text[index];
				content.AppendFormat(CultureInfo.InvariantCulture, CommandInvoker.SortCommand(69001), code >> 8 & 0xFF, code & 0xFF);
			}

			content.Append(CommandInvoker.SortCommand(23837));

			return MenuScope.RebuildAssembly.EditDisk(content.ToString());
		}

		internal override byte[] RebuildAssembly(string text, double width, bool option) {
			int wordSpaces = 0;

			for (int index = 0; index < text.Length; index++) {
				if (text[index] == ' ') {
					wordSpaces++;
				}
			}

			string spacingOperator = "";

			if (wordSpaces > 0) {
				// The leftover width is spread evenly over the spaces in thousandths of the size.
				// Width 100, RebuildComponent 90, two spaces and size 10 give 500, and text wider
				// than width gives a negative value.
				double spacing = 1000 * (width - RebuildComponent(text)) / wordSpaces / Size;
				spacingOperator = string.Format(CultureInfo.InvariantCulture, CommandInvoker.SortCommand(69030), spacing);
			}

			StringBuilder content = new StringBuilder(CommandInvoker.SortCommand(23834));

			for (int index = 0; index < text.Length; index++) {
				if (text[index] == ' ') {
					// The adjustment is emitted before each space code, and text without spaces
					// gets none.
					content.Append(spacingOperator);
				}

				int code = (int)text[index];
				content.AppendFormat(CultureInfo.InvariantCulture, CommandInvoker.SortCommand(69001), code >> 8 & 0xFF, code & 0xFF);
			}

			content.Append(CommandInvoker.SortCommand(23837));

			return MenuScope.RebuildAssembly.EditDisk(content.ToString());
		}
	}
}
