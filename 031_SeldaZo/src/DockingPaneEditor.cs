/*
 * Loads a font through a ClientList held in timerEnabled and answers the DomainLoader queries by
 * forwarding them to it. ClearStub must run first: it creates the ClientList, parses it from the
 * given string and copies two of its values into inherited fields. Until then, every member that
 * touches timerEnabled throws a NullReferenceException. FindDialog can offer an alternative
 * XmlFileToken parsed from the font's CFF table, and DetachAction builds glyph definitions with a
 * StreamConverter over the same ClientList.
 */
using System.IO;

using MivaFen.Rendering.Core.Fonts;

using MivaFen.Graphics.Fonts.Otf;

namespace SeldaZo
{
    internal class DockingPaneEditor : DomainLoader
    {
        private ClientList timerEnabled;

        public DockingPaneEditor()
        {
        }

        internal override OtfEncodingRecordTable[] SortContext
        {
            get
            {
                return this.timerEnabled.SortContext;
            }
        }

        internal Aspect FreeAssembly
        {
            get
            {
                return Aspect.fontToken;
            }
        }

        internal override OtfEncodingRecordTable DisposeComponent
        {
            get
            {
                return this.timerEnabled.DisposeComponent;
            }
            set
            {
                this.timerEnabled.DisposeComponent = value;
            }
        }

        internal bool ClearStub(string fontToken)
        {
            this.timerEnabled = new ClientList();
            this.timerEnabled.ClearStub(fontToken);

            // Copies the parsed values into the base fields, so the inherited BatchBuildCommand
            // and FormatAssembly properties return them.
            this.categoryCache = this.timerEnabled.BatchBuildCommand;
            this.urlInitialized = this.timerEnabled.FormatAssembly;

            return (true);
        }

        internal XmlFileToken FindDialog()
        {
            XmlFileToken font = null;

            // 'CFF ' table
            OtfTable ot = this.timerEnabled.AttachTextFile.GetFontTable(0x43464620);

            // Stays null when the table is absent, which lets callers keep this loader instead.
            if (ot != null)
            {
                font = new XmlFileToken();
                font.ClearStub(new MemoryStream(ot.TableData), true);
            }

            return font;
        }

        internal override int LoadConfig(string fontToken)
        {
            return this.timerEnabled.LoadConfig(fontToken);
        }

        internal override int DisconnectComponent(int fontToken)
        {
            return this.timerEnabled.DisconnectComponent(fontToken);
        }

        protected override GlyphDefinition DetachAction(int fontToken, double nextNode)
        {
            StreamConverter converter = new StreamConverter(this.timerEnabled);

            // Code 0 reaches the converter as -1; every other code is passed through unchanged.
            if (fontToken == 0)
            {
                fontToken = -1;
            }

            // CloseComponent is the ToolboxType that ReplaceQueue stores just before it calls this
            // method.
            return converter.SaveClient(fontToken, this.CloseComponent.InsertFunction, nextNode);
        }

        internal override int DeleteGroup(int fontToken)
        {
            return this.timerEnabled.DeleteGroup(fontToken);
        }
    }
}
