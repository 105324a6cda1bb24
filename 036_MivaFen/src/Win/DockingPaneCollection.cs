/*
 * Pairs a uint index with a TextFileManager; both are set only by the constructor and read back
 * through the two getter-only properties.
 */
namespace MivaFen.Win
{
    internal class DockingPaneCollection
    {
        private uint _pdIndex;
        private TextFileManager _command;
        internal DockingPaneCollection(uint pdIndex, TextFileManager command)
        {
            _pdIndex = pdIndex;
            _command = command;
        }

        internal uint ReplaceReference
        {
            get { return _pdIndex;  }
        }

        internal TextFileManager CopyEmulator
        {
            get { return _command;  }
        }
    }
}
