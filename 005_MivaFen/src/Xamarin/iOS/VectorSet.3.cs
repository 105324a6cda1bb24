/*
 * Builds two preset VectorSet instances from literal tables, using two static factory methods.
 * Each factory creates an empty set and assigns it a string from SelectionResolver.NavigateProcess
 * with a fixed integer argument. It then sets ReplaceFile and adds two DeploymentSite entries.
 * Next it expands a table of ushort triples into ImageProvider objects and appends a ushort array
 * to DisableDrive. SelectVector also calls JoinProject and stores that result in SplitBookmark, so
 * its short table comes with a full base set built by the other factory. Every call allocates
 * fresh objects; nothing is cached or shared between calls.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
    partial class VectorSet
    {
        /// <summary>
        /// Both factories set this to the string that SelectionResolver.NavigateProcess returns for
        /// their own fixed argument.
        /// </summary>
        internal string BuildPage { get; set; }

        /// <summary>
        /// Only SelectVector assigns this, to a newly built JoinProject set; a set made by
        /// JoinProject leaves it null.
        /// </summary>
        internal VectorSet SplitBookmark { get; set; }

        /// <summary>
        /// Both factories set this to true.
        /// </summary>
        internal bool ReplaceFile { get; set; }

        /// <summary>
        /// Get-only with an initializer, so it is never null and callers can add to or clear the
        /// list but not replace it; each factory adds two entries.
        /// </summary>
        internal List<DeploymentSite> BatchBuildTreeNode { get; } = new List<DeploymentSite>();

        /// <summary>
        /// Filled one row at a time from the factories' tables, in table order.
        /// </summary>
        internal List<ImageProvider> UpdateOptions { get; } = new List<ImageProvider>();

        /// <summary>
        /// Starts empty; each factory appends its whole array in one AddRange call.
        /// </summary>
        internal List<ushort> DisableDrive { get; } = new List<ushort>();

        /// <summary>
        /// Builds the base set: the same string, flag and two-site setup as SelectVector, but with
        /// its own, much larger table and no SplitBookmark.
        /// </summary>
        static VectorSet JoinProject()
        {
            var deviceInfo = new VectorSet();

            // The argument differs from SelectVector's (619851 versus 619870), so the two sets
            // receive different strings.
            deviceInfo.BuildPage = SelectionResolver.NavigateProcess(619851);
            deviceInfo.ReplaceFile = true;
            // SelectVector makes these same two DeploymentSite calls.
            deviceInfo.BatchBuildTreeNode.Add(new DeploymentSite(1, 0, 128));
            deviceInfo.BatchBuildTreeNode.Add(new DeploymentSite(2, 41280, 65278));

            // Each row is {first value, packed value, third value}. The first column rises from
            // row to row, and List.Add keeps that order in UpdateOptions. The middle column packs
            // two fields, which the loop below splits apart.
            ushort[,] nodes =
            {{32,377,13648}
            ,{41280,97,99}
            ,{41305,13,13743}
            ,{41309,133,128}
            ,{41377,337,162}
            ,{41462,6,0}
            ,{41464,25,249}
            ,{41536,249,256}
            ,{41633,373,319}
            ,{41792,249,413}
            ,{41889,105,476}
            ,{41917,9,503}
            ,{42048,249,595}
            ,{42145,373,658}
            ,{42304,249,752}
            ,{42401,373,815}
            ,{42560,249,909}
            ,{42657,373,972}
            ,{42816,249,1066}
            ,{42913,373,1129}
            ,{43072,249,1223}
            ,{43169,373,1286}
            ,{43328,249,1380}
            ,{43425,373,1443}
            ,{43584,249,1537}
            ,{43681,373,1600}
            ,{43840,249,1694}
            ,{43937,373,1757}
            ,{44096,249,1851}
            ,{44193,369,1914}
            ,{44286,0,2431}
            ,{44352,249,2007}
            ,{44449,373,2070}
            ,{44608,249,2164}
            ,{44705,373,2227}
            ,{44864,249,2321}
            ,{44961,185,2384}
            ,{45008,185,2432}
            ,{45120,249,2479}
            ,{45217,373,2542}
            ,{45376,249,2636}
            ,{45473,373,2699}
            ,{45632,249,2793}
            ,{45729,373,2856}
            ,{45888,249,2950}
            ,{45985,373,3013}
            ,{46144,249,3107}
            ,{46241,373,3170}
            ,{46400,249,3264}
            ,{46497,373,3327}
            ,{46656,249,3421}
            ,{46753,373,3484}
            ,{46912,249,3578}
            ,{47009,373,3641}
            ,{47168,249,3735}
            ,{47265,373,3798}
            ,{47424,249,3892}
            ,{47521,373,3955}
            ,{47680,249,4049}
            ,{47777,373,4112}
            ,{47936,249,4206}
            ,{48033,153,4269}
            ,{48072,217,4309}
            ,{48192,249,4364}
            ,{48289,373,4427}
            ,{48448,249,4521}
            ,{48545,373,4584}
            ,{48704,69,4678}
            ,{48722,0,4308}
            ,{48723,173,4696}
            ,{48801,373,4740}
            ,{48960,249,4834}
            ,{49057,373,4897}
            ,{49216,249,4991}
            ,{49313,373,5054}
            ,{49472,249,5148}
            ,{49569,37,5211}
            ,{49579,333,5222}
            ,{49728,249,5306}
            ,{49825,165,5369}
            ,{49867,0,5221}
            ,{49868,201,5411}
            ,{49984,129,5462}
            ,{50017,117,5496}
            ,{50081,93,5526}
            ,{50105,6,2}
            ,{50107,269,5552}
            ,{50240,85,5620}
            ,{50262,0,5495}
            ,{50263,157,5642}
            ,{50337,373,5682}
            ,{50496,249,5776}
            ,{50593,373,5839}
            ,{50752,249,5933}
            ,{50849,117,506}
            ,{50879,97,537}
            ,{50904,25,13747}
            ,{50911,0,6036}
            ,{50912,121,13754}
            ,{51008,249,13785}
            ,{51105,373,13848}
            ,{51264,249,13942}
            ,{51361,201,14005}
            ,{51520,37,5996}
            ,{51530,0,628}
            ,{51531,129,6006}
            ,{51564,73,6040}
            ,{51617,113,6059}
            ,{51646,0,6039}
            ,{51647,181,6088}
            ,{51693,69,6135}
            ,{51776,249,6153}
            ,{51873,341,6216}
            ,{51959,0,6134}
            ,{51960,25,6302}
            ,{52032,249,6309}
            ,{52129,373,6372}
            ,{52288,249,6466}
            ,{52385,373,6529}
            ,{52544,249,6623}
            ,{52641,373,6686}
            ,{52800,249,6780}
            ,{52897,373,6843}
            ,{53056,249,6937}
            ,{53153,373,7000}
            ,{53312,249,7094}
            ,{53409,373,7157}
            ,{53568,249,7251}
            ,{53665,373,7314}
            ,{53824,249,7408}
            ,{53921,373,7471}
            ,{54080,249,7565}
            ,{54177,373,7628}
            ,{54336,249,7722}
            ,{54433,373,7785}
            ,{54592,249,7879}
            ,{54689,373,7942}
            ,{54848,249,8036}
            ,{54945,169,8099}
            ,{54988,0,8788}
            ,{54989,197,8143}
            ,{55104,229,8193}
            ,{55162,0,8889}
            ,{55163,13,8251}
            ,{55201,373,8255}
            ,{55360,249,8349}
            ,{55457,373,8412}
            ,{55616,249,8506}
            ,{55713,373,8569}
            ,{55872,249,8663}
            ,{55969,245,8726}
            ,{56031,0,8142}
            ,{56032,121,8789}
            ,{56128,249,8820}
            ,{56225,21,8883}
            ,{56231,349,8890}
            ,{56384,249,8978}
            ,{56481,373,9041}
            ,{56640,249,9135}
            ,{56737,361,9198}
            ,{56828,0,9089}
            ,{56829,5,9289}
            ,{56896,249,9291}
            ,{56993,373,9354}
            ,{57152,249,9448}
            ,{57249,373,9511}
            ,{57408,249,9605}
            ,{57505,373,9668}
            ,{57664,249,9762}
            ,{57761,373,9825}
            ,{57920,249,9919}
            ,{58017,373,9982}
            ,{58176,249,10076}
            ,{58273,373,10139}
            ,{58432,249,10233}
            ,{58529,373,10296}
            ,{58688,249,10390}
            ,{58785,373,10453}
            ,{58944,249,10547}
            ,{59041,373,10610}
            ,{59200,249,10704}
            ,{59297,373,10767}
            ,{59456,249,10861}
            ,{59553,5,10924}
            ,{59555,365,10927}
            ,{59712,213,11019}
            ,{59766,33,11074}
            ,{59809,373,11083}
            ,{59968,249,11177}
            ,{60065,373,11240}
            ,{60224,105,11334}
            ,{60251,141,11362}
            ,{60321,317,11398}
            ,{60401,0,10926}
            ,{60402,49,11478}
            ,{60480,249,11491}
            ,{60577,241,11554}
            ,{60638,0,11073}
            ,{60639,125,11615}
            ,{60736,249,11647}
            ,{60833,33,11710}
            ,{60842,337,11720}
            ,{60992,249,11805}
            ,{61089,293,11868}
            ,{61163,0,12308}
            ,{61164,73,11942}
            ,{61248,249,11961}
            ,{61345,373,12024}
            ,{61504,85,12118}
            ,{61526,0,11719}
            ,{61527,157,12140}
            ,{61601,165,12180}
            ,{61643,0,11361}
            ,{61644,201,12222}
            ,{61760,137,12273}
            ,{61795,29,12309}
            ,{61803,0,12640}
            ,{61804,73,12317}
            ,{61857,373,12336}
            ,{62016,157,12430}
            ,{62056,0,12783}
            ,{62057,85,12470}
            ,{62113,133,12492}
            ,{62147,237,12527}
            ,{62272,209,12587}
            ,{62325,37,12641}
            ,{62369,373,12651}
            ,{62528,149,12745}
            ,{62566,97,12784}
            ,{62625,77,12809}
            ,{62645,0,12526}
            ,{62646,281,12829}
            ,{62717,5,12901}
            ,{62784,249,12903}
            ,{62881,373,12966}
            ,{63040,137,13060}
            ,{63075,0,12900}
            ,{63076,105,13095}
            ,{63137,373,13122}
            ,{63296,249,13216}
            ,{63393,373,13279}
            ,{63552,249,13373}
            ,{63649,373,13436}
            ,{63808,217,13530}
            ,{63863,29,13586}
            ,{63905,137,13594}
            ,{63940,10,4}
            ,{63943,41,13630}
            ,{63954,13,13642}
            ,{63958,161,14056}};

            // GetLength(0) gives the number of rows in the rectangular array, not the total
            // element count that Length would give.
            var numNodes = nodes.GetLength(0);

            for (int index = 0; index < numNodes; index++)
            {
                // The middle column is unpacked here. Shifting right by 2 gives the upper 14 bits
                // as the ImageProvider's second argument, and masking with 3 keeps the low two
                // bits as a CommandTable value. For example, 377 gives 94 and 1, 249 gives 62 and
                // 1, 6 gives 1 and 2, and 0 gives 0 and 0. A ushort shifted right by 2 is at most
                // 16383, so the cast back to ushort never truncates.
                deviceInfo.UpdateOptions.Add(new ImageProvider(nodes[index, 0], (ushort)((nodes[index, 1] >> 2) & 65535), (CommandTable)(nodes[index, 1] & 3), nodes[index, 2]));
            }

            // These values go straight into DisableDrive without being unpacked.
            ushort[] disableUnits =
            {
                248,
                247,
                5551,
                5550,
                13585,
                13629,
                13641
            };
            deviceInfo.DisableDrive.AddRange(disableUnits);

            return deviceInfo;
        }

        /// <summary>
        /// Builds a set that pairs a short table of its own with a base set. It fills the same
        /// fields JoinProject fills, then links a newly built JoinProject set through
        /// SplitBookmark.
        /// </summary>
        static VectorSet SelectVector()
        {
            var deviceInfo = new VectorSet();

            deviceInfo.BuildPage = SelectionResolver.NavigateProcess(619870);
            deviceInfo.ReplaceFile = true;
            deviceInfo.BatchBuildTreeNode.Add(new DeploymentSite(1, 0, 128));
            deviceInfo.BatchBuildTreeNode.Add(new DeploymentSite(2, 41280, 65278));
            // Each call builds a new base set, so two SelectVector results never share one
            // SplitBookmark object.
            deviceInfo.SplitBookmark = JoinProject();

            // Rows have the same layout as in JoinProject. The middle values here are only 0 or 5,
            // which unpack to (0, 0) and (1, 1).
            ushort[,] nodes =
            {{41291,0,13646}
            ,{41306,0,13743}
            ,{41308,0,13745}
            ,{41309,5,130}
            ,{41313,5,134}
            ,{41317,5,138}
            ,{41321,5,142}
            ,{41325,5,146}
            ,{41329,5,150}
            ,{41333,5,154}
            ,{41337,5,158}
            ,{41443,0,13647}
            ,{50916,5,14097}};

            var numNodes = nodes.GetLength(0);

            for (int index = 0; index < numNodes; index++)
            {
                // Same unpacking as JoinProject's loop; the row {41309,5,130} becomes
                // ImageProvider(41309, 1, (CommandTable)1, 130).
                deviceInfo.UpdateOptions.Add(new ImageProvider(nodes[index, 0], (ushort)((nodes[index, 1] >> 2) & 65535), (CommandTable)(nodes[index, 1] & 3), nodes[index, 2]));
            }

            ushort[] disableUnits =
            {
                0
            };
            // The array holds a single zero, so DisableDrive ends up with one element whose value
            // is 0.
            deviceInfo.DisableDrive.AddRange(disableUnits);

            return deviceInfo;
        }
    }
}
