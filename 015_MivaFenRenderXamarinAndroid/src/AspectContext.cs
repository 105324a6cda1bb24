/*
 * A gray-plus-alpha rendering surface kept in one flat byte array, two bytes per pixel, with gray
 * at each even offset and alpha right after it. Every constructor sizes the buffer through
 * RebuildAspect. Color operations reduce RGB to one gray value by averaging the three channels.
 * CreateCompatibleSurface copies a sub-rectangle row by row, and FormatDeployment writes the raw
 * buffer to a stream.
 */
using System;
using System.IO;

using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

using System.ComponentModel;

namespace MivaFen.Render.Xamarin.Android
{

	internal class AspectContext : PdfByteRenderingSurface{

		/// <summary>
		/// Only this constructor sets hasAlphaChannel; the others leave it as it was.
		/// </summary>
		internal AspectContext( int width, int height ) : this( 0, 0, width, height ){
			hasAlphaChannel = true;
		}



		internal AspectContext(){
			RebuildAspect( 0, 0, 0, 0 );
		}




		internal AspectContext( int x, int y, int width, int height ){
			RebuildAspect( x, y, width, height );
		}


		internal override void RebuildAspect( int x, int y, int width, int height ){
			// Two bytes per pixel, so a 3x2 surface gets a 12-byte buffer.
			bitmap = new byte[width * height * 2];
			channelCount = 2;
			type = PdfRenderingSurfaceType.Gray8;
			Bounds = new BoundingBox( x, y, x + width, y + height );
		}



		internal override void RemoveDrive( int count ){
			nextColor = new DriveTable[count];
			for ( int i = 0; i < count; i++ ){
				nextColor[i] = new DriveTable( this );
			}
		}


		public override void SetColorForOpaquePixels( int argb ){
			byte r, g, b;
			r = (byte)( argb >> 16 & 0xff );
			g = (byte)( argb >> 8 & 0xff );
			b = (byte)( argb & 0xff );

			// Example: argb 0xFF306090 gives (48 + 96 + 144) / 3 = 96.
			byte gray = (byte)( ( r + g + b ) / 3 );
			for ( int i = 0; i < Width * Height * 2; i += 2	){
				// Only pixels with nonzero alpha are recolored; fully transparent ones keep their
				// gray byte.
				if ( bitmap[i+1] != 0 ){
					bitmap[i] = gray;
				}
			}
		}




		internal override void ToggleDrive(){
			// do nothing
		}



		[EditorBrowsable( EditorBrowsableState.Never )]
		public override PdfRenderingSurface CreateCompatibleSurface( int x, int y, int width, int height, bool copyData ){
			AspectContext	surface = new AspectContext( x, y, width, height );
			if ( copyData ){
				for ( int i = 0; i < height; i++ ){
					// The source offset counts rows and columns from this surface's own origin,
					// times two bytes; for x=5 on a surface whose X1 is 2, each row copy starts 6
					// bytes into the source row.
					Array.Copy( bitmap, ( ( y - Bounds.Y1 + i ) * Width + ( x - Bounds.X1 ) ) * 2, surface.bitmap, i * width * 2, width * 2 );
				}
			}
			return surface;
		}




		[EditorBrowsable( EditorBrowsableState.Never )]
		public override void Clear( byte r, byte g, byte b, byte a ){
			byte gray = (byte)( ( r + g + b ) / 3 );
			for ( int i = 0; i < bitmap.Length; i += 2){
				bitmap[i] = gray;
				bitmap[i+1] = a;
			}
		}



		internal override void FormatDeployment( Stream stream ){
			// Writes Width*Height*2 bytes, the whole interleaved gray/alpha buffer.
			stream.Write( bitmap, 0, Width * Height * 2 );
		}



		internal override bool QuoteForm( int width, int height ){
			// True when the existing buffer already holds at least width*height two-byte pixels.
			return ( width * height * 2 <= bitmap.Length );
		}



		[EditorBrowsable( EditorBrowsableState.Never )]
		public override void AdjustAlpha( byte alpha ){
			for ( int	i = 0; i < bitmap.Length; i += 2 ){
				// Scales the stored alpha by alpha/256 plus a bias of 255: alpha 255 on a stored
				// 255 keeps 255, and alpha 128 on a stored 255 gives (255 + 32640) >> 8 = 128.
				bitmap[i+1] = (byte)( ( 255 + bitmap[i+1] * alpha ) >> 8 );
			}
		}
	}
}
