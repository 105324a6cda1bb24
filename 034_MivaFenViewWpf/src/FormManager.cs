/*
 * Manages one rendered page: its pixel size and offset, its annotation renderers, its text search
 * results and its rendering lifecycle. JoinDisk recomputes the pixel size from the visible box,
 * rotation and zoom, and advances a counter. SearchToolbox then cuts the page into 512-pixel
 * tiles, keeps the tiles inside the clip area and asks the caption's tile manager which to use.
 * Tiles that come back through SaveConfig go to urlList only when all of them match the current
 * rotation and counter. TestCondition, AttachBuilder and EnableReference raise started, completed
 * and cancelled notifications on the caption.
 */
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.View.Annotations;
using MivaFen.View.Content;
using MivaFen.View.Layouts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
	internal class FormManager : QueueSettings
	{
		/// <summary>
		/// Creates one renderer per visual annotation, in the page's order, and gives each the same
		/// ruler as its CloseSymbol. Rendering starts out not open.
		/// </summary>
		internal FormManager(PdfVisualPage page, ContextStack ruler)
		{
			this.rootGenerator = page;
			this.caption = ruler;
			this.syncObjectLength = false;
			this.namesHeader = true;
			this.currentManager = false;
			this.parentAddress = false;
			this.childName = new List<PdfVisualTextSearchResult>();
			this.keywordsHandle = new List<Deployment>();
			for (int i = 0; i < page.VisualAnnotations.Count; i++)
			{
				Deployment annotationRenderer = Deployment.DisconnectBuilder(page.VisualAnnotations[i], this);
				annotationRenderer.CloseSymbol = ruler;
				this.keywordsHandle.Add(annotationRenderer);
			}
		}

		internal List<PdfVisualTextSearchResult> DisconnectPlugin
		{
			get
			{
				return this.childName;
			}
		}

		internal List<Deployment> ToggleDockingPane
		{
			get
			{
				return this.keywordsHandle;
			}
		}

		internal PdfVisualPage HideVector
		{
			get
			{
				return this.rootGenerator;
			}
		}

		internal int ReplaceComponent
		{
			get
			{
				return this.nodeInstance;
			}
			set
			{
				this.nodeInstance = value;
			}
		}

		internal int NavigateTeltanex
		{
			get
			{
				return this.syncObjectList;
			}
			set
			{
				this.syncObjectList = value;
			}
		}

		/// <summary>
		/// Derived from the width that JoinDisk sets, for example 850 gives 852.
		/// </summary>
		internal int SelectNetwork
		{
			get
			{
				return this.versionInitialized + 2;
			}
		}

		internal int UncheckControl
		{
			get
			{
				return this.firstMessage + 2;
			}
		}

		internal int CheckRegistry
		{
			get
			{
				return this.wrapperCount;
			}
			set
			{
				this.wrapperCount = value;
			}
		}

		internal int QuoteSymbol
		{
			get
			{
				return this.reasonAvailable;
			}
			set
			{
				this.reasonAvailable = value;
			}
		}

		internal override PdfStandardRectangle ReduceDirectory
		{
			get
			{
				return this.rootGenerator.Page.VisibleBox;
			}
		}

		internal override int DisableGroup
		{
			get
			{
				return this.rootGenerator.Page.Rotation;
			}
		}

		/// <summary>
		/// Each tile goes to ListBitmap first and is then checked against versionPosition and
		/// EnableToolbox. A single tile from an earlier JoinDisk call keeps the whole batch from
		/// reaching urlList.
		/// </summary>
		internal override void SaveConfig(IEnumerable<SolutionStack> tiles, bool onlyNewTiles, int purgeProtectedTilesDelay, object syncObject)
		{
			bool allTilesCurrent = true;
			foreach (SolutionStack tile in tiles)
			{
				tile.ListBitmap();
				if (tile.AttachBuilder != this.versionPosition || tile.DisableGroup != this.EnableToolbox)
				{
					allTilesCurrent = false;
				}
			}
			if (this.urlList != null && allTilesCurrent)
			{
				this.urlList.SaveConfig(tiles);
			}
			// With onlyNewTiles the batch also goes to AttachBuilder with deleteOldTiles set,
			// which can complete the render.
			if (onlyNewTiles)
			{
				this.AttachBuilder(tiles, true, purgeProtectedTilesDelay);
			}
		}

		internal override void JoinDisk(int newRotation, double zoomFactor)
		{
			// Every call advances the counter, so tiles made before it fail the check in
			// SaveConfig.
			this.EnableToolbox++;
			FormManager parentTileScheduler = this;
			bool flag;
			// currentManager stays true once set. Otherwise it becomes true only when the rotation
			// changes after a completed render (parentAddress), for example a render completed at
			// 0 followed by a call with 90.
			if (!this.currentManager)
			{
				if (this.versionPosition != newRotation)
				{
					flag = this.parentAddress;
				}
				else
				{
					flag = false;
				}
			}
			else
			{
				flag = true;
			}
			parentTileScheduler.currentManager = flag;
			this.versionPosition = newRotation;
			PdfPage page = this.rootGenerator.Page;
			// The box is in pixels at UserUnit times zoom on both axes. Its corners give the width
			// and height, and its first corner is kept in addressList and optionsHeader.
			int[] imageBox = PdfPageRenderer.GetImageBoxForVisual(page.VisibleBox, page.Rotation, page.UserUnit * zoomFactor, page.UserUnit * zoomFactor);
			this.versionInitialized = imageBox[2] - imageBox[0];
			this.firstMessage = imageBox[3] - imageBox[1];
			this.addressList = imageBox[0];
			this.optionsHeader = imageBox[1];
			// Renderers get the same rotation and zoom so that their sizes follow the page.
			for (int i = 0; i < this.keywordsHandle.Count; i++)
			{
				this.keywordsHandle[i].JoinDisk(newRotation, zoomFactor);
			}
		}

		internal override void SearchToolbox(int generation, int pageIndex, int id, int syncRenderTasks)
		{
			Dictionary<long, SolutionStack> solutionTiles = new Dictionary<long, SolutionStack>();
			// Counts round up. A page 1200 by 700 pixels gives 3 columns and 2 rows, with the last
			// column 176 wide and the last row 188 high.
			int rowTileCount = (this.firstMessage + 512 - 1) / 512;
			int colTileCount = (this.versionInitialized + 512 - 1) / 512;
			for (int rowIndex = 0; rowIndex < rowTileCount; rowIndex++)
			{
				for (int colIndex = 0; colIndex < colTileCount; colIndex++)
				{
					int colLocation = colIndex * 512;
					int rowLocation = rowIndex * 512;
					int tileWidth = Math.Min(this.versionInitialized - colLocation, 512);
					int tileHeight = Math.Min(this.firstMessage - rowLocation, 512);
					// id and syncRenderTasks act as the clip width and height from the origin.
					// Only tiles that overlap that area after shifting by the page offset are
					// created. Add throws if two tiles share a SaveConfig key.
					if (this.SaveBuilder(colLocation + this.colorList, rowLocation + this.fontHandle, tileWidth, tileHeight, 0, 0, id, syncRenderTasks))
					{
						SolutionStack tile = new SolutionStack(this, generation, pageIndex, rowIndex, colIndex, tileWidth, tileHeight);
						solutionTiles.Add(tile.SaveConfig, tile);
					}
				}
			}
			if (this.urlList != null)
			{
				this.urlList.JoinDisk(solutionTiles);
				this.urlList.SelectServer(solutionTiles);
			}
			// Scale from percent and DPI over 72 units per inch: 150 percent at 96 DPI gives 1.5
			// times 96/72, which is 2.0.
			double zoom = this.caption.ScaledZoom / 100.0 * (double)this.caption.ActiveDpi / 72.0;
			// Tiles that the tile manager returns without the ViewBookmark flag are treated as
			// new.
			Dictionary<long, SolutionStack> tilesNeeded = ((TreeNodeOptions)this.caption.TileManager).HideCommand(this, solutionTiles, this.parentWrapper, 0, zoom, zoom);
			List<SolutionStack> newTiles = new List<SolutionStack>();
			foreach (var tile in tilesNeeded)
			{
				if (!tile.Value.ViewBookmark)
				{
					newTiles.Add(tile.Value);
				}
			}
			if (this.urlList != null)
			{
				this.urlList.SaveConfig(newTiles);
				// Only the counts are compared, not which tiles they hold.
				if (newTiles.Count == solutionTiles.Count)
				{
					this.urlList.ToggleAssistant();
				}
			}
			for (int i = 0; i < this.keywordsHandle.Count; i++)
			{
				// Each renderer is called SelectServer times, with the loop index passed where the
				// generation goes.
				for (int j = 0; j < this.keywordsHandle[i].SelectServer; j++)
				{
					this.keywordsHandle[i].SearchToolbox(j, pageIndex, id, syncRenderTasks);
				}
			}
		}

		internal override void ToggleAssistant(int generation)
		{
			// Runs the base step on this page's MemoryTable, then the same generation step on each
			// renderer.
			base.ToggleAssistant(generation);
			for (int i = 0; i < this.keywordsHandle.Count; i++)
			{
				this.keywordsHandle[i].ToggleAssistant(generation);
			}
		}

		/// <summary>
		/// Returns the share of the page's pixel area that lies inside clipRect. For example, a
		/// 1000 by 1000 page at x -100 in an 800 by 600 clip covers 800 by 600, which is 0.48.
		/// </summary>
		internal double FreeStub(Size clipRect)
		{
			int x1 = Math.Max(this.colorList, 0);
			int y1 = Math.Max(this.fontHandle, 0);
			int x2 = Math.Min(this.colorList + this.versionInitialized, (int)clipRect.Width);
			return (double)((x2 - x1) * (Math.Min(this.fontHandle + this.firstMessage, (int)clipRect.Height) - y1)) / (double)(this.versionInitialized * this.firstMessage);
		}

		/// <summary>
		/// Width and height are rounded to the nearest pixel. The position comes from ExtractView,
		/// so it excludes the page offset.
		/// </summary>
		internal Rect FormatFunction(PdfVisualRectangle rectangle)
		{
			Point p = this.ExtractView(rectangle.Left, rectangle.Top);
			int width = (int)((double)this.versionInitialized * rectangle.Width / this.rootGenerator.Page.Width + 0.5);
			int height = (int)((double)this.firstMessage * rectangle.Height / this.rootGenerator.Page.Height + 0.5);
			return new Rect(p.X, p.Y, (double)width, (double)height);
		}

		/// <summary>
		/// Scales page units to pixels by pixel size over page size, rounding to nearest for
		/// non-negative values. For example, 306 on a 612-unit page drawn 850 wide gives 425.
		/// </summary>
		internal Point ExtractView(double x, double y)
		{
			int xLocation = (int)((double)this.versionInitialized * x / this.rootGenerator.Page.Width + 0.5);
			int yLocation = (int)((double)this.firstMessage * y / this.rootGenerator.Page.Height + 0.5);
			return new Point((double)xLocation, (double)yLocation);
		}

		/// <summary>
		/// Takes a point that includes the page offset, subtracts the offset and scales back
		/// without rounding. For example, 525 with offset 100 on an 850-pixel, 612-unit page gives
		/// 306.
		/// </summary>
		internal PdfPoint GenerateForm(double xLocation, double yLocation)
		{
			double w = this.rootGenerator.Page.Width * (xLocation - (double)this.colorList) / (double)this.versionInitialized;
			double z = this.rootGenerator.Page.Height * (yLocation - (double)this.fontHandle) / (double)this.firstMessage;
			return new PdfPoint(w, z);
		}

		/// <summary>
		/// Both corners go through GenerateForm, so the width and height are differences of the
		/// converted points.
		/// </summary>
		internal PdfVisualRectangle CloseSelection(Rect rectangle)
		{
			PdfPoint topLeft = this.GenerateForm(rectangle.X, rectangle.Y);
			PdfPoint botLeft = this.GenerateForm(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height);
			return new PdfVisualRectangle(topLeft.X, topLeft.Y, botLeft.X - topLeft.X, botLeft.Y - topLeft.Y);
		}

		protected override void AttachBuilder(IEnumerable<SolutionStack> tiles, bool deleteOldTiles, int purgeProtectedTilesDelay)
		{
			// Tiles are handed to the MemoryTable only while its ShowStub count is positive.
			if (this.parentWrapper.ShowStub > 0)
			{
				this.parentWrapper.FindVector(tiles);
			}
			// A render completes once ShowStub is zero, old tiles may be deleted and a render
			// opened by TestCondition is still open. The flags then record completion and clear
			// the rotation-change flag before the caption is told.
			if (this.parentWrapper.ShowStub == 0 && deleteOldTiles && this.caption != null && this.syncObjectLength)
			{
				this.parentAddress = true;
				this.syncObjectLength = false;
				this.currentManager = false;
				this.caption.OnPageRenderingCompleted(this.caption.GetPageIndex(this));
				if (this.urlList != null)
				{
					this.urlList.ToggleAssistant();
				}
			}
		}

		internal void TestCondition()
		{
			// Clearing the completed flag means a later rotation change in JoinDisk no longer sets
			// currentManager.
			this.parentAddress = false;
			this.syncObjectLength = true;
			if (this.caption != null)
			{
				this.caption.OnPageRenderingStarted(this.caption.GetPageIndex(this));
			}
		}

		internal void EnableReference()
		{
			// Acts only on a render that TestCondition opened and that has not completed.
			// Otherwise nothing changes and no event is raised.
			if (this.caption != null && this.syncObjectLength)
			{
				this.parentAddress = false;
				this.currentManager = false;
				this.syncObjectLength = false;
				this.caption.OnPageRenderingCancelled(this.caption.GetPageIndex(this));
			}
		}

		internal Deployment IncreaseAspect(int pageX, int pageY)
		{
			Deployment result = null;
			// Walks backward so that later renderers win where they overlap.
			for (int i = this.keywordsHandle.Count - 1; i >= 0; i--)
			{
				if (this.keywordsHandle[i].ExitDevice(pageX, pageY))
				{
					result = this.keywordsHandle[i];
					break;
				}
			}
			// A hit whose kind is hidden by ShowFormFields or ShowAnnotations yields null; the
			// search does not fall back to an earlier renderer.
			if (result != null)
			{
				if (result is StubEditor && !this.caption.ShowFormFields)
				{
					result = null;
				}
				else if (!(result is StubEditor) && !this.caption.ShowAnnotations)
				{
					result = null;
				}
			}
			return result;
		}

		internal List<Deployment> CopyAssembly(Rect rectangle)
		{
			List<Deployment> result = new List<Deployment>();
			for (int i = 0; i < this.keywordsHandle.Count; i++)
			{
				// Unlike IncreaseAspect, this keeps every renderer that matches, in list order,
				// with the same visibility filter.
				if (this.keywordsHandle[i].ReduceComponent(rectangle) && (this.keywordsHandle[i] is StubEditor && this.caption.ShowFormFields || !(this.keywordsHandle[i] is StubEditor) && this.caption.ShowAnnotations))
				{
					result.Add(this.keywordsHandle[i]);
				}
			}
			return result;
		}

		internal Rect PrintAddin(IEnumerable<Deployment> oRenderers)
		{
			// Sentinels start the bounds; with no renderers the result is Rect.Empty.
			int x1 = 999999;
			int x2 = -999999;
			int y1 = 999999;
			int y2 = -999999;
			// Example: boxes at (10,20) sized 30 by 40 and at (50,5) sized 10 by 10 give (10,5)
			// sized 50 by 55.
			foreach (Deployment oRenderer in oRenderers)
			{
				if (oRenderer.NavigateSymbol < x1)
				{
					x1 = oRenderer.NavigateSymbol;
				}
				if (oRenderer.BuildAspect < y1)
				{
					y1 = oRenderer.BuildAspect;
				}
				if (oRenderer.NavigateSymbol + oRenderer.QuoteBitmap > x2)
				{
					x2 = oRenderer.NavigateSymbol + oRenderer.QuoteBitmap;
				}
				if (oRenderer.BuildAspect + oRenderer.ToggleGroup > y2)
				{
					y2 = oRenderer.BuildAspect + oRenderer.ToggleGroup;
				}
			}
			if (x2 < x1 || y2 < y1)
			{
				return Rect.Empty;
			}
			return new Rect((double)x1, (double)y1, (double)(x2 - x1), (double)(y2 - y1));
		}

		internal void QuoteGroup(Deployment annotationRenderer)
		{
			annotationRenderer.HideContext = null;
			this.keywordsHandle.Remove(annotationRenderer);
		}

		internal void Change()
		{
			// Same as QuoteGroup for every renderer, after which the list is emptied in one step.
			for (int i = 0; i < this.keywordsHandle.Count; i++)
			{
				this.keywordsHandle[i].HideContext = null;
			}
			this.keywordsHandle.Clear();
		}

		internal void SaveView(bool visibleExceptWidget)
		{
			for (int i = 0; i < this.keywordsHandle.Count; i++)
			{
				// Hidden keeps each element's layout space, unlike Collapsed. Only non-StubEditor
				// renderers that have an element are touched, and ProcessMenuItem does the same
				// for StubEditor ones.
				if (!(this.keywordsHandle[i] is StubEditor) && this.keywordsHandle[i].ReplaceGroup != null)
				{
					this.keywordsHandle[i].ReplaceGroup.Visibility = (visibleExceptWidget ? Visibility.Visible : Visibility.Hidden);
				}
			}
		}

		internal void ProcessMenuItem(bool visibili)
		{
			for (int i = 0; i < this.keywordsHandle.Count; i++)
			{
				if (this.keywordsHandle[i] is StubEditor && this.keywordsHandle[i].ReplaceGroup != null)
				{
					this.keywordsHandle[i].ReplaceGroup.Visibility = (visibili ? Visibility.Visible : Visibility.Hidden);
				}
			}
		}

		internal bool DeployDrive(PdfVisualTextSearchResult searchResult)
		{
			// When set, urlList must be a ComponentInfo because the as-cast result is used
			// directly. The method returns false in every case.
			this.childName.Clear();
			this.childName.Add(searchResult);
			if (this.urlList != null)
			{
				(this.urlList as ComponentInfo).TestCondition(this.childName);
			}
			return false;
		}

		internal void InsertPage(List<PdfVisualTextSearchResult> SearchResults)
		{
			this.childName.Clear();
			this.childName.AddRange(SearchResults);
			if (this.urlList != null)
			{
				(this.urlList as ComponentInfo).TestCondition(this.childName);
			}
		}

		internal void SaveComponent()
		{
			// Empties the results and calls EnableReference on urlList.
			this.childName.Clear();
			if (this.urlList != null)
			{
				(this.urlList as ComponentInfo).EnableReference();
			}
		}

		internal void DisablePane(bool changeCursor)
		{
			for (int i = 0; i < this.keywordsHandle.Count; i++)
			{
				// Link annotations get the hand cursor only when changeCursor is true. Every other
				// case resets to the arrow. Each renderer needs a ReplaceGroup, since it is used
				// without a check.
				if (this.keywordsHandle[i].OpenBitmap.Annotation.Type == PdfAnnotationType.Link && changeCursor)
				{
					this.keywordsHandle[i].ReplaceGroup.Cursor = Cursors.Hand;
				}
				else
				{
					this.keywordsHandle[i].ReplaceGroup.Cursor = Cursors.Arrow;
				}
			}
		}

		internal void InsertCommand(PathVisualAppearance visualText)
		{
			// If urlList is null or has no adorner layer, no adorner is created and generator
			// keeps its prior value.
			if (this.urlList != null)
			{
				AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this.urlList);
				if (adornerLayer != null)
				{
					this.generator = new StubStack(this.urlList as ComponentInfo, visualText);
					adornerLayer.Add(this.generator);
				}
			}
		}

		internal void SplitResource()
		{
			if (this.generator != null)
			{
				if (this.urlList != null)
				{
					AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this.urlList);
					if (adornerLayer != null)
					{
						adornerLayer.Remove(this.generator);
					}
				}
				// generator is cleared even when no layer is found, so a second call does nothing.
				this.generator = null;
			}
		}

		private StubStack generator;

		/// <summary>
		/// Set by JoinDisk when the rotation changes after completion, and cleared on completion
		/// and on cancel.
		/// </summary>
		private bool currentManager;

		/// <summary>
		/// True after AttachBuilder completes a render, and false once TestCondition or
		/// EnableReference runs.
		/// </summary>
		private bool parentAddress;

		/// <summary>
		/// True from TestCondition until completion or cancellation.
		/// </summary>
		private bool syncObjectLength;

		private List<PdfVisualTextSearchResult> childName;

		/// <summary>
		/// Renderers in page order; IncreaseAspect walks this list backward.
		/// </summary>
		private List<Deployment> keywordsHandle;

		private PdfVisualPage rootGenerator;

		private int nodeInstance;

		private int syncObjectList;

		private int wrapperCount;

		private int reasonAvailable;

		/// <summary>
		/// Sorts pages in ascending order of the index each page's CloseSymbol reports for it.
		/// </summary>
		internal class MenuItemHelper : IComparer<FormManager>
		{
			public MenuItemHelper()
			{
			}

			public int Compare(FormManager x, FormManager y)
			{
				int page1 = x.CloseSymbol.GetPageIndex(x);
				int page2 = y.CloseSymbol.GetPageIndex(y);
				return page1 - page2;
			}
		}
	}
}
