/*
 * Mutable vertex: a transformed position plus RGB in 0..1, held in fields so readers can pass them
 * by ref.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;

using MivaFen.Rendering.Core;

using MivaFen.Graphics;

namespace Mivoza.Graphics.Uwp.Skia
{
    class MeshVertex
    {
        internal double X;
        internal double Y;
        internal Double R;
        internal Double G;
        internal Double B;
    }

}
