/*
 * Carries a string, a NetworkQueue and a blend mode that starts as PdfBlendMode.Normal; copying
 * builds a new NetworkQueue from the source's and keeps the blend mode, leaving the string null.
 */
using System;

using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class Memory
    {
        internal string wrapperPosition;
        internal NetworkQueue managerHeader;
        internal PdfBlendMode nodeAvailable;

        internal Memory() 
        {
            this.nodeAvailable = PdfBlendMode.Normal;
        }
        internal Memory(Memory wrapperPosition)
        {
            this.managerHeader = new NetworkQueue(wrapperPosition.managerHeader);
            this.nodeAvailable = wrapperPosition.nodeAvailable;
        }
    }
}
