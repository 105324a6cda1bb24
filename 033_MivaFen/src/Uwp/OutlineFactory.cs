/*
 * A bare data holder with four assembly-visible fields: two ints, a PdfTextDirection and an int
 * array, all left at their defaults by the constructor.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
    internal class OutlineFactory
    {
        #region fields

        internal int keywordsSet;

        internal int handlerInstance;

        internal PdfTextDirection wrapperCollection;
        internal int[] pathInitialized;

        #endregion fields

        #region Constructors

        public OutlineFactory()
        {
        }

        #endregion Constructors
    }
}
