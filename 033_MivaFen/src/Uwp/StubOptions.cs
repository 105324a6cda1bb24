/*
 * Extends DiskScope, built from a COS dictionary passed straight to the base, with two boolean
 * flags, ViewRegistry and ViewPartition.
 */
namespace MivaFen.Uwp
{
    internal class StubOptions : DiskScope
    {
        internal StubOptions(Core.Cos.PdfCosDictionary dictionary) : base(dictionary)
        {
        }

        internal bool ViewRegistry
        {
            get
            {
                return this.viewRegistry;
            }
            set
            {
                this.viewRegistry = value;
            }
        }

        internal bool ViewPartition
        {
            get
            {
                return this.viewPartition;
            }
            set
            {
                this.viewPartition = value;
            }
        }

        /// <summary>
        /// Both flags default to false and are read and set only through the two properties above.
        /// </summary>
        private bool viewRegistry;

        private bool viewPartition;
    }
}
