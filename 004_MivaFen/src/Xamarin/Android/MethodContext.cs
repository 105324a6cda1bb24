/*
 * Checks a FileDictionary's current activator against the wrapped context's lookup. On a match it
 * passes a ViewManager chosen by the context's mode and the next AttachImage entry to
 * AssemblyScope.DisableClient, then advances AttachStream.
 */
namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Dispatches on the mode of the wrapped context: mode 1 casts it to TeltanexSet, mode 2 to
    /// Deployment, so the context must be of the matching type.
    /// </summary>
    internal class MethodContext : PluginService
    {
        private PluginContext word;
        internal MethodContext(PluginContext word) : base(ReferenceTable.OpenDisk(82019))
        {
            this.word = word;
        }

        /// <summary>
        /// A result of -1 from ResolveDialog means no match, so the input is rejected before any
        /// AttachImage entry is consumed.
        /// </summary>
        public override bool QuoteDockingPane(FileDictionary app)
        {
            ContextSettings arg = app.ResolveTreeNode;
            int ordinal = word.DisconnectLine.ResolveDialog(arg.FindActivator().CloneClient);
            if (ordinal == -1)
                return false;

            if (word.OpenDrive == 1)
                return EnablePackage(app);

            if (word.OpenDrive == 2)
                return CloneClient(app, ordinal);

            return false;
        }

        private bool EnablePackage(FileDictionary application)
        {
            ContextSettings arg = application.ResolveTreeNode;
            // Mode 1 ignores the ordinal and always uses the single ReplaceToolbar view.
            TeltanexSet array = (TeltanexSet)word;
            ViewManager ordinal = array.ReplaceToolbar;
            bool caret = AssemblyScope.DisableClient(application, ordinal, arg.AttachImage[arg.AttachStream]);
            // Advancing AttachStream makes the next call read the following AttachImage entry.
            arg.AttachStream++;
            return true;
        }

        private bool CloneClient(FileDictionary application, int ordinal)
        {
            ContextSettings arg = application.ResolveTreeNode;
            Deployment array = (Deployment)word;
            // The ordinal indexes CloseServer; an ordinal past its end returns false with
            // AttachStream unchanged.
            if (ordinal >= array.CloseServer.Length)
                return false;

            ViewManager winFlags = array.CloseServer[ordinal];
            bool caret = AssemblyScope.DisableClient(application, winFlags, arg.AttachImage[arg.AttachStream]);
            arg.AttachStream++;
            return true;
        }
    }
}
