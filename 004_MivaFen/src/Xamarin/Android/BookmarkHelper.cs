/*
 * Builds one BookmarkHelper by reading from a stream. The caller's arguments decide which parts
 * are read: an optional ushort first, then up to two MenuItemToken values. A part that is skipped
 * keeps its default, so Show stays 0 and the token properties stay null. The three getters expose
 * the results, and nothing here changes them after parsing.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    class BookmarkHelper : OtfTable
    {
        private ushort idEnabled;
        private MenuItemToken childFont;
        private MenuItemToken manager;
        public BookmarkHelper()
        {
        }

        internal ushort Show
        {
            get { return idEnabled; }
        }

        internal MenuItemToken ProcessControl
        {
            get { return this.childFont; }
        }

        internal MenuItemToken DisposeMenu
        {
            get { return manager; }
        }

        /// <summary>
        /// The steps run in a fixed order on the same stream: the ushort, then the token for
        /// currentMessage, then the token for caption. A zero currentMessage or caption skips that
        /// token, and its property returns null. Read problems from SelectSolution are recorded in
        /// the inherited isValid field; the method does not stop on them.
        /// </summary>
        internal static BookmarkHelper CleanQueue(Stream currentWindow, bool managerLength, short currentMessage, short caption)
        {
            BookmarkHelper newValueRecord = new BookmarkHelper();

            if (managerLength)
            {
                newValueRecord.idEnabled = SelectSolution(currentWindow, ref newValueRecord.isValid);
            }

            if (currentMessage != 0)
            {
                newValueRecord.childFont = MenuItemToken.FreeBitmap(currentWindow, currentMessage);
            }

            if (caption != 0)
            {
                newValueRecord.manager = MenuItemToken.FreeBitmap(currentWindow, caption);
            }

            return newValueRecord;
        }
    }
}
