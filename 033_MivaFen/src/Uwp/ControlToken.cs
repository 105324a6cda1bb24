/*
 * Pairs a PaneSite and a DirectoryManager value with a string, and derives a StoreScope from the
 * DirectoryManager once, in the constructor. The PaneSite is an open field, which
 * ConfigDesigner.OrderPane tests against zero. The DirectoryManager and the derived StoreScope are
 * read back through getter-only properties, so the mapping stays as it was at construction.
 */
namespace MivaFen.Uwp
{
    internal class ControlToken
    {
        private DirectoryManager keywordsSet;
        internal PaneSite handlerInstance;
        private StoreScope wrapperCollection;
        internal string pathInitialized;

        /// <summary>
        /// The parameter names cross the field names: the PaneSite argument goes into
        /// handlerInstance and the DirectoryManager argument into keywordsSet. The string is kept
        /// as given in pathInitialized.
        /// </summary>
        internal ControlToken(PaneSite keywordsSet, DirectoryManager handlerInstance, string wrapperCollection)
        {
            this.handlerInstance = keywordsSet;
            this.keywordsSet = handlerInstance;
            // Sixteen listed DirectoryManager values each pick their own StoreScope value; for
            // example, nextAddress gives urlCollection. Any value not listed, including an
            // undefined cast, falls through to dataHandle.
            switch (handlerInstance)
            {
                case DirectoryManager.wrapperCollection:
                    this.wrapperCollection = StoreScope.sessionCount;
                    break;
                case DirectoryManager.nextAddress:
                    this.wrapperCollection = StoreScope.urlCollection;
                    break;
                case DirectoryManager.messageList:
                    this.wrapperCollection = StoreScope.addressCount;
                    break;
                case DirectoryManager.sessionLength:
                    this.wrapperCollection = StoreScope.namesToken;
                    break;
                case DirectoryManager.rootCancel:
                    this.wrapperCollection = StoreScope.variableMap;
                    break;
                case DirectoryManager.keywordsInstance:
                    this.wrapperCollection = StoreScope.lastSession;
                    break;
                case DirectoryManager.managerHandle:
                    this.wrapperCollection = StoreScope.reasonPosition;
                    break;
                case DirectoryManager.currentLog:
                    this.wrapperCollection = StoreScope.sessionLength;
                    break;
                case DirectoryManager.generatorList:
                    this.wrapperCollection = StoreScope.namesEnabled;
                    break;
                case DirectoryManager.handlerSet:
                    this.wrapperCollection = StoreScope.lockToken;
                    break;
                case DirectoryManager.addressCount:
                    this.wrapperCollection = StoreScope.variableCache;
                    break;
                case DirectoryManager.managerInitialized:
                    this.wrapperCollection = StoreScope.wrapperInstance;
                    break;
                case DirectoryManager.versionCollection:
                    this.wrapperCollection = StoreScope.handlerDisposed;
                    break;
                case DirectoryManager.previousReason:
                    this.wrapperCollection = StoreScope.parentData;
                    break;
                case DirectoryManager.pathInitialized:
                    this.wrapperCollection = StoreScope.previousValues;
                    break;
                case DirectoryManager.urlPosition:
                    this.wrapperCollection = StoreScope.activeLog;
                    break;
                default:
                    this.wrapperCollection = StoreScope.dataHandle;
                    break;
            }

            this.pathInitialized = wrapperCollection;
        }

        /// <summary>
        /// Returns the DirectoryManager passed to the constructor, not the PaneSite.
        /// </summary>
        internal DirectoryManager DisconnectBitmap
        {
            get { return keywordsSet; }
        }

        /// <summary>
        /// Returns the StoreScope chosen by the switch. Nothing after the constructor assigns it,
        /// so it tracks the DirectoryManager given at construction.
        /// </summary>
        internal StoreScope CleanAspect
        {
            get { return wrapperCollection; }
        }
    }
}
