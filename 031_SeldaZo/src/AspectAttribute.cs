/*
 * Fills count consecutive bytes of the buffer, starting at offset, with one byte value.
 */
using MivaFen;
using System.Windows;
using System.Windows.Controls;
using MivaFen.GraphicsModel;
using MivaFen.ContentModel;
using MivaFen.Advanced;

namespace SeldaZo
{
    internal class AspectAttribute
    {
        internal static void ReduceResource(byte[] buffer, int offset, byte value, int count)
        {
            // A zero or negative count writes nothing. A range past the end of the buffer throws,
            // but only after the earlier bytes have already been written.
            for (int i = 0; i < count; i++)
            {
                buffer[offset + i] = value;
            }
        }
    }
}
