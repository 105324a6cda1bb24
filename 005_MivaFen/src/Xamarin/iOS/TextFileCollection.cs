/*
 * Ties a font and a table to a QueueConverter builder and to a resolver created from this object.
 * NavigateNode derives the options of a ConfigTable from three sources: tag queries on
 * config.EditDevice, the font's optional members and two flags cached from the resolver.
 * CheckActivator registers a fixed sequence of tags with the builder, picks some of them by the
 * table's ContextList value, and lets the resolver act at two points.
 */
using MivaFen.Graphics.Colors;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class TextFileCollection
    {
        internal TextFileCollection(OtfFont font, TreeNodeFactory table)
        {
            this.font = font;
            this.table = table;
            this.builder = new QueueConverter(font, table);
            // GenerateAddin receives this object while its constructor is still running, after
            // font, table and builder are set but before the cached flags are.
            this.resolver = MenuItemResolver.GenerateAddin(this);
            // hasFeature is true for any non-zero TestBookmark value. Both cached flags are read
            // once here and never refreshed.
            this.hasFeature = ((uint)this.resolver.TestBookmark != 0U);
            this.featureFlag = this.resolver.SaveStub;
            this.disabled = false;
        }

        internal TreeNodeFactory OpenAddin
        {
            get
            {
                return this.table;
            }
        }

        internal QueueConverter EnableForm
        {
            get
            {
                return this.builder;
            }
        }

        internal void NavigateNode(ConfigTable config, ServerCollection state)
        {
            config.BuildSymbol = this.table;
            config.RebuildSelection = this.resolver;
            // The builder runs against EditDevice and state before any of the tag queries below.
            this.builder.BatchBuildReference(config.EditDevice, state);
            config.ExtractDockingPane = config.EditDevice.ReduceMenu(ActivityHelper.BatchBuildAction(102U, 114U, 97U, 99U));
            config.ExitEditor = config.EditDevice.ReduceMenu(ActivityHelper.BatchBuildAction(110U, 117U, 109U, 114U));
            config.NavigateToolbar = config.EditDevice.ReduceMenu(ActivityHelper.BatchBuildAction(100U, 110U, 111U, 109U));
            // OrderToolbox is true when the first queried value is non-zero, or when the second
            // and third both are.
            config.OrderToolbox = (config.ExtractDockingPane != 0 || (config.ExitEditor != 0 && config.NavigateToolbar != 0));
            config.EditGroup = config.EditDevice.ReduceMenu(ActivityHelper.BatchBuildAction(114U, 116U, 108U, 109U));
            config.DisconnectDialog = (config.EditDevice.ReduceMenu(ActivityHelper.BatchBuildAction(118U, 101U, 114U, 116U)) != 0);
            // The tag for the next query depends on the table's ContextList value, the same test
            // CheckActivator uses to choose its feature list.
            LineCollection tag = (this.table.activePath == ContextList.activePath || this.table.activePath == ContextList.filterInitialized) ? ActivityHelper.BatchBuildAction(107U, 101U, 114U, 110U) : ActivityHelper.BatchBuildAction(118U, 107U, 114U, 110U);
            int count = 0;
            // The out count is discarded and then overwritten by the next call.
            config.CopyToolbox = config.EditDevice.NavigateNode(tag, out count);
            config.UpdateAction = (config.CopyToolbox != 0);
            config.CheckFunction = config.EditDevice.NavigateNode(ActivityHelper.BatchBuildAction(116U, 114U, 97U, 107U), out count);
            config.EditDockingPane = (config.CheckFunction != 0);
            // A result of 65535 (ushort.MaxValue) for table slot 1 makes hasPositioning false.
            bool hasPositioning = config.EditDevice.NavigateEditor(1U, tag) != ushort.MaxValue;
            // A resolver ConnectAssembly of 0 never counts as a mismatch; any other value must
            // equal EditDevice.filterInitialized[1].
            bool versionMismatch = config.RebuildSelection.ConnectAssembly != 0U && config.RebuildSelection.ConnectAssembly != config.EditDevice.filterInitialized[1];
            // JoinDirectory is only ever set to true here, so it keeps its earlier value when the
            // font's EditDevice exists and has ViewQueue set.
            if (this.font.EditDevice == null || !this.font.EditDevice.ViewQueue)
            {
                config.JoinDirectory = true;
            }
            config.RemoveNetwork = this.disabled;
            config.CleanConfig = (!versionMismatch && this.font.RebuildSelection != null);
            // ClearPackage is assigned only on this path; when hasPositioning and CleanConfig both
            // hold, it keeps its earlier value.
            if (!hasPositioning || !config.CleanConfig)
            {
                config.ClearPackage = (this.font.DisableTreeNode != null);
            }
            // The flags from here on read CleanConfig, ShowResource and ClearPackage, so they must
            // come after those are set. ShowResource is read here but never set.
            config.DetachMethod = (!config.CleanConfig && !config.ShowResource && !config.ClearPackage);
            config.OrderFile = (this.hasFeature && !config.ShowResource && (!config.ClearPackage || !this.font.DisableTreeNode.SplitProject));
            config.CleanAssistant = (config.EditDevice.ReduceMenu(ActivityHelper.BatchBuildAction(109U, 97U, 114U, 107U)) != 0);
            config.HideClient = (!config.CleanConfig && !config.ShowResource && (!config.ClearPackage || !this.font.DisableTreeNode.ToggleBitmap));
            // ChangeTemplate needs both HideClient and the SaveStub flag cached from the resolver.
            config.ChangeTemplate = (config.HideClient && this.featureFlag);
            config.ReplaceClient = false;
        }

        internal void CheckActivator()
        {
            // EnableForm is on for the registrations that follow. If the resolver's InsertIcon is
            // set, it is turned off before CloseView and stays off for the rest of this call.
            this.builder.EnableForm = true;
            this.builder.NavigateAction(ActivityHelper.DisposeDialog(114U, 118U, 114U, 110U), EmulatorInvoker.sessionCount, 1U);
            // DetachQueue(null) runs right after the first registration and before any
            // table-dependent one.
            this.builder.DetachQueue(null);
            // Only two ContextList values add extra tags here; any other value adds none.
            switch (this.table.activePath)
            {
                case ContextList.activePath:
                    this.builder.NavigateAction(ActivityHelper.DisposeDialog(108U, 116U, 114U, 97U), EmulatorInvoker.sessionCount, 1U);
                    this.builder.NavigateAction(ActivityHelper.DisposeDialog(108U, 116U, 114U, 109U), EmulatorInvoker.sessionCount, 1U);
                    break;
                case ContextList.filterInitialized:
                    this.builder.NavigateAction(ActivityHelper.DisposeDialog(114U, 116U, 108U, 97U), EmulatorInvoker.sessionCount, 1U);
                    // This case registers its second tag through NavigateEditor rather than
                    // NavigateAction.
                    this.builder.NavigateEditor(ActivityHelper.DisposeDialog(114U, 116U, 108U, 109U), EmulatorInvoker.sessionCount, 1U);
                    break;
            }
            this.builder.NavigateEditor(ActivityHelper.DisposeDialog(102U, 114U, 97U, 99U), EmulatorInvoker.sessionCount, 1U);
            this.builder.NavigateEditor(ActivityHelper.DisposeDialog(110U, 117U, 109U, 114U), EmulatorInvoker.sessionCount, 1U);
            this.builder.NavigateEditor(ActivityHelper.DisposeDialog(100U, 110U, 111U, 109U), EmulatorInvoker.sessionCount, 1U);
            // This registration uses the wrapper kind and passes 255 instead of 1.
            this.builder.NavigateAction(ActivityHelper.DisposeDialog(114U, 97U, 110U, 100U), EmulatorInvoker.wrapper, 255U);
            this.builder.NavigateAction(ActivityHelper.DisposeDialog(116U, 114U, 97U, 107U), EmulatorInvoker.filterInitialized, 1U);
            this.builder.NavigateAction(ActivityHelper.DisposeDialog(72U, 97U, 114U, 102U), EmulatorInvoker.sessionCount, 1U);
            this.builder.NavigateAction(ActivityHelper.DisposeDialog(72U, 65U, 82U, 70U), EmulatorInvoker.sessionCount, 1U);
            if (this.resolver.InsertIcon)
            {
                this.builder.EnableForm = false;
                this.resolver.CloseView(this);
            }
            this.builder.NavigateAction(ActivityHelper.DisposeDialog(66U, 117U, 122U, 122U), EmulatorInvoker.sessionCount, 1U);
            this.builder.NavigateAction(ActivityHelper.DisposeDialog(66U, 85U, 90U, 90U), EmulatorInvoker.sessionCount, 1U);
            // Every table registers all seven commonFeatures entries, each with value 1.
            for (int i = 0; i < TextFileCollection.commonFeatures.Length; i++)
            {
                this.builder.NavigateEditor(TextFileCollection.commonFeatures[i].UncheckTemplate, TextFileCollection.commonFeatures[i].AttachServer, 1U);
            }
            // The two ContextList values take the seven complexFeatures entries; any other value
            // registers a single tag with the lastNames kind instead.
            if (this.table.activePath == ContextList.activePath || this.table.activePath == ContextList.filterInitialized)
            {
                for (int j = 0; j < TextFileCollection.complexFeatures.Length; j++)
                {
                    this.builder.NavigateEditor(TextFileCollection.complexFeatures[j].UncheckTemplate, TextFileCollection.complexFeatures[j].AttachServer, 1U);
                }
            }
            else
            {
                this.builder.NavigateAction(ActivityHelper.DisposeDialog(118U, 101U, 114U, 116U), EmulatorInvoker.lastNames, 1U);
            }
            // QuoteDeployment runs last, after every fixed registration.
            if (this.resolver.FormatWindow)
            {
                this.resolver.QuoteDeployment(this);
            }
        }

        private OtfFont font;

        private TreeNodeFactory table;

        private QueueConverter builder;

        private bool disabled;

        private bool hasFeature;

        private bool featureFlag;

        private MenuItemResolver resolver;

        /// <summary>
        /// CheckActivator passes each entry's UncheckTemplate and AttachServer to NavigateEditor
        /// with value 1.
        /// </summary>
        private static ControlLayout[] commonFeatures = new ControlLayout[]
        {
            new ControlLayout(ActivityHelper.DisposeDialog(97U, 98U, 118U, 109U), EmulatorInvoker.activePath),
            new ControlLayout(ActivityHelper.DisposeDialog(98U, 108U, 119U, 109U), EmulatorInvoker.activePath),
            new ControlLayout(ActivityHelper.DisposeDialog(99U, 99U, 109U, 112U), EmulatorInvoker.activePath),
            new ControlLayout(ActivityHelper.DisposeDialog(108U, 111U, 99U, 108U), EmulatorInvoker.activePath),
            new ControlLayout(ActivityHelper.DisposeDialog(109U, 97U, 114U, 107U), EmulatorInvoker.logToken),
            new ControlLayout(ActivityHelper.DisposeDialog(109U, 107U, 109U, 107U), EmulatorInvoker.logToken),
            new ControlLayout(ActivityHelper.DisposeDialog(114U, 108U, 105U, 103U), EmulatorInvoker.activePath)
        };

        /// <summary>
        /// Registered only for the two ContextList values tested in CheckActivator.
        /// </summary>
        private static ControlLayout[] complexFeatures = new ControlLayout[]
        {
            new ControlLayout(ActivityHelper.DisposeDialog(99U, 97U, 108U, 116U), EmulatorInvoker.activePath),
            new ControlLayout(ActivityHelper.DisposeDialog(99U, 108U, 105U, 103U), EmulatorInvoker.activePath),
            new ControlLayout(ActivityHelper.DisposeDialog(99U, 117U, 114U, 115U), EmulatorInvoker.activePath),
            new ControlLayout(ActivityHelper.DisposeDialog(100U, 105U, 115U, 116U), EmulatorInvoker.activePath),
            new ControlLayout(ActivityHelper.DisposeDialog(107U, 101U, 114U, 110U), EmulatorInvoker.urlSet),
            new ControlLayout(ActivityHelper.DisposeDialog(108U, 105U, 103U, 97U), EmulatorInvoker.activePath),
            new ControlLayout(ActivityHelper.DisposeDialog(114U, 99U, 108U, 116U), EmulatorInvoker.activePath)
        };
    }
}
