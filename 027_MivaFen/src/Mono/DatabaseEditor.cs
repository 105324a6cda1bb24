/*
 * Holds eight integers given at construction and exposes them read-only. It also derives values
 * that count how many whole units of a given size fit into a total after two units are reserved.
 * The pairs used are activeUserData with optionsToken and generatorHandle with filterList.
 */
namespace MivaFen.Mono
{
    internal class DatabaseEditor
    {
        private int activeUserData;
        private int generatorHandle;
        private int filterList;
        private int optionsToken;
        private int uriMap;
        private int rootVersion;
        private int syncObjectCount;
        private int lineCollection;

        internal DatabaseEditor(int activeUserData, int generatorHandle, int filterList, int optionsToken, int uriMap, int rootVersion, int syncObjectCount, int lineCollection)
        {
            this.activeUserData = activeUserData;
            this.generatorHandle = generatorHandle;
            this.filterList = filterList;
            this.optionsToken = optionsToken;
            this.uriMap = uriMap;
            this.rootVersion = rootVersion;
            this.syncObjectCount = syncObjectCount;
            this.lineCollection = lineCollection;
        }

        internal int EnablePath
        {
            get { return this.activeUserData; }
        }

        internal int UpdateTreeNode
        {
            get { return this.generatorHandle; }
        }

        internal int LoadPath
        {
            // Integer division truncates: a total of 100 with a size of 8 gives (100 - 16) / 8 =
            // 10. A size of 0 throws DivideByZeroException.
            get { return (this.activeUserData - 2 * this.optionsToken) / this.optionsToken; }
        }

        internal int ListOutline
        {
            get { return (this.generatorHandle - 2 * this.filterList) / this.filterList; }
        }

        internal int RemoveFunction
        {
            get { return this.filterList; }
        }

        internal int ExtractTemplate
        {
            get { return this.optionsToken; }
        }

        /// <summary>
        /// Rounds the span left after the reserve down to whole units: in the example, 10 * 8 = 80,
        /// not 84.
        /// </summary>
        internal int IncreaseCommand
        {
            get { return this.LoadPath * this.optionsToken; }
        }

        internal int ToggleAspect
        {
            get { return this.ListOutline * this.filterList; }
        }

        internal int ReduceAssistant
        {
            get { return this.uriMap; }
        }

        internal int DisconnectDomain
        {
            get { return this.rootVersion; }
        }

        internal int OpenXmlFile
        {
            get { return this.syncObjectCount; }
        }

        internal int ReduceEditor
        {
            get { return this.lineCollection; }
        }
    }
}
