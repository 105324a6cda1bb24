/*
 * Builds two PageResolver objects from fixed numeric tables, each through a private static factory
 * method that takes no input and shares no state with other calls. QuoteNode sets a few
 * properties, adds two ReferenceQueue entries, unpacks every row of a three-column ushort table
 * into an ImageList on DisconnectCommand, and appends a short array of values to DisconnectPlugin.
 * ViewMemory follows the same steps with its own small table and a different DetachQueue argument,
 * and also calls QuoteNode and stores that result in ConnectActivity. One ViewMemory call
 * therefore yields two new resolvers, the outer one holding the inner one.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class PageResolver
    {
        /// <summary>
        /// Returns a fully populated resolver and keeps no reference to it, so every call allocates
        /// a new PageResolver, new ReferenceQueue and ImageList objects, and a new table array.
        /// Callers, ViewMemory among them, get an independent instance each time; changing one
        /// result's lists has no effect on the next call's result.
        /// </summary>
        private static PageResolver QuoteNode()
        {
            // The local is filled step by step and only returned at the end, so nothing outside
            // sees a partly built resolver.
            PageResolver encoding = new PageResolver();
            // The argument here is the only setting besides the tables that differs from
            // ViewMemory, which passes its own constant to DetachQueue in the same way; the value
            // is used as given.
            encoding.PrintServer = Assistant.DetachQueue(0x610);
            // ProcessLine is set to true here and in ViewMemory alike, so the two resolvers do not
            // differ in this flag.
            encoding.ProcessLine = true;
            // The two BuildActivity entries are added in a fixed order, first the one built with
            // 0x0001 and then the one with 0x0002; ViewMemory adds the same two entries with the
            // same arguments in the same order.
            encoding.BuildActivity.Add(new ReferenceQueue(0x0001, 0x0000, 0x0080));
            encoding.BuildActivity.Add(new ReferenceQueue(0x0002, 0xA140, 0xFEFE));

            // Each row has three ushort columns: column 0 and column 2 go into the ImageList
            // unchanged, while column 1 packs two values that the loop below splits apart. A row
            // whose middle value is 0x0000 unpacks to zero for both parts. The table is rebuilt on
            // every call because it is a local array.
            ushort[,] differences = {
                                        {0x0020, 0x0179, 0x3550},
                                        {0xA140, 0x0061, 0x0063},
                                        {0xA159, 0x000D, 0x35AF},
                                        {0xA15D, 0x0085, 0x0080},
                                        {0xA1A1, 0x0151, 0x00A2},
                                        {0xA1F6, 0x0006, 0x0000},
                                        {0xA1F8, 0x0019, 0x00F9},
                                        {0xA240, 0x00F9, 0x0100},
                                        {0xA2A1, 0x0175, 0x013F},
                                        {0xA340, 0x00F9, 0x019D},
                                        {0xA3A1, 0x0069, 0x01DC},
                                        {0xA3BD, 0x0009, 0x01F7},
                                        {0xA440, 0x00F9, 0x0253},
                                        {0xA4A1, 0x0175, 0x0292},
                                        {0xA540, 0x00F9, 0x02F0},
                                        {0xA5A1, 0x0175, 0x032F},
                                        {0xA640, 0x00F9, 0x038D},
                                        {0xA6A1, 0x0175, 0x03CC},
                                        {0xA740, 0x00F9, 0x042A},
                                        {0xA7A1, 0x0175, 0x0469},
                                        {0xA840, 0x00F9, 0x04C7},
                                        {0xA8A1, 0x0175, 0x0506},
                                        {0xA940, 0x00F9, 0x0564},
                                        {0xA9A1, 0x0175, 0x05A3},
                                        {0xAA40, 0x00F9, 0x0601},
                                        {0xAAA1, 0x0175, 0x0640},
                                        {0xAB40, 0x00F9, 0x069E},
                                        {0xABA1, 0x0175, 0x06DD},
                                        {0xAC40, 0x00F9, 0x073B},
                                        {0xACA1, 0x0171, 0x077A},
                                        {0xACFE, 0x0000, 0x097F},
                                        {0xAD40, 0x00F9, 0x07D7},
                                        {0xADA1, 0x0175, 0x0816},
                                        {0xAE40, 0x00F9, 0x0874},
                                        {0xAEA1, 0x0175, 0x08B3},
                                        {0xAF40, 0x00F9, 0x0911},
                                        {0xAFA1, 0x00B9, 0x0950},
                                        {0xAFD0, 0x00B9, 0x0980},
                                        {0xB040, 0x00F9, 0x09AF},
                                        {0xB0A1, 0x0175, 0x09EE},
                                        {0xB140, 0x00F9, 0x0A4C},
                                        {0xB1A1, 0x0175, 0x0A8B},
                                        {0xB240, 0x00F9, 0x0AE9},
                                        {0xB2A1, 0x0175, 0x0B28},
                                        {0xB340, 0x00F9, 0x0B86},
                                        {0xB3A1, 0x0175, 0x0BC5},
                                        {0xB440, 0x00F9, 0x0C23},
                                        {0xB4A1, 0x0175, 0x0C62},
                                        {0xB540, 0x00F9, 0x0CC0},
                                        {0xB5A1, 0x0175, 0x0CFF},
                                        {0xB640, 0x00F9, 0x0D5D},
                                        {0xB6A1, 0x0175, 0x0D9C},
                                        {0xB740, 0x00F9, 0x0DFA},
                                        {0xB7A1, 0x0175, 0x0E39},
                                        {0xB840, 0x00F9, 0x0E97},
                                        {0xB8A1, 0x0175, 0x0ED6},
                                        {0xB940, 0x00F9, 0x0F34},
                                        {0xB9A1, 0x0175, 0x0F73},
                                        {0xBA40, 0x00F9, 0x0FD1},
                                        {0xBAA1, 0x0175, 0x1010},
                                        {0xBB40, 0x00F9, 0x106E},
                                        {0xBBA1, 0x0099, 0x10AD},
                                        {0xBBC8, 0x00D9, 0x10D5},
                                        {0xBC40, 0x00F9, 0x110C},
                                        {0xBCA1, 0x0175, 0x114B},
                                        {0xBD40, 0x00F9, 0x11A9},
                                        {0xBDA1, 0x0175, 0x11E8},
                                        {0xBE40, 0x0045, 0x1246},
                                        {0xBE52, 0x0000, 0x10D4},
                                        {0xBE53, 0x00AD, 0x1258},
                                        {0xBEA1, 0x0175, 0x1284},
                                        {0xBF40, 0x00F9, 0x12E2},
                                        {0xBFA1, 0x0175, 0x1321},
                                        {0xC040, 0x00F9, 0x137F},
                                        {0xC0A1, 0x0175, 0x13BE},
                                        {0xC140, 0x00F9, 0x141C},
                                        {0xC1A1, 0x0025, 0x145B},
                                        {0xC1AB, 0x014D, 0x1466},
                                        {0xC240, 0x00F9, 0x14BA},
                                        {0xC2A1, 0x00A5, 0x14F9},
                                        {0xC2CB, 0x0000, 0x1465},
                                        {0xC2CC, 0x00C9, 0x1523},
                                        {0xC340, 0x0081, 0x1556},
                                        {0xC361, 0x0075, 0x1578},
                                        {0xC3A1, 0x005D, 0x1596},
                                        {0xC3B9, 0x0006, 0x0002},
                                        {0xC3BB, 0x010D, 0x15B0},
                                        {0xC440, 0x0055, 0x15F4},
                                        {0xC456, 0x0000, 0x1577},
                                        {0xC457, 0x009D, 0x160A},
                                        {0xC4A1, 0x0175, 0x1632},
                                        {0xC540, 0x00F9, 0x1690},
                                        {0xC5A1, 0x0175, 0x16CF},
                                        {0xC640, 0x00F9, 0x172D},
                                        {0xC6A1, 0x0075, 0x01FA},
                                        {0xC6BF, 0x0061, 0x0219},
                                        {0xC6D8, 0x0019, 0x35B3},
                                        {0xC6DF, 0x0000, 0x1794},
                                        {0xC6E0, 0x0079, 0x35BA},
                                        {0xC740, 0x00F9, 0x35D9},
                                        {0xC7A1, 0x0175, 0x3618},
                                        {0xC840, 0x00F9, 0x3676},
                                        {0xC8A1, 0x00C9, 0x36B5},
                                        {0xC940, 0x0025, 0x176C},
                                        {0xC94A, 0x0000, 0x0274},
                                        {0xC94B, 0x0081, 0x1776},
                                        {0xC96C, 0x0049, 0x1798},
                                        {0xC9A1, 0x0071, 0x17AB},
                                        {0xC9BE, 0x0000, 0x1797},
                                        {0xC9BF, 0x00B5, 0x17C8},
                                        {0xC9ED, 0x0045, 0x17F7},
                                        {0xCA40, 0x00F9, 0x1809},
                                        {0xCAA1, 0x0155, 0x1848},
                                        {0xCAF7, 0x0000, 0x17F6},
                                        {0xCAF8, 0x0019, 0x189E},
                                        {0xCB40, 0x00F9, 0x18A5},
                                        {0xCBA1, 0x0175, 0x18E4},
                                        {0xCC40, 0x00F9, 0x1942},
                                        {0xCCA1, 0x0175, 0x1981},
                                        {0xCD40, 0x00F9, 0x19DF},
                                        {0xCDA1, 0x0175, 0x1A1E},
                                        {0xCE40, 0x00F9, 0x1A7C},
                                        {0xCEA1, 0x0175, 0x1ABB},
                                        {0xCF40, 0x00F9, 0x1B19},
                                        {0xCFA1, 0x0175, 0x1B58},
                                        {0xD040, 0x00F9, 0x1BB6},
                                        {0xD0A1, 0x0175, 0x1BF5},
                                        {0xD140, 0x00F9, 0x1C53},
                                        {0xD1A1, 0x0175, 0x1C92},
                                        {0xD240, 0x00F9, 0x1CF0},
                                        {0xD2A1, 0x0175, 0x1D2F},
                                        {0xD340, 0x00F9, 0x1D8D},
                                        {0xD3A1, 0x0175, 0x1DCC},
                                        {0xD440, 0x00F9, 0x1E2A},
                                        {0xD4A1, 0x0175, 0x1E69},
                                        {0xD540, 0x00F9, 0x1EC7},
                                        {0xD5A1, 0x0175, 0x1F06},
                                        {0xD640, 0x00F9, 0x1F64},
                                        {0xD6A1, 0x00A9, 0x1FA3},
                                        {0xD6CC, 0x0000, 0x2254},
                                        {0xD6CD, 0x00C5, 0x1FCF},
                                        {0xD740, 0x00E5, 0x2001},
                                        {0xD77A, 0x0000, 0x22B9},
                                        {0xD77B, 0x000D, 0x203B},
                                        {0xD7A1, 0x0175, 0x203F},
                                        {0xD840, 0x00F9, 0x209D},
                                        {0xD8A1, 0x0175, 0x20DC},
                                        {0xD940, 0x00F9, 0x213A},
                                        {0xD9A1, 0x0175, 0x2179},
                                        {0xDA40, 0x00F9, 0x21D7},
                                        {0xDAA1, 0x00F5, 0x2216},
                                        {0xDADF, 0x0000, 0x1FCE},
                                        {0xDAE0, 0x0079, 0x2255},
                                        {0xDB40, 0x00F9, 0x2274},
                                        {0xDBA1, 0x0015, 0x22B3},
                                        {0xDBA7, 0x015D, 0x22BA},
                                        {0xDC40, 0x00F9, 0x2312},
                                        {0xDCA1, 0x0175, 0x2351},
                                        {0xDD40, 0x00F9, 0x23AF},
                                        {0xDDA1, 0x0169, 0x23EE},
                                        {0xDDFC, 0x0000, 0x2381},
                                        {0xDDFD, 0x0005, 0x2449},
                                        {0xDE40, 0x00F9, 0x244B},
                                        {0xDEA1, 0x0175, 0x248A},
                                        {0xDF40, 0x00F9, 0x24E8},
                                        {0xDFA1, 0x0175, 0x2527},
                                        {0xE040, 0x00F9, 0x2585},
                                        {0xE0A1, 0x0175, 0x25C4},
                                        {0xE140, 0x00F9, 0x2622},
                                        {0xE1A1, 0x0175, 0x2661},
                                        {0xE240, 0x00F9, 0x26BF},
                                        {0xE2A1, 0x0175, 0x26FE},
                                        {0xE340, 0x00F9, 0x275C},
                                        {0xE3A1, 0x0175, 0x279B},
                                        {0xE440, 0x00F9, 0x27F9},
                                        {0xE4A1, 0x0175, 0x2838},
                                        {0xE540, 0x00F9, 0x2896},
                                        {0xE5A1, 0x0175, 0x28D5},
                                        {0xE640, 0x00F9, 0x2933},
                                        {0xE6A1, 0x0175, 0x2972},
                                        {0xE740, 0x00F9, 0x29D0},
                                        {0xE7A1, 0x0175, 0x2A0F},
                                        {0xE840, 0x00F9, 0x2A6D},
                                        {0xE8A1, 0x0005, 0x2AAC},
                                        {0xE8A3, 0x016D, 0x2AAF},
                                        {0xE940, 0x00D5, 0x2B0B},
                                        {0xE976, 0x0021, 0x2B42},
                                        {0xE9A1, 0x0175, 0x2B4B},
                                        {0xEA40, 0x00F9, 0x2BA9},
                                        {0xEAA1, 0x0175, 0x2BE8},
                                        {0xEB40, 0x0069, 0x2C46},
                                        {0xEB5B, 0x008D, 0x2C62},
                                        {0xEBA1, 0x013D, 0x2C86},
                                        {0xEBF1, 0x0000, 0x2AAE},
                                        {0xEBF2, 0x0031, 0x2CD6},
                                        {0xEC40, 0x00F9, 0x2CE3},
                                        {0xECA1, 0x00F1, 0x2D22},
                                        {0xECDE, 0x0000, 0x2B41},
                                        {0xECDF, 0x007D, 0x2D5F},
                                        {0xED40, 0x00F9, 0x2D7F},
                                        {0xEDA1, 0x0021, 0x2DBE},
                                        {0xEDAA, 0x0151, 0x2DC8},
                                        {0xEE40, 0x00F9, 0x2E1D},
                                        {0xEEA1, 0x0125, 0x2E5C},
                                        {0xEEEB, 0x0000, 0x3014},
                                        {0xEEEC, 0x0049, 0x2EA6},
                                        {0xEF40, 0x00F9, 0x2EB9},
                                        {0xEFA1, 0x0175, 0x2EF8},
                                        {0xF040, 0x0055, 0x2F56},
                                        {0xF056, 0x0000, 0x2DC7},
                                        {0xF057, 0x009D, 0x2F6C},
                                        {0xF0A1, 0x00A5, 0x2F94},
                                        {0xF0CB, 0x0000, 0x2C61},
                                        {0xF0CC, 0x00C9, 0x2FBE},
                                        {0xF140, 0x0089, 0x2FF1},
                                        {0xF163, 0x001D, 0x3015},
                                        {0xF16B, 0x0000, 0x3160},
                                        {0xF16C, 0x0049, 0x301D},
                                        {0xF1A1, 0x0175, 0x3030},
                                        {0xF240, 0x009D, 0x308E},
                                        {0xF268, 0x0000, 0x31EF},
                                        {0xF269, 0x0055, 0x30B6},
                                        {0xF2A1, 0x0085, 0x30CC},
                                        {0xF2C3, 0x00ED, 0x30EF},
                                        {0xF340, 0x00D1, 0x312B},
                                        {0xF375, 0x0025, 0x3161},
                                        {0xF3A1, 0x0175, 0x316B},
                                        {0xF440, 0x0095, 0x31C9},
                                        {0xF466, 0x0061, 0x31F0},
                                        {0xF4A1, 0x004D, 0x3209},
                                        {0xF4B5, 0x0000, 0x30EE},
                                        {0xF4B6, 0x0119, 0x321D},
                                        {0xF4FD, 0x0005, 0x3265},
                                        {0xF540, 0x00F9, 0x3267},
                                        {0xF5A1, 0x0175, 0x32A6},
                                        {0xF640, 0x0089, 0x3304},
                                        {0xF663, 0x0000, 0x3264},
                                        {0xF664, 0x0069, 0x3327},
                                        {0xF6A1, 0x0175, 0x3342},
                                        {0xF740, 0x00F9, 0x33A0},
                                        {0xF7A1, 0x0175, 0x33DF},
                                        {0xF840, 0x00F9, 0x343D},
                                        {0xF8A1, 0x0175, 0x347C},
                                        {0xF940, 0x00D9, 0x34DA},
                                        {0xF977, 0x001D, 0x3512},
                                        {0xF9A1, 0x0089, 0x351A},
                                        {0xF9C4, 0x000A, 0x0004},
                                        {0xF9C7, 0x0029, 0x353E},
                                        {0xF9D2, 0x000D, 0x354A},
                                        {0xF9D6, 0x00A1, 0x36E8}
                                    };
            // The loop index starts at zero and runs over rows only; GetLength(0) gives the number
            // of rows, not the number of cells, which for a three-column table would be three
            // times larger.
            int i = 0;
            // With an empty table count is zero and the loop adds nothing, leaving
            // DisconnectCommand as the constructor left it.
            int count = differences.GetLength(0);

            // Rows are visited in table order, so DisconnectCommand receives its ImageList entries
            // in the same order as the rows are written above.
            for (; i < count; ++i)
            {
                // Column 1 is split by bit arithmetic: shifting right by two drops the low two
                // bits and gives the second constructor argument, and masking with 0x03 keeps only
                // those two bits, which are cast to ActivityFactory. For the first row, 0x0179 is
                // 377; 377 >> 2 is 94 (0x5E) and 377 & 3 is 1, so the ImageList gets 0x0020, 94,
                // (ActivityFactory)1 and 0x3550. The mask means the cast always receives a value
                // from 0 to 3.
                encoding.DisconnectCommand.Add(new ImageList(differences[i, 0], (ushort)((differences[i, 1] >> 2) & 0xFFFF), (ActivityFactory)(differences[i, 1] & 0x03), differences[i, 2]));
            }

            // These seven values are copied into DisconnectPlugin as they stand; unlike the table
            // rows they are not unpacked or combined with anything.
            ushort[] diffChars = {0xf8, 0xf7, 0x15af, 0x15ae, 0x3511, 0x353d, 0x3549};

            // AddRange appends after whatever DisconnectPlugin already holds, keeping the array
            // order.
            encoding.DisconnectPlugin.AddRange(diffChars);

            // The caller receives the only reference to this instance; nothing here caches it.
            return encoding;
        }

        /// <summary>
        /// Builds a resolver with the same shape as QuoteNode's but with its own DetachQueue
        /// argument and a much smaller table, plus a link to a separate resolver through
        /// ConnectActivity. Like QuoteNode it keeps no state, so each call creates a new outer
        /// resolver and, through the nested QuoteNode call, a new inner one.
        /// </summary>
        private static PageResolver ViewMemory()
        {
            PageResolver encoding = new PageResolver();
            // Uses 0x623 where QuoteNode uses 0x610; everything else set before ConnectActivity
            // matches QuoteNode line for line.
            encoding.PrintServer = Assistant.DetachQueue(0x623);
            encoding.ProcessLine = true;
            // These two entries repeat QuoteNode's exactly, so both resolvers carry identical
            // BuildActivity contents even though they are separate list entries on separate
            // objects.
            encoding.BuildActivity.Add(new ReferenceQueue(0x0001, 0x0000, 0x0080));
            encoding.BuildActivity.Add(new ReferenceQueue(0x0002, 0xA140, 0xFEFE));
            // The nested resolver is built here by calling QuoteNode, which runs its whole table
            // loop before this method continues. That makes ViewMemory at least as costly as
            // QuoteNode plus its own smaller table, and the inner resolver is not shared with any
            // other ViewMemory result.
            encoding.ConnectActivity = QuoteNode();

            // Same three-column layout as QuoteNode's table, with 13 rows. Most rows carry 0x0000
            // or 0x0005 in the packed middle column, and 0x0005 unpacks to 1 for the shifted part
            // and 1 for the two-bit ActivityFactory part.
            ushort[,] differences = {
                                {0xA14B, 0x0000, 0x354E},
                                {0xA15A, 0x0000, 0x35AF},
                                {0xA15C, 0x0000, 0x35B1},
                                {0xA15D, 0x0005, 0x0082},
                                {0xA161, 0x0005, 0x0086},
                                {0xA165, 0x0005, 0x008A},
                                {0xA169, 0x0005, 0x008E},
                                {0xA16D, 0x0005, 0x0092},
                                {0xA171, 0x0005, 0x0096},
                                {0xA175, 0x0005, 0x009A},
                                {0xA179, 0x0005, 0x009E},
                                {0xA1E3, 0x0000, 0x354F},
                                {0xC6E4, 0x0005, 0x3711}
                           };
            // Same row-counting as in QuoteNode: count is the number of rows, 13 here, and the
            // loop body runs once for each.
            int i = 0;
            int count = differences.GetLength(0);

            // Entries are added in the order the rows appear, so the ImageList built from 0xA14B
            // comes first and the one from 0xC6E4 last.
            for (; i < count; ++i)
            {
                // The unpacking matches QuoteNode's line. For the row 0xA15D, 0x0005, 0x0082: 5 >>
                // 2 is 1 and 5 & 3 is 1, so the ImageList gets 0xA15D, 1, (ActivityFactory)1 and
                // 0x0082. For 0xA14B with 0x0000 both unpacked parts are zero.
                encoding.DisconnectCommand.Add(new ImageList(differences[i, 0], (ushort)((differences[i, 1] >> 2) & 0xFFFF), (ActivityFactory)(differences[i, 1] & 0x03), differences[i, 2]));
            }

            // Holds a single zero value, so DisconnectPlugin gets exactly one entry appended here
            // rather than being left unchanged.
            ushort[] diffChars = {0x0};

            // Appended in the same way as in QuoteNode; the inner resolver's own DisconnectPlugin
            // list is a separate list and is not touched by this call.
            encoding.DisconnectPlugin.AddRange(diffChars);

            // Returns the outer resolver; the inner one built by QuoteNode is reachable only
            // through its ConnectActivity property.
            return encoding;
        }
    }
}
