/*
 * Shape that draws text search highlights over a PartitionEditor as one PathGeometry, with a
 * closed four-sided figure for each result. DeployPartition takes brushes from the view's
 * TextSearchResultAppearance, rebuilds the figures and maps page points into editor coordinates
 * through the owner's ChangeProject. A right-button release is forwarded to an active
 * TextFileEditor.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.View.Content;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
	internal class SelectionInfo : Shape
	{
		private PartitionEditor owner;

		private PathGeometry geometry;

		protected override Geometry DefiningGeometry => geometry;

		internal SelectionInfo(PartitionEditor owner)
		{
			this.owner = owner;
			geometry = new PathGeometry();
			// With Nonzero, the overlap between figures drawn in the same direction stays filled.
			geometry.FillRule = FillRule.Nonzero;
		}

		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseRightButtonUp(e);
			if (!(owner.OrderPartition.GenerateRegistry is PdfDocumentView pdfDocumentView))
			{
				return;
			}
			TextFileEditor textFileEditor = pdfDocumentView.ActiveInteractionHandler as TextFileEditor;
			if (textFileEditor == null)
			{
				return;
			}
			// Passes the point twice: relative to the pages view and relative to the handler's
			// OrderImage page canvas.
			textFileEditor.AttachDevice(e.GetPosition(pdfDocumentView.PagesView), e.GetPosition((textFileEditor.OrderImage.ViewComponent as PartitionEditor).RegisterTreeNode));
		}

		internal void DeployPartition(List<PdfVisualTextSearchResult> results)
		{
			// Figures are stroked only when the appearance defines an outline.
			bool hasOutline = false;
			PdfDocumentView pdfDocumentView = owner.OrderPartition.GenerateRegistry as PdfDocumentView;
			// Without a PdfDocumentView nothing changes, not even the old figures.
			if (pdfDocumentView != null)
			{
				PathVisualAppearance textSearchResultAppearance = pdfDocumentView.TextSearchResultAppearance;
				if (textSearchResultAppearance != null)
				{
					base.Fill = textSearchResultAppearance.Fill;
					if (textSearchResultAppearance.Outline != null)
					{
						base.Stroke = textSearchResultAppearance.Outline.Brush;
						base.StrokeThickness = textSearchResultAppearance.Outline.Thickness;
						base.StrokeDashArray = textSearchResultAppearance.Outline.DashStyle.Dashes;
						hasOutline = true;
					}
				}
				DeleteBookmark();
				// An empty list leaves the geometry cleared.
				for (int i = 0; i < results.Count; i++)
				{
					// Corners 0 and 3 come from the first glyph of the first fragment, and corners
					// 1 and 2 from the last glyph of the last fragment, so one quad spans a result
					// across all its fragments.
					int lastFragmentIndex = results[i].TextFragments.Count - 1;
					int lastGlyphIndex = results[i].TextFragments[lastFragmentIndex].Glyphs.Count - 1;
					PathFigure figure = CreateFigure(results[i].TextFragments[0].Glyphs[0].TypographicGlyphCorners[0], results[i].TextFragments[lastFragmentIndex].Glyphs[lastGlyphIndex].TypographicGlyphCorners[1], results[i].TextFragments[lastFragmentIndex].Glyphs[lastGlyphIndex].TypographicGlyphCorners[2], results[i].TextFragments[0].Glyphs[0].TypographicGlyphCorners[3], hasOutline);
					geometry.Figures.Add(figure);
				}
			}
		}

		internal void DeleteBookmark()
		{
			geometry.Clear();
		}

		private PathFigure CreateFigure(PdfPoint firstCorner, PdfPoint secondCorner, PdfPoint thirdCorner, PdfPoint fourthCorner, bool isStroked)
		{
			// Page points are scaled into owner coordinates; the closed figure runs 1-2-3-4 and
			// back to 1.
			Point point = owner.ChangeProject(firstCorner.X, firstCorner.Y);
			Point point2 = owner.ChangeProject(secondCorner.X, secondCorner.Y);
			Point point3 = owner.ChangeProject(thirdCorner.X, thirdCorner.Y);
			Point point4 = owner.ChangeProject(fourthCorner.X, fourthCorner.Y);
			return new PathFigure
			{
				StartPoint = point,
				IsClosed = true,
				Segments =
				{
					new LineSegment(point2, isStroked),
					new LineSegment(point3, isStroked),
					new LineSegment(point4, isStroked)
				}
			};
		}
	}
}
