/*
 * Reads four int arrays in a fixed order, each preceded by its own ushort count and filled through
 * DisconnectSymbol. The order matters because every count sits directly before its array in the
 * stream.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class EmulatorQueue : OtfTable
    {
        int[] generatorCount;

        ushort namesCollection;

        int[] valuesMap;

        int[] versionCache;

        int[] uriCache;

        public EmulatorQueue()
        {

        }

        internal int[] GenerateCommand
        {
            get { return generatorCount; }
        }

        internal int[] RegisterStream
        {
            get { return valuesMap; }
        }

        internal int[] PublishMemory
        {
            get { return versionCache; }
        }

        internal int[] InsertRegistry
        {
            get { return uriCache; }
        }

        internal static EmulatorQueue SelectMenu(Stream namesList)
        {
            EmulatorQueue table = new EmulatorQueue();

            ushort groupCount = CloneProject(namesList, ref table.isValid);
            table.generatorCount = new int[groupCount];
            DisconnectSymbol(namesList, table.generatorCount, ref table.isValid);
            table.namesCollection = CloneProject(namesList, ref table.isValid);
            // This count includes one item that is not stored, so 3 gives 2 entries; a count of 0
            // gives an empty array instead of a negative size.
            table.valuesMap = new int[table.namesCollection > 0 ? table.namesCollection - 1 : 0];
            DisconnectSymbol(namesList, table.valuesMap, ref table.isValid);
            ushort valueCount = CloneProject(namesList, ref table.isValid);
            table.versionCache = new int[valueCount];
            DisconnectSymbol(namesList, table.versionCache, ref table.isValid);
            ushort classCount = CloneProject(namesList, ref table.isValid);
            // Entries come in pairs, so a classCount of 2 reads four ints.
            table.uriCache = new int[classCount * 2];
            DisconnectSymbol(namesList, table.uriCache, ref table.isValid);

            return table;
        }
    }
}
