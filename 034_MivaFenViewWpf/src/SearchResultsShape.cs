/*
 * Draws the highlights for text search hits on a page as one path geometry, with one closed
 * quadrilateral per hit. Each quadrilateral is converted from page units into the owning
 * PageView's coordinates. Fill and outline come from the document view's search-result appearance
 * when the owner's viewer is a document view. A right-button release over the shape passes the
 * click positions to the active content selection assistant.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.View.Content;

namespace MivaFen.View.Wpf
{
    internal class SearchResultsShape : Shape
    {
        PageView owner;
        PathGeometry geometry;

        internal SearchResultsShape(PageView owner)
        {
            this.owner = owner;
            geometry = new PathGeometry();
            // Nonzero fills overlapping hit boxes as one area instead of leaving holes where they
            // overlap, as EvenOdd would.
            geometry.FillRule = FillRule.Nonzero;
        }

        protected override Geometry DefiningGeometry => geometry;

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            PdfDocumentView documentView = owner.Item.Viewer as PdfDocumentView;
            if (documentView != null)
            {
                ContentSelectionAssistant handler = documentView.ActiveInteractionHandler as ContentSelectionAssistant;
                if (handler != null)
                    handler.RaiseTextSelect(e.GetPosition(documentView.PagesView), e.GetPosition((handler.PageContainer.View as PageView).PageCanvas));
            }
        }

        internal void ShowResults(List<PdfVisualTextSearchResult> results)
        {
            // Segments are stroked only when the appearance defines an outline.
            bool outlined = false;
            PdfDocumentView view = owner.Item.Viewer as PdfDocumentView;
            if (view != null)
            {
                PathVisualAppearance appearance = view.TextSearchResultAppearance;
                if (appearance != null)
                {
                    Fill = appearance.Fill;
                    if ((object)appearance.Outline != null)
                    {
                        Stroke = appearance.Outline.Brush;
                        StrokeThickness = appearance.Outline.Thickness;
                        StrokeDashArray = appearance.Outline.DashStyle.Dashes;
                        outlined = true;
                    }
                }
                // Old figures are cleared before rebuilding; when the viewer is not a document
                // view, the shape is left unchanged.
                Clear();
                int i = 0;
                while (i < results.Count)
                {
                    // Each hit needs at least one fragment with at least one glyph. Corners 0 and
                    // 3 come from the first glyph and corners 1 and 2 from the last, so a hit that
                    // spans several lines still yields a single quadrilateral.
                    int lastFragment = results[i].TextFragments.Count - 1;
                    int lastGlyph = results[i].TextFragments[lastFragment].Glyphs.Count - 1;
                    PathFigure figure = CreateFigure(results[i].TextFragments[0].Glyphs[0].TypographicGlyphCorners[0], results[i].TextFragments[lastFragment].Glyphs[lastGlyph].TypographicGlyphCorners[1], results[i].TextFragments[lastFragment].Glyphs[lastGlyph].TypographicGlyphCorners[2], results[i].TextFragments[0].Glyphs[0].TypographicGlyphCorners[3], outlined);
                    geometry.Figures.Add(figure);
                    i++;
                }
            }
        }

        internal void Clear()
        {
            geometry.Clear();
        }

        private PathFigure CreateFigure(PdfPoint corner1, PdfPoint corner2, PdfPoint corner3, PdfPoint corner4, bool stroked)
        {
            // FromPageUnits scales by the owner's current Width and Height, so results must be
            // shown again after a resize.
            Point start = owner.FromPageUnits(corner1.X, corner1.Y);
            Point second = owner.FromPageUnits(corner2.X, corner2.Y);
            Point third = owner.FromPageUnits(corner3.X, corner3.Y);
            Point fourth = owner.FromPageUnits(corner4.X, corner4.Y);
            return new PathFigure
            {
                StartPoint = start,
                IsClosed = true,
                Segments =
                {
                    new LineSegment(second, stroked),
                    new LineSegment(third, stroked),
                    new LineSegment(fourth, stroked)
                }
            };
        }
    }
}
