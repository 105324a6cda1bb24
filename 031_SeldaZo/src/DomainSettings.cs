/*
 * Backs a font setting with an installed system font that an ActivatorType loads by name. Glyph
 * lookups, widths, outlines and cmap records are all forwarded to that instance. ReplaceDomain
 * must run first, because every other member dereferences systemFont. QuoteConfig exposes the
 * loaded font's CFF table as a QueueScope when one exists.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System.IO;
namespace SeldaZo
{
    internal class DomainSettings : LineSettings
    {
        private ActivatorType systemFont;

        public DomainSettings()
        {
        }

        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] DeleteDirectory
        {
            get
            {
                return systemFont.DeleteDirectory;
            }
        }

        internal LineManager TestEmulator
        {
            get
            {
                return LineManager.urlList;
            }
        }

        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable EnableContext
        {
            get
            {
                return systemFont.EnableContext;
            }
            set
            {
                systemFont.EnableContext = value;
            }
        }

        internal bool ReplaceDomain(string fontName)
        {
            systemFont = new ActivatorType();
            systemFont.ReplaceDomain(fontName);

            // Only these two values are copied from the wrapped font; this method fills no other
            // metric fields on this instance.
            parentReason = systemFont.ViewStream;
            childQuery = systemFont.ProcessActivity;

            // Returns true even when neither the requested family nor Arial could be loaded.
            return true;
        }

        internal QueueScope QuoteConfig()
        {
            QueueScope value = null;

            // 1128678944 is the 'CFF ' table tag.
            MivaFen.Graphics.Fonts.Otf.OtfTable cffTable = systemFont.NavigateComponent.GetFontTable(1128678944);
            if (cffTable != null)
            {
                value = new QueueScope();
                // The CFF table bytes are wrapped in a new MemoryStream, so QueueScope reads from
                // an in-memory copy of the table.
                value.ReplaceDomain(new System.IO.MemoryStream(cffTable.TableData), true);
            }

            return value;
        }

        internal override int AllocateForm(string glyphName)
        {
            return systemFont.AllocateForm(glyphName);
        }

        internal override int ClosePane(int code)
        {
            return systemFont.ClosePane(code);
        }

        protected override GlyphDefinition Unregister(int charCode, double fontSize, ExtensibleGraphicPath path)
        {
            // Outlines are built from the wrapped font rather than this instance. Unlike
            // ActivatorType.Unregister, code 0 here always becomes -1, whatever the flag bits are.
            ReferenceStack v15Core = new ReferenceStack(systemFont);

            if (charCode == 0)
            {
                charCode = -1;
            }
            return v15Core.NavigateForm(charCode, CleanDirectory.ClearTeltanex, fontSize, path);
        }

        internal override int BuildImage(int glyphIndex)
        {
            return systemFont.BuildImage(glyphIndex);
        }
    }
}
