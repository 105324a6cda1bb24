/*
 * Builds a two-part plan from an OtfFont and then runs it over a FormResolver. SavePartition fills
 * the plan's AssemblySite and ActivitySettings from the font. DeployResource wraps the settings,
 * font and resolver in one DockingPaneInvoker context, which the BuilderTable steps share.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ResourceList
    {
        private ActivitySettings uriCollection;
        private AssemblySite containerCache;

        internal ResourceList()
        {
            this.containerCache = new AssemblySite();
            this.uriCollection = new ActivitySettings();
        }

        internal static ResourceList SavePartition(MivaFen.Graphics.Fonts.Otf.OtfFont uriCollection, PackageEventArgs containerCache)
        {
            ResourceList plan = new ResourceList();
            // A zero value returns an empty plan without reading the font, leaving both parts
            // freshly constructed.
            if ((int)containerCache.containerCache == 0)
            {
                return plan;
            }

            // CloneQueue receives the AssemblySite that ClearClient just filled. Because of
            // short-circuiting, a ClearClient failure skips CloneQueue. Either failure discards
            // partial state by returning a new empty plan.
            if (!plan.containerCache.ClearClient(uriCollection, containerCache) || !plan.uriCollection.CloneQueue(uriCollection, plan.containerCache))
            {
                plan = new ResourceList();
            }

            return plan;
        }

        internal void DeployResource(MivaFen.Graphics.Fonts.Otf.OtfFont uriCollection, FormResolver containerCache)
        {
            DockingPaneInvoker context = new DockingPaneInvoker(this.uriCollection, uriCollection, containerCache);

            BuilderTable.UpdateFile(context);
            BuilderTable.CheckConnection(containerCache);
            BuilderTable.SavePartition(containerCache, uriCollection);
            BuilderTable.DeployResource(containerCache);
            BuilderTable.ClearClient(containerCache);

            // This optional hook runs only when the settings flag is set, and it runs between the
            // two groups of steps.
            if (this.uriCollection.IncreaseFunction.RebuildControl)
            {
                this.uriCollection.IncreaseFunction.JoinOptions(this.uriCollection, containerCache, uriCollection);
            }
            
            BuilderTable.RemovePlugin(context);
            BuilderTable.NavigateCommand(context);
            BuilderTable.RemoveReference(context);
            BuilderTable.DisconnectFunction(containerCache);

            // After every step, the context's NavigateAssembly value is written back through
            // CloneActivator.AttachTemplate.
            context.CloneActivator.AttachTemplate.containerCache = context.NavigateAssembly;
        }

        internal delegate void XmlFileLayout(ResourceList shapingPlan, MivaFen.Graphics.Fonts.Otf.OtfFont font, FormResolver shapingBuffer);
    }
}
