namespace MivaFen.Render.Mono
{
    // Base class for the blend mode row operations.

    using System;

    /// <summary>
    /// Each method blends count pixels of a row into dest, scaled per pixel by mask coverage.
    /// Overloads a subclass does not override throw NotSupportedException.
    /// </summary>
    internal class LineTable
    {
        // 32-bit packed ARGB destination, 32-bit packed ARGB source row
        internal virtual void BuildFile(int[] dest, int destOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        // 32-bit packed ARGB destination, solid ARGB color
        internal virtual void BuildFile(int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        // 4 bytes per pixel destination, 4 bytes per pixel source row
        internal virtual void BuildFile(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        // 4 bytes per pixel destination, solid ARGB color
        internal virtual void BuildFile(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        // 1 byte per pixel gray destination, 2 bytes per pixel gray and alpha source row
        internal virtual void AllocateControl(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        // 1 byte per pixel gray destination, solid gray and alpha color
        internal virtual void AllocateControl(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Same argument layout as AllocateControl; no subclass shown overrides it.
        /// </summary>
        internal virtual void BuildMemory(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void BuildMemory(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        // 3 bytes per pixel destination without alpha, 4 bytes per pixel source row
        internal virtual void JoinCommand(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        // 3 bytes per pixel destination without alpha, solid ARGB color
        internal virtual void JoinCommand(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
        }
    }
}
