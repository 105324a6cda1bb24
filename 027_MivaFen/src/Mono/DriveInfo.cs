/*
 * Reads one pair of coordinates, source then target, each produced by SplitMethod and stored as a
 * double; nothing else is read, so consecutive calls walk through a list of pairs.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class DriveInfo : OtfTable
    {
        // Fields.
        private double outputList;
        private double nodePosition;

        // The constructor.
        internal DriveInfo()
            : base()
        {
        }

        // Gets or sets the source coordinate.
        internal double InsertSelection
        {
            get
            {
                return outputList;
            }
            set
            {
                outputList = value;
            }
        }

        // Gets or sets the target coordinate.
        internal double QuoteView
        {
            get
            {
                return nodePosition;
            }
            set
            {
                nodePosition = value;
            }
        }

        // Method reads from file.
        internal static DriveInfo AllocateMenu(Stream syncObjectHandle, int firstNode)
        {
            DriveInfo point2 = new DriveInfo();
            if (firstNode > 0)
            {
                // A non-zero firstNode is compared with the bytes left in the stream;
                // ConnectionLoader passes 0, so this is skipped there.
                point2.IsValid = syncObjectHandle.Position + firstNode <= syncObjectHandle.Length;
            }
            // Order matters: the source value comes first in the stream and the target directly
            // after it.
            point2.outputList = SplitMethod(syncObjectHandle, ref point2.isValid);
            point2.nodePosition = SplitMethod(syncObjectHandle, ref point2.isValid);
            return point2;
        }
    }
}
