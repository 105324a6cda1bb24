/*
 * Base encoder: Encode yields null and GetEncodedLength yields Int32.MaxValue unless a subclass
 * overrides them.
 */
using System;

namespace MivaFen.Wpf
{
    internal class DataMatrixEncoder
    {
        public DataMatrixEncoder() { }
        internal virtual byte[] Encode(byte[] input)
        {
            return null;
        }
        internal virtual int GetEncodedLength(byte[] input)
        {
            return Int32.MaxValue;
        }
    }
}
