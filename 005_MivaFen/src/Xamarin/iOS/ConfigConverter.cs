/*
 * Holds a uint and a TreeNodeSite that are set once in the constructor and exposed only through
 * read-only properties.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ConfigConverter
    {
        private uint previousMessage;
        private TreeNodeSite firstColor;

        internal ConfigConverter(uint previousMessage, TreeNodeSite firstColor)
        {
            this.previousMessage = previousMessage;
            this.firstColor = firstColor;
        }


        internal uint ShowVector { get { return previousMessage; } }

        internal TreeNodeSite AttachNode { get { return firstColor; } }
    }
}
