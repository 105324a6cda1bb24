/*
 * EmulatorStack describes an inclusive slice, firstIndex through lastIndex, of a DriveStream
 * array, and links to another EmulatorStack through CloseMenuItem so instances can form a chain.
 * The bounds are fixed by the constructor and read back through UpdateGroup and PrintControl. The
 * array itself can be replaced through BuildFile, and the same bounds then apply to the new array.
 * Other properties carry a type, a counter, a level, two ProcessScope values and a second
 * DriveStream array.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class EmulatorStack
    {
        EmulatorStack nextRun;
        DriveStream[] entries;
        int firstIndex;
        int lastIndex;
        int reservedValue;
        int runType;
        int counter;
        int runLevel;
        ProcessScope startScope;
        ProcessScope endScope;
        DriveStream[] extraEntries;

        /// <summary>
        /// The indices are stored without any check against the array. An out-of-range pair only
        /// fails later, when ExitGroup or OrderForm index into the array.
        /// </summary>
        internal EmulatorStack(int runType, DriveStream[] entries, int firstIndex, int lastIndex, int runLevel, int reservedValue)
        {
            this.runType = runType;
            this.entries = entries;
            this.firstIndex = firstIndex;
            this.lastIndex = lastIndex;
            this.runLevel = runLevel;
            this.reservedValue = reservedValue;
            // Whatever the arguments, counter starts at 0, both scopes start at
            // ProcessScope.nextData, and the extra array and the chain link start at null.
            counter = 0;
            startScope = ProcessScope.nextData;
            endScope = ProcessScope.nextData;
            extraEntries = null;
            this.nextRun = null;
        }

        internal EmulatorStack CloseMenuItem
        {
            get
            {
                return nextRun;
            }
            set
            {
                nextRun = value;
            }
        }

        internal DriveStream[] BuildFile
        {
            get
            {
                return entries;
            }
            set
            {
                entries = value;
            }
        }

        internal int UpdateGroup
        {
            get
            {
                return firstIndex;
            }
        }

        /// <summary>
        /// Returns the entry at firstIndex, or null when no array is set. A firstIndex outside the
        /// array throws IndexOutOfRangeException.
        /// </summary>
        internal DriveStream ExitGroup
        {
            get
            {
                if (entries == null)
                    return null;

                return entries[firstIndex];
            }
        }

        internal int PrintControl
        {
            get
            {
                return lastIndex;
            }
        }

        /// <summary>
        /// Works like ExitGroup but reads the entry at lastIndex, the last one in the slice.
        /// </summary>
        internal DriveStream OrderForm
        {
            get
            {
                if (entries == null)
                    return null;

                return entries[lastIndex];
            }
        }

        /// <summary>
        /// Gives the inclusive count of entries: with firstIndex 2 and lastIndex 5 it returns 5 - 2
        /// + 1 = 4, and equal bounds return 1. It does not look at the array, so it still returns a
        /// count when the array is null.
        /// </summary>
        internal int ChangeResource
        {
            get
            {
                return lastIndex - firstIndex + 1;
            }
        }

        internal int FreeAddin
        {
            get
            {
                return runType;
            }
            set
            {
                runType = value;
            }
        }

        internal int ConnectDeployment
        {
            get
            {
                return counter;
            }
            set
            {
                counter = value;
            }
        }

        internal int NavigateForm
        {
            get
            {
                return runLevel;
            }
            set
            {
                runLevel = value;
            }
        }

        internal ProcessScope InsertWindow
        {
            get
            {
                return startScope;
            }
            set
            {
                startScope = value;
            }
        }

        internal ProcessScope ViewTreeNode
        {
            get
            {
                return endScope;
            }
            set
            {
                endScope = value;
            }
        }

        /// <summary>
        /// This second array is separate from BuildFile, and the slice bounds are not applied to it
        /// anywhere in this class.
        /// </summary>
        internal DriveStream[] CopyPartition
        {
            get
            {
                return extraEntries;
            }
            set
            {
                extraEntries = value;
            }
        }
    }
}
