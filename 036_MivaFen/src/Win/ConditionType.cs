/*
 * Builds a PDF form object that shows a text label inside a rounded rectangle with a diagonal
 * gradient fill, and computes a padded size for such a label. OrderDockingPane measures the text
 * and sizes the form from that width plus the static padding and margin. It then strokes and
 * gradient-fills the rounded shape and writes the centered text. SelectSolution repeats only the
 * measuring and padding math.
 */
namespace MivaFen.Win
{
    using System.Text;
    using System.Drawing;
    using MivaFen;
    using MivaFen.Actions;
    using MivaFen.Graphics;

    internal class ConditionType
    {
        /// <summary>
        /// Text height, passed to the measuring calls and used as the content height before
        /// padding.
        /// </summary>
        static double lastFont = 24.0D;
        /// <summary>
        /// Padding around the text on each side, also doubled for the rounded rectangle's corner
        /// arguments.
        /// </summary>
        static double lastPath = 10.0D;
        /// <summary>
        /// Outer margin between the form edge and the border; the parameter with the same name is
        /// an opacity instead.
        /// </summary>
        static double wrapperCount = 1.0D;

        /// <summary>
        /// The parameters shadow the static fields, so the fields are reached through the class
        /// name. For text width W, the form is W+22 wide and 46 high.
        /// </summary>
        internal static PdfFormXObject OrderDockingPane(string lastFont, PdfRgbColor lastPath, double wrapperCount)
        {
            PartitionEditor fallbackLookups = new ToolbarTree();
            double width = fallbackLookups.ToggleAssistant(lastFont, ConditionType.lastFont);
            PdfFormXObject formXObject = new PdfFormXObject(width + 2 * (ConditionType.lastPath + ConditionType.wrapperCount), ConditionType.lastFont + 2 * (ConditionType.lastPath + ConditionType.wrapperCount));
            // Alpha is set only below full opacity, so an opacity of 1 writes no extra graphic
            // state.
            if (wrapperCount < 1)
            {
                PdfExtendedGraphicState egst = new PdfExtendedGraphicState();
                egst.StrokeAlpha = wrapperCount;
                egst.FillAlpha = wrapperCount;
                formXObject.Graphics.SetExtendedGraphicState(egst);
            }
            PdfPen pen = new PdfPen(lastPath, 2);
            PdfPath roundrect = new PdfPath();
            roundrect.AddRoundRectangle(ConditionType.wrapperCount + pen.Width / 2, ConditionType.wrapperCount + pen.Width / 2, formXObject.Width - pen.Width - (2 * ConditionType.wrapperCount), formXObject.Height - pen.Width - (2 * ConditionType.wrapperCount), ConditionType.lastPath * 2, ConditionType.lastPath * 2);
            formXObject.Graphics.DrawPath(pen, roundrect);
            // Saving before the clip lets RestoreGraphicsState remove it, so the flip and text
            // below are not clipped.
            formXObject.Graphics.SaveGraphicsState();
            formXObject.Graphics.SetClip(roundrect);
            PdfAxialShading shading = new PdfAxialShading();
            shading.StartPoint = new PdfPoint(0, 0);
            shading.EndPoint = new PdfPoint(formXObject.Width, formXObject.Height);
            shading.StartColor = lastPath.FindSolution(.9);
            shading.EndColor = lastPath.FindSolution(.7);
            formXObject.Graphics.DrawShading(shading);
            formXObject.Graphics.RestoreGraphicsState();
            // Flips the y axis so that later coordinates run downward from the top edge.
            formXObject.Graphics.TranslateTransform(0, formXObject.Height);
            formXObject.Graphics.ScaleTransform(1, -1);
            PdfContentStream graphicsContentStream = new PdfContentStream(formXObject.Graphics);
            double[] dcol = lastPath.ChangePlugin;
            string label = fallbackLookups.AllocateAssistant(lastFont, ConditionType.lastFont, ActivatorEditor.ConnectActivity(14903));
            graphicsContentStream.SetRgbFillColor(dcol[0], dcol[1], dcol[2]);
            // Moves the origin so the text is centered horizontally, and vertically by
            // InsertComponent scaled by the text height.
            graphicsContentStream.ConcatenateMatrix(1, 0, 0, 1, ((formXObject.Width - width) / 2), (formXObject.Height - fallbackLookups.InsertComponent * .000488 * ConditionType.lastFont) / 2);
            graphicsContentStream.WriteBytes(Encoding.Default.GetBytes(label));
            formXObject.Graphics.CompressAndClose();
            return formXObject;
        }

        internal static PdfSize SelectSolution(string lastFont)
        {
            ToolbarTree fallbackLookups = new ToolbarTree();
            double width = fallbackLookups.ToggleAssistant(lastFont, ConditionType.lastFont);
            // Pads without the margin, so text width W gives W+20 by 44.
            PdfSize size = new PdfSize(width + 2 * ConditionType.lastPath, ConditionType.lastFont + 2 * ConditionType.lastPath);
            return size;
        }
    }
}
