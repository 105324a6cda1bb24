/*
 * Draws a text selection or text markup annotation as WPF geometry over the glyphs of a run of
 * text fragments. FindView picks the appearance for the markup type, styles the shape, clears the
 * old geometry and adds one figure for each fragment it covers. CreateFigure builds each figure
 * from four corners mapped through the owner's ClearQueue. Highlight and the -1 value become
 * quadrilaterals that are filled but not stroked; underline, squiggly and strikeout become single
 * open stroked lines. A right-button release is forwarded to the document view's interaction
 * handler.
 */
namespace MivaFen.View.Wpf
{
    using System.Windows;
    using System.Windows.Media;
    using MivaFen.Annotations;
    using MivaFen.Content;
    using MivaFen.Graphics;

    internal class ConnectionSettings : System.Windows.Shapes.Shape
    {
        private DockingPaneOptions owner;
        private PathGeometry geometry;
        private PdfTextMarkupAnnotationType markupType;

        internal ConnectionSettings(DockingPaneOptions owner)
        {
            this.owner = owner;
            this.geometry = new PathGeometry();
            // Nonzero filling makes overlapping quadrilaterals fill as one area; with even-odd
            // filling, the overlap of two neighbouring figures would be left empty.
            this.geometry.FillRule = FillRule.Nonzero;
        }

        private PathVisualAppearance CurrentAppearance
        {
            get
            {
                // Starts from the text selection appearance and swaps in the document view's
                // default for each of the four markup types; any other value, such as -1 cast to
                // the type, keeps the selection appearance.
                PathVisualAppearance appearance = this.owner.DisconnectSelection.ChangeToolbar.TextSelectionAppearance;

                switch (this.markupType)
                {
                    case PdfTextMarkupAnnotationType.Highlight:

                        appearance = this.owner.DisconnectSelection.ChangeToolbar.DefaultHighlightAnnotationAppearance;

                        break;

                    case PdfTextMarkupAnnotationType.Underline:

                        appearance = this.owner.DisconnectSelection.ChangeToolbar.DefaultUnderlineAnnotationAppearance;

                        break;

                    case PdfTextMarkupAnnotationType.Squiggly:

                        appearance = this.owner.DisconnectSelection.ChangeToolbar.DefaultSquigglyAnnotationAppearance;

                        break;

                    case PdfTextMarkupAnnotationType.StrikeOut:

                        appearance = this.owner.DisconnectSelection.ChangeToolbar.DefaultStrikeoutAnnotationAppearance;

                        break;
                }

                return appearance;
            }
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                return this.geometry;
            }
        }

        protected override void OnMouseRightButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);

            // The click position is passed twice: once relative to the pages view and once
            // relative to the SelectToolbox of the DockingPaneOptions behind the handler's
            // AttachReference.
            PdfDocumentView documentView = this.owner.DisconnectSelection.ChangeToolbar;
            (documentView.InteractionHandler as SelectionAttribute).ReplacePlugin(e.GetPosition(documentView.PagesView), e.GetPosition((documentView.InteractionHandler.AttachReference.ShowAssistant as DockingPaneOptions).SelectToolbox));
        }

        /// <summary>
        /// startGlyph indexes into startFragment and endGlyph into endFragment, and both glyphs are
        /// inside the drawn area.
        /// </summary>
        internal void FindView(PdfTextMarkupAnnotationType markupType, PdfTextFragmentCollection fragments, int startFragment, int startGlyph, int endFragment, int endGlyph)
        {
            this.markupType = markupType;
            PathVisualAppearance appearance = this.CurrentAppearance;
            this.Fill = (Brush)appearance.Fill;

            // Without an outline, the stroke properties keep whatever values they had before.
            if (appearance.Outline != null)
            {
                this.Stroke = appearance.Outline.Brush;
                this.StrokeThickness = appearance.Outline.Thickness;
                this.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
            }

            // If any index is -1, nothing is cleared or added, so the geometry from the previous
            // call stays visible.
            if (startFragment != -1 && startGlyph != -1 && endFragment != -1 && endGlyph != -1)
            {
                this.EnableNetwork();

                // Within one fragment, a single figure runs from corners 0 and 3 of the start
                // glyph to corners 1 and 2 of the end glyph.
                if (startFragment == endFragment)
                {
                    var firstSegment = this.CreateFigure(fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[0], fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[1], fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[2], fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[3]);
                    this.geometry.Figures.Add(firstSegment);
                }
                else
                {
                    // The first figure runs from the start glyph to the last glyph of
                    // startFragment. Whole fragments in between use their own corners, and the
                    // last figure runs from glyph 0 of endFragment to the end glyph; for example,
                    // fragments 2 to 5 give figures for 2, 3, 4 and 5.
                    var firstSegment = this.CreateFigure(fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[0], fragments[startFragment].Glyphs[fragments[startFragment].Glyphs.Count - 1].TypographicGlyphCorners[1], fragments[startFragment].Glyphs[fragments[startFragment].Glyphs.Count - 1].TypographicGlyphCorners[2], fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[3]);

                    this.geometry.Figures.Add(firstSegment);

                    for (int i = startFragment + 1; i < endFragment; i++)
                    {
                        var middleSegment = this.CreateFigure(fragments[i].TypographicFragmentCorners[0], fragments[i].TypographicFragmentCorners[1], fragments[i].TypographicFragmentCorners[2], fragments[i].TypographicFragmentCorners[3]);
                        this.geometry.Figures.Add(middleSegment);
                    }

                    var lastSegment = this.CreateFigure(fragments[endFragment].Glyphs[0].TypographicGlyphCorners[0], fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[1], fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[2], fragments[endFragment].Glyphs[0].TypographicGlyphCorners[3]);
                    this.geometry.Figures.Add(lastSegment);
                }
            }
        }

        /// <summary>
        /// Removes every figure; FindView calls it before adding new ones.
        /// </summary>
        internal void EnableNetwork()
        {
            this.geometry.Clear();
        }

        /// <summary>
        /// As FindView passes them, corners 0 and 3 are on the start side of a glyph or fragment
        /// and corners 1 and 2 are on the end side.
        /// </summary>
        private PathFigure CreateFigure(PdfPoint corner1, PdfPoint corner2, PdfPoint corner3, PdfPoint corner4)
        {
            Point startPoint = this.owner.ClearQueue(corner1.X, corner1.Y);
            Point secondPoint = this.owner.ClearQueue(corner2.X, corner2.Y);
            Point thirdPoint = this.owner.ClearQueue(corner3.X, corner3.Y);
            Point fourthPoint = this.owner.ClearQueue(corner4.X, corner4.Y);

            PathFigure figure = new PathFigure();

            // The segments are added with isStroked false, so only the Fill shows, even if a
            // stroke is set.
            if ((int)this.markupType == -1 || this.markupType == PdfTextMarkupAnnotationType.Highlight)
            {
                figure.StartPoint = startPoint;
                figure.IsClosed = true;
                figure.Segments.Add(new LineSegment(secondPoint, false));
                figure.Segments.Add(new LineSegment(thirdPoint, false));
                figure.Segments.Add(new LineSegment(fourthPoint, false));
            }
            else
            {
                switch (this.markupType)
                {
                    case PdfTextMarkupAnnotationType.Underline:
                    case PdfTextMarkupAnnotationType.Squiggly:

                        // Underline and squiggly draw the same straight stroked line from corner 0
                        // to corner 1.
                        figure.StartPoint = startPoint;
                        figure.IsClosed = false;
                        figure.Segments.Add(new LineSegment(secondPoint, true));

                        break;

                    case PdfTextMarkupAnnotationType.StrikeOut:

                        // Strikeout joins the midpoint of corners 0 and 3 to the midpoint of
                        // corners 1 and 2; for mapped corners (0,0), (10,0), (10,4), (0,4) the
                        // line runs from (0,2) to (10,2).
                        var start = new Point((startPoint.X + fourthPoint.X) / 2, (startPoint.Y + fourthPoint.Y) / 2);
                        var end = new Point((secondPoint.X + thirdPoint.X) / 2, (secondPoint.Y + thirdPoint.Y) / 2);

                        figure.StartPoint = start;
                        figure.IsClosed = false;
                        figure.Segments.Add(new LineSegment(end, true));

                        break;
                }
            }

            return figure;
        }
    }
}
