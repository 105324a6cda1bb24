/*
 * Decodes a stream through a chain of filters chosen by name. OpenClient walks the name array,
 * matches each entry against pairs of strings, and hands the current stream to the matching
 * decoder, whose output becomes the next input. Decoders here undo hexadecimal pairs, base-85
 * groups, run-length codes, a chunked decoder driven through DeploymentHelperAddinService,
 * horizontal differencing and PNG-style row filters; other filters are delegated to helper
 * classes. ExtractDrive separately reverses Adam7 interlacing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Filters.Ccitt;


namespace MivaFen.Win
{
	internal class TextFileStackAddinService
	{
		/// <summary>
		/// Passes false, so the chunked filter consumes its whole input through FormatConfig
		/// instead of stopping early through ConnectPane.
		/// </summary>
		internal static TreeNodeLoaderAddinService OpenClient(Stream uriHeader, PdfCosArray keywordsCollection, PdfCosArray versionToken)
		{
			return OpenClient(uriHeader, keywordsCollection, versionToken, false);
		}

		/// <summary>
		/// keywordsCollection lists filter names in application order, and versionToken is indexed
		/// in step with it, so entry i supplies the parameters for filter i. A name that matches no
		/// branch leaves the stream unchanged. The final conversion uses 'as', so null is returned
		/// whenever the last stream, including an unfiltered input, is not a
		/// TreeNodeLoaderAddinService.
		/// </summary>
		internal static TreeNodeLoaderAddinService OpenClient(Stream uriHeader, PdfCosArray keywordsCollection, PdfCosArray versionToken, bool dataHeader)
		{
			Stream currentCaption = uriHeader;

			if (keywordsCollection != null)
			{
				for (int i = 0; i < keywordsCollection.Length; i++)
				{
					string namesInstance = keywordsCollection[i].ToString();

					if (namesInstance == VectorSiteAddinService.EditPlugin(108632) || namesInstance == VectorSiteAddinService.EditPlugin(108663))
					{
						currentCaption = QuoteMenu(currentCaption);
					}
					else if (namesInstance == VectorSiteAddinService.EditPlugin(108672) || namesInstance == VectorSiteAddinService.EditPlugin(108701))
					{
						currentCaption = DisconnectForm(currentCaption);
					}
					else if (namesInstance == VectorSiteAddinService.EditPlugin(108710) || namesInstance == VectorSiteAddinService.EditPlugin(108743))
					{
						currentCaption = EditPlugin(currentCaption);
					}
					else if (namesInstance == VectorSiteAddinService.EditPlugin(108750) || namesInstance == VectorSiteAddinService.EditPlugin(108775))
					{
						// dataHeader selects ConnectPane, which stops at the first positive Detach
						// result and rewinds the input, over FormatConfig, which reads to end of
						// input.
						if (dataHeader)
						{
							currentCaption = ConnectPane(currentCaption);
						}
						else
						{
							currentCaption = FormatConfig(currentCaption);
						}

						// The predictor step runs after decoding, and only when the entry at the
						// same index is a dictionary.
						PdfCosDictionary versionToken1 = versionToken[i] as PdfCosDictionary;

						if (versionToken1 != null)
						{
							currentCaption = ChangeIcon(currentCaption, versionToken1);
						}
					}
					else if (namesInstance == VectorSiteAddinService.EditPlugin(108782) || namesInstance == VectorSiteAddinService.EditPlugin(108813))
					{
						// The remaining branches build a helper from the parameter entry, which
						// arrives as null when it is not a dictionary.
						TemplateStreamAddinService deflateStream = new TemplateStreamAddinService(versionToken[i] as PdfCosDictionary);

						currentCaption = deflateStream.DeleteStore(currentCaption);
					}
					else if (namesInstance == VectorSiteAddinService.EditPlugin(108822) || namesInstance == VectorSiteAddinService.EditPlugin(108847))
					{
						FunctionConverterAddinService bitmapTranslator = new FunctionConverterAddinService(versionToken[i] as PdfCosDictionary);

						currentCaption = bitmapTranslator.EditPlugin(currentCaption);
					}
					else if (namesInstance == VectorSiteAddinService.EditPlugin(108860) || namesInstance == VectorSiteAddinService.EditPlugin(108881))
					{
						MemoryScopeAddinService ccittDecoder = new MemoryScopeAddinService(versionToken[i] as PdfCosDictionary);

						currentCaption = ccittDecoder.EditPlugin(currentCaption);
					}
					else if (namesInstance == VectorSiteAddinService.EditPlugin(108890) || namesInstance == VectorSiteAddinService.EditPlugin(108911))
					{
						ProjectDictionaryAddinService dctStream = new ProjectDictionaryAddinService(versionToken[i] as PdfCosDictionary);

						currentCaption = dctStream.QuoteMenu(currentCaption);
					}
				}
			}

			if (keywordsCollection != null)
			{
				// Rewound only when at least one filter name was present, so the last decoder's
				// output is read from the start.
				if (keywordsCollection.Length > 0)
				{
					currentCaption.Position = 0;
				}
			}

			return currentCaption as TreeNodeLoaderAddinService;
		}


		/// <summary>
		/// Undoes run-length coding. A length byte L of 0–127 copies the next L+1 bytes, a byte of
		/// 129–255 repeats the following byte 257−L times, and 128 or end of input stops. For
		/// example, 2, 65, 66, 67, 254, 88 decodes to 65, 66, 67, 88, 88, 88.
		/// </summary>
		internal static TreeNodeLoaderAddinService EditPlugin(Stream uriHeader)
		{
			TreeNodeLoaderAddinService decodedData = new TreeNodeLoaderAddinService();

			byte[] compressedBytes = new byte[128];

			int length = 0;
			int bytesRead = 0;

			while (true)
			{
				length = uriHeader.ReadByte();

				if (length == 128 || length == -1)
				{
					break;
				}

				if (length < 128)
				{
					// A short literal read still writes what arrived, then ends decoding.
					bytesRead = uriHeader.Read(compressedBytes, 0, length + 1);

					decodedData.Write(compressedBytes, 0, bytesRead);

					if (bytesRead != length + 1)
					{
						break;
					}
				}
				else
				{
					bytesRead = uriHeader.ReadByte();

					// A repeat code with no byte after it ends decoding without writing.
					if (bytesRead == -1)
					{
						break;
					}

					for (int i = 0; i < (257 - length); i++)
					{
						decodedData.WriteByte((byte)bytesRead);
					}
				}
			}

			decodedData.Position = 0;

			return decodedData;
		}


		/// <summary>
		/// Pairs up digits accepted by ActivatorDictionaryAddinService.DisconnectForm, converts
		/// each through AddAddin, and packs the first as the high nibble and the second as the low
		/// nibble. Bytes for which ActivatorDictionaryAddinService.EditPlugin returns true are
		/// skipped; any other byte ends decoding.
		/// </summary>
		internal static TreeNodeLoaderAddinService QuoteMenu(Stream uriHeader)
		{
			TreeNodeLoaderAddinService decodedData = new TreeNodeLoaderAddinService();

			int firstByte = 0;
			int secondByte = 0;

			int nextByte;
			bool firstCharacter = false;

			while (true)
			{
				nextByte = uriHeader.ReadByte();

				if (nextByte < 0)
				{
					break;
				}

				if (ActivatorDictionaryAddinService.DisconnectForm(nextByte))
				{
					if (!firstCharacter)
					{
						firstByte = ActivatorDictionaryAddinService.AddAddin(nextByte);

						firstCharacter = true;
					}
					else
					{
						secondByte = ActivatorDictionaryAddinService.AddAddin(nextByte);

						// Example: values 4 then 10 give (4 << 4) | 10 = 74.
						secondByte = (firstByte << 4) | secondByte;

						decodedData.WriteByte((byte)secondByte);

						firstCharacter = false;
					}
				}
				else if (nextByte == 62)
				{
					// Byte 62 ('>') ends the data. A pending odd value is written with a zero low
					// nibble, so 7 becomes 112. A '>' with no pending value is skipped, and
					// reading continues.
					if (!firstCharacter)
					{
						continue;
					}

					secondByte = firstByte << 4;

					decodedData.WriteByte((byte)secondByte);

					break;
				}
				else if (!ActivatorDictionaryAddinService.EditPlugin(nextByte))
				{
					break;
				}
			}

			decodedData.Position = 0;

			return decodedData;
		}


		/// <summary>
		/// Decodes base-85 text. Bytes 33–117 are digits worth byte−33, and five digits form one
		/// big-endian four-byte group. A 122 between groups stands for four zero bytes, and 126
		/// ends the data after flushing any partial group. Other bytes accepted by
		/// ActivatorDictionaryAddinService.EditPlugin are skipped; anything else, or end of input,
		/// stops decoding.
		/// </summary>
		internal static TreeNodeLoaderAddinService DisconnectForm(Stream uriHeader)
		{
			TreeNodeLoaderAddinService decodedData = new TreeNodeLoaderAddinService();

			// Counts digits already folded into fiveCharsValue, 0 to 4; the fifth digit is handled
			// without incrementing it.
			int numberOfFIveChars = 0;
			int fiveCharsValue = 0;

			int nextbyte;

			while (true)
			{
				nextbyte = uriHeader.ReadByte();

				if (nextbyte < 0)
				{
					break;
				}

				if (nextbyte >= 33 && nextbyte <= 117)
				{
					if (numberOfFIveChars == 4)
					{
						// The int multiply can wrap, but only the low 32 bits are written, and
						// these equal the group's value whenever it fits in 32 bits.
						fiveCharsValue = (fiveCharsValue * 85) + (nextbyte - 33);

						decodedData.WriteByte((byte)((fiveCharsValue >> 24) & 255));
						decodedData.WriteByte((byte)((fiveCharsValue >> 16) & 255));
						decodedData.WriteByte((byte)((fiveCharsValue >> 8) & 255));
						decodedData.WriteByte((byte)(fiveCharsValue & 255));

						fiveCharsValue = 0;
						numberOfFIveChars = 0;
					}
					else
					{
						fiveCharsValue = (fiveCharsValue * 85) + (nextbyte - 33);

						numberOfFIveChars++;
					}
				}
				else if (nextbyte == 122 && numberOfFIveChars == 0)
				{
					// 122 is honoured only between groups; inside a partial group it falls through
					// to the later checks.
					decodedData.WriteByte((byte)0);
					decodedData.WriteByte((byte)0);
					decodedData.WriteByte((byte)0);
					decodedData.WriteByte((byte)0);
				}
				else if (nextbyte == 126)
				{
					// The byte after 126 is consumed without being checked.
					nextbyte = uriHeader.ReadByte(); // >

					// A partial group of n digits (2 to 4) yields n−1 bytes taken from the top of
					// the scaled value; a single leftover digit yields nothing.
					switch (numberOfFIveChars)
					{
						case 2: //1 char 
							fiveCharsValue = (fiveCharsValue * 85 * 85 * 85) + 16777215;
							decodedData.WriteByte((byte)((fiveCharsValue >> 24) & 255));

							break;
						case 3: //2 chars
							fiveCharsValue = (fiveCharsValue * 85 * 85) + 65535;
							decodedData.WriteByte((byte)((fiveCharsValue >> 24) & 255));
							decodedData.WriteByte((byte)((fiveCharsValue >> 16) & 255));

							break;
						case 4: //3 chars
							fiveCharsValue = (fiveCharsValue * 85) + 255;
							decodedData.WriteByte((byte)((fiveCharsValue >> 24) & 255));
							decodedData.WriteByte((byte)((fiveCharsValue >> 16) & 255));
							decodedData.WriteByte((byte)((fiveCharsValue >> 8) & 255));

							break;
					}

					break;
				}
				else if (!ActivatorDictionaryAddinService.EditPlugin(nextbyte))
				{
					break;
				}
			}

			decodedData.Position = 0;

			return decodedData;
		}


		/// <summary>
		/// Feeds the whole input to a DeploymentHelperAddinService in 4096-byte chunks, with output
		/// written straight into decodedData and keywordsCollection chosen by FormatConfig or
		/// EditNetwork. UnregisterCondition and then DisableToolbar run once after the last chunk,
		/// before the result is rewound.
		/// </summary>
		private static TreeNodeLoaderAddinService AddAddin(Stream uriHeader, MenuItemServiceAddinService keywordsCollection)
		{
			int bufferLength = 4096;
			byte[] buffer = new byte[bufferLength];

			TreeNodeLoaderAddinService decodedData = new TreeNodeLoaderAddinService();

			DeploymentHelperAddinService decoder = new DeploymentHelperAddinService(decodedData, keywordsCollection, ControlAttributeAddinService.variableEnabled);

			int bytesRead = uriHeader.Read(buffer, 0, bufferLength);

			while (bytesRead > 0)
			{
				decoder.Detach(buffer, 0, bytesRead);

				bytesRead = uriHeader.Read(buffer, 0, bufferLength);
			}

			decoder.UnregisterCondition();

			decoder.DisableToolbar();

			decodedData.Position = 0;

			return decodedData;
		}


		/// <summary>
		/// Same as AddAddin with the MenuItemServiceAddinService.keywordsCollection member, except
		/// that the first positive Detach result stops reading. The input is then moved back by
		/// that many bytes, leaving them unread, so it must be seekable.
		/// </summary>
		private static TreeNodeLoaderAddinService ConnectPane(Stream uriHeader)
		{
			int bufferLength = 4096;
			int wordsDecoded = 0;
			byte[] buffer = new byte[bufferLength];

			TreeNodeLoaderAddinService decodedData = new TreeNodeLoaderAddinService();

			DeploymentHelperAddinService decoder = new DeploymentHelperAddinService(decodedData, MenuItemServiceAddinService.keywordsCollection, ControlAttributeAddinService.variableEnabled);

			int bytesRead = uriHeader.Read(buffer, 0, bufferLength);

			while (bytesRead > 0)
			{
				wordsDecoded = decoder.Detach(buffer, 0, bytesRead);

				if (wordsDecoded > 0)
				{
					uriHeader.Position = uriHeader.Position - wordsDecoded;

					break;
				}

				bytesRead = uriHeader.Read(buffer, 0, bufferLength);
			}

			decoder.UnregisterCondition();

			decoder.DisableToolbar();

			decodedData.Position = 0;

			return decodedData;
		}


		internal static TreeNodeLoaderAddinService FormatConfig(Stream uriHeader)
		{
			return AddAddin(uriHeader, MenuItemServiceAddinService.keywordsCollection);
		}

		/// <summary>
		/// Rewinds the input first, so it must be seekable, then decodes it fully with the
		/// MenuItemServiceAddinService.uriHeader member.
		/// </summary>
		internal static TreeNodeLoaderAddinService EditNetwork(Stream uriHeader)
		{
			uriHeader.Position = 0;

			return AddAddin(uriHeader, MenuItemServiceAddinService.uriHeader);
		}


		/// <summary>
		/// Reads four integers with defaults predictor 0, bitsPerComponent 8, colors 1 and columns
		/// 1. Predictor 0 returns the input object itself (null unless it is a
		/// TreeNodeLoaderAddinService), 1 copies it, 2 runs Unregister, and 10–15 run ExitImage;
		/// any other value returns null.
		/// </summary>
		internal static TreeNodeLoaderAddinService ChangeIcon(Stream uriHeader, PdfCosDictionary keywordsCollection)
		{
			TreeNodeLoaderAddinService decodedBytes = null;

			int predictor = keywordsCollection.EditCommand(VectorSiteAddinService.EditPlugin(108920), 0);
			int bitsPerComponent = keywordsCollection.EditCommand(VectorSiteAddinService.EditPlugin(108941), 8);
			int colors = keywordsCollection.EditCommand(VectorSiteAddinService.EditPlugin(108976), 1);
			int columns = keywordsCollection.EditCommand(VectorSiteAddinService.EditPlugin(108570), 1);

			bool rowPredictor = predictor == 2 || (predictor >= 10 && predictor <= 15);

			// The column limit keeps bitsPerComponent × colors × columns + 7 within int.MaxValue ×
			// 8 bits, so bytesPerRow fits in an int.
			if (rowPredictor && (bitsPerComponent < 1 || bitsPerComponent > 16 || colors < 1 || columns < 1 || columns > (((long)int.MaxValue * 8) - 7) / ((long)bitsPerComponent * colors)))
			{
				throw new InvalidDataException();
			}

			// Bits round up to whole bytes. For example, 8 bits, 3 colors and 100 columns give
			// (2400 + 7) / 8 = 300 bytes per row and 3 per pixel, while 1 bit, 1 color and 10
			// columns give 2 and 1.
			int bytesPerRow = (int)((((long)bitsPerComponent * colors * columns) + 7) / 8);
			int bytesPerPixel = (int)((((long)bitsPerComponent * colors) + 7) / 8);

			if (rowPredictor && uriHeader.CanSeek && bytesPerRow > uriHeader.Length)
			{
				throw new InvalidDataException();
			}

			switch (predictor)
			{
				case 0:
					decodedBytes = uriHeader as TreeNodeLoaderAddinService;
					break;

				case 1:
					decodedBytes = new TreeNodeLoaderAddinService();

					byte[] buffer = new byte[65536];

					while (true)
					{
						int bytesRead = uriHeader.Read(buffer, 0, buffer.Length);

						if (bytesRead <= 0)
						{
							break;
						}

						decodedBytes.Write(buffer, 0, bytesRead);
					}

					break;

				case 2:
					decodedBytes = Unregister(uriHeader, bytesPerRow, columns, colors, bitsPerComponent);
					break;

				case 10:
				case 11:
				case 12:
				case 13:
				case 14:
				case 15:
					decodedBytes = ExitImage(uriHeader, bytesPerRow, bytesPerPixel);
					break;
			}

			if (decodedBytes != null)
			{
				decodedBytes.Position = 0;
			}

			return decodedBytes;
		}


		/// <summary>
		/// Undoes horizontal differencing row by row. Each component is added to the decoded
		/// component of the same color to its left, modulo 2^bitsPerComponent. currentPixels holds
		/// those running values and restarts at zero each row. Reading stops at the first read
		/// shorter than a full row.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		private static TreeNodeLoaderAddinService Unregister(Stream uriHeader, int bytesPerRow, int columns, int colors, int bitsPerComponent)
		{
			byte[] buffer = new byte[bytesPerRow];

			byte[] decodedRow = new byte[bytesPerRow];

			int bytesRead = 0;

			int[] currentPixels = new int[colors];

			int j;

			for (j = 0; j < colors; j++)
			{
				currentPixels[j] = 0;
			}

			TreeNodeLoaderAddinService decompressedData = new TreeNodeLoaderAddinService();

			while (true)
			{
				bytesRead = uriHeader.Read(buffer, 0, buffer.Length);

				if (bytesRead < buffer.Length)
				{
					break;
				}

				// Cleared because the packed cases OR bits into the row.
				Array.Clear(decodedRow, 0, decodedRow.Length);

				for (int column = 0; column < columns; column++) // columns
				{
					for (j = 0; j < colors; j++) // colors
					{
						int current = 0;
						int pixelIndex = (column * colors) + j;

						int componentInBytes;
						int sum;
						int decodedComponent;

						// Samples pack most significant first. With 2 bits, pixelIndex 5 sits in
						// byte 1 at shift (3 − 1) × 2 = 4; 16-bit samples are big-endian pairs.
						switch (bitsPerComponent)
						{
							case 1:
								current = (buffer[pixelIndex >> 3] >> (7 - (pixelIndex & 7))) & 1;
								break;
							case 2:
								current = (buffer[pixelIndex >> 2] >> ((3 - (pixelIndex & 3)) << 1)) & 3;
								break;
							case 4:
								current = (buffer[pixelIndex >> 1] >> ((1 - (pixelIndex & 1)) << 2)) & 15;
								break;
							case 8:
								current = buffer[pixelIndex];
								break;
							case 16:
								current = (buffer[pixelIndex << 1] << 8) | buffer[(pixelIndex << 1) + 1];
								break;
						}

						// Example with 8 bits and one color: raw 10, 5, 250 decode to 10, 15 and
						// (15 + 250) % 256 = 9.
						sum = current + currentPixels[j];
						decodedComponent = sum % (1 << bitsPerComponent);

						switch (bitsPerComponent)
						{
							case 1:
								decodedRow[pixelIndex >> 3] = (byte)(decodedRow[pixelIndex >> 3] | (decodedComponent << (7 - (pixelIndex & 7))));
								break;
							case 2:
								decodedRow[pixelIndex >> 2] = (byte)(decodedRow[pixelIndex >> 2] | (decodedComponent << ((3 - (pixelIndex & 3)) << 1)));
								break;
							case 4:
								decodedRow[pixelIndex >> 1] = (byte)(decodedRow[pixelIndex >> 1] | (decodedComponent << ((1 - (pixelIndex & 1)) << 2)));
								break;
							case 8:
								decodedRow[pixelIndex] = (byte)decodedComponent;
								break;
							case 16:
								decodedRow[pixelIndex << 1] = (byte)(decodedComponent >> 8);
								decodedRow[(pixelIndex << 1) + 1] = (byte)decodedComponent;
								break;
						}

						currentPixels[j] = decodedComponent;
					}
				}

				decompressedData.Write(decodedRow, 0, decodedRow.Length);

				Array.Clear(currentPixels, 0, currentPixels.Length);
			}

			return decompressedData;
		}


		/// <summary>
		/// Undoes PNG-style row filters, rewinding the input, so it must be seekable. Each row is a
		/// filter-type byte followed by bytesPerRow bytes. Types 0–4 are None, Sub, Up, Average and
		/// Paeth, rebuilt from the decoded byte bytesPerPixel back and from the previous decoded
		/// row, which starts as zeros. A type outside 0–4, including −1 at end of input, or a short
		/// row read ends the loop.
		/// </summary>
		private static TreeNodeLoaderAddinService ExitImage(Stream uriHeader, int bytesPerRow, int bytesPerPixel)
		{
			TreeNodeLoaderAddinService decoded = new TreeNodeLoaderAddinService();

			byte[] decodedRow = new byte[bytesPerRow];

			byte[] buffer = new byte[bytesPerRow];

			byte[] previousDecodedRow = new byte[bytesPerRow];

			uriHeader.Position = 0;

			int predictor = 0;
			bool rowsExist = true;

			while (rowsExist)
			{
				predictor = uriHeader.ReadByte();

				int bytesRead = uriHeader.Read(buffer, 0, bytesPerRow);

				switch (predictor)
				{
					case 0:
						Buffer.BlockCopy(buffer, 0, decodedRow, 0, bytesPerRow);
						Buffer.BlockCopy(decodedRow, 0, previousDecodedRow, 0, bytesPerRow);

						break;

					case 1:
						for (int i = 0; i < bytesPerPixel; i++)
						{
							decodedRow[i] = buffer[i];
						}

						for (int i = bytesPerPixel; i < bytesPerRow; i++)
						{
							// Example with bytesPerPixel 3: byte 5 adds decoded byte 2, and the
							// cast wraps the sum modulo 256.
							decodedRow[i] = (byte)(buffer[i] + decodedRow[i - bytesPerPixel]);
						}

						Array.Copy(decodedRow, previousDecodedRow, bytesPerRow);

						break;

					case 2:
						for (int i = 0; i < bytesPerRow; i++)
						{
							decodedRow[i] = (byte)(buffer[i] + previousDecodedRow[i]);
						}

						Array.Copy(decodedRow, previousDecodedRow, bytesPerRow);

						break;

					case 3:
						for (int i = 0; i < bytesPerPixel; i++)
						{
							decodedRow[i] = (byte)(buffer[i] + (previousDecodedRow[i] >> 1));
						}

						for (int i = bytesPerPixel; i < bytesPerRow; i++)
						{
							// The average is taken in int before the cast, so left plus above
							// above 255 is not cut short.
							decodedRow[i] = (byte)(buffer[i] + ((decodedRow[i - bytesPerPixel] + previousDecodedRow[i]) >> 1));
						}

						Array.Copy(decodedRow, previousDecodedRow, bytesPerRow);

						break;

					case 4:
						for (int i = 0; i < bytesPerPixel; i++)
						{
							decodedRow[i] = (byte)(buffer[i] + MakePaethPredictor(0, previousDecodedRow[i], 0));
						}

						for (int i = bytesPerPixel; i < bytesPerRow; i++)
						{
							decodedRow[i] = (byte)(buffer[i] + MakePaethPredictor(decodedRow[i - bytesPerPixel], previousDecodedRow[i], previousDecodedRow[i - bytesPerPixel]));
						}

						Array.Copy(decodedRow, previousDecodedRow, bytesPerRow);
						break;
					default:
						rowsExist = false;
						break;
				}

				decoded.Write(decodedRow, 0, bytesPerRow);

				if (bytesRead < bytesPerRow)
				{
					rowsExist = false;
				}
			}

			return decoded;
		}


		/// <summary>
		/// Unfilters each of the seven Adam7 passes as PNG-style rows into adam7Bytes, with a
		/// zeroed previous row at each pass start. It then copies every pixel to its place in a
		/// full-size image. bytesPerRow serves as the width in pixels, since every offset is
		/// multiplied by bytesPerPixel.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		internal static TreeNodeLoaderAddinService ExtractDrive(Stream uriHeader, int bytesPerRow, int rowCount, int bytesPerPixel)
		{
			int[] numberOfSubBlocksInRow = new int[7];
			int[] numberOfRows = new int[7];

			// Counts are on each pass's grid. For width 10, pass 0 takes columns 0 and 8 ((9 / 8)
			// + 1 = 2) and pass 1 takes column 4 ((5 / 8) + 1 = 1); rowCount uses the same
			// formulas.
			numberOfSubBlocksInRow[0] = ((bytesPerRow - 1) / 8) + 1;
			numberOfRows[0] = ((rowCount - 1) / 8) + 1;

			numberOfSubBlocksInRow[1] = ((bytesPerRow - 5) / 8) + 1;
			numberOfRows[1] = ((rowCount - 1) / 8) + 1;

			numberOfSubBlocksInRow[2] = ((bytesPerRow - 1) / 4) + 1;
			numberOfRows[2] = ((rowCount - 5) / 8) + 1;

			numberOfSubBlocksInRow[3] = ((bytesPerRow - 3) / 4) + 1;
			numberOfRows[3] = ((rowCount - 1) / 4) + 1;

			numberOfSubBlocksInRow[4] = ((bytesPerRow - 1) / 2) + 1;
			numberOfRows[4] = ((rowCount - 3) / 4) + 1;

			numberOfSubBlocksInRow[5] = ((bytesPerRow - 2) / 2) + 1;
			numberOfRows[5] = ((rowCount - 1) / 2) + 1;

			numberOfSubBlocksInRow[6] = bytesPerRow;
			numberOfRows[6] = ((rowCount - 2) / 2) + 1;

			TreeNodeLoaderAddinService adam7Bytes = new TreeNodeLoaderAddinService();

			for (int pass = 0; pass < 7; pass++)
			{
				int adam7BytesInRow = numberOfSubBlocksInRow[pass] * bytesPerPixel;

				byte[] buffer = new byte[adam7BytesInRow];
				byte[] decodedRow = new byte[adam7BytesInRow];
				byte[] previousDecodedRow = new byte[adam7BytesInRow];

				int j = 0;
				int predictor = 0;

				while (j < numberOfRows[pass])
				{
					predictor = uriHeader.ReadByte();

					int bytesRead = uriHeader.Read(buffer, 0, adam7BytesInRow);

					j++;

					switch (predictor)
					{
						case 0:
							Buffer.BlockCopy(buffer, 0, decodedRow, 0, adam7BytesInRow);
							Buffer.BlockCopy(decodedRow, 0, previousDecodedRow, 0, adam7BytesInRow);

							break;

						case 1:
							for (int i = 0; i < bytesPerPixel; i++)
							{
								decodedRow[i] = buffer[i];
							}

							for (int i = bytesPerPixel; i < adam7BytesInRow; i++)
							{
								decodedRow[i] = (byte)(buffer[i] + decodedRow[i - bytesPerPixel]);
							}

							Array.Copy(decodedRow, previousDecodedRow, adam7BytesInRow);

							break;

						case 2:
							for (int i = 0; i < adam7BytesInRow; i++)
							{
								decodedRow[i] = (byte)(buffer[i] + previousDecodedRow[i]);
							}

							Array.Copy(decodedRow, previousDecodedRow, adam7BytesInRow);

							break;

						case 3:
							for (int i = 0; i < bytesPerPixel; i++)
							{
								decodedRow[i] = (byte)(buffer[i] + (previousDecodedRow[i] >> 1));
							}

							for (int i = bytesPerPixel; i < adam7BytesInRow; i++)
							{
								decodedRow[i] = (byte)(buffer[i] + ((decodedRow[i - bytesPerPixel] + previousDecodedRow[i]) >> 1));
							}

							Array.Copy(decodedRow, previousDecodedRow, adam7BytesInRow);

							break;

						case 4:
							for (int i = 0; i < bytesPerPixel; i++)
							{
								decodedRow[i] = (byte)(buffer[i] + MakePaethPredictor(0, previousDecodedRow[i], 0));
							}

							for (int i = bytesPerPixel; i < adam7BytesInRow; i++)
							{
								decodedRow[i] = (byte)(buffer[i] + MakePaethPredictor(decodedRow[i - bytesPerPixel], previousDecodedRow[i], previousDecodedRow[i - bytesPerPixel]));
							}

							Array.Copy(decodedRow, previousDecodedRow, adam7BytesInRow);

							break;
					}

					adam7Bytes.Write(decodedRow, 0, adam7BytesInRow);
				}
			}

			adam7Bytes.Position = 0;

			// deinterlace 

			TreeNodeLoaderAddinService decodedBytes = new TreeNodeLoaderAddinService();

			// Sized up front so pixels can be written at absolute offsets in any order.
			decodedBytes.SetLength(bytesPerRow * rowCount * bytesPerPixel);

			byte[] adam7Component = new byte[bytesPerPixel];

			int positionInRow = 0;
			int positionInColumn = 0;

			for (int i = 0; i < 7; i++)
			{
				for (int j = 0; j < numberOfRows[i]; j++)
				{
					for (int k = 0; k < numberOfSubBlocksInRow[i]; k++)
					{
						int bytesRead = adam7Bytes.Read(adam7Component, 0, adam7Component.Length);

						// Maps pass coordinates to the image grid; in pass 3, sub-block k of row j
						// lands at column 4k + 2, row 4j.
						switch (i)
						{
							case 0:
								positionInRow = 8 * k;
								positionInColumn = 8 * j;

								break;
							case 1:
								positionInRow = (8 * k) + 4;
								positionInColumn = 8 * j;

								break;
							case 2:
								positionInRow = (4 * k);
								positionInColumn = (8 * j) + 4;

								break;

							case 3:
								positionInRow = (4 * k) + 2;
								positionInColumn = 4 * j;

								break;
							case 4:
								positionInRow = 2 * k;
								positionInColumn = (4 * j) + 2;

								break;

							case 5:
								positionInRow = (2 * k) + 1;
								positionInColumn = 2 * j;

								break;
							case 6:
								positionInRow = k;
								positionInColumn = (2 * j) + 1;

								break;
						}

						// Row-major byte offset: with width 10 and 3 bytes per pixel, column 4 of
						// row 8 is ((8 × 10) + 4) × 3 = 252.
						decodedBytes.Position = ((positionInColumn * bytesPerRow) + positionInRow) * bytesPerPixel;

						decodedBytes.Write(adam7Component, 0, adam7Component.Length);
					}
				}
			}

			return decodedBytes;
		}


		/// <summary>
		/// Returns whichever of left, above and upperLeft is closest to left + above − upperLeft,
		/// preferring left on ties and then above. For example, 10, 20 and 15 give p = 15 and
		/// distances 5, 5 and 0, so upperLeft wins.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private static int MakePaethPredictor(int left, int above, int upperLeft)
		{
			int p = left + above - upperLeft;
			int pl = p - left;
			int pa = p - above;
			int pul = p - upperLeft;

			if (pl < 0)
			{
				pl = -pl;
			}

			if (pa < 0)
			{
				pa = -pa;
			}

			if (pul < 0)
			{
				pul = -pul;
			}

			if (pl > pa || pl > pul)
			{
				if (pa > pul)
				{
					return upperLeft;
				}
				else
				{
					return above;
				}
			}
			else
			{
				return left;
			}
		}
	}
}
