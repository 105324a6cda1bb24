/*
 * Builds ready-made ResourceEditor instances from tables written inline in the code. Each factory
 * method creates a new object and sets PrintResource from ProcessEditor.RebuildConfig, using its
 * own numeric argument, and sets LoadView to true. It then seeds FormatResource with a single
 * ActivityService(0, 0, 0) and turns each row of a three-column table into a ProcessResolver in
 * JoinNode. Finally it copies a flat ushort list into ChangeActivity. The methods share no state,
 * and each call returns a separate instance with its own lists.
 */
using System;
using System.Collections.Generic;

namespace SeldaZo
{
    /// <summary>
    /// The collection properties are get-only but hold mutable lists, so factory code fills them
    /// after construction instead of assigning them. Each instance gets fresh, empty lists from the
    /// initializers.
    /// </summary>
    internal class ResourceEditor
    {
        internal string PrintResource { get; set; }
        internal bool LoadView { get; set; }
        /// <summary>
        /// The initializer means this list is never null and cannot be replaced from outside, only
        /// added to.
        /// </summary>
        internal List<ActivityService> FormatResource { get; } = new List<ActivityService>();
        internal List<ProcessResolver> JoinNode { get; } = new List<ProcessResolver>();
        internal List<ushort> ChangeActivity { get; } = new List<ushort>();

        /// <summary>
        /// Produces the larger of the two configurations; the table rows become JoinNode entries in
        /// the order they are written.
        /// </summary>
        private static ResourceEditor IncreaseFile()
        {
            var nodeConfig = new ResourceEditor();
            nodeConfig.PrintResource = ProcessEditor.RebuildConfig(1617);
            nodeConfig.LoadView = true;
            nodeConfig.FormatResource.Add(new ActivityService(0, 0, 0));
            // Each row holds a character code, a packed value and a third value that is passed
            // through as is; the loop below splits the middle column into two fields.
            ushort[,] l = new ushort[,] {{00176,00000,08269},{08208,00000,07893},{08213,00006,00000},{08216,00005,08281},{08220,00005,08279}
                ,{08229,00006,00002},{08242,00006,00004},{08592,00014,00006},{08597,00000,12214},{08644,00010,00010},{08678,00014,00013},
                {08741,00000,07895},{08764,00000,07894},{08943,00000,07897},{09472,00005,07481},{09474,00005,07479},{09476,00005,07485},
                {09478,00005,07483},{09480,00005,07489},{09482,00005,07487},{09484,00090,00017},{09507,00005,07530},{09509,00030,00040},
                {09517,00009,07517},{09520,00000,07516},{09521,00009,07520},{09524,00000,07507},{09525,00009,07509},{09528,00000,07508},
                {09529,00009,07512},{09533,00009,07543},{09536,00034,00048},{09545,00005,07550},{09756,00014,00057},{09986,00000,12178},
                {10145,00000,08209},{12289,00005,07887},{12296,00037,07907},{12307,00000,08270},{12308,00005,07901},{12316,00006,00061},
                {12319,00000,07957},{12353,00000,07918},
                {12355,00000,07919},{12357,00000,07920},{12359,00000,07921},{12361,00000,07922},{12387,00000,07923},{12419,00000,07924},
                {12421,00000,07925},{12423,00000,07926},{12430,00000,07927},{12443,00006,00063},{12449,00000,07928},{12451,00000,07929},
                {12453,00000,07930},{12455,00000,07931},{12457,00000,07932},{12483,00000,07933},{12515,00000,07934},{12517,00000,07935},
                {12519,00000,07936},{12526,00000,07937},{12533,00005,07938},{12540,00000,07891},{13056,00000,08350},{13057,00005,11958},
                {13059,00042,00065},{13070,00021,11973},{13076,00022,00076},{13082,00013,11984},{13086,00000,08353},{13087,00009,11988},
                {13090,00022,00082},{13096,00005,11996},{13098,00006,00088},{13101,00000,11999},{13102,00009,12002},{13105,00010,00090},
                {13108,00005,12008},{13110,00030,00093},{13118,00009,12020},{13121,00006,00101},{13123,00013,12023},{13127,00014,00103},
                {13131,00005,12028},{13133,00006,00107},{13135,00005,12030},{13137,00014,00109},{13141,00005,12039},{13143,00000,08344},
                {13183,00000,08324},{65288,00005,07899},{65292,00000,08268},{65294,00000,08274},{65309,00000,07917},{65339,00000,07903},
                {65341,00000,07904},{65343,00000,07890},{65371,00014,00113},{65507,00000,07889}};

            // GetLength(0) counts rows; Length would count all elements, three per row.
            int count = l.GetLength(0);
            for (int i = 0; i < count; i++)
            {
                // Example: row {08592,00014,00006} yields the char with code 8592, then 14 >> 2 =
                // 3, then 14 & 3 = 2 as the PluginToken, then 6. The low two bits can only give
                // PluginToken values 0 to 3. After the shift the value is at most 16383, so the
                // mask leaves it unchanged; the UInt16 cast is still required because shifting
                // promotes to int.
                nodeConfig.JoinNode.Add(new ProcessResolver((Char)l[i, 0], (UInt16)((l[i, 1] >> 2) & UInt16.MaxValue), (PluginToken)(l[i, 1] & 3), (UInt16)l[i, 2]));
            }

            // The casts make the compiler infer ushort[] as the array type, which lets AddRange
            // take it directly.
            var data = new[]{
                #region Data:

                (UInt16)07892,(UInt16)07895,(UInt16)07898,(UInt16)07897,(UInt16)08273,
                (UInt16)08283,(UInt16)00738,(UInt16)00736,(UInt16)00739,(UInt16)00737,
                (UInt16)08311,(UInt16)08310,(UInt16)08312,(UInt16)08012,(UInt16)08014,
                (UInt16)08011,(UInt16)08013,(UInt16)07495,(UInt16)07497,(UInt16)07496,
                (UInt16)07498,(UInt16)07503,(UInt16)07505,(UInt16)07504,(UInt16)07506,
                (UInt16)07491,(UInt16)07493,(UInt16)07492,(UInt16)07494,(UInt16)07499,
                (UInt16)07501,(UInt16)07500,(UInt16)07502,(UInt16)07523,(UInt16)07527,
                (UInt16)07525,(UInt16)07524,(UInt16)07526,(UInt16)07529,(UInt16)07528,
                (UInt16)07535,(UInt16)07533,(UInt16)07532,(UInt16)07534,(UInt16)07537,
                (UInt16)07536,(UInt16)07538,(UInt16)07515,(UInt16)07541,(UInt16)07540,
                (UInt16)07542,(UInt16)07547,(UInt16)07549,(UInt16)07546,(UInt16)07548,
                (UInt16)07553,(UInt16)07552,(UInt16)08221,(UInt16)08219,(UInt16)08222,
                (UInt16)08220,(UInt16)07894,(UInt16)07956,(UInt16)08272,(UInt16)08271,
                (UInt16)08338,(UInt16)11960,(UInt16)08333,(UInt16)11961,(UInt16)11965,
                (UInt16)11963,(UInt16)11968,(UInt16)11966,(UInt16)11970,(UInt16)11972,
                (UInt16)07950,(UInt16)07941,(UInt16)08340,(UInt16)08330,(UInt16)11980,
                (UInt16)08339,(UInt16)11982,(UInt16)08329,(UInt16)08348,(UInt16)11991,
                (UInt16)11993,(UInt16)07951,(UInt16)07945,(UInt16)08356,(UInt16)07953,
                (UInt16)08358,(UInt16)12005,(UInt16)08334,(UInt16)07947,(UInt16)12014,
                (UInt16)12016,(UInt16)08343,(UInt16)12017,(UInt16)08349,(UInt16)12010,
                (UInt16)12018,(UInt16)12019,(UInt16)08347,(UInt16)08357,(UInt16)12027,
                (UInt16)07940,(UInt16)07954,(UInt16)07943,(UInt16)08337,(UInt16)07948,
                (UInt16)12034,(UInt16)12038,(UInt16)12035,(UInt16)07905,(UInt16)07896,
                (UInt16)07906,(UInt16)07894 
                #endregion
            };

            // AddRange appends in array order, so ChangeActivity keeps the exact sequence listed
            // above, repeated values included.
            nodeConfig.ChangeActivity.AddRange(data);

            return nodeConfig;
        }

        /// <summary>
        /// Follows the same steps as IncreaseFile, but passes a different RebuildConfig argument,
        /// uses a four-row table and adds a one-entry list.
        /// </summary>
        private static ResourceEditor DisposeProcess()
        {
            var nodeConfig = new ResourceEditor();
            nodeConfig.PrintResource = ProcessEditor.RebuildConfig(1644);
            nodeConfig.LoadView = true;
            nodeConfig.FormatResource.Add(new ActivityService(0, 0, 0));
            ushort[,] l = new ushort[,] {{ 00032,00237,00231},{ 00092,00000,08719},{00093,00133,00292},{00165,00000,00291}};

            int count = l.GetLength(0);
            for (int i = 0; i < count; i++)
            {
                // Example: row {00032,00237,00231} gives 237 >> 2 = 59 and 237 & 3 = 1 as the
                // PluginToken, with 231 passed through.
                nodeConfig.JoinNode.Add(new ProcessResolver((Char)l[i, 0], (UInt16)((l[i, 1] >> 2) & UInt16.MaxValue), (PluginToken)(l[i, 1] & 3), (UInt16)l[i, 2]));
            }

            var data = new[]{
                #region Data:

                (UInt16)00000
                #endregion
            };

            // ChangeActivity ends up with exactly one element here.
            nodeConfig.ChangeActivity.AddRange(data);

            return nodeConfig;
        }
    }
}
