/*
 * Builds a PDF form XObject that draws text centred in a rounded frame filled with a diagonal
 * gradient, made optionally translucent. ToggleServer returns a size for the same text that leaves
 * out the margin.
 */
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
    class DeploymentTree
    {
        private static double fontSize = 24;
        private static double padding = 10;
        private static double margin = 1;

        internal static PdfFormXObject DisposeAssistant(string text, PdfRgbColor color, double opacity)
        {
            ActionType effects = new StoreDictionary();
            double textWidth = effects.FreeSelection(text, DeploymentTree.fontSize);
            // At font size 24 the template is the text width plus 22 wide and 46 high, because
            // padding and margin are added on both sides.
            PdfFormXObject template = new PdfFormXObject(textWidth + 2 * (DeploymentTree.padding + DeploymentTree.margin), DeploymentTree.fontSize + 2 * (DeploymentTree.padding + DeploymentTree.margin));

            // An opacity of 1 or more sets no graphic state, so drawing stays opaque.
            if (opacity < 1)
            {
                PdfExtendedGraphicState extendedGraphicState = new PdfExtendedGraphicState();
                extendedGraphicState.StrokeAlpha = opacity;
                extendedGraphicState.FillAlpha = opacity;
                template.Graphics.SetExtendedGraphicState(extendedGraphicState);
            }

            PdfPen pen = new PdfPen(color, 2);
            PdfPath path = new PdfPath();
            // Inset by the margin plus half the 2-unit pen, so the stroke stays inside the
            // template. The rectangle starts at 2 and is 4 smaller than the template, with a
            // corner size of 20.
            path.AddRoundRectangle(DeploymentTree.margin + pen.Width / 2D, DeploymentTree.margin + pen.Width / 2D, template.Width - pen.Width - 2 * DeploymentTree.margin, template.Height - pen.Width - 2 * DeploymentTree.margin, DeploymentTree.padding * 2, DeploymentTree.padding * 2);
            template.Graphics.DrawPath(pen, path);

            // The clip limits the shading to the rounded path, and restoring the state removes the
            // clip before the text is drawn.
            template.Graphics.SaveGraphicsState();
            template.Graphics.SetClip(path);
            PdfAxialShading shading = new PdfAxialShading();
            shading.StartPoint = new PdfPoint(0, 0);
            shading.EndPoint = new PdfPoint(template.Width, template.Height);
            shading.StartColor = color.FindVector(0.9);
            shading.EndColor = color.FindVector(0.7);
            template.Graphics.DrawShading(shading);
            template.Graphics.RestoreGraphicsState();

            // Flips the vertical axis so that y grows downward from the top edge.
            template.Graphics.TranslateTransform(0, template.Height);
            template.Graphics.ScaleTransform(1, -1);

            PdfContentStream contentStream = new PdfContentStream(template.Graphics);
            double[] components = color.EditStub;
            string textOperators = effects.ViewPackage(text, DeploymentTree.fontSize, PaneInfo.ReplaceView(14903));
            contentStream.SetRgbFillColor(components[0], components[1], components[2]);
            // Horizontal offset (width - textWidth) / 2 is 11 here; the vertical offset centres
            // the remaining height.
            contentStream.ConcatenateMatrix(1D, 0D, 0D, 1D, (template.Width - textWidth) / 2D, (template.Height - effects.UncheckAssistant * 0.000488 * DeploymentTree.fontSize) / 2D);
            contentStream.WriteBytes(System.Text.Encoding.Default.GetBytes(textOperators));
            // Finishes the content stream, so it must come after every drawing call.
            template.Graphics.CompressAndClose();

            return template;
        }

        internal static PdfSize ToggleServer(string text)
        {
            StoreDictionary textMeasurement = new StoreDictionary();
            // Uses padding only, so at font size 24 the height is 44, 2 less than the template.
            return new PdfSize(textMeasurement.FreeSelection(text, DeploymentTree.fontSize) + 2 * DeploymentTree.padding, DeploymentTree.fontSize + 2 * DeploymentTree.padding);
        }
    }
}
