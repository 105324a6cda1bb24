using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Defines an object used to draw lines and curves.
    /// </summary>
    public class PdfPen
    {
        /// <summary>
        /// Color of the pen that draws lines or outline.
        /// </summary>
        protected PdfColor color;
        double width;
        PdfLineJoin lineJoin;
        PdfLineCap lineCap;
        double dashOffset;
        double[] dashPattern;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPen"/> class with the specified color, width, and style.
        /// </summary>
        /// <param name="color">The PdfColor of this PdfPen.</param>
        /// <param name="width">The width of this PdfPen, in points.</param>
        public PdfPen(PdfColor color, double width)
        {
            // Goes through the virtual Color setter, so a subclass's validation runs during
            // construction.
            Color = color;
            Width = width;
            LineJoin = PdfLineJoin.Miter;
            LineCap = PdfLineCap.Flat;
            DashOffset = 0;
            DashPattern = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPen"/> class with a default color and a width of 1 point.
        /// </summary>
        public PdfPen()
        : this(new PdfRgbColor(), 1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPen"/> class using other pen.
        /// </summary>
        /// <param name="pen">Pen to use.</param>
        public PdfPen(PdfPen pen)
        {
            // Pattern pens cannot be copied into a plain pen, because a plain pen refuses pattern
            // colors.
            if (pen == null)
            {
                throw new ArgumentNullException("pen");
            }
            else if (pen is PdfPatternPen)
            {
                throw new ArgumentException("A pen cannot created from a pattern pen.");
            }
            if (pen.Color != null)
            {
                // Color and dash array are copied, so later changes to the source pen do not reach
                // this one.
                color = pen.Color.Copy();
            }
            width = pen.Width;
            this.lineJoin = pen.LineJoin;
            this.lineCap = pen.LineCap;
            if (pen.DashPattern != null)
            {
                dashPattern = pen.DashPattern.Clone() as double[];
            }
            dashOffset = pen.DashOffset;
        }

        /// <summary>
        /// Color of the pen that draws lines or outline.
        /// </summary>
        public virtual PdfColor Color
        {
            get { return color; }
            set 
            {
                if (value is PdfPatternColor)
                {
                    throw new ArgumentException("A pattern color can be used only with a pattern pen.");
                }
                color = value; 
            }
        }

        /// <summary>
        /// Gets or sets the width of this PdfPen in the units of the Graphics object used for drawing.
        /// </summary>
        public double Width
        {
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// Gets or sets a PdfLineJoin for this PdfPen.
        /// </summary>
        public PdfLineJoin LineJoin
        {
            get { return lineJoin; }
            set { lineJoin = value; }
        }

        /// <summary>
        /// Gets or sets the PdfLineCap used at the beginning and end of lines drawn with this PdfPen.
        /// </summary>
        public PdfLineCap LineCap
        {
            get { return lineCap; }
            set { lineCap = value; }
        }

        /// <summary>
        /// Gets or sets the distance from the start of the line to the beginning of the dash pattern.
        /// </summary>
        public double DashOffset
        {
            get { return dashOffset; }
            set { dashOffset = value; }
        }

        /// <summary>
        /// Gets or sets the dash pattern that makes up dashed lines drawn with this PdfPen.
        /// </summary>
        public double[] DashPattern
        {
            get { return dashPattern; }
            set 
            {
                dashPattern = value;
                // Clearing the pattern also resets the offset to 0; setting the offset before a
                // null pattern loses it.
                if (dashPattern == null)
                {
                    dashOffset = 0;
                }
            }
        }

    } //end of class PdfPen
}
