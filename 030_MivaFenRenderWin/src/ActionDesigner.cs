/*
 * Splits a PdfStream into tokens by reading it one byte at a time. EditConfig is the entry point:
 * it skips whitespace runs through SortDrive and comment lines through ListBitmap. It then picks a
 * reader from the token's first byte: Join for names and bare words, ListMethod for parenthesized
 * strings, PublishAssembly for angle-bracket hex strings and AttachLine for numbers. Each reader
 * fills the caller's buffer and returns a byte count, while EditConfig reports the token kind as
 * an OptionsHelper value, with bare words classified by ExitDialog. The only shared state is the
 * stream position, and a reader that reads one byte too far unreads it with Seek(-1, Current), so
 * the stream must support seeking back.
 */
using MivaFen.Core;
using System.IO;

namespace MivaFen.Render.Win
{
	internal class ActionDesigner
	{
		/// <summary>
		/// Every method reads from this stream and leaves its position just past the token it
		/// consumed.
		/// </summary>
		private PdfStream stream;

		internal ActionDesigner(PdfStream stream)
		{
			this.stream = stream;
		}

		/// <summary>
		/// Returns true only for ASCII hex digit characters: 0-9, A-F and a-f.
		/// </summary>
		internal static bool FindBitmap(int value)
		{
			if (value >= 48 && value <= 57)
			{
				return true;
			}
			if (value >= 65 && value <= 70)
			{
				return true;
			}
			if (value >= 97 && value <= 102)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Converts one ASCII hex digit to its value 0-15; for example 'c' (99) gives 99 - 97 + 10
		/// = 12. Any other byte gives 0, so callers test it with FindBitmap first.
		/// </summary>
		internal static int ConnectConnection(int value)
		{
			if (value >= 48 && value <= 57)
			{
				return value - 48;
			}
			if (value >= 65 && value <= 70)
			{
				return value - 65 + 10;
			}
			if (value >= 97 && value <= 102)
			{
				return value - 97 + 10;
			}
			return 0;
		}

		/// <summary>
		/// Classifies a bare word by switching on its first byte and then comparing the exact
		/// length and every byte against a small set of fixed keywords. Only the first length bytes
		/// are examined, so the buffer may be larger than the word. An empty or unmatched word
		/// gives OptionsHelper.idCollection.
		/// </summary>
		internal static OptionsHelper ExitDialog(byte[] buffer, int length)
		{
			if (length > 0)
			{
				int first = buffer[0];
				switch (first)
				{
				case 82:
					if (length == 1 && buffer[0] == 82)
					{
						return OptionsHelper.childCancel;
					}
					break;
				case 116:
					if (length == 4 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 117 && buffer[3] == 101)
					{
						return OptionsHelper.wrapperDisposed;
					}
					if (length == 7 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 97 && buffer[3] == 105 && buffer[4] == 108 && buffer[5] == 101 && buffer[6] == 114)
					{
						return OptionsHelper.filterLength;
					}
					break;
				case 102:
					if (length == 5 && buffer[0] == 102 && buffer[1] == 97 && buffer[2] == 108 && buffer[3] == 115 && buffer[4] == 101)
					{
						return OptionsHelper.childCategory;
					}
					break;
				case 110:
					if (length == 4 && buffer[0] == 110 && buffer[1] == 117 && buffer[2] == 108 && buffer[3] == 108)
					{
						return OptionsHelper.activePropStore;
					}
					break;
				case 111:
					if (length == 3 && buffer[0] == 111 && buffer[1] == 98 && buffer[2] == 106)
					{
						return OptionsHelper.managerCache;
					}
					break;
				case 101:
					if (length == 6 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 111 && buffer[4] == 98 && buffer[5] == 106)
					{
						return OptionsHelper.userDataCache;
					}
					if (length == 9 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 115 && buffer[4] == 116 && buffer[5] == 114 && buffer[6] == 101 && buffer[7] == 97 && buffer[8] == 109)
					{
						return OptionsHelper.logAvailable;
					}
					break;
				case 115:
					if (length == 6 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 114 && buffer[3] == 101 && buffer[4] == 97 && buffer[5] == 109)
					{
						return OptionsHelper.currentOptions;
					}
					if (length == 9 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 97 && buffer[3] == 114 && buffer[4] == 116 && buffer[5] == 120 && buffer[6] == 114 && buffer[7] == 101 && buffer[8] == 102)
					{
						return OptionsHelper.categoryID;
					}
					break;
				case 120:
					if (length == 4 && buffer[0] == 120 && buffer[1] == 114 && buffer[2] == 101 && buffer[3] == 102)
					{
						return OptionsHelper.valuesID;
					}
					break;
				}
			}
			return OptionsHelper.idCollection;
		}

		/// <summary>
		/// Consumes bytes while ToolboxDictionary.ExitDialog accepts them. It then steps back one
		/// byte so the first rejected byte is read next; at end of stream nothing was read, so
		/// nothing is pushed back.
		/// </summary>
		internal void SortDrive()
		{
			int current;
			do
			{
				current = stream.ReadByte();
			}
			while (ToolboxDictionary.ExitDialog(current));
			if (current != -1)
			{
				stream.Seek(-1L, SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Skips the rest of a line. It stops after consuming LF or CR, or at end of stream. After
		/// a CR LF pair the LF stays unread and is skipped later as whitespace.
		/// </summary>
		internal void ListBitmap()
		{
			int current;
			do
			{
				current = stream.ReadByte();
				if (current == 10)
				{
					break;
				}
			}
			while (current != 13 && current != -1);
		}

		/// <summary>
		/// Reads a number into buffer and returns its byte count. tokenType becomes previousUrl
		/// once a dot is seen and otherwise stays captionLength. If the first byte is not a sign,
		/// digit or dot, it is pushed back and 0 is returned.
		/// </summary>
		internal int AttachLine(byte[] buffer, out OptionsHelper tokenType)
		{
			int length = 0;
			tokenType = OptionsHelper.captionLength;
			bool readFraction = false;
			bool readInteger = false;
			int current = stream.ReadByte();
			if (current != -1)
			{
				switch (current)
				{
				case 46:
					buffer[length++] = (byte)current;
					tokenType = OptionsHelper.previousUrl;
					readFraction = true;
					break;
				case 43:
				case 45:
				case 48:
				case 49:
				case 50:
				case 51:
				case 52:
				case 53:
				case 54:
				case 55:
				case 56:
				case 57:
					buffer[length++] = (byte)current;
					readInteger = true;
					break;
				default:
					stream.Seek(-1L, SeekOrigin.Current);
					break;
				}
			}
			// Integer part: digits and further signs are copied, and a dot switches to the
			// fraction loop. Any other byte is pushed back and ends the number. For example, "12.5
			// " copies "12." here, and the fraction loop adds "5", giving length 4 with type
			// previousUrl.
			if (readInteger)
			{
				bool done = false;
				while (length < buffer.Length)
				{
					current = stream.ReadByte();
					if (current != -1)
					{
						switch (current)
						{
						case 46:
							buffer[length++] = (byte)current;
							tokenType = OptionsHelper.previousUrl;
							readFraction = true;
							done = true;
							break;
						case 43:
						case 45:
							buffer[length++] = (byte)current;
							break;
						case 48:
						case 49:
						case 50:
						case 51:
						case 52:
						case 53:
						case 54:
						case 55:
						case 56:
						case 57:
							buffer[length++] = (byte)current;
							break;
						default:
							stream.Seek(-1L, SeekOrigin.Current);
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
			// Fraction part: only digits are stored, and a minus sign is consumed without being
			// stored. Any other byte is pushed back. Both loops also stop when buffer is full.
			if (readFraction)
			{
				bool done = false;
				while (length < buffer.Length)
				{
					current = stream.ReadByte();
					if (current != -1)
					{
						if (current != 45)
						{
							if (current >= 48 && current <= 57)
							{
								buffer[length++] = (byte)current;
							}
							else
							{
								stream.Seek(-1L, SeekOrigin.Current);
								done = true;
							}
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
			return length;
		}

		/// <summary>
		/// Reads a name or bare word up to the next whitespace or delimiter byte, which is pushed
		/// back so EditConfig sees it next. Reading stops at end of stream or when buffer is full.
		/// </summary>
		internal int Join(byte[] buffer)
		{
			int length = 0;
			bool done = false;
			while (length < buffer.Length)
			{
				int current = stream.ReadByte();
				switch (current)
				{
				case -1:
					done = true;
					break;
				case 0:
				case 9:
				case 10:
				case 12:
				case 13:
				case 32:
				case 37:
				case 40:
				case 41:
				case 47:
				case 60:
				case 62:
				case 91:
				case 93:
				case 123:
				case 125:
					stream.Seek(-1L, SeekOrigin.Current);
					done = true;
					break;
				// A '#' followed by two hex digits becomes a single byte; for example "#41" gives
				// (4 << 4) + 1 = 65. If a following byte is not a hex digit, the '#' and the raw
				// bytes read so far are copied instead.
				case 35:
				{
					bool readSecond = true;
					int high = -1;
					int low = -1;
					int first = stream.ReadByte();
					if (first == -1)
					{
						buffer[length++] = 35;
						buffer[length++] = (byte)first;
						done = true;
					}
					else if (FindBitmap(first))
					{
						high = ConnectConnection(first) << 4;
					}
					else
					{
						buffer[length++] = 35;
						buffer[length++] = (byte)first;
						readSecond = false;
					}
					if (!done && readSecond)
					{
						int second = stream.ReadByte();
						if (second == -1)
						{
							buffer[length++] = 35;
							buffer[length++] = (byte)first;
							done = true;
						}
						else if (FindBitmap(second))
						{
							low = ConnectConnection(second);
						}
						else
						{
							buffer[length++] = 35;
							buffer[length++] = (byte)first;
							buffer[length++] = (byte)second;
						}
					}
					if (!done && high != -1 && low != -1)
					{
						buffer[length++] = (byte)(high + low);
					}
					break;
				}
				default:
					buffer[length++] = (byte)current;
					break;
				}
				if (done)
				{
					break;
				}
			}
			return length;
		}

		/// <summary>
		/// Reads the body of a literal string whose opening parenthesis has already been consumed.
		/// depth starts at 1 and counts unescaped nested parentheses, which are stored. The
		/// parenthesis that brings depth to 0 ends the string and is not stored. Setting length to
		/// buffer.Length is how the loop exits once result holds the count.
		/// </summary>
		internal int ListMethod(byte[] buffer)
		{
			int length = 0;
			int result = 0;
			int depth = 1;
			int value = 0;
			int current = 0;
			while (length < buffer.Length)
			{
				current = stream.ReadByte();
				switch (current)
				{
				case -1:
					result = length;
					length = buffer.Length;
					break;
				case 40:
					depth++;
					buffer[length++] = (byte)current;
					break;
				case 41:
					depth--;
					if (depth == 0)
					{
						result = length;
						length = buffer.Length;
					}
					else
					{
						buffer[length++] = (byte)current;
					}
					break;
				// Handles backslash escapes. An escaped LF, CR or CR LF is dropped. n, r, t, b and
				// f map to control bytes. Escaped parentheses and backslashes are stored without
				// changing depth. Any other escaped byte is stored as is.
				case 92:
					current = stream.ReadByte();
					switch (current)
					{
					case -1:
						result = length;
						length = buffer.Length;
						break;
					case 10:
						break;
					case 13:
						current = stream.ReadByte();
						if (current != 10 && current != -1)
						{
							stream.Seek(-1L, SeekOrigin.Current);
						}
						break;
					case 40:
						buffer[length++] = 40;
						break;
					case 41:
						buffer[length++] = 41;
						break;
					case 92:
						buffer[length++] = 92;
						break;
					// Octal escape of up to three digits; for example "\101" gives (1 * 8 + 0) * 8
					// + 1 = 65. A shorter run ends at the first non-digit, which is pushed back.
					case 48:
					case 49:
					case 50:
					case 51:
					case 52:
					case 53:
					case 54:
					case 55:
					case 56:
					case 57:
						value = current - 48;
						current = stream.ReadByte();
						if (current >= 48 && current <= 57)
						{
							value = value * 8 + (current - 48);
							current = stream.ReadByte();
							if (current >= 48 && current <= 57)
							{
								value = value * 8 + (current - 48);
							}
							else if (current != -1)
							{
								stream.Seek(-1L, SeekOrigin.Current);
							}
						}
						else if (current != -1)
						{
							stream.Seek(-1L, SeekOrigin.Current);
						}
						buffer[length++] = (byte)value;
						break;
					case 110:
						buffer[length++] = 10;
						break;
					case 114:
						buffer[length++] = 13;
						break;
					case 116:
						buffer[length++] = 9;
						break;
					case 98:
						buffer[length++] = 8;
						break;
					case 102:
						buffer[length++] = 12;
						break;
					default:
						buffer[length++] = (byte)current;
						break;
					}
					break;
				default:
					buffer[length++] = (byte)current;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Reads a hex string body after '&lt;', up to '&gt;' or end of stream. It pairs digit
		/// characters into bytes and ignores every other byte, so "4 1&gt;" yields 0x41 = 65.
		/// haveHigh flips on each digit: the first digit of a pair is kept in high until its
		/// partner arrives.
		/// </summary>
		internal int PublishAssembly(byte[] buffer)
		{
			int length = 0;
			int result = 0;
			bool haveHigh = false;
			int high = 0;
			while (length < buffer.Length)
			{
				int current = stream.ReadByte();
				switch (current)
				{
				case -1:
				case 62:
					result = length;
					length = buffer.Length;
					break;
				case 48:
				case 49:
				case 50:
				case 51:
				case 52:
				case 53:
				case 54:
				case 55:
				case 56:
				case 57:
				case 65:
				case 66:
				case 67:
				case 68:
				case 69:
				case 70:
				case 97:
				case 98:
				case 99:
				case 100:
				case 101:
				case 102:
					if (haveHigh)
					{
						buffer[length] = (byte)(high * 16 + ConnectConnection(current));
						length++;
					}
					else
					{
						high = ConnectConnection(current);
					}
					haveHigh = !haveHigh;
					break;
				default:
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Main tokenizer. Structural tokens set only tokenType and return 0 bytes. String, name
		/// and number tokens return the helper's byte count. End of stream gives lockID.
		/// </summary>
		internal int EditConfig(byte[] buffer, out OptionsHelper tokenType)
		{
			int result = 0;
			int current = 0;
			bool reading = true;
			while (reading)
			{
				current = stream.ReadByte();
				switch (current)
				{
				case -1:
					tokenType = OptionsHelper.lockID;
					return result;
				case 0:
				case 9:
				case 10:
				case 12:
				case 13:
				case 32:
					// The first whitespace byte has already been read, so SortDrive only skips the
					// remainder before the loop reads again.
					SortDrive();
					continue;
				case 37:
					ListBitmap();
					continue;
				case 47:
					result = Join(buffer);
					tokenType = OptionsHelper.categoryHandle;
					return result;
				case 40:
					result = ListMethod(buffer);
					tokenType = OptionsHelper.fontEnabled;
					return result;
				case 41:
					tokenType = OptionsHelper.messageSet;
					reading = false;
					continue;
				// "<<" gives cancelAvailable with no bytes. A single '<' starts a hex string, and
				// the peeked byte is pushed back so PublishAssembly reads it as data.
				case 60:
					current = stream.ReadByte();
					if (current == 60)
					{
						tokenType = OptionsHelper.cancelAvailable;
					}
					else
					{
						stream.Seek(-1L, SeekOrigin.Current);
						result = PublishAssembly(buffer);
						tokenType = OptionsHelper.fontEnabled;
					}
					return result;
				// ">>" gives namesList. A lone '>', like ')', sets messageSet and leaves the loop
				// so the method returns -1.
				case 62:
					current = stream.ReadByte();
					if (current == 62)
					{
						tokenType = OptionsHelper.namesList;
						return result;
					}
					tokenType = OptionsHelper.messageSet;
					reading = false;
					continue;
				case 91:
					tokenType = OptionsHelper.currentQuery;
					return result;
				case 93:
					tokenType = OptionsHelper.nextId;
					return result;
				case 123:
					tokenType = OptionsHelper.messageID;
					return result;
				case 125:
					tokenType = OptionsHelper.dataCount;
					return result;
				// A sign, dot or digit is pushed back so AttachLine reads it as the first byte of
				// the number.
				case 43:
				case 45:
				case 46:
				case 48:
				case 49:
				case 50:
				case 51:
				case 52:
				case 53:
				case 54:
				case 55:
				case 56:
				case 57:
					stream.Seek(-1L, SeekOrigin.Current);
					result = AttachLine(buffer, out tokenType);
					return result;
				// Any other byte starts a bare word. It is pushed back, read with Join and
				// classified by ExitDialog from the bytes collected.
				default:
					stream.Seek(-1L, SeekOrigin.Current);
					result = Join(buffer);
					tokenType = ExitDialog(buffer, result);
					return result;
				}
			}
			tokenType = OptionsHelper.messageSet;
			return -1;
		}
	}
}
