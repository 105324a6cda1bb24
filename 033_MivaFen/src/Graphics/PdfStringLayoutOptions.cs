using MivaFen.Graphics.Text;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Provides information for string layout like alignment, position, size, etc.
    /// </summary>
    public class PdfStringLayoutOptions
    {
        PdfStringHorizontalAlign horizontalAlign = PdfStringHorizontalAlign.Left;
        PdfStringVerticalAlign verticalAlign = PdfStringVerticalAlign.Top;
        /// <summary>
        /// All position and size values default to zero; none of the setters checks range or sign.
        /// </summary>
        double x = 0;
        double y = 0;
        double width = 0;
        double height = 0;
        double rotation = 0;
        double lineSpacingAdjustment = 0;
        /// <summary>
        /// Null means no per-line indents; the array is stored by reference, so later changes by
        /// the caller show through.
        /// </summary>
        double[] indents = null;
        bool forceLongWordsWrap = false;
        /// <summary>
        /// Left at the enum default, because the field has no initializer.
        /// </summary>
        PdfTextDirection textDirection;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:PdfStringLayoutOptions" /> class.
        /// </summary>
        public PdfStringLayoutOptions()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:PdfStringLayoutOptions" /> class
        /// by using de specified source.
        /// </summary>
        /// <param name="source">The source PdfStringLayoutOptions object.</param>
        public PdfStringLayoutOptions(PdfStringLayoutOptions source)
        {
            // The copy takes alignment, position, size, rotation and long-word wrapping, but not
            // LineSpacingAdjustment, Indents or TextDirection, so those keep their defaults in the
            // new instance.
            this.horizontalAlign = source.HorizontalAlign;
            this.verticalAlign = source.VerticalAlign;
            this.x = source.X;
            this.y = source.Y;
            this.width = source.Width;
            this.height = source.Height;
            this.rotation = source.Rotation;
            this.forceLongWordsWrap = source.ForceLongWordsWrap;
        }

        /// <summary>
        /// Gets or sets the string horizontal align.
        /// </summary>
        public PdfStringHorizontalAlign HorizontalAlign
        {
            get
            {
                return this.horizontalAlign;
            }
            set
            {
                this.horizontalAlign = value;
            }
        }

        /// <summary>
        /// Gets or sets the string vertical align.
        /// </summary>
        public PdfStringVerticalAlign VerticalAlign
        {
            get
            {
                return this.verticalAlign;
            }
            set
            {
                this.verticalAlign = value;
            }
        }

        /// <summary>
        /// Gets or sets the start position of string layout horizontally.
        /// </summary>
        public double X
        {
            get
            {
                return this.x;
            }
            set
            {
                this.x = value;
            }
        }

        /// <summary>
        /// Indents is internal and is set by reference, so a layout pass sees the caller's array as
        /// it stands.
        /// </summary>
        internal double[] Indents
        {
            get
            {
                return this.indents;
            }
            set
            {
                this.indents = value;
            }
        }

        /// <summary>
        /// Gets or sets the start position of string layout vertically.
        /// </summary>
        public double Y
        {
            get
            {
                return this.y;
            }
            set
            {
                this.y = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of string layout.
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

        /// <summary>
        /// Gets or sets the height of string layout.
        /// </summary>
        public double Height
        {
            get
            {
                return this.height;
            }
            set
            {
                this.height = value;
            }
        }

        /// <summary>
        /// Gets or sets the rotation of string layout.
        /// </summary>
        public double Rotation
        {
            get
            {
                return this.rotation;
            }
            set
            {
                this.rotation = value;
            }
        }

        /// <summary>
        /// Gets or sets the spacing adjustment between lines.
        /// </summary>
        public double LineSpacingAdjustment
        {
            get
            {
                return this.lineSpacingAdjustment;
            }
            set
            {
                this.lineSpacingAdjustment = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies if long words must be wrapped even if they don't fit in a line.
        /// </summary>
        public bool ForceLongWordsWrap
        {
            get
            {
                return this.forceLongWordsWrap;
            }
            set
            {
                this.forceLongWordsWrap = value;
            }
        }

        public PdfTextDirection TextDirection
        {
            get
            {
                return this.textDirection;
            }
            set
            {
                this.textDirection = value;
            }
        }
    }
}
