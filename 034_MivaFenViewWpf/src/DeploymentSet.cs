/*
 * Draws text-markup overlays (highlight, underline, squiggly or strike-out) as a WPF Shape over a
 * selected glyph range of one page. SortBookmark records the markup type and takes fill and
 * outline from the matching default appearance of the owning PdfDocumentView. It then rebuilds the
 * path geometry with one figure per text fragment in the range. ResolveParameter maps each
 * fragment's four PDF corner points to page-view coordinates through FindCondition and shapes the
 * figure for the markup type. A right-button release is passed on to the active interaction
 * handler.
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
	internal class DeploymentSet : Shape
	{
		private readonly AddinInfo _pageView;
		private PathGeometry _paths;
		/// <summary>
		/// Highlight is the default until SortBookmark sets another type; both DetermineAppearance
		/// and ResolveParameter read it.
		/// </summary>
		private PdfTextMarkupAnnotationType _textMarkupAnnotationType = PdfTextMarkupAnnotationType.Highlight;

		internal DeploymentSet(AddinInfo pageView)
		{
			_pageView = pageView;
			_paths = new PathGeometry();
			// All figures are wound the same way, so with Nonzero their overlaps stay filled.
			_paths.FillRule = FillRule.Nonzero;
		}

		private PathVisualAppearance DetermineAppearance
		{
			get
			{
				PathVisualAppearance appearance = null;
				// Falls back to the text-selection appearance when the type matches none of the
				// four, such as Unknown; returns null when the host view is not a PdfDocumentView.
				var documentView = _pageView.SortDevice.DisposeXmlFile as PdfDocumentView;
				if (documentView != null)
				{
					appearance = documentView.TextSelectionAppearance;
					if (this._textMarkupAnnotationType == PdfTextMarkupAnnotationType.Highlight)
					{
						appearance = documentView.DefaultHighlightAnnotationAppearance;
					}
					else if (this._textMarkupAnnotationType == PdfTextMarkupAnnotationType.Underline)
					{
						appearance = documentView.DefaultUnderlineAnnotationAppearance;
					}
					else if (this._textMarkupAnnotationType == PdfTextMarkupAnnotationType.Squiggly)
					{
						appearance = documentView.DefaultSquigglyAnnotationAppearance;
					}
					else if (this._textMarkupAnnotationType == PdfTextMarkupAnnotationType.StrikeOut)
					{
						appearance = documentView.DefaultStrikeoutAnnotationAppearance;
					}
				}

				return appearance;
			}
		}
		#region Over-ridden members from base class

		protected override Geometry DefiningGeometry
		{
			get { return _paths; }
		}

		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseRightButtonUp(e);
			var documentView = _pageView.SortDevice.DisposeXmlFile as PdfDocumentView;
			if (documentView != null)
			{
				var interactionHandler = documentView.ActiveInteractionHandler as DomainScope;
				// Passes the pointer position twice: once relative to the document's pages view
				// and once relative to the FreePlugin element of the handler's current page.
				interactionHandler.OpenVector(e.GetPosition(documentView.PagesView), e.GetPosition((interactionHandler.GenerateSolution.GenerateQueue as AddinInfo).FreePlugin));
			}
		}
		#endregion

		#region Internal members

		internal void SortBookmark(PdfTextMarkupAnnotationType textMarkupAnnotationType, PdfTextFragmentCollection fragments, int fragmentStartIndex, int glyphStartIndex, int fragmentEndIndex, int glyphEndIndex)
		{
			this._textMarkupAnnotationType = textMarkupAnnotationType;
			var appearance = DetermineAppearance;
			this.Fill = (Brush)appearance.Fill;
			if (appearance.Outline != null)
			{
				this.Stroke = appearance.Outline.Brush;
				this.StrokeThickness = appearance.Outline.Thickness;
				this.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
			}

			// A -1 in any index means there is nothing to draw; the geometry is then left as it
			// was, not cleared.
			if (fragmentStartIndex != -1 && glyphStartIndex != -1 && fragmentEndIndex != -1 && glyphEndIndex != -1)
			{
				ListBitmap();
				// Corner order is top-left, top-right, bottom-right, bottom-left, as
				// ResolveParameter expects; a single fragment spans from the start glyph's left
				// edge to the end glyph's right edge.
				if (fragmentStartIndex == fragmentEndIndex)
				{
					var combination = ResolveParameter(fragments[fragmentStartIndex].Glyphs[glyphStartIndex].TypographicGlyphCorners[0], fragments[fragmentEndIndex].Glyphs[glyphEndIndex].TypographicGlyphCorners[1], fragments[fragmentEndIndex].Glyphs[glyphEndIndex].TypographicGlyphCorners[2], fragments[fragmentStartIndex].Glyphs[glyphStartIndex].TypographicGlyphCorners[3]);
					this._paths.Figures.Add(combination);
				}
				else
				{
					PathFigure startFigure;
					PathFigure midFigure;
					PathFigure endFigure;
					// Across fragments, say 2 to 5: fragment 2 runs from the start glyph to its
					// last glyph, fragments 3 and 4 are covered whole by their fragment corners,
					// and fragment 5 runs from its first glyph to the end glyph, giving four
					// figures.
					startFigure = ResolveParameter(fragments[fragmentStartIndex].Glyphs[glyphStartIndex].TypographicGlyphCorners[0], fragments[fragmentStartIndex].Glyphs[fragments[fragmentStartIndex].Glyphs.Count - 1].TypographicGlyphCorners[1], fragments[fragmentStartIndex].Glyphs[fragments[fragmentStartIndex].Glyphs.Count - 1].TypographicGlyphCorners[2], fragments[fragmentStartIndex].Glyphs[glyphStartIndex].TypographicGlyphCorners[3]);
					this._paths.Figures.Add(startFigure);
					for (int i = fragmentStartIndex + 1; i < fragmentEndIndex; i++)
					{
						midFigure = ResolveParameter(fragments[i].TypographicFragmentCorners[0], fragments[i].TypographicFragmentCorners[1], fragments[i].TypographicFragmentCorners[2], fragments[i].TypographicFragmentCorners[3]);
						this._paths.Figures.Add(midFigure);
					}

					endFigure = ResolveParameter(fragments[fragmentEndIndex].Glyphs[0].TypographicGlyphCorners[0], fragments[fragmentEndIndex].Glyphs[glyphEndIndex].TypographicGlyphCorners[1], fragments[fragmentEndIndex].Glyphs[glyphEndIndex].TypographicGlyphCorners[2], fragments[fragmentEndIndex].Glyphs[0].TypographicGlyphCorners[3]);
					this._paths.Figures.Add(endFigure);
				}
			}
		}
		/// <summary>
		/// Removes all figures; SortBookmark calls it before building a new range.
		/// </summary>
		internal void ListBitmap()
		{
			this._paths.Clear();
		}
		#endregion

		#region Private members
		private PathFigure ResolveParameter(PdfPoint topLeftPdfPoint, PdfPoint topRightPdfPoint, PdfPoint bottomRightPdfPoint, PdfPoint bottomLeftPdfPoint)
		{
			var topLeft = this._pageView.FindCondition(topLeftPdfPoint.X, topLeftPdfPoint.Y);
			var topRight = this._pageView.FindCondition(topRightPdfPoint.X, topRightPdfPoint.Y);
			var bottomRight = this._pageView.FindCondition(bottomRightPdfPoint.X, bottomRightPdfPoint.Y);
			var bottomLeft = this._pageView.FindCondition(bottomLeftPdfPoint.X, bottomLeftPdfPoint.Y);
			var pathFigure = new PathFigure();
			// Unknown and Highlight give a closed, unstroked quadrilateral that is only filled.
			if (this._textMarkupAnnotationType == PdfTextMarkupAnnotationType.Unknown || this._textMarkupAnnotationType == PdfTextMarkupAnnotationType.Highlight)
			{
				pathFigure.StartPoint = topLeft;
				pathFigure.IsClosed = true;
				pathFigure.Segments.Add(new LineSegment(topRight, false));
				pathFigure.Segments.Add(new LineSegment(bottomRight, false));
				pathFigure.Segments.Add(new LineSegment(bottomLeft, false));
			}
			else
			{
				if (this._textMarkupAnnotationType == PdfTextMarkupAnnotationType.Underline || this._textMarkupAnnotationType == PdfTextMarkupAnnotationType.Squiggly)
				{
					// Underline and squiggly both draw one stroked open line from the top-left to
					// the top-right point.
					pathFigure.StartPoint = topLeft;
					pathFigure.IsClosed = false;
					pathFigure.Segments.Add(new LineSegment(topRight, true));
				}
				else if (this._textMarkupAnnotationType == PdfTextMarkupAnnotationType.StrikeOut)
				{
					// Strike-out runs through the midpoints of the left and right edges; for
					// example, top-left (10,20) and bottom-left (10,30) give (10,25).
					var segmentTopLeft = new Point((topLeft.X + bottomLeft.X) / 2, (topLeft.Y + bottomLeft.Y) / 2);
					var segmentTopRight = new Point((topRight.X + bottomRight.X) / 2, (topRight.Y + bottomRight.Y) / 2);
					pathFigure.StartPoint = segmentTopLeft;
					pathFigure.IsClosed = false;
					pathFigure.Segments.Add(new LineSegment(segmentTopRight, true));
				}
			}

			return pathFigure;
		}

		#endregion
	}
}
