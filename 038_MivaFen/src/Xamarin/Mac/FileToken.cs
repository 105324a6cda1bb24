/*
 * Builds a PDF font's code-to-text encoding from its font dictionary, then decodes string bytes
 * with it into per-code glyph records or plain text. The constructor runs LoadEncoding once, which
 * picks a named or custom base encoding, applies any Differences, and wraps the result for a
 * ToUnicode stream. The three CMap entry parsers write into the shared encoding field and cast it
 * to PartitionEditor, so they run only after that wrapper is in place. Both decoders branch on the
 * encoding's runtime type to pick one-byte, two-byte, variable-length or delegated decoding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using AppKit;
using MivaFen;
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.Mac
{
	internal class FileToken
	{
		/// <summary>
		/// Written only while LoadEncoding and its helpers run during construction; every decoding
		/// call reads it afterwards.
		/// </summary>
		private PdfEncoding encoding;

		internal FileToken(PdfCosDictionary fontDictionary, PdfEncodingCollection customEncodings)
		{
			this.encoding = LoadEncoding(fontDictionary, customEncodings);
		}

		/// <summary>
		/// Exposes the encoding built at construction.
		/// </summary>
		internal PdfEncoding InsertForm
		{
			get
			{
				return this.encoding;
			}
		}

		/// <summary>
		/// Turns string bytes into one glyph per character code, with the code in CleanAspect and
		/// the mapped text in Text; empty input gives an empty list.
		/// </summary>
		internal List<PdfTextGlyph> LoadTextFile(byte[] data)
		{
			List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

			// Single-byte encoding: each byte is its own code and is looked up directly.
			if (this.encoding is ToolboxStack)
			{
				for (int i = 0; i < data.Length; ++i)
				{
					PdfTextGlyph glyph = new PdfTextGlyph();
					glyph.CleanAspect = data[i];
					glyph.Text = new string(this.encoding.ExtractReference(data[i]));
					glyphs.Add(glyph);
				}
			}
			else if (this.encoding is DialogList)
			{
				DialogList multiByteEncoding = this.encoding as DialogList;
				// The multi-byte encoding does its own segmentation, so the whole array is handed
				// over at once.
				glyphs.AddRange(multiByteEncoding.ClearMenuItem(data));
			}
			else if (this.encoding is PartitionEditor)
			{
				PartitionEditor unicodeMap = this.encoding as PartitionEditor;

				// ToUnicode-backed encoding, where a code may be one or two bytes long.
				for (int i = 0; i < data.Length; ++i)
				{
					PdfTextGlyph glyph = new PdfTextGlyph();

					// A byte accepted by FreeForm is taken as a one-byte code; otherwise
					// CleanAspect keeps the value a new glyph starts with.
					if (unicodeMap.FreeForm(data[i]))
					{
						glyph.CleanAspect = data[i];
					}

					if (i + 1 < data.Length)
					{
						// The pair reading wins over the single byte: bytes 0x12 0x34 give
						// 0x12*256+0x34 = 0x1234, and if LoadBuilder accepts it the second byte is
						// consumed and ExtractDisk records a width of 2.
						int code = data[i] * 256 + data[i + 1];

						if (unicodeMap.LoadBuilder(code))
						{
							++i;
							glyph.CleanAspect = code;
							glyph.ExtractDisk = 2;
						}
					}

					char[] chars = this.encoding.ExtractReference(glyph.CleanAspect);

					// Codes without a mapping leave Text unset rather than failing.
					if (chars != null)
					{
						glyph.Text = new string(chars);
					}

					glyphs.Add(glyph);
				}
			}
			else if (this.encoding is PageManager || this.encoding is TextFileSerializer)
			{
				// Fixed two-byte big-endian codes; an odd trailing byte is ignored, so 5 bytes
				// yield 2 glyphs.
				for (int i = 0; i < data.Length / 2; ++i)
				{
					PdfTextGlyph glyph = new PdfTextGlyph();
					glyph.ExtractDisk = 2;
					glyph.CleanAspect = data[2 * i] * 256 + data[2 * i + 1];
					glyph.Text = new string(this.encoding.ExtractReference(glyph.CleanAspect));
					glyphs.Add(glyph);
				}
			}
			else
			{
				for (int i = 0; i < data.Length; ++i)
				{
					PdfTextGlyph glyph = new PdfTextGlyph();
					glyph.CleanAspect = data[i];

					// Fallback for any other encoding type: the byte value is used directly as a
					// UTF-16 unit, so 0xE9 becomes U+00E9.
					glyph.Text = ((char)data[i]).ToString();
					glyphs.Add(glyph);
				}
			}

			return glyphs;
		}

		/// <summary>
		/// Same segmentation as LoadTextFile but returns only the concatenated text; a change to
		/// one method's branches needs a matching change in the other.
		/// </summary>
		internal string OpenXmlFile(byte[] data)
		{
			StringBuilder text = new StringBuilder();

			if (this.encoding is ToolboxStack)
			{
				for (int i = 0; i < data.Length; ++i)
				{
					text.Append(this.encoding.ExtractReference(data[i]));
				}
			}
			else if (this.encoding is DialogList)
			{
				DialogList multiByteEncoding = this.encoding as DialogList;
				text.Append(multiByteEncoding.LoadMenu(data));
			}
			else
			{
				int code = 0;

				if (this.encoding is PartitionEditor)
				{
					PartitionEditor unicodeMap = this.encoding as PartitionEditor;

					for (int i = 0; i < data.Length; ++i)
					{
						// Reset each step so a byte that neither check accepts is looked up as
						// code 0, not as the previous code.
						code = 0;

						if (unicodeMap.FreeForm(data[i]))
						{
							code = data[i];
						}

						if (i + 1 < data.Length)
						{
							int twoByteCode = data[i] * 256 + data[i + 1];

							// A two-byte match overrides the one-byte code and skips the next
							// byte, as in LoadTextFile.
							if (unicodeMap.LoadBuilder(twoByteCode))
							{
								++i;
								code = twoByteCode;
							}
						}

						char[] chars = this.encoding.ExtractReference(code);

						// Unmapped codes add nothing to the text.
						if (chars != null)
						{
							text.Append(chars);
						}
					}
				}
				else if (this.encoding is PageManager || this.encoding is TextFileSerializer)
				{
					// Big-endian byte pairs; a final odd byte is dropped.
					for (int i = 0; i < data.Length / 2; ++i)
					{
						code = data[2 * i] * 256 + data[2 * i + 1];
						text.Append(this.encoding.ExtractReference(code));
					}
				}
				else
				{
					for (int i = 0; i < data.Length; ++i)
					{
						// Each byte becomes the UTF-16 unit of equal value.
						text.Append((char)data[i]);
					}
				}
			}

			return text.ToString();
		}

		/// <summary>
		/// Decides the font's encoding and returns it; each intermediate choice is also stored in
		/// the field, which the helpers it calls read and modify.
		/// </summary>
		private PdfEncoding LoadEncoding(PdfCosDictionary fontDictionary, PdfEncodingCollection customEncodings)
		{
			// Every branch below assigns the field again, because each path ends in
			// LoadNamedEncoding, which always sets it.
			this.encoding = null;
			// True only for a named WinAnsi encoding whose font embeds no font file; such fonts
			// ignore any ToUnicode stream.
			bool isStandardWinAnsi = false;
			// Stays empty unless the Encoding entry is a name, which keeps the descendant-font
			// check at the end from matching for dictionary or missing encodings.
			string encodingName = "";

			if (fontDictionary[PdfNames.Encoding] != null)
			{
				PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;

				if (encodingDictionary != null)
				{
					// A dictionary supplies a base encoding plus Differences overrides.
					LoadDifferences(encodingDictionary);
				}
				else
				{
					PdfCosName name = fontDictionary[PdfNames.Encoding] as PdfCosName;

					// An Encoding value that is neither a dictionary nor a name is treated as
					// WinAnsi.
					if (name == null)
					{
						name = PdfNames.WinAnsiEncoding;
					}

					encodingName = name.Value;
					isStandardWinAnsi = encodingName == PdfNames.WinAnsiEncoding.Value;

					if (isStandardWinAnsi)
					{
						PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

						// With no font descriptor the font stays standard WinAnsi; with one, any
						// FontFile, FontFile2 or FontFile3 stream makes it non-standard.
						if (fontDescriptor != null)
						{
							PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
							PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
							PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
							isStandardWinAnsi = fontFile == null && fontFile2 == null && fontFile3 == null;
						}
					}

					// false selects shared instances where LoadNamedEncoding offers them, since no
					// Differences are applied on this path.
					LoadNamedEncoding(name, false);

					// Names that ended at StoreCollection.DisableMethod, the default for
					// unrecognised names and for the first three recognised ones, can be replaced
					// by a caller-supplied encoding whose OrderStream equals the name; the first
					// match wins.
					if ((this.encoding == null || this.encoding == StoreCollection.DisableMethod) && customEncodings != null)
					{
						for (int i = 0; i < customEncodings.Count; ++i)
						{
							if (encodingName == customEncodings[i].OrderStream)
							{
								this.encoding = customEncodings[i];
								break;
							}
						}
					}
				}
			}
			else
			{
				// No Encoding entry: WinAnsi is used, but isStandardWinAnsi stays false, so a
				// ToUnicode stream still applies.
				LoadNamedEncoding(PdfNames.WinAnsiEncoding, false);
			}

			PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

			if (!isStandardWinAnsi && toUnicode != null)
			{
				// The wrapper must replace the field before parsing, because the CMap parsers cast
				// the field to PartitionEditor; a base encoding that is not a ToolboxStack is
				// passed as null.
				this.encoding = new PartitionEditor(this.encoding as ToolboxStack);
				ParseToUnicodeMap(toUnicode);
			}

			if (encodingName == AddinEditor.InsertForm(25075) && toUnicode == null)
			{
				// For this one encoding name without ToUnicode, the first descendant font's
				// CIDSystemInfo can swap in a collection-specific encoding.
				PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

				if (descendantFonts != null)
				{
					fontDictionary = descendantFonts[0] as PdfCosDictionary;

					if (fontDictionary != null)
					{
						PdfCosDictionary systemInfo = fontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;

						if (systemInfo != null)
						{
							String registry = systemInfo.GetKeyValueAsString(PdfNames.Registry, "");
							String ordering = systemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
							// Registry and Ordering are joined with a fixed separator and compared
							// with two known collections; any other value keeps the encoding
							// chosen above.
							String collection = registry + AddinEditor.InsertForm(30622) + ordering;

							if (collection == AddinEditor.InsertForm(621895))
							{
								this.encoding = ConnectionStack.DisableMethod;
							}
							else if (collection == AddinEditor.InsertForm(621914))
							{
								this.encoding = PathEditor.DisableMethod;
							}
						}
					}
				}
			}

			return this.encoding;
		}

		/// <summary>
		/// Maps a standard encoding name to an encoding object; createInstance asks for a fresh
		/// object for the types that offer one, so later edits stay local to this font.
		/// </summary>
		private void LoadNamedEncoding(PdfCosName encodingName, bool createInstance)
		{
			String name = encodingName.Value;

			// The switch key is computed from the name by CleanConnection and every case re-checks
			// the exact string, so a name that only shares a key with a known one falls through to
			// the default.
			switch (MenuFactory.CleanConnection(name))
			{
				case 2428350974:

					if (name == AddinEditor.InsertForm(621939))
					{
						// These first three names give the same result as the default for unknown
						// names.
						this.encoding = createInstance ? (PdfEncoding)new CommandType() : StoreCollection.DisableMethod;
						return;
					}

					break;

				case 2341938605:

					if (name == AddinEditor.InsertForm(621974))
					{
						this.encoding = createInstance ? (PdfEncoding)new CommandType() : StoreCollection.DisableMethod;
						return;
					}

					break;

				case 2698195926:

					if (name == AddinEditor.InsertForm(70012))
					{
						this.encoding = createInstance ? (PdfEncoding)new CommandType() : StoreCollection.DisableMethod;
						return;
					}

					break;

				case 1869545803:

					if (name == AddinEditor.InsertForm(458418))
					{
						this.encoding = createInstance ? (PdfEncoding)new DeviceSet() : DeviceSet.DisableMethod;
						return;
					}

					break;

				case 3724487951:

					if (name == AddinEditor.InsertForm(453865))
					{
						this.encoding = createInstance ? (PdfEncoding)new ClientFactory() : ClientFactory.DisableMethod;
						return;
					}

					break;

				case 2616882323:

					if (name == AddinEditor.InsertForm(618334))
					{
						// This group ignores createInstance and always uses the shared RemoveQueue
						// instance.
						this.encoding = TextFileSerializer.RemoveQueue;
						return;
					}

					break;

				case 3515917100:

					if (name == AddinEditor.InsertForm(67801))
					{
						this.encoding = TextFileSerializer.RemoveQueue;
						return;
					}

					break;

				case 665989503:

					if (name == AddinEditor.InsertForm(618305))
					{
						this.encoding = TextFileSerializer.RemoveQueue;
						return;
					}

					break;

				case 4276642653:

					if (name == AddinEditor.InsertForm(67772))
					{
						this.encoding = TextFileSerializer.RemoveQueue;
						return;
					}

					break;

				case 2578414776:

					if (name == AddinEditor.InsertForm(618247))
					{
						this.encoding = TextFileSerializer.RemoveQueue;
						return;
					}

					break;

				case 3000590789:

					if (name == AddinEditor.InsertForm(67685))
					{
						this.encoding = TextFileSerializer.RemoveQueue;
						return;
					}

					break;

				case 812699211:

					if (name == AddinEditor.InsertForm(618483))
					{
						this.encoding = TextFileSerializer.RemoveQueue;
						return;
					}

					break;

				case 447284496:

					if (name == AddinEditor.InsertForm(67714))
					{
						this.encoding = TextFileSerializer.RemoveQueue;
						return;
					}

					break;

				case 3667469633:

					if (name == AddinEditor.InsertForm(67745))
					{
						this.encoding = TextFileSerializer.RemoveQueue;
						return;
					}

					break;

				case 100171260:

					if (name == AddinEditor.InsertForm(618589))
					{
						this.encoding = TextFileSerializer.RemoveQueue;
						return;
					}

					break;

				case 2959384337:

					if (name == AddinEditor.InsertForm(25075))
					{
						this.encoding = TextFileSerializer.RemoveQueue;
						return;
					}

					break;

				case 3885024718:

					if (name == AddinEditor.InsertForm(618278))
					{
						// This group likewise always uses the shared RegisterMethod instance.
						this.encoding = TextFileSerializer.RegisterMethod;
						return;
					}

					break;

				case 1035097121:

					if (name == AddinEditor.InsertForm(622019))
					{
						this.encoding = TextFileSerializer.RegisterMethod;
						return;
					}

					break;

				case 15230595:

					if (name == AddinEditor.InsertForm(622048))
					{
						this.encoding = TextFileSerializer.RegisterMethod;
						return;
					}

					break;

				case 2813301442:

					if (name == AddinEditor.InsertForm(622077))
					{
						this.encoding = TextFileSerializer.RegisterMethod;
						return;
					}

					break;

				case 3302587931:

					if (name == AddinEditor.InsertForm(618454))
					{
						this.encoding = TextFileSerializer.RegisterMethod;
						return;
					}

					break;

				case 1047585877:

					if (name == AddinEditor.InsertForm(622108))
					{
						this.encoding = TextFileSerializer.RegisterMethod;
						return;
					}

					break;

				case 413729258:

					if (name == AddinEditor.InsertForm(622143))
					{
						this.encoding = TextFileSerializer.RegisterMethod;
						return;
					}

					break;

				case 3298362015:

					if (name == AddinEditor.InsertForm(622174))
					{
						this.encoding = TextFileSerializer.RegisterMethod;
						return;
					}

					break;

				case 4227362366:

					if (name == AddinEditor.InsertForm(622201))
					{
						this.encoding = TextFileSerializer.RegisterMethod;
						return;
					}

					break;

				case 3127160527:

					if (name == AddinEditor.InsertForm(458395))
					{
						this.encoding = TextFileSerializer.RegisterMethod;
						return;
					}

					break;

				case 727162453:

					if (name == AddinEditor.InsertForm(618170))
					{
						// Always a new RegistryTable, whatever createInstance says.
						this.encoding = new RegistryTable();
						return;
					}

					break;

				case 492275787:

					if (name == AddinEditor.InsertForm(618195))
					{
						this.encoding = new RegistryTable();
						return;
					}

					break;
			}

			// Unknown names fall back to a new CommandType when a fresh object is wanted,
			// otherwise to the shared StoreCollection.DisableMethod.
			this.encoding = createInstance ? (PdfEncoding)new CommandType() : StoreCollection.DisableMethod;
		}

		/// <summary>
		/// Applies an encoding dictionary: loads BaseEncoding, WinAnsi if absent, then overrides
		/// codes from the Differences array.
		/// </summary>
		private void LoadDifferences(PdfCosDictionary encodingDictionary)
		{
			PdfCosName baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;

			if (baseEncoding == null)
			{
				baseEncoding = PdfNames.WinAnsiEncoding;
			}

			// createInstance is true because the ExitToolbox calls below change the loaded
			// encoding.
			LoadNamedEncoding(baseEncoding, true);
			PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;

			if (differences != null)
			{
				// A number sets the next code and each name takes the current code and advances
				// it: [32 /a /b 40 /c] maps codes 32, 33 and 40.
				int code = 0;

				for (int i = 0; i < differences.Length; ++i)
				{
					PdfCosName glyphName = differences[i] as PdfCosName;

					if (glyphName != null)
					{
						char unicode;
						// The name's first character is dropped before lookup.
						String name = glyphName.Value.Substring(1);

						// A name with the suffix matched here loses its last three characters.
						if (name.EndsWith(AddinEditor.InsertForm(622230)))
						{
							name = name.Remove(name.Length - 3);
						}

						// A name found in PdfAdobeGlyphList maps to its single character.
						if (PdfAdobeGlyphList.InsertForm.TryGetValue(name, out unicode))
						{
							this.encoding.ExitToolbox(code, unicode.ToString());
						}
						else if (name.StartsWith(AddinEditor.InsertForm(519155)))
						{
							// After this three-character prefix, exactly four hex digits give one
							// UTF-16 unit; other lengths or non-hex text add no mapping.
							name = name.Substring(3);

							if (name.Length == 4)
							{
								int value = 0;

								if (Int32.TryParse(name, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
								{
									this.encoding.ExitToolbox(code, ((char)value).ToString());
								}
							}
						}
						else if (name.StartsWith(AddinEditor.InsertForm(127331)))
						{
							// After this one-character prefix, hex of any length is read: values
							// up to 0xFFFF outside the surrogate range 0xD800 to 0xDFFF give one
							// char, values up to 0x10FFFF give a surrogate pair (1F600 becomes two
							// UTF-16 units), and anything else adds nothing.
							name = name.Substring(1);

							if (name.Length > 0)
							{
								int value = 0;

								if (Int32.TryParse(name, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
								{
									if (value <= 0xFFFF)
									{
										if (value < 0xD800 || value > 0xDFFF)
										{
											this.encoding.ExitToolbox(code, ((char)value).ToString());
										}
									}
									else if (value <= 0x10FFFF)
									{
										this.encoding.ExitToolbox(code, char.ConvertFromUtf32(value));
									}
								}
							}
						}

						// Advances even when the name resolved to nothing, so later names keep
						// their positions.
						++code;
					}
					else
					{
						PdfCosNumber number = differences[i] as PdfCosNumber;

						if (number != null)
						{
							// The cast truncates a fractional number toward zero.
							code = (int)number.Value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads a ToUnicode CMap token by token, gathering each entry into the entry buffer as
		/// text and passing it to ParseBfChar, ParseBfRange or ParseCidRange depending on which
		/// section flag is set.
		/// </summary>
		private void ParseToUnicodeMap(PdfCosStream cmapStream)
		{
			// token holds the current token and entry the pending entry; both are fixed at 16384
			// bytes, and HasRoom drops data that would overflow entry.
			byte[] token = new byte[16384];
			byte[] entry = new byte[16384];
			int entryLength = 0;

			// Digit table used to rewrite binary string tokens as hex text, high nibble first.
			byte[] hexDigits = { 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 65, 66, 67, 68, 69, 70 };

			bool inBfRange = false;
			bool inCidRange = false;
			bool inBfChar = false;

			PdfBlockStream stream = cmapStream.DecodedStream as PdfBlockStream;
			bool done = false;
			int length = 0;
			// Counts the string values in the pending entry: two complete a char entry, three
			// complete a range entry.
			int valueCount = 0;
			EditorFactory tokenType;
			BookmarkHelper reader = new BookmarkHelper(stream);

			while (!done)
			{
				length = reader.UpdateReference.AttachNetwork(token, out tokenType);

				// A negative length ends parsing at once.
				if (length < 0)
				{
					done = true;
					return;
				}

				switch (tokenType)
				{
					// Either of these token types ends parsing.
					case EditorFactory.filterCollection:
					case EditorFactory.messageEnabled:
						done = true;
						break;

					case EditorFactory.handlerID:

						// Collects a bracketed run: handlerID tokens are copied raw and string
						// tokens rewritten as hex, until an outputLength token closes it or one of
						// the end token types stops everything.
						while (tokenType != EditorFactory.outputLength && tokenType != EditorFactory.filterCollection && tokenType != EditorFactory.messageEnabled)
						{
							if (tokenType == EditorFactory.handlerID)
							{
								if (HasRoom(entry, entryLength, length))
								{
									Array.Copy(token, 0, entry, entryLength, length);
									entryLength += length;
								}
							}
							else if (tokenType == EditorFactory.valuesInstance)
							{
								if (HasRoom(entry, entryLength, 2 * length + 2))
								{
									entry[entryLength++] = 60;

									for (int s = 0; s < length; ++s)
									{
										entry[entryLength++] = hexDigits[token[s] / 16];
										entry[entryLength++] = hexDigits[token[s] % 16];
									}

									entry[entryLength++] = 62;
								}
							}

							length = reader.UpdateReference.AttachNetwork(token, out tokenType);
						}

						// A closed run completes a range entry whose destination is a list, so it
						// is parsed as a range when inBfRange is set and otherwise discarded.
						if (tokenType == EditorFactory.outputLength)
						{
							if (HasRoom(entry, entryLength, length))
							{
								Array.Copy(token, 0, entry, entryLength, length);
								entryLength += length;
							}

							if (inBfRange)
							{
								ParseBfRange(entry, entryLength);
							}

							valueCount = 0;
							entryLength = 0;
						}
						else
						{
							// The stream ended inside the run.
							done = true;
						}

						break;

					case EditorFactory.dataAvailable:

						// Outside a CID range this token type is ignored; inside one it is the
						// entry's final value, appended raw and parsed.
						if (inCidRange)
						{
							if (HasRoom(entry, entryLength, length))
							{
								for (int s = 0; s < length; ++s)
								{
									entry[entryLength++] = token[s];
								}
							}

							ParseCidRange(entry, entryLength);
							valueCount = 0;
							entryLength = 0;
						}

						break;

					case EditorFactory.valuesInstance:
						// Bytes 60 and 62 wrap the hex digits, and the parsers treat them as a
						// value's start and end; a 3-byte string needs 2*3+2 = 8 bytes.
						if (HasRoom(entry, entryLength, 2 * length + 2))
						{
							entry[entryLength++] = 60;

							for (int s = 0; s < length; ++s)
							{
								entry[entryLength++] = hexDigits[token[s] / 16];
								entry[entryLength++] = hexDigits[token[s] % 16];
							}

							entry[entryLength++] = 62;
						}

						++valueCount;

						// The second value completes a char entry; outside all sections the pair
						// is simply discarded.
						if (valueCount == 2)
						{
							if (inBfChar)
							{
								ParseBfChar(entry, entryLength);
								valueCount = 0;
								entryLength = 0;
							}
							else if (!(inBfRange || inCidRange))
							{
								valueCount = 0;
								entryLength = 0;
							}
						}

						// The third value completes a range entry.
						if (valueCount == 3)
						{
							if (inBfRange)
							{
								ParseBfRange(entry, entryLength);
							}
							else if (inCidRange)
							{
								ParseCidRange(entry, entryLength);
							}

							valueCount = 0;
							entryLength = 0;
						}

						break;

					case EditorFactory.fontHeader:
						// Keywords are decoded to a string and compared with six fixed values:
						// three switch a section flag on and clear the pending entry, the other
						// three switch a flag off.
						string keyword = StoreCollection.DisableMethod.PublishTreeNode(token, 0, length);

						if (keyword == AddinEditor.InsertForm(622237))
						{
							inBfChar = true;
							valueCount = 0;
							entryLength = 0;
						}

						if (keyword == AddinEditor.InsertForm(622260))
						{
							inBfRange = true;
							valueCount = 0;
							entryLength = 0;
						}

						if (keyword == AddinEditor.InsertForm(617967))
						{
							inCidRange = true;
							valueCount = 0;
							entryLength = 0;
						}

						if (keyword == AddinEditor.InsertForm(622285))
						{
							inBfChar = false;
						}

						if (keyword == AddinEditor.InsertForm(622304))
						{
							inBfRange = false;
						}

						if (keyword == AddinEditor.InsertForm(618015))
						{
							inCidRange = false;
						}

						break;

					default:
						break;
				}
			}
		}

		/// <summary>
		/// Needed space must be non-negative and fit after the used part: with 16384 bytes and
		/// 16380 used, 4 fits and 5 does not.
		/// </summary>
		private static bool HasRoom(byte[] buffer, int used, int needed)
		{
			return needed >= 0 && needed <= buffer.Length - used;
		}

		/// <summary>
		/// Parses one range entry of two source codes and a destination, then maps every code in
		/// the range through ExitToolbox and QuoteGroup, with codes clamped to 0..0xFFFF.
		/// </summary>
		private void ParseBfRange(byte[] entry, int length)
		{
			int[] codes = new int[2];
			int[] codeLengths = new int[2];
			int codeCount = 0;

			List<List<char>> destinations = new List<List<char>>();
			List<char> current = new List<char>();
			int value = 0;
			int digitCount = 0;
			bool inHex = false;
			bool inDestination = false;

			for (int j = 0; j < length; ++j)
			{
				// Bytes 60 and 62 open and close a hex value, as written by ParseToUnicodeMap.
				if (entry[j] == 60)
				{
					inHex = true;
				}
				else if (entry[j] == 62)
				{
					inHex = false;

					if (inDestination)
					{
						// A partial group of fewer than four digits still becomes one character
						// when the value closes.
						if (digitCount > 0)
						{
							current.Add((char)value);
							value = 0;
							digitCount = 0;
						}

						destinations.Add(current);
						current = new List<char>();
					}
					else if (codeCount < codes.Length)
					{
						// Each source code's byte length is half its digit count, so 4 digits give
						// 2 bytes; after two codes the rest is destination.
						codeLengths[codeCount] = digitCount / 2;
						codes[codeCount++] = value;

						if (codeCount >= 2)
						{
							inDestination = true;
						}
					}

					value = 0;
					digitCount = 0;
				}
				else if (entry[j] == 91)
				{
					// Bytes 91 and 93 open and close a list of destinations, one per code.
					inDestination = true;
				}
				else if (entry[j] == 93)
				{
					inDestination = false;
				}
				else if (inHex)
				{
					// Adds one hex digit to the value being read.
					value = (value << 4) + XmlFileService.LoadTextFile(entry[j]);
					++digitCount;

					// In a destination every four hex digits form one UTF-16 unit, so longer
					// strings map to several chars.
					if ((digitCount == 4) & inDestination)
					{
						current.Add((char)value);
						value = 0;
						digitCount = 0;
					}
				}
			}

			// A single destination is reused with its last char raised by one per code: <0041>
			// <0043> <0061> maps 0x41, 0x42, 0x43 to a, b, c.
			if (destinations.Count == 1)
			{
				List<char> destination = destinations[0];

				if (destination.Count > 0)
				{
					int last = destination[destination.Count - 1];
					int firstCode = Math.Max(codes[0], 0);
					int lastCode = Math.Min(codes[1], 0xFFFF);

					for (int code = firstCode; code <= lastCode; ++code)
					{
						string text = new string(destination.ToArray());
						this.encoding.ExitToolbox(code, text);
						(this.encoding as PartitionEditor).QuoteGroup(code, codeLengths[0]);
						++last;
						destination[destination.Count - 1] = (char)last;
					}
				}
			}
			else
			{
				int firstCode = Math.Max(codes[0], 0);
				int lastCode = Math.Min(codes[1], 0xFFFF);

				for (int code = firstCode; code <= lastCode; ++code)
				{
					// With a list, the offset from the first code picks the destination; codes
					// beyond the list get no mapping.
					int offset = code - codes[0];

					if (offset < destinations.Count)
					{
						string text = new string(destinations[offset].ToArray());
						this.encoding.ExitToolbox(code, text);
						(this.encoding as PartitionEditor).QuoteGroup(code, codeLengths[0]);
					}
				}
			}
		}

		/// <summary>
		/// Parses one CID range entry: two hex source codes followed by a decimal starting value,
		/// mapping each code to a single char.
		/// </summary>
		private void ParseCidRange(byte[] entry, int length)
		{
			int[] codes = new int[2];
			int[] codeLengths = new int[2];
			int codeCount = 0;

			List<List<char>> destinations = new List<List<char>>();
			List<char> current = new List<char>();
			int value = 0;
			int digitCount = 0;
			bool inHex = false;
			bool inDestination = false;

			for (int j = 0; j < length; ++j)
			{
				if (entry[j] == 60)
				{
					inHex = true;
				}
				else if (entry[j] == 62)
				{
					inHex = false;

					if (inDestination)
					{
						if (digitCount > 0)
						{
							current.Add((char)value);
							value = 0;
							digitCount = 0;
						}

						destinations.Add(current);
						current = new List<char>();
					}
					else
					{
						// The first two hex values are the source codes, with byte lengths of half
						// their digit counts.
						codeLengths[codeCount] = digitCount / 2;
						codes[codeCount++] = value;

						if (codeCount >= 2)
						{
							inDestination = true;
						}
					}

					value = 0;
					digitCount = 0;
				}
				else if (inHex)
				{
					value = (value << 4) + XmlFileService.LoadTextFile(entry[j]);
					++digitCount;

					if ((digitCount == 4) & inDestination)
					{
						current.Add((char)value);
						value = 0;
						digitCount = 0;
					}
				}
				else
				{
					// Bytes outside hex values are read as decimal digits; value is cleared at
					// each closing byte, so it ends up holding the trailing number.
					value = value * 10 + (entry[j] - 48);
				}
			}

			int firstCode = Math.Max(codes[0], 0);
			int lastCode = Math.Min(codes[1], 0xFFFF);

			for (int code = firstCode; code <= lastCode; ++code)
			{
				// Codes map to consecutive values from the start: <0010> <0012> 5 gives codes 16,
				// 17, 18 the chars with values 5, 6, 7.
				string text = ((char)(value + code - codes[0])).ToString();
				this.encoding.ExitToolbox(code, text);
				(this.encoding as PartitionEditor).QuoteGroup(code, codeLengths[0]);
			}
		}

		/// <summary>
		/// Parses one char entry: a single hex source code followed by one destination string.
		/// </summary>
		private void ParseBfChar(byte[] entry, int length)
		{
			int[] codes = new int[1];
			int[] codeLengths = new int[1];
			int codeCount = 0;

			List<List<char>> destinations = new List<List<char>>();
			List<char> current = new List<char>();
			int value = 0;
			int digitCount = 0;
			bool inHex = false;
			bool inDestination = false;

			for (int j = 0; j < length; ++j)
			{
				if (entry[j] == 60)
				{
					inHex = true;
				}
				else if (entry[j] == 62)
				{
					inHex = false;

					if (inDestination)
					{
						destinations.Add(current);
						current = new List<char>();
					}
					else
					{
						// Byte length is half the digit count; the first value switches straight
						// to destination.
						codeLengths[codeCount] = digitCount / 2;
						codes[codeCount++] = value;

						if (codeCount >= 1)
						{
							inDestination = true;
						}
					}

					value = 0;
					digitCount = 0;
				}
				else if (inHex)
				{
					value = (value << 4) + XmlFileService.LoadTextFile(entry[j]);
					++digitCount;

					if ((digitCount == 4) & inDestination)
					{
						current.Add((char)value);
						value = 0;
						digitCount = 0;
					}
				}
			}

			// Only an entry with exactly one destination is applied; anything else is ignored.
			if (destinations.Count == 1)
			{
				string text = new string(destinations[0].ToArray());
				this.encoding.ExitToolbox(codes[0], text);
				(this.encoding as PartitionEditor).QuoteGroup(codes[0], codeLengths[0]);
			}
		}
	}
}
