/*
 * Wraps a dictionary holding a page object, an integer and a function object. UncheckEmulator and
 * IncreaseDatabase both write under optionsToken, so whichever is assigned last decides what is
 * stored there. InsertBookmark stores its object's ViewOptions under syncObjectMap. Object-valued
 * properties also keep the assigned object in a field.
 */
namespace MivaFen.Inspector
{
    public class VectorService : OutlineOptions
    {
        /// <summary>
        /// Backing field for UncheckEmulator. Only that setter assigns it.
        /// </summary>
        PageType currentNode;

        FunctionFactory addressSet;

        public VectorService()
            : base(XmlFileQueue.BackCommand)
        {
            this.DetachControl[SolutionEventArgs.messageDisposed] = SolutionEventArgs.previousSession;
        }

        internal VectorService(QueueType firstContainer, System.Collections.Generic.Dictionary<QueueType, OutlineOptions> activeAddress)
            : base(XmlFileQueue.ScalarSet, firstContainer, activeAddress)
        {
        }

        public PageType UncheckEmulator
        {
            get { return currentNode; }
            // A non-null page stores its Join under optionsToken, and null removes the entry.
            set
            {
                currentNode = value;

                if (value != null)
                {
                    this.DetachControl[SolutionEventArgs.optionsToken] = value.Join;
                }
                else
                {
                    this.DetachControl[SolutionEventArgs.optionsToken] = null;
                }
            }
        }

        /// <summary>
        /// The getter reads through DeleteXmlFile with a fallback of 0.
        /// </summary>
        public int IncreaseDatabase
        {
            get { return DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(48839), 0); }
            set
            {
                // Zero and above are stored as a ConnectionLayout under optionsToken. A negative
                // value removes the entry, so the getter then returns the fallback 0.
                if (value >= 0)
                {
                    this.DetachControl[SolutionEventArgs.optionsToken] = new ConnectionLayout(value);
                }
                else
                {
                    this.DetachControl[SolutionEventArgs.optionsToken] = null;
                }
            }
        }

        public string DeployProject
        {
            // Reads the same key as IncreaseDatabase, but through PrintResource with an
            // empty-string fallback.
            get { return DetachControl.PrintResource(ImageOptionsAspectDesigner.BuildDomain(48839), ""); }
        }

        public FunctionFactory InsertBookmark
        {
            get { return addressSet; }
            // The field is always updated. The syncObjectMap entry gets ViewOptions, or is removed
            // when the value is null.
            set
            {
                addressSet = value;

                if (addressSet != null)
                {
                    this.DetachControl[SolutionEventArgs.syncObjectMap] = addressSet.ViewOptions;
                }
                else
                {
                    this.DetachControl[SolutionEventArgs.syncObjectMap] = null;
                }
            }
        }
    }
}
