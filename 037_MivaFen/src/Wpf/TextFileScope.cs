/*
 * Holds a mutable set of values with internal getters and setters and no logic of its own: five
 * integers, two PackageLoader references, two flags and a SymbolLayout. Only two fields get
 * non-default starting values, both set in the constructor. The rest read zero, false or null
 * until assigned. DirectoryLoader keeps arrays of these objects and reads single elements by
 * index.
 */
namespace MivaFen.Wpf
{
    internal class TextFileScope
    {
        private int handlerHeader;

        private PackageLoader timerID;

        private PackageLoader uriMap;

        private bool reasonHeader;

        private bool messageToken;

        private int firstVersion;

        private SymbolLayout outputInstance;

        private int variableInstance;

        private int currentLine;

        private int rootLog;

        private int lastOutput;

        /// <summary>
        /// Before any assignment, OpenToolbar reads -1 rather than 0, and SaveQueue reads
        /// SymbolLayout.uriMap.
        /// </summary>
        internal TextFileScope()
        {
            firstVersion = -1;
            outputInstance = SymbolLayout.uriMap;
        }

        internal int ShowDockingPane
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
        /// Both PackageLoader properties start null here, unlike DirectoryLoader's, which start as
        /// PackageLoader.timerID.
        /// </summary>
        internal PackageLoader GenerateMenuItem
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

        internal PackageLoader EditToolbar
        {
            get
            {
                return uriMap;
            }
            set
            {
                uriMap = value;
            }
        }

        /// <summary>
        /// Both flags start false, and their setters accept any value without side effects.
        /// </summary>
        internal bool DeletePath
        {
            get
            {
                return reasonHeader;
            }
            set
            {
                reasonHeader = value;
            }
        }

        internal bool OpenDevice
        {
            get
            {
                return messageToken;
            }
            set
            {
                messageToken = value;
            }
        }

        internal int OpenToolbar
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

        internal SymbolLayout SaveQueue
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
        /// These four integers start at zero and have no range check, so negative values are stored
        /// as given.
        /// </summary>
        internal int ToggleAspect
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

        internal int HideDialog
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

        internal int CopyDevice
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

        internal int ToggleQueue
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
