/*
 * Splits a byte stream of PDF syntax into tokens, one per call to ReplaceFile, and copies each
 * token's decoded bytes into a caller-supplied buffer. ReplaceFile skips whitespace and %
 * comments, then dispatches on the first byte to the readers for names, literal strings, hex
 * strings, numbers and bare keywords, and reports the token kind as an XmlFileFactory value. Every
 * reader shares the one stream held by the instance and reads it forward, stepping back one byte
 * with Seek whenever it has read a byte that belongs to the next token. Callers therefore need a
 * seekable stream and must not move its position between calls.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Wpf
{
	internal class ContextFactory
	{
		#region Fields

		/// <summary>
		/// The source of every byte read here; its position is the tokenizer's only state between
		/// calls.
		/// </summary>
		private PdfStream handlerHeader;

		#endregion //Fields


		#region Constructors

		internal ContextFactory (PdfStream handlerHeader)
		{
			this.handlerHeader = handlerHeader;
		}


		#endregion //Constructors

		#region Methods

		/// <summary>
		/// True only for the ASCII codes of 0-9, A-F and a-f, so an end-of-stream value of -1 gives
		/// false.
		/// </summary>
		internal static bool BatchBuildMethod (int handlerHeader)
		{
			return (handlerHeader >= '0' && handlerHeader <= '9') || (handlerHeader >= 'A' && handlerHeader <= 'F') || (handlerHeader >= 'a' && handlerHeader <= 'f');
		}

		/// <summary>
		/// Turns one hex digit code into its value, e.g. 'c' (99) gives 99 - 97 + 10 = 12; any
		/// other code gives 0, so callers check the digit first.
		/// </summary>
		internal static int GenerateIcon (int handlerHeader)
		{
			if (handlerHeader >= '0' && handlerHeader <= '9')
				return handlerHeader - 48;

			if (handlerHeader >= 'A' && handlerHeader <= 'F')
				return handlerHeader - 65 + 10;

			if (handlerHeader >= 'a' && handlerHeader <= 'f')
				return handlerHeader - 97 + 10;

			return 0;
		}

		/// <summary>
		/// Writes only while the buffer has room and silently drops later bytes, so copying an
		/// undecodable escape cannot index past the end.
		/// </summary>
		private static void AppendByte (byte[] buffer, ref int index, byte value)
		{
			if (index < buffer.Length)
				buffer[index++] = value;
		}

		/// <summary>
		/// Maps a bare token of timerID bytes to its keyword kind: true, trailer, false, null, obj,
		/// endobj, endstream, stream, startxref, R or xref. Each test checks the length before the
		/// bytes, so a longer or shorter token never matches by prefix; "streamX" has length 7 and
		/// falls through.
		/// </summary>
		internal static XmlFileFactory AttachEmulator (byte[] handlerHeader, int timerID)
		{
			// An empty token would make handlerHeader[0] refer to stale buffer contents, so it
			// goes straight to the fallback.
			if (timerID > 0)
			{
				switch ((char)handlerHeader[0])
				{
					//true false
					case 't':
						if (timerID == 4 && handlerHeader[0] == 't' && handlerHeader[1] == 'r' && handlerHeader[2] == 'u' && handlerHeader[3] == 'e')
							return XmlFileFactory.reasonHeader;

						if (timerID == 7 && handlerHeader[0] == 't' && handlerHeader[1] == 'r' && handlerHeader[2] == 'a' && handlerHeader[3] == 'i' && handlerHeader[4] == 'l' && handlerHeader[5] == 'e' && handlerHeader[6] == 'r')
							return XmlFileFactory.firstVersion;

						break;
					case 'f':
						if (timerID == 5 && handlerHeader[0] == 'f' && handlerHeader[1] == 'a' && handlerHeader[2] == 'l' && handlerHeader[3] == 's' && handlerHeader[4] == 'e')
							return XmlFileFactory.messageToken;

						break;
					case 'n':
						if (timerID == 4 && handlerHeader[0] == 'n' && handlerHeader[1] == 'u' && handlerHeader[2] == 'l' && handlerHeader[3] == 'l')
							return XmlFileFactory.currentLine;

						break;
					case 'o':
						if (timerID == 3 && handlerHeader[0] == 'o' && handlerHeader[1] == 'b' && handlerHeader[2] == 'j')
							return XmlFileFactory.outputInstance;

						break;
					case 'e':
						if (timerID == 6 && handlerHeader[0] == 'e' && handlerHeader[1] == 'n' && handlerHeader[2] == 'd' && handlerHeader[3] == 'o' && handlerHeader[4] == 'b' && handlerHeader[5] == 'j')
							return XmlFileFactory.variableInstance;

						if (timerID == 9 && handlerHeader[0] == 'e' && handlerHeader[1] == 'n' && handlerHeader[2] == 'd' && handlerHeader[3] == 's' && handlerHeader[4] == 't' && handlerHeader[5] == 'r' && handlerHeader[6] == 'e' && handlerHeader[7] == 'a' && handlerHeader[8] == 'm')
							return XmlFileFactory.lastOutput;

						break;
					case 's':
						if (timerID == 6 && handlerHeader[0] == 's' && handlerHeader[1] == 't' && handlerHeader[2] == 'r' && handlerHeader[3] == 'e' && handlerHeader[4] == 'a' && handlerHeader[5] == 'm')
							return XmlFileFactory.rootLog;

						if (timerID == 9 && handlerHeader[0] == 's' && handlerHeader[1] == 't' && handlerHeader[2] == 'a' && handlerHeader[3] == 'r' && handlerHeader[4] == 't' && handlerHeader[5] == 'x' && handlerHeader[6] == 'r' && handlerHeader[7] == 'e' && handlerHeader[8] == 'f')
							return XmlFileFactory.rootUserData;

						break;
					case 'R':
						if (timerID == 1 && handlerHeader[0] == 'R')
							return XmlFileFactory.uriMap;

						break;
					case 'x':
						if (timerID == 4 && handlerHeader[0] == 'x' && handlerHeader[1] == 'r' && handlerHeader[2] == 'e' && handlerHeader[3] == 'f')
							return XmlFileFactory.urlList;

						break;
				}
			}
			// Any unrecognized word, or an empty one, is reported as XmlFileFactory.urlHeader.
			return XmlFileFactory.urlHeader;
		}

		/// <summary>
		/// Consumes bytes while PathSite.AttachEmulator accepts them, then steps back so the first
		/// rejected byte is read again by the next reader.
		/// </summary>
		internal void LoadDisk ()
		{
			int handlerHeader;
			bool disabledRightClick;

			do
			{
				handlerHeader = this.handlerHeader.ReadByte ();
				disabledRightClick = PathSite.AttachEmulator (handlerHeader);
			} while (disabledRightClick);

			// At end of stream nothing was consumed past the data, so no step back is made.
			if (handlerHeader != -1)
			{
				long position = this.handlerHeader.Seek (-1, SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Discards the rest of a % comment up to and including the first CR or LF, or up to the
		/// end of the stream.
		/// </summary>
		internal void ConnectPath ()
		{
			int handlerHeader;

			do
			{
				handlerHeader = this.handlerHeader.ReadByte ();
			} while (handlerHeader != '\n' && handlerHeader != '\r' && handlerHeader != -1);
		}

		/// <summary>
		/// Reads a number into the buffer and returns its length; timerID stays
		/// XmlFileFactory.handlerHeader for an integer and becomes XmlFileFactory.timerID once a
		/// '.' is seen. For "12.5 " the bytes 1, 2, '.', 5 are stored, the space is pushed back,
		/// and 4 is returned.
		/// </summary>
		internal int SelectActivator (byte[] handlerHeader, out XmlFileFactory timerID)
		{
			int index = 0;
			timerID = XmlFileFactory.handlerHeader;

			bool isReal = false;
			bool dotFound = false;
			int readedByte = this.handlerHeader.ReadByte ();

			//read first token char
			if (readedByte != -1)
			{
				// A leading '.' skips the integer part and goes straight to the fraction loop; a
				// non-numeric first byte is pushed back and 0 is returned.
				switch (readedByte)
				{
					case '.':
						handlerHeader[index++] = (byte)readedByte;
						timerID = XmlFileFactory.timerID;
						isReal = true;
						break;
					case '-':
					case '+':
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
						handlerHeader[index++] = (byte)readedByte;
						// Despite its name, dotFound marks that an integer part has started and
						// must be read.
						dotFound = true;
						break;
					default:
						this.handlerHeader.Seek (-1, SeekOrigin.Current);
						break;
				}
			}

			//read integer or real
			if (dotFound)
			{
				bool exit = false;
				// The index test keeps a long number from overrunning the buffer; the excess
				// digits remain in the stream.
				while (index < handlerHeader.Length)
				{
					readedByte = this.handlerHeader.ReadByte ();
					if (readedByte != -1)
					{
						switch (readedByte)
						{
							// The dot ends the integer loop and hands over to the fraction loop
							// below.
							case '.':
								handlerHeader[index++] = (byte)readedByte;
								timerID = XmlFileFactory.timerID;
								isReal = true;
								exit = true;
								break;
							case '-':
							case '+':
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
								handlerHeader[index++] = (byte)readedByte;
								break;
							default:
								long position = this.handlerHeader.Seek (-1, SeekOrigin.Current);
								exit = true;
								break;
						}


					}
					else
					{
						exit = true;
					}
					if (exit)
						break;
				}
			}

			//read real
			if (isReal)
			{
				bool exit = false;
				while (index < handlerHeader.Length)
				{
					readedByte = this.handlerHeader.ReadByte ();
					if (readedByte != -1)
					{
						switch (readedByte)
						{
							// A sign after the dot is consumed but not stored.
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
								handlerHeader[index++] = (byte)readedByte;
								break;
							default:
								long position = this.handlerHeader.Seek (-1, SeekOrigin.Current);
								exit = true;
								break;
						}
					}
					else
					{
						exit = true;
					}
					if (exit)
						break;
				}
			}

			return index;
		}

		/// <summary>
		/// Reads a name, whose leading '/' ReplaceFile has already consumed, until a delimiter or
		/// whitespace byte, which is pushed back. A '#' and two hex digits stand for one byte:
		/// "#41" gives (4 &lt;&lt; 4) + 1 = 65.
		/// </summary>
		internal int CheckBuilder (byte[] handlerHeader)
		{
			int index = 0;
			bool exit = false;
			while (index < handlerHeader.Length)
			{
				int readedByte = this.handlerHeader.ReadByte ();
				switch (readedByte)
				{
					case -1:
						exit = true;
						break;
					case '#':
						bool validHex = true;
						// -1 marks a nibble not yet read; the decoded byte is written only when
						// both are set.
						int firstByte = -1;
						int secondByte = -1;

						readedByte = this.handlerHeader.ReadByte ();
						int firstChar = readedByte;
						switch (readedByte)
						{
							case -1:
								AppendByte (handlerHeader, ref index, (byte)'#');
								AppendByte (handlerHeader, ref index, (byte)readedByte);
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
								firstByte = (readedByte - (byte)'0') << 4;
								break;
							case 'a':
							case 'b':
							case 'c':
							case 'd':
							case 'e':
							case 'f':
								firstByte = (readedByte - (byte)'a' + 10) << 4;
								break;
							case 'A':
							case 'B':
							case 'C':
							case 'D':
							case 'E':
							case 'F':
								firstByte = (readedByte - (byte)'A' + 10) << 4;
								break;
							// A '#' not followed by a hex digit is kept literally, with the byte
							// after it.
							default:
								AppendByte (handlerHeader, ref index, (byte)'#');
								AppendByte (handlerHeader, ref index, (byte)readedByte);
								validHex = false;
								break;
						}

						if (exit)
							break;

						if (validHex)
						{
							readedByte = this.handlerHeader.ReadByte ();
							switch (readedByte)
							{
								case -1:
									AppendByte (handlerHeader, ref index, (byte)'#');
									AppendByte (handlerHeader, ref index, (byte)firstChar);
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
									secondByte = readedByte - (byte)'0';
									break;
								case 'a':
								case 'b':
								case 'c':
								case 'd':
								case 'e':
								case 'f':
									secondByte = readedByte - (byte)'a' + 10;
									break;
								case 'A':
								case 'B':
								case 'C':
								case 'D':
								case 'E':
								case 'F':
									secondByte = readedByte - (byte)'A' + 10;
									break;
								// When only the second digit is bad, all three bytes read since
								// '#' are copied as they are.
								default:
									AppendByte (handlerHeader, ref index, (byte)'#');
									AppendByte (handlerHeader, ref index, (byte)firstChar);
									AppendByte (handlerHeader, ref index, (byte)readedByte);
									break;
							}
						}

						if (exit)
							break;

						// Any undecoded escape has already been copied, so nothing more is written
						// for it.
						if (!validHex || firstByte == -1 || secondByte == -1)
						{
							break;
						}

						handlerHeader[index++] = (byte)(firstByte + secondByte);
						break;
					case '/':
					case '<':
					case '>':
					case '[':
					case ']':
					case '{':
					case '}':
					case '(':
					case ')':
					case '%':
					case ' ':
					case '\t':
					case '\r':
					case '\n':
					case '\x0C':
					case '\x00':
						// These bytes end the name and begin the next token or separator, so they
						// are returned to the stream.
						long position = this.handlerHeader.Seek (-1, SeekOrigin.Current);
						exit = true;
						break;
					default:
						handlerHeader[index++] = (byte)readedByte;
						break;
				}
				if (exit)
					break;
			}
			return index;
		}

		/// <summary>
		/// Reads a literal string whose opening '(' is already consumed, which is why the nesting
		/// count starts at 1. Balanced inner parentheses are kept, and the ')' that brings the
		/// count to 0 ends the string without being stored. Returns the length recorded when that
		/// ')' or the end of the stream stops the loop.
		/// </summary>
		internal int CloseConnection (byte[] handlerHeader)
		{
			int index = 0;
			int newLineIndex = 0;
			int bracesCount = 1;
			int readedByte = 0;
			int octalValue = 0;
			while (index < handlerHeader.Length)
			{
				readedByte = this.handlerHeader.ReadByte ();
				switch (readedByte)
				{
					case -1:
						newLineIndex = index;
						// Setting index to the buffer length is how every case leaves the while
						// loop.
						index = handlerHeader.Length; //exit loop
						break;
					case 40:
						bracesCount++;
						handlerHeader[index++] = (byte)readedByte;
						break;
					case 41:
						bracesCount--;
						if (bracesCount == 0)
						{
							newLineIndex = index;
							index = handlerHeader.Length; //exit loop
						}
						else
						{
							handlerHeader[index++] = (byte)readedByte;
						}
						break;
					case 92:
						readedByte = this.handlerHeader.ReadByte ();
						switch (readedByte)
						{
							case -1:
								newLineIndex = index;
								index = handlerHeader.Length; //exit loop
								break;
							// A backslash before a line end is a line continuation and produces no
							// byte.
							case 0x000A:
								break;
							case 'n':
								handlerHeader[index++] = 0x000A;
								break;
							case 'r':
								handlerHeader[index++] = 0x000D;
								break;
							case 't':
								handlerHeader[index++] = 0x0009;
								break;
							case 'b':
								handlerHeader[index++] = 0x0008;
								break;
							case 'f':
								handlerHeader[index++] = 0x000C;
								break;
							case '(':
								handlerHeader[index++] = (byte)'(';
								break;
							case ')':
								handlerHeader[index++] = (byte)')';
								break;
							case '\\':
								handlerHeader[index++] = (byte)'\\';
								break;
							// A backslash before CR also swallows a following LF, so CR LF counts
							// as one line end.
							case '\x000D':
								readedByte = this.handlerHeader.ReadByte ();
								if (readedByte != 0x000A && readedByte != -1)
								{
									long position = this.handlerHeader.Seek (-1, SeekOrigin.Current);
								}
								break;
							// Reads up to three digits as an octal escape: "\101" gives 1, then 1
							// * 8 + 0 = 8, then 8 * 8 + 1 = 65. The first non-digit after a
							// shorter escape is pushed back.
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
								octalValue = readedByte - (byte)('0');

								readedByte = this.handlerHeader.ReadByte ();
								if (readedByte >= '0' && readedByte <= '9')
								{
									octalValue *= 8;
									octalValue += readedByte - (byte)('0');

									readedByte = this.handlerHeader.ReadByte ();
									if (readedByte >= '0' && readedByte <= '9')
									{
										octalValue *= 8;
										octalValue += readedByte - (byte)('0');
									}
									else
									{
										if (readedByte != -1)
										{
											long position = this.handlerHeader.Seek (-1, SeekOrigin.Current);
										}
									}
								}
								else
								{
									if (readedByte != -1)
									{
										long position = this.handlerHeader.Seek (-1, SeekOrigin.Current);
									}
								}
								handlerHeader[index++] = (byte)octalValue;
								break;
							// An unknown escape keeps the byte after the backslash and drops the
							// backslash.
							default:
								handlerHeader[index++] = (byte)readedByte;
								break;
						}
						break;
					default:
						handlerHeader[index++] = (byte)readedByte;
						break;
				}
			}
			return newLineIndex;
		}

		/// <summary>
		/// Reads a hex string whose opening '&lt;' is already consumed, pairing digits into bytes:
		/// "4 1&gt;" gives 0x41 because the space is ignored. Stops at '&gt;', which is consumed,
		/// or at the end of the stream, and returns the number of bytes written.
		/// </summary>
		internal int SelectAssistant (byte[] handlerHeader)
		{
			int index = 0;
			int newLineIndex = 0;
			bool secondValue = false;
			int firstHexValue = 0;
			int readedByte;

			while (index < handlerHeader.Length)
			{
				readedByte = this.handlerHeader.ReadByte ();
				switch (readedByte)
				{
					case -1:
						newLineIndex = index;
						index = handlerHeader.Length; //exit loop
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
						// The first digit of a pair is held in firstHexValue; a digit left
						// unpaired when the string ends is not written.
						if (secondValue)
						{
							handlerHeader[index] = (byte)(firstHexValue * 16 + GenerateIcon (readedByte));
							index++;
						}
						else
						{
							firstHexValue = GenerateIcon (readedByte);
						}
						secondValue = !secondValue;
						break;
					case '>':
						newLineIndex = index;
						index = handlerHeader.Length; //exit loop
						break;
					case ' ':
					case '\t':
					case '\r':
					case '\n':
					case '\x0C':
					case '\x00':
						break;
					// Bytes that are neither hex digits nor '>' are skipped.
					default:
						break;
				}
			}
			return newLineIndex;
		}

		/// <summary>
		/// Reads the next token: the return value is the number of bytes placed in the buffer, 0
		/// for structural tokens, and -1 for a stray ')' or a lone '&gt;'. Whitespace and comments
		/// are consumed in the loop before the token starts.
		/// </summary>
		internal int ReplaceFile (byte[] handlerHeader, out XmlFileFactory timerID)
		{
			int index = 0;
			int readedByte = 0;
			bool whiteSpace = true;
			while (whiteSpace)
			{
				readedByte = this.handlerHeader.ReadByte ();
				switch (readedByte)
				{
					case -1:
						// End of stream before any token gives XmlFileFactory.uriHeader with
						// length 0.
						timerID = XmlFileFactory.uriHeader;
						return index;
					case '%':
						ConnectPath ();
						break;
					case 47:
						index = CheckBuilder (handlerHeader);
						timerID = XmlFileFactory.childLock;
						return index;
					case 40:
						index = CloseConnection (handlerHeader);
						timerID = XmlFileFactory.windowHandle;
						return index;
					case ')':
						timerID = XmlFileFactory.rootGenerator;
						return -1;
					// A second '<' makes the dictionary opener; otherwise the byte is pushed back
					// and a hex string is read.
					case '<':
						readedByte = this.handlerHeader.ReadByte ();
						if (readedByte == '<')
						{
							timerID = XmlFileFactory.firstPath;
						}
						else
						{
							long position = this.handlerHeader.Seek (-1, SeekOrigin.Current);
							index = SelectAssistant (handlerHeader);
							timerID = XmlFileFactory.windowHandle;
						}
						return index;
					case '>':
						readedByte = this.handlerHeader.ReadByte ();
						if (readedByte == '>')
						{
							timerID = XmlFileFactory.namesMap;
							return index;
						}
						timerID = XmlFileFactory.rootGenerator;
						return -1;
					case '[':
						timerID = XmlFileFactory.sessionDisposed;
						return index;
					case ']':
						timerID = XmlFileFactory.logCollection;
						return index;
					case '{':
						timerID = XmlFileFactory.userDataHeader;
						return index;
					case '}':
						timerID = XmlFileFactory.childHandler;
						return index;
					case '.':
					case '-':
					case '+':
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
						// The first byte is pushed back because SelectActivator classifies the
						// token from its own first byte, such as '.' for a real.
						long position2 = this.handlerHeader.Seek (-1, SeekOrigin.Current);
						index = SelectActivator (handlerHeader, out timerID);
						return index;
					case ' ':
					case '\t':
					case '\r':
					case '\n':
					case '\x0C':
					case '\x00':
						LoadDisk ();
						break;
					// Any other byte starts a bare word: it is pushed back, read with the same
					// rules as a name, then matched against the keywords by AttachEmulator.
					default:
						this.handlerHeader.Seek (-1, SeekOrigin.Current);
						index = CheckBuilder (handlerHeader);
						timerID = AttachEmulator (handlerHeader, index);
						return index;
				}
			}
			timerID = XmlFileFactory.rootGenerator;
			return -1;
		}

		#endregion //Methods
	}
}
