/*
 * Base class for a PDF font that keeps text state (size, character spacing, horizontal scaling,
 * style flags, rendering mode) next to the font's COS dictionary, encoding and metrics, and turns
 * strings into escaped, delimited bytes for content streams. BuildConnection measures text by
 * summing GetCharWidth values in thousandths of the size, then adds spacing and applies scaling.
 * NavigateConnection, CloseResource and GetFittedTextLength all rest on these widths, so a derived
 * font must override GetCharWidth before they give non-zero results. ShowAspect escapes whole
 * strings and Allocate single characters, with the same replacement strings. DisconnectSymbol
 * picks a concrete font class from a font dictionary, and AttachTreeNode writes a compressed
 * stream mapping integer codes to Unicode code points.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core.Filters;
using MivaFen.Core.Utils;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	public abstract class PdfFont
	{
		/// <summary>
		/// Random six-letter name set once by the constructor and never changed here.
		/// </summary>
		protected string label;

		private double characterSpacing;

		/// <summary>
		/// A percentage: BuildConnection divides by 100, so the constructor's value of 100 leaves
		/// widths unchanged.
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

		internal PdfEncoding ResolveControl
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

		/// <summary>
		/// Returns false in the base class and is virtual, so a derived font may return another
		/// value; ReplaceMenuItem and BatchBuildTemplate do the same, and AllocateReference and
		/// EnableMemory return 0.0 in the same way.
		/// </summary>
		internal virtual bool ProcessMenu
		{
			get
			{
				return false;
			}
		}

		internal virtual bool ReplaceMenuItem
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// When the name contains the DetachQueue(25528) string, the text up to and including the
		/// character at that index is dropped and a fixed prefix is put in front. With no match the
		/// name is returned unchanged.
		/// </summary>
		internal string FormatConfig
		{
			get
			{
				string fontName = LoadToolbox;
				int index = fontName.IndexOf(FileCollection.DetachQueue(25528));
				if (index >= 0)
				{
					fontName = FileCollection.DetachQueue(131) + fontName.Substring(index + 1);
				}
				return fontName;
			}
		}

		/// <summary>
		/// Reads cosFont under the key that DisconnectSymbol stores in baseFont, or an empty string
		/// if the key is absent; cosFont must be set first.
		/// </summary>
		internal string LoadToolbox
		{
			get
			{
				return cosFont.AddDomain(FileCollection.DetachQueue(68906), "");
			}
		}

		internal virtual double AllocateReference
		{
			get
			{
				return 0.0;
			}
		}

		internal virtual double EnableMemory
		{
			get
			{
				return 0.0;
			}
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

		internal PdfFont()
		{
			// The seed mixes GUID bytes with the tick count, so fonts built in the same tick still
			// get different labels.
			byte[] guidBytes = Guid.NewGuid().ToByteArray();
			int seed = 0;
			for (int i = 0; i < guidBytes.Length; i++)
			{
				// The shift binds after the subtraction, so byte 0 is weighted by 2^15 and byte 15
				// by 2^0.
				seed += guidBytes[i] * (1 << 15 - i);
			}
			Random random = new Random(Environment.TickCount + seed);
			// Next(26) gives 0 to 25, so each value is an ASCII code from 65 to 90, an uppercase A
			// to Z.
			int letter1 = random.Next(26) + 65;
			int letter2 = random.Next(26) + 65;
			int letter3 = random.Next(26) + 65;
			int letter4 = random.Next(26) + 65;
			int letter5 = random.Next(26) + 65;
			int letter6 = random.Next(26) + 65;
			label = string.Format(CultureInfo.InvariantCulture, FileCollection.DetachQueue(79212), new object[6]
			{
				(char)letter1,
				(char)letter2,
				(char)letter3,
				(char)letter4,
				(char)letter5,
				(char)letter6
			});
			characterSpacing = 0.0;
			horizontalScaling = 100.0;
		}

		/// <summary>
		/// Encodes with the shared encoding, then drops the first and last byte, where
		/// NavigateConnection puts its opening and closing delimiters. An empty string gives two
		/// bytes and so an empty array; null throws.
		/// </summary>
		public virtual byte[] EncodeString(string text)
		{
			if (text == null)
			{
				throw new ArgumentNullException(FileCollection.DetachQueue(68857));
			}
			byte[] encoded = NavigateConnection(text, flag: false);
			byte[] result = new byte[encoded.Length - 2];
			Array.Copy(encoded, 1, result, 0, result.Length);
			return result;
		}

		internal virtual bool BatchBuildTemplate
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Uses the shared MenuResolver.CheckDatabase encoding and no positions, so it always takes
		/// the plain escaped path.
		/// </summary>
		internal byte[] NavigateConnection(string text, bool flag)
		{
			return NavigateConnection(MenuResolver.CheckDatabase, text, null, flag);
		}

		/// <summary>
		/// Without positions the whole string is escaped at once. With positions, each character
		/// after the first gets a spacing number whenever its target position is not NaN; that
		/// number is how far the position departs from where the previous glyph's width would end
		/// it.
		/// </summary>
		internal virtual byte[] NavigateConnection(PdfEncoding targetEncoding, string text, double[] positions, bool flag)
		{
			byte[] result;
			if (positions == null || positions.Length == 0)
			{
				text = FileCollection.DetachQueue(30663) + ShowAspect(text) + FileCollection.DetachQueue(30666);
				result = targetEncoding.AllocateReference(text);
			}
			else
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append(FileCollection.DetachQueue(30663));
				// positions[0] fixes the starting point and gets no number of its own.
				double lastPosition = positions[0];
				for (int i = 0; i < text.Length; i++)
				{
					// Characters beyond positions.Length get no adjustment, and lastPosition stays
					// where it was.
					if (i > 0 && i < positions.Length)
					{
						double charWidth = GetCharWidth(text[i - 1]);
						double advance = Size * charWidth / 1000.0;
						// charWidth is reused to hold the target position. When the position is
						// NaN, the expected position is carried forward so later offsets stay
						// relative to it.
						if (double.IsNaN(charWidth = positions[i]))
						{
							charWidth = lastPosition + advance;
						}
						else
						{
							stringBuilder.Append(FileCollection.DetachQueue(30666));
							// In thousandths of the size, with the sign reversed. For example,
							// Size 10 and width 500 give advance 5; a target 7 units after
							// lastPosition gives -(7 - 5) * 1000 / 10 = -200.
							double value = -(charWidth - lastPosition - advance) * 1000.0 / Size;
							stringBuilder.AppendFormat(CultureInfo.InvariantCulture, FileCollection.DetachQueue(66574), value);
							stringBuilder.Append(FileCollection.DetachQueue(30663));
						}
						lastPosition = charWidth;
					}
					stringBuilder.Append(Allocate(text[i]));
				}
				stringBuilder.Append(FileCollection.DetachQueue(30666));
				result = targetEncoding.AllocateReference(stringBuilder.ToString());
			}
			return result;
		}

		/// <summary>
		/// Justifies text to width by spreading the leftover width over its spaces. Spaces are
		/// counted before escaping, and with no spaces the text is only escaped and delimited.
		/// </summary>
		internal virtual byte[] CloseResource(string text, double width, bool flag)
		{
			int spaceCount = 0;
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == ' ')
				{
					spaceCount++;
				}
			}
			text = ShowAspect(text);
			double wordSpacing = 0.0;
			if (spaceCount > 0)
			{
				// For example, width 100, measured 90, 4 spaces and Size 10 give 1000 * 10 / 4 /
				// 10 = 250 thousandths per space; that value replaces every DetachQueue(18973)
				// match.
				wordSpacing = (1000.0 * (width - BuildConnection(text)) / (double)spaceCount / Size);
				string value = string.Format(CultureInfo.InvariantCulture, FileCollection.DetachQueue(78273), wordSpacing);
				text = text.Replace(FileCollection.DetachQueue(18973), value);
			}
			text = FileCollection.DetachQueue(30663) + text + FileCollection.DetachQueue(30666);
			return MenuResolver.CheckDatabase.AllocateReference(text);
		}

		/// <summary>
		/// Each replacement works on the output of the ones before it, so the order matters. The
		/// replacement strings are the ones Allocate returns for the matching single characters.
		/// </summary>
		internal string ShowAspect(string text)
		{
			StringBuilder stringBuilder = new StringBuilder(text);
			_ = stringBuilder.Replace(FileCollection.DetachQueue(70212), FileCollection.DetachQueue(78306));
			_ = stringBuilder.Replace(FileCollection.DetachQueue(25235), FileCollection.DetachQueue(78311));
			_ = stringBuilder.Replace(FileCollection.DetachQueue(75000), FileCollection.DetachQueue(78316));
			_ = stringBuilder.Replace(FileCollection.DetachQueue(25676), FileCollection.DetachQueue(78321));
			_ = stringBuilder.Replace(FileCollection.DetachQueue(78326), FileCollection.DetachQueue(78329));
			_ = stringBuilder.Replace(FileCollection.DetachQueue(78334), FileCollection.DetachQueue(78337));
			_ = stringBuilder.Replace(FileCollection.DetachQueue(30663), FileCollection.DetachQueue(78342));
			_ = stringBuilder.Replace(FileCollection.DetachQueue(30666), FileCollection.DetachQueue(78347));
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Escapes one character with the strings ShowAspect uses; any other character is returned
		/// unchanged.
		/// </summary>
		internal string Allocate(char character)
		{
			string escaped = "";
			switch (character)
			{
			case '\\':
				escaped = FileCollection.DetachQueue(78306);
				break;
			case '\r':
				escaped = FileCollection.DetachQueue(78316);
				break;
			case '\b':
				escaped = FileCollection.DetachQueue(78329);
				break;
			case '\f':
				escaped = FileCollection.DetachQueue(78337);
				break;
			case '\n':
				escaped = FileCollection.DetachQueue(78311);
				break;
			case '(':
				escaped = FileCollection.DetachQueue(78342);
				break;
			case ')':
				escaped = FileCollection.DetachQueue(78347);
				break;
			case '\t':
				escaped = FileCollection.DetachQueue(78321);
				break;
			default:
				escaped = character.ToString();
				break;
			}
			return escaped;
		}

		internal virtual void ReduceMenu(string text)
		{
		}

		/// <summary>
		/// Returns how many characters of text fit on one line within width. The text is split into
		/// words, single separators (a space, CR, LF or a CR LF pair) and a final unbroken word. A
		/// word that would overflow ends the line unless it is the first word. Separators are
		/// always counted, even past the width.
		/// </summary>
		protected internal virtual int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
		{
			int fittedLength = 0;
			int partLength = 0;
			int trimmedLength = 0;
			double totalWidth = 0.0;
			char[] spaceSeparator = new char[1]
			{
				' '
			};
			char[] breakSeparators = new char[3]
			{
				' ',
				'\r',
				'\n'
			};
			string remaining = null;
			string part = null;
			bool isWord = false;
			bool isFirstWord = true;
			// Justified text drops its leading spaces for measuring; trimmedLength adds them back
			// to the result.
			remaining = ((slo.HorizontalAlign != PdfStringHorizontalAlign.Justified) ? text : text.TrimStart(spaceSeparator));
			trimmedLength = text.Length - remaining.Length;
			do
			{
				int breakIndex = remaining.IndexOfAny(breakSeparators);
				if (breakIndex >= 0)
				{
					if (breakIndex == 0)
					{
						partLength = 1;
						// A CR directly followed by LF counts as one two-character separator.
						if (remaining[0] == '\r' && remaining.Length > 1 && remaining[1] == '\n')
						{
							partLength = 2;
						}
						isWord = false;
					}
					else
					{
						partLength = breakIndex;
						isWord = true;
					}
					part = remaining.Substring(0, partLength);
					remaining = remaining.Substring(partLength);
				}
				else
				{
					part = remaining;
					partLength = part.Length;
					remaining = "";
					isWord = true;
				}
				double partWidth = BuildConnection(part);
				if (isWord && totalWidth + partWidth > width && !isFirstWord)
				{
					break;
				}
				totalWidth += partWidth;
				fittedLength += partLength;
				if (isWord && isFirstWord)
				{
					isFirstWord = false;
					// The first word alone is wider than the line. With ForceLongWordsWrap the
					// result becomes the number of its characters that fit one by one, replacing
					// any separators counted before it; otherwise the count so far is returned
					// negated.
					if (partWidth > width)
					{
						if (slo.ForceLongWordsWrap)
						{
							double fittedWidth = 0.0;
							double charWidth = 0.0;
							fittedLength = 0;
							for (fittedLength = 0; fittedLength < part.Length; fittedLength++)
							{
								charWidth = BuildConnection(part.Substring(fittedLength, 1));
								if (fittedWidth + charWidth > width)
								{
									break;
								}
								fittedWidth += charWidth;
							}
							break;
						}
						fittedLength = -fittedLength;
						break;
					}
				}
				// A line break ends the line after it has been counted in the length.
				if (part != "")
				{
					if (part[0] == '\r')
					{
						break;
					}
					if (part[0] == '\n')
					{
						break;
					}
				}
			}
			while (remaining != "");
			return fittedLength + trimmedLength;
		}

		/// <summary>
		/// Width in text units: (sum of GetCharWidth * Size / 1000 + boldItalicExtra +
		/// CharacterSpacing * (length - 1)) * HorizontalScaling / 100. For example, widths 500 and
		/// 600 with Size 12 and spacing 1 give 13.2 + 1 = 14.2 at 100 percent scaling.
		/// </summary>
		internal virtual double BuildConnection(string text)
		{
			double charWidths = 0.0;
			double spacing = 0.0;
			double boldItalicExtra;
			if (text != null)
			{
				// Spacing falls between characters, so n characters get n - 1 gaps; for an empty
				// string this term is -CharacterSpacing. Null text leaves only the bold-italic
				// term.
				spacing = CharacterSpacing * (double)(text.Length - 1);
				for (int i = 0; i < text.Length; i++)
				{
					charWidths += GetCharWidth(text[i]);
				}
			}
			boldItalicExtra = 0.0;
			if (Bold && Italic)
			{
				// Added only when both flags are set: Size 10 adds 0.39.
				boldItalicExtra = Size / 10.0 * 0.39;
			}
			return (charWidths * Size / 1000.0 + boldItalicExtra + spacing) * horizontalScaling / 100.0;
		}

		/// <summary>
		/// The base font has no widths; derived fonts override this, and all measuring in this
		/// class depends on it.
		/// </summary>
		public virtual double GetCharWidth(char charCode)
		{
			return 0.0;
		}

		/// <summary>
		/// Chooses a font class from the dictionary's subtype entry and returns null for a subtype
		/// it does not handle.
		/// </summary>
		internal static PdfFont DisconnectSymbol(PdfCosDictionary fontDictionary)
		{
			PdfFont result = null;
			string subtype = fontDictionary.AddDomain(FileCollection.DetachQueue(439), "");
			string baseFont = fontDictionary.AddDomain(FileCollection.DetachQueue(68906), "");
			if (subtype == FileCollection.DetachQueue(20797))
			{
				// Without a descriptor dictionary the font is treated as standard, and a missing
				// Encoding is written into the caller's dictionary as WinAnsiEncoding.
				if (!(fontDictionary[PdfNames.FontDescriptor] is PdfCosDictionary))
				{
					result = new PdfStandardFont(fontDictionary);
					if (fontDictionary[PdfNames.Encoding] == null)
					{
						fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
					}
				}
				else if (Array.IndexOf(MivaFen.Xamarin.Mac.FunctionService.addressInstance, baseFont) != -1)
				{
					// A name found in FunctionService.addressInstance stays standard unless the
					// dictionary supplies its own Widths.
					if (fontDictionary[PdfNames.Widths] == null)
					{
						result = new PdfStandardFont(fontDictionary);
					}
					else
					{
						result = new PdfType1Font(fontDictionary);
					}
				}
				else
				{
					result = new PdfType1Font(fontDictionary);
				}
			}
			else if (subtype == FileCollection.DetachQueue(20909))
			{
				result = new PdfTrueTypeFont(fontDictionary, false);
			}
			else if (subtype == FileCollection.DetachQueue(78352))
			{
				// Names in QueueLoader.addressInstance become VectorLayout. Other fonts are
				// classified by the subtype of the first element in the DetachQueue(78365) array,
				// and if that array is missing the result stays null.
				if (Array.IndexOf(MivaFen.Xamarin.Mac.QueueLoader.addressInstance, baseFont) != -1)
				{
					result = new VectorLayout(fontDictionary);
				}
				else
				{
					PdfCosArray descendantFonts = fontDictionary.CloneEmulator(FileCollection.DetachQueue(78365), null);
					if (descendantFonts != null)
					{
						subtype = (descendantFonts[0] as PdfCosDictionary).AddDomain(FileCollection.DetachQueue(439), "");
						if (subtype == FileCollection.DetachQueue(20928))
						{
							result = new PdfTrueTypeFont(fontDictionary, false);
						}
						else
						{
							result = new AddinDictionary(fontDictionary);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Writes each line into a 1024-byte buffer and then into the block stream, so every
		/// encoded line must fit in that buffer. The result is compressed with Filter.BuildActivity
		/// and marked FlateDecode.
		/// </summary>
		internal static PdfCosStream AttachTreeNode(Dictionary<int, int[]> mappings)
		{
			byte[] buffer = new byte[1024];
			PdfBlockStream stream = new PdfBlockStream();
			string line = FileCollection.DetachQueue(78398);
			int byteCount = MenuResolver.CheckDatabase.AllocateReference(line, buffer, 0);
			stream.Write(buffer, 0, byteCount);
			line = FileCollection.DetachQueue(78762);
			byteCount = MenuResolver.CheckDatabase.AllocateReference(line, buffer, 0);
			stream.Write(buffer, 0, byteCount);
			int remaining = mappings.Count;
			if (remaining > 0)
			{
				// Entries go in blocks of at most 100, each with a count line before it and a
				// closing line after it. For example, 250 mappings give blocks of 100, 100 and 50.
				// With no mappings, only the header and trailer lines are written.
				int blockSize = Math.Min(remaining, 100);
				int blockLeft = blockSize;
				line = blockSize + FileCollection.DetachQueue(78869);
				byteCount = MenuResolver.CheckDatabase.AllocateReference(line, buffer, 0);
				stream.Write(buffer, 0, byteCount);
				foreach (KeyValuePair<int, int[]> item in mappings)
				{
					if (item.Value.Length == 1)
					{
						if (item.Value[0] <= 65535)
						{
							line = string.Format(FileCollection.DetachQueue(78896), item.Key, item.Value[0]);
						}
						else
						{
							// Code points above 65535 are written as a UTF-16 surrogate pair, so
							// 0x1F600 becomes 0xD83D and 0xDE00.
							string surrogates = char.ConvertFromUtf32(item.Value[0]);
							line = string.Format(FileCollection.DetachQueue(78937), item.Key, (int)surrogates[0], (int)surrogates[1]);
						}
					}
					else
					{
						// A key with several code points gets one opening line, one piece per
						// value and one closing string.
						line = string.Format(FileCollection.DetachQueue(78992), item.Key);
						for (int i = 0; i < item.Value.Length; i++)
						{
							if (item.Value[i] <= 65535)
							{
								line += string.Format(FileCollection.DetachQueue(79015), item.Key, item.Value[i]);
								continue;
							}
							string valueSurrogates = char.ConvertFromUtf32(item.Value[i]);
							line += string.Format(FileCollection.DetachQueue(79030), item.Key, (int)valueSurrogates[0], (int)valueSurrogates[1]);
						}
						line += FileCollection.DetachQueue(79061);
					}
					byteCount = MenuResolver.CheckDatabase.AllocateReference(line, buffer, 0);
					stream.Write(buffer, 0, byteCount);
					// When a block fills up it is closed, and a new count line is written only if
					// entries remain.
					blockLeft--;
					if (blockLeft != 0)
					{
						continue;
					}
					byteCount = MenuResolver.CheckDatabase.AllocateReference(FileCollection.DetachQueue(79066), buffer, 0);
					stream.Write(buffer, 0, byteCount);
					remaining -= blockSize;
					if (remaining > 0)
					{
						blockSize = Math.Min(remaining, 100);
						blockLeft = blockSize;
						line = blockSize + FileCollection.DetachQueue(78869);
						byteCount = MenuResolver.CheckDatabase.AllocateReference(line, buffer, 0);
						stream.Write(buffer, 0, byteCount);
					}
				}
			}
			line = FileCollection.DetachQueue(79087);
			byteCount = MenuResolver.CheckDatabase.AllocateReference(line, buffer, 0);
			stream.Write(buffer, 0, byteCount);
			return new PdfCosStream
			{
				[PdfNames.Filter] = PdfNames.FlateDecode,
				InternalStream = Filter.BuildActivity(stream)
			};
		}
	}
}
