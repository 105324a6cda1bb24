/*
 * One node of a singly linked chain, with AddPlugin pointing to the next ClientTree. It also holds
 * two IconProvider references, ExitDockingPane and CheckGroup, plus ints, two ConnectionDesigner
 * values and a Dialog array. Every property is a plain read/write over its field.
 */
namespace MivaFen.Uwp
{
    internal class ClientTree
    {
        #region fields

        private ClientTree keywordsSet;
        private IconProvider handlerInstance, wrapperCollection;
        private int pathInitialized, sessionLength, messageList;
        private ConnectionDesigner nextAddress, rootCancel;
        private Dialog[] handlerSet;

        #endregion fields

        #region Constructors

        /// <summary>
        /// Wraps the given ConnectionDictionary in one new IconProvider and stores it in both
        /// ExitDockingPane and CheckGroup, so they start as the same object. DisconnectQueue takes
        /// the int argument and CloneFunction takes the dictionary's ResolveIcon. FindXmlFile stays
        /// zero, both ConnectionDesigner values start as ConnectionDesigner.handlerInstance, and
        /// ViewActivator and AddPlugin start null.
        /// </summary>
        internal ClientTree(int keywordsSet, ConnectionDictionary handlerInstance)
        {
            IconProvider ret = new IconProvider();
            ret.CloseConfig = handlerInstance;
            sessionLength = keywordsSet; messageList = handlerInstance.ResolveIcon;
            this.handlerInstance = ret; wrapperCollection = ret;
            nextAddress = ConnectionDesigner.handlerInstance; rootCancel = ConnectionDesigner.handlerInstance; handlerSet = null; this.keywordsSet = null;
        }

        #endregion Constructors

        #region Internal Properties

        internal ClientTree AddPlugin { get { return this.keywordsSet; } set { keywordsSet = value; } }

        internal IconProvider ExitDockingPane { get { return handlerInstance; } set { handlerInstance = value; } }

        internal IconProvider CheckGroup { get { return wrapperCollection; } set { wrapperCollection = value; } }

        internal int FindXmlFile { get { return pathInitialized; } set { pathInitialized = value; } }

        internal int DisconnectQueue { get { return sessionLength; } set { sessionLength = value; } }

        internal int CloneFunction { get { return messageList; } set { messageList = value; } }

        internal ConnectionDesigner DisconnectMenuItem { get { return nextAddress; } set { nextAddress = value; } }

        internal ConnectionDesigner DeleteVector { get { return rootCancel; } set { rootCancel = value; } }

        internal Dialog[] ViewActivator { get { return handlerSet; } set { handlerSet = value; } }

        #endregion Internal Properties
    }
}
