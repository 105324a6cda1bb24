/*
 * Builds read-only lookup tables of strings, integers and doubles once, when the class is first
 * used. Each string comes from TextFileTokenDomainLoader.CloneDialog with an integer key, and each
 * numeric array comes from LoadArray, which reads its length and contents through
 * ConfigSetDomainLoader. Static initializers run before any static member is read, so every table
 * is complete before callers see it. A failing lookup surfaces as a TypeInitializationException on
 * first access. firstContainer, nodeInstance, valuesID, idCache and lineEnabled each hold eight
 * entries, logID holds thirty-two, and windowList's length is read at startup.
 */
namespace MivaFen.Inspector
{
    using System.Windows.Forms;

    /// <summary>
    /// Has no instance members, so only the static tables below and the private LoadArray helper do
    /// anything.
    /// </summary>
    internal class PaneAttribute
    {
        /// <summary>
        /// Thirty-two strings, each resolved by its own CloneDialog call with a distinct key. The
        /// keys rise from 84517 to 85828.
        /// </summary>
        internal static string[] logID = new string[]
        {
            TextFileTokenDomainLoader.CloneDialog(84517),
            TextFileTokenDomainLoader.CloneDialog(84550),
            TextFileTokenDomainLoader.CloneDialog(84593),
            TextFileTokenDomainLoader.CloneDialog(84640),
            TextFileTokenDomainLoader.CloneDialog(84695),
            TextFileTokenDomainLoader.CloneDialog(84722),
            TextFileTokenDomainLoader.CloneDialog(84759),
            TextFileTokenDomainLoader.CloneDialog(84800),
            TextFileTokenDomainLoader.CloneDialog(84849),
            TextFileTokenDomainLoader.CloneDialog(84888),
            TextFileTokenDomainLoader.CloneDialog(84937),
            TextFileTokenDomainLoader.CloneDialog(84990),
            TextFileTokenDomainLoader.CloneDialog(85051),
            TextFileTokenDomainLoader.CloneDialog(85084),
            TextFileTokenDomainLoader.CloneDialog(85127),
            TextFileTokenDomainLoader.CloneDialog(85174),
            TextFileTokenDomainLoader.CloneDialog(85229),
            TextFileTokenDomainLoader.CloneDialog(85268),
            TextFileTokenDomainLoader.CloneDialog(85317),
            TextFileTokenDomainLoader.CloneDialog(85370),
            TextFileTokenDomainLoader.CloneDialog(85431),
            TextFileTokenDomainLoader.CloneDialog(85456),
            TextFileTokenDomainLoader.CloneDialog(85491),
            TextFileTokenDomainLoader.CloneDialog(85530),
            TextFileTokenDomainLoader.CloneDialog(85577),
            TextFileTokenDomainLoader.CloneDialog(85602),
            TextFileTokenDomainLoader.CloneDialog(85637),
            TextFileTokenDomainLoader.CloneDialog(85676),
            TextFileTokenDomainLoader.CloneDialog(85723),
            TextFileTokenDomainLoader.CloneDialog(85750),
            TextFileTokenDomainLoader.CloneDialog(85787),
            TextFileTokenDomainLoader.CloneDialog(85828),
        };
        /// <summary>
        /// Jagged table of eight rows with four strings each. Every row starts with key 85877, and
        /// several pairs of rows differ only in their last key (85901 versus 85926). For example,
        /// rows 0 and 1 share their first three keys.
        /// </summary>
        internal static string[][] firstContainer = new string[][]
        {
            new string[]
            {
                TextFileTokenDomainLoader.CloneDialog(85877),
                TextFileTokenDomainLoader.CloneDialog(85888),
                TextFileTokenDomainLoader.CloneDialog(16039),
                TextFileTokenDomainLoader.CloneDialog(85901),
            },
            new string[]
            {
                TextFileTokenDomainLoader.CloneDialog(85877),
                TextFileTokenDomainLoader.CloneDialog(85888),
                TextFileTokenDomainLoader.CloneDialog(16039),
                TextFileTokenDomainLoader.CloneDialog(85926),
            },
            new string[]
            {
                TextFileTokenDomainLoader.CloneDialog(85877),
                TextFileTokenDomainLoader.CloneDialog(85888),
                TextFileTokenDomainLoader.CloneDialog(85951),
                TextFileTokenDomainLoader.CloneDialog(85901),
            },
            new string[]
            {
                TextFileTokenDomainLoader.CloneDialog(85877),
                TextFileTokenDomainLoader.CloneDialog(85954),
                TextFileTokenDomainLoader.CloneDialog(13884),
                TextFileTokenDomainLoader.CloneDialog(85901),
            },
            new string[]
            {
                TextFileTokenDomainLoader.CloneDialog(85877),
                TextFileTokenDomainLoader.CloneDialog(85954),
                TextFileTokenDomainLoader.CloneDialog(13884),
                TextFileTokenDomainLoader.CloneDialog(85926),
            },
            new string[]
            {
                TextFileTokenDomainLoader.CloneDialog(85877),
                TextFileTokenDomainLoader.CloneDialog(85967),
                TextFileTokenDomainLoader.CloneDialog(1305),
                TextFileTokenDomainLoader.CloneDialog(85901),
            },
            new string[]
            {
                TextFileTokenDomainLoader.CloneDialog(85877),
                TextFileTokenDomainLoader.CloneDialog(85967),
                TextFileTokenDomainLoader.CloneDialog(1305),
                TextFileTokenDomainLoader.CloneDialog(85926),
            },
            new string[]
            {
                TextFileTokenDomainLoader.CloneDialog(85877),
                TextFileTokenDomainLoader.CloneDialog(85976),
                TextFileTokenDomainLoader.CloneDialog(16039),
                TextFileTokenDomainLoader.CloneDialog(85926),
            },
        };
        /// <summary>
        /// Eight strings in which neighbouring slots often reuse a key, so positions 0 and 1, 3 and
        /// 4, and 5 and 6 each get the result of the same CloneDialog key.
        /// </summary>
        internal static string[] nodeInstance = new string[]
        {
            TextFileTokenDomainLoader.CloneDialog(85983),
            TextFileTokenDomainLoader.CloneDialog(85983),
            TextFileTokenDomainLoader.CloneDialog(86012),
            TextFileTokenDomainLoader.CloneDialog(86043),
            TextFileTokenDomainLoader.CloneDialog(86043),
            TextFileTokenDomainLoader.CloneDialog(86070),
            TextFileTokenDomainLoader.CloneDialog(86070),
            TextFileTokenDomainLoader.CloneDialog(86099),
        };
        /// <summary>
        /// Eight strings built from only four keys, grouped three, two, two and one, so position 0
        /// through 2 hold the result of key 86126.
        /// </summary>
        internal static string[] valuesID = new string[]
        {
            TextFileTokenDomainLoader.CloneDialog(86126),
            TextFileTokenDomainLoader.CloneDialog(86126),
            TextFileTokenDomainLoader.CloneDialog(86126),
            TextFileTokenDomainLoader.CloneDialog(86175),
            TextFileTokenDomainLoader.CloneDialog(86175),
            TextFileTokenDomainLoader.CloneDialog(86228),
            TextFileTokenDomainLoader.CloneDialog(86228),
            TextFileTokenDomainLoader.CloneDialog(86285),
        };
        /// <summary>
        /// Integer array whose length is read with key 1331000 and whose contents are requested
        /// with key 1331004. Its size is not fixed here.
        /// </summary>
        internal static int[] windowList = LoadArray<int>(1331000, 1331004);
        /// <summary>
        /// Eight strings, each from a distinct key stepping upward from 86386.
        /// </summary>
        internal static string[] idCache = new string[]
        {
            TextFileTokenDomainLoader.CloneDialog(86386),
            TextFileTokenDomainLoader.CloneDialog(86425),
            TextFileTokenDomainLoader.CloneDialog(86466),
            TextFileTokenDomainLoader.CloneDialog(86509),
            TextFileTokenDomainLoader.CloneDialog(86546),
            TextFileTokenDomainLoader.CloneDialog(86581),
            TextFileTokenDomainLoader.CloneDialog(86620),
            TextFileTokenDomainLoader.CloneDialog(86661),
        };
        /// <summary>
        /// Eight double arrays, each loaded separately, so rows can have different lengths. Within
        /// each call the data key is the length key plus 4, for example 1331081 and 1331085.
        /// Successive rows' length keys step by 97.
        /// </summary>
        internal static double[][] lineEnabled = new double[][]
        {
            LoadArray<double>(1331081, 1331085),
            LoadArray<double>(1331178, 1331182),
            LoadArray<double>(1331275, 1331279),
            LoadArray<double>(1331372, 1331376),
            LoadArray<double>(1331469, 1331473),
            LoadArray<double>(1331566, 1331570),
            LoadArray<double>(1331663, 1331667),
            LoadArray<double>(1331760, 1331764),
        };

        /// <summary>
        /// Allocates an array sized from one key, then hands it to ClearFile with a second key.
        /// Callers get the array back.
        /// </summary>
        private static T[] LoadArray<T>(int lengthKey, int dataKey)
        {
            // ReplaceFile's result becomes the element count. Zero gives an empty array, and a
            // negative count throws OverflowException, which during static setup makes the class
            // unusable.
            T[] values = new T[ConfigSetDomainLoader.ReplaceFile(lengthKey)];
            ConfigSetDomainLoader.ClearFile(values, dataKey);
            // Returns the same instance passed to ClearFile, so whatever ClearFile wrote into it
            // is what the field receives.
            return values;
        }
    }
}
