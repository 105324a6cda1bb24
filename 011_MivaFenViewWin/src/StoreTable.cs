/*
 * StoreTable sorts NodeTree instances in ascending order of rootReason, so it can be passed to
 * List.Sort. NodeTree places a page in view coordinates by left, top, width and height. It maps
 * view points into page units and records in parentTimer what fraction of its rectangle falls
 * inside a viewport.
 */
using System.Collections.Generic;

namespace MivaFen.View.Win
{
	#region - class StoreTable -

	internal class StoreTable : IComparer<NodeTree>
	{
		public int Compare(NodeTree x, NodeTree y)
		{
			if (x.rootReason < y.rootReason)
				return -1;
			if (x.rootReason > y.rootReason)
				return 1;
			return 0;
		}
	}

	#endregion

	#region - class NodeTree -

	internal class NodeTree
	{
		internal NodeTree(PdfVisualPage visualPage, int left, int top, int width, int height)
		{
			reason = visualPage;
			this.outputAvailable = left;
			this.lastId = top;
			this.lastFilter = width;
			this.handlerSet = height;
			this.previousFilter = 0;
			parentCancel = 0;
		}


		/// <summary>
		/// Scales the offset from the layer's corner by page size over layer size. With left 100,
		/// width 200 and a page width of 612, x = 200 maps to 100 / 200 × 612 = 306. Y is scaled
		/// the same way from the top, with no flip.
		/// </summary>
		internal Graphics.PdfPoint UncheckFunction(double x, double y)
		{
			return new Graphics.PdfPoint
			{
				X = (x - this.outputAvailable) / lastFilter * reason.Page.Width,
				Y = (y - this.lastId) / handlerSet * reason.Page.Height
			};
		}


		/// <summary>
		/// If the layer starts left of the viewport, the visible width is its right edge minus
		/// viewLeft, capped at the viewport width; otherwise its full width is trimmed at the
		/// viewport's right edge. Height works the same way. With left 0, width 100, viewLeft 50
		/// and viewWidth 200, 50 of 100 columns show, so parentTimer is 0.5 when the whole height
		/// is visible.
		/// </summary>
		internal void UncheckPane(double viewLeft, double viewTop, double viewWidth, double viewHeight)
		{
			double visibleWidth = 0d;
			double visibleHeight = 0d;

			if (this.outputAvailable < viewLeft)
			{
				visibleWidth = this.outputAvailable + this.lastFilter - viewLeft;

				if (visibleWidth > viewWidth)
					visibleWidth = viewWidth;
			}
			else
			{
				visibleWidth = this.lastFilter;

				if (this.outputAvailable - viewLeft + visibleWidth > viewWidth)
					visibleWidth = viewWidth - (this.outputAvailable - viewLeft);
			}

			if (this.lastId < viewTop)
			{
				visibleHeight = this.lastId + this.handlerSet - viewTop;

				if (visibleHeight > viewHeight)
					visibleHeight = viewHeight;
			}
			else
			{
				visibleHeight = this.handlerSet;

				if (this.lastId - viewTop + visibleHeight > viewHeight)
					visibleHeight = viewHeight - (this.lastId - viewTop);
			}

			parentTimer = (visibleWidth * visibleHeight) / (this.lastFilter * this.handlerSet);
		}

		internal int outputAvailable;

		internal int lastId;

		internal int lastFilter;

		internal int handlerSet;

		internal int previousFilter;

		internal int parentCancel;

		/// <summary>
		/// Visible fraction of the layer computed by UncheckPane; 1 means fully inside the
		/// viewport.
		/// </summary>
		internal double parentTimer;

		/// <summary>
		/// Sort key used by StoreTable.
		/// </summary>
		internal int rootReason;

		internal PdfVisualPage reason;

		internal object categoryLength;
	}

	#endregion


}
