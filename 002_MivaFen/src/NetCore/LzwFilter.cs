/*
 * Decodes LZW code streams into a PdfStream and encodes data through LzwCodec. ViewAddin resets
 * the table in the shared LzwDecoderState and picks the bit reader. UpdateFile copies the state's
 * counters into working fields, and ConnectTemplate then reads codes, grows the table and writes
 * each code's string. The working counters are not copied back to the state, so a decode starts
 * from the state's values only when UpdateFile runs first.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Core.Filters
{
	/// <summary>
	/// The LZW filter: decodes /LZWDecode data and encodes data with LZW.
	/// </summary>
	public class LzwFilter
	{
		private LzwDecoderState state;
		private BitStreamReader reader;

		private int initialCodeLength = 9;

		private int codeLength;
		private int code;
		private int oldCode;
		private int nextCode;
		private int entryLength;

		public LzwFilter(PdfCosDictionary decodeParameters)
			: this(decodeParameters, false)
		{
		}

		internal LzwFilter(PdfCosDictionary decodeParameters, bool useAlternateReader)
		{
			this.ViewAddin(decodeParameters, useAlternateReader);
		}

		/// <summary>
		/// Setting it changes the code length used after each clear code, and through the state it
		/// also changes the value the next UpdateFile loads.
		/// </summary>
		internal int ClearConnection
		{
			get { return this.initialCodeLength; }
			set
			{
				this.initialCodeLength = value;
				this.state.CodeLength = this.initialCodeLength;
			}
		}

		internal void ViewAddin(PdfCosDictionary decodeParameters, bool useAlternateReader)
		{
			if (this.state == null)
				this.state = new LzwDecoderState();
			this.state.EndOfData = false;
			this.state.EarlyChange = decodeParameters != null ? decodeParameters.GetKeyValueAsInteger("/EarlyChange", 1) : 1;

			// Codes 0-255 stand for their own byte with no prefix; 256 and 257 are the clear and
			// end codes handled in ConnectTemplate, so new entries start at 258.
			for (int i = 0; i < 256; i++)
			{
				this.state.Table[i].LastByte = (byte)i;
				this.state.Table[i].FirstByte = (byte)i;
				this.state.Table[i].Length = 1;
				this.state.Table[i].Prefix = -1;
			}
			for (int j = 256; j < this.state.Table.Length; j++)
			{
				this.state.Table[j].LastByte = 0;
				this.state.Table[j].FirstByte = 0;
				this.state.Table[j].Length = 0;
				this.state.Table[j].Prefix = -1;
			}
			this.state.CodeLength = this.initialCodeLength;
			this.state.Code = -1;
			this.state.NextCode = 258;
			this.state.OldCode = -1;

			if (useAlternateReader == true)
				this.reader = new MultiStreamBitReader();
			else
				this.reader = new BitStreamReader();
		}

		/// <summary>
		/// Clears only the end flag, so ConnectTemplate can read further codes after an end code
		/// was seen.
		/// </summary>
		internal void InsertRegistry()
		{
			this.state.EndOfData = false;
		}

		internal void UpdateFile()
		{
			this.codeLength = this.state.CodeLength;
			this.code = this.state.Code;
			this.oldCode = this.state.OldCode;
			this.nextCode = this.state.NextCode;
			this.entryLength = 0;
		}

		internal PdfBlockStream ConnectTemplate(Stream input)
		{
			this.UpdateFile();
			PdfBlockStream output = new PdfBlockStream();
			this.ConnectTemplate(input, output);
			output.Position = 0;
			return output;
		}

		internal void ConnectTemplate(Stream input, PdfStream output)
		{
			this.reader.SetStream(input);

			while (true)
			{
				if (this.state.EndOfData == true)
					break;

				this.code = this.reader.ReadBits(this.codeLength);

				if (this.code == -1)
					break;

				// The end of the input ends decoding after this last code, which is still decoded.
				if (input.Length == input.Position && this.reader.NoMoreData == true)
				{
					this.state.EndOfData = true;
				}

				{
					// Code 257 ends decoding at once. Code 256 resets the width and the next code,
					// and older entries stay until they are overwritten.
					if (this.code == 257)
					{
						this.state.EndOfData = true;
						return;
					}
					if (this.code == 256)
					{
						this.codeLength = this.initialCodeLength;
						this.nextCode = 258;
						this.oldCode = -1;
					}
					else
					{
						if (this.oldCode == -1)
						{
							// The first code after a reset must already be in the table, or
							// decoding stops.
							if (this.code >= this.nextCode)
								break;

							this.oldCode = this.code;
							if (this.code > 255)
							{
								this.entryLength = this.state.Table[this.code].Length;
								this.state.DecodedPosition = 0;
								this.state.DecodedLength = this.entryLength;
								int index = this.state.DecodedLength;
								do
								{
									this.state.DecodedBytes[--index] = this.state.Table[this.code].LastByte;
									this.code = this.state.Table[this.code].Prefix;
									if (this.code < 0)
										break;
								}
								while (index > 0);
							}
							else
							{
								this.state.DecodedBytes[0] = (byte)this.code;
								this.state.DecodedPosition = 0;
								this.state.DecodedLength = 1;
							}
						}
						else
						{
							if (this.nextCode >= this.state.Table.Length)
								break;

							// A code may be at most one past the table. When code equals nextCode,
							// the new entry is oldCode's string plus its own first byte: for
							// example, oldCode 65 and code 258 build entry 258 with prefix 65,
							// length 2 and both bytes 65.
							if (this.code > this.nextCode)
								break;

							this.state.Table[this.nextCode].Prefix = this.oldCode;
							this.state.Table[this.nextCode].FirstByte = this.state.Table[this.oldCode].FirstByte;
							this.state.Table[this.nextCode].Length = (ushort)(this.state.Table[this.oldCode].Length + 1);

							if (this.code < this.nextCode)
								this.state.Table[this.nextCode].LastByte = this.state.Table[this.code].FirstByte;
							else if (this.code == this.nextCode)
								this.state.Table[this.nextCode].LastByte = this.state.Table[this.nextCode].FirstByte;

							this.nextCode++;
							// The width grows early by EarlyChange: at 9 bits with EarlyChange 1,
							// nextCode reaching 511 switches to 10 bits, while with 0 it waits
							// until 512. The width stops at 12.
							if (this.nextCode > (1 << this.codeLength) - this.state.EarlyChange - 1)
							{
								this.codeLength++;
								if (this.codeLength > 12)
									this.codeLength = 12;
							}

							// oldCode must be saved here because code is overwritten by the prefix
							// walk below.
							this.oldCode = this.code;

							if (this.code > 255)
							{
								this.entryLength = this.state.Table[this.code].Length;

								this.state.DecodedPosition = 0;
								this.state.DecodedLength = this.entryLength;
								// Walks the prefix chain from the last byte and fills the buffer
								// back to front, so the string comes out in order.
								int index = this.state.DecodedLength;
								do
								{
									this.state.DecodedBytes[--index] = this.state.Table[this.code].LastByte;
									this.code = this.state.Table[this.code].Prefix;
									if (this.code < 0)
										break;
								}
								while (index > 0);
							}
							else
							{
								this.state.DecodedBytes[0] = (byte)this.code;
								this.state.DecodedPosition = 0;
								this.state.DecodedLength = 1;
							}
						}
						// Bytes are written only for data codes; a clear code writes nothing.
						while (this.state.DecodedPosition < this.state.DecodedLength)
							output.WriteByte(this.state.DecodedBytes[this.state.DecodedPosition++]);
					}
				}
			}
		}

		public void Encode(Stream input, Stream output)
		{
			// Input goes to the codec in chunks of up to 1 MiB. SetupEncode and PreEncode run
			// before the first Encode, and PostEncode runs after the last.
			byte[] buffer = new byte[1048576];
			LzwCodec writer = new LzwCodec(new LzwDataBuffer(output), "");
			writer.SetupEncode();
			writer.PreEncode();

			int count = input.Read(buffer, 0, buffer.Length);
			while (count > 0)
			{
				writer.Encode(buffer, 0, count);
				count = input.Read(buffer, 0, buffer.Length);
			}

			writer.PostEncode();
		}
	}
}
