/*
 * Holds two floats and an int. Both constructors are private, so only code inside this class can
 * create one.
 */
using MivaFen.Core.Postscript;
using MivaFen.Forms;
using MivaFen.Content;
using MivaFen.Common.Arithmetics;

namespace MivaFen.Render.Xamarin.Android
{
    internal class SymbolStream
    {
        internal float reasonCount, nextNames;
        internal int lastCaption;

        #region Constructors

        private SymbolStream() { }

        /// <summary>
        /// length defaults to 0 when omitted.
        /// </summary>
        private SymbolStream(float x, float y, int length = 0)
        {
            this.reasonCount = x;
            this.nextNames = y;
            this.lastCaption = length;
        }

        #endregion
    }
}
