/*
 * Splits a PDF content byte stream into tokens. GetToken reads one byte, skips whitespace and
 * comments, and hands off to a reader for numbers, names and keywords, literal strings or hex
 * strings; delimiters are answered directly. Every reader fills the caller's buffer, returns the
 * token length and advances the one shared stream. When a reader reads a byte that belongs to the
 * next token, it steps the stream back one byte so the next call sees it. GetTokenType then turns
 * collected letters into keyword types by exact byte comparison.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ContentTokenizer
	{
		#region Fields

		/// <summary>
		/// Read position shared by all readers; each reader leaves it just past the token it
		/// consumed.
		/// </summary>
		private PdfStream Stream;

		#endregion Fields

		#region Constructors and Destructors

		internal ContentTokenizer(PdfStream stream)
		{
			this.Stream = stream;
		}

		#endregion Constructors and Destructors

		#region Methods

		internal static bool IsHex(int val)
		{
			if (val >= '0' && val <= '9' || val >= 'A' && val <= 'F' || val >= 'a' && val <= 'f')
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the value of one hex digit, e.g. 'c' gives 12 and '7' gives 7; any other byte
		/// gives 0, so callers check the digit first.
		/// </summary>
		internal static int HexToInt(int val)
		{
			if (val >= '0' && val <= '9')
			{
				return val - '0';
			}

			if (val >= 'A' && val <= 'F')
			{
				return val - 'A' + 10;
			}

			if (val >= 'a' && val <= 'f')
			{
				return val - 'a' + 10;
			}

			return 0;
		}

		/// <summary>
		/// Picks the branch by the first byte, then needs both the exact length and every byte to
		/// match, so "true" gives BooleanTrue but "trues" or "tru" give Undefined; an empty token
		/// is also Undefined.
		/// </summary>
		internal static TokenType GetTokenType(byte[] buffer, int length)
		{
			if (length > 0)
			{
				switch (buffer[0])
				{
					case (byte)'R':
						if (length == 1 && buffer[0] == 'R')
						{
							return TokenType.IndirectReferenceIndicator;
						}
						
						break;

					case (byte)'t':
						if (length == 4 && buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'u' && buffer[3] == 'e')
						{
							return TokenType.BooleanTrue;
						}

						if (length == 7 && buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'a' && buffer[3] == 'i' && buffer[4] == 'l' && buffer[5] == 'e' && buffer[6] == 'r')
						{
							return TokenType.Trailer;
						}
						
						break;

					case (byte)'f':
						if (length == 5 && buffer[0] == 'f' && buffer[1] == 'a' && buffer[2] == 'l' && buffer[3] == 's' && buffer[4] == 'e')
						{
							return TokenType.BooleanFalse;
						}
						
						break;

					case (byte)'n':
						if (length == 4 && buffer[0] == 'n' && buffer[1] == 'u' && buffer[2] == 'l' && buffer[3] == 'l')
						{
							return TokenType.Null;
						}
						
						break;

					case (byte)'o':
						if (length == 3 && buffer[0] == 'o' && buffer[1] == 'b' && buffer[2] == 'j')
						{
							return TokenType.ObjectKeyword;
						}
						
						break;

					case (byte)'e':
						if (length == 6 && buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd' && buffer[3] == 'o' && buffer[4] == 'b' && buffer[5] == 'j')
						{
							return TokenType.EndOfObjectKeyword;
						}

						if (length == 9 && buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd' && buffer[3] == 's' && buffer[4] == 't' && buffer[5] == 'r' && buffer[6] == 'e' && buffer[7] == 'a' && buffer[8] == 'm')
						{
							return TokenType.EndOfStreamKeyword;
						}
						
						break;

					case (byte)'s':
						if (length == 6 && buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'r' && buffer[3] == 'e' && buffer[4] == 'a' && buffer[5] == 'm')
						{
							return TokenType.StreamKeyword;
						}

						if (length == 9 && buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'a' && buffer[3] == 'r' && buffer[4] == 't' && buffer[5] == 'x' && buffer[6] == 'r' && buffer[7] == 'e' && buffer[8] == 'f')
						{
							return TokenType.StartxrefKeyword;
						}
						
						break;

					case (byte)'x':
						if (length == 4 && buffer[0] == 'x' && buffer[1] == 'r' && buffer[2] == 'e' && buffer[3] == 'f')
						{
							return TokenType.XrefKeyword;
						}
						
						break;
				}
			}

			return TokenType.Undefined;
		}

		/// <summary>
		/// Consumes whitespace and leaves the stream on the first byte that is not whitespace.
		/// </summary>
		internal void SkipWhitespace()
		{
			int readByte = 0;

			do
			{
				readByte = this.Stream.ReadByte();
			}
			while (PdfCosLexer.IsWhitespace(readByte));

			// The last byte read belongs to the next token, so it is pushed back; at end of data
			// (-1) nothing was consumed and there is nothing to restore.
			if (readByte != -1)
			{
				this.Stream.Seek(-1, SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Consumes through a '\n', or stops after a '\r' or at end of data; after "\r\n" the '\n'
		/// stays in the stream and GetToken later skips it as whitespace.
		/// </summary>
		internal void SkipToNextLine()
		{
			int readByte;

			do
			{
				readByte = this.Stream.ReadByte();

				if (readByte == '\n')
				{
					return;
				}
			}
			while (readByte != '\r' && readByte != -1);
		}

		/// <summary>
		/// Collects a number into the buffer and sets IntegerValue or RealValue, e.g. "-3.25 "
		/// yields "-3.25", RealValue, length 5, with the space left in the stream. If the first
		/// byte cannot start a number it is pushed back and 0 is returned.
		/// </summary>
		internal int GetNumberToken(byte[] buffer, out TokenType tokenType)
		{
			int index = 0;
			tokenType = TokenType.IntegerValue;
			bool exit = false;
			int readByte = this.Stream.ReadByte();

			if (readByte == -1)
			{
				return index;
			}

			// must start with + - . or digit
			switch (readByte)
			{
				// A leading '.' means there is no integer part, so the integer loop is skipped and
				// reading goes straight to the decimals.
				case '.':
					buffer[index++] = (byte)readByte;
					tokenType = TokenType.RealValue;
					exit = true;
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
					buffer[index++] = (byte)readByte;
					break;

				default:
					// restore stream
					this.Stream.Seek(-1, SeekOrigin.Current);

					return index;
			}

			if (!exit)
			{
				/* get integer or real part */
				bool exitInnerLoop = false;

				// Signs are accepted anywhere in the integer part, so "1-2" is collected as one
				// token; a full buffer stops the loop and leaves the remaining digits unread.
				while (index < buffer.Length)
				{
					readByte = this.Stream.ReadByte();

					if (readByte == -1)
					{
						exitInnerLoop = true;
					}
					else
					{
						switch (readByte)
						{
							// real value
							case '.':
								buffer[index++] = (byte)readByte;
								tokenType = TokenType.RealValue;
								exitInnerLoop = true;
								break;

							case '+':
							case '-':
								buffer[index++] = (byte)readByte;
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
								buffer[index++] = (byte)readByte;
								break;

							default:
								// restore stream
								this.Stream.Seek(-1, SeekOrigin.Current);
								exitInnerLoop = true;
								break;
						}
					}

					if (exitInnerLoop)
					{
						break;
					}
				}
			}

			/* if real, get decimals */
			if (tokenType == TokenType.RealValue)
			{
				bool exitInnerLoop = false;

				// The '.' is already in the buffer; only digits follow it.
				while (index < buffer.Length)
				{
					readByte = this.Stream.ReadByte();

					if (readByte == -1)
					{
						exitInnerLoop = true;
					}
					else
					{
						switch (readByte)
						{
							// a minus sign among the decimals is skipped
							case '-':
								// The '-' is consumed but not stored.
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
								buffer[index++] = (byte)readByte;
								break;

							default:
								// Whatever ended the number belongs to the next token and is
								// pushed back.
								this.Stream.Seek(-1, SeekOrigin.Current);
								exitInnerLoop = true;
								break;
						}
					}

					if (exitInnerLoop)
					{
						break;
					}
				}
			}

			return index;
		}

		/// <summary>
		/// Collects a name or keyword until whitespace, a delimiter, end of data or a full buffer.
		/// Whitespace and delimiters are pushed back, not stored. "#xx" with two hex digits is
		/// stored as one byte, e.g. "A#20B" gives the three bytes 'A', 0x20, 'B'.
		/// </summary>
		internal int GetAlphabetToken(byte[] buffer)
		{
			int index = 0;
			bool exit = false;

			while (index < buffer.Length)
			{
				int readByte = this.Stream.ReadByte();

				if (readByte == -1)
				{
					exit = true;
				}
				else
				{
					switch (readByte)
					{
						// whitespace ends the token
						case '\n':
						case '\r':
						case 0:
						case 9:
						case 12:
						case 0x20:
							this.Stream.Seek(-1, SeekOrigin.Current);
							exit = true;
							break;

						// delimiter ends the token
						case 0x25: // %
						case 0x28: // (
						case 0x29: // )
						case 0x2F: // /
						case 0x3C: // <
						case 0x3E: // >
						case 0x5B: // [
						case 0x5D: // ]
						case 0x7B: // {
						case 0x7D: // }
							this.Stream.Seek(-1, SeekOrigin.Current);
							exit = true;
							break;

						// "#" escape: both digits must be hex to decode; otherwise the '#' and the
						// bytes read so far are stored as they are.
						case '#':
							bool readOneNumber = true;
							int numberHigh = -1;
							int numberLow = -1;

							/* get high digit */
							readByte = this.Stream.ReadByte();
							int highByte = readByte;
							switch (readByte)
							{
								case -1:
									exit = true;
									AppendByte(buffer, ref index, (byte)'#');
									AppendByte(buffer, ref index, (byte)readByte);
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
									// High nibble shifted into place, e.g. '2' gives 0x20, so with
									// a low digit '0' the decoded byte is 32.
									numberHigh = (readByte - '0') << 4;
									break;

								case 'A':
								case 'B':
								case 'C':
								case 'D':
								case 'E':
								case 'F':
									numberHigh = (readByte - 'A' + 10) << 4;
									break;

								case 'a':
								case 'b':
								case 'c':
								case 'd':
								case 'e':
								case 'f':
									numberHigh = (readByte - 'a' + 10) << 4;
									break;

								default:
									AppendByte(buffer, ref index, (byte)'#');
									AppendByte(buffer, ref index, (byte)readByte);
									readOneNumber = false;
									break;
							}

							if (exit)
							{
								break;
							}

							if (readOneNumber)
							{
								/* get low digit */
								readByte = this.Stream.ReadByte();
								switch (readByte)
								{
									case -1:
										AppendByte(buffer, ref index, (byte)'#');
										AppendByte(buffer, ref index, (byte)highByte);
										exit = true;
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
										numberLow = readByte - '0';
										break;

									case 'A':
									case 'B':
									case 'C':
									case 'D':
									case 'E':
									case 'F':
										numberLow = readByte - 'A' + 10;
										break;

									case 'a':
									case 'b':
									case 'c':
									case 'd':
									case 'e':
									case 'f':
										numberLow = readByte - 'a' + 10;
										break;

									default:
										// The second digit is not hex, so all three bytes are kept
										// raw and nothing is decoded.
										AppendByte(buffer, ref index, (byte)'#');
										AppendByte(buffer, ref index, (byte)highByte);
										AppendByte(buffer, ref index, (byte)readByte);
										break;
								}
							}

							if (exit)
							{
								break;
							}

							// Both nibbles are set only when both digits were hex; otherwise the
							// raw bytes were already appended above.
							if (numberHigh != -1 && numberLow != -1)
							{
								buffer[index++] = (byte)(numberHigh + numberLow);
							}

							break;

						default:
							buffer[index++] = (byte)readByte;
							break;
					}
				}

				if (exit)
				{
					break;
				}
			}

			return index;
		}

		/// <summary>
		/// Drops the byte when the buffer is full, because a single escape can append up to three
		/// bytes while the loop checks for only one free slot.
		/// </summary>
		private static void AppendByte(byte[] buffer, ref int index, byte value)
		{
			if (index < buffer.Length)
			{
				buffer[index++] = value;
			}
		}

		/// <summary>
		/// Reads a literal string whose opening '(' the caller has already consumed, and returns
		/// the decoded length. Parentheses are counted so that balanced inner pairs are kept. Only
		/// the ')' that brings the depth to 0 ends the string, and it is not stored.
		/// </summary>
		internal int SkipStringToken(byte[] buffer)
		{
			int index = 0;
			int endIndex = 0;
			int depth = 1;

			while (index < buffer.Length)
			{
				int readByte = this.Stream.ReadByte();

				switch (readByte)
				{
					// end of data
					case -1:
						endIndex = index;
						// Sets index to the buffer length only to leave the loop; the result is
						// endIndex.
						index = buffer.Length;
						break;

					// nested parenthesis
					case '(':
						depth++;
						buffer[index++] = (byte)readByte;
						break;

					case ')':
						depth--;
						if (depth == 0)
						{
							endIndex = index;
							index = buffer.Length;
						}
						else
						{
							buffer[index++] = (byte)readByte;
						}

						break;

					// Backslash escapes: a backslash before a line end removes that line end, and
					// the named escapes map to control bytes, e.g. "\n" stores 10.
					case '\\':
						readByte = this.Stream.ReadByte();
						switch (readByte)
						{
							// end of data
							case -1:
								endIndex = index;
								index = buffer.Length;
								break;

							/* line continuation */
							case '\n':
								break;

							case '(':
								buffer[index++] = (byte)'(';
								break;

							case ')':
								buffer[index++] = (byte)')';
								break;

							case '\\':
								buffer[index++] = (byte)'\\';
								break;

							case 'n':
								buffer[index++] = 10;
								break;

							case 'r':
								buffer[index++] = 13;
								break;

							case 't':
								buffer[index++] = 9;
								break;

							case 'b':
								buffer[index++] = 8;
								break;

							case 'f':
								buffer[index++] = 12;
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
								// Up to three digits are read in base 8, e.g. "\101" gives 1*64 +
								// 0*8 + 1 = 65; a byte that ends the sequence early is pushed
								// back.
								int octal = readByte - '0';
								readByte = this.Stream.ReadByte();

								if (readByte >= '0' && readByte <= '9')
								{
									octal = octal * 8 + (readByte - '0');
									readByte = this.Stream.ReadByte();

									if (readByte >= '0' && readByte <= '9')
									{
										octal = octal * 8 + (readByte - '0');
									}
									else if (readByte != -1)
									{
										this.Stream.Seek(-1, SeekOrigin.Current);
									}
								}
								else if (readByte != -1)
								{
									this.Stream.Seek(-1, SeekOrigin.Current);
								}

								buffer[index++] = (byte)octal;
								break;

							/* tolerant for carriage return at the end of a broken line */
							case '\r':

								// Swallows an optional '\n' after the '\r' so that a backslash
								// before "\r\n" removes the whole line end.
								readByte = this.Stream.ReadByte();

								if (readByte != '\n' && readByte != -1)
								{
									this.Stream.Seek(-1, SeekOrigin.Current);
								}

								break;

							default:
								buffer[index++] = (byte)readByte;
								break;
						}

						break;

					default:
						buffer[index++] = (byte)readByte;
						break;
				}
			}

			return endIndex;
		}

		/// <summary>
		/// Reads a hex string whose opening '&lt;' the caller has already consumed, up to '&gt;' or
		/// end of data; the '&gt;' is consumed. Hex digits pair into bytes, e.g. "48 65&gt;" gives
		/// 0x48, 0x65 and returns 2. Bytes that are not hex digits, such as whitespace, are
		/// ignored.
		/// </summary>
		internal int GetHexadecimalStringToken(byte[] buffer)
		{
			int index = 0;
			int endIndex = 0;
			bool oddByteFound = false;
			int oddByte = 0;

			while (index < buffer.Length)
			{
				int readByte = this.Stream.ReadByte();

				switch (readByte)
				{
					// end of data or end of string
					case -1:
					case '>':
						endIndex = index;
						index = buffer.Length;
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
						// The first digit of a pair is held in oddByte; the second completes the
						// byte, and only then is index advanced.
						if (oddByteFound)
						{
							buffer[index] = (byte)((oddByte * 16) + HexToInt(readByte));
							index++;
						}
						else
						{
							oddByte = HexToInt(readByte);
						}

						oddByteFound = !oddByteFound;

						break;

					// whitespace and other bytes are skipped
					default:
						break;
				}
			}

			return endIndex;
		}

		/// <summary>
		/// Returns the length of the next token and its type. Delimiter tokens and EndOfStream
		/// return length 0. A stray '&gt;' or ')' gives Invalid with -1. Whitespace and comments
		/// loop around until a token or end of data is found.
		/// </summary>
		internal int GetToken(byte[] buffer, out TokenType tokenType)
		{
			int length = 0;
			tokenType = TokenType.Undefined;
			bool exit;

			while (true)
			{
				int readByte = this.Stream.ReadByte();

				switch (readByte)
				{
					case -1:
						tokenType = TokenType.EndOfStream;
						exit = true;
						break;

					// Whitespace
					case '\n':
					case '\r':
					case '\0':
					case 0x09:
					case 0x0C:
					case 0x20:
						// The first whitespace byte is already consumed; SkipWhitespace eats the
						// rest.
						this.SkipWhitespace();
						exit = false;
						continue;

					// comment.  just skip to end of line.
					case '%':
						this.SkipToNextLine();
						exit = false;
						continue;

					// Number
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
						// The first byte is part of the number, so it is pushed back for
						// GetNumberToken to read.
						this.Stream.Seek(-1, SeekOrigin.Current);
						length = this.GetNumberToken(buffer, out tokenType);
						exit = true;
						break;

					// Name
					case 0x2F:
						// The '/' is consumed here and is not part of the returned name bytes.
						length = this.GetAlphabetToken(buffer);
						tokenType = TokenType.Name;
						exit = true;
						break;

					// Alphabetic
					case 0x41:
					case 0x42:
					case 0x43:
					case 0x44:
					case 0x45:
					case 0x46:
					case 0x47:
					case 0x48:
					case 0x49:
					case 0x4A:
					case 0x4B:
					case 0x4C:
					case 0x4D:
					case 0x4E:
					case 0x4F:
					case 0x50:
					case 0x51:
					case 0x52:
					case 0x53:
					case 0x54:
					case 0x55:
					case 0x56:
					case 0x57:
					case 0x58:
					case 0x59:
					case 0x5A:
					case 0x5F:
					case 0x61:
					case 0x62:
					case 0x63:
					case 0x64:
					case 0x65:
					case 0x66:
					case 0x67:
					case 0x68:
					case 0x69:
					case 0x6A:
					case 0x6B:
					case 0x6C:
					case 0x6D:
					case 0x6E:
					case 0x6F:
					case 0x70:
					case 0x71:
					case 0x72:
					case 0x73:
					case 0x74:
					case 0x75:
					case 0x76:
					case 0x77:
					case 0x78:
					case 0x79:
					case 0x7A:
						// The letter is pushed back so it becomes the first byte of the keyword
						// that GetTokenType checks.
						this.Stream.Seek(-1, SeekOrigin.Current);
						length = this.GetAlphabetToken(buffer);
						tokenType = GetTokenType(buffer, length);
						exit = true;
						break;

					// Hexadecimal string
					case '<':
						readByte = this.Stream.ReadByte();

						// "<<" starts a dictionary; a single '<' starts a hex string, whose first
						// byte is pushed back for the hex reader.
						if (readByte == '<')
						{
							tokenType = TokenType.DictionaryDelimiterBegin;
						}
						else
						{
							this.Stream.Seek(-1, SeekOrigin.Current);
							length = this.GetHexadecimalStringToken(buffer);
							tokenType = TokenType.StringValue;
						}

						exit = true;
						break;

					case '>':
						readByte = this.Stream.ReadByte();

						if (readByte == '>')
						{
							tokenType = TokenType.DictionaryDelimiterEnd;
							exit = true;
						}
						else
						{
							tokenType = TokenType.Invalid;
							length = -1;
							exit = true;
						}

						break;

					case ')':
						tokenType = TokenType.Invalid;
						length = -1;
						exit = true;
						break;

					case '[':
						tokenType = TokenType.ArrayDelimiterBegin;
						exit = true;
						break;

					case ']':
						tokenType = TokenType.ArrayDelimiterEnd;
						exit = true;
						break;

					case '{':
						tokenType = TokenType.ProcedureBegin;
						exit = true;
						break;

					case '}':
						tokenType = TokenType.ProcedureEnd;
						exit = true;
						break;

					// string
					case '(':
						length = this.SkipStringToken(buffer);
						tokenType = TokenType.StringValue;
						exit = true;
						break;

					// Any other byte is read as a bare word and classified like a keyword, so
					// unknown words give Undefined.
					default:
						this.Stream.Seek(-1, SeekOrigin.Current);
						length = this.GetAlphabetToken(buffer);
						tokenType = GetTokenType(buffer, length);
						exit = true;
						break;
				}

				if (exit)
				{
					break;
				}
			}

			return length;
		}

		#endregion Methods
	}
}
