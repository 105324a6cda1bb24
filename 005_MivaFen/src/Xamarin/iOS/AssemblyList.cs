/*
 * Draws a text inside a rounded, shaded border as a form XObject, sized from a fixed font size,
 * padding and border margin. DisconnectWindow computes a size for the same text from the same
 * fields, but leaves out the border margin.
 */
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
    internal class AssemblyList
    {
        #region Fields

        static double _fontSize = 24;
        static double _padding = 10;

        static double _borderMargin = 1;
        #endregion
        
        #region Methods

        internal static PdfFormXObject CopyPackage(string activeValue, PdfRgbColor color, double opacity)
        {
            TreeNodeType pi = new WindowFactory();
            double width = pi.SaveResource(activeValue, AssemblyList._fontSize);
            // Padding and border margin are added on each side: if SaveResource returns 100, the
            // form is 100 + 2 × 11 = 122 wide and 24 + 22 = 46 high.
            PdfFormXObject formObject = new PdfFormXObject(width + 2 * (AssemblyList._padding + AssemblyList._borderMargin), AssemblyList._fontSize + 2 * (AssemblyList._padding + AssemblyList._borderMargin));
            if(opacity < 1)
            {
                PdfExtendedGraphicState gs = new PdfExtendedGraphicState();
                gs.StrokeAlpha = opacity;
                gs.FillAlpha = opacity;
                formObject.Graphics.SetExtendedGraphicState(gs);
            }
            PdfPen pen = new PdfPen(color, 2);
            PdfPath path = new PdfPath();
            // Insets by the margin plus half the 2-wide pen, so the stroke stays inside the form.
            // For a 122 × 46 form the path is 118 × 42 at (2, 2), with both corner radii 20.
            path.AddRoundRectangle(AssemblyList._borderMargin + pen.Width / 2, 
                AssemblyList._borderMargin + pen.Width / 2, 
                formObject.Width - pen.Width - 2 * AssemblyList._borderMargin, 
                formObject.Height - pen.Width - 2 * AssemblyList._borderMargin, 
                AssemblyList._padding * 2, AssemblyList._padding * 2);
            formObject.Graphics.DrawPath(pen, path);
            // The save/restore pair bounds the clip, so the diagonal shading fills only the
            // rounded shape and later drawing is not clipped.
            formObject.Graphics.SaveGraphicsState();
            formObject.Graphics.SetClip(path);
            PdfAxialShading shading = new PdfAxialShading();
            shading.StartPoint = new PdfPoint(0, 0);
            shading.EndPoint = new PdfPoint(formObject.Width, formObject.Height);
            shading.StartColor = color.SaveProcess(0.9);
            shading.EndColor = color.SaveProcess(0.7);
            formObject.Graphics.DrawShading(shading);
            formObject.Graphics.RestoreGraphicsState();
 
            // Flips the y axis so it runs down from the top edge.
            formObject.Graphics.TranslateTransform(0, formObject.Height);
            formObject.Graphics.ScaleTransform(1, -1);

            PdfContentStream cs = new PdfContentStream(formObject.Graphics);            
            double[] rgbColor = color.JoinLine;
            string escapedCreateVersion = pi.UpdateXmlFile(activeValue, AssemblyList._fontSize, "Hello " +  "world");
            cs.SetRgbFillColor(rgbColor[0], rgbColor[1], rgbColor[2]);
			// The x offset centres the measured width. The y offset centres a height derived from
			// DetachXmlFile, the constant and the font size.
			cs.ConcatenateMatrix(1, 0, 0, 1, (formObject.Width - width) / 2, (formObject.Height - pi.DetachXmlFile * 0.000488 * AssemblyList._fontSize) / 2);
            cs.WriteBytes(System.Text.Encoding.Default.GetBytes(escapedCreateVersion));
			
			// Must come last, after all drawing and the raw text bytes.
			formObject.Graphics.CompressAndClose();
            return formObject;
        }

        internal static PdfSize DisconnectWindow(string activeValue)
        {
            WindowFactory ai = new WindowFactory();
            double width = ai.SaveResource(activeValue, AssemblyList._fontSize);
            // Omits _borderMargin, so a width of 100 gives 120 × 44, two units smaller each way
            // than CopyPackage's form.
            return new PdfSize(width + 2 * _padding, AssemblyList._fontSize + 2 * _padding);
        }
        #endregion
    }
}
