/*
 * Turns bytes read from a PdfStream into PDF-syntax tokens, and provides byte, string and random
 * helpers around that tokenizer. DriveDesigner is the lexer: UpdateOptions skips whitespace and
 * comments, then passes control to a sub-reader for names, literal strings, hex strings, numbers
 * or keywords, and reports the kind as an EmulatorCollection member. StoreOptions holds the shared
 * byte-class tests, a byte-pattern search, name escaping and unescaping, buffer fill and random
 * generators. ToolbarService loads a byte table once from an embedded resource through
 * ServerCollection and hands out length-prefixed strings from it by offset. StoreOptions takes its
 * alphabet and format strings from that table, so the first use of StoreOptions forces the
 * resource to load.
 */
using MivaFen.Core;
using MivaFen.Graphics;
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
namespace MivaFen.Render.Xamarin.iOS
{
	internal class PackageStack
	{
		private const String nodeInitialized = "15.4.0";

		internal const String nextData = "15.4.0.0";

		internal const String childId = "15.4.0";

	}
}
namespace MivaFen.Render.Xamarin.iOS
{
	internal class ToolbarService
	{		
		/// <summary>
		/// Filled once by the static constructor; every NavigateProcess call indexes into it by
		/// byte offset.
		/// </summary>
		internal static byte[] nodeInitialized; 
		static ToolbarService()
		{
			if (nodeInitialized == null)
			{
				// The resource name is stored Base64-encoded and turned back into UTF-8 text
				// before the lookup.
				String resourceName = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uaU9TJA==";
				byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				var assembly = System.Reflection.Assembly.GetExecutingAssembly();
				// GetManifestResourceStream returns null when no resource has that name, and
				// reading from null then throws, so this type's initializer would fail.
				var stream = assembly.GetManifestResourceStream(resourceName);	
				nodeInitialized = ServerCollection.BatchBuildLine(97, stream);
			}
		}
		/// <summary>
		/// Reads a length prefix at offset and decodes that many following bytes as UTF-16
		/// little-endian. The top bits of the first byte pick the prefix size: 0x0A alone means 10
		/// bytes (5 chars); 0x81 0x20 gives (0x01 &lt;&lt; 8) | 0x20 = 288 bytes.
		/// </summary>
		internal static String NavigateProcess(int offset)
		{
			int length = 0;
			if ((ToolbarService.nodeInitialized[offset] & 128) == 0)
			{
				length = ToolbarService.nodeInitialized[offset];
				offset++;
			}
			else if ((ToolbarService.nodeInitialized[offset] & 64) == 0)
			{
				// Bit 7 is cleared and bit 6 is known to be zero here, so the two-byte form holds
				// lengths up to 16383.
				length = (ToolbarService.nodeInitialized[offset] & ~128) << 8;
				length |= ToolbarService.nodeInitialized[offset + 1];
				offset += 2;
			}
			else
			{
				// Masking with ~192 clears both flag bits, leaving a 30-bit length spread over
				// four bytes.
				length = (ToolbarService.nodeInitialized[offset] & ~192) << 24;
				length |= ToolbarService.nodeInitialized[offset + 1] << 16;
				length |= ToolbarService.nodeInitialized[offset + 2] << 8;
				length |= ToolbarService.nodeInitialized[offset + 3];
				offset += 4;
			}
			// A zero length returns at once, without decoding anything.
			if (length < 1)
			{
				return String.Empty;
			}
			String s = Encoding.Unicode.GetString(ToolbarService.nodeInitialized, offset, length);
			return s;
		}
	}
}
namespace MivaFen.Render.Xamarin.iOS
{
	internal class ServerCollection
	{
		/// <summary>
		/// Skips three header bytes, reads one flag byte and returns all remaining bytes. Bit 5 of
		/// the inverted flag decides whether each data byte is inverted too. A flag of 0x00 inverts
		/// to 0xFFFF, which has bit 5 set, so the data is inverted; a flag of 0x20 inverts to
		/// 0xFFDF, which leaves the data as read.
		/// </summary>
		internal static byte[] BatchBuildLine(long seed, Stream stream)
		{
			int index;
			for (index = 1; index < 4; index++)
			{			
				int number = stream.ReadByte();
			}

			ushort d = (ushort)stream.ReadByte();
			d = (ushort)~d;
			// Uses Length and Position, so the stream must be seekable.
			byte[] data = new byte[stream.Length - stream.Position];
			int length = stream.Read(data, 0, data.Length);
			if ((d & 32) != 0)
			{
				for (int j = 0; j < data.Length; j++)
				{
					data[j] = (byte)~data[j];
				}
			}
			return data;
		}
	}	
}
namespace MivaFen.Render.Xamarin.iOS
{
	internal class StoreOptions
	{
		private StoreOptions() { }
		/// <summary>
		/// Runs when StoreOptions is first used, which triggers ToolbarService's static
		/// constructor. BatchBuildTreeNode indexes this string from 0 to 61, so it needs at least
		/// 62 characters.
		/// </summary>
		private static String alphabet = ToolbarService.NavigateProcess(19);

		/// <summary>
		/// Finds the first index at or after start where pattern occurs in data, or returns -1.
		/// Bytes are compared right to left, and the table holds how far each byte's last
		/// occurrence sits from the pattern's end. For "abc" the table gives a=2, b=1, c=0; a
		/// mismatch on the last byte against 'a' shifts by 2 - 3 + 1 + 2 = 2. Bytes absent from the
		/// pattern give a shift of at least 1.
		/// </summary>
		internal static int NavigateProcess(byte[] data, int start, byte[] pattern)
		{
			int index = 0;
			byte[] table = new byte[0x100];
			index = 0;
			while (index < pattern.Length)
			{
				table[pattern[index]] = (byte)(pattern.Length - index - 1);
				index++;
			}
			index = start;
			while (index <= data.Length - pattern.Length)
			{
				int distance = pattern.Length - 1;
				while (distance >= 0 && pattern[distance] == data[index + distance])
				{
					distance--;
				}
				if (distance < 0)
				{
					return index;
				}
				index += Math.Max(table[data[index + distance]] - pattern.Length + 1 + distance, 1);
			}
			return -1;
		}
		/// <summary>
		/// True when count bytes match at both offsets; a count of 0 returns true. The caller must
		/// keep both ranges inside their arrays.
		/// </summary>
		internal static bool DisconnectForm(byte[] data, int offset, byte[] other, int otherOffset, int count)
		{
			bool flag = true;
			for (int i = 0; i < count; i++)
			{
				if (data[offset + i] == other[otherOffset + i]) continue;
				flag = false;
				break;
			}
			return flag;
		}
		/// <summary>
		/// PDF whitespace bytes. End of stream (-1) is not among them, which is what stops the skip
		/// loop in DriveDesigner.EditAspect.
		/// </summary>
		internal static bool ResolveServer(int c)
		{
			return c == 0x00 || c == 0x09 ||
					c == 0x0a || c == 0x0c ||
					c == 0x0d || c == 0x20;
		}
		/// <summary>
		/// PDF delimiter bytes; '%' is not in this set, although DriveDesigner.SplitBookmark also
		/// stops on it.
		/// </summary>
		internal static bool EditAspect(int c)
		{
			return c == 0x28 ||
							c == 0x29 ||
							c == 0x3c ||
							c == 0x3e ||
							c == 0x5b ||
							c == 0x5d ||
							c == 0x7b ||
							c == 0x7d ||
							c == 0x2f;
		}
		internal static String DeleteAddin(String text)
		{
			return DeleteAddin(text, false);
		}
		/// <summary>
		/// Escapes text as UTF-8 bytes: delimiters, whitespace, bytes above 0x7F, '#' and '%' go
		/// through the table format string at offset 4, and every other byte is copied as a char.
		/// With withPrefix, the builder starts with the table string at offset 1 and the first byte
		/// of text is not copied.
		/// </summary>
		internal static String DeleteAddin(String text, bool withPrefix)
		{
			StringBuilder builder = new StringBuilder(withPrefix ? ToolbarService.NavigateProcess(1) : "");
			byte[] data = Encoding.UTF8.GetBytes(text);

			for (int i = withPrefix ? 1 : 0; i < data.Length; i++)
			{
				if (EditAspect(data[i]) ||
					ResolveServer(data[i]) ||
					data[i] > 0x7f ||
					data[i] == 0x23 ||
					data[i] == 0x25)
				{
					builder.AppendFormat(CultureInfo.InvariantCulture, ToolbarService.NavigateProcess(4), data[i]);
				}
				else
				{
					builder.Append((Char)data[i]);
				}
			}

			return builder.ToString();
		}
		/// <summary>
		/// Turns each '#' followed by two hex digits into one char of that code, for example
		/// "A#20B" becomes "A B". Other text is copied as it is. Each escape yields a single char
		/// from 0 to 255, so the bytes of a multi-byte UTF-8 sequence are not joined back into one
		/// character.
		/// </summary>
		internal static String BuildPage(String text)
		{
			if (text == null)
			{
				return "";
			}

			StringBuilder builder = new StringBuilder();
			int i = 0;
			while (i < text.Length)
			{
				if (text[i] == '#')
				{
					// i + 2 is the index of the second digit, so it must still be inside the
					// string; a '#' near the end is copied literally.
					if (i + 2 < text.Length)
					{
						if (Int32.TryParse(text.Substring(i + 1, 2),
							NumberStyles.HexNumber,
							CultureInfo.InvariantCulture,
							out int k))
						{
							builder.Append((Char)k);
							i += 3;
							continue;
						}
					}
				}
				builder.Append(text[i]);
				i++;
			}
			return builder.ToString();
		}
		/// <summary>
		/// Fills buffer with value by writing the first 32 bytes directly and then doubling block
		/// copies from the filled front. Each copy reads from range [0, tempSize), which is already
		/// filled because i equals tempSize at every step. For a length of 100: bytes 0–31 are
		/// written, 32 bytes are copied to 32–63, then 36 bytes are copied to 64–99.
		/// </summary>
		internal static void SplitBookmark(byte[] buffer, byte value)
		{
			int tempSize = 32;
			int i = 0;
			int length = Math.Min(tempSize, buffer.Length);
			while (i < length)
			{
				buffer[i++] = value;
			}

			length = buffer.Length;
			while (i < length)
			{
				Buffer.BlockCopy(buffer, 0, buffer, i,
					Math.Min(tempSize, length - i));
				i += tempSize;
				tempSize *= 2;
			}

		}
		/// <summary>
		/// Bytes from the platform cryptographic generator; a length of 0 gives an empty array.
		/// </summary>
		internal static byte[] ReplaceFile(int length)
		{
			byte[] data = new byte[length];
			using (RandomNumberGenerator random = RandomNumberGenerator.Create())
			{
				random.GetBytes(data);
			}
			return data;
		}

		internal static String BatchBuildTreeNode(int length)
		{
			// Unlike ReplaceFile, this uses System.Random. The long seed sum is cast to int,
			// keeping its low 32 bits.
			Random random = new Random((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount));
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < length; i++)
			{
				builder.Append(StoreOptions.alphabet[random.Next(0x3e)]);
			}
			return builder.ToString();
		}
		/// <summary>
		/// Drops the first character (such as a name's leading '/') and parses the rest as a member
		/// of enum T. The default is returned when text has one character or fewer, or when no
		/// member matches. Enum.IsDefined is case-sensitive, so only exact member names pass, even
		/// though Parse ignores case. A T that is not an enum makes IsDefined throw.
		/// </summary>
		internal static T UpdateOptions<T>(String text, T defaultValue)
		{
			T result = defaultValue;
			if (text.Length > 1)
			{
				text = text.Substring(1);
				if (Enum.IsDefined(typeof(T), text))
				{
					result = (T)Enum.Parse(typeof(T), text, true);
				}
			}
			return result;
		}
	}
}
namespace MivaFen.Render.Xamarin.iOS
{
	internal class DriveDesigner
	{
		/// <summary>
		/// Read one byte at a time. Lookahead is undone with Seek(-1), so the stream must support
		/// seeking backward.
		/// </summary>
		private PdfStream stream;
		internal DriveDesigner(PdfStream stream)
		{
			this.stream=stream;
		}
		/// <summary>
		/// Drops the byte when the buffer is full; escape branches can write up to three bytes
		/// while the caller checked room for only one.
		/// </summary>
		private static void AppendByte(byte[] buffer, ref int index, byte value)
		{
			if (index < buffer.Length)
			{
				buffer[index++] = value;
			}
		}
		internal static bool NavigateProcess(int c)
		{
			return (c >= 0x30 && c <= 0x39) ||
				(c >= 0x41 && c <= 0x46) ||
				(c >= 0x61 && c <= 0x66);
		}
		/// <summary>
		/// Hex digit value, for example 'c' (0x63) gives 12. Any other byte gives 0, so callers
		/// first check with NavigateProcess or a case list.
		/// </summary>
		internal static int DisconnectForm(int c)
		{
			if (c >= 0x30 && c <= 0x39)
			{
				return c - 0x30;
			}
			if (c >= 0x41 && c <= 0x46)
			{
				return (c - 0x41) + 10;
			}
			if (c >= 0x61 && c <= 0x66)
			{
				return (c - 0x61) + 10;
			}
			return 0;
		}
		/// <summary>
		/// Matches the whole token against the PDF keywords R, true, trailer, false, null, obj,
		/// endobj, stream, endstream, xref and startxref. The exact length must match, so "objx" is
		/// not "obj". Any other token, and a length of 0, gives childNames.
		/// </summary>
		internal static EmulatorCollection ResolveServer(byte[] data, int length)
		{
			if (length > 0)
			{
				switch (data[0])
				{
					case 0x52: //R
						if (length == 1 && data[0] == 0x52)
						{
							return EmulatorCollection.childId;
						}
						break;
					case 0x74: //t
						if (length == 4 &&
							data[0] == 0x74 &&
							data[1] == 0x72 &&
							data[2] == 0x75 &&
							data[3] == 0x65)
						{
							return EmulatorCollection.sessionLength;
						}
						if (length == 7 &&
							data[0] == 0x74 &&
							data[1] == 0x72 &&
							data[2] == 0x61 &&
							data[3] == 0x69 &&
							data[4] == 0x6c &&
							data[5] == 0x65 &&
							data[6] == 0x72)
						{
							return EmulatorCollection.syncObjectSet;
						}
						break;
					case 0x66: //f
						if (length == 5 &&
							data[0] == 0x66 &&
							data[1] == 0x61 &&
							data[2] == 0x6c &&
							data[3] == 0x73 &&
							data[4] == 0x65)
						{
							return EmulatorCollection.containerSet;
						}
						break;
					case 0x6e: //n
						if (length == 4 &&
							data[0] == 0x6e &&
							data[1] == 0x75 &&
							data[2] == 0x6c &&
							data[3] == 0x6c)
						{
							return EmulatorCollection.parentCancel;
						}
						break;
					case 0x6f: //o
						if (length == 3 &&
							data[0] == 0x6f &&
							data[1] == 0x62 &&
							data[2] == 0x6a)
						{
							return EmulatorCollection.userDataHeader;
						}
						break;
					case 0x65: // e
						if (length == 6 &&
							data[0] == 0x65 &&
							data[1] == 0x6e &&
							data[2] == 0x64 &&
							data[3] == 0x6f &&
							data[4] == 0x62 &&
							data[5] == 0x6a)
						{
							return EmulatorCollection.valuesEnabled;
						}
						if (length == 9 &&
							data[0] == 0x65 &&
							data[1] == 0x6e &&
							data[2] == 0x64 &&
							data[3] == 0x73 &&
							data[4] == 0x74 &&
							data[5] == 0x72 &&
							data[6] == 0x65 &&
							data[7] == 0x61 &&
							data[8] == 0x6d)
						{
							return EmulatorCollection.filterAvailable;
						}
						break;
					case 0x73: //s
						if (length == 6 &&
							data[0] == 0x73 &&
							data[1] == 0x74 &&
							data[2] == 0x72 &&
							data[3] == 0x65 &&
							data[4] == 0x61 &&
							data[5] == 0x6d)
						{
							return EmulatorCollection.parentAddress;
						}
						if (length == 9 &&
							data[0] == 0x73 &&
							data[1] == 0x74 &&
							data[2] == 0x61 &&
							data[3] == 0x72 &&
							data[4] == 0x74 &&
							data[5] == 0x78 &&
							data[6] == 0x72 &&
							data[7] == 0x65 &&
							data[8] == 0x66)
						{
							return EmulatorCollection.parentSession;
						}
						break;

					case 0x78: //x
						if (length == 4 &&
							data[0] == 0x78 &&
							data[1] == 0x72 &&
							data[2] == 0x65 &&
							data[3] == 0x66)
						{
							return EmulatorCollection.valuesList;
						}
						break;

				}
			}
			return EmulatorCollection.childNames;

		}
		/// <summary>
		/// Called after one whitespace byte has already been read. It consumes the rest, then steps
		/// back so the next read sees the first non-whitespace byte. At end of stream there is
		/// nothing to step back over.
		/// </summary>
		internal void EditAspect()
		{
			int currentChar;
			do
			{
				currentChar = this.stream.ReadByte();
			} while (StoreOptions.ResolveServer(currentChar));

			if (currentChar != -1)
			{
				this.stream.Seek(-1, SeekOrigin.Current);
			}
		}
		/// <summary>
		/// Ends after an LF or a CR. After CRLF the LF stays unread and UpdateOptions then skips it
		/// as whitespace.
		/// </summary>
		internal void DeleteAddin()
		{
			int currentChar;
			//skip comment text
			do
			{
				currentChar = this.stream.ReadByte();
				if (currentChar == 0x0A)
				{
					break;
				}

			} while (currentChar != 0x0D && currentChar != -1);
		}
		/// <summary>
		/// Reads a number into buffer and returns its length. The kind stays nodeInitialized until
		/// a '.' switches it to nextData. "-12.5 " gives "-12.5", length 5, kind nextData, with the
		/// space left unread. If the first byte cannot start a number, it is stepped back over and
		/// 0 is returned. The buffer needs room for at least one byte.
		/// </summary>
		internal int BuildPage(byte[] buffer, out EmulatorCollection tokenType)
		{
			int index = 0;
			tokenType = EmulatorCollection.nodeInitialized;
			bool hasDecimal = false;
			bool isNumber = false;
			int currentChar = this.stream.ReadByte();

			if (currentChar != -1)
			{
				switch (currentChar)
				{
					case 0x2e:
						buffer[index++] = (byte)currentChar;
						tokenType = EmulatorCollection.nextData;
						hasDecimal = true;
						break;
					case 0x2b:
					case 0x2d:
					case 0x30:
					case 0x31:
					case 0x32:
					case 0x33:
					case 0x34:
					case 0x35:
					case 0x36:
					case 0x37:
					case 0x38:
					case 0x39:
						buffer[index++] = (byte)currentChar;
						isNumber = true;
						break;
					default:
						{
							this.stream.Seek(-1, SeekOrigin.Current);
						}
						break;
				}
			}

			//read number in front of decimal 
			if (isNumber)
			{
				bool done = false;
				while (index < buffer.Length)
				{
					currentChar = this.stream.ReadByte();
					if (currentChar != -1)
					{
						switch (currentChar)
						{
							case 0x2e:
								buffer[index++] = (byte)currentChar;
								tokenType = EmulatorCollection.nextData;
								hasDecimal = true;
								done = true;
								break;
							// Signs are accepted anywhere in the integer part, not only first.
							case 0x2b:
							case 0x2d:
								buffer[index++] = (byte)currentChar;
								break;
							case 0x30:
							case 0x31:
							case 0x32:
							case 0x33:
							case 0x34:
							case 0x35:
							case 0x36:
							case 0x37:
							case 0x38:
							case 0x39:
								buffer[index++] = (byte)currentChar;
								break;
							default:
								this.stream.Seek(-1, SeekOrigin.Current);
								done = true;
								break;

						}
					}
					else
					{
						done = true;
					}
					if (done)
					{
						break;
					}
				}
			}

			//read numbers after decimal
			if (hasDecimal)
			{
				bool done = false;
				while (index < buffer.Length)
				{
					currentChar = this.stream.ReadByte();
					if (currentChar != -1)
					{
						switch (currentChar)
						{
							// In the fractional part a '-' is consumed but not stored.
							case 0x2d:
								break;
							case 0x30:
							case 0x31:
							case 0x32:
							case 0x33:
							case 0x34:
							case 0x35:
							case 0x36:
							case 0x37:
							case 0x38:
							case 0x39:
								buffer[index++] = (byte)currentChar;
								break;
							default:
								this.stream.Seek(-1, SeekOrigin.Current);
								done = true;
								break;
						}
					}
					else
					{
						done = true;
					}

					if (done)
					{
						break;
					}
				}
			}

			return index;
		}
		/// <summary>
		/// Reads a name's body after its '/' until whitespace, a delimiter or '%', each of which is
		/// stepped back over, or until end of stream or a full buffer. Each "#xx" becomes one byte,
		/// for example "A#20B" gives 'A', 0x20, 'B'.
		/// </summary>
		internal int SplitBookmark(byte[] buffer)
		{
			int index = 0;
			int currentChar;
			bool done = false;

			while (index < buffer.Length)
			{
				currentChar = this.stream.ReadByte();
				switch (currentChar)
				{
					case -1:
						done = true;
						break;
					case 0x00:
					case 0x0A:
					case 0x09:
					case 0x0C:
					case 0x0D:
					case 0x20:
					case 0x25:
					case 0x28:
					case 0x29:
					case 0x2f:
					case 0x3c:
					case 0x3e:
					case 0x5b:
					case 0x5d:
					case 0x7b:
					case 0x7d:
						//unget the stream
						this.stream.Seek(-1, SeekOrigin.Current);
						done = true;
						break;
					case 0x23:
						{
							bool firstChar = true;
							int codeX = -1;
							int codeY = -1;
							currentChar = this.stream.ReadByte();
							switch (currentChar)
							{
								case -1:
									//end of stream
									AppendByte(buffer, ref index, 0x23);
									AppendByte(buffer, ref index, (byte)currentChar);
									done = true;
									break;
								case 0x30:
								case 0x31:
								case 0x32:
								case 0x33:
								case 0x34:
								case 0x35:
								case 0x36:
								case 0x37:
								case 0x38:
								case 0x39:
									// High nibble; 739 adds the low one, so "#4A" gives 0x40 + 10
									// = 0x4A.
									codeX = (currentChar - 0x30) * 16;
									break;
								case 0x61:
								case 0x62:
								case 0x63:
								case 0x64:
								case 0x65:
								case 0x66:
									codeX = (currentChar - 0x61 + 10) * 16;
									break;
								case 0x41:
								case 0x42:
								case 0x43:
								case 0x44:
								case 0x45:
								case 0x46:
									codeX = (currentChar - 0x41 + 10) * 16;
									break;
								// A '#' followed by a non-hex byte is kept literally as those two
								// bytes.
								default:
									AppendByte(buffer, ref index, 0x23);
									AppendByte(buffer, ref index, (byte)currentChar);
									firstChar = false;
									break;
							}

							if (!done)
							{
								if (firstChar)
								{
									int secondChar = this.stream.ReadByte();
									switch (secondChar)
									{
										case -1:
											//end of stream
											AppendByte(buffer, ref index, 0x23);
											AppendByte(buffer, ref index, (byte)currentChar);
											done = true;
											break;
										case 0x30:
										case 0x31:
										case 0x32:
										case 0x33:
										case 0x34:
										case 0x35:
										case 0x36:
										case 0x37:
										case 0x38:
										case 0x39:
											codeY = secondChar - 0x30;
											break;
										case 0x61:
										case 0x62:
										case 0x63:
										case 0x64:
										case 0x65:
										case 0x66:
											codeY = (secondChar - 0x61 + 10);
											break;
										case 0x41:
										case 0x42:
										case 0x43:
										case 0x44:
										case 0x45:
										case 0x46:
											codeY = (secondChar - 0x41 + 10);
											break;
										// A second byte that is not hex keeps all three bytes
										// literally.
										default:
											AppendByte(buffer, ref index, 0x23);
											AppendByte(buffer, ref index, (byte)currentChar);
											AppendByte(buffer, ref index, (byte)secondChar);
											break;
									}
								}
								if (!done)
								{

									// write the decoded byte only when both digits are valid hex codes
									if (codeX != -1 && codeY != -1)
									{
										AppendByte(buffer, ref index, (byte)(codeX + codeY));
									}
								}
							}
						}
						break;
					default:
						buffer[index++] = (byte)currentChar;
						break;
				}

				if (done)
				{
					break;
				}
			}

			return index;
		}
		/// <summary>
		/// Reads a literal string after its opening '(' and returns the number of bytes stored.
		/// parenCounter starts at 1 and tracks nested balanced parentheses, which are kept.
		/// "a(b)c)" stores 5 bytes and stops at the final ')'. Setting index to buffer.Length is
		/// how each case leaves the loop while end keeps the true count.
		/// </summary>
		internal int ReplaceFile(byte[] buffer)
		{
			int index = 0;
			int end = buffer.Length;
			int parenCounter = 1;
			int octalValue = 0;
			int currentChar = 0;

			while (index < buffer.Length)
			{
				currentChar = this.stream.ReadByte();
				switch (currentChar)
				{
					case -1:
						end = index;
						index = buffer.Length;
						break;
					case 0x29: //)
						parenCounter--;
						if (parenCounter == 0)
						{
							end = index;
							index = buffer.Length;
						}
						else
						{
							buffer[index++] = (byte)currentChar;
						}
						break;
					case 0x28:
						parenCounter++;
						buffer[index++] = (byte)currentChar;
						break;
					case 0x5c:
						// \n, \r, \t, \b and \f become control bytes, and \(, \) and \\ become the
						// byte itself. For any other escaped byte the backslash is dropped and the
						// byte kept, so "\q" gives 'q'.
						currentChar = this.stream.ReadByte();

						switch (currentChar)
						{
							case -1:
								end = index;
								index = buffer.Length;
								break;
							case 0x0A:
								break;
							case 0x28:
								buffer[index++] = 0x28;
								break;
							case 0x29:
								buffer[index++] = 0x29;
								break;
							case 0x5c:
								buffer[index++] = 0x5c;
								break;
							case 0x6e:
								buffer[index++] = 0x0A;
								break;
							case 0x72:
								buffer[index++] = 0x0D;
								break;
							case 0x74:
								buffer[index++] = 0x09;
								break;
							case 0x62:
								buffer[index++] = 0x08;
								break;
							case 0x66:
								buffer[index++] = 0x0c;
								break;
							case 0x30:
							case 0x31:
							case 0x32:
							case 0x33:
							case 0x34:
							case 0x35:
							case 0x36:
							case 0x37:
							case 0x38:
							case 0x39:
								// Up to three digit bytes are combined in base 8, and lookahead
								// that is not a digit is stepped back over. "\101" gives 65, and
								// the byte cast keeps only the low 8 bits.
								octalValue = currentChar - 0x30;

								currentChar = this.stream.ReadByte();
								if (currentChar >= 0x30 && currentChar <= 0x39)
								{
									octalValue = (octalValue * 8) + (currentChar - 0x30);

									currentChar = this.stream.ReadByte();
									if (currentChar >= 0x30 && currentChar <= 0x39)
									{
										octalValue = (octalValue * 8) + (currentChar - 0x30);
									}
									else if (currentChar != -1)
									{
										this.stream.Seek(-1, SeekOrigin.Current);
									}
								}
								else if (currentChar != -1)
								{
									this.stream.Seek(-1, SeekOrigin.Current);
								}

								buffer[index++] = (byte)octalValue;
								break;
							// A backslash before a line end continues the line. CR, LF and CRLF
							// after the backslash all store nothing.
							case 0x0D:
								//have to deal with LF after CR
								currentChar = this.stream.ReadByte();
								if (currentChar != -1 && currentChar != 0x0A)
								{
									this.stream.Seek(-1, SeekOrigin.Current);
								}
								break;
							default:
								buffer[index++] = (byte)currentChar;
								break;
						}
						break;
					default:
						buffer[index++] = (byte)currentChar;
						break;

				}
			}
			// A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
			while (parenCounter > 0 && (currentChar = this.stream.ReadByte()) != -1)
			{
				// The byte after a backslash is consumed, so escaped parentheses do not change the
				// count.
				if (currentChar == 0x5c)
					this.stream.ReadByte();
				else if (currentChar == 0x28)
					parenCounter++;
				else if (currentChar == 0x29)
					parenCounter--;
			}
			return end;
		}
		/// <summary>
		/// Reads a hex string after its '&lt;', pairing hex digits into bytes and ignoring
		/// whitespace and any other byte, until '&gt;' or end. An unpaired last digit is dropped:
		/// "48 656&gt;" stores 0x48 and 0x65 and returns 2.
		/// </summary>
		internal int BatchBuildTreeNode(byte[] buffer)
		{
			int index = 0;
			int end = buffer.Length;
			bool firstChar = false;
			int currentChar = 0;
			int firstValue = 0;

			while (index < buffer.Length)
			{
				currentChar = this.stream.ReadByte();

				switch (currentChar)
				{
					case -1:
						end = index;
						index = buffer.Length;
						break;
					case 0x30:
					case 0x31:
					case 0x32:
					case 0x33:
					case 0x34:
					case 0x35:
					case 0x36:
					case 0x37:
					case 0x38:
					case 0x39:
					case 0x41:
					case 0x42:
					case 0x43:
					case 0x44:
					case 0x45:
					case 0x46:
					case 0x61:
					case 0x62:
					case 0x63:
					case 0x64:
					case 0x65:
					case 0x66:
						if (firstChar)
						{
							buffer[index] = (byte)((firstValue * 16) + DisconnectForm(currentChar));
							index++;
						}
						else
						{
							firstValue = DisconnectForm(currentChar);
						}
						firstChar = !firstChar;
						break;
					case 0x00:
					case 0x09:
					case 0x0a:
					case 0x0c:
					case 0x0d:
					case 0x20:
						break;
					case 0x3e:
						end = index;
						index = buffer.Length;
						break;
					default:
						break;
				}
			}
			// A full buffer leaves the rest of the string, up to '>', unread: skip it.
			while (end == buffer.Length && currentChar != -1 && currentChar != 0x3e)
				currentChar = this.stream.ReadByte();
			return end;
		}
		/// <summary>
		/// Reads the next token into buffer, returns its byte count and sets its kind. Whitespace
		/// and '%' comments loop back for another byte. Literal and hex strings both report
		/// firstGenerator with decoded bytes. '&lt;&lt;', '&gt;&gt;', '[', ']', '{' and '}' store
		/// nothing and return 0. A ')' or single '&gt;' ends the loop with rootNames and -1. The
		/// loop continues while done is true.
		/// </summary>
		internal int UpdateOptions(byte[] buffer, out EmulatorCollection tokenType)
		{
			int index = 0;
			int currentChar = 0;
			bool done = true;

			while (done)
			{
				currentChar = this.stream.ReadByte();

				switch (currentChar)
				{
					case -1: //end of stream
						tokenType = EmulatorCollection.logID;
						return index;
					case 0x00:
					case 0x09:
					case 0x0A:
					case 0x0C:
					case 0x0D:
					case 0x20:
						EditAspect();
						break;
					case 0x25:
						DeleteAddin();
						break;
					case 0x2F:
						index = SplitBookmark(buffer);
						tokenType = EmulatorCollection.nodeDisposed;
						return index;
					case 0x28:
						index = ReplaceFile(buffer);
						tokenType = EmulatorCollection.firstGenerator;
						return index;
					case 0x29:
						tokenType = EmulatorCollection.rootNames;
						done = false;
						break;
					case 0x3c:
						currentChar = this.stream.ReadByte();
						if (currentChar == 0x3c)
						{
							tokenType = EmulatorCollection.lineHandle;
						}
						else
						{
							this.stream.Seek(-1, SeekOrigin.Current);
							index = BatchBuildTreeNode(buffer);
							tokenType = EmulatorCollection.firstGenerator;
						}
						return index;
					case 0x3e:
						currentChar = this.stream.ReadByte();
						if (currentChar == 0x3e)
						{
							tokenType = EmulatorCollection.userDataInstance;
							return index;
						}
						tokenType = EmulatorCollection.rootNames;
						done = false;
						break;
					case 0x5b:
						tokenType = EmulatorCollection.currentCancel;
						return index;
					case 0x5d:
						tokenType = EmulatorCollection.generatorID;
						return index;
					case 0x7b:
						tokenType = EmulatorCollection.nodeID;
						return index;
					case 0x7d:
						tokenType = EmulatorCollection.reason;
						return index;
					case 0x2B:
					case 0x2D:
					case 0x2E:
					case 0x30:
					case 0x31:
					case 0x32:
					case 0x33:
					case 0x34:
					case 0x35:
					case 0x36:
					case 0x37:
					case 0x38:
					case 0x39:
						// Steps back so BuildPage sees the sign, dot or digit itself.
						this.stream.Seek(-1, SeekOrigin.Current);
						index = BuildPage(buffer, out tokenType);
						return index;
					default:
						// Steps back so SplitBookmark reads the bare keyword from its first byte,
						// and ResolveServer then classifies it.
						this.stream.Seek(-1, SeekOrigin.Current);
						index = SplitBookmark(buffer);
						tokenType = ResolveServer(buffer, index);
						return index;
				}

			}
			tokenType = EmulatorCollection.rootNames;
			return -1;
		}
	}
}
