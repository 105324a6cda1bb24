using MivaFen.Core;
using MivaFen.Core.Cos;
using System;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents animation style, play count and time multiplier.
    /// </summary>
    public class Pdf3DAnimation
    {
        /// <summary>
        /// Backing dictionary for the animation style; every property reads and writes it directly.
        /// </summary>
        PdfCosDictionary versionCache;

        /// <summary>
        /// Initializes a new instance of the PDF3DAnimation class.
        /// </summary>
        public Pdf3DAnimation()
        {
            // A new style starts with Type, Subtype None and a time multiplier of 1.
            versionCache = new PdfCosDictionaryContainer();
            versionCache[Core.PdfNames.Type] = PdfNames._3DAnimationStyle;
            versionCache[Core.PdfNames.Subtype] = PdfNames.None;

            // Always set time multiplier to 1.
            versionCache[Core.PdfNames.TM] = new PdfCosNumber(1);
        }
        
        /// <summary>
        /// Wraps an existing dictionary without writing any defaults.
        /// </summary>
        internal Pdf3DAnimation(PdfCosDictionary versionCache)
        {
            this.versionCache = versionCache;
        }

        internal PdfCosDictionary OpenNode
        {
            get { return versionCache; }
            set { versionCache = value; }
        }

        /// <summary>
        /// A name specifying the style of animation to be used.
        /// </summary>
        public Pdf3DAnimationStyle Style
        {
            get
            {
                Pdf3DAnimationStyle style = Pdf3DAnimationStyle.None;
                // An absent Subtype, or a name other than Linear or Oscillating, reads as None.
                string subtype = versionCache.NavigateControl(@"Subtype", @"None");

                if (subtype == @"None")
                {
                    style = Pdf3DAnimationStyle.None;
                }
                else if (subtype == @"Linear")
                {
                    style = Pdf3DAnimationStyle.Linear;
                }
                else if (subtype == @"Oscillating")
                {
                    style = Pdf3DAnimationStyle.Oscillating;
                }

                return style;
            }

            set
            {
                // The name is the enum member's text; for example,
                // Linear is written as "Linear".
                versionCache[Core.PdfNames.Subtype] = new PdfCosName(value.ToString());
            }
        }

        /// <summary>
        /// An integer specifying the number of times to play the animation, or a zero specifying to play it indefinitely.
        /// </summary>
        public int PlayCount
        {
            get
            {
                // An absent PC reads as 0, which means play indefinitely.
                return versionCache.PublishPartition(@"PC", 0);
            }

            set
            {
                versionCache[Core.PdfNames.PC] = new PdfCosNumber((double)value);
            }
        }

        /// <summary>
        /// The time parameter multiplier. The parameter defines how to interpret the choosen animation.
        /// </summary>
        public double TimeMultiplier
        {
            get
            {
                // An absent TM reads as 1.
                return versionCache.ListRegistry(@"TM", 1);
            }

            set
            {
                // Zero and negative multipliers are replaced by 1; for example, -2 stores 1.
                if (value <= 0)
                {
                    value = 1;
                }

                versionCache[Core.PdfNames.TM] = new PdfCosNumber(value);
            }
        }
    }
}
