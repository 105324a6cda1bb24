using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Represents the page render request.
    /// </summary>
    internal class PageRenderRequest
    {
        #region Constructors

        /// <summary>
        /// Initializes an instance of <see cref="PageRenderRequest"/> class.
        /// </summary>
        /// <param name="visualPage">Page.</param>
        /// <param name="x">Page media box, X translation.</param>
        /// <param name="y">Page media box, Y translation.</param>
        /// <param name="width">Page media box X width.</param>
        /// <param name="height">Page media box Y height.</param>
        internal PageRenderRequest(PdfVisualPage visualPage, int x, int y, int width, int height)
        {
            this.visualPage = visualPage;

            this.x = x;

            this.y = y;

            this.width = width;

            this.height = height;

            // Scroll offsets start at zero.
            this.scrollX = 0;

            this.scrollY = 0;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Converts a point from request to page.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        /// <returns>Converted page point.</returns>
        internal PdfPoint ToPagePoint(double x, double y)
        {
            // Maps view coordinates to page units by linear scaling. Example: x = 100, width =
            // 200, page width 612; view x 200 gives (100 / 200) * 612 = 306. A zero width or
            // height gives infinite or NaN coordinates.
            var result = new PdfPoint()
            {
                X = (x - this.x) / this.width * this.visualPage.Page.Width,
                Y = (y - this.y) / this.height * this.visualPage.Page.Height
            };

            return result;
        }

        /// <summary>
        /// Computes the visible part of the page render request.
        /// </summary>
        /// <param name="clipX">X coordinate of the clipping space.</param>
        /// <param name="clipY">Y coordinate of the clipping space.</param>
        /// <param name="clipWidth">Width of the clipping space.</param>
        /// <param name="clipHeight">Height of the clipping space.</param>
        internal void UpdateVisibleRatio(double clipX, double clipY, double clipWidth, double clipHeight)
        {
            double visibleWidth = 0;

            double visibleHeight = 0;

            // The request starts left of the clip, so the visible part runs from the clip edge to
            // the request's right edge, capped at the clip width. Example: x = -50, width = 200,
            // clipX = 0 gives 150.
            if (this.x < clipX)
            {
                visibleWidth = this.x + this.width - clipX;

                if (visibleWidth > clipWidth)
                {
                    visibleWidth = clipWidth;
                }
            }
            else
            {
                // The request starts at or right of the clip edge: its full width, less whatever
                // extends past the clip's right edge. Example: x = 300, width = 200, clipX = 0,
                // clipWidth = 400 gives 100.
                visibleWidth = this.width;

                if ((this.x - clipX) + visibleWidth > clipWidth)
                {
                    visibleWidth = clipWidth - (this.x - clipX);
                }
            }

            // The vertical extent follows the same rules as the horizontal one.
            if (this.y < clipY)
            {
                visibleHeight = this.y + this.height - clipY;

                if (visibleHeight > clipHeight)
                {
                    visibleHeight = clipHeight;
                }
            }
            else
            {
                visibleHeight = this.height;

                if ((this.y - clipY) + visibleHeight > clipHeight)
                {
                    visibleHeight = clipHeight - (this.y - clipY);
                }
            }

            // Example: 150 by 100 visible of a 200 by 200 request gives 15000 / 40000 = 0.375.
            this.visibleRatio = (visibleWidth * visibleHeight) / (this.width * this.height);
        }

        #endregion

        #region Privates

        /// <summary>
        /// Represents the page.
        /// </summary>
		internal PdfVisualPage visualPage;

        /// <summary>
        /// Represents the horizontal shift for the page media box.
        /// </summary>
		internal int x;

        /// <summary>
        /// Represents the vertical offset for the page media box.
        /// </summary>
		internal int y;

        /// <summary>
        /// Represents the width for the page media box.
        /// </summary>
		internal int width;

        /// <summary>
        /// Represents the height for the page media box.
        /// </summary>
		internal int height;

        /// <summary>
        /// Represents the horizontal page scroll state.
        /// </summary>
		internal int scrollX;

        /// <summary>
        /// Represents the vertical page scroll state.
        /// </summary>
		internal int scrollY;

        /// <summary>
        /// Represents the percent of the clipping space in comparison to media box space.
        /// </summary>
		internal double visibleRatio;

        /// <summary>
        /// Represents the request time in ticks.
        /// </summary>
		internal int requestTime;

        /// <summary>
        /// Represents the timestamp in ticks when page converted.
        /// </summary>
		internal object convertedTime;

		#endregion
	}
}
