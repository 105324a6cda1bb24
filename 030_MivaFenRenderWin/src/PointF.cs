/*
 * Holds a float coordinate pair with an integer Type tag; both constructors are private, so only
 * this class can create instances.
 */
using System;
using MivaFen.Core;
namespace MivaFen.Render.Win
{
    internal class PointF
    {
        internal float X;
        internal float Y;
        internal int Type;
        private PointF()
        {
        }
        private PointF(float x, float y, int type = 0)
        {
            X = x;
            Y = y;
            Type = type;
        }
    }
}
