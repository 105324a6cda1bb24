namespace MivaFen.View.Wpf
{
    using MivaFen;
    using MivaFen.Annotations;
    using MivaFen.Content;
    using MivaFen.Graphics;
    using MivaFen.View.Content;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Shapes;
    using System.Windows.Media;

    /// <summary>
    /// Represents searched text visual - highlights text that was found with search operation.
    /// </summary>
    internal class TeltanexSettings : Shape
    {
        #region Fields

        /// <summary>
        /// Glyph collection.
        /// </summary>
        private MenuItemCollection windowsStack;

        /// <summary>
        /// Graphic path - for highliting text.
        /// </summary>
        private PathGeometry path;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes new instance of the <see cref="TeltanexSettings"/> class.
        /// </summary>
        /// <param name="glyphVisuals">Glyph visual collection.</param>
        internal TeltanexSettings(MenuItemCollection glyphVisuals)
        {
            this.windowsStack = glyphVisuals;
            this.path = new PathGeometry();
            // With the Nonzero fill rule, overlapping highlight figures are filled as one area.
            this.path.FillRule = FillRule.Nonzero;
        } // End of the TeltanexSettings constructor

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets geometry of this searched character presenter.
        /// </summary>
        protected override Geometry DefiningGeometry
        {
            get
            {
                return path;
            }
        } // End of the DefiningGeometry property

        #endregion Properties

        #region Methods
        #region Helper methods

        /// <summary>
        /// Processes mouse button right up.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);

            // Both positions are reported: one relative to the pages view and one relative to the
            // page container reached through the interaction handler.
            PdfDocumentView docObject = this.windowsStack.HideStore.ExitDomain;

            (docObject.InteractionHandler as NodeEditor).RegisterSelection(e.GetPosition(docObject.PagesView), e.GetPosition((this.windowsStack.HideStore.ExitDomain.InteractionHandler.SortCommand.SortBitmap as MenuItemCollection).FreeReference));
        } // End of the OnMouseRightButtonUp method

        /// <summary>
        /// Rebuilds highlighting for the given string search results.
        /// </summary>
        /// <param name="searchResults">Search results.</param>
        internal void CloseAssistant(System.Collections.Generic.List<PdfVisualTextSearchResult> searchResults)
        {
            bool useHighlightingPath = false;
            PathVisualAppearance pva = this.windowsStack.HideStore.ExitDomain.TextSearchResultAppearance;
            if (pva != null)
            {
                this.Fill = pva.Fill;
                // Segments are stroked only when an outline is configured; without one, the
                // highlight is fill only.
                if (pva.Outline != null)
                {
                    this.Stroke = pva.Outline.Brush;
                    this.StrokeThickness = pva.Outline.Thickness;
                    this.StrokeDashArray = pva.Outline.DashStyle.Dashes;
                    useHighlightingPath = true;
                }
            }

            // Old figures are cleared before new ones are added, so repeated calls don't pile up.
            this.LoadImage();

            for (int i = 0; i < searchResults.Count; i++)
            {
                // Every result needs at least one fragment, and its first and last fragments need
                // at least one glyph, or the indexing throws.
                int ftcLastIndex = searchResults[i].TextFragments.Count - 1;
                int glsLastIndex = searchResults[i].TextFragments[ftcLastIndex].Glyphs.Count - 1;
                // The box runs from the first glyph's left corners to the last glyph's right
                // corners, so a result that wraps across lines gives one quadrilateral spanning
                // both.
                PathFigure crrpsnd = this.ResolveNode(searchResults[i].TextFragments[0].Glyphs[0].TypographicGlyphCorners[0],
                   searchResults[i].TextFragments[ftcLastIndex].Glyphs[glsLastIndex].TypographicGlyphCorners[1],
                   searchResults[i].TextFragments[ftcLastIndex].Glyphs[glsLastIndex].TypographicGlyphCorners[2],
                   searchResults[i].TextFragments[0].Glyphs[0].TypographicGlyphCorners[3],
                   useHighlightingPath);
                this.path.Figures.Add(crrpsnd);
            }
        } // End of the CloseAssistant method

        /// <summary>
        /// Clears the highlighting path.
        /// </summary>
        internal void LoadImage()
        {
            this.path.Clear();
        } // End of the LoadImage method

        /// <summary>
        /// Creates closed figure that highlights one search result.
        /// </summary>
        /// <param name="leftTop">Left top corner.</param>
        /// <param name="rightTop">Right top corner.</param>
        /// <param name="rightBottom">Right bottom corner.</param>
        /// <param name="leftBottom">Left bottom corner.</param>
        /// <param name="useHighlightingPath">Whether figure segments are stroked.</param>
        /// <returns>Highlighting figure.</returns>
        private PathFigure ResolveNode(PdfPoint leftTop, PdfPoint rightTop, PdfPoint rightBottom, PdfPoint leftBottom, bool useHighlightingPath)
        {
            // The corners are converted with the current canvas size, so the figures must be
            // rebuilt whenever that size changes.
            Point ptLT = this.windowsStack.UncheckComponent(leftTop.X, leftTop.Y);
            Point ptRT = this.windowsStack.UncheckComponent(rightTop.X, rightTop.Y);
            Point ptRB = this.windowsStack.UncheckComponent(rightBottom.X, rightBottom.Y);
            Point ptLB = this.windowsStack.UncheckComponent(leftBottom.X, leftBottom.Y);
            PathFigure pthFigure = new PathFigure()
            {
                StartPoint = ptLT,
                IsClosed = true,
                Segments = 
                {
                    new LineSegment(ptRT, useHighlightingPath),
                    new LineSegment(ptRB, useHighlightingPath),
                    new LineSegment(ptLB, useHighlightingPath)
                }
            };

            return pthFigure;
        } // End of the ResolveNode method

        #endregion Helper methods

        #endregion Methods
    } // End of the TeltanexSettings class
} // End of the namespace
