/*
 * Reads image settings from a PDF dictionary, then turns an encoded image stream into raw pixel
 * bytes written to a PdfStream. The constructor records whether the color space counts as CMYK,
 * the Height entry and the ColorTransform from DecodeParms. ProcessResource first drops any bytes
 * before the first 0xFF in a PdfBlockStream. It then either decodes through System.Drawing,
 * swapping each pixel's first and third bytes, or hands the stream to RegistryToken with the
 * captured settings. InsertOutline must be set before ProcessResource to force the RegistryToken
 * path.
 */
using System;

namespace MivaFen.Win
{
	internal class TemplateOptions
	{
		private Core.Cos.PdfCosDictionary dictionary;
		private bool isCmyk;
		private int imageHeight;
		private int colorTransform;
		private bool alwaysDecode;

		internal TemplateOptions ( Core.Cos.PdfCosDictionary dictionary )
		{
			this.dictionary = dictionary;
			// -1 is kept when there is no DecodeParms dictionary or no ColorTransform entry, and
			// is passed on as is to TestNetwork.
			colorTransform = -1;
			if ( this.dictionary != null )
			{
				String filter = this.dictionary.CloneRegistry(ProcessAttribute.JoinLine(528),
					"");
				isCmyk = IsCmykColorSpace(this.dictionary);
				imageHeight = this.dictionary.ConnectFile(Core.PdfNames.Height, -1);

				Core.Cos.PdfCosDictionary decodeParms = this.dictionary[Core.PdfNames.DecodeParms] as Core.Cos.PdfCosDictionary;
				if ( decodeParms != null )
				{
					colorTransform = decodeParms.ConnectFile(Core.PdfNames.ColorTransform, -1);
				}
			}
		}

		internal bool InsertOutline
		{
			get
			{
				return alwaysDecode;
			}

			set
			{
				alwaysDecode = value;
			}
		}
		private bool IsCmykColorSpace(Core.Cos.PdfCosDictionary dictionary)
		{
			bool result = false;
			Core.Cos.PdfCosName name = dictionary[Core.PdfNames.ColorSpace] as Core.Cos.PdfCosName;

			if ( name != null )
			{
				// A plain name counts as CMYK when it equals either of two names from
				// ProcessAttribute.JoinLine.
				result = name.Value == ProcessAttribute.JoinLine(14950) || name.Value == ProcessAttribute.JoinLine(35362);
			}
			else
			{
				Core.Cos.PdfCosArray array = dictionary[Core.PdfNames.ColorSpace] as Core.Cos.PdfCosArray;

				if ( array != null )
				{
					if ( array.Length > 0 )
					{
						name = array[0] as Core.Cos.PdfCosName;

						if ( name != null )
						{
							if ( name.Value == ProcessAttribute.JoinLine(35378) )
							{
								// For the array form, the second element must be a stream whose N
								// entry is 4; a missing N reads as 0 and gives false.
								Core.Cos.PdfCosStream profile = array.Length > 1 ? array[1] as Core.Cos.PdfCosStream : null;

								if ( profile != null )
								{
									result = profile.ConnectFile(Core.PdfNames.N, 0) == 4;
								}
							}
						}
					}
				}
			}

			return result;
		}

		[System.Security.SecuritySafeCritical]
		internal Core.PdfStream ProcessResource(System.IO.Stream input,
			bool writeToStrip, bool decodeRequired)
		{
			// Writes into a new PdfBlockStream and returns it, even when nothing was written.
			Core.PdfStream stream = new Core.PdfBlockStream();
			ProcessResource(input, stream, writeToStrip, decodeRequired);
			return stream;
		}

		[System.Security.SecuritySafeCritical]
		internal void ProcessResource(System.IO.Stream input, Core.PdfStream output,
			bool writeToStrip, bool decodeRequired)
		{
			Core.PdfBlockStream blockStream = input as Core.PdfBlockStream;
			int count;
			if ( blockStream != null )
			{
				int skipped = 0;
				int value = blockStream.Peek();

				// With bytes 00 00 FF, ReadByte consumes all three (skipped = 3) and the loop
				// stops after the FF. Reaching the end of the stream returns with output
				// untouched.
				while ( value != 0xFF )
				{
					value = blockStream.ReadByte();
					skipped++;
					if ( value == -1 )
					{
						return;
					}
				}

				if ( skipped > 0 )
				{
					// Steps back one byte so the copy starts at the 0xFF.
					blockStream.Position -= 1;
					// Copies the rest in 64 KiB chunks into a new stream, so decoding starts at
					// position 0.
					byte[] bytes = new byte[65536];
					Core.PdfBlockStream stream = new Core.PdfBlockStream();

					count = blockStream.Read(bytes, 0, bytes.Length);

					while ( count > 0 )
					{
						stream.Write(bytes, 0, count);
						count = blockStream.Read(bytes, 0, bytes.Length);
					}

					input = stream;
					input.Position = 0;
				}
			}

			if ( !(isCmyk || alwaysDecode || decodeRequired) )
			{
				System.Drawing.Bitmap bitmap = null;
				try
				{
					bitmap = new System.Drawing.Bitmap(input);
				}
				catch
				{
					// Input that Bitmap cannot decode returns silently, leaving output unchanged.
					return;
				}

				// Every format other than 8bpp indexed is read as three bytes per pixel.
				int components = bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed ? 1 : 3;

				int width = bitmap.Width;
				int height = bitmap.Height;

				System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(0, 0, width, height);
				System.Drawing.Imaging.BitmapData data = bitmap.LockBits ( rectangle,
					System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmap.PixelFormat);

				int stride = data.Stride;
				byte[] bytes = new byte[stride];
				IntPtr intPtr = data.Scan0;

				if ( components == 3 )
				{
					if ( writeToStrip )
					{
						byte[] strip = (output as Core.PdfImageStream).Strips[0];
						// Rows are capped by the strip's size; with width 100 and a 15000-byte
						// strip, at most 50 rows are filled.
						int rows = Math.Min(height, strip.Length / (3 * width));
						for ( int y = 0; y < rows; y++ )
						{
							System.Runtime.InteropServices.Marshal.Copy(intPtr, bytes, 0, bytes.Length);

							for ( int x = 0; x < width; x++ )
							{
								int offset = 3 * (y * width + x);
								strip[offset] = bytes[components * x + 2];
								strip[offset + 1] = bytes[components * x + 1];
								strip[offset + 2] = bytes[components * x];
							}

							intPtr = new IntPtr(intPtr.ToInt64() + stride);
						}
					}
					else
					{
						for ( int y = 0; y < height; y++ )
						{
							System.Runtime.InteropServices.Marshal.Copy(intPtr, bytes, 0, bytes.Length);

							for ( int x = 0; x < width; x++ )
							{
								byte swap = bytes[components * x];
								bytes[components * x] = bytes[components * x + 2];
								bytes[components * x + 2] = swap;
							}

							// Writes only width * components bytes, dropping the stride padding at
							// the end of each row.
							output.Write(bytes, 0, width * components);
							intPtr = new IntPtr(intPtr.ToInt64() + stride);
						}
					}
				}
				else
				{
					for ( int i = 0; i < height; i++)
					{
						System.Runtime.InteropServices.Marshal.Copy(intPtr, bytes, 0, stride);
						output.Write(bytes, 0, width * components);
						intPtr = new IntPtr(intPtr.ToInt64() + stride);
					}
				}

				bitmap.UnlockBits(data);
				bitmap.Dispose();
			}
			else
			{
				RegistryToken decoder = new RegistryToken(input);
				if ( decoder.TestNetwork(isCmyk, imageHeight, colorTransform) )
				{
					decoder.ListPartition(output, writeToStrip);
				}
				else
				{
					// When TestNetwork rejects the data, output is emptied.
					output.SetLength(0);
				}
			}
		}
	}
}
