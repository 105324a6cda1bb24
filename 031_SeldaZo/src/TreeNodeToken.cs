/*
 * Holds two long values and one long array behind read-write properties, with no checks or logic
 * of its own.
 */
namespace SeldaZo
{
    internal class TreeNodeToken
    {
        private long rootUserData;
        private long nodeCount;
        private long[] lastCaption;

        internal long OrderTeltanex
        {
            get
            {
                return rootUserData;
            }
            set
            {
                rootUserData = value;
            }
        }

        internal long DisableMemory
        {
            get
            {
                return nodeCount;
            }
            set
            {
                nodeCount = value;
            }
        }

        /// <summary>
        /// The setter stores the array reference itself, so later changes to the caller's array
        /// show through this property.
        /// </summary>
        internal long[] CleanServer
        {
            get
            {
                return lastCaption;
            }
            set
            {
                lastCaption = value;
            }
        }
    }
}
