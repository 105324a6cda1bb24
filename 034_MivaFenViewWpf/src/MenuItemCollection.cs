namespace MivaFen.View.Wpf
{
    using MivaFen;
    using MivaFen.Annotations;
    using MivaFen.Content;
    using MivaFen.View.Content;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Represents collection of selection items.
    /// </summary>
    internal class MenuItemCollection : WindowStack
    {
        #region Fields

        /// <summary>
        /// View border.
        /// </summary>
        private Border viewBorder;

        /// <summary>
        /// Search results renderer.
        /// </summary>
        private BitmapTable searchResultRenderer;

        /// <summary>
        /// String search results renderer.
        /// </summary>
        private TeltanexSettings stringSearchResultRenderer;

        /// <summary>
        /// Document page container.
        /// </summary>
        private SolutionSerializer documentPageContainer;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes new instance of the <see cref="MenuItemCollection"/> class.
        /// </summary>
        /// <param name="documentRenderer">Document renderer.</param>
        internal MenuItemCollection(DeploymentProvider documentRenderer)
            : base(documentRenderer)
        {
            // The border is the first child, so later children such as the search highlight layers
            // are drawn above it and the page images.
            this.viewBorder = new Border();
            this.Children.Add(this.viewBorder);

            // The page container sits inside the border; JoinPage offsets it by one unit so the
            // one-unit border frame surrounds it without covering the page images.
            this.documentPageContainer = new SolutionSerializer(documentRenderer);
            this.viewBorder.Child = this.documentPageContainer;

            // One presenter per entry in ConnectSelection is appended in list order; FreeTemplate
            // rebuilds the same set later at the index given by SaveXmlFile.
            int dpCount = documentRenderer.ConnectSelection.Count;
            for (int i = 0; i < dpCount; i++)
            {
                PartitionStack docPresenter = documentRenderer.ConnectSelection[i].DisableRegistry();
                this.documentPageContainer.Children.Add(docPresenter);
            }

            // The two search renderers are added after the border, so they are drawn on top of the
            // page container and its tiles.
            this.searchResultRenderer = new BitmapTable(this);
            this.Children.Add(this.searchResultRenderer);

            this.stringSearchResultRenderer = new TeltanexSettings(this);
            this.Children.Add(this.stringSearchResultRenderer);
        } // End of the constructor

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets document page presenters container.
        /// </summary>
        internal SolutionSerializer FreeReference
        {
            get
            {
                return this.documentPageContainer;
            }
        } // End of the FreeReference

        /// <summary>
        /// Gets index to start insert glyph and text delimiters.
        /// </summary>
        internal int SaveXmlFile
        {
            // Text tiles (SelectionService) are inserted at the front of the page container, so
            // this counts the leading run of tiles and returns the first index that holds anything
            // else.
            get
            {
                int index = 0;
                // With an empty container, or one holding only tiles, the loop runs to the end and
                // the result equals Children.Count.
                for (index = 0; index < this.documentPageContainer.Children.Count; index++)
                {
                    if (!(this.documentPageContainer.Children[index] is SelectionService))
                    {
                        break;
                    }
                }
                return index;
            }
        } // End of the SaveXmlFile property

        #endregion Properties

        #region Methods

        #region General

        /// <summary>
        /// Joins glyph presenters to text.
        /// </summary>
        internal override void JoinPage()
        {
            // The cast assumes the renderer given to the constructor is a DeploymentProvider; any
            // other LineDictionary would make docRenderer null here.
            DeploymentProvider docRenderer = this.lockInitialized as DeploymentProvider;
            PdfDocumentView docObject = docRenderer.ExitDomain;

            this.documentPageContainer.Width = docObject.InsertEmulator(docRenderer.SplitTreeNode);
            this.documentPageContainer.Height = docObject.InsertEmulator(docRenderer.AttachContext);

            // The canvas is moved one unit up and left so that the one-unit border lies outside
            // the page area and the page content keeps its place.
            Canvas.SetLeft(this, docObject.InsertEmulator(docRenderer.UpdateConfig) - 1);
            Canvas.SetTop(this, docObject.InsertEmulator(docRenderer.BuildDomain) - 1);

            // Two extra units make room for the one-unit border on each side; for example, a 600
            // by 800 page container gives a 602 by 802 canvas.
            this.Width = 2 + this.documentPageContainer.Width;
            this.Height = 2 + this.documentPageContainer.Height;
            this.Background = Brushes.White;

            this.viewBorder.Width = this.Width;
            this.viewBorder.Height = this.Height;
            this.viewBorder.BorderBrush = Brushes.Black;
            this.viewBorder.BorderThickness = new Thickness(1);

            // The page container is shifted one unit to sit inside the border, which matches the
            // one-unit offset subtracted when the canvas is placed.
            Canvas.SetLeft(this.documentPageContainer, 1);
            Canvas.SetTop(this.documentPageContainer, 1);

            for (int i = 0; i < this.documentPageContainer.Children.Count; i++)
            {
                PartitionStack gvPresenter = this.documentPageContainer.Children[i] as PartitionStack;
                if (gvPresenter != null)
                {
                    gvPresenter.JoinPage();
                }
            }

            // Highlights are rebuilt after the size changes because their figures are converted
            // using the new Width and Height.
            this.BuildConnection((this.lockInitialized as DeploymentProvider).SaveXmlFile);
        } // End of the JoinPage method

        /// <summary>
        /// Pages sizes changed.
        /// Updates dimensions.
        /// </summary>
        internal void ConnectSelection()
        {
            DeploymentProvider docRenderer = this.lockInitialized as DeploymentProvider;
            PdfDocumentView docObject = docRenderer.ExitDomain;
            this.documentPageContainer.Width = docObject.InsertEmulator(docRenderer.SplitTreeNode);
            this.documentPageContainer.Height = docObject.InsertEmulator(docRenderer.AttachContext);

            this.Width = 2 + this.documentPageContainer.Width;
            this.Height = 2 + this.documentPageContainer.Height;
            this.viewBorder.Width = this.Width;
            this.viewBorder.Height = this.Height;

            for (int i = 0; i < this.documentPageContainer.Children.Count; i++)
            {
                PartitionStack gvPresenter = this.documentPageContainer.Children[i] as PartitionStack;
                if (gvPresenter != null)
                {
                    gvPresenter.EnableAddin(true);
                }
            }

            // The highlight geometry depends on this.Width and this.Height, so it is rebuilt after
            // both are updated.
            this.BuildConnection((this.lockInitialized as DeploymentProvider).SaveXmlFile);
        } // End of the ConnectSelection method

        /// <summary>
        /// Gets point with PDF coordinates from given point with current presentation coordinates system.
        /// </summary>
        /// <param name="left">Left coordinate to get PDF coordinate from.</param>
        /// <param name="top">Top coordinate to get PDF coordinate from.</param>
        /// <returns>Point with PDF coordinates.</returns>
        internal override Point ExtractForm(double left, double top)
        {
            // The point is scaled by the ratio of page size to canvas size, and the canvas size
            // includes the two border units. For example, with a canvas 602 wide and a page 612
            // wide, a left of 301 gives 306. A zero Width gives infinity or NaN instead of
            // throwing.
            left = left / this.Width * (this.lockInitialized as DeploymentProvider).UncheckComponent.Page.Width;
            top = top / this.Height * (this.lockInitialized as DeploymentProvider).UncheckComponent.Page.Height;

            Point pdfPoint = new Point(left, top);
            return pdfPoint;
        } // End of the ExtractForm method

        /// <summary>
        /// Gets point with current presentation coordinates system from given point with PDF coordinates.
        /// </summary>
        /// <param name="left">Left coordinate to get current presentation coordinate from.</param>
        /// <param name="top">Top coordinate to get current presentation coordinate from.</param>
        /// <returns>Point with current presentation coordinates.</returns>
        internal Point UncheckComponent(double left, double top)
        {
            // This is the inverse of ExtractForm and uses the same whole canvas size, border
            // included. A page width of zero gives infinity or NaN.
            left = left / (this.lockInitialized as DeploymentProvider).UncheckComponent.Page.Width * this.Width;
            top = top / (this.lockInitialized as DeploymentProvider).UncheckComponent.Page.Height * this.Height;

            Point pdfPoint = new Point(left, top);
            return pdfPoint;
        } // End of the UncheckComponent method

        /// <summary>
        /// Removes delimiters.
        /// </summary>
        internal override void FreeTemplate()
        {
            DeploymentProvider docRenderer = this.lockInitialized as DeploymentProvider;

            // All page presenters are removed first, so each one appears only once after they are
            // inserted again.
            this.IncreaseActivator();

            // The index is read after the removal, so presenters are placed right after the
            // leading run of text tiles, in their original list order.
            int delimiterIndex = this.SaveXmlFile;

            int textCount = docRenderer.ConnectSelection.Count;
            for (int i = 0; i < textCount; i++)
            {
                PartitionStack docPresenter = docRenderer.ConnectSelection[i].DisableRegistry();
                // Incrementing the index after each insert keeps the presenters in the same order
                // as ConnectSelection.
                this.documentPageContainer.Children.Insert(delimiterIndex, docPresenter);
                delimiterIndex++;
            }
        } // End of the FreeTemplate method

        #endregion General

        #region Search results renderer

        /// <summary>
        /// Adds search results to render.
        /// </summary>
        /// <param name="textMarkupType">Text markup type.</param>
        /// <param name="textFragments">Text fragments, single results.</param>
        /// <param name="textIndex">Text index - index in document text.</param>
        /// <param name="textLength">Text length.</param>
        /// <param name="pageOffset">Page offset.</param>
        /// <param name="customTextData">Any data bound to text result.</param>
        internal void FindWindow(PdfTextMarkupAnnotationType textMarkupType, PdfTextFragmentCollection textFragments, int textIndex, int textLength, int pageOffset, int customTextData)
        {
            this.searchResultRenderer.ResolveNode(textMarkupType, textFragments, textIndex, textLength, pageOffset, customTextData);
        } // End of the FindWindow method

        /// <summary>
        /// Updates search results.
        /// </summary>
        internal void ListTemplate()
        {
            this.searchResultRenderer.ProcessReference();
        } // End of the ListTemplate method

        #endregion Search results renderer

        #region String search results renderer

        /// <summary>
        /// Updates string search results.
        /// </summary>
        internal void BuildConnection(System.Collections.Generic.List<PdfVisualTextSearchResult> searchResults)
        {
            // The figures are rebuilt from scratch every time, and InvalidateVisual asks WPF to
            // redraw the shape with the new geometry.
            this.stringSearchResultRenderer.CloseAssistant(searchResults);
            this.stringSearchResultRenderer.InvalidateVisual();
        } // End of the BuildConnection method

        /// <summary>
        /// Clears string search results.
        /// </summary>
        internal void ConnectToolbox()
        {
            this.stringSearchResultRenderer.LoadImage();
        } // End of the ConnectToolbox method
        #endregion String search results renderer

        /// <summary>
        /// Passes the given values to the document renderer.
        /// </summary>
        internal void ChangePlugin(int updateHandler, int nothingSelected, int selectedResults)
        {
            // The first argument is always zero; the other three values are passed on unchanged.
            lockInitialized.SortEmulator(0, updateHandler, nothingSelected, selectedResults);
        } // End of the ChangePlugin method
        #region Content - event dispatchers, re-routers etc.

        #region Handlers

        #region Operational

        #region Update models

        #region Update ranges

        /// <summary>
        /// Processes updated texts.
        /// </summary>
        /// <param name="indexesList">Indexes.</param>
        internal override void UncheckVector(IEnumerable<TreeNodeScope> indexesList)
        {
            // New tiles go in at index zero of the page container, ahead of the page presenters,
            // which is what SaveXmlFile relies on.
            this.UncheckVector(this.documentPageContainer, indexesList, 0);
        } // End of the UncheckVector method

        /// <summary>
        /// Processes removed texts.
        /// </summary>
        /// <param name="indexes">Indexes.</param>
        internal override void ChangeNode(Dictionary<long, TreeNodeScope> indexes)
        {
            this.ChangeNode(this.documentPageContainer, indexes);
        } // End of the ChangeNode method

        /// <summary>
        /// Redraws all elements.
        /// </summary>
        internal override void DisconnectBookmark()
        {
            // Tiles are rescaled first, then each page presenter is asked to redraw its own
            // content.
            this.DisconnectBookmark(this.documentPageContainer);

            for (int i = 0; i < this.documentPageContainer.Children.Count; i++)
            {
                PartitionStack pPresenter = this.documentPageContainer.Children[i] as PartitionStack;
                if (pPresenter != null)
                {
                    pPresenter.DisconnectBookmark();
                }
            }
        } // End of the DisconnectBookmark method

        /// <summary>
        /// Removes texts.
        /// </summary>
        internal override void ResolvePath()
        {
            this.ResolvePath(this.documentPageContainer);
        } // End of the ResolvePath method

        /// <summary>
        /// Removes texts from cache.
        /// </summary>
        internal override void RemoveSolution()
        {
            // Cache space is released for this container's tiles and then for each page presenter.
            this.RemoveSolution(this.documentPageContainer);

            for (int i = 0; i < this.documentPageContainer.Children.Count; i++)
            {
                PartitionStack pPresenter = this.documentPageContainer.Children[i] as PartitionStack;
                if (pPresenter != null)
                {
                    pPresenter.RemoveSolution();
                }
            }
        } // End of the RemoveSolution method

        #endregion Update ranges

        #endregion Update models

        #region Update appearance

        /// <summary>
        /// Updates parent appearance settings.
        /// </summary>
        internal override void AttachPartition(Dictionary<long, TreeNodeScope> indexes)
        {
            this.AttachPartition(this.documentPageContainer, indexes);
        } // End of the AttachPartition method

        /// <summary>
        /// Removes frames.
        /// </summary>
        internal override void SelectMethod()
        {
            this.SelectMethod(this.documentPageContainer);

            // Tiles are removed from the page container first, then each page presenter clears its
            // own frames.
            for (int i = 0; i < this.documentPageContainer.Children.Count; i++)
            {
                PartitionStack p = this.documentPageContainer.Children[i] as PartitionStack;
                if (p != null)
                {
                    p.SelectMethod();
                }
            }
        } // End of the SelectMethod method

        /// <summary>
        /// Draws frames.
        /// </summary>
        internal override void ClonePane()
        {
            this.ClonePane(this.documentPageContainer);

            for (int i = 0; i < this.documentPageContainer.Children.Count; i++)
            {
                PartitionStack p = this.documentPageContainer.Children[i] as PartitionStack;
                if (p != null)
                {
                    p.ClonePane();
                }
            }
        } // End of the ClonePane method

        /// <summary>
        /// Removes all frames and edit boxes.
        /// </summary>
        internal override void ListPane()
        {
            // Each presenter is cleared before the container is emptied, because once the
            // container is cleared the loop would find no presenters.
            for (int i = 0; i < this.documentPageContainer.Children.Count; i++)
            {
                PartitionStack p = this.documentPageContainer.Children[i] as PartitionStack;
                if (p != null)
                {
                    p.ListPane();
                }
            }

            this.documentPageContainer.Children.Clear();

            // Clearing the tile map as well keeps it in step with the empty container, so later
            // updates create new tiles instead of changing tiles that are no longer shown.
            this.previousPath.Clear();
        } // End of the ListPane method

        #endregion Update appearance

        #endregion Operational

        /// <summary>
        /// Removes presenters.
        /// </summary>
        internal void IncreaseActivator()
        {
            // The loop runs backwards so removals don't shift the indexes of children still to be
            // checked; text tiles are left in place.
            for (int i = documentPageContainer.Children.Count - 1; i >= 0; i-- )
            {
                if (documentPageContainer.Children[i] is PartitionStack)
                {
                    documentPageContainer.Children.RemoveAt(i);
                }
            }
        } // End of the IncreaseActivator method
        #endregion Handlers

        #endregion Content - event dispatchers, re-routers etc.

        #endregion Methods
    } // End of the MenuItemCollection class
} // End of the namespace
