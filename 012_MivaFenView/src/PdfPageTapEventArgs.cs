/*
 * Carries the data of a tap on a page: the page number, the tap position in viewer coordinates,
 * and the same position as page visual and standard points, all set once at construction.
 */
using System;
using MivaFen.Graphics;
using CoreGraphics;

namespace MivaFen.View
{	
	public class PdfPageTapEventArgs : EventArgs
	{
		internal PdfPageTapEventArgs(int pageNumber, float x, float y, PdfPoint pageVisualPoint, PdfPoint pageStandardPoint)
		{
			this.PageNumber = pageNumber;
			this.ViewerPoint = new CGPoint(x, y);
			this.PageVisualPoint = pageVisualPoint;
            this.PageStandardPoint = pageStandardPoint;
		}

		public int PageNumber
		{
			get;
			private set;
		}

		public CGPoint ViewerPoint
		{
			get;
			private set;
		}

		public PdfPoint PageVisualPoint
		{
			get;
			private set;
		}

        public PdfPoint PageStandardPoint
        {
            get;
            private set;
        }
	}
}
