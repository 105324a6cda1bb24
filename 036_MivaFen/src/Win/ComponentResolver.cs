/*
 * Base for the substitution subtables. It keeps an int exposed through ReduceBookmark and supplies
 * virtual defaults for subclasses to override. A subclass that does not override them reports no
 * coverage (false), no mapping (-1) and no rewritten sequence (null).
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class ComponentResolver: OtfTable
    {
        int nameInitialized;
        public ComponentResolver()
            : base()
        {

        }
        #region " Variables: "

        internal int ReduceBookmark
        {
            get
            {
                return this.nameInitialized;
            }
            set
            {
                this.nameInitialized = value;
            }
        }

        internal virtual bool EnableSolution()
        {
            return false;
        }

        internal virtual bool CopyFile(int reasonSet)
        {
            return false;
        }

        internal virtual int AttachConnection(int reasonSet)
        {
            return -1;
        }
        internal virtual ushort[] SaveComponent(params ushort[] reasonSet)
        {
            return null;
        }
        #endregion
    }
}
