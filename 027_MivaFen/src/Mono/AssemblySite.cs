/*
 * Draws a text label into a new form XObject sized around the measured text. It paints a rounded
 * border, then a gradient fill clipped to that border, then the centered text, in that order.
 * Opacity below 1 is set first, so it covers all three layers.
 */
using System.Text;
using MivaFen.Graphics;

namespace MivaFen.Mono
{
	internal class AssemblySite
	{
		private static double textHeight = 24;
		private static double padding = 10;
		private static double borderMargin = 1.0;

		internal static PdfFormXObject ProcessDrive(string text, PdfRgbColor borderColor, double opacity)
		{
			ContextConverter textRenderer = new StreamLoader();
			double textWidth = textRenderer.AddTreeNode(text, AssemblySite.textHeight);
			PdfFormXObject pFormXObject =
				new PdfFormXObject(textWidth + 2.0 * (AssemblySite.padding + AssemblySite.borderMargin),
				AssemblySite.textHeight + 2.0 * (AssemblySite.padding + AssemblySite.borderMargin));
			//установка прозрачности страницы
			if (opacity < 1)
			{
				PdfExtendedGraphicState extendedState = new PdfExtendedGraphicState();
				extendedState.StrokeAlpha = opacity;
				extendedState.FillAlpha = opacity;
				pFormXObject.Graphics.SetExtendedGraphicState(extendedState);
			}
			//создает границу
			PdfPen borderPen = new PdfPen(borderColor, 2);
			PdfPath borderPath = new PdfPath();
			// The box is inset by the margin plus half the 2-unit pen so the stroke stays inside
			// the form. On a 46-high form with margin 1 the box starts at 2 and is 42 high, with
			// corner radii of 20.
			borderPath.AddRoundRectangle(AssemblySite.borderMargin + borderPen.Width / 2, AssemblySite.borderMargin + borderPen.Width / 2,
				pFormXObject.Width - borderPen.Width - 2 * AssemblySite.borderMargin, pFormXObject.Height - borderPen.Width - 2 * AssemblySite.borderMargin,
				AssemblySite.padding * 2, AssemblySite.padding * 2);
			pFormXObject.Graphics.DrawPath(borderPen, borderPath);

			//рисует заливку
			pFormXObject.Graphics.SaveGraphicsState();
			pFormXObject.Graphics.SetClip(borderPath);
			PdfAxialShading axialShading = new PdfAxialShading();
			axialShading.StartPoint = new PdfPoint(0, 0);
			axialShading.EndPoint = new PdfPoint(pFormXObject.Width, pFormXObject.Height);
			axialShading.StartColor = borderColor.DeleteConfig(0.9);
			axialShading.EndColor = borderColor.DeleteConfig(0.7);
			pFormXObject.Graphics.DrawShading(axialShading);
			pFormXObject.Graphics.RestoreGraphicsState();

			// Mirrors the y axis about the form's height before the raw text operators are
			// written.
			pFormXObject.Graphics.TranslateTransform(0, pFormXObject.Height);
			pFormXObject.Graphics.ScaleTransform(1, -1);
			PdfContentStream pdfContent = new PdfContentStream(pFormXObject.Graphics);
			double[] rgb = borderColor.DisposeNetwork;
			string textContent = textRenderer.DisposeControl(text, AssemblySite.textHeight, ResourceList.FindBuilder(14761));
			pdfContent.SetRgbFillColor(rgb[0], rgb[1], rgb[2]);
			// Centers the text by halving the spare width, and by halving the height left over
			// after a height derived from ConnectCondition and the text height.
			pdfContent.ConcatenateMatrix(1, 0, 0, 1, (pFormXObject.Width - textWidth) / 2, (pFormXObject.Height - 
				textRenderer.ConnectCondition * 0.000488 * AssemblySite.textHeight) / 2);
			pdfContent.WriteBytes(Encoding.Default.GetBytes(textContent));
			pFormXObject.Graphics.CompressAndClose();
			return pFormXObject;
		}
		internal static PdfSize DisposeDomain(string text)
		{
			StreamLoader textRenderer = new StreamLoader();
			// Omits borderMargin, so for the same text this size is 2 units smaller each way than
			// ProcessDrive's form (44 high instead of 46).
			return new PdfSize(textRenderer.AddTreeNode(text, AssemblySite.textHeight) + 2.0 * padding, AssemblySite.textHeight + 2.0 * padding);
		}
	}
}
