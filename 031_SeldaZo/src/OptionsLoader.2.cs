/*
 * Builds a preconfigured OptionsLoader from fixed data and returns it. One entry goes into
 * UpdateCondition, one BookmarkToken per row of a three-column table goes into RemoveActivator,
 * and a short list goes into UncheckMethod.
 */
namespace SeldaZo
{
    internal partial class OptionsLoader
    {
        /// <summary>
        /// Each call builds and returns a new instance.
        /// </summary>
        private static OptionsLoader RemoveControl()
        {
            OptionsLoader loader = new OptionsLoader
            {
                SaveQueue = SymbolScope.ResolveFile(1370),
                ViewSolution = true,
            };

            loader.UpdateCondition.Add(new ViewDictionary(0, 0, 0));

            // Each row holds a key, a packed middle value and a third value, passed in that order
            // to BookmarkToken.
            ushort[,] rights = new ushort[,]
            {
                {(ushort)8212, 0, 598},
                {(ushort)8230, 0, 599},
                {(ushort)8741, 0, 7708},
                {(ushort)12289, 6, 0},
                {(ushort)12296, 29, 584},
                {(ushort)12304, 5, 594},
                {(ushort)12307, 0, 7706},
                {(ushort)12308, 5, 582},
                {(ushort)12310, 5, 592},
                {(ushort)65281, 0, 578},
                {(ushort)65288, 5, 580},
                {(ushort)65292, 0, 573},
                {(ushort)65294, 0, 7707},
                {(ushort)65306, 5, 576},
                {(ushort)65309, 0, 7708},
                {(ushort)65311, 0, 579},
                {(ushort)65339, 0, 7709},
                {(ushort)65341, 0, 7710},
                {(ushort)65343, 0, 600},
                {(ushort)65371, 0, 596},
                {(ushort)65373, 6, 2},
                {(ushort)65507, 0, 7711}
            };

            for (int i = 0, n = rights.GetLength(0); i < n; i++)
            {
                // The middle column splits in two: bits above the lowest two become a count, and
                // the lowest two become an AddinConverter. For example, 29 gives 29 >> 2 = 7 and
                // 29 & 3 = 1, and 6 gives 1 and 2.
                loader.RemoveActivator.Add(
                    new BookmarkToken(
                        rights[i, 0], (ushort)(rights[i, 1] >> 2), (AddinConverter)(rights[i, 1] & 3),
                        rights[i, 2]));
            }

            ushort[] methods =
            {
                (ushort)575, (ushort)574, (ushort)597, (ushort)7704,
            };

            // AddRange appends these values in array order after anything UncheckMethod already
            // holds.
            loader.UncheckMethod.AddRange(methods);

            return loader;
        }
    }
}
