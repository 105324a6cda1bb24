/*
 * Renders a text label into a PDF form XObject with a rounded border in the given color, a
 * diagonal gradient fill clipped to that border, and the text centered inside, with optional
 * uniform transparency. Text width comes from ActivatorAttribute metrics at a fixed font size, and
 * the box size is derived from it using the static radius and padding values. GeneratePane
 * computes a size from the same metrics without drawing anything.
 */
using System.Text;
using MivaFen.Graphics;
using MivaFen.Core;

namespace MivaFen.Win
{
    internal class FunctionSerializer
    {
        internal static PdfFormXObject CheckPath(string text, PdfRgbColor borderColor, double opacity)
        {
            ClientInvoker fontMetrics = new ActivatorAttribute();
            double textWidth = fontMetrics.EnableMenu(text, FunctionSerializer.fontSize);
            // The box adds radius plus padding on every side. With fontSize 24, radius 10, padding
            // 1 and a text width of 100, the form is 122 by 46.
            PdfFormXObject appearance = new PdfFormXObject(textWidth + 2 * (FunctionSerializer.borderRadius + FunctionSerializer.borderPadding), FunctionSerializer.fontSize + 2 * (FunctionSerializer.borderRadius + FunctionSerializer.borderPadding));

            // An extended graphic state is installed only when opacity is below 1, and it sets
            // stroke and fill alpha to the same value. At 1 or above, drawing stays fully opaque.
            if (opacity < 1)
            {
                PdfExtendedGraphicState graphicState = new PdfExtendedGraphicState();
                graphicState.StrokeAlpha = opacity;
                graphicState.FillAlpha = opacity;
                appearance.Graphics.SetExtendedGraphicState(graphicState);
            }

            PdfPen borderPen = new PdfPen(borderColor, 2);
            PdfPath borderRectangle = new PdfPath();
            // The rectangle is inset by padding plus half the 2-unit pen so the stroke stays
            // inside the form. For a 122 by 46 form it starts at (2, 2) and is 118 by 42, with the
            // radius passed doubled as 20.
            borderRectangle.AddRoundRectangle(FunctionSerializer.borderPadding + borderPen.Width / 2, FunctionSerializer.borderPadding + borderPen.Width / 2, appearance.Width - borderPen.Width - 2 * FunctionSerializer.borderPadding, appearance.Height - borderPen.Width - 2 * FunctionSerializer.borderPadding, FunctionSerializer.borderRadius * 2, FunctionSerializer.borderRadius * 2);
            appearance.Graphics.DrawPath(borderPen, borderRectangle);

            // Save and restore bracket the clip, so the gradient is limited to the rounded
            // rectangle while the later text is not clipped by it.
            appearance.Graphics.SaveGraphicsState();
            appearance.Graphics.SetClip(borderRectangle);
            PdfAxialShading backgroundGradient = new PdfAxialShading();
            // The gradient runs corner to corner across the whole form, and both end colors are
            // derived from borderColor through AttachForm with 0.9 and 0.7.
            backgroundGradient.StartPoint = new PdfPoint(0, 0);
            backgroundGradient.EndPoint = new PdfPoint(appearance.Width, appearance.Height);
            backgroundGradient.StartColor = borderColor.AttachForm(0.9);
            backgroundGradient.EndColor = borderColor.AttachForm(0.7);
            appearance.Graphics.DrawShading(backgroundGradient);
            appearance.Graphics.RestoreGraphicsState();

            // Translating by the height and then scaling y by -1 maps y to height minus y, so
            // later positions are measured downward from the top edge.
            appearance.Graphics.TranslateTransform(0, appearance.Height);
            appearance.Graphics.ScaleTransform(1, -1);
            PdfContentStream contentStream = new PdfContentStream(appearance.Graphics);
            double[] colorComponents = borderColor.DisposeAddin;
            // The text is encoded through the same metrics object at the fixed font size. Its
            // bytes, taken with Encoding.Default, are written into the content stream unchanged.
            string encodedText = fontMetrics.SaveXmlFile(text, FunctionSerializer.fontSize, ImageEditor.HideConnection(14903));

            contentStream.SetRgbFillColor(colorComponents[0], colorComponents[1], colorComponents[2]);
            // The x offset is (width - textWidth) / 2, which gives 11 for a 122-wide form and text
            // width 100. The y offset centers a text height of CloneDeployment * 0.000488 *
            // fontSize.
            contentStream.ConcatenateMatrix(1, 0, 0, 1, (appearance.Width - textWidth) / 2, (appearance.Height - fontMetrics.CloneDeployment * 0.000488 * FunctionSerializer.fontSize) / 2);
            contentStream.WriteBytes(System.Text.Encoding.Default.GetBytes(encodedText));

            appearance.Graphics.CompressAndClose();
            return appearance;
        }

        /// <summary>
        /// Returns text width plus twice the radius, by fontSize plus twice the radius. Padding is
        /// not added, so for the same text this is 2 units smaller each way than the form CheckPath
        /// builds: 120 by 44 against 122 by 46.
        /// </summary>
        internal static PdfSize GeneratePane(string text)
        {
            ActivatorAttribute fontMetrics = new ActivatorAttribute();
            PdfSize size = new PdfSize(fontMetrics.EnableMenu(text, FunctionSerializer.fontSize) + 2 * FunctionSerializer.borderRadius, FunctionSerializer.fontSize + 2 * FunctionSerializer.borderRadius);
            return size;
        }

        public FunctionSerializer()
        { }

        /// <summary>
        /// These layout values are shared by both methods, so changing one moves CheckPath's form
        /// size, GeneratePane's result and the text centering together.
        /// </summary>
        private static double fontSize = 24;
        private static double borderRadius = 10;
        private static double borderPadding = 1;
    }
}
