/*
 * Builds a shared lookup from strings to small integer codes, and gives each new FunctionOptions
 * its starting sizes. The constructor only sets two numeric members on the instance.
 * ExtractDockingPane fills the static activeCancel dictionary by calling
 * TreeNodeList.DisposeToolbox with a fixed integer argument for each entry. It pairs each returned
 * string with a code from 0 to 222, in statement order. The dictionary is shared by all instances
 * and stays null until ExtractDockingPane has run, so any code that reads activeCancel depends on
 * that call happening first.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    partial class FunctionOptions : FileSite
    {
        /// <summary>
        /// Static, so one map serves every FunctionOptions instance and every thread. It is not
        /// readonly, so it can be replaced. It is null until ExtractDockingPane assigns it, and a
        /// lookup before then throws NullReferenceException. Keys are the strings returned by
        /// TreeNodeList.DisposeToolbox, and values are the codes 0 to 222 written in
        /// ExtractDockingPane.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, int> activeCancel;
        /// <summary>
        /// Internal, so only code in the same assembly can create an instance. It does not touch
        /// the static activeCancel map, so constructing an instance neither builds nor resets the
        /// lookup.
        /// </summary>
        internal FunctionOptions()
        {
            // The FileSite base constructor runs before these two assignments. Anything it reads
            // from filterAvailable or BatchBuildPage therefore sees their values from before this
            // constructor, not 2048 and 256. After construction, each instance starts with
            // filterAvailable at 2048 and BatchBuildPage at 256.
            this.filterAvailable = 2048;
            this.BatchBuildPage = 256;
        }

        /// <summary>
        /// Private and static, so it can only be called from inside FunctionOptions and needs no
        /// instance. Every call rebuilds the whole map from the fixed list below. The result is the
        /// same no matter how often it runs, apart from briefly replacing the object other code may
        /// hold.
        /// </summary>
        private static void ExtractDockingPane()
        {
            // A fresh dictionary is assigned on each call, so entries are never added onto an
            // older map. Code that kept a reference to the previous map keeps the old object. No
            // comparer is passed, so keys match by ordinal, case-sensitive string equality: a
            // lookup string must equal the stored one exactly, including case.
            activeCancel = new Dictionary<string, int>();
            // The indexer assignment replaces an existing value instead of throwing as Add would.
            // A key that comes back a second time therefore keeps the later code. Codes rise by
            // one per statement, so a code always reflects the entry's place in this list, not the
            // size of its argument.
            activeCancel[TreeNodeList.DisposeToolbox(29100)] = 0;
            activeCancel[TreeNodeList.DisposeToolbox(29111)] = 1;
            activeCancel[TreeNodeList.DisposeToolbox(29124)] = 2;
            activeCancel[TreeNodeList.DisposeToolbox(29141)] = 3;
            activeCancel[TreeNodeList.DisposeToolbox(29162)] = 4;
            activeCancel[TreeNodeList.DisposeToolbox(29175)] = 5;
            activeCancel[TreeNodeList.DisposeToolbox(29190)] = 6;
            // Entries keep their written order even where the argument breaks the rising sequence
            // around it, as 29991 does here. The code is set by position in the list, not by the
            // argument. For example, this entry gets 7 because it is the eighth assignment.
            activeCancel[TreeNodeList.DisposeToolbox(29991)] = 7;
            activeCancel[TreeNodeList.DisposeToolbox(29230)] = 8;
            activeCancel[TreeNodeList.DisposeToolbox(29249)] = 9;
            activeCancel[TreeNodeList.DisposeToolbox(29270)] = 10;
            activeCancel[TreeNodeList.DisposeToolbox(29287)] = 11;
            activeCancel[TreeNodeList.DisposeToolbox(29296)] = 12;
            activeCancel[TreeNodeList.DisposeToolbox(29307)] = 13;
            activeCancel[TreeNodeList.DisposeToolbox(29320)] = 14;
            activeCancel[TreeNodeList.DisposeToolbox(29333)] = 15;
            activeCancel[TreeNodeList.DisposeToolbox(29344)] = 16;
            activeCancel[TreeNodeList.DisposeToolbox(29353)] = 17;
            activeCancel[TreeNodeList.DisposeToolbox(29360)] = 18;
            activeCancel[TreeNodeList.DisposeToolbox(29367)] = 19;
            activeCancel[TreeNodeList.DisposeToolbox(29378)] = 20;
            activeCancel[TreeNodeList.DisposeToolbox(29387)] = 21;
            activeCancel[TreeNodeList.DisposeToolbox(29396)] = 22;
            activeCancel[TreeNodeList.DisposeToolbox(29403)] = 23;
            activeCancel[TreeNodeList.DisposeToolbox(29414)] = 24;
            activeCancel[TreeNodeList.DisposeToolbox(29425)] = 25;
            activeCancel[TreeNodeList.DisposeToolbox(29434)] = 26;
            activeCancel[TreeNodeList.DisposeToolbox(29445)] = 27;
            activeCancel[TreeNodeList.DisposeToolbox(29464)] = 28;
            activeCancel[TreeNodeList.DisposeToolbox(29473)] = 29;
            activeCancel[TreeNodeList.DisposeToolbox(29484)] = 30;
            activeCancel[TreeNodeList.DisposeToolbox(29499)] = 31;
            activeCancel[TreeNodeList.DisposeToolbox(29516)] = 32;
            // From here the arguments step by 3 rather than by varying amounts. That changes
            // nothing in how codes are given: each statement still takes the next number, 33 here.
            activeCancel[TreeNodeList.DisposeToolbox(29521)] = 33;
            activeCancel[TreeNodeList.DisposeToolbox(29524)] = 34;
            activeCancel[TreeNodeList.DisposeToolbox(29527)] = 35;
            activeCancel[TreeNodeList.DisposeToolbox(29530)] = 36;
            activeCancel[TreeNodeList.DisposeToolbox(29533)] = 37;
            activeCancel[TreeNodeList.DisposeToolbox(29536)] = 38;
            activeCancel[TreeNodeList.DisposeToolbox(29539)] = 39;
            activeCancel[TreeNodeList.DisposeToolbox(29542)] = 40;
            activeCancel[TreeNodeList.DisposeToolbox(29545)] = 41;
            activeCancel[TreeNodeList.DisposeToolbox(29548)] = 42;
            activeCancel[TreeNodeList.DisposeToolbox(29551)] = 43;
            activeCancel[TreeNodeList.DisposeToolbox(29554)] = 44;
            activeCancel[TreeNodeList.DisposeToolbox(29557)] = 45;
            activeCancel[TreeNodeList.DisposeToolbox(29560)] = 46;
            activeCancel[TreeNodeList.DisposeToolbox(29563)] = 47;
            activeCancel[TreeNodeList.DisposeToolbox(29566)] = 48;
            activeCancel[TreeNodeList.DisposeToolbox(29569)] = 49;
            activeCancel[TreeNodeList.DisposeToolbox(29572)] = 50;
            activeCancel[TreeNodeList.DisposeToolbox(29575)] = 51;
            activeCancel[TreeNodeList.DisposeToolbox(29578)] = 52;
            activeCancel[TreeNodeList.DisposeToolbox(29581)] = 53;
            activeCancel[TreeNodeList.DisposeToolbox(29584)] = 54;
            activeCancel[TreeNodeList.DisposeToolbox(29587)] = 55;
            activeCancel[TreeNodeList.DisposeToolbox(29590)] = 56;
            activeCancel[TreeNodeList.DisposeToolbox(29593)] = 57;
            activeCancel[TreeNodeList.DisposeToolbox(29596)] = 58;
            activeCancel[TreeNodeList.DisposeToolbox(29599)] = 59;
            activeCancel[TreeNodeList.DisposeToolbox(29622)] = 60;
            activeCancel[TreeNodeList.DisposeToolbox(29641)] = 61;
            activeCancel[TreeNodeList.DisposeToolbox(29666)] = 62;
            activeCancel[TreeNodeList.DisposeToolbox(29689)] = 63;
            // Code 64 comes from an argument outside the nearby run, 30413. As everywhere else,
            // the code comes from the statement's position, so moving this line would renumber it.
            activeCancel[TreeNodeList.DisposeToolbox(30413)] = 64;
            activeCancel[TreeNodeList.DisposeToolbox(29729)] = 65;
            activeCancel[TreeNodeList.DisposeToolbox(29732)] = 66;
            activeCancel[TreeNodeList.DisposeToolbox(29735)] = 67;
            activeCancel[TreeNodeList.DisposeToolbox(29738)] = 68;
            activeCancel[TreeNodeList.DisposeToolbox(29741)] = 69;
            activeCancel[TreeNodeList.DisposeToolbox(29744)] = 70;
            activeCancel[TreeNodeList.DisposeToolbox(29747)] = 71;
            activeCancel[TreeNodeList.DisposeToolbox(29750)] = 72;
            activeCancel[TreeNodeList.DisposeToolbox(29753)] = 73;
            activeCancel[TreeNodeList.DisposeToolbox(29756)] = 74;
            activeCancel[TreeNodeList.DisposeToolbox(29759)] = 75;
            activeCancel[TreeNodeList.DisposeToolbox(29762)] = 76;
            activeCancel[TreeNodeList.DisposeToolbox(29765)] = 77;
            activeCancel[TreeNodeList.DisposeToolbox(29768)] = 78;
            activeCancel[TreeNodeList.DisposeToolbox(29771)] = 79;
            activeCancel[TreeNodeList.DisposeToolbox(29774)] = 80;
            activeCancel[TreeNodeList.DisposeToolbox(29777)] = 81;
            activeCancel[TreeNodeList.DisposeToolbox(29780)] = 82;
            activeCancel[TreeNodeList.DisposeToolbox(29783)] = 83;
            activeCancel[TreeNodeList.DisposeToolbox(29786)] = 84;
            activeCancel[TreeNodeList.DisposeToolbox(29789)] = 85;
            activeCancel[TreeNodeList.DisposeToolbox(29792)] = 86;
            activeCancel[TreeNodeList.DisposeToolbox(29795)] = 87;
            activeCancel[TreeNodeList.DisposeToolbox(29798)] = 88;
            activeCancel[TreeNodeList.DisposeToolbox(29801)] = 89;
            activeCancel[TreeNodeList.DisposeToolbox(29804)] = 90;
            activeCancel[TreeNodeList.DisposeToolbox(29807)] = 91;
            activeCancel[TreeNodeList.DisposeToolbox(29826)] = 92;
            activeCancel[TreeNodeList.DisposeToolbox(29833)] = 93;
            activeCancel[TreeNodeList.DisposeToolbox(29854)] = 94;
            // The argument 30225 is passed here and again for codes 97, 109, 111, 112, 117 and
            // 125. If DisposeToolbox returns equal strings for an equal argument, each repeat
            // overwrites the last. The key then ends up mapped to 125, and codes 95, 97, 109, 111,
            // 112 and 117 are never found by lookup.
            activeCancel[TreeNodeList.DisposeToolbox(30225)] = 95;
            // The argument 36199 lies far above the others, but it is handled like any other entry
            // and gets code 96 from its place in the list.
            activeCancel[TreeNodeList.DisposeToolbox(36199)] = 96;
            activeCancel[TreeNodeList.DisposeToolbox(30225)] = 97;
            activeCancel[TreeNodeList.DisposeToolbox(30238)] = 98;
            activeCancel[TreeNodeList.DisposeToolbox(29946)] = 99;
            activeCancel[TreeNodeList.DisposeToolbox(30267)] = 100;
            activeCancel[TreeNodeList.DisposeToolbox(30348)] = 101;
            activeCancel[TreeNodeList.DisposeToolbox(30145)] = 102;
            activeCancel[TreeNodeList.DisposeToolbox(30158)] = 103;
            activeCancel[TreeNodeList.DisposeToolbox(30435)] = 104;
            activeCancel[TreeNodeList.DisposeToolbox(30365)] = 105;
            activeCancel[TreeNodeList.DisposeToolbox(31459)] = 106;
            activeCancel[TreeNodeList.DisposeToolbox(30066)] = 107;
            activeCancel[TreeNodeList.DisposeToolbox(30667)] = 108;
            activeCancel[TreeNodeList.DisposeToolbox(30225)] = 109;
            activeCancel[TreeNodeList.DisposeToolbox(31572)] = 110;
            activeCancel[TreeNodeList.DisposeToolbox(30225)] = 111;
            activeCancel[TreeNodeList.DisposeToolbox(30225)] = 112;
            activeCancel[TreeNodeList.DisposeToolbox(29710)] = 113;
            activeCancel[TreeNodeList.DisposeToolbox(29209)] = 114;
            activeCancel[TreeNodeList.DisposeToolbox(30014)] = 115;
            activeCancel[TreeNodeList.DisposeToolbox(30292)] = 116;
            activeCancel[TreeNodeList.DisposeToolbox(30225)] = 117;
            activeCancel[TreeNodeList.DisposeToolbox(30132)] = 118;
            activeCancel[TreeNodeList.DisposeToolbox(30600)] = 119;
            activeCancel[TreeNodeList.DisposeToolbox(30456)] = 120;
            activeCancel[TreeNodeList.DisposeToolbox(30820)] = 121;
            activeCancel[TreeNodeList.DisposeToolbox(31924)] = 122;
            activeCancel[TreeNodeList.DisposeToolbox(30093)] = 123;
            activeCancel[TreeNodeList.DisposeToolbox(30745)] = 124;
            activeCancel[TreeNodeList.DisposeToolbox(30225)] = 125;
            activeCancel[TreeNodeList.DisposeToolbox(32037)] = 126;
            activeCancel[TreeNodeList.DisposeToolbox(31553)] = 127;
            activeCancel[TreeNodeList.DisposeToolbox(29875)] = 128;
            activeCancel[TreeNodeList.DisposeToolbox(29896)] = 129;
            activeCancel[TreeNodeList.DisposeToolbox(29905)] = 130;
            activeCancel[TreeNodeList.DisposeToolbox(29974)] = 131;
            activeCancel[TreeNodeList.DisposeToolbox(29939)] = 132;
            activeCancel[TreeNodeList.DisposeToolbox(30925)] = 133;
            activeCancel[TreeNodeList.DisposeToolbox(29959)] = 134;
            activeCancel[TreeNodeList.DisposeToolbox(30510)] = 135;
            activeCancel[TreeNodeList.DisposeToolbox(31101)] = 136;
            activeCancel[TreeNodeList.DisposeToolbox(30618)] = 137;
            activeCancel[TreeNodeList.DisposeToolbox(30039)] = 138;
            activeCancel[TreeNodeList.DisposeToolbox(30794)] = 139;
            // The argument 29307 was already used for code 13. If it yields the same string again,
            // this line replaces 13 with 140 for that key, and code 13 can no longer be reached
            // through a lookup.
            activeCancel[TreeNodeList.DisposeToolbox(29307)] = 140;
            activeCancel[TreeNodeList.DisposeToolbox(31018)] = 141;
            activeCancel[TreeNodeList.DisposeToolbox(30467)] = 142;
            activeCancel[TreeNodeList.DisposeToolbox(30944)] = 143;
            activeCancel[TreeNodeList.DisposeToolbox(30861)] = 144;
            activeCancel[TreeNodeList.DisposeToolbox(30995)] = 145;
            activeCancel[TreeNodeList.DisposeToolbox(31074)] = 146;
            activeCancel[TreeNodeList.DisposeToolbox(30424)] = 147;
            activeCancel[TreeNodeList.DisposeToolbox(30815)] = 148;
            activeCancel[TreeNodeList.DisposeToolbox(30206)] = 149;
            activeCancel[TreeNodeList.DisposeToolbox(30177)] = 150;
            activeCancel[TreeNodeList.DisposeToolbox(30536)] = 151;
            activeCancel[TreeNodeList.DisposeToolbox(30771)] = 152;
            activeCancel[TreeNodeList.DisposeToolbox(30672)] = 153;
            activeCancel[TreeNodeList.DisposeToolbox(30319)] = 154;
            activeCancel[TreeNodeList.DisposeToolbox(30891)] = 155;
            activeCancel[TreeNodeList.DisposeToolbox(30846)] = 156;
            activeCancel[TreeNodeList.DisposeToolbox(30968)] = 157;
            activeCancel[TreeNodeList.DisposeToolbox(30388)] = 158;
            activeCancel[TreeNodeList.DisposeToolbox(31175)] = 159;
            activeCancel[TreeNodeList.DisposeToolbox(31120)] = 160;
            activeCancel[TreeNodeList.DisposeToolbox(31133)] = 161;
            activeCancel[TreeNodeList.DisposeToolbox(31199)] = 162;
            activeCancel[TreeNodeList.DisposeToolbox(31156)] = 163;
            activeCancel[TreeNodeList.DisposeToolbox(31188)] = 164;
            activeCancel[TreeNodeList.DisposeToolbox(30613)] = 165;
            activeCancel[TreeNodeList.DisposeToolbox(31212)] = 166;
            activeCancel[TreeNodeList.DisposeToolbox(31284)] = 167;
            activeCancel[TreeNodeList.DisposeToolbox(31229)] = 168;
            activeCancel[TreeNodeList.DisposeToolbox(31242)] = 169;
            activeCancel[TreeNodeList.DisposeToolbox(31265)] = 170;
            activeCancel[TreeNodeList.DisposeToolbox(31352)] = 171;
            activeCancel[TreeNodeList.DisposeToolbox(31297)] = 172;
            activeCancel[TreeNodeList.DisposeToolbox(31310)] = 173;
            activeCancel[TreeNodeList.DisposeToolbox(31333)] = 174;
            activeCancel[TreeNodeList.DisposeToolbox(30839)] = 175;
            activeCancel[TreeNodeList.DisposeToolbox(31365)] = 176;
            activeCancel[TreeNodeList.DisposeToolbox(31433)] = 177;
            activeCancel[TreeNodeList.DisposeToolbox(31378)] = 178;
            activeCancel[TreeNodeList.DisposeToolbox(31391)] = 179;
            activeCancel[TreeNodeList.DisposeToolbox(31446)] = 180;
            activeCancel[TreeNodeList.DisposeToolbox(31414)] = 181;
            // The codes stay contiguous up to 222, but the number of map entries can be smaller
            // than 223. With the two repeated arguments above giving repeated keys, seven
            // assignments only overwrite, which leaves at most 216 entries.
            activeCancel[TreeNodeList.DisposeToolbox(31057)] = 182;
            activeCancel[TreeNodeList.DisposeToolbox(30654)] = 183;
            activeCancel[TreeNodeList.DisposeToolbox(31527)] = 184;
            activeCancel[TreeNodeList.DisposeToolbox(31472)] = 185;
            activeCancel[TreeNodeList.DisposeToolbox(31485)] = 186;
            activeCancel[TreeNodeList.DisposeToolbox(31508)] = 187;
            activeCancel[TreeNodeList.DisposeToolbox(31540)] = 188;
            activeCancel[TreeNodeList.DisposeToolbox(30880)] = 189;
            activeCancel[TreeNodeList.DisposeToolbox(30750)] = 190;
            activeCancel[TreeNodeList.DisposeToolbox(31640)] = 191;
            activeCancel[TreeNodeList.DisposeToolbox(31585)] = 192;
            activeCancel[TreeNodeList.DisposeToolbox(31598)] = 193;
            activeCancel[TreeNodeList.DisposeToolbox(31664)] = 194;
            activeCancel[TreeNodeList.DisposeToolbox(31621)] = 195;
            activeCancel[TreeNodeList.DisposeToolbox(31653)] = 196;
            activeCancel[TreeNodeList.DisposeToolbox(30697)] = 197;
            activeCancel[TreeNodeList.DisposeToolbox(31677)] = 198;
            activeCancel[TreeNodeList.DisposeToolbox(31749)] = 199;
            activeCancel[TreeNodeList.DisposeToolbox(31694)] = 200;
            activeCancel[TreeNodeList.DisposeToolbox(31707)] = 201;
            activeCancel[TreeNodeList.DisposeToolbox(31730)] = 202;
            activeCancel[TreeNodeList.DisposeToolbox(31817)] = 203;
            activeCancel[TreeNodeList.DisposeToolbox(31762)] = 204;
            activeCancel[TreeNodeList.DisposeToolbox(31775)] = 205;
            activeCancel[TreeNodeList.DisposeToolbox(31798)] = 206;
            activeCancel[TreeNodeList.DisposeToolbox(31050)] = 207;
            activeCancel[TreeNodeList.DisposeToolbox(31830)] = 208;
            activeCancel[TreeNodeList.DisposeToolbox(31898)] = 209;
            activeCancel[TreeNodeList.DisposeToolbox(31843)] = 210;
            activeCancel[TreeNodeList.DisposeToolbox(31856)] = 211;
            activeCancel[TreeNodeList.DisposeToolbox(31911)] = 212;
            activeCancel[TreeNodeList.DisposeToolbox(31879)] = 213;
            activeCancel[TreeNodeList.DisposeToolbox(30912)] = 214;
            activeCancel[TreeNodeList.DisposeToolbox(30732)] = 215;
            activeCancel[TreeNodeList.DisposeToolbox(31992)] = 216;
            activeCancel[TreeNodeList.DisposeToolbox(31937)] = 217;
            activeCancel[TreeNodeList.DisposeToolbox(31950)] = 218;
            activeCancel[TreeNodeList.DisposeToolbox(31973)] = 219;
            activeCancel[TreeNodeList.DisposeToolbox(32005)] = 220;
            activeCancel[TreeNodeList.DisposeToolbox(30957)] = 221;
            // The last assignment sets the highest code, 222. Once the method returns,
            // activeCancel holds the complete map. Every earlier entry is already in place,
            // because each statement writes straight into the shared field rather than into a
            // local that is published at the end.
            activeCancel[TreeNodeList.DisposeToolbox(32018)] = 222;
        }
    }
}
