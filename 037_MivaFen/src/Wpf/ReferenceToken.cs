/*
 * Shared lookup table whose entry at index n, from 0 to 16, is an int with its lowest n bits set.
 */
namespace MivaFen.Wpf
{
    internal static class ReferenceToken
    {
        // Masks for the lowest N bits
        internal static readonly int[] previousName = new int[]{
            0x0000, 0x0001, 0x0003, 0x0007, 0x000F, 0x001F, 0x003F, 0x007F,
            0x00FF, 0x01FF, 0x03FF, 0x07FF, 0x0FFF, 0x1FFF, 0x3FFF, 0x7FFF, 0xFFFF
        };

    }
}
