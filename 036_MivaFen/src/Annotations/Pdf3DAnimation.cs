using System;
using MivaFen.Core;
using MivaFen.Win;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D Annotation's animation.
    /// </summary>
    public class Pdf3DAnimation
    {
        #region private fields

        private Core.Cos.PdfCosDictionary dictionary;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the Pdf3DAnimation class.
        /// </summary>
        public Pdf3DAnimation()
        {
            // A new style stores its type, a None subtype and a time multiplier of 1, so the
            // written dictionary agrees with the property defaults.
            dictionary = new Core.Cos.PdfCosDictionaryContainer();
            dictionary[PdfNames.Type] = PdfNames._3DAnimationStyle;
            dictionary[PdfNames.Subtype] = PdfNames.None;
            dictionary[PdfNames.TM] = new Core.Cos.PdfCosNumber(1);
        }

        internal Pdf3DAnimation(Core.Cos.PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        #endregion

        #region internal properties

        internal Core.Cos.PdfCosDictionary Dictionary
        {
            get
            {
                return dictionary;
            }
            set
            {
                dictionary = value;
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets animation style, by default None.
        /// </summary>
        public Pdf3DAnimationStyle Style
        {
            get
            {
                Pdf3DAnimationStyle result = Pdf3DAnimationStyle.None;

                // An absent subtype is read as the None name. An unrecognised name also falls
                // through to None.
                string subtype = dictionary.GetNameAsString(StringResources.GetString(1103), StringResources.GetString(1972));

                if (subtype == StringResources.GetString(1972))
                {
                    result = Pdf3DAnimationStyle.None;
                }
                else if (subtype == StringResources.GetString(488947))
                {
                    result = Pdf3DAnimationStyle.Linear;
                }
                else if (subtype == StringResources.GetString(489660))
                {
                    result = Pdf3DAnimationStyle.Oscillating;
                }

                return result;
            }
            set
            {
                // The name is a fixed prefix joined to the enum member name, so renaming an enum
                // member changes the name written to the file.
                dictionary[PdfNames.Subtype] = new Core.Cos.PdfCosName(StringResources.GetString(525) + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets play count (number of animation's repetitions), by default value is 0, which means play infinitely.
        /// </summary>
        public int PlayCount
        {
            get
            {
                // An absent key reads as 0, which means infinite playback.
                return dictionary.GetNumber(StringResources.GetString(489892), 0);
            }
            set
            {
                dictionary[PdfNames.PC] = new Core.Cos.PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets time multiplier in seconds (this is not absolute value!), by default value is 1.
        /// </summary>
        public double TimeMultiplier
        {
            get
            {
                return dictionary.GetDouble(StringResources.GetString(167634), 1);
            }
            set
            {
                // Zero and negative multipliers are replaced with 1, so the stored value is always
                // positive. For example, -2 is stored as 1.
                if (value <= 0)
                {
                    value = 1;
                }

                dictionary[PdfNames.TM] = new Core.Cos.PdfCosNumber(value);
            }
        }

        #endregion
    }
}
