/*
 * Draws a text label in a rounded, gradient-filled frame as a PDF form XObject, and reports the
 * size such a label needs. Both methods measure the text with a DiskProvider at the shared
 * fontSize; TestCommand adds border to the margins, while QuoteDomain uses padding alone.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    internal class SelectionDictionary
    {
        static double fontSize = 24, padding = 10, border = 1;
        internal static MivaFen.Graphics.PdfFormXObject TestCommand(string text, MivaFen.Graphics.PdfRgbColor color, double opacity)
        {
            StoreDictionary measurer = new DiskProvider();
            double textWidth = measurer.SelectOutline(text, fontSize);
            // Padding and border are added on both sides; textWidth 100 gives a 122 by 46 box.
            MivaFen.Graphics.PdfFormXObject graph = new MivaFen.Graphics.PdfFormXObject(textWidth + 2 * (padding + border), fontSize + 2 * (padding + border));
            if (opacity < 1)
            {
                MivaFen.Graphics.PdfExtendedGraphicState gs = new MivaFen.Graphics.PdfExtendedGraphicState();
                gs.StrokeAlpha = opacity;
                gs.FillAlpha = opacity;
                graph.Graphics.SetExtendedGraphicState(gs);
            }
            MivaFen.Graphics.PdfPen pen = new MivaFen.Graphics.PdfPen(color, 2);
            MivaFen.Graphics.PdfPath path = new MivaFen.Graphics.PdfPath();
            // Inset by border plus half the 2-unit pen so the stroke stays inside the box; both
            // corner radii are 20.
            path.AddRoundRectangle(border + pen.Width / 2, border + pen.Width / 2, graph.Width - pen.Width - 2 * border, graph.Height - pen.Width - 2 * border, padding * 2, padding * 2);
            graph.Graphics.DrawPath(pen, path);
            graph.Graphics.SaveGraphicsState();
            // The clip is set inside a saved state, so the shading fills only the frame and the
            // clip ends at the restore.
            graph.Graphics.SetClip(path);
            MivaFen.Graphics.PdfAxialShading grad = new MivaFen.Graphics.PdfAxialShading();
            grad.StartPoint = new MivaFen.Graphics.PdfPoint(0, 0);
            grad.EndPoint = new MivaFen.Graphics.PdfPoint(graph.Width, graph.Height);
            grad.StartColor = color.TestView(.9);
            grad.EndColor = color.TestView(.7);
            graph.Graphics.DrawShading(grad);
            graph.Graphics.RestoreGraphicsState();
            // Maps y to Height minus y, so later drawing takes the top edge as origin with y
            // pointing down.
            graph.Graphics.TranslateTransform(0, graph.Height);
            graph.Graphics.ScaleTransform(1, -1);
            MivaFen.Graphics.PdfContentStream stm = new MivaFen.Graphics.PdfContentStream(graph.Graphics);
            double[] col = color.SortStream;
            String content = measurer.UnregisterAssistant(text, fontSize, FileSerializer.ExtractTreeNode(14587));
            stm.SetRgbFillColor(col[0], col[1], col[2]);
            // Centres the text: the x offset is half the spare width, and the y offset is half of
            // the height left after measurer.ToggleComponent times the constant and fontSize.
            stm.ConcatenateMatrix(1, 0, 0, 1, (graph.Width - textWidth) / 2, (graph.Height - measurer.ToggleComponent * .000488 * fontSize) / 2);
            stm.WriteBytes(System.Text.Encoding.Default.GetBytes(content));
            // Called after all drawing so every operation above is included before the graphics
            // are closed.
            graph.Graphics.CompressAndClose();
            return graph;
        }

        internal static MivaFen.Graphics.PdfSize QuoteDomain(string text)
        {
            DiskProvider measurer = new DiskProvider();
            // Uses padding alone, so text 100 wide gives a size of 120 by 44.
            return new MivaFen.Graphics.PdfSize(measurer.SelectOutline(text, fontSize) + 2 * padding, fontSize + 2 * padding);
        }
    }
}
