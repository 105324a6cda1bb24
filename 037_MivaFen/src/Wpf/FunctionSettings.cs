/*
 * Pairs a CommandScope with a NetworkInvoker and a string. At construction it translates the
 * NetworkInvoker into a matching AspectConverter through a fixed table, so both values can be read
 * back later without recomputing.
 */
namespace MivaFen.Wpf
{
    internal class FunctionSettings
    {
        #region Private Fields

        private NetworkInvoker activeCancel;
        /// <summary>
        /// Derived from activeCancel in the constructor and never changed afterwards, so the two
        /// fields always correspond as the switch defines.
        /// </summary>
        private AspectConverter handlerToken;

        #endregion Private Fields

        #region Internal Fields

        /// <summary>
        /// These two are internal fields, unlike the private pair. Other code can replace them
        /// after construction without affecting the translated value.
        /// </summary>
        internal string dataCount;
        internal CommandScope optionsHandle;

        #endregion Internal Fields

        #region Internal Constructors

        /// <summary>
        /// The parameter names differ from the fields they fill: the CommandScope goes to
        /// optionsHandle, the NetworkInvoker to activeCancel and the string to dataCount.
        /// </summary>
        internal FunctionSettings(CommandScope activeCancel, NetworkInvoker optionsHandle, string handlerToken)
        {
            this.optionsHandle = activeCancel;
            this.activeCancel = optionsHandle;

            // Sixteen NetworkInvoker values each get their own AspectConverter, and no two of them
            // share one.
            switch (optionsHandle)
            {
                case NetworkInvoker.handlerToken:
                    {
                        this.handlerToken = AspectConverter.categoryHandle;
                        break;
                    }

                case NetworkInvoker.currentGenerator:
                    {
                        this.handlerToken = AspectConverter.childUserData;
                        break;
                    }

                case NetworkInvoker.managerDisposed:
                    {
                        this.handlerToken = AspectConverter.childManager;
                        break;
                    }

                case NetworkInvoker.uriInstance:
                    {
                        this.handlerToken = AspectConverter.namesCache;
                        break;
                    }

                case NetworkInvoker.rootKeywords:
                    {
                        this.handlerToken = AspectConverter.dataEnabled;
                        break;
                    }

                case NetworkInvoker.childId:
                    {
                        this.handlerToken = AspectConverter.managerDisposed;
                        break;
                    }

                case NetworkInvoker.colorMap:
                    {
                        this.handlerToken = AspectConverter.lastCategory;
                        break;
                    }

                case NetworkInvoker.propStoreHandle:
                    {
                        this.handlerToken = AspectConverter.captionList;
                        break;
                    }

                case NetworkInvoker.dataCount:
                    {
                        this.handlerToken = AspectConverter.versionLength;
                        break;
                    }

                case NetworkInvoker.parentFilter:
                    {
                        this.handlerToken = AspectConverter.syncObjectID;
                        break;
                    }

                case NetworkInvoker.lineLength:
                    {
                        this.handlerToken = AspectConverter.activeUserData;
                        break;
                    }

                case NetworkInvoker.rootPath:
                    {
                        this.handlerToken = AspectConverter.parentCaption;
                        break;
                    }

                case NetworkInvoker.childUserData:
                    {
                        this.handlerToken = AspectConverter.colorPosition;
                        break;
                    }

                case NetworkInvoker.uriSet:
                    {
                        this.handlerToken = AspectConverter.activeFont;
                        break;
                    }

                case NetworkInvoker.reasonAvailable:
                    {
                        this.handlerToken = AspectConverter.keywordsInitialized;
                        break;
                    }

                case NetworkInvoker.containerMap:
                    {
                        this.handlerToken = AspectConverter.propStoreList;
                        break;
                    }

                // Any NetworkInvoker not listed above maps to AspectConverter.uriCollection,
                // including a value cast from an integer outside the enum. The constructor
                // therefore never fails on an unknown value.
                default:
                    {
                        this.handlerToken = AspectConverter.uriCollection;
                        break;
                    }
            }

            this.dataCount = handlerToken;
        }

        #endregion Internal Constructors

        #region Internal Properties

        /// <summary>
        /// Returns the NetworkInvoker the instance was built with.
        /// </summary>
        internal NetworkInvoker DeleteConnection
        {
            get
            {
                return this.activeCancel;
            }
        }

        /// <summary>
        /// Returns the AspectConverter the switch chose. It has no setter, so it cannot get out of
        /// step with DeleteConnection.
        /// </summary>
        internal AspectConverter OrderAssistant
        {
            get
            {
                return this.handlerToken;
            }
        }

        #endregion Internal Properties
    }
}
