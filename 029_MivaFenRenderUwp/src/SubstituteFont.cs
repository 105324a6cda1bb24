using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Forwards font queries to an inner StandardFont. SelectFace must run first: until then
    /// standardFont is null and every forwarding member throws NullReferenceException.
    /// </summary>
    internal class SubstituteFont : ReferenceScope
    {
        private StandardFont standardFont;

        public SubstituteFont()
        {
        }

        internal override OtfEncodingRecordTable[] DisableAssembly
        {
            get
            {
                return standardFont.DisableAssembly;
            }
        }

        internal override string[] UncheckSymbol
        {
            get
            {
                return standardFont.UncheckSymbol;
            }
            set
            {
                standardFont.UncheckSymbol = value;
            }
        }

        internal void SelectFace(string fontName)
        {
            // Each call replaces the inner object, so nothing from an earlier font is kept.
            standardFont = new StandardFont();
            // Only the exact, case-sensitive string with its leading slash matches.
            if (fontName == "/Lucida Console")
            {
                standardFont.SelectFace("/Courier"); // Changed LC to Courier because it doesn't look proper.
            }
            else
            {
                standardFont.SelectFace(fontName);
            }
            // This runs after the inner SelectFace, so whatever UncheckSymbol that call left is
            // replaced by 256 null entries.
            standardFont.UncheckSymbol = new string[256];

            // These values are copied from the inner object and are valid only after its
            // SelectFace has run.
            _emSize = standardFont.ReplaceDockingPane;
            _boundingBox = standardFont.DisposePackage;
        }

        internal NetworkSerializer GetCffSubstitute()
        {
            return null;
        }

        internal DeploymentProvider EncodingType
        {
            get
            {
                return DeploymentProvider.lastData;
            }
        }

        internal override int ProcessTreeNode(string childSession)
        {
            return standardFont.ProcessTreeNode(childSession);
        }

        internal override int ExitAssistant(int childSession)
        {
            return standardFont.ExitAssistant(childSession);
        }

        protected override GlyphDefinition DeleteProject(int childSession, double firstId, ExtensibleGraphicPath query)
        {
            GlyphProgramDecoder optionsConverter = new GlyphProgramDecoder(standardFont);
            return optionsConverter.BuildGlyph(childSession, query);
        }
    }
}
