/*
 * Configures one kind of AssistantStack: the constructor fixes its inherited flags, and
 * CleanDomain registers a fixed sequence of values built by BookmarkToken.CheckProcess with
 * planner.JoinGroup. SearchBitmap builds a TemplateQueue for a plan. ClearDialog later reads a
 * TemplateQueue back out of plan.SearchDisk, so it depends on that field holding one.
 * ConnectSymbol hands off to the inherited QuoteToolbox, and SortRegistry can refuse a composition
 * before the composer is asked.
 */
namespace MivaFen.Wpf
{
    internal class ConnectionScope : AssistantStack
    {
        /// <summary>
        /// Sets each inherited flag explicitly and takes fontInstance and categoryMap from shared
        /// static values, so every instance starts out identical.
        /// </summary>
        internal ConnectionScope()
        {
            this.rootFilter = true;
            this.activeFont = false;
            this.namesDisposed = true;
            this.outputDisposed = true;
            this.cancelToken = false;
            this.pathInstance = false;
            this.nextId = true;
            this.variableID = true;
            this.childValues = false;
            this.fontInstance = (TextFileHelper.childNode);
            this.categoryMap = PackageTable.categoryMap;
        }

        /// <summary>
        /// Built once when the type loads. CleanDomain registers these seven values in array order,
        /// each with rootFilter | nextId, so an entry appended here joins that group.
        /// </summary>
        private static uint[] basicFeatures = new uint[]
        {
            BookmarkToken.CheckProcess(114U, 107U, 114U, 102U),
            BookmarkToken.CheckProcess(97U, 98U, 118U, 102U),
            BookmarkToken.CheckProcess(98U, 108U, 119U, 102U),
            BookmarkToken.CheckProcess(104U, 97U, 108U, 102U),
            BookmarkToken.CheckProcess(112U, 115U, 116U, 102U),
            BookmarkToken.CheckProcess(118U, 97U, 116U, 117U),
            BookmarkToken.CheckProcess(99U, 106U, 99U, 116U)
        };

        /// <summary>
        /// Internal rather than private, so other code can read it. CleanDomain registers its four
        /// values with DialogType.firstFont, right after a null EditPath.
        /// </summary>
        internal static uint[] activeSyncObject = new uint[]
        {
            BookmarkToken.CheckProcess(105U, 115U, 111U, 108U),
            BookmarkToken.CheckProcess(105U, 110U, 105U, 116U),
            BookmarkToken.CheckProcess(109U, 101U, 100U, 105U),
            BookmarkToken.CheckProcess(102U, 105U, 110U, 97U)
        };

        /// <summary>
        /// The last group CleanDomain registers, each value with DialogType.rootFilter alone.
        /// </summary>
        private static uint[] presentationFeatures = new uint[]
        {
            BookmarkToken.CheckProcess(97U, 98U, 118U, 115U),
            BookmarkToken.CheckProcess(98U, 108U, 119U, 115U),
            BookmarkToken.CheckProcess(104U, 97U, 108U, 110U),
            BookmarkToken.CheckProcess(112U, 114U, 101U, 115U),
            BookmarkToken.CheckProcess(112U, 115U, 116U, 115U)
        };

        /// <summary>
        /// Every call goes to the same planner.JoinGroup, and the sequence is positional: each
        /// FormatBuilder call follows whichever EditPath call came before it. Moving a line across
        /// an EditPath, including a null one, therefore places that value after a different
        /// EditPath. The third argument is 1U in every call.
        /// </summary>
        internal override void CleanDomain(OptionsStream planner)
        {
            planner.JoinGroup.FormatBuilder(BookmarkToken.CheckProcess(115U, 116U, 99U, 104U), DialogType.firstFont, 1U);
            planner.JoinGroup.EditPath(new NodeDesigner());
            planner.JoinGroup.FormatBuilder(BookmarkToken.CheckProcess(99U, 99U, 109U, 112U), DialogType.rootFilter, 1U);
            planner.JoinGroup.FormatBuilder(BookmarkToken.CheckProcess(108U, 111U, 99U, 108U), DialogType.rootFilter, 1U);
            planner.JoinGroup.EditPath(null);
            planner.JoinGroup.EditPath(new CommandToken());
            planner.JoinGroup.FormatBuilder(BookmarkToken.CheckProcess(108U, 111U, 99U, 108U), DialogType.nextId, 1U);
            planner.JoinGroup.FormatBuilder(BookmarkToken.CheckProcess(99U, 99U, 109U, 112U), DialogType.nextId, 1U);
            planner.JoinGroup.FormatBuilder(BookmarkToken.CheckProcess(110U, 117U, 107U, 116U), DialogType.nextId, 1U);
            planner.JoinGroup.FormatBuilder(BookmarkToken.CheckProcess(97U, 107U, 104U, 110U), DialogType.rootFilter | DialogType.nextId, 1U);
            planner.JoinGroup.EditPath(new WindowService());
            planner.JoinGroup.FormatBuilder(BookmarkToken.CheckProcess(114U, 112U, 104U, 102U), DialogType.rootFilter | DialogType.nextId, 1U);
            planner.JoinGroup.EditPath(new ComponentTable());
            planner.JoinGroup.EditPath(new WindowService());
            planner.JoinGroup.FormatBuilder(BookmarkToken.CheckProcess(112U, 114U, 101U, 102U), DialogType.rootFilter | DialogType.nextId, 1U);
            planner.JoinGroup.EditPath(new ViewCollection());
            for (int i = 0; i < ConnectionScope.basicFeatures.Length; i++)
            {
                planner.JoinGroup.FormatBuilder(ConnectionScope.basicFeatures[i], DialogType.rootFilter | DialogType.nextId, 1U);
            }
            planner.JoinGroup.EditPath(new ControlHelper());
            planner.JoinGroup.EditPath(null);
            for (int j = 0; j < ConnectionScope.activeSyncObject.Length; j++)
            {
                planner.JoinGroup.FormatBuilder(ConnectionScope.activeSyncObject[j], DialogType.firstFont, 1U);
            }
            planner.JoinGroup.EditPath(null);
            for (int k = 0; k < ConnectionScope.presentationFeatures.Length; k++)
            {
                planner.JoinGroup.FormatBuilder(ConnectionScope.presentationFeatures[k], DialogType.rootFilter, 1U);
            }
        }

        /// <summary>
        /// Returns a new TemplateQueue whose firstFont is looked up in plan.ViewActivity from one
        /// CheckProcess value. categoryMap is filled only when CopyReference accepts the plan's
        /// NavigateServer; otherwise it keeps its default.
        /// </summary>
        internal override object SearchBitmap(ConditionList plan)
        {
            TemplateQueue templateQueue = new TemplateQueue();
            templateQueue.firstFont = plan.ViewActivity.CheckBookmark((MemoryResolver)BookmarkToken.CheckProcess(114U, 112U, 104U, 102U));
            if (AddinDesigner.CopyReference(plan.UncheckFile.NavigateServer))
            {
                IconType iconType = new IconType();
                // The cast throws InvalidCastException if IconType.SearchBitmap returns a
                // different type.
                templateQueue.categoryMap = (AssemblyFactory)iconType.SearchBitmap(plan);
            }
            return templateQueue;
        }

        internal override void ConnectSymbol(ConditionList plan, EditorEditor buffer, MivaFen.Graphics.Fonts.Otf.OtfFont font)
        {
            this.QuoteToolbox(plan, buffer, font);
        }

        internal override bool SortRegistry(TreeNodeType composer, int first, int second, out int composed)
        {
            // The out parameter must be assigned on the short-circuit path where GenerateRegistry
            // never runs. When AttachSymbol reports true for the value derived from first, the
            // method returns false without asking the composer.
            composed = 0;
            return !ActionSerializer.AttachSymbol(IconService.NavigateSelection(first)) && composer.GenerateRegistry(first, second, out composed);
        }

        internal override void ClearDialog(ConditionList plan, EditorEditor buffer, MivaFen.Graphics.Fonts.Otf.OtfFont font)
        {
            // The cast throws if SearchDisk holds another type. If SearchDisk is null the cast
            // succeeds and the next line throws.
            TemplateQueue templateQueue = (TemplateQueue)plan.SearchDisk;
            if (templateQueue.categoryMap != null)
            {
                IconType.ClearDialog(templateQueue.categoryMap, buffer, plan.UncheckFile.NavigateServer);
            }
            // Rewrites UncheckFile from ShowIcon for only the first ToggleGroup entries of the
            // array, after the optional IconType pass above.
            int count = buffer.ToggleGroup;
            EmulatorQueue[] infos = buffer.UncheckFile;
            for (int i = 0; i < count; i++)
            {
                infos[i].UncheckFile = QueueDesigner.DisposeDomain(infos[i].ShowIcon);
            }
        }
    }
}
