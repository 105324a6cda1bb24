/*
 * Hashes a string with 32-bit FNV-1a, XORing each whole UTF-16 char before multiplying by the
 * prime. A null string yields zero, and an empty string yields the starting constant.
 */
using CoreGraphics;

namespace MivaFen.Xamarin.iOS
{
    internal sealed class PathScope
    {
        internal static uint DetachView(string previousMessage)
        {
            uint firstColor = default(uint);

            if (previousMessage != null)
            {
                firstColor = 2166136261;

                int generatorList = 0;

                while (generatorList < previousMessage.Length)
                {
                    // In the default unchecked context the product wraps modulo 2^32; for "a" the
                    // result is 0xE40C292C.
                    firstColor = (previousMessage[generatorList] ^ firstColor) * 16777619;
                    generatorList++;
                }
            }

            return firstColor;
        }
    }
}
