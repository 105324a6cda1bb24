/*
 * Holds a mutable record that points into a TextFileScope array by two indexes, along with several
 * integers, two PackageLoader values, a second array and a link to another DirectoryLoader. The
 * constructor fixes the array, both indexes and three integers. Everything else starts empty, zero
 * or PackageLoader.timerID and is changed later through the property setters. DeletePath and
 * OpenToolbar read the array elements at the two indexes, and SaveQueue derives the inclusive
 * count between them.
 */
namespace MivaFen.Wpf
{
    internal class DirectoryLoader
    {
        private DirectoryLoader handlerHeader;

        private TextFileScope[] timerID;

        private int uriMap;

        private int reasonHeader;

        private int messageToken;

        private int firstVersion;

        private int outputInstance;

        private int variableInstance;

        private PackageLoader currentLine;

        private PackageLoader rootLog;

        private TextFileScope[] lastOutput;

        /// <summary>
        /// Arguments do not land in the fields with the same names: handlerHeader goes to
        /// firstVersion, messageToken goes to variableInstance, and firstVersion goes to
        /// messageToken. Callers must pass values by parameter position, not by field name. The
        /// array is stored by reference.
        /// </summary>
        internal DirectoryLoader(int handlerHeader, TextFileScope[] timerID, int uriMap, int reasonHeader, int messageToken, int firstVersion)
        {
            this.firstVersion = handlerHeader;
            this.timerID = timerID;
            this.uriMap = uriMap;
            this.reasonHeader = reasonHeader;
            variableInstance = messageToken;
            this.messageToken = firstVersion;
            // outputInstance has no parameter and starts at zero.
            outputInstance = 0;
            // Both PackageLoader fields start as the same PackageLoader.timerID value until a
            // setter replaces them.
            currentLine = PackageLoader.timerID;
            rootLog = PackageLoader.timerID;
            lastOutput = null;
            this.handlerHeader = null;
        }

        /// <summary>
        /// Link to another DirectoryLoader. It is null after construction and changes only through
        /// this setter.
        /// </summary>
        internal DirectoryLoader ShowDockingPane
        {
            get
            {
                return handlerHeader;
            }
            set
            {
                handlerHeader = value;
            }
        }

        /// <summary>
        /// Replacing the array leaves both indexes untouched, so they can fall outside a shorter
        /// new array.
        /// </summary>
        internal TextFileScope[] GenerateMenuItem
        {
            get
            {
                return timerID;
            }
            set
            {
                timerID = value;
            }
        }

        internal int EditToolbar
        {
            get
            {
                return uriMap;
            }
        }

        /// <summary>
        /// Returns null when no array is set. Otherwise it indexes with uriMap, so an index outside
        /// the array throws IndexOutOfRangeException instead of returning null.
        /// </summary>
        internal TextFileScope DeletePath
        {
            get
            {
                if (timerID == null)
                {
                    return null;
                }
                return timerID[uriMap];
            }
        }

        internal int OpenDevice
        {
            get
            {
                return reasonHeader;
            }
        }

        /// <summary>
        /// Same as DeletePath but uses reasonHeader, with the same null result and out-of-range
        /// throw.
        /// </summary>
        internal TextFileScope OpenToolbar
        {
            get
            {
                if (timerID == null)
                {
                    return null;
                }
                return timerID[reasonHeader];
            }
        }

        /// <summary>
        /// Counts the indexes from uriMap to reasonHeader inclusive. For example, uriMap 2 and
        /// reasonHeader 5 give 5 - 2 + 1 = 4. Equal indexes give 1, and reasonHeader below uriMap
        /// gives zero or a negative value.
        /// </summary>
        internal int SaveQueue
        {
            get
            {
                return reasonHeader - uriMap + 1;
            }
        }

        /// <summary>
        /// Starts from the constructor's handlerHeader argument.
        /// </summary>
        internal int ToggleAspect
        {
            get
            {
                return firstVersion;
            }
            set
            {
                firstVersion = value;
            }
        }

        internal int HideDialog
        {
            get
            {
                return outputInstance;
            }
            set
            {
                outputInstance = value;
            }
        }

        /// <summary>
        /// Starts from the constructor's messageToken argument.
        /// </summary>
        internal int CopyDevice
        {
            get
            {
                return variableInstance;
            }
            set
            {
                variableInstance = value;
            }
        }

        internal PackageLoader ToggleQueue
        {
            get
            {
                return currentLine;
            }
            set
            {
                currentLine = value;
            }
        }

        internal PackageLoader CloneDevice
        {
            get
            {
                return rootLog;
            }
            set
            {
                rootLog = value;
            }
        }

        /// <summary>
        /// Second array, kept apart from GenerateMenuItem. It is null until assigned.
        /// </summary>
        internal TextFileScope[] BuildPartition
        {
            get
            {
                return lastOutput;
            }
            set
            {
                lastOutput = value;
            }
        }
    }
}
