/*
 * Abstract base for PDF fonts: it measures text, escapes and encodes strings as PDF literal
 * strings, fits text into a width for line layout, picks a concrete font subclass from a font
 * dictionary, and writes CMap streams. Measurement starts at GetCharWidth, a per-character width
 * that callers scale by Size/1000. CopyPartition sums those widths, and GetFittedTextLength and
 * InsertWindow build on it, while NavigateForm reads GetCharWidth directly for positioned output.
 * Size, CharacterSpacing, HorizontalScaling, Bold and Italic are read when measuring, so set them
 * before measuring or encoding.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core.Filters;
using MivaFen.Graphics.Text;

namespace MivaFen.Graphics
{
    public abstract class PdfFont
    {
        /// <summary>
        /// Six random uppercase letters chosen in the constructor.
        /// </summary>
        protected string label;

        /// <summary>
        /// Extra width added once per gap between adjacent characters in CopyPartition, so a string
        /// of n characters gets n - 1 gaps.
        /// </summary>
        private double characterSpacing;

        /// <summary>
        /// Percentage applied to the whole measured width in CopyPartition; the constructor sets it
        /// to 100, which leaves widths unchanged.
        /// </summary>
        private double horizontalScaling;

        protected PdfEncoding encoding;

        protected PdfFontMetrics fontMetrics;

        protected PdfCosDictionary cosFont;

        private double size;

        protected bool bold;

        protected bool italic;

        private bool underline;

        private bool strikethrough;

        private double strikethroughOffset;

        private PdfTextRenderingMode textRenderingMode = PdfTextRenderingMode.Default;

        public PdfTextRenderingMode TextRenderingMode
        {
            get
            {
                return textRenderingMode;
            }
            set
            {
                textRenderingMode = value;
            }
        }

        public double CharacterSpacing
        {
            get
            {
                return characterSpacing;
            }
            set
            {
                characterSpacing = value;
            }
        }

        public double HorizontalScaling
        {
            get
            {
                return horizontalScaling;
            }
            set
            {
                horizontalScaling = value;
            }
        }

		internal PdfEncoding IncreaseProcess
		{
			get
			{
				return encoding;
			}
			set
			{
				encoding = value;
			}
		}

		public PdfFontMetrics Metrics
		{
			get
			{
				return fontMetrics;
			}
		}

		public PdfCosDictionary CosFont
		{
			get
			{
				return cosFont;
			}
		}

		internal virtual bool ViewTreeNode
		{
			get
			{
				return false;
			}
		}

		internal virtual bool HideTextFile
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Replaces everything up to and including the first '+' of the BaseFont name with a single
		/// NUL character, so "ABCDEF+Arial" becomes "\0Arial". Names without '+' come back
		/// unchanged.
		/// </summary>
		internal string FreeToolbar
		{
			get
			{
				string text = FindLine;
				int plusIndex = text.IndexOf("+");
				if (plusIndex >= 0)
				{
					text = "\0" + text.Substring(plusIndex + 1);
				}
				return text;
			}
		}

		internal string FindLine
		{
			get
			{
				// Reads BaseFont from the font dictionary, passing "" as the fallback argument.
				return cosFont.ReplaceContext(PdfNames.BaseFont, "");
			}
		}

		internal virtual double ChangeResource
		{
			get
			{
				return 0.0;
			}
		}

		internal virtual double FreeAddin
		{
			get
			{
				return 0.0;
			}
		}

		internal PdfFont()
		{
			// The GUID bytes are folded into the seed alongside Environment.TickCount, so fonts
			// created within the same tick do not all share one seed. The 16 bytes get weights
			// from 2^15 down to 2^0.
			byte[] guidBytes = Guid.NewGuid().ToByteArray();
			int seed = 0;
			for (int i = 0; i < guidBytes.Length; i++)
			{
				seed += guidBytes[i] * (1 << 15 - i);
			}
			Random random = new Random(Environment.TickCount + seed);
			// Random.Next(26) gives 0 to 25, and adding 65 maps that onto the character codes 'A'
			// to 'Z'.
			int letter1 = random.Next(26) + 65;
			int letter2 = random.Next(26) + 65;
			int letter3 = random.Next(26) + 65;
			int letter4 = random.Next(26) + 65;
			int letter5 = random.Next(26) + 65;
			int letter6 = random.Next(26) + 65;
			label = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}{4}{5}", (char)letter1, (char)letter2, (char)letter3, (char)letter4, (char)letter5, (char)letter6);
			characterSpacing = 0.0;
			horizontalScaling = 100.0;
		}

		/// <summary>
		/// Throws on null. Otherwise it encodes the escaped text wrapped in parentheses and returns
		/// every byte except the first and the last.
		/// </summary>
		public virtual byte[] EncodeString(string text)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}
			byte[] encoded = NavigateForm(text, false);
			byte[] result = new byte[encoded.Length - 2];
			Array.Copy(encoded, 1, result, 0, result.Length);
			return result;
		}

		internal virtual bool ConnectDeployment
		{
			get
			{
				return false;
			}
		}

		internal byte[] NavigateForm(string text, bool flag)
		{
			return NavigateForm(PdfEncoding.ReduceOutline, text, null, flag);
		}

		/// <summary>
		/// Without positions, the whole escaped text becomes one parenthesized string. With
		/// positions, the output is a run of strings separated by numeric adjustments, with each
		/// character escaped on its own by SplitCommand.
		/// </summary>
		internal virtual byte[] NavigateForm(PdfEncoding targetEncoding, string text, double[] positions, bool flag)
		{
			byte[] bytes;
			if (positions == null || positions.Length == 0)
			{
				text = "(" + JoinQueue(text) + ")";
				bytes = targetEncoding.ChangeResource(text);
			}
			else
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append('(');
				double position = positions[0];
				int i = 0;
				while (i < text.Length)
				{
					// Each character after the first is compared with its requested position. The
					// natural advance is Size * width / 1000. With Size 10 and a previous width of
					// 500 the advance is 5, so going from position 0 to 6 gives -(6 - 0 - 5) *
					// 1000 / 10 = -100, written as ")-100.00(". A NaN position keeps the natural
					// advance and emits no adjustment. Characters past positions.Length get no
					// adjustment, and position stops advancing.
					if (i > 0 && i < positions.Length)
					{
						double advance = Size * GetCharWidth(text[i - 1]) / 1000.0;
						double nextPosition = positions[i];
						if (double.IsNaN(nextPosition))
						{
							nextPosition = position + advance;
						}
						else
						{
							stringBuilder.Append(')');
							double adjustment = -(nextPosition - position - advance) * 1000.0 / Size;
							stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:F}", adjustment);
							stringBuilder.Append('(');
						}
						position = nextPosition;
					}
					stringBuilder.Append(SplitCommand(text[i]));
					i++;
				}
				stringBuilder.Append(')');
				bytes = targetEncoding.ChangeResource(stringBuilder.ToString());
			}
			return bytes;
		}

		/// <summary>
		/// Spreads the width left over in the line across its spaces. For example, width 100,
		/// measured 90, 2 spaces and Size 10 give 1000 * 10 / 2 / 10 = 500. The value is inserted
		/// wherever the escaped text contains the sequence ') '. With no spaces, the text is only
		/// escaped and wrapped.
		/// </summary>
		internal virtual byte[] InsertWindow(string text, double width, bool flag)
		{
			int spaceCount = 0;
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == ' ')
				{
					spaceCount++;
				}
			}
			text = JoinQueue(text);
			double wordSpacing = 0.0;
			if (spaceCount > 0)
			{
				wordSpacing = 1000.0 * (width - CopyPartition(text)) / spaceCount / Size;
				string newValue = string.Format(CultureInfo.InvariantCulture, "') ', {0:F}, '", wordSpacing);
				text = text.Replace("') '", newValue);
			}
			text = "(" + text + ")";
			return PdfEncoding.ReduceOutline.ChangeResource(text);
		}

		/// <summary>
		/// Backslashes are doubled first, so the backslashes added by the later replacements are
		/// not doubled again.
		/// </summary>
		internal string JoinQueue(string text)
		{
			StringBuilder stringBuilder = new StringBuilder(text);
			stringBuilder.Replace("\\", "\\\\");
			stringBuilder.Replace("\n", "\\n");
			stringBuilder.Replace("\r", "\\r");
			stringBuilder.Replace("\t", "\\t");
			stringBuilder.Replace("\b", "\\b");
			stringBuilder.Replace("\f", "\\f");
			stringBuilder.Replace("(", "\\(");
			stringBuilder.Replace(")", "\\)");
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Single-character form of the JoinQueue escapes, used where NavigateForm has to split the
		/// string between characters.
		/// </summary>
		internal string SplitCommand(char ch)
		{
			string result = "";
			switch (ch)
			{
			case '\b':
				result = "\\b";
				break;
			case '\t':
				result = "\\t";
				break;
			case '\n':
				result = "\\n";
				break;
			case '\f':
				result = "\\f";
				break;
			case '\r':
				result = "\\r";
				break;
			case '(':
				result = "\\(";
				break;
			case ')':
				result = "\\)";
				break;
			case '\\':
				result = "\\\\";
				break;
			default:
				result = ch.ToString();
				break;
			}
			return result;
		}

		/// <summary>
		/// Does nothing in the base class.
		/// </summary>
		internal virtual void DisposeServer(string text)
		{
		}

		/// <summary>
		/// Returns how many characters of text fit in width. The text is walked in chunks: a word,
		/// a single space, CR or LF, or CRLF as one chunk. Only word chunks are checked against the
		/// width, so spaces are always counted. For example, with width 50 and widths "ab"=20, "
		/// "=5, "cd"=20, "ef"=20, the text "ab cd ef" returns 6, because "ef" would reach 70.
		/// </summary>
		protected internal virtual int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
		{
			int index = 0;
			int length = 0;
			int chunkLength = 0;
			int trimmed = 0;
			double totalWidth = 0.0;
			char[] separator = new char[1]
			{
				' '
			};
			char[] anyOf = new char[3]
			{
				' ',
				'\r',
				'\n'
			};
			string remaining;
			// For justified text, leading spaces are skipped during measuring and added back into
			// the result through trimmed.
			if (slo.HorizontalAlign == PdfStringHorizontalAlign.Justified)
			{
				remaining = text.TrimStart(separator);
				trimmed = text.Length - remaining.Length;
			}
			else
			{
				remaining = text;
			}
			bool isWord = false;
			bool isFirstWord = true;
			string chunk;
			do
			{
				index = remaining.IndexOfAny(anyOf);
				if (index >= 0)
				{
					if (index == 0)
					{
						chunkLength = 1;
						if (remaining[0] == '\r' && remaining.Length > 1 && remaining[1] == '\n')
						{
							chunkLength = 2;
						}
						isWord = false;
					}
					else
					{
						chunkLength = index;
						isWord = true;
					}
					chunk = remaining.Substring(0, chunkLength);
					remaining = remaining.Substring(chunkLength);
				}
				else
				{
					chunk = remaining;
					chunkLength = chunk.Length;
					remaining = "";
					isWord = true;
				}
				double chunkWidth = CopyPartition(chunk);
				// The first word is always taken even if it overflows. Its overflow is handled
				// below.
				if (isWord && totalWidth + chunkWidth > width && !isFirstWord)
				{
					break;
				}
				totalWidth += chunkWidth;
				length += chunkLength;
				if (isWord && isFirstWord)
				{
					isFirstWord = false;
					// A first word wider than the line either gets cut to the characters that fit,
					// possibly 0, when ForceLongWordsWrap is set, or is reported as a negative
					// length. Resetting length to 0 drops any separators counted before that word.
					if (chunkWidth > width)
					{
						if (slo.ForceLongWordsWrap)
						{
							double fittedWidth = 0.0;
							double charWidth = 0.0;
							length = 0;
							while (length < chunk.Length)
							{
								charWidth = CopyPartition(chunk.Substring(length, 1));
								if (fittedWidth + charWidth > width)
								{
									break;
								}
								fittedWidth += charWidth;
								length++;
							}
						}
						else
						{
							length = -length;
						}
						break;
					}
				}
				// A line-break chunk ends the line once its characters are counted.
				if (chunk != "")
				{
					if (chunk[0] == '\r')
					{
						break;
					}
					if (chunk[0] == '\n')
					{
						break;
					}
				}
			}
			while (!(remaining == ""));
			return length + trimmed;
		}

		public double Size
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
			}
		}

		public virtual bool Bold
		{
			get
			{
				return bold;
			}
			set
			{
				bold = value;
			}
		}

		public virtual bool Italic
		{
			get
			{
				return italic;
			}
			set
			{
				italic = value;
			}
		}

		public bool Underline
		{
			get
			{
				return underline;
			}
			set
			{
				underline = value;
			}
		}

		public bool Strikethrough
		{
			get
			{
				return strikethrough;
			}
			set
			{
				strikethrough = value;
			}
		}

		public double StrikethroughOffset
		{
			get
			{
				return strikethroughOffset;
			}
			set
			{
				strikethroughOffset = value;
			}
		}

		/// <summary>
		/// Width = (sum of glyph widths * Size / 1000 + bold-italic extra + CharacterSpacing * (n -
		/// 1)) * HorizontalScaling / 100. For "AB" with widths 600 and 700, Size 10, spacing 1 and
		/// scaling 100, that is 13 + 1 = 14. Null text contributes only the bold-italic term.
		/// </summary>
		internal virtual double CopyPartition(string text)
		{
			double glyphWidth = 0.0;
			double spacingWidth = 0.0;
			if (text != null)
			{
				spacingWidth = CharacterSpacing * (text.Length - 1);
				for (int i = 0; i < text.Length; i++)
				{
					glyphWidth += GetCharWidth(text[i]);
				}
			}
			double boldItalicExtra = 0.0;
			if (Bold && Italic)
			{
				boldItalicExtra = Size / 10.0 * 0.39;
			}
			return (glyphWidth * Size / 1000.0 + boldItalicExtra + spacingWidth) * horizontalScaling / 100.0;
		}

		/// <summary>
		/// Base width is 0, so the base class measures all text as zero width except for spacing
		/// terms.
		/// </summary>
		public virtual double GetCharWidth(char charCode)
		{
			return 0.0;
		}

		/// <summary>
		/// Picks a subclass from /Type and the dictionary contents, and returns null for any other
		/// type. A Font whose FontDescriptor is not a dictionary becomes a standard font, and the
		/// dictionary gets WinAnsiEncoding written into it if Encoding is missing. A listed
		/// standard name with no Widths is also a standard font; every other Font becomes Type1.
		/// </summary>
		internal static PdfFont SortCondition(PdfCosDictionary fontDictionary)
		{
			PdfFont result = null;
			string type = fontDictionary.ReplaceContext(PdfNames.Type, "");
			string baseFont = fontDictionary.ReplaceContext(PdfNames.BaseFont, "");
			if (type == "Font")
			{
				if (!(fontDictionary[PdfNames.FontDescriptor] is PdfCosDictionary))
				{
					result = new PdfStandardFont(fontDictionary);
					if (fontDictionary[PdfNames.Encoding] == null)
					{
						fontDictionary[PdfNames.Encoding] = (PdfCosObject)PdfNames.WinAnsiEncoding;
					}
				}
				else if (Array.IndexOf(StandardFontNameTable.Names, baseFont) != -1 && fontDictionary[PdfNames.Widths] == null)
				{
					result = new PdfStandardFont(fontDictionary);
				}
				else
				{
					result = new PdfType1Font(fontDictionary);
				}
			}
			else if (type == "FontDescriptor")
			{
				result = new PdfTrueTypeFont(fontDictionary, false);
			}
			else if (type == "Pages")
			{
				if (Array.IndexOf(CidFontNameTable.Names, baseFont) > 0)
				{
					result = new PdfStandardCidFont(fontDictionary);
				}
				else
				{
					// If DescendantFonts is missing, result stays null. Otherwise the Type of the
					// first descendant chooses between the TrueType and CID classes.
					PdfCosArray descendantFonts = fontDictionary.ReduceWindow("DescendantFonts", null);
					if (descendantFonts != null)
					{
						type = (descendantFonts[0] as PdfCosDictionary).ReplaceContext(PdfNames.Type, "");
						if (type == "Pages")
						{
							result = new PdfTrueTypeFont(fontDictionary, false);
						}
						else
						{
							result = new PdfFontCID(fontDictionary);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Writes a CMap as text into a block stream, then stores it Flate-compressed with Filter
		/// set to FlateDecode. Each map entry becomes one bfchar line, with the key written as four
		/// hex digits. An empty map produces only the header and trailer lines.
		/// </summary>
		internal static PdfCosStream OpenNetwork(Dictionary<int, int[]> unicodeMap)
		{
			byte[] buffer = new byte[1024];
			PdfBlockStream stream = new PdfBlockStream();
			string line = "/CIDInit /ProcSet Resourse findesource begin\n";
			int length = PdfEncoding.ReduceOutline.ChangeResource(line, buffer, 0);
			stream.Write(buffer, 0, length);
			line = "12 dict begin begincmap\n";
			length = PdfEncoding.ReduceOutline.ChangeResource(line, buffer, 0);
			stream.Write(buffer, 0, length);
			int remainingCount = unicodeMap.Count;
			if (remainingCount > 0)
			{
				// Entries are written in blocks of at most 100, each opened with its own count.
				// For example, 250 entries give blocks of 100, 100 and 50.
				int blockSize = Math.Min(remainingCount, 100);
				int blockLeft = blockSize;
				line = blockSize + " beginbfchar\n";
				length = PdfEncoding.ReduceOutline.ChangeResource(line, buffer, 0);
				stream.Write(buffer, 0, length);
				foreach (KeyValuePair<int, int[]> item in unicodeMap)
				{
					if (item.Value.Length == 1)
					{
						if (item.Value[0] <= 65535)
						{
							line = $"<{item.Key:X4}> <{item.Value[0]:X4}>\n";
						}
						else
						{
							// Values above 0xFFFF are written as their UTF-16 surrogate pair, two
							// 4-digit hex units.
							string surrogates = char.ConvertFromUtf32(item.Value[0]);
							line = $"<{item.Key:X4}> <{(int)surrogates[0]:X4}{(int)surrogates[1]:X4}>\n";
						}
					}
					else
					{
						// Several values for one key are joined into a single hex string.
						line = $"<{item.Key:X4}> <";
						for (int i = 0; i < item.Value.Length; i++)
						{
							if (item.Value[i] <= 65535)
							{
								line += $"{item.Value[i]:X4}";
								continue;
							}
							string surrogates = char.ConvertFromUtf32(item.Value[i]);
							line += $"{(int)surrogates[0]:X4}{(int)surrogates[1]:X4}";
						}
						line += ">\n";
					}
					length = PdfEncoding.ReduceOutline.ChangeResource(line, buffer, 0);
					stream.Write(buffer, 0, length);
					blockLeft--;
					// When a block fills, it is closed, and a new block is opened only if entries
					// remain, so no empty block is written.
					if (blockLeft == 0)
					{
						length = PdfEncoding.ReduceOutline.ChangeResource("endbfchar\n", buffer, 0);
						stream.Write(buffer, 0, length);
						remainingCount -= blockSize;
						if (remainingCount > 0)
						{
							blockSize = Math.Min(remainingCount, 100);
							blockLeft = blockSize;
							line = blockSize + " beginbfchar\n";
							length = PdfEncoding.ReduceOutline.ChangeResource(line, buffer, 0);
							stream.Write(buffer, 0, length);
						}
					}
				}
			}
			line = "endcmap end end";
			length = PdfEncoding.ReduceOutline.ChangeResource(line, buffer, 0);
			stream.Write(buffer, 0, length);
			return new PdfCosStream
			{
				[PdfNames.Filter] = (PdfCosObject)PdfNames.FlateDecode,
				InternalStream = Filter.BatchBuildTreeNode(stream)
			};
		}
	}
}
