/*
 * Builds a text decoder for one PDF font from its font dictionary, then uses it to turn string
 * bytes into glyphs or text. The constructor picks an encoding object from the Encoding entry: a
 * predefined name, a dictionary with BaseEncoding and Differences, or a name matched against
 * custom encodings. When a ToUnicode stream applies, it wraps that encoding in a DialogAttribute
 * and fills it from the stream. The ToUnicode parser rewrites hex operands into one byte buffer
 * and passes each complete bfchar, bfrange or cidrange entry to its Parse method, which stores
 * mappings through UpdateFile. IncreaseFunction and DisconnectProject split bytes into codes by
 * the runtime type of the chosen encoding.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Uwp;

internal class AssistantSite
{
	/// <summary>
	/// Only construction writes this field: CreateEncoding, both ApplyEncoding overloads and the
	/// Parse methods all assign or fill it, and the two decoding methods only read it.
	/// </summary>
	private PdfEncoding encoding;

	internal PdfEncoding LoadDrive => this.encoding;

	/// <summary>
	/// Each glyph keeps its code in NavigateEditor and its decoded text in Text. DisconnectProject
	/// splits codes with the same branches but keeps only the text, so a change to how codes are
	/// split here belongs in both methods.
	/// </summary>
	internal List<PdfTextGlyph> IncreaseFunction(byte[] bytes)
	{
		List<PdfTextGlyph> list = new List<PdfTextGlyph>();
		if (this.encoding is ConnectionStream)
		{
			for (int i = 0; i < bytes.Length; i++)
			{
				PdfTextGlyph glyph = new PdfTextGlyph();
				glyph.NavigateEditor = bytes[i];
				glyph.Text = new string(this.encoding.BatchBuildComponent(bytes[i]));
				list.Add(glyph);
			}
		}
		else if (this.encoding is DriveProvider driveProvider)
		{
			list.AddRange(driveProvider.BuildActivator(bytes));
		}
		else if (this.encoding is DialogAttribute dialogAttribute)
		{
			for (int j = 0; j < bytes.Length; j++)
			{
				PdfTextGlyph glyph2 = new PdfTextGlyph();
				// SortPackage marks a one-byte code, but the two-byte check below overrides it:
				// for bytes 0x81 0x40, if SortAssembly accepts 0x8140 = 33088, the glyph gets that
				// code with JoinToolbox 2, and the loop skips the second byte.
				if (dialogAttribute.SortPackage(bytes[j]))
				{
					glyph2.NavigateEditor = bytes[j];
				}
				// This guard keeps the last byte from pairing with a byte past the end.
				if (j + 1 < bytes.Length)
				{
					int code = bytes[j] * 256 + bytes[j + 1];
					if (dialogAttribute.SortAssembly(code))
					{
						j++;
						glyph2.NavigateEditor = code;
						glyph2.JoinToolbox = 2;
					}
				}
				char[] text = this.encoding.BatchBuildComponent(glyph2.NavigateEditor);
				// BatchBuildComponent can return null here, in which case Text is left unset.
				if (text != null)
				{
					glyph2.Text = new string(text);
				}
				list.Add(glyph2);
			}
		}
		else if (this.encoding is WindowOptions || this.encoding is DirectoryEventArgs)
		{
			// Codes are fixed big-endian byte pairs. Integer division drops an odd trailing byte,
			// so 5 bytes give 2 glyphs.
			for (int k = 0; k < bytes.Length / 2; k++)
			{
				PdfTextGlyph glyph3 = new PdfTextGlyph();
				glyph3.JoinToolbox = 2;
				glyph3.NavigateEditor = bytes[2 * k] * 256 + bytes[2 * k + 1];
				glyph3.Text = new string(this.encoding.BatchBuildComponent(glyph3.NavigateEditor));
				list.Add(glyph3);
			}
		}
		else
		{
			// The fallback widens each byte to the char with the same number, so 0xE9 becomes
			// U+00E9.
			for (int l = 0; l < bytes.Length; l++)
			{
				PdfTextGlyph glyph4 = new PdfTextGlyph();
				glyph4.NavigateEditor = bytes[l];
				glyph4.Text = ((char)bytes[l]).ToString();
				list.Add(glyph4);
			}
		}
		return list;
	}

	/// <summary>
	/// Splits bytes into codes exactly as IncreaseFunction does, but appends only the decoded
	/// characters.
	/// </summary>
	internal string DisconnectProject(byte[] bytes)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (this.encoding is ConnectionStream)
		{
			for (int i = 0; i < bytes.Length; i++)
			{
				stringBuilder.Append(this.encoding.BatchBuildComponent(bytes[i]));
			}
		}
		else if (this.encoding is DriveProvider driveProvider)
		{
			stringBuilder.Append(driveProvider.SelectFile(bytes));
		}
		else
		{
			int code = 0;
			if (this.encoding is DialogAttribute dialogAttribute)
			{
				for (int j = 0; j < bytes.Length; j++)
				{
					if (dialogAttribute.SortPackage(bytes[j]))
					{
						code = bytes[j];
					}
					if (j + 1 < bytes.Length)
					{
						int twoByteCode = bytes[j] * 256 + bytes[j + 1];
						if (dialogAttribute.SortAssembly(twoByteCode))
						{
							j++;
							code = twoByteCode;
						}
					}
					char[] value = this.encoding.BatchBuildComponent(code);
					// A code with no mapping appends nothing rather than a placeholder.
					if (value != null)
					{
						stringBuilder.Append(value);
					}
				}
			}
			else if (this.encoding is WindowOptions || this.encoding is DirectoryEventArgs)
			{
				for (int k = 0; k < bytes.Length / 2; k++)
				{
					code = bytes[2 * k] * 256 + bytes[2 * k + 1];
					stringBuilder.Append(this.encoding.BatchBuildComponent(code));
				}
			}
			else
			{
				for (int l = 0; l < bytes.Length; l++)
				{
					stringBuilder.Append((char)bytes[l]);
				}
			}
		}
		return stringBuilder.ToString();
	}

	internal AssistantSite(PdfCosDictionary fontDictionary, PdfEncodingCollection customEncodings)
	{
		this.encoding = CreateEncoding(fontDictionary, customEncodings);
	}

	/// <summary>
	/// Resolution runs in three ordered steps. First comes the Encoding entry, then an optional
	/// ToUnicode wrapper layered over that result. Last, for Identity-H fonts without ToUnicode, a
	/// CID-system lookup replaces the choice when it matches. The method assigns this.encoding as
	/// it goes and also returns it.
	/// </summary>
	private PdfEncoding CreateEncoding(PdfCosDictionary fontDictionary, PdfEncodingCollection customEncodings)
	{
		this.encoding = null;
		bool ignoreToUnicode = false;
		string encodingName = "";
		PdfCosStream toUnicode;
		if (fontDictionary[PdfNames.Encoding] != null)
		{
			if (fontDictionary[PdfNames.Encoding] is PdfCosDictionary encodingDictionary)
			{
				ApplyEncoding(encodingDictionary);
			}
			else
			{
				// An Encoding value that is neither a dictionary nor a name is treated as
				// WinAnsiEncoding.
				PdfCosName pdfCosName = fontDictionary[PdfNames.Encoding] as PdfCosName;
				if (pdfCosName == null)
				{
					pdfCosName = PdfNames.WinAnsiEncoding;
				}
				encodingName = pdfCosName.Value;
				// ToUnicode is skipped for WinAnsiEncoding fonts unless the FontDescriptor has a
				// FontFile, FontFile2 or FontFile3 stream. A WinAnsi font with no FontDescriptor
				// keeps the skip. A dictionary Encoding leaves encodingName empty, so its
				// ToUnicode is never skipped.
				ignoreToUnicode = encodingName == PdfNames.WinAnsiEncoding.Value;
				if (ignoreToUnicode && fontDictionary[PdfNames.FontDescriptor] is PdfCosDictionary fontDescriptor)
				{
					ignoreToUnicode = !(fontDescriptor[PdfNames.FontFile] is PdfCosStream || fontDescriptor[PdfNames.FontFile2] is PdfCosStream || fontDescriptor[PdfNames.FontFile3] is PdfCosStream);
				}
				ApplyEncoding(pdfCosName, forDifferences: false);
				// For a name that is not predefined, the first custom encoding whose ExtractDrive
				// equals it wins. Otherwise the font falls back to DomainSite.OpenMemory, the same
				// object plain WinAnsiEncoding gets.
				if (this.encoding == null && customEncodings != null)
				{
					for (int i = 0; i < customEncodings.Count; i++)
					{
						if (encodingName == customEncodings[i].ExtractDrive)
						{
							this.encoding = customEncodings[i];
							break;
						}
					}
				}
				if (this.encoding == null)
				{
					this.encoding = DomainSite.OpenMemory;
				}
			}
		}
		else
		{
			// With no Encoding entry, encodingName stays empty, so a ToUnicode stream is always
			// applied.
			ApplyEncoding(PdfNames.WinAnsiEncoding, forDifferences: false);
		}
		toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
		if (!ignoreToUnicode && toUnicode != null)
		{
			// The wrap must come before ParseToUnicode, because the Parse methods cast
			// this.encoding to DialogAttribute, and that cast only succeeds after this line.
			this.encoding = new DialogAttribute(this.encoding);
			ParseToUnicode(toUnicode);
		}
		// Only the first DescendantFonts entry is examined. Registry and Ordering are joined with
		// a hyphen, with missing keys giving empty text. Orderings other than the two below keep
		// the Identity encoding.
		if (encodingName == "/Identity-H" && toUnicode == null)
		{
			if (fontDictionary[PdfNames.DescendantFonts] is PdfCosArray pdfCosArray)
			{
				fontDictionary = pdfCosArray[0] as PdfCosDictionary;
				if (fontDictionary != null && fontDictionary[PdfNames.CIDSystemInfo] is PdfCosDictionary cidSystemInfo)
				{
					switch (cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "") + "-" + cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, ""))
					{
					case "Adobe-GB1":
						this.encoding = TemplateQueue.OpenMemory;
						break;
					case "Adobe-Japan1":
						this.encoding = DockingPaneEventArgs.OpenMemory;
						break;
					}
				}
			}
		}
		return this.encoding;
	}

	/// <summary>
	/// forDifferences changes the result only for the WinAnsi, PDFDoc and MacRoman families and the
	/// default. The CJK and Identity names yield the same static members either way, and the RKSJ
	/// names always yield a new TreeNodeLayout.
	/// </summary>
	private void ApplyEncoding(PdfCosName encodingName, bool forDifferences)
	{
		switch (encodingName.Value)
		{
		default:
			// Unknown names leave the encoding unset so the caller can look up a custom encoding;
			// with Differences they take a WinAnsi-like one. forDifferences creates a
			// fresh instance because Differences mutate it, so shared singletons are never
			// altered.
			this.encoding = (forDifferences ? new ConnectionEventArgs() : null);
			break;
		case "/WinAnsiEncoding":
		case "/StandardEncoding":
		case "/AdobeStandardEncoding":
			this.encoding = (forDifferences ? new ConnectionEventArgs() : DomainSite.OpenMemory);
			break;
		case "/PDFDocEncoding":
			this.encoding = (forDifferences ? new PaneDictionary() : PaneDictionary.OpenMemory);
			break;
		case "/MacRomanEncoding":
			this.encoding = (forDifferences ? new PathCollection() : PathCollection.OpenMemory);
			break;
		case "/GBK-EUC-H":
		case "/UniJIS-UCS2-H":
		case "/UniJIS-UCS2-HW-H":
		case "/UniCNS-UCS2-H":
		case "/UniGB-UCS2-H":
		case "/UniKS-UCS2-H":
		case "/UniJIS-UTF16-H":
		case "/UniCNS-UTF16-H":
		case "/UniGB-UTF16-H":
		case "/UniKS-UTF16-H":
			// UCS2 and UTF16 names ending in -H map to OrderDevice; their -V counterparts below
			// map to SelectEmulator.
			this.encoding = DirectoryEventArgs.OrderDevice;
			break;
		case "/UniJIS-UCS2-V":
		case "/UniJIS-UCS2-HW-V":
		case "/UniCNS-UCS2-V":
		case "/UniGB-UCS2-V":
		case "/UniKS-UCS2-V":
		case "/UniJIS-UTF16-V":
		case "/UniCNS-UTF16-V":
		case "/UniGB-UTF16-V":
		case "/UniKS-UTF16-V":
			this.encoding = DirectoryEventArgs.SelectEmulator;
			break;
		case "/90ms-RKSJ-H":
		case "/90ms-RKSJ-V":
			this.encoding = new TreeNodeLayout();
			break;
		case "/Identity-H":
			this.encoding = PackageList.OrderReference;
			break;
		case "/Identity-V":
			this.encoding = PackageList.ChangeView;
			break;
		}
	}

	/// <summary>
	/// Builds an encoding from a dictionary: BaseEncoding, defaulting to WinAnsiEncoding, gives a
	/// fresh instance, and Differences then overwrite single codes in it.
	/// </summary>
	private void ApplyEncoding(PdfCosDictionary encodingDictionary)
	{
		PdfCosName pdfCosName = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
		if (pdfCosName == null)
		{
			pdfCosName = PdfNames.WinAnsiEncoding;
		}
		ApplyEncoding(pdfCosName, forDifferences: true);
		// Without a Differences array, the fresh base encoding is used unchanged.
		if (!(encodingDictionary[PdfNames.Differences] is PdfCosArray pdfCosArray))
		{
			return;
		}
		// code is the slot that Differences writes to: a number sets it, and each name fills it
		// and advances it. For [32 /space /A 65 /B], 32 maps to space, 33 to A and 65 to B.
		int code = 0;
		for (int i = 0; i < pdfCosArray.Length; i++)
		{
			if (pdfCosArray[i] is PdfCosName glyphName)
			{
				// The leading slash of the name is dropped. A ".sc" suffix is removed, so "a.sc"
				// maps like "a".
				string value = glyphName.Value.Substring(1);
				if (value.EndsWith(".sc"))
				{
					value = value.Remove(value.Length - 3);
				}
				char value2;
				if (PdfAdobeGlyphList.LoadDrive.TryGetValue(value, out value2))
				{
					this.encoding.UpdateFile(code, value2.ToString());
				}
				else if (value.StartsWith("uni"))
				{
					value = value.Substring(3);
					if (value.Length == 4 && int.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var result))
					{
						this.encoding.UpdateFile(code, ((char)result).ToString());
					}
				}
				else if (value.StartsWith("u"))
				{
					value = value.Substring(1);
					if (value.Length > 0 && int.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var result2))
					{
						// Values up to 65535 become one char unless they are in 55296–57343
						// (0xD800–0xDFFF), which are skipped. Values up to 1114111 (0x10FFFF)
						// become a surrogate pair, so u1F600 gives 128512 as two chars. Larger
						// values map nothing.
						if (result2 <= 65535)
						{
							if (result2 < 55296 || result2 > 57343)
							{
								this.encoding.UpdateFile(code, ((char)result2).ToString());
							}
						}
						else if (result2 <= 1114111)
						{
							this.encoding.UpdateFile(code, char.ConvertFromUtf32(result2));
						}
					}
				}
				// code advances even when the name resolved to nothing, so later names still land
				// on their own slots.
				code++;
			}
			else if (pdfCosArray[i] is PdfCosNumber pdfCosNumber)
			{
				code = (int)pdfCosNumber.Value;
			}
		}
	}

	/// <summary>
	/// Reads the decoded ToUnicode stream token by token. Three flags track which block is open,
	/// and tokenCount counts the hex operands gathered in data since the last entry. Once an entry
	/// is complete, it goes to ParseBfChar, ParseBfRange or ParseCidRange and the buffer is
	/// cleared. Hex operands are rewritten between bytes 60 and 62, which the Parse methods treat
	/// as the start and end of a hex run.
	/// </summary>
	private void ParseToUnicode(PdfCosStream toUnicodeStream)
	{
		byte[] token = new byte[16384];
		byte[] data = new byte[16384];
		int dataLength = 0;
		// Each token byte is written as two entries of this table, the first indexed by byte / 16
		// and the second by byte % 16.
		byte[] hexDigits = new byte[16]
		{
			48, 49, 50, 51, 52, 53, 54, 55, 56, 57,
			65, 66, 67, 68, 69, 70
		};
		bool inBfRange = false;
		bool inCidRange = false;
		bool inBfChar = false;
		PdfBlockStream decodedStream = toUnicodeStream.DecodedStream as PdfBlockStream;
		bool done = false;
		int tokenLength = 0;
		int tokenCount = 0;
		ActionSerializer reader = new ActionSerializer(decodedStream);
		while (!done)
		{
			tokenLength = reader.SaveIcon.CheckEmulator(token, out var tokenType);
			// A negative length ends parsing.
			if (tokenLength < 0)
			{
				done = true;
				break;
			}
			switch (tokenType)
			{
			case IconCollection.lockToken:
			case IconCollection.childOutput:
				done = true;
				break;
			case IconCollection.messageCount:
			{
				// Keyword text is decoded through DomainSite.OpenMemory. A begin keyword clears
				// the buffer so operands read before the block do not join its first entry; an end
				// keyword only clears its flag.
				string text = DomainSite.OpenMemory.SearchPlugin(token, 0, tokenLength);
				if (text == "beginbfchar")
				{
					inBfChar = true;
					tokenCount = 0;
					dataLength = 0;
				}
				if (text == "beginbfrange")
				{
					inBfRange = true;
					tokenCount = 0;
					dataLength = 0;
				}
				if (text == "begincidrange")
				{
					inCidRange = true;
					tokenCount = 0;
					dataLength = 0;
				}
				if (text == "endbfchar")
				{
					inBfChar = false;
				}
				if (text == "endbfrange")
				{
					inBfRange = false;
				}
				if (text == "endcidrange")
				{
					inCidRange = false;
				}
				break;
			}
			case IconCollection.activeCategory:
				// Inside a cidrange, this token is appended raw after the two hex bounds, and
				// ParseCidRange reads its bytes as decimal digits.
				if (inCidRange)
				{
					data = EnsureCapacity(data, dataLength + tokenLength);
					for (int j = 0; j < tokenLength; j++)
					{
						data[dataLength++] = token[j];
					}
					ParseCidRange(data, dataLength);
					tokenCount = 0;
					dataLength = 0;
				}
				break;
			case IconCollection.propStoreInstance:
				// Collects tokens until nextLock or the stream's end. Further propStoreInstance
				// tokens are copied raw, hex tokens are rewritten as in the main loop, and other
				// token types are dropped. The nextLock token is then appended, and inside a
				// bfrange the whole entry is parsed with its list of destinations. If the stream
				// ends first, parsing stops.
				while (tokenType != IconCollection.nextLock && tokenType != IconCollection.lockToken && tokenType != IconCollection.childOutput)
				{
					if (tokenType == IconCollection.propStoreInstance)
					{
						data = EnsureCapacity(data, dataLength + tokenLength);
						Array.Copy(token, 0, data, dataLength, tokenLength);
						dataLength += tokenLength;
					}
					else if (tokenType == IconCollection.childMessage)
					{
						data = EnsureCapacity(data, dataLength + 2 * tokenLength + 2);
						data[dataLength++] = 60;
						for (int m = 0; m < tokenLength; m++)
						{
							data[dataLength++] = hexDigits[token[m] / 16];
							data[dataLength++] = hexDigits[token[m] % 16];
						}
						data[dataLength++] = 62;
					}
					tokenLength = reader.SaveIcon.CheckEmulator(token, out tokenType);
				}
				if (tokenType == IconCollection.nextLock)
				{
					data = EnsureCapacity(data, dataLength + tokenLength);
					Array.Copy(token, 0, data, dataLength, tokenLength);
					dataLength += tokenLength;
					if (inBfRange)
					{
						ParseBfRange(data, dataLength);
					}
					tokenCount = 0;
					dataLength = 0;
				}
				else
				{
					done = true;
				}
				break;
			case IconCollection.childMessage:
				data = EnsureCapacity(data, dataLength + 2 * tokenLength + 2);
				data[dataLength++] = 60;
				for (int i = 0; i < tokenLength; i++)
				{
					data[dataLength++] = hexDigits[token[i] / 16];
					data[dataLength++] = hexDigits[token[i] % 16];
				}
				data[dataLength++] = 62;
				tokenCount++;
				// A bfchar entry is complete after two operands. Outside any block, pairs such as
				// codespacerange bounds are discarded. Inside a range, the parser waits for a
				// third operand or a following token.
				if (tokenCount == 2)
				{
					if (inBfChar)
					{
						ParseBfChar(data, dataLength);
						tokenCount = 0;
						dataLength = 0;
					}
					else if (!(inBfRange | inCidRange))
					{
						tokenCount = 0;
						dataLength = 0;
					}
				}
				// Three hex operands are a bfrange with a single hex destination, or a cidrange
				// whose third operand is hex.
				if (tokenCount == 3)
				{
					if (inBfRange)
					{
						ParseBfRange(data, dataLength);
					}
					else if (inCidRange)
					{
						ParseCidRange(data, dataLength);
					}
					tokenCount = 0;
					dataLength = 0;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Grows to the larger of required and double the current size, so a 16384-byte buffer that
	/// needs 20000 becomes 32768. Since the array may be replaced, callers must reassign the
	/// result.
	/// </summary>
	private static byte[] EnsureCapacity(byte[] buffer, int required)
	{
		if (required > buffer.Length)
		{
			Array.Resize(ref buffer, Math.Max(required, buffer.Length * 2));
		}
		return buffer;
	}

	/// <summary>
	/// The first two hex runs are the low and high source codes, and codeLengths holds their byte
	/// counts (hex digits / 2). Later runs, alone or between bytes 91 and 93, are destinations,
	/// read four hex digits per UTF-16 char.
	/// </summary>
	private void ParseBfRange(byte[] data, int length)
	{
		int[] rangeBounds = new int[2];
		int[] codeLengths = new int[2];
		int boundCount = 0;
		List<List<char>> destinations = new List<List<char>>();
		List<char> destination = new List<char>();
		int value = 0;
		int digitCount = 0;
		bool inHex = false;
		bool inDestination = false;
		for (int i = 0; i < length; i++)
		{
			if (data[i] == 60)
			{
				inHex = true;
				continue;
			}
			if (data[i] == 62)
			{
				inHex = false;
				if (inDestination)
				{
					// A shorter trailing group still becomes a char, so <41> adds 0x41.
					if (digitCount > 0)
					{
						destination.Add((char)value);
						value = 0;
						digitCount = 0;
					}
					destinations.Add(destination);
					destination = new List<char>();
				}
				else
				{
					codeLengths[boundCount] = digitCount / 2;
					rangeBounds[boundCount++] = value;
					if (boundCount >= 2)
					{
						inDestination = true;
					}
				}
				value = 0;
				digitCount = 0;
				continue;
			}
			if (data[i] == 91)
			{
				inDestination = true;
				continue;
			}
			if (data[i] == 93)
			{
				inDestination = false;
				continue;
			}
			if (inHex)
			{
				value = (value << 4) + TemplateProvider.IncreaseFunction(data[i]);
				digitCount++;
				if (digitCount == 4 && inDestination)
				{
					destination.Add((char)value);
					value = 0;
					digitCount = 0;
				}
			}
		}
		// With one destination, its last char steps up once per code, and any earlier chars stay
		// fixed. For <0020> <0022> <0041>, 0x20 maps to "A", 0x21 to "B" and 0x22 to "C".
		if (destinations.Count == 1)
		{
			List<char> first = destinations[0];
			if (first.Count > 0)
			{
				// Codes are clamped to 0–65535. The offset added to lastChar is nonzero only when
				// the low bound is negative.
				int firstCode = Math.Max(rangeBounds[0], 0);
				int lastCode = Math.Min(rangeBounds[1], ushort.MaxValue);
				int lastChar = first[first.Count - 1] + (firstCode - rangeBounds[0]);
				first[first.Count - 1] = (char)lastChar;
				for (int code = firstCode; code <= lastCode; code++)
				{
					string text = new string(first.ToArray());
					this.encoding.UpdateFile(code, text);
					(this.encoding as DialogAttribute).ClearControl(code, codeLengths[0]);
					lastChar++;
					first[first.Count - 1] = (char)lastChar;
				}
			}
		}
		else
		{
			// In the array form, each code maps to destinations[code - low]. Codes past the
			// array's end get nothing, and with no destinations at all nothing is mapped.
			int lastCode2 = Math.Min(rangeBounds[1], ushort.MaxValue);
			for (int code2 = Math.Max(rangeBounds[0], 0); code2 <= lastCode2; code2++)
			{
				int index = code2 - rangeBounds[0];
				if (index < destinations.Count)
				{
					string text2 = new string(destinations[index].ToArray());
					this.encoding.UpdateFile(code2, text2);
					(this.encoding as DialogAttribute).ClearControl(code2, codeLengths[0]);
				}
			}
		}
	}

	/// <summary>
	/// The bounds are parsed as in ParseBfRange, but bytes outside hex runs are decimal digits
	/// gathered into value as the starting character. Each code then maps to value plus its offset
	/// from the low bound: &lt;0000&gt; &lt;0002&gt; 10 maps 0, 1 and 2 to chars 10, 11 and 12.
	/// </summary>
	private void ParseCidRange(byte[] data, int length)
	{
		int[] rangeBounds = new int[2];
		int[] codeLengths = new int[2];
		int boundCount = 0;
		List<List<char>> destinations = new List<List<char>>();
		List<char> destination = new List<char>();
		int value = 0;
		int digitCount = 0;
		bool inHex = false;
		bool inDestination = false;
		for (int i = 0; i < length; i++)
		{
			if (data[i] == 60)
			{
				inHex = true;
				continue;
			}
			if (data[i] == 62)
			{
				inHex = false;
				if (inDestination)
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
				else
				{
					codeLengths[boundCount] = digitCount / 2;
					rangeBounds[boundCount++] = value;
					if (boundCount >= 2)
					{
						inDestination = true;
					}
				}
				value = 0;
				digitCount = 0;
			}
			else if (inHex)
			{
				value = (value << 4) + TemplateProvider.IncreaseFunction(data[i]);
				digitCount++;
				if (digitCount == 4 && inDestination)
				{
					destination.Add((char)value);
					value = 0;
					digitCount = 0;
				}
			}
			else
			{
				// Each byte's distance from 48 is taken as a digit, so the bytes of "10" give 1 *
				// 10 + 0.
				value = value * 10 + (data[i] - 48);
			}
		}
		int lastCode = Math.Min(rangeBounds[1], ushort.MaxValue);
		for (int code = Math.Max(rangeBounds[0], 0); code <= lastCode; code++)
		{
			string text = ((char)(value + code - rangeBounds[0])).ToString();
			this.encoding.UpdateFile(code, text);
			(this.encoding as DialogAttribute).ClearControl(code, codeLengths[0]);
		}
	}

	/// <summary>
	/// Parses one bfchar entry: one hex source code, then one hex destination read four digits per
	/// char. Bytes outside hex runs are skipped, and the mapping is written only when exactly one
	/// destination was found.
	/// </summary>
	private void ParseBfChar(byte[] data, int length)
	{
		int[] codes = new int[1];
		int[] codeLengths = new int[1];
		int codeCount = 0;
		List<List<char>> destinations = new List<List<char>>();
		List<char> destination = new List<char>();
		int value = 0;
		int digitCount = 0;
		bool inHex = false;
		bool inDestination = false;
		for (int i = 0; i < length; i++)
		{
			if (data[i] == 60)
			{
				inHex = true;
				continue;
			}
			if (data[i] == 62)
			{
				inHex = false;
				if (inDestination)
				{
					destinations.Add(destination);
					destination = new List<char>();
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
			else
			{
				if (!inHex)
				{
					continue;
				}
				value = (value << 4) + TemplateProvider.IncreaseFunction(data[i]);
				digitCount++;
				if (digitCount == 4 && inDestination)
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
			this.encoding.UpdateFile(codes[0], text);
			(this.encoding as DialogAttribute).ClearControl(codes[0], codeLengths[0]);
		}
	}
}
