/*
 * Splits a PdfStream into tokens, with ReplacePane as the entry point. ReplacePane skips
 * whitespace and comment lines, looks at the first byte of the next token and hands off to a
 * reader: CloneView for numbers, NavigateImage for '/'-prefixed and bare words, SearchBitmap for
 * parenthesized strings and AllocateProject for hex strings. Each reader fills the caller's buffer
 * and returns a byte count, and ProcessDrive sorts bare words against fixed keywords. All readers
 * share the stream position. When one reads past the end of its token it steps back with Seek(-1),
 * so the next call starts on that byte.
 */
using System.IO;
using MivaFen.Core;		
namespace MivaFen.Render.Mono
{
		internal class ViewResolver
		{
				/// <summary>
				/// Shared read cursor: every method below advances it and relies on a one-byte
				/// Seek(-1) to push back a lookahead byte.
				/// </summary>
				private PdfStream stream;				
			internal ViewResolver(PdfStream stream)
			{
				this.stream = stream;
			}			
			/// <summary>
			/// True for the ASCII hex digits '0'-'9', 'A'-'F' and 'a'-'f', the same ranges
			/// FindCommand maps.
			/// </summary>
			internal static bool FindBuilder(int value)
			{
				return ((value >= 48 && value <= 57) || (value >= 65 && value <= 70) || (value >= 97 && value <= 102));
			}
			/// <summary>
			/// Converts a hex digit to 0–15, e.g. 'c' (99) gives 99 - 97 + 10 = 12. Any other value
			/// yields 0, so callers limit input to hex digits first, as AllocateProject's case list
			/// does.
			/// </summary>
			internal static int FindCommand(int value)
			{
				if (value >= 48 && value <= 57)
					return value - 48;
				if (value >= 65 && value <= 70)
					return value - 65 + 10;
				if (value >= 97 && value <= 102)
					return value - 97 + 10;
				return 0;
			}
			/// <summary>
			/// Bounded append used by the '#' handling, where two or three bytes may be written in
			/// one loop pass; bytes past the end are dropped instead of throwing.
			/// </summary>
			private static void AppendByte(byte[] buffer, ref int length, byte value)
			{
				if (length < buffer.Length)
					buffer[length++] = value;
			}
			/// <summary>
			/// Sorts a bare word by switching on its first byte, then comparing exact length and
			/// every byte against a fixed keyword. Anything unmatched, including length 0, falls
			/// through to timerCount.
			/// </summary>
			internal static PaneDictionary ProcessDrive(byte[] buffer, int length) { 
				if (length > 0)
				{
					switch (buffer[0])
					{
						case (byte)82:
							if (length == 1 && buffer[0] == 82)
								return PaneDictionary.addressHeader;
							break;
						case (byte)116:
							if (length == 4 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 117 && buffer[3] == 101)
								return PaneDictionary.lockHandle;
							if (length == 7 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 97 && buffer[3] == 105 && buffer[4] == 108 && buffer[5] == 101 && buffer[6] == 114)
								return PaneDictionary.queryHandle;
							break;
						case (byte)102:
							if (length == 5 && buffer[0] == 102 && buffer[1] == 97 && buffer[2] == 108 && buffer[3] == 115 && buffer[4] == 101)
								return PaneDictionary.nextWrapper;
							break;
						case (byte)110:
							if (length == 4 && buffer[0] == 110 && buffer[1] == 117 && buffer[2] == 108 && buffer[3] == 108)
								return PaneDictionary.currentName;
							break;
						case (byte)111:
							if (length == 3 && buffer[0] == 111 && buffer[1] == 98 && buffer[2] == 106)
								return PaneDictionary.messageMap;
							break;
						case (byte)101:
							if (length == 6 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 111 && buffer[4] == 98 && buffer[5] == 106)
								return PaneDictionary.lineInitialized;
							if (length == 9 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 115 && buffer[4] == 116 && buffer[5] == 114 && buffer[6] == 101 && buffer[7] == 97 && buffer[8] == 109)
								return PaneDictionary.nodeID;
							break;
						case (byte)115:
							if (length == 6 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 114 && buffer[3] == 101 && buffer[4] == 97 && buffer[5] == 109)
								return PaneDictionary.addressInstance;
							if (length == 9 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 97 && buffer[3] == 114 && buffer[4] == 116 && buffer[5] == 120 && buffer[6] == 114 && buffer[7] == 101 && buffer[8] == 102)
								return PaneDictionary.lockAvailable;
							break;
						case (byte)120:
							if (length == 4 && buffer[0] == 120 && buffer[1] == 114 && buffer[2] == 101 && buffer[3] == 102)
								return PaneDictionary.filterAvailable;
							break;
					}
				}
				return PaneDictionary.timerCount;
			}
			/// <summary>
			/// Consumes bytes while DiskSet.ProcessDrive returns true, then steps back one so the
			/// caller reads the first rejected byte again. At end of stream there is nothing to
			/// step back over.
			/// </summary>
			internal void DisposeDomain()
			{
				int context;
				bool isWhiteSpace = false;
				do
				{
						context = this.stream.ReadByte();
						isWhiteSpace = DiskSet.ProcessDrive(context);
				} while (isWhiteSpace);
				if (context != -1)
				{
						this.stream.Seek(-1L, SeekOrigin.Current);
				}
			}
			/// <summary>
			/// Skips to the end of the current line. The ending CR or LF is consumed, and end of
			/// stream also stops the loop.
			/// </summary>
			internal void CheckTemplate()
			{
				int ch;
				do
				{
						ch = this.stream.ReadByte();
				} while (ch != 10 && ch != 13 && ch != -1);
			}

			/// <summary>
			/// Reads a number from the current position. tokenType stays rootPath for an integer
			/// and becomes captionCollection once a '.' is seen. For "12.5 " the '1' starts the
			/// integer loop and '2' is appended. The '.' switches to the fraction loop, '5' is
			/// appended and the space is pushed back, giving length 4. A first byte that is not a
			/// sign, digit or '.' is pushed back and 0 is returned. The first write assumes buffer
			/// holds at least one byte.
			/// </summary>
			internal int CloneView(byte[] buffer, out PaneDictionary tokenType)
			{
				int length = 0;
				tokenType = PaneDictionary.rootPath;
				bool isReal = false;
				bool hasIntegerPart = false;
				int ch = this.stream.ReadByte();
				if (ch != -1)
				{
					switch (ch)
					{
						case 0x2e:
							buffer[length++] = (byte)ch;
							tokenType = PaneDictionary.captionCollection;
							isReal = true;
							break;

						case 0x2b:
						case 0x2d:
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
							buffer[length++] = (byte)ch;
							hasIntegerPart = true;
							break;

						default:
							this.stream.Seek(-1L, SeekOrigin.Current);
							break;
					}
				}
				if (hasIntegerPart)
				{
					bool done = false;
					while (length < buffer.Length)
					{
						ch = this.stream.ReadByte();
						if (ch != -1)
						{
							switch (ch)
							{
								case 0x2e:
									buffer[length++] = (byte)ch;
									tokenType = PaneDictionary.captionCollection;
									isReal = true;
									done = true;
									break;

								// Signs are accepted at any position in the integer part, not only
								// first.
								case 0x2b:
								case 0x2d:
									buffer[length++] = (byte)ch;
									break;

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
									buffer[length++] = (byte)ch;
									break;

								default:
									this.stream.Seek(-1L, SeekOrigin.Current);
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
				// Fraction digits are read until a non-digit, which is pushed back. A '-' here is
				// consumed and dropped without ending the number.
				if (isReal)
				{
					bool done = false;
					while (length < buffer.Length)
					{
						ch = this.stream.ReadByte();
						if (ch != -1)
						{
							if (ch != 0x2d)
							{
								if (((ch - 0x30) >= 0) && ((ch - 0x30) <= 9))
								{
									buffer[length++] = (byte)ch;
								}
								else
								{
									this.stream.Seek(-1L, SeekOrigin.Current);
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
			/// Reads regular bytes until a whitespace or delimiter byte, which is pushed back so
			/// ReplacePane sees it next; end of stream or a full buffer also stops. A '#' followed
			/// by two hex digits becomes one byte: "#41" gives high = 4 &lt;&lt; 4 = 64 and low =
			/// 1, appending 65.
			/// </summary>
			internal int NavigateImage(byte[] buffer)
			{
				int length = 0;
				bool done = false;
				while (length < buffer.Length)
				{
					int ch = this.stream.ReadByte();
					switch (ch)
					{
						case -1:
							done = true;
							break;

						case 0:
						case 9:
						case 10:
						case 12:
						case 13:
						case 0x20:
						case 0x25:
						case 0x28:
						case 0x29:
						case 0x3c:
						case 0x3e:
						case 0x5b:
						case 0x5d:
						case 0x7b:
						case 0x7d:
						case 0x2f:
							this.stream.Seek(-1L, SeekOrigin.Current);
							done = true;
							break;

						case 0x23:
						{
							bool isHex = true;
							int high = -1;
							int low = -1;
							ch = this.stream.ReadByte();
							switch (ch)
							{
								case -1:
									AppendByte(buffer, ref length, 0x23);
									AppendByte(buffer, ref length, (byte)ch);
									done = true;
									break;

								case 0x30:
								case 0x31:
								case 50:
								case 0x33:
								case 0x34:
								case 0x35:
								case 0x36:
								case 0x37:
								case 0x38:
								case 0x39:
									high = (ch - 0x30) << 4;
									break;

								case 0x61:
								case 0x62:
								case 0x63:
								case 100:
								case 0x65:
								case 0x66:
									high = ((ch - 0x61) + 10) << 4;
									break;

								case 0x41:
								case 0x42:
								case 0x43:
								case 0x44:
								case 0x45:
								case 0x46:
									high = ((ch - 0x41) + 10) << 4;
									break;

								// The byte after '#' is not a hex digit, so '#' and that byte are
								// kept literally and no second digit is read.
								default:
									AppendByte(buffer, ref length, 0x23);
									AppendByte(buffer, ref length, (byte)ch);
									isHex = false;
									break;
							}
							if (!done && isHex)
							{
								int second = this.stream.ReadByte();
								switch (second)
								{
									case -1:
										AppendByte(buffer, ref length, 0x23);
										AppendByte(buffer, ref length, (byte)ch);
										done = true;
										break;

									case 0x30:
									case 0x31:
									case 50:
									case 0x33:
									case 0x34:
									case 0x35:
									case 0x36:
									case 0x37:
									case 0x38:
									case 0x39:
										low = second - 0x30;
										break;

									case 0x61:
									case 0x62:
									case 0x63:
									case 100:
									case 0x65:
									case 0x66:
										low = (second - 0x61) + 10;
										break;

									case 0x41:
									case 0x42:
									case 0x43:
									case 0x44:
									case 0x45:
									case 0x46:
										low = (second - 0x41) + 10;
										break;

									// The second byte is not a hex digit, so all three bytes are
									// kept literally.
									default:
										AppendByte(buffer, ref length, 0x23);
										AppendByte(buffer, ref length, (byte)ch);
										AppendByte(buffer, ref length, (byte)second);
										break;
								}
							}
							if (!done && (high != -1) && (low != -1))
							{
								AppendByte(buffer, ref length, (byte)(high + low));
							}
							break;
						}
						default:
							buffer[length++] = (byte)ch;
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
			/// Reads a parenthesized string body. ReplacePane has already consumed the opening '(',
			/// hence depth starts at 1. Unescaped nested parentheses are stored and counted, and
			/// the one that brings depth to 0 is not stored. Returns the byte count at that close
			/// or at end of stream, but buffer.Length if the buffer fills first.
			/// </summary>
			internal int SearchBitmap(byte[] buffer)
			{
				int length = 0;
				int result = buffer.Length;
				int depth = 1;
				int octal = 0;
				int ch = 0;
				while (length < buffer.Length)
				{
					ch = this.stream.ReadByte();
					switch (ch)
					{
						case -1:
							result = length;
							// Setting length to buffer.Length ends the while loop, while result
							// keeps the real count.
							length = buffer.Length;
							break;

						case 40:
							depth++;
							buffer[length++] = (byte)ch;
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
								buffer[length++] = (byte)ch;
							}
							break;

						case 92:
							ch = this.stream.ReadByte();
							switch (ch)
							{
								case -1:
									result = length;
									length = buffer.Length;
									break;

								// A backslash before a line break joins the lines and stores
								// nothing. CR LF counts as one break, and after a lone CR the next
								// byte is pushed back.
								case 10:
									break;

								case 13:
									ch = this.stream.ReadByte();
									if ((ch != -1) && (ch != 10))
									{
										this.stream.Seek(-1L, SeekOrigin.Current);
									}
									break;

								case 40:
									buffer[length++] = 40;
									break;

								case 41:
									buffer[length++] = 0x29;
									break;

								case 92:
									buffer[length++] = 0x5c;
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

								// Up to three digits are combined in base 8, e.g. \101 gives (1*8
								// + 0)*8 + 1 = 65, and the first non-digit is pushed back. The
								// (byte) cast keeps only the low 8 bits, so \777 = 511 stores 255.
								case 0x30:
								case 0x31:
								case 50:
								case 0x33:
								case 0x34:
								case 0x35:
								case 0x36:
								case 0x37:
								case 0x38:
								case 0x39:
									octal = ch - 0x30;
									ch = this.stream.ReadByte();
									if ((ch >= 0x30) && (ch <= 0x39))
									{
										octal = (octal * 8) + (ch - 0x30);
										ch = this.stream.ReadByte();
										if ((ch >= 0x30) && (ch <= 0x39))
										{
											octal = (octal * 8) + (ch - 0x30);
										}
										else if (ch != -1)
										{
											this.stream.Seek(-1L, SeekOrigin.Current);
										}
									}
									else if (ch != -1)
									{
										this.stream.Seek(-1L, SeekOrigin.Current);
									}
									buffer[length++] = (byte)octal;
									break;

								default:
									buffer[length++] = (byte)ch;
									break;
							}
							break;

						default:
							buffer[length++] = (byte)ch;
							break;
					}
				}
				return result;
			}
			/// <summary>
			/// Decodes hex digits up to the closing '&gt;' (ReplacePane consumed the '&lt;'),
			/// pairing them high nibble first and skipping every other byte. For "4a1&gt;" it
			/// stores 0x4A and returns 1, dropping the unpaired '1'. As in SearchBitmap, a buffer
			/// that fills before '&gt;' returns buffer.Length.
			/// </summary>
			internal int AllocateProject(byte[] buffer)
			{
				int length = 0;
				int result = buffer.Length;
				bool hasHighNibble = false;
				int high = 0;
				while (length < buffer.Length)
				{
					int ch = this.stream.ReadByte();
					switch (ch)
					{
						case -1:
						case 0x3e:
							result = length;
							length = buffer.Length;
							break;

						case 0:
						case 9:
						case 10:
						case 12:
						case 13:
						case 0x20:
							break;

						case 0x30:
						case 0x31:
						case 50:
						case 0x33:
						case 0x34:
						case 0x35:
						case 0x36:
						case 0x37:
						case 0x38:
						case 0x39:
						case 0x41:
						case 0x42:
						case 0x43:
						case 0x44:
						case 0x45:
						case 70:
						case 0x61:
						case 0x62:
						case 0x63:
						case 100:
						case 0x65:
						case 0x66:
							if (hasHighNibble)
							{
								buffer[length] = (byte)((high * 0x10) + FindCommand(ch));
								length++;
							}
							else
							{
								high = FindCommand(ch);
							}
							hasHighNibble = !hasHighNibble;
							break;
					}
				}
				return result;
			}
			/// <summary>
			/// Returns the next token's bytes in buffer and its kind in tokenType. Only whitespace
			/// and comment lines loop; other first bytes return at once. Delimiters such as '[' or
			/// '{' return 0 bytes, and one byte of lookahead tells "&lt;&lt;" and "&gt;&gt;" apart.
			/// A single '&lt;' starts a hex string, while a single '&gt;' or a ')' leaves the loop
			/// and returns -1 with generatorDisposed.
			/// </summary>
			internal int ReplacePane(byte[] buffer, out PaneDictionary tokenType)
			{
				int length = 0;
				int ch = 0;
				bool scanning = true;
				while (scanning)
				{
					ch = this.stream.ReadByte();
					switch (ch)
					{
						case -1:
							tokenType = PaneDictionary.colorSet;
							return length;

						case 0:
						case 9:
						case 10:
						case 12:
						case 13:
						case 0x20:
							DisposeDomain();
							break;

						case 0x25:
							CheckTemplate();
							break;

						case 0x28:
							length = SearchBitmap(buffer);
							tokenType = PaneDictionary.outputHandle;
							return length;

						case 0x29:
							tokenType = PaneDictionary.generatorDisposed;
							scanning = false;
							break;

						case 0x2f:
							length = NavigateImage(buffer);
							tokenType = PaneDictionary.timerHandle;
							return length;

						case 60:
							ch = this.stream.ReadByte();
							if (ch == 60)
							{
								tokenType = PaneDictionary.keywordsToken;
							}
							else
							{
								// A single '<': push back the byte after it so AllocateProject
								// starts on the first hex digit.
								this.stream.Seek(-1L, SeekOrigin.Current);
								length = AllocateProject(buffer);
								tokenType = PaneDictionary.outputHandle;
							}
							return length;

						case 62:
							ch = this.stream.ReadByte();
							if (ch == 0x3e)
							{
								tokenType = PaneDictionary.queryList;
								return length;
							}
							tokenType = PaneDictionary.generatorDisposed;
							scanning = false;
							break;

						case 0x5b:
							tokenType = PaneDictionary.urlInitialized;
							return length;

						case 0x5d:
							tokenType = PaneDictionary.rootHandler;
							return length;

						case 0x7b:
							tokenType = PaneDictionary.sessionLength;
							return length;

						case 0x7d:
							tokenType = PaneDictionary.nextLock;
							return length;

						case 0x2b:
						case 0x2d:
						case 0x2e:
						case 0x30:
						case 0x31:
						case 50:
						case 0x33:
						case 0x34:
						case 0x35:
						case 0x36:
						case 0x37:
						case 0x38:
						case 0x39:
						{
							// Push back the first byte so CloneView sees the sign, digit or '.'
							// itself.
							this.stream.Seek(-1L, SeekOrigin.Current);
							length = CloneView(buffer, out tokenType);
							return length;
						}
						default:
						{
							// Any other byte starts a bare word: it is pushed back, read whole by
							// NavigateImage, then matched by ProcessDrive, with timerCount for no
							// match.
							this.stream.Seek(-1L, SeekOrigin.Current);
							length = NavigateImage(buffer);
							PaneDictionary dictionary = ProcessDrive(buffer, length);
							tokenType = dictionary;
							return length;
						}
					}
				}
				tokenType = PaneDictionary.generatorDisposed;
				return -1;
			}


		}
}
