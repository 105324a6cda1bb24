/*
 * Adapts an EditorAttribute glyph source to the TemplateTree font interface. DisposePartition must
 * run first, because it creates the source that every property and lookup below delegates to. It
 * also copies the source's UpdateDrive and EnableImage into the inherited idCount and keywordsMap.
 * Outlines are built per request by a fresh WindowQueue over the same source.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class FunctionInfo : TemplateTree
    {
        private EditorAttribute glyphSource;
        public FunctionInfo() : base()
        {
        }

        internal override OtfEncodingRecordTable[] ConnectAssembly
        {
            get
            {
                return glyphSource.ConnectAssembly;
            }
        }

        internal override string[] FormatDirectory
        {
            get
            {
                return glyphSource.FormatDirectory;
            }
            set
            {
                glyphSource.FormatDirectory = value;
            }
        }

        /// <summary>
        /// Replaces any earlier source, so later lookups see only the newly loaded font. When
        /// fontName equals the string FunctionLayout.RegisterOutline returns for one fixed key, the
        /// name returned for a second key is loaded instead; every other name loads as given.
        /// </summary>
        internal void DisposePartition(string fontName)
        {
            glyphSource = new EditorAttribute();
            if (fontName == FunctionLayout.RegisterOutline(44615))
            {
                glyphSource.DisposePartition(FunctionLayout.RegisterOutline(44646));
            }
            else
            {
                glyphSource.DisposePartition(fontName);
            }

            // Starts with a fresh 256-entry FormatDirectory, matching the single-byte codes that
            // WindowQueue accepts.
            glyphSource.FormatDirectory = new string[256];
            idCount = glyphSource.UpdateDrive;
            keywordsMap = glyphSource.EnableImage;
        }

        internal DatabaseLoader SelectView()
        {
            return null;
        }

        internal AspectScope EnablePath
        {
            get
            {
                return AspectScope.childData;
            }
        }

        internal override int DeleteServer(string glyphName)
        {
            return glyphSource.DeleteServer(glyphName);
        }

        internal override int SplitWindow(int code)
        {
            return glyphSource.SplitWindow(code);
        }

        protected override GlyphDefinition JoinAssembly(int glyphCode, double size, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            // A new builder per glyph; size is not used on this path.
            WindowQueue outlineBuilder = new WindowQueue(glyphSource);
            return outlineBuilder.RegisterOutline(glyphCode, path);
        }
    }
}
