/*
 * Abstract base for the library's PDF streams, built on System.IO.Stream. It adds peek, copy-out,
 * clone and array export hooks, each with a do-nothing default that subclasses override.
 */
using System.IO;
using System.ComponentModel;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Graphics;

namespace MivaFen.Core
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class PdfStream : Stream
    {
        #region Public Methods

        public PdfStream()
        {
        }

        /// <summary>
        /// The default reports -1, meaning no byte is available, until a subclass supplies real
        /// peeking.
        /// </summary>
        public virtual int Peek()
        {
            return (-1);
        }

        public virtual void WriteTo(Stream stream)
        {
        }

        /// <summary>
        /// The base Clone and ToArray both return null, so callers must handle null when a subclass
        /// does not override them.
        /// </summary>
        public virtual PdfStream Clone()
        {
            return (null);
        }

        public virtual byte[] ToArray()
        {
            return (null);
        }

        #endregion
    }
}
