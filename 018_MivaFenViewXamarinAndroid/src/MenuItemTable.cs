/*
 * Records where a page sits in view pixels (left, top, width, height), converts view points to
 * page coordinates, and stores what fraction of the page lies inside a viewport.
 */
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android
{
	internal class MenuItemTable
	{
		internal int versionCache;
		internal int rootContainer;
		internal int containerCache;
		internal int cancelEnabled;

		internal int outputList;
		internal int activeCancel;
		internal double optionsMap;
		internal int reasonHeader;
		internal PdfVisualPage pathEnabled;
		internal object lastName;

		internal MenuItemTable(PdfVisualPage page, int left, int top, int width, int height)
		{
			this.pathEnabled = page;
			this.versionCache = left;
			this.rootContainer = top;
			this.containerCache = width;
			this.cancelEnabled = height;
			this.outputList = 0;
			activeCancel = 0;
		}

		/// <summary>
		/// X = (x - left) / width * page width. With left 100, width 200 and page width 612, x =
		/// 200 gives 306. Y is measured downward from top.
		/// </summary>
		internal PdfPoint SplitTextFile(double x, double y)
		{
			var result = new PdfPoint()
			{
				X = (x - versionCache) / containerCache * pathEnabled.Page.Width,
				Y = (y - rootContainer) / cancelEnabled * pathEnabled.Page.Height
			};

			return result;
		}

		/// <summary>
		/// Each axis is clipped against the viewport, and optionsMap is set to visible area divided
		/// by full area. A page at left 0, width 100, in a viewport at left 50, width 200, keeps
		/// width 50. If the height is fully visible, the result is 0.5.
		/// </summary>
		internal void AttachDatabase(double viewLeft, double viewTop, double viewWidth, double viewHeight)
		{
			double width = 0;
			double height = 0;

			if (versionCache < viewLeft)
			{
				width = versionCache + containerCache - viewLeft;
				if (width > viewWidth)
				{
					width = viewWidth;
				}
			}
			else
			{
				width = containerCache;
				if (versionCache - viewLeft + width > viewWidth)
				{
					width = viewWidth - (versionCache - viewLeft);
				}
			}

			if (rootContainer < viewTop)
			{
				height = rootContainer + cancelEnabled - viewTop;
				if (height > viewHeight)
				{
					height = viewHeight;
				}
			}
			else
			{
				height = cancelEnabled;
				if (rootContainer - viewTop + height > viewHeight)
				{
					height = viewHeight - (rootContainer - viewTop);
				}
			}

			optionsMap = (width * height) / (containerCache * cancelEnabled);
		}
	}
}
