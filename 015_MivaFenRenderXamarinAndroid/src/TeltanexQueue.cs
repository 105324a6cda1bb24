/*
 * A 32-bit surface that stores one int per pixel, with alpha in the top byte, then red, green and
 * blue. Resolve sets it up around a supplied pixel array or a fresh one. SplitPage repacks every
 * pixel so blue is in the top byte and alpha in the low byte, and when UpdateToolbar is set it
 * first flattens the pixel onto white. After that repacking, FormatDeployment and
 * ReadProcessedImageLine both emit bytes in R, G, B, A order, the latter on a little-endian
 * machine.
 */
using System;
using System.IO;

using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

using System.ComponentModel;


namespace MivaFen.Render.Xamarin.Android
{

	internal class TeltanexQueue : PdfIntRenderingSurface{



		internal TeltanexQueue( int width, int height ) : this( 0, 0, width, height ){
		}




		internal TeltanexQueue(){
			RebuildAspect( 0, 0, 0, 0 );
		}



		internal TeltanexQueue( int x, int y, int width, int height ){
			RebuildAspect( x, y, width, height );
		}



		internal TeltanexQueue( int[] pixels, int x, int y, int width, int height ){
			Resolve( pixels, x, y, width, height );
		}




		internal override void RebuildAspect( int x, int y, int width, int height ){
			Resolve( null, x, y, width, height );
		}




		internal void Resolve( int[] pixels, int x, int y, int width, int height ){
			hasAlphaChannel = true;
			// A supplied array is adopted by reference, not copied; a null one is replaced by a
			// zeroed width*height array.
			bitmap = pixels;
			if ( pixels == null ){
				bitmap = new Int32[width * height];
			}
			channelCount = 4;
			type = PdfRenderingSurfaceType.BgraInt;
			Bounds = new BoundingBox( x, y, x + width, y + height );
		}



		internal override void SplitPage(){
			byte r, g, b, a;
			if ( UpdateToolbar ){
				for ( int	i = 0; i < bitmap.Length; i++ ){
					r = (byte)( bitmap[i] >> 16 & 0xff );
					g = (byte)( bitmap[i] >> 8 & 0xff );
					b = (byte)( bitmap[i] & 0xff );
					a = (byte)( bitmap[i] >> 24 );
					if ( a < 255 ){
						// Fully transparent pixels become pure white.
						if ( a == 0 ){
							r = g = b = 0xff;
						} else {
							// Blends toward white: for a=128 and r=0, bg = 128 * 255 = 32640, so r
							// becomes 32640 >> 8 = 127.
							int bg = ( 256 - a ) * 255;
							r = (byte)( ( a * r + bg ) >> 8 );
							g = (byte)( ( a * g + bg ) >> 8 );
							b = (byte)( ( a * b + bg ) >> 8 );
						}
					}
					// Repacks as blue, green and red from the top byte down, with alpha forced to
					// 255.
					bitmap[i] = ( b << 24 ) + ( g << 16 ) + ( r << 8 ) + 0xff;
				}
			} else {
				for ( int	i = 0; i < bitmap.Length; i++ ){
					a = (byte)( bitmap[i] >> 24 & 0xff );
					r = (byte)( bitmap[i] >> 16 & 0xff );
					g = (byte)( bitmap[i] >> 8 & 0xff );
					b = (byte)( bitmap[i] & 0xff );
					// The same repacking, but the original alpha stays in the low byte.
					bitmap[i] = ( b << 24 ) + ( g << 16 ) + ( r << 8 ) + a;
				}
			}
		}



		[EditorBrowsable( EditorBrowsableState.Never )]
		public override PdfRenderingSurface CreateCompatibleSurface( int x, int y, int width, int height, bool copyData ){
			TeltanexQueue	surface = new TeltanexQueue( x, y, width, height );
			if ( copyData ){
				for ( int i = 0; i < height; i++ ){
					Array.Copy( bitmap, ( y - Bounds.Y1 + i ) * Width + ( x - Bounds.X1 ), surface.bitmap, i * width, width );
				}
			}
			return surface;
		}




		[EditorBrowsable( EditorBrowsableState.Never )]
		public override void Clear( byte r, byte g, byte b, byte a ){
			// Packs alpha into the top byte, the layout SplitPage expects to read.
			Int32 color = ( a << 24 ) + ( r << 16 ) + ( g << 8 ) + ( b );
			for ( int	i = 0; i < bitmap.Length; i++ ){
				bitmap[i] = color;
			}
		}



		internal override void FormatDeployment( Stream stream ){
			// Writes in chunks of up to 8192 pixels through a 32768-byte buffer, four bytes per
			// pixel; 10000 pixels go out as 8192 and then 1808.
			int			blockSize = Math.Min( 8192, bitmap.Length );
			int			remaining = bitmap.Length;
			int			offset = 0;
			int			counter = 0;
			byte[]		b = new byte[32768];
			while ( remaining > 0 ){
				counter = 0;
				for ( int l = 0; l < blockSize; l ++ ){
					// For a pixel already repacked by SplitPage, bits 8, 16 and 24 and then the
					// low byte yield R, G, B, A.
					b[4 * counter] = (byte)( bitmap[offset] >> 8 & 0xff );
					b[4*counter+1] = (byte)( bitmap[offset] >> 16 & 0xff );
					b[4*counter+2] = (byte)( bitmap[offset] >> 24 & 0xff );
					b[4*counter+3] = (byte)( (bitmap[offset] ) & 255 );
					offset++;
					counter++;
				}
				stream.Write( b, 0, counter * 4 );
				remaining -= blockSize;
				blockSize = Math.Min( 8192, remaining );
			}
		}



		internal override bool QuoteForm( int width, int height ){
			// True when the buffer holds at least width*height pixels.
			return ( width * height <= bitmap.Length );
		}



		[EditorBrowsable( EditorBrowsableState.Never )]
		public override void ReadProcessedImageLine( int y, byte[] buffer, int offset, int count){
			int s = Bounds.Width * 4;
			// Copies one row of raw bytes, Bounds.Width * 4 long; y counts rows from the start of
			// the buffer.
			Buffer.BlockCopy( Bitmap, y * s, buffer, offset, s );
			byte temp;
			// Rotates each 4-byte group left by one, so on a little-endian machine a repacked
			// pixel stored as A, R, G, B comes out as R, G, B, A.
			for ( int i = offset; i < s + offset; i += 4 ){
				temp = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = temp;
			}
		}

		internal override void CheckDirectory( object data ){
			// Adopts the given int array by reference as the pixel buffer; any other type makes
			// the cast throw.
			bitmap = (Int32[])data;
		}
	}
}
