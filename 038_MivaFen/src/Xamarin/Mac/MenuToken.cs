/*
 * Builds a form XObject that draws text inside a rounded, gradient-filled box, and measures such a
 * box for a given text. JoinPlugin sizes the form from the text width that a DirectoryToken
 * measures at the fixed font size of 24, plus padding and border on each side. It then strokes and
 * clips to the rounded path, fills the path with an axial shading, flips the y axis and writes the
 * encoded text centred. PrintDockingPane returns a size that leaves out the border width
 * JoinPlugin adds.
 */
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
	class MenuToken
	{
		public MenuToken()
		{
		}

		static double fontSize = 24;
		static double padding = 10;
		static double borderWidth = 1;
		/// <summary>
		/// For text measuring 100 wide, the form is 100 + 2·(10 + 1) = 122 wide and 24 + 22 = 46
		/// high.
		/// </summary>
		internal static PdfFormXObject JoinPlugin(string text, PdfRgbColor color, double opacity)
		{	
			QueueContext font = new DirectoryToken();
			double width = font.DisposeXmlFile(text, MenuToken.fontSize);
			PdfFormXObject templateObject = new PdfFormXObject(width + 2 * (MenuToken.padding + MenuToken.borderWidth), MenuToken.fontSize + 2 * (MenuToken.padding + MenuToken.borderWidth));

			// An extended graphic state is set only when opacity is below 1, so a fully opaque
			// result carries none.
			if(opacity < 1)
			{
				PdfExtendedGraphicState gs = new PdfExtendedGraphicState();
				gs.StrokeAlpha = opacity;
				gs.FillAlpha = opacity;
				templateObject.Graphics.SetExtendedGraphicState(gs);
			}

			PdfPen pen = new PdfPen(color, 2);

			PdfPath path = new PdfPath();
			// The path is inset by the border plus half of the 2-unit pen so the stroke stays
			// inside the form; for a 122 by 46 form it starts at 2,2, is 118 by 42 and has corner
			// size 20.
			path.AddRoundRectangle(MenuToken.borderWidth + pen.Width / 2, MenuToken.borderWidth + pen.Width / 2, templateObject.Width - pen.Width - 2 * MenuToken.borderWidth, templateObject.Height - pen.Width - 2 * MenuToken.borderWidth, MenuToken.padding * 2, MenuToken.padding * 2);

			templateObject.Graphics.DrawPath(pen, path);

			// Saving and then restoring the state keeps the clip to the path from applying to the
			// text drawn afterwards.
			templateObject.Graphics.SaveGraphicsState();
			templateObject.Graphics.SetClip(path);

			PdfAxialShading shading = new PdfAxialShading();
			shading.StartPoint = new PdfPoint(0, 0);
			shading.EndPoint = new PdfPoint(templateObject.Width, templateObject.Height);
			shading.StartColor = color.NavigateConnection(0.9);
			shading.EndColor = color.NavigateConnection(0.7);

			templateObject.Graphics.DrawShading(shading);

			templateObject.Graphics.RestoreGraphicsState();

			// Flips the y axis before the raw content stream below positions and writes the text.
			templateObject.Graphics.TranslateTransform(0, templateObject.Height);
			templateObject.Graphics.ScaleTransform(1, -1);

			PdfContentStream cs = new PdfContentStream(templateObject.Graphics);

			double[] rgb = color.ProcessMenu;

			string encodedText = font.ViewMemory(text, MenuToken.fontSize, FileCollection.DetachQueue(14903));

			cs.SetRgbFillColor(rgb[0], rgb[1], rgb[2]);

			// Centres the text horizontally using half the leftover width; the vertical offset
			// scales font.QuoteNode by 0.000488 and the font size.
			cs.ConcatenateMatrix(1, 0, 0, 1, (templateObject.Width - width) / 2, (templateObject.Height - font.QuoteNode * 0.000488 * MenuToken.fontSize) / 2);
			cs.WriteBytes(Encoding.Default.GetBytes(encodedText));

			templateObject.Graphics.CompressAndClose();

			return templateObject;
		}

		/// <summary>
		/// Width is the text width plus 2·10 and height is 24 + 20 = 44; unlike JoinPlugin, this
		/// size includes no border width.
		/// </summary>
		internal static PdfSize PrintDockingPane(string text)
		{
			DirectoryToken font = new DirectoryToken();
			return new PdfSize(font.DisposeXmlFile(text, MenuToken.fontSize) + 2 * padding, MenuToken.fontSize + 2 * padding);
		}
	}
}
