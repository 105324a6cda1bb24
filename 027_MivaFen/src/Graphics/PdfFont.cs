/*
 * Base for font objects: it keeps the text style state (size, spacing, scaling, bold, italic,
 * rendering mode) around a COS font dictionary and turns text into bytes for content streams.
 * Character widths come from the subclass's GetCharWidth and feed NavigatePage.
 * GetFittedTextLength uses that measurement to decide how much text fits a line, and TestAction
 * and CloneReference use it to place characters or stretch spaces. Strings are escaped by
 * IncreasePackage, or per character by SplitSymbol, before being wrapped in delimiters and
 * encoded. Two static helpers pick the PdfFont subclass for an existing font dictionary and build
 * a ToUnicode CMap stream from code-to-Unicode mappings.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Text;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
	public abstract class PdfFont
	{
		/// <summary>
		/// Six-letter name built in the constructor from random uppercase letters placed into a
		/// looked-up format string.
		/// </summary>
		protected string label;
		double characterSpacing;
		/// <summary>
		/// A percentage: 100 means no scaling, and NavigatePage divides it by 100.
		/// </summary>
		double horizontalScaling;
		protected PdfEncoding encoding;
		protected PdfFontMetrics fontMetrics;
		protected PdfCosDictionary cosFont;
		/// <summary>
		/// Widths from GetCharWidth are multiplied by this and divided by 1000, and offset
		/// calculations divide by it.
		/// </summary>
		double size;
		protected bool bold;
		protected bool italic;
		bool underline;
		bool strikethrough;
		double strikethroughOffset;
		PdfTextRenderingMode textRenderingMode = PdfTextRenderingMode.Default;

		internal PdfFont()
		{
			// Mixes the GUID bytes into a seed, weighting byte i by 2^(15-i), because subtraction
			// binds tighter than the shift: byte 0 counts 32768 times and byte 15 once. The tick
			// count is then added on top.
			Byte[] data = Guid.NewGuid().ToByteArray();
			int seed = 0;
			for (int i = 0; i < data.Length; i++)
			{
				seed += data[i] * (1 << 15 - i);
			}

			Random rnd = new Random(Environment.TickCount + seed);
			// Each value lies in 65 to 90, which Convert.ToChar turns into an uppercase letter A
			// to Z.
			int value1 = rnd.Next(26) + 65;
			int value2 = rnd.Next(26) + 65;
			int value3 = rnd.Next(26) + 65;
			int value4 = rnd.Next(26) + 65;
			int value5 = rnd.Next(26) + 65;
			int value6 = rnd.Next(26) + 65;

			this.label = String.Format(System.Globalization.CultureInfo.InvariantCulture, ClientSettings.CloneDirectory(79098), Convert.ToChar(value1), Convert.ToChar(value2), Convert.ToChar(value3),
				Convert.ToChar(value4), Convert.ToChar(value5), Convert.ToChar(value6));
			
			// Defaults are no extra character spacing and 100 percent horizontal scaling.
			this.characterSpacing = 0;
			this.horizontalScaling = 100;
		}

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
				return this.characterSpacing;
			}
			set
			{
				this.characterSpacing = value;
			}
		}

		public double HorizontalScaling
		{
			get
			{
				return this.horizontalScaling;
			}
			set
			{
				this.horizontalScaling = value;
			}
		}

		internal PdfEncoding CopyTreeNode
		{
			get
			{
				return this.encoding;
			}
			set
			{
				this.encoding = value;
			}
		}

		public PdfFontMetrics Metrics
		{
			get
			{
				return this.fontMetrics;
			}
		}

		public PdfCosDictionary CosFont
		{
			get
			{
				return this.cosFont;
			}
		}

		internal virtual bool ListBuilder
		{
			get
			{
				return false;
			}
		}

		internal virtual bool SortBuilder
		{
			get
			{
				return false;
			}
		}

		internal string EnableToolbox
		{
			get
			{
				// When the looked-up marker occurs in the base name, everything up to and
				// including the character at its index is dropped and replaced by a second
				// looked-up prefix. Otherwise the name is returned unchanged.
				string fontType = this.SaveMenu;
				int subsetStart = fontType.IndexOf(ClientSettings.CloneDirectory(25386));
				if (subsetStart >= 0)
				{
					fontType = ClientSettings.CloneDirectory(131) + fontType.Substring(subsetStart + 1);
				}
				return fontType;
			}
		}

		internal string SaveMenu
		{
			get
			{
				return this.cosFont.ViewCommand(ClientSettings.CloneDirectory(68775), "");
			}
		}

		internal virtual double DisableDevice
		{
			get
			{
				return 0;
			}
		}

		internal virtual double NavigateLine
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Converts a string to an array of bytes, that can be written to the content stream, using the font's encoding.
		/// The resulting bytes does not include the text string delimiters ( and ).
		/// </summary>
		/// <param name="text">the string to convert.</param>
		/// <returns>The array of bytes.</returns>
		public virtual byte[] EncodeString(string text)
		{
			if (text == null)
				throw new ArgumentNullException(ClientSettings.CloneDirectory(68726));

			// CloneReference returns the text with one delimiter at each end. Dropping the first
			// and last byte leaves only the escaped, encoded content, which relies on each
			// delimiter encoding to a single byte.
			byte[] tempBytes = this.CloneReference(text, false);
			byte[] streamBytes = new byte[tempBytes.Length - 2];
			Array.Copy(tempBytes, 1, streamBytes, 0, streamBytes.Length);
			return streamBytes;
		}

		internal virtual bool ExitActivity
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Converts a string to an array of bytes, that can be written to the content stream, using the font's encoding.
		/// The resulting bytes include the text string delimiters ( and ).
		/// </summary>
		/// <param name="text">the string to convert.</param>
		/// <param name="unicodeCapable">value that indicates if the text can be treated as unicode when appropriate.</param>
		/// <returns>The array of bytes.</returns>
		internal byte[] CloneReference(string text, bool unicodeCapable)
		{
			// Uses the default encoding from DatabaseSerializer.AttachConfig and no positions, so
			// the whole string takes the single-run branch. unicodeCapable is passed on, but the
			// base overload does not read it.
			return this.CloneReference(DatabaseSerializer.AttachConfig, text, null, unicodeCapable);
		}

		internal virtual byte[] CloneReference(PdfEncoding textEncoding, string text, double[] positions, bool unicodeCapable)
		{
			byte[] result;

			if (positions == null || positions.Length == 0)
			{
				text = ClientSettings.CloneDirectory(30532) + this.IncreasePackage(text) + ClientSettings.CloneDirectory(30535);
				result = textEncoding.DisableDevice(text);
			}
			else
			{
				System.Text.StringBuilder textBuilder = new System.Text.StringBuilder();
				textBuilder.Append(ClientSettings.CloneDirectory(30532));

				// positions[i] is the wanted x of character i, and curX tracks where the previous
				// character was placed. Characters past the end of positions get no adjustment.
				double curX = positions[0];
				double nextX;
				double charAdvance;

				for (int i = 0; i < text.Length; i++)
				{
					if (i > 0 && i < positions.Length)
					{
						// Natural advance of the previous character: its width per 1000 units
						// scaled by Size.
						charAdvance = this.Size * this.GetCharWidth(text[i - 1]) / 1000;
						nextX = positions[i];

						// NaN means no explicit position, so the character keeps its natural spot
						// and no adjustment is written.
						if (Double.IsNaN(nextX))
						{
							nextX = curX + charAdvance;
						}
						else
						{
							textBuilder.Append(ClientSettings.CloneDirectory(30535));
							// The run is closed, the gap difference is written in thousandths of
							// the font size, and a new run is opened. Example: Size 10 and a
							// previous width of 500 give an advance of 5; curX 0 and nextX 7 then
							// give -(7 - 0 - 5) * 1000 / 10 = -200, negative because the gap is
							// wider than natural.
							double charSpacing = -(nextX - curX - charAdvance) * 1000 / this.Size;
							textBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ClientSettings.CloneDirectory(66443), charSpacing);
							textBuilder.Append(ClientSettings.CloneDirectory(30532));
						}

						curX = nextX;
					}

					// Characters are escaped one by one here, since a run may be split between any
					// two of them.
					textBuilder.Append(this.SplitSymbol(text[i]));

				}

				textBuilder.Append(ClientSettings.CloneDirectory(30535));

				result = textEncoding.DisableDevice(textBuilder.ToString());
			}

			return result;
		}

		internal virtual byte[] TestAction(string text, double width, bool unicodeCapable)
		{
			// Builds one run whose spaces carry an extra offset so the text spans width. Example:
			// width 100, measured 90, 4 spaces and Size 10 give 1000 * 10 / 4 / 10 = 250 per
			// space. The width is measured after escaping, and unicodeCapable is not read.
			int numberOfSpaces = 0;
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == ' ') numberOfSpaces++;
			}

			text = this.IncreasePackage(text);

			double spaceOffset = 0;
			// With no spaces the text is left without any offset, which also avoids dividing by
			// zero.
			if (numberOfSpaces > 0)
			{
				spaceOffset = 1000 * (width - this.NavigatePage(text)) / numberOfSpaces / this.Size;
				string spaceOffsetStr = String.Format(System.Globalization.CultureInfo.InvariantCulture, ClientSettings.CloneDirectory(78159), spaceOffset);
				text = text.Replace(ClientSettings.CloneDirectory(18831), spaceOffsetStr);
			}

			text = ClientSettings.CloneDirectory(30532) + text + ClientSettings.CloneDirectory(30535);
			return DatabaseSerializer.AttachConfig.DisableDevice(text);
		}

		internal string IncreasePackage(string text)
		{			
			// The replacements run in sequence over one builder, so later ones see the output of
			// earlier ones and their order matters. SplitSymbol uses the same replacement strings
			// for single characters.
			System.Text.StringBuilder builder = new System.Text.StringBuilder(text);			
			builder.Replace(ClientSettings.CloneDirectory(70081), ClientSettings.CloneDirectory(78192));
			builder.Replace(ClientSettings.CloneDirectory(25093), ClientSettings.CloneDirectory(78197));
			builder.Replace(ClientSettings.CloneDirectory(74510), ClientSettings.CloneDirectory(78202));
			builder.Replace(ClientSettings.CloneDirectory(25534), ClientSettings.CloneDirectory(78207));
			builder.Replace(ClientSettings.CloneDirectory(78212), ClientSettings.CloneDirectory(78215));
			builder.Replace(ClientSettings.CloneDirectory(78220), ClientSettings.CloneDirectory(78223));
			builder.Replace(ClientSettings.CloneDirectory(30532), ClientSettings.CloneDirectory(78228));
			builder.Replace(ClientSettings.CloneDirectory(30535), ClientSettings.CloneDirectory(78233));			

			return builder.ToString();
		}


		internal string SplitSymbol(char symbol)
		{
			string escapedSymbol = "";

			switch (symbol)
			{
				case '\\':
					{
						escapedSymbol = ClientSettings.CloneDirectory(78192);
						break;
					}
				case '\n':
					{
						escapedSymbol = ClientSettings.CloneDirectory(78197);
						break;
					}
				case '\r':
					{
						escapedSymbol = ClientSettings.CloneDirectory(78202);
						break;
					}
				case '\t':
					{
						escapedSymbol = ClientSettings.CloneDirectory(78207);
						break;
					}
				case '\b':
					{
						escapedSymbol = ClientSettings.CloneDirectory(78215);
						break;
					}
				case '\f':
					{
						escapedSymbol = ClientSettings.CloneDirectory(78223);
						break;
					}
				case '(':
					{
						escapedSymbol = ClientSettings.CloneDirectory(78228);
						break;
					}
				case ')':
					{
						escapedSymbol = ClientSettings.CloneDirectory(78233);
						break;
					}
				default:
					{
						// Any other character is kept as it is.
						escapedSymbol = symbol.ToString();
						break;
					}
			}
			return escapedSymbol;
		}

		/// <summary>
		/// Does nothing in the base class.
		/// </summary>
		internal virtual void CleanSolution(string text)
		{
		}

		/// <summary>
		/// Returns how many characters of text fit on one line of the given width, counting
		/// separators as they are consumed. A negative count means the first word alone is too wide
		/// and long words may not be wrapped. Example: for "ab cd" where only "ab" plus the space
		/// fit, "ab" brings the count to 2, the space to 3, and "cd" overflows, so 3 is returned.
		/// </summary>
		protected internal virtual int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
		{
			int lineBreakIndex;
			int substrLen = 0;
			int offsetIndex = 0;
			int iterations = 0;
			double lineWidth = 0;
			double strWidth;
			char[] charLines = { ' ' };
			char[] charLineSplitter = { ' ', '\r', '\n' };
			string curStr;
			string substr;
			bool first = true;
			bool lineBreak = false;

			if (slo.HorizontalAlign == PdfStringHorizontalAlign.Justified)
			{
				//remove all leading spaces while calculating offset for better alignment
				curStr = text.TrimStart(charLines);
				// The trimmed leading spaces are not measured but are added back to the result, so
				// the count still indexes the original text.
				offsetIndex = text.Length - curStr.Length;
			}
			else
			{
				curStr = text;
			}

			do
			{
				// Each pass takes one of three things: a single separator (a CR LF pair counts as
				// one two-character step), the word before the next separator, or the rest of the
				// string.
				lineBreakIndex = curStr.IndexOfAny(charLineSplitter);

				//found linebreak in string
				if (lineBreakIndex >= 0)
				{
					//line break was the first symbol
					if (lineBreakIndex == 0)
					{
						substrLen = 1;
						//if \r\n, skip and go on
						if ((curStr[0] == '\r') && (curStr.Length > 1))
						{
							if (curStr[1] == '\n')
							{
								substrLen = 2;
							}
						}
						// Separators never trigger the width check, so a space is consumed even
						// when it overflows.
						lineBreak = false;
					}
					else
					{
						substrLen = lineBreakIndex;
						lineBreak = true;
					}

					//get substring based on line break
					substr = curStr.Substring(0, substrLen);
					curStr = curStr.Substring(substrLen);
				}
				else
				{
					substr = curStr;
					substrLen = substr.Length;
					curStr = "";
					lineBreak = true;
				}

				//get width of substring
				strWidth = this.NavigatePage(substr);

				//check if we can fit string into line
				if ((lineBreak == true) && ((lineWidth + strWidth) > width))
				{
					// The first word is always taken, so that at least something is placed; if it
					// is too wide, the block below handles it.
					if (first == false)
						break;
				}

				lineWidth += strWidth;
				//advance line index
				iterations += substrLen;

				if ((lineBreak == true) && (first == true))
				{
					first = false;

					//text was not fit into bounding area, then force cut it
					if (strWidth > width)
					{
						//continue slicing if needed
						if (slo.ForceLongWordsWrap == true)
						{
							double tmpLineWidth = 0;
							double charWidth = 0;

							// With forced wrapping, the count restarts at zero and counts only the
							// characters of this word that fit, one by one.
							for (iterations = 0; iterations < substr.Length; iterations++)
							{
								charWidth = NavigatePage(substr.Substring(iterations, 1));
								if ((tmpLineWidth + charWidth) > width)
									break;
								else
									tmpLineWidth += charWidth;
							}

							break;
						}
						else
						{
							// Negating the consumed length tells the caller the word did not fit
							// and was not cut.
							iterations = -iterations;
							break;
						}
					}
				}

				//if there is multi-line string
				if (substr != "") 
				{
					// A chunk starting with CR or LF ends the line after it has been counted.
					if (substr[0] == '\r')
					{
						break;
					}
					else if (substr[0] == '\n')
					{
						break;
					}
				}

			} while (curStr != "");

			// offsetIndex is nonzero only in justified mode.
			return iterations + offsetIndex;
		}

		public double Size
		{
			get
			{
				return size;
			}
			set
			{
				this.size = value;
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
				this.bold = value;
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
				this.underline = value;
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
				this.strikethrough = value;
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

		internal virtual double NavigatePage(string text)
		{
			double width = 0;
			double fontScaler = 0;

			double extraCharSpacing = 0;
			if (text != null)
			{
				// Character spacing is added only between characters, hence length minus one.
				extraCharSpacing = this.CharacterSpacing * (text.Length - 1);
				for (int i = 0; i < text.Length; i++)
				{
					width += this.GetCharWidth(text[i]);
				}
			}

			// Bold italic text gets a fixed extra width of 3.9 percent of Size, for example 0.468
			// at Size 12.
			if (this.Bold == true)
			{
				if (this.Italic == true)
				{
					fontScaler = this.Size / 10 * 0.39;
				}
			}

			// Example: three characters of width 500 at Size 12, with spacing 1 and scaling 100,
			// give 1500 * 12 / 1000 + 0 + 2 = 20.
			return (width * this.Size / 1000 + fontScaler + extraCharSpacing) * this.horizontalScaling / 100;
		}

		public virtual double GetCharWidth(char charCode)
		{
			// The base width is 0, so measuring and fitting only give useful results through a
			// subclass override.
			return 0;
		}

		static internal PdfFont DisconnectToolbar(PdfCosDictionary fontDictionary)
		{
			// Chooses the PdfFont subclass from the dictionary's subtype and base name. A subtype
			// matching no branch, or a composite font without a descendant array, returns null.
			PdfFont font = null;
			string subtype = fontDictionary.ViewCommand(ClientSettings.CloneDirectory(439), "");
			string baseName = fontDictionary.ViewCommand(ClientSettings.CloneDirectory(68775), "");

			if (subtype == ClientSettings.CloneDirectory(20655)) //Type1
			{
				// Without a descriptor dictionary the font is treated as standard, and a missing
				// Encoding entry is filled with WinAnsiEncoding in the dictionary itself.
				if ((fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary) == null)
				{
					font = new PdfStandardFont(fontDictionary);
					if (fontDictionary[PdfNames.Encoding] == null)
					{
						fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
					}
				}
				else
				{
					// When a descriptor is present, a base name from
					// MenuItemScope.syncObjectHandle still yields PdfStandardFont, but only when
					// there is no Widths entry. Every other case falls to PdfType1Font.
					if (Array.IndexOf<string>(MenuItemScope.syncObjectHandle, baseName) != -1)
					{
						if (fontDictionary[PdfNames.Widths] == null)
						{
							font = new PdfStandardFont(fontDictionary);
						}
					}

					if (font == null)
					{
						font = new PdfType1Font(fontDictionary);
					}
				}
			}
			else if (subtype == ClientSettings.CloneDirectory(20767)) //TrueType
			{
				font = new PdfTrueTypeFont(fontDictionary, false);
			}
			else if (subtype == ClientSettings.CloneDirectory(78238)) //Type0 - composite
			{
				// Any base name found in the list, including its first entry, takes this branch.
				if (Array.IndexOf<string>(Assistant.syncObjectHandle, baseName) >= 0)
				{
					font = new DockingPaneToken(fontDictionary);
				}
				else
				{
					PdfCosArray descendantFonts = fontDictionary.DeleteIcon(ClientSettings.CloneDirectory(78251), null);
					if (descendantFonts != null)
					{
						// Only the first descendant decides the class. Any subtype other than the
						// one checked here leads to SolutionList.
						subtype = (descendantFonts[0] as PdfCosDictionary).ViewCommand(ClientSettings.CloneDirectory(439), "");
						if (subtype == ClientSettings.CloneDirectory(20786)) //CIDFontType2
						{
							font = new PdfTrueTypeFont(fontDictionary, false);
						}
						else
						{
							//CIDFontType0
							font = new SolutionList(fontDictionary);
						}
					}
				}
			}

			return font;
		}

		/// <summary>
		/// Makes ToUnicode cmap for font.
		/// </summary>
		/// <param name="code2UnicodeMappings">Dictionary of unicode values indexed by character codes.</param>
		/// <returns>A PdfCosStream containing ToUnicode cmap.</returns>
		static internal PdfCosStream HideQueue(System.Collections.Generic.Dictionary<int, int[]> code2UnicodeMappings)
		{
			// The 1024-byte buffer is reused for every chunk, so each chunk's encoded text has to
			// fit in it.
			byte[] tmpData = new byte[1024];
			PdfBlockStream cmapData = new PdfBlockStream();
			string cmapText = ClientSettings.CloneDirectory(78284);
			int dataLen = DatabaseSerializer.AttachConfig.DisableDevice(cmapText, tmpData, 0);
			cmapData.Write(tmpData, 0, dataLen);

			cmapText = ClientSettings.CloneDirectory(78648);
			dataLen = DatabaseSerializer.AttachConfig.DisableDevice(cmapText, tmpData, 0);
			cmapData.Write(tmpData, 0, dataLen);

			// Mappings are written in blocks of at most 100, each opened with its count; for
			// example, 250 mappings give blocks of 100, 100 and 50. With no mappings, only the
			// header and trailer are written.
			int mappingsCount = code2UnicodeMappings.Count;
			if (mappingsCount > 0)
			{
				int lineMappings = Math.Min(mappingsCount, 100);
				int lineMappingsLeft = lineMappings;
				cmapText = lineMappings.ToString() + ClientSettings.CloneDirectory(78755);
				dataLen = DatabaseSerializer.AttachConfig.DisableDevice(cmapText, tmpData, 0);
				cmapData.Write(tmpData, 0, dataLen);

				foreach (System.Collections.Generic.KeyValuePair<int, int[]> pair in code2UnicodeMappings)
				{
					if (pair.Value.Length == 1) //simple mapping
					{
						// Values up to 65535 are written as one 16-bit unit. Larger code points go
						// through Char.ConvertFromUtf32 and are written as their high and low
						// surrogates.
						if (pair.Value[0] <= 65535) //char fits in two bytes
						{
							cmapText = String.Format(ClientSettings.CloneDirectory(78782), pair.Key, pair.Value[0]);
						}
						else //code exceeds 2 bytes
						{
							//encode as utf-16 surrogate pair
							String highLowSurrogate = Char.ConvertFromUtf32(pair.Value[0]);
							cmapText = String.Format(ClientSettings.CloneDirectory(78823), pair.Key, (Int32)highLowSurrogate[0], (Int32)highLowSurrogate[1]);
						}
					}
					else //multiple mapping
					{
						// A code mapping to several values gets an opening piece, one piece per
						// value and a closing piece, all in one text chunk.
						cmapText = String.Format(ClientSettings.CloneDirectory(78878), pair.Key);

						for (int k = 0; k < pair.Value.Length; k++)
						{
							if (pair.Value[k] <= 65535) //char fits in two bytes
							{
								cmapText += String.Format(ClientSettings.CloneDirectory(78901), pair.Key, pair.Value[k]);
							}
							else //code exceeds 2 bytes
							{
								//encode as utf-16 surrogate pair
								String highLowSurrogate = Char.ConvertFromUtf32(pair.Value[k]);
								cmapText += String.Format(ClientSettings.CloneDirectory(78916), pair.Key, (Int32)highLowSurrogate[0], (Int32)highLowSurrogate[1]);
							}
						}

						cmapText += ClientSettings.CloneDirectory(78947);
					}

					dataLen = DatabaseSerializer.AttachConfig.DisableDevice(cmapText, tmpData, 0);
					cmapData.Write(tmpData, 0, dataLen);

					lineMappingsLeft--;
					// When the current block is full it is closed, and a new block header is
					// written only if mappings remain.
					if (lineMappingsLeft == 0)
					{
						dataLen = DatabaseSerializer.AttachConfig.DisableDevice(ClientSettings.CloneDirectory(78952), tmpData, 0);
						cmapData.Write(tmpData, 0, dataLen);
						mappingsCount -= lineMappings;

						if (mappingsCount > 0)
						{
							lineMappings = Math.Min(mappingsCount, 100);
							lineMappingsLeft = lineMappings;
							cmapText = lineMappings.ToString() + ClientSettings.CloneDirectory(78755);
							dataLen = DatabaseSerializer.AttachConfig.DisableDevice(cmapText, tmpData, 0);
							cmapData.Write(tmpData, 0, dataLen);
						}
					}
				}
			}

			cmapText = ClientSettings.CloneDirectory(78973);
			dataLen = DatabaseSerializer.AttachConfig.DisableDevice(cmapText, tmpData, 0);
			cmapData.Write(tmpData, 0, dataLen);

			// The stream's Filter entry names FlateDecode, and its content comes from
			// Filter.UncheckNode over the collected CMap bytes.
			PdfCosStream toUnicodeCmap = new PdfCosStream();
			toUnicodeCmap[PdfNames.Filter] = PdfNames.FlateDecode;
			toUnicodeCmap.InternalStream = Filter.UncheckNode(cmapData);

			return toUnicodeCmap;
		}
	}
}
