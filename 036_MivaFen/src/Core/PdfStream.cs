/*
 * Serves as an abstract Stream base that adds Peek, WriteTo, Clone and ToArray as virtual members.
 * Their defaults return -1, do nothing, return null and return null, and the abstract Stream
 * members are left to subclasses.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Core
{
    /// <summary>
    /// EditorBrowsableState.Never keeps the type out of editor completion lists without changing
    /// what code can use it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class PdfStream : Stream
    {
        public PdfStream() { /* nothing here */ }

        public virtual int Peek() => -1;

        public virtual void WriteTo(Stream stream) { /* no action by default */ }

        /// <summary>
        /// Callers must expect null here from any subclass that does not override Clone; ToArray
        /// below behaves the same way.
        /// </summary>
        public virtual PdfStream Clone() => null;

        public virtual byte[] ToArray() => null;
    }
}
