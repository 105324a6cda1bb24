/*
 * Fills a row of 32-bit packed pixels by filtering a four-byte-per-pixel source image. It can also
 * take each pixel's alpha from a separate provider. For each output pixel, the interpolator in
 * parentUrl gives a fixed-point source position with 8 fraction bits. A separable weight table
 * from childValues is then summed over the nearby source pixels. Coordinates that fall outside the
 * image are clamped to the edge.
 */
using System;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Image provider for four channel pictures.
	/// </summary>
	internal class Memory : StoreAttribute
	{
		/// <summary>
		/// Image provider for alpha separation.
		/// </summary>
		private DirectorySite nextNames;

		/// <summary>
		/// Source image data for color and alpha separations.
		/// </summary>
		protected byte[] syncObjectEnabled;

		/// <summary>
		/// Width of source image.
		/// </summary>
		protected int fontHandle;

		/// <summary>
		/// Height of source image.
		/// </summary>
		protected int childQuery;

		/// <summary>
		/// Fractional division.
		/// </summary>
		protected int firstUri = 14;

		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		/// <param name="dataDisposed">Source image.</param>
		internal Memory( MivaFen.Content.PdfVisualImage dataDisposed, SymbolLoader generatorToken, DriveType messageEnabled, byte lockList, DirectorySite generatorPosition ) : base( dataDisposed, generatorToken, messageEnabled, lockList )
		{
			// Four bytes per source pixel, which CopyTeltanex uses as the stride when indexing
			// syncObjectEnabled.
			namesList = 4;
			fontHandle = dataDisposed.Width;
			childQuery = dataDisposed.Height;
			nextNames = generatorPosition;
			// Only the first strip of the image stream is read, and every pixel lookup indexes
			// into it.
			syncObjectEnabled = ( ( object )dataDisposed.ImageStream as MivaFen.Core.PdfImageStream ).Strips[ 0 ];
		}

		/// <summary>
		/// Calculates the filtered representations of the pixels within the given row.
		/// </summary>
		/// <param name="dataDisposed">Target color buffer.</param>
		/// <param name="generatorToken">Buffer x-position offset.</param>
		/// <param name="messageEnabled">Coordinate x.</param>
		/// <param name="lockList">Coordinate y.</param>
		/// <param name="generatorPosition">Number of pixels to prerender.</param>
		internal override void CopyTeltanex( int[] dataDisposed, int generatorToken, int messageEnabled, int lockList, int generatorPosition )
		{
			parentUrl.DisableAction( messageEnabled + userDataHandle, lockList + containerEnabled, generatorPosition );

			int[] p = new int[ 4 ];

			int x;

			// The start offset is kept here because generatorToken advances per pixel and the
			// alpha pass below rewrites from the start.
			int tt = generatorToken;
			uint w = childValues.BatchBuildDrive;
			// one marks the end of the weight index range in the same fixed-point scale as mxd and
			// myd; div and mod are half the filter extents, subtracted so the filter is centred on
			// the sample.
			int one = ( int )w << 8;
			int div = ( ( int )w * childName ) >> 1;
			int mod = ( ( int )w * logAvailable ) >> 1;
			short[] wt = childValues.SearchVector;
			int[] color = new int[ generatorPosition ];
			// The alpha provider is called before the loop, while messageEnabled and lockList
			// still hold the span start, since the loop overwrites them.
			if ( nextNames != null )
			{
				nextNames.CopyTeltanex( color, 0, messageEnabled, lockList, generatorPosition );
			}

			do
			{
				parentUrl.BatchBuildDrive( ref messageEnabled, ref lockList );

				messageEnabled += uriCollection - div;
				lockList += containerCollection - mod;

				// Each channel sum starts from 0x2000 as a rounding term before the division by
				// the total weight.
				p[ 0 ] = p[ 1 ] = p[ 2 ] = p[ 3 ] = 0x2000;

				// The integer part (>>8) picks the first source row, and the inverted fraction
				// picks where the weight index starts.
				int mys = lockList >> 8;
				int myd = ( 255 - ( lockList & 255 ) ) * logPosition >> 8;

				int myi = 0;

				int mxs = messageEnabled >> 8;
				int mxd = ( 255 - ( messageEnabled & 255 ) ) * keywordsInitialized >> 8;

				int mxid = mxd;

				int ix = mxs;

				int q = ix;

				int iy = mys;

				int qy = iy;
				while ( true )
				{
					qy = iy;
					if ( qy < 0 )
						qy = 0;
					else if ( qy >= childQuery )
						qy = childQuery - 1;
					int wmyd = wt[ myd ];

					mxd = mxid;
					while ( true )
					{
						q = ix;
						if ( q < 0 )
							q = 0;
						else if ( q >= fontHandle )
							q = fontHandle - 1;
						// Rows are stored bottom-up; with width 10 and height 5, row 1 column 3
						// reads bytes 132 to 135.
						x = ( ( childQuery - qy - 1 ) * fontHandle + q ) * namesList;
						// Row and column weights are multiplied, rounded by 0x2000 and shifted
						// down by firstUri.
						int wmd = ( wmyd * wt[ mxd ] + 0x2000 ) >> firstUri;
						p[ 0 ] += syncObjectEnabled[ x ] * wmd;
						p[ 1 ] += syncObjectEnabled[ x + 1 ] * wmd;
						p[ 2 ] += syncObjectEnabled[ x + 2 ] * wmd;
						p[ 3 ] += syncObjectEnabled[ x + 3 ] * wmd;
						myi += wmd;

						mxd += keywordsInitialized;
						if ( mxd >= one )
							break;
						ix++;
					}
					myd += logPosition;
					if ( myd >= one )
						break;
					ix = mxs;
					iy++;
				}

				// Dividing by the summed weights normalises the result, even where clamped edge
				// pixels were counted more than once.
				p[ 0 ] /= myi;
				p[ 1 ] /= myi;
				p[ 2 ] /= myi;
				p[ 3 ] /= myi;

				if ( p[ 0 ] < 0 )
				{
					p[ 0 ] = 0;
				}

				if ( p[ 1 ] < 0 )
				{
					p[ 1 ] = 0;
				}

				if ( p[ 2 ] < 0 )
				{
					p[ 2 ] = 0;
				}

				if ( p[ 3 ] < 0 )
				{
					p[ 3 ] = 0;
				}

				if ( p[ 3 ] > 255 )
				{
					p[ 3 ] = 255;
				}

				if ( p[ 0 ] > 255 )
				{
					p[ 0 ] = 255;
				}

				if ( p[ 1 ] > 255 )
				{
					p[ 1 ] = 255;
				}

				if ( p[ 2 ] > 255 )
				{
					p[ 2 ] = 255;
				}

				// The result is packed as alpha, then channels 0, 1 and 2 from high byte to low;
				// alpha is scaled by firstQuery, so 255 with 255 gives (65025+255)>>8 = 255.
				dataDisposed[ generatorToken ] = ( ( ( p[ 3 ] * firstQuery + 255 ) >> 8 ) << 24 ) + ( p[ 0 ] << 16 ) + ( p[ 1 ] << 8 ) + p[ 2 ];
				generatorToken++;
				parentUrl = SymbolLoader.ConnectIcon( parentUrl );
				generatorPosition--;
			}
			while ( generatorPosition > 0 );
			// Replaces only the top byte of each pixel with the separated alpha, scaled the same
			// way.
			if ( nextNames != null )
			{
				for ( int j = 0; j < color.Length; j++ )
				{
					dataDisposed[ tt + j ] = ( dataDisposed[ tt + j ] & 0x00FFFFFF )
					  + ( ( ( ( color[ j ] & 255 ) * firstQuery + 255 ) >> 8 ) << 24 );
				}
			}
		}
	}
}
