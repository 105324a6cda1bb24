/*
 * Splits a seekable PdfStream into PDF-style lexical tokens. ToggleNode is the entry point. It
 * skips whitespace through PrintBookmark and '%' comments through RebuildRegistry. It then
 * dispatches on the first significant byte to a reader for names, literal strings, hex strings,
 * numbers or bare keywords; each reader fills the caller's byte buffer and returns how many bytes
 * it wrote. The token kind comes back through an out DirectoryTree, and OpenDrive classifies bare
 * words against a fixed keyword list. All readers share the one stream field, and several use
 * Seek(-1, Current) to hand back the byte that ended a token, so the next read starts on it.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
	internal class FileScope
	{
		/// <summary>
		/// The stream every instance reader consumes. Because bytes are unread with Seek(-1,
		/// SeekOrigin.Current), the stream must support seeking backwards.
		/// </summary>
		private PdfStream firstGenerator;

		internal FileScope(PdfStream firstGenerator)
		{
			this.firstGenerator = firstGenerator;
		}

		/// <summary>
		/// Returns true exactly for the ASCII hex digits 0-9, A-F and a-f, the same three ranges
		/// PrintTextFile decodes.
		/// </summary>
		internal static bool RegisterOutline(int firstGenerator)
		{
			if (firstGenerator >= 48 && firstGenerator <= 57)
			{
				return true;
			}

			if (firstGenerator >= 65 && firstGenerator <= 70)
			{
				return true;
			}

			return firstGenerator >= 97 && firstGenerator <= 102;
		}

		/// <summary>
		/// Converts an ASCII hex digit to its value 0..15; for example, 'c' (99) gives 99 - 97 + 10
		/// = 12. Any other byte yields 0, which is indistinguishable from '0', so callers must
		/// check the byte first, as DeleteProcess does through its case labels.
		/// </summary>
		internal static int PrintTextFile(int firstGenerator)
		{
			if (firstGenerator >= 48 && firstGenerator <= 57)
			{
				return firstGenerator - 48;
			}

			if (firstGenerator >= 65 && firstGenerator <= 70)
			{
				return (firstGenerator - 65) + 10;
			}

			if (firstGenerator >= 97 && firstGenerator <= 102)
			{
				return (firstGenerator - 97) + 10;
			}

			return 0;
		}

		/// <summary>
		/// Classifies a bare word held in the first childData bytes of the buffer. The first byte
		/// selects a case, then the length and every byte must match a keyword exactly; for
		/// example, "true" with childData 4 gives sessionList. A zero length, a length that fits no
		/// keyword, or an unlisted word falls through to rootSession, and no comparison reads
		/// beyond childData bytes.
		/// </summary>
		internal static DirectoryTree OpenDrive(byte[] firstGenerator, int childData)
		{
			if (childData > 0)
			{
				switch (firstGenerator[0])
				{
					case (byte)'R':

						if (childData == 1 && firstGenerator[0] == (byte)'R')
						{
							return DirectoryTree.addressDisposed;
						}

						break;
					case (byte)'t':
						if (childData == 4)
						{
							if (firstGenerator[0] == (byte)'t' && firstGenerator[1] == (byte)'r' && firstGenerator[2] == (byte)'u' && firstGenerator[3] == (byte)'e')
							{
								return DirectoryTree.sessionList;
							}
						}
						else if (childData == 7)
						{
							if (firstGenerator[0] == (byte)'t' && firstGenerator[1] == (byte)'r' && firstGenerator[2] == (byte)'a' && firstGenerator[3] == (byte)'i' && firstGenerator[4] == (byte)'l' && firstGenerator[5] == (byte)'e' && firstGenerator[6] == (byte)'r')
							{
								return DirectoryTree.currentNames;
							}
						}

						break;
					case (byte)'f':
						if (childData == 5 && firstGenerator[0] == (byte)'f' && firstGenerator[1] == (byte)'a' && firstGenerator[2] == (byte)'l' && firstGenerator[3] == (byte)'s' && firstGenerator[4] == (byte)'e')
						{
							return DirectoryTree.nextOptions;
						}

						break;
					case (byte)'n':
						if (childData == 4 && firstGenerator[0] == (byte)'n' && firstGenerator[1] == (byte)'u' && firstGenerator[2] == (byte)'l' && firstGenerator[3] == (byte)'l')
						{
							return DirectoryTree.nextVariable;
						}

						break;
					case (byte)'o':
						if (childData == 3 && firstGenerator[0] == (byte)'o' && firstGenerator[1] == (byte)'b' && firstGenerator[2] == (byte)'j')
						{
							return DirectoryTree.childManager;
						}

						break;
					case (byte)'e':
						if (childData == 6)
						{
							if (firstGenerator[0] == (byte)'e' && firstGenerator[1] == (byte)'n' && firstGenerator[2] == (byte)'d' && firstGenerator[3] == (byte)'o' && firstGenerator[4] == (byte)'b' && firstGenerator[5] == (byte)'j')
							{
								return DirectoryTree.rootMessage;
							}
						}
						else if (childData == 9)
						{
							if (firstGenerator[0] == (byte)'e' && firstGenerator[1] == (byte)'n' && firstGenerator[2] == (byte)'d' && firstGenerator[3] == (byte)'s' && firstGenerator[4] == (byte)'t' && firstGenerator[5] == (byte)'r' && firstGenerator[6] == (byte)'e' && firstGenerator[7] == (byte)'a' && firstGenerator[8] == (byte)'m')
							{
								return DirectoryTree.lineToken;
							}
						}

						break;
					case (byte)'s':
						if (childData == 6)
						{
							if (firstGenerator[0] == (byte)'s' && firstGenerator[1] == (byte)'t' && firstGenerator[2] == (byte)'r' && firstGenerator[3] == (byte)'e' && firstGenerator[4] == (byte)'a' && firstGenerator[5] == (byte)'m')
							{
								return DirectoryTree.captionID;
							}
						}
						else if (childData == 9)
						{
							if (firstGenerator[0] == (byte)'s' && firstGenerator[1] == (byte)'t' && firstGenerator[2] == (byte)'a' && firstGenerator[3] == (byte)'r' && firstGenerator[4] == (byte)'t' && firstGenerator[5] == (byte)'x' && firstGenerator[6] == (byte)'r' && firstGenerator[7] == (byte)'e' && firstGenerator[8] == (byte)'f')
							{
								return DirectoryTree.parentOutput;
							}
						}

						break;
					case (byte)'x':
						if (childData == 4 && firstGenerator[0] == (byte)'x' && firstGenerator[1] == (byte)'r' && firstGenerator[2] == (byte)'e' && firstGenerator[3] == (byte)'f')
						{
							return DirectoryTree.address;
						}

						break;
				}
			}

			return DirectoryTree.rootSession;
		}

		/// <summary>
		/// Consumes bytes for as long as Component.OpenDrive accepts them, stopping at the first
		/// byte it rejects.
		/// </summary>
		internal void PrintBookmark()
		{
			int nextChar;
			bool retValue;
			do
			{
				nextChar = firstGenerator.ReadByte();
				retValue = Component.OpenDrive(nextChar);
			}
			while (retValue != false);

			// When the stream was at its end, ReadByte advanced nothing, so stepping back would
			// move onto the last real byte instead of the rejected one.
			if (nextChar != -1)
			{
				firstGenerator.Seek(-1, SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Skips the rest of a comment line. The terminator is consumed: a lone LF or a CR ends the
		/// loop. For CRLF only the CR is eaten, and the LF is left for the caller's next read.
		/// </summary>
		internal void RebuildRegistry()
		{
			int nextChar;

			do
			{
				nextChar = firstGenerator.ReadByte();
				if (nextChar == 10)
				{
					break;
				}
			}
			while (nextChar != 13 && nextChar != -1);
		}

		/// <summary>
		/// Reads a numeric token into the buffer and returns its byte count, setting childData to
		/// DirectoryTree.childData once a '.' is seen and leaving it DirectoryTree.firstGenerator
		/// otherwise. For example, "-12.5 " stores "-12.5", returns 5, and leaves the space in the
		/// stream.
		/// </summary>
		internal int RemoveEditor(byte[] firstGenerator, out DirectoryTree childData)
		{
			int returnValue = 0;
			childData = DirectoryTree.firstGenerator;

			bool firstToken = false;
			bool validNumber = false;

			//check sign char
			int nextChar = this.firstGenerator.ReadByte();
			if (nextChar != -1)
			{
				switch (nextChar)
				{
					case '+':
					case '-':
						firstGenerator[returnValue++] = (byte)nextChar;
						validNumber = true;
						break;
					case '.':
						firstGenerator[returnValue++] = (byte)nextChar;
						childData = DirectoryTree.childData;
						firstToken = true;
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
						firstGenerator[returnValue++] = (byte)nextChar;
						validNumber = true;
						break;
					// A byte that cannot start a number is returned to the stream, and neither
					// later phase runs, so the result is 0.
					default:
						this.firstGenerator.Seek(-1, SeekOrigin.Current);
						break;
				}
			}

			// Integer phase: copies signs and digits until the buffer is full, the stream ends, a
			// '.' moves on to the fraction, or another byte is pushed back.
			if (validNumber)
			{
				bool exitLoop = false;
				while (returnValue < firstGenerator.Length)
				{
					nextChar = this.firstGenerator.ReadByte();
					if (nextChar != -1)
					{
						switch (nextChar)
						{
							case '+':
							case '-':
								firstGenerator[returnValue++] = (byte)nextChar;
								break;
							case '.':
								firstGenerator[returnValue++] = (byte)nextChar;
								childData = DirectoryTree.childData;
								firstToken = true;
								exitLoop = true;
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
								firstGenerator[returnValue++] = (byte)nextChar;
								break;
							default:
								this.firstGenerator.Seek(-1, SeekOrigin.Current);
								exitLoop = true;
								break;
						}
					}
					else
					{
						exitLoop = true;
					}

					if (exitLoop)
					{
						break;
					}
				}
			}

			// Fraction phase, entered after a '.' either as the first byte or inside the integer
			// phase. It copies digits only and stops, with a push-back, at the first other byte.
			if (firstToken)
			{
				bool exitLoop = false;
				while (returnValue < firstGenerator.Length)
				{
					nextChar = this.firstGenerator.ReadByte();
					if (nextChar != -1)
					{
						switch (nextChar)
						{
							// A minus sign inside the fraction is consumed but not stored.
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
								firstGenerator[returnValue++] = (byte)nextChar;
								break;
							default:
								this.firstGenerator.Seek(-1, SeekOrigin.Current);
								exitLoop = true;
								break;
						}
					}
					else
					{
						exitLoop = true;
					}

					if (exitLoop)
					{
						break;
					}
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Reads a name or bare word until end of stream, a full buffer, or a whitespace or
		/// delimiter byte, and returns the number of bytes stored. The leading '/' of a name has
		/// already been consumed by ToggleNode.
		/// </summary>
		internal int ReplaceDockingPane(byte[] firstGenerator)
		{
			int returnValue = 0;
			bool exitLoop = false;

			while (returnValue < firstGenerator.Length)
			{
				int nextChar = this.firstGenerator.ReadByte();

				switch (nextChar)
				{
					case -1:
						exitLoop = true;
						break;
					case '\x0':
					case '\x9':
					case '\xa':
					case '\xc':
					case '\xd':
					case '\x20':
					case '%':
					case '/':
					case '(':
					case ')':
					case '<':
					case '>':
					case '[':
					case ']':
					case '{':
					case '}':
						// The delimiter belongs to the next token, so it is pushed back rather
						// than stored.
						this.firstGenerator.Seek(-1, SeekOrigin.Current);
						exitLoop = true;
						break;
					// A '#' escape packs two hex digits into one byte, high nibble first.
					// Malformed escapes are copied literally through AppendNameByte, which stops
					// writing once the buffer is full.
					case '#':
						bool addToArray = true;
						int numberControlState = -1;
						int secondNumber = -1;

						// first hex char
						nextChar = this.firstGenerator.ReadByte();
						switch (nextChar)
						{
							case -1:
								AppendNameByte(firstGenerator, ref returnValue, (byte)'#');
								AppendNameByte(firstGenerator, ref returnValue, (byte)nextChar);
								exitLoop = true;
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
								// The first digit becomes the high nibble; for example, '4' gives
								// 4 << 4 = 64.
								numberControlState = (nextChar - '0') << 4;
								break;
							case 'A':
							case 'B':
							case 'C':
							case 'D':
							case 'E':
							case 'F':
								numberControlState = ((nextChar - 'A') + 10) << 4;
								break;
							case 'a':
							case 'b':
							case 'c':
							case 'd':
							case 'e':
							case 'f':
								numberControlState = ((nextChar - 'a') + 10) << 4;
								break;
							// When the byte after '#' is not hex, '#' and that byte are stored as
							// they are and the second digit is never read.
							default:
								AppendNameByte(firstGenerator, ref returnValue, (byte)'#');
								AppendNameByte(firstGenerator, ref returnValue, (byte)nextChar);
								addToArray = false;
								break;
						}

						if (!exitLoop && addToArray)
						{
							// second hex char
							int secondChar = this.firstGenerator.ReadByte();
							switch (secondChar)
							{
								case -1:
									AppendNameByte(firstGenerator, ref returnValue, (byte)'#');
									AppendNameByte(firstGenerator, ref returnValue, (byte)nextChar);
									exitLoop = true;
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
									secondNumber = (secondChar - '0');
									break;
								case 'A':
								case 'B':
								case 'C':
								case 'D':
								case 'E':
								case 'F':
									secondNumber = (secondChar - 'A') + 10;
									break;
								case 'a':
								case 'b':
								case 'c':
								case 'd':
								case 'e':
								case 'f':
									secondNumber = (secondChar - 'a') + 10;
									break;
								// A bad second digit, as in "#4z", stores all three bytes
								// literally.
								default:
									AppendNameByte(firstGenerator, ref returnValue, (byte)'#');
									AppendNameByte(firstGenerator, ref returnValue, (byte)nextChar);
									AppendNameByte(firstGenerator, ref returnValue, (byte)secondChar);
									break;
							}

							// Combines the nibbles; for example, "#4A" gives 64 + 10 = 74 and
							// "#20" gives 32 + 0 = 32.
							if (!exitLoop && numberControlState != -1 && secondNumber != -1)
							{
								firstGenerator[returnValue++] = (byte)(numberControlState + secondNumber);
							}
						}

						break;
					default:
						firstGenerator[returnValue++] = (byte)nextChar;
						break;
				}

				if (exitLoop)
				{
					break;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Writes value only if index is still inside buffer, then advances index. Overlong escape
		/// output is therefore truncated rather than throwing.
		/// </summary>
		private static void AppendNameByte(byte[] buffer, ref int index, byte value)
		{
			if (index < buffer.Length)
			{
				buffer[index++] = value;
			}
		}

		/// <summary>
		/// Reads a parenthesised string body after its opening '(' and returns the decoded length.
		/// The nesting count starts at 1, so balanced inner parentheses are kept: "a(b)c)" goes 1,
		/// 2, 1, 0 and stores "a(b)c".
		/// </summary>
		internal int OrderBuilder(byte[] firstGenerator)
		{
			int returnValue = 0;
			int length = 0;
			int paranthesisCount = 1;
			int oct = 0;
			int nextChar = 0;

			while (returnValue < firstGenerator.Length)
			{
				nextChar = this.firstGenerator.ReadByte();
				if (nextChar != -1)
				{
					switch (nextChar)
					{
						// Only the ')' that brings the count to zero ends the string and is not
						// stored.
						case ')':
							paranthesisCount--;
							if (paranthesisCount == 0)
							{
								length = returnValue;
								// Setting returnValue to the buffer length is how the loop is
								// left; the real result has already been copied into length.
								returnValue = firstGenerator.Length;
							}
							else
							{
								firstGenerator[returnValue++] = (byte)nextChar;
							}
							break;
						case '(':
							paranthesisCount++;
							firstGenerator[returnValue++] = (byte)nextChar;
							break;
						case '\\':
							nextChar = this.firstGenerator.ReadByte();
							switch (nextChar)
							{
								case -1:
									length = returnValue;
									returnValue = firstGenerator.Length;
									break;
								// A backslash before a line break is a line continuation and
								// stores nothing.
								case '\n':
									break;
								// A backslash followed by CRLF counts as one continuation; any
								// other byte after the CR is pushed back.
								case '\r':
									nextChar = this.firstGenerator.ReadByte();
									if (nextChar != '\n' && nextChar != -1)
									{
										this.firstGenerator.Seek(-1, SeekOrigin.Current);
									}
									break;
								case 'n':
									firstGenerator[returnValue++] = (byte)'\n';
									break;
								case 'r':
									firstGenerator[returnValue++] = (byte)'\r';
									break;
								case 't':
									firstGenerator[returnValue++] = (byte)'\t';
									break;
								case 'b':
									firstGenerator[returnValue++] = (byte)'\b';
									break;
								case 'f':
									firstGenerator[returnValue++] = (byte)'\f';
									break;
								case '(':
									firstGenerator[returnValue++] = (byte)'(';
									break;
								case ')':
									firstGenerator[returnValue++] = (byte)')';
									break;
								case '\\':
									firstGenerator[returnValue++] = (byte)'\\';
									break;
								// Up to three digits are read base 8. For example, "\101" gives 1,
								// then 1 * 8 + 0 = 8, then 8 * 8 + 1 = 65; a non-digit that ends
								// the run early is pushed back.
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
									oct = nextChar - '0';
									nextChar = this.firstGenerator.ReadByte();

									if (nextChar >= '0' && nextChar <= '9')
									{
										oct = (oct * 8) + (nextChar - '0');

										nextChar = this.firstGenerator.ReadByte();
										if (nextChar >= '0' && nextChar <= '9')
										{
											oct = (oct * 8) + (nextChar - '0');
										}
										else if (nextChar != -1)
										{
											this.firstGenerator.Seek(-1, SeekOrigin.Current);
										}
									}
									else if (nextChar != -1)
									{
										this.firstGenerator.Seek(-1, SeekOrigin.Current);
									}
									// The byte cast keeps only the low eight bits, so "\777" (511)
									// is stored as 255.
									firstGenerator[returnValue++] = (byte)oct;
									break;
								default:
									firstGenerator[returnValue++] = (byte)nextChar;
									break;
							}
							break;
						default:
							firstGenerator[returnValue++] = (byte)nextChar;
							break;
					}
				}
				else
				{
					length = returnValue;
					returnValue = firstGenerator.Length;
				}
			}

			return length;
		}

		/// <summary>
		/// Decodes a hex string body after its opening '&lt;' up to '&gt;' or end of stream,
		/// pairing digits into bytes and returning the count stored. Whitespace and any other
		/// non-hex byte are skipped.
		/// </summary>
		internal int DeleteProcess(byte[] firstGenerator)
		{
			int returnValue = 0;
			int length = 0;
			bool exitLoop = false;
			bool numberControl = false;
			int firstNumber = 0;

			while (returnValue < firstGenerator.Length)
			{
				int nextChar = this.firstGenerator.ReadByte();
				switch (nextChar)
				{
					case -1:
						exitLoop = true;
						break;
					case '\x0':
					case '\x9':
					case '\xa':
					case '\xc':
					case '\xd':
					// The continue goes straight to the next read, bypassing the exit check, which
					// is harmless because exitLoop is still false.
					case '\x20': continue;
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
						// numberControl flips on every digit; for example, "4 1" stores
						// firstNumber 4, then (4 << 4) + 1 = 65. If the count of digits is odd,
						// the last one stays in firstNumber and is never written.
						if (numberControl)
						{
							firstGenerator[returnValue] = (byte)((firstNumber << 4) + PrintTextFile(nextChar));
							returnValue++;
						}
						else
						{
							firstNumber = PrintTextFile(nextChar);
						}
						numberControl = !numberControl;
						break;
					case '>':
						exitLoop = true;
						break;
				}

				if (exitLoop)
				{
					length = returnValue;
					break;
				}
			}

			return length;
		}

		/// <summary>
		/// Returns the next token's bytes in the buffer, its kind in childData, and its byte count.
		/// Structural tokens such as '[', '{' and '&lt;&lt;' write nothing and return 0. Whitespace
		/// and comments loop back for another byte, so the first significant byte picks the reader,
		/// and childData is assigned on every path out.
		/// </summary>
		internal int ToggleNode(byte[] firstGenerator, out DirectoryTree childData)
		{
			int returnValue = 0;
			int nextChar = 0;
			bool loop = true;

			while (loop)
			{
				nextChar = this.firstGenerator.ReadByte();
				switch (nextChar)
				{
					case -1:
						childData = DirectoryTree.categoryAvailable;
						return returnValue;

					case '\x0':
					case '\x9':
					case '\xa':
					case '\xc':
					case '\xd':
					case '\x20':
						PrintBookmark();
						break;

					case '%':
						RebuildRegistry();
						break;

					case '/':
						// The '/' is already consumed, so the stored name excludes it.
						returnValue = ReplaceDockingPane(firstGenerator);
						childData = DirectoryTree.rootHandler;
						return returnValue;

					case '(':
						returnValue = OrderBuilder(firstGenerator);
						childData = DirectoryTree.nextReason;
						return returnValue;

					case ')':
						loop = false;
						childData = DirectoryTree.lineCount;
						break;

					// Distinguishes '<<' from a hex string. A single '<' puts back the byte read
					// after it so that DeleteProcess starts on the first hex digit.
					case '<':
						nextChar = this.firstGenerator.ReadByte();
						if (nextChar == '<')
						{
							childData = DirectoryTree.windowSet;
						}
						else
						{
							this.firstGenerator.Seek(-1, SeekOrigin.Current);
							returnValue = DeleteProcess(firstGenerator);
							childData = DirectoryTree.nextReason;
						}
						return returnValue;

					case '>':
						nextChar = this.firstGenerator.ReadByte();
						if (nextChar == '>')
						{
							childData = DirectoryTree.reasonSet;
							return returnValue;
						}
						childData = DirectoryTree.lineCount;
						loop = false;
						break;

					case '[':
						childData = DirectoryTree.rootOptions;
						return returnValue;

					case ']':
						childData = DirectoryTree.namesInitialized;
						return returnValue;

					case '{':
						childData = DirectoryTree.firstVersion;
						return returnValue;

					case '}':
						childData = DirectoryTree.filterToken;
						return returnValue;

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
						// The first byte is pushed back so that RemoveEditor sees the sign, point
						// or digit itself.
						this.firstGenerator.Seek(-1, SeekOrigin.Current);
						returnValue = RemoveEditor(firstGenerator, out childData);
						return returnValue;

					default:
						// Any other byte starts a bare word; it is read like a name and then
						// matched against the keyword list.
						this.firstGenerator.Seek(-1, SeekOrigin.Current);
						returnValue = ReplaceDockingPane(firstGenerator);
						childData = OpenDrive(firstGenerator, returnValue);
						return returnValue;
				}
			}

			// Only a stray ')' or a '>' not followed by a second '>' ends the loop, and both
			// report lineCount with a count of -1.
			childData = DirectoryTree.lineCount;
			return -1;
		}
	}
}
