/*
 * Exposes a protected ResourceInfo read-only through ReduceOptions; nothing in this class assigns
 * it.
 */
namespace MivaFen.Uwp {

    internal class XmlFileEventArgs {

        #region Members

        protected ResourceInfo childLock;

        #endregion Members

        #region Properties

        internal ResourceInfo ReduceOptions {

            get { return childLock; }

        }

        #endregion Properties

    }

}
