/*
 * Declares the compositing operations the derived types override, one overload per buffer layout
 * and per span-versus-solid source. Every base version throws NotSupportedException except the
 * solid three-byte OrderProject, which returns without writing anything.
 */
using System;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds no state; callers typed to this class reach whichever derived override matches the
    /// layout.
    /// </summary>
    internal class QueueSerializer
    {
        public QueueSerializer()
        {
        }
        /// <summary>
        /// Each base overload throws, so an operation a derived type does not provide fails at the
        /// call instead of leaving the buffer unchanged.
        /// </summary>
        internal virtual void SearchAction(int[] activeManager, int dataPosition, int nextFilter, int[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            throw new NotSupportedException();
        }
        internal virtual void SearchAction(int[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
            throw new NotSupportedException();
        }
        internal virtual void SearchAction(byte[] activeManager, int dataPosition, int nextFilter, byte[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            throw new NotSupportedException();
        }
        internal virtual void SearchAction(byte[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The gray overloads follow the same pattern: a span source with coverage offset, or a
        /// solid packed color.
        /// </summary>
        internal virtual void ConnectStream(byte[] activeManager, int dataPosition, int nextFilter, byte[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            throw new NotSupportedException();
        }
        internal virtual void ConnectStream(byte[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
            throw new NotSupportedException();
        }

        internal virtual void BuildMenu(byte[] activeManager, int dataPosition, int nextFilter, byte[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            throw new NotSupportedException();
        }
        internal virtual void BuildMenu(byte[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
            throw new NotSupportedException();
        }
        internal virtual void OrderProject(byte[] activeManager, int dataPosition, int nextFilter, byte[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// This solid three-byte overload has an empty body, so calling it on a type that does not
        /// override it leaves the destination unchanged.
        /// </summary>
        internal virtual void OrderProject(byte[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
        }

    }
}
