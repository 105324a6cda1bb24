/*
 * Pairs a BookmarkQueue, an ActionQueue and a text value, and derives a VectorType from the
 * ActionQueue once, in the constructor. Afterwards GenerateServer returns the action and
 * ExitAssembly returns the derived value, both read-only.
 */
namespace MivaFen.Uwp
{
    internal class ClientProvider
    {
        private ActionQueue action;
        /// <summary>
        /// These two fields can be written by other code in the assembly, while action and vector
        /// are set only by the constructor.
        /// </summary>
        internal BookmarkQueue idInitialized;
        /// <summary>
        /// Set only in the constructor from the action, so it always matches the action the object
        /// was built with.
        /// </summary>
        private VectorType vector;
        internal string handler;

        internal ClientProvider(BookmarkQueue bookmark, ActionQueue action, string text)
        {
            this.idInitialized = bookmark;
            this.action = action;

            // Sixteen actions each map to their own VectorType. Matching member names do not mean
            // a match: for example, ActionQueue.nodeMap gives VectorType.previousValues, not
            // VectorType.nodeMap.
            switch (action)
            {
                case ActionQueue.pathAvailable:
                    this.vector = VectorType.generatorPosition;
                    break;

                case ActionQueue.firstLine:
                    this.vector = VectorType.nodeMap;
                    break;

                case ActionQueue.wrapperAvailable:
                    this.vector = VectorType.dataLength;
                    break;

                case ActionQueue.nodeMap:
                    this.vector = VectorType.previousValues;
                    break;

                case ActionQueue.filterCollection:
                    this.vector = VectorType.pathCollection;
                    break;

                case ActionQueue.childGenerator:
                    this.vector = VectorType.variableAvailable;
                    break;

                case ActionQueue.previousManager:
                    this.vector = VectorType.lineDisposed;
                    break;

                case ActionQueue.previousUri:
                    this.vector = VectorType.lastVariable;
                    break;

                case ActionQueue.messageEnabled:
                    this.vector = VectorType.outputList;
                    break;

                case ActionQueue.handler:
                    this.vector = VectorType.parentKeywords;
                    break;

                case ActionQueue.rootCategory:
                    this.vector = VectorType.timerInitialized;
                    break;

                case ActionQueue.optionsList:
                    this.vector = VectorType.sessionEnabled;
                    break;

                case ActionQueue.dataLength:
                    this.vector = VectorType.rootCaption;
                    break;

                case ActionQueue.childUri:
                    this.vector = VectorType.childValues;
                    break;

                case ActionQueue.colorList:
                    this.vector = VectorType.syncObjectAvailable;
                    break;

                case ActionQueue.currentUrl:
                    this.vector = VectorType.versionCount;
                    break;

                // Any other action falls back to lineInstance, including an integer cast to
                // ActionQueue that matches no declared member.
                default:
                    this.vector = VectorType.lineInstance;
                    break;
            }

            handler = text;
        }

        internal ActionQueue GenerateServer => action;

        internal VectorType ExitAssembly => vector;
    }
}
