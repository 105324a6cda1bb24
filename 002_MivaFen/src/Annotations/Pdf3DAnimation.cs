using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D animation style for 3D annotation or 3D view.
    /// </summary>
    public class Pdf3DAnimation
    {
        /// <summary>
        /// All properties read and write this dictionary directly; replacing it through CosDictionary
        /// changes what every property sees.
        /// </summary>
        PdfCosDictionary dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DAnimation"/> class.
        /// </summary>
        public Pdf3DAnimation()
        {
            // The new dictionary starts with no animation (/None) and a time multiplier of 1.
            this.dictionary = new PdfCosDictionaryContainer();
            this.dictionary[PdfNames.Type] = PdfNames._3DAnimationStyle;
            this.dictionary[PdfNames.Subtype] = PdfNames.None;
            this.dictionary[PdfNames.TM] = new PdfCosNumber(1);
        }

        internal Pdf3DAnimation(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return this.dictionary;
            }

            set
            {
                this.dictionary = value;
            }
        }

        /// <summary>
        /// Gets or sets animation style.
        /// </summary>
        public Pdf3DAnimationStyle Style
        {
            get
            {
                Pdf3DAnimationStyle ret = Pdf3DAnimationStyle.None;

                // A missing /Subtype reads as None, and so does any unrecognised name.
                string name = this.dictionary.GetKeyValueAsString("/Subtype", "/None");

                if (name == "/None")
                {
                    ret = Pdf3DAnimationStyle.None;
                }
                else if (name == "/Linear")
                {
                    ret = Pdf3DAnimationStyle.Linear;
                }
                else if (name == "/Oscillating")
                {
                    ret = Pdf3DAnimationStyle.Oscillating;
                }

                return ret;
            }

            set
            {
                // The enum member name is written verbatim as the PDF name, for example Linear
                // becomes /Linear, so renaming an enum member changes the output.
                this.dictionary[PdfNames.Subtype] = new PdfCosName("/" + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets animation play count.
        /// </summary>
        public int PlayCount
        {
            get
            {
                // A missing /PC reads as 0; the setter stores any int, including negative values,
                // unchanged.
                return this.dictionary.GetKeyValueAsInteger("/PC", 0);
            }

            set
            {
                this.dictionary[PdfNames.PC] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets animation time multiplier.
        /// </summary>
        public double TimeMultiplier
        {
            get
            {
                return this.dictionary.GetKeyValueAsNumber("/TM", 1.0);
            }

            set
            {
                // Zero or negative multipliers are replaced by 1, for example -2 is stored as 1,
                // so the stored /TM is always positive when set here.
                if (value <= 0)
                {
                    value = 1;
                }

                this.dictionary[PdfNames.TM] = new PdfCosNumber(value);
            }
        }
    }
}
