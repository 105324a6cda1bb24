/*
 * Hands out EmulatorConverter nodes from a linked chain. The chain starts at the sentinel
 * activeCategory, and nextLine is the cursor. IncreaseFunction reuses the node after the cursor
 * when one exists, so after DisconnectProject rewinds the cursor, a new pass overwrites earlier
 * nodes instead of allocating.
 */
namespace MivaFen.Render.Uwp
#pragma warning restore IDE0130 // Namespace does not match folder structure
{
    internal class ConfigResolver
    {
        private EmulatorConverter activeCategory;
        private EmulatorConverter nextLine;

        internal ConfigResolver()
        {
            this.SaveIcon();
        }

        internal EmulatorConverter IncreaseFunction(int activeCategory, int nextLine, int manager, int idToken)
        {
            var ret = this.nextLine.lastReason;
            if (ret == null)
            {
                ret = new EmulatorConverter(activeCategory, nextLine, manager, idToken);
                this.nextLine.lastReason = ret;
            }
            else
            {
                ret.activeCategory = activeCategory;
                ret.nextLine = nextLine;
                ret.manager = manager;
                ret.idToken = idToken;
                
                // A reused node keeps its lastReason link, but these two fields are cleared so
                // their values from the earlier pass do not carry over.
                ret.userDataToken = null;
                ret.captionMap = null;
            }
            this.nextLine = this.nextLine.lastReason;

            return ret;
        }

        internal void DisconnectProject()
        {
            this.nextLine = this.activeCategory;
        }

        internal void SaveIcon()
        {
            // Discards the whole chain: head and cursor both point to one fresh node.
            this.activeCategory = this.nextLine = new EmulatorConverter(32767, 32767, 0, 0);
        }
    }
}
