/*
 * Renders a text label as a PDF form XObject. The label is a rounded outline in the given color, a
 * diagonal gradient fill clipped to that outline, and the text centered on top, made translucent
 * when opacity is below 1. FormatReference computes a size for the same text from the same static
 * fontSize and padding, so changing those fields changes both results.
 */
using System.Text;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Win
{
    internal class GroupInfo
    {
        private static double fontSize = 24d;
        private static double padding = 10d;
        private static double margin = 1d;

        public GroupInfo()
        {
        }

        internal static PdfFormXObject CopyEmulator(string text, PdfRgbColor color, double opacity)
        {
            ToolbarInfo toolbarInfo = new ToolbarSettings();
            double textWidth = toolbarInfo.SplitDrive(text, GroupInfo.fontSize);
            // Example: with a measured text width of 100, the form is 100 + 2*(10+1) = 122 wide
            // and 24 + 22 = 46 high.
            PdfFormXObject pdfFormXobject = new PdfFormXObject(textWidth + 2.0 * (GroupInfo.padding + GroupInfo.margin), GroupInfo.fontSize + 2.0 * (GroupInfo.padding + GroupInfo.margin));
            if (opacity < 1.0)
            {
                PdfExtendedGraphicState extendedGraphicState = new PdfExtendedGraphicState();
                extendedGraphicState.StrokeAlpha = opacity;
                extendedGraphicState.FillAlpha = opacity;
                pdfFormXobject.Graphics.SetExtendedGraphicState(extendedGraphicState);
            }
            PdfPen pdfPen = new PdfPen((PdfColor)color, 2.0);
            PdfPath pdfPath = new PdfPath();
            // The shape is inset by margin plus half the 2-wide pen so the stroke stays inside the
            // form. For the 122x46 example it starts at (2,2), is 118x42 and has corner radii of
            // 20.
            pdfPath.AddRoundRectangle(GroupInfo.margin + pdfPen.Width / 2.0, GroupInfo.margin + pdfPen.Width / 2.0, pdfFormXobject.Width - pdfPen.Width - 2.0 * GroupInfo.margin, pdfFormXobject.Height - pdfPen.Width - 2.0 * GroupInfo.margin, GroupInfo.padding * 2.0, GroupInfo.padding * 2.0);
            pdfFormXobject.Graphics.DrawPath(pdfPen, pdfPath);
            // Saving before SetClip and restoring after the shading keeps the clip from applying
            // to the text drawn next.
            pdfFormXobject.Graphics.SaveGraphicsState();
            pdfFormXobject.Graphics.SetClip(pdfPath);
            PdfAxialShading pdfAxialShading = new PdfAxialShading();
            pdfAxialShading.StartPoint = new PdfPoint(0.0, 0.0);
            pdfAxialShading.EndPoint = new PdfPoint(pdfFormXobject.Width, pdfFormXobject.Height);
            pdfAxialShading.StartColor = color.CloseMemory(0.9);
            pdfAxialShading.EndColor = color.CloseMemory(0.7);
            pdfFormXobject.Graphics.DrawShading(pdfAxialShading);
            pdfFormXobject.Graphics.RestoreGraphicsState();
            // The y-axis flip applies only to the text that follows, because the outline and
            // gradient are already drawn.
            pdfFormXobject.Graphics.TranslateTransform(0.0, pdfFormXobject.Height);
            pdfFormXobject.Graphics.ScaleTransform(1.0, -1.0);
            PdfContentStream pdfContentStream = new PdfContentStream(pdfFormXobject.Graphics);
            double[] rgb = color.SaveToolbox;
            string s = toolbarInfo.RegisterComponent(text, GroupInfo.fontSize, TreeNodeStream.RebuildEmulator(14903));
            pdfContentStream.SetRgbFillColor(rgb[0], rgb[1], rgb[2]);
            // Centers the text horizontally, so for the 122-wide example the offset is (122 - 100)
            // / 2 = 11. The vertical offset is scaled from OrderDisk and fontSize.
            pdfContentStream.ConcatenateMatrix(1.0, 0.0, 0.0, 1.0, (pdfFormXobject.Width - textWidth) / 2.0, (pdfFormXobject.Height - toolbarInfo.OrderDisk * 0.000488 * GroupInfo.fontSize) / 2.0);
            pdfContentStream.WriteBytes(Encoding.Default.GetBytes(s));
            pdfFormXobject.Graphics.CompressAndClose();
            return pdfFormXobject;
        }

        /// <summary>
        /// Adds only padding, not margin, so a measured width of 100 gives 120x44. That is 2*margin
        /// smaller each way than the form CopyEmulator builds for the same text.
        /// </summary>
        internal static PdfSize FormatReference(string text)
        {
            ToolbarSettings toolbarSettings = new ToolbarSettings();
            return new PdfSize(toolbarSettings.SplitDrive(text, GroupInfo.fontSize) + 2.0 * GroupInfo.padding, GroupInfo.fontSize + 2.0 * GroupInfo.padding);
        }
    }
}
