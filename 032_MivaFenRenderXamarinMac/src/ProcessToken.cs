/*
 * Acts as PluginOptions for a font served by a ViewConverter, and passes encoding, naming and code
 * lookups straight to it. ViewActivator creates and loads the converter, so it must run before any
 * other member that uses it. Each glyph request builds a fresh AssemblyInvoker over the same
 * converter.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ProcessToken : PluginOptions
    {
        private ViewConverter converter;

        public ProcessToken() { }

        internal override OtfEncodingRecordTable[] DeleteServer
        {
            get
            {
                return converter.DeleteServer;
            }
        }

        internal override string[] PublishAssembly
        {
            get
            {
                return converter.PublishAssembly;
            }
            set
            {
                converter.PublishAssembly = value;
            }
        }

        internal void ViewActivator(string fontName)
        {
            converter = new ViewConverter();
            // One particular font name is swapped for a different name before loading. Every other
            // name is passed through unchanged.
            if (fontName == TemplateDesigner.AllocateStore(44615))
            {
                converter.ViewActivator(TemplateDesigner.AllocateStore(44646));
            }
            else
            {
                converter.ViewActivator(fontName);
            }
            // Replaces the name table with 256 empty slots, matching the 256-code limit in
            // AssemblyInvoker. The em size and bounding box are then copied from the converter.
            converter.PublishAssembly = new string[0x100];
            nextCaption = converter.CloseComponent;
            pathPosition = converter.CheckPlugin;
        }

        internal ToolboxConverter RebuildPackage()
        {
            return null;
        }

        internal CommandTree UnregisterQueue
        {
            get
            {
                return CommandTree.activeUrl;
            }
        }

        internal override int AllocateEmulator(string glyphName)
        {
            return converter.AllocateEmulator(glyphName);
        }

        internal override int EnableAssistant(int code)
        {
            return converter.EnableAssistant(code);
        }

        protected override GlyphDefinition CleanPlugin(int charCode, double size, ExtensibleGraphicPath path)
        {
            AssemblyInvoker invoker = new AssemblyInvoker(converter);
            return invoker.AllocateStore(charCode, path);
        }
    }
}
