/*
 * Holds two uint results filled by DeviceHelper.DeleteNode and compares them pairwise.
 */
using System;
using System.Security;
using System.Net.Sockets;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class ContextCollection
    {
        internal UInt32[] _muxResult = new UInt32[2];

        public ContextCollection()
        {
         
        }

        internal void CloneDirectory(OtfFont adapter, int[] array, uint arrayLen)
        {
            for (uint i = 0; i < 2; i++)
            {
                // arrayLen is passed by ref, so the length left by the first call is what the
                // second call sees; the bool result is ignored.
                bool rv = DeviceHelper.DeleteNode(adapter, ImageSerializer.nodeID[i], array, ref arrayLen, out _muxResult[i]);
            }
        }

        internal bool Register(ContextCollection other)
        {
            return (_muxResult[0] == other._muxResult[0]) && (_muxResult[1] == other._muxResult[1]);
        }
    }
}
