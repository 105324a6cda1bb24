using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using MivaFen.Graphics;
using MivaFen.View.Content;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Highlighted text shape.
	/// </summary>
	internal class CommandEditor : System.Windows.Shapes.Shape
	{
		#region Private fields

		/// <summary>
		/// Active caption.
		/// </summary>
		private AssemblyStream activeCaption;

		/// <summary>
		/// Geometry.
		/// </summary>
		private PathGeometry geometry;

		#endregion

		#region Constructors (1)

		/// <summary>
		/// Initializes a new instance of the <see cref="CommandEditor"/> class.
		/// </summary>
		/// <param name="page">Active AssemblyStream.</param>
		internal CommandEditor(AssemblyStream page)
		{
			this.activeCaption = page;

			this.geometry = new PathGeometry();
			this.geometry.FillRule = FillRule.Nonzero;
		}

		#endregion

		#region Properties (1)

		/// <summary>
		/// Gets geometry defined by shape.
		/// </summary>
		protected override Geometry DefiningGeometry
		{
			get { return this.geometry; }
		}

		#endregion Properties

		#region Methods (4)

		// Protected Methods (1) 

		/// <summary>
		/// Raises the <see cref="E:System.Windows.UIElement.MouseRightButtonUp"/> event.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseRightButtonUp(e);

			PdfDocumentView document = this.activeCaption.ReduceStore.ListMenu as PdfDocumentView;
			if (document != null)
			{
				ResourceAttribute handler = document.ActiveInteractionHandler as ResourceAttribute;
				// The second position is taken relative to the page canvas of the page held by the
				// handler.
				if (handler != null)
				{
					handler.UnregisterMenuItem(e.GetPosition(document.PagesView), e.GetPosition((handler.DisposeTemplate.QuoteProject as AssemblyStream).RebuildMenu));
				}
			}
		}

		// Internal Methods (2) 

		/// <summary>
		/// Sets highlighted text geometry.
		/// </summary>
		/// <param name="results">Search results.</param>
		internal void SortAddin(List<PdfVisualTextSearchResult> results)
		{
			bool stroke = false;
			PdfDocumentView document = this.activeCaption.ReduceStore.ListMenu as PdfDocumentView;
			if (document != null)
			{
				PathVisualAppearance ap = document.TextSearchResultAppearance;

				if (ap != null)
				{
					this.Fill = ap.Fill;
					if (ap.Outline != null)
					{
						this.Stroke = ap.Outline.Brush;
						this.StrokeThickness = ap.Outline.Thickness;
						this.StrokeDashArray = ap.Outline.DashStyle.Dashes;
						stroke = true;
					}
				}

				// Old highlights are cleared before new figures are added, so repeated calls never
				// accumulate.
				this.CopyAddin();

				for (int i = 0; i < results.Count; i++)
				{
					// Each result needs at least one fragment with at least one glyph; an empty
					// one throws.
					int lastFragment = results[i].TextFragments.Count - 1;
					int lastGlyph = results[i].TextFragments[lastFragment].Glyphs.Count - 1;

					// The highlight spans from the first glyph's corners 0 and 3 to the last
					// glyph's corners 1 and 2, making one quadrilateral per result.
					PathFigure figure = this.ProcessSelection(results[i].TextFragments[0].Glyphs[0].TypographicGlyphCorners[0], results[i].TextFragments[lastFragment].Glyphs[lastGlyph].TypographicGlyphCorners[1], results[i].TextFragments[lastFragment].Glyphs[lastGlyph].TypographicGlyphCorners[2], results[i].TextFragments[0].Glyphs[0].TypographicGlyphCorners[3], stroke);

					this.geometry.Figures.Add(figure);
				}
			}
		}

		/// <summary>
		/// Clears highlighted text.
		/// </summary>
		internal void CopyAddin()
		{
			this.geometry.Clear();
		}

		// Private Methods (1) 

		/// <summary>
		/// Creates path figure.
		/// </summary>
		/// <param name="cornerA">Corner a.</param>
		/// <param name="cornerB">Corner b.</param>
		/// <param name="cornerC">Corner c.</param>
		/// <param name="cornerD">Corner d.</param>
		/// <param name="stroke">Stroke option.</param>
		/// <returns>Path figure.</returns>
		private PathFigure ProcessSelection(PdfPoint cornerA, PdfPoint cornerB, PdfPoint cornerC, PdfPoint cornerD, bool stroke)
		{
			Point a = this.activeCaption.ExitComponent(cornerA.X, cornerA.Y);
			Point b = this.activeCaption.ExitComponent(cornerB.X, cornerB.Y);
			Point c = this.activeCaption.ExitComponent(cornerC.X, cornerC.Y);
			Point d = this.activeCaption.ExitComponent(cornerD.X, cornerD.Y);

			PathFigure fig = new PathFigure();
			fig.StartPoint = a;
			fig.IsClosed = true;

			// The stroke flag only draws edges when an outline is configured; the fill is drawn
			// either way.
			fig.Segments.Add(new LineSegment(b, stroke));
			fig.Segments.Add(new LineSegment(c, stroke));
			fig.Segments.Add(new LineSegment(d, stroke));

			return fig;
		}

		#endregion Methods
	}
}
