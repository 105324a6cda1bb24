/*
 * Represents one page of a document view as a pixel-sized region. It turns zoom changes into pixel
 * dimensions, splits the page into 512-pixel tiles for the part that meets the viewport, and
 * passes cached or newly drawn tiles to the attached page visual. It converts between page units
 * and pixels and tracks a started, completed or cancelled rendering state that it reports to the
 * view. It also owns the page's annotation layouts, which it resizes, renders, hit-tests, shows
 * and hides along with the page. RemoveActivity must run before SaveLine, because tiling and
 * coordinate conversion read the sizes it sets.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.View.Content;
using MivaFen.View.Wpf;

namespace MivaFen.View.Wpf
{
	internal class EditorSite : PartitionType
	{
		private ProcessLayout selectionAdorner;

		/// <summary>
		/// Set when the zoom level changes after a render has completed. It is cleared once a
		/// render finishes or is cancelled.
		/// </summary>
		private bool isStale;

		private bool isRendered;

		/// <summary>
		/// True between ReduceReference and either completion in ViewBookmark or SelectPane.
		/// Completion and cancellation are reported only while this is set.
		/// </summary>
		private bool isRendering;

		private List<PdfVisualTextSearchResult> searchResults;

		private List<TreeNodeLayout> annotations;

		private PdfVisualPage visualPage;

		private int layoutValue1;

		private int layoutValue2;

		private int layoutValue3;

		private int layoutValue4;

		internal List<PdfVisualTextSearchResult> CloneBuilder
		{
			get
			{
				return searchResults;
			}
		}

		internal List<TreeNodeLayout> ProcessMemory
		{
			get
			{
				return annotations;
			}
		}

		internal PdfVisualPage RegisterOptions
		{
			get
			{
				return visualPage;
			}
		}

		internal int FindTreeNode
		{
			get
			{
				return layoutValue1;
			}
			set
			{
				layoutValue1 = value;
			}
		}

		internal int IncreaseDatabase
		{
			get
			{
				return layoutValue2;
			}
			set
			{
				layoutValue2 = value;
			}
		}

		internal int AttachTemplate => activeNode + 2;

		internal int IncreaseMenu => captionHandle + 2;

		internal int EditStream
		{
			get
			{
				return layoutValue3;
			}
			set
			{
				layoutValue3 = value;
			}
		}

		internal int FreePlugin
		{
			get
			{
				return layoutValue4;
			}
			set
			{
				layoutValue4 = value;
			}
		}

		internal override PdfStandardRectangle IncreasePlugin => visualPage.Page.VisibleBox;

		internal override int DeployControl => visualPage.Page.Rotation;

		internal EditorSite(PdfVisualPage visualPage, DockingPaneHelper view)
		{
			this.visualPage = visualPage;
			variableCount = view;
			isRendering = false;
			filterCollection = true;
			isStale = false;
			isRendered = false;
			searchResults = new List<PdfVisualTextSearchResult>();
			annotations = new List<TreeNodeLayout>();
			// Each visual annotation gets a layout bound to this page and to the view, kept in the
			// same order. DeployDomain searches this list from its end.
			for (int i = 0; i < visualPage.VisualAnnotations.Count; i++)
			{
				TreeNodeLayout annotation = TreeNodeLayout.ShowComponent(visualPage.VisualAnnotations[i], this);
				annotation.DisposeXmlFile = view;
				annotations.Add(annotation);
			}
		}

		/// <summary>
		/// Each tile is first given FreeAssistant. The batch reaches the page visual only when
		/// every tile carries the current zoom level and resize counter, so tiles requested before
		/// the last resize are dropped. When finished is set, completion handling continues in
		/// ViewBookmark.
		/// </summary>
		internal override void CloneDisk(IEnumerable<DockingPaneSettings> tiles, bool finished, int pending, object state)
		{
			bool allCurrent = true;
			foreach (DockingPaneSettings item in tiles)
			{
				item.FreeAssistant();
				if (item.ViewBookmark != messageInstance || item.DeployControl != NavigateAction)
				{
					allCurrent = false;
				}
			}
			if (optionsInitialized != null && allCurrent)
			{
				optionsInitialized.CloneDisk(tiles);
			}
			if (finished)
			{
				ViewBookmark(tiles, true, pending);
			}
		}

		internal override void RemoveActivity(int zoomLevel, double scale)
		{
			int navigateAction = NavigateAction;
			// Increments a counter on every resize, so tiles requested before this call no longer
			// match in CloneDisk.
			NavigateAction = navigateAction + 1;
			// The page becomes stale only if it was already fully rendered and the zoom actually
			// changed. An earlier stale flag is kept.
			isStale = isStale || (messageInstance != zoomLevel && isRendered);
			messageInstance = zoomLevel;
			PdfPage page = visualPage.Page;
			// The image box holds left, top, right and bottom in pixels. User units and the zoom
			// scale are combined into one factor per axis.
			int[] imageBox = PdfPageRenderer.GetImageBoxForVisual(page.VisibleBox, page.Rotation, page.UserUnit * scale, page.UserUnit * scale);
			activeNode = imageBox[2] - imageBox[0];
			captionHandle = imageBox[3] - imageBox[1];
			uriInstance = imageBox[0];
			dataAvailable = imageBox[1];
			for (int i = 0; i < annotations.Count; i++)
			{
				annotations[i].RemoveActivity(zoomLevel, scale);
			}
		}

		internal override void SaveLine(int pageSetId, int zoomLevel, int viewportWidth, int viewportHeight)
		{
			Dictionary<long, DockingPaneSettings> tiles = new Dictionary<long, DockingPaneSettings>();
			// Ceiling division. A page 1300 pixels wide gives (1300 + 511) / 512 = 3 columns, and
			// the last column is 1300 - 1024 = 276 pixels wide.
			int rowCount = (captionHandle + 512 - 1) / 512;
			int columnCount = (activeNode + 512 - 1) / 512;
			for (int i = 0; i < rowCount; i++)
			{
				for (int j = 0; j < columnCount; j++)
				{
					int tileX = j * 512;
					int tileY = i * 512;
					int tileWidth = Math.Min(activeNode - tileX, 512);
					int tileHeight = Math.Min(captionHandle - tileY, 512);
					// Tile positions are shifted by the page's offset so ShowMenu can test them
					// against the viewport. Tiles it rejects are never created.
					if (ShowMenu(tileX + optionsToken, tileY + captionCount, tileWidth, tileHeight, 0.0, 0.0, viewportWidth, viewportHeight))
					{
						DockingPaneSettings tile = new DockingPaneSettings(this, pageSetId, zoomLevel, i, j, tileWidth, tileHeight);
						tiles.Add(tile.CloneDisk, tile);
					}
				}
			}
			if (optionsInitialized != null)
			{
				optionsInitialized.RemoveActivity(tiles);
				optionsInitialized.ChangeBuilder(tiles);
			}
			// Converts percent zoom at screen DPI into pixels per point. For example, 150 percent
			// at 96 DPI gives 1.5 * 96 / 72 = 2.0.
			double scale = variableCount.ScaledZoom / 100.0 * variableCount.ActiveDpi / 72.0;
			// The tile manager returns its own tile set for this page. Entries whose SortXmlFile
			// is still set are not drawn yet and are left out of readyTiles.
			Dictionary<long, DockingPaneSettings> cachedTiles = ((OptionsLayout)variableCount.TileManager).UncheckPlugin(this, tiles, outputAvailable, 0.0, scale, scale);
			List<DockingPaneSettings> readyTiles = new List<DockingPaneSettings>();
			using (Dictionary<long, DockingPaneSettings>.Enumerator enumerator = cachedTiles.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<long, DockingPaneSettings> current = enumerator.Current;
					if (!current.Value.SortXmlFile)
					{
						readyTiles.Add(current.Value);
					}
				}
			}
			if (optionsInitialized != null)
			{
				optionsInitialized.CloneDisk(readyTiles);
				// The page visual gets EnableFunction here only when every requested tile is
				// already available. Otherwise this waits for ViewBookmark.
				if (readyTiles.Count == tiles.Count)
				{
					optionsInitialized.EnableFunction();
				}
			}
			for (int k = 0; k < annotations.Count; k++)
			{
				// Each annotation is called once for every index below its ChangeBuilder count,
				// with the same zoom and viewport.
				for (int l = 0; l < annotations[k].ChangeBuilder; l++)
				{
					annotations[k].SaveLine(l, zoomLevel, viewportWidth, viewportHeight);
				}
			}
		}

		internal override void EnableFunction(int value)
		{
			base.EnableFunction(value);
			for (int i = 0; i < annotations.Count; i++)
			{
				annotations[i].EnableFunction(value);
			}
		}

		/// <summary>
		/// Returns the share of the page's pixel area that lies inside the viewport after clipping.
		/// A 1000 by 800 page at x = -200 in a 600 by 900 viewport keeps 600 by 800 pixels, which
		/// gives 0.6.
		/// </summary>
		internal double EnableCondition(Size viewportSize)
		{
			int left = Math.Max(optionsToken, 0);
			int top = Math.Max(captionCount, 0);
			int right = Math.Min(optionsToken + activeNode, (int)viewportSize.Width);
			int bottom = Math.Min(captionCount + captionHandle, (int)viewportSize.Height);
			return (double)((right - left) * (bottom - top)) / (double)(activeNode * captionHandle);
		}

		/// <summary>
		/// The result is relative to the page's top-left pixel, not to the viewport, because
		/// FindCondition adds no offset. Sizes are rounded to the nearest pixel.
		/// </summary>
		internal Rect GenerateSymbol(PdfVisualRectangle rectangle)
		{
			Point point = FindCondition(rectangle.Left, rectangle.Top);
			int width = (int)((double)activeNode * rectangle.Width / visualPage.Page.Width + 0.5);
			int height = (int)((double)captionHandle * rectangle.Height / visualPage.Page.Height + 0.5);
			return new Rect(point.X, point.Y, width, height);
		}

		internal Point FindCondition(double x, double y)
		{
			// Scales page units to pixels and rounds half up. A page width of 612, a pixel width
			// of 1224 and x = 100 give 200.
			int pixelX = (int)((double)activeNode * x / visualPage.Page.Width + 0.5);
			int pixelY = (int)((double)captionHandle * y / visualPage.Page.Height + 0.5);
			return new Point(pixelX, pixelY);
		}

		internal PdfPoint ReplaceBookmark(double x, double y)
		{
			// Works like FindCondition in reverse, but takes viewport coordinates and removes the
			// page offset first. With offset 100, pixel width 1224 and page width 612, x = 712
			// maps to 306.
			double pageX = visualPage.Page.Width * (x - (double)optionsToken) / (double)activeNode;
			double pageY = visualPage.Page.Height * (y - (double)captionCount) / (double)captionHandle;
			return new PdfPoint(pageX, pageY);
		}

		internal PdfVisualRectangle CloseDirectory(Rect rect)
		{
			// Both corners are converted separately, so the size is the difference of the
			// converted corners.
			PdfPoint topLeft = ReplaceBookmark(rect.X, rect.Y);
			PdfPoint bottomRight = ReplaceBookmark(rect.X + rect.Width, rect.Y + rect.Height);
			return new PdfVisualRectangle(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
		}

		protected override void ViewBookmark(IEnumerable<DockingPaneSettings> tiles, bool finished, int pending)
		{
			// While TestPartition reports outstanding work, the tiles go out through SortBookmark
			// and the render does not count as complete.
			if (outputAvailable.TestPartition > 0)
			{
				outputAvailable.SortBookmark(tiles);
			}
			// Completion needs a render that was started. Clearing isRendering stops a second
			// report for the same render.
			if (outputAvailable.TestPartition == 0 && finished && variableCount != null && isRendering)
			{
				isRendered = true;
				isRendering = false;
				isStale = false;
				variableCount.OnPageRenderingCompleted(variableCount.GetPageIndex(this));
				if (optionsInitialized != null)
				{
					optionsInitialized.EnableFunction();
				}
			}
		}

		internal void ReduceReference()
		{
			// Marks a new render as started and reports this page's index to the view.
			// ViewBookmark or SelectPane ends it.
			isRendered = false;
			isRendering = true;
			if (variableCount != null)
			{
				variableCount.OnPageRenderingStarted(variableCount.GetPageIndex(this));
			}
		}

		internal void SelectPane()
		{
			// Cancellation is reported only for a render still in progress. On an idle page this
			// does nothing.
			if (variableCount != null && isRendering)
			{
				isRendered = false;
				isStale = false;
				isRendering = false;
				variableCount.OnPageRenderingCancelled(variableCount.GetPageIndex(this));
			}
		}

		internal TreeNodeLayout DeployDomain(int x, int y)
		{
			TreeNodeLayout hit = null;
			// Searches backwards, so the last annotation in the list wins overlapping hits.
			for (int i = annotations.Count - 1; i >= 0; i--)
			{
				if (annotations[i].NavigateDomain(x, y))
				{
					hit = annotations[i];
					break;
				}
			}
			// The visibility check applies only to the top hit. If that kind is hidden, the result
			// is null even when a visible annotation lies beneath it.
			if (hit != null)
			{
				if (hit is TextFileAttribute)
				{
					if (!variableCount.ShowFormFields)
					{
						hit = null;
					}
				}
				else if (!variableCount.ShowAnnotations)
				{
					hit = null;
				}
			}
			return hit;
		}

		internal List<TreeNodeLayout> RebuildLine(Rect area)
		{
			List<TreeNodeLayout> list = new List<TreeNodeLayout>();
			for (int i = 0; i < annotations.Count; i++)
			{
				// Unlike DeployDomain, this considers every annotation that meets the area,
				// filtered by the same form-field and annotation switches.
				if (annotations[i].ClonePane(area) && ((annotations[i] is TextFileAttribute && variableCount.ShowFormFields) || (!(annotations[i] is TextFileAttribute) && variableCount.ShowAnnotations)))
				{
					list.Add(annotations[i]);
				}
			}
			return list;
		}

		internal Rect OpenXmlFile(IEnumerable<TreeNodeLayout> items)
		{
			// The first item replaces these starting values. With an empty sequence they remain,
			// which gives a negative width that the WPF Rect constructor rejects, so callers need
			// at least one item.
			int left = 999999;
			int right = -999999;
			int top = 999999;
			int bottom = -999999;
			foreach (TreeNodeLayout item in items)
			{
				if (item.DetachWindow < left)
				{
					left = item.DetachWindow;
				}
				if (item.SearchAction < top)
				{
					top = item.SearchAction;
				}
				if (item.DetachWindow + item.EditTeltanex > right)
				{
					right = item.DetachWindow + item.EditTeltanex;
				}
				if (item.SearchAction + item.UncheckBuilder > bottom)
				{
					bottom = item.SearchAction + item.UncheckBuilder;
				}
			}
			return new Rect(left, top, right - left, bottom - top);
		}

		internal void ResolveDomain(TreeNodeLayout annotation)
		{
			annotation.HideDatabase = null;
			annotations.Remove(annotation);
		}

		internal void ShowPath()
		{
			for (int i = 0; i < annotations.Count; i++)
			{
				annotations[i].HideDatabase = null;
			}
			annotations.Clear();
		}

		internal void SortDevice(bool visible)
		{
			for (int i = 0; i < annotations.Count; i++)
			{
				if (!(annotations[i] is TextFileAttribute) && annotations[i].GenerateQueue != null)
				{
					// Hidden, rather than Collapsed, keeps each element's layout slot. Form fields
					// are left to ResolveLine.
					annotations[i].GenerateQueue.Visibility = ((!visible) ? Visibility.Hidden : Visibility.Visible);
				}
			}
		}

		internal void ResolveLine(bool visible)
		{
			for (int i = 0; i < annotations.Count; i++)
			{
				if (annotations[i] is TextFileAttribute && annotations[i].GenerateQueue != null)
				{
					annotations[i].GenerateQueue.Visibility = ((!visible) ? Visibility.Hidden : Visibility.Visible);
				}
			}
		}

		internal bool BuildActivity(PdfVisualTextSearchResult result)
		{
			// Replaces earlier results with this single one and pushes the list to the page
			// visual. Always returns false.
			searchResults.Clear();
			searchResults.Add(result);
			if (optionsInitialized != null)
			{
				((optionsInitialized as AddinInfo)).ReduceReference(searchResults);
			}
			return false;
		}

		internal void SaveResource(List<PdfVisualTextSearchResult> results)
		{
			searchResults.Clear();
			// The results are copied into the page's own list, so later changes to the caller's
			// list do not affect it.
			searchResults.AddRange(results);
			if (optionsInitialized != null)
			{
				((optionsInitialized as AddinInfo)).ReduceReference(searchResults);
			}
		}

		internal void OrderTextFile()
		{
			searchResults.Clear();
			if (optionsInitialized != null)
			{
				((optionsInitialized as AddinInfo)).SelectPane();
			}
		}

		internal void ClearTemplate(bool showHandCursor)
		{
			for (int i = 0; i < annotations.Count; i++)
			{
				if (annotations[i].GenerateQueue == null)
				{
					continue;
				}
				// Only link annotations get the hand cursor, and only when requested. Every other
				// element that has a visual is set to the arrow.
				if (annotations[i].HideCommand.Annotation.Type == PdfAnnotationType.Link && showHandCursor)
				{
					annotations[i].GenerateQueue.Cursor = Cursors.Hand;
				}
				else
				{
					annotations[i].GenerateQueue.Cursor = Cursors.Arrow;
				}
			}
		}

		internal void ChangeMenuItem(PathVisualAppearance appearance)
		{
			if (optionsInitialized != null)
			{
				// Without an adorner layer, no adorner is created and selectionAdorner keeps its
				// previous value.
				AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer((Visual)optionsInitialized);
				if (adornerLayer != null)
				{
					selectionAdorner = new ProcessLayout(optionsInitialized as AddinInfo, appearance);
					adornerLayer.Add(selectionAdorner);
				}
			}
		}

		internal void FormatTemplate()
		{
			if (selectionAdorner == null)
			{
				return;
			}
			if (optionsInitialized != null)
			{
				AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer((Visual)optionsInitialized);
				if (adornerLayer != null)
				{
					adornerLayer.Remove(selectionAdorner);
				}
			}
			// Cleared even when the page visual or its layer is gone.
			selectionAdorner = null;
		}

		/// <summary>
		/// Orders pages by the index the view reports for each.
		/// </summary>
		internal class Component : IComparer<EditorSite>
		{
			public int Compare(EditorSite x, EditorSite y)
			{
				int firstIndex = x.DisposeXmlFile.GetPageIndex(x);
				int secondIndex = y.DisposeXmlFile.GetPageIndex(y);
				return firstIndex - secondIndex;
			}
		}
	}
}
