/*
 * A WPF Shape that paints either a text selection or a text markup annotation over a range of
 * glyphs on one page. InsertAspect records the markup type, takes brushes from the document view's
 * appearance for that type, and rebuilds one shared PathGeometry. It adds one figure per fragment
 * the range touches, each figure built from glyph or fragment corners that the page control
 * converts to screen points. The markup type also decides the shape of each figure: a filled
 * quadrilateral, an edge line, or a midline. A right click is passed to the document view's
 * selection handler.
 */
namespace MivaFen.View.Wpf
{
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using MivaFen.Annotations;
    using MivaFen.Content;

    internal class RegistrySet : Shape
    {
        /// <summary>
        /// Supplies both the document view, for appearances and interaction, and the conversion
        /// from page coordinates to control points.
        /// </summary>
        IconInvoker pageControl;

        /// <summary>
        /// One geometry is reused across calls. The Nonzero rule fills overlapping figures as a
        /// union instead of cutting holes where they overlap.
        /// </summary>
        PathGeometry geometry;

        /// <summary>
        /// A value cast from -1 means a plain selection. Both SelectionAppearance and CreateFigure
        /// read this field.
        /// </summary>
        PdfTextMarkupAnnotationType markupType;

        internal RegistrySet(IconInvoker pageControl)
        {
            this.pageControl = pageControl;
            geometry = new PathGeometry();
            geometry.FillRule = FillRule.Nonzero;
        }

        /// <summary>
        /// Any markup type without its own case, including the -1 selection value, falls back to
        /// TextSelectionAppearance.
        /// </summary>
        private PathVisualAppearance SelectionAppearance
        {
            get
            {
                PathVisualAppearance appearance = pageControl.ReduceToolbox.ReduceTemplate.TextSelectionAppearance;
                switch (markupType)
                {
                    case PdfTextMarkupAnnotationType.Highlight:
                        appearance = pageControl.ReduceToolbox.ReduceTemplate.DefaultHighlightAnnotationAppearance;
                        break;
                    case PdfTextMarkupAnnotationType.Underline:
                        appearance = pageControl.ReduceToolbox.ReduceTemplate.DefaultUnderlineAnnotationAppearance;
                        break;
                    case PdfTextMarkupAnnotationType.Squiggly:
                        appearance = pageControl.ReduceToolbox.ReduceTemplate.DefaultSquigglyAnnotationAppearance;
                        break;
                    case PdfTextMarkupAnnotationType.Strikeout:
                        appearance = pageControl.ReduceToolbox.ReduceTemplate.DefaultStrikeoutAnnotationAppearance;
                        break;
                }

                return appearance;
            }
        }

        /// <summary>
        /// Returns the live geometry object, so figures added or cleared later change what is
        /// drawn.
        /// </summary>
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
            PdfDocumentView documentView = pageControl.ReduceToolbox.ReduceTemplate;
            (documentView.InteractionHandler as SelectionStack).DisconnectMethod(e.GetPosition(documentView.PagesView), e.GetPosition((documentView.InteractionHandler.DisableDialog.JoinToolbar as IconInvoker).UnregisterMenuItem));
        }

        internal void InsertAspect(PdfTextMarkupAnnotationType markupType, PdfTextFragmentCollection fragments, int startFragment, int startGlyph, int endFragment, int endGlyph)
        {
            // Must be set before reading SelectionAppearance and before any CreateFigure call,
            // because both depend on it.
            this.markupType = markupType;
            PathVisualAppearance appearance = SelectionAppearance;
            Fill = (Brush)appearance.Fill;
            // With no outline, Stroke and its settings keep whatever values an earlier call gave
            // them.
            if (appearance.Outline != null)
            {
                Stroke = appearance.Outline.Brush;
                StrokeThickness = appearance.Outline.Thickness;
                StrokeDashArray = appearance.Outline.DashStyle.Dashes;
            }

            // If any index is -1, the geometry is neither cleared nor rebuilt, so the earlier
            // figures stay while the brushes change.
            if (startFragment != -1 && startGlyph != -1 && endFragment != -1 && endGlyph != -1)
            {
                // Clearing first ensures that only the current range is shown.
                EnableFile();
                System.Windows.Media.PathFigure figure;
                // Within one fragment, corners 0 and 3 of the start glyph and corners 1 and 2 of
                // the end glyph bound the range. Selecting glyphs 2 to 5 therefore yields a single
                // quadrilateral spanning glyph 2 through glyph 5.
                if (startFragment == endFragment)
                {
                    figure = CreateFigure(fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[0], fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[1], fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[2], fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[3]);
                    geometry.Figures.Add(figure);
                }
                else
                {
                    // The start fragment is covered from startGlyph to its last glyph. Each
                    // fragment strictly between start and end is covered whole by its fragment
                    // corners, and the end fragment from glyph 0 to endGlyph. For startFragment 1
                    // and endFragment 4, that makes four figures.
                    System.Windows.Media.PathFigure firstFigure = CreateFigure(fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[0], fragments[startFragment].Glyphs[fragments[startFragment].Glyphs.Count - 1].TypographicGlyphCorners[1], fragments[startFragment].Glyphs[fragments[startFragment].Glyphs.Count - 1].TypographicGlyphCorners[2], fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[3]);
                    geometry.Figures.Add(firstFigure);
                    System.Windows.Media.PathFigure lastFigure;
                    for (int fragmentIndex = startFragment + 1; fragmentIndex < endFragment; fragmentIndex++)
                    {
                        System.Windows.Media.PathFigure middleFigure = CreateFigure(fragments[fragmentIndex].TypographicFragmentCorners[0], fragments[fragmentIndex].TypographicFragmentCorners[1], fragments[fragmentIndex].TypographicFragmentCorners[2], fragments[fragmentIndex].TypographicFragmentCorners[3]);
                        geometry.Figures.Add(middleFigure);
                    }

                    lastFigure = CreateFigure(fragments[endFragment].Glyphs[0].TypographicGlyphCorners[0], fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[1], fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[2], fragments[endFragment].Glyphs[0].TypographicGlyphCorners[3]);
                    geometry.Figures.Add(lastFigure);
                }
            }
        }

        internal void EnableFile()
        {
            geometry.Clear();
        }

        /// <summary>
        /// Converts each page corner to a control point through SplitLine, then shapes the figure
        /// according to markupType. A type with no matching branch gets a figure with no segments.
        /// </summary>
        private PathFigure CreateFigure(MivaFen.Graphics.PdfPoint firstCorner, MivaFen.Graphics.PdfPoint secondCorner, MivaFen.Graphics.PdfPoint thirdCorner, MivaFen.Graphics.PdfPoint fourthCorner)
        {
            Point firstPoint = pageControl.SplitLine(firstCorner.X, firstCorner.Y);
            Point secondPoint = pageControl.SplitLine(secondCorner.X, secondCorner.Y);
            Point thirdPoint = pageControl.SplitLine(thirdCorner.X, thirdCorner.Y);
            Point fourthPoint = pageControl.SplitLine(fourthCorner.X, fourthCorner.Y);
            PathFigure figure = new PathFigure();
            if ((int)markupType == -1 || markupType == PdfTextMarkupAnnotationType.Highlight)
            {
                // Selection and highlight use a closed quadrilateral whose segments are not
                // stroked, so only Fill paints it.
                figure.StartPoint = firstPoint;
                figure.IsClosed = true;
                figure.Segments.Add(new LineSegment(secondPoint, false));
                figure.Segments.Add(new LineSegment(thirdPoint, false));
                figure.Segments.Add(new LineSegment(fourthPoint, false));
            }
            else
            {
                switch (markupType)
                {
                    case PdfTextMarkupAnnotationType.Underline:
                    // Both types draw the same straight stroked line along the edge from corner 0
                    // to corner 1.
                    case PdfTextMarkupAnnotationType.Squiggly:
                        figure.StartPoint = firstPoint;
                        figure.IsClosed = false;
                        figure.Segments.Add(new LineSegment(secondPoint, true));
                        break;
                    case PdfTextMarkupAnnotationType.Strikeout:
                        // The line joins the midpoint of corners 0 and 3 to the midpoint of
                        // corners 1 and 2. For example, corners at (0,10) and (0,20) give a start
                        // point of (0,15).
                        Point startPoint = new Point((firstPoint.X + fourthPoint.X) / 2.0, (firstPoint.Y + fourthPoint.Y) / 2.0);
                        Point endPoint = new Point((secondPoint.X + thirdPoint.X) / 2.0, (secondPoint.Y + thirdPoint.Y) / 2.0);
                        figure.StartPoint = startPoint;
                        figure.IsClosed = false;
                        figure.Segments.Add(new LineSegment(endPoint, true));
                        break;
                }
            }

            return figure;
        }
    }
}
