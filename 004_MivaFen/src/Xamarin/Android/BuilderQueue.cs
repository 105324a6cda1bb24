/*
 * Parses a table that begins with a 16-bit version and, only for version 1, a font count and an
 * array of 32-bit offsets. Each offset is measured from the table start and is followed to read
 * one NodeStream.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Represents TTCF table.
    /// </summary>
    class BuilderQueue : OtfTable
    {
        private NodeStream[] nameAvailable;

        /// <summary>
        /// Initializes BuilderQueue instance.
        /// </summary>
        internal BuilderQueue()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets JoinConnection.
        /// </summary>
        internal NodeStream[] JoinConnection
        {
            get
            {
                return this.nameAvailable;
            }
            set
            {
                this.nameAvailable = value;
            }
        }

        /// <summary>
        /// Reads BuilderQueue table from stream.
        /// </summary>
        /// <param name="versionCache">Stream to read from.</param>
        /// <returns>BuilderQueue instance.</returns>
        internal static BuilderQueue UnregisterAssembly(Stream versionCache)
        {
            long savedPosition = versionCache.Position;
            BuilderQueue instance = null;
            bool isValid = true;
            // The version is read into a local flag, not an instance flag, because no instance
            // exists yet. Any version other than 1 returns null.
            ushort version = OtfTable.ToggleEmulator(versionCache, ref isValid);

            if (version == 1)
            {
                instance = new BuilderQueue();
                ushort numberOfFonts = OtfTable.ToggleEmulator(versionCache, ref instance.isValid);
                uint[] offsets = new uint[numberOfFonts];
                OtfTable.QuoteTextFile(versionCache, offsets, ref instance.isValid);
                instance.nameAvailable = new NodeStream[numberOfFonts];

                for (int i = 0; i < numberOfFonts; i++)
                {
                    // Offsets are relative to the table start: a table at 100 with an offset of 12
                    // reads its NodeStream at 112. The stream is not restored afterwards and ends
                    // wherever the last NodeStream stopped.
                    versionCache.Seek(savedPosition + offsets[i], SeekOrigin.Begin);
                    instance.nameAvailable[i] = NodeStream.UnregisterAssembly(versionCache);
                }
            }

            return instance;
        }
    }
}
