using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Forwards font queries to an inner DirectoryTree. FreeAction must run first: until then
    /// queryHandle is null and every forwarding member throws NullReferenceException.
    /// </summary>
    internal class DeviceHelper : PluginSerializer
    {
        private DirectoryTree queryHandle;

        public DeviceHelper()
        {
        }

        internal override OtfEncodingRecordTable[] SearchQueue
        {
            get
            {
                return queryHandle.SearchQueue;
            }
        }

        internal override string[] OrderDialog
        {
            get
            {
                return queryHandle.OrderDialog;
            }
            set
            {
                queryHandle.OrderDialog = value;
            }
        }

        internal void FreeAction(string childSession)
        {
            // Each call replaces the inner object, so nothing from an earlier font is kept.
            queryHandle = new DirectoryTree();
            // Only the exact, case-sensitive string with its leading slash matches.
            if (childSession == "/Lucida Console")
            {
                queryHandle.FreeAction("/Courier"); // Changed LC to Courier because it doesn't look proper.
            }
            else
            {
                queryHandle.FreeAction(childSession);
            }
            // This runs after the inner FreeAction, so whatever OrderDialog that call left is
            // replaced by 256 null entries.
            queryHandle.OrderDialog = new string[256];

            // These values are copied from the inner object and are valid only after its
            // FreeAction has run.
            outputAvailable = queryHandle.ViewToolbox;
            handlerMap = queryHandle.CheckBitmap;
        }

        internal CommandTable TestDatabase()
        {
            return null;
        }

        internal NetworkResolver SortDrive
        {
            get
            {
                return NetworkResolver.firstId;
            }
        }

        internal override int DisconnectCommand(string childSession)
        {
            return queryHandle.DisconnectCommand(childSession);
        }

        internal override int DetachPage(int childSession)
        {
            return queryHandle.DetachPage(childSession);
        }

        protected override GlyphDefinition DisposePartition(int childSession, double firstId, ExtensibleGraphicPath query)
        {
            OptionsConverter optionsConverter = new OptionsConverter(queryHandle);
            return optionsConverter.DisposeStore(childSession, query);
        }
    }
}
