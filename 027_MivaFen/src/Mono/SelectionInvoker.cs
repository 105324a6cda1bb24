/*
 * Carries the per-token state that ToolbarCollection.ReplacePlugin fills in. Each internal
 * property reads and writes one private field directly, with no checks or side effects.
 */
namespace MivaFen.Mono
{
    class SelectionInvoker
    {
        #region 実装

        private int generatorToken;
        private FormEventArgs userDataSet;
        private FormEventArgs activeKeywords;
        private bool reasonList;
        private bool categoryPosition;
        private int reasonCache;
        private NetworkType uriHeader;
        private int idID, childVersion;
        private int messageToken;
        private int childQuery;


        /// <summary>
        /// Every other field keeps its default value, 0 or false.
        /// </summary>
        internal SelectionInvoker()
        {
            reasonCache = -1;
            uriHeader = NetworkType.activeKeywords;
            return;
        }

        #endregion

        #region プロパティ

        internal int CheckIcon
        {
            get { return generatorToken; }
            set { generatorToken = value; }
        }

        internal FormEventArgs PublishOutline
        {
            get { return userDataSet; }
            set { userDataSet = value; }
        }

        internal FormEventArgs ReplaceSelection
        {
            get { return activeKeywords; }
            set { activeKeywords = value; }
        }

        internal bool ListSolution
        {
            get { return reasonList; }
            set { reasonList = value; }
        }

        internal bool BatchBuildStub
        {
            get { return categoryPosition; }
            set { categoryPosition = value; }
        }

        /// <summary>
        /// ReplacePlugin overwrites this only when the token's offset size is nonzero, so -1
        /// remains for entries without an offset.
        /// </summary>
        internal int PublishAction
        {
            get { return reasonCache; }
            set { reasonCache = value; }
        }

        /// <summary>
        /// Like PublishAction, this keeps the constructor's NetworkType.activeKeywords unless
        /// ReplacePlugin applies an offset.
        /// </summary>
        internal NetworkType NavigateActivity
        {
            get { return uriHeader; }
            set { uriHeader = value; }
        }

        internal int PrintIcon
        {
            get { return idID; }
            set { idID = value; }
        }

        internal int CopyClient
        {
            get { return childVersion; }
            set { childVersion = value; }
        }

        /// <summary>
        /// ReplacePlugin sets both FindNode and FreeSymbol to the entry's index in the returned
        /// array.
        /// </summary>
        internal int FindNode
        {
            get { return messageToken; }
            set { messageToken = value; }
        }

        internal int FreeSymbol
        {
            get { return childQuery; }
            set { childQuery = value; }
        }

        #endregion
    }
}
