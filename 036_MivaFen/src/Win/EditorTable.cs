/*
 * Pairs a uint with an IconAttribute, both fixed in the constructor and read back through
 * InsertToolbox and FindDomain, which have no setters.
 */
namespace MivaFen.Win
{
    internal class EditorTable
    {
        private uint userDataCount;
        private IconAttribute previousUserData;
        internal EditorTable(uint userDataCount, IconAttribute previousUserData)
        {
            this.userDataCount = userDataCount;
            this.previousUserData = previousUserData;
        }

        internal uint InsertToolbox => this.userDataCount;

        internal IconAttribute FindDomain => this.previousUserData;
    }
}
