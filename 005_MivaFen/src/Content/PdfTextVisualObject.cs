using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents a visual object that is text fragment.
    /// </summary>
    public class PdfTextVisualObject : PdfVisualObject
    {
        // The text fragment.
        private PdfTextFragment m_textFragment;

        // The text rendering mode.
        private PdfTextRenderingMode m_renderingMode;

        // The character spacing.
        private double m_characterSpacing;

        // The word spacing.
        private double m_wordSpacing;

        // The horizontal cancelling.
        private double m_horizontalCancelling;

        // The text leading.
        private double m_textLeading;

        // The text rise.
        private double m_textRise;

        // The text matrix.
        private PdfMatrix m_textMatrix;

        // The path to Type0 font resource.
        private string m_pathToType0Font;

        // Contains a Type0 font resource dictionary.
        private MivaFen.Core.Cos.PdfCosDictionary m_type0FontResource;

        /// <summary>
        /// The text fragment supplies the bounds and the string form of this object.
        /// </summary>
        internal PdfTextVisualObject(PdfTextFragment textFragment, PdfContentStreamContainer owner)
            : base(owner)
        {
            m_textFragment = textFragment;

            // The type is set here because the base constructor leaves it at its default.
            type = PdfVisualObjectType.Text;
        }

        /// <summary>
        /// Gets the text fragment.
        /// </summary>
        public PdfTextFragment TextFragment
        {
            get
            {
                return m_textFragment;
            }
        }

        /// <summary>
        /// Gets the text rendering mode.
        /// </summary>
        public PdfTextRenderingMode RenderingMode
        {
            get
            {
                return m_renderingMode;
            }
            internal set
            {
                m_renderingMode = value;
            }
        }

        /// <summary>
        /// Gets the character spacing.
        /// </summary>
        public double CharacterSpacing
        {
            get
            {
                return m_characterSpacing;
            }
            internal set
            {
                m_characterSpacing = value;
            }
        }


        /// <summary>
        /// Gets the word spacing.
        /// </summary>
        public double WordSpacing
        {
            get
            {
                return m_wordSpacing;
            }
            internal set
            {
                m_wordSpacing = value;
            }
        }

        /// <summary>
        /// Gets the horizontal cancelling.
        /// </summary>
        public double HorizontalScaling
        {
            get
            {
                // Despite the field name, this value is the horizontal scaling of the text state.
                return m_horizontalCancelling;
            }
            internal set
            {
                m_horizontalCancelling = value;
            }
        }

        /// <summary>
        /// Gets the text leading.
        /// </summary>
        public double TextLeading
        {
            get
            {
                return m_textLeading;
            }
            internal set
            {
                m_textLeading = value;
            }
        }

        /// <summary>
        /// Gets the text rise.
        /// </summary>
        public double TextRise
        {
            get
            {
                return m_textRise;
            }
            internal set
            {
                m_textRise = value;
            }
        }

        /// <summary>
        /// Gets the text matrix when the text fragment was drown.
        /// </summary>
        public PdfMatrix TextMatrix
        {
            get
            {
                return m_textMatrix;
            }
            internal set
            {
                m_textMatrix = value;
            }
        }

        /// <summary>
        /// Gets the visual bounds of PdfTextVisualObject.
        /// </summary>
        public override PdfVisualRectangle VisualBounds
        {
            get
            {
                // The bounds come from the fragment's corner points, which need not form an
                // axis-aligned box, so they are turned into one rectangle here.
                return Graphics.OptionalContent.PdfDefaultConfiguration.ConvertToRectangle(m_textFragment.FragmentCorners);
            }
        }

        /// <summary>
        /// Internal lookup data for a Type0 font resource, kept alongside the dictionary itself.
        /// </summary>
        internal string PathToType0Font
        {
            get
            {
                return m_pathToType0Font;
            }
            set
            {
                m_pathToType0Font = value;
            }
        }

        internal MivaFen.Core.Cos.PdfCosDictionary Type0FontResource
        {
            get
            {
                return m_type0FontResource;
            }
            set
            {
                m_type0FontResource = value;
            }
        }


        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // A missing fragment gives an empty string instead of throwing.
            if (m_textFragment == null)
            {
                return "";
            }
            else
            {
                return m_textFragment.ToString();
            }
        }
    }
}
