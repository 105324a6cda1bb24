/*
 * Configures a PluginManager with fixed flags, builds one static table of XmlFileDesigner entries,
 * and overrides the hooks that register those entries, answer per-key queries and fill per-item
 * data. ExtractTemplate registers the table on the StubLoader's ExitAssistant in two groups, using
 * one running index across both groups. QuoteWindow runs CleanPackage on each item, which writes
 * SelectMenuItem and DisableAssistant. SaveMemory and its three wrappers read SelectMenuItem, and
 * CommandAttribute orders items by DisableAssistant. For items whose fields come from this class,
 * those tests and that ordering depend on QuoteWindow having already run on the same items.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    internal class EmulatorHelper : PluginManager
    {
        /// <summary>
        /// Sets nine inherited bool flags and two enum fields, each from its own SaveLine key. A
        /// bool becomes true when the value read is nonzero, and the last two values are cast
        /// directly to ClientResolver and DiskSettings.
        /// </summary>
        internal EmulatorHelper()
        {
            this.childVariable = PaneManagerContextEditor.SaveLine(1489240) != 0;
            this.messageCollection = PaneManagerContextEditor.SaveLine(1489244) != 0;
            this.activeManager = PaneManagerContextEditor.SaveLine(1489248) != 0;
            this.addressAvailable = PaneManagerContextEditor.SaveLine(1489252) != 0;
            this.lockMap = PaneManagerContextEditor.SaveLine(1489256) != 0;
            this.rootUri = PaneManagerContextEditor.SaveLine(1489260) != 0;
            this.currentName = PaneManagerContextEditor.SaveLine(1489264) != 0;
            this.categoryEnabled = PaneManagerContextEditor.SaveLine(1489268) != 0;
            this.childAddress = PaneManagerContextEditor.SaveLine(1489272) != 0;
            this.activeMessage = (ClientResolver)PaneManagerContextEditor.SaveLine(1489276);
            this.managerInitialized = (DiskSettings)PaneManagerContextEditor.SaveLine(1489280);
        }

        /// <summary>
        /// Assigned once by the static constructor. ExtractTemplate indexes it with one running
        /// counter, and the table's length is the bound of that method's second loop.
        /// </summary>
        internal static XmlFileDesigner[] keywordsLength;

        /// <summary>
        /// The constants that follow are compile-time codes from 0 to 17, one value per name until
        /// syncObject.
        /// </summary>
        internal const int generatorSet = 0;

        internal const int nextVariable = 1;

        internal const int managerHandle = 2;

        internal const int lastSyncObject = 3;

        internal const int variableAvailable = 4;

        internal const int currentUrl = 5;

        internal const int variableCollection = 6;

        internal const int fontInitialized = 7;

        internal const int currentLine = 8;

        internal const int containerCache = 9;

        internal const int caption = 10;

        internal const int containerToken = 11;

        internal const int timerDisposed = 12;

        internal const int firstCancel = 13;

        internal const int generatorInitialized = 14;

        internal const int generatorMap = 15;

        internal const int propStoreEnabled = 16;

        internal const int lastNames = 17;

        /// <summary>
        /// This has the same value, 11, as containerToken, so a switch over these codes cannot list
        /// both names as separate cases.
        /// </summary>
        internal const int syncObject = 11;

        /// <summary>
        /// Runs once, before the type is first used. The array's size and the index of every slot
        /// come from SaveLine keys. Each entry pairs a StubLayout.AttachDrive value built from four
        /// uint parts with a TeltanexInvoker cast from a fifth key. Seventeen slots are written. If
        /// an index is read twice, the later entry replaces the earlier one. An index outside the
        /// array throws IndexOutOfRangeException, and the type initializer then fails.
        /// </summary>
        static EmulatorHelper()
        {
            XmlFileDesigner[] result = new XmlFileDesigner[PaneManagerContextEditor.SaveLine(1489284)];
            result[PaneManagerContextEditor.SaveLine(1489288)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1489292), (uint)PaneManagerContextEditor.SaveLine(1489296), (uint)PaneManagerContextEditor.SaveLine(1489300), (uint)PaneManagerContextEditor.SaveLine(1489304)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1489308));
            result[PaneManagerContextEditor.SaveLine(1489312)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1489316), (uint)PaneManagerContextEditor.SaveLine(1489320), (uint)PaneManagerContextEditor.SaveLine(1489324), (uint)PaneManagerContextEditor.SaveLine(1489328)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1489332));
            result[PaneManagerContextEditor.SaveLine(1489336)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1489340), (uint)PaneManagerContextEditor.SaveLine(1489344), (uint)PaneManagerContextEditor.SaveLine(1489348), (uint)PaneManagerContextEditor.SaveLine(1489352)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1489356));
            result[PaneManagerContextEditor.SaveLine(1489360)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1489364), (uint)PaneManagerContextEditor.SaveLine(1489368), (uint)PaneManagerContextEditor.SaveLine(1489372), (uint)PaneManagerContextEditor.SaveLine(1489376)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1489380));
            result[PaneManagerContextEditor.SaveLine(1489384)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1489388), (uint)PaneManagerContextEditor.SaveLine(1489392), (uint)PaneManagerContextEditor.SaveLine(1489396), (uint)PaneManagerContextEditor.SaveLine(1489400)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1489404));
            result[PaneManagerContextEditor.SaveLine(1489408)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1489412), (uint)PaneManagerContextEditor.SaveLine(1489416), (uint)PaneManagerContextEditor.SaveLine(1489420), (uint)PaneManagerContextEditor.SaveLine(1489424)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1489428));
            result[PaneManagerContextEditor.SaveLine(1489432)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1489436), (uint)PaneManagerContextEditor.SaveLine(1489440), (uint)PaneManagerContextEditor.SaveLine(1489444), (uint)PaneManagerContextEditor.SaveLine(1489448)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1489452));
            result[PaneManagerContextEditor.SaveLine(1489456)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1489460), (uint)PaneManagerContextEditor.SaveLine(1489464), (uint)PaneManagerContextEditor.SaveLine(1489468), (uint)PaneManagerContextEditor.SaveLine(1489472)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1489476));
            result[PaneManagerContextEditor.SaveLine(1489480)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1489484), (uint)PaneManagerContextEditor.SaveLine(1489488), (uint)PaneManagerContextEditor.SaveLine(1489492), (uint)PaneManagerContextEditor.SaveLine(1489496)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1489500));
            result[PaneManagerContextEditor.SaveLine(1489504)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1489508), (uint)PaneManagerContextEditor.SaveLine(1489512), (uint)PaneManagerContextEditor.SaveLine(1489516), (uint)PaneManagerContextEditor.SaveLine(1489520)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1489524));
            result[PaneManagerContextEditor.SaveLine(1489528)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1489532), (uint)PaneManagerContextEditor.SaveLine(1489536), (uint)PaneManagerContextEditor.SaveLine(1489540), (uint)PaneManagerContextEditor.SaveLine(1489544)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1489548));
            result[PaneManagerContextEditor.SaveLine(1489552)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1489556), (uint)PaneManagerContextEditor.SaveLine(1489560), (uint)PaneManagerContextEditor.SaveLine(1489564), (uint)PaneManagerContextEditor.SaveLine(1489568)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1489572));
            result[PaneManagerContextEditor.SaveLine(1489576)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1489580), (uint)PaneManagerContextEditor.SaveLine(1489584), (uint)PaneManagerContextEditor.SaveLine(1489588), (uint)PaneManagerContextEditor.SaveLine(1489592)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1489596));
            result[PaneManagerContextEditor.SaveLine(1489600)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1489604), (uint)PaneManagerContextEditor.SaveLine(1489608), (uint)PaneManagerContextEditor.SaveLine(1489612), (uint)PaneManagerContextEditor.SaveLine(1489616)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1489620));
            result[PaneManagerContextEditor.SaveLine(1489624)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1489628), (uint)PaneManagerContextEditor.SaveLine(1489632), (uint)PaneManagerContextEditor.SaveLine(1489636), (uint)PaneManagerContextEditor.SaveLine(1489640)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1489644));
            result[PaneManagerContextEditor.SaveLine(1489648)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1489652), (uint)PaneManagerContextEditor.SaveLine(1489656), (uint)PaneManagerContextEditor.SaveLine(1489660), (uint)PaneManagerContextEditor.SaveLine(1489664)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1489668));
            result[PaneManagerContextEditor.SaveLine(1489672)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1489676), (uint)PaneManagerContextEditor.SaveLine(1489680), (uint)PaneManagerContextEditor.SaveLine(1489684), (uint)PaneManagerContextEditor.SaveLine(1489688)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1489692));
            // The field receives the array only after every slot has been written, so readers get
            // either no table or the complete one.
            EmulatorHelper.keywordsLength = result;
        }

        /// <summary>
        /// Register steps on lineAvailable.ExitAssistant in a fixed order. HidePartition first
        /// receives a MethodSerializer, and then two CopyLine calls follow. After that,
        /// HidePartition switches to a DirectoryService for the first group of table entries and to
        /// a PaneType for the rest. Each JoinEmulator call therefore follows whatever object was
        /// passed to HidePartition most recently. Reordering these calls changes which object each
        /// entry is registered after.
        /// </summary>
        internal override void ExtractTemplate(StubLoader lineAvailable)
        {
            lineAvailable.ExitAssistant.HidePartition(new MethodSerializer());
            lineAvailable.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1489020), (uint)PaneManagerContextEditor.SaveLine(1489024), (uint)PaneManagerContextEditor.SaveLine(1489028), (uint)PaneManagerContextEditor.SaveLine(1489032)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1489036), (uint)PaneManagerContextEditor.SaveLine(1489040));
            lineAvailable.ExitAssistant.CopyLine(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1489044), (uint)PaneManagerContextEditor.SaveLine(1489048), (uint)PaneManagerContextEditor.SaveLine(1489052), (uint)PaneManagerContextEditor.SaveLine(1489056)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1489060), (uint)PaneManagerContextEditor.SaveLine(1489064));
            // One counter serves both loops. The second loop starts where the first loop stopped,
            // so the bound read at the while test splits the table into two groups. For example,
            // with a start of 0, a step of 1 and a bound of 5, entries 0 to 4 go to the first
            // group and entries 5 onward go to the second.
            int num = PaneManagerContextEditor.SaveLine(1489068);
            lineAvailable.ExitAssistant.HidePartition(new DirectoryService());
            while (num < PaneManagerContextEditor.SaveLine(1489080))
            {
                lineAvailable.ExitAssistant.JoinEmulator(EmulatorHelper.keywordsLength[num].SaveLine, EmulatorHelper.keywordsLength[num].RebuildAddin, (uint)PaneManagerContextEditor.SaveLine(1489072));
                // Only the first group resets HidePartition to null after each entry. Every entry
                // in the second group follows the single PaneType passed before that loop.
                lineAvailable.ExitAssistant.HidePartition(null);
                // This step must be positive, or num never reaches the bound and the loop does not
                // end.
                num += PaneManagerContextEditor.SaveLine(1489076);
            }
            lineAvailable.ExitAssistant.HidePartition(new PaneType());
            // This loop runs to the end of keywordsLength. If the first loop already reached or
            // passed that length, nothing is registered here.
            while (num < EmulatorHelper.keywordsLength.Length)
            {
                lineAvailable.ExitAssistant.JoinEmulator(EmulatorHelper.keywordsLength[num].SaveLine, EmulatorHelper.keywordsLength[num].RebuildAddin, (uint)PaneManagerContextEditor.SaveLine(1489084));
                num += PaneManagerContextEditor.SaveLine(1489088);
            }
        }

        /// <summary>
        /// Passes one four-part AttachDrive value to ReplaceTextFile, then gives HidePartition a
        /// new PluginManager.AspectSite, in that order.
        /// </summary>
        internal override void OpenQueue(StubLoader lineAvailable)
        {
            lineAvailable.ExitAssistant.ReplaceTextFile(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1489092), (uint)PaneManagerContextEditor.SaveLine(1489096), (uint)PaneManagerContextEditor.SaveLine(1489100), (uint)PaneManagerContextEditor.SaveLine(1489104)));
            lineAvailable.ExitAssistant.HidePartition(new PluginManager.AspectSite());
        }

        /// <summary>
        /// The returned StubScope wraps the given MethodHelper. ExtractOutline later reads it back
        /// from EditBuilder.
        /// </summary>
        internal override object TestOutline(MethodHelper lineAvailable)
        {
            return new StubScope(lineAvailable);
        }

        internal override void ExtractOutline(MethodHelper lineAvailable, PackageSettings managerInitialized, NetworkDictionary activeMessage)
        {
            // The `as` cast yields null instead of throwing when EditBuilder holds some other
            // type.
            StubScope stubScope = lineAvailable.EditBuilder as StubScope;
            // SortRegistry receives the original three arguments unchanged.
            this.SortRegistry(lineAvailable, managerInitialized, activeMessage);
        }

        /// <summary>
        /// Four specific keys get fixed answers from this override, and every other key is passed
        /// to ServerConverter.ReplaceTextFile.
        /// </summary>
        internal override bool AddAspect(MethodSettings lineAvailable, int managerInitialized, out int activeMessage, out int lastPropStore)
        {
            // Both out values get the same preset first, because C# requires them to be assigned
            // on every return path. The four fixed-answer branches return with this preset.
            activeMessage = (lastPropStore = PaneManagerContextEditor.SaveLine(1489108));
            int num = managerInitialized;
            // Comparing with a pivot first means each key needs at most two equality checks. A key
            // that matches neither value in its half falls through to ServerConverter.
            if (num <= PaneManagerContextEditor.SaveLine(1489112))
            {
                if (num == PaneManagerContextEditor.SaveLine(1489116))
                {
                    return PaneManagerContextEditor.SaveLine(1489132) != 0;
                }
                if (num == PaneManagerContextEditor.SaveLine(1489120))
                {
                    return PaneManagerContextEditor.SaveLine(1489136) != 0;
                }
            }
            else
            {
                if (num == PaneManagerContextEditor.SaveLine(1489124))
                {
                    return PaneManagerContextEditor.SaveLine(1489140) != 0;
                }
                if (num == PaneManagerContextEditor.SaveLine(1489128))
                {
                    return PaneManagerContextEditor.SaveLine(1489144) != 0;
                }
            }
            // In this fallback, ServerConverter assigns both out values itself.
            return ServerConverter.ReplaceTextFile(lineAvailable, managerInitialized, out activeMessage, out lastPropStore);
        }

        internal override bool DeployNode(MethodSettings lineAvailable, int managerInitialized, int activeMessage, out int lastPropStore)
        {
            // This preset is what the out value holds when the first fixed answer is returned.
            lastPropStore = PaneManagerContextEditor.SaveLine(1489148);
            // Any key for which AddinContext.RemoveGroup accepts the ServerConverter.DisposeMethod
            // result is settled here, before the key-specific test.
            if (AddinContext.RemoveGroup(ServerConverter.DisposeMethod(managerInitialized)))
            {
                return PaneManagerContextEditor.SaveLine(1489152) != 0;
            }
            // When managerInitialized differs from the key, the test is a fixed answer read from
            // SaveLine. When it equals the key, the test passes only if activeMessage equals a
            // second value. A pass replaces the out value and returns.
            if ((long)managerInitialized != (long)PaneManagerContextEditor.SaveLine(1489156) ? PaneManagerContextEditor.SaveLine(1489164) != 0 : (long)activeMessage == (long)PaneManagerContextEditor.SaveLine(1489160))
            {
                lastPropStore = PaneManagerContextEditor.SaveLine(1489168);
                return PaneManagerContextEditor.SaveLine(1489172) != 0;
            }
            // Any case not settled above is answered by ServerConverter.HidePartition.
            return ServerConverter.HidePartition(lineAvailable, managerInitialized, activeMessage, out lastPropStore);
        }

        internal override void QuoteWindow(MethodHelper lineAvailable, PackageSettings managerInitialized, NetworkDictionary activeMessage)
        {
            // The count comes from ExitToolbar, not from the array's length. OrderComponent must
            // therefore hold at least that many items, or the loop throws
            // IndexOutOfRangeException.
            int count = managerInitialized.ExitToolbar;
            VectorTree[] piper = managerInitialized.OrderComponent;
            for (int i = PaneManagerContextEditor.SaveLine(1489176); i < count; i += PaneManagerContextEditor.SaveLine(1489180))
            {
                this.CleanPackage(piper[i]);
            }
        }

        /// <summary>
        /// Derives both per-item fields from JoinEmulator through ImageAttribute.EditView. The low
        /// part is masked into SelectMenuItem and the high part is shifted into DisableAssistant,
        /// and each is truncated to a byte. If the mask were 0xFF and the shift 8, for example, a
        /// result of 0x1203 would give 0x03 and 0x12.
        /// </summary>
        private void CleanPackage(VectorTree lineAvailable)
        {
            int num = lineAvailable.JoinEmulator;
            int text = ImageAttribute.EditView(num);
            lineAvailable.SelectMenuItem = (byte)(text & PaneManagerContextEditor.SaveLine(1489184));
            lineAvailable.DisableAssistant = (byte)(text >> PaneManagerContextEditor.SaveLine(1489188));
        }

        /// <summary>
        /// A glyph for which FormatTeltanex is true takes the table's fixed answer, without looking
        /// at its class byte. Otherwise the test passes when the class bit is in the mask.
        /// </summary>
        internal static bool SaveMemory(VectorTree lineAvailable, int managerInitialized)
        {
            if (lineAvailable.FormatTeltanex())
            {
                return PaneManagerContextEditor.SaveLine(1489192) != 0;
            }
            // The uint casts make the comparison unsigned, so an AND result with the sign bit set
            // counts as large rather than negative.
            return (uint)(PackageTable.ReplaceComponent(lineAvailable.SelectMenuItem) & managerInitialized) > (uint)PaneManagerContextEditor.SaveLine(1489196);
        }

        /// <summary>
        /// The mask ORs two PackageTable.AttachDrive values, so an item passes when its class
        /// matches either of them.
        /// </summary>
        internal static bool AttachSymbol(VectorTree lineAvailable)
        {
            return EmulatorHelper.SaveMemory(lineAvailable, PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1489200)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1489204)));
        }

        /// <summary>
        /// The same test as AttachSymbol, except that the mask here ORs seven
        /// PackageTable.AttachDrive values, so a class matching any one of them passes.
        /// </summary>
        internal static bool CleanOptions(VectorTree lineAvailable)
        {
            return EmulatorHelper.SaveMemory(lineAvailable, PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1489208)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1489212)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1489216)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1489220)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1489224)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1489228)) | PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1489232)));
        }

        /// <summary>
        /// The mask here is a single PackageTable.AttachDrive value, so only items of that one
        /// class pass, apart from the fixed answer SaveMemory gives first.
        /// </summary>
        internal static bool SaveComponent(VectorTree lineAvailable)
        {
            return EmulatorHelper.SaveMemory(lineAvailable, PackageTable.AttachDrive(PaneManagerContextEditor.SaveLine(1489236)));
        }

        /// <summary>
        /// Orders items by the DisableAssistant byte that CleanPackage writes.
        /// </summary>
        internal class CommandAttribute : IComparer<VectorTree>
        {
            public int Compare(VectorTree x, VectorTree y)
            {
                int num = x.DisableAssistant;
                int num2 = y.DisableAssistant;
                // Equal keys take the same branch as x being smaller, so for equal items the
                // result is always the one returned when x is less than y.
                if (num <= num2)
                {
                    return PaneManagerContextEditor.SaveLine(2978030);
                }
                return PaneManagerContextEditor.SaveLine(2978026);
            }
        }
    }
}
