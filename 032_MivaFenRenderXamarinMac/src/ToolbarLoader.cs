/*
 * Keeps a reusable singly linked chain of BitmapSettings, with generatorCollection as the head and
 * previousColor as a cursor. RemoveTemplate starts a fresh chain and NavigateMethod rewinds the
 * cursor to the head. ChangePackage either overwrites the node after the cursor or appends a new
 * one, then advances to it.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class ToolbarLoader
    {
        private BitmapSettings generatorCollection, previousColor;

        internal ToolbarLoader()
        {
            RemoveTemplate();
        }

        internal BitmapSettings ChangePackage(double generatorCollection, double previousColor, int lastLog)
        {
            // After a rewind, nodes from the earlier pass are reused rather than reallocated.
            BitmapSettings settings = this.previousColor.childCategory;

            if (settings == null)
            {
                settings = new BitmapSettings(generatorCollection, previousColor, lastLog);

                this.previousColor.childCategory = settings;
            }
            else
            {
                settings.previousColor = generatorCollection;
                settings.lastLog = previousColor;
                settings.rootFilter = lastLog;
            }

            this.previousColor = this.previousColor.childCategory;

            return settings;
        }

        internal void NavigateMethod()
        {
            previousColor = generatorCollection;
        }

        internal void RemoveTemplate()
        {
            generatorCollection = previousColor = new BitmapSettings(0, 0, 0);
        }
    }
}
