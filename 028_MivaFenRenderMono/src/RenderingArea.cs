/*
 * Six ServerEventArgs subclasses each write pixels into one strip canvas with its own layout.
 * DriveSettings uses 4 bytes per pixel, TreeNodeFactory and PackageList use gray plus alpha, and
 * AssemblyLoader uses one int per pixel. QueueAttribute writes 3-byte destination pixels from
 * 4-byte source data, and ClientEditor fills a gray mask surface. Most override the same three
 * methods: DisconnectFile writes the spans a PackageEventArgs lists for one row, DisposeMethod
 * writes a run of ARGB ints, and SelectTreeNode copies a rectangle row by row. Page coordinates
 * become canvas indices by subtracting the canvas Bounds.X1 and Y1 and scaling x by the bytes per
 * pixel.
 */
using System;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Targets a byte canvas with four bytes per pixel and passes all writes to
	/// lastCaption.BatchBuildTeltanex.
	/// </summary>
	internal class DriveSettings : ServerEventArgs
	{
		internal DriveSettings( MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> canvas ) : base()
		{
			m_canvas = canvas;
			// The scratch row holds 65536 pixels at four bytes each, so DisposeMethod needs length
			// of at most 65536.
			m_rowData = new byte[ 65536 * 4 ];
		}

		internal override void DisconnectFile( PackageEventArgs packager )
		{
			// y is a page row; subtracting Bounds.Y1 picks the strip row, e.g. y 130 on a strip
			// starting at row 100 is bitmap row 30.
			int y = packager.DisableDevice;
			int count = packager.NavigateLine();
			// colorCount is read from index 1 through count inclusive, so slot 0 is not used here.
			// Each entry supplies a start x (syncObjectHandle), a firstNode value and an offset
			// (nodeInstance) into the shared packager.nodeAvailable buffer.
			for( int k = 1; k <= count; k++ )
			{
				PaneOptions linkOptions = packager.colorCount[ k ];
				lastCaption.BatchBuildTeltanex( m_canvas.Bitmap[ y - m_canvas.Bounds.Y1 ], ( linkOptions.syncObjectHandle - m_canvas.Bounds.X1 ) * 4, linkOptions.firstNode, packager.filterHeader, packager.nodeAvailable, linkOptions.nodeInstance );
			}
		}

		internal override void DisposeMethod( int x, int y, int length, int[] colors, int colorsOffset, byte[] mask, int maskOffset )
		{
			// Unpacks each ARGB int into R, G, B, A byte order; for example 0x80FF2010 becomes the
			// bytes FF 20 10 80.
			for( int i = 0; i < length; i++ )
			{
				m_rowData[ 4 * i + 3 ] = ( byte )( ( colors[ colorsOffset + i ] >> 24 ) & 255 );
				m_rowData[ 4 * i ] = ( byte )( ( colors[ colorsOffset + i ] >> 16 ) & 255 );
				m_rowData[ 4 * i + 1 ] = ( byte )( ( colors[ colorsOffset + i ] >> 8 ) & 255 );
				m_rowData[ 4 * i + 2 ] = ( byte )( colors[ colorsOffset + i ] & 255 );
			}

			// Source offset is zero, matching the scratch row that was filled from
			// index zero.
			lastCaption.BatchBuildTeltanex( m_canvas.Bitmap[ y - m_canvas.Bounds.Y1 ], ( x - m_canvas.Bounds.X1 ) * 4, length, m_rowData, 0, mask, maskOffset );
		}

		/// <summary>
		/// Copies a width-by-height block from column sourceX and row sourceY of source to destX,
		/// destY on the canvas. source must be a byte strip surface, otherwise the as-cast yields
		/// null and reading Bitmap throws.
		/// </summary>
		internal override void SelectTreeNode( MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset )
		{
			byte[][] bitmap = ( source as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> ).Bitmap;
			int originColOffset = sourceX;
			int bitsPerComp = 0;
			byte[][] maskBitmap;
			// Without a mask, a single row of source.Width bytes set to 255 is used. bitsPerComp 0
			// makes maskBitmap[row * 0] reuse that one row for every row, read from column 0. With
			// a mask, bitsPerComp 1 picks mask row number row, read from column sourceX.
			if( mask == null )
			{
				originColOffset = 0;
				maskBitmap = new byte[ 1 ][];
				maskBitmap[ 0 ] = new byte[ source.Width ];
				for( var i = 0; i < maskBitmap[ 0 ].Length; i++ )
					maskBitmap[ 0 ][ i ] = 255;
			}
			else
			{
				bitsPerComp = 1;
				maskBitmap = ( mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface ).Bitmap;
			}


			for( int row = 0; row < height; row++ )
			{
				// Source rows are indexed from source.Bounds.Y1 and destination rows from the
				// canvas Bounds.Y1, so the two surfaces may start at different page rows.
				lastCaption.BatchBuildTeltanex( m_canvas.Bitmap[ row + destY - m_canvas.Bounds.Y1 ], ( destX - m_canvas.Bounds.X1 ) * 4, width, bitmap[ row + sourceY - source.Bounds.Y1 ], sourceX * 4, maskBitmap[ row * bitsPerComp ], originColOffset );
			}
		}

		private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> m_canvas;
		private byte[] m_rowData;
		const int m_maskSampleSize = 65536;
	}

	/// <summary>
	/// Targets a two-byte-per-pixel canvas holding a gray byte followed by alpha, writing through
	/// lastCaption.Register.
	/// </summary>
	internal class TreeNodeFactory : ServerEventArgs
	{
		internal TreeNodeFactory( OutlineStack canvas ) : base()
		{
			m_canvas = canvas;
			// Scratch row for 65536 pixels at two bytes each, which bounds the run length
			// DisposeMethod can take.
			m_rowData = new byte[ 65536 * 2 ];
		}

		/// <summary>
		/// Gray is the integer mean of R, G and B, returned in the low byte with alpha above it.
		/// For 0xFF306090, (48 + 96 + 144) / 3 = 96, giving 0xFF60.
		/// </summary>
		internal override int UncheckNode( int code )
		{
			byte a = ( byte )( ( code >> 24 ) & 255 );
			byte r = ( byte )( ( code >> 16 ) & 255 );
			byte g = ( byte )( ( code >> 8 ) & 255 );
			byte b = ( byte )( code & 255 );

			byte dither = ( byte )( ( r + g + b ) / 3 );

			return ( a << 8 ) | dither;
		}

		internal override void DisconnectFile( PackageEventArgs packager )
		{
			int y = packager.DisableDevice;
			int count = packager.NavigateLine();
			for( int k = 1; k <= count; k++ )
			{
				PaneOptions linkOptions = packager.colorCount[ k ];
				lastCaption.Register( m_canvas.Bitmap[ y - m_canvas.Bounds.Y1 ], ( linkOptions.syncObjectHandle - m_canvas.Bounds.X1 ) * 2, linkOptions.firstNode, packager.filterHeader, packager.nodeAvailable, linkOptions.nodeInstance );
			}
		}

		internal override void DisposeMethod( int x, int y, int length, int[] colors, int colorsOffset, byte[] mask, int maskOffset )
		{
			for( int i = 0; i < length; i++ )
			{
				byte a = ( byte )( ( colors[ colorsOffset + i ] >> 24 ) & 255 );
				byte r = ( byte )( ( colors[ colorsOffset + i ] >> 16 ) & 255 );
				byte g = ( byte )( ( colors[ colorsOffset + i ] >> 8 ) & 255 );
				byte b = ( byte )( colors[ colorsOffset + i ] & 255 );

                // Same gray mean as UncheckNode, stored gray first and alpha second.
                m_rowData[ 2 * i ] = ( byte )( ( r + g + b ) / 3 );
				m_rowData[ 2 * i + 1 ] = a;
			}

			lastCaption.Register( m_canvas.Bitmap[ y - m_canvas.Bounds.Y1 ], ( x - m_canvas.Bounds.X1 ) * 2, length, m_rowData, 0, mask, maskOffset );
		}

		internal override void SelectTreeNode( MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset )
		{
			// source must be an OutlineStack, or the as-cast yields null and Bitmap throws.
			byte[][] bitmap = ( source as OutlineStack ).Bitmap;
			int originColOffset = sourceX;
			int bitsPerComp = 0;
			byte[][] maskBitmap;
			if( mask == null )
			{
				originColOffset = 0;
				maskBitmap = new byte[ 1 ][];
				maskBitmap[ 0 ] = new byte[ source.Width ];
				for( var i = 0; i < maskBitmap[ 0 ].Length; i++ )
					maskBitmap[ 0 ][ i ] = 255;
			}
			else
			{
				bitsPerComp = 1;
				maskBitmap = ( mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface ).Bitmap;
			}

			// Mask handling matches DriveSettings, and both x offsets are scaled by two bytes per
			// pixel.
			byte[][] destCanvasBitmap = m_canvas.Bitmap;
			for( int row = 0; row < height; row++ )
			{
				lastCaption.Register( destCanvasBitmap[ row + destY - m_canvas.Bounds.Y1 ], ( destX - m_canvas.Bounds.X1 ) * 2, width, bitmap[ row + sourceY - source.Bounds.Y1 ], sourceX * 2, maskBitmap[ row * bitsPerComp ], originColOffset );
			}
		}

		private OutlineStack m_canvas;
		private byte[] m_rowData;
		const int m_maskSampleSize = 65536;
	}

	/// <summary>
	/// Packs gray and alpha the same way as TreeNodeFactory but writes to a
	/// PdfGray8StripRenderingSurface through lastCaption.CloneDirectory. Its destination x offsets
	/// are passed in pixels with no scaling.
	/// </summary>
	internal class PackageList : ServerEventArgs
	{
		internal PackageList( MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface canvas ) : base()
		{
			m_canvas = canvas;
			m_rowData = new byte[ 65536 * 2 ];
		}

		internal override int UncheckNode( int code )
		{
			byte a = ( byte )( ( code >> 24 ) & 255 );
			byte r = ( byte )( ( code >> 16 ) & 255 );
			byte g = ( byte )( ( code >> 8 ) & 255 );
			byte b = ( byte )( code & 255 );

			byte dither = ( byte )( ( r + g + b ) / 3 );

			return ( a << 8 ) | dither;
		}

		internal override void DisconnectFile( PackageEventArgs packager )
		{
			int y = packager.DisableDevice;
			int count = packager.NavigateLine();
			for( int k = 1; k <= count; k++ )
			{
				PaneOptions linkOptions = packager.colorCount[ k ];
				lastCaption.CloneDirectory( m_canvas.Bitmap[ y - m_canvas.Bounds.Y1 ], linkOptions.syncObjectHandle - m_canvas.Bounds.X1, linkOptions.firstNode, packager.filterHeader, packager.nodeAvailable, linkOptions.nodeInstance );
			}
		}

		internal override void DisposeMethod( int x, int y, int length, int[] colors, int colorsOffset, byte[] mask, int maskOffset )
		{
			for( int i = 0; i < length; i++ )
			{
				byte a = ( byte )( ( colors[ colorsOffset + i ] >> 24 ) & 255 );
				byte r = ( byte )( ( colors[ colorsOffset + i ] >> 16 ) & 255 );
				byte g = ( byte )( ( colors[ colorsOffset + i ] >> 8 ) & 255 );
				byte b = ( byte )( colors[ colorsOffset + i ] & 255 );

                m_rowData[ 2 * i ] = ( byte )( ( r + g + b ) / 3 );
				m_rowData[ 2 * i + 1 ] = a;
			}

			// The destination offset is x - X1 with no multiplier, while the scratch row still
			// holds two bytes per pixel starting at index 0.
			lastCaption.CloneDirectory( m_canvas.Bitmap[ y - m_canvas.Bounds.Y1 ], x - m_canvas.Bounds.X1, length, m_rowData, 0, mask, maskOffset );
		}

		internal override void SelectTreeNode( MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset )
		{
			byte[][] bitmap = ( source as OutlineStack ).Bitmap;
			int originColOffset = sourceX;
			int bitsPerComp = 0;
			byte[][] maskBitmap;
			if( mask == null )
			{
				originColOffset = 0;
				maskBitmap = new byte[ 1 ][];
				maskBitmap[ 0 ] = new byte[ source.Width ];
				for( var i = 0; i < maskBitmap[ 0 ].Length; i++ )
					maskBitmap[ 0 ][ i ] = 255;
			}
			else
			{
				bitsPerComp = 1;
				maskBitmap = ( mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface ).Bitmap;
			}

			byte[][] destCanvasBitmap = m_canvas.Bitmap;
			for( int row = 0; row < height; row++ )
			{
				// The destination offset is unscaled, while the source offset is sourceX * 2 into
				// the two-byte OutlineStack row.
				lastCaption.CloneDirectory( destCanvasBitmap[ row + destY - m_canvas.Bounds.Y1 ], destX - m_canvas.Bounds.X1, width, bitmap[ row + sourceY - source.Bounds.Y1 ], sourceX * 2, maskBitmap[ row * bitsPerComp ], originColOffset );
			}
		}

		private MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface m_canvas;
		private byte[] m_rowData;
		const int m_maskSampleSize = 65536;
	}

    /// <summary>
    /// One int per pixel, so offsets are plain pixel counts and DisposeMethod passes colors and
    /// colorsOffset straight through with no scratch row or unpacking.
    /// </summary>
    internal class AssemblyLoader : ServerEventArgs
    {
        internal AssemblyLoader(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> canvas )
            : base()
        {
            m_canvas = canvas;
        }

		internal override void DisconnectFile( PackageEventArgs packager )
		{
			int y = packager.DisableDevice;
			int count = packager.NavigateLine();
			for( int k = 1; k <= count; k++ )
			{
				PaneOptions linkOptions = packager.colorCount[ k ];
				lastCaption.BatchBuildTeltanex( m_canvas.Bitmap[ y - m_canvas.Bounds.Y1 ], linkOptions.syncObjectHandle - m_canvas.Bounds.X1, linkOptions.firstNode, packager.filterHeader, packager.nodeAvailable, linkOptions.nodeInstance );
			}
		}

		internal override void DisposeMethod( int x, int y, int length, int[] colors, int colorsOffset, byte[] mask, int maskOffset )
		{
			lastCaption.BatchBuildTeltanex( m_canvas.Bitmap[ y - m_canvas.Bounds.Y1 ], x - m_canvas.Bounds.X1, length, colors, colorsOffset, mask, maskOffset );
		}

		internal override void SelectTreeNode( MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset )
		{
			// source must be an int strip surface, or the as-cast yields null and Bitmap throws.
			int[][] commandIntBitmap = ( source as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> ).Bitmap;
			int originColOffset = sourceX;
			int bitsPerComp = 0;
			byte[][] maskBitmap;
			if( mask == null )
			{
				originColOffset = 0;
				maskBitmap = new byte[ 1 ][];
				maskBitmap[ 0 ] = new byte[ source.Width ];
				for( var i = 0; i < maskBitmap[ 0 ].Length; i++ )
					maskBitmap[ 0 ][ i ] = 255;
			}
			else
			{
				bitsPerComp = 1;
				maskBitmap = ( mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface ).Bitmap;
			}


			for( int row = 0; row < height; row++ )
			{
				lastCaption.BatchBuildTeltanex( m_canvas.Bitmap[ row + destY - m_canvas.Bounds.Y1 ], destX - m_canvas.Bounds.X1, width, commandIntBitmap[ row + sourceY - source.Bounds.Y1 ], sourceX, maskBitmap[ row * bitsPerComp ], originColOffset );
			}
		}

        private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> m_canvas;
    }

	/// <summary>
	/// Destination offsets are scaled by 3 bytes per pixel, while the source data handed to
	/// lastCaption.DeployDatabase uses 4-byte R, G, B, A groups. That covers both the scratch row
	/// in DisposeMethod and sourceX * 4 in SelectTreeNode.
	/// </summary>
	internal class QueueAttribute : ServerEventArgs
	{
		internal QueueAttribute( MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> canvas ) : base()
		{
			m_canvas = canvas;
			m_rowData = new byte[ 65536 * 4 ];
		}

		internal override void DisconnectFile( PackageEventArgs packager )
		{
			int y = packager.DisableDevice;
			int count = packager.NavigateLine();
			for( int k = 1; k <= count; k++ )
			{
				PaneOptions linkOptions = packager.colorCount[ k ];
				lastCaption.DeployDatabase( m_canvas.Bitmap[ y - m_canvas.Bounds.Y1 ], ( linkOptions.syncObjectHandle - m_canvas.Bounds.X1 ) * 3, linkOptions.firstNode, packager.filterHeader, packager.nodeAvailable, linkOptions.nodeInstance );
			}
		}

		internal override void DisposeMethod( int x, int y, int length, int[] colors, int colorsOffset, byte[] mask, int maskOffset )
		{
			for( int i = 0; i < length; i++ )
			{
				m_rowData[ 4 * i + 3 ] = ( byte )( ( colors[ colorsOffset + i ] >> 24 ) & 255 );
				m_rowData[ 4 * i ] = ( byte )( ( colors[ colorsOffset + i ] >> 16 ) & 255 );
				m_rowData[ 4 * i + 1 ] = ( byte )( ( colors[ colorsOffset + i ] >> 8 ) & 255 );
				m_rowData[ 4 * i + 2 ] = ( byte )( colors[ colorsOffset + i ] & 255 );
			}

			// For example, x 50 on a canvas with X1 10 gives destination byte 120, while the
			// scratch row is read from index 0 at four bytes per pixel.
			lastCaption.DeployDatabase( m_canvas.Bitmap[ y - m_canvas.Bounds.Y1 ], ( x - m_canvas.Bounds.X1 ) * 3, length, m_rowData, 0, mask, maskOffset );
		}

		internal override void SelectTreeNode( MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset )
		{
			byte[][] bitmap = ( source as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> ).Bitmap;
			int originColOffset = sourceX;
			int bitsPerComp = 0;
			byte[][] maskBitmap;
			if( mask == null )
			{
				originColOffset = 0;
				maskBitmap = new byte[ 1 ][];
				maskBitmap[ 0 ] = new byte[ source.Width ];
				for( var i = 0; i < maskBitmap[ 0 ].Length; i++ )
					maskBitmap[ 0 ][ i ] = 255;
			}
			else
			{
				bitsPerComp = 1;
				maskBitmap = ( mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface ).Bitmap;
			}

			for( int row = 0; row < height; row++ )
			{
				lastCaption.DeployDatabase( m_canvas.Bitmap[ row + destY - m_canvas.Bounds.Y1 ], ( destX - m_canvas.Bounds.X1 ) * 3, width, bitmap[ row + sourceY - source.Bounds.Y1 ], sourceX * 4, maskBitmap[ row * bitsPerComp ], originColOffset );
			}
		}

		private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> m_canvas;
		private byte[] m_rowData;
		const int m_maskSampleSize = 65536;
	}

	/// <summary>
	/// Exposes its gray canvas as the mask surface through DeleteNode and fills it by raw byte
	/// copies; DisposeMethod and SelectTreeNode are not overridden here.
	/// </summary>
	internal class ClientEditor : ServerEventArgs
	{
		internal ClientEditor( MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface canvas ) : base()
		{
			m_canvas = canvas;
		}

		internal override MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface DeleteNode()
		{
			return m_canvas;
		}

		internal override void DisconnectFile( PackageEventArgs packager )
		{
			int y = packager.DisableDevice;
			int count = packager.NavigateLine();
			for( int k = 1; k <= count; k++ )
			{
				PaneOptions linkOptions = packager.colorCount[ k ];
				// Copies firstNode bytes from packager.nodeAvailable, starting at nodeInstance,
				// into the row at column syncObjectHandle - X1. This is one byte per pixel with no
				// blending.
				System.Buffer.BlockCopy( packager.nodeAvailable, linkOptions.nodeInstance, m_canvas.Bitmap[ y - m_canvas.Bounds.Y1 ], linkOptions.syncObjectHandle - m_canvas.Bounds.X1, linkOptions.firstNode );
			}
		}

		private MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface m_canvas;
	}
}
