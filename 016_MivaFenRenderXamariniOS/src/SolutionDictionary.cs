/*
 * Walks a SymbolSet through a Dialog and passes each step it yields to an IconQueue. Both walking
 * methods act only when DisableTreeNode returns true, first position the Dialog from the
 * SymbolSet's idPosition, then repeat ExtractDockingPane until it returns false.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class SolutionDictionary
    {
        /// <summary>
        /// Stored as given by the constructor; the same array goes to every EditGroup and
        /// LoadDialog call, always with offset 0.
        /// </summary>
        internal int[] pageXCount;

        internal SolutionDictionary(int[] pageXCount)
        {
            this.pageXCount = pageXCount;
        }

        internal void SplitClient(SymbolSet content, Dialog graphics, IconQueue documentState, bool isPageCountAvailable, double scaling)
        {
            if (content.DisableTreeNode())
            {
                graphics.NavigateNode(content.idPosition.optionsCollection, content.idPosition.logToken, null);

                while (content.ExtractDockingPane(graphics, isPageCountAvailable, scaling))
                {
                    documentState.BatchBuildAction(graphics);
                }
            }
        }

        internal void UncheckTemplate(SymbolSet content, Dialog graphics, IconQueue documentState, FormToken lexer)
        {
            if (content.DisableTreeNode())
            {
                graphics.NavigateNode(content.idPosition.optionsCollection, content.idPosition.logToken, null);
                // Runs once per walk, before the loop, not once per step.
                lexer.CopyToolbox();

                // Unlike SplitClient, this walk always passes false and a scaling of 1.
                while (content.ExtractDockingPane(graphics, false, 1d))
                {
                    AttachServer(graphics, documentState, lexer);
                }
            }
        }

        internal void AttachServer(Dialog graphics, IconQueue documentState, FormToken lexer)
        {
            // Read before DetachQueue is called, and shared by every item in the batch.
            int nextCursor = graphics.ResolveReference;
            int itemCount = graphics.DetachQueue();

            // Entries are read from index 1 through itemCount inclusive, so itemCount 3 uses
            // entries 1, 2 and 3, and 0 or less skips the loop.
            for (int index = 1; index <= itemCount; index++)
            {
                lexer.EditGroup(this.pageXCount, 0,
                    graphics.nextPropStore[index].sessionCount, nextCursor,
                    graphics.nextPropStore[index].activePath);

                documentState.LoadDialog(graphics.nextPropStore[index].sessionCount, nextCursor,
                    graphics.nextPropStore[index].activePath, this.pageXCount, 0,
                    graphics.wrapper, graphics.nextPropStore[index].filterInitialized);
            }
        }
    }
}
