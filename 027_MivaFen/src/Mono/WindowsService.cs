/*
 * Performs glyph substitution on a shaping buffer. Three StreamSettings subclasses each map the
 * current glyph through a coverage table, then replace it with one glyph (by delta or by array),
 * with a list of glyphs, or with a single glyph that consumes a matched run while renumbering the
 * glyphs between and after it. StreamSettings supplies false defaults, so a subclass that
 * overrides only AddOutline answers false to ListPage. DialogScope builds per-glyph records from
 * an int array by decoding a packed property byte for each. MethodInfo and ClientSite are bounded
 * stacks of small records that drop pushes instead of growing.
 */
using System.Collections.Generic;

namespace MivaFen.Mono
{
    /// <summary>
    /// Ligature-substitution lookup: for each coverage index, table holds an array of DomainTree
    /// entries, each with a component list (FreeAction) and an output glyph (CleanNetwork).
    /// </summary>
    internal class AddinDesigner : StreamSettings
    {
        private ProcessCollection table;

        internal AddinDesigner(ProcessCollection source)
        {
            table = source;
        }

        /// <summary>
        /// Returns true when the sequence's glyph at DisposeMethod is covered and some entry's
        /// components equal sequence elements 1..SelectTreeNode-1. Entries are tried in order, and
        /// the first match ends the search.
        /// </summary>
        public override bool ListPage(WindowSet sequence)
        {
            // DisposeGroup returns -1 for an uncovered glyph; any other value indexes
            // ReplaceRegistry.
            int coverageIndex = table.UncheckBitmap.DisposeGroup(sequence.DisconnectFile[sequence.DisposeMethod]);
            if (coverageIndex == -1)
            {
                return false;
            }

            DomainTree[] ligatures = table.ReplaceRegistry[coverageIndex];

            for (int i = 0; i < ligatures.Length; ++i)
            {
                if (MatchesSequence(sequence, ligatures[i]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tries each entry for the current glyph in table order and stops at the first one
        /// ApplyLigature accepts, so earlier entries win over later ones that would also match.
        /// </summary>
        public override bool AddOutline(SolutionDesigner context)
        {
            QueueProvider current = context.CloneReference.IncreasePackage();
            int coverageIndex = table.UncheckBitmap.DisposeGroup(current.ResolveActivity);
            if (coverageIndex == -1)
            {
                return false;
            }
            DomainTree[] ligatures = table.ReplaceRegistry[coverageIndex];

            for (int i = 0; i < ligatures.Length; ++i)
            {
                if (ApplyLigature(context, ligatures[i]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Length must match exactly. A 3-glyph sequence matches only a 2-component entry, and
        /// element i is compared with component i-1 because element 0 is the covered glyph.
        /// </summary>
        private bool MatchesSequence(WindowSet sequence, DomainTree ligature)
        {
            if (sequence.SelectTreeNode != ligature.FreeAction.Length + 1)
            {
                return false;
            }

            for (int i = 1; i < sequence.SelectTreeNode; ++i)
            {
                if (sequence.DisconnectFile[i] != ligature.FreeAction[i - 1])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// An entry with no components replaces the current glyph directly. Otherwise the
        /// components must be matched after it before anything is replaced.
        /// </summary>
        private bool ApplyLigature(SolutionDesigner context, DomainTree ligature)
        {
            if (ligature.FreeAction.Length == 0)
            {
                context.AddWindow(ligature.CleanNetwork);
                return true;
            }

            // markCount, matchEnd and the 64-slot matchPositions array are read back after
            // ExitActivity returns. positions[0] is used as the covered glyph and positions[1..n]
            // as the components.
            int[] markCount = new int[1];
            int matchEnd = 0;
            int[] matchPositions = new int[64];
            if (!VectorService.ExitActivity(context, ligature.FreeAction.Length, ligature.FreeAction, 0,
                new VectorService.ProcessDesigner(), null, ref matchEnd, matchPositions, markCount))
            {
                // Before reporting false, the span from the cursor up to matchEnd is passed to
                // QuoteNode.
                context.CloneReference.QuoteNode(context.CloneReference.CloseDockingPane, matchEnd);
                return false;
            }
            // Once the match succeeds the lookup reports true, whatever ReplaceComponents returns.
            bool applied = ReplaceComponents(context, ligature.FreeAction.Length, matchPositions, matchEnd, ligature.CleanNetwork, markCount[0]);
            return true;
        }

        /// <summary>
        /// Emits ligatureGlyph for the covered glyph, then walks the buffer up to each matched
        /// component. Glyphs lying between components go through buffer.GenerateContext(), while
        /// each component is stepped over without it.
        /// </summary>
        private bool ReplaceComponents(SolutionDesigner context, int componentCount, int[] positions, int matchEnd, int ligatureGlyph, int markCount)
        {
            TeltanexTree buffer = context.CloneReference;
            // ResolveQueue is applied to the whole matched span, from the cursor to matchEnd,
            // before any glyph moves.
            buffer.ResolveQueue(buffer.CloseDockingPane, matchEnd);
            // The result is a base or a mark only when the first glyph passes that test and every
            // component passes ResolveEmulator. A single failing component clears both flags.
            bool isBase = buffer.ClearServer[positions[0]].ChangeComponent();
            bool isMark = buffer.ClearServer[positions[0]].ResolveEmulator();

            for (int i = 0; i < componentCount; ++i)
            {
                if (!buffer.ClearServer[positions[i + 1]].ResolveEmulator())
                {
                    isBase = false;
                    isMark = false;
                    break;
                }
            }

            // Component numbering happens only when the result is neither kind. In that case the
            // output gets flag 4 and a fresh nonzero id.
            bool tracksComponents = !isBase && !isMark;

            QueueProvider current = buffer.IncreasePackage();
            int flags = tracksComponents ? 4 : 0;
            // The new ligature id is masked to 3 bits, so it wraps within 1..7 and 0 is skipped. Id 0 is the "no
            // ligature" value that the trailing-mark check further down tests for.
            int ligatureId = tracksComponents ? buffer.TestMenuItem() & 7 : 0;
            if (tracksComponents && ligatureId == 0)
            {
                ligatureId = buffer.TestMenuItem() & 7;
            }

            // The first glyph's own id and component count seed the running totals before it is
            // replaced.
            int lastLigatureId = current.UncheckDomain();
            int lastComponentCount = current.UpdateNetwork();
            int totalComponents = lastComponentCount;
            if (tracksComponents)
            {
                // The match's markCount is passed with the new id, and when AllocateMethod reports
                // 12, EnableAssembly(7) is called.
                current.GenerateContext(ligatureId, markCount);

                if (current.AllocateMethod() == 12)
                {
                    current.EnableAssembly(7);
                }
            }
            context.FreeServer(ligatureGlyph, flags);

            for (int i = 0; i < componentCount; ++i)
            {
                current = buffer.IncreasePackage();

                while (buffer.CloseDockingPane < positions[i + 1])
                {
                    if (tracksComponents)
                    {
                        int component = current.RemoveDomain();
                        if (component == 0)
                        {
                            component = lastComponentCount;
                        }
                        // Glyphs attached to the previous component keep their relative number,
                        // shifted by the components already counted, and Min clamps numbers above
                        // that component's count. With one-component glyphs, total is 1 after the
                        // first glyph, so a number-0 glyph becomes 1 and gets index 1-1+1 = 1;
                        // after the next component, total is 2 and a following glyph gets index 2.
                        int componentIndex = totalComponents - lastComponentCount + System.Math.Min(component, lastComponentCount);
                        current.DeleteIcon(ligatureId, componentIndex);
                    }
                    buffer.GenerateContext();

                    current = buffer.IncreasePackage();
                }

                // The component's own id and count are read before stepping past it, so the glyphs
                // after it are numbered against it.
                lastLigatureId = current.UncheckDomain();
                lastComponentCount = current.UpdateNetwork();
                totalComponents += lastComponentCount;

                // Steps the cursor past the component without calling GenerateContext, unlike the
                // glyphs before it.
                TeltanexTree target = buffer;
                int position = buffer.CloseDockingPane;
                target.CloseDockingPane = position + 1;
            }

            // Unless the result is a mark, glyphs right after the match that still carry the last
            // component's id and a nonzero number get DeleteIcon with the new id and remapped
            // index. The walk stops at AttachConfig, at a different id, or at number 0.
            if (!isMark)
            {
                if (lastLigatureId != 0)
                {
                    int next = buffer.CloseDockingPane;
                    while (next < buffer.AttachConfig)
                    {
                        if (lastLigatureId != buffer.ClearServer[next].UncheckDomain())
                        {
                            break;
                        }
                        int component = buffer.ClearServer[next].RemoveDomain();
                        if (component == 0)
                        {
                            break;
                        }
                        int componentIndex = totalComponents - lastComponentCount + System.Math.Min(component, lastComponentCount);
                        buffer.ClearServer[next].DeleteIcon(ligatureId, componentIndex);


                        next++;
                    }
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Multiple-substitution lookup: the coverage index selects an int array from CopyMethod whose
    /// glyphs replace the current one.
    /// </summary>
    internal class LineFactory : StreamSettings
    {
        private DockingPaneHelper table;

        internal LineFactory(DockingPaneHelper source)
        {
            table = source;
        }

        /// <summary>
        /// Only a one-glyph sequence can match, and only when its glyph is in coverage.
        /// </summary>
        public override bool ListPage(WindowSet sequence)
        {
            if (sequence.SelectTreeNode == 1)
            {
                return table.UncheckBitmap.GenerateStore(sequence.DisconnectFile[0]);
            }
            return false;
        }

        public override bool AddOutline(SolutionDesigner context)
        {
            int coverageIndex = table.UncheckBitmap.DisposeGroup(context.CloneReference.IncreasePackage().ResolveActivity);
            if (coverageIndex == -1)
            {
                return false;
            }

            return Substitute(context, table.CopyMethod[coverageIndex]);
        }

        /// <summary>
        /// Zero glyphs calls RegisterProcess, and one glyph is a plain replacement; both still
        /// return true. For two or more, each glyph goes to EnableToolbox with the same flags, and
        /// DisconnectToolbar runs once after the loop.
        /// </summary>
        private bool Substitute(SolutionDesigner context, int[] glyphs)
        {
            int count = glyphs.Length;

            if (count == 1)
            {
                context.AddWindow(glyphs[0]);
                return true;
            }
            if (count == 0)
            {
                context.CloneReference.RegisterProcess();
                return true;
            }
            // Flag 2 is set when SaveMenu is true for the glyph being replaced, and that one value
            // goes to every output glyph.
            int flags = (context.CloneReference.IncreasePackage().SaveMenu() ? 2 : 0);
            int ligatureId = context.CloneReference.IncreasePackage().UncheckDomain();

            for (int i = 0; i < count; ++i)
            {
                // When the replaced glyph has id 0, DeleteMethod receives each output's index, so
                // three outputs get 0, 1, 2. IncreasePackage is re-fetched each pass, so the call
                // reaches whichever entry is current at that moment.
                if (ligatureId == 0)
                {
                    context.CloneReference.IncreasePackage().DeleteMethod(i);
                }

                context.EnableToolbox(glyphs[i], flags);
            }

            context.CloneReference.DisconnectToolbar();
            return true;
        }
    }

    /// <summary>
    /// Single-substitution lookup in two forms chosen by ReduceQueue. Form 1 adds a fixed delta and
    /// form 2 indexes an array; any other form replaces nothing and returns false. ListPage is
    /// inherited and returns false.
    /// </summary>
    internal class FileAttribute : StreamSettings
    {
        private OptionsHelper table;

        internal FileAttribute(OptionsHelper source)
        {
            table = source;
        }

        private int GlyphMask()
        {
            return 0x0000FFFF;
        }

        public override bool AddOutline(SolutionDesigner context)
        {
            bool applied = false;
            QueueProvider current = context.CloneReference.IncreasePackage();
            int glyph = current.ResolveActivity;
            int coverageIndex = table.UncheckBitmap.DisposeGroup(current.ResolveActivity);
            if (coverageIndex != -1)
            {
                int substitute = -1;
                switch (table.ReduceQueue)
                {
                    case 1:
                        int delta = table.SelectAction;
                        int mask = GlyphMask();
                        // The mask wraps the sum into 0..65535: glyph 10 with delta -3 gives 7,
                        // glyph 0xFFFE with delta 5 gives 0x10003 & 0xFFFF = 3, and a sum of -1
                        // becomes 0xFFFF.
                        substitute = ((glyph + delta) & mask);
                        break;
                    case 2:
                        if (coverageIndex >= 0)
                        {
                            // An index past the array leaves substitute at -1, so nothing is
                            // replaced.
                            if (coverageIndex < table.ProcessDomain.Length)
                            {
                                substitute = table.ProcessDomain[coverageIndex];
                            }
                        }
                        break;
                }
                if (substitute != -1)
                {
                    context.AddWindow(substitute);
                    applied = true;
                }
            }
            return applied;
        }
    }

    /// <summary>
    /// Default lookup: both operations return false unless a subclass overrides them.
    /// </summary>
    internal class StreamSettings : TeltanexInfo
    {
        public StreamSettings()
        {
        }

        public virtual bool AddOutline(SolutionDesigner context)
        {
            return false;
        }

        public virtual bool ListPage(WindowSet sequence)
        {
            return false;
        }
    }

    /// <summary>
    /// Mutable state for one run over an int array. ReduceResource fills it, and every field is
    /// exposed through a read-write property.
    /// </summary>
    internal class DialogScope
    {
        private ConfigLoader state;
        private int start;
        private long position;
        private XmlFileInvoker source;
        private int index;
        private int length;
        private RegistryFactory[] items;
        private DriveResolver firstResolver;
        private DriveResolver secondResolver;
        private ToolbarTree firstTree;
        private ToolbarTree secondTree;
        private int selection;
        private string text;
        private int depth;

        public DialogScope()
        {
        }

        internal ConfigLoader ResolveActivity
        {
            get => state;
            set => state = value;
        }

        internal int UncheckGroup
        {
            get => start;
            set => start = value;
        }

        internal long FindPlugin
        {
            get => position;
            set => position = value;
        }

        internal XmlFileInvoker DisableDevice
        {
            get => source;
            set => source = value;
        }

        internal int NavigateLine
        {
            get => index;
            set => index = value;
        }

        internal int ExitActivity
        {
            get => length;
            set => length = value;
        }

        internal RegistryFactory[] CloneReference
        {
            get => items;
            set => items = value;
        }

        internal DriveResolver TestAction
        {
            get => firstResolver;
            set => firstResolver = value;
        }

        internal DriveResolver ListBuilder
        {
            get => secondResolver;
            set => secondResolver = value;
        }

        internal ToolbarTree NavigatePage
        {
            get => firstTree;
            set => firstTree = value;
        }

        internal ToolbarTree CleanSolution
        {
            get => secondTree;
            set => secondTree = value;
        }

        internal int SortBuilder
        {
            get => selection;
            set => selection = value;
        }

        internal string ClearServer
        {
            get => text;
            set => text = value;
        }

        internal int AttachConfig
        {
            get => depth;
            set => depth = value;
        }

        /// <summary>
        /// Starts at index 0 with length equal to the array, selection -1, and no resolvers, trees
        /// or text. AttachConfig is not set and stays 0, which makes MethodInfo's stack limit 2 for
        /// a fresh scope.
        /// </summary>
        internal static DialogScope ReduceResource(int[] glyphs, XmlFileInvoker source)
        {
            DialogScope scope = new DialogScope();

            RegistryFactory[] items = CreateItems(glyphs);

            scope.state = ConfigLoader.firstNode;
            scope.position = 0;
            scope.start = 0;


            scope.source = source;
            scope.index = 0;
            scope.length = glyphs.Length;


            scope.items = items;
            scope.firstResolver = null;
            scope.secondResolver = null;
            scope.firstTree = null;
            scope.secondTree = null;
            scope.selection = -1;
            scope.text = null;

            return scope;
        }

        /// <summary>
        /// Builds one record per input value, in input order, storing its array position in both
        /// CloneReference and TestAction.
        /// </summary>
        private static RegistryFactory[] CreateItems(int[] glyphs)
        {
            RegistryFactory[] items = new RegistryFactory[glyphs.Length];

            for (int i = 0; i < items.Length; ++i)
            {
                items[i] = new RegistryFactory();
                items[i].DeleteNode = glyphs[i];
                // The byte packs bits 0-4 as a category, bits 5-6 as an offset size, and bit 7 as
                // its sign. Shift binds tighter than &, so info >> 5 & 3 reads bits 5-6. For
                // example, 0xA3 yields category 3, offset 1 and sign bit 1, so FindPlugin becomes
                // the value minus 1 with direction firstNode.
                byte info = TemplateFactory.FindPlugin(glyphs[i]);

                items[i].CloneTextFile = (DriveDictionary)(info & 0x1F);
                int offset = info >> 5 & 3;
                // With offset 0, FindPlugin and DisableDevice keep their defaults.
                if (offset != 0)
                {
                    int negative = info >> 7 & 1;
                    int sign = 1;
                    MenuConverter direction = MenuConverter.syncObjectHandle;
                    if (negative == 1)
                    {
                        sign = -1;
                        direction = MenuConverter.firstNode;
                    }

                    offset = sign * offset;
                    items[i].FindPlugin = glyphs[i] + offset;
                    items[i].DisableDevice = direction;
                }

                items[i].ReplaceGroup = items[i].CloneTextFile;
                items[i].ResolveActivity = false;
                items[i].UncheckGroup = false;
                // Two categories set ResolveActivity and three others set UncheckGroup; every
                // other category leaves both false.
                if (items[i].CloneTextFile == DriveDictionary.nodePosition || items[i].CloneTextFile == DriveDictionary.lastCaption)
                {
                    items[i].ResolveActivity = true;
                }
                else if (items[i].CloneTextFile == DriveDictionary.valuesSet || items[i].CloneTextFile == DriveDictionary.containerLength || items[i].CloneTextFile == DriveDictionary.nextGenerator)
                {
                    items[i].UncheckGroup = true;
                }

                items[i].NavigateLine = 0;
                items[i].ExitActivity = 0;
                items[i].CloneReference = i;
                items[i].TestAction = i;
            }
            return items;
        }
    }

    /// <summary>
    /// Bounded stack of ActivatorService entries. Register and DeployDatabase only build entries,
    /// and AddOutline is what pushes them.
    /// </summary>
    internal class MethodInfo
    {
        private Stack<ActivatorService> stack;

        internal MethodInfo()
        {
            stack = new Stack<ActivatorService>();
        }

        internal int CloneDirectory => stack.Count;


        internal ActivatorService Register(int value, MenuContext context)
        {
            return new ActivatorService
            {
                DeployDatabase = value,
                AddOutline = context,
                ListPage = false
            };
        }

        internal ActivatorService DeployDatabase(int value, MenuContext context, bool flag)
        {
            return new ActivatorService
            {
                DeployDatabase = value,
                AddOutline = context,
                ListPage = flag
            };
        }

        /// <summary>
        /// Pushes only while the stack holds fewer than AttachConfig + 2 entries; otherwise the
        /// entry is silently discarded. With AttachConfig 0, the third push is dropped.
        /// </summary>
        internal void AddOutline(DialogScope scope, ActivatorService entry)
        {
            if (stack.Count < scope.AttachConfig + 2)
            {
                stack.Push(entry);
            }
        }

        /// <summary>
        /// Returns null instead of throwing when empty. DisconnectFile does the same but leaves the
        /// entry in place.
        /// </summary>
        internal ActivatorService ListPage()
        {
            ActivatorService top = null;
            if (stack.Count > 0)
            {
                top = stack.Pop();
            }
            return top;
        }

        internal ActivatorService DisconnectFile()
        {
            ActivatorService top = null;

            if (stack.Count > 0)
            {
                top = stack.Peek();
            }
            return top;
        }
    }

    internal class ActivatorService
    {
        private int value;
        private MenuContext context;
        private bool flag;

        public ActivatorService()
        {
        }

        internal int DeployDatabase
        {
            get => this.value;

            set => this.value = value;
        }

        internal MenuContext AddOutline
        {
            get => context;

            set => context = value;
        }

        internal bool ListPage
        {
            get => flag;

            set => flag = value;
        }
    }

    /// <summary>
    /// Fixed pool of 63 pairs used as a stack. count marks the top, and records above it stay
    /// allocated for reuse.
    /// </summary>
    internal class ClientSite
    {
        private StoreLayout[] items;
        private int count;

        internal ClientSite()
        {
            items = new StoreLayout[63];

            count = 0;
        }

        /// <summary>
        /// Returns 1 after storing the pair, or 0 with nothing changed once 63 are held. A record
        /// left by an earlier pop is overwritten rather than reallocated.
        /// </summary>
        internal int Register(int first, int second)
        {
            if (count < 63)
            {
                if (items[count] == null)
                {
                    items[count] = new StoreLayout();
                }
                items[count].Register = first;
                items[count].DeployDatabase = second;


                count++;
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Pops amount entries, clamping at empty: with 5 held, popping 7 leaves 0.
        /// </summary>
        internal void DeployDatabase(int amount)
        {
            if (count > amount)
            {
                count -= amount;
            }
            else
            {
                count = 0;
            }
        }

        /// <summary>
        /// Offset counts back from the top, so 1 gives the newest entry: with 3 held, offset 1
        /// reads slot 2. Returns 0 and leaves item untouched when offset exceeds count.
        /// </summary>
        internal int AddOutline(ref StoreLayout item, int offset)
        {
            int index = count - offset;
            if (index >= 0)
            {
                item = items[index];
                return 1;
            }
            return 0;
        }
    }

    /// <summary>
    /// Pair of ints written by ClientSite.Register, the first into Register and the second into
    /// DeployDatabase.
    /// </summary>
    internal class StoreLayout
    {
        private int first;
        private int second;

        public StoreLayout()
        {
        }

        internal int Register
        {
            get => first;

            set => first = value;
        }

        internal int DeployDatabase
        {
            get => second;
            set => second = value;
        }
    }
}
