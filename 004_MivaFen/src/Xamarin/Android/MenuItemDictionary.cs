/*
 * Immutable record pairing an OtfFont with an int array, two ints and a flag, each exposed through
 * a read-only property. SymbolList.GenerateDevice compares its count against OpenImage and reads
 * ViewServer by index starting at 1.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class MenuItemDictionary
    {
        internal MenuItemDictionary(OtfFont handlerID, int[] wrapperHandle, int previousReason, int fontHeader, bool pathCount)
        {
            this.handlerID = handlerID;
            // Only the array reference is stored, so later writes by the caller to that array show
            // through ViewServer.
            this.wrapperHandle = wrapperHandle;
            this.previousReason = previousReason;
            this.fontHeader = fontHeader;
            this.pathCount = pathCount;
        }

        internal OtfFont RemoveVector
        {
            get
            {
                return this.handlerID;
            }
        }

        internal int[] ViewServer
        {
            get
            {
                return this.wrapperHandle;
            }
        }

        internal int SearchImage
        {
            get
            {
                return this.previousReason;
            }
        }

        internal int OpenImage
        {
            get
            {
                return this.fontHeader;
            }
        }

        internal bool CheckBookmark
        {
            get
            {
                return this.pathCount;
            }
        }

        private OtfFont handlerID;

        private int[] wrapperHandle;

        private int previousReason;

        private int fontHeader;

        private bool pathCount;
    }
}
