/*
 * A view that shows one rendered tile by setting the tile image as its layer contents.
 */
using CoreGraphics;
using CoreAnimation;
using UIKit;
using Foundation;

namespace MivaFen.View
{
	internal class PdfTileView : UIView, ICALayerDelegate
	{
		internal TileData Tile;
		
		internal PdfTileView(CGRect frame, CGImage image) : base(frame)
		{		
			this.Layer.Contents = image;
		}
	}
}
