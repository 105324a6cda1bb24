/*
 * Hands out ControlTable nodes from a reusable singly linked chain. A fixed head node starts the
 * chain, and JoinSymbol returns the node after a moving cursor. CheckStub rewinds the cursor, so
 * later calls overwrite existing nodes instead of allocating.
 */
namespace MivaFen.Render.Win
{
    class ConditionStream
    {
        ControlTable userDataCollection;
        ControlTable urlDisposed;

        internal ConditionStream()
        {
            UnregisterDirectory();
        }

        internal ControlTable JoinSymbol(int userDataCollection, int urlDisposed, int valuesAvailable, int captionSet)
        {
            // Reuses the next chained node when one exists; a new node is allocated and linked
            // only at the end of the chain, so later rewinds can reuse it.
            ControlTable store = this.urlDisposed.variableHeader;
            if (store == null)
            {
                store = new ControlTable(userDataCollection, urlDisposed, valuesAvailable, captionSet);
                this.urlDisposed.variableHeader = store;
            }
            else
            {
                store.userDataCollection = userDataCollection;
                store.urlDisposed = urlDisposed;
                store.valuesAvailable = valuesAvailable;
                store.captionSet = captionSet;
                // Clears the two link fields but keeps variableHeader, so the rest of the chain
                // survives.
                store.parentWrapper = null;
                store.outputDisposed = null;
            }
            this.urlDisposed = this.urlDisposed.variableHeader;
            return store;
        }

        internal void CheckStub()
        {
            this.urlDisposed = this.userDataCollection;
        }

        internal void UnregisterDirectory()
        {
            // The head node has 32767 coordinates; JoinSymbol never returns it.
            var upper = new ControlTable(32767, 32767, 0, 0);
            userDataCollection = urlDisposed = upper;
        }
    }
}
