/*
 * Turns a PNG stream into a PDF image stream. FindTemplate must run first: it checks the
 * signature, walks the chunks, keeps the header fields, palette, transparency and joined image
 * data, then hands the image data to Filter along with a predictor dictionary. Non-interlaced RGB
 * with ignoreAlpha is the exception, and its compressed bytes are kept. SelectDisk then builds the
 * PdfCosStream with size, depth and color space, compresses the samples, and attaches an 8-bit
 * gray soft mask taken from palette transparency or from separated alpha samples.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace MivaFen.Win
{
	using System.IO;
	using Core;
	using Core.Cos;
	using Core.Filters;
	using Imaging.Png;

	internal class ResourceSerializer
	{
		int width;
		int height;
		int bitsPerComponent;
        int colorType;
        /// <summary>
        /// Raw palette chunk bytes; stays null when the stream has no palette chunk.
        /// </summary>
        PdfBlockStream palette;
        /// <summary>
        /// Per-index alpha bytes from the chunk the code labels alpha; null when absent.
        /// </summary>
        PdfBlockStream transparency;
		/// <summary>
		/// Collects the data of every image data chunk in stream order; FindTemplate and
		/// ExtractAlpha later replace its content with processed samples.
		/// </summary>
		PdfBlockStream imageData;
		bool interlaced;

		internal ResourceSerializer()
		{
			this.imageData = new PdfBlockStream();
		}

		internal void FindTemplate(Stream inputStream, bool ignoreAlpha)
		{
			byte[] buffer = new byte[1024];

			if (ReduceGroup(inputStream) == false)
			{
				throw new PngDecodeException(ActivatorEditor.ConnectActivity(27301));
			}

            // Parameters handed to Filter. predictorColors is the same object stored under Colors,
            // so setting its Value from the color type updates the dictionary; it stays 3 for an
            // unknown type.
            PdfCosDictionary dp = new PdfCosDictionary();
            dp[PdfNames.Predictor] = new PdfCosNumber(15);
            PdfCosNumber predictorColors = new PdfCosNumber(3);
            dp[PdfNames.Colors] = predictorColors;

			// Chunk fields are read through chunkHeader, while chunk bodies are read and skipped
			// directly on inputStream.
			PageSite chunkHeader = new PageSite(inputStream);

			int chunkLength = buffer.Length;
			int bytesRead = 0;
			int imgMode = 0;
			bool result = true;

			while (result)
			{
				// Each chunk starts with its data length and then its type identifier.
				int length = chunkHeader.SelectSolution();
				int chunkId = chunkHeader.SelectSolution();

				if (chunkId == 0)
				{
					throw new PngDecodeException(ActivatorEditor.ConnectActivity(27384));
				}

				//image end
				if (chunkId == PageEventArgs.propStoreHeader)
				{
					result = false;
					continue;
				}

				// Only the four handled types go on. Any other chunk is skipped by seeking past
				// its data plus its four check bytes.
				switch (chunkId)
				{
					case PageEventArgs.lastFont:
					case PageEventArgs.lastPath:
					case PageEventArgs.handlerHandle:
					case PageEventArgs.wrapperCount:
						break;
					default:
						inputStream.Seek(length + 4, SeekOrigin.Current);
						continue;
				}

				switch (chunkId)
				{
					//image header
					case PageEventArgs.lastFont:
						this.width = chunkHeader.SelectSolution();
						dp[PdfNames.Columns] = new PdfCosNumber(this.width);
						this.height = chunkHeader.SelectSolution();
                        this.bitsPerComponent = chunkHeader.GenerateToolbar();
                        dp[PdfNames.BitsPerComponent] = new PdfCosNumber(this.bitsPerComponent);
                        this.colorType = chunkHeader.GenerateToolbar();
						switch (this.colorType)
						{
							//grayscale
							case 0: predictorColors.Value = 1.0; break;
							//rgb
							case 2: predictorColors.Value = 3.0; break;
							//indexed
							case 3: predictorColors.Value = 1.0; break;
							//grayscale with alpha
							case 4: predictorColors.Value = 2.0; break;
							//rgb with alpha
							case 6: predictorColors.Value = 4.0; break;
						}
						int compressionMethod = chunkHeader.GenerateToolbar();
						int filterMethod = chunkHeader.GenerateToolbar();
						imgMode = chunkHeader.GenerateToolbar();
						// A nonzero interlace byte marks the image interlaced; imgMode also picks
						// the branch after the loop.
						this.interlaced = imgMode != 0;
						break;
					//palette
					case PageEventArgs.lastPath:
                        this.palette = new PdfBlockStream();
						// Copies the chunk in pieces of up to 1024 bytes; an early end of stream
						// stops copying without error.
						while (length > 0)
						{
							chunkLength = System.Math.Min(length, buffer.Length);
							bytesRead = inputStream.Read(buffer, 0, chunkLength);
							if (bytesRead <= 0)
							{
								break;
							}
							this.palette.Write(buffer, 0, bytesRead);
							length -= bytesRead;
						}
						break;
					//image data
					case PageEventArgs.wrapperCount:
                        PdfBlockStream blockStream = new PdfBlockStream();

						while (length > 0)
						{
							chunkLength = System.Math.Min(length, buffer.Length);

							bytesRead = inputStream.Read(buffer, 0, chunkLength);

							// Unlike the palette and alpha chunks, a short read here throws.
							if (bytesRead != chunkLength)
							{
								throw new PngDecodeException(ActivatorEditor.ConnectActivity(27461));
							}

                            blockStream.Write(buffer, 0, chunkLength);

							length -= chunkLength;
						}

                        // Appends this chunk to imageData, so several image data chunks form one
                        // continuous compressed stream.
                        blockStream.WriteTo(this.imageData);
						break;
					//alpha
					case PageEventArgs.handlerHandle:
                        this.transparency = new PdfBlockStream();
						while (length > 0)
						{
							chunkLength = System.Math.Min(length, buffer.Length);
							bytesRead = inputStream.Read(buffer, 0, chunkLength);
							if (bytesRead <= 0)
							{
								break;
							}
							this.transparency.Write(buffer, 0, bytesRead);
							length -= bytesRead;
						}
						break;
				}

				// Skips the four check bytes after each handled chunk without verifying them.
				inputStream.Seek(4, SeekOrigin.Current);
			}

			this.imageData.Position = 0;

			// When not interlaced, and unless the image is RGB with ignoreAlpha, Filter.SelectDisk
			// takes imageData's content first. imageData is then emptied, and Filter.ReduceGroup
			// writes its output back into it using dp. For RGB with ignoreAlpha the chunk bytes
			// stay as they are.
			if (imgMode == 0)
			{
				if ((this.colorType != 2) || !ignoreAlpha)
				{
					PdfBlockStream blockStream = Filter.SelectDisk(this.imageData);
                    this.imageData.SetLength(0L, false);
                    Filter.ReduceGroup(blockStream, dp, this.imageData, true);
					return;
				}
			}
			else
			{
                PdfBlockStream blockStream = Filter.SelectDisk(this.imageData);
                this.imageData.SetLength(0L, false);

				// For example, 8-bit RGB gives (8 * 3 + 7) / 8 = 3, and 1-bit grayscale gives 1.
				int byteArraysPerScanline = (this.bitsPerComponent * ((int) predictorColors.Value) + 7) / 8;

                PdfBlockStream ds = Filter.DisconnectFile(blockStream, width, height, bitsPerComponent, byteArraysPerScanline, imageData);
            }
		}

        /// <summary>
        /// Needs FindTemplate's results and the same ignoreAlpha value. The final branch assumes
        /// imageData still holds the compressed chunk bytes exactly when FindTemplate kept them.
        /// </summary>
        internal PdfCosStream SelectDisk(bool ignoreAlpha)
        {
            PdfCosStream pngStream = new PdfCosStream();
            pngStream[PdfNames.Subtype] = PdfNames.Image;
            pngStream[PdfNames.Width] = new PdfCosNumber(width);
            pngStream[PdfNames.Height] = new PdfCosNumber(height);
            pngStream[PdfNames.BitsPerComponent] = new PdfCosNumber(bitsPerComponent);
            // Rewinds because FindTemplate or an earlier call may have left the position at the
            // end.
            this.imageData.Position = 0;

            PdfBlockStream sMask = null;
            switch (colorType)
            {
                //grayscale
                case 0:
                    pngStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                //rgb
                case 2:
                    pngStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                //indexed
                case 3:
                    // Builds [Indexed DeviceRGB hival lookup]. The highest index is entries - 1;
                    // for example, 48 palette bytes make 16 entries and give 15.
                    PdfCosStream lookup = new PdfCosStream();
                    lookup.InternalStream = Filter.FindComponent(this.palette);
                    lookup[PdfNames.Filter] = PdfNames.FlateDecode;
                    PdfCosArray indexed = new PdfCosArray();
                    indexed.Add(PdfNames.Indexed);
                    indexed.Add(PdfNames.DeviceRGB);
                    indexed.Add(new PdfCosNumber((this.palette.Length / 3) - 1));
                    indexed.Add(lookup);
                    pngStream[PdfNames.ColorSpace] = indexed;
                    // Builds one mask byte per pixel from the per-index alpha table, and indexes
                    // past the table's end get 255. Only 4-bit and 8-bit indexes are handled;
                    // other depths leave sMask empty, so no mask is attached.
                    if (this.transparency != null)
                    {
                        sMask = new PdfBlockStream();
                        byte[] alphaPalette = this.transparency.ToArray();
                        switch (this.bitsPerComponent)
                        {
                            case 4:
                                // Two indexes per byte, high nibble first. An odd width ends each
                                // row with one byte whose high nibble alone is used. For example,
                                // width 5 reads 3 bytes and writes 5 mask bytes per row.
                                int bytesPerRow = (width / 2);
                                bool stripeRow = (width % 2 == 1);

                                for (int i = 0; i < height; i++)
                                {
                                    for (int j = 0; j < bytesPerRow; j++)
                                    {
                                        int data = imageData.ReadByte();
                                        int index = ((data >> 4) & 0x0f);
                                        if (index >= 0 && index < alphaPalette.Length) sMask.WriteByte(alphaPalette[index]);
                                        else sMask.WriteByte(255);
                                        index = data & 0x0f;
                                        if (index >= 0 && index < alphaPalette.Length) sMask.WriteByte(alphaPalette[index]);
                                        else sMask.WriteByte(255);
                                    }
                                    if (stripeRow == true)
                                    {
                                        int data = imageData.ReadByte();
                                        int index = ((data >> 4) & 0x0f);
                                        if (index >= 0 && index < alphaPalette.Length) sMask.WriteByte(alphaPalette[index]);
                                        else sMask.WriteByte(255);
                                    }
                                }
                                break;
                            case 8:
                                for (int i = 0; i < width * height; i++)
                                {
                                    // At end of stream ReadByte returns -1, which fails the range
                                    // check and writes 255.
                                    int index = imageData.ReadByte();
                                    if (index >= 0 && index < alphaPalette.Length) sMask.WriteByte(alphaPalette[index]);
                                    else sMask.WriteByte(255);
                                }
                                break;
                        }

                        // Rewinds both streams so the mask and the image data are later read from
                        // the start.
                        sMask.Position = 0;
                        imageData.Position = 0;
                    }
                    break;
                //grayscale with alpha
                case 4:
                    // ExtractAlpha moves the alpha samples into sMask and returns color-only
                    // samples, which replace imageData.
                    sMask = new PdfBlockStream();
                    imageData = ExtractAlpha(imageData, sMask);
                    pngStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                //rgb with alpha 
                case 6:
                    sMask = new PdfBlockStream();
                    imageData = ExtractAlpha(imageData, sMask);
                    pngStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;

            }

            pngStream[PdfNames.Filter] = PdfNames.FlateDecode;

            // Non-interlaced RGB with ignoreAlpha still holds the original chunk bytes, so they
            // are stored unchanged with the predictor parameters for the reader to undo. Every
            // other case compresses the processed samples through Filter.FindComponent.
            if (colorType == 2 & (ignoreAlpha) & !this.interlaced)
            {
                PdfCosDictionary dp = new PdfCosDictionary();
                dp[PdfNames.Predictor] = new PdfCosNumber(15);
                dp[PdfNames.Colors] = new PdfCosNumber(3);
                dp[PdfNames.Columns] = new PdfCosNumber(width);
                dp[PdfNames.BitsPerComponent] = new PdfCosNumber(this.bitsPerComponent);
                pngStream[PdfNames.DecodeParms] = dp;
                pngStream.InternalStream = this.imageData;
            }
            else
            {
                pngStream.InternalStream = Filter.FindComponent(this.imageData);
            }

            // An empty mask gets no SMask: no alpha table, an unsupported depth, or a fully opaque
            // image cleared by ExtractAlpha.
            if (sMask != null && sMask.Length > 0)
            {
                PdfCosStream smaskStream = new PdfCosStream();
                smaskStream[Core.PdfNames.Width] = new PdfCosNumber(this.width);
                smaskStream[Core.PdfNames.Height] = new PdfCosNumber(this.height);
                smaskStream[Core.PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                smaskStream[Core.PdfNames.Filter] = PdfNames.FlateDecode;
                smaskStream[Core.PdfNames.Subtype] = PdfNames.Image;
                smaskStream[Core.PdfNames.ColorSpace] = PdfNames.DeviceGray;
                smaskStream.InternalStream = Filter.FindComponent(sMask);
                pngStream[Core.PdfNames.SMask] = smaskStream;
            }
            return pngStream;
        }

        /// <summary>
        /// Splits interleaved color and alpha rows, reading one row per Read. For example, color
        /// type 6, width 2 and 8 bits give an 8-byte input row and a 6-byte output row. Pixel 1's
        /// color moves from offset 4 to offset 3, and its alpha is at offset 7.
        /// </summary>
        private PdfBlockStream ExtractAlpha(Stream rawData, Stream alphaData)
        {
            PdfBlockStream newStream = new PdfBlockStream();
            bool isIgnoreAlpha = false;
            int colorsPerSample = colorType == 4 ? 1 : 3;
            int inputBytesPerRow = ((colorsPerSample + 1) * width * bitsPerComponent) / 8;
            int newBytesPerRow = (colorsPerSample * width * bitsPerComponent) / 8;
            byte[] inputRowBuffer = new byte[inputBytesPerRow];
            byte[] newRowBuffer = new byte[newBytesPerRow];
            byte alphaPixel = 255;
            while (rawData.Read(inputRowBuffer, 0, inputRowBuffer.Length) > 0)
            {
                // Copies the color part of each pixel and skips its alpha sample.
                for (int i = 0; i < width; i++)
                    Array.Copy(inputRowBuffer, (i * (colorsPerSample + 1) * bitsPerComponent) / 8, newRowBuffer, (i * colorsPerSample * bitsPerComponent) / 8, (colorsPerSample * bitsPerComponent) / 8);

                if (alphaData != null)
                {
                    for (int i = 0; i < width; i++)
                    {
                        if (bitsPerComponent == 8)
                        {
                            alphaPixel = inputRowBuffer[i * (colorsPerSample + 1) + colorsPerSample];
                        }
                        else if (bitsPerComponent == 16)
                        {
                            // For 16-bit samples only the first byte of the alpha sample is kept,
                            // to fit the 8-bit mask. For example, color type 4 at width 1 reads
                            // alpha from offset 2. Other depths write 255.
                            byte b1 = inputRowBuffer[(((i * (colorsPerSample + 1) * 16) / 8) + ((colorsPerSample * 16) / 8))];
                            alphaPixel = b1;
                        }
                        alphaData.WriteByte(alphaPixel);
                        if (alphaPixel != 255)
                        {
                            isIgnoreAlpha = true;
                        }
                    }
                }
                newStream.Write(newRowBuffer, 0, newRowBuffer.Length);
            }

            // A fully opaque image gets its alpha stream truncated, so SelectDisk attaches no
            // mask.
            if (!isIgnoreAlpha)
            {
                alphaData.SetLength(0);
            }

            newStream.Position = 0;
            return newStream;
        }

		/// <summary>
		/// Reads up to eight bytes and compares them with the signature PngEncoder writes. A
		/// shorter stream leaves zeros in the buffer, so the check fails. The bytes are consumed
		/// either way.
		/// </summary>
		internal static bool ReduceGroup(Stream inputStream)
		{
			byte[] buffer = new byte[8];

			int bytesRead = inputStream.Read(buffer, 0, 8);

			if (buffer[0] == 137 && buffer[1] == 80 && buffer[2] == 78 && buffer[3] == 71 && buffer[4] == 13 && buffer[5] == 10 && buffer[6] == 26 && buffer[7] == 10)
			{
				return true;
			}

			return false;
		}
    }
}
