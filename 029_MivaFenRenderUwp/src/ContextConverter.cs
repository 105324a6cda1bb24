/*
 * Provides three pixel surfaces: ContextConverter stores one packed int per pixel, DomainScope
 * stores interleaved grey and alpha bytes in one array, and MemoryToken stores the same two-byte
 * grey/alpha pixels in separate row arrays. Each surface allocates its store in ShowDeployment or
 * DeployEditor and sets Bounds from origin and size. On that store each offers clearing, copying
 * out a sub-surface, a capacity test (SelectCommand) and stream output (InsertDialog).
 * ContextConverter can also repack its ints with DisposeTextFile, optionally flattening them onto
 * white.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class StubContext		
	{
		public StubContext()
		{
		}


		/// <summary>
		/// A count of zero or less writes nothing; a range running past the end of buffer throws
		/// IndexOutOfRangeException at the first write outside the array.
		/// </summary>
		internal static  void ChangePage(byte[] buffer,int offset,byte value,int count)
{
			for(int i = 0;i<count;++i)
			{
				buffer[offset+i] = value;
			}
		}
	}

	internal class ContextConverter : PdfIntRenderingSurface
	{
		internal ContextConverter(int width,int height) : this(0, 0, width, height) { }

		internal ContextConverter()
		{
			 ShowDeployment(0, 0, 0, 0);
		}
		internal ContextConverter(int x,int y,int width,int height)
		{
			 ShowDeployment(x, y, width, height);
		}


		internal ContextConverter(int[] data,int x,int y,int width,int height)
		{
			DeployEditor(data, x, y, width, height);
		}

		internal override void ShowDeployment(int x, int y, int width, int height)
		{
			DeployEditor(null, x, y, width, height);
		}


		/// <summary>
		/// A supplied array is adopted as the bitmap without checking it against width*height; only
		/// a null array gets a new width*height store. x=10, y=5, width=4, height=3 gives Bounds
		/// X1=10, Y1=5, X2=14, Y2=8.
		/// </summary>
		internal void DeployEditor(int[] data,int x,int y,int width,int height)
{
			hasAlphaChannel = true;
			bitmap = data;
			if(data == null)
			{
				bitmap = new int[width * height];
			}
			channelCount = 4;
			type = PdfRenderingSurfaceType.BgraInt;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		

		/// <summary>
		/// Rewrites every pixel from the 0xAARRGGBB packing that Clear produces into 0xBBGGRRAA.
		/// When ShowDrive is set, each pixel is first composited over white and its alpha is forced
		/// to 255; otherwise alpha is carried over unchanged.
		/// </summary>
		internal override void DisposeTextFile()
		{
			byte red,green,blue,alpha;

			if(ShowDrive)
			{
				for(int i = 0;i<bitmap.Length;i++)
				{
					red = (byte)((bitmap[i] >> 16) & 0xFF);
					green = (byte)((bitmap[i] >> 8) & 0xFF);
					blue = (byte)((bitmap[i]) & 0xFF);
					alpha = (byte)((bitmap[i] >> 24));
					if(alpha < 255)
					{
						if(alpha == 0)

						{
							var white = 255;
							blue = (byte)white;
							green = (byte)white;
							red = (byte)white;
						}
						else
						{
							// Each channel becomes (alpha*c + (256-alpha)*255) >> 8. For alpha
							// 128, a red of 0 gives 32640 >> 8 = 127, and a red of 255 gives 65280
							// >> 8 = 255.
							var blend = (256 - alpha) * 255;
							red = (byte)(((alpha * red) + blend) >> 8);
							green = (byte)(((alpha * green) + blend) >> 8);
							blue = (byte)(((alpha * blue) + blend) >> 8);
						}
					}

					bitmap[i] = (int)((blue << 24) + (green << 16) + (red << 8) + 255);
				}

				
				return;
			}

			for (int i = 0; i < bitmap.Length; i++)
			{
				alpha = (byte)((bitmap[i] >> 24) & 0xFF);
				red = (byte)((bitmap[i] >> 16) & 0xFF);
				green = (byte)((bitmap[i] >> 8) & 0xFF);
				blue = (byte)((bitmap[i]) & 0xFF);
				
				// Same reorder without blending: 0xFF102030 becomes 0x302010FF.
				bitmap[i] = (int)((blue << 24) + (green << 16) + (red << 8) + alpha);
			}
			
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(
			int x, int y, int width, int height, bool copyData)
		{
			var image = new ContextConverter(x, y, width, height);

			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// Maps the request into this bitmap's coordinates. With Bounds X1=10, Y1=20,
					// Width=100 and a request at x=15, y=25, row 0 starts at index (25-20)*100 +
					// 15-10 = 505. The rectangle has to lie inside Bounds for the copied rows to
					// be the intended pixels.
					Array.Copy(bitmap, (y - Bounds.Y1 + i) * Width + x - Bounds.X1, image.bitmap, i * width, width);
				}
			}
			return image;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			var value = (a << 24) + (r << 16) + (g << 8) + b;

			for (int i = 0; i < bitmap.Length; i++)
			{
				bitmap[i] = value;
			}
		}


		/// <summary>
		/// Streams the bitmap in blocks of at most 8192 pixels through a 32768-byte buffer. Each
		/// pixel yields its bits 8-15, 16-23, 24-31, then 0-7, so a 0xBBGGRRAA pixel is emitted as
		/// R, G, B, A. 20000 pixels go out as blocks of 8192, 8192 and 3616; an empty bitmap writes
		/// nothing.
		/// </summary>
		internal override void InsertDialog(System.IO.Stream stream)
		{
			var chunk = Math.Min(8192, bitmap.Length);

			var count = bitmap.Length;

			var index = 0;

			var dn = 0;

			var buffer = new byte[32768];

			while (count > 0)
			{
				dn = 0;
				for (int i = 0; i < chunk; i++)
				{
					buffer[4 * dn] = (byte)((bitmap[index] >> 8) & 0xFF);
					buffer[4 * dn + 1] = (byte)((bitmap[index] >> 16) & 0xFF);
					buffer[4 * dn + 2] = (byte)((bitmap[index] >> 24) & 0xFF);
					buffer[4 * dn + 3] = (byte)((bitmap[index]) & 0xFF);
					index++;
					dn++;
					
				}

				stream.Write(buffer, 0, dn *4);

				count -= chunk;

				chunk = Math.Min(8192, count);
				
			}



		}

		internal override bool SelectCommand(int width,int height)
		{
			return (width * height <= bitmap.Length);
		}

		internal override void AddTeltanex(object data)
		{
			// Any value other than an int[] or null throws InvalidCastException; Bounds keeps its
			// old value.
			bitmap = (int[])data;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int byteCount = (Bounds.Width) * 4;
			// Row y counts from the start of the array, not from Bounds.Y1. BlockCopy takes the
			// ints' memory bytes, so on a little-endian machine a 0xBBGGRRAA pixel arrives as A,
			// R, G, B. The loop below rotates each group left by one, turning that into R, G, B,
			// A.
			Buffer.BlockCopy(Bitmap, y * byteCount, buffer, offset, byteCount);
			byte temp;

			for (int i = offset; i < byteCount + offset; i += 4)
			{

				temp = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = temp;
			}
		}
	}




	internal class DomainScope : PdfByteRenderingSurface
	{
		internal DomainScope(int width, int height) : this(0, 0, width, height) { hasAlphaChannel = true; }

		internal DomainScope()
		{
			 ShowDeployment(0, 0, 0, 0);
		}
		internal DomainScope(int x, int y, int width, int height)
		{
			 ShowDeployment(x, y, width, height);
		}

		internal override void ShowDeployment(int x, int y, int width, int height)
		{
			bitmap = new byte[width * height * 2];
			channelCount = 2;
			type = PdfRenderingSurfaceType.Gray8;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void ResolvePage(int count)
		{
			uriList = new ResourceDictionary[count];
			for (int i = 0; i < count; i++)
			{
				uriList[i] = new ResourceDictionary(this);
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte r = (byte)((argb >> 16) & 0xff);
			byte g = (byte)((argb >> 8) & 0xff);
			byte b = (byte)((argb) & 0xff);
			// The argb alpha byte is ignored, and grey is the truncated channel mean: 0xFF3060C0
			// gives (48+96+192)/3 = 112.
			byte value = (byte)((r + g + b) / 3);

			for (int i = 0; i < Width * Height * 2; i += 2)
			{
				// Only pixels with a non-zero alpha byte take the grey; their alpha stays as it
				// was.
				if (bitmap[i + 1] != 0)
				{
					bitmap[i] = value;
				}
			}
		}
		internal override void QuoteStream()
		{
			
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(
			int x, int y, int width, int height, bool copyData)
		{
			var image = new DomainScope(x, y, width, height);

			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + x - Bounds.X1) * 2, image.bitmap, i * width * 2, width * 2);
				}
			}
			return image;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			var value = (byte)((r + g + b) / 3);

			for (int i = 0; i < bitmap.Length; i+=2)
			{
				bitmap[i + 0] = value;
				bitmap[i + 1] = a;
			}
		}

		
		internal override void InsertDialog(System.IO.Stream stream)
		{
			// Width*Height*2 bytes are written, the whole interleaved grey/alpha buffer.
			stream.Write(bitmap, 0, Width * Height * 2);
		}

		internal override bool SelectCommand(int width,int height)
		{
			return (width * height * 2 <= bitmap.Length);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for (int i = 0; i < bitmap.Length; i += 2)
			{
				// New alpha is (255 + old*alpha) >> 8. Old 200 with alpha 128 gives 25855 >> 8 =
				// 100, old 255 with alpha 255 stays 255, and old 0 stays 0.
				bitmap[i + 1] = (byte)((255 + bitmap[i + 1] * alpha) >> 8);
			}
		}

		
	}

	internal class MemoryToken : PdfStripRenderingSurface<byte>
	{
		internal MemoryToken(int width, int height) : this(0, 0, width, height) { }

		internal MemoryToken() : this(0, 0, 0, 0) { }
		internal MemoryToken(int x, int y, int width, int height) : this(null, x, y, width, height) { }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal MemoryToken(byte[][] rows, int x, int y, int width, int height) : 
			base(rows, x, y, width, height)

		{
			type = PdfRenderingSurfaceType.Gray8;
			pixelSize = 2;
			if(rows == null)
			{
				ShowDeployment(x, y, width, height);
			}

			hasAlphaChannel = true;
			channelCount = 1;
		}



		internal override void ResolvePage(int count)
		{
			uriList = new ActivityHelper[count];
			for (int i = 0; i < count; i++)
			{
				uriList[i] = new ActivityHelper(this);
			}
		}

		internal override void ShowDeployment(int x, int y, int width, int height)
		{
			base.ShowDeployment(x, y, width, height);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			var value = (byte)((r + g + b) / 3);
			foreach (var item in Bitmap)
			{
				for (int i = 0; i < item.Length; i += pixelSize)
				{
					item[i] = value;
					item[i + 1] = a;
				}
			}
				
			
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte r = (byte)((argb >> 16) & 0xff);
			byte g = (byte)((argb >> 8) & 0xff);
			byte b = (byte)((argb) & 0xff);
			byte value = (byte)((r + g + b) / 3);

			for (int i = 0; i < Width * Height * 2; i += 2)
			{
				foreach (var item in Bitmap)
				{
					for (int j = 0; j < item.Length; j += pixelSize)
					{
						if (item[j + 1] != 0)
						{
							item[j] = value;
						}
					}
				}
			}
		}

		internal override void QuoteStream()
		{
			
		}


		internal override bool SelectCommand(int width,int height)
		{
			var bitmap = this.Bitmap;

			// Only row 0 is measured for width. The result is true when there are at least height
			// rows and row 0 holds width*pixelSize bytes, e.g. 20 bytes for width 10.
			if (bitmap.Length >= height )
			{
				if (bitmap[0].Length >= width * pixelSize)
				{
					return true;
				}
			}
						
			return false;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(
			int x, int y, int width, int height, bool copyData)
		{
			var image = new MemoryToken(x, y, width, height);

			if (copyData)
			{
				var bitmap = this.Bitmap;
				var imageBitmap = image.Bitmap;
				
				for (int i = 0; i < height; i++)
				{
					// Rows are separate arrays, so y - Bounds.Y1 + i selects the row by itself,
					// and (x - Bounds.X1) * 2 is the starting byte within it.
					Array.Copy(bitmap[(y - Bounds.Y1 + i)], ((x - Bounds.X1) * 2), imageBitmap[i], 0, width * 2);
				}
			}
			return image;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			foreach (var item in Bitmap)
			{
				for (int i = 0; i < item.Length; i += 2)
				{
					item[i + 1] = (byte)((255 + item[i + 1] * alpha) >> 8);
				}
			}
		}
		
	}
}
