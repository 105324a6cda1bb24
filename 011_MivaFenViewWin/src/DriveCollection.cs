/*
 * A base holder for a PageService, fixed at construction, and a freely settable object slot.
 * QueueSerializer and PartitionEditor build on it.
 */
namespace MivaFen.View.Win
{
    internal class DriveCollection
    {
        #region Lifecycle

        internal DriveCollection(PageService service)
        {
            wrapperSet = service;
        }

        #endregion

        #region Properties

        internal PageService ReplaceEmulator
        {
            get
            {
                return wrapperSet;
            }
        }

        /// <summary>
        /// Untyped and not set by the constructor, so it reads null until something assigns it.
        /// </summary>
        internal object ReplaceMenuItem
        {
            get
            {
                return queryID;
            }
            set
            {
                queryID = value;
            }
        }

        #endregion

        #region Protected

        protected PageService wrapperSet;

        protected object queryID;

        #endregion
    }
}
