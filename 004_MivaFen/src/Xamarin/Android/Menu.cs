using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Represents REF table.
    /// </summary>
    class Menu : OtfTable
    {
        private UInt16[] nodePosition;

        /// <summary>
        /// Initializes Menu instance.
        /// </summary>
        internal Menu()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets PrintImage.
        /// </summary>
        internal UInt16[] PrintImage
        {
            get
            {
                return this.nodePosition;
            }
            set
            {
                this.nodePosition = value;
            }
        }

        /// <summary>
        /// Reads Menu table from stream.
        /// </summary>
        /// <param name="versionCache">Stream to read from.</param>
        /// <returns>Menu instance.</returns>
        internal static Menu UnregisterAssembly(Stream versionCache)
        {
            Menu instance = new Menu();

            // The count is read as a 16-bit value, so at most 65535 entries follow.
            ushort referencesCount = OtfTable.ToggleEmulator(versionCache, ref instance.isValid);

            // With a zero count PrintImage stays null, not an empty array, so callers must check
            // for null.
            if (referencesCount > 0)
            {
                instance.nodePosition = new ushort[referencesCount];
                OtfTable.ExtractPartition(versionCache, instance.nodePosition, ref instance.isValid);
            }

            return instance;
        }
    }
}
