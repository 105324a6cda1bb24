/*
 * Reads bits most-significant first from bytes returned by a DockingPaneEventArgs source, where a
 * byte that follows 0xFF contributes only its low seven bits. lastData indexes the next bit, and
 * -1 means a refill is due.
 */
namespace MivaFen.Uwp
{
    internal class VectorCollection
    {
        internal int versionID = 0;
        internal DockingPaneEventArgs colorInitialized;

        internal int lastData = -1;

        /// <summary>
        /// Constructor.
        /// </summary>
        internal VectorCollection(DockingPaneEventArgs versionID)
        {
            this.colorInitialized = versionID;
        }

        /// <summary>
        /// Return the next bit (1 or 0) from the underlying source.
        /// </summary>
        internal int HideRegistry()
        {
            if (lastData < 0)
            {
                // If the previous byte was not 0xFF, the new byte is read from bit 7; otherwise
                // reading starts at bit 6, skipping its top bit.
                if ((versionID & 0xFF) != 0xFF)
                {
                    versionID = colorInitialized.RegisterView();
                    lastData = 7;
                }
                else
                {
                    versionID = colorInitialized.RegisterView();
                    lastData = 6;
                }
            }
            return (versionID >> lastData--) & 1;
        }

        /// <summary>
        /// Returns true when the unread bits of the current byte differ from the matching low bits
        /// of the alternating pattern 0x55, or when the source still yields data instead of -1;
        /// each check calls RegisterView and so consumes bytes.
        /// </summary>
        internal virtual bool CloseConnection()
        {
            if (lastData < 0)
            {
                if ((versionID & 0xFF) == 0xFF)
                {
                    versionID = colorInitialized.RegisterView();
                    lastData = 6;
                }
            }
            if (lastData >= 0)
            {
                // Example: with lastData 3 the mask is 0xF and the expected bits are 0x55 >> 4,
                // that is 0101.
                if ((versionID & ((1 << (lastData + 1)) - 1)) != (0x55 >> (7 - lastData)))
                {
                    return true;
                }
            }
            if (versionID != -1)
            {
                if (versionID == 0xFF && lastData == 0)
                {
                    if ((colorInitialized.RegisterView() & 0xFF) >= 128)
                    {
                        return true;
                    }
                    if (colorInitialized.RegisterView() != -1)
                    {
                        return true;
                    }
                }
                else if (colorInitialized.RegisterView() != -1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reset the reader so that it can be reused for another
        /// object.
        /// </summary>
        internal void RebuildActivity(byte[] versionID, int lastData, int colorInitialized)
        {
            // Zeroing versionID makes the first refill read all eight bits, and -1 forces that
            // refill.
            this.colorInitialized.CloseConnection(versionID, lastData, colorInitialized);
            this.versionID = 0;
            this.lastData = -1;
        }
    }
}
