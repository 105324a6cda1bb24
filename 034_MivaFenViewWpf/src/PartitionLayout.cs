/*
 * A WPF shape that draws a text selection or a text-markup preview over a page view as one path
 * geometry. ProcessSelection records the markup type, takes fill and outline from the matching
 * appearance of the owning PdfDocumentView, clears the geometry and adds one figure per selected
 * line. CreateFigure maps glyph or fragment corners to view points through the page view and
 * shapes each figure by markup type: filled quads for selection and highlight, an edge line for
 * underline and squiggly, a middle line for strikeout. A right-button release is passed on to the
 * active interaction handler.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// The shape that represents user selection of text fragments.
    /// </summary>
    class PartitionLayout : Shape
    {
        /// <summary>
        /// A cast of -1, outside the markup values the switches test, stands for a plain selection
        /// without markup; it selects the selection appearance and the filled quad shape.
        /// </summary>
        private const PdfTextMarkupAnnotationType NoMarkup = (PdfTextMarkupAnnotationType)(-1);

        private readonly PathGeometry geometry;
        private PdfTextMarkupAnnotationType markupType;

        private readonly AssemblyStream pageView;

        internal PartitionLayout(AssemblyStream pageView)
        {
            this.pageView = pageView;
            this.geometry = new PathGeometry();
            // Nonzero fill keeps overlapping figures with the same winding filled instead of
            // cancelling each other out.
            this.geometry.FillRule = FillRule.Nonzero;
        }

        /// <summary>
        /// Starts from TextSelectionAppearance and replaces it for the four markup types, so
        /// NoMarkup and any other value keep the selection look; null when the page view's ListMenu
        /// is not a PdfDocumentView.
        /// </summary>
        private PathVisualAppearance Appearance
        {
            get
            {
                PathVisualAppearance appearance = null;

                PdfDocumentView view = this.pageView.ReduceStore.ListMenu as PdfDocumentView;
                if (view != null)
                {
                    appearance = view.TextSelectionAppearance;

                    switch (this.markupType)
                    {
                        case PdfTextMarkupAnnotationType.Highlight:
                            appearance = view.DefaultHighlightAnnotationAppearance;
                            break;
                        case PdfTextMarkupAnnotationType.Underline:
                            appearance = view.DefaultUnderlineAnnotationAppearance;
                            break;
                        case PdfTextMarkupAnnotationType.Squiggly:
                            appearance = view.DefaultSquigglyAnnotationAppearance;
                            break;
                        case PdfTextMarkupAnnotationType.Strikeout:
                            appearance = view.DefaultStrikeoutAnnotationAppearance;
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
                return this.geometry;
            }
        }

        protected override void OnMouseRightButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);

            PdfDocumentView view = this.pageView.ReduceStore.ListMenu as PdfDocumentView;

            if (view != null)
            {
                ResourceAttribute handler = view.ActiveInteractionHandler as ResourceAttribute;
                // Passes the pointer position relative to the document's pages view and relative
                // to the visual of the handler's DisposeTemplate page.
                handler.UnregisterMenuItem(e.GetPosition(view.PagesView), e.GetPosition((handler.DisposeTemplate.QuoteProject as AssemblyStream).RebuildMenu));
            }
        }

        internal void ProcessSelection(PdfTextMarkupAnnotationType type, PdfTextFragmentCollection fragments, int startFragment, int startGlyph, int endFragment, int endGlyph)
        {
            // markupType must be set before Appearance is read and before CreateFigure runs,
            // because both branch on it.
            this.markupType = type;

            PathVisualAppearance appearance = this.Appearance;

            this.Fill = appearance.Fill;

            // Without an outline, the stroke settings from an earlier call stay as they were.
            if (appearance.Outline != null)
            {
                this.Stroke = appearance.Outline.Brush;
                this.StrokeThickness = appearance.Outline.Thickness;
                this.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
            }

            // Any index of -1 means no selection; then nothing is drawn and the geometry is not
            // cleared, so figures from an earlier call remain.
            if (startFragment != -1 && startGlyph != -1 && endFragment != -1 && endGlyph != -1)
            {
                this.ShowCondition();

                // Selection within one fragment: one figure from the start glyph's leading corners
                // 0 and 3 to the end glyph's trailing corners 1 and 2.
                if (startFragment == endFragment)
                {
                    PathFigure figure = this.CreateFigure(fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[0],
                        fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[1],
                        fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[2],
                        fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[3]);

                    this.geometry.Figures.Add(figure);
                    return;
                }

                // Across fragments the first one is covered from the start glyph to its last
                // glyph, each one in between whole, and the last from its first glyph to the end
                // glyph; startFragment 2 and endFragment 5 give four figures: part of 2, all of 3
                // and 4, and part of 5.
                PathFigure firstLineFigure = this.CreateFigure(fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[0],
                    fragments[startFragment].Glyphs[fragments[startFragment].Glyphs.Count - 1].TypographicGlyphCorners[1],
                    fragments[startFragment].Glyphs[fragments[startFragment].Glyphs.Count - 1].TypographicGlyphCorners[2],
                    fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[3]);

                this.geometry.Figures.Add(firstLineFigure);

                for (int i = startFragment + 1; i < endFragment; i++)
                {
                    PathFigure lineFigure = this.CreateFigure(fragments[i].TypographicFragmentCorners[0],
                        fragments[i].TypographicFragmentCorners[1],
                        fragments[i].TypographicFragmentCorners[2],
                        fragments[i].TypographicFragmentCorners[3]);

                    this.geometry.Figures.Add(lineFigure);
                }

                PathFigure lastLineFigure = this.CreateFigure(fragments[endFragment].Glyphs[0].TypographicGlyphCorners[0],
                    fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[1],
                    fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[2],
                    fragments[endFragment].Glyphs[0].TypographicGlyphCorners[3]);

                this.geometry.Figures.Add(lastLineFigure);
            }
        }

        internal void ShowCondition()
        {
            // Removes the figures only; fill and stroke settings are kept.
            this.geometry.Clear();
        }

        private PathFigure CreateFigure(PdfPoint corner0, PdfPoint corner1, PdfPoint corner2, PdfPoint corner3)
        {
            // Each PdfPoint corner is mapped through the page view's ExitComponent to a WPF point
            // in this shape's space.
            Point point0 = this.pageView.ExitComponent(corner0.X, corner0.Y);
            Point point1 = this.pageView.ExitComponent(corner1.X, corner1.Y);
            Point point2 = this.pageView.ExitComponent(corner2.X, corner2.Y);
            Point point3 = this.pageView.ExitComponent(corner3.X, corner3.Y);

            PathFigure figure = new PathFigure();

            // A closed quad whose segments are added with isStroked false, so its edges are not
            // outlined and only the fill shows.
            if (this.markupType == NoMarkup ||
                this.markupType == PdfTextMarkupAnnotationType.Highlight)
            {
                figure.StartPoint = point0;
                figure.IsClosed = true;
                figure.Segments.Add(new LineSegment(point1, false));
                figure.Segments.Add(new LineSegment(point2, false));
                figure.Segments.Add(new LineSegment(point3, false));
            }
            else
            {
                switch (this.markupType)
                {
                    // Underline and squiggly draw one open, stroked line from corner 0 to corner
                    // 1.
                    case PdfTextMarkupAnnotationType.Underline:
                    case PdfTextMarkupAnnotationType.Squiggly:
                        figure.StartPoint = point0;
                        figure.IsClosed = false;
                        figure.Segments.Add(new LineSegment(point1, true));
                        break;
                    case PdfTextMarkupAnnotationType.Strikeout:
                        // Strikeout runs between the midpoints of the 0–3 and 1–2 edges: with
                        // point0 (10,20), point3 (10,30), point1 (50,20) and point2 (50,30), the
                        // line goes from (10,25) to (50,25).
                        Point pointA = new Point((point0.X + point3.X) / 2, (point0.Y + point3.Y) / 2);
                        Point pointB = new Point((point1.X + point2.X) / 2, (point1.Y + point2.Y) / 2);

                        figure.StartPoint = pointA;
                        figure.IsClosed = false;
                        figure.Segments.Add(new LineSegment(pointB, true));
                        break;
                }
            }

            // For a markup type that no branch covers, the figure comes back with no segments.
            return figure;
        }
    }
}
