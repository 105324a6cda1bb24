/*
 * Turns the byte strings drawn with a PDF font into text, using an encoding chosen once from the
 * font dictionary. The constructor calls LoadEncoding, which picks a named base encoding
 * (SetBaseEncoding), applies a Differences array (ApplyDifferences), or takes a matching custom
 * encoding. When the font has a ToUnicode stream, the encoding is wrapped in a FileQueue and
 * filled from that CMap by ParseToUnicodeMap and the Parse* helpers. ClearPlugin and OpenPackage
 * then read that one shared encoding field, branching on its runtime type to decide how many bytes
 * form each character code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using GlyphList = MivaFen.Core.Encodings.PdfAdobeGlyphList;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Mono
{
	/// <summary>
	/// Helper class to extract text from buffers of bytes.
	/// </summary>
	internal class PackageToken
	{
		/// <summary>
		/// Shared state for the whole class: written by LoadEncoding, SetBaseEncoding and the CMap
		/// parsers, then read by the two decoding methods. The parsers call OpenIcon on it to add
		/// code-to-text entries.
		/// </summary>
		PdfEncoding encoding;
		/// <summary>
		/// Initializes new instance of the <see cref="PackageToken"/> class.
		/// </summary>
		/// <param name="fontDictionary"> <see cref="PdfCosDictionary"/> with encoding.</param>
		/// <param name="customEncodings"> customEncodings.</param>
		internal PackageToken(PdfCosDictionary fontDictionary, PdfEncodingCollection customEncodings)
		{
			// LoadEncoding also assigns the field itself while it runs, so this assignment only
			// stores the same reference again.
			this.encoding = LoadEncoding(fontDictionary, customEncodings);
		}

		/// <summary>
		/// Gets the font encoding.
		/// </summary>
		/// <value>The font encoding.</value>
		internal PdfEncoding EditComponent
		{
			get
			{
				return encoding;
			}
		}

		/// <summary>
		/// Converts bytes to <see cref="List{T}"/> of <see cref="PdfTextGlyph"/>.
		/// </summary>
		/// <param name="data"> Bytes to convert.</param>
		/// <returns><see cref="List{T}"/> of <see cref="PdfTextGlyph"/>.</returns>
		internal List<PdfTextGlyph> ClearPlugin(byte[] data)
		{
			// Returns one PdfTextGlyph per character code found, carrying the code in ClearBitmap
			// and its text, with EnablePath set to 2 for two-byte codes. The branch order matters,
			// because a FileQueue must be tested before the plain byte-to-char fallback.
			var returnValue = new List<PdfTextGlyph>();
			if (encoding is BuilderSite)
			{
				for (var i = 0; i < data.Length; i++)
				{
					var textGlyph = new PdfTextGlyph();
					textGlyph.ClearBitmap = data[i];
					// Every byte is a one-byte code, and its text comes straight from the
					// encoding's lookup.
					textGlyph.Text = new string(encoding.ReduceAssistant(data[i]));
					returnValue.Add(textGlyph);
				}
			}
			else if (encoding is StoreToken)
			{
				var pdfEncoding = encoding as StoreToken;
				// StoreToken does its own splitting of the bytes into glyphs, so the whole buffer
				// is handed over.
				returnValue.AddRange(pdfEncoding.ReduceEditor(data));
			}
			else if (encoding is FileQueue)
			{
				var pdfEncoding = encoding as FileQueue;
				for (var i = 0; i < data.Length; i++)
				{
					var textGlyph = new PdfTextGlyph();
					// A single byte counts as a code only when the encoding accepts it. If it is
					// rejected, ClearBitmap keeps whatever value the new glyph started with.
					if (pdfEncoding.FormatAssembly(data[i]))
					{
						textGlyph.ClearBitmap = data[i];
					}

					if (i + 1 < data.Length)
					{
						// Two-byte codes are big-endian. For example, bytes 0x01 0x41 give
						// 1*256+65 = 321. When the encoding accepts that code it wins over the
						// one-byte reading, and the second byte is consumed by the extra i++.
						var twoByteCode = (data[i] * 256) + data[i + 1];
						if (pdfEncoding.ClearAssistant(twoByteCode))
						{
							i++;
							textGlyph.ClearBitmap = twoByteCode;
							textGlyph.EnablePath = 2;
						}
					}

					// The lookup may return null for an unmapped code. The glyph is still added,
					// just without text.
					var chars = encoding.ReduceAssistant(textGlyph.ClearBitmap);
					if (chars != null)
					{
						textGlyph.Text = new string(chars);
					}

					returnValue.Add(textGlyph);
				}
			}
			else if (encoding is ToolboxInvoker || encoding is ActionAttribute)
			{
				// Fixed two-byte codes read in big-endian pairs. With an odd length the last byte
				// is dropped, since i only runs to Length/2. For example, 0x00 0x41 gives code 65.
				for (var i = 0; i < data.Length / 2; i++)
				{
					var textGlyph = new PdfTextGlyph();
					textGlyph.EnablePath = 2;
					textGlyph.ClearBitmap = (data[2 * i] * 256) + data[(2 * i) + 1];
					textGlyph.Text = new string(encoding.ReduceAssistant(textGlyph.ClearBitmap));
					returnValue.Add(textGlyph);
				}
			}
			else
			{
				for (var i = 0; i < data.Length; i++)
				{
					var textGlyph = new PdfTextGlyph();
					textGlyph.ClearBitmap = data[i];
					// The fallback maps each byte value directly to the char with the same number,
					// with no table lookup.
					textGlyph.Text = ((char)data[i]).ToString();
					returnValue.Add(textGlyph);
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Decodes the bytes to text.
		/// </summary>
		/// <param name="data">Bytes to decode.</param>
		/// <returns>The decoded text.</returns>
		internal string OpenPackage(byte[] data)
		{
			// Mirrors ClearPlugin branch for branch, but appends only the text and keeps no codes
			// or byte lengths.
			var returnValue = new StringBuilder();
			if (encoding is BuilderSite)
			{
				for (var i = 0; i < data.Length; i++)
				{
					returnValue.Append(encoding.ReduceAssistant(data[i]));
				}
			}
			else if (encoding is StoreToken)
			{
				var pdfEncoding = encoding as StoreToken;
				returnValue.Append(pdfEncoding.FreeStore(data));
			}
			else
			{
				// number holds the current code. In the FileQueue loop it is not reset between
				// iterations.
				var number = 0;
				if (encoding is FileQueue)
				{
					var pdfEncoding = encoding as FileQueue;
					for (var i = 0; i < data.Length; i++)
					{
						if (pdfEncoding.FormatAssembly(data[i]))
						{
							number = data[i];
						}

						if (i + 1 < data.Length)
						{
							var twoByteCode = (data[i] * 256) + data[i + 1];
							// As in ClearPlugin, an accepted big-endian two-byte code replaces the
							// one-byte code and skips the following byte.
							if (pdfEncoding.ClearAssistant(twoByteCode))
							{
								i++;
								number = twoByteCode;
							}
						}

						var chars = encoding.ReduceAssistant(number);
						if (chars != null)
						{
							returnValue.Append(chars);
						}
					}
				}
				else if (encoding is ToolboxInvoker || encoding is ActionAttribute)
				{
					// Pairs are read as big-endian codes, and a trailing odd byte is ignored.
					for (var i = 0; i < data.Length / 2; i++)
					{
						number = (data[2 * i] * 256) + data[(2 * i) + 1];
						returnValue.Append(encoding.ReduceAssistant(number));
					}
				}
				else
				{
					for (var i = 0; i < data.Length; i++)
					{
						returnValue.Append((char)data[i]);
					}
				}
			}

			return returnValue.ToString();
		}

		/// <summary>
		/// Loads the font encoding.
		/// </summary>
		/// <param name="fontDictionary"> <see cref="PdfCosDictionary"/> with encoding.</param>
		/// <param name="customEncodings"> customEncodings.</param>
		private PdfEncoding LoadEncoding(PdfCosDictionary fontDictionary, PdfEncodingCollection customEncodings)
		{
			// The helpers called below write this field directly, so clearing it first lets the
			// null check further down tell whether a custom encoding matched.
			encoding = null;
			var isStandardWinAnsi = false;
			string encodingName = "";
			if (fontDictionary[PdfNames.Encoding] != null)
			{
				var encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
				if (encodingDictionary != null)
				{
					// A dictionary-form Encoding builds a modifiable base encoding and overlays
					// its Differences. isStandardWinAnsi stays false here, so a ToUnicode map can
					// still be applied.
					ApplyDifferences(encodingDictionary);
				}
				else
				{
					var pdfCosName = fontDictionary[PdfNames.Encoding] as PdfCosName;
					if (pdfCosName == null)
					{
						// An Encoding entry that is neither a dictionary nor a name is treated as
						// WinAnsiEncoding.
						pdfCosName = PdfNames.WinAnsiEncoding;
					}

					encodingName = pdfCosName.Value;
					isStandardWinAnsi = encodingName == PdfNames.WinAnsiEncoding.Value;
					if (isStandardWinAnsi)
					{
						var fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
						if (fontDescriptor != null)
						{
							var fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
							var fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
							var fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
							// A font named as WinAnsiEncoding stays "standard" only when no
							// FontFile, FontFile2 or FontFile3 stream is embedded. Without a
							// FontDescriptor it also stays standard.
							isStandardWinAnsi = (fontFile != null ? fontFile : (fontFile2 != null ? fontFile2 : fontFile3)) == null;
						}
					}

					// A custom encoding whose SelectProject equals the name takes priority over
					// the built-in table, and the first match in collection order wins.
					if (customEncodings != null)
					{
						for (var i = 0; i < customEncodings.Count; i++)
						{
							if (encodingName == customEncodings[i].SelectProject)
							{
								encoding = customEncodings[i];
								break;
							}
						}
					}

					if (encoding == null)
					{
						SetBaseEncoding(pdfCosName, false);
					}
				}
			}
			else
			{
				// A font with no Encoding entry falls back to the shared WinAnsiEncoding instance.
				SetBaseEncoding(PdfNames.WinAnsiEncoding, false);
			}

			var toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
			// ToUnicode is ignored for standard WinAnsi fonts. In every other case the current
			// encoding is wrapped so that the CMap entries are added on top of it.
			if (!isStandardWinAnsi && toUnicode != null)
			{
				encoding = new FileQueue(encoding);
				ParseToUnicodeMap(toUnicode);
			}

			// This step only applies to the name form, since encodingName stays empty for
			// dictionary encodings. It also applies only when there is no ToUnicode map. In that
			// case the encoding may be replaced based on the first descendant font's character
			// collection.
			if (encodingName == EmulatorEventArgs.EditComponent(25342) && toUnicode == null)
			{
				var descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
				if (descendantFonts != null)
				{
					fontDictionary = descendantFonts[0] as PdfCosDictionary;
					if (fontDictionary != null)
					{
						var systemInfo = fontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;
						if (systemInfo != null)
						{
							var registry = systemInfo.GetKeyValueAsString(PdfNames.Registry, "");
							var ordering = systemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
							// The collection key is Registry, a fixed separator, then Ordering,
							// with missing values read as empty. If it matches neither fixed
							// string, the encoding stays as it was.
							var collection = registry + EmulatorEventArgs.EditComponent(30900) + ordering;
							if (collection == EmulatorEventArgs.EditComponent(622447))
							{
								encoding = ConfigOptions.LoadConnection;
							}
							else if (collection == EmulatorEventArgs.EditComponent(622466))
							{
								encoding = ProcessScope.LoadConnection;
							}
						}
					}
				}
			}

			return encoding;
		}

		/// <summary>
		/// Searches for appropriate <see cref="PdfEncoding"/> by <see cref="PdfCosName"/> name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="createInstance">Whether a new, modifiable encoding instance is needed.</param>
		private void SetBaseEncoding(PdfCosName name, bool createInstance)
		{
			// Picks the encoding for a base name by first switching on the name's length, then on
			// one character. This narrows the work to at most two string comparisons, and each
			// index used is within range for that length. A name that is null or unrecognised
			// falls through to the default at the end.
			var value = name.Value;
			if (value != null)
			{
				var length = value.Length;
				switch (length)
				{
					case 10:
					{
						if (value == EmulatorEventArgs.EditComponent(618946))
						{
							encoding = ActionAttribute.HideSymbol;
							return;
						}

						break;
					}

					case 11:
					{
						switch (value[10])
						{
							case 'V':
							{
								if (value == EmulatorEventArgs.EditComponent(458899))
								{
									encoding = ImageService.ConnectAddin;
									return;
								}

								break;
							}

							case 'H':
							{
								if (value == EmulatorEventArgs.EditComponent(25342))
								{
									encoding = ImageService.SortDomain;
									return;
								}

								break;
							}
						}

						break;
					}

					case 12:
					{
						switch (value[11])
						{
							case 'V':
							{
								if (value == EmulatorEventArgs.EditComponent(618730))
								{
									encoding = new ReferenceResolver();
									return;
								}

								break;
							}

							case 'H':
							{
								if (value == EmulatorEventArgs.EditComponent(618705))
								{
									encoding = new ReferenceResolver();
									return;
								}

								break;
							}
						}

						break;
					}

					case 13:
					{
						switch (value[4])
						{
							case 'G':
							{
								if (value == EmulatorEventArgs.EditComponent(68079))
								{
									encoding = ActionAttribute.HideSymbol;
									return;
								}

								if (value == EmulatorEventArgs.EditComponent(618832))
								{
									encoding = ActionAttribute.ExitEditor;
									return;
								}

								break;
							}

							case 'K':
							{
								if (value == EmulatorEventArgs.EditComponent(68023))
								{
									encoding = ActionAttribute.HideSymbol;
									return;
								}

								if (value == EmulatorEventArgs.EditComponent(622668))
								{
									encoding = ActionAttribute.ExitEditor;
									return;
								}

								break;
							}
						}

						break;
					}

					case 14:
					{
						switch (value[4])
						{
							case 'G':
							{
								if (value == EmulatorEventArgs.EditComponent(618859))
								{
									encoding = ActionAttribute.HideSymbol;
									return;
								}

								if (value == EmulatorEventArgs.EditComponent(622695))
								{
									encoding = ActionAttribute.ExitEditor;
									return;
								}

								break;
							}

							case 'C':
							{
								if (value == EmulatorEventArgs.EditComponent(68050))
								{
									encoding = ActionAttribute.HideSymbol;
									return;
								}

								if (value == EmulatorEventArgs.EditComponent(622724))
								{
									encoding = ActionAttribute.ExitEditor;
									return;
								}

								break;
							}

							case 'J':
							{
								if (value == EmulatorEventArgs.EditComponent(67963))
								{
									encoding = ActionAttribute.HideSymbol;
									return;
								}

								if (value == EmulatorEventArgs.EditComponent(618888))
								{
									encoding = ActionAttribute.ExitEditor;
									return;
								}

								break;
							}

							case 'K':
							{
								if (value == EmulatorEventArgs.EditComponent(618917))
								{
									encoding = ActionAttribute.HideSymbol;
									return;
								}

								if (value == EmulatorEventArgs.EditComponent(622753))
								{
									encoding = ActionAttribute.ExitEditor;
									return;
								}

								break;
							}
						}

						break;
					}

					case 15:
					{
						switch (value[4])
						{
							case 'D':
							{
								if (value == EmulatorEventArgs.EditComponent(458922))
								{
									// createInstance only chooses between a new instance and a
									// shared LoadConnection in branches written with the
									// conditional. The other branches always assign the same
									// object, whatever the flag says.
									encoding = createInstance ? new SolutionLayout() : SolutionLayout.LoadConnection;
									return;
								}

								break;
							}

							case 'J':
							{
								if (value == EmulatorEventArgs.EditComponent(67992))
								{
									encoding = ActionAttribute.HideSymbol;
									return;
								}

								if (value == EmulatorEventArgs.EditComponent(622637))
								{
									encoding = ActionAttribute.ExitEditor;
									return;
								}

								break;
							}

							case 'C':
							{
								if (value == EmulatorEventArgs.EditComponent(618575))
								{
									encoding = ActionAttribute.HideSymbol;
									return;
								}

								if (value == EmulatorEventArgs.EditComponent(622606))
								{
									encoding = ActionAttribute.ExitEditor;
									return;
								}

								break;
							}
						}

						break;
					}

					case 16:
					{
						if (value == EmulatorEventArgs.EditComponent(70290))
						{
							encoding = createInstance ? new ContextStream() : ComponentLayout.LoadConnection;
							return;
						}

						break;
					}

					case 17:
					{
						switch (value[1])
						{
							case 'M':
							{
								if (value == EmulatorEventArgs.EditComponent(454369))
								{
									encoding = createInstance ? new ConfigManager() : ConfigManager.LoadConnection;
									return;
								}

								break;
							}

							case 'S':
							{
								if (value == EmulatorEventArgs.EditComponent(622491))
								{
									encoding = createInstance ? new ContextStream() : ComponentLayout.LoadConnection;
									return;
								}

								break;
							}

							case 'U':
							{
								if (value == EmulatorEventArgs.EditComponent(619087))
								{
									encoding = ActionAttribute.HideSymbol;
									return;
								}

								if (value == EmulatorEventArgs.EditComponent(622526))
								{
									encoding = ActionAttribute.ExitEditor;
									return;
								}

								break;
							}
						}

						break;
					}

					case 22:
					{
						if (value == EmulatorEventArgs.EditComponent(622561))
						{
							encoding = createInstance ? new ContextStream() : ComponentLayout.LoadConnection;
							return;
						}

						break;
					}
				}
			}

			// Unknown names get the default: a new ContextStream when the caller needs a
			// modifiable instance, otherwise the shared ComponentLayout.LoadConnection.
			encoding = createInstance ? new ContextStream() : ComponentLayout.LoadConnection;
		}

		/// <summary>
		/// Applies embedded font's differences.
		/// </summary>
		/// <param name="encodingDictionary">The differences <see cref="PdfCosDictionary"/>.</param>
		private void ApplyDifferences(PdfCosDictionary encodingDictionary)
		{
			// A missing or non-name BaseEncoding defaults to WinAnsiEncoding.
			var baseEncodingName = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
			if (baseEncodingName == null)
			{
				baseEncodingName = PdfNames.WinAnsiEncoding;
			}

			// true is passed so that, where the branch allows it, OpenIcon below changes a new
			// instance rather than a shared one.
			SetBaseEncoding(baseEncodingName, true);
			// The Differences array mixes numbers and names. A number sets the current code, and
			// each following name is assigned to that code, which then goes up by one. For
			// example, [32 n1 n2] maps 32 to n1 and 33 to n2.
			var differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;
			if (differences != null)
			{
				var code = 0;
				for (var i = 0; i < differences.Length; i++)
				{
					var glyphName = differences[i] as PdfCosName;
					if (glyphName != null)
					{
						// Drops the first character of the stored name value before looking it up.
						var text = glyphName.Value.Substring(1);
						// When the name ends with a fixed suffix, its last three characters are
						// removed, so the base glyph name is looked up.
						if (text.EndsWith(EmulatorEventArgs.EditComponent(622782)))
						{
							text = text.Remove(text.Length - 3);
						}

						char value;
						// Known glyph names resolve through the glyph list dictionary to a single
						// char.
						if (GlyphList.EditComponent.TryGetValue(text, out value))
						{
							encoding.OpenIcon(code, value.ToString());
						}
						else if (text.StartsWith(EmulatorEventArgs.EditComponent(519659)))
						{
							// After this prefix, exactly four hex digits are required. For
							// example, "0041" parses to 65 and gives "A". Any other length is
							// skipped.
							text = text.Substring(3);
							if (text.Length == 4)
							{
								var unicode = 0;
								if (int.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unicode))
								{
									encoding.OpenIcon(code, ((char)unicode).ToString());
								}
							}
						}
						else if (text.StartsWith(EmulatorEventArgs.EditComponent(127670)))
						{
							// After this one-character prefix, any non-empty hex run is parsed,
							// and a value too large for int makes TryParse fail so the name is
							// skipped.
							text = text.Substring(1);
							if (text.Length > 0)
							{
								var unicode = 0;
								if (int.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unicode))
								{
									// Values up to 65535 are stored as one char, except the
									// surrogate range 55296–57343. Values above that, up to
									// 1114111, become a surrogate pair through
									// char.ConvertFromUtf32, and anything higher is ignored.
									if (unicode <= 65535)
									{
										if (unicode < 55296 || unicode > 57343)
										{
											encoding.OpenIcon(code, ((char)unicode).ToString());
										}
									}
									else if (unicode <= 1114111)
									{
										encoding.OpenIcon(code, char.ConvertFromUtf32(unicode));
									}
								}
							}
						}

						// The code moves forward for every name, even one that could not be
						// resolved, so later names keep their positions.
						code++;
					}
					else
					{
						var codeNumber = differences[i] as PdfCosNumber;
						if (codeNumber != null)
						{
							// Number entries are truncated to int and restart the code sequence.
							code = (int)codeNumber.Value;
						}
					}
				}
			}
		}

		void ParseToUnicodeMap(PdfCosStream stream)
		{
			// Reads the decoded ToUnicode stream token by token, tracking which section its
			// operator tokens last opened with three flags. Hex strings are re-encoded into
			// entryBuffer as text, delimited by bytes 60 and 62, with two hexDigits entries per
			// byte (high nibble first). The Parse* methods consume that text. A group is parsed
			// once it has enough hex strings, or when its closing token arrives.
			var tokenBuffer = new byte[16384];
			var entryBuffer = new byte[16384];
			var entryLength = 0;
			var hexDigits = new byte[]
			{
				48,
				49,
				50,
				51,
				52,
				53,
				54,
				55,
				56,
				57,
				65,
				66,
				67,
				68,
				69,
				70
			};
			var inBfRange = false;
			var inCidRange = false;
			var inBfChar = false;
			var pdfBlockStream = stream.DecodedStream as PdfBlockStream;
			var done = false;
			var tokenLength = 0;
			var hexStringCount = 0;
			TeltanexStream tokenType;
			var parser = new ProjectEventArgs(pdfBlockStream);
			while (!done)
			{
				// A negative length marks the end of the token stream.
				tokenLength = parser.FormatActivity.LoadPath(tokenBuffer, out tokenType);
				if (tokenLength < 0)
				{
					done = true;
					break;
				}

				switch (tokenType)
				{
					case TeltanexStream.handlerInstance:
					case TeltanexStream.nextFont:
					{
						done = true;
						break;
					}

					// A versionInstance token opens a group that is gathered up to a lockInstance
					// token. Nested versionInstance tokens are copied raw, and hex strings are
					// re-encoded. If the group ends at either terminating token type instead,
					// parsing stops.
					case TeltanexStream.versionInstance:
					{
						while (tokenType != TeltanexStream.lockInstance && tokenType != TeltanexStream.handlerInstance && tokenType != TeltanexStream.nextFont)
						{
							if (tokenType == TeltanexStream.versionInstance)
							{
								entryBuffer = EnsureCapacity(entryBuffer, entryLength + tokenLength);
								Array.Copy(tokenBuffer, 0, entryBuffer, entryLength, tokenLength);
								entryLength += tokenLength;
							}
							else if (tokenType == TeltanexStream.currentWrapper)
							{
								entryBuffer = EnsureCapacity(entryBuffer, entryLength + (2 * tokenLength) + 2);
								entryBuffer[entryLength++] = 60;
								for (var k = 0; k < tokenLength; k++)
								{
									entryBuffer[entryLength++] = hexDigits[tokenBuffer[k] / 16];
									entryBuffer[entryLength++] = hexDigits[tokenBuffer[k] % 16];
								}

								entryBuffer[entryLength++] = 62;
							}

							tokenLength = parser.FormatActivity.LoadPath(tokenBuffer, out tokenType);
						}

						if (tokenType == TeltanexStream.lockInstance)
						{
							entryBuffer = EnsureCapacity(entryBuffer, entryLength + tokenLength);
							Array.Copy(tokenBuffer, 0, entryBuffer, entryLength, tokenLength);
							entryLength += tokenLength;
							// A closed group is only parsed as a range entry inside a bfrange
							// section, because that is where a range can list one destination per
							// code. In all cases the buffer is cleared afterwards.
							if (inBfRange)
							{
								ParseBfRange(entryBuffer, entryLength);
							}

							hexStringCount = 0;
							entryLength = 0;
						}
						else
						{
							done = true;
						}

						break;
					}

					// This token type is only used inside a cid range. Its raw bytes are appended
					// after the two hex codes and parsed as the decimal start value.
					case TeltanexStream.activeUserData:
					{
						if (!inCidRange)
						{
							break;
						}

						entryBuffer = EnsureCapacity(entryBuffer, entryLength + tokenLength);
						for (var i = 0; i < tokenLength; i++)
						{
							entryBuffer[entryLength++] = tokenBuffer[i];
						}

						ParseCidRange(entryBuffer, entryLength);
						hexStringCount = 0;
						entryLength = 0;
						break;
					}

					// Each hex string is re-encoded into the buffer, and hexStringCount records
					// how many the current entry holds.
					case TeltanexStream.currentWrapper:
					{
						entryBuffer = EnsureCapacity(entryBuffer, entryLength + (2 * tokenLength) + 2);
						entryBuffer[entryLength++] = 60;
						for (var j = 0; j < tokenLength; j++)
						{
							entryBuffer[entryLength++] = hexDigits[tokenBuffer[j] / 16];
							entryBuffer[entryLength++] = hexDigits[tokenBuffer[j] % 16];
						}

						entryBuffer[entryLength++] = 62;
						hexStringCount++;
						// Two hex strings complete a bfchar entry. Outside any section, the pair
						// is thrown away so that stray strings do not build up.
						if (hexStringCount == 2)
						{
							if (inBfChar)
							{
								ParseBfChar(entryBuffer, entryLength);
								hexStringCount = 0;
								entryLength = 0;
							}
							else
							{
								if (!(inBfRange | inCidRange))
								{
									hexStringCount = 0;
									entryLength = 0;
								}
							}
						}

						// A third hex string completes a range entry: the start code, the end code
						// and one destination.
						if (hexStringCount != 3)
						{
							break;
						}

						if (inBfRange)
						{
							ParseBfRange(entryBuffer, entryLength);
						}
						else if (inCidRange)
						{
							ParseCidRange(entryBuffer, entryLength);
						}

						hexStringCount = 0;
						entryLength = 0;
						break;
					}

					case TeltanexStream.pathID:
					{
						// Operator names are turned into text and compared with fixed strings that
						// switch the three section flags on or off. Opening a section also clears
						// any partial entry.
						var text = ComponentLayout.LoadConnection.OpenXmlFile(tokenBuffer, 0, tokenLength);
						if (text == EmulatorEventArgs.EditComponent(622789))
						{
							inBfChar = true;
							hexStringCount = 0;
							entryLength = 0;
						}

						if (text == EmulatorEventArgs.EditComponent(622812))
						{
							inBfRange = true;
							hexStringCount = 0;
							entryLength = 0;
						}

						if (text == EmulatorEventArgs.EditComponent(618471))
						{
							inCidRange = true;
							hexStringCount = 0;
							entryLength = 0;
						}

						if (text == EmulatorEventArgs.EditComponent(622837))
						{
							inBfChar = false;
						}

						if (text == EmulatorEventArgs.EditComponent(622856))
						{
							inBfRange = false;
						}

						if (text == EmulatorEventArgs.EditComponent(618519))
						{
							inCidRange = false;
						}

						break;
					}
				}
			}
		}

		/// <summary>
		/// Grows by doubling, capped at int.MaxValue, but never to less than required. For example,
		/// 16384 needing 16400 becomes 32768. The caller must keep the returned array, because
		/// Array.Resize replaces the reference.
		/// </summary>
		private static byte[] EnsureCapacity(byte[] buffer, int required)
		{
			if (required <= buffer.Length)
			{
				return buffer;
			}

			var newLength = (int)Math.Max(required, Math.Min(int.MaxValue, (long)buffer.Length * 2));
			Array.Resize(ref buffer, newLength);
			return buffer;
		}

		/// <summary>
		/// Parses one bfrange entry: two source codes followed by either one hex destination or an
		/// array of them. Destination hex is split into chars every four digits, and a shorter
		/// leftover is flushed when its string closes. Only the first two source codes are kept.
		/// </summary>
		void ParseBfRange(byte[] data, int length)
		{
			var codes = new int[2];
			var codeLengths = new int[2];
			var codeCount = 0;
			var destinations = new List<List<char>>();
			var current = new List<char>();
			var value = 0;
			var digitCount = 0;
			var inHexString = false;
			var inDestination = false;
			for (var i = 0; i < length; i++)
			{
				if (data[i] == 60)
				{
					inHexString = true;
				}
				else if (data[i] == 62)
				{
					inHexString = false;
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
						if (codeCount < codes.Length)
						{
							// The byte length of a source code is its digit count divided by two.
							// For example, a string of four digits gives 2 bytes, and this is
							// recorded for every code in the range.
							codeLengths[codeCount] = digitCount / 2;
							codes[codeCount++] = value;
						}

						if (codeCount >= 2)
						{
							inDestination = true;
						}
					}

					value = 0;
					digitCount = 0;
				}
				else if (data[i] == 91)
				{
					inDestination = true;
				}
				else if (data[i] == 93)
				{
					inDestination = false;
				}
				else if (inHexString)
				{
					value = (value << 4) + FormDesigner.ClearPlugin(data[i]);
					digitCount++;
					if (digitCount == 4 && inDestination)
					{
						current.Add((char)value);
						value = 0;
						digitCount = 0;
					}
				}
			}

			// With a single destination, each code in the range gets that text, with the last char
			// then raised by one. For example, codes 0x20 to 0x22 with destination 0041 give "A",
			// "B" and "C".
			if (destinations.Count == 1)
			{
				var destination = destinations[0];
				if (destination.Count > 0)
				{
					var item = destination[destination.Count - 1];
					for (long j = codes[0]; j <= codes[1]; j++)
					{
						var text = new string(destination.ToArray());
						// The FileQueue cast on the following line holds because these parsers are
						// only reached from ParseToUnicodeMap, which runs after LoadEncoding has
						// wrapped the encoding.
						encoding.OpenIcon((int)j, text);
						(encoding as FileQueue).ReplaceTextFile((int)j, codeLengths[0]);
						item += '\u0001';
						destination[destination.Count - 1] = item;
					}
				}
			}
			else
			{
				int index;
				// With an array of destinations, codes are matched to destinations in order. The
				// loop stops at whichever runs out first, the range or the array.
				for (long j = codes[0]; j <= codes[1] && j - codes[0] < destinations.Count; j++)
				{
					index = (int)(j - codes[0]);
					if (index < destinations.Count)
					{
						var text = new string(destinations[index].ToArray());
						encoding.OpenIcon((int)j, text);
						(encoding as FileQueue).ReplaceTextFile((int)j, codeLengths[0]);
					}
				}
			}
		}

		/// <summary>
		/// Parses one cid range entry: two hex source codes, then a decimal start value built digit
		/// by digit from the raw bytes after the second code. Code j is given the single char whose
		/// value is start + (j − first code). For example, codes 0x10 to 0x12 with start 100 give
		/// chars 100, 101 and 102.
		/// </summary>
		void ParseCidRange(byte[] data, int length)
		{
			var codes = new int[2];
			var codeLengths = new int[2];
			var codeCount = 0;
			List<List<char>> destinations = new List<List<char>>();
			var current = new List<char>();
			var value = 0;
			var digitCount = 0;
			var inHexString = false;
			var inDestination = false;
			for (var i = 0; i < length; i++)
			{
				if (data[i] == 60)
				{
					inHexString = true;
				}
				else if (data[i] == 62)
				{
					inHexString = false;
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
						// Every byte outside a hex string after the codes is read as a decimal
						// digit. value was reset when the second code closed, so it ends up
						// holding only the start value.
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
				else if (inHexString)
				{
					value = (value << 4) + FormDesigner.ClearPlugin(data[i]);
					digitCount++;
					if (digitCount == 4 && inDestination)
					{
						current.Add((char)value);
						value = 0;
						digitCount = 0;
					}
				}
				else
				{
					value = value * 10 + (data[i] - 48);
				}
			}

			for (long j = codes[0]; j <= codes[1]; j++)
			{
				var text = ((char)(value + j - codes[0])).ToString();
				encoding.OpenIcon((int)j, text);
				(encoding as FileQueue).ReplaceTextFile((int)j, codeLengths[0]);
			}
		}

		/// <summary>
		/// Parses one bfchar entry: one source code, then one destination whose four-digit groups
		/// each become a char. Digits left over in the destination are not added.
		/// </summary>
		void ParseBfChar(byte[] data, int length)
		{
			var codes = new int[1];
			var codeLengths = new int[1];
			var codeCount = 0;
			var destinations = new List<List<char>>();
			var current = new List<char>();
			var value = 0;
			var digitCount = 0;
			var inHexString = false;
			var inDestination = false;
			for (var i = 0; i < length; i++)
			{
				if (data[i] == 60)
				{
					inHexString = true;
				}
				else if (data[i] == 62)
				{
					inHexString = false;
					if (inDestination)
					{
						destinations.Add(current);
						current = new List<char>();
					}
					else
					{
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
				else if (inHexString)
				{
					value = (value << 4) + FormDesigner.ClearPlugin(data[i]);
					digitCount++;
					if (digitCount == 4 && inDestination)
					{
						current.Add((char)value);
						value = 0;
						digitCount = 0;
					}
				}
			}

			// The mapping is written only when exactly one destination string was found. The
			// source code's byte length is recorded alongside it.
			if (destinations.Count == 1)
			{
				var text = new string(destinations[0].ToArray());
				encoding.OpenIcon(codes[0], text);
				(encoding as FileQueue).ReplaceTextFile(codes[0], codeLengths[0]);
			}
		}
	}
}
