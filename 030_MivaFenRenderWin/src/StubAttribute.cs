/*
 * Holds two long values and an array of longs through plain read-write properties with no checks.
 */
namespace MivaFen.Render.Win
{
    internal class StubAttribute
    {
        private long filterInstance;
        private long queryList;
        private long[] lastReason;

        public StubAttribute()
        {
        }

        internal long UncheckDockingPane
        {
            get { return this.filterInstance; }
            set { this.filterInstance = value; }
        }

        internal long EnableDialog
        {
            get { return this.queryList; }
            set { this.queryList = value; }
        }

        internal long[] ResolveActivity
        {
            get { return this.lastReason; }
            // The array is stored by reference, so later changes the caller makes to it show
            // through.
            set { this.lastReason = value; }
        }
    }
}
