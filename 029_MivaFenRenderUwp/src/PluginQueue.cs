/*
 * Writes pixels into a bitmap of two bytes per pixel, gray then alpha, where gray is the integer
 * mean of red, green and blue. Rows are looked up in surface.Bitmap by subtracting
 * surface.Bounds.Y1, and byte offsets are (x - Bounds.X1) times two. Each row write goes through
 * childValues.HideToolbox together with a mask row.
 */
using System;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class PluginQueue : WindowService
	{
		private AddinLoader surface;
		private byte[] buffer;

		private const int MaxPixels = 1 << 16;

		internal PluginQueue( AddinLoader surface ) : base()
		{
			this.surface = surface;
			// 131072 bytes, two for each of 65536 pixels, matching MaxPixels; DisableServer fills
			// it from index 0, so n must not exceed 65536.
			buffer = new byte[(ushort.MaxValue + 1) << 1];
		}

		internal override int BatchBuildDrive( int color )
		{
			byte a = (byte)( ( color >> 24 ) & 0xFF );
			byte r = (byte)( ( color >> 16 ) & 0xFF );
			byte g = (byte)( ( color >> 8 ) & 0xFF );
			byte b = (byte)( color & 0xFF );
			byte i = (byte)( ( r + g + b ) / 3 );

			// Alpha lands in the high byte and gray in the low one. Example: 0x80FF0000 gives r
			// 255, g 0, b 0, gray 85, result 0x8055.
			return ( ( a << 8 ) | i );
		}

		internal override void DisableAction( DiskDictionary scanline )
		{
			int y = scanline.ExtractControl;
			int n = scanline.BatchBuildFile();
			int i = 1;
			MethodSite span;
			byte[][] bmp = this.surface.Bitmap;

			// Spans are read from index 1 through n inclusive.
			for( ; i <= n; i++ )
			{
				span = scanline.previousNode[i];
				childValues.HideToolbox( bmp[y - this.surface.Bounds.Y1], ( span.dataDisposed - this.surface.Bounds.X1 ) * 2, span.generatorToken, scanline.uriMap, scanline.logPosition, span.messageEnabled );
			}
		}

		internal override void DisableServer( int x, int y, int n, Int32[] pixels, int offset, Byte[] mask, int maskOffset )
		{
			byte a, r, g, b;
			byte[][] bmp;

			for( int i = 0; i < n; i++ )
			{
				a = (byte)( ( pixels[offset + i] >> 24 ) & 0xFF );
				r = (byte)( ( pixels[offset + i] >> 16 ) & 0xFF );
				g = (byte)( ( pixels[offset + i] >> 8 ) & 0xFF );
				b = (byte)( ( pixels[offset + i] ) & 0xFF );

				// Pixels go into the buffer from index zero, so 0 is passed as the start below.
				buffer[( i << 1 )] = (byte)( ( r + g + b ) / 3 );
				buffer[( i << 1 ) + 1] = a;
			}

			bmp = surface.Bitmap;
			childValues.HideToolbox( bmp[y - surface.Bounds.Y1], ( x - surface.Bounds.X1 ) << 1, n, buffer, 0, mask, maskOffset );
		}

		internal override void ConnectIcon( PdfRenderingSurface source, int srcX, int srcY, int width, int height, int dstX, int dstY, IMaskRenderingSurface maskSurface, int maskX )
		{
			byte[][] bmp1 = ( source as AddinLoader ).Bitmap;
			int x1 = srcX;
			int bmpInc = 0;
			byte[][] bmp, sBmp;

			// Without a mask surface, a single row of 0xFF bytes, source.childName long, is used
			// as the mask row; bmpInc 0 makes every row read it from offset 0. With a mask, bmpInc
			// 1 takes mask row j starting at srcX.
			if( maskSurface == null )
			{
				maskX = 0;
				x1 = 0;

				bmp = new byte[1][];
				bmp[0] = new byte[source.childName];

				for( int k = 0; k < source.childName; k++ )
				{
					bmp[0][k] = 0xFF;
				}
			}
			else
			{
				bmpInc = 1;
				bmp = ( maskSurface as PdfGray8StripRenderingSurface ).Bitmap;
			}

			sBmp = surface.Bitmap;

			for( int j = 0; j < height; j++ )
			{
				childValues.HideToolbox( sBmp[j + dstY - surface.Bounds.Y1], ( dstX - surface.Bounds.X1 ) << 1, width, bmp1[j + srcY - source.Bounds.Y1], ( srcX - source.Bounds.X1 ) << 1, bmp[j * bmpInc], x1 );
			}
		}
	}
}
