using System;
using System.Linq;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.View.Win;

namespace MivaFen.View.Annotations
{
    /// <summary>
    /// Represents a Visual Line annotation object.
    /// </summary>
    public class PdfVisualLineAnnotation : PdfVisualMarkupAnnotation
    {
        private PdfLineAnnotation lineHandle;

        /// <summary>
        /// Initializes a new instance of <see cref="Annotations.PdfVisualLineAnnotation"/> class with specified annotation object.
        /// </summary>
        /// <param name="annotation">Specifies the annotation object.</param>
        public PdfVisualLineAnnotation(PdfLineAnnotation annotation) : base(annotation)
        {
            // Typed view of the annotation, kept so line-specific members need no cast.
            lineHandle = annotation;
            // Line end symbols and width are redrawn for the new size rather than scaled.
            this.requiresUpdatedAppearanceOnSizeChange = true;
        }

        /// <summary>
        /// Gets or sets the color used to fill the endpoint of the line.
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                return lineHandle.InteriorColor;
            }
            set
            {
                lineHandle.InteriorColor = value;
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }

        /// <summary>
        /// Gets or sets the line annotation border/outline style.
        /// </summary>
        public PdfAnnotationBorder Line
        {
            get
            {
                return lineHandle.Line;
            }
            set
            {
                lineHandle.Line = value;
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }

        /// <summary>
        /// Gets or sets the line annotation starting point symbol.
        /// </summary>
        public PdfLineEndSymbol StartLineSymbol
        {
            get
            {
                return lineHandle.StartLineSymbol;
            }
            set
            {
                lineHandle.StartLineSymbol = value;
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }

        /// <summary>
        /// Gets or sets the line annotation ending point symbol.
        /// </summary>
        public PdfLineEndSymbol EndLineSymbol
        {
            get
            {
                return lineHandle.EndLineSymbol;
            }
            set
            {
                lineHandle.EndLineSymbol = value;
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }

        /// <summary>
        /// Gets or sets the line annotation starting point.
        /// </summary>
        public PdfPoint StartPoint
        {
            get
            {
                return lineHandle.StartPoint;
            }
            set
            {
                lineHandle.StartPoint = value;
                // Each endpoint setter only asks for a redraw; the stored bounding rectangle is
                // rebuilt only in FindSolution.
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }

        /// <summary>
        /// Gets or sets the line annotation ending point.
        /// </summary>
        public PdfPoint EndPoint
        {
            get
            {
                return lineHandle.EndPoint;
            }
            set
            {
                lineHandle.EndPoint = value;
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }

        /// <summary>
        /// Moves both endpoints by the offset between the two rectangles' top-left corners and
        /// writes them to the L and Rect entries in page coordinates.
        /// </summary>
        internal override void FindSolution(PdfVisualRectangle lastFont, PdfVisualRectangle lastPath)
        {
            // The offset is applied in visual coordinates, before conversion, so it matches the
            // rectangles it was taken from.
            double dX = lastPath.Left - lastFont.Left;
            double dY = lastPath.Top - lastFont.Top;
            PdfPoint start = StartPoint;
            start.X += dX;
            start.Y += dY;
            PdfPoint end = EndPoint;
            end.X += dX;
            end.Y += dY;
            // The L and Rect entries hold page coordinates, so both points are converted before
            // being stored.
            start = visualPage.Page.ConvertVisualPointToStandardPoint(start);
            end = visualPage.Page.ConvertVisualPointToStandardPoint(end);
            // The four L entries are overwritten in place, so the array is expected to exist with
            // at least four items.
            PdfCosArray l = this.lineHandle.CosDictionary[PdfNames.L] as PdfCosArray;
            l[0] = new PdfCosNumber(start.X);
            l[1] = new PdfCosNumber(start.Y);
            l[2] = new PdfCosNumber(end.X);
            l[3] = new PdfCosNumber(end.Y);
            double width = Line.Width;
            // The rectangle pads the line by five widths on each side so end symbols stay inside.
            // For example, start (10,20), end (50,5) and width 2 give [0, -5, 60, 30].
            this.lineHandle.CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { Math.Min(end.X, start.X) - 5 * width, Math.Min(end.Y, start.Y) - 5 * width,
                                                                                          Math.Max(end.X, start.X) + 5 * width, Math.Max(end.Y, start.Y) + 5 * width });
        }
    }
}
