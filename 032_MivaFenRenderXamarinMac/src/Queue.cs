/*
 * Holds a string, a DomainContext and a blend mode, and starts in PdfBlendMode.Normal.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    #region Class Queue

    internal class Queue
    {
        #region Fields

        internal string messageCache;
        internal DomainContext fontList;
        internal PdfBlendMode containerCount;
        #endregion

        #region Constructors

        internal Queue()
        {
            containerCount = PdfBlendMode.Normal;
        }
        /// <summary>
        /// Gives the copy its own DomainContext built from the source's; messageCache is not
        /// carried over and starts null.
        /// </summary>
        internal Queue(Queue source)
        {
            fontList = new DomainContext(source.fontList);
            containerCount = source.containerCount;
        }
        #endregion
    }
    #endregion
}
