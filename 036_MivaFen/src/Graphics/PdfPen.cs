using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents an object used to draw lines and curves.
    /// </summary>
    public class PdfPen
    {
        /// <summary>
        /// The color of this pen.
        /// </summary>
        protected PdfColor color;

        /// <summary>
        /// Initializes a new instance of the PdfPen class with the specified PdfColor and width.
        /// </summary>
        /// <param name="color">Specifies the PdfColor of this PdfPen. The value of this parameter can not be null.</param>
        /// <param name="width">Specifies the width of this Pen.</param>
        public PdfPen(PdfColor color, double width)
        {
            // Setting Color through the virtual property lets subclasses validate the value during
            // construction.
            this.Color = color;
            this.Width = width;
            this.LineJoin = PdfLineJoin.Miter;
            this.LineCap = PdfLineCap.Flat;
            this.DashOffset = 0;
            // Assigning null through DashPattern also resets DashOffset to 0.
            this.DashPattern = null;
        }

        /// <summary>
        /// Initializes a new instance of the PdfPen class with black color and width 1.
        /// </summary>
        public PdfPen() : this(new PdfRgbColor(), 1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfPen class by copying attributes from another PdfPen.
        /// </summary>
        /// <param name="pen">The PdfPen to copy. The value of this parameter can not be null.</param>
        public PdfPen(PdfPen pen)
        {
            if (pen == null)
            {
                throw new ArgumentNullException("pen");
            }
            // Pattern pens are rejected here; the derived copy constructor still calls this one,
            // so copying a PdfPatternPen throws too.
            if (pen is PdfPatternPen)
            {
                throw new ArgumentException("Copy constructor does not accept instances of type PdfPatternPen.");
            }
            if (pen.Color != null)
            {
                // The color and dash array are deep-copied, so changing the copy never affects the
                // source pen.
                this.color = pen.Color.Copy();
            }
            // Fields are set directly, bypassing the virtual Color setter and the DashPattern side
            // effect.
            this.width = pen.Width;
            this.lineJoin = pen.LineJoin;
            this.lineCap = pen.LineCap;
            if (pen.DashPattern != null)
            {
                this.dashPattern = (double[])pen.DashPattern.Clone();
            }

            this.dashOffset = pen.DashOffset;
        }

        /// <summary>
        /// Gets or sets the PdfColor of this PdfPen object.
        /// </summary>
        public virtual PdfColor Color
        {
            get
            {
                return this.color;
            }

            set
            {
                // Null passes this check, so a pen can have no color.
                if (value is PdfPatternColor)
                {
                    throw new ArgumentException("PdfPen does not accept pattern colors.");
                }

                this.color = value;
            }
        }

        private double width;

        /// <summary>
        /// Gets or sets the width of this PdfPen object.
        /// </summary>
        public double Width
        {
            get
            {
                return this.width;
            }

            set
            {
                this.width = value;
            }
        }

        private PdfLineJoin lineJoin;

        /// <summary>
        /// Gets or sets PdfLineJoin for this pen.
        /// </summary>
        public PdfLineJoin LineJoin
        {
            get
            {
                return this.lineJoin;
            }

            set
            {
                this.lineJoin = value;
            }
        }

        private PdfLineCap lineCap;

        /// <summary>
        /// Gets or sets PdfLineCap for this pen.
        /// </summary>
        public PdfLineCap LineCap
        {
            get
            {
                return this.lineCap;
            }
            set
            {
                this.lineCap = value;
            }
        }

        private double dashOffset;

        /// <summary>
        /// Gets or sets the value that specifies the distance into the dash pattern at which to start the dash.
        /// </summary>
        public double DashOffset
        {
            get
            {
                return this.dashOffset;
            }
            set
            {
                this.dashOffset = value;
            }
        }

        private double[] dashPattern;

        /// <summary>
        /// Gets or sets the dash Pattern that is a collections of values that alternate between the number units to draw 
        /// a dash and the number units to not draw, starting with first number.
        /// </summary>
        public double[] DashPattern
        {
            get
            {
                return this.dashPattern;
            }
            set
            {
                // The array is stored by reference, so later changes made by the caller are
                // visible to the pen.
                this.dashPattern = value;

                // Without a pattern the offset has no meaning, so it is reset to 0; setting a
                // pattern keeps the current offset.
                if (this.dashPattern == null)
                {
                    this.dashOffset = 0;
                }
            }
        }
    }
}
