using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Forwards font queries to an inner StandardFont. FreeAction must run first: until then
    /// queryHandle is null and every forwarding member throws NullReferenceException.
    /// </summary>
    internal class DeviceHelper : ReferenceScope
    {
        private StandardFont queryHandle;

        public DeviceHelper()
        {
        }

        internal override OtfEncodingRecordTable[] DisableAssembly
        {
            get
            {
                return queryHandle.DisableAssembly;
            }
        }

        internal override string[] UncheckSymbol
        {
            get
            {
                return queryHandle.UncheckSymbol;
            }
            set
            {
                queryHandle.UncheckSymbol = value;
            }
        }

        internal void FreeAction(string childSession)
        {
            // Each call replaces the inner object, so nothing from an earlier font is kept.
            queryHandle = new StandardFont();
            // Only the exact, case-sensitive string with its leading slash matches.
            if (childSession == "/Lucida Console")
            {
                queryHandle.SelectFace("/Courier"); // Changed LC to Courier because it doesn't look proper.
            }
            else
            {
                queryHandle.SelectFace(childSession);
            }
            // This runs after the inner SelectFace, so whatever UncheckSymbol that call left is
            // replaced by 256 null entries.
            queryHandle.UncheckSymbol = new string[256];

            // These values are copied from the inner object and are valid only after its
            // SelectFace has run.
            _emSize = queryHandle.ReplaceDockingPane;
            _boundingBox = queryHandle.DisposePackage;
        }

        internal NetworkSerializer TestDatabase()
        {
            return null;
        }

        internal DeploymentProvider SortDrive
        {
            get
            {
                return DeploymentProvider.lastData;
            }
        }

        internal override int ProcessTreeNode(string childSession)
        {
            return queryHandle.ProcessTreeNode(childSession);
        }

        internal override int ExitAssistant(int childSession)
        {
            return queryHandle.ExitAssistant(childSession);
        }

        protected override GlyphDefinition DeleteProject(int childSession, double firstId, ExtensibleGraphicPath query)
        {
            GlyphProgramDecoder optionsConverter = new GlyphProgramDecoder(queryHandle);
            return optionsConverter.BuildGlyph(childSession, query);
        }
    }
}
