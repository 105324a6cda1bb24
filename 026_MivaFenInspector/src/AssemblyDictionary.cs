 
/*
 * Abstract stream base that hands out its byte content from one of two sources: bytes assigned
 * through SaveMenu, or else logAvailable passed through TreeNodeQueue.AddAssembly.DetachStore.
 */
namespace MivaFen.Inspector
{
    public abstract class AssemblyDictionary : AssemblyStream
    {
        /// <summary>
        /// Bytes assigned directly; when non-null they take priority over logAvailable in
        /// AllocateBookmark.
        /// </summary>
        protected byte[] lineAvailable;
        public AssemblyDictionary()
        {
           logAvailable = null;
           reasonToken = PaneManagerContextEditor.AttachDrive(1237477);
           nextWindow = PaneManagerContextEditor.AttachDrive(1237485);
        }
        public byte[] SaveMenu
        {
            get { return lineAvailable; }
            set { lineAvailable = value; }
        }

        /// <summary>
        /// Tries the direct bytes first, then the converted logAvailable, and returns null when
        /// neither is set.
        /// </summary>
        protected byte[] AllocateBookmark()
        {
            if (lineAvailable != null)
            {
                return lineAvailable;
            }
            if (logAvailable != null)
            {
                return TreeNodeQueue.AddAssembly.DetachStore(logAvailable);
            }
            return null;
        }
        /// <summary>
        /// The parameter hides the lineAvailable field and is never read; the result depends only
        /// on a PaneManagerContextEditor.SaveLine value.
        /// </summary>
        protected internal override bool SelectMenu(string lineAvailable)
        {
            return PaneManagerContextEditor.SaveLine(1237473) != 0;
        }
    }
}
