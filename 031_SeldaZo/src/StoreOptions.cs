using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.File;
using MivaFen.Core.Filters;
using MivaFen.Core.Encryption;
using MivaFen.Graphics;

namespace SeldaZo
{
	internal class StoreOptions
	{
		private PdfStream stream;

		/// <summary>
		/// Create instance.
		/// </summary>
		internal StoreOptions(PdfStream stream)
		{
			this.stream = stream;
		}
		/// <summary>
		/// True for hex digits 0-9, A-F, a-f.
		/// </summary>
		internal static bool CopyFunction(int c)
		{
			return (c >= 48 && c <= 57) || (c >= 65 && c <= 70) || (c >= 97 && c <= 102);
		}
		/// <summary>
		/// Value of a hex digit; any other byte yields 0.
		/// </summary>
		internal static int ReplacePartition(int c)
		{
			int result;
			if (c >= 48 && c <= 57)
			{
				result = c - 48;
			}
			else
			{
				if (c >= 65 && c <= 70)
				{
					result = c - 65 + 10;
				}
				else
				{
					if (c >= 97 && c <= 102)
					{
						result = c - 97 + 10;
					}
					else
					{
						result = 0;
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Maps a whole keyword to its token type by first byte and exact length; anything else is
		/// a generic keyword.
		/// </summary>
		internal static MethodStack EnableControl(byte[] buffer, int length)
		{
			if (length > 0)
			{
				switch (buffer[0])
				{
				case (byte)'R':
					if (length == 1)
					{
						return MethodStack.versionList;
					}
					break;
				case (byte)'t':
					if (length == 4 && buffer[1] == 'r' && buffer[2] == 'u' && buffer[3] == 'e')
					{
						return MethodStack.lockAvailable;
					}
					if (length == 7 && buffer[1] == 'r' && buffer[2] == 'a' && buffer[3] == 'i' && buffer[4] == 'l' && buffer[5] == 'e' && buffer[6] == 'r')
					{
						return MethodStack.rootValues;
					}
					break;
				case (byte)'f':
					if (length == 5 && buffer[1] == 'a' && buffer[2] == 'l' && buffer[3] == 's' && buffer[4] == 'e')
					{
						return MethodStack.lockInstance;
					}
					break;
				case (byte)'n':
					if (length == 4 && buffer[1] == 'u' && buffer[2] == 'l' && buffer[3] == 'l')
					{
						return MethodStack.outputDisposed;
					}
					break;
				case (byte)'o':
					if (length == 3 && buffer[1] == 'b' && buffer[2] == 'j')
					{
						return MethodStack.outputLength;
					}
					break;
				case (byte)'e':
					if (length == 6 && buffer[1] == 'n' && buffer[2] == 'd' && buffer[3] == 'o' && buffer[4] == 'b' && buffer[5] == 'j')
					{
						return MethodStack.wrapperMap;
					}
					if (length == 9 && buffer[1] == 'n' && buffer[2] == 'd' && buffer[3] == 's' && buffer[4] == 't' && buffer[5] == 'r' && buffer[6] == 'e' && buffer[7] == 'a' && buffer[8] == 'm')
					{
						return MethodStack.queryInitialized;
					}
					break;
				case (byte)'s':
					if (length == 6 && buffer[1] == 't' && buffer[2] == 'r' && buffer[3] == 'e' && buffer[4] == 'a' && buffer[5] == 'm')
					{
						return MethodStack.fontCollection;
					}
					if (length == 9 && buffer[1] == 't' && buffer[2] == 'a' && buffer[3] == 'r' && buffer[4] == 't' && buffer[5] == 'x' && buffer[6] == 'r' && buffer[7] == 'e' && buffer[8] == 'f')
					{
						return MethodStack.keywordsSet;
					}
					break;
				case (byte)'x':
					if (length == 4 && buffer[1] == 'r' && buffer[2] == 'e' && buffer[3] == 'f')
					{
						return MethodStack.colorEnabled;
					}
					break;
				}
			}
			return MethodStack.currentNode;
		}
		/// <summary>
		/// Skips whitespace and steps back one so the next read sees the first non-whitespace byte;
		/// at end of stream nothing is unread.
		/// </summary>
		internal void ConnectStub()
		{
			int c;
			do
			{
				c = this.stream.ReadByte();
			}
			while (EditorManager.EnableControl(c));
			if (c != -1)
			{
				this.stream.Seek(-1L, SeekOrigin.Current);
			}
		}
		/// <summary>
		/// Skips a comment up to and including its line end: LF, CR, or end of stream.
		/// </summary>
		internal void ViewIcon()
		{
			int c;
			do
			{
				c = this.stream.ReadByte();
				if (c == 10)
				{
					return;
				}
			}
			while (c != 13 && c != -1);
		}
		/// <summary>
		/// Reads a number into buffer; the type is set to real once a '.' appears.
		/// </summary>
		internal int TestCondition(byte[] buffer, out MethodStack entry)
		{
			int length = 0;
			entry = MethodStack.previousName;
			bool hasFraction = false;
			bool hasInteger = false;
			int c = this.stream.ReadByte();
			if (c != -1)
			{
				switch (c)
				{
				case 43:
				case 45:
				case 48:
				case 49:
				case 50:
				case 51:
				case 52:
				case 53:
				case 54:
				case 55:
				case 56:
				case 57:
					buffer[length++] = (byte)c;
					hasInteger = true;
					break;
				case 46:
					buffer[length++] = (byte)c;
					entry = MethodStack.nextLog;
					hasFraction = true;
					break;
				default:
					// A non-number start byte is pushed back and zero length returned.
					this.stream.Seek(-1L, SeekOrigin.Current);
					break;
				}
			}
			if (hasInteger)
			{
				bool done = false;
				while (!done && length < buffer.Length)
				{
					c = this.stream.ReadByte();
					if (c == -1)
					{
						done = true;
					}
					else if (c == 46)
					{
						buffer[length++] = (byte)c;
						entry = MethodStack.nextLog;
						hasFraction = true;
						done = true;
					}
					else if (c == 43 || c == 45 || (c >= 48 && c <= 57))
					{
						// Signs are accepted inside the integer part too, so "1-2" is read as one
						// token.
						buffer[length++] = (byte)c;
					}
					else
					{
						this.stream.Seek(-1L, SeekOrigin.Current);
						done = true;
					}
				}
			}
			if (hasFraction)
			{
				bool done = false;
				while (!done && length < buffer.Length)
				{
					c = this.stream.ReadByte();
					if (c == -1)
					{
						done = true;
					}
					else if (c >= 48 && c <= 57)
					{
						buffer[length++] = (byte)c;
					}
					else if (c != 45)
					{
						this.stream.Seek(-1L, SeekOrigin.Current);
						done = true;
					}
				}
			}
			return length;
		}

		/// <summary>
		/// Reads a name after '/', stopping before whitespace, delimiters or '%' and decoding "#xx"
		/// to one byte.
		/// </summary>
		internal int FindStub(byte[] buffer)
		{
			int index = 0;
			bool done = false;
			while (index < buffer.Length)
			{
				int c = this.stream.ReadByte();
				switch (c)
				{
				case -1:
					done = true;
					break;
				case 0:
				case 9:
				case 10:
				case 12:
				case 13:
				case 32:
				case 37:
				case 40:
				case 41:
				case 47:
				case 60:
				case 62:
				case 91:
				case 93:
				case 123:
				case 125:
					this.stream.Seek(-1L, SeekOrigin.Current);
					done = true;
					break;
				case 35:
				{
					int high = -1;
					int low = -1;
					int first = this.stream.ReadByte();
					// At end of stream (byte)-1 writes 255 after the '#'.
					if (first == -1)
					{
						buffer[index++] = 35;
						buffer[index++] = (byte)first;
						done = true;
					}
					else if (StoreOptions.CopyFunction(first))
					{
						high = StoreOptions.ReplacePartition(first) << 4;
						int second = this.stream.ReadByte();
						if (second == -1)
						{
							buffer[index++] = 35;
							buffer[index++] = (byte)first;
							done = true;
						}
						else if (StoreOptions.CopyFunction(second))
						{
							low = StoreOptions.ReplacePartition(second);
						}
						else
						{
							// Invalid hex after '#' keeps both characters literally.
							buffer[index++] = 35;
							if (index < buffer.Length)
							{
								buffer[index++] = (byte)first;
							}
							if (index < buffer.Length)
							{
								buffer[index++] = (byte)second;
							}
						}
					}
					else
					{
						buffer[index++] = 35;
						if (index < buffer.Length)
						{
							buffer[index++] = (byte)first;
						}
					}
					if (!done && high != -1 && low != -1)
					{
						buffer[index++] = (byte)(high + low);
					}
					break;
				}
				default:
					buffer[index++] = (byte)c;
					break;
				}
				if (done)
				{
					break;
				}
			}
			return index;
		}

		/// <summary>
		/// Reads a literal string after '(' with balanced nested parentheses and backslash escapes;
		/// depth starts at 1 for the opening paren already consumed.
		/// </summary>
		internal int PublishConnection(byte[] buffer)
		{
			int index = 0;
			int length = -1;
			int depth = 1;
			int code = 0;
			int c = 0;
			while (index < buffer.Length)
			{
				c = this.stream.ReadByte();
				switch (c)
				{
				case -1:
					length = index;
					index = buffer.Length;
					break;
				case 40:
					depth++;
					buffer[index++] = (byte)c;
					break;
				case 41:
					depth--;
					if (depth == 0)
					{
						length = index;
						index = buffer.Length;
					}
					else
					{
						buffer[index++] = (byte)c;
					}
					break;
				case 92:
					c = this.stream.ReadByte();
					switch (c)
					{
					case -1:
						length = index;
						index = buffer.Length;
						break;
					// A backslash before a line end is a line continuation and adds nothing; CR LF
					// counts as one.
					case 10:
						break;
					case 13:
						c = this.stream.ReadByte();
						if (c != 10 && c != -1)
						{
							this.stream.Seek(-1L, SeekOrigin.Current);
						}
						break;
					case 110:
						buffer[index++] = 10;
						break;
					case 114:
						buffer[index++] = 13;
						break;
					case 116:
						buffer[index++] = 9;
						break;
					case 98:
						buffer[index++] = 8;
						break;
					case 102:
						buffer[index++] = 12;
						break;
					case 40:
						buffer[index++] = 40;
						break;
					case 41:
						buffer[index++] = 41;
						break;
					case 92:
						buffer[index++] = 92;
						break;
					case 48:
					case 49:
					case 50:
					case 51:
					case 52:
					case 53:
					case 54:
					case 55:
					case 56:
					case 57:
						// Up to three octal digits form one byte; the test accepts 8 and 9 as
						// digits too, and values over 255 wrap when cast.
						code = c - 48;
						c = this.stream.ReadByte();
						if (c >= 48 && c <= 57)
						{
							code = code * 8 + (c - 48);
							c = this.stream.ReadByte();
							if (c >= 48 && c <= 57)
							{
								code = code * 8 + (c - 48);
							}
							else if (c != -1)
							{
								this.stream.Seek(-1L, SeekOrigin.Current);
							}
						}
						else if (c != -1)
						{
							this.stream.Seek(-1L, SeekOrigin.Current);
						}
						buffer[index++] = (byte)code;
						break;
					default:
						buffer[index++] = (byte)c;
						break;
					}
					break;
				default:
					buffer[index++] = (byte)c;
					break;
				}
			}
			if (length < 0)
			{
				length = index;
				while (depth > 0 && (c = this.stream.ReadByte()) != -1)
				{
					if (c == 92)
					{
						this.stream.ReadByte();
					}
					else if (c == 40)
					{
						depth++;
					}
					else if (c == 41)
					{
						depth--;
					}
				}
			}
			return length;
		}
		/// <summary>
		/// Reads a hex string after '&lt;' until '&gt;', skipping whitespace; an odd final digit is
		/// dropped and other bytes ignored.
		/// </summary>
		internal int LoadEditor(byte[] buffer)
		{
			int index = 0;
			int result = -1;
			bool haveHigh = false;
			int high = 0;
			while (index < buffer.Length)
			{
				int c = this.stream.ReadByte();
				switch (c)
				{
				case -1:
					result = index;
					index = buffer.Length;
					break;
				case 0:
				case 9:
				case 10:
				case 12:
				case 13:
				case 32:
					break;
				default:
					switch (c)
					{
					case 48:
					case 49:
					case 50:
					case 51:
					case 52:
					case 53:
					case 54:
					case 55:
					case 56:
					case 57:
					case 65:
					case 66:
					case 67:
					case 68:
					case 69:
					case 70:
					case 97:
					case 98:
					case 99:
					case 100:
					case 101:
					case 102:
						if (haveHigh)
						{
							buffer[index] = (byte)(high * 16 + StoreOptions.ReplacePartition(c));
							index++;
						}
						else
						{
							high = StoreOptions.ReplacePartition(c);
						}
						haveHigh = !haveHigh;
						break;
					case 62:
						result = index;
						index = buffer.Length;
						break;
					}
					break;
				}
			}
			if (result < 0)
			{
				result = index;
				int c;
				do
				{
					c = this.stream.ReadByte();
				}
				while (c != 62 && c != -1);
			}
			return result;
		}
		/// <summary>
		/// Reads the next token into buffer and reports its type through entry; -1 is returned for
		/// a stray ')' or single '&gt;'.
		/// </summary>
		internal int DeployTextFile(byte[] buffer, out MethodStack entry)
		{
			int length = 0;
			int c = 0;
			bool reading = true;
			while (reading)
			{
				c = this.stream.ReadByte();
				switch (c)
				{
				case -1:
					entry = MethodStack.idList;
					return length;
				case 0:
				case 9:
				case 10:
				case 12:
				case 13:
				case 32:
					// The first whitespace byte is already consumed, so ConnectStub only eats the
					// rest.
					this.ConnectStub();
					break;
				case 37:
					this.ViewIcon();
					break;
				case 40:
					length = this.PublishConnection(buffer);
					entry = MethodStack.firstOptions;
					return length;
				case 41:
					reading = false;
					break;
				case 43:
				case 45:
				case 46:
				case 48:
				case 49:
				case 50:
				case 51:
				case 52:
				case 53:
				case 54:
				case 55:
				case 56:
				case 57:
					// The first number byte is pushed back because TestCondition reads it itself.
					this.stream.Seek(-1L, SeekOrigin.Current);
					length = this.TestCondition(buffer, out entry);
					return length;
				case 47:
					length = this.FindStub(buffer);
					entry = MethodStack.fontAvailable;
					return length;
				case 60:
					c = this.stream.ReadByte();
					// "<<" opens a dictionary; otherwise the byte is unread and a hex string
					// follows.
					if (c == 60)
					{
						entry = MethodStack.userDataDisposed;
					}
					else
					{
						this.stream.Seek(-1L, SeekOrigin.Current);
						length = this.LoadEditor(buffer);
						entry = MethodStack.firstOptions;
					}
					return length;
				case 62:
					c = this.stream.ReadByte();
					if (c == 62)
					{
						entry = MethodStack.nextPath;
						return length;
					}
					reading = false;
					break;
				case 91:
					entry = MethodStack.childWrapper;
					return length;
				case 93:
					entry = MethodStack.managerSet;
					return length;
				case 123:
					entry = MethodStack.addressSet;
					return length;
				case 125:
					entry = MethodStack.parentCancel;
					return length;
				default:
					this.stream.Seek(-1L, SeekOrigin.Current);
					length = this.FindStub(buffer);
					entry = StoreOptions.EnableControl(buffer, length);
					return length;
				}
			}
			entry = MethodStack.fontMap;
			return -1;
		}
	}
}
