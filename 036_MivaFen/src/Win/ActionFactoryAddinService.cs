/*
 * Decodes a PDF font's string bytes into glyphs that carry their character code, byte width and
 * Unicode text. The constructor picks one encoding object from the font dictionary. A name
 * Encoding entry is matched against fixed names, then against the supplied collection. A
 * dictionary Encoding entry gives a base encoding plus its Differences. A ToUnicode stream
 * replaces either result with a QueueTypeAddinService filled from the CMap's bfrange and bfchar
 * sections. EditPlugin then splits the bytes according to the runtime type of that encoding: one
 * byte, mixed one/two bytes, CMap-driven, or fixed two bytes.
 */
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Win
{
	internal class ActionFactoryAddinService
	{
		/// <summary>
		/// Set once during construction and may stay null when nothing matched, in which case
		/// EditPlugin maps each byte straight to a char.
		/// </summary>
		private PdfEncoding encoding;
		internal ActionFactoryAddinService(PdfCosDictionary fontDictionary, PdfEncodingCollection encodings)
		{
			// QuoteMenu already writes this.encoding itself and returns the same reference, so
			// this assignment stores the same object again.
			this.encoding = QuoteMenu(fontDictionary, encodings);
		}

		/// <summary>
		/// Each branch differs only in how many bytes make one code; for example bytes {0x81, 0x40}
		/// in the mixed branch give one glyph with code 0x81*256+0x40 = 33088 and ConnectPane 2.
		/// </summary>
		internal System.Collections.Generic.List<MivaFen.Content.PdfTextGlyph> EditPlugin(byte[] codes)
		{
			System.Collections.Generic.List<MivaFen.Content.PdfTextGlyph> glyphs = new System.Collections.Generic.List<MivaFen.Content.PdfTextGlyph>();
			// Single-byte encoding: one glyph per byte, looked up through the encoding.
			if (this.encoding is BitmapQueueAddinService)
			{
				for (int i = 0; i < codes.Length; i++)
				{
					MivaFen.Content.PdfTextGlyph glyph = new MivaFen.Content.PdfTextGlyph();
					glyph.AddAddin = codes[i];
					glyph.Text = new string(this.encoding.EditNetwork(codes[i]));
					glyphs.Add(glyph);
				}
			}
			else if (this.encoding is DockingPaneInvokerAddinService)
			{
				for (int i = 0; i < codes.Length; i++)
				{
					MivaFen.Content.PdfTextGlyph glyph = new MivaFen.Content.PdfTextGlyph();
					// A byte below 128 stands alone; a high byte starts a two-byte code unless it
					// is the last byte, which is then decoded alone instead of reading past the
					// end.
					if (codes[i] < 128 || i + 1 >= codes.Length)
					{
						glyph.AddAddin = codes[i];
						glyph.Text = new string(this.encoding.EditNetwork(codes[i]));
					}
					else
					{
						glyph.AddAddin = codes[i] * 256 + codes[i + 1];
						glyph.ConnectPane = 2;
						glyph.Text = new string(this.encoding.EditNetwork(glyph.AddAddin));
						// Skips the second byte, which was consumed into the two-byte code.
						++i;
					}
					glyphs.Add(glyph);
				}
			}
			else if (this.encoding is QueueTypeAddinService)
			{
				QueueTypeAddinService pdfEncodingDifferences = this.encoding as QueueTypeAddinService;
				for (int i = 0; i < codes.Length; i++)
				{
					MivaFen.Content.PdfTextGlyph glyph = new MivaFen.Content.PdfTextGlyph();
					// A one-byte code is taken only if the CMap knows it; otherwise the glyph's
					// code stays as constructed.
					if (pdfEncodingDifferences.DisableToolbar(codes[i]))
					{
						glyph.AddAddin = codes[i];
					}
					int i2;
					// A known two-byte code overrides the one-byte choice, so the longer match
					// wins when both exist.
					if (i + 1 < codes.Length)
					{
						i2 = codes[i] * 256 + codes[i + 1];
						if (pdfEncodingDifferences.ExtractQueue(i2))
						{
							++i;
							glyph.AddAddin = i2;
							glyph.ConnectPane = 2;
						}
					}

					char[] text = this.encoding.EditNetwork(glyph.AddAddin);
					// A null lookup result leaves Text unset instead of building a string from
					// null.
					if (text != null)
					{
						glyph.Text = new string(text);
					}
					glyphs.Add(glyph);
				}
			}
			else if (this.encoding is BuilderTreeAddinService || this.encoding is IconTableAddinService)
			{
				// Fixed two-byte big-endian codes; with an odd length the trailing byte is dropped
				// by the integer division, so 5 bytes give 2 glyphs.
				for (int j = 0; j < codes.Length / 2; ++j)
				{
					MivaFen.Content.PdfTextGlyph glyph = new MivaFen.Content.PdfTextGlyph();
					glyph.ConnectPane = 2;
					glyph.AddAddin = codes[2 * j] * 256 + codes[2 * j + 1];
					glyph.Text = new string(this.encoding.EditNetwork(glyph.AddAddin));
					glyphs.Add(glyph);
				}
			}
			else
			{
				// No recognised encoding: each byte becomes the char with the same value, so 0x41
				// gives "A".
				for (int i = 0; i < codes.Length; i++)
				{
					MivaFen.Content.PdfTextGlyph glyph = new MivaFen.Content.PdfTextGlyph();
					glyph.AddAddin = codes[i];
					glyph.Text = ((char)codes[i]).ToString();
					glyphs.Add(glyph);
				}
			}
			return glyphs;
		}

		/// <summary>
		/// The ToUnicode stream takes priority over whatever the Encoding entry produced. A name is
		/// tried against the fixed names with createNew false, then against each collection entry's
		/// ExtractDrive. A dictionary gets a fresh base encoding for the first three name groups,
		/// so its Differences are written into a private instance rather than a shared
		/// UnregisterCondition one. A missing entry falls back to WinAnsiEncoding.
		/// </summary>
		private PdfEncoding QuoteMenu(PdfCosDictionary fontDictionary, PdfEncodingCollection encodings)
		{
			// Cleared first so the null check after the fixed-name lookup can tell whether a name
			// matched.
			this.encoding = null;
			if (fontDictionary[MivaFen.Core.PdfNames.Encoding] != null)
			{
				PdfCosName currentEncodingName = fontDictionary[MivaFen.Core.PdfNames.Encoding] as PdfCosName;
				if (currentEncodingName != null)
				{
					DisconnectForm(currentEncodingName, false);
					if (this.encoding == null)
					{
						for (int i = 0; i < encodings.Count; i++)
						{
							if (currentEncodingName.Value == encodings[i].ExtractDrive)
							{
								this.encoding = encodings[i];
								break;
							}
						}
					}
				}
				else
				{
					// An Encoding entry that is neither a name nor a dictionary leaves the
					// encoding null.
					PdfCosDictionary encodingDictionary = fontDictionary[MivaFen.Core.PdfNames.Encoding] as PdfCosDictionary;
					if (encodingDictionary != null)
						DisconnectForm(encodingDictionary);
				}
			}
			else
				DisconnectForm(MivaFen.Core.PdfNames.WinAnsiEncoding, false);

			PdfCosStream toUnicodeStream = fontDictionary[MivaFen.Core.PdfNames.ToUnicode] as PdfCosStream;
			if (toUnicodeStream != null)
			{
				this.encoding = new QueueTypeAddinService();
				// Must run after the new QueueTypeAddinService is assigned, because the CMap
				// parsers write into this.encoding and cast it to that type.
				AddAddin(toUnicodeStream);
			}

			return this.encoding;
		}

		/// <summary>
		/// Assigns this.encoding only when the name equals one of the fixed strings; an unmatched
		/// name leaves the field untouched, which QuoteMenu relies on. createNew picks a new
		/// instance over the shared UnregisterCondition one in the first three groups, while the
		/// last group uses the shared IconTableAddinService instance either way.
		/// </summary>
		private void DisconnectForm(PdfCosName encodingName, bool createNew)
		{
			if (encodingName.Value == VectorSiteAddinService.EditPlugin(197593) || encodingName.Value == VectorSiteAddinService.EditPlugin(106688))
				this.encoding = createNew ? new AddinEventArgsAddinService() : AddinEventArgsAddinService.UnregisterCondition;
			else if (encodingName.Value == VectorSiteAddinService.EditPlugin(138454))
				this.encoding = createNew ? new ConditionSiteAddinService() : ConditionSiteAddinService.UnregisterCondition;
			else if (encodingName.Value == VectorSiteAddinService.EditPlugin(106721))
				this.encoding = createNew ? new SolutionResolverAddinService() : SolutionResolverAddinService.UnregisterCondition;
			else if (encodingName.Value == VectorSiteAddinService.EditPlugin(106895) ||
					 encodingName.Value == VectorSiteAddinService.EditPlugin(197628) ||
					 encodingName.Value == VectorSiteAddinService.EditPlugin(106866) ||
					 encodingName.Value == VectorSiteAddinService.EditPlugin(197655) ||
					 encodingName.Value == VectorSiteAddinService.EditPlugin(106779) ||
					 encodingName.Value == VectorSiteAddinService.EditPlugin(197684) ||
					 encodingName.Value == VectorSiteAddinService.EditPlugin(106839) ||
					 encodingName.Value == VectorSiteAddinService.EditPlugin(197713))
				this.encoding = IconTableAddinService.UnregisterCondition;
		}
		/// <summary>
		/// Applies a Differences array: a number sets the current code, and each following name is
		/// mapped to that code and advances it, so [32 /a /b] targets codes 32 and 33. BaseEncoding
		/// defaults to WinAnsiEncoding when it is absent.
		/// </summary>
		private void DisconnectForm(PdfCosDictionary encodingDictionary)
		{
			PdfCosName baseEncoding = encodingDictionary[MivaFen.Core.PdfNames.BaseEncoding] as PdfCosName;
			if (baseEncoding == null)
				baseEncoding = MivaFen.Core.PdfNames.WinAnsiEncoding;
			DisconnectForm(baseEncoding, true);

			PdfCosArray differences = encodingDictionary[MivaFen.Core.PdfNames.Differences] as PdfCosArray;
			if (differences != null)
			{
				int i = 0;
				for (int j = 0; j < differences.Length; ++j)
				{
					PdfCosName glyphName = differences[j] as PdfCosName;
					if (glyphName != null)
					{
						char c;
						// The first character of the name's value is dropped before the glyph-list
						// lookup.
						if (PdfAdobeGlyphList.EditPlugin.TryGetValue(glyphName.Value.Substring(1), out c))
						{
							this.encoding.ConnectPane(i, c.ToString());
						}

						// The code advances even for names missing from the glyph list, so later
						// names stay on their intended codes.
						++i;
						continue;
					}

					PdfCosNumber codeNumber = differences[j] as PdfCosNumber;
					if (codeNumber != null)
						i = (int)codeNumber.Value;
				}
			}
		}
		/// <summary>
		/// Reads the decoded ToUnicode CMap one line at a time into a 1024-byte buffer and tracks
		/// whether it is inside a bfrange or a bfchar section. Lines inside a section go to
		/// ConnectPane for ranges or to FormatConfig for single codes; the begin and end marker
		/// lines themselves are not parsed as entries. Reading stops once ExtractQueue returns zero
		/// or less.
		/// </summary>
		private void AddAddin(PdfCosStream toUnicodeStream)
		{
			byte[] line = new byte[1024];
			byte[] beginbfrange = new byte[] { (byte)'b', (byte)'e', (byte)'g', (byte)'i', (byte)'n', (byte)'b', (byte)'f', (byte)'r', (byte)'a', (byte)'n', (byte)'g', (byte)'e' };
			bool beginbfrangeOk = false;
			byte[] endbfrange = new byte[] { (byte)'e', (byte)'n', (byte)'d', (byte)'b', (byte)'f', (byte)'r', (byte)'a', (byte)'n', (byte)'g', (byte)'e' };

			byte[] beginbfchar = new byte[] { (byte)'b', (byte)'e', (byte)'g', (byte)'i', (byte)'n', (byte)'b', (byte)'f', (byte)'c', (byte)'h', (byte)'a', (byte)'r' };
			bool beginbfcharOk = false;
			byte[] endbfchar = new byte[] { (byte)'e', (byte)'n', (byte)'d', (byte)'b', (byte)'f', (byte)'c', (byte)'h', (byte)'a', (byte)'r' };

			TreeNodeLoaderAddinService toUnicodeDecodedStream = toUnicodeStream.DecodedStream as TreeNodeLoaderAddinService;

			int lineLength = 0;
			while (true)
			{
				lineLength = toUnicodeDecodedStream.ExtractQueue(line);
				if (lineLength <= 0)
					break;

				// A beginbfrange line only sets the flag, so any count on that line is ignored.
				if (DiskProviderAddinService.OpenClient(line, 0, beginbfrange) >= 0)
				{
					beginbfrangeOk = true;
				}
				else
				{
					if (beginbfrangeOk)
					{
						// The continue also skips the bfchar checks for the endbfrange line.
						if (DiskProviderAddinService.OpenClient(line, 0, endbfrange) >= 0)
						{
							beginbfrangeOk = false;
							continue;
						}

						ConnectPane(line, lineLength);
					}

					// bfchar state is tracked separately from bfrange state, and its markers are
					// checked on every line that is not a beginbfrange line.
					if (DiskProviderAddinService.OpenClient(line, 0, beginbfchar) >= 0)
					{
						beginbfcharOk = true;
					}
					else if (beginbfcharOk)
					{
						if (DiskProviderAddinService.OpenClient(line, 0, endbfchar) >= 0)
						{
							beginbfcharOk = false;
						}
						else
						{
							FormatConfig(line, lineLength);
						}
					}
				}
			}
		}

		/// <summary>
		/// Parses one bfrange line, either "&lt;lo&gt; &lt;hi&gt; &lt;dst&gt;" or "&lt;lo&gt;
		/// &lt;hi&gt; [&lt;d1&gt; &lt;d2&gt; ...]". The first two hex groups become from[0] and
		/// from[1], and to[] keeps their byte widths. After those two groups, later hex digits are
		/// read as destination UTF-16 units of four digits each. For example "&lt;0020&gt;
		/// &lt;0022&gt; &lt;0041&gt;" maps 0x20, 0x21 and 0x22 to "A", "B" and "C".
		/// </summary>
		private void ConnectPane(byte[] line, int lineLength)
		{
			int[] from = new int[2];
			int[] to = new int[2];
			int pos = 0;
			System.Collections.Generic.List<System.Collections.Generic.List<char>> glyphs = new System.Collections.Generic.List<System.Collections.Generic.List<char>>();
			System.Collections.Generic.List<char> glyph = new System.Collections.Generic.List<char>();
			int value = 0;
			int count = 0;
			bool hex = false;
			bool bracket = false;

			for (int i = 0; i < lineLength; i++)
			{
				if (line[i] == '<')
				{
					hex = true;
				}
				else if (line[i] == '>')
				{
					hex = false;
					if (bracket)
					{
						glyphs.Add(glyph);
						glyph = new System.Collections.Generic.List<char>();
					}
					else
					{
						// Byte width is hex digits / 2, so "<20>" gives 1 and "<0020>" gives 2;
						// to[0] is later passed to IncreaseStore as the code width.
						to[pos] = count / 2;
						from[pos++] = value;

						// Once both source codes are read, later hex groups count as destinations
						// even without a '['.
						if (pos >= 2)
							bracket = true;
					}

					value = 0;
					count = 0;
				}
				else if (line[i] == '[')
				{
					bracket = true;
				}
				else if (line[i] == ']')
				{
					bracket = false;
				}
				else if (hex)
				{
					value = (value << 4) + ActivatorDictionaryAddinService.AddAddin(line[i]);
					count++;

					// Only destination digits are cut into four-digit chars; source codes keep
					// accumulating because bracket is still false while they are read.
					if (count == 4)
					{
						if (bracket)
						{
							glyph.Add((char)value);
							value = 0;
							count = 0;
						}
					}
				}
			}

			// A negative start or a reversed range such as <0030> <0020> is skipped.
			if (from[0] < 0 || from[1] < from[0])
				return;
			// The upper end is clamped to 0xFFFF so the loop covers at most 16-bit codes.
			int last = System.Math.Min(from[1], 0xFFFF);

			// With a single destination, only its last UTF-16 unit is incremented per code, and
			// any earlier units are kept as a fixed prefix.
			if (glyphs.Count == 1) // range
			{
				glyph = glyphs[0];
				// An empty destination such as "<>" maps nothing.
				if (glyph.Count == 0)
					return;
				for (int i = from[0]; i <= last; i++)
				{
					char c = (char)(glyph[glyph.Count - 1] + i - from[0]);
					string cValue = new string(glyph.ToArray(), 0, glyph.Count - 1) + c.ToString();
					this.encoding.ConnectPane(i, cValue);
					(this.encoding as QueueTypeAddinService).IncreaseStore(i, to[0]);
				}
			}
			else // chars
			{
				System.Collections.Generic.List<char> itemGlyph = null;
				// Array form: code from[0]+k gets the k-th string, and the loop stops at whichever
				// ends first, the range or the array.
				for (int i = from[0]; i <= last && i - from[0] < glyphs.Count; i++)
				{
					itemGlyph = glyphs[i - from[0]];
					string cValue = new string(itemGlyph.ToArray());
					this.encoding.ConnectPane(i, cValue);
					(this.encoding as QueueTypeAddinService).IncreaseStore(i, to[0]);
				}
			}
		}

		/// <summary>
		/// Parses one bfchar line "&lt;src&gt; &lt;dst&gt;": the first hex group is the code, after
		/// which bracket is set and the destination digits are read four per char. For example
		/// "&lt;01&gt; &lt;00660069&gt;" maps code 1 to "fi" with width 1.
		/// </summary>
		private void FormatConfig(byte[] line, int lineLength)
		{
			int[] from = new int[1];
			int[] to = new int[1];
			int pos = 0;
			System.Collections.Generic.List<System.Collections.Generic.List<char>> glyphs = new System.Collections.Generic.List<System.Collections.Generic.List<char>>();

			System.Collections.Generic.List<char> glyph = new System.Collections.Generic.List<char>();

			int value = 0;

			int count = 0;

			bool hex = false;
			bool bracket = false;

			for (int i = 0; i < lineLength; i++)
			{
				if (line[i] == '<')
				{
					hex = true;
				}
				else if (line[i] == '>')
				{
					hex = false;
					if (bracket)
					{
						glyphs.Add(glyph);
						glyph = new System.Collections.Generic.List<char>();
					}
					else
					{
						to[pos] = count / 2;
						from[pos++] = value;

						if (pos >= 1)
							bracket = true;
					}

					value = 0;
					count = 0;
				}
				else if (hex)
				{
					value = (value << 4) + ActivatorDictionaryAddinService.AddAddin(line[i]);
					count++;

					if (count == 4)
					{
						if (bracket)
						{
							glyph.Add((char)value);
							value = 0;
							count = 0;
						}
					}
				}
			}

			// Exactly one destination is required; lines with none or with several are ignored.
			if (glyphs.Count == 1) // chars
			{
				string glyphValue = new string(glyphs[0].ToArray());
				this.encoding.ConnectPane(from[0], glyphValue);
				(this.encoding as QueueTypeAddinService).IncreaseStore(from[0], to[0]);
			}
		}
	}
}
