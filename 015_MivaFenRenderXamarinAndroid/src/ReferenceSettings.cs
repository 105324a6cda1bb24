/*
 * Hands out BookmarkResolver nodes from a reusable chain headed by genPos. A node already linked
 * after the current one is reused instead of allocating a new one.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class ReferenceSettings
    {
        private BookmarkResolver genPos;
        private BookmarkResolver generator;

        #region Constructors

        internal ReferenceSettings()
        {
            UpdateDialog();
        }

        #endregion

        internal BookmarkResolver TestDialog(double x, double y, int length)
        {
            BookmarkResolver outGen = generator.generatorPosition;

            if (outGen == null)
            {
                outGen = new BookmarkResolver(x, y, length);
                generator.generatorPosition = outGen;
            }
            else
            {
                outGen.nextNames = x;
                outGen.lastCaption = y;
                outGen.lineHeader = length;
            }
            // generator always ends on the node just returned.
            generator = generator.generatorPosition;

            return outGen;
        }

        internal void SelectQueue()
        {
            // Rewinding to the head lets the next TestDialog calls refill the same nodes, whereas
            // UpdateDialog starts a fresh chain.
            generator = genPos;
        }

        internal void UpdateDialog()
        {
            genPos = generator = new BookmarkResolver(0, 0, 0);
        }
    }
}
