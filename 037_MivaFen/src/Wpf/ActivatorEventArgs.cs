/*
 * Static lookup tables, filled once from calls to CommandFactory.RegisterTemplate and from literal
 * numbers, with no behaviour of their own. Apart from the 32-entry uriInitialized list, every
 * table has exactly eight entries or rows, so one index from 0 to 7 selects a position in each of
 * them. Nothing in this class reads the tables, so only their equal lengths and repeated entries
 * tie them together.
 */
namespace MivaFen.Wpf
{
    internal class ActivatorEventArgs
    {
        public ActivatorEventArgs()
        {
        }

        /// <summary>
        /// Thirty-two strings, one per RegisterTemplate call, and each call receives a different
        /// integer, so no entry repeats a call.
        /// </summary>
        internal static string[] uriInitialized = new string[]
        {
            CommandFactory.RegisterTemplate(69160),
            CommandFactory.RegisterTemplate(69193),
            CommandFactory.RegisterTemplate(69236),
            CommandFactory.RegisterTemplate(69283),
            CommandFactory.RegisterTemplate(69338),
            CommandFactory.RegisterTemplate(69365),
            CommandFactory.RegisterTemplate(69402),
            CommandFactory.RegisterTemplate(69443),
            CommandFactory.RegisterTemplate(69492),
            CommandFactory.RegisterTemplate(69531),
            CommandFactory.RegisterTemplate(69580),
            CommandFactory.RegisterTemplate(69633),
            CommandFactory.RegisterTemplate(69694),
            CommandFactory.RegisterTemplate(69727),
            CommandFactory.RegisterTemplate(69770),
            CommandFactory.RegisterTemplate(69817),
            CommandFactory.RegisterTemplate(69872),
            CommandFactory.RegisterTemplate(69911),
            CommandFactory.RegisterTemplate(69960),
            CommandFactory.RegisterTemplate(70013),
            CommandFactory.RegisterTemplate(70074),
            CommandFactory.RegisterTemplate(70099),
            CommandFactory.RegisterTemplate(70134),
            CommandFactory.RegisterTemplate(70173),
            CommandFactory.RegisterTemplate(70220),
            CommandFactory.RegisterTemplate(70245),
            CommandFactory.RegisterTemplate(70280),
            CommandFactory.RegisterTemplate(70319),
            CommandFactory.RegisterTemplate(70366),
            CommandFactory.RegisterTemplate(70393),
            CommandFactory.RegisterTemplate(70430),
            CommandFactory.RegisterTemplate(70471)
        };


        /// <summary>
        /// Eight rows of four strings, all starting with the same RegisterTemplate(70520) call.
        /// Rows 0 and 1, 3 and 4, and 5 and 6 differ only in the last column, which switches
        /// between the 70544 and 70569 calls.
        /// </summary>
        internal static string[][] generatorDisposed = new string[][]{
            new string[]{CommandFactory.RegisterTemplate(70520), CommandFactory.RegisterTemplate(70531), CommandFactory.RegisterTemplate(14769), CommandFactory.RegisterTemplate(70544)},
            new string[]{CommandFactory.RegisterTemplate(70520), CommandFactory.RegisterTemplate(70531), CommandFactory.RegisterTemplate(14769), CommandFactory.RegisterTemplate(70569)},
            new string[]{CommandFactory.RegisterTemplate(70520), CommandFactory.RegisterTemplate(70531), CommandFactory.RegisterTemplate(70594), CommandFactory.RegisterTemplate(70544)},
            new string[]{CommandFactory.RegisterTemplate(70520), CommandFactory.RegisterTemplate(70597), CommandFactory.RegisterTemplate(12415), CommandFactory.RegisterTemplate(70544)},
            new string[]{CommandFactory.RegisterTemplate(70520), CommandFactory.RegisterTemplate(70597), CommandFactory.RegisterTemplate(12415), CommandFactory.RegisterTemplate(70569)},
            new string[]{CommandFactory.RegisterTemplate(70520), CommandFactory.RegisterTemplate(70610), CommandFactory.RegisterTemplate(32965), CommandFactory.RegisterTemplate(70544)},
            new string[]{CommandFactory.RegisterTemplate(70520), CommandFactory.RegisterTemplate(70610), CommandFactory.RegisterTemplate(32965), CommandFactory.RegisterTemplate(70569)},
            new string[]{CommandFactory.RegisterTemplate(70520), CommandFactory.RegisterTemplate(70619), CommandFactory.RegisterTemplate(14769), CommandFactory.RegisterTemplate(70569)}
        };


        /// <summary>
        /// Positions 0 and 1, 3 and 4, and 5 and 6 repeat the same call, which matches the paired
        /// rows of generatorDisposed.
        /// </summary>
        internal static string[] childVersion = new string[]{CommandFactory.RegisterTemplate(70626), CommandFactory.RegisterTemplate(70626), CommandFactory.RegisterTemplate(70655), CommandFactory.RegisterTemplate(70686), CommandFactory.RegisterTemplate(70686), CommandFactory.RegisterTemplate(70713), CommandFactory.RegisterTemplate(70713), CommandFactory.RegisterTemplate(70742)};

        /// <summary>
        /// Runs of repeated calls cover positions 0 to 2, then 3 and 4, then 5 and 6, and position
        /// 7 stands alone. This is the same grouping as the second column of generatorDisposed.
        /// </summary>
        internal static string[] previousCaption = new string[]{CommandFactory.RegisterTemplate(70769), CommandFactory.RegisterTemplate(70769), CommandFactory.RegisterTemplate(70769), CommandFactory.RegisterTemplate(70818), CommandFactory.RegisterTemplate(70818), CommandFactory.RegisterTemplate(70871), CommandFactory.RegisterTemplate(70871), CommandFactory.RegisterTemplate(70928)};

        /// <summary>
        /// Eight plain integers, one per position of the other eight-entry tables. Position 2 holds
        /// 34 and every other position holds 4 or 6.
        /// </summary>
        internal static int[] activeSession = new int[]{4, 6, 34, 4, 6, 4, 6, 6};

        /// <summary>
        /// Eight different calls, so unlike childVersion and previousCaption no two positions share
        /// a string.
        /// </summary>
        internal static string[] variableID = new string[]{CommandFactory.RegisterTemplate(71029), CommandFactory.RegisterTemplate(71068), CommandFactory.RegisterTemplate(71109), CommandFactory.RegisterTemplate(71152), CommandFactory.RegisterTemplate(71189), CommandFactory.RegisterTemplate(71224), CommandFactory.RegisterTemplate(71263), CommandFactory.RegisterTemplate(71304)};

        /// <summary>
        /// Eight rows of eleven numbers each. Rows 3 to 7 are identical, and every row begins with
        /// 0 and ends with 1000 and 500. All values are whole numbers even though they are stored
        /// as double.
        /// </summary>
        internal static double[][] addressToken = new double[][]{
            new double[]{0, 875, -125, 250, 718, 500, 93, 93, 689, 1000, 500},
            new double[]{0, 857, -143, 250, 718, 500, 93, 93, 702, 1000, 500},
            new double[]{0, 1317, -340, 250, 742, 501, 80, 0, 500, 1000, 500},
            new double[]{0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500},
            new double[]{0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500},
            new double[]{0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500},
            new double[]{0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500},
            new double[]{0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500}
        };

    }
}
