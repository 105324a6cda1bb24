/*
 * Works out a PDF font's text encoding and uses it to turn string bytes from page content into
 * glyphs. The constructor calls GetTextEncoding, which takes a base encoding from the font's
 * Encoding entry: a name, a dictionary with Differences, or WinAnsi when the entry is absent. When
 * a ToUnicode stream applies, that base is wrapped in a PdfCustomEncoding and ParseToUnicode fills
 * it. ParseToUnicode rebuilds each bfchar or bfrange entry as hex text and passes it to
 * ParseCharSection or ParseRangeSection, which add the code-to-text mappings. GetChars then splits
 * bytes according to the runtime type of the shared encoding field.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.NetCore
{
	internal class FontEncodingResolver
	{

		/// <summary>
		/// Written by GetTextEncoding and both SetEncodingTable overloads, and extended by the
		/// section parsers through AddCharacter. When it is null, GetChars falls through to its
		/// last branch.
		/// </summary>
		private PdfEncoding encoding;



		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="fontDictionary">The font dictionary.</param>
		/// <param name="encList">The known encodings.</param>
		internal FontEncodingResolver(PdfCosDictionary fontDictionary, PdfEncodingCollection encList)
		{
			//--> Look in the font dictionary for an Encoding entry.
			encoding = GetTextEncoding(fontDictionary, encList);
		}

		/// <summary>
		/// Gets the text encoding.
		/// </summary>
		/// <value>The text encoding.</value>
		internal PdfEncoding Encoding
		{
			get { return encoding; }
		}


		/// <summary>
		/// Converts the inBytes to list of text glyph objects.
		/// </summary>
		/// <param name="inBytes">The in bytes.</param>
		/// <returns></returns>
		internal List<PdfTextGlyph> GetChars(byte[] inBytes)
		{
			List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
			// One glyph per byte, with the byte itself as the font index.
			if (encoding is SingleByteEncoding)
			{
				for (int i = 0; i < inBytes.Length; i++)
				{
					PdfTextGlyph glyph = new PdfTextGlyph();
					glyph.FontIndex = inBytes[i];
					glyph.Text = new string(encoding.GetCharacters(inBytes[i]));
					glyphs.Add(glyph);
				}
			}
			else if (encoding is PdfMultiByteEncoding)
			{
				// Splitting bytes into codes is left to the multi-byte encoding.
				PdfMultiByteEncoding enc = encoding as PdfMultiByteEncoding;
				glyphs.AddRange(enc.GetChars(inBytes));
			}
			else if (encoding is PdfCustomEncoding)
			{
				PdfCustomEncoding enc = encoding as PdfCustomEncoding;
				// For each position the one-byte code is tried first, then the pair with the next
				// byte. The pair wins if the encoding knows it. For example, bytes 0x01 0x02 give
				// num 258; if 258 is mapped, both bytes are used and WidthIndex becomes 2.
				for (int i = 0; i < inBytes.Length; i++)
				{
					PdfTextGlyph glyph = new PdfTextGlyph();

					//--> Text.
					if (enc.CanConvertToCharByte(inBytes[i]))
					{
						glyph.FontIndex = inBytes[i];
					}

					if (i + 1 < inBytes.Length)
					{
						//--> Text pair code.
						int num = inBytes[i] * 256 + inBytes[i + 1];
						if (enc.CanConvertToCharUshort(num))
						{
							// Skips the second byte of the pair.
							i += 1;
							glyph.FontIndex = num;
							glyph.WidthIndex = 2;
						}
					}

					// A code without a mapping leaves the glyph's Text unset.
					var chars = encoding.GetCharacters(glyph.FontIndex);
					if (chars != null)
					{
						glyph.Text = new string(chars);
					}
					glyphs.Add(glyph);
				}
			}
			else if (encoding is NullEncoding || encoding is PdfUnicodeEncoding)
			{
				// Two bytes per glyph, high byte first; an odd trailing byte is dropped. For
				// example, 0x00 0x41 gives FontIndex 65.
				for (int i = 0; i < inBytes.Length / 2; i++)
				{
					PdfTextGlyph glyph = new PdfTextGlyph();
					glyph.WidthIndex = 2;
					glyph.FontIndex = inBytes[2 * i] * 256 + inBytes[2 * i + 1];
					glyph.Text = new string(encoding.GetCharacters(glyph.FontIndex));
					glyphs.Add(glyph);
				}
			}
			else
			{
				// Fallback: each byte is used as a character code directly.
				for (int i = 0; i < inBytes.Length; i++)
				{
					PdfTextGlyph glyph = new PdfTextGlyph();
					glyph.FontIndex = inBytes[i];
					glyph.Text = ((char)inBytes[i]).ToString();
					glyphs.Add(glyph);
				}
			}
			return glyphs;
		}


		/// <summary>
		/// Gets the text encoding.
		/// </summary>
		/// <param name="fontDictionary">The font dictionary.</param>
		/// <returns></returns>
		private PdfEncoding GetTextEncoding(PdfCosDictionary fontDictionary, PdfEncodingCollection encList)
		{
			// Cleared because the SetEncodingTable overloads assign the field directly, and the
			// result of this method is stored back into it.
			encoding = null;
			bool isWin = false;
			if (fontDictionary[PdfNames.Encoding] != null)
			{
				var baseEncodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;
				if (baseEncodingName != null)
				{
					// isWin stays true only for a WinAnsi name whose font descriptor is missing or
					// has no FontFile, FontFile2 or FontFile3. In that case ToUnicode is ignored
					// below.
					isWin = baseEncodingName.Value == PdfNames.WinAnsiEncoding.Value;
					if (isWin)
					{
						PdfCosDictionary fontDescr = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
						if (fontDescr != null)
						{
							PdfCosStream fontFile = fontDescr[PdfNames.FontFile] as PdfCosStream;
							PdfCosStream fontFile2 = fontDescr[PdfNames.FontFile2] as PdfCosStream;
							PdfCosStream fontFile3 = fontDescr[PdfNames.FontFile3] as PdfCosStream;
							isWin = (fontFile ?? fontFile2 ?? fontFile3) == null;
						}
					}

					// Without differences, the shared instances are used.
					SetEncodingTable(baseEncodingName, false);

					// Names the switch does not recognize are looked up by name in the caller's
					// list of known encodings.
					if (encoding == null && encList != null)
					{
						for (int i = 0; i < encList.Count; i++)
						{
							if (baseEncodingName.Value == encList[i].EncodingName)
							{
								encoding = encList[i];
								break;
							}
						}
					}
				}
				else
				{
					var diffDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
					if (diffDictionary != null)
					{
						SetEncodingTable(diffDictionary);
					}
				}
			}
			else
			{
				// With no Encoding entry, WinAnsi is the default and isWin stays false, so a
				// ToUnicode stream still applies.
				SetEncodingTable(PdfNames.WinAnsiEncoding, false);
			}
			PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
			if (!isWin && toUnicode != null)
			{
				// The base encoding is passed through an as-cast, so a base that is not
				// single-byte reaches the wrapper as null.
				encoding = new PdfCustomEncoding(encoding as SingleByteEncoding);
				//--> Create the ToUnicode cmap.
				ParseToUnicode(toUnicode);
			}

			return encoding;
		}


		/// <summary>
		/// Sets the encoding table.
		/// </summary>
		/// <param name="encodingName">Name of the encoding.</param>
		/// <param name="hasDifferences">True if encoding has differences.</param>
		private void SetEncodingTable(PdfCosName encodingName, bool hasDifferences)
		{
			// Names keep their leading slash, as the case labels show.
			string encNameStr = encodingName.Value;

			switch (encNameStr)
			{
				case "/StandardEncoding":
				case "/AdobeStandardEncoding":
				case "/WinAnsiEncoding":
					{
						// With differences, a fresh instance receives the AddCharacter calls
						// instead of the shared Instance. StandardEncoding and
						// AdobeStandardEncoding are treated the same as WinAnsi.
						if (hasDifferences)
						{
							encoding = new DifferencesEncoding();
						}
						else
						{
							encoding = WinAnsiEncoding.Instance;
						}
						break;
					}
				case "/PDFDocEncoding":
					{
						if (hasDifferences)
						{
							encoding = new PdfDocEncoding();
						}
						else
						{
							encoding = PdfDocEncoding.Instance;
						}
						break;
					}
				case "/MacRomanEncoding":
					{
						if (hasDifferences)
						{
							encoding = new MacRomanEncoding();
						}
						else
						{
							encoding = MacRomanEncoding.Instance;
						}
						break;
					}
				case "/UniGB-UCS2-H":
				case "/UniGB-UCS2-V":
				case "/UniGB-UTF16-H":
				case "/UniGB-UTF16-V":
				case "/UniCNS-UCS2-H":
				case "/UniCNS-UCS2-V":
				case "/UniCNS-UTF16-H":
				case "/UniCNS-UTF16-V":
				case "/UniJIS-UCS2-H":
				case "/UniJIS-UCS2-V":
				case "/UniJIS-UCS2-HW-H":
				case "/UniJIS-UCS2-HW-V":
				case "/UniJIS-UTF16-H":
				case "/UniJIS-UTF16-V":
				case "/UniKS-UCS2-H":
				case "/UniKS-UCS2-V":
				case "/UniKS-UTF16-H":
				case "/UniKS-UTF16-V":
				case "/Identity-H":
				case "/Identity-V":
					{
						// These CJK Unicode CMaps and Identity all map to the two-byte Unicode
						// encoding, which GetChars reads two bytes at a time.
						encoding = PdfUnicodeEncoding.Instance;
						break;
					}
				case "/90ms-RKSJ-H":
				case "/90ms-RKSJ-V":
					{
						encoding = new PdfRksjEncoding();
						break;
					}
			}
		}


		/// <summary>
		/// Sets the encoding table.
		/// </summary>
		/// <param name="encodingDict">The encoding dictionary.</param>
		private void SetEncodingTable(PdfCosDictionary encodingDict)
		{
			PdfCosName baseEncodingName = encodingDict[PdfNames.BaseEncoding] as PdfCosName;
			// A missing BaseEncoding defaults to WinAnsi.
			if (baseEncodingName == null) baseEncodingName = PdfNames.WinAnsiEncoding;

			// Must run before the Differences loop, because AddCharacter writes into the encoding
			// set here.
			SetEncodingTable(baseEncodingName, true);

			PdfCosArray differences = encodingDict[PdfNames.Differences] as PdfCosArray;
			if (differences != null)
			{
				// In the Differences array, a number sets the current code and each following name
				// takes the next code. For example, [32 /space /A] maps 32 to space and 33 to A.
				int index = 0;
				for (int i = 0; i < differences.Length; i++)
				{
					PdfCosName glyphName = differences[i] as PdfCosName;
					if (glyphName != null)
					{
						// Drops the name's leading slash and any trailing .sc, so the base glyph
						// name is looked up.
						string gName = glyphName.Value.Substring(1);
						if (gName.EndsWith(".sc")) gName = gName.Remove(gName.Length - 3);

						char glyphChar;
						if (PdfAdobeGlyphList.Glyphs.TryGetValue(gName, out glyphChar))
						{
							encoding.AddCharacter(index, glyphChar.ToString());
						}
						else if (gName.StartsWith("uni"))
						{
							gName = gName.Substring(3);
							// Only exactly four hex digits are accepted. For example, uni00E9
							// gives U+00E9; names of other lengths map nothing.
							if (gName.Length == 4)
							{
								//--> uniXXXX
								int unicode = 0;
								if (Int32.TryParse(gName, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out unicode))
								{
									encoding.AddCharacter(index, ((char)unicode).ToString());
								}
							}
						}
						else if (gName.StartsWith("u"))
						{
							// Names starting with uni have already been caught above, so this
							// handles the u-prefixed form of any length.
							gName = gName.Substring(1);
							if (gName.Length > 0)
							{
								//--> uXXXX..uXXXXXX
								int unicode = 0;
								if (Int32.TryParse(gName, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out unicode))
								{
									if (unicode <= 0xFFFF)
									{
										// Code points in the surrogate range are skipped. Values
										// above 0xFFFF become a surrogate pair; for example,
										// u1F600 gives a two-char string.
										if (unicode < 0xD800 || unicode > 0xDFFF)
										{
											encoding.AddCharacter(index, ((char)unicode).ToString());
										}
									}
									else if (unicode <= 0x10FFFF)
									{
										encoding.AddCharacter(index, Char.ConvertFromUtf32(unicode));
									}
								}
							}
						}
						// Advances for every name, even one that mapped nothing, so later names
						// keep their positions.
						index++;
					}
					else
					{
						PdfCosNumber code = differences[i] as PdfCosNumber;
						if (code != null) index = (int)code.Value;
					}
				}
			}
		}



		/// <summary>
		/// Parses the ToUnicode CMap stream.
		/// </summary>
		/// <param name="toUnicodeStream">To unicode stream.</param>
		private void ParseToUnicode(PdfCosStream toUnicodeStream)
		{
			// inBytes holds the current token, and outBytes gathers the current CMap entry as hex
			// text for the section parsers.
			byte[] inBytes = new byte[0x4000];
			byte[] outBytes = new byte[0x4000];
			int outIndex = 0;

			// Lookup from a nibble value to the hex character written into outBytes.
			byte[] hexDigits = { 0x30, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x41, 0x42, 0x43, 0x44, 0x45, 0x46 };

			bool beginbfrangeSection = false;

			bool beginbfcharSection = false;

			PdfBlockStream blockStream = toUnicodeStream.DecodedStream as PdfBlockStream;

			bool eof = false;

			int length = 0;

			// Counts the strings in the current entry. A bfchar entry is complete at two (source,
			// destination), a bfrange entry at three (low, high, destination).
			int ai_index = 0;

			PdfObjectParser reader = new PdfObjectParser(blockStream);
			while (!eof)
			{
				PdfTokenType token;
				length = reader.Lexer.ReadToken(inBytes, out token);
				// A negative length from the lexer ends parsing.
				if (length < 0)
				{
					eof = true;
					return;
				}

				switch (token)
				{
					case PdfTokenType.EndStream:
					case PdfTokenType.EndOfStream:
						{
							eof = true;
							continue;
						}
					// A bfrange destination can be an array, as in <lo> <hi> [<a> <b>]. The tokens
					// are copied until the closing bracket, and the low and high strings are
					// already in the buffer. If anything overflows, fits turns false and the entry
					// is dropped.
					case PdfTokenType.ArrayStart:
						{
							//--> Copy the array up to its closing token.
							bool fits = true;
							do
							{
								if (token == PdfTokenType.ArrayStart)
								{
									if (fits && outIndex + length <= outBytes.Length)
									{
										Array.Copy(inBytes, 0, outBytes, outIndex, length);
										outIndex += length;
									}
									else
									{
										fits = false;
									}
								}
								else if (token == PdfTokenType.String)
								{
									if (fits && outIndex + 2 * length + 2 <= outBytes.Length)
									{
										outBytes[outIndex++] = 0x3C; //--> "<"

										for (int i = 0; i < length; i++)
										{
											outBytes[outIndex++] = hexDigits[inBytes[i] / 0x10];
											outBytes[outIndex++] = hexDigits[inBytes[i] % 0x10];
										}

										outBytes[outIndex++] = 0x3E; //--> ">"
									}
									else
									{
										fits = false;
									}
								}
								length = reader.Lexer.ReadToken(inBytes, out token);
							}
							while (token != PdfTokenType.ArrayEnd && token != PdfTokenType.EndStream && token != PdfTokenType.EndOfStream);

							// The entry is parsed only when it fit completely and a bfrange
							// section is open. The buffer is reset in every case.
							if (token == PdfTokenType.ArrayEnd)
							{
								if (fits && outIndex + length <= outBytes.Length)
								{
									Array.Copy(inBytes, 0, outBytes, outIndex, length);
									outIndex += length;

									if (beginbfrangeSection)
									{
										ParseRangeSection(outBytes, outIndex);
									}
								}
								ai_index = 0;
								outIndex = 0;
							}
							else
							{
								// The stream ended inside an array.
								eof = true;
							}
							continue;
						}
					case PdfTokenType.String:
						{
							//--> We don't do any checks here. If format is wrong the CMap will not work and present the users
							//--> a broken text rendering.

							if (outIndex + 2 * length + 2 > outBytes.Length)
							{
								ai_index = 0;
								outIndex = 0;
								continue;
							}

							//--> Copy the beginningtoken
							outBytes[outIndex++] = 0x3C; //--> "<"

							// Each byte becomes two hex characters. For example, bytes 0x00 0x41
							// become "<0041>".
							for (int i = 0; i < length; i++)
							{
								outBytes[outIndex++] = hexDigits[inBytes[i] / 0x10];
								outBytes[outIndex++] = hexDigits[inBytes[i] % 0x10];
							}

							outBytes[outIndex++] = 0x3E; //--> ">"
							ai_index++;

							// Two strings complete a bfchar entry. Outside both sections the pair
							// is discarded; inside bfrange the code waits for the third string.
							if (ai_index == 2)
							{
								if (beginbfcharSection)
								{
									ParseCharSection(outBytes, outIndex);
									ai_index = 0;
									outIndex = 0;
								}
								else if (!beginbfrangeSection)
								{
									ai_index = 0;
									outIndex = 0;
								}
							}
							// A third string completes a bfrange entry whose destination is a
							// single string.
							if (ai_index == 3)
							{
								if (beginbfrangeSection)
								{
									ParseRangeSection(outBytes, outIndex);
								}
								ai_index = 0;
								outIndex = 0;
							}
							continue;
						}
					case PdfTokenType.Keyword:
						{
							// Keywords open or close sections and clear any partial entry.
							string memoryUnit = WinAnsiEncoding.Instance.GetString(inBytes, 0, length);
							//--> beginbfchar
							if (memoryUnit == "beginbfchar")
							{
								beginbfcharSection = true;
								ai_index = 0;
								outIndex = 0;
							}
							//--> beginbfrange
							if (memoryUnit == "beginbfrange")
							{
								beginbfrangeSection = true;
								ai_index = 0;
								outIndex = 0;
							}
							//--> endbfchar
							if (memoryUnit == "endbfchar")
							{
								beginbfcharSection = false;
							}
							//--> endbfrange
							if (memoryUnit == "endbfrange")
							{
								beginbfrangeSection = false;
							}
							continue;
						}
					case PdfTokenType.StartXRef:
					case PdfTokenType.XRef:
						{
							continue;
						}
				}
			}
		}


		/// <summary>
		/// Parses an entry of a bfrange section.
		/// </summary>
		/// <param name="bytes">The bytes.</param>
		/// <param name="count">The count.</param>
		private void ParseRangeSection(byte[] bytes, int count)
		{
			// The first two hex groups become the low and high codes, and byteCounts records each
			// group's byte length (hex digits divided by 2, so <0041> is 2). After them, arrayMode
			// is on, so destination digits become one char per four hex digits and each closing
			// '>' ends one destination string.
			int[] codes = new int[2];
			int[] byteCounts = new int[2];
			int codesInd = 0;
			List<List<char>> result = new List<List<char>>();
			List<char> charList = new List<char>();
			int code = 0;
			int byteCount = 0;
			bool hexMode = false;
			bool arrayMode = false;
			for (int i = 0; i < count; i++)
			{
				if (bytes[i] == '<')
				{
					hexMode = true;
				}
				else if (bytes[i] == '>')
				{
					hexMode = false;
					if (arrayMode)
					{
						// A trailing group of fewer than four digits, such as <41>, still adds a
						// char.
						if (byteCount > 0)
						{
							charList.Add((char)code);
							code = 0;
							byteCount = 0;
						}
						result.Add(charList);
						charList = new List<char>();
					}
					else if (codesInd < 2)
					{
						byteCounts[codesInd] = byteCount / 2;
						codes[codesInd++] = code;
						if (codesInd >= 2)
						{
							arrayMode = true;
						}
					}
					code = 0;
					byteCount = 0;
				}
				else if (bytes[i] == '[')
				{
					arrayMode = true;
				}
				else if (bytes[i] == ']')
				{
					arrayMode = false;
				}
				else if (hexMode)
				{
					code = (code << 4) + PdfLexer.HexDigitValue(bytes[i]);
					byteCount++;
					if ((byteCount == 4) & arrayMode)
					{
						charList.Add((char)code);
						code = 0;
						byteCount = 0;
					}
				}
			}

			if (codes[0] < 0)
			{
				return;
			}
			// The high code is capped at 0xFFFF.
			int lastCode = Math.Min(codes[1], 0xFFFF);

			// With one destination, its last char is incremented for each code. For example,
			// <0020> <0022> <0041> maps 0x20 to A, 0x21 to B and 0x22 to C.
			if (result.Count == 1)
			{
				List<char> unicodeChars = result[0];
				if (unicodeChars.Count > 0)
				{
					int unicodeLast = unicodeChars[unicodeChars.Count - 1];
					for (int i = codes[0]; i <= lastCode; i++)
					{
						string unicodeStr = new string(unicodeChars.ToArray());
						// SetCodeKind also records the source code's byte length, so GetChars can
						// tell one-byte codes from two-byte codes.
						encoding.AddCharacter(i, unicodeStr);
						(encoding as PdfCustomEncoding).SetCodeKind(i, byteCounts[0]);
						unicodeLast++;
						unicodeChars[unicodeChars.Count - 1] = (char)(unicodeLast);
					}
				}
			}
			else
			{
				// With an array, each code takes the next element, stopping at whichever runs out
				// first: the range or the array.
				for (int i = codes[0]; i <= lastCode && i - codes[0] < result.Count; i++)
				{
					string unicodeStr = new string(result[i - codes[0]].ToArray());
					encoding.AddCharacter(i, unicodeStr);
					(encoding as PdfCustomEncoding).SetCodeKind(i, byteCounts[0]);
				}
			}
		}

		/// <summary>
		/// Parses an entry of a bfchar section.
		/// </summary>
		/// <param name="bytes">The bytes.</param>
		/// <param name="count">The count.</param>
		private void ParseCharSection(byte[] bytes, int count)
		{
			// Same scanning as ParseRangeSection, but with only one source code before the
			// destination.
			int[] codes = new int[1];
			int[] byteCounts = new int[1];
			int codesInd = 0;
			List<List<char>> result = new List<List<char>>();
			List<char> charList = new List<char>();
			int code = 0;
			int byteCount = 0;
			bool hexMode = false;
			bool arrayMode = false;
			for (int i = 0; i < count; i++)
			{
				if (bytes[i] == '<')
				{
					hexMode = true;
				}
				else if (bytes[i] == '>')
				{
					hexMode = false;
					if (arrayMode)
					{
						result.Add(charList);
						charList = new List<char>();
					}
					else if (codesInd < 1)
					{

						byteCounts[codesInd] = byteCount / 2;
						codes[codesInd++] = code;
						if (codesInd >= 1)
						{
							arrayMode = true;
						}
					}
					code = 0;
					byteCount = 0;
				}
				else if (hexMode)
				{
					code = (code << 4) + PdfLexer.HexDigitValue(bytes[i]);
					byteCount++;
					if ((byteCount == 4) & arrayMode)
					{
						charList.Add((char)code);
						code = 0;
						byteCount = 0;
					}
				}
			}

			// Only a single destination string is applied. For example, <0003> <0041> maps code 3
			// to A, with a code kind of 2 bytes.
			if (result.Count == 1)
			{
				string unicodeStr = new string(result[0].ToArray());
				encoding.AddCharacter(codes[0], unicodeStr);
				(encoding as PdfCustomEncoding).SetCodeKind(codes[0], byteCounts[0]);
			}
		}
	}
}
