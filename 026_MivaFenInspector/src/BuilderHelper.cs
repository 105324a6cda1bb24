/*
 * Abstract base for measurable, drawable items, carrying a PackageStack set at construction or
 * later through the internal setter. By default, both size properties return that PackageStack's
 * SplitBookmark, the display text is empty, SplitBookmark is false and the stream method writes
 * nothing. ProcessToken overrides the text, one size and the writer.
 */
namespace MivaFen.Inspector
{
    public abstract class BuilderHelper
    {
        private PackageStack pageSizeInfo;

        /// <summary>
        /// The constructor is internal, so only this assembly can derive from the class.
        /// </summary>
        internal BuilderHelper(PackageStack pageSizeParameter)
        {
            this.pageSizeInfo = pageSizeParameter;
        }

        public virtual string ReduceAspect
        {
            get
            {
                return string.Empty;
            }
        }

        public PackageStack IncreaseDatabase
        {
            get
            {
                return this.pageSizeInfo;
            }

            internal set
            {
                this.pageSizeInfo = value;
            }
        }

        internal virtual double CleanEditor
        {
            get
            {
                return this.pageSizeInfo.SplitBookmark;
            }
        }

        internal virtual double FormatPackage
        {
            get
            {
                return this.pageSizeInfo.SplitBookmark;
            }
        }

        internal virtual bool SplitBookmark
        {
            get
            {
                return false;
            }
        }

        internal virtual void UncheckEmulator(System.IO.Stream valuesDisposedParameter, byte[] valuesTreeNode, byte[] valuesPosition, double maxSequenceInfo)
        {
        }

        public override string ToString()
        {
            return this.ReduceAspect;
        }
    }
}
