/*
 * Builds a character-code-to-text mapping for one PDF font and uses it to turn shown-text byte
 * strings into glyph records or plain strings. The constructor resolves the mapping once from the
 * font dictionary. It starts from a named or dictionary-based base encoding, optionally patched by
 * a Differences array. When a ToUnicode stream applies, the base is wrapped in a DriveManager and
 * filled from the CMap. For one particular encoding name without ToUnicode, the descendant font's
 * CIDSystemInfo may pick a predefined mapping instead. NavigateMenuItem and OrderMenuItem branch
 * on the runtime type of the result to decide whether codes are one byte, two bytes or variable
 * length. ParseToUnicode tokenizes the CMap and hands each gathered entry to ParseBfRange,
 * ParseBfChar or ParseCidRange, which write into the same field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.Android
{
	internal class NetworkStack
	{
		/// <summary>
		/// Helper methods assign this field directly while CreateEncoding runs, so its value
		/// changes several times during construction; afterwards only the decoding methods read it.
		/// </summary>
		private PdfEncoding encoding;

		internal NetworkStack(PdfCosDictionary fontDictionary, PdfEncodingCollection encodings)
		{
			// CreateEncoding has already set the field itself and returns that same object, so
			// this assignment stores nothing new.
			this.encoding = CreateEncoding(fontDictionary, encodings);
		}

		internal PdfEncoding OpenNode
		{
			get
			{
				return encoding;
			}
		}

		/// <summary>
		/// Returns one glyph per decoded code, with EnableMenu holding the numeric code and Text
		/// the mapped text; an empty array gives an empty list.
		/// </summary>
		internal List<PdfTextGlyph> NavigateMenuItem(byte[] codes)
		{
			List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
			// A StreamTree uses one byte per code, and each byte is looked up directly.
			if (this.encoding is StreamTree)
			{
				for (int i = 0; i < codes.Length; i++)
				{
					PdfTextGlyph glyph = new PdfTextGlyph();
					glyph.EnableMenu = codes[i];
					glyph.Text = new string(this.encoding.SearchView(codes[i]));
					glyphs.Add(glyph);
				}
			}
			else if (this.encoding is BookmarkDesigner)
			{
				BookmarkDesigner compositeEncoding = this.encoding as BookmarkDesigner;
				// A BookmarkDesigner splits and decodes the whole byte array itself.
				glyphs.AddRange(compositeEncoding.PrintCommand(codes));
			}
			else if (this.encoding is DriveManager)
			{
				// A DriveManager comes from a ToUnicode CMap, so code width varies: a byte may
				// match as a one-byte code, and the pair starting at it may match as a two-byte
				// code, which wins and consumes the next byte. Example: bytes 0x01 0x41 give
				// 0x0141 = 321; if DisposeIcon(321) is true, the glyph gets code 321 with
				// NavigateRegistry 2, and 0x41 is skipped.
				DriveManager unicodeEncoding = this.encoding as DriveManager;
				for (int i = 0; i < codes.Length; i++)
				{
					PdfTextGlyph glyph = new PdfTextGlyph();
					if (unicodeEncoding.DisconnectNetwork(codes[i]))
					{
						glyph.EnableMenu = codes[i];
					}
					// The last byte has no successor, so it is tested only as a one-byte code.
					if (i + 1 < codes.Length)
					{
						int twoByteCode = (codes[i] * 256) + codes[i + 1];
						if (unicodeEncoding.DisposeIcon(twoByteCode))
						{
							i++;
							glyph.EnableMenu = twoByteCode;
							glyph.NavigateRegistry = 2;
						}
					}
					// A null lookup leaves Text unassigned, but the glyph is still added so each
					// position stays represented.
					char[] text = this.encoding.SearchView(glyph.EnableMenu);
					if (text != null)
					{
						glyph.Text = new string(text);
					}
					glyphs.Add(glyph);
				}
			}
			else if (this.encoding is EmulatorStack || this.encoding is StubStack)
			{
				// EmulatorStack and StubStack use fixed two-byte big-endian codes; integer
				// division drops an odd trailing byte, so 5 bytes yield 2 glyphs.
				for (int i = 0; i < (codes.Length / 2); i++)
				{
					PdfTextGlyph glyph = new PdfTextGlyph();
					glyph.NavigateRegistry = 2;
					// Example: bytes 0x12 0x34 give 0x12 * 256 + 0x34 = 0x1234 = 4660.
					glyph.EnableMenu = (codes[2 * i] * 256) + codes[(2 * i) + 1];
					glyph.Text = new string(this.encoding.SearchView(glyph.EnableMenu));
					glyphs.Add(glyph);
				}
			}
			else
			{
				// Fallback: each byte becomes the char with the same value, so 0x41 gives "A" and
				// 0xE9 gives "é".
				for (int i = 0; i < codes.Length; i++)
				{
					PdfTextGlyph glyph = new PdfTextGlyph();
					glyph.EnableMenu = codes[i];
					glyph.Text = ((char)codes[i]).ToString();
					glyphs.Add(glyph);
				}
			}

			return glyphs;
		}

		/// <summary>
		/// Uses the same per-type dispatch as NavigateMenuItem but only concatenates text; the two
		/// methods must split codes the same way, or glyph records and strings will disagree.
		/// </summary>
		internal string OrderMenuItem(byte[] codes)
		{
			StringBuilder text = new StringBuilder();
			if (this.encoding is StreamTree)
			{
				for (int i = 0; i < codes.Length; i++)
				{
					text.Append(this.encoding.SearchView(codes[i]));
				}
			}
			else if (this.encoding is BookmarkDesigner)
			{
				BookmarkDesigner compositeEncoding = this.encoding as BookmarkDesigner;
				text.Append(compositeEncoding.EditFunction(codes));
			}
			else
			{
				int code = 0;
				if (this.encoding is DriveManager)
				{
					DriveManager unicodeEncoding = this.encoding as DriveManager;
					for (int i = 0; i < codes.Length; i++)
					{
						// Reset for each position so a code from an earlier byte never carries
						// into this lookup.
						code = 0;
						if (unicodeEncoding.DisconnectNetwork(codes[i]))
						{
							code = codes[i];
						}
						if (i + 1 < codes.Length)
						{
							int twoByteCode = (codes[i] * 256) + codes[i + 1];
							if (unicodeEncoding.DisposeIcon(twoByteCode))
							{
								i++;
								code = twoByteCode;
							}
						}
						char[] characters;
						// If no test matched for this byte, the code keeps its default and that
						// value is looked up, as in NavigateMenuItem.
						characters = this.encoding.SearchView(code);
						if (characters != null)
						{
							text.Append(characters);
						}
					}
				}
				else if (this.encoding is EmulatorStack || this.encoding is StubStack)
				{
					// Same two-byte big-endian reading as in NavigateMenuItem; an odd trailing
					// byte is dropped.
					for (int i = 0; i < (codes.Length / 2); i++)
					{
						code = (codes[2 * i] * 256) + codes[(2 * i) + 1];
						text.Append(this.encoding.SearchView(code));
					}
				}
				else
				{
					for (int i = 0; i < codes.Length; i++)
					{
						// Each byte is appended as the char of equal value.
						text.Append((char)codes[i]);
					}
				}
			}
			return text.ToString();
		}

		/// <summary>
		/// The Encoding entry may be a dictionary (base encoding plus Differences), a name, some
		/// other object (treated as WinAnsiEncoding), or absent (WinAnsiEncoding). ToUnicode
		/// wrapping is applied next and must follow the base, because DriveManager receives the
		/// base encoding. The descendant-font check runs last and can replace everything.
		/// </summary>
		private PdfEncoding CreateEncoding(PdfCosDictionary fontDictionary, PdfEncodingCollection encodings)
		{
			this.encoding = null;
			bool isStandardFont = false;
			// Stays empty unless Encoding is a non-dictionary value, so the name-based fallback
			// and the descendant-font check below cannot match the dictionary and absent cases.
			string encodingName = "";

			if (fontDictionary[PdfNames.Encoding] != null)
			{
				PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
				if (encodingDictionary != null)
				{
					LoadEncodingDictionary(encodingDictionary);
				}
				else
				{
					PdfCosName name = fontDictionary[PdfNames.Encoding] as PdfCosName;
					if (name == null)
					{
						name = PdfNames.WinAnsiEncoding;
					}
					encodingName = name.Value;
					// Set only for the WinAnsiEncoding name, then cleared if the descriptor has
					// FontFile, FontFile2 or FontFile3. Without a descriptor it stays true. While
					// true, any ToUnicode stream is ignored.
					isStandardFont = encodingName == PdfNames.WinAnsiEncoding.Value;
					if (isStandardFont)
					{
						PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
						if (fontDescriptor != null)
						{
							PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
							PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
							PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
							// Takes the first of the three font-file streams that is present.
							PdfCosStream embeddedFont = fontFile != null ? fontFile : fontFile2 != null ? fontFile2 : fontFile3;
							isStandardFont = embeddedFont == null;
						}
					}
					// createNew is false here because no Differences will be written into the
					// result.
					LoadBaseEncoding(name, false);
					// Names LoadBaseEncoding leaves unresolved are looked up in the supplied
					// collection by IncreaseDeployment; the first match wins.
					if (this.encoding == null && encodings != null)
					{
						for (int i = 0; i < encodings.Count; i++)
						{
							if (encodingName == encodings[i].IncreaseDeployment)
							{
								this.encoding = encodings[i];
								break;
							}
						}
					}
				}
			}
			else
			{
				LoadBaseEncoding(PdfNames.WinAnsiEncoding, false);
			}

			PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
			// The wrapper takes the base encoding, and ParseToUnicode then writes the CMap
			// mappings into the wrapper through the field.
			if (!isStandardFont && toUnicode != null)
			{
				this.encoding = new DriveManager(this.encoding);
				ParseToUnicode(toUnicode);
			}

			// Runs only for one encoding name and only when there is no ToUnicode. It joins the
			// first descendant font's Registry and Ordering with a separator and compares the
			// result with two known collections.
			if (encodingName == FunctionResolver.OpenNode(24831) && toUnicode == null)
			{
				PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
				if (descendantFonts != null)
				{
					// Only the first DescendantFonts element is examined; the parameter is reused
					// for it.
					fontDictionary = descendantFonts[0] as PdfCosDictionary;
					if (fontDictionary != null)
					{
						PdfCosDictionary systemInfo = fontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;
						if (systemInfo != null)
						{
							// Missing Registry or Ordering entries default to empty strings, so
							// the joined value simply fails to match.
							string registry = systemInfo.GetKeyValueAsString(PdfNames.Registry, "");
							string ordering = systemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
							string collection = registry + FunctionResolver.OpenNode(31031) + ordering;
							if (collection == FunctionResolver.OpenNode(622685))
							{
								this.encoding = ActivitySite.SplitXmlFile;
							}
							else if (collection == FunctionResolver.OpenNode(622704))
							{
								this.encoding = SelectionToken.SplitXmlFile;
							}
						}
					}
				}
			}

			return this.encoding;
		}

		/// <summary>
		/// Maps an encoding name to an encoding object. createNew affects only the first three
		/// groups and the default, giving a fresh instance instead of the shared one. Every other
		/// group returns the same object whatever createNew is.
		/// </summary>
		private void LoadBaseEncoding(PdfCosName encodingName, bool createNew)
		{
			string name = encodingName.Value;
			if (name == FunctionResolver.OpenNode(622729) ||
				name == FunctionResolver.OpenNode(622799) ||
				name == FunctionResolver.OpenNode(70421))
			{
				this.encoding = createNew ? new BitmapStream() : MenuItemSet.SplitXmlFile;
			}
			else if (name == FunctionResolver.OpenNode(459229))
			{
				this.encoding = createNew ? new FormLayout() : FormLayout.SplitXmlFile;
			}
			else if (name == FunctionResolver.OpenNode(454676))
			{
				this.encoding = createNew ? new ContextFactory() : ContextFactory.SplitXmlFile;
			}
			else if (name == FunctionResolver.OpenNode(619394) ||
				name == FunctionResolver.OpenNode(618882) ||
				name == FunctionResolver.OpenNode(68123) ||
				name == FunctionResolver.OpenNode(68210) ||
				name == FunctionResolver.OpenNode(68154) ||
				name == FunctionResolver.OpenNode(619166) ||
				name == FunctionResolver.OpenNode(68181) ||
				name == FunctionResolver.OpenNode(68094) ||
				name == FunctionResolver.OpenNode(619224) ||
				name == FunctionResolver.OpenNode(619253))
			{
				// These names share one StubStack object, which the decoders read as two-byte
				// codes.
				this.encoding = StubStack.NavigateDrive;
			}
			else if (name == FunctionResolver.OpenNode(622764) ||
				name == FunctionResolver.OpenNode(622844) ||
				name == FunctionResolver.OpenNode(622875) ||
				name == FunctionResolver.OpenNode(619139) ||
				name == FunctionResolver.OpenNode(622906) ||
				name == FunctionResolver.OpenNode(622933) ||
				name == FunctionResolver.OpenNode(622962) ||
				name == FunctionResolver.OpenNode(619195) ||
				name == FunctionResolver.OpenNode(622991))
			{
				this.encoding = StubStack.FreeConfig;
			}
			else if (name == FunctionResolver.OpenNode(619012) ||
				name == FunctionResolver.OpenNode(619037))
			{
				// ConditionScope is created new on every call, whatever createNew is.
				this.encoding = new ConditionScope();
			}
			else if (name == FunctionResolver.OpenNode(24831))
			{
				this.encoding = PageTree.AllocateDevice;
			}
			else if (name == FunctionResolver.OpenNode(459206))
			{
				this.encoding = PageTree.DisableOptions;
			}
			else
			{
				// Unknown names get the same result as the first group.
				this.encoding = createNew ? new BitmapStream() : MenuItemSet.SplitXmlFile;
			}
		}

		/// <summary>
		/// The base defaults to WinAnsiEncoding and is created with createNew true, so the
		/// SortCommand writes go to a fresh instance rather than a shared one. In Differences, a
		/// number sets the current code and each following name maps to it, then increments it.
		/// Example: [32 /a /b 65 /c] maps 32 to a, 33 to b and 65 to c.
		/// </summary>
		private void LoadEncodingDictionary(PdfCosDictionary encodingDictionary)
		{
			PdfCosName baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
			if (baseEncoding == null)
			{
				baseEncoding = PdfNames.WinAnsiEncoding;
			}
			LoadBaseEncoding(baseEncoding, true);
			PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;
			if (differences != null)
			{
				int code = 0;
				for (int i = 0; i < differences.Length; i++)
				{
					PdfCosName glyphNameObject = differences[i] as PdfCosName;
					if (glyphNameObject != null)
					{
						// Drops the first character of the stored name before matching.
						string glyphName = glyphNameObject.Value.Substring(1);
						// A fixed three-character suffix is removed before lookup.
						if (glyphName.EndsWith(FunctionResolver.OpenNode(623020)))
						{
							glyphName = glyphName.Remove(glyphName.Length - 3);
						}
						char character;
						// The glyph-list table is tried first; two prefixed forms are then parsed
						// as hexadecimal.
						if (PdfAdobeGlyphList.OpenNode.TryGetValue(glyphName, out character))
						{
							this.encoding.SortCommand(code, character.ToString());
						}
						else if (glyphName.StartsWith(FunctionResolver.OpenNode(519966)))
						{
							// After its three-character prefix, this form needs exactly four hex
							// digits. For example, a remainder of 0041 gives 0x41, "A"; any other
							// length is ignored.
							glyphName = glyphName.Substring(3);
							if (glyphName.Length == 4)
							{
								int unicode = 0;
								if (int.TryParse(glyphName, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unicode))
								{
									this.encoding.SortCommand(code, ((char)unicode).ToString());
								}
							}
						}
						else if (glyphName.StartsWith(FunctionResolver.OpenNode(127740)))
						{
							// After a one-character prefix, any-length hex is accepted. Values up
							// to 0xFFFF outside the surrogate range D800–DFFF become one char;
							// 0x10000–0x10FFFF become a surrogate pair (1F600 gives two UTF-16
							// units). Larger values, and input TryParse rejects, map nothing.
							glyphName = glyphName.Substring(1);
							if (glyphName.Length > 0)
							{
								int unicode = 0;
								if (int.TryParse(glyphName, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unicode))
								{
									if (unicode <= 0xFFFF)
									{
										if (unicode < 0xD800 || unicode > 0xDFFF)
										{
											this.encoding.SortCommand(code, ((char)unicode).ToString());
										}
									}
									else if (unicode <= 0x10FFFF)
									{
										this.encoding.SortCommand(code, char.ConvertFromUtf32(unicode));
									}
								}
							}
						}
						// Advances even when the name could not be resolved, so later names keep
						// their positions.
						code++;
					}
					else
					{
						PdfCosNumber number = differences[i] as PdfCosNumber;
						if (number != null)
						{
							// Entries that are neither names nor numbers are skipped and leave the
							// code unchanged.
							code = (int)number.Value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads tokens until end of stream or a stop token. Keyword tokens toggle three block
		/// flags. Hex-string tokens are written back into entry as "&lt;HEX&gt;" text, raw tokens
		/// are copied as is, and once enough pieces are gathered, entry is handed to the matching
		/// parser.
		/// </summary>
		private void ParseToUnicode(PdfCosStream toUnicodeStream)
		{
			// Both buffers start at 16 KB; only entry is grown, through EnsureEntryCapacity.
			byte[] token = new byte[16384];
			byte[] entry = new byte[16384];
			int entryLength = 0;
			// Upper-case digits used to write each byte back as two hex characters, e.g. 0x4F as
			// '4','F'.
			byte[] hexDigits = new byte[] { (byte)'0', (byte)'1', (byte)'2', (byte)'3', (byte)'4', (byte)'5', (byte)'6', (byte)'7', (byte)'8', (byte)'9', (byte)'A', (byte)'B', (byte)'C', (byte)'D', (byte)'E', (byte)'F' };

			bool inBfRange = false;
			bool inBfChar = false;
			bool inCidRange = false;
			PdfBlockStream stream = toUnicodeStream.DecodedStream as PdfBlockStream;
			bool done = false;
			int tokenLength = 0;
			int hexStringCount = 0;
			ContextQueue tokenType;

			SelectionDesigner parser = new SelectionDesigner(stream);
			while (!done)
			{
				tokenLength = parser.QuoteSolution.SplitTextFile(token, out tokenType);
				// A negative length marks end of input and ends parsing at once.
				if (tokenLength < 0)
				{
					done = true;
					return;
				}
				switch (tokenType)
				{
					case ContextQueue.parentValues:
					case ContextQueue.lastGenerator:
						done = true;
						break;
					// Starts a run that copies raw tokens and hex strings into entry until a
					// namePosition token or a stop token. Only a run closed by namePosition inside
					// a bfrange-type block reaches ParseBfRange; other closed runs are discarded.
					case ContextQueue.generatorEnabled:
						while (true)
						{
							if (tokenType == ContextQueue.generatorEnabled)
							{
								entry = EnsureEntryCapacity(entry, entryLength + tokenLength);
								Array.Copy(token, 0, entry, entryLength, tokenLength);
								entryLength += tokenLength;
							}
							else if (tokenType == ContextQueue.fontCache)
							{
								entry = EnsureEntryCapacity(entry, entryLength + (tokenLength * 2) + 2);
								entry[entryLength] = (byte)'<';
								entryLength++;
								for (int i = 0; i < tokenLength; i++)
								{
									entry[entryLength] = hexDigits[token[i] / 16];
									entryLength++;
									entry[entryLength] = hexDigits[token[i] % 16];
									entryLength++;
								}
								entry[entryLength] = (byte)'>';
								entryLength++;
							}
							tokenLength = parser.QuoteSolution.SplitTextFile(token, out tokenType);
							// A stop token here ends the whole parse through the else branch
							// below.
							if (tokenType == ContextQueue.namePosition || tokenType == ContextQueue.parentValues || tokenType == ContextQueue.lastGenerator)
							{
								break;
							}
						}
						if (tokenType == ContextQueue.namePosition)
						{
							entry = EnsureEntryCapacity(entry, entryLength + tokenLength);
							Array.Copy(token, 0, entry, entryLength, tokenLength);
							entryLength += tokenLength;
							if (inBfRange)
							{
								ParseBfRange(entry, entryLength);
							}
							hexStringCount = 0;
							entryLength = 0;
						}
						else
						{
							done = true;
						}
						break;
					case ContextQueue.versionCache:
						// Used only inside the bfchar-type block: the token is appended and the
						// entry is parsed at once.
						if (!inBfChar)
						{
							break;
						}
						entry = EnsureEntryCapacity(entry, entryLength + tokenLength);
						for (int i = 0; i < tokenLength; i++)
						{
							entry[entryLength++] = token[i];
						}
						ParseBfChar(entry, entryLength);
						hexStringCount = 0;
						entryLength = 0;
						break;
					case ContextQueue.fontCache:
						// Needs two characters per byte plus the two brackets; e.g. bytes 0x00
						// 0x41 become "<0041>", six bytes.
						entry = EnsureEntryCapacity(entry, entryLength + (tokenLength * 2) + 2);
						entry[entryLength++] = (byte)'<';
						for (int i = 0; i < tokenLength; i++)
						{
							entry[entryLength] = hexDigits[token[i] / 16];
							entryLength++;
							entry[entryLength] = hexDigits[token[i] % 16];
							entryLength++;
						}
						entry[entryLength] = (byte)'>';
						entryLength++;
						hexStringCount++;
						// Two hex strings complete a cidrange-type entry; outside all blocks they
						// are thrown away, while bfrange-type and bfchar-type entries keep growing
						// until a third string.
						if (hexStringCount == 2)
						{
							if (inCidRange)
							{
								ParseCidRange(entry, entryLength);
								hexStringCount = 0;
								entryLength = 0;
							}
							else if (!(inBfRange | inBfChar))
							{
								hexStringCount = 0;
								entryLength = 0;
							}
						}
						if (hexStringCount == 3)
						{
							if (inBfRange)
							{
								ParseBfRange(entry, entryLength);
							}
							else if (inBfChar)
							{
								ParseBfChar(entry, entryLength);
							}
							hexStringCount = 0;
							entryLength = 0;
						}
						break;
					case ContextQueue.messageCount:
						// Begin keywords set their flag and clear the pending entry; end keywords
						// only clear the flag.
						string keyword = MenuItemSet.SplitXmlFile.SplitTeltanex(token, 0, tokenLength);
						if (keyword == FunctionResolver.OpenNode(623027))
						{
							inCidRange = true;
							hexStringCount = 0;
							entryLength = 0;
						}
						if (keyword == FunctionResolver.OpenNode(623050))
						{
							inBfRange = true;
							hexStringCount = 0;
							entryLength = 0;
						}
						if (keyword == FunctionResolver.OpenNode(618778))
						{
							inBfChar = true;
							hexStringCount = 0;
							entryLength = 0;
						}
						if (keyword == FunctionResolver.OpenNode(623075))
						{
							inCidRange = false;
						}
						if (keyword == FunctionResolver.OpenNode(623094))
						{
							inBfRange = false;
						}
						if (keyword == FunctionResolver.OpenNode(618826))
						{
							inBfChar = false;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Grows to the larger of the needed size and double the current size, e.g. 16384 needing
		/// 16390 becomes 32768. It may return a new array, so callers must store the result.
		/// </summary>
		private static byte[] EnsureEntryCapacity(byte[] entry, int required)
		{
			if (required > entry.Length)
			{
				Array.Resize(ref entry, Math.Max(required, entry.Length * 2));
			}
			return entry;
		}

		/// <summary>
		/// The first two hex strings give the low and high source codes, and their byte lengths
		/// come from digit count / 2. Destination hex is read in four-digit groups as UTF-16 chars.
		/// One destination is repeated across the range with its last char incremented. Example:
		/// &lt;0020&gt;&lt;0022&gt;&lt;0041&gt; maps 0x20 to A, 0x21 to B and 0x22 to C. A list
		/// assigns items in order, and codes beyond it are skipped.
		/// </summary>
		private void ParseBfRange(byte[] data, int length)
		{
			int[] codes = new int[2];
			int[] codeLengths = new int[2];
			int codeCount = 0;
			List<List<char>> destinations = new List<List<char>>();
			List<char> destination = new List<char>();
			int value = 0;
			int digitCount = 0;
			bool inHexString = false;
			bool readingDestinations = false;

			for (int i = 0; i < length; i++)
			{
				if (data[i] == '<')
				{
					inHexString = true;
					continue;
				}
				if (data[i] == '>')
				{
					inHexString = false;
					if (readingDestinations)
					{
						// A trailing group shorter than four digits is kept as one char.
						if (digitCount > 0)
						{
							destination.Add((char)value);
							value = 0;
							digitCount = 0;
						}
						destinations.Add(destination);
						destination = new List<char>();
					}
					else if (codeCount < codes.Length)
					{
						codeLengths[codeCount] = digitCount / 2;
						codes[codeCount++] = value;
						if (codeCount >= 2)
						{
							readingDestinations = true;
						}
					}
					value = 0;
					digitCount = 0;
					continue;
				}
				if (data[i] == '[')
				{
					readingDestinations = true;
					continue;
				}
				if (data[i] == ']')
				{
					readingDestinations = false;
					continue;
				}
				if (inHexString)
				{
					// Each hex digit shifts the value left four bits, so four digits make one
					// 16-bit char.
					value = (value << 4) + ToolboxContext.NavigateMenuItem(data[i]);
					digitCount++;
					if (digitCount == 4 & readingDestinations)
					{
						destination.Add((char)value);
						value = 0;
						digitCount = 0;
					}
				}
			}

			if (codes[0] < 0)
			{
				return;
			}
			// The high code is capped at 0xFFFF so the loop stays in the 16-bit code space.
			int lastCode = Math.Min(codes[1], 0xFFFF);
			if (destinations.Count == 1)
			{
				List<char> start = destinations[0];
				if (start.Count > 0)
				{
					int lastChar = start[start.Count - 1];
					for (int i = codes[0]; i <= lastCode; i++)
					{
						string text = new string(start.ToArray());
						this.encoding.SortCommand(i, text);
						(this.encoding as DriveManager).AttachPartition(i, codeLengths[0]);
						lastChar++;
						start[start.Count - 1] = (char)lastChar;
					}
				}
			}
			else
			{
				List<char> current = null;
				for (int i = codes[0]; i <= lastCode; i++)
				{
					int index = i - codes[0];
					if (index < destinations.Count)
					{
						current = destinations[index];
						string text = new string(current.ToArray());
						this.encoding.SortCommand(i, text);
						(this.encoding as DriveManager).AttachPartition(i, codeLengths[0]);
					}
				}
			}
		}

		/// <summary>
		/// Scans like ParseBfRange, but bytes outside hex strings are read as decimal digits into
		/// value. Each code from the first to the second hex value is then mapped to the single
		/// char value + (code − first).
		/// </summary>
		private void ParseBfChar(byte[] data, int length)
		{
			int[] codes = new int[2];
			int[] codeLengths = new int[2];
			int codeCount = 0;
			List<List<char>> destinations = new List<List<char>>();
			List<char> destination = new List<char>();
			int value = 0;
			int digitCount = 0;
			bool inHexString = false;
			bool readingDestinations = false;

			for (int i = 0; i < length; i++)
			{
				if (data[i] == '<')
				{
					inHexString = true;
					continue;
				}
				if (data[i] == '>')
				{
					inHexString = false;
					if (readingDestinations)
					{
						if (digitCount > 0)
						{
							destination.Add((char)value);
							value = 0;
							digitCount = 0;
						}
						destinations.Add(destination);
						destination = new List<char>();
					}
					else if (codeCount < codes.Length)
					{
						codeLengths[codeCount] = digitCount / 2;
						codes[codeCount++] = value;
						if (codeCount >= 2)
						{
							readingDestinations = true;
						}
					}
					value = 0;
					digitCount = 0;
					continue;
				}
				if (inHexString)
				{
					value = (value << 4) + ToolboxContext.NavigateMenuItem(data[i]);
					digitCount++;
					if (digitCount == 4 & readingDestinations)
					{
						destination.Add((char)value);
						value = 0;
						digitCount = 0;
					}
				}
				else
				{
					// Decimal accumulation: the characters "65" give 65.
					value = value * 10 + (data[i] - '0');
				}
			}

			if (codes[0] < 0)
			{
				return;
			}
			int lastCode = Math.Min(codes[1], 0xFFFF);
			for (int i = codes[0]; i <= lastCode; i++)
			{
				string text = ((char)(value + i - codes[0])).ToString();
				this.encoding.SortCommand(i, text);
				(this.encoding as DriveManager).AttachPartition(i, codeLengths[0]);
			}
		}

		/// <summary>
		/// Reads one source code followed by destination hex; the code is mapped only when exactly
		/// one destination string was found.
		/// </summary>
		private void ParseCidRange(byte[] data, int length)
		{
			int[] codes = new int[1];
			int[] codeLengths = new int[1];
			int codeCount = 0;
			List<List<char>> destinations = new List<List<char>>();
			List<char> destination = new List<char>();
			int value = 0;
			int digitCount = 0;
			bool inHexString = false;
			bool readingDestinations = false;

			for (int i = 0; i < length; i++)
			{
				if (data[i] == '<')
				{
					inHexString = true;
					continue;
				}
				if (data[i] == '>')
				{
					inHexString = false;
					if (readingDestinations)
					{
						destinations.Add(destination);
						destination = new List<char>();
					}
					else if (codeCount < codes.Length)
					{
						codeLengths[codeCount] = digitCount / 2;
						codes[codeCount++] = value;
						if (codeCount >= 1)
						{
							readingDestinations = true;
						}
					}
					value = 0;
					digitCount = 0;
					continue;
				}
				if (inHexString)
				{
					value = (value << 4) + ToolboxContext.NavigateMenuItem(data[i]);
					digitCount++;
					if (digitCount == 4 & readingDestinations)
					{
						destination.Add((char)value);
						value = 0;
						digitCount = 0;
					}
				}
			}

			if (destinations.Count == 1)
			{
				string text = new string(destinations[0].ToArray());
				this.encoding.SortCommand(codes[0], text);
				(this.encoding as DriveManager).AttachPartition(codes[0], codeLengths[0]);
			}
		}
	}
}
