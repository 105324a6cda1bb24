using System;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    /// <summary>
    /// Contains helper methods.
    /// </summary>
    /// <exclude/>
    internal class AssemblyHelper
    {
        /// <summary>
        /// Gets decoded data from resource stream.
        /// </summary>
        /// <param name="index">Index value.</param>
        /// <param name="stream">Stream to read resource data from.</param>
        /// <returns>Decoded data from resource stream.</returns>
        internal static byte[] GetResourceData(long index, System.IO.Stream stream)
        {
            // Skips the first three header bytes; the fourth byte is inverted and its 0x20 bit
            // decides whether the payload bytes are inverted too.
            for (int i = 1; i < 4; i++) { stream.ReadByte(); }
            ushort hash = (ushort)stream.ReadByte();
            hash = (ushort)~hash;
            // Reads the rest of the stream into one array, which requires a stream that can be
            // sought and reports its Length.
            byte[] rsm = new byte[stream.Length - stream.Position];
            stream.Read(rsm, 0, rsm.Length);
            if ((hash & 0x20) != 0)
            {
                for (int i = 0; i < rsm.Length; i++) { rsm[i] = (byte)~rsm[i]; }
            }

            return rsm;
        }
    }
}
