/*
 * Mutable state object holding two flags and an eight-element int array. TemplateQueue reads
 * LoadDisk to decide whether to act at all.
 */
namespace MivaFen.Wpf
{
    internal class PageToken
    {

        private bool handlerHeader;
        private bool timerID;
        private TeltanexQueue uriMap;

        private int[] reasonHeader;

        internal PageToken()
        {
            // Always eight elements, all zero at construction.
            this.reasonHeader = new int[8];
            this.uriMap = null;
        }

        internal bool LoadDisk
        {
            get { return this.handlerHeader; }
            set { this.handlerHeader = value; }
        }

        internal bool ConnectPath
        {
            get { return this.timerID; }
            set { this.timerID = value; }
        }

        internal TeltanexQueue SelectActivator
        {
            get { return this.uriMap; }
        }

        internal int[] CheckBuilder
        {
            // Hands out the array itself, so callers write values straight into this object's
            // state.
            get { return this.reasonHeader; }
        }


    }
}
