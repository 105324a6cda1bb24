/*
 * Exposes a MenuLoader kept in step with the pathHandle entry of its dictionary. When rebuilding
 * from a dictionary, the loader type is chosen from the shape of that entry. Assigning BuildFile
 * writes the loader's own data back under the same key.
 */
namespace MivaFen.Inspector
{
    public class NodeSite : OutlineOptions
    {
        /// <summary>
        /// Backing loader for BuildFile. It stays null when pathHandle holds neither an array nor a
        /// ControlConverter.
        /// </summary>
        MenuLoader queryHeader;

        public NodeSite()
            : base(XmlFileQueue.QueryManager)
        {
            this.DetachControl[SolutionEventArgs.messageDisposed] = SolutionEventArgs.sessionInitialized;
        }

        internal NodeSite(QueueType firstContainer, System.Collections.Generic.Dictionary<QueueType, OutlineOptions> activeAddress)
            : base(XmlFileQueue.MultipleSet, firstContainer, activeAddress)
        {
            QueueOptions bitmapData = firstContainer[SolutionEventArgs.pathHandle] as QueueOptions;

            if (bitmapData != null)
            {
                // An array whose first element is a ConnectionLayout becomes a MenuItemToken, and
                // any other array becomes a CommandContext.
                if (bitmapData[0] is ConnectionLayout)
                {
                    queryHeader = new MenuItemToken(bitmapData);
                }
                else
                {
                    queryHeader = new CommandContext(bitmapData);
                }
            }
            else
            {
                // Without an array, a ControlConverter entry is wrapped in a new FileContext that
                // holds the converter itself.
                ControlConverter loaderEncoding = firstContainer[SolutionEventArgs.pathHandle] as ControlConverter;

                if (loaderEncoding != null)
                {
                    queryHeader = new FileContext();

                    (queryHeader as FileContext).DetachControl = loaderEncoding;
                }
            }
        }

        public MenuLoader BuildFile
        {
            get { return queryHeader; }
            set
            {
                // Assigning the loader already held writes nothing. Otherwise null removes
                // pathHandle, a FileContext stores its DetachControl, and any other loader stores
                // its Join.
                if (queryHeader != value)
                {
                    queryHeader = value;

                    if (queryHeader == null)
                    {
                        this.DetachControl[SolutionEventArgs.pathHandle] = null;
                    }
                    else
                    {
                        FileContext localCallback = queryHeader as FileContext;

                        if (localCallback != null)
                        {
                            this.DetachControl[SolutionEventArgs.pathHandle] = localCallback.DetachControl;
                        }
                        else
                        {
                            this.DetachControl[SolutionEventArgs.pathHandle] = queryHeader.Join;
                        }
                    }
                }
            }
        }
    }
}
