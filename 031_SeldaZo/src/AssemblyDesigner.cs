/*
 * Holds two long values and one long array behind read/write properties; each property returns or
 * replaces its backing field directly, with no checks or copying, and starts at zero or null.
 */
namespace SeldaZo
{
    internal class AssemblyDesigner
    {
        private long firstValue;
        private long secondValue;
        private long[] values;

        public AssemblyDesigner()
        {

        }
        internal long PublishStub
        {
            get { return firstValue; }
            set { firstValue = value; }
        }

        internal long NavigateServer
        {
            get { return secondValue; }
            set { secondValue = value; }
        }

        internal long[] CheckProcess
        {
            get { return values; }
            set { values = value; }
        }
    }
}
