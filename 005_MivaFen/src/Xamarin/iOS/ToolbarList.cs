using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Graphics;


namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Builds form xobjects that show a caption inside a rounded rectangle.
	/// </summary>
	internal class ToolbarList
	{
		/// <summary>
		/// Fixed 24-point caption, 10 units of padding and a 1-unit outer margin.
		/// </summary>
		public ToolbarList() { }

		private static double fontSize = 24;
		private static double padding = 10;
		private static double margin = 1;


		/// <summary>
		/// Creates the Pdf Form xobject containing a rounded rectangle with a caption in it.
		/// </summary>
		internal static PdfFormXObject ShowVector(string caption, PdfRgbColor borderColor, double opacity)
		{
			AspectLayout layout = new ResourceLayout();

			double stringlen = layout.FreeTemplate(caption, ToolbarList.fontSize);

			// Width is the text width plus padding and margin on both sides; for text 100 wide
			// that gives 100 + 2 * (10 + 1) = 122 by 24 + 22 = 46.
			PdfFormXObject form = new PdfFormXObject(stringlen + 2 * (ToolbarList.padding + ToolbarList.margin), ToolbarList.fontSize + 2 * (ToolbarList.padding + ToolbarList.margin));

			if (opacity < 1)
			{
				PdfExtendedGraphicState state = new PdfExtendedGraphicState();
				state.StrokeAlpha = opacity;
				state.FillAlpha = opacity;
				form.Graphics.SetExtendedGraphicState(state);
			}

			PdfPen pen = new PdfPen(borderColor, 2);

			PdfPath path = new PdfPath();
			// The path is inset by half the 2-unit pen so the stroke stays fully inside the
			// margin; corner radius is twice the padding.
			path.AddRoundRectangle(ToolbarList.margin + pen.Width / 2, ToolbarList.margin + pen.Width / 2, form.Width - pen.Width - 2 * ToolbarList.margin, form.Height - pen.Width - 2 * ToolbarList.margin, ToolbarList.padding * 2, ToolbarList.padding * 2);
			form.Graphics.DrawPath(pen, path);

			form.Graphics.SaveGraphicsState();
			// The shading fills only the rounded path; save and restore keep the clip from
			// affecting the caption.
			form.Graphics.SetClip(path);
			PdfAxialShading shading = new PdfAxialShading();
			shading.StartPoint = new PdfPoint(0, 0);
			shading.EndPoint = new PdfPoint(form.Width, form.Height);
			shading.StartColor = borderColor.DisposePane(0.9);
			shading.EndColor = borderColor.DisposePane(0.7);
			form.Graphics.DrawShading(shading);
			form.Graphics.RestoreGraphicsState();

			// translate to bottom-up coordinate system
			form.Graphics.TranslateTransform(0, form.Height);
			form.Graphics.ScaleTransform(1, -1);

			// move to center of form
			PdfContentStream content = new PdfContentStream(form.Graphics);

			double[] color = borderColor.ExitOutline;
			string show = layout.EditDevice(caption, ToolbarList.fontSize, DiskService.ShowVector(14903));

			content.SetRgbFillColor(color[0], color[1], color[2]);
			// Centers the text: horizontal offset is half the spare width, vertical uses
			// BatchBuildDeployment scaled by 0.000488 and the font size.
			content.ConcatenateMatrix(1, 0, 0, 1, (form.Width - stringlen) / 2, (form.Height - layout.BatchBuildDeployment * 0.000488 * ToolbarList.fontSize) / 2);
			content.WriteBytes(Encoding.Default.GetBytes(show));

			form.Graphics.CompressAndClose();

			return form;
		}

		/// <summary>
		/// Calculates size of the form containing a rounded rectangle with a caption in it.
		/// </summary>
		internal static PdfSize AttachNode(string caption)
		{
			ResourceLayout layout = new ResourceLayout();

			return new PdfSize(layout.FreeTemplate(caption, ToolbarList.fontSize) + 2 * ToolbarList.padding, ToolbarList.fontSize + 2 * ToolbarList.padding);
		}
	}
}
