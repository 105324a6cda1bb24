/*
 * Builds a PDF form XObject that shows a text label inside a rounded, gradient-filled frame, and
 * computes a label size from the same text measurement. DisconnectProject measures the text, sizes
 * the form, then draws the border, the clipped shading and the text in that order.
 */
using System.Text;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Uwp;
internal class ComponentConverter
{
	private static double fontSize = 24;
	private static double padding = 10;
	private static double margin = 1;
	/// <summary>
	/// The form is the text width plus 2*(padding+margin) wide and fontSize plus the same high, so
	/// text 100 wide gives 122 by 46. Transparency below 1 is applied to stroke and fill before
	/// anything is drawn.
	/// </summary>
	internal static PdfFormXObject DisconnectProject(string text, PdfRgbColor color, double transparency)
	{
		FunctionStack textRenderer = new GroupConverter();
		double textWidth = textRenderer.BatchBuildDevice(text, ComponentConverter.fontSize);
		PdfFormXObject form = new PdfFormXObject(textWidth + (2 * (ComponentConverter.padding + ComponentConverter.margin)),
			ComponentConverter.fontSize + (2 * (ComponentConverter.padding + ComponentConverter.margin)));

		if (transparency < 1)
		{
			PdfExtendedGraphicState extGState = new PdfExtendedGraphicState();
			extGState.StrokeAlpha = transparency;
			extGState.FillAlpha = transparency;
			form.Graphics.SetExtendedGraphicState(extGState);
		}

		PdfPen pen = new PdfPen(color, 2);
		PdfPath path = new PdfPath();
		// The rectangle is inset by margin plus half the 2-unit pen width so the stroke stays
		// inside the form: for 122 by 46 it spans (2,2) at 118 by 42, with corner radii 20.
		path.AddRoundRectangle(ComponentConverter.margin + (pen.Width / 2), ComponentConverter.margin + (pen.Width / 2),
			form.Width - pen.Width - (2 * ComponentConverter.margin), form.Height - pen.Width - (2 * ComponentConverter.margin),
			ComponentConverter.padding * 2, ComponentConverter.padding * 2);
		form.Graphics.DrawPath(pen, path);
		// Save and restore limit the clip to the shading, so the text drawn later is not clipped.
		form.Graphics.SaveGraphicsState();
		form.Graphics.SetClip(path);
		PdfAxialShading axialShading = new PdfAxialShading();
		axialShading.StartPoint = new PdfPoint(0, 0);
		axialShading.EndPoint = new PdfPoint(form.Width, form.Height);
		axialShading.StartColor = color.DisposeClient(0.9);
		axialShading.EndColor = color.DisposeClient(0.7);
		form.Graphics.DrawShading(axialShading);
		form.Graphics.RestoreGraphicsState();
		// Flipping the y axis puts the origin at the top left for the text placement that follows.
		form.Graphics.TranslateTransform(0, form.Height);
		form.Graphics.ScaleTransform(1, -1);
		PdfContentStream cs = new PdfContentStream(form.Graphics);
		double[] rgbFillColor = color.SearchPlugin;
		string textOperators = textRenderer.RegisterPath(text, ComponentConverter.fontSize, "f");
		cs.SetRgbFillColor(rgbFillColor[0], rgbFillColor[1], rgbFillColor[2]);
		// Centres the text horizontally: (122 - 100) / 2 = 11.
		cs.ConcatenateMatrix(1, 0, 0, 1, ((form.Width - textWidth) / 2), (form.Height - (textRenderer.DeleteEditor * 0.000488 * ComponentConverter.fontSize)) / 2);
		cs.WriteBytes(Encoding.Default.GetBytes(textOperators));
		form.Graphics.CompressAndClose();

		return form;
	}

	/// <summary>
	/// Only padding is added here, not margin, so text 100 wide gives 120 by 44.
	/// </summary>
	internal static PdfSize SaveIcon(string text)
	{
		GroupConverter textRenderer = new GroupConverter();
		double textWidth = textRenderer.BatchBuildDevice(text, ComponentConverter.fontSize);
		return new PdfSize(textWidth + 2 * ComponentConverter.padding, ComponentConverter.fontSize + 2 * ComponentConverter.padding);
	}

}
