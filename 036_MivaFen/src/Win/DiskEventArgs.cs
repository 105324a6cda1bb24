/*
 * Carries a group of related values between callers: an EmulatorProvider array, two integers and
 * two AddinSettings. Each is exposed through a property that reads or writes its private field
 * directly, with no validation or change notification.
 */
namespace MivaFen.Win
{
    internal class DiskEventArgs
    {
        private EmulatorProvider[] reasonSet;

        private int wrapperSet;

        private int queryID;

        private AddinSettings containerHeader;

        private AddinSettings valuesSet;

        /// <summary>
        /// Because arrays are reference types, the getter hands out the stored array itself and the
        /// setter keeps the caller's array, so element changes made through either side are shared.
        /// </summary>
        internal EmulatorProvider[] InsertOutline
        {
            get
            {
                return reasonSet;
            }
            set
            {
                reasonSet = value;
            }
        }

        internal int IncreaseStream
        {
            get
            {
                return wrapperSet;
            }
            set
            {
                wrapperSet = value;
            }
        }

        internal int ProcessResource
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

        internal AddinSettings DetachPane
        {
            get
            {
                return containerHeader;
            }
            set
            {
                containerHeader = value;
            }
        }

        internal AddinSettings ReplaceEmulator
        {
            get
            {
                return valuesSet;
            }
            set
            {
                valuesSet = value;
            }
        }
    }
}
