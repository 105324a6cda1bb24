/*
 * Decodes stream data through a chain of named filters. ListFilters turns a stream's filter and
 * parameter entries into two index-aligned lists, where the parameter at index i belongs to the
 * filter at index i. DecodeStream runs those filters in order, each decoder reading the previous
 * one's output. DecodeImage does the same, except the last filter writes straight into a row
 * buffer. Each local decoder comes in two forms, one returning a new stream and one writing into a
 * given stream, and each rewinds its output to position 0 so the next stage reads from the start.
 * Flate parameters become a separate Prediction step handled by ApplyPredictor, and ReduceDialog
 * rebuilds a seven-pass interlaced image into a scratch stream.
 */
using System;
using System.Linq;

namespace MivaFen.Inspector
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]//Hide this from intellisense
	public class StubService
	{
		/// <summary>
		/// Lists the stream's filters and their decode parameters side by side: a single name or
		/// dictionary becomes a one-item list, and every filter gets a parameter entry (the null
		/// object when it has none). A DCT filter is given the stream itself, a fax filter the
		/// stream's height, and a Flate filter with parameters is split into Flate and a following
		/// "Prediction" step that undoes the row predictor after inflating.
		/// </summary>
		internal static void ListFilters(WindowType stream, SolutionList filters, SolutionList decodeParms)
		{
			// The entry under SelectionLoader.queryHandle may be a list or a single DriveLoader.
			// Both are appended to filters, and any other value adds nothing, so the result is an
			// empty list. The lists passed in are appended to, not replaced.
			SolutionList filterList = stream[SelectionLoader.queryHandle] as SolutionList;
			if (filterList != null)
			{
				filters.ExitImage(filterList);
			}
			else if (stream[SelectionLoader.queryHandle] is DriveLoader)
			{
				filters.ExtractOutline(stream[SelectionLoader.queryHandle]);
			}

			// DecodeParms follows the same rule: a list is copied in, and a lone AddinHelper
			// becomes a one-item list.
			SolutionList parmsList = stream["DecodeParms"] as SolutionList;
			if (parmsList != null)
			{
				decodeParms.ExitImage(parmsList);
			}
			else if (stream["DecodeParms"] is AddinHelper)
			{
				decodeParms.ExtractOutline(stream["DecodeParms"]);
			}

			// Padding with WindowTree.PublishNode gives every filter a parameter slot. For
			// example, filters [A85, Fl] with one dictionary give parms [dict, PublishNode].
			// Parameters beyond the filter count are not removed.
			while (decodeParms.OpenQueue < filters.OpenQueue)
			{
				decodeParms.ExtractOutline(WindowTree.PublishNode);
			}

			// The bound is re-read on every pass, so a Prediction entry inserted at i + 1 is
			// visited next; it matches no branch here and is passed over.
			for (int i = 0; i < filters.OpenQueue; i++)
			{
				string name = FilterName(filters[i]);
				if (name == "DCTDecode" || name == "DCT")
				{
					// The DCT slot receives the stream object itself in place of its parameter
					// entry.
					decodeParms[i] = stream;
				}
				else if (name == "CCITTFaxDecode" || name == "CCF")
				{
					AddinHelper parms = decodeParms[i] as AddinHelper;
					if (parms != null)
					{
						// The stream's handlerDisposed entry is copied into the fax parameters. If
						// the slot holds no AddinHelper, nothing is copied.
						parms[SelectionLoader.handlerDisposed] = stream[SelectionLoader.handlerDisposed];
					}
				}
				else if (name == "FlateDecode" || name == "Fl")
				{
					AddinHelper parms = decodeParms[i] as AddinHelper;
					if (parms != null)
					{
						// For example, filters [Fl] with parms [{Predictor 12}] become filters
						// [Fl, Prediction] and parms [PublishNode, {Predictor 12}]. Inflating then
						// runs without parameters, and the Prediction step receives the
						// dictionary.
						decodeParms[i] = WindowTree.PublishNode;
						filters.AddAspect(i + 1, new DriveLoader("Prediction"));
						decodeParms.AddAspect(i + 1, parms);
					}
				}
			}
		}

		/// <summary>
		/// A filter name without its leading slash; anything that is not a name gives "".
		/// </summary>
		private static string FilterName(OptionsConverter filter)
		{
			// The empty string matches none of the names tested by callers, so such an entry
			// leaves the data unchanged in DecodeStream.
			DriveLoader name = filter as DriveLoader;
			return name != null ? name.AddMethod.TrimStart('/') : "";
		}

		/// <summary>
		/// Applies the filters in list order, each reading the previous one's output. The
		/// alternate Flate reader stops at the end of the compressed data. Names with no decoder
		/// here leave the data as it is; the stream comes back at position 0 when a filter ran.
		/// </summary>
		internal static TeltanexManager DecodeStream(System.IO.Stream input, SolutionList filters, SolutionList decodeParms, bool alternateMode)
		{
			// aux is replaced by each stage's output. The input is not rewound here, so decoding
			// starts from its current position.
			System.IO.Stream aux = input;

			for (int i = 0; i < filters.OpenQueue; i++)
			{
				string name = FilterName(filters[i]);
				// parms is null whenever the slot is not an AddinHelper, for example the
				// PublishNode padding.
				AddinHelper parms = decodeParms[i] as AddinHelper;

				if (name == "ASCIIHexDecode" || name == "AHx")
				{
					aux = AsciiHexDecode(aux);
				}
				else if (name == "ASCII85Decode" || name == "A85")
				{
					aux = Ascii85Decode(aux);
				}
				else if (name == "RunLengthDecode" || name == "RL")
				{
					aux = RunLengthDecode(aux);
				}
				else if (name == "FlateDecode" || name == "Fl")
				{
					// EditConfig can stop at the end of the compressed data and leave later input
					// unread, while FlateDecode consumes all of the input.
					aux = alternateMode ? EditConfig(aux) : FlateDecode(aux);
				}
				else if (name == "Prediction")
				{
					// A Prediction entry without a dictionary passes the data through unchanged.
					if (parms != null)
					{
						aux = ApplyPredictor(aux, parms);
					}
				}
				else if (name == "CCITTFaxDecode" || name == "CCF")
				{
					aux = new CcittFaxDecoder(parms).Decode(aux);
				}
				else if (name == "DCTDecode" || name == "DCT")
				{
					XmlFileConverter jpeg = new XmlFileConverter(parms);
					// The same alternateMode flag also reaches the DCT decoder through
					// AddBOMInjection.
					jpeg.AddBOMInjection = alternateMode;
					aux = jpeg.EncodingDetection(aux, false, true);
				}
				else if (name == "JPXDecode" || name == "JPX")
				{
					// A failed JPX decode leaves the data still encoded.
					try
					{
						// These are throwaway locals: sizes reported by the JPX decoder reach
						// callers only through DecodeImage.
						int width = 0;
						int height = 0;
						aux = new PluginContext().NavigateXmlFile(aux, false, ref width, ref height);
					}
					catch
					{
					}
				}
				else if (name == "LZWDecode" || name == "LZW")
				{
					// A failed LZW decode, like a failed JPX decode, keeps the previous stage's
					// data as aux.
					try
					{
						aux = new EditorStack(parms).AttachNetwork(aux);
					}
					catch
					{
					}
				}
			}

			// Output that is not already a TeltanexManager is wrapped in a DirectoryContext, so
			// callers always get one type back.
			TeltanexManager result = aux as TeltanexManager ?? new DirectoryContext(aux);
			// With an empty filter list, the input (or its wrapper) comes back at whatever
			// position it had.
			if (filters.OpenQueue > 0)
			{
				result.Position = 0;
			}

			return result;
		}

		/// <summary>
		/// Decodes image data straight into an image buffer of the given row size and height. The
		/// last filter is taken off the list and writes into the buffer; the ones before it run
		/// through DecodeStream. With no filter the raw bytes fill the rows. The first flag is
		/// not used by the filters; jpxMode ignores the alpha of JPX data, which may also report the
		/// real width and height.
		/// </summary>
		internal static CommandQueue DecodeImage(System.IO.Stream input, SolutionList filters, SolutionList decodeParms, bool isMask, bool alternateMode, bool jpxMode, int stride, ref int width, ref int height)
		{
			// "None" remains only when the filter list is empty.
			string name = "None";
			AddinHelper parms = null;
			int last = filters.OpenQueue - 1;
			if (last >= 0)
			{
				name = FilterName(filters[last]);
				parms = decodeParms[last] as AddinHelper;
				// This removes the last filter from the caller's list, so that list is one shorter
				// after the call. decodeParms keeps its last entry, which DecodeStream never
				// reaches because it loops over filters only.
				filters.TestSelection(last);
			}

			// The remaining filters run here. If the list is now empty, the input comes back
			// unrewound and is read from its current position.
			System.IO.Stream aux = DecodeStream(input, filters, decodeParms, alternateMode);
			// The buffer is sized from stride and the height passed in, before the JPX path may
			// rewrite height.
			CommandQueue image = new CommandQueue(stride, height);

			if (name == "None")
			{
				// On the raw path each row is filled by one Read call; a short read leaves the
				// rest of that row as it was.
				byte[][] rows = image.ClearResource;
				for (int i = 0; i < rows.Length; i++)
				{
					aux.Read(rows[i], 0, rows[i].Length);
				}
			}
			else if (name == "ASCIIHexDecode" || name == "AHx")
			{
				AsciiHexDecode(aux, image);
			}
			else if (name == "ASCII85Decode" || name == "A85")
			{
				Ascii85Decode(aux, image);
			}
			else if (name == "RunLengthDecode" || name == "RL")
			{
				RunLengthDecode(aux, image);
			}
			else if (name == "FlateDecode" || name == "Fl")
			{
				if (alternateMode)
				{
					// The alternate Flate reader writes into the image and, as in DecodeStream,
					// may leave input after the compressed data unread.
					EditConfig(aux, image);
				}
				else
				{
					FlateDecode(aux, image);
				}
			}
			else if (name == "Prediction")
			{
				if (parms != null)
				{
					ApplyPredictor(aux, parms, image);
				}
			}
			else if (name == "CCITTFaxDecode" || name == "CCF")
			{
				// The fax decoder produces a stream, which WriteTo then copies into the image.
				new CcittFaxDecoder(parms).Decode(aux).WriteTo(image);
			}
			else if (name == "DCTDecode" || name == "DCT")
			{
				XmlFileConverter jpeg = new XmlFileConverter(parms);
				jpeg.AddBOMInjection = alternateMode;
				jpeg.EncodingDetection(aux, image, false, true);
			}
			else if (name == "JPXDecode" || name == "JPX")
			{
				try
				{
					// jpxMode is passed through, and width and height may be rewritten. An
					// exception is swallowed, leaving whatever rows were already filled.
					new PluginContext().NavigateXmlFile(aux, image, jpxMode, ref width, ref height);
				}
				catch
				{
				}
			}
			else if (name == "LZWDecode" || name == "LZW")
			{
				try
				{
					EditorStack lzw = new EditorStack(parms);
					// EditSymbol is called on the decoder before AttachNetwork, and that order is
					// kept here.
					lzw.EditSymbol();
					lzw.AttachNetwork(aux, image);
				}
				catch
				{
				}
			}

			// The image is rewound on every path, so the caller reads from the first row.
			image.Position = 0;
			return image;
		}

		internal static DirectoryContext RunLengthDecode(System.IO.Stream inputStream)
		{
			DirectoryContext outputStream = new DirectoryContext();
			RunLengthDecode(inputStream, outputStream);
			return outputStream;
		}

		/// <summary>
		/// A command byte n below 0x80 copies the next n + 1 bytes literally. A byte from 0x81 to
		/// 0xFE repeats the following byte 257 - n times, so 0xFE then 0x41 gives three 0x41 bytes.
		/// A byte of 0x80 or 0xFF, or the end of input, stops decoding.
		/// </summary>
		internal static void RunLengthDecode(System.IO.Stream inputStream, TeltanexManager outputStream)
		{
			byte[] buffer = new byte[4096];

			int commandByte = 0;
			int count = 0;
			long length = 0;
			bool canWrite = false;

			{
				// When the output is a CommandQueue, its Length caps literal runs. Any other
				// output gives length 0, which means no cap.
				var seekable = outputStream as CommandQueue;

				if (seekable != null)
				{
					length = seekable.Length;
				}
			}

			bool finished = false;

			while (!finished)
			{
				commandByte = inputStream.ReadByte();

				switch (commandByte)
				{
					case -1://no more input
					case 0x80://end of stream
					case 0xFF://end of stream also
					{
						finished = true;
						break;
					}

					default:
					{
						if (commandByte < 0x80)
						{
							// Example: length 10, position 8 and command 4 ask for five bytes, but
							// only two fit. commandByte becomes 1, two bytes are copied, and
							// canWrite then ends decoding.
							if (length != 0 && commandByte + 1 > length - outputStream.Position)
							{
								commandByte = (int)(length - outputStream.Position - 1);
								canWrite = true;
							}

							count = inputStream.Read(buffer, 0, commandByte + 1);
							outputStream.Write(buffer, 0, count);

							// A short read means the input ended mid-run, and either condition
							// stops the loop after writing what was read.
							if (count != commandByte + 1 || canWrite == true)
							{
								finished = true;
							}
						}
						else
						{
							count = inputStream.ReadByte();

							// A negative value means there is no byte to repeat, so decoding
							// stops.
							if (count >= 0x00)
							{
								for (int i = 0; i < 0x101 - commandByte; i += 0x01)
								{
									outputStream.WriteByte(unchecked((byte)count));
								}
							}
							else
							{
								finished = true;
							}
						}

						break;
					}
				}
			}

			outputStream.Position = 0;
		}
		internal static DirectoryContext AsciiHexDecode(System.IO.Stream inputStream)
		{
			DirectoryContext outputStream = new DirectoryContext();
			AsciiHexDecode(inputStream, outputStream);
			return outputStream;
		}

		/// <summary>
		/// Bytes that ConfigToken.NavigateXmlFile accepts give nibbles through SaveLine, and each
		/// pair forms one output byte, high nibble first. Bytes that VectorAttribute.RebuildAddin
		/// accepts are skipped, '&gt;' ends the data, and any other byte stops decoding.
		/// </summary>
		internal static void AsciiHexDecode(System.IO.Stream inputStream, TeltanexManager outputStream)
		{
			int lastNibble = 0;
			int nibble = 0;
			bool isHigh = false;
			bool finished = false;

			while (!finished)
			{

				int i = inputStream.ReadByte();

				if (i < 0x00)
				{
					finished = true;
				}
				else if (ConfigToken.NavigateXmlFile(i) == true)
				{
					// isHigh is true while a high nibble waits for its partner.
					if (isHigh == false)
					{
						nibble = ConfigToken.SaveLine(i);
						isHigh = true;
					}
					else
					{
						lastNibble = ConfigToken.SaveLine(i);
						// With nibbles 4 and 1 this gives (4 << 4) | 1 = 0x41.
						nibble = (nibble << 0x04) | lastNibble;

						outputStream.WriteByte(unchecked((byte)nibble));
						isHigh = false;
					}
				}
				else if (i == 0x3E)//">"
				{
					if (isHigh == true)
					{
						// A lone final nibble gets a zero low half, so nibble 0xA becomes 0xA0.
						nibble = nibble << 0x04;
						outputStream.WriteByte(unchecked((byte)nibble));
					}

					finished = true;
				}
				else if (VectorAttribute.RebuildAddin(i) == true)
				{
					//Do nothing.
				}
				else
				{
					// An unexpected byte stops decoding without writing a waiting nibble, unlike
					// the '>' case.
					finished = true;
				}
			}

			outputStream.Position = 0;
		}
		internal static DirectoryContext Ascii85Decode(System.IO.Stream inputStream)
		{
			DirectoryContext outputStream = new DirectoryContext();
			Ascii85Decode(inputStream, outputStream);
			return outputStream;
		}

		/// <summary>
		/// Bytes 0x21 to 0x75 are base-85 digits worth i - 33. Five digits form one group, which is
		/// written as four big-endian bytes.
		/// </summary>
		internal static void Ascii85Decode(System.IO.Stream inputStream, TeltanexManager outputStream)
		{
			int state = 0x00;
			int aggregate = 0;
			bool finished = false;

			while (!finished)
			{
				int i = inputStream.ReadByte();

				if (i < 0x00)
				{
					finished = true;
				}
				else if (i >= 0x21 && i <= 0x75)
				{
					if (state == 0x04)
					{
						// Example: five digits of value 1 give 1 + 85 + 7225 + 614125 + 52200625 =
						// 52822061, which is written as bytes 03 26 00 2D.
						aggregate = aggregate * 85 + (i - 33);
						outputStream.WriteByte(unchecked((byte)((aggregate >> 24) & 0xFF)));
						outputStream.WriteByte(unchecked((byte)((aggregate >> 16) & 0xFF)));
						outputStream.WriteByte(unchecked((byte)((aggregate >> 8) & 0xFF)));
						outputStream.WriteByte(unchecked((byte)(aggregate & 0xFF)));

						aggregate = 0x00;
						state = 0x00;
					}
					else
					{
						aggregate = aggregate * 85 + (i - 33);
						state = state + 0x01;
					}
				}
				else if ((i == 0x7A) && (state == 0x00))
				{
					outputStream.WriteByte(unchecked((byte)0));
					outputStream.WriteByte(unchecked((byte)0));
					outputStream.WriteByte(unchecked((byte)0));
					outputStream.WriteByte(unchecked((byte)0));
				}
				else if (i == 0x7E)
				{
					// The byte after '~' is read and discarded.
					i = inputStream.ReadByte();

					// A partial group of k digits yields k - 1 bytes. The sum is scaled up as if
					// the missing digits were present, a fixed constant is added, and only the
					// leading bytes are written. A single leftover digit writes nothing.
					switch (state)
					{
						case 0x00:
						{
							break;
						}
						case 0x01:
						{
							break;
						}
						case 0x02:
						{
							aggregate = aggregate * 85 * 85 * 85 + 0x95EEC;
							outputStream.WriteByte(unchecked((byte)((aggregate >> 24) & 0xFF)));

							break;
						}
						case 0x03:
						{
							aggregate = aggregate * 85 * 85 + 0x1C38;
							outputStream.WriteByte(unchecked((byte)((aggregate >> 24) & 0xFF)));
							outputStream.WriteByte(unchecked((byte)((aggregate >> 16) & 0xFF)));

							break;
						}
						case 0x04:
						{
							aggregate = aggregate * 85 + 0x54;
							outputStream.WriteByte(unchecked((byte)((aggregate >> 24) & 0xFF)));
							outputStream.WriteByte(unchecked((byte)((aggregate >> 16) & 0xFF)));
							outputStream.WriteByte(unchecked((byte)((aggregate >> 8) & 0xFF)));
							break;
						}

					}

					// '~' always ends decoding, whatever follows it.
					finished = true;
				}
				else if (VectorAttribute.RebuildAddin(i) == true)
				{
					//Do nothing.
				}
				else
				{
					finished = true;
				}
			}

			outputStream.Position = 0;
		}
		/// <summary>
		/// Feeds the input in 4096-byte chunks into a ZlibBaseStream that writes into outputStream
		/// in the given mode. Any exception ends the work quietly and keeps what was already
		/// written. The result is the number of bytes added, taken from the output position before
		/// and after, and the output is then rewound to 0.
		/// </summary>
		private static long Inflate(System.IO.Stream inputStream, System.IO.Stream outputStream, MivaFen.NetCore.CompressionMode inflater)
		{
			long startPosition = outputStream.Position;

			int bufferSize = 4096;
			byte[] inputBuffer = new byte[bufferSize];

			MivaFen.NetCore.ZlibBaseStream stream = new MivaFen.NetCore.ZlibBaseStream(outputStream, inflater, MivaFen.NetCore.CompressionLevel.Default);
			int read;
			
			try
			{
				read = inputStream.Read(inputBuffer, 0, bufferSize);

				while (read > 0)
				{
					int result = stream.Write(inputBuffer, 0, read);

					read = inputStream.Read(inputBuffer, 0, bufferSize);
				}

				// Finish and End run only after all input has been read; an exception skips them.
				stream.Finish();
				stream.End();
			}
			catch
			{
			}

			// The byte count relies on the output position advancing with each write.
			long totalLength = outputStream.Position;
			outputStream.Position = 0;

			return totalLength - startPosition;
		}
		internal static DirectoryContext EditConfig(System.IO.Stream inputStream)
		{
			DirectoryContext outputStream = new DirectoryContext();
			EditConfig(inputStream, outputStream);
			return outputStream;
		}

		/// <summary>
		/// Uses the same decompressing stream as Inflate but stops at the first Write that returns
		/// a positive value. The input is then moved back by that count, leaving those bytes for
		/// whoever reads the input next, so the input must be seekable. Exceptions here are not
		/// caught and reach the caller.
		/// </summary>
		private static void EditConfig(System.IO.Stream inputStream, TeltanexManager outputStream)
		{
			int bufferSize = 4096;
			int result = 0;

			byte[] inputBuffer = new byte[bufferSize];

			MivaFen.NetCore.ZlibBaseStream stream = new MivaFen.NetCore.ZlibBaseStream(outputStream, MivaFen.NetCore.CompressionMode.Decompress, MivaFen.NetCore.CompressionLevel.Default);

			int read = inputStream.Read(inputBuffer, 0, bufferSize);

			while (read > 0)
			{
				result = stream.Write(inputBuffer, 0, read);

				if (result > 0)
				{
					//Reset stream position.
					inputStream.Position = inputStream.Position - result;
					break;
				}

				read = inputStream.Read(inputBuffer, 0, bufferSize);
			}

			stream.Finish();
			stream.End();

			outputStream.Position = 0;
		}
		internal static DirectoryContext FlateDecode(System.IO.Stream inputStream)
		{
			DirectoryContext outputStream = new DirectoryContext();
			long totalLength = Inflate(inputStream, outputStream, MivaFen.NetCore.CompressionMode.Decompress);

			return outputStream;
		}
		internal static void FlateDecode(System.IO.Stream inputStream, TeltanexManager outputStream)
		{
			long totalLength = Inflate(inputStream, outputStream, MivaFen.NetCore.CompressionMode.Decompress);
		}

		internal static DirectoryContext DisposeMethod(System.IO.Stream inputStream)
		{
			// Unlike the decoders, this rewinds the input first, then runs Inflate in Compress
			// mode into a new stream.
			inputStream.Position = 0L;

			DirectoryContext outputStream = new DirectoryContext();
			Inflate(inputStream, outputStream, MivaFen.NetCore.CompressionMode.Compress);

			return outputStream;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]//Hide this from intellisense
		public static long DisposeMethod(System.IO.Stream inputStream, System.IO.Stream outputStream)
		{
			// This public form also starts from the input's beginning and returns the byte count
			// Inflate reports.
			inputStream.Position = 0L;

			long totalLength = Inflate(inputStream, outputStream, MivaFen.NetCore.CompressionMode.Compress);

			return totalLength;
		}

		internal static TeltanexManager ApplyPredictor(System.IO.Stream inputStream, AddinHelper parameters)
		{
			DirectoryContext outputStream = new DirectoryContext();
			ApplyPredictor(inputStream, parameters, outputStream);

			return outputStream;
		}

		internal static void ApplyPredictor(System.IO.Stream inputStream, AddinHelper parameters, TeltanexManager outputStream)
		{
			// Values are read through AttachConnection, with 1, 1, 8 and 1 passed as the second
			// argument for Predictor, Colors, BitsPerComponent and Columns.
			int predictor = parameters.AttachConnection("Predictor", 1);
			int colors = parameters.AttachConnection("Colors", 1);
			int bitsPerComponent = parameters.AttachConnection("BitsPerComponent", 8);
			int columns = parameters.AttachConnection("Columns", 1);

			// The layout is valid only when Colors, BitsPerComponent and Columns are all positive.
			// Otherwise both sizes below stay 0.
			bool validLayout = colors > 0 && bitsPerComponent > 0 && columns > 0;
			long bitsPerSample = validLayout ? (long)colors * bitsPerComponent : 0L;

			// This guard keeps (bitsPerSample * columns + 7) / 8 within int range. For example,
			// with 100 columns bitsPerSample may be at most (int.MaxValue * 8 - 7) / 100.
			validLayout = validLayout && bitsPerSample <= (int.MaxValue * 8L - 7L) / columns;

			// bytesPerPixel holds the byte length of one row, and pixelsPerRow holds the bytes per
			// pixel rounded up. Colors 3, 8 bits and 100 columns give 300 and 3; 1 color, 1 bit
			// and 10 columns give (10 + 7) / 8 = 2 and 1.
			int bytesPerPixel = validLayout ? (int)((bitsPerSample * columns + 7L) / 8L) : 0;
			int pixelsPerRow = validLayout ? (int)((bitsPerSample + 7L) / 8L) : 0;

			switch (predictor)
			{
				// Predictor 0 copies the whole input through DirectoryContext.WriteTo, so the
				// input must be a DirectoryContext.
				case 0:
				{
					(inputStream as DirectoryContext).WriteTo(outputStream);

					break;
				}
				case 1:
				{
					// Predictor 1 copies the input unchanged in 4000-byte chunks until Read
					// returns 0.
					byte[] buffer = new byte[4000];

					while (true)
					{
						int read = inputStream.Read(buffer, 0, buffer.Length);

						if (read > 0)
						{
							outputStream.Write(buffer, 0, read);
						}
						else
						{
							break;
						}
					}

					break;
				}
				case 2:
				{
					if (!validLayout)
					{
						throw new MethodFactory("Don't support Colors " + colors.ToString() + ", BitsPerComponent " + bitsPerComponent.ToString() + ", Columns " + columns.ToString());
					}

					EditSymbol(inputStream, bytesPerPixel, columns, colors, bitsPerComponent, outputStream);
					break;
				}

				// Values 10 to 15 all take the same path, because every row carries its own
				// filter-type byte.
				case 10:
				case 11:
				case 12:
				case 13:
				case 14:
				case 15:
				{
					if (!validLayout)
					{
						throw new MethodFactory("Don't support Colors " + colors.ToString() + ", BitsPerComponent " + bitsPerComponent.ToString() + ", Columns " + columns.ToString());
					}

					AttachNetwork(inputStream, bytesPerPixel, pixelsPerRow, outputStream);
					break;
				}
			}

			// Any other predictor value writes nothing; only the output is rewound.
			outputStream.Position = 0;
		}

		/// <summary>
		/// Undoes horizontal differencing row by row: each component adds the previous decoded
		/// component of the same color in that row, modulo 2^bitsPerComponent. Example for an
		/// 8-bit, one-color row: 10, 5, 3 become 10, 15, 18, and 250 followed by 10 gives 260 mod
		/// 256 = 4.
		/// </summary>
		private static void EditSymbol(System.IO.Stream inputStream, int bytesPerPixel, int columns, int colors, int bitsPerComponent, TeltanexManager outputStream)
		{
			byte[] buffer = new byte[bytesPerPixel];
			byte[] outBuffer = new byte[bytesPerPixel];

			int count = inputStream.Read(buffer, 0, buffer.Length);

			int[] colorValue = new int[Math.Max(columns, colors)];

			for (int i = 0; i < colors; i += 1)
			{
				colorValue[i] = 0;
			}
			// Only whole rows are processed; a final short read is dropped.
			while (count >= buffer.Length)
			{
				for (int pixel = 0; pixel < columns; pixel += 1)
				{
					for (int i = 0; i < colors; i += 1)
					{
						int color = 0;
						// bit is the component index. It is used directly as the byte index for 8
						// bits and shifted right by 3 for the packed depths.
						int bit = (pixel * colors) + i;

						switch (bitsPerComponent)
						{
							case 1:
							{
								color = (buffer[bit >> 3] >> (7 - (bit & 0x7))) & 1;

								break;
							}
							case 2:
							{
								color = (buffer[bit >> 3] >> ((6 - (bit & 0x7)) << 1 & 2)) & 3;

								break;
							}
							case 4:
							{
								color = (buffer[bit >> 3] >> ((4 - (bit & 0x7)) << 2 & 4)) & 0xF;

								break;
							}
							case 8:
							{
								color = buffer[bit];
								break;
							}
						}

						int value = color + colorValue[i];
						int result = value % (1 << bitsPerComponent);

						switch (bitsPerComponent)
						{
							case 1:
							{
								outBuffer[bit >> 3] = (byte)(outBuffer[bit >> 3] | result << (7 - (bit & 0x7)));
								break;
							}
							case 2:
							{
								outBuffer[bit >> 3] = (byte)(outBuffer[bit >> 3] | result << ((6 - (bit & 0x7)) << 1 & 6));
								break;
							}
							case 4:
							{
								outBuffer[bit >> 3] = (byte)(outBuffer[bit >> 3] | result << ((4 - (bit & 0x7)) << 2 & 4));
								break;
							}
							case 8:
							{
								outBuffer[bit] = (byte)result;
								break;
							}
						}

						colorValue[i] = result;
					}
				}

				outputStream.Write(outBuffer, 0, outBuffer.Length);
				// outBuffer is cleared because the packed depths OR values into it.
				Array.Clear(outBuffer, 0, outBuffer.Length);

				// Clearing colorValue makes every row start from zero, so differences never carry
				// across rows.
				Array.Clear(colorValue, 0, colorValue.Length);
				count = inputStream.Read(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Reverses PNG-style row filters. Each row is one type byte followed by bytesPerPixel
		/// bytes (a row length here), and pixelsPerRow is the distance to the left neighbour. Type
		/// 0 copies the row, 1 adds the left byte, 2 adds the byte above, 3 adds their average, and
		/// 4 adds the JoinEmulator choice. previousRow starts zeroed, so the first row sees zeros
		/// above it.
		/// </summary>
		private static void AttachNetwork(System.IO.Stream inputStream, int bytesPerPixel, int pixelsPerRow, TeltanexManager outputStream)
		{
			byte[] inputBuffer = new byte[bytesPerPixel];
			byte[] needForOutBuffer = new byte[bytesPerPixel];
			byte[] previousRow = new byte[bytesPerPixel];

			// Capping the left distance at the row length keeps i - pixelsPerRow from going
			// negative.
			pixelsPerRow = Math.Min(pixelsPerRow, bytesPerPixel);

			// Decoding always restarts from the beginning of the input, which must be seekable;
			// its current position is ignored.
			inputStream.Position = 0;
			int mode = 0;
			bool flag = true;

			while (flag)
			{
				mode = inputStream.ReadByte();
				int count = inputStream.Read(inputBuffer, 0, bytesPerPixel);

				switch (mode)
				{
					case 0:
					{
						Buffer.BlockCopy(inputBuffer, 0, needForOutBuffer, 0, bytesPerPixel);
						Buffer.BlockCopy(needForOutBuffer, 0, previousRow, 0, bytesPerPixel);

						break;
					}
					case 1:
					{
						for (int i = 0; i < pixelsPerRow; i += 1)
						{
							needForOutBuffer[i] = inputBuffer[i];
						}

						for (int i = pixelsPerRow; i < bytesPerPixel; i += 1)
						{
							// With 3 bytes per pixel, output byte 3 adds output byte 0 of the same
							// row.
							needForOutBuffer[i] = (byte)(inputBuffer[i] + needForOutBuffer[i - pixelsPerRow]);
						}

						Array.Copy(needForOutBuffer, previousRow, bytesPerPixel);
						break;
					}
					case 2:
					{
						for (int i = 0; i < bytesPerPixel; i += 1)
						{
							needForOutBuffer[i] = (byte)(inputBuffer[i] + previousRow[i]);
						}

						Array.Copy(needForOutBuffer, previousRow, bytesPerPixel);
						break;
					}
					case 3:
					{
						for (int i = 0; i < pixelsPerRow; i += 1)
						{
							// At the left edge the left neighbour counts as zero, so only half of
							// the byte above is added.
							needForOutBuffer[i] = (byte)(inputBuffer[i] + previousRow[i] / 2);
						}

						for (int i = pixelsPerRow; i < bytesPerPixel; i += 1)
						{
							needForOutBuffer[i] = (byte)(inputBuffer[i] + (needForOutBuffer[i - pixelsPerRow] + previousRow[i]) / 2);
						}
						Array.Copy(needForOutBuffer, previousRow, bytesPerPixel);

						break;
					}
					case 4:
					{
						for (int i = 0; i < pixelsPerRow; i += 1)
						{
							needForOutBuffer[i] = (byte)(inputBuffer[i] + JoinEmulator(0, previousRow[i], 0));
						}

						for (int i = pixelsPerRow; i < bytesPerPixel; i += 1)
						{
							needForOutBuffer[i] = (byte)(inputBuffer[i] + JoinEmulator(needForOutBuffer[i - pixelsPerRow], previousRow[i], previousRow[i - pixelsPerRow]));
						}

						Array.Copy(needForOutBuffer, previousRow, bytesPerPixel);
						break;
					}
					default:
					{
						flag = false;
						break;
					}
				}

				// Type -1 (end of input) writes nothing. A known type, or an unknown one that ends
				// the loop, still writes the current buffer.
				if (mode >= 0)
				{
					outputStream.Write(needForOutBuffer, 0, bytesPerPixel);
				}

				// A partial last row is written when its type byte was read, and then decoding
				// ends.
				if (count < bytesPerPixel)
				{
					//No more input.
					flag = false;
				}
			}
		}

		/// <summary>
		/// Undoes a seven-pass Adam7 interlace. bytesPerPixel serves as the image width in pixels
		/// and columns as its height. For a 10 by 10 image the pass widths are 2, 1, 3, 2, 5, 5, 10
		/// and the pass heights 2, 2, 1, 3, 2, 5, 5. Rows are unfiltered into outputStream first
		/// and then scattered into scratchStream.
		/// </summary>
		internal static DirectoryContext ReduceDialog(System.IO.Stream inputStream, int bytesPerPixel, int columns, int bitsPerComponent, int colors, DirectoryContext scratchStream)
		{
			int[] bytesPerPixelPerRow = new int[7];
			int[] bytesPerRow = new int[7];

			bytesPerPixelPerRow[0] = (bytesPerPixel + 7) / 8;
			bytesPerRow[0] = (columns + 7) / 8;
			bytesPerPixelPerRow[1] = (bytesPerPixel + 3) / 8;
			bytesPerRow[1] = (columns + 7) / 8;
			bytesPerPixelPerRow[2] = (bytesPerPixel + 3) / 4;
			bytesPerRow[2] = (columns + 3) / 8;
			bytesPerPixelPerRow[3] = (bytesPerPixel + 1) / 4;
			bytesPerRow[3] = (columns + 3) / 4;
			bytesPerPixelPerRow[4] = (bytesPerPixel + 1) / 2;
			bytesPerRow[4] = (columns + 1) / 4;
			bytesPerPixelPerRow[5] = bytesPerPixel / 2;
			bytesPerRow[5] = (columns + 1) / 2;
			bytesPerPixelPerRow[6] = bytesPerPixel;
			bytesPerRow[6] = columns / 2;

			DirectoryContext outputStream = new DirectoryContext();
			int bufferSize = 0;

			for (int n = 0; n < bytesPerRow.Length; ++n)
			{
				switch (bitsPerComponent)
				{
					case 1:
					{
						// At 1 bit a pass row occupies (pass width + 7) / 8 bytes, and at 8 bits
						// pass width times colors. Any other depth throws.
						bufferSize = (bytesPerPixelPerRow[n] + 7) / 8;
						break;
					}
					case 8:
					{
						bufferSize = bytesPerPixelPerRow[n] * colors;
						break;
					}
					default:
					{
						throw new MethodFactory("Don't support " + bitsPerComponent.ToString());
					}
				}


				byte[] inBytes = new byte[bufferSize];
				byte[] decodedBytes = new byte[bufferSize];
				// These buffers are created anew for each pass, so every pass starts with zeros
				// above its first row.
				byte[] previousBytes = new byte[bufferSize];

				int count = 0;
				int predictor = 0;

				// Each pass reads bytesPerRow[n] rows, each being one type byte plus bufferSize
				// bytes. colors is the left-neighbour distance, and an unknown type byte repeats
				// the previous decoded row.
				while (count < bytesPerRow[n])
				{
					predictor = inputStream.ReadByte();

					int read = inputStream.Read(inBytes, 0, bufferSize);
					count = count + 1;

					switch (predictor)
					{
						case 0:
						{
							Buffer.BlockCopy(inBytes, 0, decodedBytes, 0, bufferSize);
							Buffer.BlockCopy(decodedBytes, 0, previousBytes, 0, bufferSize);

							break;
						}
						case 1:
						{
							for (int i = 0; i < colors; i += 1)
							{
								decodedBytes[i] = inBytes[i];
							}

							for (int i = colors; i < bufferSize; i += 1)
							{
								decodedBytes[i] = (byte)(inBytes[i] + decodedBytes[i - colors]);
							}

							Array.Copy(decodedBytes, previousBytes, bufferSize);

							break;
						}
						case 2:
						{
							for (int i = 0; i < bufferSize; i += 1)
							{
								decodedBytes[i] = (byte)(inBytes[i] + previousBytes[i]);
							}

							Array.Copy(decodedBytes, previousBytes, bufferSize);
							break;
						}
						case 3:
						{
							for (int i = 0; i < colors; i += 1)
							{
								decodedBytes[i] = (byte)(inBytes[i] + previousBytes[i] / 2);
							}

							for (int i = colors; i < bufferSize; i += 1)
							{
								decodedBytes[i] = (byte)(inBytes[i] + (decodedBytes[i - colors] + previousBytes[i]) / 2);
							}

							Array.Copy(decodedBytes, previousBytes, bufferSize);
							break;
						}
						case 4:
						{
							for (int i = 0; i < colors; i += 1)
							{
								decodedBytes[i] = (byte)(inBytes[i] + JoinEmulator(0, previousBytes[i], 0));
							}

							for (int i = colors; i < bufferSize; i += 1)
							{
								decodedBytes[i] = (byte)(inBytes[i] + JoinEmulator(decodedBytes[i - colors], previousBytes[i], previousBytes[i - colors]));
							}

							Array.Copy(decodedBytes, previousBytes, bufferSize);
							break;
						}
					}

					outputStream.Write(decodedBytes, 0, bufferSize);
				}
			}

			// outputStream now holds all passes back to back and is rewound so the scatter below
			// reads them in order.
			outputStream.Position = 0;

			switch (bitsPerComponent)
			{
				case 1:
				{
					bufferSize = (bytesPerPixel + 7) / 8;
					// scratchStream is given (width + 7) / 8 times height bytes, and the seven
					// helpers then place the passes in order, each reading outputStream
					// sequentially.
					scratchStream.SetLength(bufferSize * columns);

					CopyLine(scratchStream, outputStream, bytesPerRow[0], bytesPerPixelPerRow[0], bufferSize);
					ReplaceTextFile(scratchStream, outputStream, bytesPerRow[1], bytesPerPixelPerRow[1], bufferSize);
					HidePartition(scratchStream, outputStream, bytesPerRow[2], bytesPerPixelPerRow[2], bufferSize);
					DetachStore(scratchStream, outputStream, bytesPerRow[3], bytesPerPixelPerRow[3], bufferSize);
					PublishReference(scratchStream, outputStream, bytesPerRow[4], bytesPerPixelPerRow[4], bufferSize);
					ProcessMenu(scratchStream, outputStream, bytesPerRow[5], bytesPerPixelPerRow[5], bufferSize);
					SelectMenuItem(scratchStream, outputStream, bytesPerRow[6], bytesPerPixelPerRow[6], bufferSize);

					break;
				}
				case 8:
				{
					// At 8 bits the scratch length is width × height × colors, with one
					// colors-sized pixel read per position.
					scratchStream.SetLength(bytesPerPixel * columns * colors);

					byte[] buffer = new byte[colors];
					int x = 0;
					int y = 0;

					for (int n = 0; n < 7; n += 1)
					{
						for (int row = 0; row < bytesPerRow[n]; row += 1)
						{
							for (int column = 0; column < bytesPerPixelPerRow[n]; column += 1)
							{
								int read = outputStream.Read(buffer, 0, buffer.Length);

								switch (n)
								{
									case 0 /* C1 = 0 ; C2 = 0 */:
									{
										x = 8 * column;
										y = 8 * row;
										break;
									}
									case 1 /* C1 = 4 ; C2 = 0 */:
									{
										x = 8 * column + 4;
										y = 8 * row;
										break;
									}
									case 2 /* C1 = 0 ; C2 = 4 */:
									{
										x = 4 * column;
										y = 8 * row + 4;
										break;
									}
									case 3 /* C1 = 2 ; C2 = 0 */:
									{
										x = 4 * column + 2;
										y = 4 * row;
										break;
									}
									case 4 /* C1 = 0 ; C2 = 2 */:
									{
										x = 2 * column;
										y = 4 * row + 2;
										break;
									}
									case 5 /* C1 = 1 ; C2 = 0 */:
									{
										x = 2 * column + 1;
										y = 2 * row;
										break;
									}
									case 6 /*C1 = 0 ; C2 = 1 */:
									{
										x = column;
										y = 2 * row + 1;
										break;
									}
								}

								// Example: pass index 2, column 1, row 0 lands at x 4, y 4, which
								// in a 10-pixel-wide image is byte (4 × 10 + 4) × colors.
								scratchStream.Position = (y * bytesPerPixel + x) * colors;
								scratchStream.Write(buffer, 0, buffer.Length);
							}
						}
					}

					break;
				}
			}

			// The caller's scratch stream is returned; outputStream is only an intermediate.
			return scratchStream;
		}

		/// <summary>
		/// Returns whichever of a, b or c lies closest to a + b - c, preferring a, then b, on ties.
		/// pc, pd and pe are that estimate's distances from a, b and c. Example a = 10, b = 20, c =
		/// 15 gives 5, 5, 0, so c (15) is returned.
		/// </summary>
		private static int JoinEmulator(int a, int b, int c)
		{
			int p = b - c;
			int pa = a - c;
			int pb = p + pa;
			int pc = p < 0 ? -p : p;
			int pd = pa < 0 ? -pa : pa;
			int pe = pb < 0 ? -pb : pb;

			return pc <= pd && pc <= pe ? a : pd <= pe ? b : c;
		}

		/// <summary>
		/// For each of rows rows, reads columnBytes source bytes. Each source byte spreads up to
		/// eight bits, top first, into consecutive bytes starting at offset columnByte in scratch
		/// row 8 × row. Each bit is ORed in at 0x80 over the value Peek returns and written back.
		/// </summary>
		private static void CopyLine(TeltanexManager streamA, TeltanexManager streamB, int rows, int columnBytes, int rowBytes)
		{
			for (int row = 0; row < rows; row += 1)
			{
				for (int columnByte = 0; columnByte < columnBytes; columnByte += 1)
				{
					int hex = streamB.ReadByte();
					int count = Math.Min(8, columnBytes - columnByte);

					int position = columnByte;
					int positionInStreamA = 8 * row;

					while (count > 0)
					{
						int bit = hex & 0x80;
						streamA.Position = positionInStreamA * rowBytes + position;

						int oldBit = streamA.Peek();
						oldBit = oldBit | bit;
						streamA.WriteByte(unchecked((byte)oldBit));

						position = position + 1;
						hex = hex << 1;
						count = count - 1;
					}
				}
			}
		}

		/// <summary>
		/// Same walk as CopyLine over scratch rows 8 × row, but each bit is ORed in at 0x01.
		/// </summary>
		private static void ReplaceTextFile(TeltanexManager streamA, TeltanexManager streamB, int rows, int columnBytes, int rowBytes)
		{
			for (int row = 0; row < rows; row += 1)
			{
				for (int columnByte = 0; columnByte < columnBytes; columnByte += 1)
				{
					int hex = streamB.ReadByte();
					int count = Math.Min(8, columnBytes - columnByte);

					int position = columnByte;
					int positionInStreamA = 8 * row;

					while (count > 0)
					{
						int bit = (hex & 0x80) >> 7;
						streamA.Position = positionInStreamA * rowBytes + position;

						int oldBit = streamA.Peek();
						oldBit = oldBit | bit;
						streamA.WriteByte(unchecked((byte)oldBit));

						position = position + 1;
						hex = hex << 1;
						count = count - 1;
					}
				}
			}
		}

		/// <summary>
		/// Targets scratch row 4 + 8 × row and reads one source byte per two column bytes. Each
		/// written byte ORs in the source's 0xF0 bits, then, after a four-bit shift, its 0xE0 bits
		/// moved down by four. An odd leftover gets only the top nibble.
		/// </summary>
		private static void HidePartition(TeltanexManager streamA, TeltanexManager streamB, int rows, int columnBytes, int rowBytes)
		{
			for (int row = 0; row < rows; row += 1)
			{
				int column = 0;
				int positionInStreamA = 4 + 8 * row;

				for (int columnByte = 0; columnByte < columnBytes; columnByte += 2)
				{
					int hex = streamB.ReadByte();
					int count = Math.Min(8, columnBytes - columnByte);
					int count1 = count / 2;

					for (int n = 0; n < count1; n += 1)
					{
						streamA.Position = positionInStreamA * rowBytes + column;

						int oldBit = streamA.Peek();
						int bit = hex & 0xF0;
						oldBit = oldBit | bit;

						hex = hex << 4;
						bit = (hex & 0xE0) >> 4;
						oldBit = oldBit | bit;
						hex = hex << 3;

						streamA.WriteByte(unchecked((byte)oldBit));

						column += 1;
					}

					count -= count1 * 2;

					if (count > 0)
					{
						// Write the last column if the width of rowBytes is not divided by 2
						int bit = (hex & 0xF0);
						streamA.Position = positionInStreamA * rowBytes + column;

						int oldBit = streamA.Peek();
						oldBit = oldBit | bit;

						streamA.WriteByte(unchecked((byte)oldBit));
					}
				}
			}
		}

		/// <summary>
		/// Targets scratch row 2 × row. Each written byte ORs in two 2-bit fields taken from the
		/// top of the source byte and moved to the low bits, and an odd leftover adds one more
		/// field.
		/// </summary>
		private static void DetachStore(TeltanexManager streamA, TeltanexManager streamB, int rows, int columnBytes, int rowBytes)
		{
			for (int row = 0; row < rows; row += 1)
			{
				int column = 0;
				int positionInStreamA = 2 * row;

				for (int columnByte = 0; columnByte < columnBytes; columnByte += 2)
				{
					int hex = streamB.ReadByte();
					int count = Math.Min(8, columnBytes - columnByte);
					int count1 = count / 2;

					for (int n = 0; n < count1; n += 1)
					{
						streamA.Position = positionInStreamA * rowBytes + column;

						int oldBit = streamA.Peek();
						int bit = (hex & 0xC0) >> 6;
						oldBit = oldBit | bit;

						hex = hex << 2;
						bit = (hex & 0xC0) >> 6;
						oldBit = oldBit | bit;
						hex = hex << 4;

						streamA.WriteByte(unchecked((byte)oldBit));

						column += 1;
					}

					count -= count1 * 2;

					if (count > 0)
					{
						// Write the last column if the width of rowBytes is not divided by 2
						int bit = (hex & 0xC0) >> (6);
						streamA.Position = positionInStreamA * rowBytes + column;

						int oldBit = streamA.Peek();
						oldBit = oldBit | bit;

						streamA.WriteByte(unchecked((byte)oldBit));
					}
				}
			}
		}

		/// <summary>
		/// Targets scratch row 1 + 2 × row. Every four column bytes fill one output byte with four
		/// 2-bit fields. Leftover fields are shifted by 6, 4, 2 and 0 into one more byte, which is
		/// written back even when no fields remain.
		/// </summary>
		private static void PublishReference(TeltanexManager streamA, TeltanexManager streamB, int rows, int columnBytes, int rowBytes)
		{
			int[] shift = new int[] { 6, 4, 2, 0 };

			for (int row = 0; row < rows; row += 1)
			{
				int column = 0;
				int positionInStreamA = 1 + 2 * row;
				int shiftInd = 0;

				for (int columnByte = 0; columnByte < columnBytes; columnByte += 2)
				{
					int hex = streamB.ReadByte();
					int count = Math.Min(8, columnBytes - columnByte);
					int count1 = count / 4;

					for (int n = 0; n < count1; n += 1)
					{
						streamA.Position = positionInStreamA * rowBytes + column;

						int oldBit = streamA.Peek();
						int bit = hex & 0xC0;
						oldBit = oldBit | bit;

						hex = hex << 2;
						bit = (hex & 0xC0) >> 6;
						oldBit = oldBit | bit;
						hex = hex << 2;

						bit = (hex & 0xC0) >> 6;
						oldBit = oldBit | bit;
						hex = hex << 2;

						bit = (hex & 0xC0) >> 6;
						oldBit = oldBit | bit;
						hex = hex << 2;

						streamA.WriteByte(unchecked((byte)oldBit));
						column += 1;
					}

					count -= count1 * 4;

					streamA.Position = positionInStreamA * rowBytes + column;

					int oldBit1 = streamA.Peek();
					shiftInd = 0;

					while (count > 0)
					{
						int bit = (hex & 0xC0) >> shift[shiftInd];
						oldBit1 = oldBit1 | bit;
						hex = hex << 2;
						shiftInd += 1;
						count -= 1;
					}

					streamA.WriteByte(unchecked((byte)oldBit1));
				}
			}
		}

		/// <summary>
		/// Targets scratch row row and reads one source byte per eight column bytes. count1 is 1
		/// only when eight remain, and leftovers use the shift table with a 0xC0 mask into one more
		/// byte.
		/// </summary>
		private static void ProcessMenu(TeltanexManager streamA, TeltanexManager streamB, int rows, int columnBytes, int rowBytes)
		{
			int[] shift = new int[] { 7, 6, 5, 4, 3, 2, 1, 0 };

			for (int row = 0; row < rows; row += 1)
			{
				int column = 0;
				int positionInStreamA = 1 * row;
				int shiftInd = 0;

				for (int columnByte = 0; columnByte < columnBytes; columnByte += 8)
				{
					int hex = streamB.ReadByte();
					int count = Math.Min(8, columnBytes - columnByte);
					int count1 = count / 8;

					for (int n = 0; n < count1; n += 1)
					{
						streamA.Position = positionInStreamA * rowBytes + column;

						int oldBit = streamA.Peek();
						int bit = (hex & 0x80) >> 7;
						oldBit = oldBit | bit;

						hex = hex << 1;
						bit = (hex & 0x80) >> 7;
						oldBit = oldBit | bit;
						hex = hex << 1;

						bit = (hex & 0x80) >> 7;
						oldBit = oldBit | bit;
						hex = hex << 1;

						bit = (hex & 0x80) >> 7;
						oldBit = oldBit | bit;
						hex = hex << 1;

						streamA.WriteByte(unchecked((byte)oldBit));
						column += 1;
					}

					count -= count1 * 8;
					streamA.Position = positionInStreamA * rowBytes + column;

					int oldBit1 = streamA.Peek();
					shiftInd = 0;

					while (count > 0)
					{
						int bit = (hex & 0xC0) >> shift[shiftInd];
						oldBit1 = oldBit1 | bit;
						hex = hex << 2;
						shiftInd += 1;
						count -= 1;
					}

					streamA.WriteByte(unchecked((byte)oldBit1));
				}
			}
		}

		/// <summary>
		/// Copies whole rows: each of rows source rows of rowBytes bytes overwrites scratch row 2 ×
		/// row + 1 rather than being ORed in; columnBytes is not used.
		/// </summary>
		private static void SelectMenuItem(TeltanexManager streamA, TeltanexManager streamB, int rows, int columnBytes, int rowBytes)
		{
			byte[] buffer = new byte[rowBytes];

			for (int row = 0; row < rows; row += 1)
			{
				int positionInStreamA = 2 * row + 1;
				int count = streamB.Read(buffer, 0, rowBytes);

				streamA.Position = positionInStreamA * rowBytes;
				streamA.Write(buffer, 0, rowBytes);
			}
		}

	}
}
