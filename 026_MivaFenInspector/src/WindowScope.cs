/*
 * Builds a group of static tables once, in the static constructor. They are a flat name list, a
 * jagged table of string rows, two more string lists, an int list, a header list and a jagged
 * table of doubles. Every array length and every index an entry goes to comes from HideSolution.
 * The string contents come from BuildDomain, and the numeric contents come from SplitBookmark. So
 * the layout is set by those lookups, not by the order of the lines here. The fields are internal
 * and not readonly, so any code in the assembly can reassign or edit them after construction.
 */
using MivaFen.Inspector;

namespace MivaFen.Inspector
{
    internal class WindowScope
    {

        /// <summary>
        /// Flat name table. 32 slots are assigned in the first block of the static constructor.
        /// </summary>
        internal static string[] firstContainer;

        /// <summary>
        /// Jagged string table. Each of its eight rows is a separate array with four assigned
        /// entries, and several rows reuse the same keys.
        /// </summary>
        internal static string[][] activeAddress;

        /// <summary>
        /// Eight assigned entries. Neighbouring slots often share a key, so values repeat: one
        /// pair, a single, two more pairs, then a final single.
        /// </summary>
        internal static string[] userDataDisposed;

        /// <summary>
        /// Eight assigned entries drawn from four keys: three slots from the first key, a pair from
        /// each of the next two, and one from the last.
        /// </summary>
        internal static string[] currentNode;

        /// <summary>
        /// Int table whose length and contents both come from lookups. It is filled by one
        /// SplitBookmark call.
        /// </summary>
        internal static int[] addressSet;

        /// <summary>
        /// Eight header entries, each from a distinct key.
        /// </summary>
        internal static string[] queryHeader;

        /// <summary>
        /// Jagged numeric table. Each row is built by CreateRow from its own size key and data key,
        /// so rows can differ in length.
        /// </summary>
        internal static double[][] addressMap;

        /// <summary>
        /// Runs once, before the first access to any static member, so all tables are filled before
        /// anything reads them. If this throws, every later use of WindowScope fails with
        /// TypeInitializationException.
        /// </summary>
        static WindowScope()
        {
            // The slot for each entry comes from HideSolution, so the array's order follows those
            // lookups rather than the order of these lines.
            string[] names = new string[PaneScopeAspectDesigner.HideSolution(1346252)];
            names[PaneScopeAspectDesigner.HideSolution(1346256)] = ImageOptionsAspectDesigner.BuildDomain(90056);
            names[PaneScopeAspectDesigner.HideSolution(1346260)] = ImageOptionsAspectDesigner.BuildDomain(90089);
            names[PaneScopeAspectDesigner.HideSolution(1346264)] = ImageOptionsAspectDesigner.BuildDomain(90132);
            names[PaneScopeAspectDesigner.HideSolution(1346268)] = ImageOptionsAspectDesigner.BuildDomain(90179);
            names[PaneScopeAspectDesigner.HideSolution(1346272)] = ImageOptionsAspectDesigner.BuildDomain(90234);
            names[PaneScopeAspectDesigner.HideSolution(1346276)] = ImageOptionsAspectDesigner.BuildDomain(90261);
            names[PaneScopeAspectDesigner.HideSolution(1346280)] = ImageOptionsAspectDesigner.BuildDomain(90298);
            names[PaneScopeAspectDesigner.HideSolution(1346284)] = ImageOptionsAspectDesigner.BuildDomain(90339);
            names[PaneScopeAspectDesigner.HideSolution(1346288)] = ImageOptionsAspectDesigner.BuildDomain(90388);
            names[PaneScopeAspectDesigner.HideSolution(1346292)] = ImageOptionsAspectDesigner.BuildDomain(90427);
            names[PaneScopeAspectDesigner.HideSolution(1346296)] = ImageOptionsAspectDesigner.BuildDomain(90476);
            names[PaneScopeAspectDesigner.HideSolution(1346300)] = ImageOptionsAspectDesigner.BuildDomain(90529);
            names[PaneScopeAspectDesigner.HideSolution(1346304)] = ImageOptionsAspectDesigner.BuildDomain(90590);
            names[PaneScopeAspectDesigner.HideSolution(1346308)] = ImageOptionsAspectDesigner.BuildDomain(90623);
            names[PaneScopeAspectDesigner.HideSolution(1346312)] = ImageOptionsAspectDesigner.BuildDomain(90666);
            names[PaneScopeAspectDesigner.HideSolution(1346316)] = ImageOptionsAspectDesigner.BuildDomain(90713);
            names[PaneScopeAspectDesigner.HideSolution(1346320)] = ImageOptionsAspectDesigner.BuildDomain(90768);
            names[PaneScopeAspectDesigner.HideSolution(1346324)] = ImageOptionsAspectDesigner.BuildDomain(90807);
            names[PaneScopeAspectDesigner.HideSolution(1346328)] = ImageOptionsAspectDesigner.BuildDomain(90856);
            names[PaneScopeAspectDesigner.HideSolution(1346332)] = ImageOptionsAspectDesigner.BuildDomain(90909);
            names[PaneScopeAspectDesigner.HideSolution(1346336)] = ImageOptionsAspectDesigner.BuildDomain(90970);
            names[PaneScopeAspectDesigner.HideSolution(1346340)] = ImageOptionsAspectDesigner.BuildDomain(90995);
            names[PaneScopeAspectDesigner.HideSolution(1346344)] = ImageOptionsAspectDesigner.BuildDomain(91030);
            names[PaneScopeAspectDesigner.HideSolution(1346348)] = ImageOptionsAspectDesigner.BuildDomain(91069);
            names[PaneScopeAspectDesigner.HideSolution(1346352)] = ImageOptionsAspectDesigner.BuildDomain(91116);
            names[PaneScopeAspectDesigner.HideSolution(1346356)] = ImageOptionsAspectDesigner.BuildDomain(91141);
            names[PaneScopeAspectDesigner.HideSolution(1346360)] = ImageOptionsAspectDesigner.BuildDomain(91176);
            names[PaneScopeAspectDesigner.HideSolution(1346364)] = ImageOptionsAspectDesigner.BuildDomain(91215);
            names[PaneScopeAspectDesigner.HideSolution(1346368)] = ImageOptionsAspectDesigner.BuildDomain(91262);
            names[PaneScopeAspectDesigner.HideSolution(1346372)] = ImageOptionsAspectDesigner.BuildDomain(91289);
            names[PaneScopeAspectDesigner.HideSolution(1346376)] = ImageOptionsAspectDesigner.BuildDomain(91326);
            names[PaneScopeAspectDesigner.HideSolution(1346380)] = ImageOptionsAspectDesigner.BuildDomain(91367);
            firstContainer = names;

            // The local `row` is reassigned to a new array for each row, so every slot of rows
            // holds its own distinct array.
            string[][] rows = new string[PaneScopeAspectDesigner.HideSolution(1346384)][];
            string[] row;

            row = new string[PaneScopeAspectDesigner.HideSolution(1346392)];
            // In all eight rows, the first assigned slot uses the same key, 91416. The last slot
            // uses one of two keys, 91440 or 91465.
            row[PaneScopeAspectDesigner.HideSolution(1346396)] = ImageOptionsAspectDesigner.BuildDomain(91416);
            row[PaneScopeAspectDesigner.HideSolution(1346400)] = ImageOptionsAspectDesigner.BuildDomain(91427);
            row[PaneScopeAspectDesigner.HideSolution(1346404)] = ImageOptionsAspectDesigner.BuildDomain(21642);
            row[PaneScopeAspectDesigner.HideSolution(1346408)] = ImageOptionsAspectDesigner.BuildDomain(91440);
            rows[PaneScopeAspectDesigner.HideSolution(1346388)] = row;

            // Differs from the previous row only in the last entry.
            row = new string[PaneScopeAspectDesigner.HideSolution(1346416)];
            row[PaneScopeAspectDesigner.HideSolution(1346420)] = ImageOptionsAspectDesigner.BuildDomain(91416);
            row[PaneScopeAspectDesigner.HideSolution(1346424)] = ImageOptionsAspectDesigner.BuildDomain(91427);
            row[PaneScopeAspectDesigner.HideSolution(1346428)] = ImageOptionsAspectDesigner.BuildDomain(21642);
            row[PaneScopeAspectDesigner.HideSolution(1346432)] = ImageOptionsAspectDesigner.BuildDomain(91465);
            rows[PaneScopeAspectDesigner.HideSolution(1346412)] = row;

            // Matches the first row except for the third entry.
            row = new string[PaneScopeAspectDesigner.HideSolution(1346440)];
            row[PaneScopeAspectDesigner.HideSolution(1346444)] = ImageOptionsAspectDesigner.BuildDomain(91416);
            row[PaneScopeAspectDesigner.HideSolution(1346448)] = ImageOptionsAspectDesigner.BuildDomain(91427);
            row[PaneScopeAspectDesigner.HideSolution(1346452)] = ImageOptionsAspectDesigner.BuildDomain(91490);
            row[PaneScopeAspectDesigner.HideSolution(1346456)] = ImageOptionsAspectDesigner.BuildDomain(91440);
            rows[PaneScopeAspectDesigner.HideSolution(1346436)] = row;

            // This row and the next share their second and third keys and differ only in the last
            // entry. The two rows after them follow the same pattern.
            row = new string[PaneScopeAspectDesigner.HideSolution(1346464)];
            row[PaneScopeAspectDesigner.HideSolution(1346468)] = ImageOptionsAspectDesigner.BuildDomain(91416);
            row[PaneScopeAspectDesigner.HideSolution(1346472)] = ImageOptionsAspectDesigner.BuildDomain(91493);
            row[PaneScopeAspectDesigner.HideSolution(1346476)] = ImageOptionsAspectDesigner.BuildDomain(13884);
            row[PaneScopeAspectDesigner.HideSolution(1346480)] = ImageOptionsAspectDesigner.BuildDomain(91440);
            rows[PaneScopeAspectDesigner.HideSolution(1346460)] = row;

            row = new string[PaneScopeAspectDesigner.HideSolution(1346488)];
            row[PaneScopeAspectDesigner.HideSolution(1346492)] = ImageOptionsAspectDesigner.BuildDomain(91416);
            row[PaneScopeAspectDesigner.HideSolution(1346496)] = ImageOptionsAspectDesigner.BuildDomain(91493);
            row[PaneScopeAspectDesigner.HideSolution(1346500)] = ImageOptionsAspectDesigner.BuildDomain(13884);
            row[PaneScopeAspectDesigner.HideSolution(1346504)] = ImageOptionsAspectDesigner.BuildDomain(91465);
            rows[PaneScopeAspectDesigner.HideSolution(1346484)] = row;

            row = new string[PaneScopeAspectDesigner.HideSolution(1346512)];
            row[PaneScopeAspectDesigner.HideSolution(1346516)] = ImageOptionsAspectDesigner.BuildDomain(91416);
            row[PaneScopeAspectDesigner.HideSolution(1346520)] = ImageOptionsAspectDesigner.BuildDomain(91506);
            row[PaneScopeAspectDesigner.HideSolution(1346524)] = ImageOptionsAspectDesigner.BuildDomain(1305);
            row[PaneScopeAspectDesigner.HideSolution(1346528)] = ImageOptionsAspectDesigner.BuildDomain(91440);
            rows[PaneScopeAspectDesigner.HideSolution(1346508)] = row;

            row = new string[PaneScopeAspectDesigner.HideSolution(1346536)];
            row[PaneScopeAspectDesigner.HideSolution(1346540)] = ImageOptionsAspectDesigner.BuildDomain(91416);
            row[PaneScopeAspectDesigner.HideSolution(1346544)] = ImageOptionsAspectDesigner.BuildDomain(91506);
            row[PaneScopeAspectDesigner.HideSolution(1346548)] = ImageOptionsAspectDesigner.BuildDomain(1305);
            row[PaneScopeAspectDesigner.HideSolution(1346552)] = ImageOptionsAspectDesigner.BuildDomain(91465);
            rows[PaneScopeAspectDesigner.HideSolution(1346532)] = row;

            // The final row reuses the first row's third key together with a second key that
            // appears in no other row.
            row = new string[PaneScopeAspectDesigner.HideSolution(1346560)];
            row[PaneScopeAspectDesigner.HideSolution(1346564)] = ImageOptionsAspectDesigner.BuildDomain(91416);
            row[PaneScopeAspectDesigner.HideSolution(1346568)] = ImageOptionsAspectDesigner.BuildDomain(91515);
            row[PaneScopeAspectDesigner.HideSolution(1346572)] = ImageOptionsAspectDesigner.BuildDomain(21642);
            row[PaneScopeAspectDesigner.HideSolution(1346576)] = ImageOptionsAspectDesigner.BuildDomain(91465);
            rows[PaneScopeAspectDesigner.HideSolution(1346556)] = row;

            activeAddress = rows;

            // Filled in the same way as the name table, but repeated keys make neighbouring slots
            // hold equal strings.
            string[] disposedNames = new string[PaneScopeAspectDesigner.HideSolution(1346580)];
            disposedNames[PaneScopeAspectDesigner.HideSolution(1346584)] = ImageOptionsAspectDesigner.BuildDomain(91522);
            disposedNames[PaneScopeAspectDesigner.HideSolution(1346588)] = ImageOptionsAspectDesigner.BuildDomain(91522);
            disposedNames[PaneScopeAspectDesigner.HideSolution(1346592)] = ImageOptionsAspectDesigner.BuildDomain(91551);
            disposedNames[PaneScopeAspectDesigner.HideSolution(1346596)] = ImageOptionsAspectDesigner.BuildDomain(91582);
            disposedNames[PaneScopeAspectDesigner.HideSolution(1346600)] = ImageOptionsAspectDesigner.BuildDomain(91582);
            disposedNames[PaneScopeAspectDesigner.HideSolution(1346604)] = ImageOptionsAspectDesigner.BuildDomain(91609);
            disposedNames[PaneScopeAspectDesigner.HideSolution(1346608)] = ImageOptionsAspectDesigner.BuildDomain(91609);
            disposedNames[PaneScopeAspectDesigner.HideSolution(1346612)] = ImageOptionsAspectDesigner.BuildDomain(91638);
            userDataDisposed = disposedNames;

            // Built like the previous list, and assigned in the same slot order pattern with a
            // different set of keys.
            string[] nodeNames = new string[PaneScopeAspectDesigner.HideSolution(1346616)];
            nodeNames[PaneScopeAspectDesigner.HideSolution(1346620)] = ImageOptionsAspectDesigner.BuildDomain(91665);
            nodeNames[PaneScopeAspectDesigner.HideSolution(1346624)] = ImageOptionsAspectDesigner.BuildDomain(91665);
            nodeNames[PaneScopeAspectDesigner.HideSolution(1346628)] = ImageOptionsAspectDesigner.BuildDomain(91665);
            nodeNames[PaneScopeAspectDesigner.HideSolution(1346632)] = ImageOptionsAspectDesigner.BuildDomain(91714);
            nodeNames[PaneScopeAspectDesigner.HideSolution(1346636)] = ImageOptionsAspectDesigner.BuildDomain(91714);
            nodeNames[PaneScopeAspectDesigner.HideSolution(1346640)] = ImageOptionsAspectDesigner.BuildDomain(91767);
            nodeNames[PaneScopeAspectDesigner.HideSolution(1346644)] = ImageOptionsAspectDesigner.BuildDomain(91767);
            nodeNames[PaneScopeAspectDesigner.HideSolution(1346648)] = ImageOptionsAspectDesigner.BuildDomain(91824);
            currentNode = nodeNames;

            // Unlike the string tables, this one is filled by a single SplitBookmark call from one
            // key, not slot by slot.
            int[] addresses = new int[PaneScopeAspectDesigner.HideSolution(1346652)];
            PaneScopeAspectDesigner.SplitBookmark(addresses, 1346656);
            addressSet = addresses;

            string[] headers = new string[PaneScopeAspectDesigner.HideSolution(1346689)];
            headers[PaneScopeAspectDesigner.HideSolution(1346693)] = ImageOptionsAspectDesigner.BuildDomain(91925);
            headers[PaneScopeAspectDesigner.HideSolution(1346697)] = ImageOptionsAspectDesigner.BuildDomain(91964);
            headers[PaneScopeAspectDesigner.HideSolution(1346701)] = ImageOptionsAspectDesigner.BuildDomain(92005);
            headers[PaneScopeAspectDesigner.HideSolution(1346705)] = ImageOptionsAspectDesigner.BuildDomain(92048);
            headers[PaneScopeAspectDesigner.HideSolution(1346709)] = ImageOptionsAspectDesigner.BuildDomain(92085);
            headers[PaneScopeAspectDesigner.HideSolution(1346713)] = ImageOptionsAspectDesigner.BuildDomain(92120);
            headers[PaneScopeAspectDesigner.HideSolution(1346717)] = ImageOptionsAspectDesigner.BuildDomain(92159);
            headers[PaneScopeAspectDesigner.HideSolution(1346721)] = ImageOptionsAspectDesigner.BuildDomain(92200);
            queryHeader = headers;

            // Each row gets its own pair of keys, one for its length and one for its contents, so
            // row lengths are independent.
            double[][] map = new double[PaneScopeAspectDesigner.HideSolution(1346725)][];
            map[PaneScopeAspectDesigner.HideSolution(1346729)] = CreateRow(1346733, 1346737);
            map[PaneScopeAspectDesigner.HideSolution(1346826)] = CreateRow(1346830, 1346834);
            map[PaneScopeAspectDesigner.HideSolution(1346923)] = CreateRow(1346927, 1346931);
            map[PaneScopeAspectDesigner.HideSolution(1347020)] = CreateRow(1347024, 1347028);
            map[PaneScopeAspectDesigner.HideSolution(1347117)] = CreateRow(1347121, 1347125);
            map[PaneScopeAspectDesigner.HideSolution(1347214)] = CreateRow(1347218, 1347222);
            map[PaneScopeAspectDesigner.HideSolution(1347311)] = CreateRow(1347315, 1347319);
            map[PaneScopeAspectDesigner.HideSolution(1347408)] = CreateRow(1347412, 1347416);
            addressMap = map;
        }

        /// <summary>
        /// Allocates a row whose length is the HideSolution value for sizeKey, then lets
        /// SplitBookmark fill it from dataKey. A negative length makes the array creation throw.
        /// </summary>
        private static double[] CreateRow(int sizeKey, int dataKey)
        {
            double[] row = new double[PaneScopeAspectDesigner.HideSolution(sizeKey)];
            PaneScopeAspectDesigner.SplitBookmark(row, dataKey);
            return row;
        }
    }
}
