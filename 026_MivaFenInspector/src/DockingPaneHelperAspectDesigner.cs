/*
 * Holds three long values and can overwrite them with the values of another instance of the same
 * type.
 */
using System.Windows.Forms;
namespace MivaFen.Inspector
{
    internal class DockingPaneHelperAspectDesigner
    {
        public long ih;
        public long activeAddress;
        public long userDataDisposed;

        /// <summary>
        /// Copies all three fields from the argument into this instance; a null argument throws
        /// NullReferenceException.
        /// </summary>
        public void firstContainer(DockingPaneHelperAspectDesigner firstContainer)
        {
            this.ih = firstContainer.ih;
            this.activeAddress = firstContainer.activeAddress;
            this.userDataDisposed = firstContainer.userDataDisposed;
        }
    }
}
