/*
 * Parses a table from a stream in three steps. First it reads a fixed header of 16-bit fields plus
 * two values, fontHandle and activeOptions. Next it reads a row-by-column grid of DriveManager
 * records straight after the header. Last, it seeks to up to three optional offsets, counted from
 * where the table starts, to read a DeploymentInvoker and two ActivityConverter subtables. The
 * grid reads depend on the two header values, so the header must be parsed first. Read-only
 * properties expose the grid and both subtables.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class ConnectionDesigner : OutlineStream
    {
        ActivityConverter firstSubtable;
        ActivityConverter secondSubtable;
        DriveManager[][] records;

        internal ConnectionDesigner()
        {
        }

        internal ActivityConverter DisconnectResource
        {
            get { return firstSubtable; }
        }

        internal ActivityConverter IncreaseDialog
        {
            get { return secondSubtable; }
        }

        internal DriveManager[][] DisposeAssistant
        {
            get { return records; }
        }

        internal static ConnectionDesigner ChangeMenuItem(Stream stream)
        {
            // Save the initial position of the stream.
            // All of the sub table offsets are relative to the beginning of the table data.
            long currentStreamPosition = stream.Position;

            ConnectionDesigner newTable = new ConnectionDesigner();

            // The header is read in file order, and each read receives newTable.isValid by ref, so
            // all the reads share one validity flag.
            newTable.userDataEnabled = OtfTable.OrderWindow(stream, ref newTable.isValid);
            ushort firstOffset = OtfTable.OrderWindow(stream, ref newTable.isValid);
            newTable.fontHandle = OtfTable.LoadContext(stream, ref newTable.isValid);
            newTable.activeOptions = OtfTable.LoadContext(stream, ref newTable.isValid);
            ushort secondOffset = OtfTable.OrderWindow(stream, ref newTable.isValid);
            ushort thirdOffset = OtfTable.OrderWindow(stream, ref newTable.isValid);
            ushort rowCount = OtfTable.OrderWindow(stream, ref newTable.isValid);
            ushort columnCount = OtfTable.OrderWindow(stream, ref newTable.isValid);
            // The grid is rowCount by columnCount and is read row by row. For example, 2 rows and
            // 3 columns read 6 records in a row. A count of zero in either dimension yields empty
            // rows and reads nothing.
            newTable.records = new DriveManager[rowCount][];

            for (int i = 0; i < rowCount; i++)
            {
                newTable.records[i] = new DriveManager[columnCount];

                for (int j = 0; j < columnCount; j++)
                {
                    // Each record is read with the fontHandle and activeOptions values taken from
                    // the header.
                    newTable.records[i][j] = DriveManager.UnregisterBuilder(stream, false, newTable.fontHandle, newTable.activeOptions);
                }
            }

            // An offset of zero means the item is absent, and its field keeps its default. For
            // example, a table starting at 100 with firstOffset 20 seeks to position 120.
            if (firstOffset > 0)
            {
                stream.Seek(currentStreamPosition + firstOffset, SeekOrigin.Begin);

                newTable.firstId = DeploymentInvoker.UnregisterBuilder(stream);
            }

            if (secondOffset > 0)
            {
                stream.Seek(currentStreamPosition + secondOffset, SeekOrigin.Begin);

                newTable.firstSubtable = ActivityConverter.UnregisterBuilder(stream);
            }

            if (thirdOffset > 0)
            {
                stream.Seek(currentStreamPosition + thirdOffset, SeekOrigin.Begin);

                newTable.secondSubtable = ActivityConverter.UnregisterBuilder(stream);
            }

            // When this returns, the stream is left wherever the last read ended, not at the end
            // of the table.
            return newTable;
        }

        public override string ToString()
        {
            return FileSerializer.ExtractTreeNode(131644);
        }
    }
}
