/*
 * Draws search-hit highlights over one page. For each search result it adds one closed four-sided
 * figure to a shared PathGeometry, which WPF renders as this shape. EnableControl takes the fill
 * and optional outline from the view's TextSearchResultAppearance, clears old figures through
 * ConnectStub, then builds one figure per result via CreateFigure. CreateFigure maps each
 * page-space corner into the owner's canvas space with the owner's FormatTextFile. A right mouse
 * button release is passed to the interaction handler, with the pointer position given in two
 * coordinate spaces.
 */
namespace MivaFen.View.Wpf
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using MivaFen.Annotations;
    using MivaFen.Content;
    using MivaFen.Graphics;
    using MivaFen.View.Annotations;
    using MivaFen.View.Content;

    internal class BookmarkTree : Shape
    {
        private FunctionContext owner;

        /// <summary>
        /// The single geometry returned by DefiningGeometry; its figure list is cleared and
        /// refilled in place rather than replaced.
        /// </summary>
        private PathGeometry geometry;

        internal BookmarkTree(FunctionContext owner)
        {
            this.owner = owner;
            geometry = new PathGeometry();
            // With Nonzero, areas where same-direction highlight figures overlap stay filled
            // instead of turning into holes as they would under EvenOdd.
            geometry.FillRule = FillRule.Nonzero;
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                return geometry;
            }
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            // The handler gets the release point relative to the view's pages panel and relative
            // to the content canvas of the page that the handler's UpdateWindow currently refers
            // to.
            PdfDocumentView view = owner.RemoveAction.ReplaceSelection;
            (view.InteractionHandler as TextFileContext).UnregisterMethod(
                e.GetPosition(view.PagesView),
                e.GetPosition(
                    (view.InteractionHandler.UpdateWindow.EnableForm
                        as FunctionContext)
                            .ReplaceAssistant));
        }

        internal void
        EnableControl(List<PdfVisualTextSearchResult> results)
        {
            // Stays false when there is no appearance or it has no outline, so CreateFigure then
            // builds segments that are not stroked.
            var hasOutline = false;
            PathVisualAppearance appearance =
                this.owner.RemoveAction.ReplaceSelection
                    .TextSearchResultAppearance;

            if (appearance != null)
            {
                Fill = appearance.Fill;

                if (appearance.Outline != null)
                {
                    Stroke = appearance.Outline.Brush;
                    StrokeThickness = appearance.Outline.Thickness;
                    StrokeDashArray = appearance.Outline.DashStyle.Dashes;
                    hasOutline = true;
                }
            }

            // Removes the figures from the previous call first; with an empty results list the
            // shape ends up drawing nothing.
            ConnectStub();

            for (var i = 0; i < results.Count; i++)
            {
                // Each result needs at least one fragment, and its last fragment needs at least
                // one glyph, because these indexes are used without checks.
                var lastFragment = results[i].TextFragments.Count - 1;
                var lastGlyph = results[i].TextFragments[lastFragment].Glyphs.Count - 1;

                // The quadrilateral runs from the first glyph's corners 0 and 3 to the last
                // glyph's corners 1 and 2, so a hit that spans several fragments is drawn as one
                // shape.
                PathFigure figure = CreateFigure(
                    results[i].TextFragments[0].Glyphs[0]
                    .TypographicGlyphCorners[0],
                    results[i].TextFragments[lastFragment].Glyphs[lastGlyph]
                    .TypographicGlyphCorners[1],
                    results[i].TextFragments[lastFragment].Glyphs[lastGlyph]
                    .TypographicGlyphCorners[2],
                    results[i].TextFragments[0].Glyphs[0]
                    .TypographicGlyphCorners[3], hasOutline);

                geometry.Figures.Add(figure);
            }
        }

        /// <summary>
        /// Removes every figure. GenerateAspect in FunctionContext refills them, and FormatDatabase
        /// calls this alone to hide the highlights.
        /// </summary>
        internal void ConnectStub()
        {
            geometry.Clear();
        }

        private PathFigure CreateFigure(
            PdfPoint corner1, PdfPoint corner2,
            PdfPoint corner3, PdfPoint corner4,
            bool isStroked)
        {
            // Page-to-canvas scaling: with a 612-unit page width and an owner Width of 918, a
            // corner at x = 100 lands at x = 150.
            Point start = this.owner.FormatTextFile(
                corner1.X, corner1.Y);

            Point second = this.owner.FormatTextFile(corner2.X, corner2.Y);

            Point third = this.owner.FormatTextFile(
                corner3.X, corner3.Y);

            Point fourth = this.owner.FormatTextFile(
                corner4.X, corner4.Y);

            // IsClosed adds the edge from the fourth point back to the start, so three line
            // segments are enough for four sides.
            return new PathFigure
            {
                StartPoint = start,
                IsClosed = true,
                Segments =
                {
                    new LineSegment(second, isStroked),
                    new LineSegment(third, isStroked),
                    new LineSegment(fourth, isStroked)
                }
            };
        }
    }
}
