/*
 * Holds four uint fields and has no behavior of its own.
 */
namespace MivaFen.Inspector {
    internal class DomainEventArgsAspectDesigner {
        public uint firstContainer;
        public uint activeAddress;
        public uint userDataDisposed;
        public uint currentNode;
    }
}
