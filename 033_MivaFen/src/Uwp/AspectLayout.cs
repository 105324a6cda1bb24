/*
 * Keeps two boolean flags in memory beside the dictionary passed to the base constructor; neither
 * property reads from or writes to that dictionary, so the flags are not stored with it.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
    internal class AspectLayout : CommanselneNoer
    {
        /// <summary>
        /// Backing field for HideQueue; it starts false and is changed only by that property's
        /// setter.
        /// </summary>
        private bool previousLine;
        private bool userDataToken;

        internal AspectLayout(PdfCosDictionary currentCaption) : base(currentCaption)
        {
        }

        internal bool HideQueue
        {
            get
            {
                return this.previousLine;
            }

            set
            {
                this.previousLine = value;
            }
        }

        internal bool CheckCommand
        {
            get
            {
                return this.userDataToken;
            }

            set
            {
                this.userDataToken = value;
            }
        }
    }
}
