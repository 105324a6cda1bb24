/*
 * Reads tokens one at a time from a PdfStream into a byte buffer that the caller supplies.
 * SplitAddin is the entry point: it skips whitespace and %-comments, then picks a token kind from
 * the first byte. It hands strings to SearchGroup, hex strings to HideCommand, slash-names and
 * bare words to RemoveStream, and numbers to RegisterSymbol, then classifies bare words with
 * SortImage. Every scanner shares the one stream position. A scanner that reads one byte too far
 * steps back with Seek(-1), so the next call starts on that delimiter. Each scanner returns how
 * many buffer bytes it filled.
 */
using System.IO;
using MivaFen.Core;

namespace SeldaZo
{
	internal class PaneStream
	{
		/// <summary>
		/// This is the only source that every instance method reads from and seeks in, so the token
		/// order follows the stream position.
		/// </summary>
		private PdfStream stream;

		internal PaneStream(PdfStream stream)
		{
			this.stream = stream;
		}

		/// <summary>
		/// Returns true only for the ASCII hex digits 0-9, A-F and a-f.
		/// </summary>
		internal static bool ShowStub(int value)
		{
			return (value >= '0' && value <= '9') || (value >= 'A' && value <= 'F') || (value >= 'a' && value <= 'f');
		}

		/// <summary>
		/// Gives the value of a hex digit byte and 0 for any other byte. For example, 'c' (99)
		/// gives 99 - 97 + 10 = 12.
		/// </summary>
		internal static int ConnectPath(int value)
		{
			if (value >= '0' && value <= '9')
				return (value - 48);
			if (value >= 'A' && value <= 'F')
				return value - 65 + 10;
			if (value >= 'a' && value <= 'f')
				return value - 97 + 10;
			return 0;
		}

		/// <summary>
		/// Switches on the first byte and then compares length and every byte against a fixed set
		/// of sequences of 1 to 9 bytes. Only the first length bytes are checked, so the buffer may
		/// be longer than the token.
		/// </summary>
		internal static TreeNodeStack SortImage(byte[] buffer, int length)
		{
			if (length > 0)
			{
				switch (buffer[0])
				{
					case 82:
						if (length == 1 && buffer[0] == 82)
							return TreeNodeStack.parentAddress;
						break;
					case 116:
						if (length == 4 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 117 && buffer[3] == 101)
							return TreeNodeStack.syncObjectLength;
						if (length == 7 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 97 && buffer[3] == 105 && buffer[4] == 108 && buffer[5] == 101 && buffer[6] == 114)
							return TreeNodeStack.keywordsHandle;
						break;
					case 102:
						if (length == 5 && buffer[0] == 102 && buffer[1] == 97 && buffer[2] == 108 && buffer[3] == 115 && buffer[4] == 101)
							return TreeNodeStack.childName;
						break;
					case 110:
						if (length == 4 && buffer[0] == 110 && buffer[1] == 117 && buffer[2] == 108 && buffer[3] == 108)
							return TreeNodeStack.syncObjectList;
						break;
					case 111:
						if (length == 3 && buffer[0] == 111 && buffer[1] == 98 && buffer[2] == 106)
							return TreeNodeStack.rootGenerator;
						break;
					case 101:
						if (length == 6 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 111 && buffer[4] == 98 && buffer[5] == 106)
							return TreeNodeStack.nodeInstance;
						if (length == 9 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 115 && buffer[4] == 116 && buffer[5] == 114 && buffer[6] == 101 && buffer[7] == 97 && buffer[8] == 109)
							return TreeNodeStack.reasonAvailable;
						break;
					case 115:
						if (length == 6 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 114 && buffer[3] == 101 && buffer[4] == 97 && buffer[5] == 109)
							return TreeNodeStack.wrapperCount;
						if (length == 9 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 97 && buffer[3] == 114 && buffer[4] == 116 && buffer[5] == 120 && buffer[6] == 114 && buffer[7] == 101 && buffer[8] == 102)
							return TreeNodeStack.namesHeader;
						break;
					case 120:
						if (length == 4 && buffer[0] == 120 && buffer[1] == 114 && buffer[2] == 101 && buffer[3] == 102)
							return TreeNodeStack.versionPosition;
						break;
				}
			}

			// An empty buffer, or any sequence not matched above, falls back to valuesLength.
			return TreeNodeStack.valuesLength;
		}

		/// <summary>
		/// Consumes bytes for as long as LineTable.SortImage accepts them. The loop ends by reading
		/// one byte it does not want.
		/// </summary>
		internal void FindVector()
		{
			int currentByte;

			do
			{
				currentByte = stream.ReadByte();
			} while (LineTable.SortImage(currentByte));

			// Steps back over the byte that was rejected so the next read sees it. At end of
			// stream (-1) nothing was consumed, so there is nothing to undo.
			if (currentByte != -1)
				stream.Seek(-1, SeekOrigin.Current);
		}

		/// <summary>
		/// Consumes the rest of a line and stops after the first LF or CR, or at end of stream. In
		/// a CR LF pair the LF stays unread, and the next whitespace skip consumes it.
		/// </summary>
		internal void OpenAssistant()
		{
			int currentByte;

			do
			{
				currentByte = stream.ReadByte();
				if (currentByte == 10) break;
			} while (currentByte != 13 && currentByte != -1);
		}

		/// <summary>
		/// Reads a number starting at the current position, and reads the first byte itself.
		/// tokenType stays generator for whole numbers and becomes currentManager once a '.' is
		/// seen. If the first byte is not a sign, digit or '.', it is pushed back and 0 is
		/// returned.
		/// </summary>
		internal int RegisterSymbol(byte[] buffer, out TreeNodeStack tokenType)
		{
			int count = 0;
			tokenType = TreeNodeStack.generator;

			bool isDecimal = false;
			bool isInteger = false;

			int currentByte = stream.ReadByte();

			if (currentByte != -1)
			{
				switch (currentByte)
				{
					case '.':
						buffer[count++] = (byte)currentByte;
						tokenType = TreeNodeStack.currentManager;
						isDecimal = true;
						break;
					case '+':
					case '-':
					case '0':
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
						buffer[count++] = (byte)currentByte;
						isInteger = true;
						break;
					default:
						// Puts back the byte that does not start a number, leaving the stream
						// where it was.
						stream.Seek(-1, SeekOrigin.Current);
						break;
				}
			}

			// Integer phase: accepts signs and digits anywhere. A '.' switches to the decimal
			// phase below, and any other byte is pushed back. For example, "-12.5 " fills "-12."
			// here and adds "5" below.
			if (isInteger)
			{
				bool isNumeric = false;

				while (count < buffer.Length)
				{
					currentByte = stream.ReadByte();

					if (currentByte != -1)
					{
						switch (currentByte)
						{
							case '.':
								buffer[count++] = (byte)currentByte;
								tokenType = TreeNodeStack.currentManager;
								isDecimal = true;
								isNumeric = true;
								break;
							case '+':
							case '-':
								buffer[count++] = (byte)currentByte;
								break;
							case '0':
							case '1':
							case '2':
							case '3':
							case '4':
							case '5':
							case '6':
							case '7':
							case '8':
							case '9':
								buffer[count++] = (byte)currentByte;
								break;
							default:
								stream.Seek(-1, SeekOrigin.Current);
								isNumeric = true;
								break;
						}
					}
					else
					{
						isNumeric = true;
					}

					if (isNumeric) break;
				}
			}

			// Decimal phase: from here only digits are kept. It ends on the first other byte,
			// which is pushed back, at end of stream, or when the buffer is full.
			if (isDecimal)
			{
				bool isFinished = false;

				while (count < buffer.Length)
				{
					currentByte = stream.ReadByte();

					if (currentByte != -1)
					{
						switch (currentByte)
						{
							// A '-' after the point is consumed but not stored.
							case '-':
								break;
							case '0':
							case '1':
							case '2':
							case '3':
							case '4':
							case '5':
							case '6':
							case '7':
							case '8':
							case '9':
								buffer[count++] = (byte)currentByte;
								break;
							default:
								stream.Seek(-1, SeekOrigin.Current);
								isFinished = true;
								break;
						}
					}
					else
					{
						isFinished = true;
					}

					if (isFinished) break;
				}
			}

			return count;
		}

		/// <summary>
		/// Reads a name or bare word until whitespace, a delimiter, end of stream or a full buffer.
		/// It is used both after '/' and for words with no prefix.
		/// </summary>
		internal int RemoveStream(byte[] buffer)
		{
			int count = 0;
			bool isFree = false;

			while (count < buffer.Length)
			{
				int currentByte = stream.ReadByte();

				switch (currentByte)
				{
					case -1:
						isFree = true;
						break;
					case 0:
					case 9:
					case 10:
					case 12:
					case 13:
					case 32:
						// Whitespace and delimiters end the token but belong to the next one, so
						// they are pushed back rather than consumed.
						stream.Seek(-1, SeekOrigin.Current);
						isFree = true;
						break;
					case '%':
					case '(':
					case ')':
					case '/':
					case '<':
					case '>':
					case '[':
					case ']':
					case '{':
					case '}':
						stream.Seek(-1, SeekOrigin.Current);
						isFree = true;
						break;
					// '#' plus two hex digits becomes one byte. For example, "#41" gives highHex 4
					// << 4 = 64 and lowHex 1, so byte 65. If the first byte after '#' is not a hex
					// digit, '#' and that byte are copied as they are.
					case '#':
						bool isCorrect = true;
						int highHex = -1;
						int lowHex = -1;

						int firstByte = stream.ReadByte();
						switch (firstByte)
						{
							case -1:
								AppendByte(buffer, ref count, '#');
								AppendByte(buffer, ref count, firstByte);
								isFree = true;
								break;
							case '0':
							case '1':
							case '2':
							case '3':
							case '4':
							case '5':
							case '6':
							case '7':
							case '8':
							case '9':
								highHex = (firstByte - '0') << 4;
								break;
							case 'A':
							case 'B':
							case 'C':
							case 'D':
							case 'E':
							case 'F':
								highHex = (firstByte - 'A' + 10) << 4;
								break;
							case 'a':
							case 'b':
							case 'c':
							case 'd':
							case 'e':
							case 'f':
								highHex = (firstByte - 'a' + 10) << 4;
								break;
							default:
								AppendByte(buffer, ref count, '#');
								AppendByte(buffer, ref count, firstByte);
								isCorrect = false;
								break;
						}

						if (isFree) break;

						if (isCorrect)
						{
							int secondByte = stream.ReadByte();
							switch (secondByte)
							{
								case -1:
									AppendByte(buffer, ref count, '#');
									AppendByte(buffer, ref count, firstByte);
									isFree = true;
									break;
								case '0':
								case '1':
								case '2':
								case '3':
								case '4':
								case '5':
								case '6':
								case '7':
								case '8':
								case '9':
									lowHex = secondByte - '0';
									break;
								case 'A':
								case 'B':
								case 'C':
								case 'D':
								case 'E':
								case 'F':
									lowHex = secondByte - 'A' + 10;
									break;
								case 'a':
								case 'b':
								case 'c':
								case 'd':
								case 'e':
								case 'f':
									lowHex = secondByte - 'a' + 10;
									break;
								default:
									AppendByte(buffer, ref count, '#');
									AppendByte(buffer, ref count, firstByte);
									AppendByte(buffer, ref count, secondByte);
									break;
							}
						}

						// A decoded byte is stored only when both digits were valid. The other
						// paths have already copied their raw bytes.
						if (isFree || highHex == -1 || lowHex == -1) break;

						AppendByte(buffer, ref count, highHex + lowHex);
						break;
					default:
						buffer[count++] = (byte)currentByte;
						break;
				}

				if (isFree) break;
			}

			return count;
		}

		/// <summary>
		/// A bounded write: when the buffer is full the byte is dropped instead of throwing. Only
		/// the '#' paths use it.
		/// </summary>
		private static void AppendByte(byte[] buffer, ref int count, int value)
		{
			if (count < buffer.Length)
				buffer[count++] = (byte)value;
		}

		/// <summary>
		/// Reads a parenthesised string whose opening '(' has already been consumed, which is why
		/// depth starts at 1. The return value is the length at the closing ')' or at end of
		/// stream. If the buffer fills first, it returns buffer.Length and leaves the rest of the
		/// string unread.
		/// </summary>
		internal int SearchGroup(byte[] buffer)
		{
			int count = 0;
			int flags = buffer.Length;
			int parenthesisCount = 1;
			int currentOctal = 0;
			int currentByte = 0;

			while (count < buffer.Length)
			{
				currentByte = stream.ReadByte();

				switch (currentByte)
				{
					case -1:
						// Setting count to buffer.Length only forces the loop to exit, so the real
						// length is kept in flags.
						flags = count;
						count = buffer.Length;
						break;
					case ')':
						parenthesisCount--;
						if (parenthesisCount == 0)
						{
							flags = count;
							count = buffer.Length;
						}
						else
						{
							buffer[count++] = (byte)currentByte;
						}
						break;
					case '\\':
						currentByte = stream.ReadByte();
						switch (currentByte)
						{
							case -1:
								flags = count;
								count = buffer.Length;
								break;
							// A backslash before LF is a line continuation and adds nothing.
							case 10:
								break;
							case 'n':
								buffer[count++] = (byte)'\n';
								break;
							case 'r':
								buffer[count++] = (byte)'\r';
								break;
							case 't':
								buffer[count++] = (byte)'\t';
								break;
							case 'b':
								buffer[count++] = 8;
								break;
							case 'f':
								buffer[count++] = (byte)'\f';
								break;
							case '(':
								buffer[count++] = (byte)'(';
								break;
							case ')':
								buffer[count++] = (byte)')';
								break;
							case '\\':
								buffer[count++] = (byte)'\\';
								break;
							case '0':
							case '1':
							case '2':
							case '3':
							case '4':
							case '5':
							case '6':
							case '7':
							case '8':
							case '9':
								// Takes up to three digits, in base 8. For example, "\101" gives
								// 1, then 1*8+0 = 8, then 8*8+1 = 65. The first non-digit is
								// pushed back.
								currentOctal = currentByte - '0';
								currentByte = stream.ReadByte();
								if (currentByte >= '0' && currentByte <= '9')
								{
									currentOctal = currentOctal * 8 + (currentByte - '0');
									currentByte = stream.ReadByte();
									if (currentByte >= '0' && currentByte <= '9')
									{
										currentOctal = currentOctal * 8 + (currentByte - '0');
									}
									else
									{
										if (currentByte != -1) stream.Seek(-1, SeekOrigin.Current);
									}
								}
								else
								{
									if (currentByte != -1) stream.Seek(-1, SeekOrigin.Current);
								}
								buffer[count++] = (byte)currentOctal;
								break;
							// A backslash before CR, or before CR LF, is also a continuation. A
							// byte after the CR that is not LF is pushed back.
							case 13:
								currentByte = stream.ReadByte();
								if (currentByte != 10 && currentByte != -1) stream.Seek(-1, SeekOrigin.Current);
								break;
							default:
								buffer[count++] = (byte)currentByte;
								break;
						}
						break;
					// An inner '(' is kept and raises the depth, so only the matching ')' ends the
					// string.
					case '(':
						parenthesisCount++;
						buffer[count++] = (byte)currentByte;
						break;
					default:
						buffer[count++] = (byte)currentByte;
						break;
				}
			}

			return flags;
		}

		/// <summary>
		/// Reads hex text after the '&lt;' up to '&gt;', turning each pair of hex digits into one
		/// byte. Whitespace and other bytes are skipped. A last unpaired digit is dropped. For
		/// example, "48 65&gt;" gives bytes 0x48 and 0x65 and returns 2.
		/// </summary>
		internal int HideCommand(byte[] buffer)
		{
			int count = 0;
			int flags = buffer.Length;
			bool isHex = false;
			int currentHex = 0;

			while (count < buffer.Length)
			{
				int currentByte = stream.ReadByte();

				switch (currentByte)
				{
					case -1:
						flags = count;
						count = buffer.Length;
						break;
					case '0':
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
					case 'A':
					case 'B':
					case 'C':
					case 'D':
					case 'E':
					case 'F':
					case 'a':
					case 'b':
					case 'c':
					case 'd':
					case 'e':
					case 'f':
						// isHex marks that a high digit is waiting. The second digit of the pair
						// completes the byte as high * 16 + low.
						if (isHex)
						{
							buffer[count] = (byte)(currentHex * 16 + ConnectPath(currentByte));
							count++;
						}
						else
						{
							currentHex = ConnectPath(currentByte);
						}
						isHex = !isHex;
						break;
					case '\t':
					case '\n':
					case '\f':
					case '\r':
					case ' ':
						break;
					case '>':
						flags = count;
						count = buffer.Length;
						break;
				}
			}

			return flags;
		}

		/// <summary>
		/// Returns the next token's byte count and sets tokenType to its kind. Tokens made of
		/// punctuation only ('[', ']', '{', '}', '&lt;&lt;', '&gt;&gt;') leave the buffer unused
		/// and return 0.
		/// </summary>
		internal int SplitAddin(byte[] buffer, out TreeNodeStack tokenType)
		{
			int charactersRead = 0;
			int readByte = 0;
			bool isError = true;

			while (isError)
			{
				readByte = stream.ReadByte();
				switch (readByte)
				{
					case -1:
						tokenType = TreeNodeStack.caption;
						return charactersRead;
					case 0:
					case 9:
					case 10:
					case 12:
					case 13:
					case 32:
						// The first whitespace byte is already consumed here; FindVector then
						// skips the rest of the run.
						FindVector();
						break;
					case '%':
						OpenAssistant();
						break;
					case '(':
						charactersRead = SearchGroup(buffer);
						tokenType = TreeNodeStack.firstLine;
						return charactersRead;
					// A stray ')' leaves the loop and ends at the -1 return below.
					case ')':
						tokenType = TreeNodeStack.urlList;
						isError = false;
						break;
					case '/':
						charactersRead = RemoveStream(buffer);
						tokenType = TreeNodeStack.optionsHeader;
						return charactersRead;
					case '<':
						// '<<' opens a dictionary-like token. Otherwise the peeked byte is put
						// back so that HideCommand sees the first hex digit.
						readByte = stream.ReadByte();
						if (readByte == '<')
						{
							tokenType = TreeNodeStack.parentWrapper;
						}
						else
						{
							stream.Seek(-1, SeekOrigin.Current);
							charactersRead = HideCommand(buffer);
							tokenType = TreeNodeStack.firstLine;
						}
						return charactersRead;
					case '>':
						readByte = stream.ReadByte();
						if (readByte == '>')
						{
							tokenType = TreeNodeStack.colorList;
							return charactersRead;
						}
						tokenType = TreeNodeStack.urlList;
						isError = false;
						break;
					case '[':
						tokenType = TreeNodeStack.fontHandle;
						return charactersRead;
					case ']':
						tokenType = TreeNodeStack.versionInitialized;
						return charactersRead;
					case '{':
						tokenType = TreeNodeStack.firstMessage;
						return charactersRead;
					case '}':
						tokenType = TreeNodeStack.addressList;
						return charactersRead;
					case '+':
					case '-':
					case '.':
					case '0':
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
						// The first byte is put back so RegisterSymbol can read the sign, digit or
						// point itself.
						stream.Seek(-1, SeekOrigin.Current);
						charactersRead = RegisterSymbol(buffer, out tokenType);
						return charactersRead;
					default:
						// Any other byte starts a bare word, which is read whole and then matched
						// against the known keywords.
						stream.Seek(-1, SeekOrigin.Current);
						charactersRead = RemoveStream(buffer);
						tokenType = SortImage(buffer, charactersRead);
						return charactersRead;
				}
			}

			// Reached only through a stray ')' or a single '>'. The result is -1, with urlList as
			// the kind.
			tokenType = TreeNodeStack.urlList;
			return -1;
		}
	}
}
