/*
 * Abstract base for PDF fonts: it holds the font's dictionary, metrics, encoding and text effects,
 * and turns strings into encoded text-showing bytes. Character widths come from the virtual
 * GetCharWidth in thousandths of the size. CalculateTextWidth scales them by Size, character
 * spacing and horizontal scaling. The positioned path of EncodeText, the spacing in
 * EncodeJustifiedText and the line fitting in GetFittedTextLength all build on that measurement.
 * EscapeText and EscapeChar apply the same replacements, to whole strings and to single
 * characters. The static LoadFont picks a concrete font type for an existing font dictionary, and
 * CreateToUnicodeStream writes a compressed map from character codes to Unicode values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Drawing;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Text;
using MivaFen.Win;

using ColorPrsr = MivaFen.Win.ActivatorEditor;
using StringFormat = MivaFen.Graphics.PdfStringFormat;


namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents abstract font class
	/// </summary>
	public abstract class PdfFont
	{
		#region Members

		/// <summary>
		/// Six random letters from A to Z, placed into a format pattern by the constructor.
		/// </summary>
		protected string label;

		/// <summary>
		/// Extra space added between adjacent glyphs, in the units CalculateTextWidth returns; a
		/// string of n characters gets n - 1 gaps.
		/// </summary>
		private double characterSpacing;
		/// <summary>
		/// Percentage applied to measured widths: 100 leaves them unchanged and 50 halves them.
		/// </summary>
		private double horizontalScaling;
		protected PdfEncoding encoding;
		protected PdfFontMetrics fontMetrics;
		protected PdfCosDictionary cosFont;

		#endregion // Members

		internal PdfFont()
		{
			// The seed mixes the GUID bytes, weighting byte i by 2^(15 - i) (byte 0 by 32768, byte
			// 15 by 1), with the tick count, so fonts created within the same tick can still get
			// different labels.
			Guid guid = Guid.NewGuid();
			byte[] bytes = guid.ToByteArray();
			int seed = 0;
			for (int i = 0; i < bytes.Length; i++)
				seed += bytes[i] * (1 << (15 - i));

			Random random = new Random(Environment.TickCount + seed);

			// Next(26) + 65 yields 65 to 90, the ASCII codes of the capital letters A to Z.
			int r0 = random.Next(26) + 65;
			int r1 = random.Next(26) + 65;
			int r2 = random.Next(26) + 65;
			int r3 = random.Next(26) + 65;
			int r4 = random.Next(26) + 65;
			int r5 = random.Next(26) + 65;
			label = string.Format(CultureInfo.InvariantCulture, ColorPrsr.ConnectActivity(72934), (char)r0, (char)r1, (char)r2, (char)r3, (char)r4, (char)r5);

			characterSpacing = 0;
			horizontalScaling = 100;
		} // PdfFont()


		#region Properties
		/// <summary>
		/// Gets or sets text rendering mode.
		/// </summary>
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
		} // TextRenderingMode


		/// <summary>
		/// Gets or sets character spacing between each glyph.
		/// </summary>
		public double CharacterSpacing
		{
			get { return characterSpacing; }
			set { characterSpacing = value; }
		} // CharacterSpacing


		/// <summary>
		/// Gets or sets horizontal scaling. Default value is 100 (without any scaling).
		/// </summary>
		public double HorizontalScaling
		{
			get { return horizontalScaling; }
			set { horizontalScaling = value; }
		} // HorizontalScaling


		internal PdfEncoding Encoding
		{
			get { return encoding; }
			set { encoding = value; }
		} // Encoding


		/// <summary>
		/// Gets font font metrics
		/// </summary>
		public PdfFontMetrics Metrics
		{
			get { return fontMetrics; }
		} // Metrics


		/// <summary>
		/// Gets PdfCosDictionary which represents font structure in PDF document.
		/// </summary>
		public PdfCosDictionary CosFont
		{
			get { return cosFont; }
		} // CosFont


		internal virtual bool IsSpecialFont
		{
			get { return false; }
		} // IsSpecialFont


		internal virtual bool HasOpenTypeFeatures
		{
			get { return false; }
		} // HasOpenTypeFeatures


		internal string TrimmedBaseFont
		{
			get
			{			
				string result = BaseFont;

				// If the name contains the separator string, everything up to and including its
				// first occurrence is replaced by a fixed prefix; otherwise the name comes back
				// unchanged.
				int index = result.IndexOf(ColorPrsr.ConnectActivity(26366));
				if (index >= 0)
				{
					result = ColorPrsr.ConnectActivity(525) + result.Substring(index + 1);
				} // if

				return result;
			} // get
		} // TrimmedBaseFont


		internal string BaseFont
		{
			get
			{
				return cosFont.ClearEditor(ColorPrsr.ConnectActivity(71970), "");
			} // get
		} // BaseFont


		internal virtual double PrimaryAdjustment
		{
			get { return 0; }
		} // PrimaryAdjustment


		internal virtual double SecondaryAdjustment
		{
			get { return 0; }
		} // SecondaryAdjustment

		#endregion // Properties


		#region Methods
		/// <summary>
		/// Encodes the text without positions, then drops the first and last byte of the delimited
		/// result so that only the inner bytes are returned.
		/// </summary>
		public virtual byte[] EncodeString(string text)
		{
			if (text == null)
				throw new ArgumentNullException(ColorPrsr.ConnectActivity(71921));

			byte[] textBytes = EncodeText(text, false);

			byte[] result = new byte[textBytes.Length - 2];
			Array.Copy(textBytes, 1, result, 0, result.Length);

			return result;
		} // EncodeString(string) 
		

		internal virtual bool HasVerticalMetrics
		{
			get { return false; }
		} // HasVerticalMetrics


		/// <summary>
		/// Shortcut with no glyph positions. It always encodes with MemoryEditor.RemoveAssistant,
		/// not the font's own encoding field.
		/// </summary>
		internal byte[] EncodeText(string text, bool kerning)
		{
			return EncodeText(MemoryEditor.RemoveAssistant, text, null, kerning);
		} // EncodeText(string, bool)


		/// <summary>
		/// When glyphWidths holds requested x positions (one per character, index 0 being the
		/// start), the text is split into delimited segments with a numeric adjustment between
		/// them, so each glyph lands where requested. Without positions, the whole escaped string
		/// goes out as one delimited segment.
		/// </summary>
		internal virtual byte[] EncodeText(PdfEncoding textEncoding, string text, double[] glyphWidths, bool useKerning)
		{
			byte[] result;
			if (glyphWidths == null || glyphWidths.Length == 0)
			{
				text = ColorPrsr.ConnectActivity(33931) + EscapeText(text) + ColorPrsr.ConnectActivity(33934);
				result = textEncoding.ChangePlugin(text);
			}
			else
			{
				StringBuilder cs = new StringBuilder();
				cs.Append(ColorPrsr.ConnectActivity(33931));

				double x = glyphWidths[0];
				for (int j = 0; j < text.Length; j++)
				{
					// Characters beyond the end of glyphWidths are appended with no adjustment,
					// and x is no longer updated for them.
					if (j > 0 && j < glyphWidths.Length)
					{
						// Natural advance of the previous character in text units, because
						// GetCharWidth is in thousandths of the size.
						double textCharWidth = Size * GetCharWidth(text[j - 1]) / 1000;
						double newX = glyphWidths[j];

						// NaN means no requested position: the expected x advances by the natural
						// width and no adjustment is written.
						if (double.IsNaN(newX))
						{
							newX = x + textCharWidth;
						} // if
						else
						{
							cs.Append(ColorPrsr.ConnectActivity(33934));
							// The offset from the natural position is negated and converted to
							// thousandths of the size. Example: Size 10 and a previous width of
							// 500 give an advance of 5, so moving from x 0 to newX 6 writes -(6 -
							// 0 - 5) * 1000 / 10 = -100.
							double kerning = -(newX - x - textCharWidth) * 1000.0F / Size; // translate to glyph space
							cs.AppendFormat(CultureInfo.InvariantCulture, ColorPrsr.ConnectActivity(69638), kerning);

							cs.Append(ColorPrsr.ConnectActivity(33931));
						}
						x = newX;
					} // if

					cs.Append(EscapeChar(text[j]));
				} // for

				cs.Append(ColorPrsr.ConnectActivity(33934));

				result = textEncoding.ChangePlugin(cs.ToString());
			} // else

			return result;
		} // EncodeText(PdfEncoding, string, double[], bool)


		/// <summary>
		/// Spreads the missing width evenly over the spaces by replacing a lookup string with a
		/// numeric adjustment. Text without spaces is encoded with no adjustment.
		/// </summary>
		internal virtual byte[] EncodeJustifiedText(string text, double width, bool justified)
		{
			int numSpaces = 0;
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == ' ')
					++numSpaces;
			} // for

			text = EscapeText(text);

			double justification = 0;

			if (numSpaces > 0)
			{
				// Example: width 100, measured width 90, 4 spaces and Size 10 give 1000 * 10 / 4 /
				// 10 = 250 per space. The width is measured after escaping, so escape sequences
				// count toward it.
				justification = 1000.0 * (width - CalculateTextWidth(text)) / numSpaces / Size;

				string justificationString = string.Format(CultureInfo.InvariantCulture, ColorPrsr.ConnectActivity(71989), justification);
				text = text.Replace(ColorPrsr.ConnectActivity(18305), justificationString);
			} // if

			text = ColorPrsr.ConnectActivity(33931) + text + ColorPrsr.ConnectActivity(33934);
			// Uses MemoryEditor.RemoveAssistant, like the two-argument EncodeText, rather than the
			// font's encoding field.
			byte[] result = MemoryEditor.RemoveAssistant.ChangePlugin(text);

			return result;
		} // EncodeJustifiedText(string, double, bool)


		internal string EscapeText(string text)
		{
			StringBuilder builder = new StringBuilder(text);

			// Replacements run in order over the whole buffer, and each later pair also rewrites
			// output of earlier ones, so reordering them can change the result. The replacement
			// strings match those EscapeChar produces per character.
			builder.Replace(ColorPrsr.ConnectActivity(72022), ColorPrsr.ConnectActivity(72025));
			builder.Replace(ColorPrsr.ConnectActivity(23853), ColorPrsr.ConnectActivity(72030));
			builder.Replace(ColorPrsr.ConnectActivity(72035), ColorPrsr.ConnectActivity(72038));
			builder.Replace(ColorPrsr.ConnectActivity(26514), ColorPrsr.ConnectActivity(72043));
			builder.Replace(ColorPrsr.ConnectActivity(72048), ColorPrsr.ConnectActivity(72051));
			builder.Replace(ColorPrsr.ConnectActivity(72056), ColorPrsr.ConnectActivity(72059));
			builder.Replace(ColorPrsr.ConnectActivity(33931), ColorPrsr.ConnectActivity(72064));
			builder.Replace(ColorPrsr.ConnectActivity(33934), ColorPrsr.ConnectActivity(72069));

			return builder.ToString();
		}

		/// <summary>
		/// Single-character form of EscapeText, needed by the positioned EncodeText loop, which
		/// escapes characters one at a time between adjustments. Characters with no case pass
		/// through unchanged.
		/// </summary>
		internal string EscapeChar(char ch)
		{
			string result = "";

			switch (ch)
			{
				case '\\':
					result = ColorPrsr.ConnectActivity(72025);
					break;
				case '\n':
					result = ColorPrsr.ConnectActivity(72030);
					break;
				case '\r':
					result = ColorPrsr.ConnectActivity(72038);
					break;
				case '\t':
					result = ColorPrsr.ConnectActivity(72043);
					break;
				case '\b':
					result = ColorPrsr.ConnectActivity(72051);
					break;
				case '\f':
					result = ColorPrsr.ConnectActivity(72059);
					break;
				case '(':
					result = ColorPrsr.ConnectActivity(72064);
					break;
				case ')':
					result = ColorPrsr.ConnectActivity(72069);
					break;
				default:
					result = ch.ToString();
					break;
			} // switch

			return result;
		} // EscapeChar(char)


		internal virtual void CollectText(string text)
		{
			// Do nothing
		} // CollectText(string)


		/// <summary>
		/// Gets charCount which is fitted into the specified width.
		/// </summary>
		/// <param name="text">Text string.</param>
		/// <param name="width">Width.</param>
		/// <returns>count.</returns>
		protected internal virtual int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
		{
			int result = 0;
			int skip = 0;
			int startCount = 0;

			double currentWidth = 0;

			char[] whiteSpaces = new char[] { ' ' };
			char[] cr = new char[] { ' ', '\r', '\n' };

			bool isBreaked = false;
			bool firstTime = true;
			string text1;
			// Justified text drops its leading spaces before fitting. Their count is added back at
			// the end, so the result still indexes the original string.
			if (slo.HorizontalAlign != PdfStringHorizontalAlign.Justified)
			{
				text1 = text;
			}
			else
			{
				text1 = text.TrimStart(whiteSpaces);
				startCount = text.Length - text1.Length;
			}
			do
			{
				// Text is consumed in chunks: either a separator chunk (a space, CR, LF or a CRLF
				// pair) or the run of characters before the next separator.
				int pos = text1.IndexOfAny(cr);

				string s;
				if (pos >= 0)
				{
					if (pos == 0)
					{
						skip = 1;

						if (text1[0] == '\r')
						{
							if (text1.Length > 1)
							{
								if (text1[1] == '\n')
								{
									skip = 2;
								} // if
							} // if
						} // if
						// Separator chunks skip the overflow check, so trailing spaces are counted
						// even past the width.
						isBreaked = false;
					} // if
					else
					{
						skip = pos;
						isBreaked = true;
					} // else

					s = text1.Substring(0, skip);
					text1 = text1.Substring(skip);
				} // if
				else
				{
					s = text1;
					skip = s.Length;
					text1 = "";
					isBreaked = true;
				} // else

				double sw = CalculateTextWidth(s);
				// A word that overflows ends the line, unless it is the first word, which is
				// always taken. Example: width 20 and "ab cd" with "ab" 10, the space 3 and "cd"
				// 10 wide: "ab" and the space fit (13), "cd" would reach 23, so the result is 3.
				if (isBreaked && currentWidth + sw > width)
				{
					if (!firstTime)
						break;
				} // if
				currentWidth += sw;
				result += skip;
				if (isBreaked && firstTime)
				{
					firstTime = false;
					// The first word alone is wider than the line. It is either cut to the
					// characters that fit, measured one at a time, or its count is returned
					// negated, for example -6 for a six-letter word.
					if (sw > width)
					{
						if (slo.ForceLongWordsWrap)
						{
							double swt = 0;
							double cw = 0;

							// The count restarts here, so separator chunks taken before the first
							// word are left out of the result.
							result = 0;
							for (int i = 0; i < s.Length; i++)
							{
								cw = CalculateTextWidth(s.Substring(i, 1));
								if (swt + cw > width)
								{
									break;
								} // if 

								swt += cw;
								result++;
							} // for

							break;
						} // if
						else
						{
							result = -result; // negative value indicated that there are not enough space for at least one character.
							break;
						} // else 
					} // if
				} // if
				// A chunk starting with CR or LF is a line break: it is counted, and fitting stops
				// after it.
				if (s != "")
				{
					if (s[0] == '\r')
					{
						break;
					} // if

					if (s[0] == '\n')
					{
						break;
					} // if
				} // if;
			} while (text1 != "");

			return result + startCount;
		} // GetFittedTextLength()

		#endregion // Methods

		#region Effects

		#region Members

		/// <summary>
		/// Font size; widths from GetCharWidth are in thousandths of it.
		/// </summary>
		private double size;
		protected bool bold;
		protected bool italic;
		private bool underline;
		private bool strikethrough;
		private double strikethroughOffset;
		private PdfTextRenderingMode textRenderingMode = PdfTextRenderingMode.Default;

		#endregion // Members

		#region Properties

		/// <summary>
		/// Gets or sets a size.
		/// </summary>
		public double Size
		{
			get { return size; }
			set { size = value; }
		} // Size


		/// <summary>
		/// Gets or sets a bold.
		/// </summary>
		public virtual bool Bold
		{
			get { return bold; }
			set { bold = value; }
		} // Bold


		/// <summary>
		/// Gets or sets a italic.
		/// </summary>
		public virtual bool Italic
		{
			get { return italic; }
			set { italic = value; }
		} // Italic


		/// <summary>
		/// Gets or sets a underline.
		/// </summary>
		public bool Underline
		{
			get { return underline; }
			set { underline = value; }
		} // Underline


		/// <summary>
		/// Gets or sets a strikethrough.
		/// </summary>
		public bool Strikethrough
		{
			get { return strikethrough; }
			set { strikethrough = value; }
		} // Strikethrough


		/// <summary>
		/// Gets or sets a strikethrough offset.
		/// </summary>
		public double StrikethroughOffset
		{
			get { return strikethroughOffset; }
			set { strikethroughOffset = value; }
		} // StrikethroughOffset 
		#endregion // Properties

		#region Methods
		/// <summary>
		/// Result = (sum of widths * Size / 1000 + bold-italic extra + spacing * (n - 1)) * scaling
		/// / 100. Example: widths 600 and 700, Size 10, spacing 1 and scaling 100 give 13 + 0 + 1 =
		/// 14. Empty text counts -1 gaps, so it yields -characterSpacing * scaling / 100. Null text
		/// contributes only the bold-italic extra.
		/// </summary>
		internal virtual double CalculateTextWidth(string text)
		{
			double width = 0;
			double len = 0;

			if (text != null)
			{
				len = characterSpacing * (text.Length - 1);

				for (int i = 0; i < text.Length; i++)
				{
					width += GetCharWidth(text[i]);
				} // for
			} // if

			double textThick = 0;
			if (Bold)
			{
				if (Italic)
				{
					// Bold italic text adds 0.039 of the size, e.g. 0.39 at size 10.
					textThick = ((Size / 10.0) * 0.39);
				} // if
			} // if

			double result = ((width * Size) / 1000.0 + textThick + len) * horizontalScaling / 100.0;

			return result;
		} // CalculateTextWidth()


		/// <summary>
		/// Base width is 0; callers scale the result by Size / 1000.
		/// </summary>
		public virtual double GetCharWidth(char charCode)
		{
			return 0;
		} // GetCharWidth(char)


		#endregion // Methods

		#endregion // Effects

		#region Static methods

		#region Internal methods

		/// <summary>
		/// Chooses a concrete font type from the dictionary's subtype and base font name. It
		/// returns null for an unrecognised subtype, and for the last subtype branch when there is
		/// no descendant font array.
		/// </summary>
		internal static PdfFont LoadFont(PdfCosDictionary fontCos)
		{
			PdfFont font = null;

			string subType = fontCos.ClearEditor(ColorPrsr.ConnectActivity(1103), "");
			string baseFont = fontCos.ClearEditor(ColorPrsr.ConnectActivity(71970), "");

			if (subType == ColorPrsr.ConnectActivity(20129))
			{
				// With a font descriptor, a base font listed in ComponentManager.lastFont becomes
				// a standard font only when the dictionary has no Widths entry. Every other case
				// with a descriptor loads as PdfType1Font.
				if (fontCos[PdfNames.FontDescriptor] is PdfCosDictionary)
				{
					if (Array.IndexOf(ComponentManager.lastFont, baseFont) != -1)
					{
						if (fontCos[PdfNames.Widths] == null)
						{
							font = new PdfStandardFont(fontCos);
						} // if
						else
						{
							font = new PdfType1Font(fontCos);
						} // else
					} // if
					else
					{
						font = new PdfType1Font(fontCos);
					} // else


				} // if
				else
				{
					// Without a descriptor the font is treated as a standard font. A missing
					// Encoding entry is filled with WinAnsiEncoding on the passed dictionary
					// itself.
					font = new PdfStandardFont(fontCos);

					if (fontCos[PdfNames.Encoding] == null)
					{
						fontCos[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
					} // if
				} // 
			} // if
			else if (subType == ColorPrsr.ConnectActivity(20241))
			{
				font = new PdfTrueTypeFont(fontCos, false);
			} // if
			else if (subType == ColorPrsr.ConnectActivity(72074))
			{
				// Only a match at index 1 or later counts; a base font at index 0 of
				// EditorType.lastFont takes the descendant-font path.
				if (Array.IndexOf(EditorType.lastFont, baseFont) > 0)
				{
					font = new RegistryEventArgs(fontCos);
				} // if
				else
				{
					PdfCosArray descendantFontsArray = fontCos.OpenStore(ColorPrsr.ConnectActivity(72087), null);

					if (descendantFontsArray != null)
					{
						// Only the first descendant font is examined; its subtype decides between
						// PdfTrueTypeFont and AssemblyStack.
						PdfCosDictionary descendantFontDictionary = descendantFontsArray[0] as PdfCosDictionary;
						subType = descendantFontDictionary.ClearEditor(ColorPrsr.ConnectActivity(1103), "");

						if (subType == ColorPrsr.ConnectActivity(20260))
						{
							font = new PdfTrueTypeFont(fontCos, false);
						} // if
						else
						{
							font = new AssemblyStack(fontCos);
						} // else
					} // if
				} // else
			} // if

			return font;
		} // LoadFont(PdfCosDictionary)


		/// <summary>
		/// Writes the map as text into a block stream in this order: fixed header pieces, then the
		/// entries in batches of at most 100, then a fixed trailer. Each batch is preceded by its
		/// count and followed by a closing piece. The bytes are then wrapped in a Flate-filtered
		/// stream. Entry order follows the dictionary's enumeration.
		/// </summary>
		internal static PdfCosStream CreateToUnicodeStream(Dictionary<int, int[]> charToGlyphMap)
		{
			// Shared scratch buffer: every piece written must encode into 1024 bytes.
			byte[] buffer = new byte[1024];

			PdfBlockStream oms = new PdfBlockStream();
			string cmap = ColorPrsr.ConnectActivity(72120);
			int length = MemoryEditor.RemoveAssistant.ChangePlugin(cmap, buffer, 0);
			oms.Write(buffer, 0, length);

			cmap = ColorPrsr.ConnectActivity(72484);
			length = MemoryEditor.RemoveAssistant.ChangePlugin(cmap, buffer, 0);
			oms.Write(buffer, 0, length);

			int entriesLeft = charToGlyphMap.Count;

			if (entriesLeft > 0)
			{
				// Example: 250 entries give batches of 100, 100 and 50. An empty map writes only
				// the header and trailer.
				int rangeLength = Math.Min(entriesLeft, 100);
				int rangeEntriesLeft = rangeLength;

				cmap = rangeLength.ToString() + ColorPrsr.ConnectActivity(72591);
				length = MemoryEditor.RemoveAssistant.ChangePlugin(cmap, buffer, 0);
				oms.Write(buffer, 0, length);

				foreach (var kv in charToGlyphMap)
				{
					if (kv.Value.Length == 1)
					{
						// Values up to 0xFFFF are written directly; larger code points are split
						// into a UTF-16 surrogate pair, e.g. 0x1F600 becomes 0xD83D and 0xDE00.
						if (kv.Value[0] <= ushort.MaxValue)
						{

							cmap = string.Format(ColorPrsr.ConnectActivity(72618), kv.Key, kv.Value[0]);
						}
						else
						{
							string surrogates = char.ConvertFromUtf32(kv.Value[0]);
							cmap = string.Format(ColorPrsr.ConnectActivity(72659), kv.Key, (int)surrogates[0], (int)surrogates[1]);
						}
					}
					else
					{
						// A key mapping to several values gets them written one after another
						// inside one entry, each with the same surrogate handling.
						cmap = string.Format(ColorPrsr.ConnectActivity(72714), kv.Key);
						for (int i = 0; i < kv.Value.Length; i++)
						{
							if (kv.Value[i] <= ushort.MaxValue)
							{
								cmap += string.Format(ColorPrsr.ConnectActivity(72737), kv.Key, kv.Value[i]);
							}
							else
							{
								string surrogates = char.ConvertFromUtf32(kv.Value[i]);
								cmap += string.Format(ColorPrsr.ConnectActivity(72752), kv.Key, (int)surrogates[0], (int)surrogates[1]);
							}
						}
						cmap += ColorPrsr.ConnectActivity(72783);
					}

					length = MemoryEditor.RemoveAssistant.ChangePlugin(cmap, buffer, 0);
					oms.Write(buffer, 0, length);

					rangeEntriesLeft--;
					// When the current batch is full it is closed, and if entries remain, the next
					// batch header with its count is written.
					if (rangeEntriesLeft == 0)
					{
						length = MemoryEditor.RemoveAssistant.ChangePlugin(ColorPrsr.ConnectActivity(72788), buffer, 0);
						oms.Write(buffer, 0, length);

						entriesLeft -= rangeLength;
						if (entriesLeft > 0)
						{
							rangeLength = Math.Min(entriesLeft, 100);
							rangeEntriesLeft = rangeLength;

							cmap = rangeLength.ToString() + ColorPrsr.ConnectActivity(72591);
							length = MemoryEditor.RemoveAssistant.ChangePlugin(cmap, buffer, 0);
							oms.Write(buffer, 0, length);
						}
					}
				}
			}

			cmap = ColorPrsr.ConnectActivity(72809);
			length = MemoryEditor.RemoveAssistant.ChangePlugin(cmap, buffer, 0);
			oms.Write(buffer, 0, length);

			PdfCosStream toUnicodeStream = new PdfCosStream();

			// The Filter entry declares FlateDecode for the data that Filter.FindComponent
			// produces from the block stream.
			toUnicodeStream[PdfNames.Filter] = PdfNames.FlateDecode;
			toUnicodeStream.InternalStream = Filter.FindComponent(oms);

			return toUnicodeStream;
		} // CreateToUnicodeStream()
		#endregion // Internal methods
		#endregion // Static methods

	} // class PdfFont
} // namespace MivaFen.Graphics
