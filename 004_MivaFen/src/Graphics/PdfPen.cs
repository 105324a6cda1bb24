using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// A class represents a pen.
    /// Used to stroke graphic elements.
    /// </summary>
    public class PdfPen
    {
        /// <summary>
        /// The color.
        /// </summary>
        protected PdfColor color;
        private double m_width;
        private PdfLineJoin m_lineJoin;
        private PdfLineCap m_lineCap;
        private double m_dashOffset;
        private double[] m_dashPattern;

        /// <summary>
        /// Creates new instance of PdfPen class.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <param name="width">The width of pen.</param>
        public PdfPen(PdfColor color, double width)
        {
            // Color goes through the virtual setter. A plain pen rejects pattern colors here and
            // accepts null. A PdfPatternPen runs its override instead, which requires a non-null
            // pattern color.
            this.Color = color;
            this.Width = width;
            this.LineJoin = PdfLineJoin.Miter;
            this.LineCap = PdfLineCap.Flat;
            // DashOffset is set before DashPattern, and setting the pattern to null zeroes the
            // offset anyway.
            this.DashOffset = 0.0;
            this.DashPattern = null;
        }

        /// <summary>
        /// Creates new instance of PdfPen class.
        /// </summary>
        public PdfPen()
            : this(new PdfRgbColor(), 1.0)
        {
            
        }

        /// <summary>
        /// Creates new instance from existing PdfPen instance.
        /// </summary>
        /// <param name="pen">The PdfPen to copy.</param>
        public PdfPen(PdfPen pen)
        {
            if (pen == null)
            {
                throw new ArgumentNullException(Xamarin.Android.FunctionResolver.OpenNode(76438));
            }

            // The fields below are copied directly, bypassing the Color setter. This check keeps a
            // plain pen from receiving a pattern color.
            if (pen is PdfPatternPen && !(this is PdfPatternPen))
            {
                throw new ArgumentException(Xamarin.Android.FunctionResolver.OpenNode(76445));
            }
            
            // The color and the dash array are copied, so later changes to the source pen do not
            // reach the copy.
            if (pen.color != null)
            {
                this.color = (PdfColor)pen.color.Copy();
            }
            
            this.m_width = pen.m_width;
            this.m_lineJoin = pen.m_lineJoin;
            this.m_lineCap = pen.m_lineCap;

            if (pen.m_dashPattern != null)
            {
                this.m_dashPattern = (double[])pen.m_dashPattern.Clone();
            }

            this.m_dashOffset = pen.m_dashOffset;
        }

        /// <summary>
        /// Gets or sets pen color.
        /// </summary>
        public virtual PdfColor Color
        {
            get
            {
                return this.color;
            }
            set
            {
                // do not allow pattern color for pen
                PdfPatternColor patternColor = value as PdfPatternColor;

                // Plain pens refuse pattern colors. PdfPatternPen overrides this setter with the
                // opposite rule.
                if (patternColor != null)
                {
                    throw new ArgumentException(Xamarin.Android.FunctionResolver.OpenNode(76333));
                }

                this.color = value;
            }
        }

        /// <summary>
        /// Gets or sets pen width.
        /// </summary>
        public double Width
        {
            get
            {
                return this.m_width;
            }
            set
            {
                // No range check is made, so zero and negative widths are stored as given.
                this.m_width = value;
            }
        }

        /// <summary>
        /// Gets or sets pen line join.
        /// </summary>
        public PdfLineJoin LineJoin
        {
            get
            {
                return this.m_lineJoin;
            }
            set
            {
                this.m_lineJoin = value;
            }
        }

        /// <summary>
        /// Gets or sets pen line cap.
        /// </summary>
        public PdfLineCap LineCap
        {
            get
            {
                return this.m_lineCap;
            }
            set
            {
                this.m_lineCap = value;
            }
        }

        /// <summary>
        /// Gets or sets pen dash offset.
        /// </summary>
        public double DashOffset
        {
            get
            {
                return this.m_dashOffset;
            }
            set
            {
                this.m_dashOffset = value;
            }
        }

        /// <summary>
        /// Gets or sets pen dash pattern.
        /// </summary>
        public double[] DashPattern
        {
            get
            {
                return this.m_dashPattern;
            }

            set
            {
                // Stores the caller's array itself, so later edits to that array change this pen.
                this.m_dashPattern = value;

                // Clearing the pattern also drops the offset, so set DashPattern before
                // DashOffset.
                if (this.m_dashPattern == null)
                {
                    this.m_dashOffset = 0.0;
                }
            }
        }
    }
}
