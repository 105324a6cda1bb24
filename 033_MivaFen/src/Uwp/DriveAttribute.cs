/*
 * Mutable holder for two strings, a string array, six long values and a PDF object array, each
 * behind a get/set property that does no checking. The six longs start at long.MaxValue, so an
 * unassigned one reads as that value rather than 0, while the reference members start null.
 */
namespace MivaFen.Uwp
{
    internal class DriveAttribute
    {
        private string firstText;
        private string secondText;
        private string[] texts;
        private Core.Cos.PdfCosArray array;
        private long firstValue = long.MaxValue;
        private long secondValue = long.MaxValue;
        private long thirdValue = long.MaxValue;
        private long fourthValue = long.MaxValue;
        private long fifthValue = long.MaxValue;
        private long sixthValue = long.MaxValue;

        internal DriveAttribute()
        {
        }

        /// <summary>
        /// Property names don't follow field names: this one is backed by firstText and
        /// QuoteBookmark by secondText, so edit by backing field.
        /// </summary>
        internal string RemoveImage
        {
            get
            {
                return this.firstText;
            }
            set
            {
                this.firstText = value;
            }
        }

        internal string QuoteBookmark
        {
            get
            {
                return this.secondText;
            }
            set
            {
                this.secondText = value;
            }
        }

        /// <summary>
        /// Stores the array reference as given, so the caller and this object share one array.
        /// </summary>
        internal string[] HideControl
        {
            get
            {
                return this.texts;
            }
            set
            {
                this.texts = value;
            }
        }

        /// <summary>
        /// EnableStub through SelectFile map in order to firstValue through sixthValue.
        /// </summary>
        internal long EnableStub
        {
            get
            {
                return this.firstValue;
            }
            set
            {
                this.firstValue = value;
            }
        }

        internal long CloneQueue
        {
            get
            {
                return this.secondValue;
            }
            set
            {
                this.secondValue = value;
            }
        }

        internal long RemoveDockingPane
        {
            get
            {
                return this.thirdValue;
            }
            set
            {
                this.thirdValue = value;
            }
        }

        internal long DisposeContext
        {
            get
            {
                return this.fourthValue;
            }
            set
            {
                this.fourthValue = value;
            }
        }

        internal long RegisterComponent
        {
            get
            {
                return this.fifthValue;
            }
            set
            {
                this.fifthValue = value;
            }
        }

        internal long SelectFile
        {
            get
            {
                return this.sixthValue;
            }
            set
            {
                this.sixthValue = value;
            }
        }

        /// <summary>
        /// Holds the assigned PdfCosArray instance itself, shared with whoever set it.
        /// </summary>
        internal Core.Cos.PdfCosArray BuildDockingPane
        {
            get
            {
                return this.array;
            }
            set
            {
                this.array = value;
            }
        }
    }
}
