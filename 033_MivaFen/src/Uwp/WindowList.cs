/*
 * Runs only when the first argument's ActionTable has ReduceOptions set. It takes its ClientSet
 * from OpenCondition, or creates one with IncreaseStub when that is null, and then applies
 * SortConfig to the font and the third argument.
 */
namespace MivaFen.Uwp
{
    internal class WindowList : RegistryContext
    {
        #region Construction
        public WindowList()
        {
        }
        #endregion

        #region Methods
        public bool CloseEmulator(ControlStream parentLine, MivaFen.Graphics.Fonts.Otf.OtfFont childLock, FileDictionary currentUrl)
        {
            ActionTable pdfTreeNodeMetadata = (ActionTable)parentLine.AddEmulator;

            // This gate and a failed creation are the only paths that return false.
            if (pdfTreeNodeMetadata.ReduceOptions == false)
            {
                return false;
            }

            bool found = true;
            ClientSet pdfContext = null;

            // The body sets found to false and never sets it back to true, so it runs once.
            // pdfContext is set before it so the compiler treats it as assigned after the loop.
            while (found == true)
            {
                found = false;

                pdfContext = pdfTreeNodeMetadata.OpenCondition;
                if (pdfContext == null)
                {
                    // The new context is not stored back into OpenCondition here.
                    pdfContext = ClientSet.IncreaseStub(parentLine, childLock);
                    if (pdfContext == null)
                    {
                        return false;
                    }
                }
            }

            // Reached only with a non-null context.
            pdfContext.SortConfig(childLock, currentUrl);
            return true;
        }
        #endregion

    }
}
