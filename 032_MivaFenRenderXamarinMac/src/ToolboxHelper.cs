/*
 * Presents a system font through the AddinCollection interface by forwarding cmap records, the
 * name array, name lookups, glyph code queries and outlines to a ServerInvoker. ExitTextFile
 * creates that invoker and loads the named font, first swapping one specific name for another. It
 * also gives the invoker a 256-slot name array and copies its two metric values. It must run
 * before any other member, since they all dereference the invoker.
 */
using CoreGraphics;
using Foundation;
using MivaFen.Rendering.Core;
using CoreText;
using AppKit;
using MivaFen.Graphics;
using System.Security;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Mac
{
    // this class helps to load system font.
    internal class ToolboxHelper : AddinCollection
    {
        private ServerInvoker _systemFont;

        public ToolboxHelper()
        {
           
        }
        internal override OtfEncodingRecordTable[] NavigateDevice
        {
            get
            {
                return _systemFont.NavigateDevice;
            }
        }
        internal override string[] SearchClient
        {
            get
            {
                return _systemFont.SearchClient;
            }
            set
            {
                _systemFont.SearchClient = value;
            }
        }
        internal void ExitTextFile(string fontName)
        {
            _systemFont = new ServerInvoker();
            if (fontName == PathSite.ClearVector(0xAE47))
            {
                _systemFont.ExitTextFile(PathSite.ClearVector(0xAE66));
            }
            else
            {
                _systemFont.ExitTextFile(fontName);
            }
            _systemFont.SearchClient = new string[0x100];
            nextFont = _systemFont.AttachCondition;
            activeLock = _systemFont.RegisterTextFile;
        }
        internal ViewTable ResolveDialog()
        {
            return null;
        }
        internal ResourceType AddToolbar
        {
            get
            {
                return ResourceType.parentFilter;
            }
        }
        internal override int ToggleStub(string name)
        {
            return _systemFont.ToggleStub(name);
        }
        internal override int ReduceMenu(int glyphCode)
        {
            return _systemFont.ReduceMenu(glyphCode);
        }
        /// <summary>
        /// Each call builds outlines through a new TemplateInvoker over the loaded system font.
        /// </summary>
        protected override GlyphDefinition InsertSymbol(int fontGlyphId, double outlineThickness, ExtensibleGraphicPath path)
        {
            TemplateInvoker invoker = new TemplateInvoker(_systemFont);
            return invoker.ClearVector(fontGlyphId, path);
        }
    }
}
