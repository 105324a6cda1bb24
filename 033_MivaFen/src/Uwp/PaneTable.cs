using System;
using System.IO;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Represents a colour specification header.
    /// </summary>
    internal sealed class PaneTable : RegistryScope
    {
        private ViewSerializer currentUrl; // Specification method.
        private StreamLayout filterSet; // Enumerated value.
        private byte[] nextName; // Embedded data.

        static PaneTable()
        {
            optionsInstance = 1668246642;
        }

        /// <summary>
        /// Initializes instance of the PaneTable class with the specified source and length.
        /// </summary>
        /// <param name="parentLine">Source connection.</param>
        /// <param name="childLock">Length.</param>
        internal PaneTable(Connection parentLine, int childLock) : base(parentLine, childLock)
        {
            FreeTemplate(); // Read header data.
        }

        #region Properties

        /// <summary>
        /// Gets the specification method.
        /// </summary>
        internal ViewSerializer ListVector
        {
            get { return currentUrl; }

            private set
            {
                currentUrl = value; // Set specification method.
            }
        }

        /// <summary>
        /// Gets the enumerated value.
        /// </summary>
        internal StreamLayout AddDomain
        {
            get { return filterSet; }

            private set
            {
                filterSet = value; // Set enumerated value.
            }
        }

        /// <summary>
        /// Gets the embedded data.
        /// </summary>
        internal byte[] DeployIcon
        {
            get { return nextName; }

            private set
            {
                nextName = value; // Set embedded data.
            }
        }

        #endregion

        /// <summary>
        /// Reads header data.
        /// </summary>
        private void FreeTemplate()
        {
            // Only the first 11 bytes are used by the header read; the buffer is larger than
            // needed.
            byte[] seed = new byte[256]; // Buffer for header data.

            valuesMap.RemoveBuilder(generatorCollection); // Go to First byte position.

            valuesMap.DeleteWindow(seed, 0, 11); // Read type info.

            // Method values other than 1 and 2 set nothing, leaving the method, enumerated value
            // and embedded data at their defaults.
            switch (seed[0])
            {
                case 1:
                    ListVector = ViewSerializer.childLock; // Get type info.
                    // The enumerated value is read from offset 3, and any code not listed maps to
                    // the fallback value rather than failing.
                    switch (IconCollection.DisconnectNetwork(seed, 3)) // Get enumerated value.
                    {
                        case 16:
                            AddDomain = StreamLayout.parentLine;
                            break;
                        case 17:
                            AddDomain = StreamLayout.childLock;
                            break;
                        case 18:
                            AddDomain = StreamLayout.currentUrl;
                            break;
                        case 20:
                            AddDomain = StreamLayout.filterSet;
                            break;
                        default:
                            AddDomain = StreamLayout.nextReason;
                            break;
                    }
                    break;
                case 2:
                    ListVector = ViewSerializer.parentLine; // Get type info.

                    // The 32-bit field at offset 3 doubles as the data length in this method, so a
                    // large unsigned length can read as negative.
                    int dataLength = IconCollection.DisconnectNetwork(seed, 3); // Get data length.

                    if (dataLength < 0)
                    {
                        throw new ImageQueue("Invalid colour specification data length");
                    }

                    // Rewinds over the 11 bytes just read so the embedded data is taken from
                    // offset 3 onward, overlapping the length field itself.
                    valuesMap.RemoveBuilder(generatorCollection + 3); // Move back to the start of the data.

                    DeployIcon = ReadData(dataLength); // Read data.

                    break;
            }
        }

        /// <summary>
        /// Reads the specified number of bytes from the current position in blocks.
        /// </summary>
        /// <param name="dataLength">Number of bytes to read.</param>
        /// <returns>Data read.</returns>
        private byte[] ReadData(int dataLength)
        {
            // Capping the chunk at 64 KiB bounds the temporary buffer regardless of the declared
            // length; a length of zero yields an empty array.
            byte[] chunk = new byte[Math.Min(dataLength, 65536)];
            using (MemoryStream data = new MemoryStream())
            {
                int remaining = dataLength;
                while (remaining > 0)
                {
                    int count = Math.Min(remaining, chunk.Length);
                    // Assumes each call fills exactly count bytes; the loop does not check how
                    // many bytes were actually read.
                    valuesMap.DeleteWindow(chunk, 0, count);
                    data.Write(chunk, 0, count);
                    remaining -= count;
                }
                return data.ToArray();
            }
        }
    }
}
