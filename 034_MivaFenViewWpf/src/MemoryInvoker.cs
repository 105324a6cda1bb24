/*
 * A WPF Shape that draws text-search hits on an owning DockingPaneOptions as one closed four-sided
 * figure per result. BatchBuild takes its fill and optional outline from the view's
 * TextSearchResultAppearance. It then clears the geometry and adds a figure for each result, with
 * corners converted through the owner's ClearQueue. A right-click hands two pointer positions to
 * the interaction handler.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MivaFen.View;
using MivaFen.View.Content;

namespace MivaFen.View.Wpf
{
    internal class MemoryInvoker : Shape
    {
        private DockingPaneOptions ownerCanvas;
        private PathGeometry geometry;
        internal MemoryInvoker(DockingPaneOptions ownerCanvas)
        {
            this.ownerCanvas = ownerCanvas;
            geometry = new PathGeometry();
            // With the Nonzero rule, areas where figures overlap with the same winding stay filled
            // rather than cancelling out.
            geometry.FillRule = FillRule.Nonzero;
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                return geometry;
            }
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e) {
            base.OnMouseRightButtonUp(e);
            // Both casts assume the interaction handler is a SelectionAttribute and that its
            // attached reference's ShowAssistant is a DockingPaneOptions. Otherwise an
            // InvalidCastException is thrown.
            var pdfDocumentView = ownerCanvas.DisconnectSelection.ChangeToolbar;
            ((SelectionAttribute)pdfDocumentView.InteractionHandler).ReplacePlugin(e.GetPosition(pdfDocumentView.PagesView), e.GetPosition(((DockingPaneOptions)pdfDocumentView.InteractionHandler.AttachReference.ShowAssistant).SelectToolbox));
        }

        internal void BatchBuild(List<PdfVisualTextSearchResult> searchResults)
        {
            // Edges are stroked only when the appearance has an Outline. Fill and stroke keep
            // earlier values when the appearance is null.
            var doHighlightAsOutline = false;
            var textSearchResultAppearance = ownerCanvas.DisconnectSelection.ChangeToolbar.TextSearchResultAppearance;
            if (textSearchResultAppearance != null)
            {
                Fill = textSearchResultAppearance.Fill;
                if (textSearchResultAppearance.Outline != null)
                {
                    Stroke = textSearchResultAppearance.Outline.Brush;
                    StrokeThickness = textSearchResultAppearance.Outline.Thickness;
                    StrokeDashArray = textSearchResultAppearance.Outline.DashStyle.Dashes;
                    doHighlightAsOutline = true;
                }
            }

            // Clears the geometry first, so each call replaces earlier highlights, and an empty
            // list leaves nothing drawn.
            SortOutline();
            for (int i = 0; i < searchResults.Count; i++)
            {
                // Each result needs at least one fragment with at least one glyph. An empty list
                // gives index -1 and the indexer throws.
                var fragIndex1 = searchResults[i].TextFragments.Count - 1;
                var glyphIndex1 = searchResults[i].TextFragments[fragIndex1].Glyphs.Count - 1;
                // The figure spans from the first glyph of the first fragment (corners 0 and 3) to
                // the last glyph of the last fragment (corners 1 and 2).
                var figure = FindView(searchResults[i].TextFragments[0].Glyphs[0].TypographicGlyphCorners[0], searchResults[i].TextFragments[fragIndex1].Glyphs[glyphIndex1].TypographicGlyphCorners[1], searchResults[i].TextFragments[fragIndex1].Glyphs[glyphIndex1].TypographicGlyphCorners[2], searchResults[i].TextFragments[0].Glyphs[0].TypographicGlyphCorners[3], doHighlightAsOutline);
                geometry.Figures.Add(figure);
            }
        }

        internal void SortOutline()
        {
            geometry.Clear();
        }

        private PathFigure FindView(Graphics.PdfPoint topLeft, Graphics.PdfPoint topRight, Graphics.PdfPoint bottomRight, Graphics.PdfPoint bottomLeft, bool isStroked)
        {
            Point point1 = ownerCanvas.ClearQueue(topLeft.X, topLeft.Y);
            Point point2 = ownerCanvas.ClearQueue(topRight.X, topRight.Y);
            Point point3 = ownerCanvas.ClearQueue(bottomRight.X, bottomRight.Y);
            Point point4 = ownerCanvas.ClearQueue(bottomLeft.X, bottomLeft.Y);

            var figure = new PathFigure();
            // IsClosed adds the closing edge back to the start point, so three line segments
            // complete the quadrilateral.
            figure.StartPoint = point1;
            figure.IsClosed = true;
            figure.Segments.Add(new LineSegment(point2, isStroked));
            figure.Segments.Add(new LineSegment(point3, isStroked));
            figure.Segments.Add(new LineSegment(point4, isStroked));

            return figure;
        }
    }

}
