/*
 * Builds shaping settings for an OtfFont and a DirectoryCollection, and flags what a
 * glyph-processing pass should do. The constructor makes a ClientStream from the same font and
 * properties, gets a LineStream by passing in the scope itself, and caches two flags read from it.
 * JoinToolbar registers four-byte tags with that ClientStream: a fixed set for every direction
 * value, extra sets for two direction values, and callbacks into the LineStream at points it
 * flags. SplitControl fills an IconResolver with tag lookups and boolean switches worked out from
 * them. DatabaseService.CheckClient walks a ReferenceInvoker buffer and inserts a copy of one
 * template entry at the start of each matching syllable.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS {
    internal class OptionsScope {
        private OtfFont font;
        private DirectoryCollection properties;
        private ClientStream mapBuilder;
        private bool applyMorph;
        private bool zeroMarks;
        private bool fallbackMarkPositioning;
        private LineStream shaper;
        /// <summary>
        /// ReplaceLine receives this scope after font, properties and mapBuilder are set, but
        /// before zeroMarks and fallbackMarkPositioning are read. Nothing in this class sets
        /// applyMorph to true, so SplitControl always copies false into ClearRegistry.
        /// </summary>
        internal OptionsScope (OtfFont font, DirectoryCollection properties) {
            this.font = font;
            this.properties = properties;
            mapBuilder = new ClientStream (font, properties);
            shaper = LineStream.ReplaceLine (this);
            zeroMarks = (uint)shaper.DisconnectBitmap != 0;
            fallbackMarkPositioning = shaper.UnregisterPane;
            applyMorph = false;
        }

        /// <summary>
        /// Seven tag and BookmarkLoader pairs that JoinToolbar registers with value 1u for every
        /// direction; two use firstId, the rest syncObjectCollection.
        /// </summary>
        private static ProcessTable[] commonFeatures = new ProcessTable[] {
            new ProcessTable (StubDesigner.OrderPage (97u, 98u, 118u, 109u), BookmarkLoader.syncObjectCollection),
            new ProcessTable (StubDesigner.OrderPage (98u, 108u, 119u, 109u), BookmarkLoader.syncObjectCollection),
            new ProcessTable (StubDesigner.OrderPage (99u, 99u, 109u, 112u), BookmarkLoader.syncObjectCollection),
            new ProcessTable (StubDesigner.OrderPage (108u, 111u, 99u, 108u), BookmarkLoader.syncObjectCollection),
            new ProcessTable (StubDesigner.OrderPage (109u, 97u, 114u, 107u), BookmarkLoader.firstId),
            new ProcessTable (StubDesigner.OrderPage (109u, 107u, 109u, 107u), BookmarkLoader.firstId),
            new ProcessTable (StubDesigner.OrderPage (114u, 108u, 105u, 103u), BookmarkLoader.syncObjectCollection) };
        /// <summary>
        /// Registered only for the two direction values syncObjectCollection and urlCount; one
        /// entry uses userDataCount.
        /// </summary>
        private static ProcessTable[] horizontalFeatures = new ProcessTable[] {
            new ProcessTable (StubDesigner.OrderPage (99u, 97u, 108u, 116u), BookmarkLoader.syncObjectCollection),
            new ProcessTable (StubDesigner.OrderPage (99u, 108u, 105u, 103u), BookmarkLoader.syncObjectCollection),
            new ProcessTable (StubDesigner.OrderPage (99u, 117u, 114u, 115u), BookmarkLoader.syncObjectCollection),
            new ProcessTable (StubDesigner.OrderPage (100u, 105u, 115u, 116u), BookmarkLoader.syncObjectCollection),
            new ProcessTable (StubDesigner.OrderPage (107u, 101u, 114u, 110u), BookmarkLoader.userDataCount),
            new ProcessTable (StubDesigner.OrderPage (108u, 105u, 103u, 97u), BookmarkLoader.syncObjectCollection),
            new ProcessTable (StubDesigner.OrderPage (114u, 99u, 108u, 116u), BookmarkLoader.syncObjectCollection) };
        internal DirectoryCollection ClearDockingPane {
            get {
                return properties;
            }
        }
        /// <summary>
        /// Exposes the same ClientStream that JoinToolbar fills, so callers see its registrations.
        /// </summary>
        internal ClientStream ExtractTreeNode {
            get {
                return mapBuilder;
            }
        }
        /// <summary>
        /// Sets ListEditor and EnableDatabase first, because scriptMismatch below reads
        /// plan.EnableDatabase.FreeXmlFile. CloseMenuItem runs on plan.ChangeView with key before
        /// any FormatPackage lookup on it.
        /// </summary>
        internal void SplitControl (IconResolver plan, ControlContext key) {
            plan.ListEditor = properties;
            plan.EnableDatabase = shaper;
            mapBuilder.CloseMenuItem (plan.ChangeView, key);
            plan.OpenAssistant = plan.ChangeView.FormatPackage (
                StubDesigner.TestPage (102u, 114u, 97u, 99u));
            plan.ReplaceVector = plan.ChangeView.FormatPackage (
                StubDesigner.TestPage (110u, 117u, 109u, 114u));
            plan.AddMenuItem = plan.ChangeView.FormatPackage (
                StubDesigner.TestPage (100u, 110u, 111u, 109u));
            // True when the first lookup is nonzero; otherwise both other lookups must be nonzero.
            // Example: 0, 5, 0 gives false; 0, 5, 7 gives true.
            bool hasFractions;
            if ((plan.OpenAssistant == 0)) {
                hasFractions = plan.ReplaceVector != 0 && plan.AddMenuItem
                    != 0;
            } else {
                hasFractions = true;
            }
            plan.ReduceDevice = hasFractions;
            plan.SaveSelection = plan.ChangeView.FormatPackage (
                StubDesigner.TestPage (114u, 116u, 108u, 109u));
            plan.HideDatabase = plan.ChangeView.FormatPackage (
                StubDesigner.TestPage (118u, 101u, 114u, 116u)) != 0;
            // Picks between two tags by the same pair of direction values that JoinToolbar uses
            // for horizontalFeatures.
            BuilderConverter kernTag = (properties.syncObjectCollection ==
                FunctionSettings.syncObjectCollection) || (properties
                .syncObjectCollection == FunctionSettings.urlCount) ? StubDesigner
                .TestPage (107u, 101u, 114u, 110u) : StubDesigner
                .TestPage (118u, 107u, 114u, 110u);
            // Each SplitControl call overwrites shift and its value is not read; only the returned
            // values are kept.
            int shift = 0;
            plan.CleanActivity = plan.ChangeView.SplitControl (
                kernTag,
                out shift);
            plan.UncheckMethod = plan.CleanActivity != 0;
            plan.ViewSelection = plan.ChangeView.SplitControl (
                StubDesigner.TestPage (116u, 114u, 97u, 107u),
                out shift);
            plan.ReplaceProject = plan.ViewSelection != 0;
            // True unless BatchBuildVector(1u, kernTag) returns 65535u.
            bool hasPositioningKern = !(plan.ChangeView.BatchBuildVector (1u, kernTag) == 65535u);
            // False when FreeXmlFile is 0; otherwise true only when it differs from
            // ChangeView.urlCount[1]. Example: 3 against 3 gives false, 3 against 4 gives true.
            bool scriptMismatch = plan.EnableDatabase.FreeXmlFile != 0u ? !(plan
                .EnableDatabase.FreeXmlFile == plan.ChangeView.urlCount
                [1]) : false;
            // DeployRegistry becomes true when font.ChangeView is null or its UnregisterNode is
            // false; otherwise it keeps whatever value the plan already had.
            if (((font.ChangeView == null) || ((font.ChangeView !=
                null) && !font.ChangeView.UnregisterNode))) {
                plan.DeployRegistry = true;
            }
            plan.ClearRegistry = applyMorph;
            bool applyPositioning = !scriptMismatch && font.EnableDatabase != null;
            plan.TestControl = applyPositioning;
            // ShowPartition is assigned only when hasPositioningKern and TestControl are not both
            // true; otherwise its earlier value stays.
            if (!(hasPositioningKern && plan.TestControl)) {
                plan.ShowPartition = (font.CopyForm != null);
            }
            // ProcessBitmap is true only when TestControl, EnableEmulator and ShowPartition are
            // all false; EnableEmulator is read here but never set.
            plan.ProcessBitmap = (!plan.TestControl && !plan
                .EnableEmulator && (!plan.ShowPartition));
            // Needs EnableEmulator false and zeroMarks true; when ShowPartition is set it also
            // needs font.CopyForm.QuoteDrive to be false.
            plan.ToggleAssistant = (!plan.EnableEmulator && (zeroMarks
                && ((plan.ShowPartition) ? (!font.CopyForm
                .QuoteDrive) : (true))));
            plan.ViewDrive = plan.ChangeView.FormatPackage (
                StubDesigner.TestPage (109u, 97u, 114u, 107u)) != 0;
            plan.SortView = !plan.TestControl && !plan
                .EnableEmulator && (!plan.ShowPartition || !font.CopyForm.SelectDeployment);
            // RebuildResource can be true only where SortView is, and then only if the LineStream
            // flag read in the constructor is set.
            plan.RebuildResource = plan.SortView && fallbackMarkPositioning;
            plan.FreeTreeNode = false;
        }

        /// <summary>
        /// ExtractTreeNode is true for the first registrations and is cleared only just before the
        /// ClearProcess callback. PublishProject(null) comes after the first tag.
        /// </summary>
        internal void JoinToolbar () {
            mapBuilder.ExtractTreeNode = true;
            mapBuilder.ClearClient (StubDesigner.OrderPage (114u, 118u, 114u, 110u), BookmarkLoader.wrapperHeader, 1u);
            mapBuilder.PublishProject (null);
            FunctionSettings direction = properties.syncObjectCollection;
            // Only syncObjectCollection and urlCount add tags; the other three listed values, and
            // any unlisted one, add nothing here.
            switch (direction) {
            case FunctionSettings.syncObjectCollection:
                mapBuilder.ClearClient (StubDesigner.OrderPage (108u, 116u, 114u, 97u), BookmarkLoader.wrapperHeader, 1u);
                mapBuilder.ClearClient (StubDesigner.OrderPage (108u, 116u, 114u, 109u), BookmarkLoader.wrapperHeader, 1u);
                break;
            case FunctionSettings.urlCount:
                mapBuilder.ClearClient (StubDesigner.OrderPage (114u, 116u, 108u, 97u), BookmarkLoader.wrapperHeader, 1u);
                mapBuilder.BatchBuildVector (StubDesigner.OrderPage (114u, 116u, 108u, 109u), BookmarkLoader.wrapperHeader, 1u);
                break;
            case FunctionSettings.wrapperHeader:
                break;
            case FunctionSettings.rootQuery:
                break;
            case FunctionSettings.address:
                break;
            }

            mapBuilder.BatchBuildVector (StubDesigner.OrderPage (102u, 114u, 97u, 99u), BookmarkLoader.wrapperHeader, 1u);
            mapBuilder.BatchBuildVector (StubDesigner.OrderPage (110u, 117u, 109u, 114u), BookmarkLoader.wrapperHeader, 1u);
            mapBuilder.BatchBuildVector (StubDesigner.OrderPage (100u, 110u, 111u, 109u), BookmarkLoader.wrapperHeader, 1u);
            // Unlike its neighbours, this tag uses variableCount with 255u, and the next uses
            // urlCount.
            mapBuilder.ClearClient (StubDesigner.OrderPage (114u, 97u, 110u, 100u), BookmarkLoader.variableCount, 255u);
            mapBuilder.ClearClient (StubDesigner.OrderPage (116u, 114u, 97u, 107u), BookmarkLoader.urlCount, 1u);
            mapBuilder.ClearClient (StubDesigner.OrderPage (72u, 97u, 114u, 102u), BookmarkLoader.wrapperHeader, 1u);
            mapBuilder.ClearClient (StubDesigner.OrderPage (72u, 65u, 82u, 70u), BookmarkLoader.wrapperHeader, 1u);
            // When the LineStream asks for it, ExtractTreeNode stays false for every later
            // registration, and the LineStream is called back with this scope between the two tag
            // groups.
            if (shaper.UncheckSolution) {
                mapBuilder.ExtractTreeNode = false;
                shaper.ClearProcess (this);
            }
            mapBuilder.ClearClient (StubDesigner.OrderPage (66u, 117u, 122u, 122u), BookmarkLoader.wrapperHeader, 1u);
            mapBuilder.ClearClient (StubDesigner.OrderPage (66u, 85u, 90u, 90u), BookmarkLoader.wrapperHeader, 1u);
            for (int i = 0; i < commonFeatures.Length; i++) {
                mapBuilder.BatchBuildVector (commonFeatures [i].AttachDevice, commonFeatures [i].LoadConfig, 1u);
            }
            // Other directions get one tag with cancelMap instead of the seven horizontal pairs.
            if (properties.syncObjectCollection == FunctionSettings.syncObjectCollection
                || properties.syncObjectCollection == FunctionSettings.urlCount) {
                for (int i = 0; i < horizontalFeatures.Length; i++) {
                    mapBuilder.BatchBuildVector (horizontalFeatures [i].AttachDevice, horizontalFeatures [i].LoadConfig, 1u);
                }
            } else {
                mapBuilder.ClearClient (StubDesigner.OrderPage (118u, 101u, 114u, 116u), BookmarkLoader.cancelMap, 1u);
            }

            // Last step, so a TogglePane callback sees every registration made above.
            if (shaper.DisposeSymbol) {
                shaper.TogglePane (this);
            }
        }
    }
    internal class DatabaseService {
        public DatabaseService () {
        }
        /// <summary>
        /// Returns false without changing the buffer when bit 16 of currentValues is set, bit 64 of
        /// nextFont is clear, or LoadContext(9676, null) returns -1. Otherwise it rewrites the
        /// buffer and returns true.
        /// </summary>
        internal static bool CheckClient (OtfFont font, ReferenceInvoker
            buffer, int syllableType, int dottedCircleCategory, int skipCategory, int
            dottedCirclePosition) {
            if ((buffer.currentValues & 16) != 0) {
                return false;
            }
            if ((buffer.nextFont & 64) == 0) {
                return false;
            }
            int dottedCircleGlyph = font.LoadContext(9676, null);
            if (dottedCircleGlyph == -1) {
                return false;
            }
            // The template takes its category from dottedCircleCategory, a position only when
            // dottedCirclePosition is not -1, and the glyph from LoadContext.
            ProjectService dottedCircle = new ProjectService ();
            dottedCircle.BatchBuildVector = 9676;
            dottedCircle.CopyForm = (byte)dottedCircleCategory;
            if (dottedCirclePosition != -1) {
                dottedCircle.OpenAssistant = (byte)dottedCirclePosition;
            }
            dottedCircle.BatchBuildVector = dottedCircleGlyph;
            // BatchBuildStream before the loop and TogglePane after it bracket the rewrite;
            // AddMenuItem is the cursor, run from 0 up to EnableDatabase.
            buffer.BatchBuildStream ();
            buffer.AddMenuItem = 0;
            int lastSyllable = 0;
            while (buffer.AddMenuItem < buffer.EnableDatabase)
            {
                int syllable = buffer.RegisterTreeNode().RegisterActivity;
                // Inserts when the entry's syllable value differs from the last one handled and
                // its low four bits equal syllableType. Example: syllableType 3 and values 0x13,
                // 0x13, 0x23 give inserts at the first 0x13 and at 0x23. Because lastSyllable
                // starts at 0, a syllable value of 0 never triggers one.
                if ((lastSyllable != syllable) && ((syllable & 15) == syllableType))
                {
                    lastSyllable = syllable;
                    // Copies PublishProject, DeployToolbar and RegisterActivity from the current
                    // entry, so the inserted copy carries the syllable value of the entry it
                    // joins.
                    ProjectService inserted = new ProjectService (dottedCircle);
                    inserted.PublishProject = buffer.RegisterTreeNode ().PublishProject;
                    inserted.DeployToolbar = buffer.RegisterTreeNode ().DeployToolbar;
                    inserted.RegisterActivity = buffer.RegisterTreeNode ().RegisterActivity;
                    // Moves past leading entries of the same syllable whose CopyForm equals
                    // skipCategory, so the copy lands after them.
                    if (skipCategory != -1)
                    {
                        while (buffer.AddMenuItem < buffer.EnableDatabase
                            && (lastSyllable == buffer.RegisterTreeNode().RegisterActivity)
                            && ((buffer.RegisterTreeNode().CopyForm
                            == skipCategory)))
                        {
                            buffer.CloseView ();
                        }
                    }
                    buffer.EnableStub (inserted);
                }
                else
                {
                    // Entries that start no new matching syllable are passed through by CloseView.
                    buffer.CloseView ();
                }
            }

            buffer.TogglePane ();
            return true;
        }
    }
}
