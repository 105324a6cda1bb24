/*
 * Draws a stamp as a form XObject. It has a rounded border in the given color, filled with a
 * diagonal gradient of two shades of that color, and the text is centered on top. The stamp can
 * optionally be made translucent. SplitStore measures the same text at the same 24-point size but
 * adds only the 10-point border on each side.
 */
using System.Text;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
	internal class SymbolScope
	{
		private static double templateFontSize = 24.0;

		private static double borderWidth = 10.0;

		private static double borderPad = 1.0;

		internal static PdfFormXObject NavigateTemplate(string previousOutput, PdfRgbColor activeLock, double lastNames)
		{
			MenuItemQueue fonts = new ViewContext();

            // With a label width of 100, the form is 100 + 2 * (10 + 1) = 122 wide and 24 + 22 =
            // 46 tall. SplitStore gives 120 by 44 for the same text.
            double labelWidth = fonts.SelectDeployment(previousOutput, SymbolScope.templateFontSize);

			PdfFormXObject templateXObject = new PdfFormXObject(labelWidth + 2.0 * (SymbolScope.borderWidth + SymbolScope.borderPad), SymbolScope.templateFontSize + 2.0 * (SymbolScope.borderWidth + SymbolScope.borderPad));

			// Values of 1 or more leave the default opaque state, so no graphic state is added.
			if (lastNames < 1)
			{
				PdfExtendedGraphicState state = new PdfExtendedGraphicState();

				state.StrokeAlpha = lastNames;

				state.FillAlpha = lastNames;

				templateXObject.Graphics.SetExtendedGraphicState(state);
			}

			//Create Rounded Rectangle
			var borderPen = new PdfPen(activeLock, 2.0);

			var borderPath = new PdfPath();

			// The 2-point pen is centered on the path, so offsetting by borderPad plus half the
			// pen width keeps the stroke 1 point inside the form edge. The corner radii are 20.
			borderPath.AddRoundRectangle(SymbolScope.borderPad + borderPen.Width / 2.0, SymbolScope.borderPad + borderPen.Width / 2.0, templateXObject.Width - borderPen.Width - 2.0 * SymbolScope.borderPad, templateXObject.Height - borderPen.Width - 2.0 * SymbolScope.borderPad, SymbolScope.borderWidth * 2.0, SymbolScope.borderWidth * 2.0);

			templateXObject.Graphics.DrawPath(borderPen, borderPath);

			// Saving the state before clipping lets RestoreGraphicsState drop the clip, so later
			// drawing is not clipped.
			templateXObject.Graphics.SaveGraphicsState();

			templateXObject.Graphics.SetClip(borderPath);

			PdfAxialShading backgroundShading = new PdfAxialShading();

			backgroundShading.StartPoint = new PdfPoint(0.0, 0.0);

			backgroundShading.EndPoint = new PdfPoint(templateXObject.Width, templateXObject.Height);

			backgroundShading.StartColor = activeLock.CleanAssistant(0.9);

			backgroundShading.EndColor = activeLock.CleanAssistant(0.7);

			templateXObject.Graphics.DrawShading(backgroundShading);

			templateXObject.Graphics.RestoreGraphicsState();

			//adjust matrix for text
			templateXObject.Graphics.TranslateTransform(0.0, templateXObject.Height);

			templateXObject.Graphics.ScaleTransform(1.0, -1.0);

			PdfContentStream content = new PdfContentStream(templateXObject.Graphics);

			double[] colorComponents = activeLock.BatchBuildMenuItem;

			string stampText = fonts.QuoteActivator(previousOutput, SymbolScope.templateFontSize, fonts.InitializeImageCodecInfo);

			content.SetRgbFillColor(colorComponents[0], colorComponents[1], colorComponents[2]);

			// The x offset is (Width - labelWidth) / 2, which is 11 in the example above. The y
			// offset subtracts the scaled DisconnectWindow value from the height and halves the
			// result.
			content.ConcatenateMatrix(1, 0, 0, 1, (templateXObject.Width - labelWidth) / 2.0, (templateXObject.Height - fonts.DisconnectWindow * 0.000488 * SymbolScope.templateFontSize) / 2.0);

			content.WriteBytes(Encoding.Default.GetBytes(stampText));

			// This is the last call on the graphics, and nothing is drawn after it.
			templateXObject.Graphics.CompressAndClose();

			return templateXObject;
		}

		internal static PdfSize SplitStore(string previousOutput)
		{
			var codecManager = new ViewContext();

			return new PdfSize(codecManager.SelectDeployment(previousOutput, SymbolScope.templateFontSize) + 2.0 * borderWidth, SymbolScope.templateFontSize + 2.0 * borderWidth);
		}
	}
}
