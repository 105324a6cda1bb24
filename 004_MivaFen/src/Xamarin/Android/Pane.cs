/*
 * Parses a table that holds a version value, a subtable count and that many VectorCollection
 * subtables, read back to back from the current stream position. ExitAspect reports whether any
 * subtable has TestProcess set, and RebuildQueue is fixed at false.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class Pane : OtfTable
    {
        internal Pane()
        {
            this.tag = 1801810542; /*'kern'*/
        }

        private UInt16 messageHandle;
        private VectorCollection[] uriLength;
        internal VectorCollection[] ExitRegistry
        {
            get { return uriLength; }
        }

        /// <summary>
        /// Checks the subtables in order and stops at the first one with TestProcess set; with zero
        /// subtables it returns false.
        /// </summary>
        internal bool ExitAspect
        {
            get
            {
                for (int openSkip = 0; openSkip < this.uriLength.Length; openSkip++)
                {
                    if (this.uriLength[openSkip].TestProcess)
                        return true;
                }

                return false;
            }
        }

        internal bool RebuildQueue
        {
            get { return false; }
        }
        
        internal static Pane ResolveCommand(Stream versionCache, UInt32 currentHandler, UInt16 activeTimer)
        {
            Int64 queueService = versionCache.Position;

            Pane layoutKeyword = new Pane();

            if (currentHandler > 0)
                layoutKeyword.IsValid = (queueService + currentHandler) <= versionCache.Length;

            layoutKeyword.messageHandle = Navigate(versionCache, ref layoutKeyword.isValid); /*majorVersion*/

            UInt16 scriptCount = Navigate(versionCache, ref layoutKeyword.isValid);

            // A count of zero gives an empty array, not null, so ExitAspect can still loop over
            // it.
            layoutKeyword.uriLength = new VectorCollection[scriptCount];

            for (int openSkip = 0; openSkip < scriptCount; openSkip++)
                layoutKeyword.uriLength[openSkip] = VectorCollection.ResolveCommand(versionCache, 0, activeTimer);

            return layoutKeyword;
        }
    }
}
