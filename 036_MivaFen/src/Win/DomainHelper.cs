/*
 * Converts a PNG byte stream into a PDF image XObject. ExtractOutline must run first: it checks
 * the signature and walks the chunks. It records the header fields, the palette and the
 * transparency table in fields, and appends every pixel-data chunk to m_imageStream, which it then
 * runs through the Filter helpers. ConnectToolbox then reads that shared state to build the image
 * stream dictionary, and can add a DeviceGray soft mask built from the alpha samples or from the
 * transparency table. DisconnectControl is its helper for splitting interleaved alpha from colour.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Png;

namespace MivaFen.Win
{
	internal class DomainHelper
	{
		internal DomainHelper()
		{
			this.m_imageStream = new PdfBlockStream();
		}

		/// <summary>
		/// Each loop pass reads two values: the first is used as the chunk's data byte count, and
		/// the second picks how the chunk is handled. The stream must sit right after the
		/// signature, which TestProcess consumes.
		/// </summary>
		internal void ExtractOutline(Stream stream, bool keepTransparency)
		{
			byte[] array = new byte[1024];
			// TestProcess reads the first eight bytes, so it also moves the stream past the
			// signature.
			if (!DomainHelper.TestProcess(stream))
			{
				throw new PngDecodeException(ImageEditor.HideConnection(27301));
			}
			PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
			pdfCosDictionary[PdfNames.Predictor] = new PdfCosNumber(15.0);
			// The Colors entry holds this very object, so setting its Value in the header case
			// changes the dictionary too. Colour types other than 0, 2, 3, 4 and 6 keep the
			// default of 3.
			PdfCosNumber pdfCosNumber = new PdfCosNumber(3.0);
			pdfCosDictionary[PdfNames.Colors] = pdfCosNumber;
			FormEditor formEditor = new FormEditor(stream);
			int num = array.Length;
			int num2 = 0;
			int num3 = 0;
			bool flag = true;
			while (flag)
			{
				int count = formEditor.GeneratePane();
				int num4 = formEditor.GeneratePane();
				if (num4 == 0)
				{
					// A zero type code is rejected before any other check.
					throw new PngDecodeException(ImageEditor.HideConnection(27384));
				}
				if (num4 == 1229278788)
				{
					flag = false;
				}
				else
				{
					switch (num4)
					{
					// Header chunk: width, height, bit depth and colour type, then two bytes that
					// are skipped and an interlace byte. The colour type sets the channel count: 0
					// or 3 gives 1, 2 gives 3, 4 gives 2 and 6 gives 4.
					case 1229472850:
					{
						this.m_width = formEditor.GeneratePane();
						pdfCosDictionary[PdfNames.Columns] = new PdfCosNumber((double)this.m_width);
						this.m_height = formEditor.GeneratePane();
						this.m_bitsPerComponent = formEditor.FindFunction();
						pdfCosDictionary[PdfNames.BitsPerComponent] = new PdfCosNumber((double)this.m_bitsPerComponent);
						this.m_colorType = formEditor.FindFunction();
						int num6 = this.m_colorType;
						if (num6 != 0 && num6 != 3)
						{
							if (num6 != 2)
							{
								if (num6 != 4)
								{
									if (num6 == 6)
									{
										pdfCosNumber.Value = 4.0;
									}
								}
								else
								{
									pdfCosNumber.Value = 2.0;
								}
							}
							else
							{
								pdfCosNumber.Value = 3.0;
							}
						}
						else
						{
							pdfCosNumber.Value = 1.0;
						}
						formEditor.FindFunction();
						formEditor.FindFunction();
						// num3 holds the interlace byte and later decides which decoding path runs
						// after the loop.
						num3 = formEditor.FindFunction();
						this.m_interlaced = num3 != 0;
						break;
					}
					// Palette bytes go to m_imageColorStream; a short read ends the copy early
					// instead of throwing.
					case 1347179589:
						this.m_imageColorStream = new PdfBlockStream();
						while (count > 0)
						{
							num = Math.Min(count, array.Length);
							num2 = stream.Read(array, 0, num);
							if (num2 <= 0)
							{
								break;
							}
							this.m_imageColorStream.Write(array, 0, num2);
							count -= num2;
						}
						break;
					// Pixel-data chunks must be read in full or decoding fails. Each chunk is
					// appended to m_imageStream, so several chunks join in file order.
					case 1229209940:
					{
						PdfBlockStream pdfBlockStream = new PdfBlockStream();
						while (count > 0)
						{
							num = Math.Min(count, array.Length);
							num2 = stream.Read(array, 0, num);
							if (num2 != num)
							{
								throw new PngDecodeException(ImageEditor.HideConnection(27461));
							}
							pdfBlockStream.Write(array, 0, num);
							count -= num;
						}
						pdfBlockStream.WriteTo(this.m_imageStream);
						break;
					}
					// The transparency table goes to m_imageAlphaStream, and ConnectToolbox later
					// looks it up by palette index.
					case 1951551059:
						this.m_imageAlphaStream = new PdfBlockStream();
						while (count > 0)
						{
							num = Math.Min(count, array.Length);
							num2 = stream.Read(array, 0, num);
							if (num2 <= 0)
							{
								break;
							}
							this.m_imageAlphaStream.Write(array, 0, num2);
							count -= num2;
						}
						break;
					default:
						// Unhandled chunks skip their data plus the four trailing bytes every
						// chunk carries; continue bypasses the skip at the end of the switch.
						stream.Seek((long)(count + 4), SeekOrigin.Current);
						continue;
					}
					// Handled chunks have consumed their data; only the four trailing bytes
					// remain.
					stream.Seek(4L, SeekOrigin.Current);
				}
			}
			this.m_imageStream.Position = 0L;
			if (num3 == 0)
			{
				// With colour type 2 and keepTransparency, the joined data is left as read, which
				// is the case ConnectToolbox can emit unchanged under predictor DecodeParms.
				if (this.m_colorType != 2 || !keepTransparency)
				{
					PdfBlockStream data = Filter.ExtractOutline(this.m_imageStream);
					this.m_imageStream.SetLength(0L, false);
					Filter.DisconnectControl(data, pdfCosDictionary, this.m_imageStream, true);
				}
				return;
			}
			PdfBlockStream data2 = Filter.ExtractOutline(this.m_imageStream);
			this.m_imageStream.SetLength(0L, false);
			// Example: 8 bits with 3 colours gives (24 + 7) / 8 = 3.
			int outputRowStride = (this.m_bitsPerComponent * (int)pdfCosNumber.Value + 7) / 8;
			Filter.ViewFunction(data2, this.m_width, this.m_height, this.m_bitsPerComponent, outputRowStride, this.m_imageStream);
		}

		/// <summary>
		/// Reads the state left by ExtractOutline and must be called after it. For colour types 4
		/// and 6 it replaces m_imageStream with colour-only data, so it is meant to run once per
		/// extraction.
		/// </summary>
		internal PdfCosStream ConnectToolbox(bool mask)
		{
			PdfCosStream pdfCosStream = new PdfCosStream();
			pdfCosStream[PdfNames.Subtype] = PdfNames.Image;
			pdfCosStream[PdfNames.Width] = new PdfCosNumber((double)this.m_width);
			pdfCosStream[PdfNames.Height] = new PdfCosNumber((double)this.m_height);
			pdfCosStream[PdfNames.BitsPerComponent] = new PdfCosNumber((double)this.m_bitsPerComponent);
			this.m_imageStream.Position = 0L;
			PdfBlockStream pdfBlockStream = null;
			int colorType = this.m_colorType;
			if (colorType != 0)
			{
				if (colorType != 2)
				{
					if (colorType != 3)
					{
						if (colorType == 4)
						{
							pdfBlockStream = new PdfBlockStream();
							this.m_imageStream = this.DisconnectControl(this.m_imageStream, pdfBlockStream);
							pdfCosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
						}
						else if (colorType == 6)
						{
							pdfBlockStream = new PdfBlockStream();
							this.m_imageStream = this.DisconnectControl(this.m_imageStream, pdfBlockStream);
							pdfCosStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
						}
					}
					else
					{
						PdfCosStream pdfCosStream2 = new PdfCosStream();
						pdfCosStream2.InternalStream = Filter.ConnectToolbox(this.m_imageColorStream);
						pdfCosStream2[PdfNames.Filter] = PdfNames.FlateDecode;
						PdfCosArray pdfCosArray = new PdfCosArray();
						pdfCosArray.Add(PdfNames.Indexed);
						pdfCosArray.Add(PdfNames.DeviceRGB);
						// The highest palette index is the byte count divided by three, minus one;
						// for example, 48 palette bytes give 15.
						pdfCosArray.Add(new PdfCosNumber((double)(this.m_imageColorStream.Length / 3L - 1L)));
						pdfCosArray.Add(pdfCosStream2);
						pdfCosStream[PdfNames.ColorSpace] = pdfCosArray;
						// Builds one mask byte per pixel by looking up each index in the
						// transparency table. An index past the table's end counts as opaque
						// (255). Bit depths other than 4 and 8 leave the mask empty, so no SMask
						// is attached.
						if (this.m_imageAlphaStream != null)
						{
							pdfBlockStream = new PdfBlockStream();
							byte[] array = this.m_imageAlphaStream.ToArray();
							int bitsPerComponent = this.m_bitsPerComponent;
							if (bitsPerComponent != 4)
							{
								if (bitsPerComponent == 8)
								{
									for (int i = 0; i < this.m_width * this.m_height; i++)
									{
										int num = this.m_imageStream.ReadByte();
										if (num >= 0 && num < array.Length)
										{
											pdfBlockStream.WriteByte(array[num]);
										}
										else
										{
											pdfBlockStream.WriteByte(byte.MaxValue);
										}
									}
								}
							}
							else
							{
								// Two pixels per byte, high nibble first. An odd width adds one
								// byte whose high nibble alone is used; for example, a width of 5
								// reads 2 full bytes plus 1, giving 3 bytes per row.
								int num2 = this.m_width / 2;
								bool flag = this.m_width % 2 == 1;
								for (int j = 0; j < this.m_height; j++)
								{
									for (int k = 0; k < num2; k++)
									{
										int num3 = this.m_imageStream.ReadByte();
										int num4 = num3 >> 4 & 15;
										if (num4 >= 0 && num4 < array.Length)
										{
											pdfBlockStream.WriteByte(array[num4]);
										}
										else
										{
											pdfBlockStream.WriteByte(byte.MaxValue);
										}
										num4 = (num3 & 15);
										if (num4 >= 0 && num4 < array.Length)
										{
											pdfBlockStream.WriteByte(array[num4]);
										}
										else
										{
											pdfBlockStream.WriteByte(byte.MaxValue);
										}
									}
									if (flag)
									{
										int num5 = this.m_imageStream.ReadByte() >> 4 & 15;
										if (num5 >= 0 && num5 < array.Length)
										{
											pdfBlockStream.WriteByte(array[num5]);
										}
										else
										{
											pdfBlockStream.WriteByte(byte.MaxValue);
										}
									}
								}
							}
							// Both streams are rewound because the mask lookup consumed
							// m_imageStream.
							pdfBlockStream.Position = 0L;
							this.m_imageStream.Position = 0L;
						}
					}
				}
				else
				{
					pdfCosStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
				}
			}
			else
			{
				pdfCosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
			}
			pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
			// Only the case kept raw by ExtractOutline is passed through with predictor
			// parameters; every other case goes through Filter.ConnectToolbox.
			if (this.m_colorType == 2 && mask && !this.m_interlaced)
			{
				PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
				pdfCosDictionary[PdfNames.Predictor] = new PdfCosNumber(15.0);
				pdfCosDictionary[PdfNames.Colors] = new PdfCosNumber(3.0);
				pdfCosDictionary[PdfNames.Columns] = new PdfCosNumber((double)this.m_width);
				pdfCosDictionary[PdfNames.BitsPerComponent] = new PdfCosNumber((double)this.m_bitsPerComponent);
				pdfCosStream[PdfNames.DecodeParms] = pdfCosDictionary;
				pdfCosStream.InternalStream = this.m_imageStream;
			}
			else
			{
				pdfCosStream.InternalStream = Filter.ConnectToolbox(this.m_imageStream);
			}
			// An empty mask stream yields no SMask. This covers both an all-opaque alpha channel,
			// which DisconnectControl truncates, and unsupported palette depths.
			if (pdfBlockStream != null && pdfBlockStream.Length > 0L)
			{
				PdfCosStream pdfCosStream3 = new PdfCosStream();
				pdfCosStream3[PdfNames.Width] = new PdfCosNumber((double)this.m_width);
				pdfCosStream3[PdfNames.Height] = new PdfCosNumber((double)this.m_height);
				pdfCosStream3[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
				pdfCosStream3[PdfNames.Filter] = PdfNames.FlateDecode;
				pdfCosStream3[PdfNames.Subtype] = PdfNames.Image;
				pdfCosStream3[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				pdfCosStream3.InternalStream = Filter.ConnectToolbox(pdfBlockStream);
				pdfCosStream[PdfNames.SMask] = pdfCosStream3;
			}
			return pdfCosStream;
		}

		/// <summary>
		/// Reads one row at a time and writes only each pixel's colour bytes to the result. Each
		/// alpha sample goes to smaskData, and the mask is emptied when every pixel is opaque.
		/// Example: width 10, RGBA at 8 bits reads 40 bytes and writes 30 per row.
		/// </summary>
		private PdfBlockStream DisconnectControl(Stream data, Stream smaskData)
		{
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			bool flag = false;
			int num = (this.m_colorType != 4) ? 3 : 1;
			int count = (num + 1) * this.m_width * this.m_bitsPerComponent / 8;
			int count2 = num * this.m_width * this.m_bitsPerComponent / 8;
			byte[] buffer = new byte[count];
			byte[] buffer2 = new byte[count2];
			// At depths other than 8 and 16, b stays at 255, so every pixel is recorded as opaque.
			byte b = 255;
			while (data.Read(buffer, 0, buffer.Length) > 0)
			{
				for (int i = 0; i < this.m_width; i++)
				{
					Array.Copy(buffer, i * (num + 1) * this.m_bitsPerComponent / 8, buffer2, i * num * this.m_bitsPerComponent / 8, num * this.m_bitsPerComponent / 8);
				}
				if (smaskData != null)
				{
					for (int j = 0; j < this.m_width; j++)
					{
						if (this.m_bitsPerComponent == 8)
						{
							b = buffer[j * (num + 1) + num];
						}
						if (this.m_bitsPerComponent == 16)
						{
							// For 16-bit samples only the first byte of the alpha pair is kept as
							// the mask value.
							byte b2 = buffer[j * (num + 1) * 16 / 8 + num * 16 / 8];
							byte b3 = buffer[j * (num + 1) * 16 / 8 + num * 16 / 8 + 1];
							b = b2;
						}
						smaskData.WriteByte(b);
						if (b != 255)
						{
							flag = true;
						}
					}
				}
				pdfBlockStream.Write(buffer2, 0, buffer2.Length);
			}
			if (!flag)
			{
				smaskData.SetLength(0L);
			}
			pdfBlockStream.Position = 0L;
			return pdfBlockStream;
		}

		/// <summary>
		/// Compares the first eight bytes with the fixed PNG signature. A short read leaves zero
		/// bytes in the buffer, so the check fails.
		/// </summary>
		internal static bool TestProcess(Stream stream)
		{
			byte[] array = new byte[8];
			stream.Read(array, 0, 8);
			return array[0] == 137 && array[1] == 80 && array[2] == 78 && array[3] == 71 && array[4] == 13 && array[5] == 10 && array[6] == 26 && array[7] == 10;
		}

		private int m_width;

		private int m_height;

		private int m_colorType;

		private int m_bitsPerComponent;

		/// <summary>
		/// Created in the constructor. Pixel chunks accumulate here, and the stream is then
		/// rewritten in place by ExtractOutline and replaced by ConnectToolbox.
		/// </summary>
		private PdfBlockStream m_imageStream;

		private PdfBlockStream m_imageColorStream;

		/// <summary>
		/// Stays null when the file has no transparency chunk; ConnectToolbox tests for that before
		/// building a palette mask.
		/// </summary>
		private PdfBlockStream m_imageAlphaStream;

		/// <summary>
		/// Set from the header's interlace byte; an interlaced image never takes the predictor
		/// pass-through in ConnectToolbox.
		/// </summary>
		private bool m_interlaced;
	}
}
