/*
 * Splits a PDF byte stream into tokens. ReadToken skips whitespace and % comments, then picks a
 * reader by the first significant byte (ReadName, ReadLiteralString, ReadHexString or ReadNumber),
 * or classifies a delimiter or bare keyword itself, and reports the kind through an out
 * FileService value. Each reader writes decoded bytes into the caller's buffer, reads no further
 * once that buffer is full, and returns the count written. The only shared state is the position
 * of the wrapped stream, so a reader that reads one byte too far seeks back by one, and the next
 * call starts on that byte.
 */
using System.IO;

namespace MivaFen.Render.Xamarin.Android
{
	internal class PdfLexer
	{
		/// <summary>
		/// Its read position is the lexer's whole state: readers advance it with ReadByte and push
		/// a byte back with Seek(-1, SeekOrigin.Current).
		/// </summary>
		private MivaFen.Core.PdfStream stream;

		internal PdfLexer(MivaFen.Core.PdfStream stream)
		{
			this.stream = stream;
		}

		/// <summary>
		/// Takes an int so that the -1 ReadByte returns at end of stream simply counts as no hex
		/// digit; accepts 0-9, A-F and a-f.
		/// </summary>
		internal static bool IsHexDigit(int value)
		{
			if (value < '0' || value > '9')
				if (value < 'A' || value > 'F')
					if (value < 'a' || value > 'f')
						return false;
			return true;
		}

		/// <summary>
		/// Maps a hex digit to 0-15, e.g. 'c' gives 'c' - 'a' + 10 = 12; any other value yields 0,
		/// so callers check the byte first, as ReadHexString does through its case labels.
		/// </summary>
		internal static int HexDigitValue(int value)
		{
			if (value >= '0' && value <= '9')
				return value - '0';
			else if (value >= 'A' && value <= 'F')
				return value - 'A' + 10;
			else if (value >= 'a' && value <= 'f')
				return value - 'a' + 10;
			return 0;
		}

		/// <summary>
		/// Compares the first length bytes of the buffer, case-sensitively and at exact length,
		/// against R, true, trailer, false, null, obj, endobj, endstream, stream, startxref and
		/// xref, and returns the matching FileService member; the switch on the first byte narrows
		/// the comparison to a few candidates.
		/// </summary>
		internal static FileService GetKeyword(byte[] buffer, int length)
		{
			if (length > 0)
			{
				switch (buffer[0])
				{
					case (byte)'R':
						if (length == 1 && buffer[0] == 'R')
							return FileService.lastCaption;
						break;

					case (byte)'t':
						if (length == 4 && buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'u' && buffer[3] == 'e')
							return FileService.windowEnabled;
						else if (length == 7 &&
							buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'a' && buffer[3] == 'i' &&
							buffer[4] == 'l' && buffer[5] == 'e' && buffer[6] == 'r')
							return FileService.generatorPosition;
						break;

					case (byte)'f':
						if (length == 5 &&
							buffer[0] == 'f' && buffer[1] == 'a' && buffer[2] == 'l' && buffer[3] == 's' &&
							buffer[4] == 'e')
							return FileService.lineHeader;
						break;

					case (byte)'n':
						if (length == 4 &&
							buffer[0] == 'n' && buffer[1] == 'u' && buffer[2] == 'l' && buffer[3] == 'l')
							return FileService.versionToken;
						break;

					case (byte)'o':
						if (length == 3 && buffer[0] == 'o' && buffer[1] == 'b' && buffer[2] == 'j')
							return FileService.parentVariable;
						break;

					case (byte)'e':
						if (length == 6 &&
							buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd' && buffer[3] == 'o' &&
							buffer[4] == 'b' && buffer[5] == 'j')
							return FileService.timerLength;
						else if (length == 9 &&
									buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd' && buffer[3] == 's' &&
									buffer[4] == 't' && buffer[5] == 'r' && buffer[6] == 'e' &&
									buffer[7] == 'a' && buffer[8] == 'm')
							return FileService.generatorList;
						break;

					case (byte)'s':
						if (length == 6 &&
							buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'r' && buffer[3] == 'e' &&
							buffer[4] == 'a' && buffer[5] == 'm')
							return FileService.parentVersion;
						else if (length == 9 &&
							buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'a' && buffer[3] == 'r' &&
							buffer[4] == 't' && buffer[5] == 'x' && buffer[6] == 'r' && buffer[7] == 'e' &&
							buffer[8] == 'f')
							return FileService.previousOptions;
						break;

					case (byte)'x':
						if (length == 4 && buffer[0] == 'x' && buffer[1] == 'r' && buffer[2] == 'e' && buffer[3] == 'f')
							return FileService.idAvailable;
						break;
				}

			}
			// Reached for length zero and for any other word, such as 'tru' or 'trueX', since a
			// keyword must match at its full length.
			return FileService.handlerPosition;
		}

		/// <summary>
		/// Reads up to the first byte PdfUtility.IsWhitespace rejects, then steps back one so that
		/// byte is read next; at end of stream nothing is stepped back.
		/// </summary>
		internal void SkipWhitespace()
		{
			int value;
			var isWhitespace = true;
			do
			{
				value = stream.ReadByte();
				isWhitespace = PdfUtility.IsWhitespace(value);

			} while (isWhitespace);

			//restore previouse now
			if (value != -1)
				// search back skips the last characted requested internaly by ReadByte, need to bring it back
				stream.Seek(-1, SeekOrigin.Current);
		}

		/// <summary>
		/// Consumes bytes through the first '\n' or '\r', or to end of stream; for a '\r\n' ending
		/// only the '\r' is taken, and ReadToken later skips the leftover '\n' as whitespace.
		/// </summary>
		internal void SkipLine()
		{
			int value;
			do
			{
				value = this.stream.ReadByte();
				if (value == '\n')
					break;
			} while (value != '\r' && value != -1);
		}

		/// <summary>
		/// Reads in up to three phases: a first byte (dot, sign or digit), an integer part, then a
		/// fraction part after a dot. tokenType stays FileService.reasonCount unless a dot is seen,
		/// when it becomes FileService.nextNames. Tracing '-12.5 ': '-' is stored and counts as a
		/// start, '1' and '2' follow, '.' moves to the fraction loop, '5' is stored and the space
		/// is pushed back, giving 5 bytes '-12.5'.
		/// </summary>
		internal int ReadNumber(byte[] buffer, out FileService tokenType)
		{
			int length = 0;
			tokenType = FileService.reasonCount;

			int hasDot = 0;
			int hasDigits = 0;

			// At end of stream nothing is written and 0 is returned with reasonCount.
			int value = this.stream.ReadByte();
			if (value != -1)
			{
				switch (value)
				{
					case '.':
						buffer[length++] = (byte)value;
						tokenType = FileService.nextNames;
						hasDot = 1;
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
						buffer[length++] = (byte)value;
						hasDigits = 1;
                        break;

                    // A byte that cannot start a number is pushed back and 0 is returned, so the
                    // caller still sees it.
                    default:
						this.stream.Seek(-1, SeekOrigin.Current);
                        break;
				}

                // A leading dot skips this loop and goes straight to the fraction part, so '.5'
                // yields '.5' as nextNames.
                if (hasDigits > 0)
				{
					var done = false;
					while (length < buffer.Length)
					{
						value = this.stream.ReadByte();
						if (value != -1)
						{
							switch (value)
							{
								case '.':
									buffer[length++] = (byte)value;
									tokenType = FileService.nextNames;
									hasDot = 1;
									done = true;
                                    break;

                                // Signs are taken anywhere in the integer part, so '1-2' stays one
                                // three-byte token.
                                case '+':
								case '-':
									buffer[length++] = (byte)value;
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
									buffer[length++] = (byte)value;
                                    break;

                                default:
                                    this.stream.Seek(-1, SeekOrigin.Current);
                                    done = true;
                                    break;
                            }
						}
						else
							done = true;

                        // Leaving because the buffer is full pushes nothing back, so further
                        // digits stay in the stream for the next call.
                        if (done)
							break;
					}
				}

				if (hasDot > 0)
				{
					var done = false;
					while (length < buffer.Length)
					{
						value = this.stream.ReadByte();
						if (value != -1)
						{
							switch (value)
							{
								// In the fraction part a '-' is consumed but not stored.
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
									buffer[length++] = (byte)value;
									break;

								default:
									this.stream.Seek(-1, SeekOrigin.Current);
									done = true;
									break;
							}
						}
						else
							done = true;

						if (done)
							break;
					}
				}
			}
			return length;
		}

		/// <summary>
		/// Reads a name after ReadToken has consumed its '/', and also reads bare keywords. It
		/// stops at whitespace, a delimiter, '%', end of stream or a full buffer, and pushes the
		/// stopping byte back so it starts the next token. A '#' followed by two hex digits becomes
		/// one byte, e.g. '#41' gives (4 &lt;&lt; 4) + 1 = 65.
		/// </summary>
		internal int ReadName(byte[] buffer)
		{
			var length = 0;
			var done = false;

			while (length < buffer.Length)
			{
				var value = this.stream.ReadByte();
				switch (value)
				{
					case -1:
						done = true;
                        break;
					case ' ':
					case '\f':
					case '\n':
					case '\r':
					case '\t':
					case '\0':
						this.stream.Seek(-1, SeekOrigin.Current);
						done = true;
                        break;
                    case '(':
					case ')':
					case '<':
					case '>':
					case '[':
					case ']':
					case '{':
					case '}':
					case '/':
					case '%':
						this.stream.Seek(-1, SeekOrigin.Current);
						done = true;
                        break;
                    // If the byte after '#' is not a hex digit, '#' and that byte are stored as
                    // they are and the next byte is read normally, so '#zz' stays '#zz'; a valid
                    // first digit with an invalid second stores all three bytes, so '#4z' stays
                    // '#4z'.
                    case '#':
						#region '#' case
						var isHex = true;
						int high = -1;
						int low = -1;

						var first = this.stream.ReadByte();
						switch (first)
						{
							case -1:
								buffer[length++] = (byte)'#';
								if (length < buffer.Length) buffer[length++] = (byte)first;
								done = true;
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
								high = (first - '0') << 4;
                                break;
                            case 'A':
							case 'B':
							case 'C':
							case 'D':
							case 'E':
							case 'F':
								// Shift binds more loosely than addition, so this is (first - 'A'
								// + 10) << 4; 'B' gives 11 << 4 = 176.
								high = first - 'A' + 10 << 4;
                                break;
                            case 'a':
							case 'b':
							case 'c':
							case 'd':
							case 'e':
							case 'f':
								high = first - 'a' + 10 << 4;
                                break;
                            default:
								buffer[length++] = (byte)'#';
								if (length < buffer.Length) buffer[length++] = (byte)first;
								isHex = false;
                                break;
                        }
                        // This break leaves only the switch on value; the check of done after the
                        // switch then ends the loop.
                        if (done)
                            break;
						if (isHex)
						{
							var second = this.stream.ReadByte();
							switch (second)
							{
								case -1:
									buffer[length++] = (byte)'#';
									if (length < buffer.Length) buffer[length++] = (byte)first;
									done = true;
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
									low = second - '0';
                                    break;
                                case 'A':
								case 'B':
								case 'C':
								case 'D':
								case 'E':
								case 'F':
									low = second - 'A' + 10;
                                    break;
                                case 'a':
								case 'b':
								case 'c':
								case 'd':
								case 'e':
								case 'f':
									low = second - 'a' + 10;
                                    break;
                                default:
									buffer[length++] = (byte)'#';
									if (length < buffer.Length) buffer[length++] = (byte)first;
									if (length < buffer.Length) buffer[length++] = (byte)second;
                                    break;
                            }
						}
						// The combined byte is written only when both nibbles were found; each
						// fallback above has already written its literal bytes.
						if (!done && (high != -1) && (low != -1))
							buffer[length++] = (byte)(high + low);

						break;
                    #endregion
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
		/// Reads a literal string whose '(' ReadToken has already consumed. depth counts unclosed
		/// parentheses, so '(a(b)c)' yields 'a(b)c': inner pairs are kept, and the ')' that brings
		/// depth to zero ends the string without being stored. Backslash escapes are decoded, and
		/// the count of bytes written is returned, also when end of stream or a full buffer stops
		/// the read first.
		/// </summary>
		internal int ReadLiteralString(byte[] buffer)
		{
			var position = 0;
			// -1 means no end has been found yet; a full buffer leaves it at -1 and the position
			// is returned instead.
			var length = -1;
			int depth = 1;
			int octal = 0;
			int value = 0;
			while (position < buffer.Length)
			{
				value = this.stream.ReadByte();
				switch (value)
				{
					case -1:
						length = position;
						// A break would leave only the switch, so moving position to buffer.Length
						// is what ends the while loop.
						position = buffer.Length;
                        break;
                    case '(':
						depth++;
						buffer[position++] = (byte)value;
                        break;
                    case ')':
						if (--depth == 0)
						{
							length = position;
							position = buffer.Length;
						}
						else
							buffer[position++] = (byte)value;
                        break;
                    case '\\':
						value = this.stream.ReadByte();
						switch (value)
						{
							case -1:
								length = position;
								position = buffer.Length;
                                break;
                            case (byte)'n':
								buffer[position++] = (byte)'\n';
                                break;
                            case (byte)'r':
								buffer[position++] = (byte)'\r';
                                break;
                            case (byte)'t':
								buffer[position++] = (byte)'\t';
                                break;
                            case (byte)'b':
								buffer[position++] = (byte)'\b';
                                break;
                            case (byte)'f':
								buffer[position++] = (byte)'\f';
                                break;
                            case (byte)'(':
								buffer[position++] = (byte)'(';
                                break;
                            case (byte)')':
								buffer[position++] = (byte)')';
                                break;
                            // A backslash before a line end joins the lines: '\r', '\r\n' and,
                            // further down, '\n' after a backslash store nothing.
                            case '\r':
								value = this.stream.ReadByte();
								if (value != '\n' && value != -1)
									this.stream.Seek(-1, SeekOrigin.Current);
                                break;

                            case (byte)'\\':
								buffer[position++] = (byte)'\\';
                                break;
                            case '0':
							case (byte)'1':
							case (byte)'2':
							case (byte)'3':
							case (byte)'4':
							case (byte)'5':
							case (byte)'6':
							case (byte)'7':
							case (byte)'8':
							case (byte)'9':
								// Up to three digits are combined, each shifting the value left
								// three bits, so '\101' gives (1 << 6) + (0 << 3) + 1 = 65; the
								// first byte that is not a digit is pushed back, and the cast
								// keeps the low eight bits.
								octal = value - '0';

								//One octal % Two possible
								value = this.stream.ReadByte();
								if (value >= '0' && value <= '9')
								{
									octal = (octal << 3) + (value - '0');

									//One octal % Three should be possible
									value = this.stream.ReadByte();
									if (value >= '0' && value <= '9')
										octal = (octal << 3) + (value - '0');
									else if (value != -1)
										this.stream.Seek(-1, SeekOrigin.Current);
								}
								else if (value != -1)
									this.stream.Seek(-1, SeekOrigin.Current);
								buffer[position++] = (byte)octal;
                                break;
                            case '\n':
                                break;
                            // Any other escaped byte is stored without its backslash, e.g. '\q'
                            // gives 'q'.
                            default:
								buffer[position++] = (byte)value;
                                break;
                        }
                        break;
                    default:
						buffer[position++] = (byte)value;
                        break;
                }
			}


			if (length == -1)
				length = position;
			return length;
		}

		/// <summary>
		/// Reads a hex string after its '&lt;'. Digits are paired high then low, so '&lt;48 65&gt;'
		/// gives the bytes 0x48 and 0x65, and '&gt;' or end of stream ends the read. Bytes with no
		/// case, such as spaces, '\n', '\t' or letters past f, are skipped.
		/// </summary>
		internal int ReadHexString(byte[] buffer)
		{
			int position = 0;
			int length = -1;
			bool hasHigh = false;
			int high = 0;

			while (position < buffer.Length)
			{
				int value = this.stream.ReadByte();
				switch (value)
				{
					case -1:
						length = position;
						position = buffer.Length;
                        break;
                    case ' ':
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
						if (hasHigh)
							buffer[position++] = (byte)(high * 16 + HexDigitValue(value));
						else
							high = HexDigitValue(value);
						// hasHigh flips on every digit; when the string ends on an odd digit, that
						// pending high nibble is not written, so '<4>' gives zero bytes.
						hasHigh = !hasHigh;
                        break;
                    case '>':
						length = position;
						position = buffer.Length;
                        break;
                    case '\f':
					case '\r':
						break;
				}
			}


			if (length == -1)
				length = position;
			return length;
		}

		/// <summary>
		/// Skips whitespace and % comments, then the first significant byte picks a reader or a
		/// delimiter kind. Single-byte delimiters, '&lt;&lt;' and '&gt;&gt;' return length 0 with
		/// only tokenType set. A lone ')', or a '&gt;' not followed by another '&gt;', leaves the
		/// loop and returns -1 with FileService.rootWrapper.
		/// </summary>
		internal int ReadToken(byte[] buffer, out FileService tokenType)
		{
			var length = 0;
			var value = 0;

			var reading = true;
			while (reading)
			{
				value = this.stream.ReadByte();
				switch (value)
				{
					// End of stream yields FileService.activeWrapper with length 0.
					case -1:
						tokenType = FileService.activeWrapper;
						return length;

					case '\0':
					case '\t':
					case '\n':
					case '\f':
					case '\r':
					case ' ':
						// The byte just read was whitespace already, and SkipWhitespace consumes
						// the rest of the run.
						SkipWhitespace();
						continue;

					case '%':
						//#2 - comment
						SkipLine();
						continue;

					case '/':
						//#3 - name
						length = ReadName(buffer);
						tokenType = FileService.urlInstance;
						return length;

					case '(':
						//#4 - string
						length = ReadLiteralString(buffer);
						tokenType = FileService.lastHandler;
						return length;

					case ')':
						tokenType = FileService.rootWrapper;
						reading = false;
						continue;

					case '<':
						value = this.stream.ReadByte();
						if (value == '<')
							tokenType = FileService.rootData;
						else
						{
							//#5 - hex string
							this.stream.Seek(-1, SeekOrigin.Current);
							length = ReadHexString(buffer);
							tokenType = FileService.lastHandler;
						}
						return length;

					case '>':
						// The byte after a single '>' is consumed here and not pushed back.
						value = this.stream.ReadByte();
						if (value == '>')
						{
							//#6 - double arrows >>
							tokenType = FileService.sessionLength;
							return length;
						}
						else
						{
							tokenType = FileService.rootWrapper;
							reading = false;
						}
						continue;

					case '[':
						//#7 - left array
						tokenType = FileService.sessionCount;
						return length;

					case ']':
						//#8 - right array
						tokenType = FileService.lastUri;
						return length;

					case '{':
						//#9 - left curly bracket
						tokenType = FileService.propStoreDisposed;
						return length;

					case '}':
						//#10 - right curly bracket
						tokenType = FileService.sessionSet;
						return length;

					case '-':
					case '+':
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
						//#11 - number
						this.stream.Seek(-1, SeekOrigin.Current);
						length = ReadNumber(buffer, out tokenType);
						return length;

					default:
						this.stream.Seek(-1, SeekOrigin.Current);
						// Any other byte starts a bare word; GetKeyword names the keywords it
						// knows and gives FileService.handlerPosition for all others.
						length = ReadName(buffer);
						tokenType = GetKeyword(buffer, length);
						return length;
				}
			}
			tokenType = FileService.rootWrapper;
			return -1;
		}
	}
}
