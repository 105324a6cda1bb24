/*
 * Splits bytes read from a PdfStream into PDF-style tokens. ExtractMemory is the entry point: it
 * reads one byte, skips whitespace and '%' comments, and either hands off to a reader for names,
 * literal strings, hex strings or numbers, or classifies a bare word with ReduceNetwork. Each
 * reader fills the caller's buffer and returns its length, and the token kind comes back through
 * an out NetworkSet. The number, name and whitespace readers stop at the first byte that does not
 * belong and step back over it, so the next read sees that byte.
 */
using System.IO;
using MivaFen.Core;

#pragma warning disable 1591

namespace MivaFen.Win
{
	internal class ResourceContext
	{
		/// <summary>
		/// This is the stream every instance method reads. In methods whose buffer parameter is
		/// also named dataSet, this.dataSet is the stream and dataSet is the output buffer.
		/// </summary>
		private PdfStream dataSet = null;

		internal ResourceContext(PdfStream dataSet)
		{
			this.dataSet = dataSet;
		}
		
		/// <summary>
		/// Returns true for the ASCII codes of 0-9, A-F and a-f, and false for anything else,
		/// including -1 at end of stream.
		/// </summary>
		internal static bool NavigateActivity(int dataSet)
		{
			if (dataSet >= 48 && dataSet <= 57) //0-9
			{
				return true;
			}
			else if (dataSet >= 65 && dataSet <= 70) //A-F
			{
				return true;
			}
			else if (dataSet >= 97 && dataSet <= 102) //a-f
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Turns a hex digit's ASCII code into its value; for example, 'C' (67) gives 67 - 65 + 10
		/// = 12. Any other code gives 0, so callers must filter first, as JoinBuilder does with its
		/// case labels.
		/// </summary>
		internal static int AttachFile(int dataSet)
		{
			if (dataSet >= 48 && dataSet <= 57) //0-9
			{
				return dataSet - 0x30;
			}
			else if (dataSet >= 65 && dataSet <= 70) //A-F
			{
				return dataSet - 0x41 + 0xa;
			}
			else if (dataSet >= 97 && dataSet <= 102) //a-f
			{
				return dataSet - 0x61 + 0xa;
			}
			return 0;
		}

		/// <summary>
		/// Matches the first keywordsList bytes against fixed words (R, true, trailer, false, null,
		/// obj, endobj, endstream, stream, startxref, xref). It switches on the first byte, then
		/// checks the length and every byte; an empty or unmatched word gives NetworkSet.colorMap.
		/// </summary>
		internal static NetworkSet ReduceNetwork(byte[] dataSet, int keywordsList)
		{
			// This guard keeps a zero-length word from touching dataSet[0].
			if (keywordsList > 0)
			{
				switch (dataSet[0])
				{
					case 0x52: //R
						if (keywordsList == 1 && dataSet[0] == 'R')
							return NetworkSet.lineList;
						break;
					case 0x74: //t
						if (keywordsList == 4 && dataSet[0] == 't' && dataSet[1] == 'r' && dataSet[2] == 'u' && dataSet[3] == 'e')
							return NetworkSet.valuesHandle;
						else if (keywordsList == 7 && dataSet[0] == 't' && dataSet[1] == 'r' && dataSet[2] == 'a' && dataSet[3] == 'i' && dataSet[4] == 'l' && dataSet[5] == 'e' && dataSet[6] == 'r')
							return NetworkSet.managerCache;
						break;
					case 0x66: //f
						if (keywordsList == 5 && dataSet[0] == 'f' && dataSet[1] == 'a' && dataSet[2] == 'l' && dataSet[3] == 's' && dataSet[4] == 'e')
							return NetworkSet.previousQuery;
						break;
					case 0x6e: //n
						if (keywordsList == 4 && dataSet[0] == 'n' && dataSet[1] == 'u' && dataSet[2] == 'l' && dataSet[3] == 'l')
							return NetworkSet.captionInitialized;
						break;
					case 0x6F: //o
						if (keywordsList == 3 && dataSet[0] == 'o' && dataSet[1] == 'b' && dataSet[2] == 'j')
							return NetworkSet.outputDisposed;
						break;
					case 0x65: //e
						if (keywordsList == 6 && dataSet[0] == 'e' && dataSet[1] == 'n' && dataSet[2] == 'd' && dataSet[3] == 'o' && dataSet[4] == 'b' && dataSet[5] == 'j')
							return NetworkSet.rootSyncObject;
						else if (keywordsList == 9 && dataSet[0] == 'e' && dataSet[1] == 'n' && dataSet[2] == 'd' && dataSet[3] == 's' && dataSet[4] == 't' && dataSet[5] == 'r' && dataSet[6] == 'e' && dataSet[7] == 'a' && dataSet[8] == 'm')
							return NetworkSet.fontCache;
						break;
					case 0x73: //s
						if (keywordsList == 6 && dataSet[0] == 's' && dataSet[1] == 't' && dataSet[2] == 'r' && dataSet[3] == 'e' && dataSet[4] == 'a' && dataSet[5] == 'm')
							return NetworkSet.activeContainer;
						else if (keywordsList == 9 && dataSet[0] == 's' && dataSet[1] == 't' && dataSet[2] == 'a' && dataSet[3] == 'r' && dataSet[4] == 't' && dataSet[5] == 'x' && dataSet[6] == 'r' && dataSet[7] == 'e' && dataSet[8] == 'f')
							return NetworkSet.idCache;
						break;
					case 0x78: //x
						if (keywordsList == 4 && dataSet[0] == 'x' && dataSet[1] == 'r' && dataSet[2] == 'e' && dataSet[3] == 'f')
							return NetworkSet.addressHandle;
						break;
				}
			}
			return NetworkSet.colorMap;
		}

		/// <summary>
		/// Keeps reading while DiskAttribute.ReduceNetwork returns true, then steps back one byte
		/// so the first rejected byte is read next; at end of stream (-1) it does not step back.
		/// </summary>
		internal void DisconnectComponent()
		{
			bool doLoop;
			int chr;
			do
			{
				chr = dataSet.ReadByte();
				doLoop = DiskAttribute.ReduceNetwork(chr);
			}
			while(doLoop);
			if (chr != -1)
			{
				dataSet.Seek(-1, System.IO.SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Skips up to and including the next LF or CR, or stops at end of stream. After a CR LF
		/// pair the LF stays unread, and ExtractMemory later skips it as whitespace.
		/// </summary>
		internal void AllocateRegistry()
		{
			do
			{
				int chr = dataSet.ReadByte();
				if (chr == 10)
					break;
				else if (chr == 13)
					break;
				else if (chr == -1)
					break;
			}
			while(true);
		}

		/// <summary>
		/// Reads a number into the buffer and returns its length. The kind starts as
		/// NetworkSet.dataSet and becomes NetworkSet.keywordsList once a '.' is seen. If the first
		/// byte cannot start a number, it is stepped back and 0 is returned. Example: the input
		/// -12.5/ writes -12.5, returns 5 with NetworkSet.keywordsList, and leaves '/' unread.
		/// </summary>
		internal int LoadRegistry(byte[] dataSet, out NetworkSet keywordsList)
		{
			int index = 0;
			keywordsList = NetworkSet.dataSet;
			bool isFloat = false;
			bool isNumber = false;
			int chr = this.dataSet.ReadByte();
			if (chr != -1)
			{
				// The first byte is stored without a bounds check, so the buffer must hold at
				// least one byte.
				switch (chr)
				{
					case '.': //prefer float.
						dataSet[index] = (byte)chr;
						index++;
						keywordsList = NetworkSet.keywordsList;
						isFloat = true;
						break;
					case '-': //explicitly declared number
					case '+':
					case '0': //beginning of the number - always number,
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
						dataSet[index] = (byte)chr;
						index++;
						isNumber = true;
						break;
					default:
						this.dataSet.Seek(-1, System.IO.SeekOrigin.Current);
						break;
				}
			}
			// Integer part: digits and signs are stored wherever they appear. A '.' is stored and
			// hands over to the fraction loop, and any other byte is stepped back and ends the
			// number.
			if (isNumber)
			{
				bool bBreak = false;
				// Both loops stop when the buffer is full and leave any remaining digits in the
				// stream.
				while (index < dataSet.Length)
				{
					chr = this.dataSet.ReadByte();
					if (chr != -1)
					{
						switch (chr)
						{
							case '.':
								dataSet[index] = (byte)chr;
								index++;
								keywordsList = NetworkSet.keywordsList;
								isFloat = true;
								bBreak = true;
								break;
							case '-':
							case '+':
								dataSet[index] = (byte)chr;
								index++;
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
								dataSet[index] = (byte)chr;
								index++;
								break;
							default:
								this.dataSet.Seek(-1, System.IO.SeekOrigin.Current);
								bBreak = true;
								break;
						}
					}
					else
					{
						bBreak = true;
					}
					if (bBreak)
						break;
				}
			}
			// Fraction part: digits are stored and '-' is consumed without being stored. Any other
			// byte, including '+' or a second '.', is stepped back and ends the number.
			if (isFloat)
			{
				bool bBreak = false;
				while (index < dataSet.Length)
				{
					chr = this.dataSet.ReadByte();
					if (chr != -1)
					{
						switch (chr)
						{
							case '-': //ignored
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
								dataSet[index] = (byte)chr;
								index++;
								break;
							default:
								this.dataSet.Seek(-1, System.IO.SeekOrigin.Current);								
								bBreak = true;
								break;
						}
					}
					else
					{
						bBreak = true;
					}
					if (bBreak)
						break;
				}
			}
			return index;
		}
		
		/// <summary>
		/// Reads name bytes into the buffer and returns their count; for a name, the caller has
		/// already consumed the '/'. It stops at end of stream or before whitespace or a delimiter,
		/// which is stepped back. A '#' followed by two hex digits becomes one byte, so A#20B gives
		/// 'A', 0x20, 'B'.
		/// </summary>
		internal int AddOutline(byte[] dataSet)
		{
			int index = 0;
			bool bBreak = false;

			while (index < dataSet.Length)
			{
				int chr = this.dataSet.ReadByte();
				switch (chr)
				{
					case -1:
						bBreak = true;
						break;
					case '#':
					{
						bool isChar = true;
						// next1 and next2 stay -1 unless a hex digit arrives, so the decoded byte
						// is written only when both digits are valid.
						int next1 = -1;
						int next2 = -1;
						int inChr = this.dataSet.ReadByte();
						switch(inChr)
						{
							case -1:
								index = AppendNameByte(dataSet, index, (byte)'#');
								index = AppendNameByte(dataSet, index, (byte)inChr);
								bBreak = true;
								break;
							case  '0':
							case  '1':
							case  '2':
							case  '3':
							case  '4':
							case  '5':
							case  '6':
							case  '7':
							case  '8':
							case  '9':
								next1 = inChr - '0';
								break;
							case  'a':
							case  'b':
							case  'c':
							case  'd':
							case  'e':
							case  'f':
								next1 = inChr - 'a' + 10;
								break;
							case  'A':
							case  'B':
							case  'C':
							case  'D':
							case  'E':
							case  'F':
								next1 = inChr - 'A' + 10;
								break;
							// A non-hex byte after '#' is copied along with the '#' rather than
							// treated as a terminator, even if it is a delimiter.
							default:
								index = AppendNameByte(dataSet, index, (byte)'#');
								index = AppendNameByte(dataSet, index, (byte)inChr);
								isChar = false;
								break;
						}
						if (bBreak)
							break;
						if (isChar)
						{
							int nextChr = this.dataSet.ReadByte();
							switch (nextChr)
							{
								// If the stream ends after one hex digit, '#' and that digit are
								// kept as plain bytes.
								case -1:
									index = AppendNameByte(dataSet, index, (byte)'#');
									index = AppendNameByte(dataSet, index, (byte)inChr);
									bBreak = true;
									break;
								case  '0':
								case  '1':
								case  '2':
								case  '3':
								case  '4':
								case  '5':
								case  '6':
								case  '7':
								case  '8':
								case  '9':
									next2 = nextChr - '0';
									break;
								case  'a':
								case  'b':
								case  'c':
								case  'd':
								case  'e':
								case  'f':
									next2 = nextChr - 'a' + 10;
									break;
								case  'A':
								case  'B':
								case  'C':
								case  'D':
								case  'E':
								case  'F':
									next2 = nextChr - 'A' + 10;
									break;
								default:
									index = AppendNameByte(dataSet, index, (byte)'#');
									index = AppendNameByte(dataSet, index, (byte)inChr);
									index = AppendNameByte(dataSet, index, (byte)nextChr);
									break;
							}
						}
						if (!bBreak && next1 != -1 && next2 != -1)
						{
							// The two digits combine high then low: #4F gives 4 * 16 + 15 = 79.
							index = AppendNameByte(dataSet, index, (byte)(next1 * 16 + next2));
						}
						break;//'#':
					}
					case 0x00:
					case 0x09: //9
					case 0x0a: //10
					case 0x0c: //12
					case 0x0d: //13
					case 0x20: //32
					case 0x25: //'%':
					case 0x28: //'(':
					case 0x29: //')':
					case 0x3c: //'<':
					case 0x3e: //'>':
					case 0x5b: //'[':
					case 0x5d: //']':
					case 0x7b: //'{':
					case 0x7d: //'}':
					case 0x2f: //'/':
						// The terminator is stepped back so the caller's next read sees it.
						this.dataSet.Seek(-1, System.IO.SeekOrigin.Current);
						bBreak = true;
						break;
					default:
						// Plain bytes are written directly; the while condition keeps index in
						// range.
						dataSet[index] = (byte)chr;
						index++;
						break;
				}
				if (bBreak)
					break;
			}
			return index;
		}

		/// <summary>
		/// Writes one byte only while there is room and returns the next index. A full buffer drops
		/// bytes, so escape paths that write up to three bytes cannot overrun it.
		/// </summary>
		private static int AppendNameByte(byte[] buffer, int index, byte value)
		{
			if (index < buffer.Length)
			{
				buffer[index++] = value;
			}
			return index;
		}

		/// <summary>
		/// Reads a literal string body into the buffer and returns its length; the caller has
		/// already consumed the opening '('. level counts unclosed parentheses and starts at 1.
		/// Nested pairs are stored, and the ')' that brings level to 0 ends the string without
		/// being stored. The loop is ended by setting index to the buffer length, and the real
		/// length is kept in endIndex.
		/// </summary>
		internal int ReduceMemory(byte[] dataSet)
		{
			int index = 0;
			int endIndex = dataSet.Length;
			int level = 1;
			int octal = 0;
			int next = 0;
			while (index < dataSet.Length)
			{
				next = this.dataSet.ReadByte();
				switch (next)
				{
					case -1:
						endIndex = index;
						index = dataSet.Length;
						break;
					case '(':
						level++;
						dataSet[index++] = (byte)next;
						break;
					case ')':
						level--;
						if (level == 0)
						{
							endIndex = index;
							index = dataSet.Length;
						}
						else
						{
							dataSet[index++] = (byte)next;
						}
						break;
					case '\\':
						next = this.dataSet.ReadByte();
						switch (next)
						{
							case -1:
								endIndex = index;
								index = dataSet.Length;
								break;
							case 'n':
								dataSet[index++] = (byte)'\n';
								break;
							case 'r':
								dataSet[index++] = (byte)'\r';
								break;
							case 't':
								dataSet[index++] = (byte)'\t';
								break;
							case 'b':
								dataSet[index++] = (byte)'\b';
								break;
							case 'f':
								dataSet[index++] = (byte)'\f';
								break;
							case '(':
								dataSet[index++] = (byte)'(';
								break;
							case ')':
								dataSet[index++] = (byte)')';
								break;
							case '\\':
								dataSet[index++] = (byte)'\\';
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
								// This is an octal escape of up to three digits, and the first
								// non-digit byte is stepped back. For example, \101 gives 1, then
								// 1*8+0 = 8, then 8*8+1 = 65. The (byte) cast keeps only the low 8
								// bits of larger values.
								octal = next - 0x30;
								next = this.dataSet.ReadByte();
								if (next >= 0x30 && next <= 0x39)
								{
									octal = (octal * 8) + (next - 0x30);
									next = this.dataSet.ReadByte();
									if (next >= 0x30 && next <= 0x39)
									{
										octal = (octal * 8) + (next - 0x30);
									}
									else if (next != -1)
									{
										this.dataSet.Seek(-1, System.IO.SeekOrigin.Current);
									}
								}
								else if (next != -1)
								{
									this.dataSet.Seek(-1, System.IO.SeekOrigin.Current);
								}
								dataSet[index++] = (byte)octal;
								break;
							}
							// A backslash before a line end joins the lines: an LF, CR or CR LF
							// after '\' is dropped, and the LF of a CR LF pair is consumed too.
							case '\n': //skip new line
								break;
							case '\r': //skip new line
								next = this.dataSet.ReadByte();
								if (next != '\n' && next != -1) //not combined
								{
									this.dataSet.Seek(-1, System.IO.SeekOrigin.Current);
								}
								break;
							// Any other escaped byte is kept and the backslash is dropped.
							default: //interpret char as it is
								dataSet[index++] = (byte)next;
								break;
						}
						break;
					default:
						dataSet[index++] = (byte)next;
						break;
				}
			}
			// A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
			while (endIndex == dataSet.Length && level > 0 && (next = this.dataSet.ReadByte()) != -1)
			{
				// Escaped bytes are consumed in pairs, so \( and \) do not change the nesting
				// count. In this case the returned length equals the buffer length.
				if (next == '\\')
				{
					this.dataSet.ReadByte();
				}
				else if (next == '(')
				{
					level++;
				}
				else if (next == ')')
				{
					level--;
				}
			}
			return endIndex;
		}

		/// <summary>
		/// Reads a hex string body into the buffer and returns the byte count; the caller has
		/// already consumed the '&lt;'. Each pair of hex digits becomes one byte, so 48 65 gives 72
		/// and 101. Every other byte except '&gt;' and end of stream is ignored, so spacing may
		/// split a pair. isFirstDigit flips on each digit and only the second digit writes, so a
		/// final odd digit is discarded.
		/// </summary>
		internal int JoinBuilder(byte[] dataSet)
		{
			int index = 0;
			int endIndex = dataSet.Length;
			bool isFirstDigit = false;
			int value = 0;
			int next = 0;
			while (index < dataSet.Length)
			{
				next = this.dataSet.ReadByte();
				switch (next)
				{
					case -1:
						endIndex = index;
						index = dataSet.Length;//exit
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
						if (isFirstDigit)
						{
							dataSet[index] = (byte)((value * 16) + AttachFile(next));
							index++;
						}
						else
						{ 
							value = AttachFile(next);
						}
						isFirstDigit = !isFirstDigit;
						break;
					case '\f':
					case 0x0d:
					case 0x20:
						break;
					case '>':
						endIndex = index;
						index = dataSet.Length;
						break;
					default:
						break;
				}
			}
			// A full buffer leaves the rest of the string, up to '>', unread: skip it.
			while (endIndex == dataSet.Length && next != -1 && next != '>')
			{
				// Stops right after consuming '>' or at end of stream.
				next = this.dataSet.ReadByte();
			}
			return endIndex;
		}

		/// <summary>
		/// Reads the next token and returns its length in the buffer, with its kind in
		/// keywordsList. Bracket, brace, '&lt;&lt;' and '&gt;&gt;' tokens return length 0 and only
		/// set a kind. Hex and literal strings share NetworkSet.variableMap. A lone ')' or '&gt;'
		/// returns -1 with NetworkSet.dataLength.
		/// </summary>
		internal int ExtractMemory(byte[] dataSet, out NetworkSet keywordsList)
		{
			int len = 0;
			int chr = 0;
			bool doLoop = true;
			
			while (doLoop)
			{
				chr = this.dataSet.ReadByte();
				switch(chr)
				{
					// len is still 0 here, because it is only assigned just before a return.
					case -1:
						keywordsList = NetworkSet.childNode;
						return len;
					case '/':
						len = AddOutline(dataSet);
						keywordsList = NetworkSet.handlerHeader;
						return len;
					case '(':
						len = ReduceMemory(dataSet);
						keywordsList = NetworkSet.variableMap;
						return len;
					case ')':
						keywordsList = NetworkSet.dataLength;
						doLoop = false;
						// continue re-tests doLoop, which is now false, so the loop ends and the
						// code after it returns -1.
						continue;
					case '<':
						chr = this.dataSet.ReadByte();
						if (chr == '<')
						{
							keywordsList = NetworkSet.pathPosition;
						}
						else
						{
							// A single '<' opens a hex string, and the byte after it is stepped
							// back so JoinBuilder reads it as the first digit.
							this.dataSet.Seek(-1, System.IO.SeekOrigin.Current);
							len = JoinBuilder(dataSet);
							keywordsList = NetworkSet.variableMap;
						}
						return len;
					case '>':
						chr = this.dataSet.ReadByte();
						if (chr == '>')
						{
							keywordsList = NetworkSet.fontLength;
							return len;
						}
						else
						{
							keywordsList = NetworkSet.dataLength;
							doLoop = false;
							continue;
						}
					case '[':
						keywordsList = NetworkSet.activeColor;
						return len;
					case ']':
						keywordsList = NetworkSet.wrapperCount;
						return len;
					case '{':
						keywordsList = NetworkSet.propStoreSet;
						return len;
					case '}':
						keywordsList = NetworkSet.timerSet;
						return len;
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
						// The byte is stepped back so LoadRegistry sees the sign, digit or '.' as
						// its first byte and sets the kind itself.
						this.dataSet.Seek(-1, System.IO.SeekOrigin.Current);
						len = LoadRegistry(dataSet, out keywordsList);
						return len;
					case 0x0:
					case 0x0d:
					case 0x0a:
					case 0x20:
					case 0x09:
					case 0x0c:
						// The first whitespace byte is already consumed; DisconnectComponent skips
						// the rest of the run before the loop reads again.
						DisconnectComponent();
						continue;
					case '%':
						// A '%' comment runs to the line end and is skipped, then reading resumes.
						AllocateRegistry();
						continue;
					default: //most likely keyword, starting with character
						// Any other byte starts a bare word, which is read like a name and then
						// classified. An unmatched word still returns its bytes, with
						// NetworkSet.colorMap.
						this.dataSet.Seek(-1, System.IO.SeekOrigin.Current);
						len = AddOutline(dataSet);
						keywordsList = ReduceNetwork(dataSet, len);
						return len;
				}
			}
			keywordsList = NetworkSet.dataLength;
			return -1;
		}
	}
}
