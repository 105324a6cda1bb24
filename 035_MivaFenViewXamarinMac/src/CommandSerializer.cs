/*
 * Places one page in view coordinates as a rectangle, with fontHeader, reasonPosition,
 * messageToken and outputHeader as x, y, width and height. ConnectRegistry maps a view point onto
 * the page. BatchBuildTemplate stores in variableList how much of the rectangle a viewport shows.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class CommandSerializer
	{
		internal int fontHeader;
		internal int reasonPosition;
		internal int messageToken;
		internal int outputHeader;
		internal int dataList;
		internal int nodeCollection;
		internal double variableList;
		internal int valuesList;

		internal PdfVisualPage childSession;
		internal object categoryEnabled;

		internal CommandSerializer(PdfVisualPage visualPage, int x, int y, int width, int height)
		{
			this.childSession = visualPage;
			this.fontHeader = x;
			this.reasonPosition = y;
			this.messageToken = width;
			this.outputHeader = height;

			this.dataList = 0;
			this.nodeCollection = 0;
		}
		/// <summary>
		/// Scales the point's offset into the rectangle by the page size. For example, x 150 with
		/// left 100 and width 200 on a 612-wide page gives X 153.
		/// </summary>
		internal PdfPoint ConnectRegistry(double x, double y)
		{
			return new PdfPoint() { X = ((x - fontHeader) / messageToken) * childSession.Page.Width, Y = ((y - reasonPosition) / outputHeader) * childSession.Page.Height };
		}

		/// <summary>
		/// Clips the rectangle to the viewport on each axis. For example, left 100 and width 200 in
		/// a viewport from 0 of width 250 keeps 150, a 0.75 share when the height is fully shown.
		/// </summary>
		internal void BatchBuildTemplate(double viewX, double viewY, double viewWidth, double viewHeight)
		{
			double tileWidth = 0d;
			double tileHeight = 0d;

			if (this.fontHeader < viewX)
			{
				tileWidth = (this.fontHeader + this.messageToken) - viewX;
				if (tileWidth > viewWidth) tileWidth = viewWidth;
			}
			else
			{
				tileWidth = this.messageToken;
				if ((this.fontHeader - viewX) + tileWidth > viewWidth) tileWidth = viewWidth - (this.fontHeader - viewX);
			}

			if (this.reasonPosition < viewY)
			{
				tileHeight = (this.reasonPosition + this.outputHeader) - viewY;
				if (tileHeight > viewHeight) tileHeight = viewHeight;
			}
			else
			{
				tileHeight = this.outputHeader;
				if ((this.reasonPosition - viewY) + tileHeight > viewHeight) tileHeight = viewHeight - (this.reasonPosition - viewY);
			}

			variableList = (tileWidth * tileHeight) / (this.messageToken * this.outputHeader);
		}
	}
}
