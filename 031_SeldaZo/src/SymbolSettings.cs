/*
 * Stores two long values and a long array behind get/set properties with no logic or checks; the
 * array property hands out the stored array reference, so callers share it.
 */
namespace SeldaZo
{
    internal class SymbolSettings
    {
        internal long AllocateXmlFile
        {
            get
            {
                return this.nextPath;
            }
            set
            {
                this.nextPath = value;
            }
        }

        internal long HideSelection
        {
            get
            {
                return this.userDataHeader;
            }
            set
            {
                this.userDataHeader = value;
            }
        }

        internal long[] ExitTeltanex
        {
            get
            {
                return this.variableHandle;
            }
            set
            {
                this.variableHandle = value;
            }
        }

        private long nextPath;

        private long userDataHeader;

        private long[] variableHandle;
    }
}
