/*
 * Mutable record of a position pair, a delta pair and three links to other instances; its methods
 * only overwrite or add to the numeric fields.
 */
namespace MivaFen.Render.Win
{
    /// <exclude/>
    internal class ResourceAttribute
    {
        internal int    versionAvailable;
        internal int    generator;
        internal int    parentCaption;
        internal int    handlerEnabled;
        internal ResourceAttribute  urlInitialized;
        internal ResourceAttribute  colorDisposed;
        internal ResourceAttribute  dataInitialized;

        /// <summary>
        /// Note the order: deltaX is stored in parentCaption and deltaY in handlerEnabled, and the
        /// same holds for every setter below.
        /// </summary>
        internal ResourceAttribute(int x, int y, int deltaX, int deltaY)
        {
            this.versionAvailable = x;
            this.generator = y;
            this.handlerEnabled = deltaY;
            this.parentCaption = deltaX;
        }

        internal void ListProject(int x, int y, int deltaX, int deltaY)
        {
            this.versionAvailable = x;
            this.generator = y;
            this.handlerEnabled = deltaY;
            this.parentCaption = deltaX;
        }

        /// <summary>
        /// Only the position changes; both delta fields are left alone.
        /// </summary>
        internal void FormatBookmark(int x, int y)
        {
            this.versionAvailable = x;
            this.generator = y;
        }

        internal void SaveNode(int deltaX, int deltaY)
        {
            handlerEnabled = deltaY;
            parentCaption = deltaX;
        }

        /// <summary>
        /// Deltas are added rather than replaced; for example, parentCaption 3 plus deltaX 2
        /// becomes 5.
        /// </summary>
        internal void DeployAction(int deltaX, int deltaY)
        {
            handlerEnabled += deltaY;
            parentCaption += deltaX;
        }
    }
}
