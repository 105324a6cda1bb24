/*
 * Builds a form XObject holding a line of text inside a rounded, shaded border, and reports a size
 * for text laid out with the same metrics. OpenPackage measures the text with a ProjectDesigner
 * and sizes the form from that width and the static layout values. It then draws the border and
 * the clipped shading, writes the text operators into the form's content and closes its graphics.
 * FormatActivity repeats the measurement only to return a size.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Text;

namespace MivaFen.Mono {
internal class SelectionTable {
		public SelectionTable(){
		}

		/// <summary>
		/// Text is measured at TextSize. Both methods add Padding on each side, and OpenPackage
		/// also adds Margin outside it.
		/// </summary>
		private static double TextSize = 24;
		private static double Padding = 10;
		private static double Margin = 1;

		internal static PdfFormXObject OpenPackage(string text, PdfRgbColor color, double opacity) {
		    IconSite measurer = new ProjectDesigner();
			double textWidth = measurer.PublishAssistant(text, TextSize);
			// For a measured width of 100, the form is 100 + 2 * 11 = 122 wide and 24 + 22 = 46
			// high.
			PdfFormXObject form = new PdfFormXObject(textWidth + 2 * (Padding + Margin), TextSize + 2 * (Padding + Margin));
			
			if (opacity < 1) {
				PdfExtendedGraphicState graphicState = new PdfExtendedGraphicState();
				graphicState.StrokeAlpha = opacity;
				graphicState.FillAlpha = opacity;
				form.Graphics.SetExtendedGraphicState(graphicState);
			}
			
			PdfPen pen = new PdfPen(color, 2);
			PdfPath border = new PdfPath();
			// The rectangle is inset by Margin plus half the 2-wide pen so the whole stroke stays
			// inside the form. For 122 x 46 it starts at 2, 2 and is 118 x 42.
			border.AddRoundRectangle(Margin + pen.Width / 2, Margin + pen.Width / 2, form.Width - pen.Width - 2 * Margin, form.Height - pen.Width - 2 * Margin, Padding * 2, Padding * 2);
			form.Graphics.DrawPath(pen, border);

			// Saving state here limits the clip to the shading, so later drawing is not clipped by
			// the border.
			form.Graphics.SaveGraphicsState();
			form.Graphics.SetClip(border); 
			
			PdfAxialShading shading = new PdfAxialShading();
			shading.StartPoint = new PdfPoint(0, 0);
			shading.EndPoint = new PdfPoint(form.Width, form.Height);
			shading.StartColor = color.OpenIcon(0.9);
			shading.EndColor = color.OpenIcon(0.7); 
			form.Graphics.DrawShading(shading); 
			form.Graphics.RestoreGraphicsState();

			// Flips the y axis before the text content is written.
			form.Graphics.TranslateTransform(0, form.Height);
			form.Graphics.ScaleTransform(1, -1);

			PdfContentStream content = new PdfContentStream(form.Graphics);
			double[] colorComponents = color.EditXmlFile;
			string textOperators = measurer.PrintRegistry(text, TextSize, EmulatorEventArgs.EditComponent(14761));
			content.SetRgbFillColor(colorComponents[0], colorComponents[1], colorComponents[2]);
			// Centers the text horizontally, (122 - 100) / 2 = 11 in the example, and vertically
			// using EditFile times the fixed factor and TextSize.
			content.ConcatenateMatrix(1, 0, 0, 1, (form.Width - textWidth) / 2.0, (form.Height - measurer.EditFile * 0.000488 * TextSize) / 2.0);
			content.WriteBytes(System.Text.Encoding.Default.GetBytes(textOperators));
			// All drawing into form.Graphics has to come before this call.
			form.Graphics.CompressAndClose(); 

			return form; 
		}

		/// <summary>
		/// Returns the width plus 2 * Padding by TextSize plus 2 * Padding, leaving out Margin. For
		/// a width of 100 this gives 120 x 44, which is 2 less in each dimension than OpenPackage's
		/// 122 x 46.
		/// </summary>
		internal static PdfSize FormatActivity(string text) {
			ProjectDesigner measurer = new ProjectDesigner();
			return new PdfSize(measurer.PublishAssistant(text, TextSize) + 2 * Padding, TextSize + 2 * Padding);
		}
	}
}
