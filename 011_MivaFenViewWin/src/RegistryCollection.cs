/*
 * Represents one viewer page as rendered tiles, annotation objects and search highlights.
 * UncheckPane sets the page's pixel size and origin from the dpi and scale. ResolveVector cuts
 * that size into tiles of up to 512 pixels, keeps the tiles already held, releases unwanted ones
 * and asks NavigateConnection to render the rest into variableHeader[index]. AllocateStore and
 * CloseForm paint the tiles, a black frame, the highlights and then the ConfigInfo objects in list
 * order, and DisconnectAspect paints tiles as they arrive. After a dpi change the previous tiles
 * wait in activeAddin and are drawn scaled until released.
 */
using MivaFen.View.Content;
using MivaFen.Graphics;
using MivaFen.Rendering;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
	using Graphics = System.Drawing.Graphics;

	internal class RegistryCollection : FileQueue
	{
		/// <summary>
		/// Tiles are at most this many pixels square; tiles at the right and bottom edges are cut
		/// to what remains of the page.
		/// </summary>
		private const int SubTileSize = 512;

		private bool activeAddinChanged;
		private bool needUpdateRendering;
		/// <summary>
		/// Tiles of the previous resolution, kept after a dpi change and drawn scaled until
		/// DeleteDisk releases them.
		/// </summary>
		protected Dictionary<long, ImageContext> activeAddin;
		private bool disposed;
		private List<PdfVisualTextSearchResult> pageTextSearchResults;
		private List<ConfigInfo> currentLayer;
		private PdfVisualPage page;
		private int row;
		private int col;

		/// <summary>
		/// Orders pages by their index in the DisposeXmlFile list reached through ClosePartition; a
		/// page not in that list gets -1 and sorts first.
		/// </summary>
		internal class SolutionTree : IComparer<RegistryCollection>
		{
			public int Compare(RegistryCollection x, RegistryCollection y)
			{
				int xIndex = x.ClosePartition.DisposeXmlFile.IndexOf(x);
				int yIndex = y.ClosePartition.DisposeXmlFile.IndexOf(y);
				return xIndex - yIndex;
			}
		}

		internal RegistryCollection(PdfVisualPage page, PdfDocumentView viewer) : base()
		{
			this.page = page;
			this.parentWrapper = viewer;
			disposed = false;
			this.urlDisposed = true;
			activeAddinChanged = false;
			this.needUpdateRendering = false;
			activeAddin = new Dictionary<long, ImageContext>();
			pageTextSearchResults = new List<PdfVisualTextSearchResult>();

			this.currentLayer = new List<ConfigInfo>();

			// One ConfigInfo per visual annotation, in page order; that order is the drawing
			// order, which is why AddMenuItem searches it in reverse.
			for (int i = 0; i < page.VisualAnnotations.Count; i++)
			{
				ConfigInfo c = MivaFen.View.Win.ConfigInfo.ChangeProject(page.VisualAnnotations[i], this);
				c.ClosePartition = viewer;
				this.currentLayer.Add(c);
			}
		}

		internal List<ConfigInfo> SplitTreeNode
		{
			get { return this.currentLayer; }
		}

		internal PdfVisualPage TestSolution
		{
			get{return page;}
		}

		internal int DeleteContext
		{
			get{ return row;}
			set{ row = value;}
		}

		internal int EditDockingPane
		{
			get{ return col;}
			set{ col = value;}
		}

		/// <summary>
		/// Page width plus the one-pixel frame SaveToolbar draws on each side, e.g. 600 gives 602.
		/// </summary>
		internal int SearchAddin
		{
			get{return this.parentMessage + 2;}
		}

		internal int ListDockingPane
		{
			get{return this.firstKeywords + 2;}
		}


		internal override PdfStandardRectangle CloseAssistant
		{
			get
			{
				return this.page.Page.VisibleBox;
			}
		}

		internal override int LoadPackage
		{
			get
			{
				return page.Page.Rotation;
			}
		}

		internal override void AllocateStore(Graphics graphics)
		{
			if (this.activeAddinChanged)
			{
				// While old tiles stand in, the page area is cleared to white first, so any part
				// no tile covers shows white.
				graphics.FillRectangle(Brushes.White, dataList, nodeAvailable, parentMessage, firstKeywords);
			}

			this.SaveToolbar(graphics);
			int mmb = FreePackage();

			if (this.activeAddinChanged)
			{
				BoundingBox bbox = new BoundingBox(999999, 999999, -999999, -999999);
				float lowResScale = 0;

				foreach (KeyValuePair<long, ImageContext> kvpc in this.activeAddin)
				{
					if (kvpc.Value.DeployPath != null)
					{
						ImageContext ic = kvpc.Value;
						// Ratio of the current valuesAvailable to the tile's SplitMenu, e.g.
						// 144/72 = 2, doubling offset and size; adding 0.5 before the cast rounds
						// to nearest.
						lowResScale = (float)this.valuesAvailable / (float)ic.SplitMenu;
						int ax = (int)(this.BuildAspect + lowResScale * ic.CheckSelection + 0.5);
						int ay = (int)(this.UpdateMenu + lowResScale * ic.ShowMenuItem + 0.5);
						int aw = (int)(lowResScale * ic.IncreaseDeployment + 0.5);
						int ah = (int)(lowResScale * ic.CloseAssistant + 0.5);
						graphics.DrawImage(kvpc.Value.DeployPath.JoinSelection, ax, ay, aw, ah);
						// bbox gathers the area covered by the scaled old tiles.
						bbox.Expand(ax, ay, ax + aw, ay + ah);
					}
				}

				// New tiles without the LoadPackage flag are drawn over the old ones at their own
				// size.
				foreach (KeyValuePair<long, ImageContext> kvp in this.variableHeader[mmb])
				{
					ImageContext i = kvp.Value;

					if (kvp.Value.DeployPath != null)
					{
						if (!kvp.Value.LoadPackage)
						{
							graphics.DrawImageUnscaled(kvp.Value.DeployPath.JoinSelection, this.BuildAspect + i.CheckSelection, this.UpdateMenu + i.ShowMenuItem);
						}
					}
				}

				// lowResScale holds the ratio of the last old tile drawn, or 0 when none was;
				// below 1, LoadPackage tiles are also drawn, but only where they miss bbox.
				if (lowResScale < 1)
				{
					foreach (KeyValuePair<long, ImageContext> kvp in this.variableHeader[mmb])
					{
						ImageContext i = kvp.Value;

						if (kvp.Value.DeployPath != null)
						{
							if (kvp.Value.LoadPackage)
							{
								if (!bbox.IntersectsWith(this.BuildAspect + i.CheckSelection, this.UpdateMenu + i.ShowMenuItem, this.BuildAspect + i.CheckSelection + i.IncreaseDeployment, this.UpdateMenu + i.ShowMenuItem + i.CloseAssistant))
								{
									graphics.DrawImageUnscaled(kvp.Value.DeployPath.JoinSelection, this.BuildAspect + i.CheckSelection, this.UpdateMenu + i.ShowMenuItem);
								}
							}
						}
					}
				}
			}
			else
			{
				foreach (KeyValuePair<long, ImageContext> kvp in this.variableHeader[mmb])
				{
					ImageContext i = kvp.Value;

					if (kvp.Value.DeployPath != null)
					{
						graphics.DrawImageUnscaled(kvp.Value.DeployPath.JoinSelection, this.BuildAspect + i.CheckSelection, this.UpdateMenu + i.ShowMenuItem);
					}
					else
					{
						// A tile still waiting for its bitmap shows as white.
						graphics.FillRectangle(Brushes.White, this.BuildAspect + i.CheckSelection, this.UpdateMenu + i.ShowMenuItem, i.IncreaseDeployment, i.CloseAssistant);
					}
				}
			}

			// Highlights and then annotation objects are drawn last so they stay above the tiles.
			this.DetachRegistry(graphics, new Rectangle(0, 0, this.parentWrapper.OrderLine.Width, this.parentWrapper.OrderLine.Height));

			for (int i = 0; i < this.currentLayer.Count; i++)
			{
				this.currentLayer[i].AllocateStore(graphics);
			}
		}

		/// <summary>
		/// Paints finished tiles onto the control. Each tile in the given version's set whose
		/// ViewStore matches UncheckOptions is drawn clipped to its rectangle, with the active
		/// tool's preview, highlights and annotation objects redrawn over it. Nothing is drawn when
		/// the viewer is missing or disposed, or when ReplaceReference rejects the control size.
		/// </summary>
		internal override void DisconnectAspect(IEnumerable<ImageContext> images, bool clearEntry, int version)
		{
			if (this.parentWrapper == null)
				return;

			if (this.parentWrapper.IsDisposed)
				return;

			Size s = this.parentWrapper.OrderLine;

			if (!this.ReplaceReference(s.Width, s.Height))
				return;

			using (Graphics graphics = this.parentWrapper.CreateGraphics())
			{
				Rectangle updateBounds = new Rectangle();
				foreach (ImageContext image in images)
				{
					if (variableHeader[version].ContainsKey(image.SaveForm))
					{
						if (image.ViewStore == this.UncheckOptions)
						{

							updateBounds = new Rectangle(this.BuildAspect + image.CheckSelection, this.UpdateMenu + image.ShowMenuItem, image.IncreaseDeployment, image.CloseAssistant);
							// Saving and restoring the state stops one tile's clip from narrowing
							// the next.
							System.Drawing.Drawing2D.GraphicsState gs = graphics.Save();
							graphics.SetClip(updateBounds);
							graphics.DrawImageUnscaled(image.DeployPath.JoinSelection, updateBounds.Left, updateBounds.Top);

							if (this.parentWrapper.ToggleToolbar.GenerateActivator == this)
							{
								this.parentWrapper.ToggleToolbar.CloneReference(graphics);
							}

							this.DetachRegistry(graphics, updateBounds);


							for (int i = 0; i < this.currentLayer.Count; i++)
							{
								this.currentLayer[i].CloseForm(graphics, updateBounds, false);
							}


							graphics.Restore(gs);
						}
					}
				}
			}

			// The tiles are passed on to DeleteNetwork only after drawing.
			if (clearEntry)
			{
				this.DeleteNetwork(images, true, version);
			}
		}

#pragma warning disable 1591
		/// <summary>
		/// Every tile meeting e is drawn whole, so the overlay repaint is widened to the union of
		/// those tiles and e. A 10x10 e inside a 512x512 tile widens it to that tile. Only the
		/// ConfigInfo equal to ignore receives redrawRubber; all others get false.
		/// </summary>
		internal void CloseForm(Graphics graphics, Rectangle e, bool redrawRubber, ConfigInfo ignore)
#pragma warning restore 1591
		{
			Rectangle accumulatedUpdateBounds = Rectangle.Empty;
			int mmb = FreePackage();

			foreach (KeyValuePair<long, ImageContext> kvp in this.variableHeader[mmb])
			{
				Rectangle bounds = new Rectangle(this.BuildAspect + kvp.Value.CheckSelection, this.UpdateMenu + kvp.Value.ShowMenuItem, kvp.Value.IncreaseDeployment, kvp.Value.CloseAssistant);

				if (e.IntersectsWith(bounds))
				{
					if (kvp.Value.DeployPath != null)
					{
						graphics.DrawImageUnscaled(kvp.Value.DeployPath.JoinSelection, this.BuildAspect + kvp.Value.CheckSelection, this.UpdateMenu + kvp.Value.ShowMenuItem);
						if (accumulatedUpdateBounds.IsEmpty) accumulatedUpdateBounds = bounds;
						else accumulatedUpdateBounds = Rectangle.Union(bounds, accumulatedUpdateBounds);
					}
				}
			}

			accumulatedUpdateBounds = Rectangle.Union(accumulatedUpdateBounds, e);

			this.SaveToolbar(graphics);
			this.DetachRegistry(graphics, accumulatedUpdateBounds);

			for (int i = 0; i < this.currentLayer.Count; i++)
			{
				this.currentLayer[i].CloseForm(graphics, accumulatedUpdateBounds, redrawRubber && this.currentLayer[i] == ignore);
			}
		}

		internal void SaveToolbar(Graphics graphics)
		{
			// DrawRectangle covers width+1 pixels, so starting one pixel out frames the image just
			// outside its edges, matching SearchAddin and ListDockingPane.
			graphics.DrawRectangle(Pens.Black, this.dataList - 1, this.nodeAvailable - 1, this.parentMessage + 1, this.firstKeywords + 1);
		}

		internal void FormatDrive(Graphics graphics)
		{
			return;
		}

		private void DetachRegistry(Graphics graphics, Rectangle clipBounds)
		{
			this.CheckPage(graphics, clipBounds);
		}

		/// <summary>
		/// Recomputes the page's pixel size and origin, bumps urlHandle, and passes the new dpi and
		/// scale to every annotation object.
		/// </summary>
		internal override void UncheckPane(int dpi, double scale)
		{
			this.urlHandle++;

			// Turns on only when the dpi really changes and needUpdateRendering is set; otherwise
			// it keeps its value until DeleteNetwork or SplitBuilder clears it.
			this.activeAddinChanged = dpi != this.valuesAvailable && this.needUpdateRendering ? true : activeAddinChanged;

			this.valuesAvailable = dpi;

			PdfPage page = this.page.Page;

			// The box is read as left, top, right, bottom in pixels.
			int[] bounds = PdfPageRenderer.GetImageBoxForVisual(page.VisibleBox, page.Rotation, (page.UserUnit * scale), (page.UserUnit * scale));

			this.parentMessage = bounds[2] - bounds[0];
			this.firstKeywords = bounds[3] - bounds[1];

			this.activeManager = bounds[0];
			this.previousNode = bounds[1];

			for(int i = 0; i < this.currentLayer.Count; i++)
			{
				this.currentLayer[i].UncheckPane(dpi, scale);
			}
		}

		/// <summary>
		/// Brings the tile set at index in line with the current page size, so only tiles not
		/// already held are rendered. Each annotation object then does the same for each of its
		/// CheckDockingPane slots.
		/// </summary>
		internal override void ResolveVector(int index, int version, int value, int captionSet)
		{
			Dictionary<long, ImageContext> images = new Dictionary<long, ImageContext>();

			// calculate visible range of tiles
			int rows = (this.firstKeywords + SubTileSize - 1) / SubTileSize;
			// Both counts round up: a height of 1300 gives (1300 + 511) / 512 = 3 rows, the last
			// 1300 - 1024 = 276 pixels high.
			int cols = (this.parentMessage + SubTileSize - 1) / SubTileSize;

			// create new images
			int x, y, w, h;
			for (int row = 0; row < rows; row++)
			{
				for (int col = 0; col < cols; col++)
				{
					x = col * SubTileSize;
					y = row * SubTileSize;
					w = Math.Min(this.parentMessage - x, SubTileSize);
					h = Math.Min(this.firstKeywords - y, SubTileSize);
					// Only tiles that the ReplaceReference test accepts for this position and size
					// are created.
					if (ReplaceReference(x + this.dataList, y + this.nodeAvailable, w, h, 0, 0, value, captionSet))
					{
						ImageContext image = new ImageContext(this, index, version, row, col, w, h);
						images.Add(image.SaveForm, image);
					}
				}
			}


			// On the first pass after a dpi change, current tiles move to activeAddin instead of
			// being released so AllocateStore can draw them scaled; later passes find activeAddin
			// filled and skip this.
			if (this.activeAddinChanged)
			{
				if (this.activeAddin.Count == 0)
				{
					foreach (KeyValuePair<long, ImageContext> kvp in this.variableHeader[index])
					{
						this.activeAddin[kvp.Key] = kvp.Value;
					}

					this.variableHeader[index].Clear();
				}
			}

			// Sized for the larger set so one array can hold either key list; keys are copied
			// because the dictionaries change inside the loops.
			long[] originalItemsKeys = new long[Math.Max(this.variableHeader[index].Count, images.Count)];
			this.variableHeader[index].Keys.CopyTo(originalItemsKeys, 0);

			// clean useless images
			for (int i = this.variableHeader[index].Count - 1; i >= 0; i--)
			{
				if (!images.ContainsKey(originalItemsKeys[i]))
				{
					// Unwanted tiles go to EditMethod before removal from the set.
					this.parentWrapper.NavigateConnection.EditMethod.EditMethod(this.variableHeader[index][originalItemsKeys[i]]);
					this.variableHeader[index].Remove(originalItemsKeys[i]);
				}
			}

			// try to reuse old images
			images.Keys.CopyTo(originalItemsKeys, 0);
			// The array now starts with the new keys; tiles already held are dropped from the
			// request so they are not rendered again.
			for (int i = images.Count - 1; i >= 0; i--)
			{
				if (this.variableHeader[index].ContainsKey(originalItemsKeys[i]))
					images.Remove(originalItemsKeys[i]);
			}

			// Zoom 150 with UpdateDrive 96 gives 1.5 × 96 / 72 = 2.0.
			double scale = this.parentWrapper.Zoom / 100d * this.parentWrapper.UpdateDrive / 72d;

			foreach (KeyValuePair<long, ImageContext> kvp in this.parentWrapper.NavigateConnection.BuildReference(images, this.outputDisposed, 0, scale, scale))
			{
				this.variableHeader[index][kvp.Key] = kvp.Value;
			}
			for (int i = 0; i < this.currentLayer.Count; i++)
			{
				for (int j = 0; j < this.currentLayer[i].CheckDockingPane; j++)
				{
					this.currentLayer[i].ResolveVector(j, version, value, captionSet);
				}
			}
		}

		/// <summary>
		/// Runs the base step and every annotation slot, then releases the old-resolution tiles.
		/// </summary>
		internal override void FormatPlugin(int index)
		{
			base.FormatPlugin(index);

			for (int i = 0; i < this.currentLayer.Count; i++)
			{
				for (int j = 0; j < this.currentLayer[i].CheckDockingPane; j++)
				{
					this.currentLayer[i].FormatPlugin(j);
				}
			}

			this.DeleteDisk();
		}

		private void DeleteDisk()
		{
			foreach (KeyValuePair<long, ImageContext> kvp in this.activeAddin)
			{
				this.parentWrapper.NavigateConnection.EditMethod.EditMethod(kvp.Value);
			}

			this.activeAddin.Clear();
		}

		/// <summary>
		/// Share of the page image inside the canvas: at x -100 and 800 wide, on a canvas 600 wide
		/// with full height visible, gives 600/800 = 0.75.
		/// </summary>
		internal double CleanToolbar(Size controlCanvasSize)
		{
			int viewImageX = Math.Max(this.dataList, 0);
			int viewImageY = Math.Max(this.nodeAvailable, 0);
			int viewImageRight = Math.Min(this.dataList + this.parentMessage, controlCanvasSize.Width);
			int viewImageBottom = Math.Min(this.nodeAvailable + this.firstKeywords, controlCanvasSize.Height);

			int vw = viewImageRight - viewImageX;
			int vh = viewImageBottom - viewImageY;

			return (double)(vw * vh) / (double)(this.parentMessage * this.firstKeywords);
		}

		/// <summary>
		/// Result is relative to the page image's corner, without the page offset, which CheckPage
		/// adds. With page width 612 and parentMessage 1224, width 100 becomes 200.
		/// </summary>
		internal Rectangle GenerateActivator(PdfVisualRectangle rect)
		{
			Point pt = this.UnregisterConfig(rect.Left, rect.Top);
			int width = (int)(this.parentMessage * rect.Width / this.page.Page.Width + 0.5);
			int height = (int)(this.firstKeywords * rect.Height / this.page.Page.Height + 0.5);

			return new Rectangle(pt.X, pt.Y, width, height);
		}

		internal Point UnregisterConfig(double x, double y)
		{
			int deviceX = (int)(this.parentMessage * x / this.page.Page.Width + 0.5);
			int deviceY = (int)(this.firstKeywords * y / this.page.Page.Height + 0.5);
			return new Point(deviceX, deviceY);
		}

		internal PointF CloneTextFile(double x, double y)
		{
			float deviceX = (float)(this.parentMessage * x / this.page.Page.Width + 0.5);
			float deviceY = (float)(this.firstKeywords * y / this.page.Page.Height + 0.5);

			return new PointF(deviceX, deviceY);
		}

		/// <summary>
		/// Takes control coordinates, subtracting the page offset first: with offset 50,
		/// parentMessage 1224 and page width 612, deviceX 250 gives 612 × 200 / 1224 = 100.
		/// </summary>
		internal PdfPoint JoinDevice(float deviceX, float deviceY)
		{
			double x = this.page.Page.Width * (deviceX - this.dataList) / this.parentMessage;
			double y = this.page.Page.Height * (deviceY - this.nodeAvailable) / this.firstKeywords;
			return new PdfPoint(x, y);
		}

		/// <summary>
		/// Both corners are converted and width and height rebuilt from them in page units.
		/// </summary>
		internal PdfVisualRectangle FormatPath(Rectangle rect)
		{
			PdfPoint topLeft = this.JoinDevice(rect.Left, rect.Top);
			PdfPoint bottomRight = this.JoinDevice(rect.Left + rect.Width, rect.Top + rect.Height);
			return new PdfVisualRectangle(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
		}

#pragma warning disable 1591
		/// <summary>
		/// While the pool's UpdateGroup is positive, each image is offered to it and disposed here
		/// if refused. When the count is zero and complete is set, a page marked by UpdateFunction
		/// releases its old tiles and resets its flags, then reports through DetachStore.
		/// needUpdateRendering is set, so the next dpi change keeps old tiles.
		/// </summary>
		protected override void DeleteNetwork(IEnumerable<ImageContext> images, bool complete, int version)
#pragma warning restore 1591
		{
			if (this.outputDisposed.UpdateGroup > 0)
			{
				foreach (ImageContext image in images)
				{
					if (!this.outputDisposed.UnregisterDirectory(image))
					{
						// if pool refused image, intercept disposing responsibility
						image.Dispose();
					}
				}
			}
			if (this.outputDisposed.UpdateGroup == 0 && complete)
				if (this.parentWrapper != null)
					if (this.disposed)
					{
						this.DeleteDisk();
						this.needUpdateRendering = true;
						this.disposed = false;
						this.activeAddinChanged = false;

						this.parentWrapper.DetachStore(this.parentWrapper.DisposeXmlFile.IndexOf(this));
					}
		}

		/// <summary>
		/// Marks the page pending and registers its index with the viewer; DeleteNetwork or
		/// SplitBuilder later ends that state.
		/// </summary>
		internal void UpdateFunction()
		{
			this.needUpdateRendering = false;

			this.disposed = true;
			if (this.parentWrapper != null)
				this.parentWrapper.RegisterPane(this.parentWrapper.DisposeXmlFile.IndexOf(this));
		}

		/// <summary>
		/// Ends the pending state: releases old tiles, clears the flags and calls BuildDockingPane;
		/// unlike DeleteNetwork it leaves needUpdateRendering false.
		/// </summary>
		internal void SplitBuilder()
		{
			if (this.parentWrapper != null)
				if (this.disposed)
				{
					this.DeleteDisk();
					this.needUpdateRendering = false;

					this.activeAddinChanged = false;
					this.disposed = false;

					this.parentWrapper.BuildDockingPane(this.parentWrapper.DisposeXmlFile.IndexOf(this));
				}
		}

		internal ConfigInfo AddMenuItem(int x, int y)
		{
			// Searched from the end because later objects are drawn on top, so the topmost hit
			// wins; null when none is hit.
			for (int i = this.currentLayer.Count - 1; i >= 0; i--)
			{
				if (this.currentLayer[i].ReplaceDrive(x, y))
					return this.currentLayer[i];
			}

			return null;
		}

		internal List<ConfigInfo> DetachNode(Rectangle clientRect)
		{
			List<ConfigInfo> l = new List<ConfigInfo>();

			for (int i = 0; i < this.currentLayer.Count; i++)
			{
				if(this.currentLayer[i].DisconnectActivity(clientRect))
					l.Add(this.currentLayer[i]);
			}

			return l;
		}

		/// <summary>
		/// Bounding rectangle of the objects in pixels; an empty sequence gives Rectangle(999999,
		/// 999999, -1999998, -1999998).
		/// </summary>
		internal Rectangle FindForm(IEnumerable<ConfigInfo> displayForms)
		{
			int l = 999999, r = -999999, t = 999999, b = -999999;
			foreach (ConfigInfo form in displayForms)
			{
				if (form.BuildAspect < l) l = form.BuildAspect;
				if (form.UpdateMenu < t) t = form.UpdateMenu;
				if (form.BuildAspect + form.ConnectAssembly > r) r = form.BuildAspect + form.ConnectAssembly;
				if (form.UpdateMenu + form.ViewDockingPane > b) b = form.UpdateMenu + form.ViewDockingPane;
			}
			return new Rectangle(l, t, r - l, b - t);
		}

		/// <summary>
		/// The object is unlinked and removed but not disposed.
		/// </summary>
		internal void PrintCommand(ConfigInfo button)
		{
			button.CleanConnection = null;
			this.currentLayer.Remove(button);
		}

		internal void ReduceDevice()
		{
			for (int i = 0; i < this.currentLayer.Count; i++)
				this.currentLayer[i].CleanConnection = null;

			this.currentLayer.Clear();
		}

		/// <summary>
		/// All highlights within clipBounds go into one path filled once; Winding mode fills
		/// overlapping rectangles as one area, so a translucent colour is not doubled where results
		/// overlap.
		/// </summary>
		private void CheckPage(Graphics graphics, Rectangle clipBounds)
		{
			using (SolidBrush selectColorBrush = new SolidBrush(this.parentWrapper.TextSearchResultColor))
			{
				using (GraphicsPath graphicsPath = new GraphicsPath())
				{
					graphicsPath.FillMode = FillMode.Winding;

					for (int i = 0; i < this.pageTextSearchResults.Count; i++)
					{
						Rectangle highlightBounds = this.GenerateActivator(this.pageTextSearchResults[i].TypographicVisualBounds);
						// GenerateActivator returns page-relative pixels, so the page offset is
						// added before clipping.
						highlightBounds.X += this.dataList;
						highlightBounds.Y += this.nodeAvailable;
						highlightBounds.Intersect(clipBounds);

						if (!highlightBounds.IsEmpty)
						{
							graphicsPath.AddRectangle(highlightBounds);
						}
					}
					graphics.FillPath(selectColorBrush, graphicsPath);
				}
			}
		}

		/// <summary>
		/// Replaces the highlights with this single result and always returns false; nothing is
		/// repainted here.
		/// </summary>
		internal bool SaveWindow(PdfVisualTextSearchResult result)
		{
			this.pageTextSearchResults.Clear();
			this.pageTextSearchResults.Add(result);
			return false;
		}

		internal void EnableToolbox(List<PdfVisualTextSearchResult> results)
		{
			this.pageTextSearchResults.Clear();
			this.pageTextSearchResults.AddRange(results);
		}

		internal void AttachResource()
		{
			this.pageTextSearchResults.Clear();
		}

		/// <summary>
		/// Runs once, guarded by userDataCollection, disposing every tile of every version and
		/// every annotation object. currentLayer is null afterwards, so a later call that walks it,
		/// such as AllocateStore, throws NullReferenceException.
		/// </summary>
		protected override void SearchServer(bool disposing)
		{
			if (!this.userDataCollection)
			{
				foreach (Dictionary<long, ImageContext> dictionary in this.variableHeader)
				{
					foreach (KeyValuePair<long, ImageContext> kvp in dictionary)
					{
						kvp.Value.Dispose();
					}

					dictionary.Clear();
				}

				for (int i = 0; i < currentLayer.Count; i++)
				{
					currentLayer[i].CleanConnection = null;
					currentLayer[i].Dispose();
				}

				currentLayer.Clear();
				currentLayer = null;

				this.userDataCollection = true;
			}
		}
	}
}
