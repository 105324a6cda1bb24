/*
 * Fills a run of a byte buffer with one repeated value.
 */
using MivaFen.Rendering;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using System.Security.Cryptography;

namespace MivaFen.Render.Mono
{
    internal class AssemblyManager
    {
        #region Methods

        /// <summary>
        /// Writes bitVector into bitCount consecutive bytes from sourceOffset; offset 4 and count 3
        /// set indices 4, 5 and 6.
        /// </summary>
        internal static void SortPane(byte[] sourceBuffer, int sourceOffset, byte bitVector, int bitCount)
        {
            for (int i = 0; i < bitCount; i++)
            {
                sourceBuffer[sourceOffset + i] = bitVector;
            }
        }

        #endregion
    }
}
