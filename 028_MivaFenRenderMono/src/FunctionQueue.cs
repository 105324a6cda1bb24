/*
 * Splits a PdfStream into tokens. GenerateComponent reads one byte to pick the token kind, hands
 * off to a reader that fills the caller's buffer, returns the byte count and reports the kind
 * through an out GroupResolver. All readers share one stream position. When a reader reads one
 * byte past its token, it calls Seek(-1, Current) so the next read sees that byte again, so the
 * stream must support seeking. Bare words go through Delete and are then matched against fixed
 * byte sequences by UpdateXmlFile. Whitespace runs and runs from '%' to the end of the line are
 * skipped between tokens.
 */
namespace MivaFen.Render.Mono
{
	using System.IO;

	using MivaFen.Core;
	using MivaFen.Graphics;

	internal class FunctionQueue
	{
		/// <summary>
		/// Stream that every reader method consumes from. Its position after a call is the first
		/// byte not used by the returned token.
		/// </summary>
		PdfStream namesAvailable;

		internal FunctionQueue(PdfStream namesAvailable)
		{				
			this.namesAvailable = namesAvailable;
		}

		/// <summary>
		/// True only for codes in the three ranges that ListLine maps to nonzero-capable values:
		/// 48–57, 65–70 and 97–102.
		/// </summary>
		internal static bool ShowConfig(int namesAvailable)
		{
			return (namesAvailable >= 48 && namesAvailable <= 57 || namesAvailable >= 65 && namesAvailable <= 70 || namesAvailable >= 97 && namesAvailable <= 102);
		}

		/// <summary>
		/// Turns one hex-digit code into its value: 48–57 give 0–9, and 65–70 or 97–102 give 10–15.
		/// For example, 99 gives 99 − 97 + 10 = 12. Any other code gives 0, so callers that need to
		/// tell 0 apart from "not a digit" must check first.
		/// </summary>
		internal static int ListLine(int namesAvailable)
		{			
			if (namesAvailable >= 48 && namesAvailable <= 57)
			{
				return namesAvailable - 48;
			}

			if (namesAvailable >= 65 && namesAvailable <= 70)
			{
				return namesAvailable - 65 + 10;
			}

			if (namesAvailable >= 97 && namesAvailable <= 102)
			{
				return namesAvailable - 97 + 10;
			}

			return 0;
		}

		/// <summary>
		/// Classifies a bare word by comparing its first captionCache bytes to a fixed set of byte
		/// sequences and returns the matching GroupResolver. A length of 0 or any mismatch gives
		/// sessionMap. The switch on the first byte narrows the candidates, and each test checks
		/// the exact length first, so a longer word sharing a prefix does not match.
		/// </summary>
		internal static GroupResolver UpdateXmlFile(byte[] namesAvailable, int captionCache)
		{
			if (captionCache > 0)
			{
				int index = namesAvailable[0];
				switch (index)
				{
				case 82:
					if (captionCache == 1 && namesAvailable[0] == 82)
					{
						return GroupResolver.namesID;
					}
				break;
				case 116:
					if (captionCache == 4 && namesAvailable[0] == 116 && namesAvailable[1] == 114 && namesAvailable[2] == 117 && namesAvailable[3] == 101)
					{
						return GroupResolver.outputMap;
					}
					if (captionCache == 7 && namesAvailable[0] == 116 && namesAvailable[1] == 114 && namesAvailable[2] == 97 && namesAvailable[3] == 105 && namesAvailable[4] == 108 && namesAvailable[5] == 101 && namesAvailable[6] == 114)
					{
						return GroupResolver.activeHandler;
					}
					break;
				case 102:
					if (captionCache == 5 && namesAvailable[0] == 102 && namesAvailable[1] == 97 && namesAvailable[2] == 108 && namesAvailable[3] == 115 && namesAvailable[4] == 101)
					{
						return GroupResolver.activeKeywords;
					}
					break;
				case 110:
					if (captionCache == 4 && namesAvailable[0] == 110 && namesAvailable[1] == 117 && namesAvailable[2] == 108 && namesAvailable[3] == 108)
					{
						return GroupResolver.valuesEnabled;
					}
					break;
				case 111:
					if (captionCache == 3 && namesAvailable[0] == 111 && namesAvailable[1] == 98 && namesAvailable[2] == 106)
					{
						return GroupResolver.parentColor;
					}
					break;
				case 101:
					if (captionCache == 6 && namesAvailable[0] == 101 && namesAvailable[1] == 110 && namesAvailable[2] == 100 && namesAvailable[3] == 111 && namesAvailable[4] == 98 && namesAvailable[5] == 106)
					{
						return GroupResolver.queryPosition;
					}
					if (captionCache == 9 && namesAvailable[0] == 101 && namesAvailable[1] == 110 && namesAvailable[2] == 100 && namesAvailable[3] == 115 && namesAvailable[4] == 116 && namesAvailable[5] == 114 && namesAvailable[6] == 101 && namesAvailable[7] == 97 && namesAvailable[8] == 109)
					{
						return GroupResolver.syncObjectList;
					}
					break;
				case 115:
					if (captionCache == 6 && namesAvailable[0] == 115 && namesAvailable[1] == 116 && namesAvailable[2] == 114 && namesAvailable[3] == 101 && namesAvailable[4] == 97 && namesAvailable[5] == 109)
					{
						return GroupResolver.wrapperLength;
					}
					if (captionCache == 9 && namesAvailable[0] == 115 && namesAvailable[1] == 116 && namesAvailable[2] == 97 && namesAvailable[3] == 114 && namesAvailable[4] == 116 && namesAvailable[5] == 120 && namesAvailable[6] == 114 && namesAvailable[7] == 101 && namesAvailable[8] == 102)
					{
						return GroupResolver.reasonInitialized;
					}
					break;
				case 120:
					if (captionCache == 4 && namesAvailable[0] == 120 && namesAvailable[1] == 114 && namesAvailable[2] == 101 && namesAvailable[3] == 102)
					{
						return GroupResolver.currentUrl;
					}
					break;
				}
			}
			return GroupResolver.sessionMap;
		}

		/// <summary>
		/// Keeps reading while PaneConverter.UpdateXmlFile accepts the byte, then steps back one
		/// byte so the first rejected byte is read next. At end of stream (-1) there is nothing to
		/// step back over, so no seek is done.
		/// </summary>
		internal void OpenToolbar()
		{
			int namesID;
			do
			{
				namesID = namesAvailable.ReadByte();
			}
			while (PaneConverter.UpdateXmlFile(namesID));

			if (namesID != -1)
			{
				namesAvailable.Seek(-1, SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Consumes bytes up to and including the first 0x0A or 0x0D, or until end of stream. A
		/// 0x0A that follows a 0x0D is left in the stream and gets skipped later as whitespace.
		/// </summary>
		internal void ChangePlugin()
		{			
			int toolbar;				
			do
			{
				toolbar = namesAvailable.ReadByte();
				if (toolbar == 0x0A)
				{
					break;
				}
			}
			while (toolbar != 0x0D && toolbar != -1);			
		}


		/// <summary>
		/// Reads a number into the buffer and returns its length. The kind starts as
		/// GroupResolver.namesAvailable and becomes GroupResolver.captionCache once a '.' is seen.
		/// The first byte may be a sign, a digit or '.'. Anything else is pushed back and 0 is
		/// returned. The phases run in this order: leading byte, then integer digits (enabled),
		/// then fraction digits (outputMap).
		/// </summary>
		internal int RegisterMethod(byte[] namesAvailable, out GroupResolver captionCache)
		{
			int namesID = 0;
			captionCache = GroupResolver.namesAvailable;
			bool outputMap = false;
			bool enabled = false;

			int toolbar = this.namesAvailable.ReadByte();
			if (toolbar != -1)
			{
				switch (toolbar)
				{
					case '.':
						namesAvailable[namesID++] = (byte)toolbar;
						captionCache = GroupResolver.captionCache;
					outputMap = true;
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
						namesAvailable[namesID++] = (byte)toolbar;
					enabled = true;
					break;
					default:
						this.namesAvailable.Seek(-1, SeekOrigin.Current);
					break;
				}
			}

			// Integer phase. A '.' is written, switches to the fraction phase and ends this loop.
			// Any non-number byte is pushed back and ends the number.
			if (enabled)
			{
				bool namesAvailable1 = false;

				while (namesID < namesAvailable.Length)
				{
					toolbar = this.namesAvailable.ReadByte();
					if (toolbar != -1)
					{
						switch (toolbar)
						{
							case '.':
								namesAvailable[namesID++] = (byte)toolbar;
									captionCache = GroupResolver.captionCache;
								outputMap = true;
								namesAvailable1 = true;
								break;
							case '+':
							case '-':
								namesAvailable[namesID++] = (byte)toolbar;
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
								namesAvailable[namesID++] = (byte)toolbar;
								break;
							default:
								this.namesAvailable.Seek(-1, SeekOrigin.Current);

								namesAvailable1 = true;
								break;
						}
					}
					else
					{
						namesAvailable1 = true;
					}

					if (namesAvailable1)
					{
						break;
					}
				}
			}
			// Fraction phase: digits are appended and any other byte is pushed back. Worked trace
			// for "-12.5 ": '-' starts the integer phase; '1', '2' and '.' are written; then '5'
			// is written here; then ' ' is pushed back. The result is 5 bytes of kind
			// captionCache.
			if (outputMap)
			{
				bool usedURLs = false;
				while (namesID < namesAvailable.Length)
				{
					toolbar = this.namesAvailable.ReadByte();
					if (toolbar != -1)
					{
						if (toolbar != '-')
						{
							if (toolbar >= 0x30 && toolbar <= 0x39)
							{
								namesAvailable[namesID++] = (byte)toolbar;
									
							}
							else
							{
									this.namesAvailable.Seek(-1, SeekOrigin.Current);
								
								usedURLs = true;
							}
						}
					}
					else
					{
						usedURLs = true;
					}

					if (usedURLs)
					{
						break;
					}
				}
			}

			return namesID;
		}

		/// <summary>
		/// Reads a word or name up to the next whitespace or delimiter byte, which is pushed back,
		/// or up to end of stream. It returns the number of bytes written. '#' followed by two hex
		/// digits becomes one byte.
		/// </summary>
		internal int Delete(byte[] namesAvailable)
		{			
			int namesID = 0;
			bool urlHandlers = false;
			while (namesID < namesAvailable.Length)
			{
				int subEntries = this.namesAvailable.ReadByte();
				switch (subEntries)
				{
					case -1:
						urlHandlers = true;
						break;
					case 0:
					case 9:
					case 0x0A:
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
						this.namesAvailable.Seek(-1, SeekOrigin.Current);
						urlHandlers = true;
						break;
					// Hex escape: the first digit fills the high nibble and the second the low
					// nibble. For "#4a", (52 − 48) << 4 = 64 and 97 − 97 + 10 = 10, giving one
					// byte, 74. If the first digit is not hex, '#' and that byte are copied as
					// they are and no second digit is read.
					case 35:
						{
						bool pending = true;
						int usedURLs = -1;
						int uploadedPhotos = -1;

						subEntries = this.namesAvailable.ReadByte();
						switch (subEntries)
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
								usedURLs = (subEntries - 48) << 4;
								break;
							case 'a':
							case 'b':
							case 'c':
							case 'd':
							case 'e':
							case 'f':
								usedURLs = (subEntries - 97 + 10) << 4;
								break;
							case 'A':
							case 'B':
							case 'C':
							case 'D':
							case 'E':
							case 'F':
								usedURLs = (subEntries - 65 + 10) << 4;
								break;
							case -1:
								namesAvailable[namesID++] = (byte)'#';
								namesAvailable[namesID++] = (byte)subEntries;
								urlHandlers = true;
								break;
							default:
								namesAvailable[namesID++] = (byte)'#';
								namesAvailable[namesID++] = (byte)subEntries;
								pending = false;
								break;
						}

						if (urlHandlers)
						{
							break;
						}
						// The second digit is read only when the first was hex. If it is not hex,
						// '#' and both digit bytes are written unchanged and no byte is combined.
						if (pending)
						{
							int nextDigit = this.namesAvailable.ReadByte();
							switch (nextDigit)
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
									uploadedPhotos = nextDigit - 48;
									break;
								case 'a':
								case 'b':
								case 'c':
								case 'd':
								case 'e':
								case 'f':
									uploadedPhotos = nextDigit - 97 + 10;
									break;
								case 'A':
								case 'B':
								case 'C':
								case 'D':
								case 'E':
								case 'F':
									uploadedPhotos = nextDigit - 65 + 10;
									break;
								case -1:
									namesAvailable[namesID++] = (byte)'#';
									namesAvailable[namesID++] = (byte)subEntries;
									urlHandlers = true;
									break;
								default:
									namesAvailable[namesID++] = (byte)'#';
									namesAvailable[namesID++] = (byte)subEntries;
									namesAvailable[namesID++] = (byte)nextDigit;
									break;
							}
						}

						// Both nibbles must have parsed and end of stream must not have been
						// reached. Otherwise the raw bytes written above stand for the escape.
						if (!urlHandlers && usedURLs != -1 && uploadedPhotos != -1)
						{
							namesAvailable[namesID++] = (byte)(usedURLs + uploadedPhotos);
						}
						break;
					}
					default:
						namesAvailable[namesID++] = (byte)subEntries;
						break;
				}

				if (urlHandlers)
				{
					break;
				}
			}

			return namesID;
		}
		
		/// <summary>
		/// Reads the body of a parenthesised string; the opening '(' was already consumed by
		/// GenerateComponent, so the depth starts at 1. Nested '(' and ')' are kept, and the ')'
		/// that brings the depth to 0 ends the string without being written. The return value is
		/// loadedExtensions, which is set only when that closing ')' or end of stream is reached.
		/// </summary>
		internal int RebuildTextFile(byte[] namesAvailable)
		{			
			int namesID = 0;
			int loadedExtensions = 0;
			int dataReceived = 1;
			int metadata = 0;

			int toolbar;
			while (namesID < namesAvailable.Length)
			{
				toolbar = this.namesAvailable.ReadByte();
				switch (toolbar)
				{
					case -1:
						loadedExtensions = namesID;
						namesID = namesAvailable.Length;
						break;
					case '(':
						++dataReceived;
						namesAvailable[namesID++] = (byte)toolbar;
						break;
					case ')':
						if (--dataReceived == 0)
						{
							loadedExtensions = namesID;
							namesID = namesAvailable.Length;
						}
						else
						{
							namesAvailable[namesID++] = (byte)toolbar;
						}
						break;
					// Backslash escapes: letter codes map to control bytes, and an escaped
					// delimiter or backslash is copied. A backslash before a line end writes
					// nothing. After '\r', one following 0x0A is also consumed. Any other escaped
					// byte is copied without the backslash.
					case '\\':
						toolbar = this.namesAvailable.ReadByte();
						switch (toolbar)
						{
							case -1:
								loadedExtensions = namesID;
								namesID = namesAvailable.Length;
								break;
							case 0x0A:
								break;
							case '\r':
								toolbar = this.namesAvailable.ReadByte();
								if (toolbar != 0x0A && toolbar != -1)
								{
									this.namesAvailable.Seek(-1, SeekOrigin.Current);
								}							
								break;
							case 'n':
								namesAvailable[namesID++] = (0x0A);
								break;
							case 'r':
								namesAvailable[namesID++] = (0x0D);
								break;
							case 't':
								namesAvailable[namesID++] = (0x09);
								break;
							case 'b':
								namesAvailable[namesID++] = (0x08);
								break;
							case 'f':
								namesAvailable[namesID++] = (0x0C);
								break;
							case '(':
								namesAvailable[namesID++] = (byte)'(';
								break;
							case ')':
								namesAvailable[namesID++] = (byte)')';
								break;
							case '\\':
								namesAvailable[namesID++] = (byte)'\\';
								break;
							// Up to three digits are combined in base 8. For "\101", 1 → 1·8+0 = 8
							// → 8·8+1 = 65. The first byte that is not a digit is pushed back for
							// the outer loop.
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
								metadata = toolbar - '0';
								toolbar = this.namesAvailable.ReadByte();
								if (toolbar >= '0' && toolbar <= '9')
								{
									metadata = metadata * 8 + (toolbar - '0');
									toolbar = this.namesAvailable.ReadByte();
									if (toolbar >= '0' && toolbar <= '9')
									{
										metadata = metadata * 8 + (toolbar - '0');
									}
									else if (toolbar != -1)
									{
										this.namesAvailable.Seek(-1, SeekOrigin.Current);
									}
								}
								else if (toolbar != -1)
								{
									this.namesAvailable.Seek(-1, SeekOrigin.Current);
								}
								namesAvailable[namesID++] = (byte)metadata;
								break;
							default:
								namesAvailable[namesID++] = (byte)toolbar;
								break;
						}
						break;
					default:
						namesAvailable[namesID++] = (byte)toolbar;
						break;
				}
			}
			return loadedExtensions;
		}		

		/// <summary>
		/// Reads hex data up to '&gt;', which is consumed but not stored, or up to end of stream.
		/// It returns the byte count. Bytes at or below 10, form feed, carriage return, space and
		/// any other non-hex byte are skipped. Each pair of hex digits gives one byte: high nibble
		/// first, then high·16 + low.
		/// </summary>
		internal int BatchBuildActivity(byte[] namesAvailable)
		{
			int namesID = 0;
			int outputMap = 0;
			bool entryCount = false;
			int clientID = 0;
			while (namesID < namesAvailable.Length)
			{
				int legacyAction = this.namesAvailable.ReadByte();
				// This test catches -1 before the switch, so end of stream ends the loop here.
				if (legacyAction <= 10)
				{
					if (legacyAction == -1)
					{
						outputMap = namesID;
						namesID = namesAvailable.Length;
					}
					continue;
				}
				switch (legacyAction)
				{
					case '>':
						break;
					case 12:
					case '\r':
					case ' ':
						continue;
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
						if (entryCount)
						{
							namesAvailable[namesID] = (byte)(clientID * 0x10 + ListLine(legacyAction));
							++namesID;
						}
						else
						{
							clientID = ListLine(legacyAction);						
						}
						// entryCount flips with each digit, so even-numbered digits store a high
						// nibble in clientID and odd-numbered ones emit a byte.
						entryCount = !entryCount;
						continue;
					default:
						continue;
				}
				outputMap = namesID;
				namesID = namesAvailable.Length;
			}
			return outputMap;
		}
		
		/// <summary>
		/// Reads the next token into the buffer and returns its length, with the kind in
		/// captionCache. It loops only while skipping whitespace and line runs. Delimiters,
		/// brackets and braces return 0 with their own kind. A stray ')' or a single '&gt;' ends
		/// the loop and gives firstFont with -1. End of stream gives currentLine with the bytes
		/// read so far, which is 0.
		/// </summary>
		internal int GenerateComponent(byte[] namesAvailable, out GroupResolver captionCache)
		{
			int namesID = 0;
			int toolbar = 0;
			bool cacheSize = true;

			while (cacheSize)
			{
				toolbar = this.namesAvailable.ReadByte();
				switch (toolbar)
				{
					case -1:
						captionCache = GroupResolver.currentLine;
						return namesID;
					case 0:
					case 9:
					case 0x0A:
					case 12:
					case 13:
					case ' ':
						OpenToolbar();
						break;
					case '%':
						ChangePlugin();
						break;
					case '/':						
						namesID = Delete(namesAvailable);	
						captionCache = GroupResolver.cancelPosition;
						return namesID;					
					case '(':						
						namesID = RebuildTextFile(namesAvailable);
						captionCache = GroupResolver.uriHandle;
						return namesID;						
					case ')':
						captionCache = GroupResolver.firstFont;
						cacheSize = false;
						break;
					// A second '<' marks reasonInstance and is consumed. Otherwise that byte is
					// pushed back so BatchBuildActivity sees the first hex digit. The hex result
					// shares kind uriHandle with parenthesised strings.
					case '<':
						toolbar = this.namesAvailable.ReadByte();
						if (toolbar == 60)
						{
							captionCache = GroupResolver.reasonInstance;
						}
						else
						{
							this.namesAvailable.Seek(-1, SeekOrigin.Current);
							namesID = BatchBuildActivity(namesAvailable); 
							captionCache = GroupResolver.uriHandle;
						}	
						return namesID;				
					case '>':
						toolbar = this.namesAvailable.ReadByte();
						if (toolbar == 62)
						{
							captionCache = GroupResolver.currentHandler;
							return namesID;
						}					
						captionCache = GroupResolver.firstFont;
						cacheSize = false;
						break;
					case '[':
						captionCache = GroupResolver.lineCache;
						return namesID;						
					case ']':
						captionCache = GroupResolver.dataInstance;
						return namesID;						
					case '{':
						captionCache = GroupResolver.logPosition;
						return namesID;						
					case '}':
						captionCache = GroupResolver.rootValues;
						return namesID;						
					// The first byte is pushed back because RegisterMethod reads a number from its
					// first byte.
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
						this.namesAvailable.Seek(-1, SeekOrigin.Current);
						namesID = RegisterMethod(namesAvailable, out captionCache);						
						return namesID;						
					// Anything else is a bare word. Delete reads it from its first byte, which was
					// pushed back, and UpdateXmlFile gives it a fixed kind or sessionMap.
					default:
						this.namesAvailable.Seek(-1, SeekOrigin.Current);
						namesID = Delete(namesAvailable);
						captionCache = UpdateXmlFile(namesAvailable, namesID);
						return namesID;							
				}
			}

			captionCache = GroupResolver.firstFont;
			return -1;
		}
	}
}
