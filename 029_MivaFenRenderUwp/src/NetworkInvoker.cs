/*
 * A render node that carries a reference count. When that count drops to zero, it hands itself
 * back to the SolutionProvider that issued it.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class NetworkInvoker : PdfRenderNode
    {
        private SolutionProvider connection;
        private int currReference;


        internal NetworkInvoker(PdfRenderCommand command, SolutionProvider parser, int reference)
            : base(command)
        {
            connection = parser;
            currReference = reference;
        }


        internal int IncreaseFunction { get { return currReference; } set { currReference = value; } }

        internal void DisconnectProject()
        {
            // The atomic decrement lets several threads release the node; only the thread that
            // reaches zero returns it.
            if (System.Threading.Interlocked.Decrement(ref currReference) == 0)
            {
                connection.DisconnectProject(this);
            }
        }
    }
}
