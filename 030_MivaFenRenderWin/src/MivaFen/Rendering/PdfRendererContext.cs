/*
 * Holds four mutable, independently settable slots with no logic: a byte work buffer, one graphic
 * path for parsing, another for rendering, and an untyped data object. All slots start null, since
 * the constructor assigns nothing.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering
{
    /// <summary>
    /// Defines the internal PDF renderer context.
    /// </summary>
    public class PdfRendererContext
    {
		private byte[] renderListWorkbuffer;
        private ExtensibleGraphicPath parsingGraphicPath;
		private ExtensibleGraphicPath renderingGraphicPath;
		/// <summary>
		/// Untyped, so any reader must cast to whatever type its writer stored.
		/// </summary>
		private object data;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRendererContext"/> class.
        /// </summary>
        public PdfRendererContext()
        {
        }

		public byte[] RenderListWorkbuffer { get { return this.renderListWorkbuffer; } set { this.renderListWorkbuffer = value; } }
        public ExtensibleGraphicPath ParsingGraphicPath { get { return this.parsingGraphicPath; } set { this.parsingGraphicPath = value; } }
        public ExtensibleGraphicPath RenderingGraphicPath { get { return this.renderingGraphicPath; } set { this.renderingGraphicPath = value; } }
        public object Data { get { return this.data; } set { this.data = value; } }
    }
}
