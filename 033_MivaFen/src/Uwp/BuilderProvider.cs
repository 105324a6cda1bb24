/*
 * Sets up one shaping profile on top of XmlFileTable. The constructor assigns the inherited
 * options. CloneServer registers an ordered series of feature tags and stage objects on
 * planner.AddContext, and the other overrides run per plan and per buffer. EditDisk builds a
 * MenuItemManager that holds a feature-presence result and, when allowed, TeltanexType data.
 * ShowDomain casts plan.AddEmulator back to MenuItemManager, so it relies on the plan carrying
 * that object. ResolveForm and RemoveConnection hand work to the composer and to the inherited
 * NavigateXmlFile.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class BuilderProvider : XmlFileTable
    {
        /// <summary>
        /// Assigns the inherited options one by one; currentUrl and childLock come from static
        /// fields of BitmapStack and SelectionManager rather than from literals.
        /// </summary>
        internal BuilderProvider()
        {
            nextName = true;
            nextReason = false;
            optionsCache = true;
            managerCollection = true;
            lineID = false;
            captionLength = false;
            reasonPosition = true;
            optionsCollection = true;
            filterHeader = false;
            currentUrl = BitmapStack.filterSet;
            childLock = SelectionManager.childLock;
        }

        /// <summary>
        /// CloneServer registers these tags through SortConfig with both nextName and
        /// reasonPosition, after the EmulatorDesigner stage and before the ComponentProvider stage.
        /// </summary>
        private static uint[] basicFeatures = new uint[]
        {
            FunctionQueue.OpenCondition(114u, 107u, 114u, 102u),
            FunctionQueue.OpenCondition(97u, 98u, 118u, 102u),
            FunctionQueue.OpenCondition(98u, 108u, 119u, 102u),
            FunctionQueue.OpenCondition(104u, 97u, 108u, 102u),
            FunctionQueue.OpenCondition(112u, 115u, 116u, 102u),
            FunctionQueue.OpenCondition(118u, 97u, 116u, 117u),
            FunctionQueue.OpenCondition(99u, 106u, 99u, 116u)
        };

        /// <summary>
        /// Unlike the other two arrays this one is internal, so it is visible outside the class;
        /// CloneServer registers these tags with SortConfig's default mode, in the stage after the
        /// null stage that follows ComponentProvider.
        /// </summary>
        internal static uint[] logCollection = new uint[]
        {
            FunctionQueue.OpenCondition(105u, 115u, 111u, 108u),
            FunctionQueue.OpenCondition(105u, 110u, 105u, 116u),
            FunctionQueue.OpenCondition(109u, 101u, 100u, 105u),
            FunctionQueue.OpenCondition(102u, 105u, 110u, 97u)
        };

        /// <summary>
        /// These tags are registered last, with nextName only, after one more null stage.
        /// </summary>
        private static uint[] otherFeatures = new uint[]
        {
            FunctionQueue.OpenCondition(97u, 98u, 118u, 115u),
            FunctionQueue.OpenCondition(98u, 108u, 119u, 115u),
            FunctionQueue.OpenCondition(104u, 97u, 108u, 110u),
            FunctionQueue.OpenCondition(112u, 114u, 101u, 115u),
            FunctionQueue.OpenCondition(112u, 115u, 116u, 115u)
        };

        /// <summary>
        /// The call order matters. With SelectionLayout's methods of the same names, each
        /// SortConfig call records the current stage counts and each RebuildSymbol closes a stage
        /// in table 0. The interleaving therefore decides which features share a stage and which
        /// stage object, or null, follows them.
        /// </summary>
        internal override void CloneServer(TemplateHelper planner)
        {
            planner.AddContext.SortConfig(FunctionQueue.OpenCondition(115u, 116u, 99u, 104u));
            planner.AddContext.RebuildSymbol(new FormQueue());
            // These two tags are registered again after the TextFileService stage with
            // reasonPosition. In SelectionLayout, duplicate entries merge into one feature that
            // keeps the smaller stage index.
            planner.AddContext.SortConfig(FunctionQueue.OpenCondition(99u, 99u, 109u, 112u), ProcessEventArgs.nextName);
            planner.AddContext.SortConfig(FunctionQueue.OpenCondition(108u, 111u, 99u, 108u), ProcessEventArgs.nextName);
            // A null stage object marks a stage boundary that has no callback.
            planner.AddContext.RebuildSymbol(null);
            planner.AddContext.RebuildSymbol(new TextFileService());
            planner.AddContext.SortConfig(FunctionQueue.OpenCondition(108u, 111u, 99u, 108u), ProcessEventArgs.reasonPosition);
            planner.AddContext.SortConfig(FunctionQueue.OpenCondition(99u, 99u, 109u, 112u), ProcessEventArgs.reasonPosition);
            planner.AddContext.SortConfig(FunctionQueue.OpenCondition(110u, 117u, 107u, 116u), ProcessEventArgs.reasonPosition);
            planner.AddContext.SortConfig(FunctionQueue.OpenCondition(97u, 107u, 104u, 110u), ProcessEventArgs.nextName | ProcessEventArgs.reasonPosition);
            planner.AddContext.RebuildSymbol(new ConfigResolver());
            planner.AddContext.SortConfig(FunctionQueue.OpenCondition(114u, 112u, 104u, 102u), ProcessEventArgs.nextName | ProcessEventArgs.reasonPosition);
            planner.AddContext.RebuildSymbol(new ResourceCollection());
            planner.AddContext.RebuildSymbol(new ConfigResolver());
            planner.AddContext.SortConfig(FunctionQueue.OpenCondition(112u, 114u, 101u, 102u), ProcessEventArgs.nextName | ProcessEventArgs.reasonPosition);
            planner.AddContext.RebuildSymbol(new EmulatorDesigner());
            foreach (uint featureTag in basicFeatures)
            {
                planner.AddContext.SortConfig(featureTag, ProcessEventArgs.nextName | ProcessEventArgs.reasonPosition);
            }

            planner.AddContext.RebuildSymbol(new ComponentProvider());
            planner.AddContext.RebuildSymbol(null);
            foreach (uint featureTag in logCollection)
            {
                planner.AddContext.SortConfig(featureTag);
            }

            planner.AddContext.RebuildSymbol(null);
            foreach (uint featureTag in otherFeatures)
            {
                planner.AddContext.SortConfig(featureTag, ProcessEventArgs.nextName);
            }
        }

        /// <summary>
        /// Records whether the font offers the feature, and builds per-plan data with TeltanexType
        /// only when RegisterAssistant accepts the plan setting.
        /// </summary>
        internal override object EditDisk(ControlStream plan)
        {
            MenuItemManager menuItemManager = new MenuItemManager();
            // The tag is cast to PageSet for TestProcess; this result is stored for every plan,
            // while childLock below is filled only conditionally.
            menuItemManager.parentLine =
                plan.JoinTextFile.TestProcess((PageSet)FunctionQueue.OpenCondition(114u, 112u, 104u, 102u));
            if (MethodSerializer.RegisterAssistant(plan.DisableActivator.RegisterMemory))
            {
                TeltanexType teltanexType = new TeltanexType();
                // When RegisterAssistant rejects the setting, childLock keeps its default, and
                // ShowDomain tests it for null before using it.
                menuItemManager.childLock =
                    (ActionTable)teltanexType.EditDisk(plan);
            }

            return menuItemManager;
        }

        internal override void RemoveConnection(ControlStream plan, FileDictionary buffer, OtfFont font)
        {
            // Forwards to the inherited NavigateXmlFile with the same three arguments; this
            // profile adds no work of its own here.
            NavigateXmlFile(plan, buffer, font);
        }

        internal override bool ResolveForm(PathFactory composer, int first, int second,
            out int composed)
        {
            // An out parameter must be assigned on every path, so composed is zeroed before the
            // early return.
            composed = 0;
            // When FreeTemplate accepts the value derived from first, composition is refused
            // without asking the composer; otherwise both the result and composed come from
            // composer.OpenDrive.
            if (ConnectionInvoker.FreeTemplate(SelectionTree.IncreaseStub(first)))
            {
                return false;
            }

            return composer.OpenDrive(first, second, out composed);
        }

        /// <summary>
        /// Runs TeltanexType's pass only if EditDisk created its data. It then recomputes each
        /// glyph's DisableActivator from BatchBuildBitmap.
        /// </summary>
        internal override void ShowDomain(ControlStream plan, FileDictionary buffer, OtfFont font)
        {
            // If AddEmulator holds another type, this cast throws; a null value passes the cast
            // and fails on the next line.
            MenuItemManager menuItemManager = (MenuItemManager)plan.AddEmulator;
            if (menuItemManager.childLock != null)
            {
                TeltanexType.ShowDomain(menuItemManager.childLock, buffer, plan.DisableActivator.RegisterMemory);
            }

            // Only the first InsertBitmap entries are visited, so array entries past that count
            // keep their values.
            int count = buffer.InsertBitmap;
            ProjectSerializer[] infos = buffer.DisableActivator;
            for (int i = 0; i < count; i++)
            {
                infos[i].DisableActivator = MemoryEventArgs.FindXmlFile(infos[i].BatchBuildBitmap);
            }
        }
    }
}
