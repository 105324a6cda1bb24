/*
 * Builds a bordered text stamp as a PDF form XObject. It measures the text at a fixed font size
 * and sizes the form to the text plus padding and border margin. It can apply transparency, then
 * strokes a rounded outline and fills it with a diagonal gradient clipped to that outline. Finally
 * it writes the text centred on the form.
 */
using System.Text;
using MivaFen.Graphics;

namespace MivaFen.Win
{
    internal class ServerTable
    {
        private static double fontSize = 24;
        private static double padding = 10;
        private static double borderMargin = 1;
        internal static PdfFormXObject CloneStore(string text, PdfRgbColor color, double opacity)
        {
            TextFileEditor font = new ReferenceList();
            double textWidth = font.FreeDatabase(text, ServerTable.fontSize);
            // With a text width of 100, the form is 100 + 2*(10+1) = 122 wide and 24 + 22 = 46
            // high.
            PdfFormXObject stamp = new PdfFormXObject(textWidth + 2 * (ServerTable.padding + ServerTable.borderMargin), ServerTable.fontSize + 2 * (ServerTable.padding + ServerTable.borderMargin));
            // Transparency is applied only when opacity is below 1, so any value of 1 or more
            // draws opaque.
            if (opacity < 1)
            {
                PdfExtendedGraphicState graphicState;
                graphicState = new PdfExtendedGraphicState();
                graphicState.StrokeAlpha = opacity;
                graphicState.FillAlpha = opacity;
                stamp.Graphics.SetExtendedGraphicState(graphicState);
            }
            MivaFen.Graphics.PdfPen pen = new MivaFen.Graphics.PdfPen(color, 2);
            MivaFen.Graphics.PdfPath path = new MivaFen.Graphics.PdfPath();
            // Insetting by the margin plus half the pen width keeps the 2-wide stroke inside the
            // form; the corner radius is twice the padding, which is 20.
            path.AddRoundRectangle(ServerTable.borderMargin + pen.Width / 2, ServerTable.borderMargin + pen.Width / 2, stamp.Width - pen.Width - 2 * ServerTable.borderMargin, stamp.Height - pen.Width - 2 * ServerTable.borderMargin, ServerTable.padding * 2, ServerTable.padding * 2);
            stamp.Graphics.DrawPath(pen, path);
            // The save and restore limit the clip to the gradient, so the text drawn later is not
            // clipped.
            stamp.Graphics.SaveGraphicsState();
            stamp.Graphics.SetClip(path);
            MivaFen.Graphics.PdfAxialShading shading = new MivaFen.Graphics.PdfAxialShading();
            shading.StartPoint = new MivaFen.Graphics.PdfPoint(0, 0);
            shading.EndPoint = new MivaFen.Graphics.PdfPoint(stamp.Width, stamp.Height);
            shading.StartColor = color.ListClient(0.9);
            shading.EndColor = color.ListClient(0.7);
            stamp.Graphics.DrawShading(shading);
            stamp.Graphics.RestoreGraphicsState();
            stamp.Graphics.TranslateTransform(0, stamp.Height);
            stamp.Graphics.ScaleTransform(1, -1);
            PdfContentStream contentStream = new MivaFen.Graphics.PdfContentStream(stamp.Graphics);
            double[] colorComponents;
            colorComponents = color.OrderOptions;
            string encodedText = font.QuoteWindow(text, ServerTable.fontSize, ProcessAttribute.JoinLine(14903));
            contentStream.SetRgbFillColor(colorComponents[0], colorComponents[1], colorComponents[2]);
            // This offset centres the text horizontally, for example (122 - 100) / 2 = 11.
            contentStream.ConcatenateMatrix(1, 0, 0, 1, (stamp.Width - textWidth) / 2, (stamp.Height - font.ExtractOptions * 0.000488 * ServerTable.fontSize) / 2);
            contentStream.WriteBytes(Encoding.Default.GetBytes(encodedText));
            stamp.Graphics.CompressAndClose();
            return stamp;
        }

        /// <summary>
        /// The size adds only the padding and no border margin, so it is 2 units smaller in each
        /// dimension than the form.
        /// </summary>
        internal static PdfSize SearchQueue(string text)
        {
            ReferenceList font = new ReferenceList();
            return new PdfSize(font.FreeDatabase(text, ServerTable.fontSize) + 2 * padding, ServerTable.fontSize + 2 * padding);
        }
    }
}
