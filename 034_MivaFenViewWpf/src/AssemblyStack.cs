using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using MivaFen.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Implements line annotation
    /// </summary>
    internal class AssemblyStack : RegistryQueue
    {
        /// <summary>
        /// Initializes new instance of the line annotation tool
        /// </summary>
        /// <param name="pdfViewer">Pdf viewer to attach to.</param>
        /// <param name="controls">Controls collection.</param>
        internal AssemblyStack(PdfDocumentView pdfViewer, ControlCollection controls)
            : base(pdfViewer, pdfViewer.DefaultLineAnnotationAppearance, new Line())
        {
            // Keeps the controls collection passed in for this tool.
            currentPropStore = controls;
        }
        /// <summary>
        /// Called when line should be created
        /// </summary>
        protected override void CloseXmlFile()
        {
            PdfLineAnnotation annotation = new PdfLineAnnotation();

            double opacity = 1;

            annotation.InteriorColor = QuoteNetwork(parentHandler, out opacity);
            if (annotation.InteriorColor != null)
            {
                annotation.Opacity = opacity;
            }

            // The line colour comes from the outline; its alpha replaces any fill opacity set
            // above.
            annotation.Line = BuildTextFile(parentHandler, out opacity);
            if (annotation.Line != null)
            {
                annotation.Opacity = opacity;
            }

            // The end points come straight from the page press and release points, so the line
            // direction follows the drag direction.
            annotation.SetPoints(TestConfig(generatorList.X, generatorList.Y), TestConfig(windowCount.X, windowCount.Y));

            ClearXmlFile(annotation);
        }
        /// <summary>
        /// Sets annotation location and size
        /// </summary>
        /// <param name="start">Selection start.</param>
        /// <param name="end">Selection end.</param>
        protected override void ReduceToolbox(Point start, Point end)
        {
            // Only the size is set here and the origin is left alone; its only use is the non-zero
            // check when the mouse is released.
            queryMap.Width = Math.Abs(end.X - start.X);
            queryMap.Height = Math.Abs(end.Y - start.Y);

            // The cast relies on the base class having been given a Line.
            Line line = dataHandle as Line;

            line.X1 = start.X;
            line.Y1 = start.Y;

            line.X2 = end.X;
            line.Y2 = end.Y;
        }
    }
}
