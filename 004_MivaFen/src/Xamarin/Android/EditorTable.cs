/*
 * Renders a text label as a PDF form XObject: a rounded outline in the given color, filled with a
 * diagonal gradient of lighter tints of that color, with the text centered on top. ReduceOutline
 * measures the text, sizes the form from that width plus padding and margin, then draws the
 * outline, the gradient and the text in that order before compressing. ConnectServer only
 * measures, to report a size.
 */
using System.Text;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Android
{
    internal class EditorTable
    {
        private static double textHeight = 24;
        private static double padding = 10;
        private static double margin = 1.0;

        internal static PdfFormXObject ReduceOutline(string text, PdfRgbColor color, double opacity)
        {
            SymbolTree font = new ResourceDesigner();
            double textWidth = font.ExitDialog(text, EditorTable.textHeight);

            // Example: a text width of 100 gives a form of 100 + 2 × (10 + 1) = 122 by 24 + 22 =
            // 46.
            PdfFormXObject form = new PdfFormXObject(textWidth + 2 * (EditorTable.padding + EditorTable.margin), EditorTable.textHeight + 2 * (EditorTable.padding + EditorTable.margin));

            // At opacity 1.0 or above no extended graphic state is set, so the form stays opaque.
            if (opacity < 1.0)
            {
                PdfExtendedGraphicState graphicState = new PdfExtendedGraphicState();
                graphicState.StrokeAlpha = opacity;
                graphicState.FillAlpha = opacity;
                form.Graphics.SetExtendedGraphicState(graphicState);
            }

            PdfPen pen = new PdfPen(color, 2);
            PdfPath path = new PdfPath();
            // The outline is inset by the margin plus half the 2-unit pen width, so the stroke
            // stays inside the form: on a 122 × 46 form it starts at (2, 2) and spans 118 × 42,
            // with corner radii of 20.
            path.AddRoundRectangle(EditorTable.margin + pen.Width / 2, EditorTable.margin + pen.Width / 2, form.Width - pen.Width - 2 * EditorTable.margin, form.Height - pen.Width - 2 * EditorTable.margin, EditorTable.padding * 2, EditorTable.padding * 2);
            form.Graphics.DrawPath(pen, path);

            // Save and restore keep the clip to the outline limited to the gradient, so it does
            // not affect the text drawn afterwards.
            form.Graphics.SaveGraphicsState();
            form.Graphics.SetClip(path);
            PdfAxialShading shading = new PdfAxialShading();
            shading.StartPoint = new PdfPoint(0, 0);
            shading.EndPoint = new PdfPoint(form.Width, form.Height);
            shading.StartColor = color.ViewLine(0.9);
            shading.EndColor = color.ViewLine(0.7);
            form.Graphics.DrawShading(shading);
            form.Graphics.RestoreGraphicsState();

            // The y axis is mirrored across the form height before the raw content stream writes
            // the text.
            form.Graphics.TranslateTransform(0, form.Height);
            form.Graphics.ScaleTransform(1, -1);
            PdfContentStream contentStream = new PdfContentStream(form.Graphics);

            double[] components = color.PrintTreeNode;
            string textCommands = font.SaveXmlFile(text, EditorTable.textHeight, TextFileStack.ShowDomain(14903));

            contentStream.SetRgbFillColor(components[0], components[1], components[2]);
            // Centers the text horizontally from its measured width, and vertically from the
            // font's ConnectActivator value scaled by the text height.
            contentStream.ConcatenateMatrix(1, 0, 0, 1, (form.Width - textWidth) / 2, (form.Height - font.ConnectActivator * 0.000488 * EditorTable.textHeight) / 2);
            contentStream.WriteBytes(Encoding.Default.GetBytes(textCommands));

            form.Graphics.CompressAndClose();

            return form;
        }

        internal static PdfSize ConnectServer(string text)
        {
            SymbolTree font = new ResourceDesigner();
            double textWidth = font.ExitDialog(text, EditorTable.textHeight);

            // This adds padding but no margin, so a width of 100 gives 120 × 44, two units smaller
            // each way than the form from ReduceOutline.
            return new PdfSize(textWidth + 2 * padding, EditorTable.textHeight + 2 * padding);
        }
    }
}
