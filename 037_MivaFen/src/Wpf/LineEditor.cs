/*
 * Defines the LineEditor profile. UpdateProject records tags and stage objects in a fixed order.
 * ProcessTreeNode builds the DeviceSet plan that later stages read through ShowDomain, and
 * FindLine prepares each buffer entry. The plan carries the mask found for 'rphf', which
 * ImageAttribute and ResourceScope.HideActivity read, and it may also carry a LineList. When a
 * LineList is present, FindLine hands it to IconContext and ResourceScope.BatchBuildForm skips its
 * own work.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Wpf
{
    partial class LineEditor : EditorTree {
        internal LineEditor()
        {
            firstId = true;
            parentFilter = false;
            colorHandle = true;
            fontInitialized = true;
            activeCategory = false;
            syncObject = false;
            parentAddress = true;
            urlLength = true;
            urlDisposed = false;
            currentMessage = DeploymentOptions.currentLog;
            optionsCollection = ImageConverter.optionsCollection;
        }
        /// <summary>
        /// Each tag is built from four characters by EditorStack.ChangeGroup; the array order is
        /// the order in which UpdateProject records the tags.
        /// </summary>
        static uint[] basicFeatureTags = { EditorStack.ChangeGroup('r','k','r','f'), EditorStack.ChangeGroup('a','b','v','f'), EditorStack.ChangeGroup('b','l','w','f'), EditorStack.ChangeGroup('h','a','l','f'), EditorStack.ChangeGroup('p','s','t','f'), EditorStack.ChangeGroup('v','a','t','u'), EditorStack.ChangeGroup('c','j','c','t') };
        /// <summary>
        /// ResourceScope.BatchBuildForm reads exactly indices 0 to 3 by position, so the length and
        /// order must stay. Index 1 goes to the first segment of a run, 2 to middle segments, 3 to
        /// the last, and 0 to a segment standing alone.
        /// </summary>
        internal static uint[] keywordsID = { EditorStack.ChangeGroup('i','s','o','l'), EditorStack.ChangeGroup('i','n','i','t'), EditorStack.ChangeGroup('m','e','d','i'), EditorStack.ChangeGroup('f','i','n','a') };
        static uint[] presentationFeatureTags = { EditorStack.ChangeGroup('a','b','v','s'), EditorStack.ChangeGroup('b','l','w','s'), EditorStack.ChangeGroup('h','a','l','n'), EditorStack.ChangeGroup('p','r','e','s'), EditorStack.ChangeGroup('p','s','t','s') };
        /// <summary>
        /// Stage objects sit between tag groups: ResourceScope follows the first 'locl'/'ccmp'
        /// group, ImageAttribute comes directly after 'rphf', and SymbolSet appears on both sides
        /// of it. Reordering the calls changes which stage sees which results.
        /// </summary>
        internal override void UpdateProject(FormFactory valuesEnabled) {
            valuesEnabled.ExitView.ListCondition(EditorStack.ChangeGroup('s','t','c','h'), TreeNodeTable.valuesEnabled, 1);
            valuesEnabled.ExitView.DetachDomain(new QueueLoader());
            valuesEnabled.ExitView.ListCondition(EditorStack.ChangeGroup('c','c','m','p'), TreeNodeTable.firstId, 1);
            valuesEnabled.ExitView.ListCondition(EditorStack.ChangeGroup('l','o','c','l'), TreeNodeTable.firstId, 1);
            valuesEnabled.ExitView.DetachDomain(null);
            valuesEnabled.ExitView.DetachDomain(new ResourceScope());
            valuesEnabled.ExitView.ListCondition(EditorStack.ChangeGroup('l','o','c','l'), TreeNodeTable.parentAddress, 1);
            valuesEnabled.ExitView.ListCondition(EditorStack.ChangeGroup('c','c','m','p'), TreeNodeTable.parentAddress, 1);
            valuesEnabled.ExitView.ListCondition(EditorStack.ChangeGroup('n','u','k','t'), TreeNodeTable.parentAddress, 1);
            valuesEnabled.ExitView.ListCondition(EditorStack.ChangeGroup('a','k','h','n'), TreeNodeTable.firstId|TreeNodeTable.parentAddress, 1);
            valuesEnabled.ExitView.DetachDomain(new SymbolSet());
            valuesEnabled.ExitView.ListCondition(EditorStack.ChangeGroup('r','p','h','f'), TreeNodeTable.firstId|TreeNodeTable.parentAddress, 1);
            valuesEnabled.ExitView.DetachDomain(new ImageAttribute());
            valuesEnabled.ExitView.DetachDomain(new SymbolSet());
            valuesEnabled.ExitView.ListCondition(EditorStack.ChangeGroup('p','r','e','f'), TreeNodeTable.firstId|TreeNodeTable.parentAddress, 1);
            valuesEnabled.ExitView.DetachDomain(new ConditionToken());
            for (int i = 0; i<basicFeatureTags.Length; i++)
                valuesEnabled.ExitView.ListCondition(basicFeatureTags[i], TreeNodeTable.firstId|TreeNodeTable.parentAddress, 1);
            valuesEnabled.ExitView.DetachDomain(new Resource());
            valuesEnabled.ExitView.DetachDomain(null);
            for (int i = 0; i<keywordsID.Length; i++)
                valuesEnabled.ExitView.ListCondition(keywordsID[i], TreeNodeTable.valuesEnabled, 1);
            valuesEnabled.ExitView.DetachDomain(null);
            for (int i = 0; i<presentationFeatureTags.Length; i++)
                valuesEnabled.ExitView.ListCondition(presentationFeatureTags[i], TreeNodeTable.firstId, 1);
        }
        /// <summary>
        /// The mask for 'rphf' is taken from FreeMemory and stored in plan.valuesEnabled; a zero
        /// mask makes ImageAttribute and HideActivity return at once. The LineList is built only
        /// when Memory.ShowLine accepts AddDatabase, and otherwise stays null.
        /// </summary>
        internal override object ProcessTreeNode(TemplateAttribute valuesEnabled) {
            DeviceSet plan = new DeviceSet();
            plan.valuesEnabled = valuesEnabled.FreeMemory.OrderTreeNode((BuilderEventArgs)EditorStack.ChangeGroup('r','p','h','f'));
            if (Memory.ShowLine(valuesEnabled.ShowComponent.AddDatabase)) {
                IconContext context = new IconContext();
                plan.optionsCollection = (LineList)context.ProcessTreeNode(valuesEnabled);
            }
            return plan;
        }
        internal override void DisableXmlFile(TemplateAttribute valuesEnabled, ToolbarResolver optionsCollection, OtfFont currentMessage) {
            RebuildAddin(valuesEnabled, optionsCollection, currentMessage);
        }
        /// <summary>
        /// currentLog is set to 0 first so the out parameter is assigned on the early return. When
        /// ExitProject accepts the built value, SelectGroup is skipped and the method returns
        /// false.
        /// </summary>
        internal override bool DeployDialog(EditorEditor valuesEnabled, int optionsCollection, int currentMessage, out int currentLog) {
            currentLog = 0;
            if (DockingPaneManager.ExitProject(NetworkCollection.Build(optionsCollection)))
                return false;
            return valuesEnabled.SelectGroup(optionsCollection, currentMessage, out currentLog);
        }
        /// <summary>
        /// IconContext.FindLine runs first, and only if ProcessTreeNode made a LineList. Each
        /// entry's ListDevice is then overwritten with SplitDirectory of its OpenAspect, the value
        /// HideActivity later compares with 18.
        /// </summary>
        internal override void FindLine(TemplateAttribute valuesEnabled, ToolbarResolver optionsCollection, OtfFont currentMessage) {
            DeviceSet plan = (DeviceSet)valuesEnabled.ShowDomain;
            if (plan.optionsCollection!=null)
                IconContext.FindLine(plan.optionsCollection, optionsCollection, valuesEnabled.ShowComponent.AddDatabase);
            int nodeCnt = optionsCollection.ListDevice;
            ResourceOptions[] nodePaks = optionsCollection.ShowComponent;
            for (int i = 0; i<nodeCnt; i++)
                nodePaks[i].ListDevice = XmlFileSettings.SplitDirectory(nodePaks[i].OpenAspect);
        }
    }
}
