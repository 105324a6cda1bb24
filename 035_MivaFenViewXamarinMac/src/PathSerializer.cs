using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Describes image tile layout rectangle.
	/// </summary>
	internal class PathSerializer
	{
		internal int x;
		internal int y;
		internal int width;
		internal int height;
		internal int updateVersion;
		internal int renderState;
		internal double basisScale;
		internal int timerCache;
		internal PdfVisualPage visualPage;
		internal object timerMap;

		/// <summary>
		/// Creates new instance of the TileRect class.
		/// </summary>
		internal PathSerializer(PdfVisualPage visualPage, int x, int y, int width, int height)
		{
			this.visualPage = visualPage;
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
			this.updateVersion = 0; // outdated by default
			this.renderState = 0;
		}

		/// <summary>
		/// Converts result image UI coordinate to page coordinate.
		/// </summary>
		internal PdfPoint ProcessMemory(double x, double y)
		{
			var pagePoint = new PdfPoint();
			// Maps linearly from tile pixels to page units. For example, with x=100, width=200 and
			// a page width of 612, a UI x of 200 maps to (200-100)/200*612 = 306.
			pagePoint.X = (x - this.x) / this.width * this.visualPage.Page.Width;
			pagePoint.Y = (y - this.y) / this.height * this.visualPage.Page.Height;
			return pagePoint;
		}

		/// <summary>
		/// Calculates ratio of the common rectangle between two tile rectangles areas the image rectangle. 
		/// </summary>
		internal void DisableMethod(double leftX, double topY, double rightX, double bottomY)
		{
			double w = 0, h = 0;

			// Clips the tile's horizontal extent against the visible span starting at leftX.
			// rightX is used as a span width here, not as a right edge.
			if (this.x < leftX)
			{
				w = (this.x + this.width) - leftX;
				if (w > rightX) w = rightX;
			}
			else
			{
				w = this.width;
				if ((this.x - leftX + w) > rightX) w = rightX - (this.x - leftX);
			}

			if (this.y < topY)
			{
				h = (this.y + this.height) - topY;
				if (h > bottomY) h = bottomY;
			}
			else
			{
				h = this.height;
				if ((this.y - topY + h) > bottomY) h = bottomY - (this.y - topY);
			}

			// Stores the visible fraction of the tile's area, 0 to 1. For example, 256×512 visible
			// of a 512×512 tile gives 0.5. A zero width or height divides by zero.
			this.basisScale = w * h / (this.width * this.height);
		}
	}
}
