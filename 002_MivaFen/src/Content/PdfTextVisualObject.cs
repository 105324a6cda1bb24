/*
 * Wraps one text fragment from a content stream together with text-state values: rendering mode,
 * character and word spacing, horizontal scaling, leading, rise and the text matrix. Bounds come
 * from the fragment's corners through MathHelper.GetBounds, and the string form from the
 * fragment's own ToString. A font identifier and font dictionary are kept internal beside the
 * public state, and every value is set only from inside the assembly.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.NetCore;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents a text.
    /// </summary>
    public class PdfTextVisualObject : PdfVisualObject
    {
        #region Fields

        /// <summary>
        /// Set once by the constructor with no setter, so the fragment changes only by building a
        /// new object.
        /// </summary>
        private PdfTextFragment textFragment;
        private PdfTextRenderingMode renderingMode;
        private Double characterSpacing;
        private Double wordSpacing;
        private Double horizontalScaling;
        private Double textLeading;
        private Double textRise;
        /// <summary>
        /// Stored as given; VisualBounds uses neither this nor the CTM and relies only on the
        /// fragment's corners.
        /// </summary>
        private PdfMatrix textMatrix;
        private String fontDictionaryID;
        private PdfCosDictionary fontDictionary;

        #endregion Fields

        #region Internal constructors

        /// <summary>Creates instance of PdfTextVisualObject class.</summary>
        internal PdfTextVisualObject(PdfTextFragment textFragment, PdfContentStreamContainer parentContentStream) : base(parentContentStream)
        {
            // Sets the inherited type tag, which the base constructor does not set.
            this.textFragment = textFragment;
            this.type = PdfVisualObjectType.Text;
        }

        #endregion Internal constructors

        #region Properties

        /// <summary>Gets the text fragment.</summary>
        public PdfTextFragment TextFragment => this.textFragment;
        /// <summary>Gets text rendering mode.</summary>
        public PdfTextRenderingMode RenderingMode { get => this.renderingMode; internal set => this.renderingMode = value; }
        /// <summary>Gets character spacing.</summary>
        public Double CharacterSpacing { get => this.characterSpacing; internal set => this.characterSpacing = value; }
        /// <summary>Gets word spacing.</summary>
        public Double WordSpacing { get => this.wordSpacing; internal set => this.wordSpacing = value; }
        /// <summary>Gets horizontal scaling.</summary>
        public Double HorizontalScaling { get => this.horizontalScaling; internal set => this.horizontalScaling = value; }
        /// <summary>Gets text leading.</summary>
        public Double TextLeading { get => this.textLeading; internal set => this.textLeading = value; }
        /// <summary>Gets text rise.</summary>
        public Double TextRise { get => this.textRise; internal set => this.textRise = value; }
        /// <summary>Gets text matrix.</summary>
        public PdfMatrix TextMatrix { get => this.textMatrix; internal set => this.textMatrix = value; }

        #endregion Properties

        /// <summary>
        /// Gets PdfVisualRectangle that contains the object visualy.
        /// </summary>
        public override PdfVisualRectangle VisualBounds => MathHelper.GetBounds(this.textFragment.FragmentCorners);

        /// <summary>
        /// Nothing in this class checks that FontDictionaryID and FontDictionary refer to the same
        /// font, so code setting one must keep the other in step.
        /// </summary>
        internal String FontDictionaryID { get => this.fontDictionaryID; set => this.fontDictionaryID = value; }

        internal PdfCosDictionary FontDictionary { get => this.fontDictionary; set => this.fontDictionary = value; }

        /// <summary>
        /// Gets the string representation of the object.
        /// </summary>
        /// <returns>Converted string.</returns>
        public override String ToString()
        {
            // A null fragment yields an empty string rather than null.
            if (this.textFragment == null)
            {
                return "";
            }

            return this.textFragment.ToString();
        }
    }
}
