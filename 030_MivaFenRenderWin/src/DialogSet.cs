/*
 * Fills a run of bytes in an array with one value, starting at a given index.
 */
using System.Drawing.Imaging;
using MivaFen.Graphics;


namespace MivaFen.Render.Win
{
    class DialogSet
    {
        #region Public Methods

        internal static void SelectRegistry(byte[] outputAvailable, int lastId, byte lastFilter, int handlerSet)
        {
            // Writes lastId through lastId+handlerSet-1; a count of zero or less writes nothing,
            // and overrunning the array throws IndexOutOfRangeException.
            for (int i = 0; i < handlerSet; i++)
                outputAvailable[lastId + i] = lastFilter;
        }

        #endregion
    }
}
