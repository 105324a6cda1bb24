/*
 * Declares the span-blending entry points that ComponentEditor and RegistryLoader override. Each
 * takes a destination buffer with offset and pixel count, a source given as an array with its own
 * offset or as one packed int colour, and a per-pixel coverage array read from region. Nine of the
 * ten members throw NotSupportedException. The int-colour DisconnectMethod does nothing instead.
 */
using System;

namespace MivaFen.Render.Win
{
    internal class OptionsInvoker
    {
        public OptionsInvoker()
            : base()
        {
        }

        /// <summary>
        /// ComponentEditor overrides only the four AllocateWindow overloads, so AllocateConnection,
        /// NavigateDomain and DisconnectMethod still throw when called on it.
        /// </summary>
        internal virtual void AllocateWindow(int[] Buffer, int BufferOffset, int bufferCount, int[] SourceBuffer, int SourceBufferOffset, byte[] versions, int region)
        {
            throw new NotSupportedException();
        }

        internal virtual void AllocateWindow(int[] Buffer, int BufferOffset, int bufferCount, int SourceBuffer, byte[] versions, int region)
        {
            throw new NotSupportedException();
        }

        internal virtual void AllocateWindow(byte[] Buffer, int BufferOffset, int bufferCount, byte[] SourceBuffer, int SourceBufferOffset, byte[] versions, int region)
        {
            throw new NotSupportedException();
        }

        internal virtual void AllocateWindow(byte[] Buffer, int BufferOffset, int bufferCount, int SourceBuffer, byte[] versions, int region)
        {
            throw new NotSupportedException();
        }

        internal virtual void AllocateConnection(byte[] Buffer, int BufferOffset, int bufferCount, byte[] SourceBuffer, int SourceBufferOffset, byte[] versions, int region)
        {
            throw new NotSupportedException();
        }

        internal virtual void AllocateConnection(byte[] Buffer, int BufferOffset, int bufferCount, int SourceBuffer, byte[] versions, int region)
        {
            throw new NotSupportedException();
        }

        internal virtual void NavigateDomain(byte[] Buffer, int BufferOffset, int bufferCount, byte[] SourceBuffer, int SourceBufferOffset, byte[] versions, int region)
        {
            throw new NotSupportedException();
        }

        internal virtual void NavigateDomain(byte[] Buffer, int BufferOffset, int bufferCount, int SourceBuffer, byte[] versions, int region)
        {
            throw new NotSupportedException();
        }

        internal virtual void DisconnectMethod(byte[] Buffer, int BufferOffset, int bufferCount, byte[] SourceBuffer, int SourceBufferOffset, byte[] versions, int region)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The body is empty rather than a throw, so on a subclass without an override this returns
        /// and leaves the buffer unchanged.
        /// </summary>
        internal virtual void DisconnectMethod(byte[] Buffer, int BufferOffset, int bufferCount, int SourceBuffer, byte[] versions, int region)
        { }

    }
}
