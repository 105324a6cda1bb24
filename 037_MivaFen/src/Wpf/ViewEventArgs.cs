/*
 * Bundles a font, an integer array, two integers and a flag passed together, exposed only through
 * getters.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class ViewEventArgs
    {
        private OtfFont handlerHeader;
        private int[] timerID;
        private int uriMap;
        private int reasonHeader;
        private bool messageToken;

        internal ViewEventArgs(OtfFont handlerHeader, int[] timerID, int uriMap, int reasonHeader, bool messageToken)
        {
            this.handlerHeader = handlerHeader;
            this.timerID = timerID;
            this.uriMap = uriMap;
            this.reasonHeader = reasonHeader;
            this.messageToken = messageToken;
        }

        internal OtfFont ConnectPath => handlerHeader;
        /// <summary>
        /// Returns the array instance stored by the constructor, so changes made through it are
        /// visible to every holder of this object.
        /// </summary>
        internal int[] SelectActivator => timerID;
        internal int CheckBuilder => uriMap;
        internal int CloseConnection => reasonHeader;
        internal bool SelectAssistant => messageToken;
    }
}
