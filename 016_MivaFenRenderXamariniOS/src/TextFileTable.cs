/*
 * Implements a grayscale drawing surface whose rows are byte arrays holding two bytes per pixel:
 * gray first, then alpha. Every constructor chains to the full one, which sets the format fields
 * and calls SaveAspect when no bitmap is passed. Colour inputs are reduced to one gray value by
 * averaging red, green and blue. Alpha is kept per pixel and decides which pixels get recoloured.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.iOS
{
	internal class TextFileTable:PdfStripRenderingSurface<byte>{
		internal TextFileTable(int width, int height):this(0, 0, width, height){
		}
		internal TextFileTable():this(0, 0, 0, 0){
			}
		internal TextFileTable(int x, int y, int width, int height):this(null, x, y, width, height){
			}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]internal TextFileTable(byte[][] bitmap, int x, int y, int width, int height):base(bitmap, x, y, width, height)
			{
			type = PdfRenderingSurfaceType.Gray8;
			pixelSize = 2;
			if (bitmap == null) {
				SaveAspect(x, y, width, height);
				}
			hasAlphaChannel = true;
			channelCount = 1;
			}
		internal override void AddDatabase(int count )
			{
			managerCollection = new DatabaseAttribute[count];
			for (int i = 0; i < count; i++) {
				managerCollection[i] = new DatabaseAttribute(this);
				}
			}
		internal override void SaveAspect(int x, int y, int width, int height)
			{
			base.SaveAspect(x, y, width, height);
			}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]public override void Clear(byte r, byte g, byte b, byte a)
			{
			// Integer average of the three channels, for example r=255, g=0, b=0 gives 85.
			byte gray = (byte)((r + g + b) / 3);
			foreach (var data in Bitmap) {
				for (int j = 0; j < data.Length; j += pixelSize) {
					data[j] = gray;
					data[j + 1] = a;
					}
				}
			}
		public override void SetColorForOpaquePixels(int argb)
			{
			var r = (byte)((argb >> 16) & 0xff);
			var g = (byte)((argb >> 8) & 0xff);
			var b = (byte)((argb) & 0xff);
				
			byte gray = ((byte)((r + g + b) / 3));
				
			for (int j = 0; j < Width * Height * 2; j += 2) {
				foreach (var data in Bitmap) {
						for (int i = 0; i < data.Length; i += pixelSize) {
							// Only pixels with nonzero alpha take the new gray; fully transparent
							// ones keep their value.
							if (data[i + 1] != 0) {
								data[i] = gray;
								}
							}
					}
				}
			}
		internal override void UncheckPlugin()
			{
			}
		internal override bool CleanQueue(int width, int height)
			{
			byte[][] bitmap = Bitmap;
			// The width is checked against the first row only, which needs width times pixelSize
			// bytes.
			return (bitmap.Length >= height) && !(bitmap[0].Length < width * pixelSize);
			}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
			{
			TextFileTable surface = new TextFileTable(x, y, width, height);
				
			if (copyData)
				{
				byte[][] source = Bitmap;
				byte[][] target = surface.Bitmap;
				for (int row = 0; row < height; row++)
					{
					// Offsets are relative to this surface's Bounds, so x = Bounds.X1 + 3 starts
					// copying at byte 6 of the source row.
					Array.Copy(source[y - Bounds.Y1 + row], (x - Bounds.X1) * 2, target[row], 0, width * 2);
					}
				}
				
			return surface;
			}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]public override void AdjustAlpha(byte alpha)
			{
			foreach (var data in Bitmap) {
					for (int i = 0; i < data.Length; i += 2) {
						// Scales alpha by roughly alpha/256: stored 255 with alpha 128 gives (255
						// + 32640) >> 8 = 128.
						data[i + 1] = (byte)((255 + (data[i + 1] * alpha)) >> 8);
						}
					}
			}
		}
}
