/*
 * Holds one image taken from a PDF content stream: its COS stream, a sample stream, size, color
 * space, masks and placement corners. Save exports the samples as native bytes, raw samples, TIFF
 * or PNG, converting color spaces it has no direct photometric or PNG mapping for to RGB pixel by
 * pixel. A second path edits the samples in place. NavigatePage turns a PdfColor into fill bytes
 * in the image's own color space and stores them in m_r, m_g, m_b and m_k. CleanSolution,
 * SortBuilder and ClearServer then write those bytes into the first strip of the sample stream, so
 * NavigatePage must run first or the fill is all zero.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.IO;
using MivaFen.Imaging;
using MivaFen.Graphics;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Imaging.Png;
using System.ComponentModel;
using MivaFen.Core.Exceptions;

namespace MivaFen.Content
{
	public class PdfVisualImage
	{
		private PdfCosStream m_stream = null;

		private bool m_bIsImageMask = false;
		private PdfVisualImageFormat m_imageFormat;
		private PdfStream m_imageStream = null;
		private int m_width;
		private int m_height;
		private double m_displayWidth;
		private double m_displayHeight;
		private double m_dpiX;
		private double m_dpiY;
		private PdfVisualImage m_mask;
		private string m_sImageID;
		private MivaFen.Graphics.PdfColorSpace m_colorSpace;
		private PdfPoint[] m_imageCorners;
		private int[] m_chromaKeyMask;
		private int m_bitsPerComponent;
		private byte[] m_palette;
		private byte m_r = 0;
		private byte m_g = 0;
		private byte m_b = 0;
		private byte m_k = 0;

		internal PdfVisualImage()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfVisualImage(PdfVisualImage source)
			: this()
		{
			// Shares the COS stream, corners, chroma key and color space with the source, but
			// clones the sample stream and copies the mask recursively; the palette and the fill
			// bytes keep their defaults.
			this.m_stream = source.m_stream;
			this.m_bIsImageMask = source.m_bIsImageMask;
			this.m_imageFormat = source.m_imageFormat;
			this.m_width = source.m_width;
			this.m_height = source.m_height;
			this.m_displayWidth = source.m_displayWidth;
			this.m_displayHeight = source.m_displayHeight;
			this.m_dpiX = source.m_dpiX;
			this.m_dpiY = source.m_dpiY;
			this.m_sImageID = source.m_sImageID;
			this.m_imageCorners = source.m_imageCorners;
			this.m_imageStream = source.m_imageStream.Clone();
			this.m_bitsPerComponent = source.m_bitsPerComponent;
			this.m_colorSpace = source.m_colorSpace;
			this.m_chromaKeyMask = source.m_chromaKeyMask;

			if (source.m_mask != null)
			{
				this.m_mask = new PdfVisualImage(source.m_mask);
			}
		}

		public PdfCosStream CosStream
		{
			get { return this.m_stream; }
			internal set { this.m_stream = value; }
		}

		public bool IsImageMask
		{
			get { return this.m_bIsImageMask; }
			internal set { this.m_bIsImageMask = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Interpolate
		{
			get
			{
				bool bInterpolate = false;

				// The value is false when /Interpolate is absent or is not a boolean.
				PdfCosBoolean interpolateBoolean = this.m_stream[PdfNames.Interpolate] as PdfCosBoolean;

				if (interpolateBoolean != null)
				{
					bInterpolate = interpolateBoolean.Value;
				}

				return bInterpolate;
			}
		}

		public PdfVisualImageFormat ImageFormat
		{
			get { return this.m_imageFormat; }
			internal set { this.m_imageFormat = value; }
		}

		public int Width
		{
			get { return this.m_width; }
			internal set { this.m_width = value; }
		}

		public int Height
		{
			get { return this.m_height; }
			internal set { this.m_height = value; }
		}

		public double DisplayWidth
		{
			get
			{
				return this.m_displayWidth;
			}
			internal set
			{
				this.m_displayWidth = value;
			}
		}

		public double DisplayHeight
		{
			get
			{
				return this.m_displayHeight;
			}
			internal set
			{
				this.m_displayHeight = value;
			}
		}

		public double DpiX
		{
			get { return this.m_dpiX; }
			internal set { this.m_dpiX = value; }
		}

		public double DpiY
		{
			get { return this.m_dpiY; }
			internal set { this.m_dpiY = value; }
		}

		public string ImageID
		{
			get { return this.m_sImageID; }
			internal set { this.m_sImageID = value; }
		}

		public PdfPoint[] ImageCorners
		{
			get { return this.m_imageCorners; }
			internal set
			{
				this.m_imageCorners = value;
				
				// Display width is the distance from corner 0 to corner 1 and height from corner 0
				// to corner 3, so the array needs at least four points; corners (0,0) and (3,4)
				// give a width of 5.
				this.m_displayWidth = Math.Sqrt((m_imageCorners[0].X - m_imageCorners[1].X) * (m_imageCorners[0].X - m_imageCorners[1].X) + (m_imageCorners[0].Y - m_imageCorners[1].Y) * (m_imageCorners[0].Y - m_imageCorners[1].Y));
				this.m_displayHeight = Math.Sqrt((m_imageCorners[0].X - m_imageCorners[3].X) * (m_imageCorners[0].X - m_imageCorners[3].X) + (m_imageCorners[0].Y - m_imageCorners[3].Y) * (m_imageCorners[0].Y - m_imageCorners[3].Y));
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfStream ImageStream
		{
			get { return this.m_imageStream; }
			set { this.m_imageStream = value; }
		}

		public PdfVisualImage Mask
		{
			get { return this.m_mask; }
			internal set { this.m_mask = value; }
		}

		public int[] ChromaKeyMask
		{
			get { return this.m_chromaKeyMask; }
			internal set { this.m_chromaKeyMask = value; }
		}

		public int BitsPerComponent
		{
			get { return this.m_bitsPerComponent; }
			internal set { this.m_bitsPerComponent = value; }
		}

		public MivaFen.Graphics.PdfColorSpace ColorSpace
		{
			get { return this.m_colorSpace; }
			internal set { this.m_colorSpace = value; }
		}

		public byte[] Palette
		{
			get { return this.m_palette; }
			internal set { this.m_palette = value; }
		}

		public void Save(Stream stream, PdfVisualImageSaveFormat imageSaveFormat)
		{
			// Every format reads m_imageStream, including the Native branch and the reset at the
			// end.
			if (this.m_imageStream == null)
			{
				throw new InvalidOperationException("Image data is not available.");
			}

			if (imageSaveFormat == PdfVisualImageSaveFormat.Native)
			{
				// Native output is the stored stream as it is; the position is rewound so the next
				// Save starts from the first byte.
				this.m_imageStream.WriteTo(stream);
				this.m_imageStream.Position = 0;
				return;
			}

			PdfStream imageData = this.m_imageStream;

			if (this.m_imageFormat == PdfVisualImageFormat.Jpeg || this.m_imageFormat == PdfVisualImageFormat.Jpeg2000)
			{
				// For JPEG and JPEG 2000 the samples come from a stream that
				// PdfImageDecoder.BatchBuildTeltanex builds from the COS stream rather than from
				// m_imageStream.
				imageData = PdfImageDecoder.BatchBuildTeltanex(this.m_stream).ImageStream;
			}

			switch (imageSaveFormat)
			{
				case PdfVisualImageSaveFormat.Raw:
					{
						imageData.WriteTo(stream);
						break;
					}
				case PdfVisualImageSaveFormat.Tiff:
				case PdfVisualImageSaveFormat.TiffZipCompressed:
				case PdfVisualImageSaveFormat.TiffLzwCompressed:
					{
						// The save format's enum value itself is passed on as the TIFF compression
						// argument.
						WriteTiff(imageData, stream, (int)imageSaveFormat);
						break;
					}
				case PdfVisualImageSaveFormat.Png:
					{
						WritePng(imageData, stream);
						break;
					}
			}

			// Only m_imageStream is rewound here, not a separate stream used for JPEG data;
			// formats not matched above write nothing.
			this.m_imageStream.Position = 0;
		}

		private void WriteTiff(PdfStream iamgeStream, System.IO.Stream stream, int compression)
		{
			// A missing color space is treated as gray, and an ICC-based space is replaced by its
			// alternate's type, so an ICC space with an RGB alternate is written as RGB with its
			// samples unchanged.
			MivaFen.Graphics.PdfColorSpaceType colorSpaceType = MivaFen.Graphics.PdfColorSpaceType.Gray;

			if (this.m_colorSpace != null)
			{
				colorSpaceType = this.m_colorSpace.Type;
			}

			if (colorSpaceType == MivaFen.Graphics.PdfColorSpaceType.IccBased)
			{
				colorSpaceType = ((MivaFen.Graphics.PdfIccColorSpace)this.m_colorSpace).AlternateColorSpace.Type;
			}

			if (this.m_bitsPerComponent == 1 && colorSpaceType == MivaFen.Graphics.PdfColorSpaceType.Gray)
			{
				// One-bit gray data is CCITT encoded before it is wrapped in TIFF.
				CcittEncoder ccittEncoder = new CcittEncoder(this.m_width, this.m_height, iamgeStream, true);

				PdfBlockStream ccittData = ccittEncoder.Encode();

				// TIFF photometric 1 is BlackIsZero and 0 is WhiteIsZero; an /ImageMask entry
				// decides this when present, otherwise /BlackIs1 in /DecodeParms does, and the
				// default is 1.
				short photometricInterpretation = 1;

				if (this.m_stream[PdfNames.ImageMask] != null)
				{
					photometricInterpretation = (short)(this.m_stream.ViewDomain("ImageMask", false) ? 0 : 1);
				}
				else
				{
					PdfCosDictionary decodeParmsDictionary = this.m_stream[PdfNames.DecodeParms] as PdfCosDictionary;

					if (decodeParmsDictionary != null)
					{
						photometricInterpretation = (short)(decodeParmsDictionary.ViewDomain("BlackIs1", false) ? 0 : 1);
					}
				}

				new TiffEncoder(this.m_width, this.m_height, ccittData) { BitsPerComponent = this.m_bitsPerComponent, PhotometricInterpretation = photometricInterpretation }.EncodeFrame(stream, 3, compression, 0);
			}
			else
			{
				TiffEncoder tiffEncoder = new TiffEncoder(this.m_width, this.m_height, iamgeStream);

				tiffEncoder.BitsPerComponent = this.m_bitsPerComponent;

				// This switch reads the resolved colour space type, so a null colour space is
				// written as gray.
				switch (colorSpaceType)
				{
					case MivaFen.Graphics.PdfColorSpaceType.Rgb:
					case MivaFen.Graphics.PdfColorSpaceType.CalRgb:
						{
							// TIFF photometric values: 2 is RGB, 1 is BlackIsZero gray, 3 is
							// palette and 5 is separated (CMYK).
							tiffEncoder.PhotometricInterpretation = 2;
							break;
						}
					case MivaFen.Graphics.PdfColorSpaceType.Gray:
					case MivaFen.Graphics.PdfColorSpaceType.CalGray:
						{
							tiffEncoder.PhotometricInterpretation = 1;
							break;
						}
					case MivaFen.Graphics.PdfColorSpaceType.Indexed:
						{
							tiffEncoder.PhotometricInterpretation = 3;

							((PdfIndexedColorSpace)this.m_colorSpace).Init();

							tiffEncoder.Palette = ((PdfIndexedColorSpace)this.m_colorSpace).RgbColorTable;

							break;
						}
					case MivaFen.Graphics.PdfColorSpaceType.Cmyk:
						{
							tiffEncoder.PhotometricInterpretation = 5;
							break;
						}
					default:
						{
							// Any other space, including an ICC space whose alternate lands here,
							// is converted to 8-bit RGB through m_colorSpace.ConvertToRgb, one
							// pixel at a time.
							PdfBlockStream rgbData = new PdfBlockStream();

							byte[] rgb = new byte[3];
							// Each component is read as one byte and scaled to 0..1, so a byte of
							// 255 becomes 1.0 and 51 becomes 0.2.
							byte[] colorComponents = new byte[this.m_colorSpace.ColorComponentCount];
							double[] normalizedColorComponents = new double[this.m_colorSpace.ColorComponentCount];

							for (int row = 0; row < this.m_height; row++)
							{
								for (int column = 0; column < this.m_width; column++)
								{
									iamgeStream.Read(colorComponents, 0, colorComponents.Length);

									for (int i = 0; i < normalizedColorComponents.Length; i++)
									{
										normalizedColorComponents[i] = colorComponents[i] / 255d;
									}

									this.m_colorSpace.ConvertToRgb(normalizedColorComponents, 0, rgb, 0);

									rgbData.Write(rgb, 0, 3);
								}
							}

							rgbData.Position = 0;

							tiffEncoder.Input = rgbData;
							tiffEncoder.PhotometricInterpretation = 2;

							break;
						}
				}

				tiffEncoder.EncodeFrame(stream, 3, compression, 0);
			}
		}

		private void WritePng(PdfStream iamgeStream, System.IO.Stream stream)
		{
			bool useColorKeyMask = false;

			PdfStream maskStream = null;

			// A soft mask is used only when it matches the image size and has 8 bits per
			// component; its bytes then become the alpha channel one to one.
			if (this.m_mask != null)
			{
				if (this.m_mask.Width == this.Width && this.m_mask.Height == this.Height && this.m_mask.BitsPerComponent == 8)
				{
					maskStream = this.m_mask.m_imageStream;
					maskStream.Position = 0;
					useColorKeyMask = true;
				}
			}

			// The chroma key needs at least six entries, read as min/max pairs for the first three
			// components.
			if (this.m_chromaKeyMask != null && this.m_chromaKeyMask.Length >= 6)
			{
				useColorKeyMask = true;
			}

			MivaFen.Graphics.PdfColorSpaceType colorSpaceType = MivaFen.Graphics.PdfColorSpaceType.Gray;

			if (this.m_colorSpace != null)
			{
				colorSpaceType = this.m_colorSpace.Type;
			}

			if (colorSpaceType == MivaFen.Graphics.PdfColorSpaceType.IccBased)
			{
				colorSpaceType = ((MivaFen.Graphics.PdfIccColorSpace)this.m_colorSpace).AlternateColorSpace.Type;
			}

			switch (colorSpaceType)
			{
				case MivaFen.Graphics.PdfColorSpaceType.Rgb:
				case MivaFen.Graphics.PdfColorSpaceType.CalRgb:
				case MivaFen.Graphics.PdfColorSpaceType.Gray:
				case MivaFen.Graphics.PdfColorSpaceType.CalGray:
				case MivaFen.Graphics.PdfColorSpaceType.Indexed:
					{
						// RGBA expansion depends on the color space's own type, so an ICC space
						// with an RGB alternate skips it even though it reaches this branch.
						if (this.m_colorSpace != null && useColorKeyMask)
						{
							if (this.m_colorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Rgb || this.m_colorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.CalRgb)
							{
								byte[] rgba = new byte[4];

								iamgeStream.Position = 0;

								PdfBlockStream rgbaData = new PdfBlockStream();

								for (int i = 0; i < m_width * m_height; i++)
								{
									iamgeStream.Read(rgba, 0, 3);

									// When both a soft mask and a chroma key are present, the soft
									// mask supplies alpha and the key is ignored.
									if (maskStream != null)
									{
										rgba[3] = (byte)maskStream.ReadByte();
									}
									else
									{
										byte alpha = 255;

										// A pixel is transparent only when all three channels fall
										// inside their ranges; with a key of
										// 250,255,250,255,250,255 the pixel (252,251,255) gets
										// alpha 0 and (249,251,255) stays opaque.
										if (rgba[0] >= m_chromaKeyMask[0] && rgba[0] <= m_chromaKeyMask[1] && rgba[1] >= m_chromaKeyMask[2] && rgba[1] <= m_chromaKeyMask[3] && rgba[2] >= m_chromaKeyMask[4] && rgba[2] <= m_chromaKeyMask[5])
										{
											alpha = 0;
										}

										rgba[3] = alpha;
									}

									rgbaData.Write(rgba, 0, rgba.Length);
								}

								rgbaData.Position = 0;

								iamgeStream = rgbaData;
							}
						}

						PngEncoder encoder = new PngEncoder(this.m_width, this.m_height, iamgeStream);
						encoder.BitsPerComponent = this.m_bitsPerComponent;

						if (this.m_colorSpace == null)
						{
							encoder.ColorSpaceType = MivaFen.Graphics.PdfColorSpaceType.Gray;
						}
						else
						{
							// The encoder gets the actual space type, so an ICC-based image is
							// passed on as IccBased, not as its alternate.
							encoder.ColorSpaceType = this.m_colorSpace.Type;

							if (this.m_colorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Indexed)
							{
								((PdfIndexedColorSpace)this.m_colorSpace).Init();
								// As in WriteTiff, Init must run before the RGB palette table is
								// read.
								encoder.DeleteNode = ((PdfIndexedColorSpace)this.m_colorSpace).RgbColorTable;
							}
						}

						encoder.Encode(stream);

						break;
					}
				default:
					{
						PdfBlockStream rgbData = new PdfBlockStream();

						int samplesPerPixel = 3;
						// With a soft mask each pixel carries a fourth byte; ConvertToRgb fills
						// the first three and the mask supplies the fourth.
						if (maskStream != null) samplesPerPixel++;

						byte[] rgb = new byte[samplesPerPixel];

						// As in the TIFF path, each component is one byte scaled to 0..1 before
						// conversion.
						byte[] colorComponents = new byte[this.m_colorSpace.ColorComponentCount];
						double[] normalizedColorComponents = new double[this.m_colorSpace.ColorComponentCount];

						for (int row = 0; row < this.m_height; row++)
						{
							for (int column = 0; column < this.m_width; column++)
							{
								iamgeStream.Read(colorComponents, 0, colorComponents.Length);

								for (int i = 0; i < normalizedColorComponents.Length; i++)
								{
									normalizedColorComponents[i] = colorComponents[i] / 255d;
								}

								this.m_colorSpace.ConvertToRgb(normalizedColorComponents, 0, rgb, 0);

								if (maskStream != null)
								{
									rgb[3] = (byte)maskStream.ReadByte();
								}

								rgbData.Write(rgb, 0, samplesPerPixel);
							}
						}

						rgbData.Position = 0;

						PngEncoder encoder = new PngEncoder(this.m_width, this.m_height, rgbData);

						encoder.BitsPerComponent = this.m_bitsPerComponent;

						encoder.Encode(stream);

						break;
					}
			}

			// The mask stream belongs to the mask image, so it is rewound to leave it readable for
			// later saves.
			if (maskStream != null) maskStream.Position = 0;
		}

		internal void NavigatePage(MivaFen.Graphics.PdfColor color)
		{
			// The fill bytes are reset first, so a null color, or a null color space on an image
			// that is not a mask, leaves an all-zero fill.
			m_r = m_g = m_b = m_k = 0;

			MivaFen.Graphics.PdfColorSpace cs = this.m_colorSpace;

			if (cs == null)
			{
				if (this.m_bIsImageMask)
				{
					cs = PdfGrayColorSpace.Instance;
				}
			}

			if (color != null && cs != null)
			{
				// Every case except CMYK works from the color's RGB form.
				PdfRgbColor rgbColor = color.ToRgbColor();

				switch (cs.Type)
				{
					case MivaFen.Graphics.PdfColorSpaceType.Rgb:
					case MivaFen.Graphics.PdfColorSpaceType.CalRgb:
						{
							this.m_r = rgbColor.R;
							this.m_g = rgbColor.G;
							this.m_b = rgbColor.B;
							break;
						}
					case MivaFen.Graphics.PdfColorSpaceType.Gray:
					case MivaFen.Graphics.PdfColorSpaceType.CalGray:
						{
							// Gray is the plain average of the RGB channels: (30+60+90)/3 = 60.
							// For an image mask a gray of 0 becomes 255 and any other value
							// becomes 0.
							this.m_r = (byte)((rgbColor.R + rgbColor.G + rgbColor.B) / 3);

							if (this.m_bIsImageMask) this.m_r = (byte)(this.m_r == 0 ? 255 : 0);

							break;
						}
					case MivaFen.Graphics.PdfColorSpaceType.Cmyk:
						{
							// A CMYK image takes its fill only from a color that is itself CMYK;
							// each component is scaled to a byte and rounded, so 0.5 gives 128.
							if (color.ColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Cmyk)
							{
								PdfCmykColor cmykColor = (PdfCmykColor)(PdfColor)color;

								this.m_r = (byte)(cmykColor.C * 255d + 0.5);
								this.m_g = (byte)(cmykColor.M * 255d + 0.5);
								this.m_b = (byte)(cmykColor.Y * 255d + 0.5);
								this.m_k = (byte)(cmykColor.K * 255d + 0.5);
							}

							break;
						}
					case MivaFen.Graphics.PdfColorSpaceType.Indexed:
						{
							double[] cr = new double[1];
							PdfIndexedColorSpace idx = (PdfIndexedColorSpace)cs;
							idx.Init();

							// For indexed images m_r receives a palette index, not a color; bit
							// depths other than 1 and 8 leave it at 0.
							switch (m_bitsPerComponent)
							{
								case 1:
									{
										cr[0] = 0;
										PdfRgbColor rgbColor0 = idx.CloneReference(cr);
										cr[0] = 1;
										PdfRgbColor rgbColor1 = idx.CloneReference(cr);

										// With one bit per index the color must equal palette
										// entry 0 or 1, which become fill bytes 0 and 255; a color
										// matching neither leaves 0.
										if (rgbColor0.Equals(rgbColor))
										{
											this.m_r = 0;
											break;
										}
										if (rgbColor1.Equals(rgbColor))
										{
											this.m_r = 255;
											break;
										}
										break;
									}
								case 8:
									{
										byte[] rgbLookupTable = idx.RgbColorTable;

										int count = rgbLookupTable.Length / 3;
										// The table holds three bytes per entry and the first
										// exact RGB match wins; with no match m_r stays 0.
										for (int i = 0; i < count; i++)
										{
											if (rgbLookupTable[i * 3] == rgbColor.R && rgbLookupTable[i * 3 + 1] == rgbColor.G && rgbLookupTable[i * 3 + 2] == rgbColor.B)
											{
												m_r = (byte)i;
												break;
											}
										}
										break;
									}
							}
							break;
						}
				}
			}
		}

		/// <summary>
		/// Fills the whole first strip with the fill bytes from NavigatePage.
		/// </summary>
		internal void CleanSolution()
		{
			byte[] buffer = ((PdfImageStream)m_imageStream).Strips[0];
			// An all-zero fill clears the strip at once, whatever the pixel layout.
			if (this.m_r == 0 && this.m_g == 0 && this.m_b == 0 && this.m_k == 0)
			{
				Array.Clear(buffer, 0, buffer.Length);
				return;
			}

			// Image masks and images with no color space use the bits per component as bits per
			// pixel; otherwise it is bits per component times component count, so 8-bit RGB gives
			// 24.
			int bitsPerPixel = m_bitsPerComponent;
			if (!m_bIsImageMask && m_colorSpace != null)
			{
				bitsPerPixel = m_bitsPerComponent * m_colorSpace.ColorComponentCount;
			}

			switch (bitsPerPixel)
			{
				case 1:
					{
						// At one bit per pixel any nonzero m_r sets every bit and zero clears
						// them.
						byte clearValue = (byte)(m_r == 0 ? 0 : 255);
						for (int i = 0; i < buffer.Length; i++)
						{
							buffer[i] = clearValue;
						}
						break;
					}
				case 8:
					{
						byte clearValue = m_r;
						for (int i = 0; i < buffer.Length; i++)
						{
							buffer[i] = clearValue;
						}
						break;
					}
				case 24:
					{
						byte[] rgb = { m_r, m_g, m_b };
						// Whole pixels are written; if the strip length is not a multiple of 3 (or
						// of 4 below), the trailing bytes keep their old value.
						for (int i = 0; i < buffer.Length / 3; i++)
						{
							Buffer.BlockCopy(rgb, 0, buffer, 3 * i, 3);
						}
						break;
					}
				case 32:
					{
						byte[] rgbk = { m_r, m_g, m_b, m_k };
						for (int i = 0; i < buffer.Length / 4; i++)
						{
							Buffer.BlockCopy(rgbk, 0, buffer, 4 * i, 4);
						}
						break;
					}
				default:
					{
						// Any other bits-per-pixel value clears the strip instead of filling it.
						Array.Clear(buffer, 0, buffer.Length);
						break;
					}
			}
		}

		/// <summary>
		/// Fills the rectangle from (startX, startY) to (endX, endY) one row at a time; both ends
		/// are inclusive.
		/// </summary>
		internal void SortBuilder(int startX, int startY, int endX, int endY)
		{
			for (int y = startY; y <= endY; y++)
			{
				ClearServer(startX, endX, y);
			}
		}

		/// <summary>
		/// Fills pixels startX through endX of row y with the fill bytes; the row start is found
		/// from m_width, so rows are taken as tightly packed.
		/// </summary>
		internal void ClearServer(int startX, int endX, int y)
		{
			// An endX of -1 means there is nothing to fill in this row.
			if (endX == -1)
				return;

			// Reversed bounds are swapped, so the span 7..3 fills pixels 3 to 7.
			if (endX < startX)
			{
				int temp = endX;
				endX = startX;
				startX = temp;
			}

			// Unlike CleanSolution, masks and images with no color space are always treated as one
			// bit per pixel here.
			int bitsPerPixel = 1;
			if (!m_bIsImageMask && m_colorSpace != null)
			{
				bitsPerPixel = m_bitsPerComponent * m_colorSpace.ColorComponentCount;
			}

			switch (bitsPerPixel)
			{
				case 1:
					{
						ClearPixels1Bit(startX, endX, y);
						break;
					}
				case 2:
					{
						ClearPixels2Bit(startX, endX, y);
						break;
					}
				case 4:
					{
						ClearPixels4Bit(startX, endX, y);
						break;
					}
				case 8:
					{
						ClearPixels8Bit(startX, endX, y);
						break;
					}
				case 16:
					{
						ClearPixels16Bit(startX, endX, y);
						break;
					}
				case 24:
					{
						ClearPixels24Bit(startX, endX, y);
						break;
					}
				case 32:
					{
						ClearPixels32Bit(startX, endX, y);
						break;
					}
				case 48:
					{
						ClearPixels48Bit(startX, endX, y);
						break;
					}
				default:
					{
						// Pixel sizes without a writer, such as 12 bits for three 4-bit
						// components, throw instead of being filled.
						throw new PdfUnsupportedDataException("Unsupported PDF file. Bits Per Component is invalid");
					}
			}
		}

		/// <summary>
		/// Pixels are packed eight per byte with the first pixel in the high bit. For width 30, y=1
		/// and pixels 10..25: the row is 4 bytes, so the first byte is 5 at bit offset 2; that byte
		/// takes 6 pixels, one full byte takes 8, and the last 2 use mask 0xC0.
		/// </summary>
		private void ClearPixels1Bit(int startX, int endX, int y)
		{
			PdfImageStream imageStream = (m_imageStream as PdfImageStream);

			int remainingLength = endX - startX + 1;

			int position = ((m_width + 7) / 8) * y + startX / 8;

			int imagePixel = startX % 8;

			byte maskValue = imageStream.Strips[0][position];
			int pixelsToClear = Math.Min(remainingLength, 8 - imagePixel);

			// Builds a run of set bits from the start pixel through the last pixel cleared in this
			// byte; for startX%8 = 2 and 3 pixels, 0xFF>>2 = 0x3F masked with 0xFF<<(8-5) = 0x7F8
			// gives 0x38.
			int mask = 0xFF >> imagePixel;
			mask &= 0xFF << (8 - (imagePixel + pixelsToClear));

			// In partial bytes a zero fill clears the masked bits and any other fill sets them;
			// bits outside the span stay unchanged.
			if (m_r == 0)
			{
				mask = ~mask;
				maskValue = (byte)(maskValue & mask);
			}
			else
			{
				maskValue = (byte)(maskValue | mask);
			}

			imageStream.Strips[0][position] = maskValue;
			position++;
			remainingLength -= pixelsToClear;

			// Full bytes in the middle of the span receive m_r as they are.
			while (remainingLength >= 8)
			{
				imageStream.Strips[0][position] = m_r;
				position++;
				remainingLength -= 8;
			}

			if (remainingLength > 0)
			{
				maskValue = imageStream.Strips[0][position];

				// The trailing partial byte covers pixels from its high bit down, so two pixels
				// give 0xC0.
				mask = 0xFF << (8 - remainingLength);

				if (m_r == 0)
				{
					mask = ~mask;
					maskValue = (byte)(maskValue & mask);
				}
				else
				{
					maskValue = (byte)(maskValue | mask);
				}
				imageStream.Strips[0][position] = maskValue;
			}
		}

		private void ClearPixels2Bit(int startX, int endX, int y)
		{
			PdfImageStream imageStream = (m_imageStream as PdfImageStream);

			int remainingLength = endX - startX + 1;

			// Four pixels per byte, so a row of width 10 takes 3 bytes and pixel 5 is the second
			// pixel in byte 1.
			int position = ((m_width + 3) / 4) * y + startX / 4;

			// The bit offset within the byte is two bits per pixel, while pixelsToClear and the
			// trailing count below are in pixels, so masks use two bits for each.
			int imagePixel = (startX % 4) * 2;

			byte maskValue = imageStream.Strips[0][position];
			int pixelsToClear = Math.Min(remainingLength, (8 - imagePixel) / 2);

			int mask = 0xFF >> imagePixel;
			mask &= 0xFF << (8 - (imagePixel + pixelsToClear * 2));

			if (m_r == 0)
			{
				mask = ~mask;
				maskValue = (byte)(maskValue & mask);
			}
			else
			{
				maskValue = (byte)(maskValue | mask);
			}

			imageStream.Strips[0][position] = maskValue;
			position++;
			remainingLength -= pixelsToClear;

			// Full bytes cover four pixels each and get m_r unchanged.
			while (remainingLength >= 4)
			{
				imageStream.Strips[0][position] = m_r;
				position++;
				remainingLength -= 4;
			}

			if (remainingLength > 0)
			{
				maskValue = imageStream.Strips[0][position];

				mask = 0xFF << (8 - remainingLength * 2);

				if (m_r == 0)
				{
					mask = ~mask;
					maskValue = (byte)(maskValue & mask);
				}
				else
				{
					maskValue = (byte)(maskValue | mask);
				}
				imageStream.Strips[0][position] = maskValue;
			}
		}

		private void ClearPixels4Bit(int startX, int endX, int y)
		{
			PdfImageStream imageStream = (m_imageStream as PdfImageStream);

			int remainingLength = endX - startX + 1;

			// Two pixels per byte with the first in the high nibble; width 5 gives 3 bytes per
			// row.
			int position = ((m_width + 1) / 2) * y + startX / 2;

			// imagePixel is a bit offset, 0 or 4, and the mask is four bits for each pixel.
			int imagePixel = (startX % 2) * 4;

			byte maskValue = imageStream.Strips[0][position];
			int pixelsToClear = Math.Min(remainingLength, (8 - imagePixel) / 4);

			int mask = 0xFF >> imagePixel;
			mask &= 0xFF << (8 - (imagePixel + pixelsToClear * 4));

			if (m_r == 0)
			{
				mask = ~mask;
				maskValue = (byte)(maskValue & mask);
			}
			else
			{
				maskValue = (byte)(maskValue | mask);
			}

			imageStream.Strips[0][position] = maskValue;
			position++;
			remainingLength -= pixelsToClear;

			while (remainingLength >= 2)
			{
				imageStream.Strips[0][position] = m_r;
				position++;
				remainingLength -= 2;
			}

			if (remainingLength > 0)
			{
				maskValue = imageStream.Strips[0][position];

				mask = 0xFF << (8 - remainingLength * 4);

				if (m_r == 0)
				{
					mask = ~mask;
					maskValue = (byte)(maskValue & mask);
				}
				else
				{
					maskValue = (byte)(maskValue | mask);
				}
				imageStream.Strips[0][position] = maskValue;
			}
		}

		private void ClearPixels8Bit(int startX, int endX, int y)
		{
			PdfImageStream imageStream = (m_imageStream as PdfImageStream);

			// One byte per pixel: pixel (4, 2) in a 10-wide image is byte 24.
			int position = m_width * y + startX;

			for (int j = startX; j <= endX; j++)
			{
				imageStream.Strips[0][position++] = m_r;
			}
		}

		private void ClearPixels16Bit(int startX, int endX, int y)
		{
			PdfImageStream imageStream = (m_imageStream as PdfImageStream);

			// Two bytes per pixel receive m_r then m_g.
			int position = m_width * 2 * y + 2 * startX;

			for (int j = startX; j <= endX; j++)
			{
				imageStream.Strips[0][position++] = m_r;
				imageStream.Strips[0][position++] = m_g;
			}
		}

		private void ClearPixels24Bit(int startX, int endX, int y)
		{
			PdfImageStream imageStream = (m_imageStream as PdfImageStream);

			// Three bytes per pixel in R, G, B order.
			int position = m_width * 3 * y + 3 * startX;

			for (int j = startX; j <= endX; j++)
			{
				imageStream.Strips[0][position++] = m_r;
				imageStream.Strips[0][position++] = m_g;
				imageStream.Strips[0][position++] = m_b;
			}
		}

		private void ClearPixels32Bit(int startX, int endX, int y)
		{
			PdfImageStream imageStream = (m_imageStream as PdfImageStream);

			// Four bytes per pixel; m_k fills the fourth byte, so it matters only for CMYK fills.
			int position = m_width * 4 * y + 4 * startX;

			for (int j = startX; j <= endX; j++)
			{
				imageStream.Strips[0][position++] = m_r;
				imageStream.Strips[0][position++] = m_g;
				imageStream.Strips[0][position++] = m_b;
				imageStream.Strips[0][position++] = m_k;
			}
		}

		private void ClearPixels48Bit(int startX, int endX, int y)
		{
			PdfImageStream imageStream = (m_imageStream as PdfImageStream);

			// Six bytes per pixel: m_r, m_g and m_b are each written twice, filling both bytes of
			// a 16-bit sample.
			int position = m_width * 6 * y + 6 * startX;

			for (int j = startX; j <= endX; j++)
			{
				imageStream.Strips[0][position++] = m_r;
				imageStream.Strips[0][position++] = m_r;
				imageStream.Strips[0][position++] = m_g;
				imageStream.Strips[0][position++] = m_g;
				imageStream.Strips[0][position++] = m_b;
				imageStream.Strips[0][position++] = m_b;
			}
		}
	}

	/// <summary>
	/// A read-only view of a list of images; ReadOnlyCollection wraps the list without copying it,
	/// so later changes to the list show through, and only code in this assembly can create one.
	/// </summary>
	public class PdfVisualImageCollection : System.Collections.ObjectModel.ReadOnlyCollection<PdfVisualImage>
	{
		internal PdfVisualImageCollection(System.Collections.Generic.IList<PdfVisualImage> list)
			: base(list)
		{
		}
	}
}
