/*
 * Turns GDI+ bitmaps into PDF image XObject streams, and applies a constant opacity to an image's
 * soft mask. The two-argument RebuildEmulator selects a frame, then dispatches on pixel format to
 * one private builder. Each builder fills the Width, Height, BitsPerComponent, Subtype, ColorSpace
 * and Filter entries. Every builder but the JPEG one locks the bitmap, copies the whole locked
 * buffer into a managed array and writes each row trimmed to its pixel bytes, so stride padding
 * never reaches the PDF. Data passed through Filter.QuoteRegistry is stored under a FlateDecode
 * Filter entry, while the JPEG and CCITT builders store their own encoder output.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Win
{
    class IconDictionary
	{
		// Methods
		internal static void AllocateTextFile(PdfCosStream imageStream, double opacity)
		{
			// The two dimensions fix the byte count of a new mask, one 8-bit sample per pixel; the
			// branch that edits an existing mask does not use them.
			int width = ((int)imageStream.AttachCondition(TreeNodeStream.RebuildEmulator(26264), 0));
			int height = ((int)imageStream.AttachCondition(TreeNodeStream.RebuildEmulator(26277), 0));
			PdfCosStream softMask = imageStream[PdfNames.SMask] as PdfCosStream;
			if(softMask == null)
			{
				PdfBlockStream block = new PdfBlockStream();
				// Opacity is scaled to 255 and rounded: 0.5 gives 127.5 + 0.5 = 128, and 1.0 gives
				// 255.
				byte alphaByte = (byte)((255.0 * opacity) + 0.5);
				for(int i = 0; i < (height * width); i++)
				{
					block.WriteByte(alphaByte);
				}
				// The new mask is an 8-bit DeviceGray image of the same size, attached as SMask,
				// so every pixel gets the same alpha.
				softMask = new PdfCosStream();
				softMask[PdfNames.Width] =  new PdfCosNumber((double)width);
				softMask[PdfNames.Height] =  new PdfCosNumber((double)height);
				softMask[PdfNames.BitsPerComponent] =  new PdfCosNumber(8.0);
				softMask[PdfNames.Filter] =  PdfNames.FlateDecode;
				softMask[PdfNames.Subtype] =  PdfNames.Image;
				softMask[PdfNames.ColorSpace] =  PdfNames.DeviceGray;
				softMask.InternalStream = Filter.QuoteRegistry(block);
				softMask[PdfNames.Length] =  new PdfCosNumber((double)softMask.Stream.Length);
				imageStream[PdfNames.SMask] =  softMask;
			}
			else
			{
				// The existing mask is edited in decoded form and then re-encoded, with Length
				// updated to the new encoded size.
				PdfBlockStream maskData = softMask.DecodedStream as PdfBlockStream;
				byte alphaByte = (byte)((255.0 * opacity) + 0.5);
				// Zero samples stay 0, so fully transparent pixels stay hidden, and every nonzero
				// sample becomes the same alpha byte, which flattens any partial alpha gradations.
				for(int i = 0; i < maskData.Length; i++)
				{
					if(maskData.Peek() != 0)
					{
						maskData.WriteByte(alphaByte);
					}
					else
					{
						maskData.WriteByte(0);
					}
				}
				softMask.InternalStream = Filter.QuoteRegistry(maskData);
				softMask[PdfNames.Length] =  new PdfCosNumber((double)softMask.Stream.Length);
			}
		}   
		
		/// <summary>
		/// With frame 0 no frame is selected, so the bitmap's currently active frame is converted.
		/// </summary>
		internal static PdfCosStream RebuildEmulator(Bitmap bitmap)
		{
			return RebuildEmulator(bitmap, 0);
		}   
		
		internal static PdfCosStream RebuildEmulator(Bitmap bitmap, int frameIndex)
		{
			PdfCosStream imageXObject = null;
			Guid[] frameDimensionsList = bitmap.FrameDimensionsList;
			FrameDimension dimension = null;
			if(frameDimensionsList != null)
			{
				// Only a nonzero index triggers selection. The first frame dimension that holds
				// more than frameIndex frames wins, and if none does, the active frame is left
				// unchanged.
				if(frameIndex != 0)
				{
					for(int i = 0; i < frameDimensionsList.Length; i++)
					{
						dimension = new FrameDimension(frameDimensionsList[i]);
						int frameCount = bitmap.GetFrameCount(dimension);
						if(frameIndex < frameCount)
						{
							bitmap.SelectActiveFrame(dimension, frameIndex);
							break;
						}
					}
				}
			}
			// 32-bit formats become RGB, with an alpha check only for Argb and PArgb. 24-bit
			// becomes JPEG, and the indexed formats keep their palette or bit depth. Any other
			// format falls through and null is returned.
			switch(bitmap.PixelFormat)
			{
				case PixelFormat.Format32bppRgb:
				case PixelFormat.Format32bppPArgb:
				case PixelFormat.Format32bppArgb:
					imageXObject = CreateRgb32Image(bitmap, bitmap.PixelFormat != PixelFormat.Format32bppRgb);
					return imageXObject;

				case PixelFormat.Format24bppRgb:
					imageXObject = CreateJpegImage(bitmap);
					return imageXObject;

				case PixelFormat.Format8bppIndexed:
					imageXObject = CreateIndexed8Image(bitmap);
					return imageXObject;

				case PixelFormat.Format4bppIndexed:
					imageXObject = CreateIndexed4Image(bitmap);
					return imageXObject;

				case PixelFormat.Format1bppIndexed:
					imageXObject = CreateBilevelImage(bitmap);
					return imageXObject;
			}
			return imageXObject;
		}   
		
		/// <summary>
		/// Stores the bitmap as a quality-95 JPEG, and the JPEG bytes go into the stream unchanged
		/// under DCTDecode.
		/// </summary>
		private static PdfCosStream CreateJpegImage(Bitmap bitmap)
		{
			int width = bitmap.Width;
			int height = bitmap.Height; 
		
			PdfCosStream stream = new PdfCosStream();
			stream[PdfNames.Width] = new PdfCosNumber((double) width);
			stream[PdfNames.Height] = new PdfCosNumber((double) height);
			stream[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
			stream[PdfNames.Subtype] = PdfNames.Image;
			stream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
			stream[PdfNames.Filter] = PdfNames.DCTDecode; 
		
			PdfBlockStream input = new PdfBlockStream();
			ImageCodecInfo[] imageDecoders = ImageCodecInfo.GetImageDecoders();
			ImageCodecInfo encoder = null;
			// The JPEG codec is looked up in the decoder list by format GUID and then used for
			// Save; the loop stops at the first match.
			foreach(ImageCodecInfo info in imageDecoders)
			{
				if(info.FormatID == ImageFormat.Jpeg.Guid)
				{
					encoder = info;
					break;
				}
			}
			EncoderParameters encoderParams = new EncoderParameters(1);
			EncoderParameter parameter = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 95L);
			encoderParams.Param[0] = parameter;
			bitmap.Save(input, encoder, encoderParams);
			stream.InternalStream = input;
			return stream;
		}   
		
		/// <summary>
		/// Builds an 8-bit DeviceGray image by reading one byte per pixel as a palette index and
		/// replacing it with that entry's gray level.
		/// </summary>
		[SecuritySafeCritical]
		internal static PdfCosStream CopyEmulator(Bitmap bitmap)
		{
			int width = bitmap.Width;
			int height = bitmap.Height; 
		
			PdfCosStream stream = new PdfCosStream();
			stream[PdfNames.Width] = new PdfCosNumber((double)width);
			stream[PdfNames.Height] = new PdfCosNumber((double)height);
			stream[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
			stream[PdfNames.Decode] =  new IconTable(TreeNodeStream.RebuildEmulator(26292));
			stream[PdfNames.Filter] =  PdfNames.FlateDecode;
			stream[PdfNames.Subtype] =  PdfNames.Image;
			stream[PdfNames.ColorSpace] =  PdfNames.DeviceGray; 
		
			PdfBlockStream block = new PdfBlockStream();
			Rectangle rect = new Rectangle(0, 0, width, height);
			BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);
			// Stride can be negative for bottom-up bitmaps, so its magnitude sizes the copy; each
			// row then contributes only its first width bytes.
			int stride = (data.Stride < 0) ? -data.Stride : data.Stride;
			byte[] pixels = new byte[height * stride];
			Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
			bitmap.UnlockBits(data);
			for(int i = 0; i < height; i++)
			{
				block.Write(pixels, i * stride, width);
			}
			block.Position = 0;
			for(int j = 0; j < block.Length; j++)
			{
				int index = block.Peek();
				// Gray is the rounded mean of R, G and B: pure red (255, 0, 0) gives 85 + 0.5,
				// stored as 85.
				byte gray = (byte) ((((bitmap.Palette.Entries[index].R + bitmap.Palette.Entries[index].G) + bitmap.Palette.Entries[index].B) / 3.0) + 0.5);
				block.WriteByte(gray);
			}
			stream.InternalStream = Filter.QuoteRegistry(block);
			return stream;
		}   
		
		/// <summary>
		/// hasAlpha is true for Argb and PArgb. Only then is a separate alpha plane collected, and
		/// it is attached as an 8-bit DeviceGray SMask if any pixel is not fully opaque.
		/// </summary>
		[SecuritySafeCritical]
		private static PdfCosStream CreateRgb32Image(Bitmap bitmap, bool hasAlpha)
		{
			int width = bitmap.Width;
			int height = bitmap.Height; 
		
			PdfCosStream stream = new PdfCosStream();
			stream[PdfNames.Width] = new PdfCosNumber((double)width);
			stream[PdfNames.Height] = new PdfCosNumber((double)height);
			stream[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
			stream[PdfNames.Subtype] = PdfNames.Image;
			stream[PdfNames.ColorSpace] = PdfNames.DeviceRGB; 
		
			PdfBlockStream input = new PdfBlockStream();
			PdfBlockStream alphaStream = new PdfBlockStream();
			Rectangle rect = new Rectangle(0, 0, width, height);
			BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);
			int stride = (data.Stride < 0) ? -data.Stride : data.Stride;
			byte[] pixels = new byte[height * stride];
			Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
			for(int i = 0; i < height; i++)
			{
				int rowOffset = i * stride;
				for(int j = 0; j < width; j++)
				{
					if(hasAlpha)
					{
						// GDI+ stores 32-bit pixels as B, G, R, A in memory, so byte 3 is alpha
						// and bytes 2, 1, 0 are written to give the R, G, B order that DeviceRGB
						// expects.
						alphaStream.WriteByte(pixels[rowOffset + ((4 * j) + 3)]);
					}
					input.WriteByte(pixels[rowOffset + ((4 * j) + 2)]);
					input.WriteByte(pixels[rowOffset + ((4 * j) + 1)]);
					input.WriteByte(pixels[rowOffset + (4 * j)]);
				}
			}
			bitmap.UnlockBits(data);
			stream[PdfNames.Filter] = PdfNames.FlateDecode;
			stream.InternalStream = Filter.QuoteRegistry(input);
			if(!hasAlpha)
			{
				return stream;
			}
			// Position is reset because writing left it at the end. A plane of all 0xFF means
			// fully opaque, so the image is returned without an SMask, and the scan stops at the
			// first other byte.
			bool hasTransparency = false;
			alphaStream.Position = (0);
			for(int k = 0; k < alphaStream.Length; k++)
			{
				if(alphaStream.ReadByte() != 0xff)
				{
					hasTransparency = true;
					break;
				}
			}
			if(!hasTransparency)
			{
				return stream;
			}
			PdfCosStream softMask = new PdfCosStream();
			softMask[PdfNames.Width] =  new PdfCosNumber((double) width);
			softMask[PdfNames.Height] =  new PdfCosNumber((double) height);
			softMask[PdfNames.BitsPerComponent] =  new PdfCosNumber(8.0);
			softMask[PdfNames.Filter] =  PdfNames.FlateDecode;
			softMask[PdfNames.Subtype] =  PdfNames.Image;
			softMask[PdfNames.ColorSpace] =  PdfNames.DeviceGray;
			softMask.InternalStream = Filter.QuoteRegistry(alphaStream);
			stream[PdfNames.SMask] = softMask;
			return stream;
		}   
		
		/// <summary>
		/// Writes the palette as R, G, B triplets into an Indexed DeviceRGB color space whose high
		/// value is the entry count minus one, for example 255 for a 256-entry palette.
		/// </summary>
		[SecuritySafeCritical]
		private static PdfCosStream CreateIndexed8Image(Bitmap bitmap)
		{
			int transparentIndex = -1;
			PdfBlockStream input = new PdfBlockStream();
			for(int i = 0; i < bitmap.Palette.Entries.Length; i++)
			{
				input.WriteByte(bitmap.Palette.Entries[i].R);
				input.WriteByte(bitmap.Palette.Entries[i].G);
				input.WriteByte(bitmap.Palette.Entries[i].B);
				// Only the first fully transparent palette entry is remembered. It becomes a
				// color-key Mask [i i] that hides that single index, and later alpha-0 entries are
				// not masked.
				if(bitmap.Palette.Entries[i].A == 0)
				{
					if(transparentIndex == -1)
					{
						transparentIndex = i;
					}
				}
			} 
		
			PdfCosStream paletteStream = new PdfCosStream();
			paletteStream.InternalStream = Filter.QuoteRegistry(input);
			paletteStream[PdfNames.Filter] = PdfNames.FlateDecode; 
		
			PdfCosArray array = new PdfCosArray();
			array.Add(PdfNames.Indexed);
			array.Add(PdfNames.DeviceRGB);
			array.Add(new PdfCosNumber((double)(bitmap.Palette.Entries.Length - 1)));
			array.Add(paletteStream); 
		
			int width = bitmap.Width;
			int height = bitmap.Height; 
		
			PdfCosStream stream = new PdfCosStream();
			stream[PdfNames.Width] =  new PdfCosNumber((double)width);
			stream[PdfNames.Height] =  new PdfCosNumber((double)height);
			stream[PdfNames.BitsPerComponent] =  new PdfCosNumber(8.0);
			stream[PdfNames.Filter] =  PdfNames.FlateDecode;
			stream[PdfNames.Subtype] =  PdfNames.Image;
			stream[PdfNames.ColorSpace] = array;
			if(transparentIndex != -1)
			{
				PdfCosArray maskArray = new PdfCosArray(new double[] { (transparentIndex), (transparentIndex) });
				stream[PdfNames.Mask] = maskArray;
			}
			PdfBlockStream block = new PdfBlockStream();
			Rectangle rect = new Rectangle(0, 0, width, height);
			BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);
			int stride = (data.Stride < 0) ? -data.Stride : data.Stride;
			byte[] pixels = new byte[height * stride];
			Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
			bitmap.UnlockBits(data);
			// Each pixel is one byte, so width bytes are copied per row and the padding is
			// dropped; width 10 with stride 12 drops 2 bytes per row.
			for(int i = 0; i < height; i++)
			{
				block.Write(pixels, i * stride, width);
			}
			stream.InternalStream = Filter.QuoteRegistry(block);
			return stream;
		}   
		
		/// <summary>
		/// Follows the 8-bit builder's layout at 4 bits per sample, except that the palette stream
		/// is stored raw with no Filter entry.
		/// </summary>
		[SecuritySafeCritical]
		private static PdfCosStream CreateIndexed4Image(Bitmap bitmap)
		{
			int transparentIndex = -1;
			PdfBlockStream input = new PdfBlockStream();
			for(int i = 0; i < bitmap.Palette.Entries.Length; i++)
			{
				input.WriteByte(bitmap.Palette.Entries[i].R);
				input.WriteByte(bitmap.Palette.Entries[i].G);
				input.WriteByte(bitmap.Palette.Entries[i].B);
				if(bitmap.Palette.Entries[i].A == 0)
				{
					if(transparentIndex == -1)
					{
						transparentIndex = i;
					}
				}
			} 
		
			PdfCosStream paletteStream = new PdfCosStream();
			paletteStream.InternalStream = input; 
		
			PdfCosArray array = new PdfCosArray();
			array.Add(PdfNames.Indexed);
			array.Add(PdfNames.DeviceRGB);
			array.Add(new PdfCosNumber((double)(bitmap.Palette.Entries.Length - 1)));
			array.Add(paletteStream); 
		
			int width = bitmap.Width;
			int height = bitmap.Height; 
		
			PdfCosStream stream = new PdfCosStream();
			stream[PdfNames.Width] =  new PdfCosNumber((double)width);
			stream[PdfNames.Height] =  new PdfCosNumber((double)height);
			stream[PdfNames.BitsPerComponent] =  new PdfCosNumber(4.0);
			stream[PdfNames.Filter] =  PdfNames.FlateDecode;
			stream[PdfNames.Subtype] =  PdfNames.Image;
			stream[PdfNames.ColorSpace] = array;
			if(transparentIndex != -1)
			{
				PdfCosArray maskArray = new PdfCosArray(new double[] { (transparentIndex), (transparentIndex) });
				stream[PdfNames.Mask] = maskArray;
			} 
		
			// Two pixels share a byte, so a row needs width/2 rounded up: width 5 gives 3 bytes,
			// the last holding one pixel and a padding nibble.
			int rowBytes = (width + 1) / 2;
			PdfBlockStream block = new PdfBlockStream();
			Rectangle rect = new Rectangle(0, 0, width, height);
			BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);
			int stride = (data.Stride < 0) ? -data.Stride : data.Stride;
			byte[] pixels = new byte[height * stride];
			Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
			bitmap.UnlockBits(data);
			for(int i = 0; i < height; i++)
			{
				block.Write(pixels, i * stride, rowBytes);
			}
			stream.InternalStream = Filter.QuoteRegistry(block);
			return stream;
		}   
		
		/// <summary>
		/// Packs the 1-bit rows tightly and stores them CCITT-encoded. K of -1 selects pure
		/// two-dimensional Group 4 coding, and Columns and Rows repeat the image size for the
		/// decoder.
		/// </summary>
		[SecuritySafeCritical]
		private static PdfCosStream CreateBilevelImage(Bitmap bitmap)
		{
			int width = bitmap.Width;
			int height = bitmap.Height;
			// Eight pixels fit in a byte, rounded up per row: width 10 needs 2 bytes, and
			// Array.Copy takes just those from each stride-padded row.
			int rowBytes = (width + 7) / 8;
			byte[] buffer = new byte[rowBytes * height];
			Rectangle rect = new Rectangle(0, 0, width, height);
			BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);
			int stride = (data.Stride < 0) ? -data.Stride : data.Stride;
			byte[] pixels = new byte[height * stride];
			Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
			bitmap.UnlockBits(data);
			for(int i = 0; i < height; i++)
			{
				Array.Copy(pixels, i * stride, buffer, i * rowBytes, rowBytes);
			} 
		
			PdfCosStream stream = new PdfCosStream();
			stream[PdfNames.Subtype] = PdfNames.Image;
			stream[PdfNames.Width] = new PdfCosNumber((double) width);
			stream[PdfNames.Height] = new PdfCosNumber((double) height);
			stream[PdfNames.BitsPerComponent] = new PdfCosNumber(1.0); 
		
			PdfCosDictionary dictionary = new PdfCosDictionary();
			dictionary[PdfNames.Columns] = new PdfCosNumber((double) width);
			dictionary[PdfNames.Rows] = new PdfCosNumber((double) height);
			dictionary[PdfNames.K] = new PdfCosNumber(-1.0);
			// BlackIs1 is written only when palette entry 0 has a zero red component; otherwise
			// the key is left out and the reader's default applies.
			if(bitmap.Palette.Entries[0].R == 0)
			{
				dictionary[PdfNames.BlackIs1] = new PdfCosBoolean(true);
			}
			PdfCosArray array = new PdfCosArray(new double[] { (0), (1) });
			stream[PdfNames.Decode] = array;
			stream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
			stream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
			stream[PdfNames.DecodeParms] = dictionary; 
		
			// The encoder reads the packed buffer, and its output becomes the stream data
			// directly, with no Flate pass.
			CcittEncoder encoder = new CcittEncoder(width, height, new MemoryStream(buffer), true);
			stream.InternalStream = encoder.Encode();
			return stream;
		}   
	}
}
