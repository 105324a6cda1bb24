/*
 * Fills count bytes of buffer, starting at offset, with value. A count of zero or less leaves the
 * buffer unchanged.
 */
namespace MivaFen.Render.Mono
{
    using System;

    internal class FormManager
    {
        #region methods
        internal static void GenerateFunction(Byte[] buffer, int offset, Byte value, int count)
        {
            for (int i = 0; i < count; i++)
            {
                buffer[offset + i] = value;
            }
        }
        #endregion
    }
}
