using MivaFen.Rendering.Core;
using System.ComponentModel;

namespace MivaFen.Rendering
{
    /// <summary>
    /// Defines PDF rendering list.
    /// </summary>
    public class PdfRenderList
    {
        /// <summary>
        /// Root of the render node tree; the public constructor starts it as a node with command
        /// None.
        /// </summary>
        protected PdfRenderNode root;
        protected int rotation;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRenderList"/> class.
        /// </summary>
        public PdfRenderList()
            : this(new PdfRenderNode(PdfRenderCommand.None))
        {
        }



        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRenderList"/> class.
        /// </summary>
        /// <param name="rootNode">Root render node.</param>
        internal PdfRenderList(PdfRenderNode rootNode)
        {
            // The node is stored as given, so a null root is accepted.
            this.Root = rootNode;
        }
        /// <summary>
        /// Gets or sets root render node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderNode Root { get { return this.root; } internal set { this.root = value; } }
        internal int InsertMethod { get { return this.rotation; } set { this.rotation = value; } }
    }
}
