/*
 * A mutable record that groups a link to another instance, two NodeOptions references, three
 * integers, two StubSettings values and a NetworkSerializer array, all exposed through plain
 * get/set properties that do no validation. The constructor wraps the given MenuItemEventArgs in
 * one new NodeOptions and stores that same node in both node fields, so the two alias each other
 * until a setter replaces one. Instances can be chained by assigning RemoveStream, which starts
 * out null.
 */
namespace MivaFen.Xamarin.Android
{
    #pragma warning disable 1591
    internal class AssemblyFactory
    {
        /// <summary>
        /// Link to another instance, read and written through RemoveStream; the constructor sets it
        /// to null, and nothing here follows the link.
        /// </summary>
        private AssemblyFactory versionCache;

        private NodeOptions rootContainer;

        private NodeOptions containerCache;

        /// <summary>
        /// The constructor never assigns this, so ExtractMethod reads 0 until it is set.
        /// </summary>
        private int cancelEnabled;

        private int outputList;

        private int activeCancel;

        private StubSettings optionsMap;

        private StubSettings reasonHeader;

        private NetworkSerializer[] pathEnabled;

        internal AssemblyFactory(int versionCache, MenuItemEventArgs rootContainer)
        {
            NodeOptions node = new NodeOptions();
            node.OrderMenuItem = rootContainer;
            // The int parameter called versionCache shadows the field of that name and lands here,
            // readable as OpenTreeNode; the field versionCache gets null below.
            outputList = versionCache;
            // SortCommand is copied as an int, so OpenReference does not follow later changes to
            // the argument.
            activeCancel = rootContainer.SortCommand;
            // This line and the next store one node object in both fields, so a change made
            // through SplitTextFile's node shows through AttachDatabase too.
            this.rootContainer = node;
            containerCache = node;
            // Both settings fields start at the same StubSettings.rootContainer value.
            optionsMap = StubSettings.rootContainer;
            reasonHeader = StubSettings.rootContainer;
            // Starts null, so readers of AttachAspect must handle a missing array.
            pathEnabled = null;
            this.versionCache = null;
        }

        internal AssemblyFactory RemoveStream
        {
            get
            {
                return versionCache;
            }
            set
            {
                versionCache = value;
            }
        }

        internal NodeOptions SplitTextFile
        {
            get
            {
                return rootContainer;
            }
            set
            {
                rootContainer = value;
            }
        }

        internal NodeOptions AttachDatabase
        {
            get
            {
                return containerCache;
            }
            set
            {
                containerCache = value;
            }
        }

        internal int ExtractMethod
        {
            get
            {
                return cancelEnabled;
            }
            set
            {
                cancelEnabled = value;
            }
        }

        internal int OpenTreeNode
        {
            get
            {
                return outputList;
            }
            set
            {
                outputList = value;
            }
        }

        internal int OpenReference
        {
            get
            {
                return activeCancel;
            }
            set
            {
                activeCancel = value;
            }
        }

        internal StubSettings SortContext
        {
            get
            {
                return optionsMap;
            }
            set
            {
                optionsMap = value;
            }
        }

        internal StubSettings SearchView
        {
            get
            {
                return reasonHeader;
            }
            set
            {
                reasonHeader = value;
            }
        }

        internal NetworkSerializer[] AttachAspect
        {
            get
            {
                return pathEnabled;
            }
            set
            {
                pathEnabled = value;
            }
        }
    }
}
