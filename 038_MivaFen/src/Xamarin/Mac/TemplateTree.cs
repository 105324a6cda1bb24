/*
 * Plain data holder of seven internal fields, including a byte array and a stride, with no
 * behaviour.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    class TemplateTree
    {
        internal uint Level;
        internal int Width;
        internal int Height;
        internal uint Line;
        internal int Index;
        internal byte[] Offset;
        internal int Stride;

    }
}
