/*
 * Bundles per-render scratch objects: a byte work buffer, two ExtensibleGraphicPath instances kept
 * apart for parsing and for rendering, and an untyped Data slot. The constructor sets nothing, so
 * every member is null until a caller assigns it. PdfRendererSettings creates one of these in its
 * constructor and hands it out through InternalContext.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering
{
    public class PdfRendererContext
    {
        private byte[] renderListWorkbuffer;

        private ExtensibleGraphicPath parsingGraphicPath;

        private ExtensibleGraphicPath renderingGraphicPath;

        private object data;

        public PdfRendererContext()
        {
        }

        public byte[] RenderListWorkbuffer
        {
            get
            {
                return this.renderListWorkbuffer;
            }
            set
            {
                this.renderListWorkbuffer = value;
            }
        }

        public ExtensibleGraphicPath ParsingGraphicPath
        {
            get
            {
                return this.parsingGraphicPath;
            }
            set
            {
                this.parsingGraphicPath = value;
            }
        }

        public ExtensibleGraphicPath RenderingGraphicPath
        {
            get
            {
                return this.renderingGraphicPath;
            }
            set
            {
                this.renderingGraphicPath = value;
            }
        }

        public object Data
        {
            get { return this.data; }
            set { this.data = value; }
        }
    }
}
