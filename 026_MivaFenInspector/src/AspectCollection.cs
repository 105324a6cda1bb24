#region

using System;

#endregion

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents pdf acro form related info.
    /// </summary>
    public class AspectCollection
    {
        private AddinHelper lastPropStore;

        private SolutionOptions childVariable;

        internal AspectCollection()
        {
            // A new form gets an empty store and default resources, so ProcessMenu is never null
            // here.
            lastPropStore = new AspectStack();

            ProcessMenu = new PartitionLayout();
        }

        internal AspectCollection(AddinHelper lineAvailable)
        {
            lastPropStore = lineAvailable;

            var matrix = lineAvailable[SelectionLoader.firstMessage];

            if (matrix != null)
            {
                // The resources stay null when firstMessage is absent, so derived constructors
                // must check before using ProcessMenu.
                childVariable = SolutionOptions.ViewVector(matrix);
            }
        }

        internal AddinHelper PublishReference => lastPropStore;

        /// <summary>
        /// Gets or sets default resource dictionary for the acro form.
        /// </summary>
        /// <value>
        /// The default resources.
        /// </value>
        /// <exception cref="ArgumentNullException">value</exception>
        public SolutionOptions ProcessMenu
        {
            get => childVariable;

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), @"value cannot be null.");
                }

                childVariable = value;

                // Setting the resources also writes their CloneMenuItem under the key the
                // constructor reads, which keeps the store in step with the property.
                lastPropStore[SelectionLoader.firstMessage] = childVariable.CloneMenuItem;
            }
        }

        /// <summary>
        ///     Gets or sets a flag specifying whether appearances need to be constructed for the fields.
        /// </summary>
        public bool SelectMenuItem
        {
            // The getter reads by the name "NeedAppearances" but the setter writes through
            // lockCache, and both default to false.
            get => lastPropStore.SaveMemory(@"NeedAppearances", false);

            set => lastPropStore[SelectionLoader.lockCache] = new StubResolver(value);
        }

        /// <summary>
        /// Gets pdf acro form from given document catalog.
        /// </summary>
        /// <param name="lineAvailable">The document catalog.</param>
        internal static AspectCollection DisableAssistant(AddinHelper lineAvailable)
        {
            AspectCollection value = null;

            // A missing versionLength counts as 0; values 0 to 2 pick a derived form type and
            // anything else the base class.
            switch ((int)lineAvailable.SaveStub(SelectionLoader.versionLength, 0))
            {
                case 0:
                    value = new ComponentStream(lineAvailable);

                    break;

                case 1:
                    value = new ControlScope(lineAvailable);

                    break;

                case 2:
                    value = new ProcessProvider(lineAvailable);

                    break;

                default:
                    value = new AspectCollection(lineAvailable);

                    break;
            }

            return value;
        }

        internal virtual void AttachDrive()
        {
        }
    }
}
