/*
 * Splits PDF bytes from a shared PdfStream into tokens. LoadPath is the entry point. It skips
 * whitespace and % comments, looks at the next byte, and hands off to a reader for names, literal
 * strings, hex strings, numbers or bare keywords. Each reader copies the token's bytes into the
 * caller's buffer and returns a length. Readers look ahead by reading one byte past the token and
 * seeking back one, so the stream is left on the first byte after it. OpenPackage maps a bare
 * keyword's bytes to a ToolbarLoader value, and the hex helpers support hex string decoding.
 */
using MivaFen;
using System.IO;

using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	internal class ActivatorResolver
	{
		#region ctor
		/// <summary>
		/// The one cursor shared by every parse method; each reader leaves its position just past
		/// the token it consumed.
		/// </summary>
		private PdfStream _stream;
		
		internal ActivatorResolver(PdfStream stream)
		{
			_stream = stream;
		}
		#endregion ctor
		
		/// <summary>
		/// True for ASCII hex digits 0-9, A-F and a-f; any other value, including -1 for end of
		/// stream, gives false.
		/// </summary>
		internal static bool EditComponent(int c)
		{
			if(c >= '0' && c <= '9')
				return true;
			
			if(c >= 'A' && c <= 'F')
				return true;

			if(c >= 'a' && c <= 'f')
				return true;

			return false;
		}
		
		/// <summary>
		/// Maps a hex digit to its value, e.g. 'C' is 67 - 65 + 10 = 12 and 'f' is 102 - 97 + 10 =
		/// 15. A non-hex input also returns 0, the same as '0', so the result only means something
		/// for a byte already known to be a hex digit, as in UpdateTreeNode.
		/// </summary>
		internal static int ClearPlugin(int c)
		{
			if(c >= '0' && c <= '9')
			{
				return c - 48;
			}
			
			if(c >= 'A' && c <= 'F')
			{
				return c - 65 + 10;
			}
			
			if(c >= 'a' && c <= 'f')
			{
				return c - 97 + 10;
			}
			
			return 0;
		}
		
		/// <summary>
		/// Classifies a bare keyword by its first byte, then by exact length and spelling, so only
		/// the first length bytes of the buffer count and a longer or shorter word never matches.
		/// For example "true" with length 4 gives optionsToken, "trailer" with length 7 gives
		/// rootVersion, and anything unmatched, including an empty token, falls through to pathID.
		/// </summary>
		internal static ToolbarLoader OpenPackage(byte[] bytes, int length)
		{
			if(length > 0)
			{
				int c = bytes[0];
				
				switch(c)
				{
					case (int)'R':
					{
						if(length == 1 && bytes[0] == 'R')
							return ToolbarLoader.filterList;
						else
							break;
					}
					
					case (int)'t':
					{
						if(length == 4 && bytes[0] == 't' && bytes[1] == 'r' && bytes[2] == 'u' && bytes[3] == 'e')
							return ToolbarLoader.optionsToken;
						else if(length == 7 && bytes[0] == 't' && bytes[1] == 'r' && bytes[2] == 'a' && bytes[3] == 'i' && bytes[4] == 'l' && bytes[5] == 'e' && bytes[6] == 'r')
							return ToolbarLoader.rootVersion;
						else
							break;
					}
					
					case (int)'f':
					{
						if(length == 5 && bytes[0] == 'f' && bytes[1] == 'a' && bytes[2] == 'l' && bytes[3] == 's' && bytes[4] == 'e')
							return ToolbarLoader.uriMap;
						else
							break;
					}
					
					case (int)'n':
					{
						if(length == 4 && bytes[0] == 'n' && bytes[1] == 'u' && bytes[2] == 'l' && bytes[3] == 'l')
							return ToolbarLoader.lastVariable;
						else
							break;
					}
					
					case (int)'o':
					{
						if(length == 3 && bytes[0] == 'o' && bytes[1] == 'b' && bytes[2] == 'j')
							return ToolbarLoader.syncObjectCount;
						else
							break;
					}
					
					case (int)'e':
					{
						if(length == 6 && bytes[0] == 'e' && bytes[1] == 'n' && bytes[2] == 'd' && bytes[3] == 'o' && bytes[4] == 'b' && bytes[5] == 'j')
							return ToolbarLoader.lineCollection;
						else if(length == 9 && bytes[0] == 'e' && bytes[1] == 'n' && bytes[2] == 'd' && bytes[3] == 's' && bytes[4] == 't' && bytes[5] == 'r' && bytes[6] == 'e' && bytes[7] == 'a' && bytes[8] == 'm')
							return ToolbarLoader.handlerInstance;
						else
							break;
					}
					
					case (int)'s':
					{
						if(length == 6 && bytes[0] == 's' && bytes[1] == 't' && bytes[2] == 'r' && bytes[3] == 'e' && bytes[4] == 'a' && bytes[5] == 'm')
							return ToolbarLoader.syncObjectSet;
						else if(length == 9 && bytes[0] == 's' && bytes[1] == 't' && bytes[2] == 'a' && bytes[3] == 'r' && bytes[4] == 't' && bytes[5] == 'x' && bytes[6] == 'r' && bytes[7] == 'e' && bytes[8] == 'f')
							return ToolbarLoader.nextQuery;
						else
							break;
					}
					
					case (int)'x':
					{
						if(length == 4 && bytes[0] == 'x' && bytes[1] == 'r' && bytes[2] == 'e' && bytes[3] == 'f')
							return ToolbarLoader.handlerSet;
						else
							break;
					}
				}
			}
			
			return ToolbarLoader.pathID;
		}
		
		#region parse methods
		/// <summary>
		/// Skips a run of the bytes FileEditor.OpenPackage accepts (NUL, tab, LF, FF, CR, space).
		/// The last byte read is the first non-whitespace one, which is why the seek below hands it
		/// back.
		/// </summary>
		internal void FormatActivity()
		{
			int t;

			do
			{
				t = _stream.ReadByte();
			
			// read while whitespace
			} while(FileEditor.OpenPackage(t));

			// step back if not at the end
			if(t != -1)
			{
				long seek = _stream.Seek(-1, SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Skips the rest of a % comment, consuming up to and including the first LF or CR, or to
		/// end of stream. A CR stops the loop on its own, so the LF of a CR LF pair is left and
		/// later skipped as whitespace.
		/// </summary>
		internal void SearchTemplate()
		{
			int ch;

			do
			{					
				ch = _stream.ReadByte();
				
				if(ch == (int)'\n')
					break;
				
			} while(ch != (int)'\r' && ch != -1);
		}

		/// <summary>
		/// Reads a number whose first byte is still in the stream and returns how many bytes it
		/// copied. type stays activeUserData for an integer and becomes generatorHandle once a '.'
		/// is seen. For example "-12.5 " copies "-12.5", returns 5 with generatorHandle, and pushes
		/// the space back. If the first byte cannot start a number it is pushed back and 0 is
		/// returned.
		/// </summary>
		internal int ClearBitmap(byte[] bytes, out ToolbarLoader type)
		{
			int i = 0;
			type = ToolbarLoader.activeUserData;
			
			bool isFloat = false;
			bool isNumber = false;
			
			int ch;
			ch = _stream.ReadByte();
			if(ch != -1)
			{
				switch(ch)
				{
					// A leading point skips the integer loop and goes straight to the fraction
					// loop, so ".5" reads as a float.
					case (int)'.':
						bytes[i++] = (byte)ch;
						type = ToolbarLoader.generatorHandle;
						isFloat = true;
						break;
					
					// Signs and digits start the integer part; isNumber enables the loop that
					// collects the rest of it.
					case (int)'+':
					case (int)'-':
					case (int)'0':
					case (int)'1':
					case (int)'2':
					case (int)'3':
					case (int)'4':
					case (int)'5':
					case (int)'6':
					case (int)'7':
					case (int)'8':
					case (int)'9':
						bytes[i++] = (byte)ch;
						isNumber = true;
						break;
					
					// Not a number: the byte goes back to the stream for the caller to read.
					default:
						long seek = _stream.Seek(-1, SeekOrigin.Current);
						break;
				}
			}
			
			if(isNumber)
			{
				bool break_1 = false;
				// Integer part: copies signs and digits until a point, another byte, end of stream
				// or a full buffer. A point ends this loop but sets isFloat, which hands the rest
				// to the fraction loop.
				while(i < bytes.Length)
				{
					ch = _stream.ReadByte();

					if(ch != -1)
					{
						switch(ch)
						{
							case (int)'.':
								bytes[i++] = (byte)ch;
								type = ToolbarLoader.generatorHandle;
								isFloat = true;
								break_1 = true;
								break;
							
							case (int)'+':
							case (int)'-':
								bytes[i++] = (byte)ch;
								break;
							
							case (int)'0':
							case (int)'1':
							case (int)'2':
							case (int)'3':
							case (int)'4':
							case (int)'5':
							case (int)'6':
							case (int)'7':
							case (int)'8':
							case (int)'9':
								bytes[i++] = (byte)ch;
								break;
							
							default:
								long seek = _stream.Seek(-1, SeekOrigin.Current);
								break_1 = true;
								break;
						}
					}
					else
					{
						break_1 = true;
					}

					if(break_1)
						break;
				}
			}

			// Fraction part: only digits are stored. A '-' is consumed and dropped, and any other
			// byte, including a second point, is pushed back and ends the number.
			if(isFloat)
			{
				bool break_1 = false;
				while(i < bytes.Length)
				{
					ch = _stream.ReadByte();
					if(ch != -1)
					{
						switch(ch)
						{
							case (int)'-':
								break;
							
							case (int)'0':
							case (int)'1':
							case (int)'2':
							case (int)'3':
							case (int)'4':
							case (int)'5':
							case (int)'6':
							case (int)'7':
							case (int)'8':
							case (int)'9':
								bytes[i++] = (byte)ch;
								break;
							
							default:
								long seek = _stream.Seek(-1, SeekOrigin.Current);
								break_1 = true;
								break;
						}
					}
					else
					{
						break_1 = true;
					}

					if(break_1)
						break;
				}
			}
			
			return i;
		}

		/// <summary>
		/// Reads a name or keyword body up to the next whitespace or delimiter, which is pushed
		/// back rather than stored; end of stream just stops. A '#' followed by two hex digits
		/// decodes to one byte, e.g. "#41" is (4 &lt;&lt; 4) + 1 = 65, 'A'. Returns the number of
		/// bytes written, at most bytes.Length.
		/// </summary>
		internal int FindContext(byte[] bytes)
		{
			int i = 0;
			bool break_1 = false;

			int min;
			int max;
			
			while(i < bytes.Length)
			{
				int c = _stream.ReadByte();
				switch(c)
				{
					case 0:
					case (int)'\n':
					case (int)'\f':
					case (int)'\r':

					case (int)' ':
					case (int)'\t':
			
					// '%' and '/' also end the token, so a following comment or name is read as a
					// token of its own.
					case (int)'%':
					case (int)'/':

					case (int)'(':
					case (int)')':
						long seek = _stream.Seek(-1, SeekOrigin.Current);
						break_1 = true;
						break;
					
					case (int)'<':
					case (int)'>':
					case (int)'[':
					case (int)']':
					case (int)'{':
					case (int)'}':
						seek = _stream.Seek(-1, SeekOrigin.Current);
						break_1 = true;
						break;
					
					case -1:
						break_1 = true;
						break;
					
					default:
					{
						if(c == (int)'#')
						{
							// hash case
							bool fValid = true;
							// -1 marks a nibble not yet read; the decoded byte is written only
							// when both nibbles are valid.
							max = -1;
							min = -1;
							
							int first = _stream.ReadByte();
							c = first;
							switch(c)
							{
								case (int)'0':
								case (int)'1':
								case (int)'2':
								case (int)'3':
								case (int)'4':
								case (int)'5':
								case (int)'6':
								case (int)'7':
								case (int)'8':
								case (int)'9':
									// The first digit is the high nibble, hence the shift by 4.
									max = (c - 48) << 4;
									break;
								
								case (int)'a':
								case (int)'b':
								case (int)'c':
								case (int)'d':
								case (int)'e':
								case (int)'f':
									max = (c - 97 + 10) << 4;
									break;
								
								case (int)'A':
								case (int)'B':
								case (int)'C':
								case (int)'D':
								case (int)'E':
								case (int)'F':
									max = (c - 65 + 10) << 4;
									break;
								
								case -1:
									AppendByte(bytes, ref i, (byte)'#');
									AppendByte(bytes, ref i, (byte)c);
									break_1 = true;
									break;
								
								// Not a hex digit: '#' and the byte are kept as they are and the
								// second-digit step is skipped, so "#G" stays two bytes.
								default:
									AppendByte(bytes, ref i, (byte)'#');
									AppendByte(bytes, ref i, (byte)c);
									fValid = false;
									break;
							}

							if(!break_1)
							{
								if(fValid)
								{
									c = _stream.ReadByte();
									switch(c)
									{
										case (int)'0':
										case (int)'1':
										case (int)'2':
										case (int)'3':
										case (int)'4':
										case (int)'5':
										case (int)'6':
										case (int)'7':
										case (int)'8':
										case (int)'9':
											min = (c - 48);
											break;
										
										case (int)'a':
										case (int)'b':
										case (int)'c':
										case (int)'d':
										case (int)'e':
										case (int)'f':
											min = (c - 97 + 10);
											break;
										
										case (int)'A':
										case (int)'B':
										case (int)'C':
										case (int)'D':
										case (int)'E':
										case (int)'F':
											min = (c - 65 + 10);
											break;
										
										case -1:
											AppendByte(bytes, ref i, (byte)'#');
											AppendByte(bytes, ref i, (byte)first);
											break_1 = true;
											break;
										
										// Second digit invalid: all three bytes read are kept, so
										// "#4z" stays "#4z".
										default:
											AppendByte(bytes, ref i, (byte)'#');
											AppendByte(bytes, ref i, (byte)first);
											AppendByte(bytes, ref i, (byte)c);
											break;
									}
								}

								if(!break_1)
								{
									if(max != -1 && min != -1)
									{
										AppendByte(bytes, ref i, (byte)(max + min));
									}
								}
							}
						}
						else
						{
							// The loop condition guarantees room for one byte, so only the
							// multi-byte '#' paths need AppendByte.
							bytes[i++] = (byte)c;
						}
						
						break;
					}
				}

				if(break_1)
					break;
			}

			return i;
		}

		/// <summary>
		/// Writes and advances only while there is room and drops the byte otherwise, so the '#'
		/// branches can append up to three bytes in one pass without overrunning bytes.
		/// </summary>
		private static void AppendByte(byte[] bytes, ref int i, byte value)
		{
			if(i < bytes.Length)
				bytes[i++] = value;
		}

		/// <summary>
		/// Reads a literal string whose opening '(' the caller has already consumed, which is why
		/// parenCount starts at 1. Balanced inner parentheses are stored; the ')' that brings the
		/// count to 0 ends the string and is not stored. pos records the stored length when the
		/// string ends at that parenthesis or at end of stream.
		/// </summary>
		internal int EnablePath(byte[] bytes)
		{
			int i = 0;
			int pos = 0;
			int parenCount = 1;
			int escapedValue = 0;

			int c;
			while(i < bytes.Length)
			{
				c = _stream.ReadByte();
				switch(c)
				{
					case -1:
						pos = i;
						// Setting i to the buffer length ends the while loop while pos keeps the
						// real length.
						i = bytes.Length;
						break;
					
					case (int)'(':
						parenCount++;
						bytes[i++] = (byte)c;
						break;
						
					case (int)')':
						parenCount--;
						
						if(parenCount == 0)
						{
							pos = i;
							i = bytes.Length;
						}
						else
						{
							bytes[i++] = (byte)c;
						}
						break;
					
					case (int)'\\':
					{
						c = _stream.ReadByte();
						switch(c)
						{
							case -1:
								pos = i;
								i = bytes.Length;
								break;
							
							// A backslash before LF is a line continuation, so nothing is stored.
							case (int)'\n':
								break;
							
							case (int)'(':
								bytes[i++] = (byte)'(';
								break;
							
							case (int)')':
								bytes[i++] = (byte)')';
								break;
							
							case (int)'\\':
								bytes[i++] = (byte)'\\';
								break;
							
							case (int)'0':
							case (int)'1':
							case (int)'2':
							case (int)'3':
							case (int)'4':
							case (int)'5':
							case (int)'6':
							case (int)'7':
							case (int)'8':
							case (int)'9':
								// Octal escape of up to three digits, each step multiplying by 8:
								// \101 gives ((1 * 8) + 0) * 8 + 1 = 65. A non-digit after a
								// shorter escape is pushed back, and the cast to byte keeps only
								// the low 8 bits.
								escapedValue = c - 48;
								c = _stream.ReadByte();
								if(c >= (int)'0' && c <= (int)'9')
								{
									escapedValue = (escapedValue << 3) + (c - (int)'0');
									c = _stream.ReadByte();
									if(c >= (int)'0' && c <= (int)'9')
									{
										escapedValue = (escapedValue << 3) + (c - (int)'0');
									}
									else
									if(c != -1)
									{
										long seek = _stream.Seek(-1, SeekOrigin.Current);
									}
								}
								else
								if(c != -1)
								{
									long seek = _stream.Seek(-1, SeekOrigin.Current);
								}
								
								bytes[i++] = (byte)escapedValue;
								break;
							
							case (int)'n':
								bytes[i++] = (byte)'\n';								
								break;
							
							case (int)'r':
								bytes[i++] = (byte)'\r';								
								break;
							
							case (int)'t':
								bytes[i++] = (byte)'\t';								
								break;
							
							case (int)'b':
								bytes[i++] = (byte)'\b';								
								break;
							
							case (int)'f':
								bytes[i++] = (byte)'\f';
								break;
							
							// A backslash before CR or CR LF is also a continuation; a following
							// LF is consumed, and any other byte is pushed back.
							case (int)'\r':
								c = _stream.ReadByte();
								if(c != (int)'\n' && c != -1)
								{
									long seek = _stream.Seek(-1, SeekOrigin.Current);
								}
								break;

							// Any other escape stores the escaped byte itself, so \q yields q.
							default:
								bytes[i++] = (byte)c;
								break;
						}
						break;
					}
					
					default:
						bytes[i++] = (byte)c;								
						break;
				}
			}
			
			return pos;
		}

		/// <summary>
		/// Reads a hex string after its '&lt;' and returns how many bytes it decoded. Digits are
		/// paired high nibble first, and whitespace and non-hex bytes are ignored. A '&gt;' or end
		/// of stream ends the string. For "4 1 6&gt;", 0x41 is stored and 6 is held in h but never
		/// written.
		/// </summary>
		internal int UpdateTreeNode(byte[] bytes)
		{
			int i = 0;
			int pos = 0;
			
			int c;
			// n is true while a high nibble waits in h for its partner.
			bool n = false;

			int h = 0;
			
			while(i < bytes.Length)
			{
				c = _stream.ReadByte();
				switch(c)
				{
					case (int)'0':
					case (int)'1':
					case (int)'2':
					case (int)'3':
					case (int)'4':
					case (int)'5':
					case (int)'6':
					case (int)'7':
					case (int)'8':
					case (int)'9':
					case (int)'A':
					case (int)'B':
					case (int)'C':
					case (int)'D':
					case (int)'E':
					case (int)'F':
					case (int)'a':
					case (int)'b':
					case (int)'c':
					case (int)'d':
					case (int)'e':
					case (int)'f':
						if(n)
						{
							bytes[i] = (byte)(h * 16 + ClearPlugin(c));
							i++;
						}
						else
						{
							h = ClearPlugin(c);
						}
						
						n = !n;
						break;
					
					case 0:
					case (int)'\t':
					case (int)'\n':
					case (int)'\f':
					case (int)'\r':
					case (int)' ':
						break;
					
					case -1:
					case (int)'>':
						pos = i;
						i = bytes.Length;
						break;
				}
			}
			
			return pos;
		}

		/// <summary>
		/// Returns the next token's type through type and its byte length, which is 0 for delimiter
		/// tokens that store nothing. Whitespace and comments are skipped by looping. Every other
		/// case returns at once except ')' and a lone '&gt;', which set rootLog, leave the loop and
		/// return -1.
		/// </summary>
		internal int LoadPath(byte[] bytes, out ToolbarLoader type)
		{
			int i = 0;
			int ch = 0;

			bool m = true;

			while(m)
			{
				ch = _stream.ReadByte();
				
				switch(ch)
				{
					case -1:
						type = ToolbarLoader.nextFont;
						return i;
					
					case 0:
					case (int)'\n':
					case (int)'\r':
					case (int)' ':
					case (int)'\t':
					case (int)'\f':
						FormatActivity();
						continue;
					
					case (int)'%':
						SearchTemplate();
						continue;
					
					// The '/' has already been consumed, so the buffer holds only the name body.
					case (int)'/':
						i = FindContext(bytes);
						type = ToolbarLoader.addressList;
						return i;
					
					case (int)'(':
						i = EnablePath(bytes);
						type = ToolbarLoader.currentWrapper;
						return i;
					
					case (int)')':
						type = ToolbarLoader.rootLog;
						m = false;
						continue;

					// One byte of lookahead tells a dictionary start "<<" from a hex string; for a
					// hex string that byte is pushed back so UpdateTreeNode sees the first digit.
					case (int)'<':
						ch = _stream.ReadByte();
						if(ch == (int)'<')
						{
							type = ToolbarLoader.dataInitialized;
						}
						else
						{
							_stream.Seek(-1, SeekOrigin.Current);
							i = UpdateTreeNode(bytes);
							type = ToolbarLoader.currentWrapper;
						}
						return i;
					
					case (int)'>':
						ch = _stream.ReadByte();
						if(ch == (int)'>')
						{
							type = ToolbarLoader.lastFont;
							return i;
						}
						else
						{
							type = ToolbarLoader.rootLog;
							m = false;
							continue;
						}

					case (int)'[':
						type = ToolbarLoader.versionInstance;
						return i;
					
					case (int)']':
						type = ToolbarLoader.lockInstance;
						return i;
					
					case (int)'{':
						type = ToolbarLoader.lineLength;
						return i;
					
					case (int)'}':
						type = ToolbarLoader.previousTimer;
						return i;

					case (int)'+':
					case (int)'-':
					case (int)'.':
					case (int)'0':
					case (int)'1':
					case (int)'2':
					case (int)'3':
					case (int)'4':
					case (int)'5':
					case (int)'6':
					case (int)'7':
					case (int)'8':
					case (int)'9':
						// The first byte is pushed back because ClearBitmap decides the number's
						// form from it.
						long seek = _stream.Seek(-1, SeekOrigin.Current);
						i = ClearBitmap(bytes, out type);
						return i;
					
					default:
						// Anything else is a bare keyword: the whole word is read, then classified
						// by its exact bytes.
						seek =_stream.Seek(-1, SeekOrigin.Current);
						i = FindContext(bytes);
						type = OpenPackage(bytes, i);
						return i;
				}
			}
			
			type = ToolbarLoader.rootLog;
			return -1;
		}
		#endregion parse methods
	}
}
