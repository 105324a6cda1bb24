namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents string layout options.
    /// </summary>
    public class PdfStringLayoutOptions
    {
        /// <summary>
        /// Initializes a new instance of the PdfStringLayoutOptions class with the default layout options.
        /// ForcelongWordsWrap property is set to false.
        /// </summary>
        public PdfStringLayoutOptions()
        {
            this.horizontalAlign = PdfStringHorizontalAlign.Left;
            this.verticalAlign = PdfStringVerticalAlign.Top;
            this.x = 0;
            this.y = 0;
            this.width = 0;
            this.height = 0;
            this.rotation = 0;
            // Line spacing adjustment, text direction and the internal array keep their default
            // values.
            this.forceLongWordsWrap = false;
        }

        /// <summary>
        /// Initializes a new PdfStringLayoutOptions by copying the layout options from another instance.
        /// </summary>
        /// <param name="source">Specifies PdfStringLayoutOptions to copy. The value of this parameter can not be null.</param>
        public PdfStringLayoutOptions(PdfStringLayoutOptions source)
        {
            // A null source throws NullReferenceException here, not ArgumentNullException.
            this.horizontalAlign = source.HorizontalAlign;
            this.verticalAlign = source.VerticalAlign;
            this.x = source.X;            
            this.y = source.Y;
            this.width = source.Width;
            this.height = source.Height;
            this.rotation = source.Rotation;
            this.forceLongWordsWrap = source.ForceLongWordsWrap;
            // The copy includes line spacing and text direction, but not BatchBuildDatabase.
            this.lineSpacingAdjustment = source.LineSpacingAdjustment;
            this.textDirection = source.TextDirection;
        }

        private PdfStringHorizontalAlign horizontalAlign;

        /// <summary>
        /// Gets or sets horizontal alignment for the string.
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

        private PdfStringVerticalAlign verticalAlign;

        /// <summary>
        /// Gets or sets vertical alignment for the string.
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

        private double x;

        /// <summary>
        /// Gets or sets the x-coordinate of the rectangular area that contains string.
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
        /// The array is not copied by the copy constructor and is shared by reference with the
        /// caller.
        /// </summary>
        private double[] internalValues;
        internal double[] BatchBuildDatabase
        {
            get
            {
                return this.internalValues;
            }
            set
            {
                this.internalValues = value;
            }
        }

        private double y;

        /// <summary>
        /// Gets or sets the y-coordinate of the rectangular area that contains string.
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

        private double width;

        /// <summary>
        /// Gets or sets the width of the rectangular area that contains string. Set the value of this property
        /// to 0 to ignore width. Default value is 0.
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

        private double height;

        /// <summary>
        /// Gets or sets the height of the rectangular area that contains string. Set the value of this property
        /// to 0 to ignore height. Default value is 0.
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

        private double rotation;

        /// <summary>
        /// Gets or sets the rotation angle in degrees. Default value is 0.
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

        private double lineSpacingAdjustment;

        /// <summary>
        /// Gets or sets the spacing adjustment. Can be either positive or negative.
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

        private bool forceLongWordsWrap;

        /// <summary>
        /// Gets or sets the boolean value that specifies whether to break long words in multiline strings or not. 
        /// Default value is false.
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

        private Graphics.Text.PdfTextDirection textDirection;

        /// <summary>
        /// Gets or sets the text direction.
        /// </summary>
        public Graphics.Text.PdfTextDirection TextDirection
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
