/*
 * Models one page of a document view as a raster image cut into 512-pixel tiles, together with the
 * page's annotation visuals and its current text search results. RebuildMemory must run first: it
 * sets the image size in lockInitialized (width) and firstSession (height). SortEmulator, the
 * point and rectangle conversions and ChangePlugin all divide by or iterate over those two values.
 * SortEmulator sends tile nodes to the view's tile manager. DisconnectProject, UncheckDisk,
 * EditControl and CloseMenuItem then drive a started/completed flag pair and report progress to
 * the document view by this page's index in Pages.
 */
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.View.Annotations;
using MivaFen.View.Content;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using MivaFen.View.Layouts;

namespace MivaFen.View.Wpf
{
	class DeploymentProvider : LineDictionary
	{
		private List<PdfVisualTextSearchResult> searchResults;
		private List<ActivityResolver> annotationVisuals;
		private PdfVisualPage visualPage;
		private bool invalidated;
		/// <summary>
		/// renderingStarted is set by EditControl. It is cleared either by UncheckDisk once
		/// rendering completes or by CloseMenuItem. renderingCompleted lets RebuildMemory set
		/// invalidated when the image center moves after a finished render.
		/// </summary>
		private bool renderingCompleted = false;
		private bool renderingStarted = false;
		private int layoutX;
		private int layoutY;

		/// <summary>
		/// Initializes a new instance of the <see cref="DeploymentProvider"/> class.
		/// </summary>
		/// <param name="page">The page.</param>
		/// <param name="document">The document view.</param>
		internal DeploymentProvider(PdfVisualPage page, PdfDocumentView document)
		{
			visualPage = page;
			queryCollection = document;
			renderingStarted = false;
			valuesHandle = true;
			invalidated = false;
			renderingCompleted = false;
			searchResults = new List<PdfVisualTextSearchResult>();
			annotationVisuals = new List<ActivityResolver>();

			// One ActivityResolver is created per page annotation, owned by this page and linked
			// to the view, in the page's own order. QuoteWindow treats the end of this list as the
			// top of the stack.
			for (int i = 0; i < page.VisualAnnotations.Count; i++)
			{
				ActivityResolver deploymentBack = ActivityResolver.DisableDatabase(page.VisualAnnotations[i], this);
				deploymentBack.ExitDomain = document;
				annotationVisuals.Add(deploymentBack);
			}
		}

		internal List<PdfVisualTextSearchResult> SaveXmlFile
		{
			get { return searchResults; }
		}

		internal List<ActivityResolver> ConnectSelection
		{
			get { return annotationVisuals; }
		}

		internal PdfVisualPage UncheckComponent
		{
			get { return visualPage; }
		}

		internal int FindWindow
		{
			get { return layoutX; }
			set { layoutX = value; }
		}

		internal int ListTemplate
		{
			get { return layoutY; }
			set { layoutY = value; }
		}


		/// <summary>
		/// Returns the image width from the last RebuildMemory plus 2.
		/// </summary>
		internal int BuildConnection
		{
			get { return lockInitialized + 2; }
		}

		internal int ConnectToolbox
		{
			get { return firstSession + 2; }
		}

		internal override PdfStandardRectangle SelectMethod
		{
			get { return visualPage.Page.VisibleBox; }
		}

		internal override int ClonePane
		{
			get { return visualPage.Page.Rotation; }
		}

		/// <summary>
		/// flag stays true only if every tile was made for the current image center (address) and
		/// the current rebuild counter. Only then are the tiles handed to nameSet. RemoveSolution
		/// is called on every tile in either case.
		/// </summary>
		internal override void DisconnectProject(IEnumerable<TreeNodeScope> rendererTiles, bool force, int startIndex)
		{
			bool flag = true;
			foreach (var tile in rendererTiles)
			{
				tile.RemoveSolution();
				if (tile.Increase != address || RegisterAssistant != tile.DisconnectProject)
				{
					flag = false;
				}
			}

			if (nameSet != null && flag)
			{
				nameSet.UncheckVector(rendererTiles);
			}

			if (force)
			{
				UncheckDisk(rendererTiles, true, startIndex);
			}
		}

		internal override void RebuildMemory(int imageCenterInPt, double scale)
		{
			// Incrementing the counter means that tiles made before this rebuild fail the counter
			// check in DisconnectProject.
			RegisterAssistant++;
			// invalidated is sticky: once set, it stays true until UncheckDisk or CloseMenuItem
			// clears it.
			this.invalidated = this.invalidated || (address != imageCenterInPt && renderingCompleted);
			address = imageCenterInPt;
			PdfPage page = visualPage.Page;
			int[] imageBox = PdfPageRenderer.GetImageBoxForVisual(page.VisibleBox, page.Rotation, page.UserUnit * scale, page.UserUnit * scale);
			// For example, an image box of [10, 20, 610, 820] gives a width of 600, a height of
			// 800 and an origin of (10, 20).
			lockInitialized = imageBox[2] - imageBox[0];
			firstSession = imageBox[3] - imageBox[1];
			fontEnabled = imageBox[0];
			previousLock = imageBox[1];

			for (int i = 0; i < annotationVisuals.Count; i++)
			{
				annotationVisuals[i].RebuildMemory(imageCenterInPt, scale);
			}
		}

		internal override void SortEmulator(int direction, int centerCode, int session, int n)
		{
			Dictionary<long, TreeNodeScope> nodeDictionary = new Dictionary<long, TreeNodeScope>();
			// numXTiles is computed from the height and counts rows (outer loop j, tileTop).
			// numYTiles is computed from the width and counts columns (inner loop i, tileLeft).
			// Example: width 1100 and height 600 give 3 columns and 2 rows, and the last column is
			// 1100 - 1024 = 76 pixels wide.
			int numXTiles = (firstSession + 512 - 1) / 512;
			int numYTiles = (lockInitialized + 512 - 1) / 512;
			for (int j = 0; j < numXTiles; j++)
			{
				for (int i = 0; i < numYTiles; i++)
				{
					int tileLeft = i * 512;
					int tileTop = j * 512;
					int tileWidth = System.Math.Min(lockInitialized - tileLeft, 512);
					int tileHeight = System.Math.Min(firstSession - tileTop, 512);
					// A node is made only for tiles that RegisterControl accepts, with the tile
					// shifted by the image offset (previousPath, currentCategory). Dictionary.Add
					// throws if two nodes share the same key.
					if (RegisterControl(tileLeft + previousPath, tileTop + currentCategory, tileWidth, tileHeight, 0, 0, session, n))
					{
						TreeNodeScope node = new TreeNodeScope(this, direction, centerCode, j, i, tileWidth, tileHeight);
						nodeDictionary.Add(node.RebuildMemory, node);
					}
				}
			}

			if (nameSet != null)
			{
				nameSet.ChangeNode(nodeDictionary);
				nameSet.AttachPartition(nodeDictionary);
			}

			// Converts zoom percent and DPI into pixels per point. For example, zoom 100 at 96 DPI
			// gives 1.0 × 96 / 72 ≈ 1.333.
			double tileZoom = queryCollection.Zoom / 100.0 * queryCollection.ActiveDpi / 72.0;
			var nodes = queryCollection.TileManager.FormatAssistant(nodeDictionary, userDataID, 0, tileZoom, tileZoom);
			List<TreeNodeScope> tiles = new List<TreeNodeScope>();
			foreach (var keyValuePair in nodes)
			{
				if (!keyValuePair.Value.DetachLine)
				{
					tiles.Add(keyValuePair.Value);
				}
			}
			if (nameSet != null)
			{
				nameSet.UncheckVector(tiles);
				// ResolvePath runs only when every requested tile came back without DetachLine
				// set.
				if (tiles.Count == nodeDictionary.Count)
				{
					nameSet.ResolvePath();
				}
			}
			// request annotation visuals rendering
			for (int i = 0; i < annotationVisuals.Count; i++)
			{
				// Each annotation visual is asked once for each index below its Increase value,
				// and the index is passed as the first argument.
				for (int j = 0; j < annotationVisuals[i].Increase; j++)
				{
					annotationVisuals[i].SortEmulator(j, centerCode, session, n);
				}
			}
		}

		internal override void CheckFunction(int imageCenterInPt)
		{
			// The base class runs first, then each annotation visual gets the same center.
			base.CheckFunction(imageCenterInPt);

			for (int i = 0; i < annotationVisuals.Count; i++)
			{
				annotationVisuals[i].CheckFunction(imageCenterInPt);
			}
		}

		// gets a monitored area for the page as percentage
		internal double ChangePlugin(Size size)
		{
			// Returns the fraction of the image area that lies inside (0, 0)–size. Example: a
			// 400×300 image at x = -100 in a 250×300 size gives 250·300 / 120000 = 0.625.
			int left = System.Math.Max(previousPath, 0);
			int top = System.Math.Max(currentCategory, 0);
			int right = System.Math.Min(previousPath + lockInitialized, (int)size.Width);
			int bottom = System.Math.Min(currentCategory + firstSession, (int)size.Height);
			return (double)((right - left) * (bottom - top)) / (lockInitialized * firstSession);
		}

		// gets a monitored area rectangle in image coordinates
		internal Rect IncreaseActivator(PdfVisualRectangle rectangle)
		{
			Point p = HideStore(rectangle.Left, rectangle.Top);
			// Page units are scaled to image pixels and rounded to the nearest pixel. The image
			// offset is not added.
			int w = (int)(lockInitialized * rectangle.Width / visualPage.Page.Width + 0.5);
			int h = (int)(firstSession * rectangle.Height / visualPage.Page.Height + 0.5);
			return new Rect(p.X, p.Y, w, h);
		}

		// converts a point on the page to point on the image
		internal Point HideStore(double px, double py)
		{
			// Example: page width 612 and image width 816 map px = 306 to x = 408.
			int x = (int)(lockInitialized * px / visualPage.Page.Width + 0.5);
			int y = (int)(firstSession * py / visualPage.Page.Height + 0.5);
			return new Point(x, y);
		}

		// converts the given point on the image to point on the page
		internal PdfPoint EditForm(double x, double y)
		{
			// Unlike HideStore, this subtracts the image offset before scaling back to page units,
			// and it keeps the fractional result.
			double px = visualPage.Page.Width * (x - previousPath) / lockInitialized;
			double py = visualPage.Page.Height * (y - currentCategory) / firstSession;
			return new PdfPoint(px, py);
		}

		// converts the given window in image coordinates to a window on the page
		internal PdfVisualRectangle ShowServer(Rect window)
		{
			PdfPoint p = EditForm(window.X, window.Y);
			PdfPoint q = EditForm(window.X + window.Width, window.Y + window.Height);
			// The rectangle's width and height are the differences between the converted top-left
			// and bottom-right corners.
			return new PdfVisualRectangle(p.X, p.Y, q.X - p.X, q.Y - p.Y);
		}

		protected override void UncheckDisk(IEnumerable<TreeNodeScope> rendererTiles, bool force, int startIndex)
		{
			// request annotations rendering in async mode
			if (userDataID.EnableMenuItem > 0)
			{
				userDataID.ResolveNode(rendererTiles);
			}

			// check if previous page is completely rendered
			if (userDataID.EnableMenuItem == 0 && force && queryCollection != null && renderingStarted == true )
			{
				this.renderingCompleted = true;
				renderingStarted = false;
				invalidated = false;
				queryCollection.TestControl(queryCollection.Pages.IndexOf(this));
				if (nameSet != null)
				{
					nameSet.ResolvePath();
				}
			}
		}

		internal void EditControl()
		{
			renderingCompleted = false;
			renderingStarted = true;
			if (queryCollection != null)
			{
				// The view receives this page's position in its Pages list; IndexOf returns -1 if
				// the page is absent.
				queryCollection.ProcessFile(queryCollection.Pages.IndexOf(this));
			}
		}

		internal void CloseMenuItem()
		{
			// This does nothing unless a render is in progress.
			if (queryCollection != null && renderingStarted)
			{
				renderingCompleted = false;
				invalidated = false;
				renderingStarted = false;
				queryCollection.RegisterDisk(queryCollection.Pages.IndexOf(this));
			}
		}

		internal ActivityResolver QuoteWindow(int x, int y)
		{
			// test the topmost annotation visuals first
			for (int i = annotationVisuals.Count-1; i>=0; i--)
			{
				if (annotationVisuals[i].BuildMethod(x, y))
				{
					return annotationVisuals[i];
				}
			}
			// Returns null when no annotation visual is hit.
			return null;
		}

		internal List<ActivityResolver> ChangeWindow(Rect rectangle)
		{
			// get all tools which hit test within the given rectangle
			List<ActivityResolver> tools = new List<ActivityResolver>();
			int i = 0;
			while (i < annotationVisuals.Count)
			{
				// Matches keep the order of annotationVisuals, bottom to top.
				if ( annotationVisuals[i].CopyForm(rectangle))
				{
					tools.Add(annotationVisuals[i]);
				}
				i++;
			}
			return tools;
		}

		internal Rect DetachQueue(IEnumerable<ActivityResolver> tools)
		{
			// The sentinels are replaced by the union of all tools' boxes, with
			// UpdateConfig/BuildDomain as left/top and SplitTreeNode/AttachContext as
			// width/height. Example: (10, 20, 30, 40) and (50, 5, 10, 10) give Rect(10, 5, 50,
			// 55). An empty sequence leaves a negative width, which WPF's Rect constructor
			// rejects.
			int left = 999999, right = -999999, top = 999999, bottom = -999999;
			foreach (ActivityResolver tool in tools)
			{
				if (tool.UpdateConfig < left)
				{
					left = tool.UpdateConfig;
				}
				if (tool.BuildDomain < top)
				{
					top = tool.BuildDomain;
				}
				if (tool.UpdateConfig + tool.SplitTreeNode > right)
				{
					right = tool.UpdateConfig + tool.SplitTreeNode;
				}
				if (tool.BuildDomain + tool.AttachContext > bottom)
				{
					bottom = tool.BuildDomain + tool.AttachContext;
				}
			}
			return new Rect(left, top, right-left, bottom-top);
		}

		internal void IncreaseStream(ActivityResolver annotationVisual)
		{
			// The visual's HideOutline link is cleared before the visual is dropped from this
			// page.
			annotationVisual.HideOutline = null;
			annotationVisuals.Remove(annotationVisual);
		}

		internal void SelectEditor()
		{
			for (int i = 0; i < annotationVisuals.Count; i++)
			{
				annotationVisuals[i].HideOutline = null;
			}
			annotationVisuals.Clear();
		}

		internal bool FindLine(PdfVisualTextSearchResult value)
		{
			// Replaces any earlier results with this single one. It returns false on every path.
			searchResults.Clear();
			searchResults.Add(value);
			if (nameSet != null)
			{
				((MenuItemCollection)nameSet).BuildConnection(searchResults);
			}
			return false;
		}

		internal void AttachTemplate(List<PdfVisualTextSearchResult> results)
		{
			searchResults.Clear();
			// The elements are copied into this page's own list, so later changes to the caller's
			// list do not affect it.
			searchResults.AddRange(results);
			if (nameSet != null)
			{
				((MenuItemCollection)nameSet).BuildConnection(searchResults);
			}
		}

		internal void IncreaseDeployment()
		{
			searchResults.Clear();
			if (nameSet != null)
			{
				((MenuItemCollection)nameSet).ConnectToolbox();
			}
		}

		internal void OpenLine(bool apply)
		{
			for (int i = 0; i < annotationVisuals.Count; i++)
			{
				// The hand cursor is used only for link annotations, and only when apply is true;
				// every other visual gets the arrow.
				if (annotationVisuals[i].HideDrive.Annotation.Type == PdfAnnotationType.Link && apply)
				{
					annotationVisuals[i].SortBitmap.Cursor = Cursors.Hand;
				}
				else
				{
					annotationVisuals[i].SortBitmap.Cursor = Cursors.Arrow;
				}
			}
		}

		/// <summary>
		/// Orders pages by their index in their view's Pages list, using subtraction of the two
		/// indices.
		/// </summary>
		internal class Drive : IComparer<DeploymentProvider>
		{
			public int Compare(DeploymentProvider x, DeploymentProvider y)
			{
				int index1 = x.ExitDomain.Pages.IndexOf(x);
				int index2 = y.ExitDomain.Pages.IndexOf(y);

				return index1 - index2;
			}
		}
	}
}
