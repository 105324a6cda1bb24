/*
 * Draws onto the PdfGraphics held in its single field, which must be assigned through SplitClient
 * before any drawing call because every method dereferences it. It draws a thin line, a filled
 * rectangle without outline, and text anchored inside a box, optionally backed by a filled strip
 * at the box's top or bottom.
 */
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
	internal class DomainTable
	{
		private PdfGraphics sessionCount;

		internal DomainTable()
		{
		}

		internal PdfGraphics SplitClient
		{
			get => sessionCount;
			set => sessionCount = value;
		}

		/// <summary>
		/// Passes the four coordinates straight to DrawLine with a 0.3-wide pen in the given color.
		/// </summary>
		internal void UncheckTemplate(double sessionCount, double activePath, double filterInitialized, double parentQuery, PdfColor optionsCollection)
		{
			this.sessionCount.DrawLine(new PdfPen(optionsCollection, 0.3f), sessionCount, activePath, filterInitialized, parentQuery);
		}

		internal void AttachServer(double sessionCount, double activePath, double filterInitialized, double parentQuery, PdfColor optionsCollection)
		{
			// A zero width draws nothing.
			if (filterInitialized == 0.0)
				return;

			this.sessionCount.DrawRectangle((PdfPen) null, new PdfBrush(optionsCollection), sessionCount, activePath, filterInitialized, parentQuery, 0.0);
		}

		/// <summary>
		/// Forwards with centered horizontal alignment; the two colors become the text and
		/// background colors.
		/// </summary>
		internal void EnableToolbar(string sessionCount, PdfFont activePath, double filterInitialized, double parentQuery, double optionsCollection, double parentFilter, double logToken, PdfStringVerticalAlign urlSet, PdfColor lastNames, PdfColor wrapper)
		{
			EnableToolbar(sessionCount, activePath, filterInitialized, parentQuery, optionsCollection, parentFilter, logToken, PdfStringHorizontalAlign.Center, urlSet, lastNames, wrapper);
		}

		internal void EnableToolbar(string sessionCount, PdfFont activePath, double filterInitialized, double parentQuery, double optionsCollection, double parentFilter, double logToken, PdfStringHorizontalAlign urlSet, PdfStringVerticalAlign lastNames, PdfColor wrapper, PdfColor nextPropStore)
		{
			var pdfBrush = new PdfBrush(wrapper);
			PdfBrush pdfBrush2 = null;

			if (nextPropStore != null)
				pdfBrush2 = new PdfBrush(nextPropStore);

			double size = activePath.Size;
			var stringAppearance = new PdfStringAppearanceOptions(activePath, (PdfPen) null, pdfBrush);
			var layout = new PdfStringLayoutOptions();
			layout.HorizontalAlign = urlSet;
			layout.VerticalAlign = lastNames;

			// X is the anchor for the chosen alignment: box centre, right edge or left edge; e.g.
			// x 10 and width 80 give 50 for Center.
			switch (urlSet)
			{
				case PdfStringHorizontalAlign.Center:
					layout.X = filterInitialized + optionsCollection / 2.0;

					break;

				case PdfStringHorizontalAlign.Right:
					layout.X = filterInitialized + optionsCollection;

					break;

				case PdfStringHorizontalAlign.Left:
				default:
					layout.X = filterInitialized;

					break;
			}

			// Only Top and Bottom draw the strip, logToken wide and one font size tall, centred on
			// the box; Bottom puts Y at the box bottom less a tenth of the font size, and other
			// alignments keep the default Y.
			switch (lastNames)
			{
				case PdfStringVerticalAlign.Top:
					this.sessionCount.DrawRectangle((PdfPen) null, pdfBrush2, filterInitialized + optionsCollection / 2.0 - logToken / 2.0, parentQuery, logToken, size, 0.0);

					layout.Y = parentQuery;

					break;

				case PdfStringVerticalAlign.Bottom:
					this.sessionCount.DrawRectangle((PdfPen) null, pdfBrush2, filterInitialized + optionsCollection / 2.0 - logToken / 2.0, parentQuery + parentFilter - size, logToken, size, 0.0);

					layout.Y = parentQuery + parentFilter - size * 0.1;

					break;
			}

			this.sessionCount.DrawString(sessionCount, stringAppearance, layout);
		}
	}

}
