/*
 * Holds a ProcessLayout buffer with two integers and two AssemblyTree values, and
 * AspectSettings.FindContext reads it. The buffer is the array that FindContext writes values
 * into, and ClearBitmap minus one is the last index that writing may reach. The parity of
 * FindContext chooses the preferred value, and EnablePath is handed to the ViewQueue tests.
 */
namespace MivaFen.Mono
{
    internal class StreamCollection
    {
        private ProcessLayout[] activeUserData;
        private int generatorHandle;
        private int filterList;
        private AssemblyTree optionsToken;
        private AssemblyTree uriMap;

        public StreamCollection()
        {
        }

        internal ProcessLayout[] SearchTemplate
        {
            get
            {
                return this.activeUserData;
            }
            set
            {
                this.activeUserData = value;
            }
        }

        internal int ClearBitmap
        {
            get
            {
                return this.generatorHandle;
            }
            set
            {
                this.generatorHandle = value;
            }
        }

        /// <summary>
        /// An odd positive value makes AspectSettings prefer uriMap; even or negative values prefer
        /// filterList.
        /// </summary>
        internal int FindContext
        {
            get
            {
                return this.filterList;
            }
            set
            {
                this.filterList = value;
            }
        }

        internal AssemblyTree EnablePath
        {
            get
            {
                return this.optionsToken;
            }
            set
            {
                this.optionsToken = value;
            }
        }

        internal AssemblyTree UpdateTreeNode
        {
            get
            {
                return this.uriMap;
            }
            set
            {
                this.uriMap = value;
            }
        }
    }
}
