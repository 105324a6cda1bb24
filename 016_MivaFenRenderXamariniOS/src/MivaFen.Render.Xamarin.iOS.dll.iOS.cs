/*
 * Pixel surfaces in several layouts (four bytes per pixel, one packed int per pixel, two bytes of
 * gray and alpha, and a list of gray and alpha lines) are allocated, cleared, reordered,
 * composited over white, cut into sub-surfaces and written to streams. Pooled render nodes carry a
 * reference count and go back to their pool when every consumer has released them. A tile renderer
 * normalises the page bounds, splits them into one tile per thread and starts one worker per tile,
 * each with its own completion event. A background thread runs the parser, records any failure,
 * then sends a ParseComplete node and signals its event.
 */
namespace MivaFen.Render.Xamarin.iOS {
	using MivaFen.Rendering.RenderingSurfaces;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering;
	using MivaFen.Graphics;
	using MivaFen;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	
	
	internal class Builder {
		
		public Builder() {
		}
		
		/// <summary>
		/// Writes value into count bytes starting at offset; an out-of-range offset plus count
		/// throws from the array index.
		/// </summary>
		internal static void ConnectComponent(byte[] buffer, int offset, byte value, int count) {
			for (int i = 0; (i < count); i++) {
				buffer[(offset + i)] = value;
			}
		}
	}
	
	/// <summary>
	/// Byte surface with four bytes per pixel, stored row by row, so pixel (col, row) starts at
	/// (row * Width + col) * 4.
	/// </summary>
	internal class OutlineStream : PdfByteRenderingSurface {
		
		internal OutlineStream(int width, int height) : 
				this(0, 0, width, height) {
		}
		
		internal OutlineStream() {
			this.EditIcon(0, 0, 0, 0);
		}
		
		internal OutlineStream(int x, int y, int width, int height) {
			this.EditIcon(x, y, width, height);
		}
		
		/// <summary>
		/// Reallocates the buffer, discarding old pixels, and sets bounds from (x, y) to (x +
		/// width, y + height); for example x = 10, width = 5 gives X2 = 15.
		/// </summary>
		internal override void EditIcon(int x, int y, int width, int height) {
			this.hasAlphaChannel = true;
			this.bitmap = new byte[((width * height) 
						* 4)];
			this.channelCount = 4;
			this.type = PdfRenderingSurfaceType.ArgbByte;
			this.Bounds = new BoundingBox(x, y, (x + width), (y + height));
		}
		
		/// <summary>
		/// The array's runtime type is FileScope[], so only FileScope instances can be stored in
		/// nextData through it; a different MenuContext would throw ArrayTypeMismatchException.
		/// </summary>
		internal override void ExtractImage(int count) {
			OutlineStream surface = this;
			MenuContext[] contexts = new FileScope[count];
			surface.nextData = contexts;
			for (int i = 0; (i < count); i++) {
				this.nextData[i] = new FileScope(this);
			}
		}
		
		/// <summary>
		/// Rotates each pixel right by one byte, so bytes R, G, B, A become A, R, G, B, with the
		/// last byte moving to the front.
		/// </summary>
		public override void ConvertFromRgba() {
			byte blue;
			for (int i = 0; (i < this.bitmap.Length); i = (i + 4)) {
				blue = this.bitmap[(i + 3)];
				this.bitmap[(i + 3)] = this.bitmap[(i + 2)];
				this.bitmap[(i + 2)] = this.bitmap[(i + 1)];
				this.bitmap[(i + 1)] = this.bitmap[i];
				this.bitmap[i] = blue;
			}
			// When SearchActivity is set, pixels with alpha below 255 are composited over white
			// and made opaque; fully transparent pixels become pure white and fully opaque pixels
			// are left as they are.
			if (this.SearchActivity) {
				{
					byte red;
					byte green;
					byte alpha;
					int background;
					int i = 0;
					for (; (i < this.bitmap.Length); i = (i + 4)) {
						alpha = this.bitmap[i];
						if ((alpha < 255)) {
							if ((alpha == 0)) {
								this.bitmap[i] = 255;
								this.bitmap[(i + 1)] = 255;
								this.bitmap[(i + 2)] = 255;
								this.bitmap[(i + 3)] = 255;
							}
							else {
								red = this.bitmap[(i + 1)];
								green = this.bitmap[(i + 2)];
								blue = this.bitmap[(i + 3)];
								// Each channel becomes (alpha * c + (256 - alpha) * 255) >> 8; for
								// alpha 128 and c = 0 that is 32640 >> 8 = 127, close to half-way
								// to white.
								background = ((256 - alpha) 
											* 255);
								red = ((byte)((((alpha * red) 
												+ background) >> 8)));
								green = ((byte)((((alpha * green) 
												+ background) >> 8)));
								blue = ((byte)((((alpha * blue) 
												+ background) >> 8)));
								this.bitmap[i] = 255;
								this.bitmap[(i + 1)] = red;
								this.bitmap[(i + 2)] = green;
								this.bitmap[(i + 3)] = blue;
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Builds a new surface for the region (x, y, width, height) and, if copyData is set,
		/// copies each of its rows out of this buffer; the region must lie inside this surface's
		/// bounds or Array.Copy throws.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData) {
			OutlineStream surface = new OutlineStream(x, y, width, height);
			if (copyData) {
				for (int row = 0; (row < height); row++) {
					// Source offset is ((y - Y1 + row) * Width + (x - X1)) * 4; with Y1 = 20, X1 =
					// 10, Width 100, y = 25, x = 15 and row 0 it is (5 * 100 + 5) * 4 = 2020.
					System.Array.Copy(this.bitmap, ((((((y - this.Bounds.Y1) 
									+ row) 
									* this.Width) 
									+ (x - this.Bounds.X1)) 
									* 4)), surface.bitmap, (row * (width * 4)), (width * 4));
				}
			}
			return surface;
		}
		
		/// <summary>
		/// Writes r, g, b, a in that byte order into every four-byte group.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override void Clear(byte r, byte g, byte b, byte a) {
			for (int i = 0; (i < this.bitmap.Length); i = (i + 4)) {
				this.bitmap[i] = r;
				this.bitmap[(i + 1)] = g;
				this.bitmap[(i + 2)] = b;
				this.bitmap[(i + 3)] = a;
			}
		}
		
		/// <summary>
		/// Writes one row at a time through a 4 * Width byte buffer, emitting each pixel's bytes 1,
		/// 2, 3 and then 0, which undoes the rotation done by ConvertFromRgba.
		/// </summary>
		internal override void PublishTreeNode(System.IO.Stream stream) {
			int source = 0;
			byte[] line = new byte[(4 * this.Width)];
			int column;
			int row = 0;
			while ((row < this.Height)) {
				source = ((4 * row) 
							* this.Width);
				column = 0;
				while ((column < this.Width)) {
					line[(4 * column)] = this.bitmap[(source + 1)];
					line[((4 * column) 
								+ 1)] = this.bitmap[(source + 2)];
					line[((4 * column) 
								+ 2)] = this.bitmap[(source + 3)];
					line[((4 * column) 
								+ 3)] = this.bitmap[source];
					source = (source + 4);
					column++;
				}
				stream.Write(line, 0, line.Length);
				row++;
			}
		}
		
		/// <summary>
		/// True when the buffer holds at least width * height pixels of four bytes.
		/// </summary>
		internal override bool ExtractDeployment(int width, int height) {
			return (((width * height) 
						* 4) 
						<= this.bitmap.Length);
		}
		
		/// <summary>
		/// Adopts the given array as the pixel buffer without copying; anything other than a byte[]
		/// throws InvalidCastException.
		/// </summary>
		internal override void CheckTextFile(object data) {
			this.bitmap = ((byte[])(data));
		}
		
		/// <summary>
		/// Copies row y (Bounds.Width * 4 bytes) into buffer at offset, then rotates each pixel
		/// left by one byte, moving the first byte to the end.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count) {
			int lineLength = (this.Bounds.Width * 4);
			System.Buffer.BlockCopy(this.Bitmap, (y * lineLength), buffer, offset, lineLength);
			{
				byte first;
				int i = offset;
				for (; (i 
							< (offset + lineLength)); i = (i + 4)) {
					first = buffer[i];
					buffer[i] = buffer[(i + 1)];
					buffer[(i + 1)] = buffer[(i + 2)];
					buffer[(i + 2)] = buffer[(i + 3)];
					buffer[(i + 3)] = first;
				}
			}
		}
	}
	
	/// <summary>
	/// Surface holding one int per pixel, stored row by row.
	/// </summary>
	internal class MenuCollection : PdfIntRenderingSurface {
		
		internal MenuCollection(int width, int height) : 
				this(0, 0, width, height) {
		}
		
		internal MenuCollection() {
			this.EditIcon(0, 0, 0, 0);
		}
		
		internal MenuCollection(int x, int y, int width, int height) {
			this.EditIcon(x, y, width, height);
		}
		
		internal MenuCollection(int[] pixels, int x, int y, int width, int height) {
			this.InsertOutline(pixels, x, y, width, height);
		}
		
		internal override void EditIcon(int x, int y, int width, int height) {
			this.InsertOutline(null, x, y, width, height);
		}
		
		/// <summary>
		/// Uses the caller's array as the buffer when given, otherwise allocates width * height
		/// ints; a supplied array is not checked against the size.
		/// </summary>
		internal void InsertOutline(int[] pixels, int x, int y, int width, int height) {
			this.hasAlphaChannel = true;
			this.bitmap = pixels;
			if ((pixels == null)) {
				this.bitmap = new int[(width * height)];
			}
			this.channelCount = 4;
			this.type = PdfRenderingSurfaceType.BgraInt;
			this.Bounds = new BoundingBox(x, y, (x + width), (y + height));
		}
		
		/// <summary>
		/// Repacks every int from the A, R, G, B layout read here into blue in the top byte, then
		/// green, red and alpha in the low byte.
		/// </summary>
		internal override void JoinVector() {
			byte red;
			byte green;
			byte blue;
			byte alpha;
			// When SearchActivity is set, translucent pixels are composited over white with the
			// same formula as the byte surface, and every pixel is stored with alpha 255.
			if (SearchActivity) {
				{
					int background;
					int i = 0;
					for (; (i < this.bitmap.Length); i++) {
						red = ((byte)(((this.bitmap[i] >> 16) 
										& 255)));
						green = ((byte)(((this.bitmap[i] >> 8) 
										& 255)));
						blue = ((byte)((this.bitmap[i] & 255)));
						alpha = ((byte)((this.bitmap[i] >> 24)));
						if ((alpha < 255)) {
							if ((alpha == 0)) {
								blue = 255;
								green = 255;
								red = 255;
							}
							else {
								background = ((256 - alpha) 
											* 255);
								red = ((byte)((((alpha * red) 
												+ background) 
												>> 8)));
								green = ((byte)((((alpha * green) 
												+ background) 
												>> 8)));
								blue = ((byte)((((alpha * blue) 
												+ background) 
												>> 8)));
							}
						}
						this.bitmap[i] = (((((blue << 24) 
										+ (green << 16)) 
										+ (red << 8)) 
										+ 255));
					}
				}
				// Returns so the plain repacking loop below does not run a second time on the
				// already repacked pixels.
				return;
			}
			// Without compositing only the byte order changes; for example 0x80112233 becomes
			// 0x33221180.
			for (int i = 0; (i < this.bitmap.Length); i++) {
				alpha = ((byte)(((this.bitmap[i] >> 24) 
								& 255)));
				red = ((byte)(((this.bitmap[i] >> 16) 
								& 255)));
				green = ((byte)(((this.bitmap[i] >> 8) 
								& 255)));
				blue = ((byte)((this.bitmap[i] & 255)));
				this.bitmap[i] = (((((blue << 24) 
								+ (green << 16)) 
								+ (red << 8)) 
								+ alpha));
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData) {
			MenuCollection surface = new MenuCollection(x, y, width, height);
			if (copyData) {
				for (int row = 0; (row < height); row++) {
					System.Array.Copy(this.bitmap, ((((y - this.Bounds.Y1) 
									+ row) 
									* this.Width) 
									+ (x - this.Bounds.X1)), surface.bitmap, (row * width), width);
				}
			}
			return surface;
		}
		
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override void Clear(byte r, byte g, byte b, byte a) {
			// Packs the colour as a << 24 | r << 16 | g << 8 | b, the layout JoinVector reads
			// from.
			int color = ((((a << 24) 
						+ (r << 16)) 
						+ (g << 8)) 
						+ b);
			for (int i = 0; (i < this.bitmap.Length); i++) {
				this.bitmap[i] = color;
			}
		}
		
		/// <summary>
		/// Streams the ints in chunks of at most 8192, which exactly fills the 32768-byte buffer;
		/// for 10000 pixels the chunks are 8192 and then 1808, and an empty bitmap writes nothing.
		/// </summary>
		internal override void PublishTreeNode(System.IO.Stream stream) {
			int chunk = System.Math.Min(8192, this.bitmap.Length);
			int remaining = this.bitmap.Length;
			int index = 0;
			int count = 0;
			byte[] buffer = new byte[32768];
			while ((remaining > 0)) {
				count = 0;
				for (int i = 0; (i < chunk); i++) {
					// Emits bits 8-15, 16-23, 24-31 and then 0-7 of each int; for the layout
					// JoinVector produces this gives red, green, blue, alpha.
					buffer[(4 * count)] = ((byte)(((this.bitmap[index] >> 8) 
									& 255)));
					buffer[((4 * count) 
								+ 1)] = ((byte)(((this.bitmap[index] >> 16) 
									& 255)));
					buffer[((4 * count) 
								+ 2)] = ((byte)(((this.bitmap[index] >> 24) 
									& 255)));
					buffer[((4 * count) 
								+ 3)] = ((byte)((this.bitmap[index] & 255)));
					index++;
					count++;
				}
				stream.Write(buffer, 0, (count * 4));
				remaining = (remaining - chunk);
				chunk = System.Math.Min(8192, remaining);
			}
		}
		
		internal override bool ExtractDeployment(int width, int height) {
			return ((width * height) <= this.bitmap.Length);
		}
		
		internal override void CheckTextFile(object data) {
			this.bitmap = ((int[])(data));
		}
		
		/// <summary>
		/// Buffer.BlockCopy works in bytes, so y * lineLength skips y rows of ints, and the byte
		/// order within each int follows the platform's endianness.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count) {
			int lineLength = (this.Bounds.Width * 4);
			System.Buffer.BlockCopy(this.Bitmap, (y * lineLength), buffer, offset, lineLength);
			{
				byte first;
				int i = offset;
				for (; (i 
							< (offset + lineLength)); i = (i + 4)) {
					first = buffer[i];
					buffer[i] = buffer[(i + 1)];
					buffer[(i + 1)] = buffer[(i + 2)];
					buffer[(i + 2)] = buffer[(i + 3)];
					buffer[(i + 3)] = first;
				}
			}
		}
	}
	
	/// <summary>
	/// Surface with two bytes per pixel, gray then alpha.
	/// </summary>
	internal class PartitionConverter : PdfByteRenderingSurface {
		
		/// <summary>
		/// Only this constructor sets hasAlphaChannel after chaining; the other constructors go
		/// through EditIcon, which does not set it.
		/// </summary>
		internal PartitionConverter(int width, int height) : 
				this(0, 0, width, height) {
			this.hasAlphaChannel = true;
		}
		
		internal PartitionConverter() {
			this.EditIcon(0, 0, 0, 0);
		}
		
		internal PartitionConverter(int x, int y, int width, int height) {
			this.EditIcon(x, y, width, height);
		}
		
		internal override void EditIcon(int x, int y, int width, int height) {
			this.bitmap = new byte[((width * height) 
						* 2)];
			this.channelCount = 2;
			this.type = PdfRenderingSurfaceType.Gray8;
			this.Bounds = new BoundingBox(x, y, (x + width), (y + height));
		}
		
		/// <summary>
		/// The array's runtime type is MethodResolver[], so nextData can only hold MethodResolver
		/// instances through it.
		/// </summary>
		internal override void ExtractImage(int count) {
			PartitionConverter surface = this;
			MenuContext[] contexts = new MethodResolver[count];
			surface.nextData = contexts;
			for (int i = 0; (i < count); i++) {
				this.nextData[i] = new MethodResolver(this);
			}
		}
		
		/// <summary>
		/// Gray is the integer mean of the three channels; argb 0xFF306090 gives (48 + 96 + 144) /
		/// 3 = 96, written into every pixel whose alpha byte is non-zero, and alpha itself is not
		/// changed.
		/// </summary>
		public override void SetColorForOpaquePixels(int argb) {
			byte red = ((byte)(((argb >> 16) 
						& 255)));
			byte green = ((byte)(((argb >> 8) 
						& 255)));
			byte blue = ((byte)((argb & 255)));
			byte gray = ((byte)((((red + green) 
							+ blue) 
							/ 3)));
			int i = 0;
			// The bound is Width * Height * 2 from the bounds, not the buffer length, so only the
			// pixels the bounds cover are visited.
			while ((i < (this.Width * (this.Height * 2)))) {
				if ((this.bitmap[(i + 1)] != 0)) {
					this.bitmap[i] = gray;
				}
				i = (i + 2);
			}
		}
		
		internal override void FindXmlFile() {
		}
		
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData) {
			PartitionConverter surface = new PartitionConverter(x, y, width, height);
			if (copyData) {
				for (int row = 0; (row < height); row++) {
					System.Array.Copy(this.bitmap, ((((((y - this.Bounds.Y1) 
									+ row) 
									* this.Width) 
									+ (x - this.Bounds.X1)) 
									* 2)), surface.bitmap, (row * (width * 2)), (width * 2));
				}
			}
			return surface;
		}
		
		/// <summary>
		/// Writes the mean of r, g and b as gray and a as alpha into every pixel.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override void Clear(byte r, byte g, byte b, byte a) {
			byte gray = ((byte)((((r + g) 
							+ b) 
							/ 3)));
			for (int i = 0; (i < this.bitmap.Length); i = (i + 2)) {
				this.bitmap[i] = gray;
				this.bitmap[(i + 1)] = a;
			}
		}
		
		internal override void PublishTreeNode(System.IO.Stream stream) {
			// Writes Width * Height * 2 bytes, the gray and alpha pair of every pixel.
			stream.Write(this.bitmap, 0, ((this.Width 
							* this.Height) 
							* 2));
		}
		
		internal override bool ExtractDeployment(int width, int height) {
			return (((width * height) 
						* 2) 
						<= this.bitmap.Length);
		}
		
		/// <summary>
		/// Scales every alpha by alpha / 256 with rounding up: (255 + a * alpha) &gt;&gt; 8, so 255
		/// and 255 give 255, 128 and 128 give 64, and an alpha of 0 stays 0.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override void AdjustAlpha(byte alpha) {
			for (int i = 0; (i < this.bitmap.Length); i = (i + 2)) {
				this.bitmap[(i + 1)] = ((byte)(((255 
								+ (this.bitmap[(i + 1)] * alpha)) 
								>> 8)));
			}
		}
	}
	
	/// <summary>
	/// Strip surface where each line is its own byte array holding gray and alpha pairs, with
	/// pixelSize 2.
	/// </summary>
	internal class MethodSettings : PdfStripRenderingSurface<byte> {
		
		internal MethodSettings(int width, int height) : 
				this(0, 0, width, height) {
		}
		
		internal MethodSettings() : 
				this(0, 0, 0, 0) {
		}
		
		internal MethodSettings(int x, int y, int width, int height) : 
				this(null, x, y, width, height) {
		}
		
		/// <summary>
		/// With null lines EditIcon lets the base allocate the lines; the type, pixel size and
		/// channel count are set whatever was passed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal MethodSettings(byte[][] lines, int x, int y, int width, int height) : 
				base(lines, x, y, width, height) {
			this.type = PdfRenderingSurfaceType.Gray8;
			this.pixelSize = 2;
			if ((lines == null)) {
				this.EditIcon(x, y, width, height);
			}
			this.hasAlphaChannel = true;
			this.channelCount = 1;
		}
		
		internal override void ExtractImage(int count) {
			MethodSettings surface = this;
			// The array's runtime type is ReferenceScope[], so nextData can only hold
			// ReferenceScope instances through it.
			MenuContext[] contexts = new ReferenceScope[count];
			surface.nextData = contexts;
			for (int i = 0; (i < count); i++) {
				this.nextData[i] = new ReferenceScope(this);
			}
		}
		
		internal override void EditIcon(int x, int y, int width, int height) {
			base.EditIcon(x, y, width, height);
		}
		
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override void Clear(byte r, byte g, byte b, byte a) {
			byte gray = ((byte)((((r + g) 
							+ b) 
							/ 3)));
			foreach (byte[] line in this.Bitmap) {
				int i = 0;
				while ((i < line.Length)) {
					line[i] = gray;
					line[(i + 1)] = a;
					i = (i + this.pixelSize);
				}
			}
		}
		
		/// <summary>
		/// Gray is the integer mean of the three channels and goes into each pixel with non-zero
		/// alpha; each pass over the lines writes the same values, so repeated passes leave the
		/// same result.
		/// </summary>
		public override void SetColorForOpaquePixels(int argb) {
			byte red = ((byte)(((argb >> 16) 
						& 255)));
			byte green = ((byte)(((argb >> 8) 
						& 255)));
			byte blue = ((byte)((argb & 255)));
			byte gray = ((byte)((((red + green) 
							+ blue) 
							/ 3)));
			int index = 0;
			while ((index < (this.Width * (this.Height * 2)))) {
				foreach (byte[] line in this.Bitmap) {
					int i = 0;
					while ((i < line.Length)) {
						if ((line[(i + 1)] != 0)) {
							line[i] = gray;
						}
						i = (i + this.pixelSize);
					}
					continue;
				}
				index = (index + 2);
			}
		}
		
		internal override void FindXmlFile() {
		}
		
		/// <summary>
		/// True when there are at least height lines and the first line has room for width pixels
		/// of pixelSize bytes.
		/// </summary>
		internal override bool ExtractDeployment(int width, int height) {
			byte[][] lines = this.Bitmap;
			return ((lines.Length >= height) 
						&& !((lines[0].Length 
						< (width * this.pixelSize))));
		}
		
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData) {
			MethodSettings surface = new MethodSettings(x, y, width, height);
			if (copyData) {
				byte[][] source = this.Bitmap;
				byte[][] target = surface.Bitmap;
				for (int row = 0; (row < height); row++) {
					System.Array.Copy(source[((y 
									- this.Bounds.Y1) 
									+ row)], ((x 
									- this.Bounds.X1) 
									* 2), target[row], 0, (width * 2));
				}
			}
			return surface;
		}
		
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override void AdjustAlpha(byte alpha) {
			foreach (byte[] line in this.Bitmap) {
				for (int i = 0; (i < line.Length); i = (i + 2)) {
					line[(i + 1)] = ((byte)(((255 
								+ (line[(i + 1)] * alpha)) 
								>> 8)));
				}
				continue;
			}
		}
	}
	
	/// <summary>
	/// Stream over a black and white surface's bitmap, with versionSet used as the read position
	/// and keywordsMap as the total length.
	/// </summary>
	internal class NetworkDesigner : TextFileQueue {
		
		internal NetworkDesigner(PdfBlackWhiteRenderingSurface surface) : 
				base(surface) {
			// Each row is padded to whole bytes at one bit per pixel; width 10 and height 3 give
			// ((10 + 7) / 8) * 3 = 6 bytes.
			this.keywordsMap = (((surface.Width + 7) 
						/ 8) 
						* surface.Height);
		}
		
		/// <summary>
		/// Returns 0 when the surface is empty or fully read; otherwise copies the lesser of the
		/// remaining bytes and count, then advances the position.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count) {
			if (((this.keywordsMap == 0) 
						|| (this.versionSet == this.keywordsMap))) {
				return 0;
			}
			int length = ((int)(System.Math.Min((this.keywordsMap - this.versionSet), count)));
			System.Array.Copy((this.urlDisposed 
						as PdfBlackWhiteRenderingSurface).Bitmap, ((int)(this.versionSet)), buffer, offset, length);
			this.versionSet = (this.versionSet + length);
			return length;
		}
	}
	
	internal abstract class TextFileQueue : ImageLoader {
		
		internal TextFileQueue(PdfRenderingSurface surface) : 
				base(surface) {
		}
		
		/// <summary>
		/// Copies the stream in 64 KiB reads until one comes back short, then restores Position so
		/// the stream can be read again; if the length is an exact multiple of the buffer, one
		/// final read returns 0 and writes nothing.
		/// </summary>
		public override void WriteTo(System.IO.Stream stream) {
			byte[] buffer = new byte[65536];
			int read = buffer.Length;
			long position = this.Position;
			while ((read == buffer.Length)) {
				read = this.Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, read);
			}
			this.Position = position;
		}
	}

	/// <summary>
	/// Supplies render nodes from a pool whose reference count equals the configured render thread
	/// count.
	/// </summary>
	internal class SymbolInfo : DialogManager {
		
		private DiskSet nodePool;

		internal SymbolInfo(PdfTileRenderer renderer, PdfRendererSettings settings) : 
				base(renderer, settings) {
			this.nodePool = new DiskSet(settings.RenderThreadCount);
		}
		
		internal override PdfRenderNode TestIcon(PdfRenderCommand command) {
			return this.nodePool.CheckVector(command);
		}
	}
	
	/// <summary>
	/// Pooled render node; referenceCount counts the consumers that still have to release it.
	/// </summary>
	internal class ImageEventArgs : PdfRenderNode {
		
		private DiskSet pool;
		
		private int referenceCount;
		
		internal ImageEventArgs(PdfRenderCommand command, DiskSet pool, int referenceCount) : 
				base(command) {
			this.pool = pool;
			this.referenceCount = referenceCount;
		}
		
		/// <summary>
		/// Plain read and write of the count, unlike the atomic decrement in CopyPackage.
		/// </summary>
		internal int CheckVector {
			get {
				return this.referenceCount;
			}
			set {
				this.referenceCount = value;
			}
		}
		
		/// <summary>
		/// The atomic decrement lets consumers on different threads release the node concurrently;
		/// only the release that reaches zero returns it to the pool.
		/// </summary>
		internal void CopyPackage() {
			if ((System.Threading.Interlocked.Decrement(ref this.referenceCount) == 0)) {
				this.pool.CopyPackage(this);
			}
		}
	}
	
	/// <summary>
	/// Tile renderer that spreads one page over threadCount workers; RemoveDirectory must run
	/// first, because it creates the workers the other methods index.
	/// </summary>
	internal class WindowList : PdfTileRenderer {
		
		private int renderId;
		
		private int threadCount;
		
		private ConditionFactory[] workers;
		
		private System.Threading.ManualResetEventSlim[] completionEvents;

		internal WindowList(int renderId, int threadCount, IGraphicRenderer renderer, System.Threading.ManualResetEventSlim[] completionEvents) : 
				base(0, threadCount) {
			this.renderId = renderId;
			this.threadCount = threadCount;
			this.graphicRenderer = renderer;
			this.completionEvents = completionEvents;
		}
		
		internal override void RemoveDirectory(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox tileBounds, PdfStandardRectangle pageRect, PdfRendererSettings settings, int pageIndex, double scale) {
			// When no graphic renderer was given, a DirectoryDictionary is created; each tile then
			// gets its own clone.
			if ((this.graphicRenderer == null)) {
				this.graphicRenderer = new DirectoryDictionary(this.threadCount, settings);
			}
			// Moves the bounds to the origin so that X2 and Y2 hold width and height; (100, 50,
			// 400, 250) becomes (0, 0, 300, 200).
			bounds.X2 = (bounds.X2 - bounds.X1);
			bounds.Y2 = (bounds.Y2 - bounds.Y1);
			bounds.X1 = 0;
			bounds.Y1 = 0;
			surface.Bounds = bounds;
			// One tile per thread; with a single thread the whole bounds form the only tile, so
			// tiles must hold threadCount entries.
			BoundingBox[] tiles = (this.threadCount > 1) ? bounds.Split(this.threadCount) : new BoundingBox[] {
					bounds};
			this.workers = new ConditionFactory[this.threadCount];
			for (int i = 0; (i < this.threadCount); i++) {
				PdfTileRenderer tileRenderer = new PdfTileRenderer(i, this.threadCount, settings.EnableRenderingCache);
				tileRenderer.GraphicRenderer = this.graphicRenderer.Clone();
				tileRenderer.RemoveDirectory(surface, bounds, tiles[i], pageRect, settings, pageIndex, scale);
				// Slot 0 is not touched here, and worker i uses slot i + 1, so the array needs
				// threadCount + 1 entries.
				this.completionEvents[(i + 1)] = new System.Threading.ManualResetEventSlim(false);
				this.workers[i] = new ConditionFactory(tileRenderer, this.renderId, settings, this.completionEvents[(i + 1)]);
				this.workers[i].RemoveDirectory = (ActivitySettings.TestLine(30735) + i.ToString());
				this.workers[i].ShowActivity();
			}
		}
		
		/// <summary>
		/// Calls ShowActivity on each worker's ReplaceToolbar in worker order.
		/// </summary>
		internal override void ShowActivity() {
			for (int i = 0; (i < this.threadCount); i++) {
				this.workers[i].ReplaceToolbar.ShowActivity();
			}
		}
		
		internal void ExtractImage() {
			for (int i = 0; (i < this.threadCount); i++) {
				this.workers[i].ReplaceToolbar.GraphicRenderer.PostProcessRenderingSurface();
			}
		}
		
		/// <summary>
		/// Every worker receives the same node, which must be an ImageEventArgs or the cast throws.
		/// </summary>
		internal override void FindXmlFile(PdfRenderNode node, PdfRendererSettings settings) {
			for (int i = 0; (i < this.threadCount); i++) {
				this.workers[i].FindXmlFile(((ImageEventArgs)(node)));
			}
		}

		/// <summary>
		/// Collects the error each worker recorded, skipping workers that have none; the list is
		/// empty when none failed.
		/// </summary>
		internal System.Collections.Generic.List<PdfRenderingError> JoinVector() {
			System.Collections.Generic.List<PdfRenderingError> errors = new System.Collections.Generic.List<PdfRenderingError>();
			for (int i = 0; (i < this.workers.Length); i++) {
				if ((this.workers[i].OpenContext != null)) {
					errors.Add(this.workers[i].OpenContext);
				}
			}
			return errors;
		}
	}
	
	/// <summary>
	/// Runs the parser on its own thread and keeps any error it raised.
	/// </summary>
	internal class DeploymentOptions {
		
		private System.Threading.Thread thread;
		
		private BuilderDesigner parser;
		
		private DialogManager renderer;
		
		private double scale;
		
		private System.Collections.Generic.Dictionary<string, string> options;
		
		private PdfRendererSettings settings;
		
		private System.Threading.ManualResetEventSlim completedEvent;
		
		private PdfRenderingError error;

		internal DeploymentOptions(BuilderDesigner parser, DialogManager renderer, double scale, PdfRendererSettings settings, System.Collections.Generic.Dictionary<string, string> options, System.Threading.ManualResetEventSlim completedEvent) {
			this.thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.Run));
			this.thread.Name = ActivitySettings.TestLine(30754);
			// A background thread does not keep the process alive once the foreground threads end.
			this.thread.IsBackground = true;
			this.parser = parser;
			this.renderer = renderer;
			this.scale = scale;
			this.settings = settings;
			this.options = options;
			this.completedEvent = completedEvent;
		}
		
		internal PdfRenderingError OpenContext {
			get {
				return this.error;
			}
		}
		
		/// <summary>
		/// Errors are caught and stored rather than rethrown, so the ParseComplete node and the
		/// event below are sent whether or not parsing succeeded.
		/// </summary>
		private void Run() {
			ImageEventArgs node;
			try {
				// Converts scale into device pixels per point as scale * dpi / 72; scale 1 at 144
				// dpi gives 2.
				this.parser.IncreaseTextFile(this.renderer.GeneratePlugin, this.renderer, ((this.scale * this.settings.DpiX) 
								/ 72d), ((this.scale * this.settings.DpiY) 
								/ 72d), this.settings, this.options);
			}
			catch (MivaFen.Core.Exceptions.PdfException pdfException) {
				this.error = new PdfRenderingError(this.parser.SearchActivity, PdfRenderingErrorType.GenericError, pdfException.Message);
			}
			catch (System.Exception exception) {
				this.error = new PdfRenderingError(this.parser.SearchActivity, PdfRenderingErrorType.UnhandledException, exception.Message);
			}
			// This node has no pool and a count of 999.
			node = new ImageEventArgs(PdfRenderCommand.ParseComplete, null, 999);
			this.renderer.GeneratePlugin.FindXmlFile(node, this.settings);
			// Set last, so code waiting on the event sees both the stored error and the delivered
			// ParseComplete node.
			this.completedEvent.Set();
		}
		
		/// <summary>
		/// Starts the thread; a Thread can only be started once, and a second call throws
		/// ThreadStateException.
		/// </summary>
		internal void ShowActivity() {
			this.thread.Start();
		}
	}
	
	/// <summary>
	/// Pool of render nodes; the concurrent queue lets consumers on several threads return nodes at
	/// once.
	/// </summary>
	internal class DiskSet {
		
		private int consumerCount;
		
		private System.Collections.Concurrent.ConcurrentQueue<ImageEventArgs> freeNodes;

		internal DiskSet(int consumerCount) {
			this.freeNodes = new System.Collections.Concurrent.ConcurrentQueue<ImageEventArgs>();
			this.consumerCount = consumerCount;
			// The pool starts with one ready node that already has a matrix and a stroke context.
			ImageEventArgs node = new ImageEventArgs(PdfRenderCommand.None, this, consumerCount);
			node.CTM = new PdfMatrix();
			node.StrokeCtx = new StrokeContext();
			this.freeNodes.Enqueue(node);
		}
		
		/// <summary>
		/// Reuses a free node, resetting its count to consumerCount, or builds a new one with a
		/// fresh matrix; a reused node keeps the matrix and stroke context it already had.
		/// </summary>
		internal ImageEventArgs CheckVector(PdfRenderCommand command) {
			ImageEventArgs node;
			if (this.freeNodes.TryDequeue(out node)) {
				node.CheckVector = this.consumerCount;
			}
			else {
				node = new ImageEventArgs(command, this, this.consumerCount);
				node.CTM = new PdfMatrix();
			}
			node.Command = command;
			// Only the three stroke commands need a stroke context, which is created here if the
			// node lacks one.
			switch (command) {
			case PdfRenderCommand.StrokePath:
			case PdfRenderCommand.FillAndStrokePath:
			case PdfRenderCommand.ClipStrokePath:
				if ((node.StrokeCtx == null)) {
					node.StrokeCtx = new StrokeContext();
				}
				break;
			}
			return node;
		}
		
		/// <summary>
		/// Puts the node back for reuse; ImageEventArgs calls this once its count reaches zero.
		/// </summary>
		internal void CopyPackage(ImageEventArgs node) {
			this.freeNodes.Enqueue(node);
		}
	}
}
