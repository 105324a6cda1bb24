/*
 * A plain holder for an object number, a DiskList reference and a temporary-appearance flag. Each
 * property reads and writes its field directly with no checks, so an unset instance reports zero,
 * null and false.
 */
namespace MivaFen.Uwp
{
    internal class IconDictionary
    {
        private int 
            objectNumber;
        private DiskList
            diskList;
        private bool 
            isTemporaryAppearance;

        #region ..Properties..

        internal int ObjectNumber
        {
            get { return this.objectNumber; }
            set { this.objectNumber = value; }
        }

        internal DiskList DiskList
        {
            get { return this.diskList; }
            set { this.diskList = value; }
        }

        internal bool IsTemporaryAppearance
        {
            get { return this.isTemporaryAppearance; }
            set { this.isTemporaryAppearance = value; }
        }

        #endregion
    }
}
