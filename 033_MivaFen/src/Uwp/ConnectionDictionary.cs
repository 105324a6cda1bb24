/*
 * Describes an inclusive range of a Dialog array. FindXmlFile is the array, DisconnectQueue and
 * DisconnectMenuItem are the first and last indices, and CloneFunction and DeleteVector return the
 * Dialogs at those indices. ViewActivator is the number of positions the range covers. CheckGroup
 * links to another ConnectionDictionary. The other properties hold ints, two ConnectionDesigner
 * values and a second Dialog array that callers set freely.
 */
namespace MivaFen.Uwp
{
    internal class ConnectionDictionary
    {
        #region fields

        private ConnectionDictionary keywordsSet;
        private Dialog[] handlerInstance;
        private int wrapperCollection, pathInitialized, sessionLength, messageList, nextAddress, rootCancel;
        private ConnectionDesigner handlerSet, managerHandle;
        private Dialog[] previousReason;

        #endregion fields

        #region Constructors

        /// <summary>
        /// The first int becomes DeployPackage, the third and fourth become the first and last
        /// indices, and the fifth becomes ResolveIcon. The unqualified sessionLength on the right
        /// of that assignment is the parameter, not the field. ReplaceEditor starts at zero, both
        /// ConnectionDesigner values start as ConnectionDesigner.handlerInstance, and the link and
        /// second array start null.
        /// </summary>
        internal ConnectionDictionary(int keywordsSet, Dialog[] handlerInstance, int wrapperCollection, int pathInitialized, int sessionLength, int messageList)
        {
            this.messageList = keywordsSet; this.handlerInstance = handlerInstance; this.wrapperCollection = wrapperCollection; this.pathInitialized = pathInitialized; this.sessionLength = messageList; rootCancel = sessionLength; nextAddress = 0x00;
            handlerSet = ConnectionDesigner.handlerInstance; managerHandle = ConnectionDesigner.handlerInstance; previousReason = null; this.keywordsSet = null;
        }

        #endregion Constructors

        #region Properties

        internal ConnectionDictionary CheckGroup { get { return keywordsSet; } set { keywordsSet = value; } }

        internal Dialog[] FindXmlFile { get { return handlerInstance; } set { handlerInstance = value; } }

        internal int DisconnectQueue { get { return wrapperCollection; } }

        /// <summary>
        /// Returns null when no array is set. Otherwise it indexes directly, so an index outside
        /// the array throws IndexOutOfRangeException; DeleteVector behaves the same way.
        /// </summary>
        internal Dialog CloneFunction { get { if (handlerInstance == null) return null; return handlerInstance[wrapperCollection]; } }

        internal int DisconnectMenuItem { get { return pathInitialized; } }

        internal Dialog DeleteVector { get { if (handlerInstance == null) return null; return handlerInstance[pathInitialized]; } }

        /// <summary>
        /// Inclusive count: a first index of 3 and a last index of 7 give 7 - 3 + 1 = 5.
        /// </summary>
        internal int ViewActivator { get { return pathInitialized - wrapperCollection + 0x01; } }

        internal int DeployPackage { get { return messageList; } set { messageList = value; } }

        internal int ReplaceEditor { get { return nextAddress; } set { nextAddress = value; } }

        internal int ResolveIcon { get { return rootCancel; } set { rootCancel = value; } }

        internal ConnectionDesigner BatchBuildImage { get { return handlerSet; } set { handlerSet = value; } }

        internal ConnectionDesigner ConnectWindow { get { return managerHandle; } set { managerHandle = value; } }

        internal Dialog[] RegisterFile { get { return previousReason; } set { previousReason = value; } }

        #endregion Properties
    }
}
