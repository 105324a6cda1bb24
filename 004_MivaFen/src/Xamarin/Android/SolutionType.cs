using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.Android
{
	// Processes lexical elements of PDF syntax.
	internal class SolutionType
	{
		// Source stream.
		private PdfStream currentWindow;
		
		/// <summary>
		/// Every read advances this stream's position, and pushing a byte back relies on Seek, so
		/// the stream has to support seeking.
		/// </summary>
		internal SolutionType(PdfStream currentWindow)
		{
			// Store parameters.
			this.currentWindow = currentWindow;
		}
		
		/// <summary>
		/// Checks for ASCII characters only: true for 0-9, A-F and a-f.
		/// </summary>
		internal static bool SelectSymbol(int currentWindow)
		{
			// Validate character value.
			if ((currentWindow >= '0' && currentWindow <= '9') || (currentWindow >= 'A' && currentWindow <= 'F') || (currentWindow >= 'a' && currentWindow <= 'f'))
			{
				// Indicate that specified character is hexadecimal character.
				return true;
			}
			
			// Indicate that specified character is not hexadecimal character.
			return false;
		}
		
		/// <summary>
		/// Returns the value of one hex digit, so 'b' gives 11. A non-hex character also gives 0,
		/// the same as '0', so callers check the character first, as ReduceSymbol does through its
		/// case labels.
		/// </summary>
		internal static int ResolvePage(int currentWindow)
		{
			// Validate character value.
			if (currentWindow >= '0' && currentWindow <= '9')
			{
				// Return corresponding value of the hexadecimal character.
				return currentWindow - '0';
			}
			else if (currentWindow >= 'A' && currentWindow <= 'F')
			{
				// Return corresponding value of the hexadecimal character.
				return currentWindow - 'A' + 10;
			}
			else if (currentWindow >= 'a' && currentWindow <= 'f')
			{
				// Return corresponding value of the hexadecimal character.
				return currentWindow - 'a' + 10;
			}
			
			// Return value indicating failure.
			return 0;
		}
		
		/// <summary>
		/// Maps a keyword to its kind by an exact, case-sensitive match of the first managerLength
		/// bytes. The switch on the first byte only narrows the comparisons. An empty or unknown
		/// word, such as "True", gives DriveTree.generatorMap.
		/// </summary>
		internal static DriveTree ViewConnection(byte[] currentWindow, int managerLength)
		{
			// Validate parameter values.
			if (managerLength > 0)
			{
				switch (currentWindow[0])
				{
				case (byte)'R':
					if (managerLength == 1 && currentWindow[0] == (byte)'R')
					{
						// Return corresponding kind of the lexical element.
						return DriveTree.currentMessage;
					}
					
					break;
				case (byte)'t':
					if (managerLength == 4 && currentWindow[0] == (byte)'t' && currentWindow[1] == (byte)'r' && currentWindow[2] == (byte)'u' && currentWindow[3] == (byte)'e')
					{
						// Return corresponding kind of the lexical element.
						return DriveTree.caption;
					}
					else if (managerLength == 7 && currentWindow[0] == (byte)'t' && currentWindow[1] == (byte)'r' && currentWindow[2] == (byte)'a' && currentWindow[3] == (byte)'i' && currentWindow[4] == (byte)'l' && currentWindow[5] == (byte)'e' && currentWindow[6] == (byte)'r')
					{
						// Return corresponding kind of the lexical element.
						return DriveTree.generatorCount;
					}
					
					break;
				case (byte)'f':
					if (managerLength == 5 && currentWindow[0] == (byte)'f' && currentWindow[1] == (byte)'a' && currentWindow[2] == (byte)'l' && currentWindow[3] == (byte)'s' && currentWindow[4] == (byte)'e')
					{
						// Return corresponding kind of the lexical element.
						return DriveTree.colorSet;
					}
					
					break;
				case (byte)'n':
					if (managerLength == 4 && currentWindow[0] == (byte)'n' && currentWindow[1] == (byte)'u' && currentWindow[2] == (byte)'l' && currentWindow[3] == (byte)'l')
					{
						// Return corresponding kind of the lexical element.
						return DriveTree.versionCount;
					}
					
					break;
				case (byte)'o':
					if (managerLength == 3 && currentWindow[0] == (byte)'o' && currentWindow[1] == (byte)'b' && currentWindow[2] == (byte)'j')
					{
						// Return corresponding kind of the lexical element.
						return DriveTree.keywords;
					}
					
					break;
				case (byte)'e':
					if (managerLength == 6 && currentWindow[0] == (byte)'e' && currentWindow[1] == (byte)'n' && currentWindow[2] == (byte)'d' && currentWindow[3] == (byte)'o' && currentWindow[4] == (byte)'b' && currentWindow[5] == (byte)'j')
					{
						// Return corresponding kind of the lexical element.
						return DriveTree.idCollection;
					}
					else if (managerLength == 9 && currentWindow[0] == (byte)'e' && currentWindow[1] == (byte)'n' && currentWindow[2] == (byte)'d' && currentWindow[3] == (byte)'s' && currentWindow[4] == (byte)'t' && currentWindow[5] == (byte)'r' && currentWindow[6] == (byte)'e' && currentWindow[7] == (byte)'a' && currentWindow[8] == (byte)'m')
					{
						// Return corresponding kind of the lexical element.
						return DriveTree.activeValues;
					}
					
					break;
				case (byte)'s':
					if (managerLength == 6 && currentWindow[0] == (byte)'s' && currentWindow[1] == (byte)'t' && currentWindow[2] == (byte)'r' && currentWindow[3] == (byte)'e' && currentWindow[4] == (byte)'a' && currentWindow[5] == (byte)'m')
					{
						// Return corresponding kind of the lexical element.
						return DriveTree.rootSyncObject;
					}
					else if (managerLength == 9 && currentWindow[0] == (byte)'s' && currentWindow[1] == (byte)'t' && currentWindow[2] == (byte)'a' && currentWindow[3] == (byte)'r' && currentWindow[4] == (byte)'t' && currentWindow[5] == (byte)'x' && currentWindow[6] == (byte)'r' && currentWindow[7] == (byte)'e' && currentWindow[8] == (byte)'f')
					{
						// Return corresponding kind of the lexical element.
						return DriveTree.categoryCollection;
					}
					
					break;
				case (byte)'x':
					if (managerLength == 4 && currentWindow[0] == (byte)'x' && currentWindow[1] == (byte)'r' && currentWindow[2] == (byte)'e' && currentWindow[3] == (byte)'f')
					{
						// Return corresponding kind of the lexical element.
						return DriveTree.urlInstance;
					}
					
					break;
				default:
					// Exit switch statement that is used for optimization purposes only.
					break;
				}
			}
			
			// Return corresponding kind of the lexical element.
			return DriveTree.generatorMap;
		}
		
		/// <summary>
		/// Skips bytes for which TeltanexLoader.ViewConnection returns true and leaves the stream at
		/// the next byte. It steps back only when a byte was actually read: at end of stream
		/// nothing was consumed, and seeking back would re-read the last byte.
		/// </summary>
		internal void IncreaseControl()
		{
			// Declare variables.
			int c;
			
			// Skip all white space characters.
			do
			{
				// Read next character from source.
				c = currentWindow.ReadByte();
			}
			while (TeltanexLoader.ViewConnection(c));
			
			// Validate result.
			if (c != -1)
			{
				// Push character back into source.
				currentWindow.Seek(-1, SeekOrigin.Current);
			}
		}
		
		/// <summary>
		/// Skips a comment through the end of its line, and the end-of-line byte is consumed. For
		/// "\r\n" the loop stops at '\r', leaving '\n' to be skipped as white space.
		/// </summary>
		internal void ViewQueue()
		{
			// Declare variables.
			int c;
			
			// Skip rest of the line.
			do
			{
				// Read next character from source.
				c = currentWindow.ReadByte();
				
				// Validate result.
				if (c == '\n')
				{
					// Exit do-while statement that is used for optimization purposes only.
					break;
				}
			}
			while (c != '\r' && c != -1);
		}
		
		/// <summary>
		/// Reads an integer or real number into the buffer and returns its length. The kind stays
		/// DriveTree.currentWindow for an integer and becomes DriveTree.managerLength once a '.' is
		/// read, so "-12.5" stores five bytes as a real. A first character that cannot start a
		/// number is pushed back and 0 is returned. A full buffer stops reading without an error.
		/// </summary>
		internal int ConnectStub(byte[] currentWindow, out DriveTree managerLength)
		{
			// Declare variables.
			int index = 0;
			int c;
			// integer is set once a decimal point has been stored, and it selects the
			// fractional-part loop. A leading '.', as in ".5", skips the integer loop entirely.
			bool integer = false;
			bool check = false;
			
			// Initialize default kind of the lexical element.
			managerLength = DriveTree.currentWindow;
			
			// Read first character from source that is expected to be first character of integer or real number literal.
			c = this.currentWindow.ReadByte();
			
			// Validate result.
			switch (c)
			{
			case -1:
				// End of source is reached.
				break;
			case '.':
				// Store read character in the buffer.
				currentWindow[index++] = (byte)c;
				
				// Indicate that integer part of the number is empty.
				// Real number should have at least fractional part.
				
				// Update kind of the lexical element.
				managerLength = DriveTree.managerLength;
				
				// Indicate that number is real.
				integer = true;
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
				// Store read character in the buffer.
				currentWindow[index++] = (byte)c;
				
				// Indicate that first character is in the buffer.
				check = true;
				break;
			default:
				// Push character back into source.
				this.currentWindow.Seek(-1, SeekOrigin.Current);
				break;
			}
			
			// Start reading integer part of the number.
			if (check)
			{
				// Declare variables.
				bool subscriber = false;
				
				// Read integer part of the number.
				while (index < currentWindow.Length)
				{
					// Read next character from source.
					c = this.currentWindow.ReadByte();
					
					// Validate result.
					switch (c)
					{
					case -1:
						// Indicate that integer part of the number is read.
						subscriber = true;
						break;
					case '.':
						// Store read character in the buffer.
						currentWindow[index++] = (byte)c;
						
						// Update kind of the lexical element.
						managerLength = DriveTree.managerLength;
						
						// Indicate that number is real.
						integer = true;
						
						// Indicate that integer part of the number is read.
						subscriber = true;
						break;
					// Signs are stored wherever they appear in the integer part, not only in the
					// first position.
					case '+':
					case '-':
						// Store read character in the buffer.
						currentWindow[index++] = (byte)c;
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
						// Store read character in the buffer.
						currentWindow[index++] = (byte)c;
						break;
					// The first character that cannot continue the number ends it and is pushed
					// back for the next token.
					default:
						// Push character back into source.
						this.currentWindow.Seek(-1, SeekOrigin.Current);
						
						// Indicate that integer part of the number is read.
						subscriber = true;
						break;
					}
					
					// Validate result.
					if (subscriber)
					{
						// Exit while statement that is used for optimization purposes only.
						break;
					}
				}
			}
			
			// Start reading fractional part of the number.
			if (integer)
			{
				// Declare variables.
				bool view = false;
				
				// Read fractional part of the number.
				while (index < currentWindow.Length)
				{
					// Read next character from source.
					c = this.currentWindow.ReadByte();
					
					// Validate result.
					if (c != -1)
					{
						switch (c)
						{
						// A '-' in the fractional part is consumed but not stored, so "1.-5"
						// yields "1.5".
						case '-':
							// Skip this character.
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
							// Store read character in the buffer.
							currentWindow[index++] = (byte)c;
							break;
						default:
							// Push character back into source.
							this.currentWindow.Seek(-1, SeekOrigin.Current);
							
							// Indicate that fractional part of the number is read.
							view = true;
							break;
						}
					}
					else
					{
						// Indicate that fractional part of the number is read.
						view = true;
					}
					
					// Validate result of reading fractional part of the number.
					if (view)
					{
						// Exit while statement that is used for optimization purposes only.
						break;
					}
				}
			}
			
			// Return number of characters read.
			return index;
		}
		
		/// <summary>
		/// Reads the bytes of a name or keyword up to the next white space or delimiter, which is
		/// pushed back for the next token. Returns the number of bytes stored.
		/// </summary>
		internal int ToggleView(byte[] currentWindow)
		{
			// Declare variables.
			int index = 0;
			bool flag = false;
			
			// Read name character by character.
			while (index < currentWindow.Length)
			{
				// Read character.
				int c = this.currentWindow.ReadByte();
				
				// Validate result.
				switch (c)
				{
				case -1:
					// Indicate that reading of the name is finished.
					flag = true;
					break;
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
					// Push character back into source.
					this.currentWindow.Seek(-1, SeekOrigin.Current);
					
					// Indicate that reading of the name is finished.
					flag = true;
					break;
				// '#' followed by two hex digits stores one decoded byte: "#20" stores 2*16 + 0 =
				// 32. When a digit is not hex, the '#' and the characters already read are kept
				// literally instead.
				case '#':
					// Declare variables.
					bool ready = true;
					int number = -1;
					int min = -1;
					
					// Read first character.
					c = this.currentWindow.ReadByte();
					
					// Validate result.
					switch (c)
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
						// Compute value of the character.
						number = (c - '0') << 4;
						break;
					case 'A':
					case 'B':
					case 'C':
					case 'D':
					case 'E':
					case 'F':
						// Compute value of the character.
						number = (c - 'A' + 10) << 4;
						break;
					case 'a':
					case 'b':
					case 'c':
					case 'd':
					case 'e':
					case 'f':
						// Compute value of the character.
						number = (c - 'a' + 10) << 4;
						break;
					case -1:
						// Store a character.
						StoreByte(currentWindow, ref index, '#');
						StoreByte(currentWindow, ref index, c);
						
						// Indicate that reading of the name is finished.
						flag = true;
						break;
					default:
						// Store a character.
						StoreByte(currentWindow, ref index, '#');
						StoreByte(currentWindow, ref index, c);
						
						// Indicate that number cannot be parsed.
						ready = false;
						break;
					}
					
					// Validate result.
					if (!flag)
					{
						// When both digits are hex, no StoreByte call runs in this pass, so index
						// is still below Length when the decoded byte is written.
						if (ready)
						{
							// Read second character.
							int second = this.currentWindow.ReadByte();
							
							// Validate result.
							switch (second)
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
								// Compute value of the character.
								min = second - '0';
								break;
							case 'A':
							case 'B':
							case 'C':
							case 'D':
							case 'E':
							case 'F':
								// Compute value of the character.
								min = second - 'A' + 10;
								break;
							case 'a':
							case 'b':
							case 'c':
							case 'd':
							case 'e':
							case 'f':
								// Compute value of the character.
								min = second - 'a' + 10;
								break;
							case -1:
								// Store a character.
								StoreByte(currentWindow, ref index, '#');
								StoreByte(currentWindow, ref index, c);
								
								// Indicate that reading of the name is finished.
								flag = true;
								break;
							default:
								// Store a character.
								StoreByte(currentWindow, ref index, '#');
								StoreByte(currentWindow, ref index, c);
								StoreByte(currentWindow, ref index, second);
								break;
							}
							
							// Validate result.
							if (!flag && number != -1 && min != -1)
							{
								// Store character in the buffer.
								currentWindow[index++] = (byte)(number + min);
							}
						}
					}
					break;
				default:
					// Store character in the buffer.
					currentWindow[index++] = (byte)c;
					break;
				}
				
				// Validate result.
				if (flag)
				{
					// Exit while statement that is used for optimization purposes only.
					break;
				}
			}
			
			// Return amount of bytes read.
			return index;
		}
		
		/// <summary>
		/// The '#' path can store up to three bytes in one pass of the name loop, so these writes
		/// check the room themselves. Bytes that do not fit are dropped.
		/// </summary>
		private static void StoreByte(byte[] buffer, ref int index, int value)
		{
			// Store character only when there is room left in the buffer.
			if (index < buffer.Length)
			{
				buffer[index++] = (byte)value;
			}
		}
		
		/// <summary>
		/// Reads a literal string whose opening '(' was already consumed, decoding escapes into the
		/// buffer. Each loop pass stores at most one byte, so the index &lt; Length test keeps
		/// every write inside the buffer.
		/// </summary>
		internal int CloneLine(byte[] currentWindow)
		{
			// Declare variables.
			int index = 0;
			// check holds the result length. It is set only on the closing parenthesis or at end
			// of stream, so if the buffer fills first the loop ends with check still 0 and the
			// method returns 0.
			int check = 0;
			// quarter starts at 1 because the caller has already consumed the opening parenthesis.
			// Each unescaped '(' raises it and each ')' lowers it, so "(a(b)c)" yields "a(b)c",
			// and only the ')' that brings it to zero ends the string.
			int quarter = 1;
			int row = 0;
			
			// Read string character by character.
			while (index < currentWindow.Length)
			{
				// Read next character from source.
				row = this.currentWindow.ReadByte();
				
				// Validate result.
				switch (row)
				{
				case -1:
					// Update amount of characters that is read from source to indicate that literal string end was not found.
					check = index;
					
					// Go out of the loop.
					index = currentWindow.Length;
					break;
				case '(':
					// Remember that this parenthesis is not an end of literal string.
					quarter++;
					
					// Store read character in the buffer.
					currentWindow[index++] = (byte)row;
					break;
				case ')':
					// Decrease level.
					quarter--;
					
					// Validate result.
					if (quarter == 0)
					{
						// Update amount of characters in the result.
						check = index;
						
						// Go out of the loop.
						index = currentWindow.Length;
					}
					else
					{
						// Store read character in the buffer.
						currentWindow[index++] = (byte)row;
					}
					break;
				case '\\':
					// Reading ESC sequence.
					
					// Read second character after ESC character.
					row = this.currentWindow.ReadByte();
					
					// Validate result.
					switch (row)
					{
					// End of stream right after a backslash ends the string as unterminated, and
					// the backslash is not stored.
					case -1:
						// Update amount of characters that is read from source to indicate that literal string end was not found.
						check = index;
						
						// Go out of the loop.
						index = currentWindow.Length;
						break;
					// A backslash before an end of line stores nothing. A "\r\n" pair is consumed
					// as one marker, and any other byte after '\r' is pushed back.
					case '\r':
						// Read next character from source.
						row = this.currentWindow.ReadByte();
						
						// Validate result.
						if (row != '\n' && row != -1)
						{
							// Push character back into source.
							this.currentWindow.Seek(-1, SeekOrigin.Current);
						}
						break;
					case '\n':
						break;
					case 'n':
						// EOL character.
						currentWindow[index++] = (byte)'\n';
						break;
					case 'r':
						// EOL character.
						currentWindow[index++] = (byte)'\r';
						break;
					case 't':
						// Horizontal tab character.
						currentWindow[index++] = (byte)'\t';
						break;
					case 'b':
						// Back space character.
						currentWindow[index++] = (byte)'\b';
						break;
					case 'f':
						// Form feed character.
						currentWindow[index++] = (byte)'\f';
						break;
					case '(':
						// Left parenthesis character.
						currentWindow[index++] = (byte)'(';
						break;
					case ')':
						// Right parenthesis character.
						currentWindow[index++] = (byte)')';
						break;
					case '\\':
						// Backslash character.
						currentWindow[index++] = (byte)'\\';
						break;
					// An octal escape takes up to three digits, each shifting the value one octal
					// place: "\101" gives 1*64 + 0*8 + 1 = 65. The cast to byte keeps only the low
					// eight bits of larger values.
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
							// Declare variables.
							int context = row - '0';
							
							// A digit 8 or 9 is not octal, so it is kept as a literal character.
							if (row > '7')
							{
								// Store read character in the buffer.
								currentWindow[index++] = (byte)row;
								break;
							}
							
							// Read next character from source.
							row = this.currentWindow.ReadByte();
							
							// Validate result.
							if (row >= '0' && row <= '7')
							{
								// Update character value.
								context = (context * 8) + (row - '0');
								
								// Read next character from source.
								row = this.currentWindow.ReadByte();
								
								// Validate result.
								if (row >= '0' && row <= '7')
								{
									// Update character value.
									context = (context * 8) + (row - '0');
								}
								else if (row != -1)
								{
									// Push character back into source.
									this.currentWindow.Seek(-1, SeekOrigin.Current);
								}
							}
							else if (row != -1)
							{
								// Push character back into source.
								this.currentWindow.Seek(-1, SeekOrigin.Current);
							}
							
							// Store read character in the buffer.
							currentWindow[index++] = (byte)context;
						}
						
						break;
					// An unrecognised escape drops the backslash and keeps the character, so "\q"
					// stores "q".
					default:
						// Store character value itself, it means that '\' was escape of the next one character.
						// Store read character in the buffer.
						currentWindow[index++] = (byte)row;
						break;
					}
					break;
				default:
					// Store read character in the buffer.
					currentWindow[index++] = (byte)row;
					break;
				}
			}
			
			// Return result.
			return check;
		}
		
		/// <summary>
		/// Reads a hexadecimal string whose opening '&lt;' was already consumed. Each pair of hex
		/// digits forms one byte, so "4A" stores 4*16 + 10 = 74, and any other character, white
		/// space included, is skipped. Returns the byte count at '&gt;' or at end of stream, or 0
		/// if the buffer fills first.
		/// </summary>
		internal int ReduceSymbol(byte[] currentWindow)
		{
			// Declare variables.
			int index = 0;
			int row = 0;
			// ready is true after the first digit of a pair. If '>' arrives while it is true, the
			// pending half digit is not stored.
			bool ready = false;
			int number = 0;
			
			// Read string character by character.
			while (index < currentWindow.Length)
			{
				// Read next character from source.
				int c = this.currentWindow.ReadByte();
				
				// Validate result.
				switch (c)
				{
				case -1:
					// Update amount of characters that is read from source to indicate that literal string end was not found.
					row = index;
					
					// Go out of the loop.
					index = currentWindow.Length;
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
					// Validate result.
					if (ready)
					{
						// Store read character in the buffer.
						currentWindow[index] = (byte)((number * 16) + ResolvePage(c));
						
						// Forward to the next position in the buffer.
						index++;
					}
					else
					{
						// Store character value of the character.
						number = ResolvePage(c);
					}
					
					// Switch state.
					ready = !ready;
					break;
				case '>':
					// Update amount of characters in the result.
					row = index;
					
					// Go out of the loop.
					index = currentWindow.Length;
					break;
				case 32:
				case 12:
				case 13:
					// Ignore this character.
					break;
				default:
					// Ignore this character.
					break;
				}
			}
			
			// Return result.
			return row;
		}
		
		/// <summary>
		/// Reads the next token, skipping white space and comments, stores its bytes in the buffer
		/// and reports its kind. Returns the token length, or 0 for delimiters that carry no bytes.
		/// It returns -1 only for a stray ')' or '&gt;', which is reported as
		/// DriveTree.valuesCollection.
		/// </summary>
		internal int HideDockingPane(byte[] currentWindow, out DriveTree managerLength)
		{
			// Declare variables.
			int index = 0;
			int c;
			bool proceed = true;
			
			// Read until lexical element is found.
			while (proceed)
			{
				// Read next character from source.
				c = this.currentWindow.ReadByte();
				
				// Validate result.
				switch (c)
				{
				case -1:
					// Update kind of the lexical element.
					managerLength = DriveTree.lastSyncObject;
					
					// Return length of the token.
					return index;
				// The first white space byte is already consumed here. IncreaseControl skips the
				// rest, and the loop looks again.
				case 0:
				case 9:
				case 10:
				case 12:
				case 13:
				case 32:
					// Skip white space character.
					IncreaseControl();
					break;
				case '%':
					// Skip comment.
					ViewQueue();
					break;
				// The slash has been consumed, so the stored name excludes it.
				case '/':
					// Read name.
					index = ToggleView(currentWindow);
					
					// Update kind of the lexical element.
					managerLength = DriveTree.previousMessage;
					
					// Return length of the token.
					return index;
				case '(':
					// Read literal string.
					index = CloneLine(currentWindow);
					
					// Update kind of the lexical element.
					managerLength = DriveTree.nodeCache;
					
					// Return length of the token.
					return index;
				case ')':
					// Update kind of the lexical element.
					managerLength = DriveTree.valuesCollection;
					
					// Stop parsing malformed syntax.
					proceed = false;
					break;
				// "<<" is reported as DriveTree.logToken with no bytes stored. Otherwise the byte
				// after '<' is pushed back and read as a hexadecimal string, reported with the
				// same kind as a literal string.
				case '<':
					// Read next character from source.
					c = this.currentWindow.ReadByte();
					
					// Validate result.
					if (c == '<')
					{
						// Update kind of the lexical element.
						managerLength = DriveTree.logToken;
					}
					else
					{
						// Push character back into source.
						this.currentWindow.Seek(-1, SeekOrigin.Current);
						
						// Hexadecimal string.
						index = ReduceSymbol(currentWindow);
						
						// Update kind of the lexical element.
						managerLength = DriveTree.nodeCache;
					}
					
					// Return length of the token.
					return index;
				// Only ">>" is a token on its own. A single '>' outside a hexadecimal string ends
				// parsing as malformed.
				case '>':
					// Read next character from source.
					c = this.currentWindow.ReadByte();
					
					// Validate result.
					if (c == '>')
					{
						// Update kind of the lexical element.
						managerLength = DriveTree.optionsAvailable;
						
						// Return length of the token.
						return index;
					}
					
					// Update kind of the lexical element.
					managerLength = DriveTree.valuesCollection;
					
					// Stop parsing malformed syntax.
					proceed = false;
					break;
				case '[':
					// Update kind of the lexical element.
					managerLength = DriveTree.timerAvailable;
					
					// Return length of the token.
					return index;
				case ']':
					// Update kind of the lexical element.
					managerLength = DriveTree.handlerList;
					
					// Return length of the token.
					return index;
				case '{':
					// Update kind of the lexical element.
					managerLength = DriveTree.sessionCache;
					
					// Return length of the token.
					return index;
				case '}':
					// Update kind of the lexical element.
					managerLength = DriveTree.cancelCollection;
					
					// Return length of the token.
					return index;
				// The character is pushed back so ConnectStub sees the sign, digit or point that
				// starts the number.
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
					// Push character back into source.
					this.currentWindow.Seek(-1, SeekOrigin.Current);
					
					// Read 'real' or 'int'.
					index = ConnectStub(currentWindow, out managerLength);
					
					// Return length of the token.
					return index;
				// Any other character starts a keyword. It is pushed back so ToggleView reads the
				// word whole, and ViewConnection classifies the bytes.
				default:
					// Push character back into source.
					this.currentWindow.Seek(-1, SeekOrigin.Current);
					
					// Read 'true', 'null', etc.
					index = ToggleView(currentWindow);
					
					// Parse read string to determine what kind of the lexical element it is.
					managerLength = ViewConnection(currentWindow, index);
					
					// Return length of the token.
					return index;
				}
			}
			
			// Update kind of the lexical element.
			managerLength = DriveTree.valuesCollection;
			
			// Return length of the token.
			return -1;
		}
	}
}
