/*
 * Parses a table of subtables. It reads a count, then that many 16-bit offsets, then seeks to each
 * offset, counted from the table start, to read one subtable. The provider that is not null picks
 * the subtable reader, and firstProvider wins when both are given. If both providers are null, the
 * subtables array is left full of nulls.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class OptionsService : OtfTable
    {
        ushort count;
        ushort[] offsets;
        DiskOptions[] subtables;

        internal OptionsService()
        {
        }

        internal ushort RegisterCommand
        {
            get { return count; }
            set { count = value; }
        }

        internal ushort[] SelectMethod
        {
            get { return offsets; }
            set { offsets = value; }
        }

        internal DiskOptions[] SearchPane
        {
            get { return subtables; }
            set { subtables = value; }
        }

        internal static OptionsService UnregisterBuilder(Stream stream, int length,
            TemplateProvider firstProvider, ResourceManager secondProvider)
        {
            // Save the initial position of the stream.
            // All of the sub table offsets are relative to the beginning of the table data.
            long currentStreamPosition = stream.Position;

            OptionsService newTable = new OptionsService();

            if (length > 0)
            {
                // Validity is set only when a length is given, by whether the declared length fits
                // in the stream. For example, position 50 with length 30 against a stream of
                // length 70 gives false.
                newTable.IsValid = (currentStreamPosition + length) <= stream.Length;
            }

            newTable.count = OtfTable.OrderWindow(stream, ref newTable.isValid);
            newTable.offsets = new ushort[newTable.count];
            // BuildMenu fills the offsets array in place. A count of 0 gives empty arrays and no
            // seeks.
            OtfTable.BuildMenu(stream, newTable.offsets, ref newTable.isValid);
            newTable.subtables = new DiskOptions[newTable.count];

            if (firstProvider != null)
            {
                for (int i = 0; i < newTable.count; i++)
                {
                    // Each seek is absolute, so the order in which the subtables are read does not
                    // matter.
                    stream.Seek(currentStreamPosition + newTable.offsets[i], SeekOrigin.Begin);
                    newTable.subtables[i] = QueueToken.UnregisterBuilder(stream, 0, firstProvider);
                }
            }
            else if (secondProvider != null)
            {
                for (int i = 0; i < newTable.count; i++)
                {
                    stream.Seek(currentStreamPosition + newTable.offsets[i], SeekOrigin.Begin);
                    newTable.subtables[i] = StoreFactory.UnregisterBuilder(stream, 0, secondProvider);
                }
            }

            return newTable;
        }

    }
}
