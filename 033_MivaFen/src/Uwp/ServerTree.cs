/*
 * ServerTree subclasses ContextQueue, sets its inherited flags in the constructor and overrides
 * five members. ClearBookmark fills planner.UncheckOptions with a fixed sequence of SearchEditor
 * calls, each taking a four-byte code from PackageResolver.CloneDirectory, a Deployment mask and
 * 1, interleaved with RegisterMenu calls; the three static arrays supply the last three runs.
 * RemovePage returns a DomainConverter; a ViewSite fills its containerEnabled only when
 * DriveList.CopyOptions allows. ClearXmlFile expects a DomainConverter in plan.OrderEmulator, runs
 * the ViewSite step when that field is set, then rewrites each entry of the buffer.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp {
    internal class ServerTree : ContextQueue {
        /// <summary>
        /// Every inherited flag gets a fixed value. activeKeywords and containerEnabled are copied
        /// from ConnectionProvider and DeploymentResolver statics at construction, so reassigning
        /// those statics later doesn't change an existing instance.
        /// </summary>
        internal ServerTree() {
            lockMap = true;
            syncObjectInitialized = false;
            previousKeywords = true;
            idList = true;
            previousFont = false;
            parentFont = false;
            valuesToken = true;
            childNames = true;
            lastHandler = false;
            activeKeywords = ConnectionProvider.activeKeywords;
            containerEnabled = DeploymentResolver.containerEnabled;
        }

        /// <summary>
        /// Seven codes, each built once when the type is initialized from four byte values;
        /// ClearBookmark's first loop passes them with outputID | parentFont.
        /// </summary>
        private static uint[] basicFeatures = new uint[] {
            PackageResolver.CloneDirectory(114, 107, 114, 102),
            PackageResolver.CloneDirectory(97, 98, 118, 102),
            PackageResolver.CloneDirectory(98, 108, 119, 102),
            PackageResolver.CloneDirectory(104, 97, 108, 102),
            PackageResolver.CloneDirectory(112, 115, 116, 102),
            PackageResolver.CloneDirectory(118, 97, 116, 117),
            PackageResolver.CloneDirectory(99, 106, 99, 116)
        };
        /// <summary>
        /// The new modifier hides a ContextQueue member of the same name, so code reading
        /// ContextQueue.addressCache gets the base field, not these four codes.
        /// </summary>
        internal new static uint[] addressCache = new uint[] {
            PackageResolver.CloneDirectory(105, 115, 111, 108),
            PackageResolver.CloneDirectory(105, 110, 105, 116),
            PackageResolver.CloneDirectory(109, 101, 100, 105),
            PackageResolver.CloneDirectory(102, 105, 110, 97)
        };
        /// <summary>
        /// Five codes that ClearBookmark's last loop passes with outputID alone.
        /// </summary>
        private static uint[] presentationFeatures = new uint[] {
            PackageResolver.CloneDirectory(97, 98, 118, 115),
            PackageResolver.CloneDirectory(98, 108, 119, 115),
            PackageResolver.CloneDirectory(104, 97, 108, 110),
            PackageResolver.CloneDirectory(112, 114, 101, 115),
            PackageResolver.CloneDirectory(112, 115, 116, 115)
        };

        /// <summary>
        /// Calls reach planner.UncheckOptions strictly in source order, with RegisterMenu calls,
        /// three of them null, interleaved among the SearchEditor calls. The masks used are
        /// Deployment.currentOutput, outputID, parentFont, or outputID | parentFont.
        /// </summary>
        internal override void ClearBookmark(NodeInvoker planner) {
            planner.UncheckOptions.SearchEditor(PackageResolver.CloneDirectory(115, 116, 99, 104), Deployment.currentOutput, 1);
            planner.UncheckOptions.RegisterMenu(new CommandStream());
            planner.UncheckOptions.SearchEditor(PackageResolver.CloneDirectory(99, 99, 109, 112), Deployment.outputID, 1);
            planner.UncheckOptions.SearchEditor(PackageResolver.CloneDirectory(108, 111, 99, 108), Deployment.outputID, 1);
            planner.UncheckOptions.RegisterMenu(null);
            planner.UncheckOptions.RegisterMenu(new ActivityAttribute());
            planner.UncheckOptions.SearchEditor(PackageResolver.CloneDirectory(108, 111, 99, 108), Deployment.parentFont, 1);
            planner.UncheckOptions.SearchEditor(PackageResolver.CloneDirectory(99, 99, 109, 112), Deployment.parentFont, 1);
            planner.UncheckOptions.SearchEditor(PackageResolver.CloneDirectory(110, 117, 107, 116), Deployment.parentFont, 1);
            planner.UncheckOptions.SearchEditor(PackageResolver.CloneDirectory(97, 107, 104, 110), Deployment.outputID | Deployment.parentFont, 1);
            planner.UncheckOptions.RegisterMenu(new ActionEditor());
            planner.UncheckOptions.SearchEditor(PackageResolver.CloneDirectory(114, 112, 104, 102), Deployment.outputID | Deployment.parentFont, 1);
            planner.UncheckOptions.RegisterMenu(new BookmarkEventArgs());
            planner.UncheckOptions.RegisterMenu(new ActionEditor());
            planner.UncheckOptions.SearchEditor(PackageResolver.CloneDirectory(112, 114, 101, 102), Deployment.outputID | Deployment.parentFont, 1);
            planner.UncheckOptions.RegisterMenu(new ImageAttribute());
            for (int index = 0; index < basicFeatures.Length; index++) {
                planner.UncheckOptions.SearchEditor(basicFeatures[index], Deployment.outputID | Deployment.parentFont, 1);
            }
            planner.UncheckOptions.RegisterMenu(new CommandEditor());
            planner.UncheckOptions.RegisterMenu(null);
            // addressCache here is this class's hiding field: four codes, each passed with
            // currentOutput.
            for (int index = 0; index < addressCache.Length; index++) {
                planner.UncheckOptions.SearchEditor(addressCache[index], Deployment.currentOutput, 1);
            }
            planner.UncheckOptions.RegisterMenu(null);
            for (int index = 0; index < presentationFeatures.Length; index++) {
                planner.UncheckOptions.SearchEditor(presentationFeatures[index], Deployment.outputID, 1);
            }
        }

        /// <summary>
        /// currentOutput comes from plan.BuildImage.RegisterTemplate for one fixed code.
        /// containerEnabled stays null unless DriveList.CopyOptions returns true for
        /// plan.BatchBuildAssistant.ExitBitmap. In that case a new ViewSite's RemovePage result is
        /// stored, and it must be a StreamResolver or the cast throws.
        /// </summary>
        internal override object RemovePage(QueueConverter plan) {
            DomainConverter domainConverter = new DomainConverter();
            domainConverter.currentOutput = plan.BuildImage.RegisterTemplate((TreeNodeOptions)(int)PackageResolver.CloneDirectory(114, 112, 104, 102));
            if (DriveList.CopyOptions(plan.BatchBuildAssistant.ExitBitmap)) {
                ViewSite viewSite = new ViewSite();
                domainConverter.containerEnabled = (StreamResolver)viewSite.RemovePage(plan);
            }
            return domainConverter;
        }

        /// <summary>
        /// Delegates entirely to the inherited ReplaceBitmap.
        /// </summary>
        internal override void CheckClient(QueueConverter plan, ProcessSettings buffer, OtfFont font) {
            ReplaceBitmap(plan, buffer, font);
        }

        /// <summary>
        /// Refuses to compose when AssistantLayout.BatchBuildTemplate holds for
        /// DatabaseDictionary.PrintDeployment(first), returning false with composed 0. Otherwise
        /// context.InsertMenuItem decides and supplies composed.
        /// </summary>
        internal override bool SortDomain(RegistryEditor context, int first, int second, out int composed) {
            composed = 0;
            if (AssistantLayout.BatchBuildTemplate(DatabaseDictionary.PrintDeployment(first))) {
                return false;
            }
            return context.InsertMenuItem(first, second, out composed);
        }

        internal override void ClearXmlFile(QueueConverter plan, ProcessSettings buffer, OtfFont font) {
            // plan.OrderEmulator must hold a DomainConverter, the type RemovePage returns, or this
            // cast throws; a null containerEnabled skips the ViewSite step.
            DomainConverter domainConverter = (DomainConverter)plan.OrderEmulator;
            if (domainConverter.containerEnabled != null) {
                ViewSite.ClearXmlFile(domainConverter.containerEnabled, buffer, plan.BatchBuildAssistant.ExitBitmap);
            }
            // Only the first buffer.BuildDatabase entries are rewritten, so the array must hold at
            // least that many. Each entry's BatchBuildAssistant is replaced by
            // PluginInvoker.SelectConnection of its IncreaseLine.
            int count = buffer.BuildDatabase;
            AssemblyDesigner[] glyphs = buffer.BatchBuildAssistant;
            for (int index = 0; index < count; index++) {
                glyphs[index].BatchBuildAssistant = PluginInvoker.SelectConnection(glyphs[index].IncreaseLine);
            }
        }
    }
}
