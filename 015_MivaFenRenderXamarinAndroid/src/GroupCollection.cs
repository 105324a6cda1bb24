/*
 * A gray-plus-alpha surface stored in strips: the bitmap is an array of byte arrays, two bytes per
 * pixel, gray first and alpha second. Every constructor goes through the blocks constructor, which
 * allocates through the base RebuildAspect only when no blocks are supplied. Clear,
 * SetColorForOpaquePixels and AdjustAlpha walk every block in two-byte steps and average RGB into
 * one gray value. CreateCompatibleSurface copies a sub-rectangle one row at a time.
 */
using System;

using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

using System.ComponentModel;

namespace MivaFen.Render.Xamarin.Android
{
	internal class GroupCollection : PdfStripRenderingSurface<byte>{

		internal GroupCollection( int width, int height ) : this( 0, 0, width, height ){
		}



		internal GroupCollection() : this( 0, 0, 0, 0 ){
		}




		internal GroupCollection( int x, int y, int width, int height ) : this( (byte[][])null, x, y, width, height ){
		}




		[EditorBrowsable( EditorBrowsableState.Never )]
		internal GroupCollection( byte[][] blocks, int x, int y, int width, int height ) : base( blocks, x, y, width, height ){
			type = PdfRenderingSurfaceType.Gray8;
			// The byte step per pixel is two, while channelCount below reports a single color
			// channel.
			pixelSize = 2;
			// Supplied blocks are used as they are; only a null array leads to allocation here.
			if ( blocks == null ){
				RebuildAspect( x, y, width, height );
			}
			hasAlphaChannel = true;
			channelCount = 1;
		}



		internal override void RemoveDrive( int count ){
			nextColor = new TextFileScope[count];
			for ( int i = 0; i < count; i++ ){
				nextColor[i] = new TextFileScope( this );
			}
		}



		internal override void RebuildAspect( int x, int y, int width, int height ){
			base.RebuildAspect( x, y, width, height );
		}




		[EditorBrowsable( EditorBrowsableState.Never )]
		public override void Clear( byte r, byte g, byte b, byte a ){
			// Example: r=30, g=60, b=90 give gray 60, and each alpha byte is set to a.
			byte gray = (byte)( ( r + g + b ) / 3 );
			foreach ( byte[] block in Bitmap ){
				for ( int i = 0; i < block.Length; i += pixelSize){
					block[i] = gray;
					block[i+1] = a;
				}
			}
		}



		public override void SetColorForOpaquePixels( int argb ){
			byte r, g, b;
			r = (byte)( argb >> 16 & 0xff );
			g = (byte)( argb >> 8 & 0xff );
			b = (byte)( argb & 0xff );

			byte gray = (byte)( ( r + g + b ) / 3 );
			// An empty surface, with width or height zero, skips the walk entirely.
			if ( Width * Height > 0 ){
				foreach ( byte[] block in Bitmap ){
					for ( int i = 0; i < block.Length; i += pixelSize){
						if ( block[i+1] != 0 ){
							block[i] = gray;
						}
					}
				}
			}
		}



		internal override void ToggleDrive(){
			// do nothing
		}




		internal override bool QuoteForm( int width, int height ){
			byte[][] block = Bitmap;
			// Rows are counted as blocks, and the first block's length stands for every row: 100
			// blocks of 400 bytes fit up to 200 pixels wide by 100 high.
			return( block.Length >= height && block[0].Length >= ( width * pixelSize ) );
		}




		[EditorBrowsable( EditorBrowsableState.Never )]
		public override PdfRenderingSurface CreateCompatibleSurface( int x, int y, int width, int height, bool copyData ){
			GroupCollection	surface = new GroupCollection( x, y, width, height );
			if ( copyData ){
				byte[][] block = Bitmap;
				byte[][] surfaceBlocks = surface.Bitmap;
				for ( int i = 0; i < height; i++ ){
					// Each destination row is one block; the source row is shifted by Bounds.Y1
					// and the byte offset by twice the column shift, so x=7 on X1=3 starts at byte
					// 8.
					Array.Copy( block[y - Bounds.Y1 + i], ( x - Bounds.X1 ) * 2, surfaceBlocks[i], 0, width * 2 );
				}
			}
			return surface;
		}



		[EditorBrowsable( EditorBrowsableState.Never )]
		public override void AdjustAlpha( byte alpha ){
			foreach ( byte[] block in Bitmap ){
				for ( int	i = 0; i < block.Length; i += 2 ){
					// Alpha 255 keeps a stored 255 at 255, and alpha 0 turns any stored value into
					// 255 >> 8 = 0.
					block[i+1] = (byte)( ( 255 + block[i+1] * alpha ) >> 8 );
				}
			}
		}
	}
}
