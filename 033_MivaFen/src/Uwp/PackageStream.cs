/*
 * Describes a slice of a shared byte buffer with a number, a start offset, a length and child
 * slices, so nested parts can refer into one buffer.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Uwp
{
    internal class PackageStream
    {
        // Private Fields

        private int activeCategory;
        private int nextLine;
        private int manager;
        private byte[] idToken;
        private List<PackageStream> userDataToken;

        // Constructor

        internal PackageStream(int activeCategory, int nextLine, int manager, byte[] idToken)
        {
            // The arguments are stored out of order: the first becomes the value of DeleteNetwork,
            // the second the slice length and the third the start offset.
            this.manager = activeCategory;
            this.activeCategory = nextLine;
            this.nextLine = manager;
            this.idToken = idToken;
            userDataToken = new List<PackageStream>();
        }

        // Internal Properties

        internal int DeleteNetwork => manager;

        internal byte[] NavigateEditor => idToken;

        internal byte[] FreeQueue
        {
            get
            {
                var lastReason = new byte[activeCategory];
                // Returns a fresh copy on each call; for example, offset 4 and length 3 give
                // buffer bytes 4 to 6.
                Array.Copy(idToken, nextLine, lastReason, 0, activeCategory);
                return lastReason;
            }
        }

        internal List<PackageStream> JoinToolbox => userDataToken;
    }
}
