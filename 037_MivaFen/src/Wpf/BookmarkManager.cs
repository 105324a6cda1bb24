/*
 * Carries the state one pass over a run needs: the RegistryProvider array, a count of entries in
 * use, a level and two ImageLoader values. PathScope reads the count to find the last index and
 * the level's parity to pick a direction, and passes BatchBuildPage on to ComponentInvoker.
 */
namespace MivaFen.Wpf
{
    internal class BookmarkManager
    {
        private RegistryProvider[] items;
        /// <summary>
        /// Number of entries in use. ResolvePair treats count - 1 as the last index, so it must not
        /// exceed items.Length.
        /// </summary>
        private int count;
        private int level;
        private ImageLoader startType;
        private ImageLoader endType;
        internal RegistryProvider[] ShowCondition
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
            }
        }
        internal int ProcessAssistant
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }
        internal int PublishComponent
        {
            get
            {
                return level;
            }
            set
            {
                level = value;
            }
        }
        internal ImageLoader BatchBuildPage
        {
            get
            {
                return startType;
            }
            set
            {
                startType = value;
            }
        }
        internal ImageLoader SelectControl
        {
            get
            {
                return endType;
            }
            set
            {
                endType = value;
            }
        }
    }
}
