/*
 * Draws a rounded, gradient-filled label with centred text into a form XObject sized to fit that
 * text, and reports the label size for a given text.
 */
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
    internal class NodeAttribute
    {
        /// <summary>
        /// These set the layout. With fontSize 24, cornerRadius 10 and borderMargin 1, the form is
        /// the text width plus 22 wide and 46 high.
        /// </summary>
        private static double fontSize = 24;
        private static double cornerRadius = 10;
        private static double borderMargin = 1;

        public NodeAttribute()
        {
        }

        internal static PdfFormXObject CopyAddin(string text, PdfRgbColor color, double opacity)
        {
            StoreSite system = new ToolbarHelper();

            double str = system.ToggleActivator(text, NodeAttribute.fontSize);
            // The result of ToggleActivator serves as the text width. For a text width of 100, the
            // form is 122 by 46.
            PdfFormXObject formXObject = new PdfFormXObject(str + (2 * (NodeAttribute.cornerRadius + NodeAttribute.borderMargin)), NodeAttribute.fontSize + (2 * (NodeAttribute.cornerRadius + NodeAttribute.borderMargin)));
            if (opacity < 1)
            {
                PdfExtendedGraphicState state = new PdfExtendedGraphicState();
                state.StrokeAlpha = opacity;
                state.FillAlpha = opacity;
                formXObject.Graphics.SetExtendedGraphicState(state);
            }

            PdfPen pen = new PdfPen(color, 2);
            PdfPath path = new PdfPath();
            // The path is inset by the margin plus half the 2-unit pen, 2 in all, so the stroke
            // stays inside the form. The corners get a width and height of 20, twice the radius.
            path.AddRoundRectangle(
                NodeAttribute.borderMargin + (pen.Width / 2),
                NodeAttribute.borderMargin + (pen.Width / 2),
                formXObject.Width - pen.Width - (2 * NodeAttribute.borderMargin),
                formXObject.Height - pen.Width - (2 * NodeAttribute.borderMargin),
                NodeAttribute.cornerRadius * 2,
                NodeAttribute.cornerRadius * 2);

            formXObject.Graphics.DrawPath(pen, path);

            // The clip to the rounded path is wrapped in a save and restore. This keeps the
            // shading inside the label and ends the clip before the text is drawn.
            formXObject.Graphics.SaveGraphicsState();
            formXObject.Graphics.SetClip(path);

            PdfAxialShading shading = new PdfAxialShading();
            shading.StartPoint = new PdfPoint(0, 0);
            shading.EndPoint = new PdfPoint(formXObject.Width, formXObject.Height);
            shading.StartColor = color.FindPage(0.9);
            shading.EndColor = color.FindPage(0.7);

            formXObject.Graphics.DrawShading(shading);

            formXObject.Graphics.RestoreGraphicsState();

            // Flipping the y axis here also applies to the raw operators that surface writes next.
            formXObject.Graphics.TranslateTransform(0, formXObject.Height);
            formXObject.Graphics.ScaleTransform(1, -1);

            PdfContentStream surface = new PdfContentStream(formXObject.Graphics);

            double[] rgb = color.CleanContext;
            string pixelText = system.SelectSolution(text, NodeAttribute.fontSize, "Helvetica");
            surface.SetRgbFillColor(rgb[0], rgb[1], rgb[2]);
            // The text is moved right by half the spare width, which is 11 for a 100-wide text in
            // a 122-wide form. It is moved up by half the height not taken by the scaled CopyForm
            // value.
            surface.ConcatenateMatrix(1, 0, 0, 1, (formXObject.Width - str) / 2, (formXObject.Height - (system.CopyForm * 0.000488 * NodeAttribute.fontSize)) / 2);
            surface.WriteBytes(System.Text.Encoding.Default.GetBytes(pixelText));

            formXObject.Graphics.CompressAndClose();

            return formXObject;
        }

        internal static PdfSize ProcessSelection(string text)
        {
            ToolbarHelper logic = new ToolbarHelper();

            // This size adds only twice the radius, so a text width of 100 gives 120 by 44.
            return new PdfSize(logic.ToggleActivator(text, NodeAttribute.fontSize) + (2 * NodeAttribute.cornerRadius), NodeAttribute.fontSize + (2 * NodeAttribute.cornerRadius));
        }
    }
}
