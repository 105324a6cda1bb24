/*
 * Supplies low-level reading and formatting helpers: a bit reader that can carry on into a second
 * stream, static converters between strings, byte arrays, numbers and date strings, a stream
 * wrapper that serves reads from a 64 KB block, and a reader of little-endian integers. ActionTree
 * keeps a partly used byte in currentByte and counts its unread low bits in bitsLeft, so bits come
 * out most significant first across calls. ActivatorResolver keeps bufferStart, bufferPosition and
 * bufferLength in step, so Position is always bufferStart + bufferPosition and the base stream
 * usually sits just past the loaded block. The date helpers format and parse a date followed by a
 * signed hour and minute offset.
 */
namespace MivaFen.Win
{
	using System;
	using System.IO;

	#region Action Tree classe

	internal class ActionTree : MivaFen.Core.BitStreamReader
	{

		internal ActionTree()
			: base()
		{

		}

		public ActionTree(System.IO.Stream stream) : base (stream)
		{
		}

		/// <summary>
		/// Stream to continue from once the current one runs out, or null when none is queued.
		/// </summary>
		private System.IO.Stream nextStream;

		/// <summary>
		/// Number of low bits of currentByte not yet returned; it is 0 to 7 after any read that
		/// needed a new byte.
		/// </summary>
		private int bitsLeft;

		private int currentByte;

		/// <summary>
		/// The first stream joined becomes the current stream. A later one is only queued and
		/// replaces any stream queued before it.
		/// </summary>
		internal override void JoinIcon(System.IO.Stream nextStream)
		{
			if (stream == null)
			{
				stream = nextStream;
				this.nextStream = null;
			}
			else
			{
				this.nextStream = nextStream;
			}
		}


		/// <summary>
		/// Returns bitCount bits, most significant first. Example: currentByte 0xB2 (10110010) with
		/// bitsLeft 5 and bitCount 3 gives bitsLeft 2 and (0xB2 &gt;&gt; 2) &amp; 7 = 4.
		/// </summary>
		public override int ReadBits(int bitCount)
		{

			int bits;

			if (bitCount <= bitsLeft)
			{
				// quand on a assez de bits
				bitsLeft -= bitCount;
				bits = (int)((currentByte >> bitsLeft) & ((1 << bitCount) - 1));
			}
			else
			{
				// quand on a pas assez de bits

				long availableBits = (stream.Length - stream.Position) * 8 + bitsLeft;

				// Only the current stream is counted here, so with a queued stream the check is
				// skipped and the read may cross into it. Returns -1 without consuming anything.
				if (bitCount > availableBits && nextStream == null)
				{
					// plus de bits disponibles
					return -1;
				}

				// The unread bits of the current byte become the high part of the result.
				bits = (int)(currentByte & ((1 << bitsLeft) - 1));
				bitCount -= bitsLeft;
				bitsLeft = 0;

				// Loops only while more than 8 bits remain, so an exact last byte is handled below
				// and leaves bitsLeft at 0 rather than losing the byte.
				while (bitCount > 8)
				{
					int r = stream.ReadByte();

					// At the end of the current stream, switch to the queued one and retry the
					// read once.
					if (r == -1)
					{
						stream = nextStream;
						nextStream = null;

						r = stream.ReadByte();
					}

					bits = (bits << 8) + (byte)r;
					bitCount -= 8;
				}

				if (bitCount > 0)
				{
					this.currentByte = stream.ReadByte();

					if (this.currentByte == -1)
					{
						stream = nextStream;
						nextStream = null;

						this.currentByte = stream.ReadByte();
					}

					// Example: with 3 bits still needed, bitsLeft becomes 5, the top 3 bits of the
					// new byte are appended, and its low 5 bits wait for later calls.
					bitsLeft = 8 - bitCount;
					bits = (bits << bitCount) + (int)(this.currentByte >> bitsLeft);
				}
			}

			return bits;
		}
	}

	#endregion

	#region Resourch helper classe

	internal class ResourceHelper
	{

		/// <summary>
		/// CONSTRUCTEUR
		/// </summary> 
		public ResourceHelper()
		{

		}


		/// <summary>
		/// Sixteen-entry lookup indexed by a 4-bit value in DeleteControl; its text comes from
		/// DeploymentList.
		/// </summary>
		private static readonly string hexDigits = DeploymentList.DeleteControl(483761);



		/// <summary>
		/// Writes four bytes, one table entry per nibble of the low 16 bits of value, the most
		/// significant first. Example: 0x1A2F writes entries 1, 10, 2 and 15 at offset to offset +
		/// 3; higher bits are ignored.
		/// </summary>
		internal static void DeleteControl(int value, byte[] buffer, int offset)
		{

			buffer[offset] = (byte)ResourceHelper.hexDigits[(value >> 12) & 0xf];
			buffer[offset + 1] = (byte)ResourceHelper.hexDigits[(value >> 8) & 0xf];
			buffer[offset + 2] = (byte)ResourceHelper.hexDigits[(value >> 4) & 0xf];
			buffer[offset + 3] = (byte)ResourceHelper.hexDigits[(value >> 0) & 0xf];
		}

		/// <summary>
		/// UTF-32 uses four bytes per code point, so a surrogate pair yields a single entry.
		/// Encoding.UTF32 is little-endian, so each int equals the code point on little-endian
		/// machines.
		/// </summary>
		internal static int[] SelectConnection(string text)
		{

			byte[] bytes = System.Text.Encoding.UTF32.GetBytes(text);

			int[] codePoints = new int[bytes.Length / 4];

			Buffer.BlockCopy(bytes, 0, codePoints, 0, bytes.Length);

			return codePoints;
		}

		/// <summary>
		/// Returns null for null text. When PdfEncoding.RegisterGroup accepts the text, it is
		/// written as UTF-16 big-endian after a FE FF mark; Length * 2 + 2 fits exactly, because
		/// each char takes two bytes.
		/// </summary>
		internal static byte[] JoinIcon(string text)
		{

			byte[] bytes = null;

			if (text != null)
			{

				if (MivaFen.Core.Encodings.PdfEncoding.RegisterGroup(text))
				{
					bytes = new byte[text.Length * 2 + 2];


					bytes[0] = 254;

					bytes[1] = 255;

					int byteCount = System.Text.Encoding.BigEndianUnicode.GetBytes(text, 0, text.Length, bytes, 2);

				}
				else
				{
					bytes = MivaFen.Win.PaneOptions.LoadPath.UpdateTreeNode(text);
				}
			}

			return bytes;
		}

		/// <summary>
		/// Returns an empty string for null data or a length of zero or less. A range past the end
		/// of the array goes straight to ReduceCondition.
		/// </summary>
		internal static string FormatGroup(byte[] data, int offset, int length)
		{

			if (data != null)
			{

				if (length > 0)
				{

					if (offset + length <= data.Length)
					{

						// With a UTF-8 mark the range is decoded as it stands, so the three mark
						// bytes go to the decoder along with the text.
						if (offset + 2 < data.Length && data[offset] == 0xef && data[offset + 1] == 0xbb && data[offset + 2] == 0xbf)
						{
							return System.Text.Encoding.UTF8.GetString(data, offset, length);
						}


						if (offset + 1 < data.Length)
						{

							// For either UTF-16 mark, the two mark bytes are skipped and the rest
							// is decoded in the matching byte order.
							if (data[offset] == 0xfe && data[offset + 1] == 0xff)
							{
								return System.Text.Encoding.BigEndianUnicode.GetString(data, offset + 2, length - 2);
							}
							else if (data[offset] == 0xff && data[offset + 1] == 0xfe)
							{
								return System.Text.Encoding.Unicode.GetString(data, offset + 2, length - 2);
							}
						}

						return MivaFen.Win.PaneOptions.LoadPath.ReduceCondition(data, offset, length);
					}
					else
					{
						return MivaFen.Win.PaneOptions.LoadPath.ReduceCondition(data, offset, length);
					}
				}
			}

			return "";
		}

		/// <summary>
		/// A null array gives a fixed string from DeploymentList rather than an empty wrapper.
		/// </summary>
		internal static string ViewForm(byte[] data)
		{
			if (data == null)
			{
				return DeploymentList.DeleteControl(483680);
			}
			else
			{
				return ViewForm(data, 0, data.Length);
			}
		}

		/// <summary>
		/// The result is a fixed prefix, then each byte as formatted by SearchContext, then a fixed
		/// suffix.
		/// </summary>
		internal static string ViewForm(byte[] data, int offset, int length)
		{

			System.Text.StringBuilder builder = new System.Text.StringBuilder();

			System.Text.StringBuilder appendFormatResult = builder.Append(DeploymentList.DeleteControl(24126));
			SearchContext(data, offset, length, builder);
			System.Text.StringBuilder appendFormatResult2 = builder.Append(DeploymentList.DeleteControl(24129));

			return builder.ToString();
		}


		/// <summary>
		/// Offset and length are clamped to the array. Example: with 10 bytes, offset 8 and length
		/// 5 become 8 and 2, so bytes 8 and 9 are written. Null data appends nothing.
		/// </summary>
		internal static void SearchContext(byte[] data, int offset, int length, System.Text.StringBuilder builder)
		{
			if (data != null)
			{
				offset = System.Math.Min(offset, data.Length);

				length = System.Math.Min(length, data.Length - offset);

				for (int i = offset; i < offset + length; i++)
				{
					System.Text.StringBuilder appendFormatResult = builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, DeploymentList.DeleteControl(71614), data[i]);
				}
			}

		}


		/// <summary>
		/// Parses the whole array; null data fails at data.Length.
		/// </summary>
		internal static double Allocate(byte[] data)
		{
			return Allocate(data, 0, data.Length);
		}


		/// <summary>
		/// Parses ASCII decimal text from right to left; num2 is the place value of the next digit.
		/// Bytes outside the listed cases are skipped as well, since the switch has no default.
		/// </summary>
		internal static double Allocate(byte[] data, int offset, int length)
		{
			double num1 = 0;
			double num2 = 1;
			bool sign = false;

			for (int i = offset + length - 1; i >= offset; i--)
			{
				switch (data[i])
				{
					case 10:        // LineFeed
					case 13:        // CarriageReturn
					case 32:        // Space
					case 33:        // !
					case 34:        // "
					case 35:        // #
					case 36:        // $
					case 37:        // %
					case 38:        // &
					case 39:        // '
					case 40:        // (
					case 41:        // )
					case 42:        // *
					case 44:        // ,
					case 47:        // /
						continue;
					case 46:        // .
						// Turns the digits read so far into the fraction. Example "12.5": '5'
						// gives 5 and place 10, '.' gives 0.5 and place 1, then '2' gives 2.5 and
						// '1' gives 12.5.
						num1 /= num2;
						num2 = 1;
						continue;
					case 43:        // +
						sign = true;
						continue;
					case 45:        // -
						// Only the first sign met from the right counts, so a further '-' to its
						// left has no effect.
						if (!sign) { num1 = -num1; }
						sign = true;
						continue;

					case 48:        // 0
					case 49:        // 1
					case 50:        // 2
					case 51:        // 3
					case 52:        // 4
					case 53:        // 5
					case 54:        // 6
					case 55:        // 7
					case 56:        // 8
					case 57:        // 9
						num1 += (data[i] - 48) * num2;
						num2 *= 10;
						continue;
				}
			}

			return num1;
		}


		/// <summary>
		/// Writes number as ASCII decimal at buffer[offset] with up to eight fraction digits and no
		/// trailing zeros, then returns the offset just past the text. Digits are built backwards
		/// from the end of scratch, which needs room for eight fraction digits, a point, the
		/// integer digits and a sign.
		/// </summary>
		internal static int EnableEmulator(double number, byte[] buffer, int offset, byte[] scratch)
		{

			#region *** Write Integer ***


			//            00110000 = 48
			scratch[0] = 48;

			//            00100000 = 32
			scratch[1] = 32;

			// Values above 1e9 are capped; values below zero are not.
			if (number > 1000000000.0)
			{
				number = 1000000000;
			}

			// Scaling by 1e9 and then dividing by 10 keeps eight fraction digits, with the
			// remaining fraction truncated. Example: 1.5 becomes 150000000.
			long value = (long)(number * 1000000000);

			if (value < 0)
			{
				value = -value;
			}

			value /= 10;

			// A magnitude that truncates to zero, negative or not, is written as a single '0'.
			if (value == 0)
			{
				buffer[offset++] = 48;
			}
			else
			{

				int valueItertion = scratch.Length - 1;

				int pointPosition = 0;


				for (int j = 0; j < 8; j++)
				{

					byte reminder = (byte)(value % 10);

					value /= 10;

					scratch[valueItertion] = (byte)(reminder + 48);

					// Marks the rightmost nonzero fraction digit, so that trailing zeros fall
					// outside the copied span.
					if (reminder != 0 && pointPosition == 0)
					{
						pointPosition = valueItertion;
					}

					valueItertion--;

				}

				// With no nonzero fraction digit, no point is written and the copy ends at the
				// last integer digit. Example 1.5: the fraction digits 00000005 give a point
				// before them and the integer digit 1, and "1.5" is copied.
				if (pointPosition != 0)
				{
					scratch[valueItertion] = 46;

					valueItertion--;
				}
				else
				{
					pointPosition = valueItertion;
				}

				while (true)
				{
					byte reminder = (byte)(value % 10);

					value /= 10;

					scratch[valueItertion] = (byte)(reminder + 48);

					if (value == 0)
					{
						if (number < 0)
						{
							valueItertion--;
							scratch[valueItertion] = 45;
						}

						break;
					}

					valueItertion--;
				}

				// Copies from the first written character through pointPosition inclusive.
				System.Array.Copy(scratch, valueItertion, buffer, offset, pointPosition - valueItertion + 1);

				offset = offset + pointPosition - valueItertion + 1;
			}

			#endregion

			return offset;
		}


		/// <summary>
		/// A DateTime.MinValue input means the current time. The offset from
		/// PluginCollection.ReduceConnection is written as a sign taken from its Ticks, then hours
		/// and minutes made non-negative and formatted with the same pattern, with a separator
		/// between them.
		/// </summary>
		internal static string CloseTextFile(DateTime date)
		{
			if (date == System.DateTime.MinValue)
			{
				date = DateTime.Now;
			}

			string result = date.ToString(DeploymentList.DeleteControl(483685), System.Globalization.CultureInfo.InvariantCulture);


			TimeSpan offset = PluginCollection.ReduceConnection(date);

			string sign = offset.Ticks < 0 ? DeploymentList.DeleteControl(33983) : DeploymentList.DeleteControl(26050);

			int offsetHour = offset.Hours < 0 ? -offset.Hours : offset.Hours;
			int offsetMinutes = offset.Minutes < 0 ? -offset.Minutes : offset.Minutes;

			result = result + sign + offsetHour.ToString(DeploymentList.DeleteControl(34091), System.Globalization.CultureInfo.InvariantCulture) + DeploymentList.DeleteControl(483724)
				+ offsetMinutes.ToString(DeploymentList.DeleteControl(34091), System.Globalization.CultureInfo.InvariantCulture);


			return result;
		}


		/// <summary>
		/// Builds the same form as CloseTextFile with a leading prefix and a separator after both
		/// hours and minutes. Unlike CloseTextFile, the date itself is formatted with the current
		/// culture.
		/// </summary>
		internal static string UncheckConnection(DateTime date)
		{
			if (date == System.DateTime.MinValue)
			{
				date = DateTime.Now;
			}

			string dateStr = DeploymentList.DeleteControl(483727) + date.ToString(DeploymentList.DeleteControl(483732));

			TimeSpan offset = PluginCollection.ReduceConnection(date);
			string sign = offset.Ticks < 0 ? DeploymentList.DeleteControl(33983) : DeploymentList.DeleteControl(26050);

			int offsetHour = offset.Hours < 0 ? -offset.Hours : offset.Hours;
			int offsetMinutes = offset.Minutes < 0 ? -offset.Minutes : offset.Minutes;

			dateStr = dateStr + sign + offsetHour.ToString(DeploymentList.DeleteControl(34091), System.Globalization.CultureInfo.InvariantCulture) + DeploymentList.DeleteControl(84518)
				+ offsetMinutes.ToString(DeploymentList.DeleteControl(34091), System.Globalization.CultureInfo.InvariantCulture) + DeploymentList.DeleteControl(84518);

			return dateStr;
		} 

		/// <summary>
		/// Reverses UncheckConnection: drops the prefix, splits at the first '+', '-' or 'Z',
		/// parses the date, then takes hours from the first two and minutes from the next two
		/// offset characters. Any failure is swallowed and leaves whatever result was set so far,
		/// so a bad offset returns the parsed date unadjusted.
		/// </summary>
		internal static DateTime DeployDirectory(string text)
		{

			DateTime result = System.DateTime.MinValue;

			if (text != null && text != "")
			{
				if (text.StartsWith(DeploymentList.DeleteControl(483727)))
				{
					text = text.Substring(2);
				}

				int i = text.IndexOfAny(new char[] { '+', '-', 'Z' });

				string timeZoneOffset = "";
				if (i != -1)
				{
					timeZoneOffset = text.Substring(i);
					text = text.Substring(0, i);
				}

				int sign = 1;
				if (timeZoneOffset.Length > 0)
				{
					if (!timeZoneOffset.StartsWith(DeploymentList.DeleteControl(160167)))
					{
						if (timeZoneOffset.StartsWith(DeploymentList.DeleteControl(33983)))
						{
							sign = -1;
						}

						timeZoneOffset = timeZoneOffset.Substring(1);

						timeZoneOffset = timeZoneOffset.Replace(DeploymentList.DeleteControl(84518), "");
					}
					else
					{
						timeZoneOffset = DeploymentList.DeleteControl(34096);
					}
				}
				else
				{
					timeZoneOffset = DeploymentList.DeleteControl(34096);
				}

				try
				{
					result = System.DateTime.ParseExact(text, DeploymentList.DeleteControl(483732), null);

					int offsetHour = sign * int.Parse(timeZoneOffset.Substring(0, 2));
					int offsetMin = sign * int.Parse(timeZoneOffset.Substring(2, 2));

					// Subtracting the offset gives UTC. Example: sign +1 and "0530" move the time
					// back 5 hours 30 minutes, and ToLocalTime then treats the unspecified-kind
					// value as UTC.
					result = result.AddHours(-offsetHour);
					result = result.AddMinutes(-offsetMin);
					result = result.ToLocalTime();
				}
				catch { }


			}

			return result;
		}


	}
	#endregion

	#region Action    classe

	internal class ActivatorResolver : MivaFen.Core.PdfStream
	{

		/// <summary>
		/// CONSTRUCTEUR
		/// </summary>
		/// <param name="sourceStream">Flux source</param>
		internal ActivatorResolver(System.IO.Stream sourceStream)
		{
			// Loads the first block at once from the source's current position, so the source must
			// already be positioned where reading starts.
			baseStream = sourceStream;


			bufferPosition = 0;
			bufferStart = sourceStream.Position;

			readBuffer = new byte[65536];


			bufferLength = sourceStream.Read(readBuffer, 0, readBuffer.Length);
		}


		public override long Length
		{
			get
			{
				return baseStream.Length;
			}
		}
		public override long Position
		{
			get
			{
				return bufferStart + bufferPosition;
			}
			set
			{
				// A target inside the loaded block only moves bufferPosition. A target before the
				// block, or at or past its end, seeks the source and reloads a full block from
				// there.
				if (value != Position)
				{
					if (value == bufferStart)
					{
						bufferPosition = 0;
					}
					else
					{
						/// QUAND on remonte une position
						if (value < bufferStart)
						{
							baseStream.Position = value;
							bufferStart = baseStream.Position;
							bufferPosition = 0;

							bufferLength = baseStream.Read(readBuffer, 0, readBuffer.Length);
						}
						else
						{
							/// QUAND on saute un bloc en avant
							if (value - bufferStart < bufferLength)
							{
								bufferPosition = (int)(value - bufferStart);
							}
							else
							{
								baseStream.Position = value;
								bufferStart = baseStream.Position;
								bufferPosition = 0;

								bufferLength = baseStream.Read(readBuffer, 0, readBuffer.Length);
							}
						}
					}
				}
			}
		}



		public override bool CanRead
		{
			get
			{
				return baseStream.CanRead;
			}
		}
		public override bool CanWrite
		{
			get
			{
				return baseStream.CanWrite;
			}
		}
		public override bool CanSeek
		{
			get
			{
				return baseStream.CanSeek;
			}
		}



		/// <summary>
		/// Serves what it can from the block and reads any remainder directly from the source.
		/// Example: 100 bytes left and count 300 copy 100, read up to 200 from the source, then
		/// load the next block from wherever the source stopped.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{



			/// Nombre d'octets à copier du buffer
			int bytesToCopy = count < bufferLength - bufferPosition ? count : bufferLength - bufferPosition;

			Array.Copy(readBuffer, bufferPosition, buffer, offset, bytesToCopy);

			bufferPosition += bytesToCopy;
			count -= bytesToCopy;
			offset += bytesToCopy;

			bool bufferRead = false;
			if (count > 0)
			{
				/// QUAND Le buffer est vide et y'a encore à récupérer, on le lit directement dans le flux source
				bytesToCopy += baseStream.Read(buffer, offset, count);

				bufferRead = true;
			}
			else if (bufferPosition == bufferLength)
			{
				// After a block is drained exactly, the source is put just past that block, so the
				// reload starts at the next unread byte.
				baseStream.Position = bufferStart + bufferLength;

				bufferRead = true;
			}


			if (bufferRead)
			{
				bufferStart = baseStream.Position;
				bufferPosition = 0;
				bufferLength = baseStream.Read(readBuffer, 0, readBuffer.Length);
			}

			return bytesToCopy;
		}


		/// <summary>
		/// An exhausted block is replaced by the one that follows it; -1 is returned only when that
		/// reload yields no bytes.
		/// </summary>
		public override int ReadByte()
		{
			if (bufferPosition == bufferLength)
			{
				bufferStart += bufferLength;

				baseStream.Position = bufferStart;
				bufferPosition = 0;

				bufferLength = baseStream.Read(readBuffer, 0, readBuffer.Length);

			}

			if (bufferPosition < bufferLength)
			{
				return readBuffer[bufferPosition++];
			}

			return -1;
		}
		public override void Write(byte[] buffer, int offset, int count)
		{
			baseStream.Write(buffer, offset, count);
		}
		public override void WriteByte(byte value)
		{
			baseStream.WriteByte(value);
		}


		public override void SetLength(long value)
		{
			baseStream.SetLength(value);
		}

		public override void Flush()
		{
			baseStream.Flush();
		}

		/// <summary>
		/// Every origin goes through the Position setter, so the block is kept or reloaded by the
		/// same rules.
		/// </summary>
		public override long Seek(long offset, System.IO.SeekOrigin origin)
		{
			switch (origin)
			{
				case SeekOrigin.Begin:
					Position = offset;
					break;
				case SeekOrigin.Current:
					Position = Position + offset;
					break;
				case SeekOrigin.End:
					// SeekOrigin.End adds offset to the length, so a negative offset moves
					// back from the end.
					Position = baseStream.Length + offset;
					break;
			}

			return Position;
		}









		/// <summary>
		/// Le flux source
		/// </summary> 
		private System.IO.Stream baseStream;


		/// <summary>
		/// Buffer de lecture
		/// </summary> 
		private byte[] readBuffer;


		/// <summary>
		/// Nombre d'octets du buffer effectivement utilisés
		/// </summary> 
		private int bufferLength;



		/// <summary>
		/// Position dans le bloc interne
		/// </summary> 
		private int bufferPosition;


		/// <summary>
		/// Position du bloc interne dans le flux source
		/// </summary> 
		private long bufferStart;


		/// <summary>
		/// Reads one line into line, including its terminator, and returns the byte count, which is
		/// 0 at end of stream. Example: "ab\r\ncd" stores a, b, CR, LF and returns 4; the next call
		/// returns 2 for "cd".
		/// </summary>
		internal int BuildDialog(byte[] line)
		{
			int j = 0;

			int c = 0;


			/// Tant que le buffer n'est pas plein et que EOF n'est pas atteind
			while (j < line.Length && c != -1)
			{
				/// On lit le caractère
				c = ReadByte();

				// At end of stream nothing is stored and the loop ends.
				if (c == -1)
				{
					break;
				}

				line[j] = (byte)c;

				/// Ligne suivante
				j++;



				/// Cas du CR simple (fin de ligne)
				if (c == 0x0D)
				{
					// A CR followed by LF keeps both bytes when there is room. A lone CR still
					// ends the line, and an LF that does not fit stays unread for the next call.
					c = Peek();

					if (c == 0x0A && j < line.Length)// line feed.
					{
						/// On alloue le caractère LF pour terminer la ligne proprement
						c = ReadByte();
						line[j] = (byte)c;
						j++;
					}
					else
					{
						c = 0x0A;
					}

				}

				/// On note de ligne suivante
				if (c == 0x0A)
				{
					break;
				}
			}

			return j;
		}

		/// <summary>
		/// Returns the next byte without moving Position. Past the block it reads the source
		/// directly and restores the source's position, so the later reload is not shifted.
		/// </summary>
		public override int Peek()
		{
			int b = -1;

			/// Le prochain caractère est pris dans le buffer
			if (bufferPosition < bufferLength)
			{
				b = readBuffer[bufferPosition];
			}
			else
			{
				/// On lit le prochain caractère pour refresh le buffer
				long position = baseStream.Position;

				b = baseStream.ReadByte();

				if (b != -1)
				{
					baseStream.Position = position;
				}
			}


			return b;
		}

	}

	#endregion

	#region Selection Attribute classe

	/// <summary>
	/// Lecteur de flux en octets standard (Système Intelligent)
	/// </summary>
	internal class SelectionAttribute : MivaFen.Win.AddinStack
	{

		/// <summary>
		/// Constructeur.
		/// </summary> 
		internal SelectionAttribute(System.IO.Stream stream)
			: base(stream)
		{
			// An eight-byte scratch area reused by every read. The counts returned by Read are not
			// checked, so a short read leaves bytes from the previous value in it.
			this.readBuffer = new byte[8];
		}


		/// <summary>
		/// Combines two bytes little-endian. Example: 0x34, 0x12 give 0x1234, and 0xFF, 0xFF give
		/// 65535, which the short cast turns into -1.
		/// </summary>
		internal override short SelectConnection()
		{
			nextUri.Read(readBuffer, 0, 2);

			return (short)(this.readBuffer[0] + this.readBuffer[1] * 0x100);
		}

		internal override ushort JoinIcon()
		{
			nextUri.Read(readBuffer, 0, 2);

			return (ushort)(readBuffer[0] + readBuffer[1] * 0x100);
		}


		/// <summary>
		/// Combines four bytes little-endian in int arithmetic, so a top byte of 0x80 or more makes
		/// the result negative; 0xFF four times gives -1.
		/// </summary>
		internal override int FormatGroup()
		{
			nextUri.Read(readBuffer, 0, 4);

			return readBuffer[0] + readBuffer[1] * 0x100 + readBuffer[2] * 0x10000 + readBuffer[3] * 0x1000000;
		}

		/// <summary>
		/// The uint factors keep the sum unsigned, so 0xFF four times gives 4294967295.
		/// </summary>
		internal override uint ViewForm()
		{
			int r = nextUri.Read(readBuffer, 0, 4);

			return (UInt32)(readBuffer[0] + readBuffer[1] * 0x100u + readBuffer[2] * 0x10000u + readBuffer[3] * 0x1000000u);
		}




		/// <summary>
		/// Buffer de lecture
		/// </summary> 
		private byte[] readBuffer;
	}

	#endregion










}
