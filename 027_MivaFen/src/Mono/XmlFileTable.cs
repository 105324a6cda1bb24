/*
 * Splits a seekable byte stream into tokens, reading from the position where the previous call
 * stopped. DeleteNode is the entry point: it skips whitespace with AddOutline and comments with
 * ListPage, then chooses a reader by the first significant byte. Those readers are DisposeMethod
 * for names and bare words, SelectTreeNode for parenthesized strings, UncheckNode for hex strings
 * and DisconnectFile for numbers. Bare words are then classified by DeployDatabase. Every reader
 * shares the one stream position, and a byte that ends a token is pushed back with Seek(-1) so the
 * next call starts on it. Readers stop when the caller's buffer is full, and the unread bytes stay
 * in the stream.
 */
namespace MivaFen.Mono {
	using MivaFen.Core;
	using System;
	using System.IO;

	/// <summary>
	/// Allows to parse content stream.
	/// </summary>
	internal class XmlFileTable {
		/// <summary>
		/// The stream position is the only state kept between calls, so the readers must be called
		/// in sequence and not interleaved with other reads of the same stream.
		/// </summary>
		private MivaFen.Core.PdfStream stream;


		/// <summary>
		/// Initializes a new instance that allows to parse content data.
		/// </summary>
		/// <param name="stream">A content stream.</param>
		internal XmlFileTable(MivaFen.Core.PdfStream stream) {
			this.stream = stream;
		}

		/// <summary>
		/// Returns true if given character is hex digit.
		/// </summary>
		/// <param name="character">Character to check.</param>
		/// <returns>True if the character is a hex digit.</returns>
		internal static bool CloneDirectory(int character) {
			// Accepts the ASCII codes of '0'-'9' (48-57), 'A'-'F' (65-70) and 'a'-'f' (97-102);
			// for example 'e' (101) is true and 'g' (103) is false.
			if( (character >= 48 && character <= 57) || 
				(character >= 65 && character <= 70) || 
				(character >= 97 && character <= 102) ) {
				return true;
			} else {
				return false;
			}
		}
		/// <summary>
		/// Converts hexadecimal digit into decimal value.
		/// </summary>
		/// <param name="digit">Hex digit.</param>
		/// <returns>Decimal value of the digit.</returns>
		internal static int Register(int digit) {
			// Each range subtracts its base and adds 10 for letters, so 'c' (99) gives 99 - 97 +
			// 10 = 12 and 'C' (67) gives 67 - 65 + 10 = 12.
			if( digit >= 48 && digit <= 57 ) {
				return digit - 48;
			}
			if( digit >= 65 && digit <= 70 ) {
				return digit - 65 + 10;
			}
			if( digit >= 97 && digit <= 102 ) {
				return digit - 97 + 10;
			}
			// A non-hex input returns 0, the same as '0', so only bytes already known to be hex
			// digits should be passed.
			return 0;
		}
		/// <summary>
		/// Identifies the keyword stored in given array.
		/// </summary>
		/// <param name="buffer">An array holding the token.</param>
		/// <param name="length">Length of the token.</param>
		/// <returns>Type of the token.</returns>
		internal static NodeInfo DeployDatabase(byte[] buffer, int length) {
			// A length of 0 matches no case and falls through to variableCollection, which is also
			// the result for any word that is not one of the listed keywords.
			if(length > 0) {
				int first = buffer[0];
				// The switch on the first byte only narrows the candidates; each case still checks
				// the full length and every byte, so "trues" (length 5) is not taken as "true".
				switch(first) {
				case (int)82:
					if ( (length == 1) && (buffer[0] == 82)) {
						return NodeInfo.nodeInstance;
					}
					break;
				case (int)116:
					if(length == 4 && buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'u' && buffer[3] == 'e') {
						return NodeInfo.handlerID;
					}
					if(length == 7 && buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'a' && buffer[3] == 'i' && buffer[4] == 'l' && buffer[5] == 'e' && buffer[6] == 'r') {
						return NodeInfo.lastCaption;
					}
					break;
				case (int)102:
					if(length == 5 && buffer[0] == 'f' && buffer[1] == 'a' && buffer[2] == 'l' && buffer[3] == 's' && buffer[4] == 'e') {
						return NodeInfo.nodeID;
					}
					break;
				case (int)110:
					if(length == 4 && buffer[0] == 'n' && buffer[1] == 'u' && buffer[2] == 'l' && buffer[3] == 'l') {
						return NodeInfo.nodePosition;
					}
					break;
				case (int)111:
					if(length == 3 && buffer[0] == 'o' && buffer[1] == 'b' && buffer[2] == 'j') {
						return NodeInfo.optionsLength;
					}
					break;
				case (int)101:
					if(length == 6 && buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd' && buffer[3] == 'o' && buffer[4] == 'b' && buffer[5] == 'j') {
						return NodeInfo.outputList;
					}
					if(length == 9 && buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd' && buffer[3] == 's' && buffer[4] == 't' && buffer[5] == 'r' && buffer[6] == 'e' && buffer[7] == 'a' && buffer[8] == 'm') {
						return NodeInfo.colorCount;
					}
					break;
				case (int)115:
					if(length == 6 && buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'r' && buffer[3] == 'e' && buffer[4] == 'a' && buffer[5] == 'm') {
						return NodeInfo.nodeAvailable;
					}
					if(length == 9 && buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'a' && buffer[3] == 'r' && buffer[4] == 't' && buffer[5] == 'x' && buffer[6] == 'r' && buffer[7] == 'e' && buffer[8] == 'f') {
						return NodeInfo.filterHeader;
					}
					break;
				case (int)120:
					if(length == 4 && buffer[0] == 'x' && buffer[1] == 'r' && buffer[2] == 'e' && buffer[3] == 'f') {
						return NodeInfo.rootTimer;
					}
					break;
				}
			}
			// Any unmatched word, such as "abc" or "Tf", reaches this line.
			return NodeInfo.variableCollection;
		}
		
		/// <summary>
		/// Skips white space.
		/// </summary>
		internal void AddOutline() {
			int value;
			do {
				// The loop continues while ComponentTable.DeployDatabase accepts the byte, so it
				// ends on the first rejected byte or on -1.
				value = this.stream.ReadByte();
			} while (ComponentTable.DeployDatabase(value));

			// Stepping back one byte leaves the first rejected byte unread for the next token; at
			// the end of the stream nothing was consumed, so no step back is made.
			if( value != -1 ) {
				this.stream.Seek(-1, System.IO.SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Skips the rest of the line.
		/// </summary>
		internal void ListPage() {
			int value;

			// Stops after consuming '\n' or '\r', or at the end of the stream. For "\r\n" only the
			// '\r' is consumed, and DeleteNode later skips the '\n' as whitespace.
			do {
				value = this.stream.ReadByte();
				if(value == '\n') {
					break;
				}
			} while (value != '\r' && value != -1);
		}

		/// <summary>
		/// Reads a number token.
		/// </summary>
		/// <param name="buffer">Array where to write token.</param>
		/// <param name="tokenType">Type of the number.</param>
		/// <returns>Bytes count in the array representing the token.</returns>
		internal int DisconnectFile(byte[] buffer, out NodeInfo tokenType) {
			// Length of the token.
			int length = 0;

			// The type starts as syncObjectHandle and changes to firstNode only once a '.' is
			// stored, so the result is an integer token unless a dot was seen.
			tokenType = NodeInfo.syncObjectHandle;

			bool isInteger = false, isReal = false;

			int nextToken = this.stream.ReadByte();

			if(nextToken != -1) {
				// If first char is dot then number is real.
				if(nextToken == '.') {
					buffer[length++] = (byte) nextToken;
					tokenType = NodeInfo.firstNode;
					isReal = true;
				} else {
					// It should be plus or minus sign or digit.
					if(nextToken == '+' || nextToken == '-' || (nextToken >= '0' && nextToken <= '9')){
						// Number
						buffer[length++] = (byte) nextToken;
						isInteger = true;
					} else {
						// A first byte that is not a sign, digit or dot is pushed back, and 0 is
						// returned with the stream unchanged.
						this.stream.Seek(-1, System.IO.SeekOrigin.Current);
					}
				}
			}

			if(isInteger) {
				bool shouldBreak = false;
				while (length < buffer.Length) {
					nextToken = this.stream.ReadByte();
					if(nextToken != -1) {
						// A dot ends the integer loop and sets isReal, so the fraction loop below
						// continues from the same stream position and buffer length.
						if(nextToken == '.') {
							buffer[length++] = (byte)nextToken;
							tokenType = NodeInfo.firstNode;
							isReal = true;

							shouldBreak = true;
						} else {
							// Signs are accepted after the first byte as well, so "1-2" is read as
							// a single three-byte token.
							if(nextToken == '+' || nextToken == '-') {
								buffer[length++] = (byte) nextToken;
							} else {
								if(nextToken >= '0' && nextToken <= '9' ) {
									// Fills the output.
									buffer[length++] = (byte) nextToken;
								} else {
									// Not good.
									this.stream.Seek(-1, System.IO.SeekOrigin.Current);

									shouldBreak = true;
								}
							}
						}
					} else {
						// EOF
						shouldBreak = true;
					}

					if(shouldBreak) {
						break;
					}
				}
			}

			// Tracing "-12.5 ": '-', '1' and '2' are stored, the '.' switches to this loop, '5' is
			// stored, and the space is pushed back, so the result is length 5 with type firstNode.
			if(isReal) {
				bool shouldBreak = false;
				// If the buffer fills first, the loop ends without pushing anything back, and the
				// rest of the number stays in the stream.
				while (length < buffer.Length) {
					nextToken = this.stream.ReadByte();
					if(nextToken != -1) {
						if( '-' != nextToken ) {
							if(nextToken >= '0' && nextToken <= '9' ) {
								// Fills the output.
								buffer[length++] = (byte) nextToken;
							} else {
								// Not good.
								this.stream.Seek(-1, System.IO.SeekOrigin.Current);

								shouldBreak = true;
							}
						}
					} else {
						shouldBreak = true;
					}

					if(shouldBreak) {
						break;
					}
				}
			}

			// The bytes are returned raw and not converted; the caller parses buffer[0..length).
			return length;
		}
		/// <summary>
		/// Reads a name token.
		/// </summary>
		/// <param name="buffer">Output array.</param>
		/// <returns>Ammount of bytes in array representing the token.</returns>
		internal int DisposeMethod(byte[] buffer) {
			// Length of the token.
			int length = 0;

			// The name bytes are read after the '/' that DeleteNode has already consumed.
			bool shouldBreak = false;

			while (length < buffer.Length) {
				// Buffers token character.
				int value = this.stream.ReadByte();

				// Determines the token, fills the output array.
				switch(value) {
				case -1:
					shouldBreak = true;
					break;
				case (int)((byte) ' '):
				case (int)((byte) '\n'):
				case (int)((byte) '\r'):
				case (int)((byte) '\t'):
				case (int)((byte) '\f'):
				case (int)((byte) '\0'):
				case (int)((byte) '/'):
				case (int)((byte) '<'):
				case (int)((byte) '>'):
				case (int)((byte) '['):
				case (int)((byte) ']'):
				case (int)((byte) '('):
				case (int)((byte) ')'):
				case (int)((byte) '{'):
				case (int)((byte) '}'):
				case (int)((byte) '%'):
					// A whitespace or delimiter byte ends the name. It is pushed back so that
					// DeleteNode sees it as the start of the next token.
					this.stream.Seek(-1, System.IO.SeekOrigin.Current);
					shouldBreak = true;
					break;
				case (int)((byte) '#'):
				{
					bool readSecond = true;
					int highNibble = -1;
					int lowNibble = -1;
					// '#' followed by two hex digits becomes one byte: "#41" gives highNibble (4
					// << 4) = 64 and lowNibble 1, so 65 is stored.
					int first = this.stream.ReadByte();
					switch(first) {
					case (int)((byte) '0'):
					case (int)((byte) '1'):
					case (int)((byte) '2'):
					case (int)((byte) '3'):
					case (int)((byte) '4'):
					case (int)((byte) '5'):
					case (int)((byte) '6'):
					case (int)((byte) '7'):
					case (int)((byte) '8'):
					case (int)((byte) '9'):
						highNibble = (first - 48) << 4;
						break;
					case (int)((byte) 'a'):
					case (int)((byte) 'b'):
					case (int)((byte) 'c'):
					case (int)((byte) 'd'):
					case (int)((byte) 'e'):
					case (int)((byte) 'f'):
						highNibble = ((first - 97) + 10) << 4;
						break;
					case (int)((byte) 'A'):
					case (int)((byte) 'B'):
					case (int)((byte) 'C'):
					case (int)((byte) 'D'):
					case (int)((byte) 'E'):
					case (int)((byte) 'F'):
						highNibble = ((first - 65) + 10) << 4;
						break;
					case -1:
						buffer[length++] = (byte) '#';
						buffer[length++] = (byte) first;
						shouldBreak = true;
						break;
					// When the byte after '#' is not hex, '#' and that byte are copied as they are
					// and no second byte is read. A delimiter in that position is kept in the name
					// and does not end it.
					default:
						buffer[length++] = (byte) '#';
						buffer[length++] = (byte) first;
						readSecond = false;
						break;
					}
					if(!shouldBreak) {
						if(readSecond) {
							int second = this.stream.ReadByte();
							switch(second) {
							case (int)((byte) '0'):
							case (int)((byte) '1'):
							case (int)((byte) '2'):
							case (int)((byte) '3'):
							case (int)((byte) '4'):
							case (int)((byte) '5'):
							case (int)((byte) '6'):
							case (int)((byte) '7'):
							case (int)((byte) '8'):
							case (int)((byte) '9'):
								lowNibble = second - 48;
								break;
							case (int)((byte) 'a'):
							case (int)((byte) 'b'):
							case (int)((byte) 'c'):
							case (int)((byte) 'd'):
							case (int)((byte) 'e'):
							case (int)((byte) 'f'):
								lowNibble = (second - 97) + 10;
								break;
							case (int)((byte) 'A'):
							case (int)((byte) 'B'):
							case (int)((byte) 'C'):
							case (int)((byte) 'D'):
							case (int)((byte) 'E'):
							case (int)((byte) 'F'):
								lowNibble = (second - 65) + 10;
								break;
							case -1:
								buffer[length++] = (byte) '#';
								buffer[length++] = (byte) first;
								shouldBreak = true;
								break;
							// When the first digit is hex but the second is not, all three bytes
							// are copied literally, so "#4z" stays "#4z".
							default:
								buffer[length++] = (byte) '#';
								buffer[length++] = (byte) first;
								buffer[length++] = (byte) second;
								break;
							}
						}
						// The decoded byte is written only when both nibbles were set.
						if(!shouldBreak && highNibble != -1 && lowNibble != -1) {
							buffer[length++] = (byte) (highNibble + lowNibble);
						}
					}
					break;
				}
				default:
					// Fills the output.
					buffer[length++] = (byte) value;
					break;
				}


				if(shouldBreak) {
					break;
				}
			}

			return length;
		}
		/// <summary>
		/// Reads literal string.
		/// </summary>
		/// <param name="buffer">Where to write token into.</param>
		/// <returns>Count of bytes in the output array representing the token.</returns>
		internal int SelectTreeNode(byte[] buffer) {
			// Count of elements in the output.
			int position = 0;

			// Result.
			int length = 0;

			// Depth starts at 1 because DeleteNode has already consumed the opening '('. Each
			// unescaped '(' raises it, and each ')' lowers it.
			int depth = 1;

			int octal = 0;
			int value = 0;

			while (position < buffer.Length) {
				value = this.stream.ReadByte();

				switch(value) {
				case -1:
					length = position;
					position = buffer.Length;
					continue;
				case (int)((byte) '('):
					depth++;
					buffer[position++] = (byte) value;
					continue;
				case (int)((byte) ')'):
					depth--;
					// Only the ')' that brings depth to 0 ends the string, and it is not stored.
					// Inner parentheses are kept, so "(a(b)c)" yields "a(b)c".
					if(depth == 0) {
						length = position;
						position = buffer.Length;
						continue;
					} else {
						buffer[position++] = (byte) value;
						continue;
					}
				case (int)((byte) '\\'): {
						value = this.stream.ReadByte();
						switch(value) {
						case -1:
							length = position;
							position = buffer.Length;
							continue;
						// A backslash before a line end is a line continuation: "\\\r", "\\\r\n"
						// or "\\\n" store nothing. A '\r' that is not followed by '\n' has the
						// byte after it pushed back.
						case (int)((byte) '\r'):
							value = this.stream.ReadByte();
							if(value != '\n' && value != -1) {
								// Return.
								this.stream.Seek(-1, System.IO.SeekOrigin.Current);
							}
							continue;
						case (int)((byte) '\n'):
							continue;
						case (int)((byte) 'n'):
							buffer[position++] = (byte) '\n';
							break;
						case (int)((byte) 'r'):
							buffer[position++] = (byte) '\r';
							break;
						case (int)((byte) 't'):
							buffer[position++] = (byte) '\t';
							break;
						case (int)((byte) 'b'):
							buffer[position++] = (byte) '\b';
							break;
						case (int)((byte) 'f'):
							buffer[position++] = (byte) '\f';
							break;
						case (int)((byte) '('):
							buffer[position++] = (byte) '(';
							break;
						case (int)((byte) ')'):
							buffer[position++] = (byte) ')';
							break;
						case (int)((byte) '\\'):
							buffer[position++] = (byte) '\\';
							break;
						case (int)((byte) '0'):
						case (int)((byte) '1'):
						case (int)((byte) '2'):
						case (int)((byte) '3'):
						case (int)((byte) '4'):
						case (int)((byte) '5'):
						case (int)((byte) '6'):
						case (int)((byte) '7'):
						case (int)((byte) '8'):
						case (int)((byte) '9'):
							// Up to three digits are combined in base 8. For "\101", 1, then 1*8+0
							// = 8, then 8*8+1 = 65. A non-digit that ends the sequence early is
							// pushed back, and the cast keeps only the low 8 bits.
							octal = value - 48;
							value = this.stream.ReadByte();
							if(value >= 48 && value <= 57) {
								octal = (octal * 8) + (value - 48);
								value = this.stream.ReadByte();
								if(value >= 48 && value <= 57) {
									octal = (octal * 8) + (value - 48);
								} else {
									if(value != -1) {
										// Return.
										this.stream.Seek(-1, System.IO.SeekOrigin.Current);
									}
								}
							} else {
								if(value != -1) {
									// Return.
									this.stream.Seek(-1, System.IO.SeekOrigin.Current);
								}
							}
							buffer[position++] = (byte) octal;
							break;
						// For an unknown escape the backslash is dropped and the following byte is
						// stored, so "\q" becomes "q".
						default:
							buffer[position++] = (byte) value;
							break;
						}
						// The continue applies to the outer while loop, so an escaped '(' or ')'
						// never changes depth.
						continue;
					}
				default:
					buffer[position++] = (byte) value;
					break;
				}
			}

			return length;
		}
		/// <summary>
		/// Reads hex string token.
		/// </summary>
		/// <param name="buffer">Buffer where to write the token into.</param>
		/// <returns>The ammount of bytes in output array representing the token.</returns>
		internal int UncheckNode(byte[] buffer) {
			// Number of bytes in the output buffer.
			int position = 0;

			// isLowNibble toggles with each hex digit. The first digit of a pair is held in
			// byteRead, and the second completes the byte: "4a" gives 4*16 + 10 = 74.
			bool isLowNibble = false;
			int byteRead = 0;

			int val = 0;

			int length = 0;

			while (position < buffer.Length) {
				val = this.stream.ReadByte();

				switch(val) {
				case -1:
					length = position;
					position = buffer.Length;
					break;

				case (int)((byte) '0'):
				case (int)((byte) '1'):
				case (int)((byte) '2'):
				case (int)((byte) '3'):
				case (int)((byte) '4'):
				case (int)((byte) '5'):
				case (int)((byte) '6'):
				case (int)((byte) '7'):
				case (int)((byte) '8'):
				case (int)((byte) '9'):
				case (int)((byte) 'A'):
				case (int)((byte) 'B'):
				case (int)((byte) 'C'):
				case (int)((byte) 'D'):
				case (int)((byte) 'E'):
				case (int)((byte) 'F'):
				case (int)((byte) 'a'):
				case (int)((byte) 'b'):
				case (int)((byte) 'c'):
				case (int)((byte) 'd'):
				case (int)((byte) 'e'):
				case (int)((byte) 'f'):
					if(isLowNibble) {
						buffer[position] = (byte) ((byteRead * 16) + XmlFileTable.Register(val));
						position++;
					} else {
						byteRead = XmlFileTable.Register(val);
					}

					isLowNibble = !isLowNibble;
					break;

				// '>' ends the string. A pending high nibble without a partner is discarded, so
				// "<4>" yields no bytes.
				case (int)((byte) '>'):
					length = position;
					position = buffer.Length;
					break;

				case (int)((byte) '\r'):
				case (int)((byte) '\n'):
					break;

				case (int)((byte) ' '):
					break;
				// Whitespace and any byte that is not a hex digit are skipped without effect, so
				// "<4 1>" still yields 65.
				default:
					break;
				}
			}
			return length;
		}

		/// <summary>
		/// Reads the token from the stream.
		/// </summary>
		/// <param name="buffer">Array where to write token into</param>
		/// <param name="tokenType">Type of the token.</param>
		/// <returns>Length of the token.</returns>
		internal int DeleteNode(byte[] buffer, out NodeInfo tokenType) {
			// Length of the validated token.
			int length = 0;

			int val = 0;

			bool reading = true;
			while(reading) {
				// Reads the character from stream.
				val = this.stream.ReadByte();
				switch(val) {
				case -1:
					tokenType = NodeInfo.childWrapper;
					return length;
				case (int)((byte) '\n'):
				case (int)((byte) '\r'):
				case (int)((byte) ' '):
				case (int)((byte) '\t'):
				case (int)((byte) '\f'):
				case (int)((byte) '\0'):
					// AddOutline skips the rest of the whitespace run, and the loop then reads the
					// next significant byte.
					AddOutline();
					break;
				case (int)((byte) '%'):
					ListPage();
					break;
				case (int)((byte) '/'):
					length = DisposeMethod(buffer);
					// Token types with no payload return the length unchanged at 0, and the caller
					// tells them apart by tokenType alone.
					tokenType = NodeInfo.containerLength;
					return length;
				case (int)((byte) '('):
					// Starts literal string.
					length = SelectTreeNode(buffer);
					tokenType = NodeInfo.nextGenerator;
					return length;
				case (int)((byte) ')'):
					tokenType = NodeInfo.urlInstance;
					reading = false;
					break;
				case (int)((byte) '<'): 
					// Peeks at stream.
					val = this.stream.ReadByte();
					// The byte after '<' is read to tell "<<" from a hex string. For a hex string
					// it is pushed back so that UncheckNode sees the first digit.
					if(val == '<') {
						tokenType = NodeInfo.activeColor;
					} else {
						this.stream.Seek(-1, System.IO.SeekOrigin.Current);
						length = UncheckNode(buffer);
						tokenType = NodeInfo.nextGenerator;
					}

					return length;
				case (int)((byte) '>'):
					// Peeks at stream.
					val = this.stream.ReadByte();
					// A '>' not followed by another '>' consumes that following byte. The method
					// then leaves the loop and returns -1 with type urlInstance, as a lone ')'
					// also does.
					if(val == '>') {
						tokenType = NodeInfo.firstLine;
						return length;
					} else {
						tokenType = NodeInfo.urlInstance;
						reading = false;
					}

					break;
				case (int)((byte) '['):
					tokenType = NodeInfo.propStoreCollection;
					return length;
				case (int)((byte) ']'):
					tokenType = NodeInfo.activeNode;
					return length;
				case (int)((byte) '{'):
					tokenType = NodeInfo.logCount;
					return length;
				case (int)((byte) '}'):
					tokenType = NodeInfo.valuesSet;
					return length;
				case (int)((byte) '+'):
				case (int)((byte) '-'):
				case (int)((byte) '.'):
				case (int)((byte) '0'):
				case (int)((byte) '1'):
				case (int)((byte) '2'):
				case (int)((byte) '3'):
				case (int)((byte) '4'):
				case (int)((byte) '5'):
				case (int)((byte) '6'):
				case (int)((byte) '7'):
				case (int)((byte) '8'):
				case (int)((byte) '9'):
					// The first byte is pushed back because DisconnectFile must read the sign, dot
					// or digit itself.
					this.stream.Seek(-1, System.IO.SeekOrigin.Current);
					length = DisconnectFile(buffer, out tokenType);
					return length;
				default:
					this.stream.Seek(-1, System.IO.SeekOrigin.Current);
					length = DisposeMethod(buffer);
					// Bare words are read with the same reader as names and then classified, so
					// "obj" becomes optionsLength and an unknown word becomes variableCollection.
					tokenType = DeployDatabase(buffer, length);
					return length;
				}
			}

			// This line is reached only through a lone ')' or a lone '>', which clear reading;
			// every other case returns inside the loop.
			tokenType = NodeInfo.urlInstance;
			return -1;
		}
	}
}
