/*
 * Forwards glyph lookups, name tables and outline building to an inner StubSerializer, letting it
 * act as a DirectoryHelper. AddStore must run first: it creates the inner object that every
 * override reads, and until then that field is null.
 */
using MivaFen;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using CoreGraphics;
using UIKit;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class PackageSerializer : DirectoryHelper
    {
        private StubSerializer innerFont;

        public PackageSerializer()
        {
        }

        internal override OtfEncodingRecordTable[] RegisterContext
        {
            get { return innerFont.RegisterContext; }
        }

        internal override string[] UpdateDomain
        {
            get { return innerFont.UpdateDomain; }

            set { innerFont.UpdateDomain = value; }
        }

        internal void AddStore(string fontName)
        {
            innerFont = new StubSerializer();
            // One specific requested name is loaded under another name; any other name passes
            // through unchanged.
            if (fontName == FileResolver.TestAction(44615))
            {
                innerFont.AddStore(FileResolver.TestAction(44646));
            }
            else
            {
                innerFont.AddStore(fontName);
            }
            // Replaces whatever UpdateDomain the inner object loaded with 256 empty slots.
            innerFont.UpdateDomain = new string[256];
            // Inherited fields take the inner object's values at load time.
            childReason = innerFont.ClearDialog;
            lockPosition = innerFont.RebuildActivator;
        }

        internal NetworkList DeleteReference()
        {
            return null;
        }

        internal ServerConverter ChangeAssembly
        {
            get { return ServerConverter.previousCancel; }
        }

        internal override int CopyProcess(string glyphName)
        {
            return innerFont.CopyProcess(glyphName);
        }

        internal override int LoadCondition(int charCode)
        {
            return innerFont.LoadCondition(charCode);
        }

        protected override GlyphDefinition IncreaseDatabase(int glyphIndex, double fontSize,
            ExtensibleGraphicPath glyphPath)
        {
            // A new reader over the current inner object is built for each glyph request.
            IconFactory outlineReader = new IconFactory(innerFont);
            return outlineReader.TestAction(glyphIndex, glyphPath);
        }
    }
}
