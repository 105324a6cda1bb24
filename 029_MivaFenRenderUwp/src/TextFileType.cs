/*
 * Adapts a FunctionSettings base font to the ComponentEditor interface. BuildDockingPane creates
 * and loads it, then copies two of its values into base fields. Name, code and encoding lookups
 * forward to it, and glyph outlines come from a NetworkInvoker built over it. BuildDockingPane
 * must run first, since each forwarding member dereferences baseFont.
 */
using System;
using System.Runtime.CompilerServices;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Uwp
{
    internal class TextFileType : ComponentEditor
    {
        private FunctionSettings baseFont;

        public TextFileType()
        {
        }

        internal override OtfEncodingRecordTable[] GenerateDomain => baseFont.GenerateDomain;

        internal override string[] JoinResource
        {
            get => baseFont.JoinResource;
            set => baseFont.JoinResource = value;
        }

        internal void BuildDockingPane(string fontName)
        {
            baseFont = new FunctionSettings();
            // "/Lucida Console" is loaded as "/Courier"; any other name is passed through
            // unchanged.
            if (fontName == "/Lucida Console")
            {
                baseFont.BuildDockingPane("/Courier");
            }
            else
            {
                baseFont.BuildDockingPane(fontName);
            }

            // Replaces whatever JoinResource the load set with 256 null slots.
            baseFont.JoinResource = new string[256];
            variableList = baseFont.DisposeTreeNode;
            activeLine = baseFont.ConnectCommand;
        }

        internal DockingPaneService DeployNode()
        {
            return null;
        }

        internal StubService OrderAspect => StubService.nextContainer;

        internal override int ToggleServer(string glyphName)
        {
            return baseFont.ToggleServer(glyphName);
        }

        internal override int AllocateTemplate(int code)
        {
            return baseFont.AllocateTemplate(code);
        }

        protected override GlyphDefinition ChangePartition(int glyphIndex, double size,
            ExtensibleGraphicPath path)
        {
            var resolver = new NetworkInvoker(baseFont);
            return resolver.ResolveControl(glyphIndex, path);
        }
    }
}
