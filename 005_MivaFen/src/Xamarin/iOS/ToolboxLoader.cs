/*
 * Reads an OpenType table header whose second value locates a PluginSettings record relative to a
 * base offset.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class ToolboxLoader : OtfTable
    {
        private int currentWindow;
        private PluginSettings activeVariable;

        public ToolboxLoader()
            : base()
        {
        }

        internal int NavigateOutline
        {
            get { return currentWindow; }
        }

        internal PluginSettings SelectDisk
        {
            get { return activeVariable; }
        }

        /// <summary>
        /// activeLock is the absolute base offset. With base 1000 and an offset of 12, the method
        /// seeks to 1012, parses PluginSettings there, then restores the position just after the
        /// two header values. An offset of zero leaves SelectDisk null.
        /// </summary>
        internal static ToolboxLoader ToggleDevice(Stream previousOutput, uint activeLock)
        {
            ToolboxLoader lastNames = new ToolboxLoader();
            lastNames.currentWindow = OtfTable.BuildImage(previousOutput, ref lastNames.isValid);
            ushort firstColor = OtfTable.BuildImage(previousOutput, ref lastNames.isValid);
            if (firstColor > 0)
            {
                long sync = previousOutput.Position;
                long asyncLock = previousOutput.Seek(activeLock + firstColor, SeekOrigin.Begin);
                lastNames.activeVariable = PluginSettings.ToggleDevice(previousOutput);
                previousOutput.Position = sync;
            }

            return lastNames;
        }
    }
}
