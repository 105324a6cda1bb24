/*
 * Draws a selected or marked-up run of PDF text as a WPF shape on a page host. FindVector takes a
 * markup type and a start and end position, given as fragment and glyph indices. It copies fill
 * and stroke from the matching appearance of the owning PdfDocumentView, then rebuilds the shared
 * PathGeometry with one figure per fragment in the range. CreateFigure maps each corner from PDF
 * space through pageHost.ExtractView and picks the figure shape from the stored markup type, so
 * FindVector stores the type before building any figure.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
	internal class ConfigAttribute : Shape
	{
		private ComponentInfo pageHost;
		/// <summary>
		/// DefiningGeometry returns this same instance, so figures added or cleared here change
		/// what the shape renders.
		/// </summary>
		private PathGeometry geometry;
		/// <summary>
		/// Set at the start of each FindVector call and read by Appearance and CreateFigure; a
		/// value of -1 is drawn like a selection rather than an annotation.
		/// </summary>
		private PdfTextMarkupAnnotationType markupType;

		internal ConfigAttribute(ComponentInfo pageHost)
		{
			this.pageHost = pageHost;
			geometry = new PathGeometry();
			// With nonzero fill, areas where two figures overlap stay filled; with even-odd
			// filling, such an overlap would render as a hole.
			geometry.FillRule = FillRule.Nonzero;
		}

		/// <summary>
		/// Starts from the view's TextSelectionAppearance and swaps in the default annotation
		/// appearance for each of the four markup types; any other value, such as -1, keeps the
		/// selection look. Yields null when the host's view is not a PdfDocumentView.
		/// </summary>
		private PathVisualAppearance Appearance
		{
			get
			{
				PathVisualAppearance appearance = null;
				var documentView = pageHost.SaveView.CloseSymbol as PdfDocumentView;
				if (documentView != null)
				{
					appearance = documentView.TextSelectionAppearance;
					switch (markupType)
					{
						case PdfTextMarkupAnnotationType.Highlight:
							appearance = documentView.DefaultHighlightAnnotationAppearance;
							break;
						case PdfTextMarkupAnnotationType.Underline:
							appearance = documentView.DefaultUnderlineAnnotationAppearance;
							break;
						case PdfTextMarkupAnnotationType.Squiggly:
							appearance = documentView.DefaultSquigglyAnnotationAppearance;
							break;
						case PdfTextMarkupAnnotationType.Strikeout:
							appearance = documentView.DefaultStrikeoutAnnotationAppearance;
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
				return geometry;
			}
		}

		/// <summary>
		/// Passes the release point to the handler twice: in PagesView coordinates and in the
		/// coordinates of the page that the handler's ConnectForm refers to.
		/// </summary>
		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseRightButtonUp(e);
			var documentView = pageHost.SaveView.CloseSymbol as PdfDocumentView;
			if (documentView != null)
			{
				var handler = documentView.ActiveInteractionHandler as ActionProvider;
				handler.ListProcess(e.GetPosition(documentView.PagesView), e.GetPosition((handler.ConnectForm.ReplaceGroup as ComponentInfo).QuoteSymbol));
			}
		}

		internal void FindVector(PdfTextMarkupAnnotationType markupType, PdfTextFragmentCollection fragments,
			int startFragment, int startGlyph, int endFragment, int endGlyph)
		{
			this.markupType = markupType;
			PathVisualAppearance appearance = Appearance;
			Fill = appearance.Fill;
			// Stroke settings are copied only when an outline exists; otherwise the shape keeps
			// the stroke it already has.
			if (appearance.Outline != null)
			{
				Stroke = appearance.Outline.Brush;
				StrokeThickness = appearance.Outline.Thickness;
				StrokeDashArray = appearance.Outline.DashStyle.Dashes;
			}
			// If any index is -1 there is no range, so nothing is cleared or added and the earlier
			// figures stay.
			if (startFragment != -1 && startGlyph != -1 && endFragment != -1 && endGlyph != -1)
			{
				OpenAssistant();
				// Within one fragment, a single quad runs from the start glyph's left corners (0
				// and 3) to the end glyph's right corners (1 and 2).
				if (startFragment == endFragment)
				{
					var singleFigure =
						CreateFigure(fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[0],
							fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[1],
							fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[2],
							fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[3]);
					geometry.Figures.Add(singleFigure);
					return;
				}
				// The first fragment is covered from the start glyph to its last glyph; for
				// example, start glyph 3 in a fragment of 10 glyphs spans glyphs 3 to 9.
				var firstFigure =
					CreateFigure(fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[0],
						fragments[startFragment].Glyphs[fragments[startFragment].Glyphs.Count - 1]
							.TypographicGlyphCorners[1],
						fragments[startFragment].Glyphs[fragments[startFragment].Glyphs.Count - 1]
							.TypographicGlyphCorners[2], fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[3]);
				geometry.Figures.Add(firstFigure);
				// Fragments strictly between the first and the last are covered whole by their own
				// corners; when endFragment is startFragment + 1 this loop does nothing.
				for (int index = startFragment + 1; index < endFragment; index++)
				{
					var middleFigure = CreateFigure(fragments[index].TypographicFragmentCorners[0], fragments[index].TypographicFragmentCorners[1],
						fragments[index].TypographicFragmentCorners[2], fragments[index].TypographicFragmentCorners[3]);
					geometry.Figures.Add(middleFigure);
				}
				// The last fragment is covered from its first glyph up to and including the end
				// glyph.
				var lastFigure =
					CreateFigure(fragments[endFragment].Glyphs[0].TypographicGlyphCorners[0],
						fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[1],
						fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[2],
						fragments[endFragment].Glyphs[0].TypographicGlyphCorners[3]);
				geometry.Figures.Add(lastFigure);
			}
		}

		internal void OpenAssistant()
		{
			geometry.Clear();
		}

		/// <summary>
		/// Corners arrive as top-left, top-right, bottom-right, bottom-left in PDF coordinates and
		/// are mapped to view points before the figure is shaped.
		/// </summary>
		private PathFigure CreateFigure(PdfPoint topLeft, PdfPoint topRight, PdfPoint bottomRight, PdfPoint bottomLeft)
		{
			var topLeftPoint = pageHost.ExtractView(topLeft.X, topLeft.Y);
			var topRightPoint = pageHost.ExtractView(topRight.X, topRight.Y);
			var bottomRightPoint = pageHost.ExtractView(bottomRight.X, bottomRight.Y);
			var bottomLeftPoint = pageHost.ExtractView(bottomLeft.X, bottomLeft.Y);
			var figure = new PathFigure();
			// A selection (-1) or a highlight gets a closed quad whose segments are not stroked,
			// so only the fill shows.
			if ((int)markupType == -1 ||
			    markupType == PdfTextMarkupAnnotationType.Highlight)
			{
				figure.StartPoint = topLeftPoint;
				figure.IsClosed = true;
				figure.Segments.Add(new LineSegment(topRightPoint, false));
				figure.Segments.Add(new LineSegment(bottomRightPoint, false));
				figure.Segments.Add(new LineSegment(bottomLeftPoint, false));
			}
			else
			{
				switch (markupType)
				{
					// Underline and squiggly draw one open, stroked line between the first two
					// corners.
					case PdfTextMarkupAnnotationType.Underline:
					case PdfTextMarkupAnnotationType.Squiggly:
						figure.StartPoint = topLeftPoint;
						figure.IsClosed = false;
						figure.Segments.Add(new LineSegment(topRightPoint, true));
						break;
					case PdfTextMarkupAnnotationType.Strikeout:
						// Strikeout runs through the midpoints of the left and right edges; for
						// example, left corners (10,20) and (10,30) give a start point of (10,25).
						var leftMiddle = new Point((topLeftPoint.X + bottomLeftPoint.X)/2, (topLeftPoint.Y + bottomLeftPoint.Y)/2);
						var rightMiddle = new Point((topRightPoint.X + bottomRightPoint.X)/2, (topRightPoint.Y + bottomRightPoint.Y)/2);
						figure.StartPoint = leftMiddle;
						figure.IsClosed = false;
						figure.Segments.Add(new LineSegment(rightMiddle, true));
						break;
				}
			}
			return figure;
		}
	}
}
