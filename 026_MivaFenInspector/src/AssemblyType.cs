/*
 * AssemblyType fills a StoreInfo from PaneScopeAspectDesigner.HideSolution values, writes a fixed
 * outline into a window, and assigns a command to every item of a MenuConverter. DisposeOutline
 * emits entries in a set order through window.DetachControl and walks the static childVersion
 * table, using JoinRegistry to pick a flag for each entry in one mode. IncreaseDevice runs
 * PrintEmulator, which walks the GroupLayout.firstContainer transition table over leading context
 * entries, the converter's own items and trailing context entries. In one mode it then runs
 * OpenControl. Last, it ORs a domain.Join mask into each item's BuildFile, picked by the
 * FreeCommand just assigned, so this order of steps is required.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using MivaFen.Inspector.Properties;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010;
using System.Security;
using ActiproSoftware.SyntaxEditor;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Core;
using System.Security.Cryptography;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraSplashScreen;


namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents assembly type
    /// </summary>
    internal partial class AssemblyType : StoreInfo
    {
        /// <summary>
        /// Built once by the static constructor, with each slot packed from four parts by
        /// QueueCollection.ReduceAspect, and read by index in DisposeOutline, whose loop bounds
        /// must stay inside its length.
        /// </summary>
        private static uint[] childVersion;
        /// <summary>
        /// Filled in the static constructor and searched with Array.IndexOf by FreeDisk, so only
        /// membership matters, not order.
        /// </summary>
        private static int[] sessionInstance;

        /// <summary>
        /// Creates instance and initializes it
        /// </summary>
        internal AssemblyType()
        {
            // Each flag is true exactly when its HideSolution value is nonzero; the constructor
            // has no other input, so every instance starts with the same settings.
            this.queryHeader = PaneScopeAspectDesigner.HideSolution(1498035) != 0;
            this.addressMap = PaneScopeAspectDesigner.HideSolution(1498039) != 0;
            this.timer = PaneScopeAspectDesigner.HideSolution(1498043) != 0;
            this.managerInstance = PaneScopeAspectDesigner.HideSolution(1498047) != 0;
            this.previousContainer = PaneScopeAspectDesigner.HideSolution(1498051) != 0;
            this.generatorCache = PaneScopeAspectDesigner.HideSolution(1498055) != 0;
            this.userDataID = PaneScopeAspectDesigner.HideSolution(1498059) != 0;
            this.lockAvailable = PaneScopeAspectDesigner.HideSolution(1498063) != 0;
            this.handler = PaneScopeAspectDesigner.HideSolution(1498067) != 0;
            // These two fields take the raw HideSolution integer through a cast instead of a
            // nonzero test.
            this.currentNode = (BookmarkSerializer)PaneScopeAspectDesigner.HideSolution(1498071);
            this.activeAddress = (AddinList)PaneScopeAspectDesigner.HideSolution(1498075);
        }

        /// <summary>
        /// Initializes static tables
        /// </summary>
        static AssemblyType()
        {
            // The array length and each slot index come from HideSolution. An index at or past the
            // length would throw during type initialization and leave AssemblyType unusable
            // afterwards.
            uint[] versions = new uint[PaneScopeAspectDesigner.HideSolution(1498079)];
            // QueueCollection.ReduceAspect combines four uint parts into one table entry; the same
            // pattern repeats for each of the seven slots.
            versions[PaneScopeAspectDesigner.HideSolution(1498083)] = QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1498087), (uint)PaneScopeAspectDesigner.HideSolution(1498091), (uint)PaneScopeAspectDesigner.HideSolution(1498095), (uint)PaneScopeAspectDesigner.HideSolution(1498099));
            versions[PaneScopeAspectDesigner.HideSolution(1498103)] = QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1498107), (uint)PaneScopeAspectDesigner.HideSolution(1498111), (uint)PaneScopeAspectDesigner.HideSolution(1498115), (uint)PaneScopeAspectDesigner.HideSolution(1498119));
            versions[PaneScopeAspectDesigner.HideSolution(1498123)] = QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1498127), (uint)PaneScopeAspectDesigner.HideSolution(1498131), (uint)PaneScopeAspectDesigner.HideSolution(1498135), (uint)PaneScopeAspectDesigner.HideSolution(1498139));
            versions[PaneScopeAspectDesigner.HideSolution(1498143)] = QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1498147), (uint)PaneScopeAspectDesigner.HideSolution(1498151), (uint)PaneScopeAspectDesigner.HideSolution(1498155), (uint)PaneScopeAspectDesigner.HideSolution(1498159));
            versions[PaneScopeAspectDesigner.HideSolution(1498163)] = QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1498167), (uint)PaneScopeAspectDesigner.HideSolution(1498171), (uint)PaneScopeAspectDesigner.HideSolution(1498175), (uint)PaneScopeAspectDesigner.HideSolution(1498179));
            versions[PaneScopeAspectDesigner.HideSolution(1498183)] = QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1498187), (uint)PaneScopeAspectDesigner.HideSolution(1498191), (uint)PaneScopeAspectDesigner.HideSolution(1498195), (uint)PaneScopeAspectDesigner.HideSolution(1498199));
            versions[PaneScopeAspectDesigner.HideSolution(1498203)] = QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1498207), (uint)PaneScopeAspectDesigner.HideSolution(1498211), (uint)PaneScopeAspectDesigner.HideSolution(1498215), (uint)PaneScopeAspectDesigner.HideSolution(1498219));
            // The static field is assigned only after every slot is written, so readers never see
            // a partly filled table.
            childVersion = versions;

            // Between allocation and publication the array is only handed to SplitBookmark with a
            // key number, so whatever it holds comes from that call.
            int[] sessions = new int[PaneScopeAspectDesigner.HideSolution(1498223)];
            PaneScopeAspectDesigner.SplitBookmark(sessions, 1498227);
            sessionInstance = sessions;
        }

        /// <summary>
        /// Checks the code against the registered range
        /// </summary>
        /// <param name="code">Code</param>
        /// <returns>Returns true if the code is in range</returns>
        private bool JoinRegistry(uint code)
        {
            // The uint code is cast to int before masking. The cast keeps the bit pattern, so
            // codes above int.MaxValue mask the same way. The masked value and two HideSolution
            // values then go to PaneSettings.OrderPackage, whose result is returned unchanged.
            return PaneSettings.OrderPackage((int)code & PaneScopeAspectDesigner.HideSolution(1497023), PaneScopeAspectDesigner.HideSolution(1497027), PaneScopeAspectDesigner.HideSolution(1497031));
        }

        /// <summary>
        /// Gets the class of the value
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="code">Code</param>
        /// <returns>Returns the class</returns>
        private static int ReduceDockingPane(int value, int code)
        {
            // The kind is first taken from the value alone. The code argument is only consulted on
            // the fallback path below.
            int kind = AssistantSet.RemoveEmulator(value);

            // The kind is compared with a HideSolution value, the comparison is turned into 0 or
            // 1, and that bit is matched against another HideSolution value, which decides whether
            // equality or inequality returns the kind directly.
            if ((kind == PaneScopeAspectDesigner.HideSolution(1497035) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1497039))
            {
                return kind;
            }

            // The category of code is tested against the union of three category bits. Any overlap
            // selects one HideSolution result and no overlap selects the other.
            return (PaneSettings.Publish(code) & (PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1497043)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1497047)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1497051)))) != 0
                ? PaneScopeAspectDesigner.HideSolution(1497059)
                : PaneScopeAspectDesigner.HideSolution(1497055);
        }

        /// <summary>
        /// Checks whether the item is a session item
        /// </summary>
        /// <param name="item">Item</param>
        /// <returns>Returns found value</returns>
        private bool FreeDisk(BitmapInfo item)
        {
            // Array.IndexOf returns -1 when DeployProject is absent from sessionInstance and its
            // position otherwise. That result is compared with a bound, and the 0/1 outcome is
            // matched against another HideSolution value.
            return (Array.IndexOf<int>(sessionInstance, item.DeployProject) < PaneScopeAspectDesigner.HideSolution(1497063) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1497067);
        }

        /// <summary>
        /// Fills the outline
        /// </summary>
        /// <param name="window">Window list</param>
        internal override void DisposeOutline(WindowList window)
        {
            // Every call here targets window.DetachControl in a fixed sequence. Each
            // InsertBookmark entry is built from four packed parts, a flag cast to EmulatorInvoker
            // and a uint. The entries are interleaved with GenerateForm calls that take either a
            // new object or null.
            window.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1497071), (uint)PaneScopeAspectDesigner.HideSolution(1497075), (uint)PaneScopeAspectDesigner.HideSolution(1497079), (uint)PaneScopeAspectDesigner.HideSolution(1497083)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1497087), (uint)PaneScopeAspectDesigner.HideSolution(1497091));
            window.DetachControl.GenerateForm(new StubLoader());
            window.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1497095), (uint)PaneScopeAspectDesigner.HideSolution(1497099), (uint)PaneScopeAspectDesigner.HideSolution(1497103), (uint)PaneScopeAspectDesigner.HideSolution(1497107)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1497111), (uint)PaneScopeAspectDesigner.HideSolution(1497115));
            window.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1497119), (uint)PaneScopeAspectDesigner.HideSolution(1497123), (uint)PaneScopeAspectDesigner.HideSolution(1497127), (uint)PaneScopeAspectDesigner.HideSolution(1497131)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1497135), (uint)PaneScopeAspectDesigner.HideSolution(1497139));
            window.DetachControl.GenerateForm(null);

            // Start, bound and step all come from HideSolution. The bound must not exceed
            // childVersion's length, which is also set from HideSolution in the static
            // constructor.
            for (int index = PaneScopeAspectDesigner.HideSolution(1497143); index < PaneScopeAspectDesigner.HideSolution(1497179); index += PaneScopeAspectDesigner.HideSolution(1497175))
            {
                // JoinRegistry is consulted only when window.ReplaceConnection.Publish equals the
                // selected mode value. In any other mode, inRange is the same fixed boolean for
                // every entry.
                bool inRange = (int)window.ReplaceConnection.Publish != PaneScopeAspectDesigner.HideSolution(1497147)
                    ? PaneScopeAspectDesigner.HideSolution(1497155) != 0
                    : (JoinRegistry(childVersion[index]) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1497151);

                // The flag is a base value ORed with one of two extra values chosen by inRange,
                // then cast to EmulatorInvoker. The entry text is the childVersion slot itself.
                window.DetachControl.DeployProject(childVersion[index],
                    (EmulatorInvoker)(PaneScopeAspectDesigner.HideSolution(1497159) | (inRange ? PaneScopeAspectDesigner.HideSolution(1497167) : PaneScopeAspectDesigner.HideSolution(1497163))),
                    (uint)PaneScopeAspectDesigner.HideSolution(1497171));
                // A GenerateForm(null) follows every table entry, and one more follows the loop.
                window.DetachControl.GenerateForm(null);
            }

            window.DetachControl.GenerateForm(null);
            window.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1497183), (uint)PaneScopeAspectDesigner.HideSolution(1497187), (uint)PaneScopeAspectDesigner.HideSolution(1497191), (uint)PaneScopeAspectDesigner.HideSolution(1497195)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1497199), (uint)PaneScopeAspectDesigner.HideSolution(1497203));

            // The same Publish mode test as in the loop decides whether a MenuSite form is added
            // here.
            if ((int)window.ReplaceConnection.Publish == PaneScopeAspectDesigner.HideSolution(1497207))
            {
                window.DetachControl.GenerateForm(new MenuSite());
            }

            window.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1497211), (uint)PaneScopeAspectDesigner.HideSolution(1497215), (uint)PaneScopeAspectDesigner.HideSolution(1497219), (uint)PaneScopeAspectDesigner.HideSolution(1497223)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1497227), (uint)PaneScopeAspectDesigner.HideSolution(1497231));

            // IncreaseDatabase is asked about one packed value. Its answer, matched against a
            // HideSolution value, decides whether a GenerateForm(null) and one extra entry are
            // inserted.
            if ((window.DetachControl.IncreaseDatabase(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1497235), (uint)PaneScopeAspectDesigner.HideSolution(1497239), (uint)PaneScopeAspectDesigner.HideSolution(1497243), (uint)PaneScopeAspectDesigner.HideSolution(1497247))) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1497251))
            {
                window.DetachControl.GenerateForm(null);
                window.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1497255), (uint)PaneScopeAspectDesigner.HideSolution(1497259), (uint)PaneScopeAspectDesigner.HideSolution(1497263), (uint)PaneScopeAspectDesigner.HideSolution(1497267)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1497271), (uint)PaneScopeAspectDesigner.HideSolution(1497275));
            }

            // The closing three entries are written in every mode.
            window.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1497279), (uint)PaneScopeAspectDesigner.HideSolution(1497283), (uint)PaneScopeAspectDesigner.HideSolution(1497287), (uint)PaneScopeAspectDesigner.HideSolution(1497291)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1497295), (uint)PaneScopeAspectDesigner.HideSolution(1497299));
            window.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1497303), (uint)PaneScopeAspectDesigner.HideSolution(1497307), (uint)PaneScopeAspectDesigner.HideSolution(1497311), (uint)PaneScopeAspectDesigner.HideSolution(1497315)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1497319), (uint)PaneScopeAspectDesigner.HideSolution(1497323));
            window.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1497327), (uint)PaneScopeAspectDesigner.HideSolution(1497331), (uint)PaneScopeAspectDesigner.HideSolution(1497335), (uint)PaneScopeAspectDesigner.HideSolution(1497339)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1497343), (uint)PaneScopeAspectDesigner.HideSolution(1497347));
        }

        /// <summary>
        /// Replaces the template
        /// </summary>
        /// <param name="view">View</param>
        /// <param name="converter">Converter</param>
        /// <param name="invoker">Invoker</param>
        internal override void ReplaceTemplate(ViewQueue view, MenuConverter converter, NetworkInvoker invoker)
        {
            // All three arguments are handed unchanged to OrderAction.
            OrderAction(view, converter, invoker);
        }

        /// <summary>
        /// Processes the items of the converter
        /// </summary>
        /// <param name="view">View</param>
        /// <param name="converter">Converter</param>
        /// <param name="invoker">Invoker</param>
        internal override void IncreaseDevice(ViewQueue view, MenuConverter converter, NetworkInvoker invoker)
        {
            // The cast throws InvalidCastException if view.ChangeNetwork holds another type. The
            // invoker argument is not passed on.
            DomainQueue domain = (DomainQueue)view.ChangeNetwork;
            IncreaseDevice(domain, converter, view.AllocatePane.Publish);
        }

        /// <summary>
        /// Processes the items of the converter
        /// </summary>
        /// <param name="domain">Domain</param>
        /// <param name="converter">Converter</param>
        /// <param name="mode">Mode</param>
        internal static void IncreaseDevice(DomainQueue domain, MenuConverter converter, ImageQueue mode)
        {
            // PrintEmulator must run before the loop below, because the loop reads the FreeCommand
            // values that PrintEmulator writes.
            PrintEmulator(converter);

            // OpenControl runs only in one mode, and only after PrintEmulator, because it copies
            // commands that PrintEmulator has already set.
            if ((int)mode == PaneScopeAspectDesigner.HideSolution(1497395))
            {
                OpenControl(converter);
            }

            // The item count comes from SortActivator rather than the array length, so array slots
            // past that count are left untouched.
            int count = converter.SortActivator;
            BitmapInfo[] items = converter.AllocatePane;

            for (int index = PaneScopeAspectDesigner.HideSolution(1497399); index < count; index += PaneScopeAspectDesigner.HideSolution(1497403))
            {
                // Example: an item whose FreeCommand is 3 gets domain.Join[3] ORed into its
                // BuildFile. domain.Join therefore needs an entry for every command value
                // PrintEmulator or OpenControl can write, or this line throws
                // IndexOutOfRangeException.
                items[index].BuildFile |= domain.Join[(int)items[index].FreeCommand];
            }
        }

        /// <summary>
        /// Assigns the item commands
        /// </summary>
        /// <param name="converter">Converter</param>
        private static void PrintEmulator(MenuConverter converter)
        {
            int count = converter.SortActivator;
            BitmapInfo[] items = converter.AllocatePane;
            // previous tracks the index of the last item that took a transition. state selects the
            // current row of GroupLayout.firstContainer. Both start from HideSolution values.
            int previous = PaneScopeAspectDesigner.HideSolution(1497407);
            int state = PaneScopeAspectDesigner.HideSolution(1497411);

            //leading items
            int index = PaneScopeAspectDesigner.HideSolution(1497415);
            // Leading context entries are scanned up to a bound held in JoinFile. The first entry
            // whose kind is not the skip kind sets the starting state and ends the scan. If every
            // entry is skipped, state keeps its start value.
            while (index < converter.JoinFile[PaneScopeAspectDesigner.HideSolution(1497435)])
            {
                // UpdateIcon holds parallel rows. One row supplies the value, and another supplies
                // a raw code that TemplateProvider.ReplaceConnection turns into the code
                // ReduceDockingPane tests.
                int kind = ReduceDockingPane(converter.UpdateIcon[PaneScopeAspectDesigner.HideSolution(1497419)][index], TemplateProvider.ReplaceConnection(converter.UpdateIcon[PaneScopeAspectDesigner.HideSolution(1497423)][index]));

                if (kind != PaneScopeAspectDesigner.HideSolution(1497427))
                {
                    // The table is indexed first by current state, then by kind. Each
                    // FunctionStack gives the next state in ReduceAspect and command values in
                    // OrderPackage and Publish.
                    GroupLayout.FunctionStack transition = GroupLayout.firstContainer[state][kind];
                    state = transition.ReduceAspect;
                    break;
                }

                index += PaneScopeAspectDesigner.HideSolution(1497431);
            }

            //own items
            int position = PaneScopeAspectDesigner.HideSolution(1497439);
            while (position < count)
            {
                // Each own item is classified from its DeployProject and the code returned by
                // FindBuilder.
                int kind = ReduceDockingPane(items[position].DeployProject, items[position].FindBuilder());

                // Items of the skip kind get a fixed command and leave both state and previous
                // unchanged, so they do not break the run around them.
                if (kind == PaneScopeAspectDesigner.HideSolution(1497443))
                {
                    items[position].FreeCommand = (byte)PaneScopeAspectDesigner.HideSolution(1497447);
                }
                else
                {
                    GroupLayout.FunctionStack transition = GroupLayout.firstContainer[state][kind];

                    // If transition.OrderPackage equals one HideSolution value, replace is a fixed
                    // boolean. Otherwise it depends on whether previous still equals another
                    // HideSolution value.
                    bool replace = transition.OrderPackage == PaneScopeAspectDesigner.HideSolution(1497451)
                        ? PaneScopeAspectDesigner.HideSolution(1497463) != 0
                        : (previous == PaneScopeAspectDesigner.HideSolution(1497455) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1497459);

                    if (replace)
                    {
                        // On replace, the earlier item's command is overwritten with
                        // transition.OrderPackage, and CopyDomain covers the span from previous to
                        // just past the current position.
                        items[previous].FreeCommand = transition.OrderPackage;
                        converter.CopyDomain(previous, position + PaneScopeAspectDesigner.HideSolution(1497467));
                    }
                    else if (previous == PaneScopeAspectDesigner.HideSolution(1497471))
                    {
                        // This branch is taken when previous still matches its tested value.
                        // Whether FindEmulator runs then depends on where kind falls against a
                        // threshold.
                        if ((kind < PaneScopeAspectDesigner.HideSolution(1497475) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1497479))
                        {
                            converter.FindEmulator(PaneScopeAspectDesigner.HideSolution(1497483), position + PaneScopeAspectDesigner.HideSolution(1497487));
                        }
                    }
                    else if (kind >= PaneScopeAspectDesigner.HideSolution(1497491)
                        ? PaneScopeAspectDesigner.HideSolution(1497511) != 0
                        : PaneScopeAspectDesigner.HideSolution(1497495) > state
                            ? PaneScopeAspectDesigner.HideSolution(1497507) != 0
                            : (state > PaneScopeAspectDesigner.HideSolution(1497499) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1497503))
                    {
                        converter.GeneratePage(previous, position + PaneScopeAspectDesigner.HideSolution(1497515));
                    }

                    // Every item that is not of the skip kind ends here. It takes
                    // transition.Publish, becomes previous for the items after it, and advances
                    // state.
                    items[position].FreeCommand = transition.Publish;
                    previous = position;
                    state = transition.ReduceAspect;
                }

                position += PaneScopeAspectDesigner.HideSolution(1497519);
            }

            //trailing items
            int tail = PaneScopeAspectDesigner.HideSolution(1497523);
            // Trailing context entries are scanned the same way, up to a second JoinFile bound, to
            // settle the last pending item.
            while (tail < converter.JoinFile[PaneScopeAspectDesigner.HideSolution(1497575)])
            {
                int kind = ReduceDockingPane(converter.UpdateIcon[PaneScopeAspectDesigner.HideSolution(1497527)][tail], TemplateProvider.ReplaceConnection(converter.UpdateIcon[PaneScopeAspectDesigner.HideSolution(1497531)][tail]));

                if (kind != PaneScopeAspectDesigner.HideSolution(1497535))
                {
                    GroupLayout.FunctionStack transition = GroupLayout.firstContainer[state][kind];

                    if (transition.OrderPackage == PaneScopeAspectDesigner.HideSolution(1497539)
                        ? PaneScopeAspectDesigner.HideSolution(1497551) != 0
                        : (previous == PaneScopeAspectDesigner.HideSolution(1497543) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1497547))
                    {
                        items[previous].FreeCommand = transition.OrderPackage;
                        // The span now ends at SortActivator, the item count, because no own item
                        // follows.
                        converter.CopyDomain(previous, converter.SortActivator);
                    }
                    else if (PaneScopeAspectDesigner.HideSolution(1497555) > state
                        ? PaneScopeAspectDesigner.HideSolution(1497567) != 0
                        : (state > PaneScopeAspectDesigner.HideSolution(1497559) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1497563))
                    {
                        // Here GeneratePage depends only on the state range, because the trailing
                        // entry's kind is not tested against the threshold.
                        converter.GeneratePage(previous, converter.SortActivator);
                    }

                    // Only the first trailing entry that is not of the skip kind is used; later
                    // trailing entries are never examined.
                    return;
                }

                tail += PaneScopeAspectDesigner.HideSolution(1497571);
            }
        }

        /// <summary>
        /// Copies the command of the preceding item to marked items
        /// </summary>
        /// <param name="converter">Converter</param>
        private static void OpenControl(MenuConverter converter)
        {
            // The loop start must be at least the backward offset used below, or the first copy
            // reads a negative index.
            int count = converter.SortActivator;
            BitmapInfo[] items = converter.AllocatePane;

            for (int index = PaneScopeAspectDesigner.HideSolution(1497579); index < count; index += PaneScopeAspectDesigner.HideSolution(1497603))
            {
                // PaneSettings.OrderPackage tests DeployProject against four HideSolution values
                // to mark the items that inherit a command.
                if (PaneSettings.OrderPackage(items[index].DeployProject, PaneScopeAspectDesigner.HideSolution(1497583), PaneScopeAspectDesigner.HideSolution(1497587), PaneScopeAspectDesigner.HideSolution(1497591), PaneScopeAspectDesigner.HideSolution(1497595)))
                {
                    // The copy is done in place while walking forward, so an item that just
                    // received a copied command can itself be the source for a later marked item
                    // within reach of the offset.
                    items[index].FreeCommand = items[index - PaneScopeAspectDesigner.HideSolution(1497599)].FreeCommand;
                }
            }
        }

        /// <summary>
        /// Checks the category of the code
        /// </summary>
        /// <param name="code">Code</param>
        /// <returns>Returns found value</returns>
        private bool ExitStub(int code)
        {
            // Fourteen category bits are ORed together and masked against the category of code.
            // The uint cast makes the comparison unsigned, so a result with the top bit set counts
            // as large, not negative.
            return (uint)(PaneSettings.Publish(code) & (PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1497975)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1497979)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1497983)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1497987)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1497991)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1497995)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1497999)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1498003)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1498007)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1498011)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1498015)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1498019)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1498023)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1498027)))) > (uint)PaneScopeAspectDesigner.HideSolution(1498031);
        }
    }
}
