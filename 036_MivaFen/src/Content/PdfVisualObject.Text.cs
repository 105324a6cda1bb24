using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Content
{
    /// <summary>
    /// Presents the visual information for text.
    /// </summary>
    public class PdfTextVisualObject : PdfVisualObject
    {
        private PdfTextFragment _fragment;
        private PdfTextRenderingMode _renderingMode;
        private double _charSpacing;
        private double _wordSpacing;
        private double _horzCharScaling;
        private double _leading;
        private double _rise;
        private PdfMatrix _textMatrix;

        /// <summary>
        /// The fragment may be null, and ToString allows for that, but VisualBounds reads the
        /// fragment without checking it.
        /// </summary>
        internal PdfTextVisualObject(PdfTextFragment fragment, PdfContentStreamContainer owner)
            : base(owner)
        {
            this._fragment = fragment;
            this.type = PdfVisualObjectType.Text;
        }
        
        /// <summary>
        /// Gets the specified text fragment.
        /// </summary>
        public PdfTextFragment TextFragment
        {
            get
            {
                return this._fragment;
            }
        }

        /// <summary>
        /// Gets the text rendering mode.
        /// </summary>
        public PdfTextRenderingMode RenderingMode
        {
            get
            {
                return _renderingMode;
            }
            internal set
            {
                _renderingMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the character spacing value.
        /// </summary>
        public double CharacterSpacing
        {
            get
            {
                return _charSpacing;
            }
            internal set
            {
                _charSpacing = value;
            }
        }

        /// <summary>
        /// Gets or sets the word spacing value.
        /// </summary>
        public double WordSpacing
        {
            get
            {
                return _wordSpacing;
            }
            internal set
            {
                _wordSpacing = value;
            }
        }

        /// <summary>
        /// Gets or sets the horziontal scaling value.
        /// </summary>
        public double HorizontalScaling
        {
            get
            {
                return this._horzCharScaling;
            }
            internal set
            {
                this._horzCharScaling = value;
            }
        }

        /// <summary>
        /// Gets or sets the text leading value.
        /// </summary>
        public double TextLeading
        {
            get
            {
                return this._leading;
            }
            internal set
            {
                this._leading = value;
            }
        }

        /// <summary>
        /// Gets or sets the text rise value.
        /// </summary>
        public double TextRise
        {
            get
            {
                return this._rise;
            }
            internal set
            {
                this._rise = value;
            }
        }

        /// <summary>
        /// Gets or sets the text matrix.
        /// </summary>
        public PdfMatrix TextMatrix
        {
            get
            {
                return _textMatrix;
            }
            internal set
            {
                _textMatrix = value;
            }
        }

        /// <summary>
        /// Gets the bounding rectangle of the visual object.
        /// </summary>
        public override PdfVisualRectangle VisualBounds
        {
            get
            {
                // These bounds are the box around the fragment corners. Text rise, spacing and
                // matrix are not applied again here.
                return this._fragment.FragmentCorners.ToVisualRectangle();
            }
        }

        /// <summary>
        /// This is internal only and is not shown through the public API.
        /// </summary>
        private string _listId;
        internal string ListComponent
        {
            get
            {
                return _listId;
            }
            set
            {
                _listId = value;
            }
        }

        /// <summary>
        /// This is internal data that travels with the text object.
        /// </summary>
        private PdfCosDictionary _cosDictionary;
        internal PdfCosDictionary AttachSolution
        {
            get
            {
                return this._cosDictionary;
            }
            set
            {
                this._cosDictionary = value;
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // With no fragment, ToString returns an empty string instead of null.
            if(this._fragment == null)
            {
                return "";
            }
            return this._fragment.ToString();
        }
    }
}
