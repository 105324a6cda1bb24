/*
 * Builds a form XObject that shows text centred in a rounded box with a gradient fill. The box
 * size comes from measuring the text at a fixed font size and then adding padding and margin on
 * each side. CleanMethod adds only padding, so the size it reports is 2 units smaller each way
 * than the object that is drawn.
 */
using System;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Graphics;


namespace MivaFen.Mono
{
	internal class  EditorAttribute
    {
		/// <summary>
		/// Shared sizing values read by both methods, so changing one alters every box that is
		/// built.
		/// </summary>
		private static double fontSize = 24d;
		private static double padding = 10d;
		private static double margin = 1d;

		internal static PdfFormXObject DisposeOptions(string text, PdfRgbColor color, double opacity)
		{
			MethodManager measurer = new AssistantConverter();

			Double stringWidth = measurer.PublishAspect(text, fontSize);
			// For example, text measuring 100 wide gives a 122 by 46 object: 100 + 2*(10+1) wide
			// and 24 + 2*(10+1) high.
			PdfFormXObject formXObject = new PdfFormXObject(stringWidth + 2 * (padding + margin), fontSize + 2 * (padding + margin));
			// Transparency is set only below full opacity and before any drawing, so it applies to
			// the border, the fill and the text.
			if (opacity < 1)
			{
				PdfExtendedGraphicState gState = new PdfExtendedGraphicState();
				gState.StrokeAlpha = opacity;
				gState.FillAlpha = opacity;

				formXObject.Graphics.SetExtendedGraphicState(gState);
			}
			PdfPen borderPen = new PdfPen(color, 2.0);
			PdfPath path = new PdfPath();
			// The rectangle is inset by the margin plus half the 2-unit pen width so that the
			// stroke stays inside the object, and its corner radii are 20.
			path.AddRoundRectangle(margin + (borderPen.Width) / 2.0, margin + (borderPen.Width) / 2.0, formXObject.Width - (borderPen.Width) - 2 * margin, formXObject.Height - (borderPen.Width) - 2 * margin, padding * 2, padding * 2);
			formXObject.Graphics.DrawPath(borderPen, path);

			// Save and restore keep the clip path from applying after the shading is drawn.
			formXObject.Graphics.SaveGraphicsState();

			formXObject.Graphics.SetClip(path);

			PdfAxialShading Shading = new PdfAxialShading();

			Shading.StartPoint = new PdfPoint(0, 0);
			Shading.EndPoint = new PdfPoint(formXObject.Width, formXObject.Height);

			// The gradient runs diagonally between the 0.9 and 0.7 variants of the colour that
			// BuildEditor returns.
			Shading.StartColor = color.BuildEditor(0.9);
			Shading.EndColor = color.BuildEditor(0.7);
			formXObject.Graphics.DrawShading(Shading);

			formXObject.Graphics.RestoreGraphicsState();

			// The origin moves to the top edge and the y axis is then flipped before the text is
			// written.
			formXObject.Graphics.TranslateTransform(0, formXObject.Height);
			formXObject.Graphics.ScaleTransform(1, -1);
			PdfContentStream contentStream = new PdfContentStream(formXObject.Graphics);
			Double[] colorComponents = color.AttachDirectory;
			string widthString = measurer.ShowDatabase(text, fontSize, OutlineCollection.CleanVector(14445));
			contentStream.SetRgbFillColor(colorComponents[0], colorComponents[1], colorComponents[2]);
            // The horizontal offset is (width - text width)/2; the vertical offset subtracts
            // SearchComponent * 0.000488 * fontSize from the height before halving.
            contentStream.ConcatenateMatrix(1, 0, 0, 1, (formXObject.Width - stringWidth) / 2.0, (formXObject.Height - measurer.SearchComponent * 0.000488 * fontSize) / 2.0);
			contentStream.WriteBytes(System.Text.Encoding.Default.GetBytes(widthString));

			formXObject.Graphics.CompressAndClose();

			return formXObject;

		}

		internal static PdfSize CleanMethod(string text)
        {
			AssistantConverter measurer = new AssistantConverter();
			return new PdfSize(measurer.PublishAspect(text, fontSize) + 2 * padding, fontSize + 2 * padding);
	
        }
    }
}
