/*
 * Splits a PdfStream into PDF tokens one at a time, with AddPlugin as the entry point. AddPlugin
 * skips whitespace and comments, then picks a reader from the token's first byte: FormatDomain for
 * names and bare keywords, CopyDeployment for literal strings, AddMenu for hex strings, or
 * UnregisterNetwork for numbers. CloseConfig then maps a bare keyword's bytes to an ActivatorQueue
 * value. All readers share the stream position, and each one that reads a byte past its token
 * seeks back one byte, so the next call starts on that delimiter. The caller supplies the buffer,
 * and each reader returns how many bytes it filled.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
	internal class NetworkTable
	{
		/// <summary>
		/// Every method reads from the current position of this stream, so calls must run one after
		/// another on a single thread.
		/// </summary>
		private PdfStream stream;
		internal NetworkTable(PdfStream stream)
		{
			this.stream = stream;
		}
		/// <summary>
		/// Reports whether a byte value is a hex digit in either case, so callers can test it
		/// before OrderPane, which returns 0 for both '0' and a non-hex byte.
		/// </summary>
		internal static bool JoinDeployment(int ch)
		{
			// Digit
			if (ch >= (int)'0' && ch <= (int)'9')
			{
				return true;
			}

			// hex A-F
			if (ch >= (int)'A' && ch <= (int)'F')
			{
				return true;
			}

			// hex a-f
			if (ch >= (int)'a' && ch <= (int)'f')
			{
				return true;
			}

			// not digit
			return false;
		}
		/// <summary>
		/// Converts one hex digit to its value, for example 'c' gives 99 - 97 + 10 = 12; any other
		/// value returns 0.
		/// </summary>
		internal static int OrderPane(int ch)
		{
			// Digit
			if (ch >= (int)'0' && ch <= (int)'9')
			{
				return ch - (int)'0';
			}

			// hex A-F
			if (ch >= (int)'A' && ch <= (int)'F')
			{
				return ch - (int)'A' + 10;
			}

			// hex a-f
			if (ch >= (int)'a' && ch <= (int)'f')
			{
				return ch - (int)'a' + 10;
			}

			// not a hex digit
			return 0;
		}
		/// <summary>
		/// Matches the first length bytes of the buffer exactly against the PDF keywords R, true,
		/// false, null, obj, endobj, stream, endstream, startxref, xref and trailer. For example,
		/// "endobj" with length 6 gives rootCancel, while "endobjx" fails the length test. Anything
		/// else, including length 0, gives generatorList.
		/// </summary>
		internal static ActivatorQueue CloseConfig(byte[] buffer, int length)
		{
			if (length > 0)
			{
				// Switching on the first byte narrows the search to at most two candidate keywords
				// before comparing lengths and bytes.
				switch (buffer[0])
				{
					case (byte)'R':
						if (length == 1 && buffer[0] == (byte)'R')
						{
							return ActivatorQueue.wrapperCollection;
						}
						break;
					case (byte)'t':
						if (length == 4 && buffer[0] == (byte)'t' && buffer[1] == (byte)'r' && buffer[2] == (byte)'u' && buffer[3] == (byte)'e')
						{
							return ActivatorQueue.pathInitialized;
						}
						else if (length == 7 && buffer[0] == (byte)'t' && buffer[1] == (byte)'r' && buffer[2] == (byte)'a' && buffer[3] == (byte)'i' && buffer[4] == (byte)'l' && buffer[5] == (byte)'e' && buffer[6] == (byte)'r')
						{
							return ActivatorQueue.messageList;
						}
						break;
					case (byte)'f':
						if (length == 5 && buffer[0] == (byte)'f' && buffer[1] == (byte)'a' && buffer[2] == (byte)'l' && buffer[3] == (byte)'s' && buffer[4] == (byte)'e')
						{
							return ActivatorQueue.sessionLength;
						}
						break;
					case (byte)'n':
						if (length == 4 && buffer[0] == (byte)'n' && buffer[1] == (byte)'u' && buffer[2] == (byte)'l' && buffer[3] == (byte)'l')
						{
							return ActivatorQueue.handlerSet;
						}
						break;
					case (byte)'o':
						if (length == 3 && buffer[0] == (byte)'o' && buffer[1] == (byte)'b' && buffer[2] == (byte)'j')
						{
							return ActivatorQueue.nextAddress;
						}
						break;
					case (byte)'e':
						if (length == 6 && buffer[0] == (byte)'e' && buffer[1] == (byte)'n' && buffer[2] == (byte)'d' && buffer[3] == (byte)'o' && buffer[4] == (byte)'b' && buffer[5] == (byte)'j')
						{
							return ActivatorQueue.rootCancel;
						}
						else if (length == 9 && buffer[0] == (byte)'e' && buffer[1] == (byte)'n' && buffer[2] == (byte)'d' && buffer[3] == (byte)'s' && buffer[4] == (byte)'t' && buffer[5] == (byte)'r' && buffer[6] == (byte)'e' && buffer[7] == (byte)'a' && buffer[8] == (byte)'m')
						{
							return ActivatorQueue.previousReason;
						}
						break;
					case (byte)'s':
						if (length == 6 && buffer[0] == (byte)'s' && buffer[1] == (byte)'t' && buffer[2] == (byte)'r' && buffer[3] == (byte)'e' && buffer[4] == (byte)'a' && buffer[5] == (byte)'m')
						{
							return ActivatorQueue.managerHandle;
						}
						else if (length == 9 && buffer[0] == (byte)'s' && buffer[1] == (byte)'t' && buffer[2] == (byte)'a' && buffer[3] == (byte)'r' && buffer[4] == (byte)'t' && buffer[5] == (byte)'x' && buffer[6] == (byte)'r' && buffer[7] == (byte)'e' && buffer[8] == (byte)'f')
						{
							return ActivatorQueue.addressCount;
						}
						break;
					case (byte)'x':
						if (length == 4 && buffer[0] == (byte)'x' && buffer[1] == (byte)'r' && buffer[2] == (byte)'e' && buffer[3] == (byte)'f')
						{
							return ActivatorQueue.currentLog;
						}
						break;
				}
			}
			return ActivatorQueue.generatorList;
		}
		/// <summary>
		/// Reads bytes until one fails VectorSite.CloseConfig or the stream ends.
		/// </summary>
		internal void DisconnectBitmap()
		{
			int br;
			// The spec allows for an infinite amount of inter-token whitespace
			bool isWhitespace;
			do
			{
				br = this.stream.ReadByte();
				isWhitespace = VectorSite.CloseConfig(br);
			}
			while (isWhitespace);
			// Seeks back over the byte that ended the run so the next read returns it; at end of
			// stream nothing was consumed, so no seek is made.
			if (br != -1)
			{
				long newPos = this.stream.Seek(-1, SeekOrigin.Current);
			}
			return;
		}
		/// <summary>
		/// Skips a comment: consumes bytes up to and including the first CR or LF, or stops at end
		/// of stream.
		/// </summary>
		internal void CleanAspect()
		{
			int br;
			do
			{
				br = this.stream.ReadByte();
			}
			while (br != '\r' && br != '\n' && br != -1);
			return;
		}
		/// <summary>
		/// Reads a number token into the buffer and returns its length. The type stays keywordsSet
		/// for an integer and becomes handlerInstance once a '.' is seen. For example, "-12.5 "
		/// stores "-12.5", returns 5 with handlerInstance, and leaves the stream on the space.
		/// </summary>
		internal int UnregisterNetwork(byte[] buffer, out ActivatorQueue tokenType)
		{
			int count = 0;
			tokenType = ActivatorQueue.keywordsSet;
			bool isReal = false;
			bool isInteger = false;
			int ch = this.stream.ReadByte();
			if (ch != -1)
			{
				switch (ch)
				{
					// A leading '.' skips the integer phase and goes straight to reading fraction
					// digits.
					case '.':
						buffer[count++] = (byte)ch;
						tokenType = ActivatorQueue.handlerInstance;
						isReal = true;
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
						buffer[count++] = (byte)ch;
						isInteger = true;
						break;
					// A byte that cannot start a number is pushed back, and the method returns 0.
					default:
						/* Just let it get handled as a generic
						 * token by the caller. */
						long newPos = this.stream.Seek(-1, SeekOrigin.Current);
						break;
				}
			}
			// The integer phase takes digits and sign bytes; a '.' ends it and switches to the
			// fraction phase, and any other byte is pushed back.
			if (isInteger)
			{
				bool done = false;
				// If the buffer fills first, the loop stops without pushing anything back, so any
				// remaining digits stay in the stream.
				while (count < buffer.Length)
				{
					ch = this.stream.ReadByte();
					if (ch != -1)
					{
						switch (ch)
						{
							case '.':
								buffer[count++] = (byte)ch;
								tokenType = ActivatorQueue.handlerInstance;
								isReal = true;
								done = true;
								break;
							case '+':
							case '-':
								buffer[count++] = (byte)ch;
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
								buffer[count++] = (byte)ch;
								break;
							default:
								long newPos = this.stream.Seek(-1, SeekOrigin.Current);
								done = true;
								break;
						}
					}
					else
					{
						done = true;
					}
					if (done)
						break;
				}
			}
			// The fraction phase keeps only digits; a '-' is consumed but not stored, and any
			// other byte is pushed back and ends the token.
			if (isReal)
			{
				bool done = false;
				while (count < buffer.Length)
				{
					ch = this.stream.ReadByte();
					if (ch != -1)
					{
						switch (ch)
						{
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
								buffer[count++] = (byte)ch;
								break;
							case '-':
								break;
							default:
								long newPos = this.stream.Seek(-1, SeekOrigin.Current);
								done = true;
								break;
						}
					}
					else
					{
						done = true;
					}
					if (done)
						break;
				}
			}
			return count;
		}
		/// <summary>
		/// Writes one byte only while there is room; once the buffer is full, further bytes are
		/// dropped without error.
		/// </summary>
		private static void PutByte(byte[] buffer, ref int count, int value)
		{
			if (count < buffer.Length)
			{
				buffer[count++] = (byte)value;
			}
		}
		/// <summary>
		/// Reads regular bytes until a whitespace or delimiter byte, which is pushed back, or until
		/// end of stream or a full buffer. It returns the count, and it serves both names after '/'
		/// and bare keywords.
		/// </summary>
		internal int FormatDomain(byte[] buffer)
		{
			int count = 0;
			bool done = false;
			while (count < buffer.Length)
			{
				int ch = this.stream.ReadByte();
				switch (ch)
				{
					case -1:
						done = true; // at end of stream, pass unrecognized string to caller
						break;
					// These are the PDF whitespace bytes (NUL, tab, LF, FF, CR, space), followed
					// by the PDF delimiters.
					case 0:
					case 9:
					case 10:
					case 12:
					case 13:
					case 32:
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
						long newPos = this.stream.Seek(-1, SeekOrigin.Current);
						done = true;
						break;
					// A '#' followed by two hex digits stores one byte; for example, "#20" gives
					// (2 << 4) + 0 = 32.
					case '#':
						/* Deal with "hashing", which is allowed only within names (section 7.3.5) but not strings. */
						bool isHex = false;
						int high = -1;
						int low = -1;
						ch = this.stream.ReadByte();
						switch (ch)
						{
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
								high = ch - '0';
								isHex = true;
								break;
							case 'a':
							case 'b':
							case 'c':
							case 'd':
							case 'e':
							case 'f':
								high = ch + 10 - 'a';
								isHex = true;
								break;
							case 'A':
							case 'B':
							case 'C':
							case 'D':
							case 'E':
							case 'F':
								high = ch + 10 - 'A';
								isHex = true;
								break;
							case -1:
								PutByte(buffer, ref count, '#');
								PutByte(buffer, ref count, ch);
								done = true;
								break;
							// If the byte after '#' is not hex, both bytes are kept literally and
							// the loop carries on.
							default:
								PutByte(buffer, ref count, '#');
								PutByte(buffer, ref count, ch);
								isHex = false;
								break;

						};
						if (done)
							break;
						if (isHex)
						{
							// The second hex digit is read only after a valid first one.
							int secondChar = this.stream.ReadByte();
							switch (secondChar)
							{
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
									low = secondChar - '0';
									break;
								case 'a':
								case 'b':
								case 'c':
								case 'd':
								case 'e':
								case 'f':
									low = secondChar + 10 - 'a';
									break;
								case 'A':
								case 'B':
								case 'C':
								case 'D':
								case 'E':
								case 'F':
									low = secondChar + 10 - 'A';
									break;
								case -1:
									PutByte(buffer, ref count, '#');
									PutByte(buffer, ref count, ch);
									done = true;
									break;
								// If the first digit is valid but the second is not, all three
								// bytes are kept literally; the third byte is not pushed back.
								default:
									PutByte(buffer, ref count, '#');
									PutByte(buffer, ref count, ch);
									PutByte(buffer, ref count, secondChar);
									break;
							};
						}
						if (done)
							break;
						// Both digits must have been set for the decoded byte to be written.
						if (isHex && low != -1 && high != -1)
						{
							buffer[count++] = (byte)((high << 4) + low);
						}
						break;
					default:
						buffer[count++] = (byte)ch;
						break;
				}
				if (done)
					break;
			}
			return count;
		}
		/// <summary>
		/// Reads a literal string, starting just after its opening '(', and returns the decoded
		/// length. It returns buffer.Length when the buffer fills before the closing ')' is found.
		/// </summary>
		internal int CopyDeployment(byte[] buffer)
		{
			int index = 0;
			int count = buffer.Length;
			// Depth starts at 1 to count the '(' already consumed. Nested parentheses raise it,
			// and the ')' that brings it to 0 ends the string without being stored.
			int depth = 1;
			int octal = 0;
			int ch = 0;
			while (index < buffer.Length)
			{
				ch = this.stream.ReadByte();
				switch (ch)
				{
					// Setting index to buffer.Length ends the loop while count keeps the bytes
					// actually stored.
					case -1:
						count = index;
						index = buffer.Length;
						break;
					case '(':
						depth++;
						buffer[index++] = (byte)ch;
						break;
					case ')':
						depth--;
						if (depth == 0)
						{
							count = index;
							index = buffer.Length;
						}
						else
						{
							buffer[index++] = (byte)ch;
						}
						break;
					case '\\':
						ch = this.stream.ReadByte();
						switch (ch)
						{
							case -1:
								count = index;
								index = buffer.Length;
								break;
							// A backslash before a line break is a line continuation: the break is
							// dropped and nothing is stored.
							case '\n':
								break;
							case 'n':
								buffer[index++] = (byte)'\n';
								break;
							case 'r':
								buffer[index++] = (byte)'\r';
								break;
							case 't':
								buffer[index++] = (byte)'\t';
								break;
							case 'b':
								buffer[index++] = (byte)'\b';
								break;
							case 'f':
								buffer[index++] = (byte)'\f';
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
							// A backslash before CR LF drops both bytes; a CR followed by anything
							// else has that next byte pushed back.
							case '\r':
								ch = this.stream.ReadByte();
								if (ch != '\n' && ch != -1)
								{
									long newPos = this.stream.Seek(-1, SeekOrigin.Current);
								}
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
								{
									// Up to three digits are combined base 8, for example "\101"
									// gives 1*8 + 0 = 8, then 8*8 + 1 = 65. The first byte after
									// the digits is pushed back.
									octal = ch - '0';
									ch = this.stream.ReadByte();
									if (ch >= '0' && ch <= '9')
									{
										octal = octal * 8 + ch - '0';
										ch = this.stream.ReadByte();
										if (ch >= '0' && ch <= '9')
										{
											octal = octal * 8 + ch - '0';
										}
										else if (ch != -1)
										{
											// oops, read too much
											long newPos = this.stream.Seek(-1, SeekOrigin.Current);
										}
									}
									else if (ch != -1)
									{
										// oops, read too much
										long newPos = this.stream.Seek(-1, SeekOrigin.Current);
									}
									buffer[index++] = (byte)octal;
									break;
								}

							default:
								buffer[index++] = (byte)ch;
								break;
						}
						break;
					default:
						buffer[index++] = (byte)ch;
						break;
				}
			}
			// A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
			while (depth > 0 && (ch = this.stream.ReadByte()) != -1)
			{
				// While skipping, an escaped byte is consumed unseen so that an escaped
				// parenthesis does not change the depth.
				if (ch == '\\')
					this.stream.ReadByte();
				else if (ch == '(')
					depth++;
				else if (ch == ')')
					depth--;
			}
			return count;
		}
		/// <summary>
		/// Reads a hex string, starting just after its '&lt;', up to '&gt;' or end of stream, and
		/// returns the number of bytes stored. For example, "4A 6f&gt;" stores 0x4A and 0x6F,
		/// because non-hex bytes such as spaces are ignored.
		/// </summary>
		internal int AddMenu(byte[] buffer)
		{
			int index = 0;
			int count = buffer.Length;
			// haveHigh alternates on each digit, so every second digit completes a byte; a final
			// unpaired digit is not stored.
			bool haveHigh = false;
			int high = 0;
			while (index < buffer.Length)
			{
				int ch = this.stream.ReadByte();
				switch (ch)
				{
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
					case 'a':
					case 'A':
					case 'b':
					case 'B':
					case 'c':
					case 'C':
					case 'd':
					case 'D':
					case 'e':
					case 'E':
					case 'f':
					case 'F':
						if (haveHigh)
						{
							buffer[index] = (byte)(high * 16 + OrderPane(ch));
							index++;
						}
						else
						{
							high = OrderPane(ch);
						}
						haveHigh = !haveHigh;
						break;
					// count keeps buffer.Length only when the buffer filled first, and that value
					// makes the skip loop run.
					case -1:
					case '>':
						count = index;
						index = buffer.Length;
						break;
					default:
						break;
				};
			}
			// A full buffer leaves the rest of the string, up to '>', unread: skip it.
			for (int ch = 0; count == buffer.Length && ch != -1 && ch != '>'; )
				ch = this.stream.ReadByte();
			return count;
		}
		/// <summary>
		/// Returns the next token's length and its type in tokenType. Single-byte delimiters and
		/// "&lt;&lt;" or "&gt;&gt;" return 0, and a lone ')' or '&gt;' returns -1 with
		/// managerInitialized.
		/// </summary>
		internal int AddPlugin(byte[] buffer, out ActivatorQueue tokenType)
		{
			int count = 0;
			int ch = 0;
			bool keepGoing = true;
			while (keepGoing)
			{
				ch = this.stream.ReadByte();
				switch (ch)
				{
					case -1:
						tokenType = ActivatorQueue.keywordsInstance;
						return count;
					// Whitespace and comments are consumed, and the loop then reads again for the
					// real token.
					case 0:
					case 9:
					case 10:
					case 12:
					case 13:
					case 32:
						DisconnectBitmap();
						break;
					case '%':
						CleanAspect();
						break;
					// The '/' is consumed here, so a name's bytes are stored without it.
					case '/':
						count = FormatDomain(buffer);
						tokenType = ActivatorQueue.messageCollection;
						return count;
					case '(':
						count = CopyDeployment(buffer);
						tokenType = ActivatorQueue.timerID;
						return count;
					case ')':
						tokenType = ActivatorQueue.managerInitialized;
						keepGoing = false;
						break;
					// One byte of lookahead tells "<<" from a hex string; for a hex string that
					// byte is pushed back so AddMenu sees it.
					case '<':
						ch = this.stream.ReadByte();
						if (ch == '<')
						{
							tokenType = ActivatorQueue.versionCollection;
						}
						else
						{
							this.stream.Seek(-1, SeekOrigin.Current);
							count = AddMenu(buffer);
							tokenType = ActivatorQueue.timerID;
						}
						return count;
					// After a single '>', the following byte has already been consumed and is not
					// pushed back.
					case '>':
						ch = this.stream.ReadByte();
						if (ch == '>')
						{
							tokenType = ActivatorQueue.urlPosition;
							return count;
						}
						else
						{
							tokenType = ActivatorQueue.managerInitialized;
							keepGoing = false;
						}
						break;
					case '[':
						tokenType = ActivatorQueue.valuesInstance;
						return count;
					case ']':
						tokenType = ActivatorQueue.lastKeywords;
						return count;
					case '{':
						tokenType = ActivatorQueue.wrapperMap;
						return count;
					case '}':
						tokenType = ActivatorQueue.reasonLength;
						return count;
					// A byte that can start a number is pushed back so UnregisterNetwork reads it
					// again as the first byte of the token.
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
					case '0':
					case '-':
					case '+':
					case '.':
						long newPos = this.stream.Seek(-1, SeekOrigin.Current);
						count = UnregisterNetwork(buffer, out tokenType);
						return count;
					// Any other byte starts a bare keyword: it is pushed back, read with
					// FormatDomain, and classified by CloseConfig.
					default:
						newPos = this.stream.Seek(-1, SeekOrigin.Current);
						count = FormatDomain(buffer);
						tokenType = CloseConfig(buffer, count);
						return count;
				};

			}
			// Only the ')' and single '>' cases leave the loop, and both end with
			// managerInitialized and -1.
			tokenType = ActivatorQueue.managerInitialized;
			return -1;
		}

	}
}
