/*
 * Bundles state built from an AddinHelper: a DeviceConverter around a window, its TextFileService,
 * a double array, two arrays of attribute slots, a flag and an optional ResourceSerializer.
 * DetachStore is the factory. It reads entries from the helper under SelectionLoader keys and
 * fills the loader, returning null when the window entry is missing or is not a WindowType.
 * DetachStore never sets CopyLine or ReplaceTextFile, so they stay null until a caller assigns
 * them.
 */
using System.ComponentModel;

namespace MivaFen.Inspector
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RegistryLoader
    {
        private DeviceConverter lineAvailable;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public DeviceConverter DisposeMethod
        {
            get { return lineAvailable; }

            set { lineAvailable = value; }
        }

        private TextFileService managerInitialized;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public TextFileService ExitAssistant
        {
            get { return managerInitialized; }

            set { managerInitialized = value; }
        }

        private bool activeMessage;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool EditSymbol
        {
            get { return activeMessage; }

            set { activeMessage = value; }
        }

        private double[] lastPropStore;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] AttachNetwork
        {
            get { return lastPropStore; }

            set { lastPropStore = value; }
        }

        private FormAttribute[] childVariable;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public FormAttribute[] ReduceDialog
        {
            get { return childVariable; }

            set { childVariable = value; }
        }

        private PartitionAttribute[] messageCollection;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PartitionAttribute[] JoinEmulator
        {
            get { return messageCollection; }

            set { messageCollection = value; }
        }

        private object activeManager;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object CopyLine
        {
            get { return activeManager; }

            set { activeManager = value; }
        }

        private int[] addressAvailable;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int[] ReplaceTextFile
        {
            get { return addressAvailable; }

            set { addressAvailable = value; }
        }

        private ResourceSerializer lockMap;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ResourceSerializer HidePartition
        {
            get { return lockMap; }

            set { lockMap = value; }
        }

        /// <summary>
        /// managerInitialized sets the length of both slot arrays, which start with all elements
        /// null; for example, 3 yields two three-element arrays. A negative value makes the array
        /// creation throw OverflowException.
        /// </summary>
        internal static RegistryLoader DetachStore(AddinHelper lineAvailable, int managerInitialized)
        {
            RegistryLoader loader = null;

            WindowType windowType = lineAvailable[SelectionLoader.rootQuery] as WindowType;

            if (windowType != null)
            {
                loader = new RegistryLoader();

                loader.ReduceDialog = new FormAttribute[managerInitialized];

                loader.JoinEmulator = new PartitionAttribute[managerInitialized];

                loader.DisposeMethod = new DeviceConverter(windowType);

                // The as cast yields null when EditStream is not a TextFileService, and
                // ExitAssistant then holds null.
                TextFileService textFileService = loader.DisposeMethod.EditStream as TextFileService;

                loader.ExitAssistant = textFileService;

                // These default options are kept unless the service supplies its own, and they set
                // the AttachNetwork length below.
                SolutionOptions options = new DialogDictionary();

                if (textFileService == null ? PaneManagerContextEditor.SaveLine(54698) != 0 : textFileService.ReplaceComponent != null)
                {
                    options = textFileService.ReplaceComponent;
                }

                // When a SolutionList entry exists, PackageManager.NavigateXmlFile supplies the
                // double values. Without one, AttachNetwork is a zero-filled array of
                // options.SelectMenuItem elements, so 4 gives four zeros.
                SolutionList solutionList = lineAvailable[SelectionLoader.activeId] as SolutionList;

                if (solutionList != null)
                {
                    loader.AttachNetwork = PackageManager.NavigateXmlFile(solutionList);
                }
                else
                {
                    loader.AttachNetwork = new double[options.SelectMenuItem];
                }

                // CleanPackage receives an empty string as its second argument. EditSymbol is true
                // only when the result equals the value from
                // IconConverterContextEditor.NavigateXmlFile.
                loader.EditSymbol = lineAvailable.CleanPackage(SelectionLoader.userDataPosition, "") == IconConverterContextEditor.NavigateXmlFile(34597);

                AddinHelper addinHelper = lineAvailable[SelectionLoader.wrapperCollection] as AddinHelper;

                if (addinHelper != null)
                {
                    // Writing the backing field directly has the same effect as setting
                    // HidePartition. Without a nested AddinHelper entry, it stays null.
                    loader.lockMap = ResourceSerializer.CopyLine(addinHelper);
                }
            }

            return loader;
        }
    }
}
