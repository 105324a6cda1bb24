/*
 * Collects the settings for one plan. The constructor wires a WindowManager and a
 * SelectionCollection to the font and resolver. CloneTextFile registers tagged entries on that
 * manager in a fixed order, and DeleteNode then reads masks and lookups back through the
 * FormLoader's SymbolSet and derives its flags. FormLoader.IncreasePackage calls CloneTextFile
 * first, so the manager handed to ExitActivity in DeleteNode already holds every registered entry.
 * The SelectionCollection can hook into registration through PublishMenuItem and JoinBookmark.
 */
using System.Net.Sockets;
using System.IO.Compression;
using System.Security;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class AssistantDictionary
    {
        private OtfFont _receiver;
        private MenuItemResolver _cliCon;
        private WindowManager _server;
        private bool _valuesArray;
        private bool _overwrite;
        private bool _clearCont;
        private SelectionCollection _outputMenu;

        internal AssistantDictionary(OtfFont receiver, MenuItemResolver cliCon)
        {
            _receiver = receiver;
            _cliCon = cliCon;
            _server = new WindowManager(receiver, cliCon);
            // _outputMenu is produced from this instance, and its ChangeConnection and
            // ResolveQueue settings are cached as _overwrite and _clearCont for DeleteNode.
            _outputMenu = SelectionCollection.ToggleAssembly(this);
            _overwrite = (_outputMenu.ChangeConnection) != 0;
            _clearCont = _outputMenu.ResolveQueue;
            _valuesArray = false;
        }

        internal MenuItemResolver SelectTreeNode
        {
            get { return _cliCon; }
        }
        internal WindowManager UncheckNode
        {
            get { return _server; }
        }

        /// <summary>
        /// Seven entries registered unconditionally in the optional part of CloneTextFile, each
        /// pairing a tag with the ActionLayout flag it is registered under, always with value 1.
        /// </summary>
        private static TextFileService[] _confCont = new TextFileService[]
		{
			new TextFileService(ImageSerializer.ListPage(97, 98, 118, 109), ActionLayout.firstNode),
			new TextFileService(ImageSerializer.ListPage(98, 108, 119, 109), ActionLayout.firstNode),
			new TextFileService(ImageSerializer.ListPage(99, 99, 109, 112), ActionLayout.firstNode),
			new TextFileService(ImageSerializer.ListPage(108, 111, 99, 108), ActionLayout.firstNode),
			new TextFileService(ImageSerializer.ListPage(109, 97, 114, 107), ActionLayout.optionsLength),
			new TextFileService(ImageSerializer.ListPage(109, 107, 109, 107), ActionLayout.optionsLength),
			new TextFileService(ImageSerializer.ListPage(114, 108, 105, 103), ActionLayout.firstNode)
		};

        /// <summary>
        /// Seven more entries, registered only when the resolver's firstNode is LineInfo.firstNode
        /// or LineInfo.nodeInstance; otherwise a single entry under ActionLayout.nodePosition is
        /// registered instead.
        /// </summary>
        private static TextFileService[] _conBase = new TextFileService[]
		{
			new TextFileService(ImageSerializer.ListPage(99, 97, 108, 116), ActionLayout.firstNode),
			new TextFileService(ImageSerializer.ListPage(99, 108, 105, 103), ActionLayout.firstNode),
			new TextFileService(ImageSerializer.ListPage(99, 117, 114, 115), ActionLayout.firstNode),
			new TextFileService(ImageSerializer.ListPage(100, 105, 115, 116), ActionLayout.firstNode),
			new TextFileService(ImageSerializer.ListPage(107, 101, 114, 110), ActionLayout.outputList),
			new TextFileService(ImageSerializer.ListPage(108, 105, 103, 97), ActionLayout.firstNode),
			new TextFileService(ImageSerializer.ListPage(114, 99, 108, 116), ActionLayout.firstNode)
		};

        internal void DeleteNode(FormLoader adapter, ContextCollection hr)
        {
            // ClearServer and AttachConfig are set first because the flag logic below reads
            // adapter.AttachConfig.ViewDomain.
            adapter.ClearServer = _cliCon;
            adapter.AttachConfig = _outputMenu;
            // The lookups below all query adapter.SortBuilder, so this call that hands it to the
            // filled manager must come before them.
            _server.ExitActivity(adapter.SortBuilder, hr);
            adapter.Enable = adapter.SortBuilder.ReplaceGroup(ImageSerializer.DisconnectFile(102, 114, 97, 99));
            adapter.ResolveAspect = adapter.SortBuilder.ReplaceGroup(ImageSerializer.DisconnectFile(110, 117, 109, 114));
            adapter.CloseDockingPane = adapter.SortBuilder.ReplaceGroup(ImageSerializer.DisconnectFile(100, 110, 111, 109));
            // True when Enable's mask is nonzero, or when both of the other two are; for example
            // masks 0, 4 and 0 give false, while 0, 4 and 2 give true.
            adapter.CleanDockingPane = (adapter.Enable != 0
                || (adapter.ResolveAspect != 0
                && adapter.CloseDockingPane != 0));
            adapter.HideTeltanex = adapter.SortBuilder.ReplaceGroup(ImageSerializer.DisconnectFile(114, 116, 108, 109));
            adapter.ResolveEmulator =
                (adapter.SortBuilder.ReplaceGroup(ImageSerializer.DisconnectFile(118, 101, 114, 116)) != 0);
            // Uses the same firstNode test as CloneTextFile: the first tag for LineInfo.firstNode
            // and LineInfo.nodeInstance, the second for every other value.
            ViewTable key = ((_cliCon.firstNode == LineInfo.firstNode) ||
				_cliCon.firstNode == LineInfo.nodeInstance) ?
                ImageSerializer.DisconnectFile(107, 101, 114, 110) :
                ImageSerializer.DisconnectFile(118, 107, 114, 110);
            int flags = 0;
            // The out flags are overwritten by the next call and never read.
            adapter.AllocateMethod = adapter.SortBuilder.DeleteNode(key, out flags);
            adapter.GenerateImage = (adapter.AllocateMethod != 0);
            adapter.EnableAssembly = adapter.SortBuilder.DeleteNode(ImageSerializer.DisconnectFile(116, 114, 97, 107),
                                                                          out flags);
            adapter.AllocateCondition = (adapter.EnableAssembly != 0);
            // kv is true when lookup 1 for the key does not return 0xFFFF; it only decides below
            // whether AddWindow is reassigned.
            bool kv = (adapter.SortBuilder.ResolveActivity(1, key) != 0xFFFF);
            // isreq needs a nonzero ViewDomain that also differs from SortBuilder.nodeInstance[1];
            // a zero ViewDomain leaves it false.
            bool isreq = (adapter.AttachConfig.ViewDomain != 0)
                && (adapter.AttachConfig.ViewDomain != adapter.SortBuilder.nodeInstance[1]);
            // ConnectIcon is only ever set to true here; when the receiver's SortBuilder has
            // HideWindow set, the adapter keeps its previous value.
            if ((_receiver.SortBuilder == null) || (_receiver.SortBuilder != null && !_receiver.SortBuilder.HideWindow))
            {
                adapter.ConnectIcon = true;
            }
            adapter.EnableToolbox = _valuesArray;
            bool kvresp = !_valuesArray && (_receiver.ClearServer != null);
            adapter.ResolveDisk = !isreq && (_receiver.AttachConfig != null);
            // AddWindow is recomputed only when kv fails or ResolveDisk is false; when both hold,
            // it keeps whatever value the adapter already had.
            if (!kv || !adapter.ResolveDisk)
            {
                adapter.AddWindow = (_receiver.ReduceResource != null);
            }
            adapter.FreeServer = !adapter.ResolveDisk && !adapter.CopyTreeNode && !adapter.AddWindow;
            // The || short-circuits, so _receiver.ReduceResource is dereferenced only when
            // AddWindow is true, which, when assigned above, means ReduceResource was non-null.
            adapter.ConnectSymbol = (_overwrite)
                && !adapter.CopyTreeNode
                && ((!adapter.AddWindow) 
                     || !(_receiver.ReduceResource.RebuildReference));
            adapter.SortTemplate =
                (adapter.SortBuilder.ReplaceGroup(ImageSerializer.DisconnectFile(109, 97, 114, 107)) != 0);
            // Same shape as ConnectSymbol, but gated on ResolveDisk being false instead of
            // _overwrite, and testing ViewSelection.
            adapter.HideGroup = !adapter.ResolveDisk
                                      && !adapter.CopyTreeNode
									  && ((!adapter.AddWindow) 
                                            || !(_receiver.ReduceResource.ViewSelection));
            // OpenMenuItem can only be true when HideGroup is.
            adapter.OpenMenuItem = adapter.HideGroup && _clearCont;
            adapter.SaveMenu = false;
        }

        internal void CloneTextFile()
        {
            // The manager's UncheckNode flag is raised before the required entries and cleared
            // only if the selection collection takes the PublishMenuItem hook below.
            _server.UncheckNode = true;

            #region Required properties
            _server.UncheckGroup(ImageSerializer.ListPage(114, 118, 114, 110), ActionLayout.syncObjectHandle, 1);
            _server.DisableDevice(null);
            // Only LineInfo.firstNode and LineInfo.nodeInstance add extra required entries; the
            // other listed values add none.
            switch (_cliCon.firstNode)
            {
                case LineInfo.firstNode:
                    _server.UncheckGroup(ImageSerializer.ListPage(108, 116, 114, 97), ActionLayout.syncObjectHandle, 1);
                    _server.UncheckGroup(ImageSerializer.ListPage(108, 116, 114, 109), ActionLayout.syncObjectHandle, 1);
                    break;
                case LineInfo.nodeInstance:
                    _server.UncheckGroup(ImageSerializer.ListPage(114, 116, 108, 97), ActionLayout.syncObjectHandle, 1);
                    _server.ResolveActivity(ImageSerializer.ListPage(114, 116, 108, 109), ActionLayout.syncObjectHandle, 1);
                    break;
                case LineInfo.syncObjectHandle:
                    break;
                case LineInfo.handlerID:
                    break;
                case LineInfo.nodeID:
                    break;
            }
            _server.ResolveActivity(ImageSerializer.ListPage(102, 114, 97, 99), ActionLayout.syncObjectHandle, 1);
            _server.ResolveActivity(ImageSerializer.ListPage(110, 117, 109, 114), ActionLayout.syncObjectHandle, 1);
            _server.ResolveActivity(ImageSerializer.ListPage(100, 110, 111, 109), ActionLayout.syncObjectHandle, 1);
            // The only entry registered with value 255 and ActionLayout.nodeAvailable; every other
            // registration in this method uses 1.
            _server.UncheckGroup(ImageSerializer.ListPage(114, 97, 110, 100), ActionLayout.nodeAvailable, 255);
            _server.UncheckGroup(ImageSerializer.ListPage(116, 114, 97, 107), ActionLayout.nodeInstance, 1);
            _server.UncheckGroup(ImageSerializer.ListPage(72, 97, 114, 102), ActionLayout.syncObjectHandle, 1);
            _server.UncheckGroup(ImageSerializer.ListPage(72, 65, 82, 70), ActionLayout.syncObjectHandle, 1);
            // This hook runs after all required entries and before any optional one, with
            // UncheckNode already cleared.
            if (_outputMenu.FindDeployment)
            {
                _server.UncheckNode = false;
                _outputMenu.PublishMenuItem(this);
            }
            #endregion
            #region Optional Properties
            _server.UncheckGroup(ImageSerializer.ListPage(66, 117, 122, 122), ActionLayout.syncObjectHandle, 1);
            _server.UncheckGroup(ImageSerializer.ListPage(66, 85, 90, 90), ActionLayout.syncObjectHandle, 1);

            for (int i = 0; i < _confCont.Length; i++)
            {
                _server.ResolveActivity(_confCont[i].Register, _confCont[i].DeployDatabase, 1);
            }
            if (_cliCon.firstNode == LineInfo.firstNode || _cliCon.firstNode == LineInfo.nodeInstance)
            {
                for (int i = 0; i < _conBase.Length; ++i)
                {
                    _server.ResolveActivity(_conBase[i].Register, _conBase[i].DeployDatabase, 1);
                }
            }
            else
            {
                _server.UncheckGroup(ImageSerializer.ListPage(118, 101, 114, 116), ActionLayout.nodePosition, 1);
            }

            // JoinBookmark runs last, after every optional entry has been registered.
            if (_outputMenu.DeleteDevice)
            {
                _outputMenu.JoinBookmark(this);
            }
            #endregion
        }

    }
}
