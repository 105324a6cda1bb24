using System;
using System.IO;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Imaging.Png;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a raster image in an XObject of the subtype Image.
	/// </summary>
	public class PdfVisualImage
	{
		/// <summary>
		/// TIFF photometric interpretation values.
		/// </summary>
		const short PhotometricBlackIsZero = 1;
		const short PhotometricRgb = 2;
		const short PhotometricPalette = 3;
		const short PhotometricSeparated = 5;

		/// <summary>
		/// XObject containing the image's data and stream object containing the image's dictionary.
		/// </summary>
		PdfCosStream m_cosStream;
		/// <summary>
		/// Whether this image is an image mask (/ImageMask value is true).
		/// </summary>
		bool m_isImageMask;
		/// <summary>
		/// The format in which the image is stored in the PDF file.
		/// </summary>
		PdfVisualImageFormat m_imageFormat;
		/// <summary>
		/// The width of the image, in samples.
		/// </summary>
		int m_width;
		/// <summary>
		/// The height of the image, in samples.
		/// </summary>
		int m_height;

		/// <summary>
		/// The displayed width of the image.
		/// </summary>
		double m_displayWidth;
		/// <summary>
		/// The displayed height of the image.
		/// </summary>
		double m_displayHeight;

		/// <summary>
		/// The horizontal resolution of the image based on width, in dots per inch (DPI).
		/// </summary>
		double m_dpiX;
		/// <summary>
		/// The vertical resolution of the image based on height, in dots per inch (DPI).
		/// </summary>
		double m_dpiY;
		/// <summary>
		/// Unique identifier for the image.
		/// </summary>
		string m_imageId;

		/// <summary>
		/// Page coordinates of corners of the image.
		/// </summary>
		PdfPoint[] m_imageCorners;

		/// <summary>
		/// Contains encoded image stream data.
		/// </summary>
		PdfStream m_imageStream;

		/// <summary>
		/// Stencil or opacity mask to be used in masking the current image.
		/// </summary>
		PdfVisualImage m_mask;

		/// <summary>
		/// An array of numbers specifying which range of colors in the sample data are eligible to paint in the mask.
		/// </summary>
		int[] m_chromaKeyMask;

		/// <summary>
		/// Number of bits used to represent each component of a sample.
		/// </summary>
		int m_bitsPerComponent;

		/// <summary>
		/// Color space the image samples are in.
		/// </summary>
		PdfColorSpace m_colorSpace;

		/// <summary>
		/// Color palette if color space is indexed.
		/// </summary>
		byte[] m_palette;

		/// <summary>
		/// Color components used to fill redacted image areas.
		/// </summary>
		byte m_redaction;
		/// <summary>
		/// These three bytes hold further fill components chosen by SetColor: for RGB they carry
		/// green and blue, for CMYK magenta, yellow and black, in the order they are written per
		/// pixel.
		/// </summary>
		byte m_cmyk;
		byte m_gray;
		byte m_blue;

		/// <summary>
		/// Initializes a new instance of the PdfVisualImage class.
		/// </summary>
		internal PdfVisualImage()
		{
			// All fill bytes start at zero, so Redact clears the data until SetColor picks another
			// color.
			m_redaction = m_cmyk = m_gray = m_blue = 0x00;
		}

		/// <summary>
		/// Initializes a new instance of the PdfVisualImage class by using an existing PdfVisualImage instance.
		/// </summary>
		/// <param name="source">The instance from which to initialize new instance.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfVisualImage(PdfVisualImage source) : this()
		{
			// The corners, color space and chroma-key array stay shared with the source; only the
			// image stream is cloned and the mask is copied recursively.
			m_cosStream = source.m_cosStream;
			m_isImageMask = source.m_isImageMask;
			m_imageFormat = source.m_imageFormat;
			m_width = source.m_width;
			m_height = source.m_height;
			m_displayWidth = source.m_displayWidth;
			m_displayHeight = source.m_displayHeight;
			m_dpiX = source.m_dpiX;
			m_dpiY = source.m_dpiY;
			m_imageId = source.m_imageId;
			m_imageCorners = source.m_imageCorners;
			m_imageStream = source.m_imageStream != null ? source.m_imageStream.Clone() : null;
			m_bitsPerComponent = source.m_bitsPerComponent;
			m_colorSpace = source.m_colorSpace;
			m_chromaKeyMask = source.m_chromaKeyMask;
			// The mask is copied with this same constructor, so the copy gets its own mask image
			// stream as well.
			if (source.m_mask != null)
				m_mask = new PdfVisualImage(source.m_mask);

		}

		/// <summary>
		/// Gets the PDF stream containing the image data and attributes.
		/// </summary>
		public PdfCosStream CosStream
		{
			get
			{
				return m_cosStream;
			}

			internal set
			{
				m_cosStream = value;
			}

		}

		/// <summary>
		/// Gets value that indicates whether this image is an image mask.
		/// </summary>
		public bool IsImageMask
		{
			get
			{
				return m_isImageMask;
			}
			internal set
			{
				m_isImageMask = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether image interpolation should be performed by a conforming viewer application.
		/// <para>Default value: false</para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Interpolate
		{
			get
			{
				bool interpolate = false;
				PdfCosBoolean interpolateCos = m_cosStream[PdfNames.Interpolate] as PdfCosBoolean;
				if (interpolateCos != null)
					interpolate = interpolateCos.Value;
				return interpolate;
			}
		}

		/// <summary>
		/// Gets the format in which the image is stored in the PDF file.
		/// </summary>
		public PdfVisualImageFormat ImageFormat
		{
			get
			{
				return m_imageFormat;
			}
			internal set
			{
				m_imageFormat = value;
			}
		}

		/// <summary>
		/// Gets the width of the image, in samples.
		/// </summary>
		public int Width
		{
			get
			{
				return m_width;
			}
			internal set
			{
				m_width = value;
			}
		}

		/// <summary>
		/// Gets the height of the image, in samples.
		/// </summary>
		public int Height
		{
			get
			{
				return m_height;
			}
			internal set
			{
				m_height = value;
			}
		}

		/// <summary>
		/// Gets the displayed width of the image.
		/// </summary>
		public double DisplayWidth
		{
			get
			{
				return m_displayWidth;
			}
			internal set
			{
				m_displayWidth = value;
			}
		}

		/// <summary>
		/// Gets the displayed height of the image.
		/// </summary>
		public double DisplayHeight
		{
			get
			{
				return m_displayHeight;
			}
			internal set
			{
				m_displayHeight = value;
			}
		}
		
		/// <summary>
		/// Gets the horizontal resolution of the image based on width, in dots per inch (DPI).
		/// </summary>
		public double DpiX
		{
			get
			{
				return m_dpiX;
			}
			internal set
			{
				m_dpiX = value;
			}
		}

		/// <summary>
		/// Gets the vertical resolution of the image based on height, in dots per inch (DPI).
		/// </summary>
		public double DpiY
		{
			get
			{
				return m_dpiY;
			}
			internal set
			{
				m_dpiY = value;
			}
		}
		
		/// <summary>
		/// Gets unique identifier for the image.
		/// </summary>
		public string ImageID
		{
			get
			{
				return m_imageId;
			}
			internal set
			{
				m_imageId = value;
			}
		}

		/// <summary>
		/// Gets page coordinates of corners of the image.
		/// </summary>
		public PdfPoint[] ImageCorners
		{
			get
			{
				return m_imageCorners;
			}
			internal set
			{
				m_imageCorners = value;
				
				// Display width is the distance between corners 0 and 1, and display height the
				// distance between corners 0 and 3. With corners (0,0) and (3,4), the width is 5.
				// The array must hold at least four points.
				m_displayWidth = Math.Sqrt((m_imageCorners[0].X - m_imageCorners[1].X) * (m_imageCorners[0].X - m_imageCorners[1].X) + 
					(m_imageCorners[0].Y - m_imageCorners[1].Y) * (m_imageCorners[0].Y - m_imageCorners[1].Y));

				m_displayHeight = Math.Sqrt((m_imageCorners[0].X - m_imageCorners[3].X) * (m_imageCorners[0].X - m_imageCorners[3].X) +
					(m_imageCorners[0].Y - m_imageCorners[3].Y) * (m_imageCorners[0].Y - m_imageCorners[3].Y));

			}
		}

		/// <summary>
		/// Gets or sets a stream containing the raw image data.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfStream ImageStream
		{
			get
			{
				return m_imageStream;
			}
			set
			{
				m_imageStream = value;
			}
		}

		/// <summary>
		/// Gets a stencil or opacity mask to be used in masking the current image.
		/// </summary>
		public PdfVisualImage Mask
		{
			get
			{
				return m_mask;
			}

			internal set
			{
				m_mask = value;
			}
		}

		/// <summary>
		/// Gets an array of numbers specifying which range of colors in the sample data are eligible to paint in the mask.
		/// </summary>
		public int[] ChromaKeyMask
		{
			get
			{
				return m_chromaKeyMask;
			}

			internal set
			{
				m_chromaKeyMask = value;
			}
		}

		/// <summary>
		/// Gets the number of bits used to represent each color component in a sample.
		/// Every sample must be an integer. Valid values for bits per component are 1, 2, 4, 8 and 16 (not for raster images). 
		/// </summary>
		public int BitsPerComponent
		{
			get
			{
				return m_bitsPerComponent;
			}

			internal set
			{
				m_bitsPerComponent = value;
			}
		}

		/// <summary>
		/// Gets the colorspace the image samples are in.
		/// <para>If the underlying PDF stream does not have <i>ColorSpace</i> dictionary entry, value will be null.</para>
		/// </summary>
		public PdfColorSpace ColorSpace
		{
			get
			{
				return m_colorSpace;
			}

			internal set
			{
				m_colorSpace = value;
			}
		}

		/// <summary>
		/// Gets the color palette if indexed color space is used.
		/// </summary>
		public byte[] Palette
		{
			get
			{
				return m_palette;
			}

			internal set
			{
				m_palette = value;
			}
		}
		
		/// <summary>
		/// Saves current image to specified stream.
		/// This method is useful if you want to give user choice what image format to use when saving image.
		/// PNG format is CPU and memory consuming. You should do it in background thread and report progress (for example when using desktop application)
		/// or report progress via asynchronous web answers (when in server) - not to time out.
		/// </summary>
		/// <param name="imageSaveFormat">The format used to save the image.</param>
		/// <param name="stream">The stream the image is written to.</param>
		public void Save(Stream stream, PdfVisualImageSaveFormat imageSaveFormat)
		{
			// Image data must be extracted before saving; without it there is nothing to write.
			if (m_imageStream == null)
				throw new InvalidOperationException("Image data has not been extracted for this image.");

			// if native format is choosen just write undecoded data to the output
			if (imageSaveFormat == PdfVisualImageSaveFormat.Native)
			{
				m_imageStream.WriteTo(stream);
			}
			else
			{
				// JPEG and JPEG 2000 data is decoded from the COS stream first, because the raw,
				// PNG and TIFF paths expect plain samples.
				PdfStream imageStream = m_imageStream;
				if (m_imageFormat == PdfVisualImageFormat.Jpeg || m_imageFormat == PdfVisualImageFormat.Jpeg2000)
					imageStream = PdfImageDecoder.Decode(m_cosStream).ImageStream;
				switch (imageSaveFormat)
				{
					case PdfVisualImageSaveFormat.Raw:
						imageStream.WriteTo(stream);
						break;
					case PdfVisualImageSaveFormat.Png:
						SaveAsPng(imageStream, stream);
						break;
					case PdfVisualImageSaveFormat.Tiff:
					case PdfVisualImageSaveFormat.TiffZipCompressed:
					case PdfVisualImageSaveFormat.TiffLzwCompressed:
						SaveAsTiff(imageStream, stream, (int)imageSaveFormat);
						break;
				}
			}
			// Only the stored stream is rewound, so a later save reads it from the start. A
			// decoded JPEG stream is local and is dropped.
			m_imageStream.Position = 0;
		}

		private void SaveAsTiff(PdfStream imageStream, Stream outputStream, int tiffMethod)
		{
			// A missing color space is treated as gray, and an ICC-based space is replaced by its
			// alternate space.
			PdfColorSpaceType colorSpaceType = PdfColorSpaceType.Gray;
			if (m_colorSpace != null)
				colorSpaceType = m_colorSpace.Type;

			if (colorSpaceType == PdfColorSpaceType.IccBased)
				colorSpaceType = ((PdfIccColorSpace)m_colorSpace).AlternateColorSpace.Type;


			// One-bit gray data is CCITT-encoded before it goes into the TIFF.
			if (m_bitsPerComponent == 1 && colorSpaceType == PdfColorSpaceType.Gray)
			{
				CcittEncoder ccitt = new CcittEncoder(m_width, m_height, imageStream, true);
				PdfStream ccream = ccitt.Encode();
				// Photometric 1 means black is zero. It switches to 0 when /ImageMask is true, or
				// when /BlackIs1 is true in the decode parameters.
				short PhotometricInterpretation = 1;
				if (m_cosStream[PdfNames.ImageMask] != null)
				{
					 PhotometricInterpretation = (short)(m_cosStream.GetBooleanValue("/ImageMask", false) ? 0 : 1);
				}
				else
				{
					PdfCosDictionary decodeParamsDictionary = m_cosStream[PdfNames.DecodeParms] as PdfCosDictionary;
					if (decodeParamsDictionary != null)
					{
						PhotometricInterpretation = (short)(decodeParamsDictionary.GetBooleanValue("/BlackIs1", false) ? 0 : 1);
					}
				}

				TiffEncoder encoder = new TiffEncoder(m_width, m_height, ccream)
				{
					BitsPerComponent = (short)m_bitsPerComponent,
					PhotometricInterpretation = PhotometricInterpretation
				};
				encoder.EncodeFrame(outputStream, 3, tiffMethod, 0);
			}
			else
			{
				TiffEncoder encoder = new TiffEncoder(m_width, m_height, imageStream);
				encoder.BitsPerComponent = (short)m_bitsPerComponent;
				// This switch uses the declared type, not the resolved one, so ICC-based images
				// take the default RGB conversion.
				switch (m_colorSpace != null ? m_colorSpace.Type : PdfColorSpaceType.Gray)
				{
					case PdfColorSpaceType.Gray:
					case PdfColorSpaceType.CalGray:
						encoder.PhotometricInterpretation = PhotometricBlackIsZero;
						break;
					case PdfColorSpaceType.Indexed:
						encoder.PhotometricInterpretation = PhotometricPalette;
						PdfIndexedColorSpace indexedColorSpace = (PdfIndexedColorSpace)m_colorSpace;
						indexedColorSpace.Init();
						encoder.Palette = indexedColorSpace.RgbColorTable;
						break;
					case PdfColorSpaceType.Rgb:
					case PdfColorSpaceType.CalRgb:
						encoder.PhotometricInterpretation = PhotometricRgb;
						break;
					case PdfColorSpaceType.Cmyk:
						encoder.PhotometricInterpretation = PhotometricSeparated;
						break;
					// The default branch converts each sample to RGB. It assumes one byte per
					// component scaled to 0..1, so 128 becomes 0.502.
					default:
						PdfBlockStream rgbStream = new PdfBlockStream();
						byte[] rgb = new byte[3];
						byte[] pixel = new byte[m_colorSpace.ColorComponentCount];
						double[] components = new double[m_colorSpace.ColorComponentCount];
						for (int i = 0; i < m_height; i++)
						{
							for (int j = 0; j < m_width; j++)
							{
								// The byte count returned is ignored; a short read leaves the
								// previous pixel's bytes in the buffer.
								int ignore = imageStream.Read(pixel, 0, pixel.Length);
								for (int k = 0; k < components.Length; k++)
									components[k] = ((double)pixel[k]) / 255;

								m_colorSpace.ConvertToRgb(components, 0, rgb, 0);
								rgbStream.Write(rgb, 0, 3);
							}
						}
						rgbStream.Position = 0;
						encoder.Input = rgbStream;
						encoder.PhotometricInterpretation = PhotometricRgb;
						break;
				}
				encoder.EncodeFrame(outputStream, 3, tiffMethod, 0);
			}
		}

		/// <summary>
		/// Writes a PNG. An alpha channel is added only for RGB or CalRGB images that have a
		/// matching mask or a chroma-key mask.
		/// </summary>
		private void SaveAsPng(PdfStream imageStream, Stream outputStream)
		{
			bool hasTransparency = false;
			PdfStream alpha = null;
			if (m_mask != null)
			{
				// The mask serves as alpha only when it has the same size as the image and 8 bits
				// per component, so there is one alpha byte per pixel.
				if (m_mask.Width == m_width && m_mask.Height == m_height &&
					m_mask.BitsPerComponent == 8)
				{
					alpha = m_mask.m_imageStream;
					alpha.Position = 0;
					hasTransparency = true;
				}
			}
			if (m_chromaKeyMask != null)
			{
				// Six entries are needed, a min/max pair for each of the R, G and B channels.
				if (m_chromaKeyMask.Length >= 6)
					hasTransparency = true;
			}
			PdfColorSpaceType colorSpaceType = PdfColorSpaceType.Gray;
			if (m_colorSpace != null)
				colorSpaceType = m_colorSpace.Type;

			if (colorSpaceType == PdfColorSpaceType.IccBased)
				colorSpaceType = ((PdfIccColorSpace)m_colorSpace).AlternateColorSpace.Type;

			// Add an alpha channel from the mask or the chroma-key mask to RGB images.
			if (m_colorSpace != null && hasTransparency)
			{
				// Alpha is added only when the declared type is RGB or CalRGB; an ICC-based space
				// with an RGB alternate keeps no transparency.
				if (m_colorSpace.Type == PdfColorSpaceType.Rgb || m_colorSpace.Type == PdfColorSpaceType.CalRgb)
				{
					// Each output pixel is three color bytes followed by one alpha byte.
					byte[] pixel = new byte[4];
					imageStream.Position = 0;
					PdfBlockStream rgbaImage = new PdfBlockStream();
					for (int i = 0; i < m_width * m_height; i++)
					{
						imageStream.Read(pixel, 0, 3);
						if (alpha != null)
						{
							pixel[3] = (byte)alpha.ReadByte();
						}
						else
						{
							byte alphaValue = 0xff;
							// A pixel whose three channels all fall inside their inclusive key
							// ranges becomes fully transparent.
							if (pixel[0] >= m_chromaKeyMask[0] && pixel[0] <= m_chromaKeyMask[1] &&
								pixel[1] >= m_chromaKeyMask[2] && pixel[1] <= m_chromaKeyMask[3] &&
								pixel[2] >= m_chromaKeyMask[4] && pixel[2] <= m_chromaKeyMask[5])
							{
								alphaValue = 0x00;
							}
							pixel[3] = alphaValue;
						}
						rgbaImage.Write(pixel, 0, pixel.Length);
					}
					rgbaImage.Position = 0;
					imageStream = rgbaImage;
				}
			}
			// It's native PNG save
			if (colorSpaceType == PdfColorSpaceType.Rgb || colorSpaceType == PdfColorSpaceType.Gray || colorSpaceType == PdfColorSpaceType.Indexed
				|| colorSpaceType == PdfColorSpaceType.CalGray || colorSpaceType == PdfColorSpaceType.CalRgb)
			{
				PngEncoder encoder = new PngEncoder(m_width, m_height, imageStream);
				encoder.BitsPerComponent = (short)m_bitsPerComponent;
				if (m_colorSpace != null)
				{
					encoder.ColorSpaceType = m_colorSpace.Type;
					if (m_colorSpace.Type == PdfColorSpaceType.Indexed)
					{
						((PdfIndexedColorSpace)m_colorSpace).Init();
						encoder.Palette = ((PdfIndexedColorSpace)m_colorSpace).RgbColorTable;
					}
				}
				else
				{
					encoder.ColorSpaceType = PdfColorSpaceType.Gray;
				}
				encoder.Encode(outputStream);
			}
			else
			{
				// Convert the image samples to RGB
				PdfBlockStream rgbStream = new PdfBlockStream();
				// The pixel grows to 4 bytes only when a mask supplies alpha; the chroma key is
				// not applied on this conversion path.
				int pixelLengh = 3;
				if (alpha != null)
					pixelLengh++;
				byte[] rgba = new byte[pixelLengh];
				byte[] pixel = new byte[m_colorSpace.ColorComponentCount];
				double[] components = new double[m_colorSpace.ColorComponentCount];
				for (int i = 0; i < m_height; i++)
				{
					for (int j = 0; j < m_width; j++)
					{
						int ignore = imageStream.Read(pixel, 0, pixel.Length);
						for (int k = 0; k < components.Length; k++)
							components[k] = ((double)pixel[k]) / 255;

						m_colorSpace.ConvertToRgb(components, 0, rgba, 0);
						if (alpha != null)
						{
							rgba[3] = (byte)alpha.ReadByte();
						}
						rgbStream.Write(rgba, 0, rgba.Length);
					}
				}
				rgbStream.Position = 0;
				PngEncoder encoder = new PngEncoder(m_width, m_height, rgbStream);
				encoder.BitsPerComponent = (short)m_bitsPerComponent;
				encoder.Encode(outputStream);
			}
			// The shared mask stream is rewound so the next save can read the alpha from the
			// start.
			if (alpha != null)
				alpha.Position = 0;
		}

		/// <summary>
		/// Works out the fill bytes for the color. Null input, Lab and ICC-based spaces leave every
		/// byte at zero, which makes the fill black or cleared.
		/// </summary>
		internal void SetColor(PdfColor color)
		{
			m_redaction = m_cmyk = m_gray = m_blue = 0x00;
			PdfColorSpace colorSpace = m_colorSpace;
			// An image mask without a color space is handled as gray.
			if (colorSpace == null && m_isImageMask)
			{
				colorSpace = PdfGrayColorSpace.Instance;
			}
			if (color != null && colorSpace != null)
			{
				PdfRgbColor rgbColor = color.ToRgbColor();
				switch(colorSpace.Type)
				{
					case PdfColorSpaceType.Lab:
					case PdfColorSpaceType.IccBased:
						break;
					case PdfColorSpaceType.Rgb:
					case PdfColorSpaceType.CalRgb:
						m_redaction = rgbColor.R;
						m_cmyk = rgbColor.G;
						m_gray = rgbColor.B;
						break;
					case PdfColorSpaceType.Gray:
					case PdfColorSpaceType.CalGray:
						// Gray is the plain average of R, G and B: pure red (255,0,0) gives 85.
						m_redaction = (byte)((rgbColor.R + rgbColor.G + rgbColor.B) / 3);
						if (m_isImageMask)
							m_redaction = m_redaction == 0x00 ? (byte)0xff : (byte)0x00;
						break;
					case PdfColorSpaceType.Cmyk:
						// CMYK fill bytes come only from a CMYK color and are rounded: 0.5 gives
						// 128. Any other color leaves zeros.
						if (color.ColorSpace.Type == PdfColorSpaceType.Cmyk)
						{
							PdfCmykColor cmykColor = (PdfCmykColor)color;
							m_redaction = (byte)(cmykColor.C * 0xff + 0.5);
							m_cmyk = (byte)(cmykColor.M * 0xff + 0.5);
							m_gray = (byte)(cmykColor.Y * 0xff + 0.5);
							m_blue = (byte)(cmykColor.K * 0xff + 0.5);

						}
						break;
					case PdfColorSpaceType.Indexed:
						double[] number = new double[1];
						PdfIndexedColorSpace indexedColorSpace = (PdfIndexedColorSpace)colorSpace;
						indexedColorSpace.Init();
						// With 1 bit, the fill is index 0 or 1, whichever palette entry equals the
						// color; with no match it stays 0.
						if (m_bitsPerComponent == 1 )
						{
							number[0] = 0;
								PdfRgbColor rgba = indexedColorSpace.ConvertToRgb(number);
							number[0] = 1;
								PdfRgbColor rgbb = indexedColorSpace.ConvertToRgb(number);
							if (rgba.Equals(rgbColor))
							{
								m_redaction = 0x00;
							}
							else if (rgbb.Equals(rgbColor))
							{
								m_redaction = 0xff;
							}
						}
						else if (m_bitsPerComponent == 0x08)
						{
							byte[] colorTable = indexedColorSpace.RgbColorTable;
							int entries = colorTable.Length / 3;
							// With 8 bits, the first palette entry equal to the color is used;
							// with no match, index 0 is used.
							for (int i = 0; i < entries; i++)
							{
								if (colorTable[3 * i] == rgbColor.R &&
									colorTable[3 * i + 1] == rgbColor.G &&
									colorTable[3 * i + 2] == rgbColor.B)
								{
									m_redaction = (byte)i;
									break;
								}
							}
						}
						break;
				}
			}
		}

		/// <summary>
		/// Fills the whole first strip with the fill color. It expects the image stream to be a
		/// PdfImageStream.
		/// </summary>
		internal void Redact()
		{
			PdfImageStream stream = m_imageStream as PdfImageStream;
			byte[] dataBuffer = stream.Strips[0];
			// All-zero fill bytes mean every byte is cleared, whatever the layout.
			if (m_redaction == 0x00 && m_cmyk == 0x00 && m_gray == 0x00 && m_blue == 0x00)
			{
				// optimization
				Array.Clear(dataBuffer, 0, dataBuffer.Length);
				return;
			}
			byte fillPattern;
			byte[] clearRgb;
			byte[] clearRgba;
			int bitsPerPixel = m_bitsPerComponent;
			if (!m_isImageMask && m_colorSpace != null)
				bitsPerPixel = m_bitsPerComponent * m_colorSpace.ColorComponentCount;
			switch (bitsPerPixel)
			{
				case 1:
					// In 1-bit data, any nonzero fill sets every bit.
					fillPattern = (byte)(m_redaction == 0x00 ? 0x00 : 0xff);
					for (int i = 0; i < dataBuffer.Length; i++)
						dataBuffer[i] = fillPattern;
					break;
				case 8:
					for (int i = 0; i < dataBuffer.Length; i++)
						dataBuffer[i] = m_redaction;
					break;
				case 24:
					clearRgb = new byte[] { m_redaction, m_cmyk, m_gray };
					for (int i = 0; i < dataBuffer.Length / 3; i++)
					{
						Buffer.BlockCopy(clearRgb, 0, dataBuffer, 3 * i, 3);
					}
					break;
				case 32:
					clearRgba = new byte[] { m_redaction, m_cmyk, m_gray, m_blue };
					for (int i = 0; i < dataBuffer.Length / 4; i++)
					{
						Buffer.BlockCopy(clearRgba, 0, dataBuffer, 4 * i, 4);
					}
					break;
				default:
					// Other depths are cleared to zero rather than filled.
					Array.Clear(dataBuffer, 0, dataBuffer.Length);
					break;
			}
		}

		/// <summary>
		/// Both the row bounds and the column bounds are inclusive.
		/// </summary>
		internal void RedactArea(int startColumn, int startRow, int endColumn, int endRow)
		{
			for (int row = startRow; row <= endRow; row++)
				RedactSpan(startColumn, endColumn, row);
		}

		internal void RedactSpan(int startColumn, int endColumn, int row)
		{
			// An end column of -1 marks an empty span.
			if (endColumn == -1)
				return;

			if (endColumn < startColumn)
			{
				int swap = endColumn;
				endColumn = startColumn;
				startColumn = swap;
			}
			// Image masks, and images without a color space, count as 1 bit per pixel. Otherwise
			// bits per component times the component count is used, for example 8 × 3 = 24.
			int bitsPerPixel = 1;
			if (!m_isImageMask)
			{
				if (m_colorSpace != null)
					bitsPerPixel = m_bitsPerComponent * m_colorSpace.ColorComponentCount;
			}

			switch (bitsPerPixel)
			{
				case 1:
					RedactSpan1BppNative(startColumn, endColumn, row);
					break;
				case 2:
					RedactSpan2BppGrayNative(startColumn, endColumn, row);
					break;
				case 4:
					RedactSpan4BppGrayNative(startColumn, endColumn, row);
					break;
				case 8:
					RedactSpan8BitNative(startColumn, endColumn, row);
					break;
				case 16:
					RedactSpan16BitNative(startColumn, endColumn, row);
					break;
				case 24:
					RedactSpan24BppRgbNative(startColumn, endColumn, row);
					break;
				case 32:
					RedactSpan32BppCmykNative(startColumn, endColumn, row);
					break;
				case 48:
					RedactSpan48BppSRgbNative(startColumn, endColumn, row);
					break;
				default:
					throw new PdfUnsupportedDataException("Image format not supported for redaction.");
			}
		}

		private void RedactSpan1BppNative(int startColumn, int endColumn, int row)
		{
			PdfImageStream stream = m_imageStream as PdfImageStream;
			int clearLength = endColumn - startColumn + 1;

			// Handle first incomplete byte if present
			int offset = ((m_width + 7) / 8) * row + startColumn / 8;
			int bitOffset = startColumn % 8;
			byte data = stream.Strips[0][offset];

			// Handle remainder of the first incomplete byte
			int length = Math.Min(clearLength, 8 - bitOffset);
			// The mask covers bits from bitOffset to bitOffset+length, counted from the high bit.
			// With offset 2 and length 3 it is 0x3F & 0xF8 = 0x38.
			int bitFill = 0xff >> bitOffset;
			bitFill &= 0xff << 8 - (bitOffset + length);
			if (m_redaction == 0x00)
			{
				// A zero fill clears the masked bits; any other fill sets them.
				bitFill = ~bitFill;
				data = (byte)(data & bitFill);
			}
			else
			{

				data = (byte)(data | bitFill);
			}

			stream.Strips[0][offset] = data;
			offset++;
			clearLength -= length;

			// Handle complete bytes
			for (; clearLength >= 8; clearLength -= 8)
			{
				// Whole bytes inside the span take the fill byte as it is.
				stream.Strips[0][offset] = m_redaction;
				offset++;
			}

			// Handle last incomplete byte if present
			if (clearLength > 0)
			{
				data = stream.Strips[0][offset];

				// The mask covers the leading clearLength bits of the last byte; 3 bits gives 0xE0
				// once the value is cut to a byte.
				bitFill = 0xff << 8 - clearLength;
				if (m_redaction == 0x00)
				{
					bitFill = ~bitFill;
					data = (byte)(data & bitFill);
				}
				else
				{
					data = (byte)(data | bitFill);
				}
				stream.Strips[0][offset] = data;
			}
		}

		private void RedactSpan2BppGrayNative(int startColumn, int endColumn, int row)
		{
			PdfImageStream stream = m_imageStream as PdfImageStream;
			// Lengths here count bits, 2 per pixel; with width 5 a row is padded to 2 bytes.
			int clearLength = 2 * (endColumn - startColumn + 1);
			// Handle first incomplete byte if present
			int offset = ((m_width + 3) / 4) * row + startColumn / 4;
			int bitOffset = 2 * (startColumn % 4);
			byte data = stream.Strips[0][offset];

			// Handle remainder of the first incomplete byte
			int length = Math.Min(clearLength, 8 - bitOffset);
			int bitFill = 0xff >> bitOffset;
			bitFill &= 0xff << 8 - (bitOffset + length);
			if (m_redaction == 0x00)
			{
				bitFill = ~bitFill;
				data = (byte)(data & bitFill);
			}
			else
			{

				data = (byte)(data | bitFill);
			}

			stream.Strips[0][offset] = data;
			offset++;
			clearLength -= length;

			// Handle complete bytes
			for (; clearLength >= 8; clearLength -= 8)
			{
				stream.Strips[0][offset] = m_redaction;
				offset++;
			}

			// Handle last incomplete byte if present
			if (clearLength > 0)
			{
				data = stream.Strips[0][offset];

				bitFill = 0xff << 8 - clearLength;
				if (m_redaction == 0x00)
				{
					bitFill = ~bitFill;
					data = (byte)(data & bitFill);
				}
				else
				{
					data = (byte)(data | bitFill);
				}
				stream.Strips[0][offset] = data;
			}
		}

		private void RedactSpan4BppGrayNative(int startColumn, int endColumn, int row)
		{
			PdfImageStream stream = m_imageStream as PdfImageStream;
			// Lengths here count bits, 4 per pixel; a row holds two pixels per byte, rounded up.
			int clearLength = 4 * (endColumn - startColumn + 1);
			// Handle first incomplete byte if present
			int offset = ((m_width + 1) / 2) * row + startColumn / 2;
			int bitOffset = 4 * (startColumn % 2);
			byte data = stream.Strips[0][offset];

			// Handle remainder of the first incomplete byte
			int length = Math.Min(clearLength, 8 - bitOffset);
			int bitFill = 0xff >> bitOffset;
			bitFill &= 0xff << 8 - (bitOffset + length);
			if (m_redaction == 0x00)
			{
				bitFill = ~bitFill;
				data = (byte)(data & bitFill);
			}
			else
			{

				data = (byte)(data | bitFill);
			}

			stream.Strips[0][offset] = data;
			offset++;
			clearLength -= length;

			// Handle complete bytes
			for (; clearLength >= 8; clearLength -= 8)
			{
				stream.Strips[0][offset] = m_redaction;
				offset++;
			}

			// Handle last incomplete byte if present
			if (clearLength > 0)
			{
				data = stream.Strips[0][offset];

				bitFill = 0xff << 8 - clearLength;
				if (m_redaction == 0x00)
				{
					bitFill = ~bitFill;
					data = (byte)(data & bitFill);
				}
				else
				{
					data = (byte)(data | bitFill);
				}
				stream.Strips[0][offset] = data;
			}
		}

		private void RedactSpan8BitNative(int startColumn, int endColumn, int row)
		{
			PdfImageStream stream= m_imageStream as PdfImageStream;
			// One byte per pixel, with rows packed without padding.
			int offset = (m_width * row) + startColumn;
			for (int i = startColumn; i <= endColumn; ++i)
				stream.Strips[0][offset++] = m_redaction;
		}

		private void RedactSpan16BitNative(int startColumn, int endColumn, int row)
		{
			PdfImageStream stream = m_imageStream as PdfImageStream;
			// Two bytes per pixel, taken from the first two fill bytes.
			int offset = (m_width * 2 * row) + 2 * startColumn;
			for (int i = startColumn; i <= endColumn; ++i)
			{
				stream.Strips[0][offset++] = m_redaction;
				stream.Strips[0][offset++] = m_cmyk;
			}
		}

		private void RedactSpan24BppRgbNative(int startColumn, int endColumn, int row)
		{
			PdfImageStream stream = m_imageStream as PdfImageStream;
			int offset = m_width * 3 * row + 3 * startColumn;
			for (int i = startColumn; i <= endColumn; ++i)
			{
				stream.Strips[0][offset++] = m_redaction;
				stream.Strips[0][offset++] = m_cmyk;
				stream.Strips[0][offset++] = m_gray;
			}
		}

		private void RedactSpan32BppCmykNative(int startColumn, int endColumn, int row)
		{
			PdfImageStream stream = m_imageStream as PdfImageStream;
			int offset = m_width * 4 * row + 4 * startColumn;
			for (int i = startColumn; i <= endColumn; ++i)
			{
				stream.Strips[0][offset++] = m_redaction;
				stream.Strips[0][offset++] = m_cmyk;
				stream.Strips[0][offset++] = m_gray;
				stream.Strips[0][offset++] = m_blue;
			}
		}

		private void RedactSpan48BppSRgbNative(int startColumn, int endColumn, int row)
		{
			PdfImageStream stream = m_imageStream as PdfImageStream;
			// Six bytes per pixel; the three fill bytes are written twice, once in each half of
			// the pixel.
			int offset = m_width * 6 * row + 6 * startColumn;
			for (int i = startColumn; i <= endColumn; ++i)
			{
				stream.Strips[0][offset++] = m_redaction;
				stream.Strips[0][offset++] = m_cmyk;
				stream.Strips[0][offset++] = m_gray;
				stream.Strips[0][offset++] = m_redaction;
				stream.Strips[0][offset++] = m_cmyk;
				stream.Strips[0][offset++] = m_gray;
			}
		}
	}
}
