/*
 * Builds a PDF form XObject that shows text inside a rounded, gradient-filled frame, and reports
 * the size such a frame needs. The text is measured once, and that width sets the form size, the
 * frame and where the text is placed. The frame is drawn and shaded first. The coordinate system
 * is then flipped, and only after that are the raw text operators written.
 */
using System.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
    internal class Network
    {
        private static double fontSize = 24;
        private static double padding = 10;
        private static double margin = 1;

        internal static PdfFormXObject SaveMethod(string text, PdfRgbColor color, double opacity)
        {
            DialogQueue measurer = new FormSettings();
            double textWidth = measurer.CleanPane(text, Network.fontSize);
            // For font size 24 the form is textWidth + 22 wide and 46 high.
            PdfFormXObject form = new PdfFormXObject(textWidth + 2 * (Network.padding + Network.margin), Network.fontSize + 2 * (Network.padding + Network.margin));

            if (opacity < 1)
            {
                PdfExtendedGraphicState state = new PdfExtendedGraphicState();
                state.StrokeAlpha = opacity;
                state.FillAlpha = opacity;
                form.Graphics.SetExtendedGraphicState(state);
            }

            PdfPen pen = new PdfPen(color, 2);
            PdfPath path = new PdfPath();
            // The path is inset by the margin plus half the pen width, so the 2-wide stroke stays
            // inside the form. Its corner radii are 20.
            path.AddRoundRectangle(Network.margin + pen.Width / 2, Network.margin + pen.Width / 2, form.Width - pen.Width - 2 * Network.margin, form.Height - pen.Width - 2 * Network.margin, Network.padding * 2, Network.padding * 2);
            form.Graphics.DrawPath(pen, path);

            // Saving the state here limits the clip to the shading step; RestoreGraphicsState
            // removes it before the text is drawn.
            form.Graphics.SaveGraphicsState();
            form.Graphics.SetClip(path);

            PdfAxialShading shading = new PdfAxialShading();
            shading.StartPoint = new PdfPoint(0, 0);
            shading.EndPoint = new PdfPoint(form.Width, form.Height);
            shading.StartColor = color.DisableDisk(0.9);
            shading.EndColor = color.DisableDisk(0.7);

            form.Graphics.DrawShading(shading);
            form.Graphics.RestoreGraphicsState();

            // This flips the y axis so that the later content-stream coordinates start at the top.
            form.Graphics.TranslateTransform(0, form.Height);
            form.Graphics.ScaleTransform(1, -1);

            PdfContentStream stream = new PdfContentStream(form.Graphics);

            double[] rgb = color.FormatToolbar;

            string content = measurer.CloneTreeNode(text, Network.fontSize, SolutionSettings.CloneDialog(14587));
            stream.SetRgbFillColor(rgb[0], rgb[1], rgb[2]);
            // This centres the measured text width across the form. It also centres a height taken
            // from SplitVector and the font size down the form.
            stream.ConcatenateMatrix(1, 0, 0, 1, (form.Width - textWidth) / 2, (form.Height - measurer.SplitVector * 0.000488 * Network.fontSize) / 2);
            stream.WriteBytes(Encoding.Default.GetBytes(content));

            form.Graphics.CompressAndClose();
            return form;
        }

        internal static PdfSize DisableForm(string text)
        {
            FormSettings formSettings = new FormSettings();
            // Unlike SaveMethod, only padding is added here, giving textWidth + 20 by 44.
            return new PdfSize(formSettings.CleanPane(text, Network.fontSize) + 2 * padding, Network.fontSize + 2 * padding);
        }
    }
}
