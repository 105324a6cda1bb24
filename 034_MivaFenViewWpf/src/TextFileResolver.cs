/*
 * Draws search-result highlights as one Shape. HideAddin styles it from the view's search
 * appearance, clears the geometry and adds one closed quadrilateral per result. NavigateServer
 * builds each quadrilateral from four PDF corners mapped through the owner's AttachEmulator. A
 * right-button release forwards the click positions to the view's interaction handler.
 */
namespace MivaFen.View.Wpf
{
	using System.Collections.Generic;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Shapes;
	using MivaFen.Content;
	using MivaFen.Graphics;
	using MivaFen.View.Content;

	/// <summary>
	/// Provides visual logic for highliging text.
	/// </summary>
	internal class TextFileResolver : Shape
	{
		private TreeNodeStack owner;
		private PathGeometry geometry;

		/// <summary>
		/// Initialized an instance of VisualTextHighlightControl.
		/// </summary>
		internal TextFileResolver(TreeNodeStack owner)
		{
			this.owner = owner;
			this.geometry = new PathGeometry();
			// Nonzero fills overlapping highlights as one area instead of cutting holes where they
			// cross.
			this.geometry.FillRule = FillRule.Nonzero;
		}

		protected override System.Windows.Media.Geometry DefiningGeometry
		{
			get
			{
				return this.geometry;
			}
		}

		/// <summary>
		/// Change ToolTip content at run-time.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseRightButtonUp(e);

			// Sends the handler the click position relative to the pages view and relative to the
			// control of the interaction handler's current owner.
			PdfDocumentView pdfDocumentView = this.owner.CleanDomain.AllocateServer;

			(pdfDocumentView.InteractionHandler as TreeNodeSet).LoadNetwork(e.GetPosition(pdfDocumentView.PagesView), e.GetPosition((pdfDocumentView.InteractionHandler.AddClient.DisposeRegistry as TreeNodeStack).PublishControl));
		}

		/// <summary>
		/// Called when text's selection changed.
		/// </summary>
		/// <param name="searchResults"></param>
		internal void HideAddin(List<PdfVisualTextSearchResult> searchResults)
		{
			bool useStroke = false;

			PathVisualAppearance textHighlightAppearance = this.owner.CleanDomain.AllocateServer.TextSearchResultAppearance;

			// Without an appearance, the previous brush and stroke stay in place and no edge is
			// stroked.
			if (textHighlightAppearance != null)
			{
				this.Fill = textHighlightAppearance.Fill;

				if (textHighlightAppearance.Outline != null)
				{
					this.Stroke = textHighlightAppearance.Outline.Brush;
					this.StrokeThickness = textHighlightAppearance.Outline.Thickness;
					this.StrokeDashArray = textHighlightAppearance.Outline.DashStyle.Dashes;

					useStroke = true;
				}
			}


			// Clearing first means each call shows only the results it was given.
			this.PublishStub();

			for (int itemGlyphRectangleRunIndex = 0; itemGlyphRectangleRunIndex < searchResults.Count; itemGlyphRectangleRunIndex++)
			{
				// Each result spans from the first glyph of its first fragment to the last glyph
				// of its last fragment, so it needs at least one fragment and a glyph at each end.
				// Corners 0 and 3 of the first glyph become top-left and bottom-left, and corners
				// 1 and 2 of the last glyph become top-right and bottom-right.
				int last = searchResults[itemGlyphRectangleRunIndex].TextFragments.Count - 1;
				int lastG = searchResults[itemGlyphRectangleRunIndex].TextFragments[last].Glyphs.Count - 1;

				System.Windows.Media.PathFigure s = this.NavigateServer(searchResults[itemGlyphRectangleRunIndex].TextFragments[0].Glyphs[0].TypographicGlyphCorners[0], searchResults[itemGlyphRectangleRunIndex].TextFragments[last].Glyphs[lastG].TypographicGlyphCorners[1], searchResults[itemGlyphRectangleRunIndex].TextFragments[last].Glyphs[lastG].TypographicGlyphCorners[2], searchResults[itemGlyphRectangleRunIndex].TextFragments[0].Glyphs[0].TypographicGlyphCorners[3], useStroke);

				this.geometry.Figures.Add(s);
			}
		}
		internal void PublishStub()
		{
			this.geometry.Clear();
		}

		private System.Windows.Media.PathFigure NavigateServer(PdfPoint topLeft, PdfPoint topRight, PdfPoint bottomRight, PdfPoint bottomLeft, bool isStroked)
		{
			System.Windows.Point cornerX = this.owner.AttachEmulator(topLeft.X, topLeft.Y);
			System.Windows.Point cornerY = this.owner.AttachEmulator(topRight.X, topRight.Y);
			System.Windows.Point cornerZ = this.owner.AttachEmulator(bottomRight.X, bottomRight.Y);
			System.Windows.Point cornerW = this.owner.AttachEmulator(bottomLeft.X, bottomLeft.Y);

			System.Windows.Media.LineSegment segmentWX = new System.Windows.Media.LineSegment(cornerY, isStroked);
			System.Windows.Media.LineSegment segmentWY = new System.Windows.Media.LineSegment(cornerZ, isStroked);
			System.Windows.Media.LineSegment segmentWZ = new System.Windows.Media.LineSegment(cornerW, isStroked);

			// IsClosed supplies the fourth edge back to top-left, so only three segments are
			// listed.
			System.Windows.Media.PathFigure result = new System.Windows.Media.PathFigure { StartPoint = cornerX, IsClosed = true, Segments = { segmentWX, segmentWY, segmentWZ } };
			return result;
		}
	}
}
