/*
 * Mutable holder for an int, a ushort and two bytes, each exposed through a read-write property.
 */
namespace MivaFen.Wpf
{
    internal class PathStack
    {
        private int firstCancel;
        private ushort logLength;
        private byte timerCount;
        private byte wrapperInstance;

        internal PathStack()
        {
        }

        /// <summary>
        /// The setters store values unchanged; callers must narrow values to 0–65535 or 0–255
        /// before assigning.
        /// </summary>
        internal int LoadDisk
        {
            get
            {
                return firstCancel;
            }
            set
            {
                firstCancel = value;
            }
        }

        internal ushort CleanDevice
        {
            get
            {
                return logLength;
            }
            set
            {
                logLength = value;
            }
        }

        internal byte DetachVector
        {
            get
            {
                return timerCount;
            }
            set
            {
                timerCount = value;
            }
        }

        internal byte CloneCondition
        {
            get
            {
                return wrapperInstance;
            }
            set
            {
                wrapperInstance = value;
            }
        }
    }
}
