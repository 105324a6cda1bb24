/*
 * Picks and configures PluginManager variants and scans a PackageSettings entry stream for
 * patterns of adjacent values. The static AttachBitmap reads an integer kind from a StubLoader and
 * returns one of several subclasses, with BitmapConverter as the fallback. Instances expose nine
 * protected flags and two settable values through properties. Most virtual operations throw
 * NotImplementedException here, so they work only where a subclass overrides them. SortRegistry
 * calls DetachClient and then picks one branch by a token. That branch steps through the entries,
 * compares each entry and the ones after it with SaveLine values, and on a match runs
 * PublishProcess. DeployNode is called at the end.
 */
using System;

namespace MivaFen.Inspector
{
    class PluginManager
    {
        /// <summary>
        /// Every method below names its first parameter lineAvailable, and inside those methods the
        /// parameter hides this constant. Code written there that means the constant must qualify
        /// it as PluginManager.lineAvailable.
        /// </summary>
        internal const int lineAvailable = 32;

        /// <summary>
        /// Protected, so a subclass can set it. This class reads it only through PublishPane and
        /// never assigns it.
        /// </summary>
        protected DiskSettings managerInitialized;
        /// <summary>
        /// Backing field for AddStub. It stays null until a caller sets AddStub.
        /// </summary>
        protected ClientResolver activeMessage;

        /// <summary>
        /// Backing field for DetachClient. Being uint, it starts at 0 and can't go negative.
        /// </summary>
        private uint lastPropStore;

        /// <summary>
        /// These nine flags are read-only from outside through one property each. Only subclasses
        /// can change them, so in a bare PluginManager each one stays false.
        /// </summary>
        protected bool childVariable;
        protected bool messageCollection;
        protected bool activeManager;
        protected bool addressAvailable;
        protected bool lockMap;
        protected bool rootUri;
        protected bool currentName;
        protected bool categoryEnabled;
        protected bool childAddress;

        /// <summary>
        /// Does no work, so references start null, lastPropStore starts at 0 and every flag starts
        /// false. A subclass is responsible for setting its own state.
        /// </summary>
        public PluginManager()
        {

        }

        /// <summary>
        /// Factory that maps the kind stored at lineAvailable.DisposeMethod.AttachDrive to a
        /// concrete object. The checks run top to bottom and the first match returns. If two
        /// SaveLine keys ever give the same value, the earlier test wins. Every returned type must
        /// convert to PluginManager for this to compile.
        /// </summary>
        internal static PluginManager AttachBitmap(StubLoader lineAvailable)
        {
            SolutionStream panelID = lineAvailable.DisposeMethod.AttachDrive;
            // The kind is compared as a plain int, because each SaveLine result used below is an
            // int.
            int kind = (int)panelID;

            // Each test compares the kind against the value SaveLine returns for one key. No
            // single kind value is written into this method.
            if (kind == PaneManagerContextEditor.SaveLine(1469698))
                return new IconLoader();
            if (kind == PaneManagerContextEditor.SaveLine(1469774))
                return new AspectAttribute();
            // Eighteen keys lead to EmulatorHelper. A kind equal to the value of any one of them
            // gives that type.
            if (kind == PaneManagerContextEditor.SaveLine(1469702) ||
                kind == PaneManagerContextEditor.SaveLine(1469706) ||
                kind == PaneManagerContextEditor.SaveLine(1469710) ||
                kind == PaneManagerContextEditor.SaveLine(1469714) ||
                kind == PaneManagerContextEditor.SaveLine(1469718) ||
                kind == PaneManagerContextEditor.SaveLine(1469726) ||
                kind == PaneManagerContextEditor.SaveLine(1469730) ||
                kind == PaneManagerContextEditor.SaveLine(1469734) ||
                kind == PaneManagerContextEditor.SaveLine(1469746) ||
                kind == PaneManagerContextEditor.SaveLine(1469758) ||
                kind == PaneManagerContextEditor.SaveLine(1469766) ||
                kind == PaneManagerContextEditor.SaveLine(1469770) ||
                kind == PaneManagerContextEditor.SaveLine(1469778) ||
                kind == PaneManagerContextEditor.SaveLine(1469786) ||
                kind == PaneManagerContextEditor.SaveLine(1469790) ||
                kind == PaneManagerContextEditor.SaveLine(1469794) ||
                kind == PaneManagerContextEditor.SaveLine(1469798) ||
                kind == PaneManagerContextEditor.SaveLine(1469806))
                return new EmulatorHelper();
            // These later tests run only after the eighteen-key test has failed.
            if (kind == PaneManagerContextEditor.SaveLine(1469738))
                return new StoreTree();
            if (kind == PaneManagerContextEditor.SaveLine(1469742))
                return new OutlineAttribute();
            // Two keys share AddinService.
            if (kind == PaneManagerContextEditor.SaveLine(1469762) ||
                kind == PaneManagerContextEditor.SaveLine(1469802))
                return new AddinService();
            // Any kind that matched nothing above, including one outside every listed key, gets a
            // BitmapConverter rather than null or an exception.
            return new BitmapConverter();
        }

        /// <summary>
        /// Read-only view of managerInitialized. It returns null unless a subclass has set the
        /// field.
        /// </summary>
        internal DiskSettings PublishPane { get { return managerInitialized; } }

        /// <summary>
        /// Ignores instance state and gives the same answer for every object. It is true exactly
        /// when SaveLine yields a nonzero value for its key.
        /// </summary>
        internal bool BatchBuildNetwork { get { return PaneManagerContextEditor.SaveLine(1469810) != 0; } }

        /// <summary>
        /// Plain read-write wrapper with no validation, so null can be stored.
        /// </summary>
        internal ClientResolver AddStub { get { return activeMessage; } set { activeMessage = value; } }
        /// <summary>
        /// Plain read-write wrapper over the unsigned field. Any uint value is accepted.
        /// </summary>
        internal uint DetachClient { get { return lastPropStore; } set { lastPropStore = value; } }

        /// <summary>
        /// This property and the eight after it only return their flag. There are no setters, so
        /// changes must come from subclass code.
        /// </summary>
        internal bool ViewPane { get { return childVariable; } }
        internal bool ListControl { get { return messageCollection; } }
        internal bool ExtractSelection { get { return activeManager; } }
        internal bool SavePage { get { return addressAvailable; } }
        internal bool AddMethod { get { return lockMap; } }
        internal bool SaveEmulator { get { return rootUri; } }
        internal bool FindIcon { get { return currentName; } }
        internal bool ProcessControl { get { return categoryEnabled; } }
        internal bool EditView { get { return childAddress; } }

        /// <summary>
        /// Calling this or any other base method that throws NotImplementedException ends with that
        /// exception, carrying a message from IconConverterContextEditor.NavigateXmlFile. It must
        /// only be reached on a subclass that overrides it.
        /// </summary>
        internal virtual void ExtractTemplate(StubLoader lineAvailable) { throw new NotImplementedException(IconConverterContextEditor.NavigateXmlFile(102335)); }
        internal virtual void OpenQueue(StubLoader lineAvailable) { throw new NotImplementedException(IconConverterContextEditor.NavigateXmlFile(102366)); }
        /// <summary>
        /// Unlike its neighbours this one returns an object, but the base version never returns and
        /// only throws.
        /// </summary>
        internal virtual object TestOutline(MethodHelper lineAvailable) { throw new NotImplementedException(IconConverterContextEditor.NavigateXmlFile(102399)); }
        internal virtual void ExtractOutline(MethodHelper lineAvailable, PackageSettings managerInitialized, NetworkDictionary activeMessage) { throw new NotImplementedException(IconConverterContextEditor.NavigateXmlFile(102420)); }
        internal virtual void ExitImage(MethodHelper lineAvailable, PackageSettings managerInitialized, NetworkDictionary activeMessage) { throw new NotImplementedException(IconConverterContextEditor.NavigateXmlFile(102449)); }

        /// <summary>
        /// The base version ignores both inputs. Both out values and the bool result come from
        /// SaveLine, with the result true when that value is nonzero. Every call on a
        /// non-overriding subclass therefore gives identical outputs, whatever is passed in.
        /// </summary>
        internal virtual bool AddAspect(MethodSettings lineAvailable, int managerInitialized, out int activeMessage, out int lastPropStore)
        {
            activeMessage = PaneManagerContextEditor.SaveLine(1469814);
            lastPropStore = PaneManagerContextEditor.SaveLine(1469818);
            return PaneManagerContextEditor.SaveLine(1469822) != 0;
        }

        /// <summary>
        /// Same pattern as AddAspect with a single out value. The inputs are ignored, and the
        /// result is true when its SaveLine value is nonzero.
        /// </summary>
        internal virtual bool DeployNode(MethodSettings lineAvailable, int managerInitialized, int activeMessage, out int lastPropStore)
        {
            lastPropStore = PaneManagerContextEditor.SaveLine(1469826);
            return PaneManagerContextEditor.SaveLine(1469830) != 0;
        }

        /// <summary>
        /// Throws like the other unimplemented base operations. Its two int arguments are never
        /// read here.
        /// </summary>
        internal virtual void TestSelection(MethodHelper lineAvailable, PackageSettings managerInitialized, int activeMessage, int lastPropStore) { throw new NotImplementedException(IconConverterContextEditor.NavigateXmlFile(102484)); }
        internal virtual void QuoteWindow(MethodHelper lineAvailable, PackageSettings managerInitialized, NetworkDictionary activeMessage) { throw new NotImplementedException(IconConverterContextEditor.NavigateXmlFile(102509)); }

        /// <summary>
        /// Acts on the current entry of lineAvailable. It calls OpenQueue with a SaveLine value,
        /// then calls CleanComponent on the object IncreaseDockingPane returns. This helper is only
        /// reached through PublishProcess.
        /// </summary>
        private static void PublishBookmark(PackageSettings lineAvailable)
        {
            lineAvailable.OpenQueue(PaneManagerContextEditor.SaveLine(1469834));
            lineAvailable.IncreaseDockingPane().CleanComponent();
        }

        /// <summary>
        /// Runs PublishBookmark and then one extra AttachBitmap. A matched pass therefore makes one
        /// more AttachBitmap call than an unmatched pass, in addition to the common call before it.
        /// </summary>
        private static void PublishProcess(PackageSettings lineAvailable)
        {
            PublishBookmark(lineAvailable);
            lineAvailable.AttachBitmap();
        }

        /// <summary>
        /// Pattern scan over managerInitialized. It returns at once when the masked dataHeader
        /// bits, compared as unsigned, exceed a bound; in that case neither DetachClient nor
        /// DeployNode runs. Otherwise it calls DetachClient, runs at most one token branch and
        /// always finishes with DeployNode. The lineAvailable and activeMessage arguments are not
        /// read.
        /// </summary>
        internal void SortRegistry(MethodHelper lineAvailable, PackageSettings managerInitialized, NetworkDictionary activeMessage)
        {
            // Both sides are cast to uint, so masked values with the sign bit set count as huge
            // and trigger the early return.
            if ((uint)(managerInitialized.dataHeader & PaneManagerContextEditor.SaveLine(1469838)) > (uint)PaneManagerContextEditor.SaveLine(1469842))
                return;

            // Runs before ExitToolbar and DetachVector are read, so they are read in whatever
            // state this call leaves.
            managerInitialized.DetachClient();

            // The count is read once into a local. A later change to ExitToolbar, for example from
            // PublishProcess, does not move any loop's limit.
            int instruction_count = managerInitialized.ExitToolbar;

            // The token picks exactly one of the branches below by equality with SaveLine values.
            // If none matches, no scan runs, but DeployNode is still called.
            int token = (int)managerInitialized.DetachVector.ReplaceComponent;

            // In this branch the current value is turned into a delta from a base value. Deltas 0,
            // 1 and 4 each have their own look-ahead rule. Deltas 2 and 3 leave should_repeat at
            // its default. Any other delta is tested against two more specific values.
            if (token == PaneManagerContextEditor.SaveLine(1469866))
            {
                // Each branch sets its own start position in ShowConnection before looping, so no
                // position carries over from an earlier call.
                managerInitialized.ShowConnection = PaneManagerContextEditor.SaveLine(1469938);

                // instruction_count is a fixed local, so the loop ends only if something in the
                // body changes ShowConnection. The SaveLine margin added here makes the loop stop
                // that many entries short of the count.
                while (managerInitialized.ShowConnection + PaneManagerContextEditor.SaveLine(1470066) < instruction_count)
                {
                    // Reset on every pass. A pass that matches no case keeps this default, and
                    // that default alone decides whether PublishProcess runs.
                    bool should_repeat = PaneManagerContextEditor.SaveLine(1469942) != 0;
                    // LoadCommand() with no argument reads the current entry. The calls with a
                    // SaveLine argument below read a further entry for the look-ahead.
                    int current = managerInitialized.LoadCommand().JoinEmulator;
                    int delta = current - PaneManagerContextEditor.SaveLine(1469946);

                    if (delta == 0)
                    {
                        int next = managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1469958)).JoinEmulator;
                        bool matched;

                        // The look-ahead value is split at a threshold into two sets of tests.
                        if (next <= PaneManagerContextEditor.SaveLine(1469962))
                        {
                            // (uint)(x - lo) <= (uint)w is true exactly when lo <= x <= lo + w.
                            // Values below lo wrap to large unsigned numbers. For example, with lo
                            // 10 and w 3: x 12 gives 2 <= 3, true, while x 9 gives 4294967295,
                            // false.
                            matched = (uint)(next - PaneManagerContextEditor.SaveLine(1469966)) <= (uint)PaneManagerContextEditor.SaveLine(1469970) ||
                                next == PaneManagerContextEditor.SaveLine(1469974);
                        }
                        else
                        {
                            // Inside the offset window 0 to 10, the offsets 0, 1, 4, 5, 6, 7 and
                            // 10 match and 2, 3, 8 and 9 do not. Offsets outside the window,
                            // including negative ones, fall to a separate unsigned range test.
                            int offset = next - PaneManagerContextEditor.SaveLine(1469978);
                            if (offset >= 0 && offset <= 10)
                                matched = offset != 2 && offset != 3 && offset != 8 && offset != 9;
                            else
                                matched = (uint)(next - PaneManagerContextEditor.SaveLine(1469982)) <= (uint)PaneManagerContextEditor.SaveLine(1469986);
                        }

                        // A match does not set should_repeat to true. It sets it to a second
                        // SaveLine-derived value, and a failed match keeps the default.
                        if (matched)
                            should_repeat = PaneManagerContextEditor.SaveLine(1469990) != 0;
                    }
                    else if (delta == 1)
                    {
                        // Delta 1 matches one exact look-ahead value or any value in an unsigned
                        // range.
                        int next = managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1469994)).JoinEmulator;
                        if (next == PaneManagerContextEditor.SaveLine(1469998) ||
                            (uint)(next - PaneManagerContextEditor.SaveLine(1470002)) <= (uint)PaneManagerContextEditor.SaveLine(1470006))
                            should_repeat = PaneManagerContextEditor.SaveLine(1470010) != 0;
                    }
                    else if (delta == 4)
                    {
                        // Here should_repeat is replaced outright by the equality result, so a
                        // mismatch can turn a true default into false.
                        should_repeat = PaneManagerContextEditor.SaveLine(1470014) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470018)).JoinEmulator;
                    }
                    else if (delta != 2 && delta != 3)
                    {
                        // Reached only for deltas outside 0 to 4. A current value equal to neither
                        // of the two specific values leaves the default in place.
                        if (current == PaneManagerContextEditor.SaveLine(1469950))
                        {
                            int next = managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470022)).JoinEmulator;
                            if ((uint)(next - PaneManagerContextEditor.SaveLine(1470026)) <= (uint)PaneManagerContextEditor.SaveLine(1470030))
                                should_repeat = PaneManagerContextEditor.SaveLine(1470034) != 0;
                        }
                        else if (current == PaneManagerContextEditor.SaveLine(1469954))
                        {
                            bool repeat_pair;
                            // The && short-circuits. A further entry is read only when the first
                            // look-ahead equals its value and ShowConnection plus a second margin
                            // is still below instruction_count. Otherwise repeat_pair takes a
                            // SaveLine default.
                            if (PaneManagerContextEditor.SaveLine(1470038) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470042)).JoinEmulator &&
                                managerInitialized.ShowConnection + PaneManagerContextEditor.SaveLine(1470046) < instruction_count)
                                repeat_pair = PaneManagerContextEditor.SaveLine(1470050) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470054)).JoinEmulator;
                            else
                                repeat_pair = PaneManagerContextEditor.SaveLine(1470058) != 0;

                            if (repeat_pair)
                            {
                                // This extra AttachBitmap happens before the common one below, so
                                // a matched pair makes two AttachBitmap calls on one pass, or
                                // three if PublishProcess also runs.
                                managerInitialized.AttachBitmap();
                                should_repeat = PaneManagerContextEditor.SaveLine(1470062) != 0;
                            }
                        }
                    }

                    // Every pass of every branch makes this call, before any PublishProcess. It is
                    // the common step that the loop condition depends on.
                    managerInitialized.AttachBitmap();

                    // PublishProcess therefore acts on the entry reached after the step above, not
                    // on the entry that was inspected.
                    if (should_repeat)
                        PublishProcess(managerInitialized);
                }
            }
            else if (token == PaneManagerContextEditor.SaveLine(1469858))
            {
                // Three possible current values, each needing a specific look-ahead value. The
                // equality result replaces the default.
                managerInitialized.ShowConnection = PaneManagerContextEditor.SaveLine(1470070);

                while (managerInitialized.ShowConnection + PaneManagerContextEditor.SaveLine(1470114) < instruction_count)
                {
                    bool should_repeat = PaneManagerContextEditor.SaveLine(1470074) != 0;
                    int current = managerInitialized.LoadCommand().JoinEmulator;

                    if (current == PaneManagerContextEditor.SaveLine(1470078))
                        should_repeat = PaneManagerContextEditor.SaveLine(1470090) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470094)).JoinEmulator;
                    else if (current == PaneManagerContextEditor.SaveLine(1470082))
                        should_repeat = PaneManagerContextEditor.SaveLine(1470098) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470102)).JoinEmulator;
                    else if (current == PaneManagerContextEditor.SaveLine(1470086))
                        should_repeat = PaneManagerContextEditor.SaveLine(1470106) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470110)).JoinEmulator;

                    managerInitialized.AttachBitmap();

                    if (should_repeat)
                        PublishProcess(managerInitialized);
                }
            }
            else if (token == PaneManagerContextEditor.SaveLine(1469878))
            {
                // Three current values, each with its own set of accepted look-ahead values. A
                // match assigns a SaveLine value, and a miss keeps the default.
                managerInitialized.ShowConnection = PaneManagerContextEditor.SaveLine(1470118);

                while (managerInitialized.ShowConnection + PaneManagerContextEditor.SaveLine(1470198) < instruction_count)
                {
                    bool should_repeat = PaneManagerContextEditor.SaveLine(1470122) != 0;
                    int current = managerInitialized.LoadCommand().JoinEmulator;

                    if (current == PaneManagerContextEditor.SaveLine(1470126))
                    {
                        int next = managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470138)).JoinEmulator;
                        if (next == PaneManagerContextEditor.SaveLine(1470142) ||
                            next == PaneManagerContextEditor.SaveLine(1470146) ||
                            next == PaneManagerContextEditor.SaveLine(1470150))
                            should_repeat = PaneManagerContextEditor.SaveLine(1470154) != 0;
                    }
                    else if (current == PaneManagerContextEditor.SaveLine(1470130))
                    {
                        int next = managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470158)).JoinEmulator;
                        // Combines the unsigned range idiom with one extra exact value.
                        if ((uint)(next - PaneManagerContextEditor.SaveLine(1470162)) <= (uint)PaneManagerContextEditor.SaveLine(1470166) ||
                            next == PaneManagerContextEditor.SaveLine(1470170))
                            should_repeat = PaneManagerContextEditor.SaveLine(1470174) != 0;
                    }
                    else if (current == PaneManagerContextEditor.SaveLine(1470134))
                    {
                        int next = managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470178)).JoinEmulator;
                        if ((uint)(next - PaneManagerContextEditor.SaveLine(1470182)) <= (uint)PaneManagerContextEditor.SaveLine(1470186) ||
                            next == PaneManagerContextEditor.SaveLine(1470190))
                            should_repeat = PaneManagerContextEditor.SaveLine(1470194) != 0;
                    }

                    managerInitialized.AttachBitmap();

                    if (should_repeat)
                        PublishProcess(managerInitialized);
                }
            }
            else if (token == PaneManagerContextEditor.SaveLine(1469870))
            {
                // Two current values are handled: the first accepts a set of look-ahead values,
                // and the second needs one exact look-ahead value.
                managerInitialized.ShowConnection = PaneManagerContextEditor.SaveLine(1470202);

                while (managerInitialized.ShowConnection + PaneManagerContextEditor.SaveLine(1470242) < instruction_count)
                {
                    bool should_repeat = PaneManagerContextEditor.SaveLine(1470206) != 0;
                    int current = managerInitialized.LoadCommand().JoinEmulator;

                    if (current == PaneManagerContextEditor.SaveLine(1470210))
                    {
                        int next = managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470218)).JoinEmulator;
                        bool matched;

                        if (next == PaneManagerContextEditor.SaveLine(1470222))
                        {
                            // An exact match skips the offset test entirely.
                            matched = true;
                        }
                        else
                        {
                            int offset = next - PaneManagerContextEditor.SaveLine(1470226);
                            // Only offsets 0, 2, 3, 4, 6 and 7 are accepted. For example, 1 and 5
                            // fail, and so does any negative offset.
                            matched = offset == 0 || offset == 2 || offset == 3 || offset == 4 || offset == 6 || offset == 7;
                        }

                        if (matched)
                            should_repeat = PaneManagerContextEditor.SaveLine(1470230) != 0;
                    }
                    else if (current == PaneManagerContextEditor.SaveLine(1470214))
                    {
                        should_repeat = PaneManagerContextEditor.SaveLine(1470234) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470238)).JoinEmulator;
                    }

                    managerInitialized.AttachBitmap();

                    if (should_repeat)
                        PublishProcess(managerInitialized);
                }
            }
            else if (token == PaneManagerContextEditor.SaveLine(1469906))
            {
                // The second and third current values share one look-ahead rule. The first has its
                // own.
                managerInitialized.ShowConnection = PaneManagerContextEditor.SaveLine(1470246);

                while (managerInitialized.ShowConnection + PaneManagerContextEditor.SaveLine(1470282) < instruction_count)
                {
                    bool should_repeat = PaneManagerContextEditor.SaveLine(1470250) != 0;
                    int current = managerInitialized.LoadCommand().JoinEmulator;

                    if (current == PaneManagerContextEditor.SaveLine(1470254))
                        should_repeat = PaneManagerContextEditor.SaveLine(1470266) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470270)).JoinEmulator;
                    else if (current == PaneManagerContextEditor.SaveLine(1470258) || current == PaneManagerContextEditor.SaveLine(1470262))
                        should_repeat = PaneManagerContextEditor.SaveLine(1470274) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470278)).JoinEmulator;

                    managerInitialized.AttachBitmap();

                    if (should_repeat)
                        PublishProcess(managerInitialized);
                }
            }
            else if (token == PaneManagerContextEditor.SaveLine(1469926))
            {
                managerInitialized.ShowConnection = PaneManagerContextEditor.SaveLine(1470286);

                while (managerInitialized.ShowConnection + PaneManagerContextEditor.SaveLine(1470314) < instruction_count)
                {
                    bool should_repeat = PaneManagerContextEditor.SaveLine(1470290) != 0;

                    // When the current entry differs from the key value, no look-ahead is read and
                    // matched comes straight from SaveLine.
                    bool matched = PaneManagerContextEditor.SaveLine(1470294) == managerInitialized.LoadCommand().JoinEmulator
                        ? PaneManagerContextEditor.SaveLine(1470298) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470302)).JoinEmulator
                        : PaneManagerContextEditor.SaveLine(1470306) != 0;

                    if (matched)
                        should_repeat = PaneManagerContextEditor.SaveLine(1470310) != 0;

                    managerInitialized.AttachBitmap();

                    if (should_repeat)
                        PublishProcess(managerInitialized);
                }
            }
            else if (token == PaneManagerContextEditor.SaveLine(1469930))
            {
                // One current value accepts two look-ahead values. Three other current values
                // share a single exact look-ahead rule.
                managerInitialized.ShowConnection = PaneManagerContextEditor.SaveLine(1470318);

                while (managerInitialized.ShowConnection + PaneManagerContextEditor.SaveLine(1470370) < instruction_count)
                {
                    bool should_repeat = PaneManagerContextEditor.SaveLine(1470322) != 0;
                    int current = managerInitialized.LoadCommand().JoinEmulator;

                    if (current == PaneManagerContextEditor.SaveLine(1470330))
                    {
                        int next = managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470346)).JoinEmulator;
                        if (next == PaneManagerContextEditor.SaveLine(1470350) || next == PaneManagerContextEditor.SaveLine(1470354))
                            should_repeat = PaneManagerContextEditor.SaveLine(1470358) != 0;
                    }
                    else if (current == PaneManagerContextEditor.SaveLine(1470334) ||
                        current == PaneManagerContextEditor.SaveLine(1470338) ||
                        current == PaneManagerContextEditor.SaveLine(1470342))
                    {
                        should_repeat = PaneManagerContextEditor.SaveLine(1470362) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470366)).JoinEmulator;
                    }

                    managerInitialized.AttachBitmap();

                    if (should_repeat)
                        PublishProcess(managerInitialized);
                }
            }
            else if (token == PaneManagerContextEditor.SaveLine(1469886))
            {
                // Two current values share one rule, and a third has its own. Each replaces
                // should_repeat with an equality result.
                managerInitialized.ShowConnection = PaneManagerContextEditor.SaveLine(1470374);

                while (managerInitialized.ShowConnection + PaneManagerContextEditor.SaveLine(1470410) < instruction_count)
                {
                    bool should_repeat = PaneManagerContextEditor.SaveLine(1470378) != 0;
                    int current = managerInitialized.LoadCommand().JoinEmulator;

                    if (current == PaneManagerContextEditor.SaveLine(1470382) || current == PaneManagerContextEditor.SaveLine(1470386))
                        should_repeat = PaneManagerContextEditor.SaveLine(1470394) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470398)).JoinEmulator;
                    else if (current == PaneManagerContextEditor.SaveLine(1470390))
                        should_repeat = PaneManagerContextEditor.SaveLine(1470402) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470406)).JoinEmulator;

                    managerInitialized.AttachBitmap();

                    if (should_repeat)
                        PublishProcess(managerInitialized);
                }
            }
            else if (token == PaneManagerContextEditor.SaveLine(1469890))
            {
                // Four current values are covered. Three of them use exact look-ahead equality,
                // and the fourth accepts either of two look-ahead values.
                managerInitialized.ShowConnection = PaneManagerContextEditor.SaveLine(1470414);

                while (managerInitialized.ShowConnection + PaneManagerContextEditor.SaveLine(1470474) < instruction_count)
                {
                    bool should_repeat = PaneManagerContextEditor.SaveLine(1470418) != 0;
                    int current = managerInitialized.LoadCommand().JoinEmulator;

                    if (current == PaneManagerContextEditor.SaveLine(1470426) || current == PaneManagerContextEditor.SaveLine(1470430))
                    {
                        should_repeat = PaneManagerContextEditor.SaveLine(1470442) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470446)).JoinEmulator;
                    }
                    else if (current == PaneManagerContextEditor.SaveLine(1470434))
                    {
                        should_repeat = PaneManagerContextEditor.SaveLine(1470450) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470454)).JoinEmulator;
                    }
                    else if (current == PaneManagerContextEditor.SaveLine(1470438))
                    {
                        int next = managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470458)).JoinEmulator;
                        if (next == PaneManagerContextEditor.SaveLine(1470462) || next == PaneManagerContextEditor.SaveLine(1470466))
                            should_repeat = PaneManagerContextEditor.SaveLine(1470470) != 0;
                    }

                    managerInitialized.AttachBitmap();

                    if (should_repeat)
                        PublishProcess(managerInitialized);
                }
            }
            else if (token == PaneManagerContextEditor.SaveLine(1469914))
            {
                managerInitialized.ShowConnection = PaneManagerContextEditor.SaveLine(1470478);

                while (managerInitialized.ShowConnection + PaneManagerContextEditor.SaveLine(1470558) < instruction_count)
                {
                    bool should_repeat = PaneManagerContextEditor.SaveLine(1470482) != 0;
                    int current = managerInitialized.LoadCommand().JoinEmulator;

                    // The first value has a range test on the look-ahead. Every other current
                    // value goes through an offset from a second base.
                    if (current == PaneManagerContextEditor.SaveLine(1470486))
                    {
                        int next = managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470498)).JoinEmulator;
                        if ((uint)(next - PaneManagerContextEditor.SaveLine(1470502)) <= (uint)PaneManagerContextEditor.SaveLine(1470506))
                            should_repeat = PaneManagerContextEditor.SaveLine(1470510) != 0;
                    }
                    else
                    {
                        int offset = current - PaneManagerContextEditor.SaveLine(1470490);

                        // Offsets 0 and 4 are taken directly. An offset outside 0 to 6 is taken
                        // only if current also equals one more specific value. Offsets 1, 3 and 5
                        // reach no case and keep the default.
                        if (offset == 0 || offset == 4 || ((offset < 0 || offset > 6) && current == PaneManagerContextEditor.SaveLine(1470494)))
                        {
                            should_repeat = PaneManagerContextEditor.SaveLine(1470514) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470518)).JoinEmulator;
                        }
                        else if (offset == 2)
                        {
                            should_repeat = PaneManagerContextEditor.SaveLine(1470522) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470526)).JoinEmulator;
                        }
                        else if (offset == 6)
                        {
                            // Offset 6 accepts one exact look-ahead value or either of two
                            // unsigned ranges.
                            int next = managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470530)).JoinEmulator;
                            if (next == PaneManagerContextEditor.SaveLine(1470534) ||
                                (uint)(next - PaneManagerContextEditor.SaveLine(1470538)) <= (uint)PaneManagerContextEditor.SaveLine(1470542) ||
                                (uint)(next - PaneManagerContextEditor.SaveLine(1470546)) <= (uint)PaneManagerContextEditor.SaveLine(1470550))
                                should_repeat = PaneManagerContextEditor.SaveLine(1470554) != 0;
                        }
                    }

                    managerInitialized.AttachBitmap();

                    if (should_repeat)
                        PublishProcess(managerInitialized);
                }
            }
            else if (token == PaneManagerContextEditor.SaveLine(1469862))
            {
                // Three current values, each needing its own exact look-ahead value.
                managerInitialized.ShowConnection = PaneManagerContextEditor.SaveLine(1470562);

                while (managerInitialized.ShowConnection + PaneManagerContextEditor.SaveLine(1470606) < instruction_count)
                {
                    bool should_repeat = PaneManagerContextEditor.SaveLine(1470566) != 0;
                    int current = managerInitialized.LoadCommand().JoinEmulator;

                    if (current == PaneManagerContextEditor.SaveLine(1470570))
                        should_repeat = PaneManagerContextEditor.SaveLine(1470582) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470586)).JoinEmulator;
                    else if (current == PaneManagerContextEditor.SaveLine(1470574))
                        should_repeat = PaneManagerContextEditor.SaveLine(1470590) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470594)).JoinEmulator;
                    else if (current == PaneManagerContextEditor.SaveLine(1470578))
                        should_repeat = PaneManagerContextEditor.SaveLine(1470598) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470602)).JoinEmulator;

                    managerInitialized.AttachBitmap();

                    if (should_repeat)
                        PublishProcess(managerInitialized);
                }
            }
            else if (token == PaneManagerContextEditor.SaveLine(1469882))
            {
                // Four current values: two use exact equality and two accept a set or a range of
                // look-ahead values.
                managerInitialized.ShowConnection = PaneManagerContextEditor.SaveLine(1470610);

                while (managerInitialized.ShowConnection + PaneManagerContextEditor.SaveLine(1470690) < instruction_count)
                {
                    bool should_repeat = PaneManagerContextEditor.SaveLine(1470614) != 0;
                    int current = managerInitialized.LoadCommand().JoinEmulator;

                    if (current == PaneManagerContextEditor.SaveLine(1470622))
                    {
                        int next = managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470638)).JoinEmulator;
                        if (next == PaneManagerContextEditor.SaveLine(1470642) ||
                            next == PaneManagerContextEditor.SaveLine(1470646) ||
                            next == PaneManagerContextEditor.SaveLine(1470650))
                            should_repeat = PaneManagerContextEditor.SaveLine(1470654) != 0;
                    }
                    else if (current == PaneManagerContextEditor.SaveLine(1470626))
                    {
                        should_repeat = PaneManagerContextEditor.SaveLine(1470658) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470662)).JoinEmulator;
                    }
                    else if (current == PaneManagerContextEditor.SaveLine(1470630))
                    {
                        int next = managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470666)).JoinEmulator;
                        if ((uint)(next - PaneManagerContextEditor.SaveLine(1470670)) <= (uint)PaneManagerContextEditor.SaveLine(1470674))
                            should_repeat = PaneManagerContextEditor.SaveLine(1470678) != 0;
                    }
                    else if (current == PaneManagerContextEditor.SaveLine(1470634))
                    {
                        should_repeat = PaneManagerContextEditor.SaveLine(1470682) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470686)).JoinEmulator;
                    }

                    managerInitialized.AttachBitmap();

                    if (should_repeat)
                        PublishProcess(managerInitialized);
                }
            }
            else if (token == PaneManagerContextEditor.SaveLine(1469910))
            {
                // Only one current value is examined. Every other entry is stepped past with the
                // default should_repeat.
                managerInitialized.ShowConnection = PaneManagerContextEditor.SaveLine(1470694);

                while (managerInitialized.ShowConnection + PaneManagerContextEditor.SaveLine(1470726) < instruction_count)
                {
                    bool should_repeat = PaneManagerContextEditor.SaveLine(1470698) != 0;
                    int current = managerInitialized.LoadCommand().JoinEmulator;

                    if (current == PaneManagerContextEditor.SaveLine(1470702))
                    {
                        int next = managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470706)).JoinEmulator;
                        if (next == PaneManagerContextEditor.SaveLine(1470710) ||
                            (uint)(next - PaneManagerContextEditor.SaveLine(1470714)) <= (uint)PaneManagerContextEditor.SaveLine(1470718))
                            should_repeat = PaneManagerContextEditor.SaveLine(1470722) != 0;
                    }

                    managerInitialized.AttachBitmap();

                    if (should_repeat)
                        PublishProcess(managerInitialized);
                }
            }
            else if (token == PaneManagerContextEditor.SaveLine(1469934))
            {
                // One current value has its own exact rule, two share another, and a fourth
                // accepts a look-ahead range.
                managerInitialized.ShowConnection = PaneManagerContextEditor.SaveLine(1470730);

                while (managerInitialized.ShowConnection + PaneManagerContextEditor.SaveLine(1470790) < instruction_count)
                {
                    bool should_repeat = PaneManagerContextEditor.SaveLine(1470734) != 0;
                    int current = managerInitialized.LoadCommand().JoinEmulator;

                    if (current == PaneManagerContextEditor.SaveLine(1470742))
                    {
                        should_repeat = PaneManagerContextEditor.SaveLine(1470758) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470762)).JoinEmulator;
                    }
                    else if (current == PaneManagerContextEditor.SaveLine(1470746) || current == PaneManagerContextEditor.SaveLine(1470750))
                    {
                        should_repeat = PaneManagerContextEditor.SaveLine(1470766) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470770)).JoinEmulator;
                    }
                    else if (current == PaneManagerContextEditor.SaveLine(1470754))
                    {
                        int next = managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470774)).JoinEmulator;
                        if ((uint)(next - PaneManagerContextEditor.SaveLine(1470778)) <= (uint)PaneManagerContextEditor.SaveLine(1470782))
                            should_repeat = PaneManagerContextEditor.SaveLine(1470786) != 0;
                    }

                    managerInitialized.AttachBitmap();

                    if (should_repeat)
                        PublishProcess(managerInitialized);
                }
            }
            else if (token == PaneManagerContextEditor.SaveLine(1469902))
            {
                managerInitialized.ShowConnection = PaneManagerContextEditor.SaveLine(1470794);

                while (managerInitialized.ShowConnection + PaneManagerContextEditor.SaveLine(1470826) < instruction_count)
                {
                    bool should_repeat = PaneManagerContextEditor.SaveLine(1470798) != 0;
                    int current = managerInitialized.LoadCommand().JoinEmulator;

                    // Here the current value itself is range-tested with the unsigned idiom, so a
                    // whole span of current values shares one look-ahead range rule.
                    if ((uint)(current - PaneManagerContextEditor.SaveLine(1470802)) <= (uint)PaneManagerContextEditor.SaveLine(1470806))
                    {
                        int next = managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470810)).JoinEmulator;
                        if ((uint)(next - PaneManagerContextEditor.SaveLine(1470814)) <= (uint)PaneManagerContextEditor.SaveLine(1470818))
                            should_repeat = PaneManagerContextEditor.SaveLine(1470822) != 0;
                    }

                    managerInitialized.AttachBitmap();

                    if (should_repeat)
                        PublishProcess(managerInitialized);
                }
            }
            else if (token == PaneManagerContextEditor.SaveLine(1469922))
            {
                // One current value accepts an exact or ranged look-ahead, and a second needs an
                // exact look-ahead.
                managerInitialized.ShowConnection = PaneManagerContextEditor.SaveLine(1470830);

                while (managerInitialized.ShowConnection + PaneManagerContextEditor.SaveLine(1470874) < instruction_count)
                {
                    bool should_repeat = PaneManagerContextEditor.SaveLine(1470834) != 0;
                    int current = managerInitialized.LoadCommand().JoinEmulator;

                    if (current == PaneManagerContextEditor.SaveLine(1470838))
                    {
                        int next = managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470846)).JoinEmulator;
                        if (next == PaneManagerContextEditor.SaveLine(1470850) ||
                            (uint)(next - PaneManagerContextEditor.SaveLine(1470854)) <= (uint)PaneManagerContextEditor.SaveLine(1470858))
                            should_repeat = PaneManagerContextEditor.SaveLine(1470862) != 0;
                    }
                    else if (current == PaneManagerContextEditor.SaveLine(1470842))
                    {
                        should_repeat = PaneManagerContextEditor.SaveLine(1470866) == managerInitialized.LoadCommand(PaneManagerContextEditor.SaveLine(1470870)).JoinEmulator;
                    }

                    managerInitialized.AttachBitmap();

                    if (should_repeat)
                        PublishProcess(managerInitialized);
                }
            }

            // Runs after whichever branch ran, or after none, but never after the early return at
            // the top.
            managerInitialized.DeployNode();
        }

        /// <summary>
        /// Nested type deriving from BuilderEventArgs. Its only member ignores its arguments.
        /// </summary>
        internal class AspectSite : BuilderEventArgs
        {
            public AspectSite() { }

            /// <summary>
            /// Always returns false without reading any of its three arguments.
            /// </summary>
            public bool NavigateXmlFile(MethodHelper lineAvailable, NetworkDictionary managerInitialized, PackageSettings activeMessage) { return false; }
        }
    }
}
