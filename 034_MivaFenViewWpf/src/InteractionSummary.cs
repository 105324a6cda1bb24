/*
 * Builds and drives the view of one page: a bordered host that stacks layers, a text-markup shape
 * and a search-result overlay, and lets the user drag the page onto another position. MenuDesigner
 * creates a Border around a ConnectionFactory panel. PartitionScope layers built from the owning
 * StoreLayout go into that panel, and the EmulatorDictionary and ToolbarDesigner are added
 * alongside it. Page coordinates and view coordinates are converted in both directions by
 * TestProcess and DisableXmlFile, and EmulatorDictionary relies on that conversion to place its
 * markup geometry. The press, move, release and Escape handlers share the capture and drag fields
 * and run as a fixed sequence: start, track, then commit or cancel.
 */
using global::MivaFen.Annotations;
using global::MivaFen.Content;
using global::MivaFen.Graphics;
using global::MivaFen.View.Content;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Host element for one StoreLayout page. Most overrides hand mPanel to the base helper, and
	/// several also pass the call on to each PartitionScope layer in the panel.
	/// </summary>
	internal class MenuDesigner : ClientAttribute
	{
		#region Fields and Constructors

		/// <summary>
		/// Drop target under the pointer while dragging. It is cleared when the target is this page
		/// itself or when the selection manager rejects it.
		/// </summary>
		private StoreLayout mImageToSet = null;
		private string mImageToSetIndex = null;
		/// <summary>
		/// Set only by SetMarkupAdorner and cleared on release or reset. The drag handlers test
		/// this field, not the element's real capture state.
		/// </summary>
		private bool IsMouseCaptured = false;
		private bool mIsMouseDown = false;
		private double mRectLeft = 0;
		private double mRectTop = 0;
		private Border mPartWidth = null;
		/// <summary>
		/// Adorner that shows the drag. It exists only between SetMarkupAdorner and
		/// ResetMarkupAdorner.
		/// </summary>
		private SymbolInfo mDataCount = null;
		private bool mChangeRow;
		/// <summary>
		/// Overlay that receives the search result blocks in DeployDialog.
		/// </summary>
		private ToolbarDesigner listMemoryVal;
		private EmulatorDictionary mRenderer = null;
		private ConnectionFactory mPanel = null;
		/// <summary>
		/// Pointer position, in this element's coordinates, where the left button went down. It
		/// anchors both the drag threshold and the drag offset.
		/// </summary>
		private Point mTlm;
		/// <summary>
		/// The Border is added first so it sits below the markup shape and the overlay. canResize
		/// turns dragging on or off for this page.
		/// </summary>
		internal MenuDesigner(StoreLayout parent, bool canResize): base(parent)
		{
			mPartWidth = new Border();
			int n = Children.Add(mPartWidth);
			mPanel = new ConnectionFactory(parent);
			mPartWidth.Child = mPanel;
			mChangeRow = canResize;
			for (int i = 0; i < parent.DisableConnection.Count; i++)
			{
				PartitionScope child = parent.DisableConnection[i].SaveLine();
				int n4 = mPanel.Children.Add(child);
			}
			mRenderer = new EmulatorDictionary(this);
			int n2 = Children.Add(mRenderer);
			listMemoryVal = new ToolbarDesigner(this);
			int num = Children.Add(listMemoryVal);

		}
		internal ConnectionFactory UpdateProject
		{
			get
			{
				return mPanel;
			}
		}
		/// <summary>
		/// Counts the run of BookmarkInvoker children at the start of the panel. For example,
		/// children [BookmarkInvoker, BookmarkInvoker, PartitionScope] give 2, which is the index
		/// where rebuilt layers are inserted.
		/// </summary>
		internal int JoinDatabase
		{
			get
			{
				int n = 0;
				n = 0;
				while (n < mPanel.Children.Count)
				{
					if (!(mPanel.Children[n] is BookmarkInvoker))
					{
						break;
					}
					n++;
				}
				return n;
			}
		}
		#endregion
		/// <summary>
		/// Full layout pass: sizes and positions the page, lays out each layer, then refreshes the
		/// search overlay.
		/// </summary>
		internal override void ExitProject()
		{
			StoreLayout rot = (StoreLayout)generatorCache;
			DomainSet rulerInfo = rot.ResolvePath;
			mPanel.Width = rulerInfo.AdjustSizeWithScreenDpi(rot.ResolveResource);
			mPanel.Height = rulerInfo.AdjustSizeWithScreenDpi(rot.ListDomain);
			// Moving the element one unit up and left, and making it two units larger, makes room
			// for the 1-unit black border. The page content therefore keeps its DPI-adjusted
			// position and size. For example, a 200-wide panel gives a Width of 202.
			Canvas.SetLeft(this, rulerInfo.AdjustSizeWithScreenDpi(rot.IncreaseView) - 1);
			Canvas.SetTop(this, rulerInfo.AdjustSizeWithScreenDpi(rot.GenerateEmulator) - 1);
			this.Width = 2 + mPanel.Width;
			this.Height = 2 + mPanel.Height;
			this.Background = Brushes.White;
			mPartWidth.Width = this.Width;
			mPartWidth.Height = this.Height;
			mPartWidth.BorderBrush = Brushes.Black;
			mPartWidth.BorderThickness = new Thickness(1);
			// The panel sits inside the border, offset by its thickness.
			Canvas.SetLeft(mPanel, 1);
			Canvas.SetTop(mPanel, 1);

			for (int pageNum = 0; pageNum < mPanel.Children.Count; pageNum++)
			{
				PartitionScope layer = mPanel.Children[pageNum] as PartitionScope;
				if (layer != null)
				{
					layer.ExitProject();
				}
			}

			DeployDialog(((StoreLayout)generatorCache).DisposeStore);
		}
		/// <summary>
		/// Resize-only counterpart of ExitProject. It leaves the Canvas position unchanged and
		/// calls CleanStore(true) on each layer instead of ExitProject.
		/// </summary>
		internal void ProcessTreeNode()
		{
			StoreLayout steps = (StoreLayout)generatorCache;
			mPanel.Width = steps.ResolvePath.AdjustSizeWithScreenDpi(steps.ResolveResource);
			mPanel.Height = steps.ResolvePath.AdjustSizeWithScreenDpi(steps.ListDomain);
			this.Width = 2 + mPanel.Width;
			this.Height = 2 + mPanel.Height;
			mPartWidth.Width = this.Width;
			mPartWidth.Height = this.Height;
			for (int i = 0; i < mPanel.Children.Count; ++i)
			{
				PartitionScope layer = mPanel.Children[i] as PartitionScope;
				if (layer != null)
				{
					layer.CleanStore(true);
				}
			}
			DeployDialog(((StoreLayout)generatorCache).DisposeStore);
		}
		/// <summary>
		/// Scales view coordinates to page units by proportion. For example, with Width 202 and a
		/// page width of 612, x = 101 maps to 306. Width includes the border.
		/// </summary>
		internal override Point TestProcess(double x, double y)
		{
			x = (x / this.Width) * ((StoreLayout)generatorCache).EnableDockingPane.Page.Width;
			y = (y / this.Height) * ((StoreLayout)generatorCache).EnableDockingPane.Page.Height;

			return new Point(x, y);
		}
		/// <summary>
		/// Inverse of TestProcess: page units to view coordinates. EmulatorDictionary uses it for
		/// every markup corner.
		/// </summary>
		internal Point DisableXmlFile(double x, double y)
		{
			x = (x / ((StoreLayout)generatorCache).EnableDockingPane.Page.Width) * this.Width;
			y = (y / ((StoreLayout)generatorCache).EnableDockingPane.Page.Height) * this.Height;

			return new Point(x, y);
		}
		/// <summary>
		/// Rebuilds every layer from the layout. Old PartitionScope children are removed first. New
		/// ones go in after the leading BookmarkInvoker children, in the layout's order.
		/// </summary>
		internal override void ClearConnection()
		{
			StoreLayout steps = (StoreLayout)generatorCache;
			OpenPlugin();
			int layerIndex = JoinDatabase;

			for (int pageNum = 0; pageNum < steps.DisableConnection.Count; pageNum++)
			{
				PartitionScope layer = steps.DisableConnection[pageNum].SaveLine();

				// Raising the insert index on each pass keeps the layers in the same order as
				// DisableConnection.
				mPanel.Children.Insert(layerIndex, layer);
				layerIndex++;
			}
		}
		internal void DisableCondition(PdfTextMarkupAnnotationType annotationType, PdfTextFragmentCollection textFragments, int firstTextFragment, int firstTextGlyph, int lastTextFragment, int lastTextGlyph)
		{
			mRenderer.AddDatabase(annotationType, textFragments, firstTextFragment, firstTextGlyph, lastTextFragment, lastTextGlyph);
		}
		internal void CleanDeployment()
		{
			mRenderer.ChangeGroup();
		}
		internal void DeployDialog(List<PdfVisualTextSearchResult> blocks)
		{
			listMemoryVal.SearchTextFile(blocks);
			listMemoryVal.InvalidateVisual();
		}
		internal void CopyAspect()
		{
			listMemoryVal.ExtractIcon();
		}
		/// <summary>
		/// Hands the location on to the generatorCache's SearchTemplate, with 0 as the first
		/// argument.
		/// </summary>
		internal void FindLine(int pageNumber, int textFragmentIndex, int textGlyphIndex)
		{
			generatorCache.SearchTemplate(0, pageNumber, textFragmentIndex, textGlyphIndex);
		}
		internal override void AddToolbar(IEnumerable<VectorDictionary> consumers)
		{
			AddToolbar(mPanel, consumers, 0);
		}
		internal override void EditRegistry(Dictionary<long, VectorDictionary> consumeUnitsCache)
		{
			EditRegistry(mPanel, consumeUnitsCache);

		}
		internal override void SearchTemplate()
		{
			SearchTemplate(mPanel);

			for (int pageNum = 0; pageNum < mPanel.Children.Count; pageNum++)
			{
				PartitionScope layer = mPanel.Children[pageNum] as PartitionScope;
				if (layer != null)
				{
					layer.SearchTemplate();
				}
			}
		}
		internal override void DisposeSelection()
		{
			DisposeSelection(mPanel);
		}
		internal override void EnableClient()
		{
			EnableClient(mPanel);

			for (int pageNum = 0; pageNum < mPanel.Children.Count; pageNum++)
			{
				PartitionScope layer = mPanel.Children[pageNum] as PartitionScope;
				if (layer != null)
				{
					layer.EnableClient();
				}
			}
		}
		internal override void CleanQueue(Dictionary<long, VectorDictionary> messages)
		{
			CleanQueue(mPanel, messages);
		}
		internal override void UpdateReference()
		{
			UpdateReference(mPanel);

			for (int i = 0; i < mPanel.Children.Count; ++i)
			{
				PartitionScope layer = mPanel.Children[i] as PartitionScope;
				if (layer != null)
				{
					layer.UpdateReference();
				}
			}
		}
		internal override void DisposeForm()
		{
			DisposeForm(mPanel);

			for (int i = 0; i < mPanel.Children.Count; i++)
			{
				PartitionScope layer = mPanel.Children[i] as PartitionScope;
				if (layer != null)
				{
					layer.DisposeForm();
				}
			}
		}

		/// <summary>
		/// Each layer runs PrintNode before the panel and reasonInstance are emptied, so the layers
		/// are still reachable when it runs.
		/// </summary>
		internal override void PrintNode()
		{
			for (int i = 0; i < mPanel.Children.Count; i++)
			{
				PartitionScope layer = mPanel.Children[i] as PartitionScope;
				if (layer != null)
				{
					layer.PrintNode();
				}
			}

			mPanel.Children.Clear();
			reasonInstance.Clear();
		}
		/// <summary>
		/// Walks backwards so that removing a child does not shift the indices still to be visited.
		/// </summary>
		internal void OpenPlugin()
		{
			for (int i = mPanel.Children.Count - 1; i >= 0; i--)
			{
				if (mPanel.Children[i] is PartitionScope)
				{
					mPanel.Children.RemoveAt(i);
				}
			}
		}
		/// <summary>
		/// Only records the press. A drag does not start until the pointer moves far enough.
		/// </summary>
		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonDown(e);

			if (mChangeRow)
			{
				mIsMouseDown = true;
				mTlm = e.GetPosition(this);
			}
		}
		/// <summary>
		/// Dragging needs three things: a press recorded here, canResize, and a parent LineLoader
		/// whose ExtractIcon is true.
		/// </summary>
		protected override void OnPreviewMouseMove(MouseEventArgs e)
		{
			base.OnPreviewMouseMove(e);

			bool isDragging = false;

			LineLoader gen = this.Parent as LineLoader;

			if (gen != null)
			{
				isDragging = gen.ExtractIcon;
			}

			if (mIsMouseDown && mChangeRow && isDragging)
			{
				if (!IsMouseCaptured)
				{
					// The drag starts once the movement on either axis exceeds the system drag
					// distance. After that the press is not passed on as an ordinary click.
					if (Math.Abs(e.GetPosition(this).X - mTlm.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(e.GetPosition(this).Y - mTlm.Y) > SystemParameters.MinimumVerticalDragDistance)
					{
						SetMarkupAdorner();
						CaptureMouse();

						e.Handled = true;
					}
				}

				// Runs on every move once captured, including the move that started the drag.
				if (IsMouseCaptured)
				{
					HideActivity();
				}
			}
		}
		/// <summary>
		/// A release during a drag commits the drop. Without a drag, the flags are simply cleared.
		/// </summary>
		protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonUp(e);

			if (mIsMouseDown)
			{
				if (IsMouseCaptured)
				{
					ResetMarkupAdorner(false);
					e.Handled = true;
				}
			}
			mIsMouseDown = false;
			IsMouseCaptured = false;
		}
		/// <summary>
		/// Escape cancels a drag in progress. ResetMarkupAdorner(true) skips the final ExitView.
		/// </summary>
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			base.OnPreviewKeyDown(e);


			if (e.Key == Key.Escape)
			{
				if (IsMouseCaptured)
				{
					ResetMarkupAdorner(true);
				}
			}
		}
		private void SetMarkupAdorner()
		{
			IsMouseCaptured = true;
			mRectLeft = Canvas.GetLeft(this);
			mRectTop = Canvas.GetTop(this);
			PdfThumbnailsView renderer = (PdfThumbnailsView)generatorCache.ResolvePath;
			// The flag passed to the adorner is whether the selection manager's AddDatabase count
			// is above 1.
			mDataCount = new SymbolInfo(this, (renderer.SelectionManager.AddDatabase > 1));
			AdornerLayer.GetAdornerLayer(this).Add(mDataCount);
		}
		/// <summary>
		/// Updates the drop feedback. It asks the parent for the target and index under the
		/// pointer, in the parent's coordinates, then moves the adorner by the offset from the
		/// press point.
		/// </summary>
		private void HideActivity()
		{
			Point pos = Mouse.GetPosition(this);

			LineLoader gen = this.Parent as LineLoader;

			if (gen != null)
			{
				PdfThumbnailsView renderer = (PdfThumbnailsView)generatorCache.ResolvePath;
				Point parentPos = Mouse.GetPosition(gen);
				mImageToSet = gen.HideActivity(parentPos.X, parentPos.Y, out mImageToSetIndex);
				// The page may not be dropped onto itself or onto a target that the selection
				// manager's ExitView accepts. In those cases the target becomes null and the
				// parent only calls Build.
				if (mImageToSet == generatorCache || renderer.SelectionManager.ExitView(mImageToSet))
				{
					mImageToSet = null;
				}

				mDataCount.CloneXmlFile(pos.X - mTlm.X, pos.Y - mTlm.Y, mImageToSet, mImageToSetIndex);
				if (mImageToSet != null)
				{
					gen.BatchBuildForm(mImageToSet, mImageToSetIndex);
				}
				else
				{
					gen.Build();
				}
			}
		}
		/// <summary>
		/// Ends a drag. canResize set to true means the drag was cancelled. The parent is rebuilt
		/// in both cases, but ExitView runs only on commit, when both a target and a non-empty
		/// index exist.
		/// </summary>
		private void ResetMarkupAdorner(bool canResize = false)
		{
			Mouse.Capture(null);

			if (IsMouseCaptured)
			{
				AdornerLayer.GetAdornerLayer(mDataCount.AdornedElement).Remove(mDataCount);
				mDataCount = null;

				LineLoader gen = this.Parent as LineLoader;

				if (gen != null)
				{
					gen.Build();

					if (mImageToSet != null && !(canResize))
					{
						if (!string.IsNullOrEmpty(mImageToSetIndex))
						{
							gen.ExitView((StoreLayout)generatorCache, mImageToSet, mImageToSetIndex);
						}
					}
				}
			}

			IsMouseCaptured = false;
			mIsMouseDown = false;
		}
	}

	/// <summary>
	/// Shape that draws text markup over the page. Its geometry is a PathGeometry holding one
	/// figure per text line, in MenuDesigner's view coordinates.
	/// </summary>
	internal class EmulatorDictionary : Shape
	{

		#region Fields and Constructors

		private MenuDesigner mSettingsChanged = null;
		private PathGeometry mPageInfo = null;
		private PdfTextMarkupAnnotationType mParent = PdfTextMarkupAnnotationType.Highlight;

		internal EmulatorDictionary(MenuDesigner settingsChanged)
		{
			mSettingsChanged = settingsChanged;
			mPageInfo = new PathGeometry();
			mPageInfo.FillRule = FillRule.Nonzero;
		}
		#endregion

		/// <summary>
		/// Chooses the appearance for the current markup type from the document view's defaults.
		/// The text selection appearance is used when no case matches, and the result is null when
		/// the view is not a PdfDocumentView.
		/// </summary>
		private PathVisualAppearance ExtractIcon
		{
			get
			{
				PathVisualAppearance appearance = null;

				PdfDocumentView pdfDocumentView = mSettingsChanged.CloneSymbol.ResolvePath as PdfDocumentView;

				if (pdfDocumentView != null)
				{
					appearance = pdfDocumentView.TextSelectionAppearance;

					switch (mParent)
					{
						case PdfTextMarkupAnnotationType.Highlight:
							appearance = pdfDocumentView.DefaultHighlightAnnotationAppearance;
							break;

						case PdfTextMarkupAnnotationType.Underline:
							appearance = pdfDocumentView.DefaultUnderlineAnnotationAppearance;
							break;

						case PdfTextMarkupAnnotationType.Squiggly:
							appearance = pdfDocumentView.DefaultSquigglyAnnotationAppearance;
							break;

						case PdfTextMarkupAnnotationType.StrikeOut:
							appearance = pdfDocumentView.DefaultStrikeoutAnnotationAppearance;
							break;
					}
				}

				return appearance;
			}
		}
		protected override Geometry DefiningGeometry
		{
			get
			{
				return mPageInfo;
			}
		}
		/// <summary>
		/// A right-button release passes two positions to the active ServerContext handler: one
		/// relative to the pages view, one relative to the handler's page panel.
		/// </summary>
		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseRightButtonUp(e);

			PdfDocumentView pdfDocumentView = mSettingsChanged.CloneSymbol.ResolvePath as PdfDocumentView;

			if (pdfDocumentView != null)
			{
				ServerContext textSelectionHandler = pdfDocumentView.ActiveInteractionHandler as ServerContext;
				textSelectionHandler.FindDirectory(e.GetPosition(pdfDocumentView.PagesView), e.GetPosition((textSelectionHandler.CopyView.RebuildAddin as MenuDesigner).UpdateProject));
			}
		}
		/// <summary>
		/// Applies the appearance for the type, then rebuilds the geometry. If any index is -1,
		/// only fill and stroke change and the old figures stay.
		/// </summary>
		internal void AddDatabase(PdfTextMarkupAnnotationType type, PdfTextFragmentCollection textFragments, int firstTextFragment, int firstTextGlyph, int lastTextFragment, int lastTextGlyph)
		{
			mParent = type;


			PathVisualAppearance appearance = ExtractIcon;
			this.Fill = appearance.Fill;

			if (appearance.Outline != null)
			{
				this.Stroke = appearance.Outline.Brush;
				this.StrokeThickness = appearance.Outline.Thickness;
				this.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
			}

			if (firstTextFragment != -1 && firstTextGlyph != -1 && lastTextFragment != -1 && lastTextGlyph != -1)
			{
				ChangeGroup();

				// Both ends lie in one fragment, so one quad is built. Its left edge comes from
				// the first glyph's corners 0 and 3, and its right edge from the last glyph's
				// corners 1 and 2.
				if (firstTextFragment == lastTextFragment)
				{
					PathFigure pathFigure = CloneXmlFile(textFragments[firstTextFragment].Glyphs[firstTextGlyph].TypographicGlyphCorners[0],
						textFragments[lastTextFragment].Glyphs[lastTextGlyph].TypographicGlyphCorners[1],
						textFragments[lastTextFragment].Glyphs[lastTextGlyph].TypographicGlyphCorners[2],
						textFragments[firstTextFragment].Glyphs[firstTextGlyph].TypographicGlyphCorners[3]);


					mPageInfo.Figures.Add(pathFigure);
				}
				else
				{

					// A span over several fragments becomes a partial first line, full middle
					// fragments, and a partial last line. For example, fragments 2 to 5 give 4
					// figures.
					PathFigure pathFigure1 = CloneXmlFile(textFragments[firstTextFragment].Glyphs[firstTextGlyph].TypographicGlyphCorners[0],
						textFragments[firstTextFragment].Glyphs[textFragments[firstTextFragment].Glyphs.Count - 1].TypographicGlyphCorners[1],
						textFragments[firstTextFragment].Glyphs[textFragments[firstTextFragment].Glyphs.Count - 1].TypographicGlyphCorners[2],
						textFragments[firstTextFragment].Glyphs[firstTextGlyph].TypographicGlyphCorners[3]);


					mPageInfo.Figures.Add(pathFigure1);


					for (int i = firstTextFragment + 1; i < lastTextFragment; i++)
					{
						PathFigure pathFigureMiddle = CloneXmlFile(textFragments[i].TypographicFragmentCorners[0],
							textFragments[i].TypographicFragmentCorners[1],
							textFragments[i].TypographicFragmentCorners[2],
							textFragments[i].TypographicFragmentCorners[3]);


						mPageInfo.Figures.Add(pathFigureMiddle);
					}

					// The last line starts at glyph 0 of its fragment and ends at lastTextGlyph.
					PathFigure pathFigure2 = CloneXmlFile(textFragments[lastTextFragment].Glyphs[0].TypographicGlyphCorners[0],
						textFragments[lastTextFragment].Glyphs[lastTextGlyph].TypographicGlyphCorners[1],
						textFragments[lastTextFragment].Glyphs[lastTextGlyph].TypographicGlyphCorners[2],
						textFragments[lastTextFragment].Glyphs[0].TypographicGlyphCorners[3]);


					mPageInfo.Figures.Add(pathFigure2);
				}
			}
		}

		internal void ChangeGroup()
		{
			mPageInfo.Clear();
		}

		/// <summary>
		/// Converts four page-space corners to view space, then builds a figure whose shape depends
		/// on mParent.
		/// </summary>
		private PathFigure CloneXmlFile(PdfPoint upperLeft, PdfPoint upperRight, PdfPoint lowerRight, PdfPoint lowerLeft)
		{
			Point point = mSettingsChanged.DisableXmlFile(upperLeft.X, upperLeft.Y);
			Point point1 = mSettingsChanged.DisableXmlFile(upperRight.X, upperRight.Y);
			Point point2 = mSettingsChanged.DisableXmlFile(lowerRight.X, lowerRight.Y);
			Point point3 = mSettingsChanged.DisableXmlFile(lowerLeft.X, lowerLeft.Y);

			PathFigure pathFigure = new PathFigure();

			// Highlight, or a value of -1, gives a closed quad with unstroked edges, so only the
			// fill shows.
			if ((int)mParent == -1 || mParent == PdfTextMarkupAnnotationType.Highlight)
			{
				pathFigure.StartPoint = point;
				pathFigure.IsClosed = true;

				pathFigure.Segments.Add(new LineSegment(point1, false));
				pathFigure.Segments.Add(new LineSegment(point2, false));
				pathFigure.Segments.Add(new LineSegment(point3, false));
			}
			else
			{
				switch (mParent)
				{
					// Underline and Squiggly both give one stroked straight line between the first
					// two corners.
					case PdfTextMarkupAnnotationType.Underline:
					case PdfTextMarkupAnnotationType.Squiggly:
						pathFigure.StartPoint = point;
						pathFigure.IsClosed = false;
						pathFigure.Segments.Add(new LineSegment(point1, true));
						break;

					case PdfTextMarkupAnnotationType.StrikeOut:
						// Strike-out runs from the midpoint of the left edge to the midpoint of
						// the right edge. For example, corners (0,0) and (0,10) give a start point
						// of (0,5).
						Point p0 = new Point((point.X + point3.X) / 2, (point.Y + point3.Y) / 2);
						Point p1 = new Point((point1.X + point2.X) / 2, (point1.Y + point2.Y) / 2);
						pathFigure.StartPoint = p0;
						pathFigure.IsClosed = false;
						pathFigure.Segments.Add(new LineSegment(p1, true));
						break;
				}
			}

			return pathFigure;
		}
	}
}
