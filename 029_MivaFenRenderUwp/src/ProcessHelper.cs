/*
 * Splits a seekable PDF byte stream into tokens, one per call to RegisterWindow. RegisterWindow
 * skips whitespace and comments, then picks a reader from the first byte: a name, a literal
 * string, a hex string, a number, or a bare word that SaveBuilder matches against a keyword list.
 * Each reader fills the caller's buffer and returns the count of bytes written. When a reader
 * reads one byte too far, it seeks back one byte, so the next read sees that byte again and the
 * next token starts there.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
	internal class ProcessHelper
	{
		/// <summary>
		/// All readers share this stream's position, so tokens must be read one after another and
		/// in order.
		/// </summary>
		private PdfStream m_InputStream;

		internal ProcessHelper(PdfStream stream)
		{
			m_InputStream = stream;
		}

		/// <summary>
		/// Accepts exactly the bytes DeleteSelection converts to a value; every other byte,
		/// including -1 for end of stream, gives false.
		/// </summary>
		internal static bool ViewQueue(int c)
		{
			if (c >= '0' && c <= '9')
			{
				return true;
			}
			else if (c >= 'A' && c <= 'F')
			{
				return true;
			}
			else if (c >= 'a' && c <= 'f')
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Converts one hex digit to its value, for example 'c' gives 99 - 97 + 10 = 12; a byte
		/// that is not a hex digit gives 0.
		/// </summary>
		internal static int DeleteSelection(int c)
		{
			if (c >= '0' && c <= '9')
			{
				return c - '0';
			}
			else if (c >= 'A' && c <= 'F')
			{
				return c - 'A' + 10;
			}
			else if (c >= 'a' && c <= 'f')
			{
				return c - 'a' + 10;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Matches the first length bytes of the buffer against fixed words: the switch on the
		/// first byte narrows the candidates, then the length and each byte must match exactly. An
		/// empty buffer or any other word falls through to currentSession.
		/// </summary>
		internal static ReferenceManager SaveBuilder(byte[] buffer, int length)
		{
			if (length > 0)
			{
				int first = buffer[0];
				switch (first)
				{
					case 'R':
						//  R
						if (length == 1 && buffer[0] == 82)
						{
							return ReferenceManager.addressDisposed;
						}
						break;

					case 't':
						//  true
						if (length == 4 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 117 && buffer[3] == 101)
						{
							return ReferenceManager.wrapperLength;
						}
						//  trailer
						if (length == 7 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 97 && buffer[3] == 105 && buffer[4] == 108 && buffer[5] == 101 && buffer[6] == 114)
						{
							return ReferenceManager.nextVariable;
						}
						break;

					case 'f':
						//  false
						if (length == 5 && buffer[0] == 102 && buffer[1] == 97 && buffer[2] == 108 && buffer[3] == 115 && buffer[4] == 101)
						{
							return ReferenceManager.outputCount;
						}
						break;

					case 'n':
						//  null
						if (length == 4 && buffer[0] == 110 && buffer[1] == 117 && buffer[2] == 108 && buffer[3] == 108)
						{
							return ReferenceManager.categoryAvailable;
						}
						break;

					case 'o':
						//  obj
						if (length == 3 && buffer[0] == 111 && buffer[1] == 98 && buffer[2] == 106)
						{
							return ReferenceManager.filterPosition;
						}
						break;

					case 'e':
						//  endobj
						if (length == 6 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 111 && buffer[4] == 98 && buffer[5] == 106)
						{
							return ReferenceManager.childName;
						}
						//  endstream
						if (length == 9 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 115 && buffer[4] == 116 && buffer[5] == 114 && buffer[6] == 101 && buffer[7] == 97 && buffer[8] == 109)
						{
							return ReferenceManager.parentId;
						}
						break;

					case 's':
						//  stream
						if (length == 6 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 114 && buffer[3] == 101 && buffer[4] == 97 && buffer[5] == 109)
						{
							return ReferenceManager.keywordsInitialized;
						}
						//  startxref
						if (length == 9 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 97 && buffer[3] == 114 && buffer[4] == 116 && buffer[5] == 120 && buffer[6] == 114 && buffer[7] == 101 && buffer[8] == 102)
						{
							return ReferenceManager.variablePosition;
						}
						break;

					case 'x':
						//  xref
						if (length == 4 && buffer[0] == 120 && buffer[1] == 114 && buffer[2] == 101 && buffer[3] == 102)
						{
							return ReferenceManager.outputPosition;
						}
						break;
				}
			}
			return ReferenceManager.currentSession;
		}

		/// <summary>
		/// Reads bytes while ResourceLayout.SaveBuilder returns true, then seeks back one byte so
		/// the first byte that fails stays unread. At end of stream (-1) there is nothing to step
		/// back over.
		/// </summary>
		internal void ChangeMenuItem()
		{
			int b;
			bool q;

			do
			{
				b = m_InputStream.ReadByte();
				q = ResourceLayout.SaveBuilder(b);
			}
			while (q == true);

			if (b != -1)
			{
				var innerKeys = m_InputStream.Seek(-1, SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Consumes a comment up to and including its line end. A '\r' also ends the loop, so the
		/// '\n' of a "\r\n" pair stays in the stream for the whitespace skip.
		/// </summary>
		internal void NavigateAction()
		{
			int b;

			do
			{
				b = m_InputStream.ReadByte();

				if (b == '\n')
				{
					break;
				}
			}
			while (b != '\r' && b != -1);
		}

		/// <summary>
		/// Reads a number in up to three phases: a first byte, then sign and integer digits, then
		/// fraction digits after a '.'. For example, "-12.5x" goes '-' (g), '1', '2', '.' (k,
		/// childFilter), '5', then 'x' is stepped back, giving 5 bytes. A number with no '.' keeps
		/// the type uriDisposed.
		/// </summary>
		internal int FormatSolution(byte[] buffer, out ReferenceManager tokenType)
		{
			int queryTotal = 0;
			tokenType = ReferenceManager.uriDisposed;
			bool k = false;
			bool g = false;
			int url;

			url = m_InputStream.ReadByte();
			if (url != -1)
			{

				switch (url)
				{
					// A leading '.' skips the integer phase and goes straight to the fraction
					// digits.
					case '.':
						buffer[queryTotal++] = (byte)url;
						tokenType = ReferenceManager.childFilter;
						k = true;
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
						buffer[queryTotal++] = (byte)url;
						g = true;
						break;

					default:
						// The byte cannot start a number, so it is pushed back and the method
						// returns 0.
						var cache = m_InputStream.Seek(-1, SeekOrigin.Current);
						break;
				}
			}

			if (g == true)
			{
				bool w = false;

				while (queryTotal < buffer.Length)
				{
					url = m_InputStream.ReadByte();

					if (url != -1)
					{
						switch (url)
						{
							case '.':
								buffer[queryTotal++] = (byte)url;
								tokenType = ReferenceManager.childFilter;
								k = true;
								// w ends the integer loop here, so the fraction loop that k turns
								// on reads the digits after the '.'.
								w = true;
								break;

							case '+':
							case '-':
								buffer[queryTotal++] = (byte)url;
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
								buffer[queryTotal++] = (byte)url;
								break;

							default:
								var results = m_InputStream.Seek(-1, SeekOrigin.Current);
								w = true;
								break;
						}
					}
					else
					{
						w = true;
					}

					if (w == true)
					{
						break;
					}
				}
			}

			if (k == true)
			{
				bool b = false;

				while (queryTotal < buffer.Length)
				{
					url = m_InputStream.ReadByte();

					if (url != -1)
					{
						// A '-' in the fraction part is read but not stored, and the loop goes on.
						if (url != '-')
						{
							if (url >= '0' && url <= '9')
							{
								buffer[queryTotal++] = (byte)url;
							}
							else
							{
								m_InputStream.Seek(-1, SeekOrigin.Current);
								b = true;
							}
						}
					}
					else
					{
						b = true;
					}

					if (b == true)
					{
						break;
					}
				}
			}

			return queryTotal;
		}

		/// <summary>
		/// Reads the body of a name (its '/' is already consumed) until a delimiter or whitespace,
		/// which is pushed back, or until end of stream or a full buffer. A "#xx" escape becomes
		/// one byte: "#41" gives (4 &lt;&lt; 4) + 1 = 65.
		/// </summary>
		internal int ClearConfig(byte[] buffer)
		{
			int queryTotal = 0;
			bool k = false;

			while (queryTotal < buffer.Length)
			{
				var url = m_InputStream.ReadByte();

				switch (url)
				{
					case -1:
						k = true;
						break;

					case '\0':
					case '\t':
					case '\n':
					case '\f':
					case '\r':
					case ' ':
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
						m_InputStream.Seek(-1, SeekOrigin.Current);
						k = true;
						break;

					case '#':
						bool h = true;

						// url is reset to -1 and holds the low nibble only when the second hex
						// digit is valid, so a byte is stored only when both digits parsed.
						int value1 = -1; url = -1;

						var msg1 = m_InputStream.ReadByte();

						switch (msg1)
						{
							case -1:
								buffer[queryTotal++] = (byte)'#'; buffer[queryTotal++] = (byte)msg1;
								k = true;
								break;

							case >= '0' and <= '9':
								// Shift binds less tightly than minus, so this is (msg1 - '0') <<
								// 4, the high nibble.
								value1 = msg1 - '0' << 4;
								break;

							case >= 'a' and <= 'f':
								value1 = msg1 - 'a' + 10 << 4;
								break;

							case >= 'A' and <= 'F':
								value1 = msg1 - 'A' + 10 << 4;
								break;

							// When the first byte after '#' is not a hex digit, both bytes are
							// kept as they are and no second digit is read.
							default:
								buffer[queryTotal++] = (byte)'#'; buffer[queryTotal++] = (byte)msg1;
								h = false;
								break;
						}

						if (k != true)
						{
							if (h == true)
							{
								var msg2 = m_InputStream.ReadByte();

								switch (msg2)
								{
									case -1:
										buffer[queryTotal++] = (byte)'#'; buffer[queryTotal++] = (byte)msg1;
										k = true;
										break;

									case >= '0' and <= '9':
										url = msg2 - '0';
										break;

									case >= 'a' and <= 'f':
										url = msg2 - 'a' + 10;
										break;

									case >= 'A' and <= 'F':
										url = msg2 - 'A' + 10;
										break;

									default:
										// When the second digit is not a hex digit, the three
										// bytes are kept as they are.
										buffer[queryTotal++] = (byte)'#'; buffer[queryTotal++] = (byte)msg1; buffer[queryTotal++] = (byte)msg2;
										break;
								}
							}
						}

						if (k != true && value1 != -1 && url != -1)
						{
							buffer[queryTotal++] = (byte)(value1 + url);
						}

						break;

					default:
						buffer[queryTotal++] = (byte)url;
						break;
				}

				if (k == true)
				{
					break;
				}
			}

			return queryTotal;
		}

		/// <summary>
		/// Reads a literal string body after its opening '(' until the balancing ')'. The result is
		/// the count of bytes stored. When the buffer fills first, the result is buffer.Length.
		/// </summary>
		internal int SplitDeployment(byte[] buffer)
		{
			int queryTotal = 0;
			int cipher = buffer.Length;
			// The depth starts at 1 because the caller consumed the opening '('; unescaped inner
			// parentheses raise and lower it and are kept.
			int _bytes = 1;
			int len = 0; int url;

			while (queryTotal < buffer.Length)
			{
				url = m_InputStream.ReadByte();

				switch (url)
				{
					case -1:
						// Setting queryTotal to buffer.Length ends the loop while cipher keeps the
						// real length.
						cipher = queryTotal;
						queryTotal = buffer.Length;
						continue;

					case '(':
						_bytes++;
						buffer[queryTotal++] = (byte)url;
						continue;

					case ')':
						_bytes--;
						if (_bytes == 0)
						{
							cipher = queryTotal; queryTotal = buffer.Length;
							continue;
						}
						buffer[queryTotal++] = (byte)url;
						continue;

					case '\\':
						url = m_InputStream.ReadByte();

						switch (url)
						{
							case -1:
								cipher = queryTotal; queryTotal = buffer.Length;
								continue;

							// A backslash before a line end joins the lines: the escape and its
							// "\n", "\r" or "\r\n" add nothing.
							case '\n':
								continue;

							case '\r':
								url = m_InputStream.ReadByte();

								if (url != '\n' && url != -1)
								{
									m_InputStream.Seek(-1, SeekOrigin.Current);
								}
								continue;

							case '1':
							case '2':
							case '3':
							case '4':
							case '5':
							case '6':
							case '7':
							case '8':
							case '9':
							case '0':
								// Takes up to three digits, each step multiplying by 8. For
								// example, "\101" gives 1, then 1*8 + 0 = 8, then 8*8 + 1 = 65. A
								// byte that ends the escape early is pushed back.
								len = url - '0';
								url = m_InputStream.ReadByte();

								if (url is >= '0' and <= '9')
								{
									len = len * 8 + (url - '0');
									url = m_InputStream.ReadByte();

									if (url is >= '0' and <= '9')
									{
										len = len * 8 + (url - '0');
									}
									else if (url != -1)
									{
										m_InputStream.Seek(-1, SeekOrigin.Current);
									}
								}
								else if (url != -1)
								{
									m_InputStream.Seek(-1, SeekOrigin.Current);
								}

								buffer[queryTotal++] = (byte)len;
								continue;

							case '(':
								buffer[queryTotal++] = (byte)'(';
								continue;

							case ')':
								buffer[queryTotal++] = (byte)')';
								continue;

							case '\\':
								buffer[queryTotal++] = (byte)'\\';
								continue;

							case 'n':
								buffer[queryTotal++] = (byte)'\n';
								continue;

							case 'r':
								buffer[queryTotal++] = (byte)'\r';
								continue;

							case 't':
								buffer[queryTotal++] = (byte)'\t';
								continue;

							case 'b':
								buffer[queryTotal++] = (byte)'\b';
								continue;

							case 'f':
								buffer[queryTotal++] = (byte)'\f';
								continue;
						}
						// An unknown escape keeps only the byte after the backslash.
						buffer[queryTotal++] = (byte)url;
						continue;
				}

				buffer[queryTotal++] = (byte)url;
			}

			// A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
			while (_bytes > 0 && (url = m_InputStream.ReadByte()) != -1)
			{
				if (url == '\\')
					m_InputStream.ReadByte();
				else if (url == '(')
					_bytes++;
				else if (url == ')')
					_bytes--;
			}

			return cipher;
		}

		/// <summary>
		/// Reads a hex string body after '&lt;' and pairs digits into bytes until '&gt;'. The first
		/// digit of a pair waits in queue; for example, "4 1&gt;" stores 4*16 + 1 = 65. Whitespace
		/// and other bytes are skipped, and the result is the count stored or buffer.Length when
		/// full.
		/// </summary>
		internal int OrderConnection(byte[] buffer)
		{
			int queryTotal = 0;
			int cipher = buffer.Length;
			bool w = false;
			int url;
			int queue = 0;

			while (queryTotal < buffer.Length)
			{
				url = m_InputStream.ReadByte();

				switch (url)
				{
					case -1:
						cipher = queryTotal;
						queryTotal = buffer.Length;
						continue;
					case '\0':
					case '\t':
					case '\n':
						continue;
					case '\f':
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
						if (w == true)
						{
							buffer[queryTotal] = (byte)(queue * 16 + DeleteSelection(url));
							queryTotal++;
						}
						else
						{
							queue = DeleteSelection(url);
						}
						// w flips on each digit, so an odd digit starts a pair and an even digit
						// completes it.
						w = !w;
						continue;

					case '>':
						// Only '>' breaks out of the switch to the lines below; every other case
						// continues the loop.
						break;

					default:
						continue;
				}

				cipher = queryTotal;
				queryTotal = buffer.Length;
			}
			// A full buffer leaves the rest of the string, up to '>', unread: skip it.
			for (url = 0; cipher == buffer.Length && url != -1 && url != '>'; )
				url = m_InputStream.ReadByte();
			return cipher;
		}

		/// <summary>
		/// Returns the next token's byte count and sets its type from the first byte that is not
		/// whitespace or part of a comment. Single delimiters return 0 bytes. A lone ')' or a
		/// '&gt;' not followed by '&gt;' gives childLock and -1. At end of stream the type is
		/// nextCancel.
		/// </summary>
		internal int RegisterWindow(byte[] buffer, out ReferenceManager tokenType)
		{
			int queryTotal = 0;
			int url = 0;
			bool k = true;

			while (k == true)
			{
				url = m_InputStream.ReadByte();
				switch (url)
				{
					case -1:
						tokenType = ReferenceManager.nextCancel;
						return queryTotal;

					case '\0':
					case '\t':
					case '\n':
					case '\f':
					case '\r':
					case ' ':
						ChangeMenuItem();
						continue;

					case '%':
						NavigateAction();
						continue;

					case '/':
						queryTotal = ClearConfig(buffer);
						tokenType = ReferenceManager.nameCollection;
						return queryTotal;

					case '(':
						queryTotal = SplitDeployment(buffer);
						tokenType = ReferenceManager.activeVersion;
						return queryTotal;

					case ')':
						tokenType = ReferenceManager.childLock;
						k = false;
						continue;

					case '<':
						url = m_InputStream.ReadByte();
						if (url == '<')
						{
							tokenType = ReferenceManager.currentVariable;
						}
						else
						{
							// The byte after '<' belongs to the hex body, so it is pushed back
							// before OrderConnection reads it.
							var _file = m_InputStream.Seek(-1, SeekOrigin.Current);
							queryTotal = OrderConnection(buffer);
							tokenType = ReferenceManager.activeVersion;
						}
						return queryTotal;

					case '>':
						url = m_InputStream.ReadByte();
						if (url == '>')
						{
							tokenType = ReferenceManager.queryID;
							return queryTotal;
						}

						tokenType = ReferenceManager.childLock;
						k = false;
						continue;

					case '[':
						tokenType = ReferenceManager.keywordsSet;
						return queryTotal;

					case ']':
						tokenType = ReferenceManager.reason;
						return queryTotal;

					case '{':
						tokenType = ReferenceManager.categoryList;
						return queryTotal;

					case '}':
						tokenType = ReferenceManager.filterSet;
						return queryTotal;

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
						// The first byte is part of the number, so it is pushed back for
						// FormatSolution to read.
						var link = m_InputStream.Seek(-1, SeekOrigin.Current);
						queryTotal = FormatSolution(buffer, out tokenType);
						return queryTotal;
				}

				// Any other byte starts a bare word: it is pushed back, read like a name, then
				// matched against the keyword list.
				var idx = m_InputStream.Seek(-1, SeekOrigin.Current);
				queryTotal = ClearConfig(buffer);
				tokenType = SaveBuilder(buffer, queryTotal);
				return queryTotal;
			}

			tokenType = ReferenceManager.childLock;
			return -1;
		}
	}
}
