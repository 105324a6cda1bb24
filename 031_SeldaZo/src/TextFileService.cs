/*
 * Reads PDF syntax tokens byte by byte from the wrapped stream. FormatAssistant is the entry
 * point. It skips whitespace and % comments, then looks at the first byte and hands off to a
 * reader for numbers, names, literal strings or hex strings, or classifies the token as a
 * delimiter or keyword. Each reader fills the caller's buffer, returns the number of bytes
 * written, and reports the kind through a StoreLoader. The readers step back one byte with
 * Seek(-1) so that a terminating delimiter stays in the stream for the next call, so the stream
 * must support seeking.
 */
namespace SeldaZo
{
	internal class TextFileService
	{
		private MivaFen.Core.PdfStream item;

		internal TextFileService(MivaFen.Core.PdfStream item)
		{
			this.item = item;
		}

		/// <summary>
		/// True for ASCII '0'-'9', 'A'-'F' and 'a'-'f'.
		/// </summary>
		internal static bool EnableMenuItem(int item)
		{
			if ((item < 48) || (item > 57))
				if ((item < 65) || (item > 70))
					return (item >= 97) && (item <= 102);

			return true;
		}

		/// <summary>
		/// Gives the value of an ASCII hex digit, for example 'c' (99) gives 12. Any other byte
		/// gives 0, so callers check with EnableMenuItem or a switch first.
		/// </summary>
		internal static int CloseAssistant(int item)
		{
			if ((item >= 48) && (item <= 57))
				return (item - 48);

			if ((item >= 65) && (item <= 70))
				return ((item - 65) + 10);

			if ((item >= 97) && (item <= 102))
				return ((item - 97) + 10);

			return 0;
		}

		/// <summary>
		/// Compares the first arrInputOutput bytes with the fixed keywords R, true, trailer, false,
		/// null, obj, endobj, endstream, stream, startxref and xref. Both the length and every byte
		/// must match. A length of zero or no match gives userDataID.
		/// </summary>
		internal static StoreLoader LoadImage(byte[] item, int arrInputOutput)
		{
			if (arrInputOutput > 0)
			{
				switch (item[0])
				{
					case 82:
						if ((arrInputOutput == 1) && (item[0] == 82))
							return StoreLoader.filterID;

						break;

					case 116:
						if ((arrInputOutput == 4) && (item[0] == 116) && (item[1] == 114) && (item[2] == 117) && (item[3] == 101))
							return StoreLoader.cancelCollection;

						if ((arrInputOutput == 7) && (item[0] == 116) && (item[1] == 114) && (item[2] == 97) && (item[3] == 105) && (item[4] == 108) && (item[5] == 101) && (item[6] == 114))
							return StoreLoader.activeVariable;

						break;

					case 102:
						if ((arrInputOutput == 5) && (item[0] == 102) && (item[1] == 97) && (item[2] == 108) && (item[3] == 115) && (item[4] == 101))
							return StoreLoader.handlerCollection;

						break;

					case 110:
						if ((arrInputOutput == 4) && (item[0] == 110) && (item[1] == 117) && (item[2] == 108) && (item[3] == 108))
							return StoreLoader.valuesHandle;

						break;

					case 111:
						if ((arrInputOutput == 3) && (item[0] == 111) && (item[1] == 98) && (item[2] == 106))
							return StoreLoader.lockCount;

						break;

					case 101:
						if ((arrInputOutput == 6) && (item[0] == 101) && (item[1] == 110) && (item[2] == 100) && (item[3] == 111) && (item[4] == 98) && (item[5] == 106))
							return StoreLoader.lockID;

						if ((arrInputOutput == 9) && (item[0] == 101) && (item[1] == 110) && (item[2] == 100) && (item[3] == 115) && (item[4] == 116) && (item[5] == 114) && (item[6] == 101) && (item[7] == 97) && (item[8] == 109))
							return StoreLoader.timerSet;

						break;

					case 115:
						if ((arrInputOutput == 6) && (item[0] == 115) && (item[1] == 116) && (item[2] == 114) && (item[3] == 101) && (item[4] == 97) && (item[5] == 109))
							return StoreLoader.address;

						if ((arrInputOutput == 9) && (item[0] == 115) && (item[1] == 116) && (item[2] == 97) && (item[3] == 114) && (item[4] == 116) && (item[5] == 120) && (item[6] == 114) && (item[7] == 101) && (item[8] == 102))
							return StoreLoader.queryCollection;

						break;

					case 120:
						if ((arrInputOutput == 4) && (item[0] == 120) && (item[1] == 114) && (item[2] == 101) && (item[3] == 102))
							return StoreLoader.nameSet;

						break;
				}
			}

			return StoreLoader.userDataID;
		}

		/// <summary>
		/// Consumes bytes while FileFactory.LoadImage accepts them, then steps back over the first
		/// byte it rejects, so the next read sees that byte. At end of stream there is nothing to
		/// step back over.
		/// </summary>
		internal void ResolveNode()
		{
			int valNum;
			bool flag;
			do
			{
				valNum = this.item.ReadByte();
				flag = FileFactory.LoadImage(valNum);
			} while (flag);

			if (valNum != -1)
			{
				long num = this.item.Seek(-1L, System.IO.SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Skips a comment through the end of its line. It stops after consuming LF or CR, or at
		/// end of stream. After a CR, a following LF is left for the whitespace skipper.
		/// </summary>
		internal void ProcessReference()
		{
			int valNum;
			do
			{
				valNum = this.item.ReadByte();
				if (valNum == 10)
					break;
			} while (valNum != 13 && valNum != -1);
		}

		/// <summary>
		/// Reads a numeric token. The kind starts as activeName and switches to keywordsDisposed
		/// once a '.' is seen. If the first byte cannot start a number, it is pushed back and 0 is
		/// returned.
		/// </summary>
		internal int RebuildStore(byte[] item, out StoreLoader arrInputOutput)
		{
			int i = 0;
			arrInputOutput = StoreLoader.activeName;
			var flag = false;
			var flag2 = false;
			int valNum = this.item.ReadByte();
			if (valNum != -1)
			{
				switch (valNum)
				{
					case 46:
						item[i++] = (byte)valNum;
						arrInputOutput = StoreLoader.keywordsDisposed;
						flag = true;
						break;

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
						item[i++] = (byte)valNum;
						flag2 = true;
						break;

					default:
						{
							long num = this.item.Seek(-1L, System.IO.SeekOrigin.Current);
							break;
						}
				}
			}

			// Integer part: digits and '+'/'-' are copied. A '.' ends this loop and goes on to the
			// fraction. Any other byte is pushed back.
			if (flag2)
			{
				var flag3 = false;
				while (i < item.Length)
				{
					valNum = this.item.ReadByte();
					if (valNum != -1)
					{
						switch (valNum)
						{
							case 46:
								item[i++] = (byte)valNum;
								arrInputOutput = StoreLoader.keywordsDisposed;
								flag = true;
								flag3 = true;
								break;

							case 43:
							case 45:
								item[i++] = (byte)valNum;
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
								item[i++] = (byte)valNum;
								break;

							default:
								{
									long num = this.item.Seek(-1L, System.IO.SeekOrigin.Current);
									flag3 = true;
									break;
								}
						}
					}
					else
					{
						flag3 = true;
					}

					if (flag3)
						break;
				}
			}

			// Fraction part: digits are copied. A '-' is read and dropped. Any other byte is
			// pushed back. For example, "-12.5 " gives "-12.5" and length 5, with the space left
			// unread. A full buffer stops both loops.
			if (flag)
			{
				var flag4 = false;
				while (i < item.Length)
				{
					valNum = this.item.ReadByte();
					if (valNum != -1)
					{
						if (valNum != 45)
						{
							if (valNum >= 48 && valNum <= 57)
							{
								item[i++] = (byte)valNum;
							}
							else
							{
								long num = this.item.Seek(-1L, System.IO.SeekOrigin.Current);
								flag4 = true;
							}
						}
					}
					else
					{
						flag4 = true;
					}

					if (flag4)
						break;
				}
			}

			return i;
		}

		/// <summary>
		/// Reads a regular token until whitespace or a delimiter, which is pushed back. "#hh" with
		/// two hex digits becomes one byte, for example "#41" gives 0x41. If a character after '#'
		/// is not hex, '#' and the characters read are copied as they are.
		/// </summary>
		internal int ExtractReference(byte[] item)
		{
			int i = 0;
			var flag = false;
			while (i < item.Length)
			{
				int valNum = this.item.ReadByte();
				switch (valNum)
				{
					case -1:
						flag = true;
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
						{
							long num = this.item.Seek(-1L, System.IO.SeekOrigin.Current);
							flag = true;
							break;
						}

					case 35:
						{
							bool flag2 = true;
							int num2 = -1;
							valNum = -1;
							int num3 = this.item.ReadByte();
							switch (num3)
							{
								default:
									item[i++] = 35;
									if (i < item.Length)
										item[i++] = (byte)num3;
									flag2 = false;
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
									num2 = (num3 - 48) << 4;
									break;

								case 65:
								case 66:
								case 67:
								case 68:
								case 69:
								case 70:
									num2 = (num3 - 65 + 10) << 4;
									break;

								case -1:
									item[i++] = 35;
									if (i < item.Length)
										item[i++] = (byte)num3;
									flag = true;
									break;

								case 97:
								case 98:
								case 99:
								case 100:
								case 101:
								case 102:
									num2 = (num3 - 97 + 10) << 4;
									break;
							}

							if (flag)
								break;

							if (flag2)
							{
								int num4 = this.item.ReadByte();
								switch (num4)
								{
									default:
										item[i++] = 35;
										if (i < item.Length)
											item[i++] = (byte)num3;
										if (i < item.Length)
											item[i++] = (byte)num4;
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
										valNum = num4 - 48;
										break;

									case 65:
									case 66:
									case 67:
									case 68:
									case 69:
									case 70:
										valNum = num4 - 65 + 10;
										break;

									case -1:
										item[i++] = 35;
										if (i < item.Length)
											item[i++] = (byte)num3;
										flag = true;
										break;

									case 97:
									case 98:
									case 99:
									case 100:
									case 101:
									case 102:
										valNum = num4 - 97 + 10;
										break;
								}
							}

							if (!flag)
							{
								if (num2 != -1)
								{
									if (valNum != -1)
									{
										item[i++] = (byte)(num2 + valNum);
									}
								}
							}

							break;
						}

					default:
						item[i++] = (byte)valNum;
						break;
				}

				if (flag)
					break;
			}

			return i;
		}

		/// <summary>
		/// Reads a literal string after its opening '('. num2 tracks paren depth from 1: nested
		/// parens are kept, and the matching ')' ends the string without being stored. Escapes \n
		/// \r \t \b \f, \( \) \\, and octal of up to three digits (for example \101 gives 65) are
		/// translated. A backslash before LF, CR or CRLF is dropped together with the line break.
		/// For other escapes, only the byte after the backslash is kept. The return value is the
		/// byte count, or item.Length when the buffer fills.
		/// </summary>
		internal int ProcessMemory(byte[] item)
		{
			int i = 0;
			int num = item.Length;
			int num2 = 1;
			int num3 = 0;
			while (i < item.Length)
			{
				int num4 = this.item.ReadByte();
				switch (num4)
				{
					case -1:
						num = i;
						i = item.Length;
						continue;

					case 40:
						num2++;
						item[i++] = (byte)num4;
						continue;

					case 41:
						num2--;
						if (num2 == 0)
						{
							num = i;
							i = item.Length;
						}
						else
						{
							item[i++] = (byte)num4;
						}

						continue;
				}

				if (num4 == 92)
				{
					num4 = this.item.ReadByte();
					if (num4 <= 92)
					{
						if (num4 <= 13)
						{
							if (num4 == -1)
							{
								num = i;
								i = item.Length;
								continue;
							}
							else
							{
								if (num4 == 10)
									continue;
								
								if (num4 == 13)
								{
									num4 = this.item.ReadByte();
									if (num4 != 10 && num4 != -1)
									{
										long num5 = this.item.Seek(-1L, System.IO.SeekOrigin.Current);
									}

									continue;
								}
							}
						}
						else
						{
							switch (num4)
							{
								case 40:
									item[i++] = 40;
									continue;
								case 41:
									item[i++] = 41;
									continue;
								default:
									if (num4 != 92)
									{
										break;
									}

									item[i++] = 92;
									continue;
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
									num3 = num4 - 48;
									num4 = this.item.ReadByte();
									if (num4 >= 48 && num4 <= 57)
									{
										num3 = num3 * 8 + (num4 - 48);
										num4 = this.item.ReadByte();
										if (num4 >= 48 && num4 <= 57)
										{
											num3 = num3 * 8 + (num4 - 48);
										}
										else if (num4 != -1)
										{
											long num6 = this.item.Seek(-1L, System.IO.SeekOrigin.Current);
										}
									}
									else if (num4 != -1)
									{
										long num7 = this.item.Seek(-1L, System.IO.SeekOrigin.Current);
									}

									item[i++] = (byte)num3;
									continue;
							}
						}

						item[i++] = (byte)num4;
						continue;
					}

					switch (num4)
					{
						case 110:
							item[i++] = 10;
							continue;
						case 114:
							item[i++] = 13;
							continue;
						case 116:
							item[i++] = 9;
							continue;
						case 98:
							item[i++] = 8;
							continue;
						case 102:
							item[i++] = 12;
							continue;
					}
				}

				item[i++] = (byte)num4;
			}

			// A full buffer leaves the rest of the string, up to its matching ')', unread: skip it.
			for (int c = 0; num == item.Length && num2 > 0 && (c = this.item.ReadByte()) != -1; )
			{
				if (c == 92)
					this.item.ReadByte();
				else if (c == 40)
					num2++;
				else if (c == 41)
					num2--;
			}

			return num;
		}

		/// <summary>
		/// Reads a hex string after its opening '&lt;' until '&gt;'. Hex digits are paired as high
		/// * 16 + low, and all other bytes are ignored. An unpaired last digit is dropped, so
		/// "4A6&gt;" stores only 0x4A and returns 1.
		/// </summary>
		internal int EnableQueue(byte[] item)
		{
			int i = 0;
			int num = item.Length;
			var flag = false;
			int num2 = 0;
			while (i < item.Length)
			{
				int num3 = this.item.ReadByte();
				switch (num3)
				{
					default:
						break;

					case -1:
						num = i;
						i = item.Length;
						break;

					case 0:
						break;

					case 9:
						break;

					case 10:
						break;

					case 12:
						break;

					case 13:
						break;

					case 32:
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
						if (flag)
						{
							item[i] = (byte)(num2 * 16 + CloseAssistant(num3));
							i++;
						}
						else
						{
							num2 = CloseAssistant(num3);
						}

						flag = !flag;
						break;

					case 60:
						break;

					case 62:
						num = i;
						i = item.Length;
						break;
				}
			}

			// A full buffer leaves the rest of the string, up to '>', unread: skip it.
			for (int c = 0; num == item.Length && c != -1 && c != 62; )
				c = this.item.ReadByte();

			return num;
		}

		/// <summary>
		/// Returns the number of bytes written to item for the token it reads. Delimiter tokens
		/// write nothing and return 0. A stray ')' or a single '&gt;' ends the loop and returns -1
		/// with currentCategory.
		/// </summary>
		internal int FormatAssistant(byte[] item, out StoreLoader arrInputOutput)
		{
			int i = 0;
			int valNum = 0;
			var flag = true;
			while (flag)
			{
				valNum = this.item.ReadByte();
				switch (valNum)
				{
					case -1:
						arrInputOutput = StoreLoader.previousPath;
						return i;

					case 0:
					case 9:
					case 10:
					case 12:
					case 13:
					case 32:
						ResolveNode();
						continue;

					case 37:
						ProcessReference();
						continue;

					// Literal strings and hex strings both report childManager. The caller can
					// tell them apart only by the bytes.
					case 40:
						{
							i = ProcessMemory(item);
							arrInputOutput = StoreLoader.childManager;
							return i;
						}

					case 41:
						arrInputOutput = StoreLoader.currentCategory;
						flag = false;
						continue;

					// The first byte is pushed back so that RebuildStore sees the sign, dot or
					// digit itself.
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
						{
							long num = this.item.Seek(-1L, System.IO.SeekOrigin.Current);
							i = RebuildStore(item, out arrInputOutput);
							return i;
						}

					// The '/' has already been read, so the buffer holds the name without it.
					case 47:
						{
							i = ExtractReference(item);
							arrInputOutput = StoreLoader.lastFont;
							return i;
						}

					// "<<" opens a dictionary. Any other byte is pushed back and a hex string is
					// read.
					case 60:
						valNum = this.item.ReadByte();
						if (valNum == 60)
						{
							arrInputOutput = StoreLoader.lockInitialized;
						}
						else
						{
							long num = this.item.Seek(-1L, System.IO.SeekOrigin.Current);
							i = EnableQueue(item);
							arrInputOutput = StoreLoader.childManager;
						}

						return i;

					case 62:
						valNum = this.item.ReadByte();
						if (valNum == 62)
						{
							arrInputOutput = StoreLoader.firstSession;
							return i;
						}
						else
						{
							arrInputOutput = StoreLoader.currentCategory;
							flag = false;
						}

						continue;

					case 91:
						arrInputOutput = StoreLoader.fontEnabled;
						return i;

					case 93:
						arrInputOutput = StoreLoader.previousLock;
						return i;

					case 123:
						arrInputOutput = StoreLoader.cancelInitialized;
						return i;

					case 125:
						arrInputOutput = StoreLoader.firstAddress;
						return i;
				}

				// Any other byte starts a bare word. It is read as a regular token and classified
				// with LoadImage, for example "obj" gives lockCount and an unknown word gives
				// userDataID.
				long num2 = this.item.Seek(-1L, System.IO.SeekOrigin.Current);
				i = ExtractReference(item);
				arrInputOutput = LoadImage(item, i);
				return i;
			}

			arrInputOutput = StoreLoader.currentCategory;
			return -1;
		}
	}
}
