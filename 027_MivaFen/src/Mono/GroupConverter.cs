/*
 * Prepares and runs a processing plan for a font against a TeltanexTree. ResourceLayout.Register
 * builds a plan whose FileSet and FormLoader are filled from the font and a MenuItemResolver.
 * DeployDatabase then drives the buffer through a fixed sequence of ToolboxOptions steps, using a
 * DirectoryInfo context built from the plan's FormLoader. GroupConverter only holds two constants.
 */
namespace MivaFen.Mono
{
    internal class GroupConverter
    {
        internal const int syncObjectHandle = 64;


        /// <summary>
        /// Equal to 0x1fffffff, the same value TeltanexTree.firstNode starts with.
        /// </summary>
        internal const int firstNode = 536870911;

    }


    internal class ResourceLayout
    {


        private FormLoader formLoader;
        private FileSet fileSet;

        internal ResourceLayout()
        {
            this.fileSet = new FileSet();
            this.formLoader = new FormLoader();
        }

        /// <summary>
        /// The returned plan stays empty when properties.firstNode is 0. Otherwise the FileSet is
        /// filled first and the FormLoader is built from it; if either step reports false, the
        /// partly filled plan is dropped for a fresh empty one.
        /// </summary>
        internal static ResourceLayout Register(MivaFen.Graphics.Fonts.Otf.OtfFont font, MenuItemResolver properties)
        {
            ResourceLayout plan = new ResourceLayout();

            if (properties.firstNode != 0)
            {
                if (!plan.fileSet.AddOutline(font, properties) || !plan.formLoader.IncreasePackage(font, plan.fileSet)) plan = new ResourceLayout();
            }

            return plan;
        }

        internal delegate void EditorDictionary(ResourceLayout shapingPlan, MivaFen.Graphics.Fonts.Otf.OtfFont font, TeltanexTree shapingBuffer);

        /// <summary>
        /// The ToolboxOptions steps run in the order written, each on the same buffer or on the
        /// context that wraps it. The UpdateNetwork step runs only when the form loader's
        /// AttachConfig has QuoteNode set.
        /// </summary>
        internal void DeployDatabase(MivaFen.Graphics.Fonts.Otf.OtfFont font, TeltanexTree buffer)
        {
            DirectoryInfo context = new DirectoryInfo(this.formLoader, font, buffer);

            ToolboxOptions.BatchBuildTeltanex(context);

            ToolboxOptions.CloneDirectory(buffer);

            ToolboxOptions.Register(buffer, font);

            ToolboxOptions.DeployDatabase(buffer);

            ToolboxOptions.AddOutline(buffer);

            if (this.formLoader.AttachConfig.QuoteNode) this.formLoader.AttachConfig.UpdateNetwork(this.formLoader, buffer, font);

            ToolboxOptions.ReplaceGroup(context);

            ToolboxOptions.ResolveActivity(context);

            ToolboxOptions.UncheckGroup(context);

            ToolboxOptions.FindPlugin(buffer);

            // Last, the context's DisposeMethod value is written into firstNode of the properties
            // reached through DisconnectFile.
            context.DisconnectFile.AllocateMethod.firstNode = context.DisposeMethod;
        }
    }


    internal class FileSet
    {
        private MenuItemResolver properties;
        private ContextCollection collection;

        internal FileSet()
        {
            this.collection = new ContextCollection();
        }

        internal MenuItemResolver Register
        {
            get
            {
                return this.properties;
            }
        }

        internal ContextCollection DeployDatabase
        {
            get
            {
                return this.collection;
            }
        }

        /// <summary>
        /// Keeps properties and passes the font to the collection's CloneDirectory with a null
        /// second argument and 0. It returns true in every case.
        /// </summary>
        internal bool AddOutline(MivaFen.Graphics.Fonts.Otf.OtfFont font, MenuItemResolver properties)
        {
            this.properties = properties;
            this.collection.CloneDirectory(font, null, 0);

            return true;
        }
    }
}
