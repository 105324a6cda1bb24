/*
 * Holds a direction setting, a StoreAttribute category and a string for one run, and derives a
 * WindowResolver value from the category when it is constructed. The constructor's switch is the
 * only place where category and WindowResolver are paired. Attach and UpdateOptions return these
 * two values, and because their backing fields are private and set only in the constructor, they
 * stay fixed for the object's lifetime.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class BookmarkInfo
    {
        /// <summary>
        /// Category passed as the constructor's second argument; read back through Attach.
        /// </summary>
        private StoreAttribute optionsDisposed;
        internal CommandSettings nextOptions;
        /// <summary>
        /// WindowResolver value chosen from the category by the constructor's switch; read back
        /// through UpdateOptions.
        /// </summary>
        private WindowResolver pathMap;
        /// <summary>
        /// Receives the constructor's string argument unchanged; ConnectionHelper always passes an
        /// empty string.
        /// </summary>
        internal string sessionCollection;

        /// <summary>
        /// Parameter names do not match the fields they fill: the CommandSettings argument goes to
        /// nextOptions, the StoreAttribute argument to optionsDisposed, and the string to
        /// sessionCollection.
        /// </summary>
        internal BookmarkInfo(CommandSettings optionsDisposed, StoreAttribute nextOptions, string pathMap)
        {
            this.nextOptions = optionsDisposed;
            this.optionsDisposed = nextOptions;

            // Maps each of sixteen listed categories to its own WindowResolver value; for example
            // StoreAttribute.versionCache yields WindowResolver.filterSet.
            switch (nextOptions)
            {
                case StoreAttribute.pathMap:
                    {
                        this.pathMap = WindowResolver.activeMessage;
                        break;
                    }
                case StoreAttribute.currentUrl:
                    {
                        this.pathMap = WindowResolver.windowCollection;
                        break;
                    }
                case StoreAttribute.captionList:
                    {
                        this.pathMap = WindowResolver.valuesID;
                        break;
                    }
                case StoreAttribute.firstTimer:
                    {
                        this.pathMap = WindowResolver.outputInstance;
                        break;
                    }
                case StoreAttribute.currentCaption:
                    {
                        this.pathMap = WindowResolver.activeLine;
                        break;
                    }
                case StoreAttribute.messageDisposed:
                    {
                        this.pathMap = WindowResolver.captionList;
                        break;
                    }
                case StoreAttribute.versionCache:
                    {
                        this.pathMap = WindowResolver.filterSet;
                        break;
                    }
                case StoreAttribute.uriList:
                    {
                        this.pathMap = WindowResolver.lockMap;
                        break;
                    }
                case StoreAttribute.lineAvailable:
                    {
                        this.pathMap = WindowResolver.firstContainer;
                        break;
                    }
                case StoreAttribute.sessionCollection:
                    {
                        this.pathMap = WindowResolver.syncObjectSet;
                        break;
                    }
                case StoreAttribute.propStoreLength:
                    {
                        this.pathMap = WindowResolver.nextId;
                        break;
                    }
                case StoreAttribute.containerLength:
                    {
                        this.pathMap = WindowResolver.messageID;
                        break;
                    }
                case StoreAttribute.windowCollection:
                    {
                        this.pathMap = WindowResolver.syncObjectEnabled;
                        break;
                    }
                case StoreAttribute.dataCollection:
                    {
                        this.pathMap = WindowResolver.pathHandle;
                        break;
                    }
                case StoreAttribute.pathCollection:
                    {
                        this.pathMap = WindowResolver.timerInstance;
                        break;
                    }
                case StoreAttribute.previousCaption:
                    {
                        this.pathMap = WindowResolver.idPosition;
                        break;
                    }
                // Reached for StoreAttribute.nextOptions, which ConnectionHelper uses when no
                // range matched or a run has no category, and for any other category not listed
                // above.
                default:
                    {
                        this.pathMap = WindowResolver.node;
                        break;
                    }
            }
            // Here pathMap is the string parameter, which hides the WindowResolver field of the
            // same name; the field is reached only through this.pathMap in the switch.
            sessionCollection = pathMap;
        }
        internal StoreAttribute Attach
        {
            get { return optionsDisposed; }
        }

        internal WindowResolver UpdateOptions
        {
            get { return pathMap; }
        }

    }
}
