/*
 * Turns an image read from a PDF content stream into something usable: a GDI+ Bitmap, or encoded
 * bytes saved as native, raw, TIFF or PNG, and it also paints solid fills into the image's own
 * pixel buffer. The loader fills the fields through the internal setters: size, bits per
 * component, color space, masks and the image stream. GetBitmap and Save then read that stream,
 * first decoding JPEG and JPEG 2000 data through PdfImageDecoder, and convert samples according to
 * the color space (using an ICC space's alternate where needed). The fill path has a required
 * order: call SetFillColor first to turn a PdfColor into raw sample bytes. FillImage,
 * FillRectangle or FillScanline then write those bytes straight into strip 0 of the
 * PdfImageStream.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Imaging.Png;
using MivaFen.Imaging.Tiff;
using MivaFen.Win;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents PDF page or form XObject image.

	/// </summary>
	public class PdfVisualImage
	{
		/// <summary>
		/// Dictionary of the image XObject; Interpolate, SaveTiff and the JPEG decoding path read
		/// keys from it.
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
		/// <summary>
		/// Optional content group ID, as set by the loader.
		/// </summary>
		private string	m_imageID;
		/// <summary>
		/// Four page-space corners of the placed image; setting them also recomputes DisplayWidth
		/// and DisplayHeight.
		/// </summary>
		private PdfPoint[] m_imageCorners;
		/// <summary>
		/// Sample data; GetBitmap and Save rewind it, and the fill methods cast it to
		/// PdfImageStream and write into its first strip.
		/// </summary>
		private PdfStream m_imageStream;
		/// <summary>
		/// Soft mask image; SavePng uses it as an alpha channel only when its size matches and it
		/// has 8 bits per component.
		/// </summary>
		private PdfVisualImage m_mask;
		/// <summary>
		/// Chroma key ranges as min/max pairs per component; SavePng needs at least six values (R,
		/// G, B pairs).
		/// </summary>
		private int[] m_chromaKeyMask;
		private int m_bitsPerComponent;
		private PdfColorSpace m_colorSpace;
		private byte[] m_palette;
		/// <summary>
		/// Fill sample bytes produced by SetFillColor. Gray and indexed images use only R; for CMYK
		/// the four fields hold C, M, Y and K.
		/// </summary>
		private byte m_fillColorR;
		private byte m_fillColorG;
		private byte m_fillColorB;
		private byte m_fillColorK;


		internal PdfVisualImage()
		{
			// Zero in every fill field is the "clear" state that FillImage checks for.
			m_fillColorR = m_fillColorG = m_fillColorB = m_fillColorK = 0;
		}


		/// <summary>
		/// Creates a copy of PDF visual image.

		/// </summary>
		/// <param name="source">Source PDF visual image.

		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfVisualImage(PdfVisualImage source) : this()
		{
			// Color space, corners, chroma key array and COS stream are shared by reference with
			// the source. Only the image stream is cloned, and the mask is copied recursively
			// through this same constructor.
			m_cosStream = source.m_cosStream;
			m_isImageMask = source.m_isImageMask;
			m_imageFormat = source.m_imageFormat;
			m_width = source.m_width;
			m_height = source.m_height;
			m_displayWidth = source.m_displayWidth;
			m_displayHeight = source.m_displayHeight;
			m_dpiX = source.m_dpiX;
			m_dpiY = source.m_dpiY;
			m_imageID = source.m_imageID;
			m_imageCorners = source.m_imageCorners;
			m_imageStream = source.m_imageStream.Clone();

			m_bitsPerComponent = source.m_bitsPerComponent;
			m_colorSpace = source.m_colorSpace;
			m_chromaKeyMask = source.m_chromaKeyMask;

			if (source.m_mask != null)
				m_mask = new PdfVisualImage(source.m_mask);
		}


		/// <summary>Returns Image as a Bitmap.

		/// </summary>
		/// <returns>Bitmap of image. Colors are not adjusted for printing etc.

		/// </returns>
		[SecuritySafeCritical]
		public Bitmap GetBitmap()
		{
			// GetBitmap cannot work without sample data, so it fails early.
			if (m_imageStream == null)
				throw (new InvalidOperationException(Strings.ImageStreamEmpty));

			Bitmap bitmap = null;
			// Rewinds the shared stream because earlier reads may have left it at the end.
			m_imageStream.Position = 0;
			PdfStream imageStream = m_imageStream;

			// JPEG data is compressed, so it is decoded from the COS stream into a separate
			// stream; m_imageStream is left as it is.
			if (m_imageFormat == PdfVisualImageFormat.Jpeg || m_imageFormat == PdfVisualImageFormat.Jpeg2000)
				imageStream = PdfImageDecoder.Decode(m_cosStream).ImageStream;

			Rectangle rect = new Rectangle(0, 0, m_width, m_height);
			BitmapData data = null;
			byte[] buffer = null;
			IntPtr ptr = IntPtr.Zero;

			// With no color space, as for image masks, the samples are treated as gray.
			PdfColorSpaceType csp = PdfColorSpaceType.Gray;

			if (m_colorSpace != null)
				csp = m_colorSpace.Type;

			// ICC spaces are routed by their alternate space. The Cmyk/Lab branch below still
			// converts through m_colorSpace itself.
			if (csp == PdfColorSpaceType.IccBased)
				csp = (m_colorSpace as PdfIccColorSpace).AlternateColorSpace.Type;

			// Color space types not listed below leave bitmap null, so the method returns null for
			// them.
			switch (csp)
			{
				case PdfColorSpaceType.Rgb:
				case PdfColorSpaceType.CalRgb:
				{
					// GDI+ 24bpp rows store bytes as B, G, R and are padded to Stride, so each
					// source row is converted and copied to Scan0 + y * Stride.
					bitmap = new Bitmap(m_width, m_height, PixelFormat.Format24bppRgb);
					data = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);

					ConverterHandler converter = BGRtoRGB;
					int bufferSize = m_width * 3;

					// With 16-bit samples a source row is 6 bytes per pixel; the converter halves
					// it to 3 bytes per pixel before the copy.
					if (m_bitsPerComponent == 16)
					{
						bufferSize = m_width * 6;
						converter = Get16BitTo8BitRGBFlip;
					}

					buffer = new byte[bufferSize];
					ptr = data.Scan0;

					for (int y = 0; y < m_height; y++)
					{
						// Reads exactly one packed source row; PDF rows carry no padding beyond
						// the byte boundary.
						imageStream.Read(buffer, 0, buffer.Length);
						byte[] convertedBuffer = converter(buffer);
						Marshal.Copy(convertedBuffer, 0, ptr, convertedBuffer.Length);
						ptr += data.Stride;
					}
					bitmap.UnlockBits(data);
					break;
				}
				case PdfColorSpaceType.Gray:
				case PdfColorSpaceType.CalGray:
				case PdfColorSpaceType.Indexed:
				{
					// Each row buffer holds one packed row: 1 bpc uses (w+7)/8 bytes, e.g. w=10
					// gives 2 bytes. 2 bpc is stored in a 4bpp bitmap because GDI+ has no 2bpp
					// format.
					int colors = 0;
					switch (m_bitsPerComponent)
					{
						case 1:
							bitmap = new Bitmap(m_width, m_height, PixelFormat.Format1bppIndexed);
							buffer = new byte[(m_width + 7) / 8];
							colors = 2;
							break;
						case 2:
							bitmap = new Bitmap(m_width, m_height, PixelFormat.Format4bppIndexed);
							buffer = new byte[(m_width + 3) / 4];
							colors = 4;
							break;
						case 4:
							bitmap = new Bitmap(m_width, m_height, PixelFormat.Format4bppIndexed);
							buffer = new byte[(m_width + 1) / 2];
							colors = 16;
							break;
						case 8:
							bitmap = new Bitmap(m_width, m_height, PixelFormat.Format8bppIndexed);
							buffer = new byte[(m_width)];
							colors = 256;
							break;
					}
					data = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);
					ptr = data.Scan0;

					// Each source byte holds four 2-bit pixels. It becomes two bytes, each with
					// one pixel per nibble: 0xE4 (pixels 3,2,1,0) becomes 0x32 and 0x10.
					if (m_bitsPerComponent == 2)
					{
						// Expands 2-bit pixels to 4-bit bitmap pixels
						byte[] bufferSwap = new byte[buffer.Length * 2];

						int sx = 0;
						for (int y = 0; y < m_height; y++)
						{
							imageStream.Read(buffer, 0, buffer.Length);
							sx = 0;
							for (int x = 0; x < buffer.Length; x++)
							{
								bufferSwap[sx++] = (byte)(((buffer[x] >> 2) & 0x30) + ((buffer[x] >> 4) & 0x03));
								bufferSwap[sx++] = (byte)(((buffer[x] << 2) & 0x30) + (buffer[x] & 0x03));
							}
							Marshal.Copy(bufferSwap, 0, ptr, bufferSwap.Length);
							ptr += data.Stride;
						}
					}
					else
					{
						// Other depths already match the GDI+ indexed layout bit for bit, so rows
						// are copied unchanged.
						for (int y = 0; y < m_height; y++)
						{
							imageStream.Read(buffer, 0, buffer.Length);
							Marshal.Copy(buffer, 0, ptr, buffer.Length);
							ptr += data.Stride;
						}
					}

					bitmap.UnlockBits(data);
					
					// The Palette getter returns a copy, so the edited palette must be assigned
					// back at the end for the changes to take effect.
					ColorPalette pal = bitmap.Palette;

					// Indexed images take their RGB table from the color space. Entries are capped
					// at the bitmap's palette size: a 256-color table in a 4bpp bitmap fills 16
					// entries.
					if (csp == PdfColorSpaceType.Indexed)
					{
						(m_colorSpace as PdfIndexedColorSpace).Init();
						byte[] table = (m_colorSpace as PdfIndexedColorSpace).RgbColorTable;
						colors = Math.Min(table.Length / 3, pal.Entries.Length);
						for (int i = 0; i < colors; i++)
							pal.Entries[i] = Color.FromArgb(table[3 * i], table[3 * i + 1], table[3 * i + 2]);
					}
					else
					{
						// Only the 1-bit and 8-bit gray cases get an explicit black-to-white ramp;
						// other depths keep the palette the bitmap was created with.
						switch (colors)
						{
							case 2:
								pal.Entries[0] = Color.FromArgb(0, 0, 0);
								pal.Entries[1] = Color.FromArgb(255, 255, 255);
								break;
							case 256:
								for (int i = 0; i < colors; i++)
									pal.Entries[i] = Color.FromArgb(i, i, i);
								break;

						}
					}

					bitmap.Palette = pal;
					break;
				}
				case PdfColorSpaceType.Cmyk:
				case PdfColorSpaceType.Lab:
				case PdfColorSpaceType.IccBased:
				case PdfColorSpaceType.Separation:
				case PdfColorSpaceType.DeviceN:
				{
					// Reads ColorComponentCount bytes per pixel, one byte per component, and
					// scales each to 0..1. For example 128 becomes 0.502, which the color space
					// converts to RGB.
					bitmap = new Bitmap(m_width, m_height, PixelFormat.Format24bppRgb);
					data = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);

					ptr = data.Scan0;
					byte[] rgb = new byte[3];
					byte[] b = new byte[m_colorSpace.ColorComponentCount];
					double[] dbl = new double[m_colorSpace.ColorComponentCount];

					for (int y = 0; y < m_height; y++)
					{
						for (int x = 0; x < m_width; x++)
						{
							imageStream.Read(b, 0, b.Length);

							for (int i = 0; i < dbl.Length; i++)
								dbl[i] = b[i] / 255.0;

							m_colorSpace.ConvertToRgb(dbl, 0, rgb, 0);

							// Swaps R and B so the triple matches the B, G, R byte order of the
							// GDI+ bitmap.
							byte temp = rgb[0];
							rgb[0] = rgb[2];
							rgb[2] = temp;

							Marshal.Copy(rgb, 0, ptr + 3 * x, rgb.Length);
						}
						// The row pointer moves by Stride, not by width * 3, to skip the row
						// padding.
						ptr = (IntPtr)((Int64)ptr + data.Stride);
					}

					bitmap.UnlockBits(data);
					break;
				}
			}

			// The image DPI is applied only when both axes are known and positive.
			if (bitmap != null
				&& m_dpiX > 0
				&& m_dpiY > 0)
				bitmap.SetResolution((float)m_dpiX, (float)m_dpiY);

			return bitmap;
		}


		/// <summary>
		/// Swaps the first and third byte of each triple in place and returns the same array,
		/// turning R, G, B into the B, G, R order GDI+ expects.
		/// </summary>
		private static byte[] BGRtoRGB(byte[] buffer)
		{
			for (int i = 0; i < buffer.Length; i += 3)
			{
				byte temp = buffer[i];
				buffer[i] = buffer[i + 2];
				buffer[i + 2] = temp;
			}
			return buffer;
		}


		/// <summary>
		/// Keeps the first, high-order byte of each big-endian 16-bit sample and reverses the
		/// channel order. Source bytes 0, 2 and 4 of a 6-byte pixel become output B, G, R at
		/// offsets 2, 1, 0.
		/// </summary>
		private static byte[] Get16BitTo8BitRGBFlip(byte[] buffer)
		{
			byte[] rgbBuffer = new byte[buffer.Length / 2];

			for (int i = 0; i < rgbBuffer.Length; i += 3)
			{
				rgbBuffer[i] = buffer[i * 2 + 4];
				rgbBuffer[i + 1] = buffer[i * 2 + 2];
				rgbBuffer[i + 2] = buffer[i * 2];
			}

			return rgbBuffer;
		}


		/// <summary>
		/// Returns an underlying PDF COS stream.

		/// </summary>
		public PdfCosStream CosStream
		{
			get { return m_cosStream; }
			internal set { m_cosStream = value; }
		}


		/// <summary>
		/// Indicates whereas image is to be used as an image mask.

		/// </summary>
		public bool IsImageMask
		{
			get { return m_isImageMask; }
			internal set { m_isImageMask = value; }
		}


		/// <summary>
		/// Speciﬁes whether image interpolation should be used if the image is displayed smaller or larger. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Interpolate
		{
			// Returns false when the Interpolate key is absent or is not a boolean.
			get
			{
				bool result = false;
				PdfCosBoolean ipol = m_cosStream[PdfNames.Interpolate] as PdfCosBoolean;

				if (ipol != null)
					result = ipol.Value;

				return result;
			}
		}


		/// <summary>
		/// Returns compression format used to store image.

		/// <see cref="PdfVisualImageFormat"/>

		/// </summary>
		public PdfVisualImageFormat ImageFormat
		{
			get { return m_imageFormat; }
			internal set { m_imageFormat = value; }
		}


		/// <summary>
		/// Returns width of image in pixels.

		/// </summary>
		public int Width
		{
			get { return m_width; }
			internal set { m_width = value; }
		}


		/// <summary>
		/// Returns height of image in pixels.

		/// </summary>
		public int Height
		{
			get { return m_height; }
			internal set { m_height = value; }
		}


		/// <summary>
		/// Returns display width of image on a page.

		/// </summary>
		public double DisplayWidth
		{
			get { return m_displayWidth; }
			internal set { m_displayWidth = value; }
		}


		/// <summary>
		/// Returns display height of image on a page.

		/// </summary>
		public double DisplayHeight
		{
			get { return m_displayHeight; }
			internal set { m_displayHeight = value; }
		}


		/// <summary>
		/// Returns resolution on x axis.

		/// </summary>
		public double DpiX
		{
			get { return m_dpiX; }
			internal set { m_dpiX = value; }
		}


		/// <summary>
		/// Returns resolution on y axis.

		/// </summary>
		public double DpiY
		{
			get { return m_dpiY; }
			internal set { m_dpiY = value; }
		}


		/// <summary>
		/// Returns optional content group ID. Empty string if image is not displayed within optional contents group.

		/// </summary>
		public string ImageID
		{
			get { return m_imageID; }
			internal set { m_imageID = value; }
		}


		/// <summary>
		/// Returns position and sizes of image.

		/// </summary>
		public PdfPoint[] ImageCorners
		{
			get { return m_imageCorners; }
			// Width is the distance from corner 0 to corner 1, and height from corner 0 to corner
			// 3. Corners (0,0), (100,0), (100,50), (0,50) give 100 by 50. The array must hold at
			// least four points.
			internal set { m_imageCorners = value; 
				m_displayWidth = Math.Sqrt((m_imageCorners[0].X - m_imageCorners[1].X) * (m_imageCorners[0].X - m_imageCorners[1].X) +
											(m_imageCorners[0].Y - m_imageCorners[1].Y) * (m_imageCorners[0].Y - m_imageCorners[1].Y));
				m_displayHeight = Math.Sqrt((m_imageCorners[0].X - m_imageCorners[3].X) * (m_imageCorners[0].X - m_imageCorners[3].X) +
											(m_imageCorners[0].Y - m_imageCorners[3].Y) * (m_imageCorners[0].Y - m_imageCorners[3].Y));
			}
		}


		/// <summary>
		/// Returns image stream. This stream requires additional decoding (for example by using reader that NativeFormat parameter is set to false) if image format is other then TIFF and PNG.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfStream ImageStream
		{
			get { return m_imageStream; }
			set { m_imageStream = value; }
		}


		/// <summary>
		/// Returns image mask. Set to null if image does not have associated with it mask. Can be used with DeviceGray and RGB masks only.

		/// </summary>
		public PdfVisualImage Mask
		{
			get { return m_mask; }
			internal set { m_mask = value; }
		}


		/// <summary>
		/// Returns image chroma key mask values. Set to null if image does not have associated with it chroma key mask.

		/// </summary>
		public int[] ChromaKeyMask
		{
			get { return m_chromaKeyMask; }
			internal set { m_chromaKeyMask = value; }
		}


		/// <summary>
		/// Returns number of bits used to define each individual color component. Allowable values are 1, 2, 4, or 8.

		/// </summary>
		public int BitsPerComponent
		{
			get { return m_bitsPerComponent; }
			internal set { m_bitsPerComponent = value; }
		}


		/// <summary>
		/// Returns color space of image. Null if color space is not specified and image is not an image mask.

		/// </summary>
		public PdfColorSpace ColorSpace
		{
			get { return m_colorSpace; }
			internal set { m_colorSpace = value; }
		}


		/// <summary>
		/// Returns color table for indexed color space. Set to null if color space is not indexed. Use ColorSpace property to determinate if instance of PdfVisualImage uses PdfIndexedColorSpace.

		/// </summary>

		public byte[] Palette
		{
			get { return m_palette; }
			internal set { m_palette = value;  }
		}


		/// <summary>
		/// Saves image to specified stream.

		/// </summary>
		/// <param name="stream">Stream where image is to be saved.

		/// </param>
		/// <param name="imageSaveFormat">Image format used to save image.

		/// </param>
		public void Save(Stream stream, PdfVisualImageSaveFormat imageSaveFormat)
		{
			// Every save format starts from the image stream, so saving without one is refused.
			if (m_imageStream == null)
				throw (new InvalidOperationException(Strings.ImageStreamEmpty));

			// Native writes the stored bytes untouched. Every other format works on decoded
			// samples, which for JPEG kinds come from a freshly decoded stream.
			if (imageSaveFormat == PdfVisualImageSaveFormat.Native)
			{
				m_imageStream.WriteTo(stream);
			}
			else
			{
				PdfStream imageStream = m_imageStream;

				if (m_imageFormat == PdfVisualImageFormat.Jpeg || m_imageFormat == PdfVisualImageFormat.Jpeg2000)
					imageStream = PdfImageDecoder.Decode(m_cosStream).ImageStream;

				switch (imageSaveFormat)
				{
					case PdfVisualImageSaveFormat.Raw:
						imageStream.WriteTo(stream);
						break;

					case PdfVisualImageSaveFormat.Tiff:
					case PdfVisualImageSaveFormat.TiffZipCompressed:
					case PdfVisualImageSaveFormat.TiffLzwCompressed:
						// The save-format enum value is passed as the TIFF compression selector,
						// so the numbers of the three TIFF members matter.
						SaveTiff(imageStream, stream, (int)imageSaveFormat);
						break;
					case PdfVisualImageSaveFormat.Png:
						SavePng(imageStream, stream);
						break;
				}
			}

			// Rewinds the shared stream so the next GetBitmap or Save starts at the first sample.
			m_imageStream.Position = 0;
		}


		private void SaveTiff(PdfStream imageStream, Stream stream, int compressionType)
		{
			// Resolves the effective color space the same way GetBitmap does, but only to pick the
			// bilevel path.
			PdfColorSpaceType csp = PdfColorSpaceType.Gray;

			if (m_colorSpace != null)
				csp = m_colorSpace.Type;

			if (csp == PdfColorSpaceType.IccBased)
				csp = (m_colorSpace as PdfIccColorSpace).AlternateColorSpace.Type;

			// Bilevel gray images are CCITT-encoded before TIFF wrapping.
			if (m_bitsPerComponent == 1 && csp == PdfColorSpaceType.Gray)
			{
				CcittEncoder ccittEncoder = new CcittEncoder(m_width, m_height, imageStream, true);

				PdfStream ccittStream = ccittEncoder.Encode();

				// PhotometricInterpretation follows the TIFF codes, where 0 is white-is-zero and 1
				// is black-is-zero. For masks the Decode entry chooses between them; otherwise the
				// BlackIs1 decode parameter does.
				short photometricInterpretation = 1;

				if (m_cosStream[PdfNames.ImageMask] != null)
					photometricInterpretation = (short)(m_cosStream.GetValueOrDefault(PdfNames.Decode, false) ? 0 : 1);
				else
				{
					PdfCosDictionary decodeParams = m_cosStream[PdfNames.DecodeParms] as PdfCosDictionary;
					if (decodeParams != null)
						photometricInterpretation = (short)(decodeParams.GetValueOrDefault(PdfNames.BlackIs1, false) ? 0 : 1);

				}

				TiffEncoder encoder = new TiffEncoder(m_width, m_height, ccittStream)
				{
					BitsPerComponent = m_bitsPerComponent,
					PhotometricInterpretation = photometricInterpretation
				};
				encoder.EncodeFrame(stream, 3, compressionType, 0);
				return;
			}

			// From here on the switch uses the declared color space type, so ICC-based images fall
			// to the default branch and are converted to RGB.
			TiffEncoder tiffEncoder = new TiffEncoder(m_width, m_height, imageStream) {BitsPerComponent = m_bitsPerComponent};

			switch (m_colorSpace.Type)
			{
				case PdfColorSpaceType.Rgb:
				case PdfColorSpaceType.CalRgb:
					tiffEncoder.PhotometricInterpretation = 2;
					break;

				case PdfColorSpaceType.Gray:
				case PdfColorSpaceType.CalGray:
					tiffEncoder.PhotometricInterpretation = 1;
					break;

				case PdfColorSpaceType.Indexed:
					// TIFF palette images (code 3) take their color map from the indexed space's
					// RGB table.
					tiffEncoder.PhotometricInterpretation = 3;
					(m_colorSpace as PdfIndexedColorSpace).Init();
					tiffEncoder.Palette = (m_colorSpace as PdfIndexedColorSpace).RgbColorTable;
					break;

				case PdfColorSpaceType.Cmyk:
					// Code 5 is separated (CMYK) data, written without conversion.
					tiffEncoder.PhotometricInterpretation = 5;
					break;

				default:
					// Other spaces are converted pixel by pixel to 8-bit RGB in memory, using one
					// byte per component and the 0..1 scaling of GetBitmap. The encoder then reads
					// that stream from position 0 as RGB (code 2).
					PdfBlockStream pdfBlockStream = new PdfBlockStream();
					byte[] rgb = new byte[3];
					byte[] b = new byte[m_colorSpace.ColorComponentCount];
					double[] dbl = new double[m_colorSpace.ColorComponentCount];

					for (int y = 0; y < m_height; y++)
						for (int x = 0; x < m_width; x++)
						{
							imageStream.Read(b, 0, b.Length);

							for (int i = 0; i < dbl.Length; i++)
								dbl[i] = b[i] / 255.0;

							m_colorSpace.ConvertToRgb(dbl, 0, rgb, 0);
							pdfBlockStream.Write(rgb, 0, rgb.Length);
						}
					pdfBlockStream.Position = 0;
					tiffEncoder.Input = pdfBlockStream;
					tiffEncoder.PhotometricInterpretation = 2;
					break;
			}
			tiffEncoder.EncodeFrame(stream, 3, compressionType, 0);
		}


		private void SavePng(PdfStream imageStream, Stream stream)
		{
			// Alpha comes either from a matching 8-bit soft mask or from a chroma key with at
			// least six values. The soft mask takes precedence when both exist.
			bool useMask = false;
			PdfStream mask = null;

			if (m_mask != null)
			{
				if (m_mask.Width == this.Width && m_mask.Height == this.Height && m_mask.BitsPerComponent == 8)
				{
					mask = m_mask.m_imageStream;
					mask.Position = 0;
					useMask = true;
				}
			}

			if (this.ChromaKeyMask != null && this.ChromaKeyMask.Length >= 6)
				useMask = true;

			PdfColorSpaceType csp = PdfColorSpaceType.Gray;

			if (m_colorSpace != null)
				csp = m_colorSpace.Type;

			if (csp == PdfColorSpaceType.IccBased)
				csp = (m_colorSpace as PdfIccColorSpace).AlternateColorSpace.Type;

			switch (csp)
			{
				case PdfColorSpaceType.Rgb:
				case PdfColorSpaceType.CalRgb:
				case PdfColorSpaceType.Gray:
				case PdfColorSpaceType.CalGray:
				case PdfColorSpaceType.Indexed:
				{
					// Alpha is interleaved only for declared Rgb or CalRgb spaces, giving four
					// bytes per pixel in a new stream.
					if ((m_colorSpace != null) && useMask && (m_colorSpace.Type == PdfColorSpaceType.Rgb || m_colorSpace.Type == PdfColorSpaceType.CalRgb))
					{
						byte[] buffer = new byte[4]; //with mask
						imageStream.Position = 0;
						PdfBlockStream str = new PdfBlockStream();
						for (int i = 0; i < m_width * m_height; i++)
						{
							int read = imageStream.Read(buffer, 0, 3);
							if (mask != null)
								buffer[3] = (byte)mask.ReadByte();
							else
							{
								byte opacity = 255;
								// A pixel becomes fully transparent only when every channel lies
								// in its inclusive [min, max] range. A key of 250..255 on all
								// three channels hides near-white pixels.
								if (buffer[0] >= m_chromaKeyMask[0] && buffer[0] <= m_chromaKeyMask[1] && buffer[1] >= m_chromaKeyMask[2] && buffer[1] <= m_chromaKeyMask[3] && buffer[2] >= m_chromaKeyMask[4] && buffer[2] <= m_chromaKeyMask[5])
									opacity = 0;
								buffer[3] = opacity;
							}
							str.Write(buffer, 0, buffer.Length);
						}
						str.Position = 0;
						imageStream = str;
					}

					PngEncoder encoder = new PngEncoder(m_width, m_height, imageStream);
					encoder.BitsPerComponent = m_bitsPerComponent;
					// Images without a color space are encoded as gray. Indexed images also pass
					// their RGB table for the PNG palette.
					if (m_colorSpace == null)
					{
						encoder.ColorSpaceType = PdfColorSpaceType.Gray;
					}
					else
					{
						encoder.ColorSpaceType = m_colorSpace.Type;
						if (m_colorSpace.Type == PdfColorSpaceType.Indexed)
						{
							(m_colorSpace as PdfIndexedColorSpace).Init();
							encoder.ColorTable = (m_colorSpace as PdfIndexedColorSpace).RgbColorTable;
						}
					}

					encoder.Encode(stream);
					break;
				}
				default:
				{
					// Spaces with no direct PNG form are converted to 8-bit RGB. A fourth alpha
					// byte from the soft mask is added only when one is in use; chroma keys do not
					// apply here.
					PdfBlockStream pdfBlockStream = new PdfBlockStream();
					int bufferSize = 3;
					if (mask != null)
						bufferSize++;
					byte[] rgb = new byte[bufferSize];
					byte[] b = new byte[m_colorSpace.ColorComponentCount];
					double[] dbl = new double[m_colorSpace.ColorComponentCount];

					for (int y = 0; y < m_height; y++)
						for (int x = 0; x < m_width; x++)
						{
							imageStream.Read(b, 0, b.Length);

							for (int i = 0; i < dbl.Length; i++)
								dbl[i] = b[i] / 255.0;

							m_colorSpace.ConvertToRgb(dbl, 0, rgb, 0);

							if (mask != null)
								rgb[3] = (byte)mask.ReadByte();

							pdfBlockStream.Write(rgb, 0, rgb.Length);
						}
					pdfBlockStream.Position = 0;
					PngEncoder encoder = new PngEncoder(m_width, m_height, pdfBlockStream);
					encoder.BitsPerComponent = m_bitsPerComponent;
					encoder.Encode(stream);
					break;
				}
			}

			// The mask stream belongs to the mask image, so it is rewound for that image's later
			// use.
			if (mask != null)
				mask.Position = 0;
		}


		internal void SetFillColor(PdfColor fillColor)
		{
			// Any path below that returns without a match leaves every fill byte at zero, so a
			// later fill clears the area.
			m_fillColorR = m_fillColorG = m_fillColorB = m_fillColorK = 0;

			PdfColorSpace colorSpace = m_colorSpace;
			// An image mask without a color space is treated as gray so that its fill color can
			// still be resolved.
			if ((colorSpace == null) && m_isImageMask)
				colorSpace = PdfGrayColorSpace.Instance;

			if (fillColor != null && colorSpace != null)
			{
				PdfRgbColor rgbFillColor = fillColor.ToRgbColor();
				switch (colorSpace.Type)
				{
					case PdfColorSpaceType.Rgb:
					case PdfColorSpaceType.CalRgb:
					{
						m_fillColorR = rgbFillColor.R;
						m_fillColorG = rgbFillColor.G;
						m_fillColorB = rgbFillColor.B;
						return;
					}
					case PdfColorSpaceType.Gray:
					case PdfColorSpaceType.CalGray:
					{
						// Gray uses the mean of R, G and B: pure red (255,0,0) gives 85. For image
						// masks the value is inverted to a bilevel one: black fill gives 255, and
						// any other color gives 0.
						m_fillColorR = (byte)((rgbFillColor.R + rgbFillColor.G + rgbFillColor.B) / 3);
						if (m_isImageMask)
							m_fillColorR = (byte)(m_fillColorR == 0 ? 255 : 0);
						return;
					}
					case PdfColorSpaceType.Cmyk:
					{
						// CMYK bytes are filled only from a CMYK color, with components scaled and
						// rounded: 0.5 becomes 128.
						if (fillColor.ColorSpace.Type != PdfColorSpaceType.Cmyk)
							return;
						PdfCmykColor cmykFillColor = (PdfCmykColor)fillColor;
						m_fillColorR = (byte)(cmykFillColor.C * 255 + 0.5);
						m_fillColorG = (byte)(cmykFillColor.M * 255 + 0.5);
						m_fillColorB = (byte)(cmykFillColor.Y * 255 + 0.5);
						m_fillColorK = (byte)(cmykFillColor.K * 255 + 0.5);
						return;
					}
					case PdfColorSpaceType.Indexed:
					{
						double[] number = new double[1];
						PdfIndexedColorSpace cs = (PdfIndexedColorSpace)colorSpace;
						cs.Init();
						switch (m_bitsPerComponent)
						{
							// For 1-bit indexed images the fill must equal palette entry 0 or 1.
							// It is stored as 0 or 255 so that whole-byte writes set all eight
							// pixels alike.
							case 1:
								number[0] = 0;
								PdfRgbColor color0 = cs.ConvertToRgbColor(number);
								number[0] = 1;
								PdfRgbColor color1 = cs.ConvertToRgbColor(number);
								if (color0.Equals(rgbFillColor))
								{
									m_fillColorR = 0;
									return;
								}
								if (color1.Equals(rgbFillColor))
								{
									m_fillColorR = 255;
									return;
								}
								break;
							case 8:
								// For 8-bit indexed images the first table entry with exactly
								// matching RGB becomes the fill index.
								byte[] colorTable = cs.RgbColorTable;
								int ncolor = colorTable.Length / 3;
								for (int i = 0; i < ncolor; i++)
									if (colorTable[3 * i] == rgbFillColor.R && colorTable[3 * i + 1] == rgbFillColor.G && colorTable[3 * i + 2] == rgbFillColor.B)
									{
										m_fillColorR = (byte) i;
										return;
									}
								break;
						}
						break;
					}
				}
			}
		}


		internal void FillImage()
		{
			// Paints the whole first strip with the fill set by SetFillColor. An all-zero fill
			// just clears it.
			byte[] index = (m_imageStream as PdfImageStream).Strips[0];
			if ((m_fillColorR == 0 && m_fillColorG == 0 && m_fillColorB == 0 && m_fillColorK == 0))
			{
				Array.Clear(index, 0, index.Length);
				return;
			}

			// Image masks and images without a color space use bits per component as bits per
			// pixel; otherwise components multiply it.
			int bitsPerPixel = m_bitsPerComponent;
			if (m_isImageMask == false && m_colorSpace != null)
				bitsPerPixel = m_bitsPerComponent * m_colorSpace.ColorComponentCount;

			switch (bitsPerPixel)
			{
				case 1:
					// In a 1-bit image any nonzero fill turns every bit on.
					byte value = (byte)(m_fillColorR == 0 ? 0 : 255);
					for (int x = 0; x < index.Length; x++)
						index[x] = value;
					break;
				case 8:
					for (int x = 0; x < index.Length; x++)
						index[x] = m_fillColorR;
					break;
				case 24:
					byte[] tmpRGB = { m_fillColorR, m_fillColorG, m_fillColorB };
					// Copies the triple into whole pixels only; any trailing bytes short of a full
					// pixel keep their old values.
					for (int x = 0; x < index.Length / 3; x++)
					{
						Buffer.BlockCopy(tmpRGB, 0, index, 3 * x, 3);
					}
					break;
				case 32:
					byte[] tmpKRGB = { m_fillColorR, m_fillColorG, m_fillColorB, m_fillColorK };
					for (int x = 0; x < index.Length / 4; x++)
					{
						Buffer.BlockCopy(tmpKRGB, 0, index, 4 * x, 4);
					}
					break;
				default:
					// Depths without a case (2, 4, 16, 48) are cleared whatever the fill color is.
					Array.Clear(index, 0, index.Length);
					break;
			}
		}


		/// <summary>
		/// Both ends are inclusive, so y1 = y2 fills a single scanline.
		/// </summary>
		internal void FillRectangle(int x1, int y1, int x2, int y2)
		{
			for (int y = y1; y <= y2; y++)
				FillScanline(x1, x2, y);
		}


		internal void FillScanline(int x1, int x2, int y)
		{
			// x2 of -1 marks an empty span, and nothing is written.
			if (x2 == -1)
				return;

			// Spans may arrive in either direction; they are ordered so the writers can assume x1
			// <= x2.
			if (x2 < x1)
			{
				int temp = x1;
				x1 = x2;
				x2 = temp;
			}

			// Image masks and images without a color space are written as 1 bit per pixel,
			// whatever bits per component says.
			int bitsPerPixel = 1;

			if (m_isImageMask == false && m_colorSpace != null)
				bitsPerPixel = m_bitsPerComponent * m_colorSpace.ColorComponentCount;

			switch (bitsPerPixel)
			{
				case 1:
					PutOneBitPixelsArray(x1, x2, y);
					break;
				case 2:
					PutTwoBitPixelsArray(x1, x2, y);
					break;
				case 4:
					PutFourBitPixelsArray(x1, x2, y);
					break;
				case 8:
					PutEightBitPixelsArray(x1, x2, y);
					break;
				case 16:
					PutSixteenBitPixelsArray(x1, x2, y);
					break;
				case 24:
					PutRGBPixelsArray(x1, x2, y);
					break;
				case 32:
					PutRGBKPixelsArray(x1, x2, y);
					break;
				case 48:
					PutSixteenBitRGBPixelsArray(x1, x2, y);
					break;
				default:
					// Any other pixel depth has no writer and raises an unsupported-data error.
					throw (new PdfUnsupportedDataException(Strings.InvalidImageParam));
			}
		}


		/// <summary>
		/// Sets or clears bits x1..x2 of row y, with most significant bit first and rows padded to
		/// (w+7)/8 bytes. It works in three parts: a partial leading byte, whole middle bytes, and
		/// a partial trailing byte.
		/// </summary>
		private void PutOneBitPixelsArray(int x1, int x2, int y)
		{
			PdfImageStream scanlineImageStream = m_imageStream as PdfImageStream;
			int pixelCount = x2 - x1 + 1;
			int x = (m_width + 7) / 8 * y + x1 / 8;
			int xr = x1 % 8;
			byte b = scanlineImageStream.Strips[0][x];
			// The leading byte mask covers pc pixels starting at bit offset xr. For x1=3 and
			// x2=12, xr=3 and pc=5, so the mask is 0x1F. A span inside one byte such as x1=2, x2=4
			// gives mask 0x38.
			int pc = Math.Min(pixelCount, 8 - xr);
			int mask = 0xff >> xr;
			mask &= 0xff << (8 - (xr + pc));

			// A zero fill clears the masked bits, and any other fill sets them.
			if ((m_fillColorR) == 0)
			{
				mask = ~mask;
				b = (byte)(b & mask);
			}
			else
				b = (byte)(b | mask);

			scanlineImageStream.Strips[0][x] = b;
			x++;
			pixelCount -= pc;

			// Whole bytes receive m_fillColorR unchanged, so each takes that byte's bit pattern.
			for (; pixelCount >= 8; pixelCount -= 8)
			{
				scanlineImageStream.Strips[0][x] = m_fillColorR;
				x++;
			}

			if (pixelCount > 0)
			{
				b = scanlineImageStream.Strips[0][x];
				// The trailing mask covers the leftmost pixelCount bits and is truncated to a byte
				// on store. For the 3..12 span, 5 pixels remain, giving 0xF8.
				mask = 0xff << (8 - pixelCount);
				if ((m_fillColorR) == 0)
				{
					mask = ~mask;
					b = (byte)(b & mask);
				}
				else
					b = (byte)(b | mask);

				scanlineImageStream.Strips[0][x] = b;
			}
		}


		/// <summary>
		/// Same three-part scheme for four 2-bit pixels per byte; rows are (w+3)/4 bytes.
		/// </summary>
		private void PutTwoBitPixelsArray(int x1, int x2, int y)
		{
			PdfImageStream scanlineImageStream = m_imageStream as PdfImageStream;
			int pixelCount = x2 - x1 + 1;
			int x = (m_width + 3) / 4 * y + x1 / 4;
			// xr is the bit offset of the first pixel. For x1=1 it is 2, pc is at most 3, and the
			// leading mask for a long span is 0x3F.
			int xr = 2 * (x1 % 4);
			byte b = scanlineImageStream.Strips[0][x];
			int pc = Math.Min(pixelCount, 4 - x1 % 4);
			int mask = 0xff >> xr;
			mask &= 0xff << (8 - (xr + 2 * pc));

			// A nonzero fill sets every bit in the masked range, giving sample value 3 there,
			// whatever the fill value is.
			if ((m_fillColorR) == 0)
			{
				mask = ~mask;
				b = (byte)(b & mask);
			}
			else
				b = (byte)(b | mask);

			scanlineImageStream.Strips[0][x] = b;
			x++;
			pixelCount -= pc;

			// Whole bytes, four pixels each, take m_fillColorR directly.
			for (; pixelCount >= 4; pixelCount -= 4)
			{
				scanlineImageStream.Strips[0][x] = m_fillColorR;
				x++;
			}

			if (pixelCount > 0)
			{
				b = scanlineImageStream.Strips[0][x];
				mask = 0xff << (8 - 2 * pixelCount);
				if ((m_fillColorR) == 0)
				{
					mask = ~mask;
					b = (byte)(b & mask);
				}
				else
					b = (byte)(b | mask);

				scanlineImageStream.Strips[0][x] = b;
			}
		}


		/// <summary>
		/// Same scheme for two 4-bit pixels per byte; rows are (w+1)/2 bytes, and an odd x1 starts
		/// at the low nibble.
		/// </summary>
		private void PutFourBitPixelsArray(int x1, int x2, int y)
		{
			PdfImageStream scanlineImageStream = m_imageStream as PdfImageStream;
			int pixelCount = x2 - x1 + 1;
			int x = (m_width + 1) / 2 * y + x1 / 2;
			int xr = 4 * (x1 % 2);
			byte b = scanlineImageStream.Strips[0][x];
			int pc = Math.Min(pixelCount, 2 - x1 % 2);
			int mask = 0xff >> xr;
			// For x1=1, xr=4 and pc=1, so the mask is 0x0F, selecting only the low nibble.
			mask &= 0xff << (8 - (xr + 4 * pc));

			if ((m_fillColorR) == 0)
			{
				mask = ~mask;
				b = (byte)(b & mask);
			}
			else
				b = (byte)(b | mask);

			scanlineImageStream.Strips[0][x] = b;
			x++;
			pixelCount -= pc;

			for (; pixelCount >= 2; pixelCount -= 2)
			{
				scanlineImageStream.Strips[0][x] = m_fillColorR;
				x++;
			}

			if (pixelCount > 0)
			{
				b = scanlineImageStream.Strips[0][x];
				mask = 0xff << (8 - 4 * pixelCount);
				if ((m_fillColorR) == 0)
				{
					mask = ~mask;
					b = (byte)(b & mask);
				}
				else
					b = (byte)(b | mask);

				scanlineImageStream.Strips[0][x] = b;
			}
		}


		/// <summary>
		/// 8-bit rows are exactly m_width bytes with no padding, so the byte offset is width * y +
		/// x1.
		/// </summary>
		private void PutEightBitPixelsArray(int x1, int x2, int y)
		{
			PdfImageStream scanlineImageStream = m_imageStream as PdfImageStream;
			int x = m_width * y + x1;

			for (int i = x1; i <= x2; i++)
				scanlineImageStream.Strips[0][x++] = m_fillColorR;
		}


		/// <summary>
		/// Two bytes per pixel, written from the R and G fill fields in that order.
		/// </summary>
		private void PutSixteenBitPixelsArray(int x1, int x2, int y)
		{
			PdfImageStream scanlineImageStream = m_imageStream as PdfImageStream;
			int x = m_width * 2 * y + 2 * x1;

			for (int i = x1; i <= x2; i++)
			{
				scanlineImageStream.Strips[0][x++] = m_fillColorR;
				scanlineImageStream.Strips[0][x++] = m_fillColorG;
			}
		}


		/// <summary>
		/// Three bytes per pixel. For CMYK-sized data the same fields hold C, M and Y, but that is
		/// the 32-bit writer below.
		/// </summary>
		private void PutRGBPixelsArray(int x1, int x2, int y)
		{
			PdfImageStream scanlineImageStream = m_imageStream as PdfImageStream;
			int x = m_width * 3 * y + 3 * x1;

			for (int i = x1; i <= x2; i++)
			{
				scanlineImageStream.Strips[0][x++] = m_fillColorR;
				scanlineImageStream.Strips[0][x++] = m_fillColorG;
				scanlineImageStream.Strips[0][x++] = m_fillColorB;
			}
		}


		/// <summary>
		/// Four bytes per pixel from R, G, B, K; CMYK images store C, M, Y, K in these fields.
		/// </summary>
		private void PutRGBKPixelsArray(int x1, int x2, int y)
		{
			PdfImageStream scanlineImageStream = m_imageStream as PdfImageStream;
			int x = m_width * 4 * y + 4 * x1;

			for (int i = x1; i <= x2; i++)
			{
				scanlineImageStream.Strips[0][x++] = m_fillColorR;
				scanlineImageStream.Strips[0][x++] = m_fillColorG;
				scanlineImageStream.Strips[0][x++] = m_fillColorB;
				scanlineImageStream.Strips[0][x++] = m_fillColorK;
			}
		}


		/// <summary>
		/// Six bytes per pixel. Each 8-bit fill byte is written twice to form a 16-bit sample, so
		/// 0x80 becomes 0x8080.
		/// </summary>
		private void PutSixteenBitRGBPixelsArray(int x1, int x2, int y)
		{
			PdfImageStream scanlineImageStream = m_imageStream as PdfImageStream;
			int x = m_width * 6 * y + 6 * x1;

			for (int i = x1; i <= x2; i++)
			{
				scanlineImageStream.Strips[0][x++] = m_fillColorR;
				scanlineImageStream.Strips[0][x++] = m_fillColorR;
				scanlineImageStream.Strips[0][x++] = m_fillColorG;
				scanlineImageStream.Strips[0][x++] = m_fillColorG;
				scanlineImageStream.Strips[0][x++] = m_fillColorB;
				scanlineImageStream.Strips[0][x++] = m_fillColorB;
			}
		}
	}
}
