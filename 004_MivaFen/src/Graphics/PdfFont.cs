/*
 * Abstract base for PDF fonts: it keeps text state (size, character spacing, horizontal scaling,
 * rendering mode, style flags) beside a font dictionary and an encoding, and subclasses supply
 * glyph widths through GetCharWidth. NavigateDrive turns those widths into a string width, and
 * GetFittedTextLength uses that width to find line breaks. SortCommand and EditFunction build
 * bracketed, escaped PDF string operands, optionally with positioning numbers, and encode them to
 * bytes. InsertBookmark picks a concrete subclass from a font dictionary's subtype, and
 * ReplaceTreeNode writes a compressed ToUnicode CMap stream from a code-to-Unicode map.
 */
using System;
using System.Text;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Pages;
using MivaFen.Core.Encodings;
using MivaFen.Core.Resources;
using MivaFen.Graphics.Text;
using MivaFen.Core.Filters;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics {
	/// <summary>
	/// Fonts base class.
	/// </summary>
	public abstract class PdfFont {

		/// <summary>
		/// Random name.
		/// </summary>
		protected string label;

		/// <summary>
		/// Extra character spacing.
		/// </summary>
		private double characterSpacing;

		/// <summary>
		/// Horizontal scaling.
		/// </summary>
		private double horizontalScaling;

		/// <summary>
		/// Rendering mode.
		/// </summary>
		private PdfTextRenderingMode renderingMode = PdfTextRenderingMode.Default;

		/// <summary>
		/// Current encoding.
		/// </summary>
		protected PdfEncoding encoding;

		/// <summary>
		/// Font metrics.
		/// </summary>
		protected PdfFontMetrics fontMetrics;

		/// <summary>
		/// PDF font dictionary.
		/// </summary>
		protected PdfCosDictionary cosFont;

        /// <summary>
        /// Font Size.
        /// </summary>
        private double size;

        /// <summary>
        /// Bold.
        /// </summary>
        protected bool bold = false;

        /// <summary>
        /// Italic.
        /// </summary>
        protected bool italic = false;

        /// <summary>
        /// Underline.
        /// </summary>
        private bool underline;

        /// <summary>
        /// Strikethrough.
        /// </summary>
        private bool strikethrough;

        /// <summary>
        /// Strikethrough offset.
        /// </summary>
        private double strikethroughOffset;

        /// <summary>
        /// Internal conctructor.
        /// </summary>
        internal PdfFont() {
			// Builds a seed from the 16 GUID bytes weighted by 32768 down to 1, which is at most
			// about 16.7 million, then adds the tick count so that fonts made close together still
			// get different Random sequences.
			byte[] guid = Guid.NewGuid().ToByteArray();
			int seed = 0;
			for(int i = 0;i < guid.Length;i++) {
				seed += guid[i] * (1 << (15 - i));
			}
			Random random = new Random(Environment.TickCount + seed);
			// Each of the six draws gives 65 to 90, which is 'A' to 'Z', so the label is always
			// six uppercase ASCII letters.
			int charCode1 = random.Next(26) + 65;
			int charCode2 = random.Next(26) + 65;
			int charCode3 = random.Next(26) + 65;
			int charCode4 = random.Next(26) + 65;
			int charCode5 = random.Next(26) + 65;
			int charCode6 = random.Next(26) + 65;
			this.label = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}{2}{3}{4}{5}", new object[] {(char)charCode1, (char)charCode2, (char)charCode3, (char)charCode4, (char)charCode5, (char)charCode6});
			this.characterSpacing = 0;
			// Horizontal scaling is a percentage: NavigateDrive divides by 100, so this default
			// leaves measured widths unchanged.
			this.horizontalScaling = 100;
		}

		/// <summary>
		/// Gets/sets rendering mode.
		/// </summary>
		public PdfTextRenderingMode TextRenderingMode {
			get {
				return this.renderingMode;
			}
			set { 
				this.renderingMode = value;
			}
		}

		/// <summary>
		/// Gets/sets extra character spacing.
		/// </summary>
		public double CharacterSpacing {
			get {
				return this.characterSpacing;
			}
			set {
				this.characterSpacing = value;
			}
		}

		/// <summary>
		/// Gets/sets horizontal scaling.
		/// </summary>
		public double HorizontalScaling {
			get {
				return this.horizontalScaling;
			}
			set {
				this.horizontalScaling = value;
			}
		}

		/// <summary>
		/// Font encoding. Only internal.
		/// </summary>
		internal PdfEncoding ReduceAction {
			get {
				return encoding;
			}
			set {
				this.encoding = value;
			}
		} 

		/// <summary>
		/// Font metrics.
		/// </summary>
		public PdfFontMetrics Metrics {
			get {
				return this.fontMetrics;
			}
		}
		
		/// <summary>
		/// PDF font dictionary.
		/// </summary>
		public PdfCosDictionary CosFont {
			get {
				return this.cosFont;
			}
		}

		/// <summary>
		/// Returns true if font is registered in resource tree.
		/// </summary>
		internal virtual bool RegisterTreeNode {
			get {
				// The base class answers false here and in the other virtual flags; subclasses
				// override them to take part in the extra steps.
				return false;
			}
		}

		/// <summary>
		/// Returns true if method PrepareText must be called.
		/// </summary>
		internal virtual bool AllocateDevice {
			get {
				return false;
			}
		}

		/// <summary>
		/// Gets encoding cropped font name.
		/// </summary>
		internal string ReplacePath {
			get {
				string name = this.ListEditor;
				// Drops a subset tag ending in '+', so "AAAAAA+Body" becomes "Body"; a name
				// without '+' is returned unchanged.
				int index = name.IndexOf('+');
				if(index >= 0) {
					name = "" + name.Substring(index + 1);
				}
				return name;
			}
		}

		/// <summary>
		/// Gets encoding font name.
		/// </summary>
		internal string ListEditor {
			get {
				// Reads /BaseFont from the font dictionary and uses the empty string when it is
				// absent; cosFont must already be set by the subclass.
				return this.cosFont.NavigateControl(PdfNames.BaseFont, "");
			}
		}
		
		/// <summary>
		/// internal
		/// </summary>
		internal virtual double AttachAspect {
			get {
				return 0;
			}
		}
		
		/// <summary>
		/// internal
		/// </summary>
		internal virtual double SplitTeltanex {
			get {
				return 0;
			}
		}

		/// <summary>
		/// internal
		/// </summary>
		/// <returns></returns>
		public virtual byte[] EncodeString(string text) {
			if(text == null) {
				throw new ArgumentNullException("text");
			}
			// With no glyph positions SortCommand returns the escaped text wrapped in parentheses,
			// so dropping the first and last byte leaves the escaped body alone. For example, ""
			// gives "()" and an empty result.
			byte[] encoded = this.SortCommand(text, false);
			byte[] result = new byte[encoded.Length - 2];
			Array.Copy(encoded, 1, result, 0, result.Length);
			return result;
		}

		/// <summary>
		/// internal
		/// </summary>
		internal virtual bool PrintCommand {
			get {
				return false;
			}
		}

		/// <summary>
		/// internal
		/// </summary>
		/// <param name="text"></param>
		/// <param name="flag"></param>
		/// <returns></returns>
		internal byte[] SortCommand(string text, bool flag) {
			// Always uses the MenuItemSet.SplitXmlFile encoding and no glyph positions; the flag
			// is passed on but not read by the base overload.
			return this.SortCommand(MenuItemSet.SplitXmlFile, text, null, flag);
		}

		/// <summary>
		/// internal
		/// </summary>
		/// <param name="encoding"></param>
		/// <param name="text"></param>
		/// <param name="glyphs"></param>
		/// <param name="flag"></param>
		/// <returns></returns>
		internal virtual byte[] SortCommand(PdfEncoding encoding, string text, double[] glyphs, bool flag) {
			byte[] bytes;
			// Without positions, the whole string is escaped at once and wrapped as one literal.
			if(glyphs == null || glyphs.Length == 0) {
				text = "(" + this.DeleteLine(text) + ")";
				bytes = encoding.AttachAspect(text);
			}
			else {
				StringBuilder command = new StringBuilder();
				command.Append("(");
				double textViewWidth;
				
				double charWidth;
				
				// glyphs holds the target x position of each character; NaN means the character
				// keeps its natural advance after the previous one.
				double currentGlyphX = glyphs[0];
				for(int i = 0;i < text.Length;i++) {
					if(i > 0) {
						if(i < glyphs.Length) {
							// The natural advance of the previous character in text units: Size
							// times its width in thousandths. Characters at or past glyphs.Length
							// get no adjustment.
							charWidth = this.Size * this.GetCharWidth(text[i - 1]) / 1000;
							textViewWidth = glyphs[i];
							if(double.IsNaN(textViewWidth)) {
								textViewWidth = currentGlyphX + charWidth;
							}
							else {
								command.Append(")");
								// Turns the gap beyond the natural advance into a TJ number in
								// thousandths of Size, where a negative value moves the next glyph
								// right. With Size 10, previous width 500 (advance 5), current 0
								// and target 7, the offset is -(7 - 0 - 5) * 100 = -200, giving
								// "(a)-200(b)".
								double offset = -((textViewWidth - currentGlyphX) - charWidth) * 1000 / this.Size;
								command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0}", offset);
								command.Append("(");
							}
							// The running position advances even for NaN entries, to the estimated
							// position, so later targets are measured from where the glyph
							// actually lands.
							currentGlyphX = textViewWidth;
						}
					}
					// Characters are escaped one at a time, because positioning numbers may be
					// inserted between any two of them.
					command.Append(this.DeleteMemory(text[i]));
				}
				command.Append(")");
				bytes = encoding.AttachAspect(command.ToString());
			}
			return bytes;
		}

		/// <summary>
		/// internal
		/// </summary>
		/// <param name="text"></param>
		/// <param name="width"></param>
		/// <param name="flag"></param>
		/// <returns></returns>
		internal virtual byte[] EditFunction(string text, double width, bool flag) {
			int spaceCount = 0;
			for(int i = 0;i < text.Length;i++) {
				if(text[i] == ' ') {
					spaceCount++;
				}
			}
			// The width is measured before escaping, so added backslashes do not count toward the
			// width.
			double textWidth = this.NavigateDrive(text);
			text = this.DeleteLine(text);
			
			double wordSpaceAdjust = 0;
			if(spaceCount > 0) {
				// Spreads the leftover width over the spaces as a TJ number in thousandths of
				// Size. With width 100, measured 80, 4 spaces and Size 10, this gives -500. Zero
				// spaces skips this and avoids dividing by zero.
				wordSpaceAdjust = -1000 * (width - textWidth) / spaceCount / this.Size;
				string space = string.Format(System.Globalization.CultureInfo.InvariantCulture, " ) {0} (", wordSpaceAdjust);
				// Each space is kept and followed by the adjustment number, so the gap is the
				// space plus that number.
				text = text.Replace(" ", space);
			}
			// The result is always encoded with MenuItemSet.SplitXmlFile, whatever encoding the
			// font holds.
			text = "(" + text + ")";
			return MenuItemSet.SplitXmlFile.AttachAspect(text);
		}

		/// <summary>
		/// internal
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		internal string DeleteLine(string text) {
			StringBuilder temp = new StringBuilder(text);
			// The backslash must be doubled first; if it came later, the backslashes added by the
			// other replacements would be doubled again. For example, "a(b" becomes "a\(b".
			temp = temp.Replace("\\", "\\\\");
			temp = temp.Replace("\n", "\\n");
			temp = temp.Replace("\r", "\\r");
			temp = temp.Replace("\t", "\\t");
			temp = temp.Replace("\b", "\\b");
			temp = temp.Replace("\f", "\\f");
			temp = temp.Replace("(", "\\(");
			temp = temp.Replace(")", "\\)");
			return temp.ToString();
		}

		/// <summary>
		/// Escapes a character.
		/// </summary>
		/// <param name="character"></param>
		/// <returns></returns>
		internal string DeleteMemory(char character) {
			string ch = "";
			// Uses the same escape set as DeleteLine, applied to a single character; any other
			// character is returned as itself.
			switch(character) {
				case '\b':
					ch = "\\b";
					break;
				case '\t':
					ch = "\\t";
					break;
				case '\n':
					ch = "\\n";
					break;
				case '\f':
					ch = "\\f";
					break;
				case '\r':
					ch = "\\r";
					break;
				case '(':
					ch = "\\(";
					break;
				case ')':
					ch = "\\)";
					break;
				case '\\':
					ch = "\\\\";
					break;
				default:
					ch = character.ToString();
					break;
			}
			return ch;
		}

		/// <summary>
		/// internal
		/// </summary>
		/// <param name="text"></param>
		internal virtual void FreeConfig(string text) {
		}

		/// <summary>
		/// Gets maximum text length that will be drawn inside specified width, if line is longer returns negative value.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="width"></param>
		/// <param name="slo"></param>
		/// <returns></returns>
		protected internal virtual int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo) {
			int index;
			int lineLength = 0;
			int delimiterLength = 0;
			int trimStartLength = 0;
			double lineWidth = 0;
			double nextBlockWidth;
			// A space can be trimmed, while \r and \n also act as delimiters so that a newline
			// ends the line.
			char[] whiteSpaceWithoutNewLine = new char[] {' '};
			char[] whiteSpaceWithNewLine = new char[] {' ', '\r', '\n'};
			string nextBlock;
			string nextLine;
			bool lineComplete = false;
			bool isFirstBlock = true;
			// In justified layout, leading spaces are skipped for measuring and added back to the
			// result at the end, so the returned count indexes the original text.
			if(slo.HorizontalAlign == PdfStringHorizontalAlign.Justified) {
				nextBlock = text.TrimStart(whiteSpaceWithoutNewLine);
				trimStartLength = text.Length - nextBlock.Length;
			}
			else {
				nextBlock = text;
			}
			do {
				// Each pass takes one block: either a word up to the next delimiter or a single
				// delimiter, where "\r\n" counts as one two-character delimiter.
				index = nextBlock.IndexOfAny(whiteSpaceWithNewLine);
				if(index >= 0) {
					if(index == 0) {
						delimiterLength = 1;
						if(nextBlock[0] == '\r') {
							if(nextBlock.Length > 1) {
								if(nextBlock[1] == '\n') {
									delimiterLength = 2;//Newline characters "\r\n"
								}
							}
						}
						lineComplete = false;
					}
					else {
						// Here delimiterLength holds the word length, because the word runs up to
						// the delimiter.
						delimiterLength = index;
						lineComplete = true;
					}
					nextLine = nextBlock.Substring(0, delimiterLength);
					nextBlock = nextBlock.Substring(delimiterLength);
				}
				else {
					nextLine = nextBlock;
					delimiterLength = nextLine.Length;
					nextBlock = "";
					lineComplete = true;
				}
				// Delimiter blocks have lineComplete false, so they are added without a width
				// check; only words can end the line by overflowing.
				nextBlockWidth = this.NavigateDrive(nextLine);
				// A word that would overflow stops the line before it, unless it is the first
				// word, which is always taken. For "ab cd" where "ab " fits but "ab cd" does not,
				// the passes add "ab" (2) and " " (3), then break on "cd" and return 3.
				if(lineComplete && (lineWidth + nextBlockWidth > width) && (!isFirstBlock)) {
					break;
				}
				lineWidth = lineWidth + nextBlockWidth;
				lineLength = lineLength + delimiterLength;
				if(lineComplete && isFirstBlock) {
					isFirstBlock = false;
					// If the first word alone is too wide, it is either cut to the characters that
					// fit or reported as a negative length.
					if(nextBlockWidth > width) {
						if(slo.ForceLongWordsWrap) {
							double charWidth = 0;
							double charFitWidth = 0;
							lineLength = 0;
							//Slow char by char width!
							for(lineLength = 0;lineLength < nextLine.Length;lineLength++) {
								charWidth = this.NavigateDrive(nextLine.Substring(lineLength, 1));
								if(charFitWidth + charWidth > width) {
									break;
								}
								charFitWidth = charFitWidth + charWidth;
							}
							break;
						}
						else {
							// For example, a first word "abcdef" that is too wide without forced
							// wrapping gives -6, so the caller can tell overflow from a fit.
							lineLength = -lineLength;
							break;//Return at least a negative value!
						}
					}
				}
				if(nextLine != "") {
					// A newline delimiter has already been counted into lineLength, so the line
					// ends just after it.
					if(nextLine[0] == '\r') {
						break;
					}
					if(nextLine[0] == '\n') {
						break;
					}
				}
			}while(nextBlock != "");
			return lineLength + trimStartLength;
		}

		
		
        /// <summary>
        /// Font size.
        /// </summary>
        public double Size {
            get {
                return this.size;
            }
            set {
                // Size is a divisor in SortCommand and EditFunction; with zero, those double
                // divisions give infinity or NaN rather than throwing.
                this.size = value;
            }
        }

        /// <summary>
        /// Bold.
        /// </summary>
        public virtual bool Bold {
            get {
                return this.bold;
            }
            set {
                this.bold = value;
            }
        }

        /// <summary>
        /// Italic.
        /// </summary>
        public virtual bool Italic {
            get {
                return this.italic;
            }
            set {
                this.italic = value;
            }
        }

        /// <summary>
        /// Underline.
        /// </summary>
        public bool Underline {
            get {
                return this.underline;
            }
            set {
                this.underline = value;
            }
        }

        /// <summary>
        /// Strikethrough.
        /// </summary>
        public bool Strikethrough {
            get {
                return this.strikethrough;
            }
            set {
                this.strikethrough = value;
            }
        }

        /// <summary>
        /// Strikethrough offset.
        /// </summary>
        public double StrikethroughOffset {
            get {
                return this.strikethroughOffset;
            }
            set {
                this.strikethroughOffset = value;
            }
        }

        /// <summary>
        /// internal
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        internal virtual double NavigateDrive(string text) {
            double wordsCountedLength = 0;
            double characterSpacingOffset = 0;
            if(text != null) {
                // Spacing is added between characters only, so n characters add n - 1 spacings.
                characterSpacingOffset = this.CharacterSpacing * (text.Length - 1);
                for(int i = 0;i < text.Length;i++) {
                    wordsCountedLength += this.GetCharWidth(text[i]);
                }
            }
            double italicPointCorrection = 0;
            if(this.Bold) {
                if(this.Italic) {
                    // Applied only when both Bold and Italic are set; with Size 10 it adds 0.39.
                    italicPointCorrection = (this.Size / 10) * 0.39;
                }
            }
            // Widths are in thousandths of Size. For "ab" with widths 500 and 600, Size 10 and
            // spacing 1, this gives 11 + 1 = 12, and scaling 50 then halves it to 6. A null text
            // leaves only the bold-italic term.
            double length = wordsCountedLength * this.Size / 1000 + italicPointCorrection + characterSpacingOffset;
            length = length * this.horizontalScaling / 100;
            return length;
        }

        /// <summary>
        /// Gets glyph width.
        /// </summary>
        /// <param name="charCode"></param>
        /// <returns></returns>
        public virtual double GetCharWidth(char charCode) {
            // Base fonts report zero width; subclasses return widths in thousandths of Size, as
            // NavigateDrive and SortCommand expect.
            return 0;
        }

        /// <summary>
        /// Returns specific PdfFont instance based on passed in font dictionary.
        /// </summary>
        /// <param name="cosFont"></param>
        /// <returns></returns>
        internal static PdfFont InsertBookmark(PdfCosDictionary cosFont) {
            PdfFont font = null;
            // Returns null for any subtype not handled below, or for a Type0 font whose
            // DescendantFonts entry is missing.
            string subType = cosFont.NavigateControl(PdfNames.Subtype, "");
            string fontName = cosFont.NavigateControl(PdfNames.BaseFont, "");
            switch(subType) {
                case PdfNames.TrueTypeFontSubType:
                    font = new PdfTrueTypeFont(cosFont, false);
                    break;
                case PdfNames.Type1FontSubType:
                    PdfCosDictionary fontDescriptor = cosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                    if(fontDescriptor == null) {
                        // A Type1 font without a descriptor is treated as standard, and a missing
                        // /Encoding is filled with WinAnsiEncoding in the caller's dictionary
                        // itself.
                        font = new PdfStandardFont(cosFont);
                        if(cosFont[PdfNames.Encoding] == null) {
                            cosFont[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                        }
                    }
                    else {
                        int index = Array.IndexOf<string>(TeltanexEditor.versionCache, fontName);
                        // Only a name found in TeltanexEditor.versionCache with no /Widths array
                        // gives a standard font; anything else becomes PdfType1Font.
                        if((index != -1) && (cosFont[PdfNames.Widths] == null)) {
                            font = new PdfStandardFont(cosFont);
                        }
                        else {
                            font = new PdfType1Font(cosFont);
                        }
                    }
                    break;
                case "/Type0":
                    if(Array.IndexOf<string>(TextFileLoader.versionCache, fontName) >= 0) {
                        font = new DeviceInfo(cosFont);
                    }
                    else {
                        PdfCosArray fonts = cosFont.ResolveBitmap(PdfNames.DescendantFonts, null);
                        if(fonts != null) {
                            PdfCosDictionary cosDict = fonts[0] as PdfCosDictionary;
                            // fontName is reused here to hold the subtype of the first descendant
                            // font: CIDFontType2 goes to PdfTrueTypeFont, and any other subtype
                            // goes to ToolboxInfo.
                            fontName = cosDict.NavigateControl(PdfNames.Subtype, "");
                            if(fontName == PdfNames.CIDFontType2SubType) {
                                font = new PdfTrueTypeFont(cosFont, false);
                            }
                            else {
                                font = new ToolboxInfo(cosFont);
                            }
                        }
                    }
                    break;
                default:
                    //font not supported
                    break;
            }
            return font;
        }

        /// <summary>
        /// Returns encoding CMap stream.
        /// </summary>
        /// <returns></returns>
        internal static PdfCosStream ReplaceTreeNode(Dictionary<int, int[]> unicodeMap) {
            // Every piece of CMap text is encoded into this 1024-byte buffer and then appended to
            // the block stream.
            byte[] temp = new byte[1024];
            PdfBlockStream tempStream = new PdfBlockStream();
            
            string tempString = 
@"/CIDInit /ProcSet findresource begin
12 dict begin
begincmap
/CIDSystemInfo
<< /Registry (Adobe)
/Ordering (UCS)
/Supplement 0
>> def
/CMapName /Adobe-Identity-UCS def
/CMapType 2 def
1 begincodespacerange
<0000> <FFFF>
endcodespacerange
";
			int bytesCountWritten = MenuItemSet.SplitXmlFile.AttachAspect(tempString, temp, 0);
			tempStream.Write(temp, 0, bytesCountWritten);

			// Two fixed ranges are written before the per-code entries from unicodeMap.
			tempString = 
@"2 beginbfrange
<0000><005E><0020>
<005F><00FF><F05F>
endbfrange
";
			bytesCountWritten = MenuItemSet.SplitXmlFile.AttachAspect(tempString, temp, 0);
			tempStream.Write(temp, 0, bytesCountWritten);

			int charsCount = unicodeMap.Count;
			if(charsCount > 0) {
				// A single beginbfchar block may hold at most 100 entries, so the map is written
				// in blocks. For 250 entries the blocks are 100, 100 and 50.
				int subsetLength = Math.Min(charsCount, 100);
				int next100 = subsetLength;

				tempString = subsetLength.ToString() + " beginbfchar\r\n";

				bytesCountWritten = MenuItemSet.SplitXmlFile.AttachAspect(tempString, temp, 0);
				tempStream.Write(temp, 0, bytesCountWritten);

				foreach(KeyValuePair<int, int[]> charMap in unicodeMap) {
					if(charMap.Value.Length == 1) {
						if(charMap.Value[0] <= 65535) {
							// Codes and BMP values are written as four uppercase hex digits, so
							// key 65 becomes "0041".
							tempString = string.Format("<{0:X04}><{1:X04}>\r\n", charMap.Key, charMap.Value[0]);
						}
						else {
							// Values above U+FFFF are written as their UTF-16 surrogate pair, one
							// four-digit group per unit.
							string str = char.ConvertFromUtf32(charMap.Value[0]);
							tempString = string.Format("<{0:X04}><{1:X04}{2:X04}>\r\n", charMap.Key, (int)str[0], (int)str[1]);
						}
					}
					else {
						// A code mapped to several code points gets all of them joined inside one
						// hex string.
						tempString = string.Format("<{0:X04}><", charMap.Key);
						for(int i = 0;i < charMap.Value.Length;i++) {
							if(charMap.Value[i] <= 65535) {
								tempString = tempString + string.Format("{1:X04}", charMap.Key, charMap.Value[i]);
							}
							else {
								string str = char.ConvertFromUtf32(charMap.Value[i]);
								tempString = tempString + string.Format("{1:X04}{2:X04}", charMap.Key, (int)str[0], (int)str[1]);
							}
						}
						tempString = tempString + ">\r\n";
					}
					bytesCountWritten = MenuItemSet.SplitXmlFile.AttachAspect(tempString, temp, 0);
					tempStream.Write(temp, 0, bytesCountWritten);
					// The countdown closes each block after its last entry and opens the next one
					// only if entries remain, so no empty block is written.
					next100 = next100 - 1;
					if(next100 == 0) {
						bytesCountWritten = MenuItemSet.SplitXmlFile.AttachAspect("endbfchar\r\n", temp, 0);
						tempStream.Write(temp, 0, bytesCountWritten);
						
						charsCount = charsCount - subsetLength;

						if(charsCount > 0) {
							subsetLength = Math.Min(charsCount, 100);
							next100 = subsetLength;

							tempString = subsetLength.ToString() + " beginbfchar\r\n";
							bytesCountWritten = MenuItemSet.SplitXmlFile.AttachAspect(tempString, temp, 0);
							tempStream.Write(temp, 0, bytesCountWritten);
						}
					}
				}
			}
			tempString = 
@"endcmap
CMapName currentdict /CMap defineresource pop
end
end";
			bytesCountWritten = MenuItemSet.SplitXmlFile.AttachAspect(tempString, temp, 0);
			tempStream.Write(temp, 0, bytesCountWritten);

			PdfCosStream cosStream = new PdfCosStream();
			// The data comes from Filter.RemoveStream over the buffered text while the dictionary
			// declares FlateDecode, so that data must be Flate-compressed for readers to decode
			// it.
			cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
			cosStream.InternalStream = Filter.RemoveStream(tempStream);
			
			return cosStream;
		}
	}
}
