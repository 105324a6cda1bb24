/*
 * Holds one image taken from a PDF page, with its pixel stream and the values read from its image
 * dictionary, and writes it out natively, raw, as TIFF or as PNG. Save picks the output path,
 * decoding JPEG and JPEG 2000 data through PdfImageDecoder first. SaveTiff and SavePng then map
 * the PDF color space onto the target format, converting other spaces to RGB and adding alpha from
 * a soft mask or a color-key range. The remaining members paint into the pixel buffer.
 * EnableContext turns a PdfColor into per-sample fill bytes kept in the m_clip fields, and Clear,
 * FillLine and PreserveBuffer write those bytes over the first strip or over column spans of given
 * lines, so EnableContext must run before them or they write zeros.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Imaging.Png;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Content
{
	public class PdfVisualImage
	{
		/// <summary>
		/// Underlying PDF stream whose dictionary is queried for the Interpolate, ImageMask and
		/// DecodeParms entries, and which is handed to the decoder for JPEG data.
		/// </summary>
		private PdfCosStream m_cosStream;

		private bool m_isImageMask;

		private PdfVisualImageFormat m_imageFormat;

		private int m_width;

		private int m_height;

		private double m_displayWidth;

		private double m_displayHeight;

		private double m_dpiX;

		private double m_dpiY;

		private string m_imageId;

		private PdfPoint[] m_imageCorners;

		/// <summary>
		/// Pixel data that Save writes and that Clear and the Fill methods change through its first
		/// strip; Save throws when it is null.
		/// </summary>
		private PdfStream m_imageStream;

		/// <summary>
		/// Soft mask image; SavePng uses its stream as alpha only when it has this image's width
		/// and height at 8 bits per component.
		/// </summary>
		private PdfVisualImage m_mask;

		/// <summary>
		/// Color-key bounds as min/max pairs; SavePng reads the first six values as the R, G and B
		/// ranges.
		/// </summary>
		private int[] m_chromaKeyMask;

		private int m_bitsPerComponent;

		private PdfColorSpace m_colorSpace;

		private byte[] m_palette;

		/// <summary>
		/// Fill bytes computed by EnableContext and written by Clear and the Fill methods; all four
		/// are zero after construction and after each EnableContext reset, and for CMYK they hold
		/// C, M, Y and K.
		/// </summary>
		private byte m_clip_rval;

		private byte m_clip_gval;

		private byte m_clip_bval;

		private byte m_clip_aval;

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

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Interpolate
		{
			get
			{
				bool result = false;
				// A missing or non-boolean Interpolate entry reads as false.
				if (m_cosStream[PdfNames.Interpolate] is PdfCosBoolean pdfCosBoolean)
				{
					result = pdfCosBoolean.Value;
				}
				return result;
			}
		}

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

		public PdfPoint[] ImageCorners
		{
			get
			{
				return m_imageCorners;
			}
			internal set
			{
				m_imageCorners = value;
				// Width is the length of the edge from corner 0 to corner 1 and height the edge
				// from corner 0 to corner 3, so rotated images still get their true size and the
				// array needs at least four points; corners (0,0) and (3,4) give a width of 5.
				m_displayWidth = Math.Sqrt((m_imageCorners[0].X - m_imageCorners[1].X) * (m_imageCorners[0].X - m_imageCorners[1].X) + (m_imageCorners[0].Y - m_imageCorners[1].Y) * (m_imageCorners[0].Y - m_imageCorners[1].Y));
				m_displayHeight = Math.Sqrt((m_imageCorners[0].X - m_imageCorners[3].X) * (m_imageCorners[0].X - m_imageCorners[3].X) + (m_imageCorners[0].Y - m_imageCorners[3].Y) * (m_imageCorners[0].Y - m_imageCorners[3].Y));
			}
		}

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

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfVisualImage(PdfVisualImage source)
			: this()
		{
			// Array and object fields are assigned by reference, so the copy shares the cos
			// stream, corners, color space and color-key array with the source, while the pixel
			// stream goes through Clone and the mask is copied through this constructor again.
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
			// The source must have an image stream, since Clone is called on it directly.
			m_imageStream = source.m_imageStream.Clone();
			m_bitsPerComponent = source.m_bitsPerComponent;
			m_colorSpace = source.m_colorSpace;
			m_chromaKeyMask = source.m_chromaKeyMask;
			if (source.m_mask != null)
			{
				m_mask = new PdfVisualImage(source.m_mask);
			}
		}

		internal PdfVisualImage()
		{
			// Clip values start at zero, which Clear treats as zero-filling the strip.
			m_clip_rval = (m_clip_gval = (m_clip_bval = (m_clip_aval = 0)));
		}

		public void Save(Stream stream, PdfVisualImageSaveFormat imageSaveFormat)
		{
			if (m_imageStream == null)
			{
				throw new InvalidOperationException(ResourceManager.GetString("PdfVisualImage_EmptyImageStream"));
			}
			if (imageSaveFormat == PdfVisualImageSaveFormat.Native)
			{
				m_imageStream.WriteTo(stream);
				return;
			}
			PdfStream pdfStream = m_imageStream;
			// JPEG and JPEG 2000 data is decoded to samples before any other format, so Raw writes
			// decoded samples for them but the stored bytes for every other format.
			if (m_imageFormat == PdfVisualImageFormat.Jpeg || m_imageFormat == PdfVisualImageFormat.Jpeg2000)
			{
				pdfStream = PdfImageDecoder.Create(m_cosStream).ImageStream;
			}
			switch (imageSaveFormat)
			{
			case PdfVisualImageSaveFormat.Raw:
				pdfStream.WriteTo(stream);
				break;
			case PdfVisualImageSaveFormat.Tiff:
			case PdfVisualImageSaveFormat.TiffLzwCompressed:
			case PdfVisualImageSaveFormat.TiffZipCompressed:
				// The save format's numeric value is passed as SaveTiff's
				// photometricInterpretation argument, which only reaches EncodeFrame.
				SaveTiff(pdfStream, stream, (int)imageSaveFormat);
				break;
			case PdfVisualImageSaveFormat.Png:
				SavePng(pdfStream, stream);
				break;
			}
			// Rewinding lets a later Save read the stored stream from its start again.
			m_imageStream.Position = 0L;
		}

		private void SaveTiff(PdfStream sourceStream, Stream stream, int photometricInterpretation)
		{
			// A missing color space counts as gray and an ICC space as its alternate space, so
			// 1-bit ICC gray images also take the CCITT path.
			PdfColorSpaceType pdfColorSpaceType = PdfColorSpaceType.Gray;
			if (m_colorSpace != null)
			{
				pdfColorSpaceType = m_colorSpace.Type;
			}
			if (pdfColorSpaceType == PdfColorSpaceType.IccBased)
			{
				pdfColorSpaceType = (m_colorSpace as PdfIccColorSpace).AlternateColorSpace.Type;
			}
			if (m_bitsPerComponent == 1 && pdfColorSpaceType == PdfColorSpaceType.Gray)
			{
				CcittEncoder ccittEncoder = new CcittEncoder(m_width, m_height, sourceStream, blackIs1: true);
				PdfStream input = ccittEncoder.Encode();
				// 1 is the TIFF BlackIsZero interpretation; for an image mask, or a stream with a
				// DecodeParms dictionary, a true result from RemoveContext on the stream or that
				// dictionary switches it to 0.
				short photometricInterpretation2 = 1;
				if (m_cosStream[PdfNames.ImageMask] != null)
				{
					photometricInterpretation2 = (short)(!m_cosStream.RemoveContext(ResourceManager.GetString("PdfVisualImage_Decode"), ignoreCase: false) ? 1 : 0);
				}
				else if (m_cosStream[PdfNames.DecodeParms] is PdfCosDictionary pdfCosDictionary)
				{
					photometricInterpretation2 = (short)(!pdfCosDictionary.RemoveContext(ResourceManager.GetString("PdfVisualImage_BlackIs1"), ignoreCase: false) ? 1 : 0);
				}
				TiffEncoder tiffEncoder = new TiffEncoder(m_width, m_height, input);
				tiffEncoder.BitsPerComponent = m_bitsPerComponent;
				tiffEncoder.PhotometricInterpretation = photometricInterpretation2;
				tiffEncoder.EncodeFrame(stream, 3, photometricInterpretation, 0);
				return;
			}
			TiffEncoder tiffEncoder2 = new TiffEncoder(m_width, m_height, sourceStream);
			tiffEncoder2.BitsPerComponent = m_bitsPerComponent;
			// This switch reads m_colorSpace.Type rather than the resolved type, so an ICC-based
			// space falls to the default conversion; 2, 0, 3 and 5 are the TIFF RGB, WhiteIsZero,
			// palette and separated (CMYK) interpretations.
			switch (m_colorSpace.Type)
			{
			case PdfColorSpaceType.Rgb:
			case PdfColorSpaceType.CalRgb:
				tiffEncoder2.PhotometricInterpretation = 2;
				break;
			case PdfColorSpaceType.Gray:
			case PdfColorSpaceType.CalGray:
				tiffEncoder2.PhotometricInterpretation = 0;
				break;
			case PdfColorSpaceType.Indexed:
				tiffEncoder2.PhotometricInterpretation = 3;
				(m_colorSpace as PdfIndexedColorSpace).Init();
				tiffEncoder2.Palette = (m_colorSpace as PdfIndexedColorSpace).RgbColorTable;
				break;
			case PdfColorSpaceType.Cmyk:
				tiffEncoder2.PhotometricInterpretation = 5;
				break;
			default:
			{
				// Other spaces are converted pixel by pixel to 8-bit RGB: one byte per component
				// is read and scaled to 0..1, so a byte of 51 becomes 0.2 before ConvertToRgb,
				// which assumes 8 bits per component.
				PdfBlockStream pdfBlockStream = new PdfBlockStream();
				byte[] array = new byte[3];
				byte[] array2 = new byte[m_colorSpace.ColorComponentCount];
				double[] array3 = new double[m_colorSpace.ColorComponentCount];
				for (int i = 0; i < m_height; i++)
				{
					for (int j = 0; j < m_width; j++)
					{
						sourceStream.Read(array2, 0, array2.Length);
						for (int k = 0; k < array3.Length; k++)
						{
							array3[k] = (double)(int)array2[k] / 255.0;
						}
						m_colorSpace.ConvertToRgb(array3, 0, array, 0);
						pdfBlockStream.Write(array, 0, 3);
					}
				}
				// Rewound so the encoder reads the converted pixels from the start.
				pdfBlockStream.Position = 0L;
				tiffEncoder2.Input = pdfBlockStream;
				tiffEncoder2.PhotometricInterpretation = 2;
				break;
			}
			}
			tiffEncoder2.EncodeFrame(stream, 3, photometricInterpretation, 0);
		}

		private void SavePng(PdfStream sourceStream, Stream stream)
		{
			bool flag = false;
			PdfStream pdfStream = null;
			// The soft mask supplies alpha only when it matches this image pixel for pixel at 8
			// bits, giving one alpha byte per pixel; flag records that some transparency source
			// exists.
			if (m_mask != null && m_mask.Width == Width && m_mask.Height == Height && m_mask.BitsPerComponent == 8)
			{
				pdfStream = m_mask.m_imageStream;
				pdfStream.Position = 0L;
				flag = true;
			}
			// Six values are needed for min/max bounds on R, G and B.
			if (m_chromaKeyMask != null && m_chromaKeyMask.Length >= 6)
			{
				flag = true;
			}
			PdfColorSpaceType pdfColorSpaceType = PdfColorSpaceType.Gray;
			if (m_colorSpace != null)
			{
				pdfColorSpaceType = m_colorSpace.Type;
			}
			if (pdfColorSpaceType == PdfColorSpaceType.IccBased)
			{
				pdfColorSpaceType = (m_colorSpace as PdfIccColorSpace).AlternateColorSpace.Type;
			}
			switch (pdfColorSpaceType)
			{
			// Spaces not listed below, such as CMYK, are converted to RGB, or to RGBA when the
			// soft mask is in use; the color key is not applied on this path.
			default:
			{
				PdfBlockStream pdfBlockStream = new PdfBlockStream();
				int num = 3;
				if (pdfStream != null)
				{
					num++;
				}
				byte[] array = new byte[num];
				byte[] array2 = new byte[m_colorSpace.ColorComponentCount];
				double[] array3 = new double[m_colorSpace.ColorComponentCount];
				for (int i = 0; i < m_height; i++)
				{
					for (int j = 0; j < m_width; j++)
					{
						sourceStream.Read(array2, 0, array2.Length);
						for (int k = 0; k < array3.Length; k++)
						{
							array3[k] = (double)(int)array2[k] / 255.0;
						}
						m_colorSpace.ConvertToRgb(array3, 0, array, 0);
						if (pdfStream != null)
						{
							// One mask byte is read per pixel, in step with the image pixels.
							array[3] = (byte)pdfStream.ReadByte();
						}
						pdfBlockStream.Write(array, 0, array.Length);
					}
				}
				pdfBlockStream.Position = 0L;
				new PngEncoder(m_width, m_height, pdfBlockStream)
				{
					BitsPerComponent = m_bitsPerComponent
				}.Encode(stream);
				break;
			}
			case PdfColorSpaceType.Rgb:
			case PdfColorSpaceType.CalRgb:
			case PdfColorSpaceType.Gray:
			case PdfColorSpaceType.CalGray:
			case PdfColorSpaceType.Indexed:
				// Gray and indexed images are encoded without alpha even when a mask exists; only
				// RGB gets an added alpha channel.
				if (m_colorSpace != null && flag)
				{
					if (pdfColorSpaceType == PdfColorSpaceType.Rgb || pdfColorSpaceType == PdfColorSpaceType.CalRgb)
					{
						byte[] array4 = new byte[4];
						// Reads three bytes per pixel from the start of the source, so it expects
						// 8-bit RGB.
						sourceStream.Position = 0L;
						PdfBlockStream pdfBlockStream2 = new PdfBlockStream();
						for (int l = 0; l < m_height * m_width; l++)
						{
							sourceStream.Read(array4, 0, 3);
							if (pdfStream != null)
							{
								array4[3] = (byte)pdfStream.ReadByte();
							}
							else
							{
								byte b = byte.MaxValue;
								// A pixel is transparent only when every channel lies within its
								// inclusive key range: with key {250,255,0,5,0,5}, pixel (252,3,0)
								// gets alpha 0 and (249,3,0) gets 255.
								if (array4[0] >= m_chromaKeyMask[0] && array4[0] <= m_chromaKeyMask[1] && array4[1] >= m_chromaKeyMask[2] && array4[1] <= m_chromaKeyMask[3] && array4[2] >= m_chromaKeyMask[4] && array4[2] <= m_chromaKeyMask[5])
								{
									b = 0;
								}
								array4[3] = b;
							}
							pdfBlockStream2.Write(array4, 0, array4.Length);
						}
						pdfBlockStream2.Position = 0L;
						sourceStream = pdfBlockStream2;
					}
				}
				PngEncoder pngEncoder = new PngEncoder(m_width, m_height, sourceStream);
				pngEncoder.BitsPerComponent = m_bitsPerComponent;
				// A null color space is encoded as gray, and an indexed space also passes its RGB
				// table as the PNG palette.
				if (m_colorSpace == null)
				{
					pngEncoder.ColorSpaceType = PdfColorSpaceType.Gray;
				}
				else
				{
					pngEncoder.ColorSpaceType = pdfColorSpaceType;
					if (m_colorSpace.Type == PdfColorSpaceType.Indexed)
					{
						(m_colorSpace as PdfIndexedColorSpace).Init();
						pngEncoder.Palette = (m_colorSpace as PdfIndexedColorSpace).RgbColorTable;
					}
				}
				pngEncoder.Encode(stream);
				break;
			}
			if (pdfStream != null)
			{
				pdfStream.Position = 0L;
			}
		}

		internal void EnableContext(PdfColor color)
		{
			// All fill values are reset first, so an unmatched color or an early return leaves
			// zeros.
			m_clip_rval = (m_clip_gval = (m_clip_bval = (m_clip_aval = 0)));
			PdfColorSpace pdfColorSpace = m_colorSpace;
			// An image mask without a color space is treated as one-component gray.
			if (pdfColorSpace == null && m_isImageMask)
			{
				pdfColorSpace = PdfGrayColorSpace.Instance;
			}
			if (color == null || pdfColorSpace == null)
			{
				return;
			}
			PdfRgbColor pdfRgbColor = color.ToRgbColor();
			switch (pdfColorSpace.Type)
			{
			case PdfColorSpaceType.Rgb:
			case PdfColorSpaceType.CalRgb:
				m_clip_rval = pdfRgbColor.R;
				m_clip_gval = pdfRgbColor.G;
				m_clip_bval = pdfRgbColor.B;
				break;
			case PdfColorSpaceType.Gray:
			case PdfColorSpaceType.CalGray:
				// Gray takes the integer mean of R, G and B, so pure red (255,0,0) gives 85.
				m_clip_rval = (byte)(((int)pdfRgbColor.R + (int)pdfRgbColor.G + (int)pdfRgbColor.B) / 3);
				if (m_isImageMask)
				{
					// For image masks a mean of 0 becomes 255 and any other mean becomes 0, so a
					// black fill sets bits in FillGray1.
					m_clip_rval = (byte)((m_clip_rval == 0) ? 255 : 0);
				}
				break;
			case PdfColorSpaceType.Cmyk:
				// CMYK values are only taken from a CMYK fill color, and other colors leave zeros;
				// each component is scaled and rounded, so 0.5 gives (byte)(127.5 + 0.5) = 128.
				if (color.ColorSpace.Type == PdfColorSpaceType.Cmyk)
				{
					PdfCmykColor obj = (PdfCmykColor)color;
					m_clip_rval = (byte)((double)obj.C * 255.0 + 0.5);
					m_clip_gval = (byte)((double)obj.M * 255.0 + 0.5);
					m_clip_bval = (byte)((double)obj.Y * 255.0 + 0.5);
					m_clip_aval = (byte)((double)obj.K * 255.0 + 0.5);
				}
				break;
			case PdfColorSpaceType.Indexed:
			{
				double[] array = new double[1];
				PdfIndexedColorSpace pdfIndexedColorSpace = (PdfIndexedColorSpace)pdfColorSpace;
				pdfIndexedColorSpace.Init();
				// The fill byte is a palette index: at 1 bit, index 0 or 1 when that entry equals
				// the fill color; at 8 bits, the first table entry with matching R, G and B; other
				// depths or no match leave 0.
				switch (m_bitsPerComponent)
				{
				case 1:
				{
					array[0] = 0.0;
					PdfRgbColor pdfRgbColor2 = pdfIndexedColorSpace.ConvertToRgbColor(array);
					array[0] = 1.0;
					PdfRgbColor pdfRgbColor3 = pdfIndexedColorSpace.ConvertToRgbColor(array);
					if (pdfRgbColor2.Equals(pdfRgbColor))
					{
						m_clip_rval = 0;
					}
					else if (pdfRgbColor3.Equals(pdfRgbColor))
					{
						m_clip_rval = byte.MaxValue;
					}
					break;
				}
				case 8:
				{
					byte[] rgbColorTable = pdfIndexedColorSpace.RgbColorTable;
					int num = rgbColorTable.Length / 3;
					for (int i = 0; i < num; i++)
					{
						if (rgbColorTable[3 * i] != pdfRgbColor.R || rgbColorTable[3 * i + 1] != pdfRgbColor.G || rgbColorTable[3 * i + 2] != pdfRgbColor.B)
						{
							continue;
						}
						m_clip_rval = (byte)i;
						break;
					}
					break;
				}
				}
				break;
			}
			}
		}

		internal void Clear()
		{
			// Only the first strip is touched, so the whole image must sit in one strip.
			byte[] strip = (m_imageStream as PdfImageStream).Strips[0];
			// All-zero values, including the state before EnableContext, simply zero the strip.
			if (m_clip_rval == 0 && m_clip_gval == 0 && m_clip_bval == 0 && m_clip_aval == 0)
			{
				Array.Clear(strip, 0, strip.Length);
				return;
			}
			// Bits per pixel pick the pattern: image masks and images without a color space count
			// as 1 bit, and depths other than 1, 8, 24 and 32 are zeroed.
			switch ((m_isImageMask || m_colorSpace == null) ? 1 : m_bitsPerComponent * m_colorSpace.ColorComponentCount)
			{
			case 1:
			{
				// Any nonzero value sets every bit, since all pixels share the same 1-bit value.
				byte value = (byte)((m_clip_rval == 0) ? 0 : 255);
				for (int n = 0; n < strip.Length; n++)
				{
					strip[n] = value;
				}
				break;
			}
			case 8:
				for (int n = 0; n < strip.Length; n++)
				{
					strip[n] = m_clip_rval;
				}
				break;
			case 24:
			{
				byte[] array3 = new byte[3]
				{
					m_clip_rval,
					m_clip_gval,
					m_clip_bval
				};
				// Whole triples only; when the length is not a multiple of 3 the trailing bytes
				// keep their old values.
				for (int j = 0; j < strip.Length / 3; j++)
				{
					Buffer.BlockCopy(array3, 0, strip, 3 * j, 3);
				}
				break;
			}
			case 32:
			{
				byte[] array2 = new byte[4]
				{
					m_clip_rval,
					m_clip_gval,
					m_clip_bval,
					m_clip_aval
				};
				for (int i = 0; i < strip.Length / 4; i++)
				{
					Buffer.BlockCopy(array2, 0, strip, 4 * i, 4);
				}
				break;
			}
			default:
				Array.Clear(strip, 0, strip.Length);
				break;
			}
		}

		/// <summary>
		/// Both line bounds are inclusive, and each line gets the same column span.
		/// </summary>
		internal void FillLine(int fromCol, int fromLine, int toCol, int toLine)
		{
			for (int i = fromLine; i <= toLine; i++)
			{
				PreserveBuffer(fromCol, toCol, i);
			}
		}

		internal void PreserveBuffer(int fromCol, int toCol, int line)
		{
			// A toCol of -1 marks an empty span, so nothing is written.
			if (toCol == -1)
			{
				return;
			}
			// Reversed spans are swapped so fills run left to right with both ends included.
			if (toCol < fromCol)
			{
				int num = toCol;
				toCol = fromCol;
				fromCol = num;
			}
			// Bits per pixel, computed as in Clear, select the packing routine; other sizes throw
			// PdfUnsupportedDataException.
			int num2 = 1;
			if (!m_isImageMask && m_colorSpace != null)
			{
				num2 = m_bitsPerComponent * m_colorSpace.ColorComponentCount;
			}
			switch (num2)
			{
			case 1:
				FillGray1(fromCol, toCol, line);
				break;
			case 2:
				FillGray2(fromCol, toCol, line);
				break;
			case 4:
				FillGray4(fromCol, toCol, line);
				break;
			case 8:
				FillGray8(fromCol, toCol, line);
				break;
			case 16:
				FillGray16(fromCol, toCol, line);
				break;
			case 24:
				FillRgb24(fromCol, toCol, line);
				break;
			case 32:
				FillRgb32(fromCol, toCol, line);
				break;
			case 48:
				FillRgb48(fromCol, toCol, line);
				break;
			default:
				throw new PdfUnsupportedDataException(ResourceManager.GetString("PdfVisualImage_SizeNotSupported"));
			}
		}

		/// <summary>
		/// Packs 8 pixels per byte, most significant bit first, with each row padded to whole
		/// bytes; a zero fill value clears the covered bits and any other value sets them.
		/// </summary>
		private void FillGray1(int fromCol, int toCol, int line)
		{
			PdfImageStream pdfImageStream = m_imageStream as PdfImageStream;
			int num = toCol - fromCol + 1;
			int num2 = (m_width + 7) / 8 * line + fromCol / 8;
			int num3 = fromCol % 8;
			byte b = pdfImageStream.Strips[0][num2];
			int num4 = Math.Min(num, 8 - num3);
			// Builds num4 one-bits, then shifts them to start num3 bits from the high end.
			int num5 = 255 >> (8 - num4);
			num5 <<= 8 - (num3 + num4);
			if (m_clip_rval == 0)
			{
				num5 = ~num5;
				b = (byte)(b & num5);
			}
			else
			{
				b = (byte)(b | num5);
			}
			pdfImageStream.Strips[0][num2] = b;
			num2++;
			num -= num4;
			while (num >= 8)
			{
				// Full bytes in the middle are set to all zeros or all ones, matching the test
				// used for the partial bytes.
				pdfImageStream.Strips[0][num2] = (byte)((m_clip_rval == 0) ? 0 : 255);
				num2++;
				num -= 8;
			}
			if (num > 0)
			{
				b = pdfImageStream.Strips[0][num2];
				// Covers the leading num bits of the last byte; the int mask has extra high bits
				// that the byte cast drops.
				num5 = 255 << 8 - num;
				if (m_clip_rval == 0)
				{
					num5 = ~num5;
					b = (byte)(b & num5);
				}
				else
				{
					b = (byte)(b | num5);
				}
				pdfImageStream.Strips[0][num2] = b;
			}
		}

		private void FillGray2(int fromCol, int toCol, int line)
		{
			PdfImageStream pdfImageStream = m_imageStream as PdfImageStream;
			int num = toCol - fromCol + 1;
			// Four 2-bit pixels per byte with padded rows: for width 10 the stride is 3 bytes, and
			// column 5 sits in byte 1 at bit offset 2.
			int num2 = (m_width + 3) / 4 * line + fromCol / 4;
			int num3 = 2 * (fromCol % 4);
			byte b = pdfImageStream.Strips[0][num2];
			// Here num3 and num4 count bits while num counts pixels, each pixel being 2 bits
			// wide.
			int num4 = Math.Min(2 * num, 8 - num3);
			int num5 = 255 >> (8 - num4);
			num5 <<= 8 - (num3 + num4);
			if (m_clip_rval == 0)
			{
				num5 = ~num5;
				b = (byte)(b & num5);
			}
			else
			{
				b = (byte)(b | num5);
			}
			pdfImageStream.Strips[0][num2] = b;
			num2++;
			// Turns the bits used in the first byte back into a pixel count.
			num -= num4 / 2;
			while (num >= 4)
			{
				pdfImageStream.Strips[0][num2] = m_clip_rval;
				num2++;
				num -= 4;
			}
			if (num > 0)
			{
				b = pdfImageStream.Strips[0][num2];
				num5 = 255 << 8 - 2 * num;
				if (m_clip_rval == 0)
				{
					num5 = ~num5;
					b = (byte)(b & num5);
				}
				else
				{
					b = (byte)(b | num5);
				}
				pdfImageStream.Strips[0][num2] = b;
			}
		}

		private void FillGray4(int fromCol, int toCol, int line)
		{
			PdfImageStream pdfImageStream = m_imageStream as PdfImageStream;
			int num = toCol - fromCol + 1;
			int num2 = (m_width + 1) / 2 * line + fromCol / 2;
			int num3 = 4 * (fromCol % 2);
			byte b = pdfImageStream.Strips[0][num2];
			int num4 = Math.Min(4 * num, 8 - num3);
			int num5 = 255 >> num3;
			num5 <<= 8 - (num3 + num4);
			if (m_clip_rval == 0)
			{
				num5 = ~num5;
				b = (byte)(b & num5);
			}
			else
			{
				b = (byte)(b | num5);
			}
			pdfImageStream.Strips[0][num2] = b;
			num2++;
			num -= num4 / 4;
			while (num >= 2)
			{
				pdfImageStream.Strips[0][num2] = m_clip_rval;
				num2++;
				num -= 2;
			}
			if (num > 0)
			{
				b = pdfImageStream.Strips[0][num2];
				num5 = 255 << 8 - 4 * num;
				if (m_clip_rval == 0)
				{
					num5 = ~num5;
					b = (byte)(b & num5);
				}
				else
				{
					b = (byte)(b | num5);
				}
				pdfImageStream.Strips[0][num2] = b;
			}
		}

		private void FillGray8(int fromCol, int toCol, int line)
		{
			PdfImageStream pdfImageStream = m_imageStream as PdfImageStream;
			// One byte per pixel with no row padding, so each row starts at m_width * line.
			int num = m_width * line + fromCol;
			for (int i = fromCol; i <= toCol; i++)
			{
				pdfImageStream.Strips[0][num++] = m_clip_rval;
			}
		}

		private void FillGray16(int fromCol, int toCol, int line)
		{
			PdfImageStream pdfImageStream = m_imageStream as PdfImageStream;
			// Two bytes per pixel, taken from the first and second clip values.
			int num = m_width * 2 * line + 2 * fromCol;
			for (int i = fromCol; i <= toCol; i++)
			{
				pdfImageStream.Strips[0][num++] = m_clip_rval;
				pdfImageStream.Strips[0][num++] = m_clip_gval;
			}
		}

		private void FillRgb24(int fromCol, int toCol, int line)
		{
			PdfImageStream pdfImageStream = m_imageStream as PdfImageStream;
			int num = m_width * 3 * line + 3 * fromCol;
			for (int i = fromCol; i <= toCol; i++)
			{
				pdfImageStream.Strips[0][num++] = m_clip_rval;
				pdfImageStream.Strips[0][num++] = m_clip_gval;
				pdfImageStream.Strips[0][num++] = m_clip_bval;
			}
		}

		private void FillRgb32(int fromCol, int toCol, int line)
		{
			PdfImageStream pdfImageStream = m_imageStream as PdfImageStream;
			// Four bytes per pixel, in the order of the four clip values.
			int num = m_width * 4 * line + 4 * fromCol;
			for (int i = fromCol; i <= toCol; i++)
			{
				pdfImageStream.Strips[0][num++] = m_clip_rval;
				pdfImageStream.Strips[0][num++] = m_clip_gval;
				pdfImageStream.Strips[0][num++] = m_clip_bval;
				pdfImageStream.Strips[0][num++] = m_clip_aval;
			}
		}

		private void FillRgb48(int fromCol, int toCol, int line)
		{
			PdfImageStream pdfImageStream = m_imageStream as PdfImageStream;
			// Six bytes per pixel, filled by writing the three clip values and then repeating
			// them.
			int num = m_width * 6 * line + 6 * fromCol;
			for (int i = fromCol; i <= toCol; i++)
			{
				pdfImageStream.Strips[0][num++] = m_clip_rval;
				pdfImageStream.Strips[0][num++] = m_clip_gval;
				pdfImageStream.Strips[0][num++] = m_clip_bval;
				pdfImageStream.Strips[0][num++] = m_clip_rval;
				pdfImageStream.Strips[0][num++] = m_clip_gval;
				pdfImageStream.Strips[0][num++] = m_clip_bval;
			}
		}
	}
}
