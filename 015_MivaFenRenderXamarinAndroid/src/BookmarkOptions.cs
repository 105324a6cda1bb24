/*
 * Presents a black-and-white strip surface as a readable byte stream, one bit per pixel with each
 * row padded to whole bytes. The surface bitmap is a jagged array of blocks, and Read copies
 * across block boundaries starting from the current position. FormatMenu must hold the block
 * length before Read is called, because the position is divided by it.
 */
using System;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{

	internal class BookmarkOptions : PageStack{
		int	blockSize;



		internal BookmarkOptions( PdfBlackWhiteStripRenderingSurface surface ) : base( surface ){
			// Stream length in bytes: width 10 and height 4 give 2 bytes per row, so 8 bytes in
			// all.
			lockHeader = ( surface.Width + 7 ) / 8 * surface.Height;
		}



		internal int FormatMenu{
			get{
				return blockSize;	
			}
			set{
				blockSize = value;
			}
		}




		public override int Read( byte[] buffer, int offset, int count ){
			if ( lockHeader == 0 || firstKeywords == lockHeader ) {
				return 0;
			}
			int readCount = (int)Math.Min( lockHeader - firstKeywords, count );
			PdfBlackWhiteStripRenderingSurface surface = lastUserData as PdfBlackWhiteStripRenderingSurface;
			byte[][] block = surface.Bitmap;
			// With a block size of 100, position 250 maps to block 2 at offset 50.
			int blockIndex = (int)( firstKeywords / blockSize );
			int blockOffset = (int)( firstKeywords % blockSize );
			firstKeywords += readCount;
			int maxCount;
			int remaining = readCount;
			while ( remaining > 0 ){
				maxCount = Math.Min( remaining, blockSize - blockOffset );
				Array.Copy( block[blockIndex], blockOffset, buffer, offset, maxCount );
				// Subtracts all the space left in the block, so the last partial copy drives
				// remaining to zero or below, which ends the loop.
				remaining -= ( blockSize - blockOffset );
				blockIndex++;
				blockOffset = 0;
				offset += maxCount;
			}
			return readCount;
		}
	}
}
