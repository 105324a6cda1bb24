/*
 * Holds a page image with its pixel data, geometry and colour metadata, and writes it out
 * natively, raw, as TIFF or as PNG. Save is the entry point. It requires m_Stream to be set,
 * decodes JPEG and JPEG 2000 data again from the Cos stream, and then hands the data to SaveToTiff
 * or SaveToPng. Those methods map the colour space to encoder settings, or first convert each
 * pixel to RGB. SaveToPng can merge an 8-bit soft mask or a chroma key into an alpha byte. The
 * redaction methods zero runs of pixels in place in the first strip of m_Stream, choosing a
 * routine by the number of bits per pixel.
 */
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

	/// <summary>
	/// Represents an image in memory.
	/// </summary>
	/// <example >The following example show how to extract and save a visual image on a page.
	/// <code lang="C#" source="..\..\examples\csharp\ExtractImagesExample.cs" region="ExtractPageImages" />
	/// <code lang="VB.NET" source="..\..\examples\vb\ExtractImagesExample.vb" region="ExtractPageImages" />
	/// </example>
	public class PdfVisualImage
	{

		private PdfCosStream m_CosStream;
		private bool m_IsImageMask;
		private PdfVisualImageFormat m_ImageFormat;
		private int m_Width;
		private int m_Height;
		private double m_DisplayWidth;
		private double m_DisplayHeight;
		private double m_DpiX;
		private double m_DpiY;
		private string m_ImageID;
		private PdfPoint[] m_ImageCorners;
		private PdfStream m_Stream;
		private PdfVisualImage m_Mask;
		/// <summary>
		/// Read by SaveToPng as min/max pairs for the three RGB channels, so at least six values
		/// are needed.
		/// </summary>
		private int[] m_ChromaKeyMask;
		private int m_BitsPerComponent;
		private PdfColorSpace m_ColorSpace;
		private byte[] m_Palette;

		/// <summary>
		/// Leaves every field at its default; the internal setters fill the object in afterward.
		/// </summary>
		internal PdfVisualImage()
		{

		}

		/// <summary>
		/// The Cos stream, corner array, colour space and chroma key array are shared with the
		/// source by reference. The pixel stream goes through Clone and the mask is copied
		/// recursively, so reading or rewinding the copy's data does not move the source's stream
		/// position.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfVisualImage(PdfVisualImage source)
		{
			m_CosStream = source.m_CosStream;
			m_IsImageMask = source.m_IsImageMask;
			m_ImageFormat = source.m_ImageFormat;

			m_Width = source.m_Width;
			m_Height = source.m_Height;
			m_DisplayWidth = source.m_DisplayWidth;
			m_DisplayHeight = source.m_DisplayHeight;
			m_DpiX = source.m_DpiX;
			m_DpiY = source.m_DpiY;

			m_ImageID = source.m_ImageID;
			m_ImageCorners = source.m_ImageCorners;
			m_Stream = source.m_Stream != null ? source.m_Stream.Clone() : null;
			m_BitsPerComponent = source.m_BitsPerComponent;
			m_ColorSpace = source.m_ColorSpace;
			m_ChromaKeyMask = source.m_ChromaKeyMask;
			if (source.m_Mask != null)
				m_Mask = new PdfVisualImage(source.m_Mask);
		}

		/// <summary>
		/// Gets the source Cos stream dictionary of this image.
		/// </summary>
		internal PdfCosStream CosStream {

			get {
				return m_CosStream;
			}

			set {
				m_CosStream = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this image is an image mask.
		/// </summary>
		public bool IsImageMask {
			get {
				return m_IsImageMask;
			}

			internal set {
				m_IsImageMask = value;
			}
		}

		/// <summary>
		/// Gets a value indicating wether this image has interpolation on.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Interpolate {
			get {
				bool interpolate = false;
				// A missing or non-boolean /Interpolate entry reads as false; m_CosStream must be
				// set.
				PdfCosBoolean cosBool = m_CosStream[PdfNames.Interpolate] as PdfCosBoolean;
				if (cosBool != null)
					interpolate = cosBool.Value;

				return interpolate;
			}
		}

		/// <summary>
		/// Gets the encoding format of this image.
		/// </summary>
		public PdfVisualImageFormat ImageFormat {

			get {
				return m_ImageFormat;
			}

			internal set {
				m_ImageFormat = value;
			}
		}


		/// <summary>
		/// Gets the width in pixels of this image.
		/// </summary>
		public int Width {

			get {
				return m_Width;
			}

			internal set {
				m_Width = value;
			}
		}

		/// <summary>
		/// Gets the height in pixels of this image.
		/// </summary>
		public int Height {

			get {
				return m_Height;
			}

			internal set {
				m_Height = value;
			}
		}

		/// <summary>
		/// Gets the displayed width in pt of this image.
		/// </summary>
		public double DisplayWidth {

			get {
				return m_DisplayWidth;
			}

			internal set {
				m_DisplayWidth = value;
			}
		}

		/// <summary>
		/// Gets the displayed height in pt of this image.
		/// </summary>
		public double DisplayHeight {

			get {
				return m_DisplayHeight;
			}

			internal set {
				m_DisplayHeight = value;
			}
		}

		/// <summary>
		/// Gets the resolution in pixels-per-inch of this image.
		/// </summary>
		public double DpiX {

			get {
				return m_DpiX;
			}

			internal set {
				m_DpiX = value;
			}
		}

		/// <summary>
		/// Gets the resolution in pixels-per-inch of this image.
		/// </summary>
		public double DpiY {

			get {
				return m_DpiY;
			}

			internal set {
				m_DpiY = value;
			}
		}

		/// <summary>
		/// Gets the name of the XObject dictionary entry used to display this image. (/Imxxx)
		/// </summary>
		public string ImageID {

			get {
				return m_ImageID;
			}

			internal set {
				m_ImageID = value;
			}
		}


		/// <summary>
		/// Gets the boundary points of this image on the displayed page.
		/// </summary>
		public PdfPoint[] ImageCorners {
			get {
				return m_ImageCorners;
			}

			internal set {
				m_ImageCorners = value;
				// Corner 1 must be the width neighbour of corner 0 and corner 3 its height
				// neighbour. Each side is a Euclidean distance, so rotated placements still give
				// true lengths; for example corners (0,0) and (3,4) give a width of 5. The array
				// needs at least four points.
				m_DisplayWidth = System.Math.Sqrt((m_ImageCorners[0].X - m_ImageCorners[1].X) * (m_ImageCorners[0].X - m_ImageCorners[1].X) + (m_ImageCorners[0].Y - m_ImageCorners[1].Y) * (m_ImageCorners[0].Y - m_ImageCorners[1].Y));
				m_DisplayHeight = System.Math.Sqrt((m_ImageCorners[0].X - m_ImageCorners[3].X) * (m_ImageCorners[0].X - m_ImageCorners[3].X) + (m_ImageCorners[0].Y - m_ImageCorners[3].Y) * (m_ImageCorners[0].Y - m_ImageCorners[3].Y));
			}
		}

		/// <summary>
		/// Gets a unencoded content stream of this image.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfStream ImageStream {

			get {
				return m_Stream;
			}
			set {
				m_Stream = value;
			}
		}

		/// <summary>
		/// Gets the image mask of this image.
		/// </summary>
		public PdfVisualImage Mask {

			get {
				return m_Mask;
			}

			internal set {
				m_Mask = value;
			}
		}

		/// <summary>
		/// Gets an array of integers to use as a chroma key mask.
		/// </summary>
		public int[] ChromaKeyMask {

			get {
				return m_ChromaKeyMask;
			}

			internal set {
				m_ChromaKeyMask = value;
			}
		}

		/// <summary>
		/// Gets the number of bits per component.
		/// </summary>
		public int BitsPerComponent {

			get {
				return m_BitsPerComponent;
			}

			internal set {
				m_BitsPerComponent = value;
			}
		}

		/// <summary>
		/// Gets the color space for this image.
		/// </summary>
		public PdfColorSpace ColorSpace {

			get {
				return m_ColorSpace;
			}

			internal set {
				m_ColorSpace = value;
			}
		}

		public byte[] Palette {

			get {
				return m_Palette;
			}

			internal set {
				m_Palette = value;
			}
		}

		/// <summary>
		/// Saves this image to the specified stream.
		/// </summary>
		/// <param name="stream">The stream where the image is saved.</param>
		/// <param name="imageSaveFormat">the image format to save.</param>
		public void Save(Stream stream, PdfVisualImageSaveFormat imageSaveFormat)
		{
			if (m_Stream == null)
				throw new System.InvalidOperationException("Image data has not been extracted for this image.");

			if (imageSaveFormat == PdfVisualImageSaveFormat.Native) {
				// Native copies m_Stream's bytes unchanged from its current position.
				m_Stream.WriteTo(stream);
			} else {

				var source = m_Stream;

				if (m_ImageFormat == PdfVisualImageFormat.Jpeg || m_ImageFormat == PdfVisualImageFormat.Jpeg2000) {
					// For JPEG formats the data passed on comes from decoding m_CosStream again
					// without its mask, not from m_Stream.
					source = PdfImageDecoder.DecodeWithoutMask(m_CosStream).ImageStream;
				}

				switch (imageSaveFormat) {
					case PdfVisualImageSaveFormat.Raw:
						source.WriteTo(stream);
						break;
					case PdfVisualImageSaveFormat.Tiff:
					case PdfVisualImageSaveFormat.TiffZipCompressed:
					case PdfVisualImageSaveFormat.TiffLzwCompressed:
						// The enum member, cast to int, becomes the compression argument, so the
						// numeric values of the three TIFF members must match what EncodeFrame
						// expects.
						SaveToTiff(source, stream, (int)imageSaveFormat);
						break;

					case PdfVisualImageSaveFormat.Png:
						SaveToPng(source, stream);
						break;
				}
			}
			// Rewinds m_Stream so a later Save or redaction starts again at the first byte.
			m_Stream.Position = 0;
		}

		private void SaveToTiff(PdfStream source, Stream output, int compression)
		{

			// A missing colour space counts as gray, and an ICC-based space is replaced by the
			// type of its alternate space, so the checks below see a device family.
			PdfColorSpaceType in_colorSpaceType = PdfColorSpaceType.Gray;
			if (m_ColorSpace != null)
				in_colorSpaceType = m_ColorSpace.Type;
			if (in_colorSpaceType == PdfColorSpaceType.IccBased)
				in_colorSpaceType = (m_ColorSpace as PdfIccColorSpace).AlternateColorSpace.Type;

			//tiff image mask used for FAX encoding
			if (m_BitsPerComponent == 1 && in_colorSpaceType == PdfColorSpaceType.Gray) {
				//Bitonal image -> CCITT Group4 Lossless compression for TIFF
				CcittEncoder encoder = new CcittEncoder(m_Width, m_Height, source, true);
				PdfStream encodedSource = encoder.Encode();

				// TIFF photometric 1 means zero is black and 0 means zero is white. If the
				// dictionary has /ImageMask, its value decides; otherwise /BlackIs1 in
				// /DecodeParms does. Both default to 1 (zero is black).
				short in_photometricInterpretation = 1;
				if (m_CosStream[PdfNames.ImageMask] != null) {
					in_photometricInterpretation = (short)(m_CosStream.GetKeyValueAsBool("/ImageMask", false) ? 0 : 1);
				} else {
					var parms = m_CosStream[PdfNames.DecodeParms] as PdfCosDictionary;
					if (parms != null) {
						in_photometricInterpretation = (short)(parms.GetKeyValueAsBool("/BlackIs1", false) ? 0 : 1);
					}
				}

				TiffEncoder e = new TiffEncoder(m_Width, m_Height, encodedSource);
				e.BitsPerComponent = m_BitsPerComponent;
				e.PhotometricInterpretation = in_photometricInterpretation;
				e.EncodeFrame(output, 3, compression);
			} else {
				TiffEncoder e = new TiffEncoder(m_Width, m_Height, source);
				e.BitsPerComponent = m_BitsPerComponent;
				// Standard TIFF photometric codes are used: 2 for RGB, 1 for gray with zero as
				// black, 3 for a palette and 5 for separated (CMYK) data.
				switch (in_colorSpaceType) {
					case PdfColorSpaceType.Rgb:
					case PdfColorSpaceType.CalRgb:
						e.PhotometricInterpretation = 2;
						break;
					case PdfColorSpaceType.Gray:
					case PdfColorSpaceType.CalGray:
						e.PhotometricInterpretation = 1;
						break;
					case PdfColorSpaceType.Indexed:
						e.PhotometricInterpretation = 3;
						(m_ColorSpace as PdfIndexedColorSpace).Init();
						e.Palette = (m_ColorSpace as PdfIndexedColorSpace).RgbColorTable;
						break;
					case PdfColorSpaceType.Cmyk:
						e.PhotometricInterpretation = 5;
						break;
					default:
						//convert to RGB
						PdfBlockStream rgbStream = new PdfBlockStream();
						byte[] rgb = new byte[3];
						byte[] temp = new byte[m_ColorSpace.ColorComponentCount];
						double[] dTemp = new double[m_ColorSpace.ColorComponentCount];
						for (int i = 0; i < m_Height; i++) {
							for (int j = 0; j < m_Width; j++) {
								int r = source.Read(temp, 0, temp.Length);
								for (int k = 0; k < dTemp.Length; k++) {
									dTemp[k] = temp[k] / 255.0;
								}
								m_ColorSpace.ConvertToRgb(dTemp, 0, rgb, 0);
								rgbStream.Write(rgb, 0, 3);
							}
						}
						rgbStream.Position = 0;
						e.Input = rgbStream;
						e.PhotometricInterpretation = 2;
						break;
				}
				e.EncodeFrame(output, 3, compression);
			}
		}

		private void SaveToPng(PdfStream source, Stream output)
		{

			bool smaskSupport = false;
			PdfStream maskstream = null;
			// The mask is used only when its size matches and it has 8 bits per component. Its
			// stream is rewound so that the first alpha byte lines up with the first pixel.
			if (m_Mask != null) {
				if (m_Mask.Width == Width) {
					if (m_Mask.Height == Height) {
						if (m_Mask.BitsPerComponent == 8){
							maskstream = m_Mask.m_Stream;
							maskstream.Position = 0;
							smaskSupport = true;
						}
					}
				}
			}

			// Six values give a min/max range for each RGB channel, which is enough to compute
			// alpha without a soft mask.
			if (m_ChromaKeyMask != null && m_ChromaKeyMask.Length >= 6) {
				smaskSupport = true;
			}

			PdfColorSpaceType colorSpaceType = PdfColorSpaceType.Gray;
			if (m_ColorSpace != null)
				colorSpaceType = m_ColorSpace.Type;
			if (colorSpaceType == PdfColorSpaceType.IccBased)
				colorSpaceType = (m_ColorSpace as PdfIccColorSpace).AlternateColorSpace.Type;

			switch (colorSpaceType) {

				case PdfColorSpaceType.Rgb:
				case PdfColorSpaceType.CalRgb:
				case PdfColorSpaceType.Gray:
				case PdfColorSpaceType.CalGray:
				case PdfColorSpaceType.Indexed:

					//if we have rgb, cal rgb with smask or color key mask, we need to rewrite the stream first before applying mask
					if ((m_ColorSpace != null && smaskSupport)) {
						if (colorSpaceType == PdfColorSpaceType.Rgb || colorSpaceType == PdfColorSpaceType.CalRgb) {
							byte[] pixel = new byte[4];
							source.Position = 0;
							PdfBlockStream maskedStream = new PdfBlockStream();
							// When both are present, the soft mask wins over the chroma key.
							// Example: with key [200,255,0,50,0,50], pixel (210,10,40) falls
							// inside every range and gets alpha 0, while (210,60,40) keeps 255.
							for (int i = 0; i < (m_Width * m_Height); i++) {
								source.Read(pixel, 0, 3);
								if (maskstream != null) {
									pixel[3] = (byte)maskstream.ReadByte();
								} else {
									byte in_alpha = 255;
									if (pixel[0] >= m_ChromaKeyMask[0] && pixel[0] <= m_ChromaKeyMask[1]
									&& pixel[1] >= m_ChromaKeyMask[2] && pixel[1] <= m_ChromaKeyMask[3]
									&& pixel[2] >= m_ChromaKeyMask[4] && pixel[2] <= m_ChromaKeyMask[5]) {
										in_alpha = 0;
									}
									pixel[3] = in_alpha;
								}
								maskedStream.Write(pixel, 0, pixel.Length);
							}
							maskedStream.Position = 0;
							source = maskedStream;
						}
					}

					PngEncoder e = new PngEncoder(m_Width, m_Height, source);
					e.BitsPerComponent = m_BitsPerComponent;
					// A null colour space is encoded as gray, matching the default chosen for
					// colorSpaceType.
					if (m_ColorSpace == null) {
						e.ColorSpaceType = PdfColorSpaceType.Gray;
					} else {
						e.ColorSpaceType = colorSpaceType;
						if (m_ColorSpace.Type == PdfColorSpaceType.Indexed) {
							(m_ColorSpace as PdfIndexedColorSpace).Init();
							e.Palette = (m_ColorSpace as PdfIndexedColorSpace).RgbColorTable;
						}
					}
					e.Encode(output);
					break;
				default:

                    // need to convert to RGB first

					PdfBlockStream rgbStream = new PdfBlockStream();

					// Other spaces are converted to RGB pixel by pixel, as in SaveToTiff. A fourth
					// byte is added per pixel only from a soft mask; the chroma key is not applied
					// on this path.
					int bytesPerPixel = 3;
					if (maskstream != null)
						bytesPerPixel++;

					byte[] rgb = new byte[bytesPerPixel];
					byte[] temp = new byte[m_ColorSpace.ColorComponentCount];
					double[] dTemp = new double[m_ColorSpace.ColorComponentCount];
					for (int i = 0; i < m_Height; i++) {
						for (int j = 0; j < m_Width; j++) {
							int r = source.Read(temp, 0, temp.Length);
							for (int k = 0; k < dTemp.Length; k++) {
								dTemp[k] = temp[k] / 255.0;
							}
							m_ColorSpace.ConvertToRgb(dTemp, 0, rgb, 0);

							if (maskstream != null)
								rgb[3] = (byte)maskstream.ReadByte();

							rgbStream.Write(rgb, 0, rgb.Length);
						}
					}

					rgbStream.Position = 0;

					PngEncoder p = new PngEncoder(m_Width, m_Height, rgbStream);
					p.BitsPerComponent = m_BitsPerComponent;
					p.Encode(output);
					break;
			}
			// The mask stream belongs to m_Mask, so it is rewound to leave that image readable
			// from the start.
			if (maskstream != null)
				maskstream.Position = 0;
		}

		/// <summary>
		/// Clears every byte of the first strip. m_Stream must be a PdfImageStream, otherwise img
		/// is null.
		/// </summary>
		internal void RedactUsingWhite()
		{
			var img = m_Stream as PdfImageStream;
			System.Array.Clear(img.Strips[0], 0, img.Strips[0].Length);
		}


		/// <summary>
		/// Rows run from startRow to endRow inclusive. Unlike columns, rows are not swapped, so
		/// startRow greater than endRow clears nothing.
		/// </summary>
		internal void RedactUsingBlackOrChromaKey(int startColumn, int startRow, int endColumn, int endRow)
		{

			for (int i = startRow; i <= endRow; i++) {
				RedactByColumn(startColumn, endColumn, i);
			}
		}

		internal void RedactByColumn(int startColumn, int endColumn, int row)
		{
			// An end column of -1 means this row has nothing to clear.
			if (endColumn == -1) {
				return;
			}

			//normalize
			if (endColumn < startColumn) {
				int x = endColumn;
				endColumn = startColumn;
				startColumn = x;
			}

			// Image masks and images without a colour space count as 1 bit per pixel. Otherwise
			// the bits per component are multiplied by the component count: 8-bit gray gives 8,
			// RGB gives 24 and CMYK gives 32. Any other total, such as 16-bit RGB at 48, throws.
			int bitsPerPixel = 1;

			if (!m_IsImageMask && m_ColorSpace != null) {
				bitsPerPixel = m_BitsPerComponent * m_ColorSpace.ColorComponentCount;
			}

			switch (bitsPerPixel) {
				case 1:
					Redact1BitPerPixelStreamByColumn(startColumn, endColumn, row);
					break;

				case 8:
					Redact8BitPerPixelStreamByColumn(startColumn, endColumn, row);
					break;

				case 24:
					Redact24BitPerPixelStreamByColumn(startColumn, endColumn, row);
					break;

				case 32:
					Redact32BitPerPixelStreamByColumn(startColumn, endColumn, row);
					break;

				default:
					throw new PdfUnsupportedDataException("Image format not supported for redaction.");
			}
		}

		private void Redact1BitPerPixelStreamByColumn(int startColumn, int endColumn, int row)
		{
			var img = m_Stream as PdfImageStream;
			int bitstoClear = (endColumn - startColumn + 1);
			// Each row is padded to whole bytes, (width+7)/8 of them, and the bits are counted
			// from the most significant end. Example: width 20 gives 3 bytes per row, so row 2 at
			// column 11 starts at byte 7 with shift 3.
			int bytePosition = (((m_Width + 7) / 8) * row) + (startColumn / 8);
			int shift = startColumn % 8;

			byte b = (img.Strips[0])[bytePosition];

			//calculate mask
			int takeBitCount = System.Math.Min(bitstoClear, (8 - shift));
			// The mask keeps the bits before shift and after the cleared run. Example: shift 3 and
			// 2 bits gives 0x1F & (255<<3), low byte 0x18, which inverts to 0xE7, so bits 3 and 4
			// from the top are cleared.
			int mask = 255 >> shift;
			mask &= 255 << (8 - (shift + takeBitCount));
			mask = ~mask;
			img.Strips[0][bytePosition] = (byte)(b & mask);
			bytePosition += 1;

			bitstoClear -= takeBitCount;

			// Full bytes inside the run are zeroed outright.
			while (bitstoClear >= 8) {
				img.Strips[0][bytePosition] = 0;
				bytePosition += 1;
				bitstoClear -= 8;
			}

			if (bitstoClear > 0) {
				b = (img.Strips[0])[bytePosition];
				// Clears the top bitstoClear bits of the last byte. Example: 3 gives (255<<5) with
				// low byte 0xE0, inverted to 0x1F, keeping the low five bits. A run ending on a
				// byte boundary never reaches this byte.
				mask = ~(255 << (8 - bitstoClear));
				b = (byte)(b & mask);
				(img.Strips[0])[bytePosition] = b;
			}
		}

		private void Redact8BitPerPixelStreamByColumn(int startColumn, int endColumn, int row)
		{
			var img = m_Stream as PdfImageStream;
			// Assumes one byte per pixel and rows of exactly m_Width bytes with no padding.
			// Example: width 100, row 2, column 5 gives index 205.
			int i = m_Width * row + startColumn;
			for (int j = startColumn; j <= endColumn; j++) {
				img.Strips[0][i++] = 0;
			}
		}

		private void Redact24BitPerPixelStreamByColumn(int startColumn, int endColumn, int row)
		{
			var img = m_Stream as PdfImageStream;
			// Three bytes per pixel, with rows of 3×m_Width bytes; all three channels of each
			// pixel are zeroed.
			int i = m_Width * 3 * row + (3 * startColumn);
			for (int j = startColumn; j <= endColumn; j++) {
				img.Strips[0][i++] = 0;
				img.Strips[0][i++] = 0;
				img.Strips[0][i++] = 0;
			}
		}

		private void Redact32BitPerPixelStreamByColumn(int startColumn, int endColumn, int row)
		{
			var img = m_Stream as PdfImageStream;
			// Four bytes per pixel, with rows of 4×m_Width bytes; all four components of each
			// pixel are zeroed.
			int i = m_Width * 4 * row + (4 * startColumn);
			for (int j = startColumn; j <= endColumn; j++) {
				img.Strips[0][i++] = 0;
				img.Strips[0][i++] = 0;
				img.Strips[0][i++] = 0;
				img.Strips[0][i++] = 0;
			}
		}

	}
}
