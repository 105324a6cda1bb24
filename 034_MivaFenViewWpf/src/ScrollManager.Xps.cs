/*
 * A WPF Shape draws a PathGeometry holding one closed quadrilateral per text search result.
 * FindCondition takes its fill and outline from the document view's TextSearchResultAppearance. It
 * then clears the old figures and adds a new figure for each result. Each figure's corners are PDF
 * points mapped through owner.SplitLine. A right-button release sends the click position to the
 * view's interaction handler.
 */
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    internal class SolutionLoader : System.Windows.Shapes.Shape
    {
        private IconInvoker owner;
        private System.Windows.Media.PathGeometry geometry;
        

        internal SolutionLoader(IconInvoker owner)
        {
            this.owner = owner;
            this.geometry = new System.Windows.Media.PathGeometry();
            // With Nonzero, the area where result figures overlap stays filled instead of
            // cancelling out, as it could under EvenOdd.
            this.geometry.FillRule = System.Windows.Media.FillRule.Nonzero;
        }

        // Properties
        protected override System.Windows.Media.Geometry DefiningGeometry
        {
            get
            {
                return this.geometry;
            }
        }

        // Methods
        protected override void OnMouseRightButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            // InteractionHandler must be a SelectionStack, or the cast gives null and the call
            // throws. Two positions are passed: one relative to PagesView and one relative to the
            // control bar's UnregisterMenuItem.
            PdfDocumentView documentView = this.owner.ReduceToolbox.ReduceTemplate;
            (documentView.InteractionHandler as SelectionStack).DisconnectMethod(e.GetPosition(documentView.PagesView), e.GetPosition((documentView.InteractionHandler.DisableDialog.JoinToolbar as IconInvoker).UnregisterMenuItem));
        }

        internal void FindCondition(List<global::MivaFen.View.Content.PdfVisualTextSearchResult> results)
        {
            // Edges are stroked only when the appearance has an outline. Without one, the figures
            // are filled only.
            bool stroked = false;
            PathVisualAppearance appearance = this.owner.ReduceToolbox.ReduceTemplate.TextSearchResultAppearance;
            if (appearance != null)
            {
                this.Fill =  appearance.Fill;
                if (appearance.Outline != null)
                {
                    this.Stroke = appearance.Outline.Brush;
                    this.StrokeThickness= appearance.Outline.Thickness;
                    this.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
                    stroked = true;
                }
            }
            // Old highlights are cleared first, so an empty results list leaves the shape empty.
            this.SaveQueue();
            for (int i = 0; i < results.Count; i++)
            {
                // Each result needs at least one fragment whose glyphs are non-empty. The figure
                // runs from the first glyph's corners 0 and 3 to the last glyph's corners 1 and 2.
                int num2 = results[i].TextFragments.Count - 1;
                int num3 = results[i].TextFragments[num2].Glyphs.Count - 1;
                System.Windows.Media.PathFigure pathFigure = this.CreateFigure(results[i].TextFragments[0].Glyphs[0].TypographicGlyphCorners[0], results[i].TextFragments[num2].Glyphs[num3].TypographicGlyphCorners[1], results[i].TextFragments[num2].Glyphs[num3].TypographicGlyphCorners[2], results[i].TextFragments[0].Glyphs[0].TypographicGlyphCorners[3], stroked);
                this.geometry.Figures.Add(pathFigure);
            }
        }

        internal void SaveQueue()
        {
            this.geometry.Clear();
        }

        private System.Windows.Media.PathFigure CreateFigure(PdfPoint topLeft, PdfPoint topRight, PdfPoint bottomRight, PdfPoint bottomLeft, bool isStroked)
        {
            System.Windows.Point startPoint = this.owner.SplitLine(topLeft.X, topLeft.Y);
            System.Windows.Point point2 = this.owner.SplitLine(topRight.X, topRight.Y);
            System.Windows.Point point3 = this.owner.SplitLine(bottomRight.X, bottomRight.Y);
            System.Windows.Point point4 = this.owner.SplitLine(bottomLeft.X, bottomLeft.Y);
            // IsClosed joins the last point back to the start, so three segments give all four
            // edges.
            return new System.Windows.Media.PathFigure { StartPoint = startPoint, IsClosed = true, Segments = { new System.Windows.Media.LineSegment(point2, isStroked), new System.Windows.Media.LineSegment(point3, isStroked), new System.Windows.Media.LineSegment(point4, isStroked) } };
        }
    }
}
