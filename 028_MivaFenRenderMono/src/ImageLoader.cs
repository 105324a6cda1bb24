/*
 * Keeps a singly linked chain of AssemblyContext nodes behind a fixed head node and reuses those
 * nodes across passes. ConnectActivity rewinds to the head, and InsertPackage then overwrites the
 * existing nodes in order, allocating new ones only past the chain's end. CopyNetwork drops the
 * whole chain.
 */
namespace MivaFen.Render.Mono
{
    internal class ImageLoader
    {
        private AssemblyContext head;

        private AssemblyContext current;

        internal ImageLoader()
        {
            CopyNetwork();
        }

        internal AssemblyContext InsertPackage(double x, double y, int kind)
        {
            // Reuses the next node when one exists, so a rewound pass allocates nothing.
            AssemblyContext assemblyContext = current.parentOutput;
            if (assemblyContext == null)
            {
                assemblyContext = new AssemblyContext(x, y, kind);
                current.parentOutput = assemblyContext;
            }
            else
            {
                assemblyContext.filterAvailable = x;
                assemblyContext.reasonDisposed = y;
                assemblyContext.lockDisposed = kind;
            }
            current = current.parentOutput;
            return assemblyContext;
        }

        internal void ConnectActivity()
        {
            current = head;
        }

        internal void CopyNetwork()
        {
            head = (current = new AssemblyContext(0.0, 0.0, 0));
        }
    }
}
