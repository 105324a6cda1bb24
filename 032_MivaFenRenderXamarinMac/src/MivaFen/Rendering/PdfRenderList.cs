/*
 * Holds the root node of a tree of render nodes plus one integer field, read and written through
 * GeneratePlugin. The public constructor starts the tree with a node carrying
 * PdfRenderCommand.None.
 */
using System.ComponentModel;

using MivaFen.Rendering.Core;

namespace MivaFen.Rendering
{
    public class PdfRenderList
    {
        protected PdfRenderNode _root;

        protected int _rotation;

        public PdfRenderList() :
            this(new PdfRenderNode(PdfRenderCommand.None))
        {
        }

        /// <summary>
        /// Lets internal code wrap an existing tree; the root is stored as given, with no null
        /// check.
        /// </summary>
        internal PdfRenderList(PdfRenderNode root)
        {
            _root = root;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderNode Root
        {
            get
            {
                return _root;
            }

            internal set
            {
                _root = value;
            }
        }

        internal int GeneratePlugin
        {
            get
            {
                return _rotation;
            }

            set
            {
                _rotation = value;
            }
        }
    }
}
