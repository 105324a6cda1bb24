/*
 * Builds an integer lookup table sampled at evenly spaced points from 0 to 1. It uses a straight
 * line up to a split point and a power curve after it, with both parts scaled and shifted into a
 * signed range. ClearBitmap only forwards its arguments to the constructor.
 */
using System;

namespace MivaFen.Mono
{
    internal class AddinStream : ProcessTree
    {
        protected internal AddinStream(int activeUserData, int generatorHandle, double filterList, double optionsToken, double uriMap, double rootVersion, double syncObjectCount) :
            base(activeUserData + 1, generatorHandle)
        {
            int index;

            // The base class was given activeUserData + 1 slots, so index * step runs from 0 up to
            // exactly 1 at the last entry.
            double step = 1d / activeUserData;
            var linearEnd = (int)Math.Floor(filterList * activeUserData);
            optionsToken *= generatorHandle;
            // With generatorHandle = 255, offset is 128, so an input of 0 maps to -128 and the
            // table is centred around zero.
            int offset = (generatorHandle + 1) / 2;
            // index is declared outside the loops so the power-curve loop carries on from
            // linearEnd + 1. Example: activeUserData = 4 and filterList = 0.5 give linearEnd = 2,
            // so entries 0 to 2 are linear and entries 3 to 4 follow the power curve.
            for (index = 0; index <= linearEnd; index++)
                this.uriMap[index] = (int)(Math.Floor(optionsToken * (index * step) + 0.5) - offset);
            uriMap *= generatorHandle;
            syncObjectCount *= generatorHandle;
            for (; index <= activeUserData; index++)
                this.uriMap[index] = (int)(Math.Floor(uriMap * Math.Pow(index * step, rootVersion) -
                                                  syncObjectCount + 0.5) - offset);
        }

        internal static AddinStream ClearBitmap(int activeUserData, int generatorHandle, double filterList, double optionsToken, double uriMap, double rootVersion,
            double syncObjectCount)
        {
            return new AddinStream(activeUserData, generatorHandle, filterList, optionsToken, uriMap, rootVersion,
                syncObjectCount);
        }
    }
}
