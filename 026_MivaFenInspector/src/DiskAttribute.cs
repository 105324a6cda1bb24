/*
 * Turns each operator and its operands into a typed operation object and hands it to the shared
 * WindowResolver through ReduceDialog. DiskAttribute, a MemoryLoader, may also hold a nested
 * NodeFactory; the constructor builds it only when the resolver's RemoveGroup flag is set.
 * FindPartition always forwards the operator to that factory first. It then picks one branch by
 * comparing the operator's integer value with numbers returned by
 * PaneManagerContextEditor.SaveLine, and builds the matching object. It takes numbers from the
 * double[] operands, objects from the List<OptionsConverter>, and, for some branches, a pending
 * entry that it reads from and then clears in the nested factory's LoadDrive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Wraps the base MemoryLoader. Every operation object it builds goes to the WindowResolver
    /// given at construction, and no other output is produced.
    /// </summary>
    internal class DiskAttribute : MemoryLoader
    {
        #region Private Fields

        /// <summary>
        /// Nested factory; it stays null unless managerInitialized.RemoveGroup was true at
        /// construction. Inside FindPartition the parameter of the same name is the operator, so
        /// this field is always reached as this.lineAvailable there.
        /// </summary>
        private NodeFactory lineAvailable;
        /// <summary>
        /// Resolver that receives every non-null object built in FindPartition through
        /// ReduceDialog; it is set once in the constructor.
        /// </summary>
        private WindowResolver managerInitialized;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes new instance of <see cref="DiskAttribute"/> class.
        /// </summary>
        internal DiskAttribute(TextFileStack lineAvailable, WindowResolver managerInitialized, byte[] activeMessage)
            : base(lineAvailable, activeMessage)
        {
            // Stored before the RemoveGroup check because FindPartition needs the resolver whether
            // or not the nested factory is built.
            this.managerInitialized = managerInitialized;

            // When RemoveGroup is false the nested factory stays null. Each later branch that
            // reads LoadDrive then goes by its null test instead of touching the factory.
            if (managerInitialized.RemoveGroup)
            {
                // The nested factory shares the same TextFileStack and byte[] as the base class,
                // so both work over the same source data.
                this.lineAvailable = new NodeFactory(lineAvailable, PaneManagerContextEditor.SaveLine(19309), activeMessage);
                // Settings object for the nested factory. EditConfig is copied from the stack's
                // ClearResource, and the two flags are true whenever the matching SaveLine value
                // is non-zero.
                Database low = new Database(null);
                low.EditConfig = lineAvailable.ClearResource;
                low.ReduceDialog = PaneManagerContextEditor.SaveLine(19313) != 0
                    ;
                low.JoinEmulator = PaneManagerContextEditor.SaveLine(19317) != 0
                    ;
                // Attached only after all three settings are filled in, so the factory never holds
                // a half-configured Database.
                this.lineAvailable.SaveMenu = low;
            }
        }

        #endregion

        /// <summary>
        /// Copies a run of operands whose length is stored in the operands themselves. The count is
        /// read from countIndex and clamped to what remains from sourceIndex onward. With
        /// destinationIndex 0, operands {3, 10, 20, 30, 40}, countIndex 0 and sourceIndex 1: count
        /// 3, available 4, length 3, giving {10, 20, 30}.
        /// </summary>
        private static double[] CopyOperands(double[] operands, int countIndex, int sourceIndex, int destinationIndex)
        {
            // The count is a double, so it is only truncated to int after clamping; a count of 2.7
            // yields 2 items.
            double count = operands[countIndex];
            // If sourceIndex is at or past the end, Length minus sourceIndex is zero or negative,
            // and Math.Max turns it into 0 so the length below cannot go negative.
            int available = Math.Max(0, operands.Length - sourceIndex);
            // Zero, negative and NaN counts all fail the count > 0 test, so they give an empty
            // array. A count of 9 with only 4 operands available is clamped to 4.
            int length = count > 0 ? (int)Math.Min(count, available) : 0;

            double[] items = new double[length];
            // Copies exactly items.Length values, so a clamped or zero count copies that many or
            // nothing at all.
            Array.Copy(operands, sourceIndex, items, destinationIndex, items.Length);
            return items;
        }

        /// <summary>
        /// Builds one operation object for a single operator. The operator is first forwarded to
        /// the nested factory, then matched against a chain of SaveLine values; only the first
        /// match builds anything. Operand positions and list indexes for every branch also come
        /// from SaveLine. If no branch matches, nothing is sent to the resolver.
        /// </summary>
        public override void FindPartition(PdfContentStreamOperatorType lineAvailable, double[] managerInitialized, List<OptionsConverter> activeMessage)
        {
            // Forwarding happens before the branch chain. Anything the nested factory leaves in
            // its LoadDrive is therefore visible to the later branches that read and clear it.
            if (this.lineAvailable != null)
            {
                this.lineAvailable.FindPartition(lineAvailable, managerInitialized, activeMessage);
            }

            // Holds the result of the single matching branch; it stays null when no branch
            // matches.
            PartitionInfo cleared = null;

            // The first group of listed operator values decides the outcome through a second
            // SaveLine check. Any other operator value matches only if it equals the one value
            // tested after the colon.
            if (((int)lineAvailable == PaneManagerContextEditor.SaveLine(18373)
                || (int)lineAvailable == PaneManagerContextEditor.SaveLine(18377)
                || (int)lineAvailable == PaneManagerContextEditor.SaveLine(18381)
                || (int)lineAvailable == PaneManagerContextEditor.SaveLine(18385)
                || (int)lineAvailable == PaneManagerContextEditor.SaveLine(18389)
                || (int)lineAvailable == PaneManagerContextEditor.SaveLine(18393)
                || (int)lineAvailable == PaneManagerContextEditor.SaveLine(18397)
                || (int)lineAvailable == PaneManagerContextEditor.SaveLine(18401))
                ? PaneManagerContextEditor.SaveLine(18409) != 0
                : (int)lineAvailable == PaneManagerContextEditor.SaveLine(18405))
            {
                // This branch uses only the operator itself and reads no operands or list entries.
                cleared = new PartitionInfo(lineAvailable);
            }
            else if (((int)lineAvailable == PaneManagerContextEditor.SaveLine(18413)
                || (int)lineAvailable == PaneManagerContextEditor.SaveLine(18417)
                || (int)lineAvailable == PaneManagerContextEditor.SaveLine(18421)
                || (int)lineAvailable == PaneManagerContextEditor.SaveLine(18425)
                || (int)lineAvailable == PaneManagerContextEditor.SaveLine(18429)
                || (int)lineAvailable == PaneManagerContextEditor.SaveLine(18433)
                || (int)lineAvailable == PaneManagerContextEditor.SaveLine(18437)
                || (int)lineAvailable == PaneManagerContextEditor.SaveLine(18441)
                || (int)lineAvailable == PaneManagerContextEditor.SaveLine(18445))
                ? PaneManagerContextEditor.SaveLine(18453) != 0
                : (int)lineAvailable == PaneManagerContextEditor.SaveLine(18449))
            {
                // Same two-part test as the first branch but with a longer list. The object built
                // here also takes a DialogLayout pulled from the nested factory when one exists.
                DialogLayout layout = null;
                if (this.lineAvailable != null)
                {
                    // The `as` cast yields null when the entry is some other type, and the object
                    // is then built with no layout.
                    layout = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(18457)] as DialogLayout;
                    // LoadDrive is emptied right after the read, so the same pending entry cannot
                    // be picked up by a later operator.
                    this.lineAvailable.LoadDrive.Clear();
                }

                // With no nested factory the layout stays null, and the object is still built.
                cleared = new IconInvoker(lineAvailable, layout);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18461)
                ? PaneManagerContextEditor.SaveLine(18469) != 0
                : (int)lineAvailable == PaneManagerContextEditor.SaveLine(18465))
            {
                DialogLayout layout = null;
                if (this.lineAvailable != null)
                {
                    layout = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(18473)] as DialogLayout;
                    this.lineAvailable.LoadDrive.Clear();
                }

                // Same read-then-clear of LoadDrive as the branch above, for a single operator
                // value tested the same two-part way.
                cleared = new ServerInfo(lineAvailable, layout);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18477))
            {
                // Six operands are passed straight through as doubles. Their positions in the
                // array come from SaveLine, so a short operand array raises
                // IndexOutOfRangeException here.
                cleared = new TreeNodeHelper(managerInitialized[PaneManagerContextEditor.SaveLine(18481)], managerInitialized[PaneManagerContextEditor.SaveLine(18485)], managerInitialized[PaneManagerContextEditor.SaveLine(18489)], managerInitialized[PaneManagerContextEditor.SaveLine(18493)], managerInitialized[PaneManagerContextEditor.SaveLine(18497)], managerInitialized[PaneManagerContextEditor.SaveLine(18501)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18505))
            {
                // Same six-operand pattern, read from its own set of positions.
                cleared = new ClientQueue(managerInitialized[PaneManagerContextEditor.SaveLine(18509)], managerInitialized[PaneManagerContextEditor.SaveLine(18513)], managerInitialized[PaneManagerContextEditor.SaveLine(18517)], managerInitialized[PaneManagerContextEditor.SaveLine(18521)], managerInitialized[PaneManagerContextEditor.SaveLine(18525)], managerInitialized[PaneManagerContextEditor.SaveLine(18529)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18533))
            {
                // Two operands, taken at positions given by SaveLine.
                cleared = new WindowTable(managerInitialized[PaneManagerContextEditor.SaveLine(18537)], managerInitialized[PaneManagerContextEditor.SaveLine(18541)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18545))
            {
                // Six operands, taken at positions given by SaveLine.
                cleared = new FormInfo(managerInitialized[PaneManagerContextEditor.SaveLine(18549)], managerInitialized[PaneManagerContextEditor.SaveLine(18553)], managerInitialized[PaneManagerContextEditor.SaveLine(18557)], managerInitialized[PaneManagerContextEditor.SaveLine(18561)], managerInitialized[PaneManagerContextEditor.SaveLine(18565)], managerInitialized[PaneManagerContextEditor.SaveLine(18569)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18573))
            {
                // Builds the object from a single operand.
                cleared = new MethodManager(managerInitialized[PaneManagerContextEditor.SaveLine(18577)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18581))
            {
                // Builds the object from a single operand.
                cleared = new FileOptions(managerInitialized[PaneManagerContextEditor.SaveLine(18585)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18589))
            {
                // Builds the object from three operands.
                cleared = new ServerSettings(managerInitialized[PaneManagerContextEditor.SaveLine(18593)], managerInitialized[PaneManagerContextEditor.SaveLine(18597)], managerInitialized[PaneManagerContextEditor.SaveLine(18601)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18605))
            {
                // Builds the object from three operands.
                cleared = new ActivityEventArgs(managerInitialized[PaneManagerContextEditor.SaveLine(18609)], managerInitialized[PaneManagerContextEditor.SaveLine(18613)], managerInitialized[PaneManagerContextEditor.SaveLine(18617)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18621))
            {
                // Builds the object from four operands.
                cleared = new PartitionDesigner(managerInitialized[PaneManagerContextEditor.SaveLine(18625)], managerInitialized[PaneManagerContextEditor.SaveLine(18629)], managerInitialized[PaneManagerContextEditor.SaveLine(18633)], managerInitialized[PaneManagerContextEditor.SaveLine(18637)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18641))
            {
                // Builds the object from four operands.
                cleared = new WindowToken(managerInitialized[PaneManagerContextEditor.SaveLine(18645)], managerInitialized[PaneManagerContextEditor.SaveLine(18649)], managerInitialized[PaneManagerContextEditor.SaveLine(18653)], managerInitialized[PaneManagerContextEditor.SaveLine(18657)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18661))
            {
                // Builds the object from a single operand.
                cleared = new ControlLayout(managerInitialized[PaneManagerContextEditor.SaveLine(18665)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18669))
            {
                // The operand is truncated to int before the enum cast, so 2.9 becomes enum value
                // 2. An integer with no named member is still accepted by the cast.
                cleared = new TextFileType((DomainCollection)(int)managerInitialized[PaneManagerContextEditor.SaveLine(18673)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18677))
            {
                // Same double-to-int-to-enum conversion as above, into the FunctionSettings enum.
                cleared = new AssistantList((FunctionSettings)(int)managerInitialized[PaneManagerContextEditor.SaveLine(18681)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18685))
            {
                // Builds the object from two operands.
                cleared = new PaneFactory(managerInitialized[PaneManagerContextEditor.SaveLine(18689)], managerInitialized[PaneManagerContextEditor.SaveLine(18693)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18697))
            {
                // Builds the object from two operands.
                cleared = new LineAttribute(managerInitialized[PaneManagerContextEditor.SaveLine(18701)], managerInitialized[PaneManagerContextEditor.SaveLine(18705)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18709))
            {
                // Builds the object from a single operand.
                cleared = new MenuItemStream(managerInitialized[PaneManagerContextEditor.SaveLine(18713)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18717))
            {
                // Builds the object from four operands.
                cleared = new DockingPaneStream(managerInitialized[PaneManagerContextEditor.SaveLine(18721)], managerInitialized[PaneManagerContextEditor.SaveLine(18725)], managerInitialized[PaneManagerContextEditor.SaveLine(18729)], managerInitialized[PaneManagerContextEditor.SaveLine(18733)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18737))
            {
                // The array length comes from a count held inside the operands, clamped by
                // CopyOperands, instead of a fixed number of positions.
                double[] items = CopyOperands(managerInitialized, PaneManagerContextEditor.SaveLine(18741), PaneManagerContextEditor.SaveLine(18745), PaneManagerContextEditor.SaveLine(18749));

                // The clamped copy is passed on, so the object never sees operands past the stored
                // count.
                cleared = new BuilderCollection(items);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18753))
            {
                // Same count-prefixed copy as the branch above, from its own positions.
                double[] items = CopyOperands(managerInitialized, PaneManagerContextEditor.SaveLine(18757), PaneManagerContextEditor.SaveLine(18761), PaneManagerContextEditor.SaveLine(18765));

                cleared = new TemplateContext(items);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18769))
            {
                // colors stays null unless the operand checked below is greater than the
                // AttachDrive threshold. The object can therefore be built with no colour values
                // at all.
                double[] colors = null;
                if (managerInitialized[PaneManagerContextEditor.SaveLine(18773)] > PaneManagerContextEditor.AttachDrive(18777))
                {
                    // Copied with CopyOperands, so a count larger than the remaining operands is
                    // cut down to what exists.
                    colors = CopyOperands(managerInitialized, PaneManagerContextEditor.SaveLine(18785), PaneManagerContextEditor.SaveLine(18789), PaneManagerContextEditor.SaveLine(18793));
                }

                DriveLoader localeEventArgs = null;
                // The count check keeps the index below it in range. A list that is too short
                // leaves localeEventArgs null instead of throwing.
                if (activeMessage.Count > PaneManagerContextEditor.SaveLine(18797))
                {
                    // An entry of another type also gives null through the `as` cast.
                    localeEventArgs = activeMessage[PaneManagerContextEditor.SaveLine(18801)] as DriveLoader;
                }

                // Both arguments may be null here, from the threshold test and from the list
                // checks above.
                cleared = new ClientProvider(colors, localeEventArgs);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18805))
            {
                // Same pattern as the previous branch: colour operands only above the threshold,
                // and a DriveLoader only when the list is long enough.
                double[] colors = null;
                if (managerInitialized[PaneManagerContextEditor.SaveLine(18809)] > PaneManagerContextEditor.AttachDrive(18813))
                {
                    colors = CopyOperands(managerInitialized, PaneManagerContextEditor.SaveLine(18821), PaneManagerContextEditor.SaveLine(18825), PaneManagerContextEditor.SaveLine(18829));
                }
                DriveLoader localeEventArgs = null;
                if (activeMessage.Count > PaneManagerContextEditor.SaveLine(18833))
                {
                    localeEventArgs = activeMessage[PaneManagerContextEditor.SaveLine(18837)] as DriveLoader;
                }

                // Both arguments may be null, for the same reasons as in the previous branch.
                cleared = new PackageScope(colors, localeEventArgs);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18841))
            {
                // Builds the object from a single operand.
                cleared = new MenuService(managerInitialized[PaneManagerContextEditor.SaveLine(18845)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18849))
            {
                // Builds the object from two operands.
                cleared = new AssemblyTree(managerInitialized[PaneManagerContextEditor.SaveLine(18853)], managerInitialized[PaneManagerContextEditor.SaveLine(18857)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18861))
            {
                // Builds the object from two operands.
                cleared = new ConditionSet(managerInitialized[PaneManagerContextEditor.SaveLine(18865)], managerInitialized[PaneManagerContextEditor.SaveLine(18869)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18873))
            {
                // Builds the object from a single operand.
                cleared = new NodeService(managerInitialized[PaneManagerContextEditor.SaveLine(18877)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18881))
            {
                // Builds the object from six operands.
                cleared = new DeviceTable(managerInitialized[PaneManagerContextEditor.SaveLine(18885)], managerInitialized[PaneManagerContextEditor.SaveLine(18889)], managerInitialized[PaneManagerContextEditor.SaveLine(18893)], managerInitialized[PaneManagerContextEditor.SaveLine(18897)], managerInitialized[PaneManagerContextEditor.SaveLine(18901)], managerInitialized[PaneManagerContextEditor.SaveLine(18905)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18909))
            {
                // The operand is truncated to int, so 4.8 is passed as 4.
                cleared = new PageDesigner((int)managerInitialized[PaneManagerContextEditor.SaveLine(18913)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18917))
            {
                // Builds the object from a single operand.
                cleared = new SymbolDictionary(managerInitialized[PaneManagerContextEditor.SaveLine(18921)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18925))
            {
                // Builds the object from a single operand.
                cleared = new StoreEditor(managerInitialized[PaneManagerContextEditor.SaveLine(18929)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18933))
            {
                // Builds the object from a single operand.
                cleared = new IconStream(managerInitialized[PaneManagerContextEditor.SaveLine(18937)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18941))
            {
                // Builds the object from four operands.
                cleared = new QueueInfo(managerInitialized[PaneManagerContextEditor.SaveLine(18945)], managerInitialized[PaneManagerContextEditor.SaveLine(18949)], managerInitialized[PaneManagerContextEditor.SaveLine(18953)], managerInitialized[PaneManagerContextEditor.SaveLine(18957)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18961))
            {
                // Builds the object from a single operand.
                cleared = new WindowAttribute(managerInitialized[PaneManagerContextEditor.SaveLine(18965)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18969))
            {
                // Builds the object from four operands.
                cleared = new TeltanexInfo(managerInitialized[PaneManagerContextEditor.SaveLine(18973)], managerInitialized[PaneManagerContextEditor.SaveLine(18977)], managerInitialized[PaneManagerContextEditor.SaveLine(18981)], managerInitialized[PaneManagerContextEditor.SaveLine(18985)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(18989))
            {
                // When the list is too short, both values stay null and the object is built from
                // nulls.
                DriveLoader infoResolver = null;
                OptionsConverter dataEventArgs = null;

                if (activeMessage.Count > PaneManagerContextEditor.SaveLine(18993))
                {
                    infoResolver = activeMessage[PaneManagerContextEditor.SaveLine(18997)] as DriveLoader;

                    // currentPropStore is read as a TextFileStack so the DriveLoader can be looked
                    // up through ExitImage.
                    TextFileStack construct = currentPropStore as TextFileStack;
                    dataEventArgs = construct.ExitImage(infoResolver);
                    // When ExitImage finds nothing, the DriveLoader itself becomes the source.
                    // ViewVector then always gets the original entry if no mapped one exists.
                    if (dataEventArgs == null)
                    {
                        dataEventArgs = infoResolver;
                    }
                }

                // The converted value and the raw DriveLoader are passed together, and the stack
                // is attached through SelectMenu afterwards.
                cleared = new GroupSet(infoResolver, SolutionOptions.ViewVector(dataEventArgs));
                cleared.SelectMenu = currentPropStore as TextFileStack;
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(19001))
            {
                // Same lookup-with-fallback as the branch above, ending in a different object
                // type.
                DriveLoader infoResolver = null;
                OptionsConverter dataEventArgs = null;

                if (activeMessage.Count > PaneManagerContextEditor.SaveLine(19005))
                {
                    infoResolver = activeMessage[PaneManagerContextEditor.SaveLine(19009)] as DriveLoader;

                    TextFileStack construct = currentPropStore as TextFileStack;
                    dataEventArgs = construct.ExitImage(infoResolver);
                    if (dataEventArgs == null)
                    {
                        dataEventArgs = infoResolver;
                    }
                }

                // Built and linked to the stack in the same way as the GroupSet branch.
                cleared = new ClientService(infoResolver, SolutionOptions.ViewVector(dataEventArgs));
                cleared.SelectMenu = currentPropStore as TextFileStack;
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(19013))
            {
                // A DriveLoader is taken from the list only if the list is long enough; otherwise
                // it stays null.
                DriveLoader infoResolver = null;
                if (activeMessage.Count > PaneManagerContextEditor.SaveLine(19017))
                {
                    infoResolver = activeMessage[PaneManagerContextEditor.SaveLine(19021)] as DriveLoader;
                }

                cleared = new GroupCollection(infoResolver);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(19025))
            {
                // xForm stays null unless the list holds an entry and DeployNode returns an
                // AspectStack for it.
                DriveLoader infoResolver = null;
                AspectStack xForm = null;

                if (activeMessage.Count > PaneManagerContextEditor.SaveLine(19029))
                {
                    infoResolver = activeMessage[PaneManagerContextEditor.SaveLine(19033)] as DriveLoader;

                    TextFileStack construct = currentPropStore as TextFileStack;
                    // The `as` cast gives null when DeployNode returns some other type, and the
                    // object is then built without it.
                    xForm = construct.DeployNode(infoResolver) as AspectStack;
                }

                cleared = new DomainQueue(infoResolver, xForm);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(19037))
            {
                // Single DriveLoader taken behind a count check, then passed to the new object.
                DriveLoader infoResolver = null;
                if (activeMessage.Count > PaneManagerContextEditor.SaveLine(19041))
                {
                    infoResolver = activeMessage[PaneManagerContextEditor.SaveLine(19045)] as DriveLoader;
                }

                cleared = new ToolboxStack(infoResolver);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(19049))
            {
                // The DriveLoader is read behind a count check. The second list entry passed below
                // is read with no count check of its own.
                DriveLoader infoResolver = null;
                if (activeMessage.Count > PaneManagerContextEditor.SaveLine(19053))
                {
                    infoResolver = activeMessage[PaneManagerContextEditor.SaveLine(19057)] as DriveLoader;
                }

                cleared = new ActivityConverter(infoResolver, activeMessage[PaneManagerContextEditor.SaveLine(19061)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(19065))
            {
                // Single DriveLoader taken behind a count check.
                DriveLoader infoResolver = null;
                if (activeMessage.Count > PaneManagerContextEditor.SaveLine(19069))
                {
                    infoResolver = activeMessage[PaneManagerContextEditor.SaveLine(19073)] as DriveLoader;
                }

                cleared = new TextFileInfo(infoResolver);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(19077))
            {
                // Same pattern as the branch two above: a checked DriveLoader plus a second list
                // entry.
                DriveLoader infoResolver = null;
                if (activeMessage.Count > PaneManagerContextEditor.SaveLine(19081))
                {
                    infoResolver = activeMessage[PaneManagerContextEditor.SaveLine(19085)] as DriveLoader;
                }

                cleared = new DeviceFactory(infoResolver, activeMessage[PaneManagerContextEditor.SaveLine(19089)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(19093))
            {
                // Single DriveLoader taken behind a count check.
                DriveLoader infoResolver = null;
                if (activeMessage.Count > PaneManagerContextEditor.SaveLine(19097))
                {
                    infoResolver = activeMessage[PaneManagerContextEditor.SaveLine(19101)] as DriveLoader;
                }

                cleared = new DomainInfo(infoResolver);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(19105))
            {
                // The components come from SavePage on a SolutionList list entry. A missing or
                // wrongly typed entry gives null components instead of an exception.
                SolutionList properties = null;
                if (activeMessage.Count > PaneManagerContextEditor.SaveLine(19109))
                {
                    properties = activeMessage[PaneManagerContextEditor.SaveLine(19113)] as SolutionList;
                }

                // null when no SolutionList was found; otherwise SavePage supplies the double
                // values for the new object.
                double[] components = properties != null ? properties.SavePage() : null;

                cleared = new ConditionInfo(components, managerInitialized[PaneManagerContextEditor.SaveLine(19117)]);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(19121))
            {
                // Picks between two object types. The choice depends on what TestOutline resolves
                // for the DriveLoader and on a property string read from that resource.
                string attributeXml = null;
                DriveLoader infoResolver = activeMessage[PaneManagerContextEditor.SaveLine(19125)] as DriveLoader;
                TextFileStack construct = currentPropStore as TextFileStack;

                // resource is null when TestOutline returns something that is not a WindowType,
                // and that sends control to the else branch below.
                WindowType resource = construct.TestOutline(infoResolver) as WindowType;
                ControlDesigner xForm = null;
                // Without a nested factory a SaveLine check alone decides the outcome. With one,
                // the decision is whether LoadDrive holds more entries than the given count.
                if (this.lineAvailable == null
                    ? PaneManagerContextEditor.SaveLine(19133) != 0
                    : this.lineAvailable.LoadDrive.Count > PaneManagerContextEditor.SaveLine(19129))
                {
                    // The pending ControlDesigner is read and LoadDrive is then cleared, so it is
                    // used by this operator only.
                    xForm = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(19137)] as ControlDesigner;
                    this.lineAvailable.LoadDrive.Clear();
                }

                if (resource != null)
                {
                    // The string from CleanPackage is compared with a second string from
                    // NavigateXmlFile. Only an exact match selects ConditionLoader.
                    attributeXml = resource.CleanPackage(IconConverterContextEditor.NavigateXmlFile(1979), null);
                    if (attributeXml == IconConverterContextEditor.NavigateXmlFile(14702))
                    {
                        cleared = new ConditionLoader(activeMessage[PaneManagerContextEditor.SaveLine(19141)] as DriveLoader, resource, xForm);
                    }
                    else
                    {
                        // A resource whose string does not match gets the simpler StreamProvider,
                        // built from the DriveLoader alone.
                        cleared = new StreamProvider(activeMessage[PaneManagerContextEditor.SaveLine(19145)] as DriveLoader);
                    }
                }
                else
                {
                    // With no resource, ConditionLoader is still built, with a null resource and
                    // whatever ControlDesigner was pending.
                    cleared = new ConditionLoader(activeMessage[PaneManagerContextEditor.SaveLine(19149)] as DriveLoader, null, xForm);
                }

                // Every object from this branch, whichever type was chosen, is linked back to the
                // stack.
                cleared.SelectMenu = construct;
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(19153))
            {
                DriveLoader infoResolver = null;
                ResourceSite phaseArray = null;

                // phaseArray stays null unless the list holds an entry and ExtractOutline returns
                // a non-null outline for it.
                if (activeMessage.Count > PaneManagerContextEditor.SaveLine(19157))
                {
                    infoResolver = activeMessage[PaneManagerContextEditor.SaveLine(19161)] as DriveLoader;

                    TextFileStack construct = currentPropStore as TextFileStack;
                    AddinHelper outline = construct.ExtractOutline(infoResolver);
                    if (outline != null)
                    {
                        // PublishBookmark turns the outline into a ResourceSite; it runs only when
                        // an outline was actually found.
                        phaseArray = ResourceSite.PublishBookmark(outline);
                    }
                }

                // One operand is passed along with the DriveLoader and the optional ResourceSite.
                cleared = new MemoryLayout(infoResolver, managerInitialized[PaneManagerContextEditor.SaveLine(19165)], phaseArray);
                cleared.SelectMenu = currentPropStore as TextFileStack;
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(19169))
            {
                // helper is taken from the list behind a count check. templateInfo comes from the
                // nested factory's LoadDrive, which is cleared after reading.
                BuilderResolver helper = null;
                if (activeMessage.Count > PaneManagerContextEditor.SaveLine(19173))
                {
                    helper = activeMessage[PaneManagerContextEditor.SaveLine(19177)] as BuilderResolver;
                }

                ClientInfo templateInfo = null;
                // Same two-way condition as the previous branches: a SaveLine value without a
                // nested factory, a LoadDrive count with one.
                if (this.lineAvailable == null
                    ? PaneManagerContextEditor.SaveLine(19185) != 0
                    : this.lineAvailable.LoadDrive.Count > PaneManagerContextEditor.SaveLine(19181))
                {
                    templateInfo = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(19189)] as ClientInfo;
                    this.lineAvailable.LoadDrive.Clear();
                }

                // Either argument may be null if its source was missing or of another type.
                cleared = new ContextManager(helper, templateInfo);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(19193))
            {
                // Same shape as the branch above, except the first argument is a SolutionList
                // instead of a BuilderResolver.
                SolutionList properties = null;
                if (activeMessage.Count > PaneManagerContextEditor.SaveLine(19197))
                {
                    properties = activeMessage[PaneManagerContextEditor.SaveLine(19201)] as SolutionList;
                }

                ClientInfo templateInfo = null;
                if (this.lineAvailable == null
                    ? PaneManagerContextEditor.SaveLine(19209) != 0
                    : this.lineAvailable.LoadDrive.Count > PaneManagerContextEditor.SaveLine(19205))
                {
                    templateInfo = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(19213)] as ClientInfo;
                    this.lineAvailable.LoadDrive.Clear();
                }

                cleared = new ConfigEventArgs(properties, templateInfo);

            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(19217))
            {
                // The BuilderResolver and pending ClientInfo are gathered the same way as for
                // ContextManager.
                BuilderResolver helper = null;
                if (activeMessage.Count > PaneManagerContextEditor.SaveLine(19221))
                {
                    helper = activeMessage[PaneManagerContextEditor.SaveLine(19225)] as BuilderResolver;
                }

                ClientInfo templateInfo = null;
                if (this.lineAvailable == null
                    ? PaneManagerContextEditor.SaveLine(19233) != 0
                    : this.lineAvailable.LoadDrive.Count > PaneManagerContextEditor.SaveLine(19229))
                {
                    templateInfo = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(19237)] as ClientInfo;
                    this.lineAvailable.LoadDrive.Clear();
                }

                cleared = new ToolbarSet(helper, templateInfo);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(19241))
            {
                // Gathers a BuilderResolver and a pending ClientInfo as above, plus two operands
                // taken at SaveLine positions.
                BuilderResolver helper = null;
                if (activeMessage.Count > PaneManagerContextEditor.SaveLine(19245))
                {
                    helper = activeMessage[PaneManagerContextEditor.SaveLine(19249)] as BuilderResolver;
                }

                ClientInfo templateInfo = null;
                if (this.lineAvailable == null
                    ? PaneManagerContextEditor.SaveLine(19257) != 0
                    : this.lineAvailable.LoadDrive.Count > PaneManagerContextEditor.SaveLine(19253))
                {
                    templateInfo = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(19261)] as ClientInfo;
                    this.lineAvailable.LoadDrive.Clear();
                }

                // The two operands are passed between the helper and templateInfo.
                cleared = new AspectLoader(helper, managerInitialized[PaneManagerContextEditor.SaveLine(19265)], managerInitialized[PaneManagerContextEditor.SaveLine(19269)], templateInfo);
            }
            else if ((int)lineAvailable == PaneManagerContextEditor.SaveLine(19273))
            {
                // Two paths build a ReferenceProvider. One uses a ControlDesigner pending in the
                // nested factory. The other builds an image from parameters fetched through
                // nextMessage.
                ControlDesigner inlineImage = null;
                if (this.lineAvailable == null
                    ? PaneManagerContextEditor.SaveLine(19281) != 0
                    : this.lineAvailable.LoadDrive.Count > PaneManagerContextEditor.SaveLine(19277))
                {
                    inlineImage = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(19285)] as ControlDesigner;
                    this.lineAvailable.LoadDrive.Clear();
                    // The provider's data comes from the pending designer's ViewVector:
                    // DisableAssistant cast to AddinHelper, and the result of DetachVector on its
                    // DetachVector.
                    cleared = new ReferenceProvider((AddinHelper)inlineImage.ViewVector.DisableAssistant, inlineImage.ViewVector.DetachVector.DetachVector(), inlineImage);
                }
                else
                {
                    // With nothing pending, the parameters are fetched by EditConfig using
                    // pathDisposed and two SaveLine values.
                    AddinHelper parameters = nextMessage.EditConfig(pathDisposed, PaneManagerContextEditor.SaveLine(19289), PaneManagerContextEditor.SaveLine(19293));
                    DriveLoader xobjectResolver = parameters[SelectionLoader.urlList] as DriveLoader;

                    // BatchBuildQueue builds the content from the stack and these parameters; the
                    // flag passed is true whenever its SaveLine value is non-zero.
                    StubDictionary tempContents = BatchBuildQueue(currentPropStore as TextFileStack, parameters, PaneManagerContextEditor.SaveLine(19297) != 0, null);
                    OptionsConverter inlineSource = parameters[SelectionLoader.firstMessage];

                    // The buffer has exactly the length of the built content. A MemoryStream over
                    // a fixed array cannot grow, so WriteTo fills it exactly.
                    byte[] image = new byte[tempContents.DetachVector.Length];
                    MemoryStream stream = new MemoryStream(image);
                    tempContents.DetachVector.WriteTo(stream);

                    // When AddAssembly is set, every byte at the SaveLine start and stride is
                    // bit-inverted; 0x3C becomes 0xC3, and other bytes are left unchanged.
                    if (tempContents.AddAssembly)
                    {
                        for (int index = PaneManagerContextEditor.SaveLine(19301); index < image.Length; index = index+ PaneManagerContextEditor.SaveLine(19305))
                        {
                            image[index] = (byte)~image[index];
                        }
                    }

                    // The queryHandle entry on the shared parameters object is set to null before
                    // that object is handed to the provider.
                    parameters[SelectionLoader.queryHandle] = null;
                    // The provider gets the parameters and the image buffer. Its PublishProcess
                    // and PublishBookmark are set from the firstMessage and urlList entries read
                    // earlier.
                    cleared = new ReferenceProvider(parameters, image);
                    (cleared as ReferenceProvider).PublishProcess = inlineSource;
                    (cleared as ReferenceProvider).PublishBookmark = xobjectResolver;
                }
            }

            // No branch matched, or a branch left it null, and nothing is sent to the resolver.
            if (cleared != null)
            {
                // The resolver gets at most one object per call, in the order the operators
                // arrive.
                this.managerInitialized.ReduceDialog(cleared);
            }
        }
    }
}
