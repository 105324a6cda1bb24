/*
 * Reads a PDF-style byte stream and splits it into tokens, with static helpers for byte searching,
 * name escaping and random values. DirectorySerializer wraps one PdfStream, and its JoinStub
 * method is the entry point: it skips whitespace and '%' comments, picks a token kind from the
 * first byte, and hands off to a reader for names, literal strings, hex strings or numbers. Each
 * reader fills the caller's buffer and returns the byte count, and the kind comes back through an
 * out NetworkStack value. Lookahead works by reading a byte and then calling Seek(-1), so the
 * stream must be seekable, and its position is the only state the readers share.
 */
using MivaFen.Core;
using System.IO;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Static-only helpers; the private constructor stops instances from being created.
	/// </summary>
	internal class ActivatorService
	{
		private ActivatorService()
		{
		}

		/// <summary>
		/// Only the first 62 characters of this string are ever picked, so ResolveSymbol needs it
		/// to be at least that long.
		/// </summary>
		private static string alphabet = FormContext.CleanServer(43310);

		/// <summary>
		/// Returns the index of the first match of pattern in data at or after start, or -1. It
		/// compares from the pattern's end and moves forward using a last-occurrence shift table.
		/// </summary>
		internal static int CleanServer(byte[] data, int start, byte[] pattern)
		{
			int i = 0;
			// skip[b] holds the distance from the last occurrence of byte b to the pattern's end.
			// Bytes not in the pattern keep 0.
			byte[] skip = new byte[256];
			for(i = 0;i<pattern.Length;i++)
			{
				skip[pattern[i]] = (byte)(pattern.Length - i - 1);
			}
			i = start;
			while(i <= data.Length - pattern.Length)
			{
				int j = pattern.Length-1;
				while(j >= 0 && pattern[j] == data[i + j])
				{
					j--;
				}
				if(j < 0)
				{
					return i;
				}
				else
				{
					// Example with pattern "abc" (a=2, b=1, c=0): a mismatch at j=2 on 'a' gives
					// 2-3+1+2=2, which lines that 'a' up with the pattern's 'a'. A byte that is
					// not in the pattern gives 0 here, so the floor of 1 still guarantees
					// progress.
					i += System.Math.Max(skip[data[i + j]] - pattern.Length + 1 + j, 1);
				}
			}
			return -1;
		}

		/// <summary>
		/// Compares count bytes from each offset and returns true when count is 0. The caller must
		/// keep both ranges inside their arrays.
		/// </summary>
		internal static bool SortActivator(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
		{
			bool equal = true;
			for(int i = 0;i<count;i++)
			{
				if(first[firstOffset + i] != second[secondOffset + i])
				{
					equal = false;
					break;
				}
			}
			return equal;
		}

		/// <summary>
		/// True for the byte values of NUL, tab, line feed, form feed, carriage return and space,
		/// or false for anything else, including -1 from end of stream.
		/// </summary>
		internal static bool ViewPath(int value)
		{
			if(value == 0 || value == 9 || value == 10 || value == 12 || value == 13 || value == 32)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// True for the delimiter bytes ( ) &lt; &gt; [ ] { } and /.
		/// </summary>
		internal static bool DisableBuilder(int value)
		{
			if(value == 40 || value == 41 || value == 60 || value == 62 || value == 91 || value == 93 || value == 123 || value == 125 || value == 47)
			{
				return true;
			}
			return false;
		}

		internal static string DisconnectConnection(string name)
		{
			return DisconnectConnection(name, false);
		}

		/// <summary>
		/// Encodes name as UTF-8 and escapes each delimiter, whitespace, '#', '%' and non-ASCII
		/// byte with the format string from FormContext.CleanServer(43295). All other bytes are
		/// copied as single characters.
		/// </summary>
		internal static string DisconnectConnection(string name, bool withPrefix)
		{
			StringBuilder builder = new StringBuilder(withPrefix ? FormContext.CleanServer(41059) : "");
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(name);
			// With withPrefix, the first byte of name is skipped and the builder starts from the
			// prefix string.
			for(int i = withPrefix ? 1 : 0;i<bytes.Length;i++)
			{
				if(DisableBuilder(bytes[i]) || ViewPath(bytes[i]) || bytes[i] > 127 || bytes[i] == '#' || bytes[i] == '%')
				{
					builder.AppendFormat(CultureInfo.InvariantCulture, FormContext.CleanServer(43295), bytes[i]);
				}
				else
				{
					builder.Append((char)bytes[i]);
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Reverses '#' hex escapes in a name and returns "" for null. For example, "a#41b" becomes
		/// "aAb".
		/// </summary>
		internal static string EnableXmlFile(string name)
		{
			if(name == null)
			{
				return "";
			}
			StringBuilder builder = new StringBuilder();
			for(int i = 0;i<name.Length;i++)
			{
				if(name[i] == '#' && i + 2 < name.Length)
				{
					// If the two characters do not parse as hex, the '#' is kept literally and
					// scanning resumes at the next character.
					if(int.TryParse(name.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var code))
					{
						builder.Append((char)code);
						i+=2;
						continue;
					}
					else
					{
						builder.Append(name[i]);
						continue;
					}
				}
				builder.Append(name[i]);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Fills the whole buffer with value: it writes the first 32 bytes one by one, then doubles
		/// the filled region with BlockCopy.
		/// </summary>
		internal static void IncreaseLine(byte[] buffer, byte value)
		{
			int blockSize = 32;
			int index = 0;
			int count = System.Math.Min(blockSize, buffer.Length);
			while(index < count)
			{
				buffer[index++] = value;
			}
			count = buffer.Length;
			while(index < count)
			{
				// After the first pass, index always equals blockSize, so the source range [0,
				// blockSize) is already filled. For length 100, this copies 32 bytes to 32, then
				// 36 bytes to 64.
				System.Buffer.BlockCopy(buffer, 0, buffer, index, System.Math.Min(blockSize, count - index));
				index+=blockSize;
				blockSize*=2;
			}
		}

		/// <summary>
		/// Returns length bytes from the platform's RandomNumberGenerator, which is disposed after
		/// use.
		/// </summary>
		internal static byte[] UncheckQueue(int length)
		{
			byte[] bytes = new byte[length];
			using(RandomNumberGenerator generator = RandomNumberGenerator.Create())
			{
				generator.GetBytes(bytes);
			}
			return bytes;
		}

		/// <summary>
		/// Builds a string of length characters drawn from alphabet. The System.Random seed is the
		/// sum of memory use, clock ticks and tick count, cast to int.
		/// </summary>
		internal static string ResolveSymbol(int length)
		{
			var random = new System.Random((int)(System.GC.GetTotalMemory(false) + System.DateTime.Now.Ticks + System.Environment.TickCount));
			var builder = new StringBuilder();
			for(int i = 0;i < length;i++)
			{
				builder.Append(ActivatorService.alphabet[random.Next(62)]);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Strips the first character of name and parses the rest as a TEnum member, otherwise
		/// returning defaultValue. A null name throws on the Length access.
		/// </summary>
		internal static TEnum JoinStub<TEnum>(string name, TEnum defaultValue)
		{
			var result = defaultValue;
			if(name.Length > 1)
			{
				name = name.Substring(1);
				// IsDefined is case-sensitive, so an exact-case name is needed here even though
				// Parse ignores case.
				if(System.Enum.IsDefined(typeof(TEnum), name))
				{
					result = (TEnum)System.Enum.Parse(typeof(TEnum), name, true);
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Lexer over a single PdfStream. Every reader advances the stream's position and uses Seek(-1)
	/// to push back the byte that ended a token.
	/// </summary>
	internal class DirectorySerializer
	{
		private PdfStream stream;

		internal DirectorySerializer(PdfStream stream)
		{
			this.stream = stream;
		}

		/// <summary>
		/// True only for ASCII hex digits 0-9, A-F and a-f.
		/// </summary>
		internal static bool CleanServer(int value)
		{
			if((value >= '0' && value <= '9') || (value >= 'A' && value <= 'F') || (value >='a' && value <= 'f'))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the value 0-15 of a hex digit and 0 for any other value. For example, 'c' gives
		/// 12.
		/// </summary>
		internal static int SortActivator(int value)
		{
			if (value >= '0' && value <= '9')
			{
				return (int)value - '0';
			}
			if (value >= 'A' && value <= 'F')
			{
				return (int)value - 'A' + 10;
			}
			if (value >= 'a' && value <= 'f')
			{
				return (int)value - 'a' + 10;
			}
			return 0;
		}

		/// <summary>
		/// Maps a token's first length bytes to a NetworkStack keyword value: R, true, trailer,
		/// false, null, obj, endobj, endstream, stream, startxref or xref. The match is exact and
		/// case-sensitive.
		/// </summary>
		internal static NetworkStack ViewPath(byte[] token, int length)
		{
			if(length > 0)
			{
				switch(token[0])
				{
					case (byte)'R':
					{
						if(length == 1 && token[0] == 'R')
						{
							return NetworkStack.nodeCache;
						}
						break;
					}
					case (byte)'t':
					{
						if(length == 4 && token[0] == 't' && token[1] == 'r' && token[2] == 'u' && token[3] == 'e')
						{
							return NetworkStack.variableID;
						}
						if(length == 7 && token[0] == 't' && token[1] == 'r' && token[2] == 'a' && token[3] == 'i' && token[4] == 'l' && token[5] == 'e' && token[6] == 'r')
						{
							return NetworkStack.pathCache;
						}
						break;
					}
					case (byte)'f':
					{
						if(length == 5 && token[0] == 'f' && token[1] == 'a' && token[2] == 'l' && token[3] == 's' && token[4] == 'e')
						{
							return NetworkStack.syncObjectEnabled;
						}
						break;
					}
					case (byte)'n':
					{
						if(length == 4 && token[0] == 'n' && token[1] == 'u' && token[2] == 'l' && token[3] == 'l')
						{
							return NetworkStack.handlerMap;
						}
						break;
					}
					case (byte)'o':
					{
						if(length == 3 && token[0] == 'o' && token[1] == 'b' && token[2] == 'j')
						{
							return NetworkStack.childAddress;
						}
						break;
					}
					case (byte)'e':
					{
						if(length == 6 && token[0] == 'e' && token[1] == 'n' && token[2] == 'd' && token[3] == 'o' && token[4] == 'b' && token[5] == 'j')
						{
							return NetworkStack.reasonInitialized;
						}
						if(length == 9 && token[0] == 'e' && token[1] == 'n' && token[2] == 'd' && token[3] == 's' && token[4] == 't' && token[5] == 'r' && token[6] == 'e' && token[7] == 'a' && token[8] == 'm')
						{
							return NetworkStack.addressInstance;
						}
						break;
					}
					case (byte)'s':
					{
						if(length == 6 && token[0] == 's' && token[1] == 't' && token[2] == 'r' && token[3] == 'e' && token[4] == 'a' && token[5] == 'm')
						{
							return NetworkStack.syncObjectToken;
						}
						if(length == 9 && token[0] == 's' && token[1] == 't' && token[2] == 'a' && token[3] == 'r' && token[4] == 't' && token[5] == 'x' && token[6] == 'r' && token[7] == 'e' && token[8] == 'f')
						{
							return NetworkStack.propStore;
						}
						break;
					}
					case (byte)'x':
					{
						if(length == 4 && token[0] == 'x' && token[1] == 'r' && token[2] == 'e' && token[3] == 'f')
						{
							return NetworkStack.syncObjectDisposed;
						}
						break;
					}
				}
			}
			// Any other token, including one of length 0, falls through to
			// NetworkStack.variableCollection.
			return NetworkStack.variableCollection;
		}

		/// <summary>
		/// Consumes whitespace bytes and leaves the stream on the first byte that is not
		/// whitespace.
		/// </summary>
		internal void DisableBuilder()
		{
			int value;
			bool isWhiteSpace;
			do
			{
				value = stream.ReadByte();
				isWhiteSpace = ActivatorService.ViewPath(value);
			}
			while (isWhiteSpace);
			// At end of stream the read did not advance, so there is nothing to step back over.
			if(value != -1)
			{
				stream.Seek(-1, SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Skips to the end of the current line. A '\n' or '\r' is consumed, but a '\n' after a
		/// '\r' is left for the next read, where it counts as whitespace.
		/// </summary>
		internal void DisconnectConnection()
		{
			int value;
			do
			{
				value = stream.ReadByte();
				if(value == (int)'\n')
				{
					break;
				}
			}
			while(value != (int)'\r' && value != -1);
		}

		/// <summary>
		/// Reads a number into buffer and returns its length. The type is categoryList, or
		/// parentValues once a '.' is seen. Example: "-12.5x" stores "-12.5", returns 5 and leaves
		/// 'x' unread.
		/// </summary>
		internal int EnableXmlFile(byte[] buffer, out NetworkStack tokenType)
		{
			int length = 0;
			tokenType = NetworkStack.categoryList;
			bool hasFraction = false;
			bool hasIntegerPart = false;
			var value = this.stream.ReadByte();
			if (value != -1)
			{
				// If the first byte cannot start a number, it is pushed back and 0 is returned.
				switch (value)
				{
					case (int)'.':
					{
						buffer[length++] = (byte)value;
						tokenType = NetworkStack.parentValues;
						hasFraction = true;
						break;
					}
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
					{
						buffer[length++] = (byte)value;
						hasIntegerPart = true;
						break;
					}
					default:
					{
						this.stream.Seek(-1, SeekOrigin.Current);
						break;
					}
				}
			}
			if(hasIntegerPart)
			{
				bool done = false;
				while (length < buffer.Length)
				{
					value = this.stream.ReadByte();
					if (value != -1)
					{
						switch (value)
						{
							case (int)'.':
							{
								buffer[length++] = (byte)value;
								tokenType = NetworkStack.parentValues;
								hasFraction = true;
								done = true;
								break;
							}
							// Signs are stored anywhere in the integer part, so "1-2" is read as a
							// three-byte token.
							case (int)'+':
							case (int)'-':
							{
								buffer[length++] = (byte)value;
								break;
							}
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
							{
								buffer[length++] = (byte)value;
								break;
							}
							default:
							{
								this.stream.Seek(-1, SeekOrigin.Current);
								done = true;
								break;
							}
						}
					}
					else
					{
						done = true;
					}
					if(done)
					{
						break;
					}
				}
			}
			// Reading the fraction starts either after a leading '.' or after a '.' that ended the
			// integer part.
			if(hasFraction)
			{
				bool done = false;
				while (length < buffer.Length)
				{
					value = this.stream.ReadByte();
					if (value != -1)
					{
						switch (value)
						{
							// A '-' after the point is consumed but not stored.
							case (int)'-':
							{
								break;
							}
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
							{
								buffer[length++] = (byte)value;
								break;
							}
							default:
							{
								this.stream.Seek(-1, SeekOrigin.Current);
								done = true;
								break;
							}
						}
					}
					else
					{
						done = true;
					}
					if(done)
					{
						break;
					}
				}
			}
			return length;
		}

		/// <summary>
		/// Reads a name or keyword until whitespace, a delimiter, end of stream or a full buffer,
		/// and returns the byte count. The terminator is pushed back so the next token starts on
		/// it.
		/// </summary>
		internal int IncreaseLine(byte[] buffer)
		{
			int length = 0;
			bool done = false;
			while(length < buffer.Length)
			{
				int value = this.stream.ReadByte();
				switch (value)
				{
					case -1:
					{
						done = true;
						break;
					}
					case (int)' ':
					case (int)'\t':
					case (int)'\f':
					case (int)'\r':
					case (int)'\n':
					case (int)'\0':
					{
						this.stream.Seek(-1, SeekOrigin.Current);
						done = true;
						break;
					}
					case (int)'[':
					case (int)']':
					case (int)'<':
					case (int)'>':
					case (int)'{':
					case (int)'}':
					case (int)'/':
					case (int)'%':
					case (int)'(':
					case (int)')':
					{
						this.stream.Seek(-1, SeekOrigin.Current);
						done = true;
						break;
					}
					// A '#' followed by two hex digits becomes one byte. For example, "#41" gives
					// high 4*16=64 plus low 1, which is 65.
					case (int)'#':
					{
						bool isHex = true;
						int high = -1;
						int low = -1;
						value = this.stream.ReadByte();
						switch (value)
						{
							case (int)'0': case (int)'1': case (int)'2': case (int)'3': case (int)'4':
							case (int)'5': case (int)'6': case (int)'7': case (int)'8': case (int)'9':
							{
								// Subtracting 48, 97 or 65 turns the ASCII digit or letter into
								// its numeric value.
								high = (value - 48) * 16;
								break;
							}
							case (int)'a': case (int)'b': case (int)'c':
							case (int)'d': case (int)'e': case (int)'f':
							{
								high = (value - 97 + 10) * 16;
								break;
							}
							case (int)'A': case (int)'B': case (int)'C':
							case (int)'D': case (int)'E': case (int)'F':
							{
								high = (value - 65 + 10) * 16;
								break;
							}
							case -1:
							{
								buffer[length++] = (byte)'#';
								buffer[length++] = (byte)value;
								done = true;
								break;
							}
							// When the byte after '#' is not a hex digit, the '#' and that byte
							// are stored unchanged.
							default:
							{
								buffer[length++] = (byte)'#';
								buffer[length++] = (byte)value;
								isHex = false;
								break;
							}
						}
						if(done)
						{
							break;
						}
						if(isHex)
						{
							int next = this.stream.ReadByte();
							switch (next)
							{
								case (int)'0': case (int)'1': case (int)'2': case (int)'3': case (int)'4':
								case (int)'5': case (int)'6': case (int)'7': case (int)'8': case (int)'9':
								{
									low = (next - 48);
									break;
								}
								case (int)'a': case (int)'b': case (int)'c':
								case (int)'d': case (int)'e': case (int)'f':
								{
									low = (next - 97 + 10);
									break;
								}
								case (int)'A': case (int)'B': case (int)'C':
								case (int)'D': case (int)'E': case (int)'F':
								{
									low = (next - 65 + 10);
									break;
								}
								case -1:
								{
									buffer[length++] = (byte)'#';
									buffer[length++] = (byte)value;
									done = true;
									break;
								}
								// When the second byte is not a hex digit, '#', the first digit
								// and that byte are stored unchanged.
								default:
								{
									buffer[length++] = (byte)'#';
									buffer[length++] = (byte)value;
									buffer[length++] = (byte)next;
									break;
								}

							}
						}
						if(done)
						{
							break;
						}
						// Both halves are set only when two hex digits followed the '#'.
						if(high != -1 && low != -1)
						{
							buffer[length++] = (byte)(high + low);
						}
						break;
					}
					default:
					{
						buffer[length++] = (byte)value;
						break;
					}
				}
				if(done)
				{
					break;
				}
			}
			return length;
		}

		/// <summary>
		/// Reads a literal string whose opening '(' has already been consumed, decodes backslash
		/// escapes and returns the byte count. Nested parentheses are kept in the output.
		/// </summary>
		internal int UncheckQueue(byte[] buffer)
		{
			int index = 0;
			int length = -1;
			// depth counts the open parentheses, starting with the one already consumed; the
			// string ends when depth drops back to 0.
			int depth = 1;
			int octal = 0;
			int value = 0;
			while(index < buffer.Length)
			{
				value = this.stream.ReadByte();
				switch (value)
				{
					case (int)'\\':
					{
						value = this.stream.ReadByte();
						switch (value)
						{
							case -1:
							{
								break;
							}
							// A backslash before a line feed is a line continuation, so nothing is
							// stored.
							case (int)'\n':
							{
								continue;
							}
							case (int)'n':
							{
								buffer[index++] = (byte)'\n';
								continue;
							}
							case (int)'r':
							{
								buffer[index++] = (byte)'\r';
								continue;
							}
							case (int)'t':
							{
								buffer[index++] = (byte)'\t';
								continue;
							}
							case (int)'b':
							{
								buffer[index++] = (byte)'\b';
								continue;
							}
							case (int)'f':
							{
								buffer[index++] = (byte)'\f';
								continue;
							}
							case (int)'(':
							{
								buffer[index++] = (byte)'(';
								continue;
							}
							case (int)')':
							{
								buffer[index++] = (byte)')';
								continue;
							}
							case (int)'\\':
							{
								buffer[index++] = (byte)'\\';
								continue;
							}
							// Takes up to three digits as base 8, pushing back the first
							// non-digit. For example, "\101" gives (1*8+0)*8+1=65.
							case (int)'0': case (int)'1': case (int)'2': case (int)'3': case (int)'4':
							case (int)'5': case (int)'6': case (int)'7': case (int)'8': case (int)'9':
							{
								octal = value - 48;
								value = this.stream.ReadByte();
								if(value >= 48 && value <= 57)
								{
									octal = octal*8 + (value - 48);
									value = this.stream.ReadByte();
									if(value >= 48 && value <= 57)
									{
										octal = octal*8 + (value - 48);
									}
									else if(value != -1)
									{
										this.stream.Seek(-1, SeekOrigin.Current);
									}
								}
								else if(value != -1)
								{
									this.stream.Seek(-1, SeekOrigin.Current);
								}
								buffer[index++] = (byte)octal;
								continue;
							}
							// A backslash before a carriage return, with an optional following
							// line feed, is also dropped.
							case (int)'\r':
							{
								value = this.stream.ReadByte();
								if(value == (int)'\n' || value == -1)
								{
									continue;
								}
								this.stream.Seek(-1, SeekOrigin.Current);
								continue;
							}
							// Any other escaped byte is stored without its backslash.
							default:
							{
								buffer[index++] = (byte)value;
								continue;
							}
						}
						// Only reached when the backslash was the last byte in the stream; it ends
						// the string with what was read so far.
						length = index;
						index = buffer.Length;
						break;
					}
					case -1:
					{
						length = index;
						index = buffer.Length;
						break;
					}
					case (int)'(':
					{
						depth++;
						buffer[index++] = (byte)'(';
						break;
					}
					// Only the ')' that balances the opening one ends the string; inner ones are
					// stored.
					case (int)')':
					{
						depth--;
						if(depth == 0)
						{
							length = index;
							index = buffer.Length;
						}
						else
						{
							buffer[index++] = (byte)')';
						}
						break;
					}
					default:
					{
						buffer[index++] = (byte)value;
						break;
					}
				}
			}
			// The buffer filled before the string closed. The rest is skipped while still counting
			// escapes and nesting, so the stream ends up after the closing ')'.
			if(length == -1)
			{
				length = index;
				while(depth > 0 && (value = this.stream.ReadByte()) != -1)
				{
					if(value == (int)'\\')
					{
						this.stream.ReadByte();
					}
					else if(value == (int)'(')
					{
						depth++;
					}
					else if(value == (int)')')
					{
						depth--;
					}
				}
			}
			return length;
		}

		/// <summary>
		/// Reads a hex string whose opening '&lt;' has already been consumed and returns the number
		/// of decoded bytes. For example, "48 65&gt;" gives 0x48 and 0x65.
		/// </summary>
		internal int ResolveSymbol(byte[] buffer)
		{
			int index = 0;
			int length = -1;
			bool highPending = false;
			int high = 0;
			while(index < buffer.Length)
			{
				int value = this.stream.ReadByte();
				switch (value)
				{
					case (int)'0': case (int)'1': case (int)'2': case (int)'3': case (int)'4':
					case (int)'5': case (int)'6': case (int)'7': case (int)'8': case (int)'9':
					case (int)'A': case (int)'B': case (int)'C':
					case (int)'D': case (int)'E': case (int)'F':
					case (int)'a': case (int)'b': case (int)'c':
					case (int)'d': case (int)'e': case (int)'f':
					{
						// Digits are paired high then low. A trailing unpaired digit is never
						// stored.
						if(highPending)
						{
							buffer[index] = (byte)(high * 16 + SortActivator(value));
							index++;
						}
						else
						{
							high = SortActivator(value);
						}
						highPending = !highPending;
						break;
					}
					case (int)'>':
					{
						length = index;
						index = buffer.Length;
						break;
					}
					// Whitespace is skipped, and so is any other byte, because the switch has no
					// default case.
					case (int)'\f':
					case (int)'\r':
					case (int)' ':
					case (int)'\n':
					case (int)'\0':
					case (int)'\t':
					{
						break;
					}
					case -1:
					{
						length = index;
						index = buffer.Length;
						break;
					}
				}
			}
			// The buffer filled first, so the stream is advanced past the closing '>'.
			if(length == -1)
			{
				length = index;
				int next;
				do
				{
					next = this.stream.ReadByte();
				}
				while(next != (int)'>' && next != -1);
			}
			return length;
		}

        /// <summary>
        /// Returns the next token's length and kind. Structural tokens give length 0, a lone ')' or
        /// '&gt;' gives -1, and whitespace and '%' comments are skipped before reading.
        /// </summary>
        internal int JoinStub(byte[] buffer, out NetworkStack tokenType)
        {
            var length = 0;
            int value = 0;
            var reading = true;
            while (reading)
            {
                value = this.stream.ReadByte();
                switch (value)
                {
                    // A name: the '/' is consumed and only the bytes after it are stored.
                    case (int)'/':
                    {
                        length = IncreaseLine(buffer);
                        tokenType = NetworkStack.categoryHeader;
                        return length;
                    }
                    case (int)'(':
                    {
                        length = UncheckQueue(buffer);
                        tokenType = NetworkStack.handlerAvailable;
                        return length;
                    }
                    // A stray ')' leaves the loop and returns -1 with parentData.
                    case (int)')':
                    {
                        tokenType = NetworkStack.parentData;
                        reading = false;
                        break;
                    }
                    // Two '<' bytes in a row open a dictionary. Otherwise, the peeked byte is
                    // pushed back and a hex string is read.
                    case (int)'<':
                    {
                        value = this.stream.ReadByte();
                        if(value == (int)'<')
                        {
                            tokenType = NetworkStack.namesPosition;
                            return length;
                        }
                        this.stream.Seek(-1, SeekOrigin.Current);
                        length = ResolveSymbol(buffer);
                        tokenType = NetworkStack.handlerAvailable;
                        return length;
                    }
                    // A single '>' is treated like a stray ')' and returns -1.
                    case (int)'>':
                    {
                        value = this.stream.ReadByte();
                        if(value == (int)'>')
                        {
                            tokenType = NetworkStack.managerSet;
                            return length;
                        }
                        tokenType = NetworkStack.parentData;
                        reading = false;
                        break;
                    }
                    case (int)'[':
                    {
                        tokenType = NetworkStack.handlerInitialized;
                        return length;
                    }
                    case (int)']':
                    {
                        tokenType = NetworkStack.syncObjectHeader;
                        return length;
                    }
                    case (int)'{':
                    {
                        tokenType = NetworkStack.firstUri;
                        return length;
                    }
                    case (int)'}':
                    {
                        tokenType = NetworkStack.parentManager;
                        return length;
                    }
                    // The first byte is pushed back so EnableXmlFile sees the sign, point or digit
                    // itself.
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
                    {
                        this.stream.Seek(-1, SeekOrigin.Current);
                        length = EnableXmlFile(buffer, out tokenType);
                        return length;
                    }
                    // At end of stream, versionCount is returned with length 0.
                    case -1:
                    {
                        tokenType = NetworkStack.versionCount;
                        return length;
                    }
                    // DisableBuilder skips the rest of the whitespace run, and the loop then reads
                    // the next token.
                    case (int)'\f':
                    case (int)'\r':
                    case (int)' ':
                    case (int)'\n':
                    case (int)'\t':
                    case (int)'\0':
                    {
                        DisableBuilder();
                        break;
                    }
                    case (int)'%':
                    {
                        // A '%' starts a comment, which runs to the end of the line.
                        DisconnectConnection();
                        break;
                    }
                    // Any other byte starts a bare word, which ViewPath classifies as a keyword or
                    // as variableCollection.
                    default:
                    {
                        this.stream.Seek(-1, SeekOrigin.Current);
                        length = IncreaseLine(buffer);
                        tokenType = ViewPath(buffer, length);
                        return length;
                    }
                }
            }
            // Reached only after a stray ')' or a single '>' ends the loop.
            tokenType = NetworkStack.parentData;
            return -1;
        }
	}
}
