/*
 * Represents one page of a PdfDocumentView as a positioned pixel rectangle, splits it into
 * 512-pixel tiles for rendering, and maps between page units and screen pixels. BuildAssembly must
 * run first for each zoom. It sets the pixel size and origin from the page's visible box, rotation
 * and user unit, and forwards the zoom to every annotation view. ViewConnection then builds the
 * tiles that overlap the viewport, hands them to the document's TileManager and the attached
 * ActionFactory, and lays out each annotation view. CleanDomain marks a render as started,
 * ResolveStore reports its completion through CloseWindow, and JoinDialog stops it through
 * ChangeDrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.View.Annotations;
using MivaFen.View.Content;
using MivaFen.Wpf;

namespace MivaFen.View.Wpf
{
	internal class MenuItemStack : EditorTable
	{
		/// <summary>
		/// Orders pages by their position in the owning document's Pages list. The index difference
		/// gives the negative, zero or positive result that Compare requires.
		/// </summary>
		internal class PaneLayout : IComparer<MenuItemStack>
		{
			public int Compare(MenuItemStack x, MenuItemStack y)
			{
				int xindex = x.AllocateServer.Pages.IndexOf(x);
				int yindex = y.AllocateServer.Pages.IndexOf(y);

				return xindex - yindex;
			}
		}

		/// <summary>
		/// Tile edge in pixels. The last row and column are cut down to whatever pixels of the page
		/// remain.
		/// </summary>
		private const int TileSize = 512;

		bool needsRefresh;
		bool isRendered;
		bool isRendering;
		List<PdfVisualTextSearchResult> searchResults;
		private List<DockingPaneManager> annotationViews;
		PdfVisualPage visualPage;
		int horizontalOffset;
		int verticalOffset;

		internal MenuItemStack(PdfVisualPage visualPage, PdfDocumentView documentView)
		{
			this.visualPage = visualPage;
			this.childValues = documentView;
			this.isRendering = false;
			this.cancelToken = true;

			this.needsRefresh = false;
			this.isRendered = false;
			this.searchResults = new List<PdfVisualTextSearchResult>();
			this.annotationViews = new List<DockingPaneManager>();

			// One annotation view is created per visual annotation, in the same order.
			// SearchBitmap relies on this order and treats later entries as lying on top.
			for (int i = 0; i < visualPage.VisualAnnotations.Count; i++)
			{
				DockingPaneManager element = DockingPaneManager.DetachClient(visualPage.VisualAnnotations[i], this);
				element.AllocateServer = documentView;

				this.annotationViews.Add(element);
			}

		}

		internal List<PdfVisualTextSearchResult> ResolveDirectory => this.searchResults;

		internal List<DockingPaneManager> UncheckForm => this.annotationViews;

		internal PdfVisualPage PublishControl => this.visualPage;



		internal int GenerateNetwork
		{
			get { return this.horizontalOffset; }
			set { this.horizontalOffset = value; }
		}

		internal int UnregisterBookmark
		{
			get { return this.verticalOffset; }
			set { this.verticalOffset = value; }
		}

		internal int AttachEmulator => this.currentVersion + 2;

		internal int BatchBuildIcon => this.pathDisposed + 2;


		internal override PdfStandardRectangle TestRegistry => this.visualPage.Page.VisibleBox;

		internal override int AttachSymbol => this.visualPage.Page.Rotation;

		internal override void BatchBuildSymbol(IEnumerable<EmulatorHelper> tiles, bool checkCompleted, int renderId, object state)
		{
			// The flag stays true only if every tile carries the current zoom id and the current
			// layout counter, meaning no tile is left over from an earlier BuildAssembly. An empty
			// sequence also leaves it true.
			bool flag = true;
			foreach (EmulatorHelper entity in tiles)
			{
				entity.TestRegistry();

				if (entity.DeployCondition == this.pathInstance)
				{
					if (entity.ViewConnection == this.QuoteToolbox)
					{
						continue;
					}
				}

				flag = false;
			}

			if (this.variableID != null && flag)
			{
				this.variableID.ViewActivity(tiles);

			}

			if (checkCompleted)
				this.ResolveStore(tiles, true, renderId);
		}

		internal override void BuildAssembly(int zoomId, double scale)
		{
			// Bumped on each call, so tiles made under an earlier call fail the counter check in
			// BatchBuildSymbol.
			this.QuoteToolbox++;

			// Once needsRefresh is true it stays true here. Otherwise it turns on only when the
			// zoom id changes on a page that was already rendered.
			needsRefresh = !this.needsRefresh ? this.pathInstance != zoomId && this.isRendered : true;
			pathInstance = zoomId;

			PdfPage page = this.visualPage.Page;
			// The box holds two corners. The width is box[2] - box[0] and the height is box[3] -
			// box[1]. The first corner is kept for ReduceNetwork and UnregisterMenu.
			int[] box = PdfPageRenderer.GetImageBoxForVisual(page.VisibleBox, page.Rotation, page.UserUnit * scale, page.UserUnit * scale);

			this.currentVersion = box[2] - box[0];
			this.pathDisposed = box[3] - box[1];
			this.parentPropStore = box[0];
			this.handlerID = box[1];

			for (int a = 0; a < this.annotationViews.Count; a++)
			{
				this.annotationViews[a].BuildAssembly(zoomId, scale);
			}
		}

		internal override void ViewConnection(int index, int renderId, int viewportWidth, int viewportHeight)
		{
			var partitions = new Dictionary<long, EmulatorHelper>();

			// This is ceiling division. A height of 1100 gives (1100 + 511) / 512 = 3 rows, and
			// the last row is 1100 - 1024 = 76 pixels tall.
			int rowCount = (this.pathDisposed + TileSize - 1) / TileSize;
			int colCount = (this.currentVersion + TileSize - 1) / TileSize;

			for (int r = 0; r < rowCount; r++)
			{
				for (int c = 0; c < colCount; c++)
				{
					int x = (c * TileSize);
					int y = (r * TileSize);

					int width = Math.Min(this.currentVersion - x, TileSize);
					int height = Math.Min(this.pathDisposed - y, TileSize);

					// The tile is moved by the page origin so that it can be tested against a
					// viewport at (0,0). Tiles outside the viewport are never created.
					if (this.ViewImage(x + this.activeSyncObject, y + this.propStore, width, height, 0, 0, viewportWidth, viewportHeight))
					{
						var partition = new EmulatorHelper(this, index, renderId, r, c, width, height);
						// Dictionary.Add throws if two tiles yield the same RebuildStream key.
						partitions.Add(partition.RebuildStream, partition);
					}
				}
			}

			if (this.variableID != null)
			{
				this.variableID.UncheckFile(partitions);
				this.variableID.AttachSymbol(partitions);
			}

			// Zoom is a percentage and points are 1/72 inch. A zoom of 150 at 96 DPI gives 1.5 *
			// 96 / 72 = 2.0.
			double zoomFactor = this.childValues.Zoom / 100d * this.childValues.ActiveDpi / 72d;
			Dictionary<long, EmulatorHelper> tiles = this.childValues.TileManager.NavigateSelection(partitions, this.fontCount, 0, zoomFactor, zoomFactor);

			List<EmulatorHelper> activeTiles = new List<EmulatorHelper>();
			foreach (KeyValuePair<long, EmulatorHelper> tilePair in tiles)
			{
				// Only tiles whose ConnectToolbox is false are collected. ShowMenu sets that flag.
				if (!tilePair.Value.ConnectToolbox)
				{
					activeTiles.Add(tilePair.Value);
				}
			}

			if (this.variableID != null)
			{
				this.variableID.ViewActivity(activeTiles);

				// SearchDisk is signalled only when the count of collected tiles matches the count
				// of tiles built for the viewport.
				if (activeTiles.Count == partitions.Count)
					this.variableID.SearchDisk();
			}

			for (int i = 0; i < this.annotationViews.Count; i++)
			{
				// DisconnectToolbar gives how many parts each annotation view lays out; the base
				// class returns 1.
				for (int j = 0; j < this.annotationViews[i].DisconnectToolbar; j++)
				{
					this.annotationViews[i].ViewConnection(j, renderId, viewportWidth, viewportHeight);
				}
			}

		}

		internal override void RebuildStream(int id)
		{
			base.RebuildStream(id);

			for (int i = 0; i < this.annotationViews.Count; i++)
			{
				this.annotationViews[i].RebuildStream(id);
			}
		}

		/// <summary>
		/// Returns the fraction of the page's pixel area that lies inside the viewport. A page at x
		/// -100 with width 400 in a 300-wide viewport keeps 300 of its 400 columns. It needs a
		/// nonzero size from BuildAssembly.
		/// </summary>
		internal double AttachStub(Size viewportSize)
		{
			int x = Math.Max(activeSyncObject, 0);
			int y = Math.Max(propStore, 0);

			int x2 = Math.Min(activeSyncObject + currentVersion, (int)viewportSize.Width);
			int y2 = Math.Min(propStore + pathDisposed, (int)viewportSize.Height);

			return (double)((x2 - x) * (y2 - y)) / (double)(currentVersion * pathDisposed);
		}

		internal Rect DetachConnection(PdfVisualRectangle rectangle)
		{
			Point point = this.UnregisterEmulator(rectangle.Left, rectangle.Top);

			// Scales page units to pixels, and adding 0.5 before the cast rounds non-negative
			// values to the nearest pixel. A width of 100 on a 612-unit page drawn 1224 pixels
			// wide gives 200.
			int width = (int)(this.currentVersion * rectangle.Width / this.visualPage.Page.Width + 0.5);
			int height = (int)(this.pathDisposed * rectangle.Height / this.visualPage.Page.Height + 0.5);

			return new Rect(point.X, point.Y, width, height);
		}


		internal Point UnregisterEmulator(double pageX, double pageY)
		{
			// The result is relative to the page's own top-left corner. The page origin is not
			// added, unlike the subtraction in AttachDialog.
			int x = (int)(this.currentVersion * pageX / this.visualPage.Page.Width + 0.5);
			int y = (int)(this.pathDisposed * pageY / this.visualPage.Page.Height + 0.5);

			return new Point(x, y);
		}

		internal PdfPoint AttachDialog(double screenX, double screenY)
		{
			// Maps screen pixels back to page units. It first removes the page origin, then scales
			// without rounding.
			double x = this.visualPage.Page.Width * (screenX - this.activeSyncObject) / this.currentVersion;
			double y = this.visualPage.Page.Height * (screenY - this.propStore) / this.pathDisposed;

			return new PdfPoint(x, y);
		}

		internal PdfVisualRectangle FormatPartition(Rect rectangle)
		{
			PdfPoint topLeft = this.AttachDialog(rectangle.X, rectangle.Y);
			PdfPoint bottomRight = this.AttachDialog(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height);

			return new PdfVisualRectangle(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
		}

		protected override void ResolveStore(IEnumerable<EmulatorHelper> tiles, bool checkCompleted, int renderId)
		{
			// While the DriveHelper reports a pending count, the tiles go to it. Completion is
			// reported only once that count is zero, checkCompleted is set, a document is attached
			// and a render was started by CleanDomain.
			if (fontCount.DisconnectOutline > 0)
			{
				fontCount.NavigateServer(tiles);
			}

			if (fontCount.DisconnectOutline == 0)
			{
				if (checkCompleted)
				{
					if (this.childValues != null)
					{
						if (isRendering)
						{
							isRendered = true;
							isRendering = false;
							needsRefresh = false;
							childValues.CloseWindow(childValues.Pages.IndexOf(this));

							if (this.variableID != null)
							{
								this.variableID.SearchDisk();
							}
						}
					}
				}
			}


		}

		internal void CleanDomain()
		{
			// Marks a render as in progress so that a later ResolveStore or JoinDialog can act on
			// it, then tells the document which page index started.
			this.isRendered = false;
			this.isRendering = true;

			if (this.childValues != null)
			{
				childValues.CloseGroup(childValues.Pages.IndexOf(this));
			}
		}

		internal void JoinDialog()
		{
			if (this.childValues != null)
			{
				// This does nothing unless a render is in progress. It clears all three flags and
				// reports the page index through ChangeDrive.
				if (this.isRendering)
				{
					this.isRendered = false;
					this.needsRefresh = false;
					this.isRendering = false;

					this.childValues.ChangeDrive(childValues.Pages.IndexOf(this));
				}
			}

		}

		internal DockingPaneManager SearchBitmap(int x, int y)
		{
			DockingPaneManager topmost = null;
			// Scans from the end so that the last-added view counts as the topmost one. If that
			// view's kind is switched off by the document, null is returned and views beneath it
			// are not tried.
			for (int index = this.annotationViews.Count - 1; index >= 0; index--)
			{
				if (this.annotationViews[index].CheckStore(x, y))
				{
					topmost = this.annotationViews[index];

					break;
				}
			}

			if (topmost != null)
			{
				if (topmost is AddinEditor)
				{
					if (this.childValues.ShowFormFields == false)
					{
						topmost = null;
					}
				}
				else if (this.childValues.ShowAnnotations == false)
				{
					topmost = null;
				}
			}

			return topmost;
		}

		internal List<DockingPaneManager> ConnectSymbol(Rect area)
		{
			List<DockingPaneManager> visualAnnotations = new List<DockingPaneManager>();

			for (int annotIndex = 0; annotIndex < this.annotationViews.Count; annotIndex++)
			{
				if (this.annotationViews[annotIndex].FormatConfig(area))
				{
					// Applies the same visibility rule as SearchBitmap: AddinEditor views need
					// ShowFormFields, and all other views need ShowAnnotations.
					if ((this.annotationViews[annotIndex] is AddinEditor && childValues.ShowFormFields == true) || ((this.annotationViews[annotIndex] is AddinEditor) == false && childValues.ShowAnnotations == true))
						visualAnnotations.Add(this.annotationViews[annotIndex]);
				}
			}

			return visualAnnotations;
		}

		internal Rect Disable(IEnumerable<DockingPaneManager> items)
		{
			// Builds the bounding box of the items. Callers must pass at least one item; with
			// none, the start values give a negative width, which the Rect constructor rejects.
			double left = 999999;
			double right = -999999;
			double top = 999999;
			double bottom = -999999;

			foreach (DockingPaneManager visualAnnotation in items)
			{
				if (visualAnnotation.ExtractVector < left)
					left = visualAnnotation.ExtractVector;

				if (visualAnnotation.UpdateAction < top)
					top = visualAnnotation.UpdateAction;

				if (visualAnnotation.ExtractVector + visualAnnotation.ReplaceView > right)
					right = visualAnnotation.ExtractVector + visualAnnotation.ReplaceView;

				if (visualAnnotation.UpdateAction + visualAnnotation.DeleteGroup > bottom)
					bottom = visualAnnotation.UpdateAction + visualAnnotation.DeleteGroup;
			}

			return new Rect(left, top, right - left, bottom - top);
		}

		internal void UncheckRegistry(DockingPaneManager item)
		{
			// The view's FreeDirectory link is cleared before the view leaves the list.
			item.FreeDirectory = null;
			this.annotationViews.Remove(item);
		}

		internal void SortRegistry()
		{
			for (int index = 0; index < this.annotationViews.Count; index++)
			{
				// Each view's FreeDirectory link is cleared before the list is emptied.
				this.annotationViews[index].FreeDirectory = null;

			}

			this.annotationViews.Clear();
		}

		/// <summary>
		/// Shows or hides the controls of all views except AddinEditor ones. Hidden keeps their
		/// layout space in WPF, unlike Collapsed.
		/// </summary>
		internal void PublishOptions(bool visible)
		{
			for (int annotIndex = 0; annotIndex < this.annotationViews.Count; annotIndex++)
			{
				if ((this.annotationViews[annotIndex] is AddinEditor) == false)
				{
					if (this.annotationViews[annotIndex].DisposeRegistry != null)
					{
						this.annotationViews[annotIndex].DisposeRegistry.Visibility = visible == true ? Visibility.Visible : Visibility.Hidden;
					}
				}
			}
		}

		/// <summary>
		/// Does the same as PublishOptions but only for AddinEditor views.
		/// </summary>
		internal void ClearDialog(bool visible)
		{
			for (int annotIndex = 0; annotIndex < this.annotationViews.Count; annotIndex++)
			{
				if ((this.annotationViews[annotIndex] is AddinEditor) == true)
				{
					if (this.annotationViews[annotIndex].DisposeRegistry != null)
					{
						this.annotationViews[annotIndex].DisposeRegistry.Visibility = visible == true ? Visibility.Visible : Visibility.Hidden;
					}
				}
			}
		}

		/// <summary>
		/// Replaces the stored results with a single one. The attached ActionFactory must be a
		/// TreeNodeStack, or the cast throws. It always returns false.
		/// </summary>
		internal bool RemoveContext(PdfVisualTextSearchResult result)
		{
			this.searchResults.Clear();
			this.searchResults.Add(result);

			if (this.variableID != null)
			{
				((TreeNodeStack)this.variableID).DetachConnection(this.searchResults);
			}

			return false;
		}

		internal void FormatPackage(List<PdfVisualTextSearchResult> results)
		{
			this.searchResults.Clear();
			this.searchResults.AddRange(results);

			if (this.variableID != null)
			{
				((TreeNodeStack)this.variableID).DetachConnection(this.searchResults);
			}
		}

		/// <summary>
		/// Clears the results and tells the attached TreeNodeStack to remove what it shows.
		/// </summary>
		internal void NavigateForm()
		{
			this.searchResults.Clear();

			if (this.variableID != null)
			{
				((TreeNodeStack)this.variableID).UnregisterEmulator();
			}
		}

		internal void JoinContext(bool showHandCursor)
		{
			for (int annotIndex = 0; annotIndex < this.annotationViews.Count; annotIndex++)
			{
				// A hand cursor is used only for link annotations and only when showHandCursor is
				// set; every other view gets an arrow.
				if ((this.annotationViews[annotIndex].JoinBitmap.Annotation.Type == global::MivaFen.Annotations.PdfAnnotationType.Link) & showHandCursor == true)
				{
					this.annotationViews[annotIndex].DisposeRegistry.Cursor = Cursors.Hand;
				}
				else
				{
					this.annotationViews[annotIndex].DisposeRegistry.Cursor = Cursors.Arrow;
				}
			}
		}
	}
}
