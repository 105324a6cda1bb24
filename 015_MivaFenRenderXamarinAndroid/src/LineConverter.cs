/*
 * Supplies PaneEditor font data by delegating to a ViewResolver instead of parsing a font itself.
 * CheckCommand creates the resolver, loads it by name, gives it a fresh JoinPane array and copies
 * two of its values into inherited fields. Every other override reads the resolver, so
 * CheckCommand must run first; before that the resolver field is null.
 */
using System;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
namespace MivaFen.Render.Xamarin.Android
{
    internal class LineConverter : PaneEditor
    {
        private ViewResolver resolver;
        public LineConverter()
        {
        }
        internal override OtfEncodingRecordTable[] ShowPath
        {
            get { return this.resolver.ShowPath; }
        }
        internal override string[] JoinPane
        {
            get { return this.resolver.JoinPane; }
            set { this.resolver.JoinPane = value; }
        }
        internal void CheckCommand(string keywordsInstance)
        {
            this.resolver = new ViewResolver();
            // One particular name from PaneStream.ListDevice is swapped for another before
            // loading; any other name is passed through unchanged.
            if (keywordsInstance == PaneStream.ListDevice(44615))
            {
                this.resolver.CheckCommand(PaneStream.ListDevice(44646));
            }
            else
            {
                this.resolver.CheckCommand(keywordsInstance);
            }
            // Assigned after loading, so it replaces whatever the resolver held; all 256 slots
            // start as null.
            this.resolver.JoinPane = new string[256];
            this.propStore = this.resolver.InsertAction;
            this.dataToken = this.resolver.ViewAspect;
        }
        internal PluginProvider CheckMenuItem()
        {
            // No plugin provider is ever produced; callers always get null.
            return null;
        }
        internal PackageStack ConnectMethod
        {
            get { return PackageStack.valuesID; }
        }

        internal override Int32 ReduceOptions(string keywordsInstance)
        {
            return this.resolver.ReduceOptions(keywordsInstance);
        }
        internal override Int32 CloneSymbol(Int32 keywordsInstance)
        {
            return this.resolver.CloneSymbol(keywordsInstance);
        }
        /// <summary>
        /// Each call wraps the current resolver in a new StreamProvider and passes it the glyph
        /// index and the target path.
        /// </summary>
        protected override GlyphDefinition NavigateFile(Int32 keywordsInstance, Double valuesID, ExtensibleGraphicPath userDataHandle)
        {
            StreamProvider provider = new StreamProvider(this.resolver);
            GlyphDefinition glyph = provider.ListDevice(keywordsInstance, userDataHandle);
            return glyph;
        }
    }
}
