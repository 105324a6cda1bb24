/*
 * Reuses a singly linked chain of BuilderOptions nodes as a pool. JoinSymbol returns the node
 * after a cursor, creating one only when the chain ends there, and then advances the cursor.
 * CheckStub rewinds the cursor so later calls overwrite existing nodes instead of allocating new
 * ones.
 */
namespace MivaFen.Render.Win
{

                               internal class VectorResolver
    {
        BuilderOptions userDataCollection;
        BuilderOptions urlDisposed;
                              internal VectorResolver()
        {
            UnregisterDirectory();
        }
        internal BuilderOptions JoinSymbol(double userDataCollection, double urlDisposed, int valuesAvailable)
        {
            BuilderOptions newSegment = this.urlDisposed.captionSet;
            if (newSegment == null)
            {
                newSegment = new BuilderOptions(userDataCollection, urlDisposed, valuesAvailable);
                this.urlDisposed.captionSet = newSegment;
            }
            else
            {
                newSegment.userDataCollection = userDataCollection;
                newSegment.urlDisposed = urlDisposed;
                newSegment.valuesAvailable = valuesAvailable;
            }
            // Moving the cursor onto the returned node makes the next call hand out its successor.
            this.urlDisposed = this.urlDisposed.captionSet;
            return newSegment;
        }
        internal void CheckStub()
        {
            // The chain is kept, so nodes handed out earlier may be overwritten by later
            // JoinSymbol calls.
            urlDisposed = userDataCollection;
        }
        internal void UnregisterDirectory()
        {
            // Drops the whole chain. The head is a sentinel that JoinSymbol never returns.
            userDataCollection = urlDisposed = new BuilderOptions(0, 0, 0);
        }
    }
}
