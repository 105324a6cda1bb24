/*
 * Sets up an inspector item on top of DriveFactory. The public constructor fills the DetachVector
 * map with a fixed set of entries and derives BuildBitmap from it, while the internal constructor
 * takes over a map supplied by the caller. Two boolean properties read and write selected bits of
 * the shared DetachRegistry word. DisposeGroup copies the client value from a MenuAttribute, lets
 * the base class process it, then sets four flags from whichever of three attribute words passes
 * its check. Masks and numbers are fetched through PaneManagerContextEditor lookups rather than
 * written as literals.
 */
namespace MivaFen.Inspector
{
    public class BookmarkResolver : DriveFactory
    {
        // Construtcor.
        public BookmarkResolver(string lineAvailable)
            : base(lineAvailable)
        {
            this.ExtractTemplate(lineAvailable);
            this.ChangeDomain = (ResourceType)PaneManagerContextEditor.SaveLine(1635028);

            this.ExtractTemplate(lineAvailable);

            this.ChangeDomain = (ResourceType)PaneManagerContextEditor.SaveLine(1635032);

            // The map is filled entry by entry under SelectionLoader keys. Each entry is either a
            // cast SelectionLoader value or a new object wrapping a looked-up number.
            this.DetachVector[SelectionLoader.valuesLength] = (OptionsConverter)SelectionLoader.idHandle;
            this.DetachVector[SelectionLoader.categoryCount] = new Component(PaneManagerContextEditor.AttachDrive(1635036));
            this.DetachVector[SelectionLoader.categoryHandle] = (OptionsConverter)SelectionLoader.firstVersion;
            this.DetachVector[SelectionLoader.messageID] = (OptionsConverter)SelectionLoader.parentCategory;
            // The array length comes from a lookup and only two slots are set, so any further
            // slots stay at 0.0 when the array is wrapped in a SolutionList.
            var temporaryValues = new double[PaneManagerContextEditor.SaveLine(1635044)];
            temporaryValues[PaneManagerContextEditor.SaveLine(1635048)] = PaneManagerContextEditor.AttachDrive(1635052);
            temporaryValues[PaneManagerContextEditor.SaveLine(1635060)] = PaneManagerContextEditor.AttachDrive(1635064);
            this.DetachVector[SelectionLoader.activePropStore] = new SolutionList(temporaryValues);
            this.DetachVector[SelectionLoader.uriCache] = new Component(PaneManagerContextEditor.AttachDrive(1635072));
            // The nested BuilderResolver gets the same lineAvailable text that was passed to the
            // base constructor.
            this.DetachVector[SelectionLoader.previousTimer] = new BuilderResolver(lineAvailable);
            this.DetachVector[SelectionLoader.outputID] = new SolutionList();
            // A separate AddinHelper receives its two entries first and is stored in the map under
            // timerHandle only afterwards, so it goes in complete.
            var temporaryProcessPlugin = new AddinHelper();
            temporaryProcessPlugin[SelectionLoader.userDataPosition] = (OptionsConverter)SelectionLoader.userDataPosition;
            temporaryProcessPlugin[SelectionLoader.lastVariable] = new Component(PaneManagerContextEditor.AttachDrive(1635080));
            this.DetachVector[SelectionLoader.timerHandle] = (OptionsConverter)temporaryProcessPlugin;

            // BuildBitmap is derived from the finished map, so this call must stay after every
            // DetachVector entry above.
            this.BuildBitmap = PluginList.ToggleDatabase(this.DetachVector);

            this.OpenQueue(PaneManagerContextEditor.SaveLine(1635088) != 0);

            var verifyCode = PaneManagerContextEditor.SaveLine(1635092);
            // The two QuoteComponent entries are picked by looked-up indices. The second gets a
            // PackageSerializer built from three looked-up values narrowed to bytes.
            this.QuoteComponent[verifyCode].ChangeNetwork = new TeltanexConverter((ConfigDesigner)PaneManagerContextEditor.SaveLine(1635096), PaneManagerContextEditor.AttachDrive(1635100));

            this.QuoteComponent[PaneManagerContextEditor.SaveLine(1635108)].ResolveDialog = new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1635112), (byte)PaneManagerContextEditor.SaveLine(1635116), (byte)PaneManagerContextEditor.SaveLine(1635120));
        }

        /// <summary>
        /// Builds the object around a caller's map instead of the fixed entries. activeMessage
        /// decides whether nameCount and BuildBitmap are assigned here, and lastPropStore goes
        /// straight to OpenQueue before ViewPane runs.
        /// </summary>
        internal BookmarkResolver(string lineAvailable, AddinHelper managerInitialized, bool activeMessage, bool lastPropStore)
            : base(lineAvailable)
        {
            this.ChangeDomain = (ResourceType)PaneManagerContextEditor.SaveLine(1635124);

            // The as-cast yields null when the outputID entry is null or is not a SolutionList. In
            // that case a new empty list is stored back, so the map holds a SolutionList under
            // that key before it becomes DetachVector.
            var temporaryQueueList = (object)managerInitialized[SelectionLoader.outputID] as SolutionList;

            if (temporaryQueueList == null)
            {
                temporaryQueueList = new SolutionList();
                managerInitialized[SelectionLoader.outputID] = (OptionsConverter)temporaryQueueList;
            }

            this.DetachVector = managerInitialized;

            // Without activeMessage, nameCount and BuildBitmap are not assigned by this
            // constructor.
            if (activeMessage)
            {
                this.nameCount = lineAvailable;
                this.BuildBitmap = PluginList.ToggleDatabase(this.DetachVector);
            }

            this.OpenQueue(lastPropStore);

            this.ViewPane();
        }

        public bool ShowConnection
        {
            get
            {
                var predicate = this.DetachRegistry;

                // True only when the masked bits of DetachRegistry equal the expected value
                // exactly.
                return (predicate & PaneManagerContextEditor.SaveLine(1634836)) == PaneManagerContextEditor.SaveLine(1634840);
            }
            set
            {
                var specific = this.DetachRegistry;

                if (value)
                {
                    specific |= PaneManagerContextEditor.SaveLine(1634844);
                }
                else
                {
                    specific &= PaneManagerContextEditor.SaveLine(1634848);
                }

                this.DetachRegistry = specific;

                // dataHeader is refreshed from the getter, not from value, so it mirrors what the
                // bits actually report after the write.
                this.dataHeader = this.ShowConnection;
            }
        }

        public bool SelectProcess
        {
            get
            {
                var temporaryGroupDescriptor = this.DetachRegistry;

                // The 1-or-0 result of the mask test is compared with one more looked-up value, so
                // that value decides whether a match reads as true or false.
                return ((temporaryGroupDescriptor & PaneManagerContextEditor.SaveLine(1634852)) == PaneManagerContextEditor.SaveLine(1634856) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1634860);
            }
            set
            {
                var temporaryProfileSettings = this.DetachRegistry;

                // Unlike ShowConnection, true applies an AND mask and false an OR mask, and no
                // mirror field such as dataHeader is refreshed.
                if (value)
                {
                    temporaryProfileSettings &= PaneManagerContextEditor.SaveLine(1634864);
                }
                else
                {
                    temporaryProfileSettings |= PaneManagerContextEditor.SaveLine(1634868);
                }

                this.DetachRegistry = temporaryProfileSettings;
            }
        }

        internal override void DisposeGroup(MenuAttribute lineAvailable)
        {
            // ExtractStub is overridden only while DetachClient is assigned. It is restored before
            // the base call, so the base class sees the caller's original setting.
            var temporaryProfileManager = this.ExtractStub;
            this.ExtractStub = PaneManagerContextEditor.SaveLine(1634872) != 0;
            this.DetachClient = lineAvailable.EditSymbol;
            this.ExtractStub = temporaryProfileManager;

            base.DisposeGroup(lineAvailable);

            // ReduceDialog takes priority: when its check passes, JoinEmulator and CopyLine are
            // not examined at all.
            if ((lineAvailable.ReduceDialog == PaneManagerContextEditor.RebuildAddin(1634876) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1634884))
            {
                this.ShowConnection = (lineAvailable.ReduceDialog & PaneManagerContextEditor.SaveLine(1634888)) == PaneManagerContextEditor.SaveLine(1634892);
                this.TestSelection = (lineAvailable.ReduceDialog & PaneManagerContextEditor.SaveLine(1634896)) == PaneManagerContextEditor.SaveLine(1634900);
                this.SelectProcess = ((lineAvailable.ReduceDialog & PaneManagerContextEditor.SaveLine(1634904)) == PaneManagerContextEditor.SaveLine(1634908) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1634912);
                this.QuoteWindow = (lineAvailable.ReduceDialog & PaneManagerContextEditor.SaveLine(1634916)) == PaneManagerContextEditor.SaveLine(1634920);
            }
            else
            {
                // The JoinEmulator and CopyLine checks are independent. If both pass, CopyLine
                // runs second and its four values overwrite those from JoinEmulator.
                if ((lineAvailable.JoinEmulator == PaneManagerContextEditor.RebuildAddin(1634924) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1634932))
                {
                    this.ShowConnection = (lineAvailable.JoinEmulator & PaneManagerContextEditor.SaveLine(1634936)) == PaneManagerContextEditor.SaveLine(1634940);
                    this.TestSelection = (lineAvailable.JoinEmulator & PaneManagerContextEditor.SaveLine(1634944)) == PaneManagerContextEditor.SaveLine(1634948);
                    this.SelectProcess = ((lineAvailable.JoinEmulator & PaneManagerContextEditor.SaveLine(1634952)) == PaneManagerContextEditor.SaveLine(1634956) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1634960);
                    this.QuoteWindow = (lineAvailable.JoinEmulator & PaneManagerContextEditor.SaveLine(1634964)) == PaneManagerContextEditor.SaveLine(1634968);
                }

                if ((lineAvailable.CopyLine == PaneManagerContextEditor.RebuildAddin(1634972) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1634980))
                {
                    // Each flag is set through its property setter, so assigning ShowConnection
                    // here also refreshes dataHeader.
                    this.ShowConnection = ((lineAvailable.CopyLine & PaneManagerContextEditor.SaveLine(1634984)) == PaneManagerContextEditor.SaveLine(1634988) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1634992);
                    this.TestSelection = ((lineAvailable.CopyLine & PaneManagerContextEditor.SaveLine(1634996)) == PaneManagerContextEditor.SaveLine(1635000) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1635004);
                    this.SelectProcess = (lineAvailable.CopyLine & PaneManagerContextEditor.SaveLine(1635008)) == PaneManagerContextEditor.SaveLine(1635012);
                    this.QuoteWindow = ((lineAvailable.CopyLine & PaneManagerContextEditor.SaveLine(1635016)) == PaneManagerContextEditor.SaveLine(1635020) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1635024);
                }
            }
        }
    }
}
