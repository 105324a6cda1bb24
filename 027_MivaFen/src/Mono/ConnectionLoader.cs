/*
 * Reads one segment map: a 16-bit count followed by that many DriveInfo value pairs, back to back.
 * The stream is left right after the last pair, so AspectList can read the next axis map from
 * there.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class ConnectionLoader : OtfTable
    {
        // Fields.
        private ushort lastCaption;
        private DriveInfo[] optionsLength;

        // The constructor.
        internal ConnectionLoader()
            : base()
        {
        }

        // Gets or sets the number of axis value maps.
        internal ushort ReplaceSolution
        {
            get
            {
                return lastCaption;
            }
            set
            {
                lastCaption = value;
            }
        }

        // Gets or sets the axis value maps.
        internal DriveInfo[] EditTextFile
        {
            get
            {
                return optionsLength;
            }
            set
            {
                optionsLength = value;
            }
        }

        // Method reads from file.
        internal static ConnectionLoader AllocateMenu(Stream syncObjectHandle, int firstNode)
        {
            ConnectionLoader connectionLoader = new ConnectionLoader();
            if (firstNode > 0)
            {
                // Only a non-zero firstNode triggers the fit check; AspectList passes 0.
                connectionLoader.IsValid = syncObjectHandle.Position + firstNode <= syncObjectHandle.Length;
            }
            // The count is read first and sizes optionsLength; zero gives an empty array.
            connectionLoader.lastCaption = JoinImage(syncObjectHandle, ref connectionLoader.isValid);
            connectionLoader.optionsLength = new DriveInfo[connectionLoader.lastCaption];
            for (int i = 0; i < connectionLoader.lastCaption; i++)
            {
                // Passing 0 skips each pair's length check.
                connectionLoader.optionsLength[i] = DriveInfo.AllocateMenu(syncObjectHandle, 0);
            }
            return connectionLoader;
        }
    }
}
