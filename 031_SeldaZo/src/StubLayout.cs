/*
 * Holds three ushort values that are set by the constructor and exposed unchanged through
 * read/write properties. There is no validation or derived state, so any value from 0 to 65535 is
 * accepted and can be replaced at any time.
 */
namespace SeldaZo
{
    class StubLayout
    {
        ushort copyAddin;
        ushort processSelection;
        ushort showCondition;

        internal StubLayout(ushort copyAddin, ushort processSelection, ushort showCondition)
        {
            this.copyAddin = copyAddin;
            this.processSelection = processSelection;
            this.showCondition = showCondition;
        }

        internal ushort CopyAddin
        {
            get { return this.copyAddin; }
            set { this.copyAddin = value; }
        }

        internal ushort ProcessSelection
        {
            get { return this.processSelection; }
            set { this.processSelection = value; }
        }

        internal ushort ShowCondition
        {
            get { return this.showCondition; }
            set { this.showCondition = value; }
        }
    }
}
