/*
 * Holds mutable state as a plain set of read-write properties over private fields, with no logic
 * beyond two constructor defaults.
 */
namespace MivaFen.Xamarin.Android
{
    internal class FormDesigner
    {
        private int firstWindow;

        private TreeNode currentSession;

        private TreeNode valuesMap;

        private bool valuesToken;

        private bool queryInitialized;

        private int propStoreHeader;

        private RegistryCollection childWrapper;

        private int childColor;

        private int nameEnabled;

        private int managerHeader;

        private int previousUrl;

        /// <summary>
        /// Every field except these two starts at its type default: 0, false or null.
        /// </summary>
        internal FormDesigner()
        {
            // GenerateOptions therefore reads -1 until it is set, while the other int properties
            // read 0.
            this.propStoreHeader = -1;
            // ResolveDirectory starts as RegistryCollection.valuesMap rather than the type
            // default.
            this.childWrapper = RegistryCollection.valuesMap;
        }

        /// <summary>
        /// These setters store values unchecked, so the code that assigns them must keep any range
        /// or consistency rule between these properties.
        /// </summary>
        internal int PrintFile
        {
            get { return this.firstWindow; }
            set { this.firstWindow = value; }
        }

        /// <summary>
        /// InsertDatabase and EnablePackage are separate TreeNode slots, and setting one never
        /// changes the other.
        /// </summary>
        internal TreeNode InsertDatabase
        {
            get { return this.currentSession; }
            set { this.currentSession = value; }
        }

        internal TreeNode EnablePackage
        {
            get { return this.valuesMap; }
            set { this.valuesMap = value; }
        }

        internal bool CloneClient
        {
            get { return this.valuesToken; }
            set { this.valuesToken = value; }
        }

        internal bool ProcessClient
        {
            get { return this.queryInitialized; }
            set { this.queryInitialized = value; }
        }

        internal int GenerateOptions
        {
            get { return this.propStoreHeader; }
            set { this.propStoreHeader = value; }
        }

        internal RegistryCollection ResolveDirectory
        {
            get { return this.childWrapper; }
            set { this.childWrapper = value; }
        }

        internal int DisconnectNode
        {
            get { return this.childColor; }
            set { this.childColor = value; }
        }

        internal int ExtractBuilder
        {
            get { return this.nameEnabled; }
            set { this.nameEnabled = value; }
        }

        internal int ResolveTreeNode
        {
            get { return this.managerHeader; }
            set { this.managerHeader = value; }
        }

        internal int BatchBuildTemplate
        {
            get { return this.previousUrl; }
            set { this.previousUrl = value; }
        }
    }
}
