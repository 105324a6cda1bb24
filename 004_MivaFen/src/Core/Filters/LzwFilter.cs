/*
 * Decodes and encodes LZW-compressed stream data. Construction resets a shared FunctionContext,
 * which holds the string table, the width-growth offset read from the decode parameters and an end
 * flag, and picks a bit reader. AttachDatabase(Stream) calls BeginDecode, which copies the
 * context's start width, codes and next free code into working fields. It then calls Decode, which
 * reads variable-width codes, grows the table and writes each code's bytes. Encode hands the input
 * in 1 MB chunks to a ToolboxTable that writes through a SelectionSerializer.
 */
using System.IO;
using System.ComponentModel;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;
namespace MivaFen.Core.Filters
{
	/// <summary>
	/// Implements LZW filter.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class LzwFilter
	{
		/// <summary>
		/// Shared table, output buffer and end flag. Once the end flag is set, Decode does nothing
		/// until SplitTextFile() or RemoveStream clears it.
		/// </summary>
		private FunctionContext context;
		private BitStreamReader bitReader;
		/// <summary>
		/// Width in bits that codes start at and return to after a clear code; 9 unless changed
		/// through NavigateRegistry.
		/// </summary>
		private int initialCodeLength;
		private int codeLength;
		private int code;
		private int previousCode;
		/// <summary>
		/// Next free table slot; compared with the width limit to decide when codes grow by one
		/// bit.
		/// </summary>
		private int nextCode;
		private int stringLength;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public LzwFilter(PdfCosDictionary decodeParms)
			: this(decodeParms, false)
		{
		}

		internal LzwFilter
		(
			PdfCosDictionary decodeParms,
			bool useAlternateReader
		)
		{
			this.initialCodeLength = 9;

			this.RemoveStream(decodeParms, useAlternateReader);
		}

		internal int NavigateRegistry
		{
			get
			{
				return this.initialCodeLength;
			}
			set
			{
				// Also written to the context so the next BeginDecode starts from the new width.
				this.initialCodeLength = value;
				this.context.ExtractMethod = this.initialCodeLength;
			}
		}

		internal void RemoveStream
		(
			PdfCosDictionary decodeParms,
			bool useAlternateReader
		)
		{
			if (this.context == null)
			{
				this.context = new FunctionContext();
			}

			this.context.SplitTextFile = false;
			// Offset used in Decode's width-growth test: 1 when no parameters are given, otherwise
			// the dictionary's value for a resolved key, with 1 as the default.
			this.context.AttachDatabase = decodeParms == null ? 1 : decodeParms.PublishPartition(FunctionResolver.OpenNode(0x6E8E9), 1);

			// Each entry stores last byte, first byte, string length and prefix code; codes 0 to
			// 255 are one-byte strings with no prefix (-1).
			for (int i = 0; i < 256; i++)
			{
				this.context.SearchView[i].EnableMenu = (byte)i;
				this.context.SearchView[i].RebuildToolbar = (byte)i;
				this.context.SearchView[i].ExtractDisk = 1;
				this.context.SearchView[i].QuoteSolution = -1;
			}

			for (int j = 256; j < this.context.SearchView.Length; j++)
			{
				this.context.SearchView[j].EnableMenu = 0;
				this.context.SearchView[j].RebuildToolbar = 0;
				this.context.SearchView[j].ExtractDisk = 0;
				this.context.SearchView[j].QuoteSolution = -1;
			}

			this.context.ExtractMethod = this.initialCodeLength;
			this.context.OpenTreeNode = -1;
			// 258 skips the clear (256) and end (257) codes.
			this.context.SortContext = 258;
			this.context.OpenReference = -1;

			if (useAlternateReader)
			{
				// FileType is stored in a BitStreamReader field, so it derives from
				// BitStreamReader.
				this.bitReader = new FileType();
			}
			else
			{
				this.bitReader = new BitStreamReader();
			}
		}

		internal void SplitTextFile()
		{
			this.context.SplitTextFile = false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginDecode()
		{
			this.codeLength = this.context.ExtractMethod;
			this.code = this.context.OpenTreeNode;
			this.previousCode = this.context.OpenReference;
			this.nextCode = this.context.SortContext;
			this.stringLength = 0;
		}

		internal PdfBlockStream AttachDatabase(Stream filterStream)
		{
			this.BeginDecode();

			PdfBlockStream decodedStream = new PdfBlockStream();

			this.Decode(filterStream, decodedStream);

			// Rewound so the caller reads the decoded bytes from the start.
			decodedStream.Position = 0;

			return decodedStream;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Decode(Stream stream, Stream decodedStream)
		{
			this.bitReader.OrderMenuItem(stream);

			while (!context.SplitTextFile)
			{
				this.code = bitReader.ReadBits(this.codeLength);
				if (this.code == -1)
				{
					break;
				}

				// Stops as soon as the source stream is fully consumed and the reader reports no
				// more data.
				if (stream.Length == stream.Position && bitReader.NoMoreData)
				{
					context.SplitTextFile = true;
					return;
				}

				if (this.code == 257/*eod*/)
				{
					context.SplitTextFile = true;
					return;
				}

				if (this.code == 256/*clear*/)
				{
					this.codeLength = this.initialCodeLength;
					this.nextCode = 258;
					this.previousCode = -1;
					continue;
				}

				// A code may name at most the slot about to be filled, and only when a previous
				// string exists to build it from; anything else ends decoding.
				if (this.code > this.nextCode || (this.code == this.nextCode && this.previousCode == -1))
				{
					break;
				}

				if (this.previousCode == -1)
				{
					this.previousCode = this.code;
				}
				else
				{
					if (this.nextCode >= context.SearchView.Length)
					{
						break;
					}
					else
					{
						// New entry is the previous string plus one byte: same first byte, length
						// one more. E.g. previous 65 then code 66 gives entry 258 with prefix 65,
						// first byte 65, length 2 and last byte 66.
						context.SearchView[this.nextCode].QuoteSolution = this.previousCode;
						context.SearchView[this.nextCode].RebuildToolbar = context.SearchView[this.previousCode].RebuildToolbar;
						context.SearchView[this.nextCode].ExtractDisk = (ushort)(context.SearchView[this.previousCode].ExtractDisk + 1);

						if (this.code < this.nextCode)
						{
							context.SearchView[this.nextCode].EnableMenu = context.SearchView[this.code].RebuildToolbar;
						}
						else if (this.code == this.nextCode)
						{
							// Code not yet in the table: its string is the previous string plus
							// that string's own first byte, which was just copied into this entry.
							context.SearchView[this.nextCode].EnableMenu = context.SearchView[this.nextCode].RebuildToolbar;
						}

						this.nextCode++;

						// Width grows once nextCode passes (1 << width) - offset - 1. With width 9
						// and offset 1 the limit is 510, so width becomes 10 when nextCode reaches
						// 511; with offset 0 this happens at 512. Width is capped at 12.
						if (this.nextCode > (1 << this.codeLength) - context.AttachDatabase - 1)
						{
							this.codeLength++;

							if (this.codeLength > 12)
							{
								this.codeLength = 12;
							}
						}
						this.previousCode = this.code;
					}
				}

				if (this.code > 255)
				{ //decode string from table
					// Walks the prefix chain from the last byte back, filling the buffer from
					// index length-1 down to 0.
					this.stringLength = context.SearchView[this.code].ExtractDisk;
					context.SplitTeltanex = 0;
					context.PrintCommand = this.stringLength;

					for (int i = context.PrintCommand; i-- > 0; )
					{
						context.AttachAspect[i] = context.SearchView[this.code].EnableMenu;

						this.code = context.SearchView[this.code].QuoteSolution;

						if (this.code < 0)
						{
							break;
						}
					}
				}
				else
				{
					context.AttachAspect[0] = (byte)this.code;
					context.SplitTeltanex = 0;
					context.PrintCommand = 1;
				}

				// Copies the assembled string to the output.
				while (context.SplitTeltanex < context.PrintCommand)
				{
					decodedStream.WriteByte(context.AttachAspect[context.SplitTeltanex++]);
				}
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Encode(Stream input, Stream output)
		{
			byte[] data = new byte[0x100000]; // 1MB
			SelectionSerializer compressStream = new SelectionSerializer(output);
			ToolboxTable lzw = new ToolboxTable(compressStream, "");
			bool reset;
			bool eof;

			// Calls run in this order: SortProject, UpdateMethod, ReduceAction for each chunk
			// read, then OrderTeltanex after the input ends.
			lzw.SortProject();

			reset = lzw.UpdateMethod();

			int length = input.Read(data, 0, data.Length);

			while (length > 0)
			{
				eof = lzw.ReduceAction(data, 0, length);

				length = input.Read(data, 0, data.Length);
			}

			lzw.OrderTeltanex();
		}
	}
}
