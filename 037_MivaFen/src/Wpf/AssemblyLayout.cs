/*
 * Sets up one shaping profile based on EditorTree. The constructor sets the inherited flags.
 * UpdateProject records an ordered list of four-character tags and stage objects in the form's
 * ExitView. FindLine walks every entry of the ToolbarResolver and stores in FreeMemory the low
 * byte of a TreeNode.ExtractComponent lookup on that entry's OpenAspect.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Wpf {
    class AssemblyLayout : EditorTree {
        /// <summary>
        /// Every inherited flag is set explicitly; only firstId and urlLength are true here,
        /// whereas LineEditor also turns on colorHandle, fontInitialized and parentAddress.
        /// </summary>
        internal AssemblyLayout() {
            firstId = true;
            parentFilter = false;
            colorHandle = false;
            fontInitialized = false;
            activeCategory = false;
            syncObject = false;
            parentAddress = false;
            urlLength = true;
            urlDisposed = false;
            currentMessage = DeploymentOptions.currentLog;
            optionsCollection = ImageConverter.optionsCollection;
        }
        /// <summary>
        /// The order of calls is the order in which entries are recorded. 'locl' and 'ccmp' go in
        /// with parentAddress alone, the next four tags with both firstId and parentAddress, and
        /// the last four with firstId alone, with DetachDomain calls in between. Moving a call
        /// changes which group a tag lands in.
        /// </summary>
        internal override void UpdateProject(FormFactory valuesEnabled) {
            valuesEnabled.ExitView.DetachDomain(new StoreDesigner());
            valuesEnabled.ExitView.ListCondition(EditorStack.ChangeGroup('l','o','c','l'), TreeNodeTable.parentAddress, 1);
            valuesEnabled.ExitView.ListCondition(EditorStack.ChangeGroup('c','c','m','p'), TreeNodeTable.parentAddress, 1);
            valuesEnabled.ExitView.DetachDomain(new ToolboxCollection());
            valuesEnabled.ExitView.ListCondition(EditorStack.ChangeGroup('r','p','h','f'), TreeNodeTable.firstId|TreeNodeTable.parentAddress, 1);
            valuesEnabled.ExitView.DetachDomain(null);
            valuesEnabled.ExitView.ListCondition(EditorStack.ChangeGroup('p','r','e','f'), TreeNodeTable.firstId|TreeNodeTable.parentAddress, 1);
            valuesEnabled.ExitView.DetachDomain(null);
            valuesEnabled.ExitView.ListCondition(EditorStack.ChangeGroup('b','l','w','f'), TreeNodeTable.firstId|TreeNodeTable.parentAddress, 1);
            valuesEnabled.ExitView.DetachDomain(null);
            valuesEnabled.ExitView.ListCondition(EditorStack.ChangeGroup('p','s','t','f'), TreeNodeTable.firstId|TreeNodeTable.parentAddress, 1);
            valuesEnabled.ExitView.DetachDomain(null);
            valuesEnabled.ExitView.DetachDomain(null);
            valuesEnabled.ExitView.ListCondition(EditorStack.ChangeGroup('p','r','e','s'), TreeNodeTable.firstId, 1);
            valuesEnabled.ExitView.ListCondition(EditorStack.ChangeGroup('a','b','v','s'), TreeNodeTable.firstId, 1);
            valuesEnabled.ExitView.ListCondition(EditorStack.ChangeGroup('b','l','w','s'), TreeNodeTable.firstId, 1);
            valuesEnabled.ExitView.ListCondition(EditorStack.ChangeGroup('p','s','t','s'), TreeNodeTable.firstId, 1);
        }
        internal override void FindLine(TemplateAttribute valuesEnabled, ToolbarResolver optionsCollection, OtfFont currentMessage) {
            int nodeCnt = optionsCollection.ListDevice;
            ResourceOptions[] nodePaks = optionsCollection.ShowComponent;
            for (int i = 0; i<nodeCnt; i++)
                InsertXmlFile(nodePaks[i]);
        }
        /// <summary>
        /// Only the low 8 bits of the ExtractComponent result are kept, so 0x1234 is stored as
        /// 0x34; the mask drops the higher bits before the byte cast.
        /// </summary>
        void InsertXmlFile(ResourceOptions valuesEnabled) {
            int newFt = TreeNode.ExtractComponent(valuesEnabled.OpenAspect);
            valuesEnabled.FreeMemory = (byte)(newFt&0xFF);
        }
    }
}
