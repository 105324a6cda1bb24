/*
 * Builds a chain of PaneService handlers from an AddinToken's ChangeCondition records and runs
 * them over a StubCollection until one applies. PackageSettings picks a handler class by each
 * record's ReplaceOptions code. Its SearchTextFile offers the current position to each handler in
 * record order and stops at the first that returns true. Each handler reads the resolver's current
 * item through SortBuilder and ReduceDevice and looks it up in a coverage list that returns -1
 * when the item is absent. ConditionCollection and SymbolResolver also step a MenuStack to the
 * next item and report a failed pairing back through DisableAspect or TogglePane, while MenuLoader
 * and SymbolResolver move PrintNode themselves.
 */
using MivaFen.Graphics.Fonts.Types;
namespace MivaFen.Wpf
{
    /// <summary>
    /// Holds one handler per record. The AddinToken is kept in the inherited optionsCollection
    /// field so that ExtractIcon can query it.
    /// </summary>
    internal class PackageSettings : StubTree
    {
        /// <summary>
        /// Handlers in the same order as ChangeCondition; a slot whose code is outside 1 to 9 stays
        /// null.
        /// </summary>
        private DockingPaneDictionary[] valuesEnabled;

        public PackageSettings(AddinToken valuesEnabled)
        {
            optionsCollection = valuesEnabled;
            this.valuesEnabled = new DockingPaneDictionary[valuesEnabled.ChangeCondition.Length];
            for (int currentMessage = 0; currentMessage < this.valuesEnabled.Length; currentMessage++)
            {
                // Each code picks both the handler class and the record type it is cast to. A
                // record whose runtime type does not match its code throws InvalidCastException
                // here.
                switch (valuesEnabled.ChangeCondition[currentMessage].ReplaceOptions)
                {
                    case 1:

                        this.valuesEnabled[currentMessage] = new MenuLoader((BuilderService)valuesEnabled.ChangeCondition[currentMessage]);
                        break;

                    case 2:

                        this.valuesEnabled[currentMessage] = new SymbolResolver((OutlineEventArgs)valuesEnabled.ChangeCondition[currentMessage]);
                        break;

                    case 3:

                        this.valuesEnabled[currentMessage] = new MethodCollection((SelectionQueue)valuesEnabled.ChangeCondition[currentMessage]);
                        break;

                    case 4:

                        this.valuesEnabled[currentMessage] = new EmulatorManager((NodeEditor)valuesEnabled.ChangeCondition[currentMessage]);
                        break;

                    case 5:

                        this.valuesEnabled[currentMessage] = new ToolbarInvoker((OutlineScope)valuesEnabled.ChangeCondition[currentMessage]);
                        break;

                    case 6:

                        this.valuesEnabled[currentMessage] = new ConditionCollection((ServerSettings)valuesEnabled.ChangeCondition[currentMessage]);
                        break;

                    case 7:

                        this.valuesEnabled[currentMessage] = new DomainProvider((DriveFactory)valuesEnabled.ChangeCondition[currentMessage]);
                        break;

                    case 8:

                        // Code 8 gets its handler from SelectionHelper.ProcessPane rather than
                        // from a constructor.
                        this.valuesEnabled[currentMessage] = SelectionHelper.ProcessPane((ImageProvider)valuesEnabled.ChangeCondition[currentMessage]);
                        break;

                    case 9:

                        // Code 9 ignores its record and builds a plain PaneService.
                        this.valuesEnabled[currentMessage] = new PaneService(AssemblyDesigner.ViewDomain(82191));
                        break;

                    default:
                        break;
                }
            }
        }

        internal override bool SearchTextFile(StubCollection valuesEnabled)
        {
            bool flag = false;
            // Handlers run in record order, so an earlier handler that succeeds hides the later
            // ones for this position. flag stays false when the array is empty. A null slot
            // reached here throws when AddDatabase is called on it.
            for (int currentMessage = 0; currentMessage < this.valuesEnabled.Length; currentMessage++)
            {
                flag = this.valuesEnabled[currentMessage].AddDatabase(valuesEnabled);
                if (flag)
                {
                    break;
                }
            }

            return flag;
        }

        /// <summary>
        /// Delegates the check to the AddinToken stored at construction.
        /// </summary>
        internal override bool ExtractIcon(int valuesEnabled)
        {
            return optionsCollection.CleanNetwork(valuesEnabled);
        }
    }

    /// <summary>
    /// Handles a pair of adjacent items: the current item must be in CheckRegistry's coverage and
    /// the next in DeploySymbol's. The two must also pass the count check below before
    /// EmulatorManager.ToggleStore produces the result.
    /// </summary>
    internal class ConditionCollection : PaneService
    {
        private ServerSettings valuesEnabled;

        internal ConditionCollection(ServerSettings valuesEnabled) : base(AssemblyDesigner.ViewDomain(82308))
        {
            this.valuesEnabled = valuesEnabled;
        }

        public override bool AddDatabase(StubCollection valuesEnabled)
        {
            ToolbarResolver currentMessage = valuesEnabled.SortBuilder;
            // Index into ClearCondition for the current item. -1 means it is not covered, and the
            // handler declines without touching the resolver.
            int currentLog = this.valuesEnabled.CheckRegistry.BatchBuildWindow(currentMessage.ReduceDevice().OpenAspect);

            if (currentLog == -1)
            {
                return false;
            }

            MenuStack currentIndex = valuesEnabled.TestCommand;

            // Positions the iterator on the current item and clears bits 2, 4 and 8 (mask 14) from
            // JoinToolbox before DetachDomain looks for the next item; for example, 0x0F becomes
            // 0x01.
            currentIndex.ToggleStore(currentMessage.PrintNode);
            currentIndex.BatchBuildForm(valuesEnabled.JoinToolbox & ~14);

            int[] type = new int[1];
            // When no next item is found, type[0] carries the position that DisableAspect receives
            // together with PrintNode + 1.
            if (!currentIndex.DetachDomain(type))
            {
                currentMessage.DisableAspect(type[0], currentMessage.PrintNode + 1);
                return false;
            }

            // The next item must also pass CleanQueue; otherwise the same DisableAspect report is
            // made from its position.
            if (!currentMessage.ShowComponent[currentIndex.HideActivity].CleanQueue())
            {
                currentMessage.DisableAspect(currentIndex.HideActivity, currentMessage.PrintNode + 1);
                return false;
            }

            int currentIconType = currentIndex.HideActivity;

            // The pair passes in three cases: both DisableXmlFile counts are zero; the counts are
            // equal and nonzero with equal CleanDeployment values; or the counts differ and one
            // side has a positive count with CleanDeployment 0. For example, counts 2 and 2 with 1
            // and 1 pass, counts 2 and 2 with 1 and 3 fail, and counts 1 and 0 pass when the first
            // CleanDeployment is 0.
            int num = currentMessage.ReduceDevice().DisableXmlFile();

            int num2 = currentMessage.ShowComponent[currentIconType].DisableXmlFile();

            int num3 = currentMessage.ReduceDevice().CleanDeployment();

            int num4 = currentMessage.ShowComponent[currentIconType].CleanDeployment();

            bool flag = false;
            if (num == num2)
            {
                if (num == 0)
                {
                    flag = true;
                }
                else if (num3 == num4)
                {
                    flag = true;
                }
            }
            else if ((num > 0 && num3 == 0) || (num2 > 0 && num4 == 0))
            {
                flag = true;
            }

            if (!flag)
            {
                currentMessage.DisableAspect(currentIndex.HideActivity, currentMessage.PrintNode + 1);
                return false;
            }

            // Second coverage lookup, this time for the next item in DeploySymbol; -1 rejects the
            // pair in the same way as the checks above.
            int save = this.valuesEnabled.DeploySymbol.BatchBuildWindow(currentMessage.ShowComponent[currentIconType].OpenAspect);
            if (save == -1)
            {
                currentMessage.DisableAspect(currentIndex.HideActivity, currentMessage.PrintNode + 1);
                return false;
            }

            // The current item's index selects the TeltanexSettings. Its SelectBookmark is passed
            // with the next item's index to UnregisterAspect.
            TeltanexSettings size = this.valuesEnabled.ClearCondition[currentLog];
            int pages = size.SelectBookmark;

            TreeNodeContext extractIcon = this.valuesEnabled.UnregisterAspect(save, pages);

            // The result comes from EmulatorManager.ToggleStore, which receives the length of the
            // first GenerateBookmark entry and the next item's position.
            return EmulatorManager.ToggleStore(valuesEnabled, size, extractIcon, this.valuesEnabled.GenerateBookmark[0].Length, currentIconType);
        }
    }

    /// <summary>
    /// Pairs the current item with the next one using per-coverage lists of AssistantStack rules
    /// held in an OutlineEventArgs.
    /// </summary>
    internal class SymbolResolver : PaneService
    {
        private OutlineEventArgs valuesEnabled;

        internal SymbolResolver(OutlineEventArgs valuesEnabled) : base(AssemblyDesigner.ViewDomain(82349))
        {
            this.valuesEnabled = valuesEnabled;
        }

        public override bool AddDatabase(StubCollection valuesEnabled)
        {
            ToolbarResolver currentMessage = valuesEnabled.SortBuilder;
            // Coverage index of the current item; -1 declines without changing the resolver.
            int currentLog = this.valuesEnabled.BuildEditor(currentMessage.ReduceDevice().OpenAspect);
            
            if (currentLog == -1)
            {
                return false;
            }

            // ViewProject 1 selects pairing through InsertPartition, and 2 goes to OpenAspect,
            // which returns false. Any other value declines.
            if (this.valuesEnabled.ViewProject == 1)
            {
                return OrderTreeNode(valuesEnabled, currentLog);
            }
            else if (this.valuesEnabled.ViewProject == 2)
            {
                return OpenAspect(valuesEnabled, currentLog);
            }

            return false;
        }

        private bool OrderTreeNode(StubCollection valuesEnabled, int optionsCollection)
        {
            ToolbarResolver currentMessage = valuesEnabled.SortBuilder;

            MenuStack currentIndex = valuesEnabled.TestCommand;

            currentIndex.ToggleStore(currentMessage.PrintNode);
            int[] type = new int[1];

            // ProcessPane moves to the next item. On failure, type[0] gives the end position
            // passed to TogglePane along with the current position.
            if (!currentIndex.ProcessPane(type))
            {
                currentMessage.TogglePane(currentMessage.PrintNode, type[0]);
                return false;
            }

            int currentIconType = currentIndex.HideActivity;

            // Candidate rules for the current item's coverage index. The first rule whose
            // ExtractPartition equals the next item's OpenAspect wins, so array order sets
            // priority.
            AssistantStack[] num = ((ActionSerializer)this.valuesEnabled).InsertPartition[optionsCollection];

            AssistantStack num2 = null;

            for (int num3 = 0; num3 < num.Length; num3++)
            {
                if (num[num3].ExtractPartition == currentMessage.ShowComponent[currentIconType].OpenAspect)
                {
                    num2 = num[num3];
                    break;
                }
            }

            if (num2 != null)
            {
                bool num3;

                // Each partition is applied only if present: DisablePartition to the current
                // item's ExitProject record, and SearchAddin to the next item's. Both are
                // evaluated before they are combined with |.
                if (num2.DisablePartition != null)
                {
                    num3 = ContextHelper.OrderMemory(valuesEnabled, num2.DisablePartition, currentMessage.ExitProject[currentMessage.PrintNode]);
                }
                else
                {
                    num3 = false;
                }

                bool num4 = num2.SearchAddin != null && ContextHelper.OrderMemory(valuesEnabled, num2.SearchAddin, currentMessage.ExitProject[currentIconType]);
                if (num3 | num4)
                {
                    currentMessage.TogglePane(currentMessage.PrintNode, currentIconType + 1);
                }

                // With SearchAddin, the next item is consumed too. For example, PrintNode 3 with
                // next item 4 calls ProcessDrive(3, 6) and leaves PrintNode at 5. Without
                // SearchAddin, PrintNode becomes 4, so that item can begin another pair.
                if (num2.SearchAddin != null)
                {
                    currentIconType++;
                    currentMessage.ProcessDrive(currentMessage.PrintNode, currentIconType + 1);
                }

                currentMessage.PrintNode = currentIconType;
                return true;
            }

            // No rule matched the pair: the span up to the next item goes to TogglePane and the
            // handler declines.
            currentMessage.TogglePane(currentMessage.PrintNode, currentIconType + 1);
            return false;
        }

        private bool OpenAspect(StubCollection valuesEnabled, int optionsCollection)
        {
            return false;
        }
    }

    /// <summary>
    /// Applies a single TreeNodeStack to the current item and moves PrintNode past it.
    /// </summary>
    internal class MenuLoader : PaneService
    {
        private BuilderService valuesEnabled;

        internal MenuLoader(BuilderService valuesEnabled) : base(AssemblyDesigner.ViewDomain(82378))
        {
            this.valuesEnabled = valuesEnabled;
        }

        public override bool AddDatabase(StubCollection valuesEnabled)
        {
            ToolbarResolver currentMessage = valuesEnabled.SortBuilder;
            // Coverage index of the current item in DetachMenu; -1 declines without changing the
            // resolver.
            int currentLog = this.valuesEnabled.DetachMenu.BatchBuildWindow(currentMessage.ReduceDevice().OpenAspect);
            
            if (currentLog == -1)
            {
                return false;
            }

            if (this.valuesEnabled.ViewProject == 1)
            {
                return OrderTreeNode(valuesEnabled);
            }
            else if (this.valuesEnabled.ViewProject == 2)
            {
                return OpenAspect(valuesEnabled, currentLog);
            }

            return false;
        }

        /// <summary>
        /// Applies DeployDrive to the current item's ExitProject record and returns true after
        /// stepping PrintNode by one.
        /// </summary>
        private bool OrderTreeNode(StubCollection valuesEnabled)
        {
            ToolbarResolver currentMessage = valuesEnabled.SortBuilder;
            TreeNodeStack currentLog = ((ComponentList)this.valuesEnabled).DeployDrive;

            bool flag = ContextHelper.OrderMemory(valuesEnabled, currentLog, currentMessage.ExitProject[currentMessage.PrintNode]);

            currentMessage.PrintNode++;
            return true;
        }

        private bool OpenAspect(StubCollection valuesEnabled, int optionsCollection)
        {
            ToolbarResolver currentMessage = valuesEnabled.SortBuilder;

            BuilderDesigner currentLog = (BuilderDesigner)this.valuesEnabled;

            // The coverage index picks the TreeNodeStack. An index past the end of OpenSolution
            // declines without changing PrintNode.
            if (optionsCollection >= currentLog.OpenSolution.Length)
            {
                return false;
            }

            TreeNodeStack type = currentLog.OpenSolution[optionsCollection];

            bool flag = ContextHelper.OrderMemory(valuesEnabled, type, currentMessage.ExitProject[currentMessage.PrintNode]);

            currentMessage.PrintNode++;
            return true;
        }
    }
}
