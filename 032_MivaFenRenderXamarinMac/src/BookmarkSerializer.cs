/*
 * Adapts a DirectoryType to the TemplateTree base class. HidePane builds and loads a fresh
 * DirectoryType, then copies two of its values into base fields, and the overridden members
 * forward to that instance. HidePane must run first: until then handlerLength is null, and the
 * forwarding properties, OpenAspect and ReduceEditor throw NullReferenceException.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class BookmarkSerializer : TemplateTree
    {
        /// <summary>
        /// Replaced by a new instance on each HidePane call, so calling it again discards the
        /// previous load.
        /// </summary>
        private DirectoryType handlerLength;

        public BookmarkSerializer()
        {
        }

        internal override OtfEncodingRecordTable[] CloseFunction
        {
            get
            {
                return this.handlerLength.CloseFunction;
            }
        }

        internal override string[] QuotePage
        {
            get
            {
                return this.handlerLength.QuotePage;
            }
            set
            {
                this.handlerLength.QuotePage = value;
            }
        }

        internal void HidePane(string nodePosition)
        {
            this.handlerLength = new DirectoryType();
            // One fixed name is swapped for another fixed name before loading, and any other name
            // is passed through unchanged.
            if (nodePosition == DomainSettings.ListControl(44615))
            {
                this.handlerLength.HidePane(DomainSettings.ListControl(44646));
            }
            else
            {
                this.handlerLength.HidePane(nodePosition);
            }
            // Set after loading to 256 null slots, which the QuotePage setter can replace later.
            this.handlerLength.QuotePage = new string[256];
            // Runs after loading so the base reads values from the DirectoryType that was just
            // loaded.
            base.captionDisposed = this.handlerLength.DisposeSymbol;
            base.userDataMap = this.handlerLength.QuoteAssistant;
        }

        internal NetworkLoader OrderOutline()
        {
            return null;
        }

        /// <summary>
        /// Returns the same static instance whatever this object's state.
        /// </summary>
        internal QueueDesigner BuildTeltanex
        {
            get
            {
                return QueueDesigner.childLog;
            }
        }

        internal override int OpenAspect(string nodePosition)
        {
            return this.handlerLength.OpenAspect(nodePosition);
        }

        internal override int ReduceEditor(int nodePosition)
        {
            return this.handlerLength.ReduceEditor(nodePosition);
        }

        protected override GlyphDefinition ChangeMenu(int nodePosition, double childLog, ExtensibleGraphicPath childMessage)
        {
            // A new converter is built on each call around the current DirectoryType, and childLog
            // is not passed on.
            FormConverter formConverter = new FormConverter(this.handlerLength);
            return formConverter.ListControl(nodePosition, childMessage);
        }
    }
}
