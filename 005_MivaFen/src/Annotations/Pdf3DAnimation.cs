using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D annotation animation description.
    /// </summary>
    public class Pdf3DAnimation
    {
        /// <summary>
        /// This dictionary is the only state; every property reads and writes it directly, so
        /// changes show up wherever it is shared.
        /// </summary>
        PdfCosDictionary baseField;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DAnimation"/> class.
        /// </summary>
        public Pdf3DAnimation()
        {
            // New animations start with style None and a time multiplier of 1, which matches the
            // defaults the getters return.
            baseField = new PdfCosDictionaryContainer();
            baseField[PdfNames.Type] = PdfNames._3DAnimationStyle;
            baseField[PdfNames.Subtype] = PdfNames.None;
            baseField[PdfNames.TM] = new PdfCosNumber(1);
        }

        /// <summary>
        /// The given dictionary is used as is and is not validated, so the getters' fallbacks cover
        /// any missing keys.
        /// </summary>
        internal Pdf3DAnimation(PdfCosDictionary nodeInitialized)
        {
            this.baseField = nodeInitialized;
        }

        internal PdfCosDictionary NavigateProcess { get { return baseField; } set { baseField = value; } }

        /// <summary>
        /// Gets or sets 3D annotation animation style.
        /// </summary>
        public Pdf3DAnimationStyle Style
        {
            get
            {
                Pdf3DAnimationStyle animation3DStyle = Pdf3DAnimationStyle.None;
                // A missing subtype reads as None because the fallback equals the name tested
                // first. Unknown names also read as None.
                string nodeName = baseField.ReplaceContext(SelectionResolver.NavigateProcess(439), SelectionResolver.NavigateProcess(1806));
                if (nodeName == SelectionResolver.NavigateProcess(1806))
                {
                    animation3DStyle = Pdf3DAnimationStyle.None;
                }
                else if (nodeName == SelectionResolver.NavigateProcess(454498))
                {
                    animation3DStyle = Pdf3DAnimationStyle.Linear;
                }
                else if (nodeName == SelectionResolver.NavigateProcess(455277))
                {
                    animation3DStyle = Pdf3DAnimationStyle.Oscillating;
                }
                return animation3DStyle;
            }
            set
            {
                // The stored name is built from a fixed prefix plus the enum member's name, so
                // renaming an enum member changes what gets written to the file.
                baseField[PdfNames.Subtype] = new PdfCosName(SelectionResolver.NavigateProcess(131) + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the play count.
        /// </summary>
        public int PlayCount
        {
            get
            {
                // A missing play count reads as 0.
                return baseField.ListActivator(SelectionResolver.NavigateProcess(455552), 0);
            }
            set
            {
                baseField[PdfNames.PC] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the time multiplier. If set, must have a value greater than 0.
        /// Specifies the multiplier that is applied to the normal animation time, such that: animation_duration = time_multiplier × animation_time.
        /// </summary>
        public double TimeMultiplier
        {
            get
            {
                return baseField.UpdateAssistant(SelectionResolver.NavigateProcess(134730), 1.0d);
            }
            set
            {
                // Zero and negative values are replaced by 1 rather than rejected. For example,
                // setting -2 stores 1.
                if (value <= 0)
                {
                    value = 1;
                }
                baseField[PdfNames.TM] = new PdfCosNumber(value);
            }
        }
    }
}
