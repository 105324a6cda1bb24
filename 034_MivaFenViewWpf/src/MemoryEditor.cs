/*
 * Draws the text-search highlights for its owner panel as one shape made of closed quadrilaterals.
 * `ConnectPath` clears the path geometry, takes fill and outline from the document view's search
 * appearance, and adds one figure per result. Each figure's corners come from the result's glyph
 * corners, converted from page units to panel coordinates by the owner's `ExtractView`. A
 * right-button release is passed to the document view's active handler when it is an
 * `ActionProvider`.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.Generic;
using System.Windows.Input;

using MivaFen.View.Wpf;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Represent shape used for connecting text in text view.
    /// </summary>
    class MemoryEditor : Shape
    {
        private ComponentInfo owner;
        /// <summary>
        /// Nonzero fill means overlapping figures fill as their union.
        /// </summary>
        private PathGeometry geometry;

       

        /// <summary>
        /// Initializes new instance of the <see cref="MemoryEditor"/> class.
        /// </summary>
        /// <param name="owner"><see cref="ComponentInfo"/> object.</param>
        internal MemoryEditor(ComponentInfo owner)
        {
            this.owner = owner;
            geometry = new PathGeometry();
            geometry.FillRule = FillRule.Nonzero;
        }


        /// <summary>
        /// See base class.
        /// </summary>
        protected override Geometry DefiningGeometry
        {
            // `Shape` renders whatever this geometry holds; after changes the owner calls
            // `InvalidateVisual`.
            get { return geometry; }
        }


        /// <summary>
        /// See base class.
        /// </summary>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);

            // Nothing happens unless the owner's container view is a `PdfDocumentView`.
            global::MivaFen.View.Wpf.PdfDocumentView tempDocView = owner.SaveView.CloseSymbol as global::MivaFen.View.Wpf.PdfDocumentView;

            if (tempDocView != null)
            {
                // The click is passed on only when the active interaction handler is an
                // ActionProvider. Any other handler leaves the click unhandled here.
                ActionProvider provider = tempDocView.ActiveInteractionHandler as ActionProvider;
                if (provider != null)
                    provider.ListProcess(e.GetPosition(tempDocView.PagesView), e.GetPosition((provider.ConnectForm.ReplaceGroup as ComponentInfo).QuoteSymbol));
            }
        }


        internal void ConnectPath(List<global::MivaFen.View.Content.PdfVisualTextSearchResult> results)
        {
            // Becomes true only when the appearance has an outline; otherwise the segments are
            // added unstroked.
            bool tempStroke = false;

            global::MivaFen.View.Wpf.PdfDocumentView tempDocView = owner.SaveView.CloseSymbol as global::MivaFen.View.Wpf.PdfDocumentView;

            if (tempDocView != null)
            {
                PathVisualAppearance tempAppearance = tempDocView.TextSearchResultAppearance;

                if (tempAppearance != null)
                {
                    // Styles are reassigned on each call; a null appearance keeps the previous
                    // style.
                    Fill = tempAppearance.Fill;

                    if (tempAppearance.Outline != null)
                    {
                        Stroke = tempAppearance.Outline.Brush;
                        StrokeThickness = tempAppearance.Outline.Thickness;
                        StrokeDashArray = tempAppearance.Outline.DashStyle.Dashes;
                        tempStroke = true;
                    }
                }

                // Old figures are cleared so results do not accumulate. If the view is not a
                // `PdfDocumentView`, old figures remain.
                SortImage();

                for (int i = 0; i < results.Count; i++)
                {
                    // take first fragment and first 
                    // glyph for upper-left and 
                    // upper-right corners
                    int lastFragment = results[i].TextFragments.Count - 1;
                    // Each result needs at least one fragment, and its last fragment at least one
                    // glyph, or the indexing throws.
                    int lastGlyph = results[i].TextFragments[lastFragment].Glyphs.Count - 1;
                    

                    // Corners 0-3 are read as top-left, top-right, bottom-right, bottom-left. One
                    // quadrilateral spans from the first glyph of the first fragment to the last
                    // glyph of the last fragment.
                    System.Windows.Media.PathFigure tempFigure = FindVector(
                            results[i].TextFragments[0].Glyphs[0].TypographicGlyphCorners[0],
                            results[i].TextFragments[lastFragment].Glyphs[lastGlyph].TypographicGlyphCorners[1],
                            results[i].TextFragments[lastFragment].Glyphs[lastGlyph].TypographicGlyphCorners[2],
                            results[i].TextFragments[0].Glyphs[0].TypographicGlyphCorners[3],
                            tempStroke);

                    geometry.Figures.Add(tempFigure);
                }
            }
        }

        internal void SortImage()
        {
            geometry.Clear();
        }


        private PathFigure FindVector(PdfPoint topLeft, PdfPoint topRight, PdfPoint bottomRight, PdfPoint bottomLeft, bool isStroked)
        {
            // Each corner is scaled from page units to panel coordinates.
            System.Windows.Point point1 = owner.ExtractView(topLeft.X, topLeft.Y);
            System.Windows.Point point2 = owner.ExtractView(topRight.X, topRight.Y);
            System.Windows.Point point3 = owner.ExtractView(bottomRight.X, bottomRight.Y);
            System.Windows.Point point4 = owner.ExtractView(bottomLeft.X, bottomLeft.Y);

            // `IsClosed` joins the last corner back to the start, completing the quadrilateral.
            PathFigure tempFigure = new PathFigure()
            {
                StartPoint = point1,
                IsClosed = true,
                Segments = 
                {
                    new LineSegment(point2, isStroked),
                    new LineSegment(point3, isStroked),
                    new LineSegment(point4, isStroked),
                },
            };

            return tempFigure;
        }
    }
}
