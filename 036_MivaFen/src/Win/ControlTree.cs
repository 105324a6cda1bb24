/*
 * Holds two references, another ControlTree and a DatabaseToken, which start null and are read and
 * replaced only through the InsertToolbox and FindDomain properties, so instances can be chained.
 */
namespace MivaFen.Win
{
    internal class ControlTree
    {
        private ControlTree userDataCount;
        private DatabaseToken previousUserData;

        internal ControlTree()
        {
            this.userDataCount = null;
            this.previousUserData = null;
        }

        internal ControlTree InsertToolbox
        {
            get => this.userDataCount;

            set => this.userDataCount = value;
        }

        internal DatabaseToken FindDomain
        {
            get => this.previousUserData;

            set => this.previousUserData = value;
        }
    }
}
