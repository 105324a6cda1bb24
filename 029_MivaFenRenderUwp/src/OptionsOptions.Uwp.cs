using System;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Image provider for indexed color pictures.
	/// </summary>
	internal class OptionsOptions : PackageTree
	{
		/// <summary>
		/// Mask for single color components.
		/// </summary>
		private int dataDisposed;

		/// <summary>
		/// Pixels in each byte.
		/// </summary>
		private int generatorToken;

		/// <summary>
		/// Bytes per image row.
		/// </summary>
		private int messageEnabled;

		/// <summary>
		/// Bits per single color component.
		/// </summary>
		private int generatorPosition;

		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		/// <param name="dataDisposed">Source image.</param>
		internal OptionsOptions( MivaFen.Content.PdfVisualImage dataDisposed, SymbolLoader generatorToken, DriveType messageEnabled, byte[] lockList, byte generatorPosition ) : base( dataDisposed, generatorToken, messageEnabled, lockList, generatorPosition )
		{
			namesList = 1;
			this.generatorPosition = dataDisposed.BitsPerComponent;
			// Pixels per byte: 1 bit gives 8, 2 bits give 4, 4 bits give 2 and 8 bits give 1.
			this.generatorToken = 8 / this.generatorPosition;

			switch ( this.generatorPosition )
			{
				case 1:
					this.dataDisposed = 1;
					// Rows are padded to whole bytes: width 10 at 1 bit needs (10+7)/8 = 2 bytes.
					this.messageEnabled = ( fontHandle + 7 ) / 8;
					break;
				case 2:
					this.dataDisposed = 3;
					this.messageEnabled = ( fontHandle + 3 ) / 4;
					break;
				case 4:
					this.dataDisposed = 15;
					this.messageEnabled = ( fontHandle + 1 ) / 2;
					break;
				default:
					this.dataDisposed = 255;
					this.messageEnabled = fontHandle;
					break;
			}

		}

		/// <summary>
		/// Returns indexed color at the given coordinates.
		/// </summary>
		/// <param name="dataDisposed">Coordinate x.</param>
		/// <param name="generatorToken">Coordinate y.</param>
		/// <returns>Single color component.</returns>
		internal override int NavigateGroup( int dataDisposed, int generatorToken )
		{

			if ( dataDisposed < 0 )
			{
				dataDisposed = 0;
			}
			// Out-of-range coordinates are clamped, so edge pixels repeat rather than being read
			// outside the data.
			if ( dataDisposed >= fontHandle )
			{
				dataDisposed = fontHandle - 1;
			}

			if ( generatorToken < 0 )
			{
				generatorToken = 0;
			}
			if ( generatorToken >= childQuery )
			{
				generatorToken = childQuery - 1;
			}

			int x = generatorToken * messageEnabled + dataDisposed / this.generatorToken;
			int y = dataDisposed % this.generatorToken;
			// The leftmost pixel sits in the high bits. With 2 bits, x 5 is byte 1, slot 1, shift
			// (4-1-1)*2 = 4, mask 3.
			int z = ( this.generatorToken - 1 - y ) * generatorPosition;
			return ( syncObjectEnabled[ x ] >> z ) & this.dataDisposed;
		}

		/// <summary>
		/// Returns indexed color for the selection.
		/// </summary>
		/// <param name="dataDisposed">Coordinate x.</param>
		/// <param name="generatorToken">Coordinate y.</param>
		/// <param name="messageEnabled">Width of selection.</param>
		/// <param name="lockList">Height of selection.</param>
		/// <param name="generatorPosition">Selection data.</param>
		internal override void BuildSelection( int dataDisposed, int generatorToken, int messageEnabled, int lockList, byte[] generatorPosition )
		{
			int x, y, w, h;
			int xx;
			int i;
			int ii;
			for ( i = 0; i < lockList; i++ )
			{
				h = generatorToken + i;
				if ( h < 0 )
				{
					h = 0;
				}
				if ( h >= childQuery )
				{
					h = childQuery - 1;
				}
				for ( ii = 0; ii < messageEnabled; ii++ )
				{
					w = dataDisposed + ii;
					if ( w < 0 )
					{
						w = 0;
					}
					if ( w >= fontHandle )
					{
						w = fontHandle - 1;
					}
					x = h * this.messageEnabled + w / this.generatorToken;
					y = w % this.generatorToken;
					xx = ( this.generatorToken - 1 - y ) * this.generatorPosition;
					// Output is row-major with messageEnabled entries per row, one index per byte,
					// using the same clamping and bit layout as NavigateGroup.
					generatorPosition[ i * messageEnabled + ii ] = ( byte )( ( syncObjectEnabled[ x ] >> xx ) & this.dataDisposed );
				}
			}
		}
	}
}
