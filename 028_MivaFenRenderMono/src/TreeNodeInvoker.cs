/*
 * Holds a string, a StubService and a PdfBlendMode that starts as Normal. The copying constructor
 * passes the given instance's StubService to a new StubService and carries over its blend mode.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class TreeNodeInvoker
    {
        internal string syncObjectHandle;
        internal StubService firstNode;
        internal PdfBlendMode nodeInstance;

        internal TreeNodeInvoker()
        {
            this.nodeInstance = PdfBlendMode.Normal;
        }

        internal TreeNodeInvoker(TreeNodeInvoker syncObjectHandle)
        {
            this.firstNode = new StubService(syncObjectHandle.firstNode);
            this.nodeInstance = syncObjectHandle.nodeInstance;
        }
    }
}
