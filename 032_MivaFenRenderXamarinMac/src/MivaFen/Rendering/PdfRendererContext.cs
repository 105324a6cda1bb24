/*
 * Groups four slots that rendering code can set and read independently: a byte buffer, two
 * separate ExtensibleGraphicPath instances for parsing and rendering, and an untyped data object.
 * The constructor leaves all four null, so callers must assign each one before reading it. Nothing
 * here ties one slot to another.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering
{
    public class PdfRendererContext
    {
        /// <summary>
        /// Read and written through RenderListWorkbuffer; nothing here sets or checks its size.
        /// </summary>
        private byte[] _path_workbuffer;
        private ExtensibleGraphicPath _parsing_ggcontext_path;
        private ExtensibleGraphicPath _rendering_ggcontext_path;
        /// <summary>
        /// Typed as object, so readers must cast it back to whatever type the writer stored.
        /// </summary>
        private object _rendering_ggcontext_data;

        /// <summary>
        /// Initializes new instance of the PdfRendererContext class.
        /// </summary>
        public PdfRendererContext()
        {
            
        }

        /// <summary>
        /// Gets or sets path working buffer required for render lists.
        /// </summary>
        public byte[] RenderListWorkbuffer
        {
            get
            {
                return _path_workbuffer;
            }
            set
            {
                _path_workbuffer = value;
            }
        }

        public ExtensibleGraphicPath ParsingGraphicPath
        {
            get
            {
                return _parsing_ggcontext_path;
            }
            set
            {
                _parsing_ggcontext_path = value;
            }
        }

        public ExtensibleGraphicPath RenderingGraphicPath
        {
            get
            {
                return _rendering_ggcontext_path;
            }
            set
            {
                _rendering_ggcontext_path = value;
            }
        }

        public object Data
        {
            get
            {
                return _rendering_ggcontext_data;
            }
            set
            {
                _rendering_ggcontext_data = value;
            }
        }
    }
}
