/*
 * Builds the on-page outline of a text selection or text markup annotation as a WPF shape.
 * ResolveNode takes a glyph range across text fragments, picks fill and outline from the document
 * view's appearance for the markup type, and clears and refills one PathGeometry. CreateFigure
 * turns each run of glyph or fragment corners into one figure: a filled closed quad for highlight
 * or unknown types, a stroked line for underline and squiggly, and a line through the middle for
 * strikeout. A right-click on the shape is passed on to the view's interaction handler.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using MivaFen.Content;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View;

namespace MivaFen.View.Wpf
{
	class BitmapTable : Shape
	{
		private MenuItemCollection page;
		/// <summary>
		/// Returned as DefiningGeometry, so WPF renders whatever figures ResolveNode last put here.
		/// The Nonzero fill rule keeps overlapping quads filled rather than cancelling each other
		/// out, as EvenOdd would.
		/// </summary>
		private PathGeometry geometry;

		/// <summary>
		/// Set by ResolveNode before any figure is built, because both CurrentAppearance and
		/// CreateFigure branch on it.
		/// </summary>
		private PdfTextMarkupAnnotationType markupType;

		internal BitmapTable(MenuItemCollection page)
		{
			this.page = page;
			geometry = new PathGeometry();
			geometry.FillRule = System.Windows.Media.FillRule.Nonzero;
		}

		private PathVisualAppearance CurrentAppearance
		{
			get
			{
				// The text-selection appearance is the fallback for any markup type not listed
				// below, including values outside the enum.
				PathVisualAppearance appearance = page.HideStore.ExitDomain.TextSelectionAppearance;
				switch (markupType)
				{
					case PdfTextMarkupAnnotationType.Highlight:
						appearance = page.HideStore.ExitDomain.DefaultHighlightAnnotationAppearance;
						break;
					case PdfTextMarkupAnnotationType.Underline:
						appearance = page.HideStore.ExitDomain.DefaultUnderlineAnnotationAppearance;
						break;
					case PdfTextMarkupAnnotationType.Squiggly:
						appearance = page.HideStore.ExitDomain.DefaultSquigglyAnnotationAppearance;
						break;
					case PdfTextMarkupAnnotationType.Strikeout:
						appearance = page.HideStore.ExitDomain.DefaultStrikeoutAnnotationAppearance;
						break;
					default:
						break;
				}
				return appearance;
			}
		}

		protected override Geometry DefiningGeometry { get { return geometry; } }

		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
		{
			// Forwards the click to the handler, which is cast to NodeEditor, with the point taken
			// in two coordinate spaces: the pages view, and the FreeReference of the
			// MenuItemCollection reached through SortCommand.SortBitmap.
			base.OnMouseRightButtonUp(e);
			PdfDocumentView documentView = page.HideStore.ExitDomain;
			(documentView.InteractionHandler as NodeEditor).RegisterSelection(e.GetPosition(documentView.PagesView), e.GetPosition((documentView.InteractionHandler.SortCommand.SortBitmap as MenuItemCollection).FreeReference));
		}

		/// <summary>
		/// Indexes name the first and last selected glyph; fragments between them are covered
		/// whole. Fill and stroke are applied before the range check. Stroke values change only
		/// when the appearance has an outline, so otherwise earlier ones stay in place.
		/// </summary>
		internal void ResolveNode(PdfTextMarkupAnnotationType markupType, PdfTextFragmentCollection fragments, int startFragment, int startGlyph, int endFragment, int endGlyph)
		{
			this.markupType = markupType;
			PathVisualAppearance appearance = CurrentAppearance;
			Fill = (Brush)appearance.Fill;
			if (appearance.Outline != null)
			{
				Stroke = appearance.Outline.Brush;
				StrokeThickness = appearance.Outline.Thickness;
				StrokeDashArray = appearance.Outline.DashStyle.Dashes;
			}
			// If any index is -1, no figures are touched and the previous geometry remains shown.
			if (startFragment != -1 && startGlyph != -1 && endFragment != -1 && endGlyph != -1)
			{
				// Clearing first stops figures from an earlier range from building up.
				ProcessReference();
				if (startFragment == endFragment)
				{
					// Same fragment: corners 0 and 3 come from the start glyph and corners 1 and 2
					// from the end glyph, giving one quad over the whole run.
					PathFigure figure = CreateFigure(fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[0], fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[1], fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[2], fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[3]);
					geometry.Figures.Add(figure);
				}
				else
				{
					// First fragment, from the start glyph to the last glyph in that fragment.
					PathFigure figure = CreateFigure(fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[0], fragments[startFragment].Glyphs[fragments[startFragment].Glyphs.Count - 1].TypographicGlyphCorners[1], fragments[startFragment].Glyphs[fragments[startFragment].Glyphs.Count - 1].TypographicGlyphCorners[2], fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[3]);
					geometry.Figures.Add(figure);
					// Middle fragments use their own fragment corners; for start 2 and end 4 only
					// fragment 3 is added here, and for adjacent fragments the loop adds nothing.
					for (int i = startFragment + 1; i < endFragment; i++)
					{
						PathFigure figure2 = CreateFigure(fragments[i].TypographicFragmentCorners[0], fragments[i].TypographicFragmentCorners[1], fragments[i].TypographicFragmentCorners[2], fragments[i].TypographicFragmentCorners[3]);
						geometry.Figures.Add(figure2);
					}
					// Last fragment, from its glyph 0 up to the end glyph.
					PathFigure pathFigure = CreateFigure(fragments[endFragment].Glyphs[0].TypographicGlyphCorners[0], fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[1], fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[2], fragments[endFragment].Glyphs[0].TypographicGlyphCorners[3]);
					geometry.Figures.Add(pathFigure);
				}
			}
		}

		internal void ProcessReference()
		{
			geometry.Clear();
		}

		private PathFigure CreateFigure(PdfPoint corner1, PdfPoint corner2, PdfPoint corner3, PdfPoint corner4)
		{
            // Each PDF corner goes through the page's UncheckComponent to become a WPF point in
            // the shape's coordinates.
            var point = page.UncheckComponent(corner1.X, corner1.Y);
            var point2 = page.UncheckComponent(corner2.X, corner2.Y);
            var point3 = page.UncheckComponent(corner3.X, corner3.Y);
            var point4 = page.UncheckComponent(corner4.X, corner4.Y);

			PathFigure pathFigure = new PathFigure();
			if ((int)markupType == -1 || markupType == PdfTextMarkupAnnotationType.Highlight)
			{
				pathFigure.StartPoint = point;
				pathFigure.IsClosed = true;
				// Segments are not stroked, so a highlight shows its fill with no edge lines.
				pathFigure.Segments.Add(new LineSegment(point2, false));
				pathFigure.Segments.Add(new LineSegment(point3, false));
				pathFigure.Segments.Add(new LineSegment(point4, false));
			}
			else
			{
				switch (markupType)
				{
					// Only the edge from corner 0 to corner 1 is drawn, as one stroked open line.
					case PdfTextMarkupAnnotationType.Underline:
					case PdfTextMarkupAnnotationType.Squiggly:
						pathFigure.StartPoint = point;
						pathFigure.IsClosed = false;
						pathFigure.Segments.Add(new LineSegment(point2, true));
						break;
					case PdfTextMarkupAnnotationType.Strikeout:
						// Runs between the midpoints of edges 0–3 and 1–2; for example point
						// (0,10) and point4 (0,0) give a start of (0,5).
						pathFigure.StartPoint = new Point((point.X + point4.X) / 2.0, (point.Y + point4.Y) / 2.0);
                        pathFigure.IsClosed = false;
						pathFigure.Segments.Add(new LineSegment(new Point((point2.X + point3.X) / 2.0, (point2.Y + point3.Y) / 2.0), true));
						break;
				}
			}
			return pathFigure;
		}
	}
}
