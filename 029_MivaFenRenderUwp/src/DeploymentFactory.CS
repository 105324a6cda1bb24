using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class DeploymentFactory
		: BuilderEventArgs
	{
		ConnectionScope parentMessage;
		byte[] firstMessage;
		const int
			previousUrl = ( 1 << 16 );
		internal DeploymentFactory(ConnectionScope parentMessage)
		{
			this.parentMessage = parentMessage;
			firstMessage = new byte[ 2 * previousUrl ];
		}
		internal override int ChangePath(int parentMessage)
		{
			byte a4 = (byte) ( parentMessage >> 24 );
			byte r = (byte) ( parentMessage >> 16 );
			byte g = (byte) ( parentMessage >> 8 );
			byte b = (byte) ( parentMessage );
			byte bw = (byte) ( ( r + g + b ) / 3 );
			return ( a4 << 8 | bw );
		}
		internal override void RegisterGroup(MenuInvoker parentMessage)
		{
			int y = parentMessage.TestSymbol;
			int width = parentMessage.OpenAssembly();
			for ( int i = 1; i <= width; i++ )
			{
				NodeType rect = parentMessage.keywordsList[ i ];
				addressCache.AllocateControl( this.parentMessage.Bitmap[ y - this.parentMessage.Bounds.Y1 ],
					( rect.parentMessage - this.parentMessage.Bounds.X1 ) * 2,
					rect.firstMessage, parentMessage.lastSyncObject, parentMessage.valuesInitialized, rect.previousUrl );
			}
		}
		internal override void AddGroup(int parentMessage, int firstMessage, int previousUrl, int[] firstLine, int namesList, byte[] addressCache, int handlerMap)
		{
			for ( int i = 0; i < previousUrl; i++ )
			{
				byte a4 = (byte) ( firstLine[ namesList + i ] >> 24 );
				byte r = (byte) ( firstLine[ namesList + i ] >> 16 );
				byte g = (byte) ( firstLine[ namesList + i ] >> 8 );
				byte b = (byte) ( firstLine[ namesList + i ] );
				this.firstMessage[ 2 * i ] = (byte) ( ( r + g + b ) / 3 );
				this.firstMessage[ 2 * i + 1 ] = a4;
			}
			this.addressCache.AllocateControl( this.parentMessage.Bitmap[ firstMessage - this.parentMessage.Bounds.Y1 ],
				( parentMessage - this.parentMessage.Bounds.X1 ) * 2, previousUrl, this.firstMessage, 0, addressCache, handlerMap );
		}
		internal override void InsertAction(PdfRenderingSurface parentMessage, int firstMessage, int previousUrl, int firstLine, int namesList, int addressCache, int handlerMap, IMaskRenderingSurface timerHandle, int filterCollection)
		{
			byte[][] d = ( parentMessage as ConnectionScope ).Bitmap;
			int s = firstMessage;
			int inc = 0;
			byte[][] m;
			if ( timerHandle == null )
			{
				filterCollection = 0;
				s = 0;
				m = new byte[ 1 ][];
				m[ 0 ] = new byte[ parentMessage.handlerMap ];
				for ( int i = 0; i < parentMessage.handlerMap; i++ )
					m[ 0 ][ i ] = 0xff;
			}
			else
			{
				inc = 1;
				m = ( timerHandle as PdfGray8StripRenderingSurface ).Bitmap;
			}
			byte[][] t = this.parentMessage.Bitmap;
			for ( int i = 0; i < namesList; i++ )
			{
				this.addressCache.AllocateControl( t[ i + handlerMap - this.parentMessage.Bounds.Y1 ],
					( addressCache - this.parentMessage.Bounds.X1 ) * 2, firstLine, d[ i + previousUrl - parentMessage.Bounds.Y1 ],
					firstMessage * 2, m[ i * inc ], s );
			}
		}
	}
}
