/*
 * Builds a line annotation from the view's default line appearance and draws a temporary WPF line
 * while dragging. The outline becomes the line border. The annotation's endpoints are the press
 * point and the latest point, converted by GenerateWindow and kept in their original order.
 */
using System;
using System.Windows;
using MivaFen.Annotations;

namespace MivaFen.View.Wpf
{
    // Handles temporary and permanent line annotation editors

    internal class XmlFileToken : BuilderTree
    {
        // Constructs the temporary visual editor

        internal XmlFileToken(PdfDocumentView svnMain, TeltanexSerializer colorToken)
            : base(svnMain, svnMain.DefaultLineAnnotationAppearance, new System.Windows.Shapes.Line())
        {
            this.colorToken = colorToken;
        }

        // Creates a permanent annotation

        protected override void FormatDatabase()
        {
            var newAnnotation = new PdfLineAnnotation();

            var opacity = 1.0;

            newAnnotation.InteriorColor = ShowAssistant(windowHandle, out opacity);
            if (newAnnotation.InteriorColor != null)
            {
                newAnnotation.Opacity = opacity;
            }

            newAnnotation.Line = LoadEmulator(windowHandle, out opacity);
            if (newAnnotation.Line != null)
            {
                newAnnotation.Opacity = opacity;
            }

            newAnnotation.SetPoints(GenerateWindow(fontMap.X, fontMap.Y), GenerateWindow(userDataDisposed.X, userDataDisposed.Y));

            CleanImage(newAnnotation);
        }

        // Creates the temporary visual point

        protected override void TestNode(Point space, Point dfe)
        {
            // Only the size of the visual rectangle is updated here, as absolute differences,
            // while the line keeps its direction. For example, (10, 40) to (30, 25) gives width
            // 20, height 15 and a line from (10, 40) to (30, 25).
            nextPath.Width = System.Math.Abs(dfe.X - space.X);
            nextPath.Height = System.Math.Abs(dfe.Y - space.Y);

            var line = idHandle as System.Windows.Shapes.Line;
            line.X1 = space.X;
            line.Y1 = space.Y;

            line.X2 = dfe.X;
            line.Y2 = dfe.Y;
        }
    }
}
