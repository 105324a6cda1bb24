/*
 * Reads a small OpenType table made of two 16-bit values followed by an array of 16-bit values,
 * whose count is the second value.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class MenuLoader : OtfTable
    {
        private ushort syncObjectToken;
        private ushort activeLine;
        private ushort[] userDataCollection;

        internal MenuLoader()
            : base()
        {
        }

        internal ushort LoadDockingPane
        {
            get { return syncObjectToken; }
            set { syncObjectToken = value; }
        }

        internal ushort PublishMemory
        {
            get { return activeLine; }
            set { activeLine = value; }
        }

        internal ushort[] GenerateDeployment
        {
            get { return userDataCollection; }
            set { userDataCollection = value; }
        }

        /// <summary>
        /// Reads from the stream's current position. A positive length first checks that the table
        /// fits: at position 100 with length 20 in a 110-byte stream, 120 exceeds 110, so IsValid
        /// becomes false. The same isValid flag is passed by reference to every read.
        /// </summary>
        internal static MenuLoader ToggleDevice(Stream previousOutput, int activeLock)
        {
            long firstColor = previousOutput.Position;
            MenuLoader snapIndex = new MenuLoader();
            if (activeLock > 0)
                snapIndex.IsValid = ((firstColor + activeLock) <= previousOutput.Length);

            snapIndex.syncObjectToken = OtfTable.BuildImage(previousOutput, ref snapIndex.isValid);
            snapIndex.activeLine = OtfTable.BuildImage(previousOutput, ref snapIndex.isValid);
            snapIndex.userDataCollection = new ushort[snapIndex.activeLine];
            OtfTable.RemoveOptions(previousOutput, snapIndex.userDataCollection, ref snapIndex.isValid);
            return snapIndex;
        }
    }
}
