/*
 * Holds the mutable state of one parse pass and edits a 16-bit flags word on items that the engine
 * callback hands out. The setters for the nested-stream, appearance-stream and soft-mask switches,
 * and the selection index, can refresh both resource contexts through CloseDevice, which the
 * constructor also calls once. RegisterGroup recurses into nested objects through an
 * OutlineResolver, which swaps the selection and stub indexes for the call and restores them
 * afterwards. It does so under a depth limit and a budget shared with the callback. EditPath and
 * LoadStub test those flags against a mask, and the three RebuildFunction wrappers set them and
 * notify the callback.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class StubSerializer
    {
        private OptionsEventArgs _engineCallback;
        private OtfFont _ttf;
        private PaneInvoker _clonePage;
        private SelectionQueue _serializerCallback;
        private bool _isPageCache;
        private SymbolContext _fontResources;
        private SymbolContext _xObjectResources;
        private int _pageRotation;
        private int _lineStart;
        private bool _isMarked;
        private int _colorIndex;
        private OutlineResolver _objectLoader;
        private int _subPath;
        private int _stubIndex;
        private int _pageExtGStateResourcesIndex;
        private bool _isSoftMask;
        private int _pageIndex;
        /// <summary>
        /// Depth limit for RegisterGroup: it is lowered around each nested call and restored
        /// afterwards, so at most 64 nested calls can be active at once.
        /// </summary>
        private int _parserIterationCounter = 64;
        private bool _parseXObjectContentStreams = true;
        private bool _parseAnnotationAppearanceStreams = true;

        public StubSerializer(int contentIndex, OtfFont ttf, OptionsEventArgs ec, DialogTree sc)
        {
            _pageIndex = contentIndex;
            _ttf = ttf;
            _engineCallback = ec;
            _clonePage = ttf.ClonePage;
            _serializerCallback = ec.AttachDevice.reasonPosition;
            _isPageCache = _clonePage.RebuildPath;

            _fontResources = new SymbolContext();
            _xObjectResources = new SymbolContext();

            _pageExtGStateResourcesIndex = 0;
            _parseXObjectContentStreams = true;
            _parseAnnotationAppearanceStreams = true;
            _isSoftMask = false;
            _subPath = 1;
            // -1 marks the stub and color indexes as unset; RebuildFunction writes a color byte
            // only when _colorIndex is not -1.
            _stubIndex = -1;
            _colorIndex = -1;
            _pageRotation = -1;
            _lineStart = 0;

            // Must come after both contexts are created, since CloseDevice passes this serializer
            // to each of them.
            CloseDevice();
        }

        internal OptionsEventArgs FindVector { get { return _engineCallback; } }
        internal OtfFont TestPath { get { return _ttf; } }
        internal SelectionQueue EditStub { get { return _serializerCallback; } }

        internal SymbolContext LoadAssembly { get { return _fontResources; } }
        internal SymbolContext ClearDatabase { get { return _xObjectResources; } }
        internal int ClonePage
        {
            get
            {
                return _pageRotation;
            }
            set
            {
                _pageRotation = value;
            }
        }

        internal int SplitOptions { get { return _lineStart; } set { _lineStart = value; } }
        internal int UpdateContext { get { return _subPath; } }
        internal int ExtractStore { get { return _pageExtGStateResourcesIndex; } }
        internal bool SearchMenu { get { return _parseXObjectContentStreams; } set { _parseXObjectContentStreams = value; } }
        internal bool ProcessImage { get { return _parseAnnotationAppearanceStreams; } set { _parseAnnotationAppearanceStreams = value; } }
        internal bool SortComponent { get { return _isSoftMask; } }
        internal int LoadFunction { get { return _pageIndex; } }
        internal bool AttachDevice
        {
            get
            {
                return _isMarked;
            }
            set
            {
                _isMarked = value;
            }
        }

        /// <summary>
        /// Calls ShowDisk on both contexts with this serializer, false for the font context and
        /// true for the other. Setters call it again when asked to reset.
        /// </summary>
        private void CloseDevice()
        {
            _fontResources.ShowDisk(this, false);
            _xObjectResources.ShowDisk(this, true);
        }

        /// <summary>
        /// Moving to another content index always puts rotation back to -1 and line start to 0; the
        /// contexts are refreshed only when isResetting is true.
        /// </summary>
        internal void SplitPath(int contentIndex, bool isResetting)
        {
            _subPath = contentIndex;
            _pageRotation = -1;
            _lineStart = 0;

            if (isResetting)
            {
                CloseDevice();
            }
        }

        internal void ChangeConfig(bool isMarked, bool isResetting)
        {
            _parseAnnotationAppearanceStreams = isMarked;

            if (isResetting)
            {
                CloseDevice();
            }
        }

        internal void AttachBuilder(bool selectClip, bool isResetting)
        {
            _parseXObjectContentStreams = selectClip;

            if (isResetting)
            {
                CloseDevice();
            }
        }

        internal void FindDockingPane(bool isSoftMask, bool isResetting)
        {
            _isSoftMask = isSoftMask;

            if (isResetting)
            {
                CloseDevice();
            }
        }

        internal void UncheckAssistant(OutlineResolver objectLoader)
        {
            _objectLoader = objectLoader;
        }

        internal void ViewPackage(int pageIndex)
        {
            _stubIndex = pageIndex;
        }

        /// <summary>
        /// Unlike the other setters this always calls CloseDevice, so each swap in
        /// OutlineResolver.ReplaceView triggers it twice: once to set and once to restore.
        /// </summary>
        internal void FreeSelection(int validIndex)
        {
            _pageExtGStateResourcesIndex = validIndex;

            CloseDevice();
        }

        /// <summary>
        /// Fails, and sets the callback's ClonePage flag, when the depth limit is used up, no
        /// resolver is attached, or the callback's reasonPosition budget is spent.
        /// </summary>
        internal bool RegisterGroup(int objectIndex)
        {
            // reasonPosition is decremented only when the first two tests pass, and every such
            // attempt spends it. For example, a budget of 1 allows one call, and the next call
            // sees 0 and fails.
            if (_parserIterationCounter == 0
                    || _objectLoader == null
                    || _engineCallback.reasonPosition-- <= 0)
            {
                _engineCallback.ClonePage = true;
                return false;
            }

            // Nested RegisterGroup calls made while the resolver runs see the reduced depth.
            _parserIterationCounter--;
            bool isValid = _objectLoader.ReplaceView(this, objectIndex);
            _parserIterationCounter++;

            return isValid;
        }

        /// <summary>
        /// Fails when the item's flags and the mask share any of bits 2, 4 or 8. Otherwise an item
        /// with bit 8 is decided by LoadStub, and any other item passes.
        /// </summary>
        internal bool EditPath(DriveLoader jpxStub, int contextMask)
        {
            int context = jpxStub.CleanOptions;

            if ((context & contextMask & 14) != 0)
            {
                return false;
            }

            // Bit 8 is part of mask 14, so this branch is reached only when contextMask lacks bit
            // 8.
            if ((context & 8) != 0)
            {
                return LoadStub(jpxStub.PublishBookmark, context, contextMask);
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// With bit 16 set in parentQuery, the bits from 16 up pick a NavigateNode entry whose
        /// CloseBitmap decides. Otherwise the item matches when parentQuery's second byte is zero
        /// or equals childHighlight's; for example, 0x0300 matches 0x0305 but not 0x0405.
        /// </summary>
        internal bool LoadStub(int valuePushOperator, int childHighlight, int parentQuery)
        {
            if ((parentQuery & 16) != 0)
            {
                return _clonePage.RebuildOptions.NavigateNode[parentQuery >> 16]
                    .CloseBitmap(valuePushOperator);
            }

            return ((parentQuery & 0xFF00) == 0) ||
                   ((parentQuery & 0xFF00) == (childHighlight & 0xFF00));
        }

        /// <summary>
        /// Adds only the dirty bit unless RebuildPath is set, then reports resourceLoader to the
        /// callback.
        /// </summary>
        internal void CloseEditor(int resourceLoader)
        {
            RebuildFunction(resourceLoader, 0, false, false);

            _engineCallback.ChangeFunction(resourceLoader);
        }

        /// <summary>
        /// Sets bit 32 and clears bit 64, and a non-zero loadJob replaces the low bits.
        /// </summary>
        internal void BuildDialog(int resourceIndex, int loadJob)
        {
            RebuildFunction(resourceIndex, loadJob, true, false);

            _engineCallback.ChangeFunction(resourceIndex);
        }

        /// <summary>
        /// Rewrites the CleanOptions word of the callback's current item. When RebuildPath is true
        /// or resourceIndex is non-zero, only bits 16, 32 and 64 are kept, and the rest comes from
        /// CleanActivator or resourceIndex. For example, 0x0305 with render and resourceIndex 0x0A
        /// becomes 0x0335, is masked to 0x30, and ends as 0x3A.
        /// </summary>
        private void RebuildFunction(int resourceLoader, int resourceIndex, bool render, bool locate)
        {
            DriveLoader jpxStub;

            jpxStub = _engineCallback.ExitDialog();

            if (_colorIndex != -1)
            {
                jpxStub.FindVector = (byte)_colorIndex;
            }

            short jpxContext = jpxStub.CleanOptions;
            jpxContext |= 16; //isDirty

            if (render)
            {
                jpxContext |= 32;
                // Render clears 64 before locate is applied, so with both set, bit 64 ends up set.
                jpxContext &= ~64;
            }

            if (locate)
            {
                jpxContext |= 64;
            }

            if (_clonePage.RebuildPath)
            {
                jpxContext &= 112;
                jpxStub.CleanOptions = (short)(jpxContext | _clonePage.CleanActivator(resourceLoader));
            }
            else
            {
                if (resourceIndex != 0)
                {
                    jpxContext &= 112;
                    jpxStub.CleanOptions = (short)(jpxContext | (short)resourceIndex);
                }
                else
                {
                    // With no replacement given, every other bit of the old word survives.
                    jpxStub.CleanOptions = jpxContext;
                }
            }
        }

        /// <summary>
        /// Sets bit 64, lets branchQuery replace the low bits, and reports to ResolveAssistant
        /// instead of ChangeFunction.
        /// </summary>
        internal void FreeNetwork(int resourceLoader, int branchQuery)
        {
            RebuildFunction(resourceLoader, branchQuery, false, true);

            _engineCallback.ResolveAssistant(resourceLoader);
        }

        internal class OutlineResolver
        {
            private DialogTree _pageLoaderCreator;

            internal OutlineResolver(DialogTree pageLoaderCreator)
            {
                _pageLoaderCreator = pageLoaderCreator;
            }

            /// <summary>
            /// Points the parser at the target index and at the creator's PublishPartition value,
            /// runs SplitAddin, then puts both indexes back so the outer level continues with its
            /// own state.
            /// </summary>
            internal virtual bool ReplaceView(StubSerializer parser, int pageIndex)
            {
                DiskInvoker creator = _pageLoaderCreator.ToggleServer(pageIndex);

                int objectIndex = parser._pageExtGStateResourcesIndex;
                int pageIndexOld = parser._stubIndex;

                parser.ViewPackage(pageIndex);
                parser.FreeSelection(creator.QuoteDisk.PublishPartition());

                bool isValid = creator.SplitAddin(parser);

                parser.ViewPackage(pageIndexOld);
                parser.FreeSelection(objectIndex);

                return isValid;
            }
        }
    }

    /// <summary>
    /// Its creators come from the entries of a MenuInfo page's CheckDeployment.DeployMethod list.
    /// </summary>
    internal class QueueQueue : DialogTree
    {
        private MenuInfo _page;

        internal QueueQueue(MenuInfo page)
        {
            outputHeader = 0;
            _page = page;
            messageToken = false;
        }

        internal override DiskInvoker ToggleServer(int objectIndex)
        {
            // Casts the entry at objectIndex to ClientCollection and wraps it in a new
            // ActivityScope, so each call makes a fresh creator.
            return ToggleServer((ClientCollection)_page.CheckDeployment.DeployMethod[objectIndex]);
        }

        internal DiskInvoker ToggleServer(ClientCollection xObject)
        {
            return new ActivityScope(xObject);
        }
    }
}
