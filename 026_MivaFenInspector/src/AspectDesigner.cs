/*
 * Contract that maps a byte to a char and a char back to a byte.
 */
using BitMiracle.Jpeg2k;
using System.Reflection.Emit;

namespace MivaFen.Inspector
{
    public interface AspectDesigner
    {
        char BuildDomain(byte firstContainer);

        byte HideSolution(char firstContainer);
    }
}
