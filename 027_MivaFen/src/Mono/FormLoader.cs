/*
 * Holds the state of one plan: the SymbolSet, resolver and SelectionCollection, plus the masks and
 * flags that AssistantDictionary.DeleteNode computes. IncreasePackage must run first; it creates
 * the SymbolSet, lets AssistantDictionary register entries and fill the flags, then optionally
 * takes an extra object from the SelectionCollection. SplitSymbol and DisconnectToolbar later pass
 * this object on to the SymbolSet and DeviceHelper, with DisconnectToolbar choosing its steps from
 * ResolveDisk and AddWindow.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class FormLoader
    {
        /// <summary>
        /// Created fresh by IncreasePackage and null until then, so SplitSymbol needs
        /// IncreasePackage to have run first.
        /// </summary>
        private SymbolSet _sortBuilder;
        private MenuItemResolver _clearServer;
        /// <summary>
        /// Assigned by AssistantDictionary.DeleteNode, not by this class.
        /// </summary>
        private SelectionCollection _attachConfig;
        /// <summary>
        /// Typed as object; filled only when the SelectionCollection reports PublishActivator.
        /// </summary>
        private object _reduceResource;
        /// <summary>
        /// These three masks are read through SortBuilder.ReplaceGroup in DeleteNode, and
        /// CleanDockingPane is derived from them.
        /// </summary>
        private int _enable;
        private int _resolveAspect;
        private int _closeDockingPane;
        private int _hideTeltanex;
        /// <summary>
        /// Results of SortBuilder.DeleteNode lookups; GenerateImage and AllocateCondition record
        /// whether each is nonzero.
        /// </summary>
        private int _allocateMethod;
        private int _enableAssembly;
        private bool _generateImage;
        private bool _allocateCondition;
        private bool _cleanDockingPane;
        private bool _resolveEmulator;
        private bool _sortTemplate;
        private bool _connectSymbol;
        private bool _connectIcon;
        private bool _openMenuItem;
        private bool _hideGroup;
        private bool _resolveDisk;
        private bool _addWindow;
        private bool _freeServer;
        private bool _copyTreeNode;
        private bool _enableToolbox;
        private bool _saveMenu;

        internal FormLoader()
        {
        }

        internal SymbolSet SortBuilder
        {
            get { return _sortBuilder; }
            set { _sortBuilder = value; }
        }
        internal MenuItemResolver ClearServer
        {
            get { return _clearServer; }
            set { _clearServer = value; }
        }
        internal SelectionCollection AttachConfig
        {
            get { return _attachConfig; }
            set { _attachConfig = value; }
        }
        internal object ReduceResource
        {
            get { return _reduceResource; }
            set { _reduceResource = value; }
        }
        internal int Enable
        {
            get { return _enable; }
            set { _enable = value; }
        }
        internal int ResolveAspect
        {
            get { return _resolveAspect; }
            set { _resolveAspect = value; }
        }
        internal int CloseDockingPane
        {
            get { return _closeDockingPane; }
            set { _closeDockingPane = value; }
        }
        internal int HideTeltanex
        {
            get { return _hideTeltanex; }
            set { _hideTeltanex = value; }
        }
        internal int AllocateMethod
        {
            get { return _allocateMethod; }
            set { _allocateMethod = value; }
        }
        internal int EnableAssembly
        {
            get { return _enableAssembly; }
            set { _enableAssembly = value; }
        }
        internal bool GenerateImage
        {
            get { return _generateImage; }
            set { _generateImage = value; }
        }
        internal bool AllocateCondition
        {
            get { return _allocateCondition; }
            set { _allocateCondition = value; }
        }
        internal bool CleanDockingPane
        {
            get { return _cleanDockingPane; }
            set { _cleanDockingPane = value; }
        }
        internal bool ResolveEmulator
        {
            get { return _resolveEmulator; }
            set { _resolveEmulator = value; }
        }
        internal bool SortTemplate
        {
            get { return _sortTemplate; }
            set { _sortTemplate = value; }
        }
        internal bool ConnectSymbol
        {
            get { return _connectSymbol; }
            set { _connectSymbol = value; }
        }
        internal bool ConnectIcon
        {
            get { return _connectIcon; }
            set { _connectIcon = value; }
        }
        internal bool OpenMenuItem
        {
            get { return _openMenuItem; }
            set { _openMenuItem = value; }
        }
        internal bool HideGroup
        {
            get { return _hideGroup; }
            set { _hideGroup = value; }
        }
        internal bool ResolveDisk
        {
            get { return _resolveDisk; }
            set { _resolveDisk = value; }
        }
        internal bool AddWindow
        {
            get { return _addWindow; }
            set { _addWindow = value; }
        }
        internal bool FreeServer
        {
            get { return _freeServer; }
            set { _freeServer = value; }
        }
        internal bool CopyTreeNode
        {
            get { return _copyTreeNode; }
            set { _copyTreeNode = value; }
        }
        internal bool EnableToolbox
        {
            get { return _enableToolbox; }
            set { _enableToolbox = value; }
        }
        internal bool SaveMenu
        {
            get { return _saveMenu; }
            set { _saveMenu = value; }
        }

        internal bool IncreasePackage(OtfFont adapter, FileSet response)
        {
            // The resolver is stored before the AssistantDictionary is built from it, and the
            // SymbolSet is replaced, though bool flags such as ConnectIcon and AddWindow keep
            // earlier values unless DeleteNode reassigns them.
            _clearServer = response.Register;
            _sortBuilder = new SymbolSet();
            AssistantDictionary builder = new AssistantDictionary(adapter, _clearServer);
            // CloneTextFile must come before DeleteNode, which fills this object's flags and sets
            // _attachConfig, read on the next line.
            builder.CloneTextFile();
            builder.DeleteNode(this, response.DeployDatabase);
            if(_attachConfig.PublishActivator)
            {
                _reduceResource = _attachConfig.UncheckDomain(this);
            }
            // Always returns true; there is no failure path.
            return true; 
        }

        internal void SplitSymbol(OtfFont adapter, TeltanexTree response)
        {
            // Delegates entirely to the SymbolSet, passing this object along with the font and
            // tree.
            _sortBuilder.ListBuilder(this, adapter, response);
        }

        internal void DisconnectToolbar(OtfFont adapter, TeltanexTree response)
        {
            // The two steps are independent: either, both or neither can run, and the SymbolSet
            // step always comes first.
            if (_resolveDisk)
            {
                _sortBuilder.NavigatePage(this, adapter, response);
            }

            if (_addWindow)
            {
                DeviceHelper.ListBuilder(this, adapter, response);
            }
        }
    }
}
