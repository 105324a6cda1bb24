/*
 * AspectOptions wraps a DialogSettings instance and forwards most of its members to it, casting
 * the results to the types its base class expects. PublishNode creates that instance, so it must
 * run before any other member, which would otherwise dereference a null node. UnregisterActivity
 * and CleanAssistant build helper objects from the current node on each call.
 */
namespace MivaFen.Inspector
{
    class AspectOptions : IconToken
    {
        /// <summary>
        /// Null until PublishNode runs; each PublishNode call replaces it with a fresh instance.
        /// </summary>
        private DialogSettings node;

        public AspectOptions()
        {
        }

        internal override AssistantDesigner[] SaveComponent => (AssistantDesigner[])node.SaveComponent;

        internal DialogScope NavigateConfig => (DialogScope)PaneManagerContextEditor.SaveLine(1068749);

        internal override AssistantDesigner ResolveXmlFile { get { return (AssistantDesigner)node.ResolveXmlFile; } set { node.ResolveXmlFile = value; } }

        internal bool PublishNode(string lineAvailable)
        {
            node = new DialogSettings();
            node.PublishNode(lineAvailable);
            // Copies two values from the new node into fields this class does not declare.
            captionCache = node.LoadBitmap;
            windowSet = node.ConnectConfig;
            // Success is reported as SaveLine(3) on the node being nonzero.
            return node.SaveLine(3) != 0;
        }

        internal WindowLoader UnregisterActivity()
        {
            WindowLoader activityPack = null;
            ViewCollection activityData = node.Rebuild.ClearResource(node.SaveLine(0));
            // Returns null when ClearResource finds nothing for the node's SaveLine(0) value.
            if (activityData != null)
            {
                activityPack = new WindowLoader();
                // The returned byte data is wrapped in a MemoryStream, and the flag is true when
                // SaveLine(1) is nonzero.
                activityPack.PublishNode(new System.IO.MemoryStream(activityData.OpenOutline),
                   (node.SaveLine(1) != 0));
            }
            return activityPack;
        }

        internal override int DetachForm(string lineAvailable) { return (int)(node.DetachForm(lineAvailable)); }

        internal override int SelectMenu(int lineAvailable) { return (int)(node.SelectMenu(lineAvailable)); }

        protected override QueueSite CleanAssistant(int lineAvailable, double managerInitialized, BuilderSerializer activeMessage)
        {
            DirectoryStream streamWorkbench = new DirectoryStream(node);
            // One specific code is remapped to another before the lookup, and all other values
            // pass through unchanged.
            if (lineAvailable == PaneManagerContextEditor.SaveLine(1068765))
            {
                lineAvailable = PaneManagerContextEditor.SaveLine(1068769);
            }
            QueueSite format = streamWorkbench.SaveLine(lineAvailable, ResolveDialog.ExitToolbar, managerInitialized, activeMessage);
            return format;
        }

        internal override int ShowProject(int lineAvailable) { return (int)(node.ShowProject(lineAvailable)); }
    }
}
