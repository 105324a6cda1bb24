/*
 * Tokenizes a seekable PdfStream. Each SplitWindow call reads one token, skipping whitespace and
 * '%' comments, writes the token's bytes into the caller's buffer and reports its kind as a
 * FunctionInvoker value. It picks a reader by the first byte: names, literal strings, hex strings
 * or numbers; other runs of regular characters are checked against the keywords in
 * RebuildTreeNode. All readers share the stream position, and after reading a byte that ends a
 * token they step back one byte with Seek so the next read sees it. Each reader stops when the
 * buffer is full and returns how many bytes it wrote.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	class ReferenceResolver
	{
		/// <summary>
		/// The read position is shared by every method; each call leaves it just after the token it
		/// consumed.
		/// </summary>
		PdfStream stream;

		internal ReferenceResolver(PdfStream stream)
		{
			this.stream = stream;
		}

		/// <summary>
		/// True for the ASCII hex digits in either case.
		/// </summary>
		internal static bool UpdateDrive(int value)
		{
			switch (value)
			{
				case '0': case '1': case '2': case '3': case '4': case '5': case '6': case '7': case '8': case '9':
				case 'a': case 'A': case 'b': case 'B': case 'c': case 'C': case 'd': case 'D': case 'e': case 'E': case 'f': case 'F':
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns the value of a hex digit, e.g. 'c' gives 12. Any other value gives 0, so callers
		/// first check it with UpdateDrive or a case list.
		/// </summary>
		internal static int DetachPage(int value)
		{
			switch (value)
			{
				case '0': case '1': case '2': case '3': case '4': case '5': case '6': case '7': case '8': case '9':
					return value - '0';
				case 'A': case 'B': case 'C': case 'D': case 'E': case 'F':
					return value - 'A' + 10;
				case 'a': case 'b': case 'c': case 'd': case 'e': case 'f':
					return value - 'a' + 10;
			}

			return 0;
		}

		/// <summary>
		/// Matches the first length bytes against the keywords R, true, trailer, false, null, obj,
		/// endobj, stream, endstream, xref and startxref, checking the length before the bytes.
		/// Anything else, including length 0, gives parentMessage.
		/// </summary>
		internal static FunctionInvoker RebuildTreeNode(byte[] buffer, int length)
		{
			if (length > 0)
			{
				switch (buffer[0])
				{
					case (byte)'R':
						if ((length == 1) && (buffer[0] == (byte)'R'))
							return FunctionInvoker.syncObjectID;
						break;
					case (byte)'t':
						if ((length == 4) && (buffer[0] == (byte)'t') && (buffer[1] == (byte)'r') && (buffer[2] == (byte)'u') && (buffer[3] == (byte)'e'))
							return FunctionInvoker.currentWrapper;
						else if ((length == 7) && (buffer[0] == (byte)'t') && (buffer[1] == (byte)'r') && (buffer[2] == (byte)'a') && (buffer[3] == (byte)'i') && (buffer[4] == (byte)'l') && (buffer[5] == (byte)'e') && (buffer[6] == (byte)'r'))
							return FunctionInvoker.lockInstance;
						break;
					case (byte)'f':
						if ((length == 5) && (buffer[0] == (byte)'f') && (buffer[1] == (byte)'a') && (buffer[2] == (byte)'l') && (buffer[3] == (byte)'s') && (buffer[4] == (byte)'e'))
							return FunctionInvoker.firstTimer;
						break;
					case (byte)'n':
						if ((length == 4) && (buffer[0] == (byte)'n') && (buffer[1] == (byte)'u') && (buffer[2] == (byte)'l') && (buffer[3] == (byte)'l'))
							return FunctionInvoker.urlToken;
						break;
					case (byte)'o':
						if ((length == 3) && (buffer[0] == (byte)'o') && (buffer[1] == (byte)'b') && (buffer[2] == (byte)'j'))
							return FunctionInvoker.firstWrapper;
						break;
					case (byte)'e':
						if ((length == 6) && (buffer[0] == (byte)'e') && (buffer[1] == (byte)'n') && (buffer[2] == (byte)'d') && (buffer[3] == (byte)'o') && (buffer[4] == (byte)'b') && (buffer[5] == (byte)'j'))
							return FunctionInvoker.containerAvailable;
						else if ((length == 9) && (buffer[0] == (byte)'e') && (buffer[1] == (byte)'n') && (buffer[2] == (byte)'d') && (buffer[3] == (byte)'s') && (buffer[4] == (byte)'t') && (buffer[5] == (byte)'r') && (buffer[6] == (byte)'e') && (buffer[7] == (byte)'a') && (buffer[8] == (byte)'m'))
							return FunctionInvoker.containerList;
						break;
					case (byte)'s':
						if ((length == 6) && (buffer[0] == (byte)'s') && (buffer[1] == (byte)'t') && (buffer[2] == (byte)'r') && (buffer[3] == (byte)'e') && (buffer[4] == (byte)'a') && (buffer[5] == (byte)'m'))
							return FunctionInvoker.parentAddress;
						else if ((length == 9) && (buffer[0] == (byte)'s') && (buffer[1] == (byte)'t') && (buffer[2] == (byte)'a') && (buffer[3] == (byte)'r') && (buffer[4] == (byte)'t') && (buffer[5] == (byte)'x') && (buffer[6] == (byte)'r') && (buffer[7] == (byte)'e') && (buffer[8] == (byte)'f'))
							return FunctionInvoker.lastHandler;
						break;
					case (byte)'x':
						if ((length == 4) && (buffer[0] == (byte)'x') && (buffer[1] == (byte)'r') && (buffer[2] == (byte)'e') && (buffer[3] == (byte)'f'))
							return FunctionInvoker.propStoreEnabled;
						break;
				}
			}

			return FunctionInvoker.parentMessage;
		}

		/// <summary>
		/// Skips whitespace bytes and pushes back the first other byte. At end of stream nothing
		/// was read, so there is no step back.
		/// </summary>
		internal void EnableView()
		{
			int value;
			bool isWhitespace;
			do
			{
				value = this.stream.ReadByte();
				isWhitespace = DiskDictionary.RebuildTreeNode(value);
			} while (isWhitespace);

			if (value != -1)
				this.stream.Seek(-1, SeekOrigin.Current);
		}

		/// <summary>
		/// Reads up to and including the first CR or LF. For a CRLF pair the LF is left in the
		/// stream and later skipped as whitespace.
		/// </summary>
		internal void EnableTreeNode()
		{
			int value;
			do
			{
				value = this.stream.ReadByte();
			} while ((value != '\r') && (value != '\n') && (value != -1));
		}

		/// <summary>
		/// Reads a number. The first byte is written before any length check, so buffer must not be
		/// empty. A leading sign or digit starts the integer phase; a leading '.' goes straight to
		/// the fraction phase. For example, "-12.5 " fills "-12.5", sets sessionEnabled and pushes
		/// back the space. A number with no '.' keeps activeNode. A first byte that cannot start a
		/// number is pushed back and 0 is returned.
		/// </summary>
		internal int SearchReference(byte[] buffer, out FunctionInvoker tokenType)
		{
			int length = 0;
			tokenType = FunctionInvoker.activeNode;
			bool isReal = false, isInteger = false;
			int value = this.stream.ReadByte();
			if (value != -1)
			{
				switch (value)
				{
					case '.':
						buffer[length++] = (byte)value;
						tokenType = FunctionInvoker.sessionEnabled;
						isReal = true;
						break;
					case '+':
					case '-':
					case '0': case '1': case '2': case '3': case '4': case '5': case '6': case '7': case '8': case '9':
						{
							buffer[length++] = (byte)value;
							isInteger = true;
						}
						break;
					default:
						this.stream.Seek(-1, SeekOrigin.Current);
						break;
				}
			}

			// Signs are accepted at any position here; a '.' is stored and hands over to the
			// fraction loop below.
			if (isInteger)
			{
				bool done = false;
				while (length < buffer.Length)
				{
					value = this.stream.ReadByte();
					if (value != -1)
					{
						switch (value)
						{
							case '.':
								{
									buffer[length++] = (byte)value;
									tokenType = FunctionInvoker.sessionEnabled;
									isReal = true;
									done = true;
								}
								break;
							case '+':
							case '-':
								buffer[length++] = (byte)value;
								break;
							case '0': case '1': case '2': case '3': case '4': case '5': case '6': case '7': case '8': case '9':
								buffer[length++] = (byte)value;
								break;
							default:
								{
									this.stream.Seek(-1, SeekOrigin.Current);
									done = true;
								}
								break;
						}
					}
					else
						done = true;

					if (done)
						break;
				}
			}

			// In the fraction phase a '-' is read and dropped, and any other non-digit ends the
			// number and is pushed back.
			if (isReal)
			{
				bool done = false;
				while (length < buffer.Length)
				{
					value = this.stream.ReadByte();
					if (value != -1)
					{
						switch (value)
						{
							case '0': case '1': case '2': case '3': case '4': case '5': case '6': case '7': case '8': case '9':
								buffer[length++] = (byte)value;
								break;
							case '-':
								break;
							default:
							{
								this.stream.Seek(-1, SeekOrigin.Current);
								done = true;
							}
							break;
						}
					}
					else
						done = true;

					if (done)
						break;
				}
			}

			return length;
		}

		/// <summary>
		/// Reads a name after its '/', up to whitespace, a delimiter or '%' (which is pushed back),
		/// or to end of stream. Each '#' with two hex digits becomes one byte, e.g. "#20" gives
		/// 0x20.
		/// </summary>
		internal int QuoteAspect(byte[] buffer)
		{
			int length = 0;
			bool done = false;
			while (length < buffer.Length)
			{
				int value = this.stream.ReadByte();
				switch (value)
				{
					case -1:
						done = true;
						break;
					case 0:
					case 9:
					case 32:
					case 10:
					case 13:
					case 12:
					case '%':
					case '(':
					case ')':
					case '[':
					case ']':
					case '{':
					case '}':
					case '/':
					case '<':
					case '>':
						{
							this.stream.Seek(-1, SeekOrigin.Current);
							done = true;
						}
						break;
					// A single escape can write up to three bytes.
					case '#':
						{
							bool isHex = true;
							int high = -1;
							value = -1;
							int first = this.stream.ReadByte();
							switch (first)
							{
								case -1:
									buffer[length++] = (byte)'#'; buffer[length++] = (byte)first;
									done = true;
									break;
								case '0': case '1': case '2': case '3': case '4': case '5': case '6': case '7': case '8': case '9':
									high = (first - '0') << 4;
									break;
								case 'a': case 'b': case 'c': case 'd': case 'e': case 'f':
									high = ((first - 'a') + 10) << 4;
									break;
								case 'A': case 'B': case 'C': case 'D': case 'E': case 'F':
									high = ((first - 'A') + 10) << 4;
									break;
								// With no hex digit after '#', both bytes are copied as read and
								// high stays -1, so the check below writes no decoded byte.
								default:
									buffer[length++] = (byte)'#'; buffer[length++] = (byte)first;
									isHex = false;
									break;
							}

							if (done)
								break;

							if (isHex)
							{
								int second = this.stream.ReadByte();
								switch (second)
								{
									case -1:
										buffer[length++] = (byte)'#'; buffer[length++] = (byte)first;
										done = true;
										break;
									case '0': case '1': case '2': case '3': case '4': case '5': case '6': case '7': case '8': case '9':
										value = second - '0';
										break;
									case 'a': case 'b': case 'c': case 'd': case 'e': case 'f':
										value = (second - 'a') + 10;
										break;
									case 'A': case 'B': case 'C': case 'D': case 'E': case 'F':
										value = (second - 'A') + 10;
										break;
									// For '#', a hex digit and then a non-hex byte, e.g. "#2G",
									// all three bytes are copied as read and value stays -1.
									default:
										{
											buffer[length++] = (byte)'#'; buffer[length++] = (byte)first; buffer[length++] = (byte)second;
										}
										break;
								}
							}

							// Only a full pair reaches the write. high holds the first digit
							// shifted left by 4 and value holds the second, e.g. "#4a" gives 0x40
							// | 10 = 0x4A.
							if (done || high == -1 || value == -1)
								break;
							else
								buffer[length++] = (byte)(high | value);
						}
						break;
					default:
						buffer[length++] = (byte)value;
						break;
				}

				if (done)
					break;
			}

			return length;
		}

		/// <summary>
		/// Reads a literal string after its opening '(', which the caller has consumed, so depth
		/// starts at 1. Balanced inner parentheses are kept; the ')' that brings depth to 0 ends
		/// the string and is not stored. Returns the number of bytes stored, or buffer.Length if
		/// the buffer filled first.
		/// </summary>
		internal int ExitBookmark(byte[] buffer)
		{
			int position = 0, result = buffer.Length, depth = 1, octal = 0, value = 0;
			while (position < buffer.Length)
			{
				value = this.stream.ReadByte();
				switch (value)
				{
					case -1:
						result = position;
						position = buffer.Length;
						break;
					case '(':
						{
							depth++;
							buffer[position++] = (byte)value;
						}
						break;
					case ')':
						{
							depth--;
							if (depth == 0)
							{
								result = position;
								position = buffer.Length;
							}
							else
								buffer[position++] = (byte)value;
						}
						break;
					case '\\':
						{
							value = this.stream.ReadByte();
							switch (value)
							{
								case -1:
									{
										result = position;
										position = buffer.Length;
									}
									// These continue statements restart the outer while loop,
									// because a C# case block may not fall through into the outer
									// default.
									continue;
								// A backslash before a line end (LF, CR or CRLF) joins the lines
								// and stores nothing.
								case '\n':
									continue;
								case '\r':
									{
										value = this.stream.ReadByte();
										if (value != '\n' && value != -1)
											this.stream.Seek(-1, SeekOrigin.Current);
									}
									continue;
								case 110:
									{
										buffer[position++] = (byte)'\n';
									}
									continue;
								case 114:
									{
										buffer[position++] = (byte)'\r';
									}
									continue;
								case 116:
									{
										buffer[position++] = (byte)'\t';
									}
									continue;
								case 98:
									{
										buffer[position++] = (byte)'\b';
									}
									continue;
								case 102:
									{
										buffer[position++] = (byte)'\f';
									}
									continue;
								case '(':
									{
										buffer[position++] = (byte)'(';
									}
									continue;
								case ')':
									{
										buffer[position++] = (byte)')';
									}
									continue;
								case '\\':
									{
										buffer[position++] = (byte)'\\';
									}
									continue;
								// Up to three digits are combined in base 8 and stored as one
								// byte, e.g. "\101" gives 65. A following byte that is not a digit
								// is pushed back.
								case '0': case '1': case '2': case '3': case '4': case '5': case '6': case '7': case '8': case '9':
									{
										octal = value - '0';
										value = this.stream.ReadByte();
										if (value >= '0' && value <= '9')
										{
											octal = (octal * 8) + (value - '0');
											value = this.stream.ReadByte();
											if (value >= '0' && value <= '9')
											{
												octal = (octal * 8) + (value - '0');
											}
											else if (value != -1)
												this.stream.Seek(-1, SeekOrigin.Current);
										}
										else if (value != -1)
											this.stream.Seek(-1, SeekOrigin.Current);

										buffer[position++] = (byte)octal;
									}
									continue;
								// For any other escaped byte, only that byte is stored and the
								// backslash is dropped.
								default:
									{
										buffer[position++] = (byte)value;
									}
									continue;
							}
						}
					default:
						{
							buffer[position++] = (byte)value;
						}
						break;
				}
			}

			// If the buffer filled before the closing parenthesis, the rest of the string is read
			// and discarded. Nesting is still counted and the byte after each backslash is
			// skipped, so the stream ends just after the matching ')'. After a normal close depth
			// is 0 and nothing more is read.
			while (depth > 0 && (value = this.stream.ReadByte()) != -1)
			{
				if (value == '\\')
					this.stream.ReadByte();
				else if (value == '(')
					depth++;
				else if (value == ')')
					depth--;
			}

			return result;
		}

		/// <summary>
		/// Reads a hex string after its opening '&lt;', up to '&gt;' or end of stream. Each pair of
		/// hex digits makes one byte, and whitespace and other bytes are ignored, e.g. "48 65&gt;"
		/// gives 0x48 0x65. A final digit without a partner is dropped.
		/// </summary>
		internal int ProcessGroup(byte[] buffer)
		{
			int position = 0, result = buffer.Length;
			bool highPending = false;
			int high = 0, value = 0;
			while (position < buffer.Length)
			{
				value = this.stream.ReadByte();
				switch (value)
				{
					case -1:
					case '>':
						{
							result = position;
							position = buffer.Length;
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
					case 'a':
					case 'b':
					case 'c':
					case 'd':
					case 'e':
					case 'f':
					case 'A':
					case 'B':
					case 'C':
					case 'D':
					case 'E':
					case 'F':
						{
							// highPending flips on every digit, so the first digit of a pair waits
							// in high and is written only together with the second.
							if (highPending)
							{
								buffer[position] = (byte)((high * 16) + DetachPage(value));
								position++;
							}
							else
							{
								high = DetachPage(value);
							}

							highPending = !highPending;
						}
						break;
					case 0:
					case 9:
					case 10:
					case 12:
					case 13:
					case 32:
						break;
				}
			}

			// If the buffer filled first, the remaining bytes up to and including '>' are
			// consumed, so the next token starts after the string.
			while (value != '>' && value != -1)
				value = this.stream.ReadByte();

			return result;
		}

		/// <summary>
		/// Reads the next token into buffer and returns its byte count. The structural tokens '['
		/// ']' '{' '}' '&lt;&lt;' and '&gt;&gt;' return length 0 and only set tokenType. End of
		/// stream gives managerID.
		/// </summary>
		internal int SplitWindow(byte[] buffer, out FunctionInvoker tokenType)
		{
			int length = 0, value = 0;
			bool reading = true;
			while (reading)
			{
				value = this.stream.ReadByte();
				switch (value)
				{
					case -1:
						{
							tokenType = FunctionInvoker.managerID;
							return length;
						}
					case 0:
					case 9:
					case 10:
					case 13:
					case 12:
					case 32:
						// The first whitespace byte is already consumed; EnableView skips the rest
						// and the loop then reads the next token.
						EnableView();
						break;
					case '%':
						EnableTreeNode();
						break;
					case '/':
						{
							length = QuoteAspect(buffer);
							tokenType = FunctionInvoker.currentVersion;
						}
						return length;
					case '(':
						{
							length = ExitBookmark(buffer);
							tokenType = FunctionInvoker.reasonPosition;
						}
						return length;
					// A lone ')' or a single '>' ends the loop and returns -1 with firstData. In
					// the '>' case the byte after it has been read as well.
					case ')':
						{
							tokenType = FunctionInvoker.firstData;
							reading = false;
						}
						break;
					case '<':
						{
							value = this.stream.ReadByte();
							if (value == '<')
							{
								tokenType = FunctionInvoker.firstVersion;
							}
							else
							{
								// The text is not '<<', so the byte just read is pushed back and
								// the text is read as a hex string, reported with the same type as
								// a literal string.
								this.stream.Seek(-1, SeekOrigin.Current);
								length = ProcessGroup(buffer);
								tokenType = FunctionInvoker.reasonPosition;
							}
						}
						return length;
					case '>':
						{
							value = this.stream.ReadByte();
							if (value == '>')
							{
								tokenType = FunctionInvoker.currentManager;
								return length;
							}
							else
							{
								tokenType = FunctionInvoker.firstData;
								reading = false;
							}
						}
						break;
					case '[':
						{
							tokenType = FunctionInvoker.nextLog;
						}
						return length;
					case ']':
						{
							tokenType = FunctionInvoker.wrapperID;
						}
						return length;
					case '{':
						{
							tokenType = FunctionInvoker.propStoreMap;
						}
						return length;
					case '}':
						{
							tokenType = FunctionInvoker.outputInitialized;
						}
						return length;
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
					case '.':
						{
							// The first byte is pushed back so SearchReference can read the sign,
							// digit or '.' itself.
							this.stream.Seek(-1, SeekOrigin.Current);
							length = SearchReference(buffer, out tokenType);
						}
						return length;
					default:
						{
							// A run of regular characters is read the same way as a name, then
							// classified as a keyword, or as parentMessage if it matches none.
							this.stream.Seek(-1, SeekOrigin.Current);
							length = QuoteAspect(buffer);
							tokenType = RebuildTreeNode(buffer, length);
						}
						return length;
				}
			}

			tokenType = FunctionInvoker.firstData;
			return -1;
		}
	}
}
