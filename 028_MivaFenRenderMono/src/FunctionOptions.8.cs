using System.Collections.Generic;

namespace MivaFen.Render.Mono;

partial class FunctionOptions : FileSite
{
    /// <summary>
    /// Fills managerCollection with the name-to-code table. A fresh dictionary is assigned on every
    /// call, so calling this again discards any entries added earlier rather than merging with
    /// them. The codes 0 to 222 are given in source order, one per statement, and that order
    /// matters because repeated keys keep only their last code.
    /// </summary>
    private static void RegisterAssembly()
    {
        // The indexer assignments below overwrite an existing key instead of throwing, which the
        // repeated keys depend on. Switching to Add would throw ArgumentException at the first
        // repeat. A null key from DisposeToolbox would throw ArgumentNullException under either
        // form and leave the table partly filled.
        managerCollection = new Dictionary<string, int>();
        // The codes run in steps of one with no gaps in the source, from 0 here to 222 at the end.
        // Any new line should take the next free code so the range stays contiguous. With 223
        // assignments and 7 of them repeats, the table holds at most 216 entries. Different ids
        // are assumed to give different strings; if two differed in id but gave the same string,
        // the later code would win in the same way.
        managerCollection[TreeNodeList.DisposeToolbox(29100)] = 0;
        managerCollection[TreeNodeList.DisposeToolbox(29111)] = 1;
        managerCollection[TreeNodeList.DisposeToolbox(29124)] = 2;
        managerCollection[TreeNodeList.DisposeToolbox(29141)] = 3;
        managerCollection[TreeNodeList.DisposeToolbox(29162)] = 4;
        managerCollection[TreeNodeList.DisposeToolbox(29175)] = 5;
        managerCollection[TreeNodeList.DisposeToolbox(29190)] = 6;
        managerCollection[TreeNodeList.DisposeToolbox(29991)] = 7;
        managerCollection[TreeNodeList.DisposeToolbox(29230)] = 8;
        managerCollection[TreeNodeList.DisposeToolbox(29249)] = 9;
        managerCollection[TreeNodeList.DisposeToolbox(29270)] = 10;
        managerCollection[TreeNodeList.DisposeToolbox(29287)] = 11;
        managerCollection[TreeNodeList.DisposeToolbox(29296)] = 12;
        // The key from 29307 is registered again at code 140, so after this method finishes it
        // maps to 140, not 13. No entry is left holding code 13, so a lookup by code 13 finds
        // nothing. Keep both lines in this relative order, or the key ends up at 13.
        managerCollection[TreeNodeList.DisposeToolbox(29307)] = 13;
        managerCollection[TreeNodeList.DisposeToolbox(29320)] = 14;
        managerCollection[TreeNodeList.DisposeToolbox(29333)] = 15;
        managerCollection[TreeNodeList.DisposeToolbox(29344)] = 16;
        managerCollection[TreeNodeList.DisposeToolbox(29353)] = 17;
        managerCollection[TreeNodeList.DisposeToolbox(29360)] = 18;
        managerCollection[TreeNodeList.DisposeToolbox(29367)] = 19;
        managerCollection[TreeNodeList.DisposeToolbox(29378)] = 20;
        managerCollection[TreeNodeList.DisposeToolbox(29387)] = 21;
        managerCollection[TreeNodeList.DisposeToolbox(29396)] = 22;
        managerCollection[TreeNodeList.DisposeToolbox(29403)] = 23;
        managerCollection[TreeNodeList.DisposeToolbox(29414)] = 24;
        managerCollection[TreeNodeList.DisposeToolbox(29425)] = 25;
        managerCollection[TreeNodeList.DisposeToolbox(29434)] = 26;
        managerCollection[TreeNodeList.DisposeToolbox(29445)] = 27;
        managerCollection[TreeNodeList.DisposeToolbox(29464)] = 28;
        managerCollection[TreeNodeList.DisposeToolbox(29473)] = 29;
        managerCollection[TreeNodeList.DisposeToolbox(29484)] = 30;
        managerCollection[TreeNodeList.DisposeToolbox(29499)] = 31;
        managerCollection[TreeNodeList.DisposeToolbox(29516)] = 32;
        managerCollection[TreeNodeList.DisposeToolbox(29521)] = 33;
        managerCollection[TreeNodeList.DisposeToolbox(29524)] = 34;
        managerCollection[TreeNodeList.DisposeToolbox(29527)] = 35;
        managerCollection[TreeNodeList.DisposeToolbox(29530)] = 36;
        managerCollection[TreeNodeList.DisposeToolbox(29533)] = 37;
        managerCollection[TreeNodeList.DisposeToolbox(29536)] = 38;
        managerCollection[TreeNodeList.DisposeToolbox(29539)] = 39;
        managerCollection[TreeNodeList.DisposeToolbox(29542)] = 40;
        managerCollection[TreeNodeList.DisposeToolbox(29545)] = 41;
        managerCollection[TreeNodeList.DisposeToolbox(29548)] = 42;
        managerCollection[TreeNodeList.DisposeToolbox(29551)] = 43;
        managerCollection[TreeNodeList.DisposeToolbox(29554)] = 44;
        managerCollection[TreeNodeList.DisposeToolbox(29557)] = 45;
        managerCollection[TreeNodeList.DisposeToolbox(29560)] = 46;
        managerCollection[TreeNodeList.DisposeToolbox(29563)] = 47;
        managerCollection[TreeNodeList.DisposeToolbox(29566)] = 48;
        managerCollection[TreeNodeList.DisposeToolbox(29569)] = 49;
        managerCollection[TreeNodeList.DisposeToolbox(29572)] = 50;
        managerCollection[TreeNodeList.DisposeToolbox(29575)] = 51;
        managerCollection[TreeNodeList.DisposeToolbox(29578)] = 52;
        managerCollection[TreeNodeList.DisposeToolbox(29581)] = 53;
        managerCollection[TreeNodeList.DisposeToolbox(29584)] = 54;
        managerCollection[TreeNodeList.DisposeToolbox(29587)] = 55;
        managerCollection[TreeNodeList.DisposeToolbox(29590)] = 56;
        managerCollection[TreeNodeList.DisposeToolbox(29593)] = 57;
        managerCollection[TreeNodeList.DisposeToolbox(29596)] = 58;
        managerCollection[TreeNodeList.DisposeToolbox(29599)] = 59;
        managerCollection[TreeNodeList.DisposeToolbox(29622)] = 60;
        managerCollection[TreeNodeList.DisposeToolbox(29641)] = 61;
        managerCollection[TreeNodeList.DisposeToolbox(29666)] = 62;
        managerCollection[TreeNodeList.DisposeToolbox(29689)] = 63;
        managerCollection[TreeNodeList.DisposeToolbox(30413)] = 64;
        managerCollection[TreeNodeList.DisposeToolbox(29729)] = 65;
        managerCollection[TreeNodeList.DisposeToolbox(29732)] = 66;
        managerCollection[TreeNodeList.DisposeToolbox(29735)] = 67;
        managerCollection[TreeNodeList.DisposeToolbox(29738)] = 68;
        managerCollection[TreeNodeList.DisposeToolbox(29741)] = 69;
        managerCollection[TreeNodeList.DisposeToolbox(29744)] = 70;
        managerCollection[TreeNodeList.DisposeToolbox(29747)] = 71;
        managerCollection[TreeNodeList.DisposeToolbox(29750)] = 72;
        managerCollection[TreeNodeList.DisposeToolbox(29753)] = 73;
        managerCollection[TreeNodeList.DisposeToolbox(29756)] = 74;
        managerCollection[TreeNodeList.DisposeToolbox(29759)] = 75;
        managerCollection[TreeNodeList.DisposeToolbox(29762)] = 76;
        managerCollection[TreeNodeList.DisposeToolbox(29765)] = 77;
        managerCollection[TreeNodeList.DisposeToolbox(29768)] = 78;
        managerCollection[TreeNodeList.DisposeToolbox(29771)] = 79;
        managerCollection[TreeNodeList.DisposeToolbox(29774)] = 80;
        managerCollection[TreeNodeList.DisposeToolbox(29777)] = 81;
        managerCollection[TreeNodeList.DisposeToolbox(29780)] = 82;
        managerCollection[TreeNodeList.DisposeToolbox(29783)] = 83;
        managerCollection[TreeNodeList.DisposeToolbox(29786)] = 84;
        managerCollection[TreeNodeList.DisposeToolbox(29789)] = 85;
        managerCollection[TreeNodeList.DisposeToolbox(29792)] = 86;
        managerCollection[TreeNodeList.DisposeToolbox(29795)] = 87;
        managerCollection[TreeNodeList.DisposeToolbox(29798)] = 88;
        managerCollection[TreeNodeList.DisposeToolbox(29801)] = 89;
        managerCollection[TreeNodeList.DisposeToolbox(29804)] = 90;
        managerCollection[TreeNodeList.DisposeToolbox(29807)] = 91;
        managerCollection[TreeNodeList.DisposeToolbox(29826)] = 92;
        managerCollection[TreeNodeList.DisposeToolbox(29833)] = 93;
        managerCollection[TreeNodeList.DisposeToolbox(29854)] = 94;
        // The key from 30225 is first set at code 95, then overwritten at 97, 109, 111, 112, 117
        // and finally 125. After the method runs it holds 125, and codes 95, 97, 109, 111, 112 and
        // 117 appear as no entry's value. Reordering these lines changes which code that key ends
        // with.
        managerCollection[TreeNodeList.DisposeToolbox(30225)] = 95;
        // 36199 is the only id in this table outside the 29100 to 32037 range the other lines draw
        // from. It still gets its own code like every other line.
        managerCollection[TreeNodeList.DisposeToolbox(36199)] = 96;
        // This repeat of 30225 overwrites code 95 with 97; see the note at code 95.
        managerCollection[TreeNodeList.DisposeToolbox(30225)] = 97;
        managerCollection[TreeNodeList.DisposeToolbox(30238)] = 98;
        managerCollection[TreeNodeList.DisposeToolbox(29946)] = 99;
        managerCollection[TreeNodeList.DisposeToolbox(30267)] = 100;
        managerCollection[TreeNodeList.DisposeToolbox(30348)] = 101;
        managerCollection[TreeNodeList.DisposeToolbox(30145)] = 102;
        managerCollection[TreeNodeList.DisposeToolbox(30158)] = 103;
        managerCollection[TreeNodeList.DisposeToolbox(30435)] = 104;
        managerCollection[TreeNodeList.DisposeToolbox(30365)] = 105;
        managerCollection[TreeNodeList.DisposeToolbox(31459)] = 106;
        managerCollection[TreeNodeList.DisposeToolbox(30066)] = 107;
        managerCollection[TreeNodeList.DisposeToolbox(30667)] = 108;
        // This repeat of 30225 overwrites the key's code again, here with 109.
        managerCollection[TreeNodeList.DisposeToolbox(30225)] = 109;
        managerCollection[TreeNodeList.DisposeToolbox(31572)] = 110;
        // This repeat of 30225 sets the key to 111, and the next line sets it to 112.
        managerCollection[TreeNodeList.DisposeToolbox(30225)] = 111;
        managerCollection[TreeNodeList.DisposeToolbox(30225)] = 112;
        managerCollection[TreeNodeList.DisposeToolbox(29710)] = 113;
        managerCollection[TreeNodeList.DisposeToolbox(29209)] = 114;
        managerCollection[TreeNodeList.DisposeToolbox(30014)] = 115;
        managerCollection[TreeNodeList.DisposeToolbox(30292)] = 116;
        // This repeat of 30225 sets the key to 117, which is replaced again at code 125.
        managerCollection[TreeNodeList.DisposeToolbox(30225)] = 117;
        managerCollection[TreeNodeList.DisposeToolbox(30132)] = 118;
        managerCollection[TreeNodeList.DisposeToolbox(30600)] = 119;
        managerCollection[TreeNodeList.DisposeToolbox(30456)] = 120;
        managerCollection[TreeNodeList.DisposeToolbox(30820)] = 121;
        managerCollection[TreeNodeList.DisposeToolbox(31924)] = 122;
        managerCollection[TreeNodeList.DisposeToolbox(30093)] = 123;
        managerCollection[TreeNodeList.DisposeToolbox(30745)] = 124;
        // This is the last assignment for the key from 30225, so 125 is the code it keeps.
        managerCollection[TreeNodeList.DisposeToolbox(30225)] = 125;
        managerCollection[TreeNodeList.DisposeToolbox(32037)] = 126;
        managerCollection[TreeNodeList.DisposeToolbox(31553)] = 127;
        managerCollection[TreeNodeList.DisposeToolbox(29875)] = 128;
        managerCollection[TreeNodeList.DisposeToolbox(29896)] = 129;
        managerCollection[TreeNodeList.DisposeToolbox(29905)] = 130;
        managerCollection[TreeNodeList.DisposeToolbox(29974)] = 131;
        managerCollection[TreeNodeList.DisposeToolbox(29939)] = 132;
        managerCollection[TreeNodeList.DisposeToolbox(30925)] = 133;
        managerCollection[TreeNodeList.DisposeToolbox(29959)] = 134;
        managerCollection[TreeNodeList.DisposeToolbox(30510)] = 135;
        managerCollection[TreeNodeList.DisposeToolbox(31101)] = 136;
        managerCollection[TreeNodeList.DisposeToolbox(30618)] = 137;
        managerCollection[TreeNodeList.DisposeToolbox(30039)] = 138;
        managerCollection[TreeNodeList.DisposeToolbox(30794)] = 139;
        // This repeat of 29307 replaces code 13 from earlier, and 140 is what stays. Adding a
        // later line with the same id would silently move the key again.
        managerCollection[TreeNodeList.DisposeToolbox(29307)] = 140;
        managerCollection[TreeNodeList.DisposeToolbox(31018)] = 141;
        managerCollection[TreeNodeList.DisposeToolbox(30467)] = 142;
        managerCollection[TreeNodeList.DisposeToolbox(30944)] = 143;
        managerCollection[TreeNodeList.DisposeToolbox(30861)] = 144;
        managerCollection[TreeNodeList.DisposeToolbox(30995)] = 145;
        managerCollection[TreeNodeList.DisposeToolbox(31074)] = 146;
        managerCollection[TreeNodeList.DisposeToolbox(30424)] = 147;
        managerCollection[TreeNodeList.DisposeToolbox(30815)] = 148;
        managerCollection[TreeNodeList.DisposeToolbox(30206)] = 149;
        managerCollection[TreeNodeList.DisposeToolbox(30177)] = 150;
        managerCollection[TreeNodeList.DisposeToolbox(30536)] = 151;
        managerCollection[TreeNodeList.DisposeToolbox(30771)] = 152;
        managerCollection[TreeNodeList.DisposeToolbox(30672)] = 153;
        managerCollection[TreeNodeList.DisposeToolbox(30319)] = 154;
        managerCollection[TreeNodeList.DisposeToolbox(30891)] = 155;
        managerCollection[TreeNodeList.DisposeToolbox(30846)] = 156;
        managerCollection[TreeNodeList.DisposeToolbox(30968)] = 157;
        managerCollection[TreeNodeList.DisposeToolbox(30388)] = 158;
        managerCollection[TreeNodeList.DisposeToolbox(31175)] = 159;
        managerCollection[TreeNodeList.DisposeToolbox(31120)] = 160;
        managerCollection[TreeNodeList.DisposeToolbox(31133)] = 161;
        managerCollection[TreeNodeList.DisposeToolbox(31199)] = 162;
        managerCollection[TreeNodeList.DisposeToolbox(31156)] = 163;
        managerCollection[TreeNodeList.DisposeToolbox(31188)] = 164;
        managerCollection[TreeNodeList.DisposeToolbox(30613)] = 165;
        managerCollection[TreeNodeList.DisposeToolbox(31212)] = 166;
        managerCollection[TreeNodeList.DisposeToolbox(31284)] = 167;
        managerCollection[TreeNodeList.DisposeToolbox(31229)] = 168;
        managerCollection[TreeNodeList.DisposeToolbox(31242)] = 169;
        managerCollection[TreeNodeList.DisposeToolbox(31265)] = 170;
        managerCollection[TreeNodeList.DisposeToolbox(31352)] = 171;
        managerCollection[TreeNodeList.DisposeToolbox(31297)] = 172;
        managerCollection[TreeNodeList.DisposeToolbox(31310)] = 173;
        managerCollection[TreeNodeList.DisposeToolbox(31333)] = 174;
        managerCollection[TreeNodeList.DisposeToolbox(30839)] = 175;
        managerCollection[TreeNodeList.DisposeToolbox(31365)] = 176;
        managerCollection[TreeNodeList.DisposeToolbox(31433)] = 177;
        managerCollection[TreeNodeList.DisposeToolbox(31378)] = 178;
        managerCollection[TreeNodeList.DisposeToolbox(31391)] = 179;
        managerCollection[TreeNodeList.DisposeToolbox(31446)] = 180;
        managerCollection[TreeNodeList.DisposeToolbox(31414)] = 181;
        managerCollection[TreeNodeList.DisposeToolbox(31057)] = 182;
        managerCollection[TreeNodeList.DisposeToolbox(30654)] = 183;
        managerCollection[TreeNodeList.DisposeToolbox(31527)] = 184;
        managerCollection[TreeNodeList.DisposeToolbox(31472)] = 185;
        managerCollection[TreeNodeList.DisposeToolbox(31485)] = 186;
        managerCollection[TreeNodeList.DisposeToolbox(31508)] = 187;
        managerCollection[TreeNodeList.DisposeToolbox(31540)] = 188;
        managerCollection[TreeNodeList.DisposeToolbox(30880)] = 189;
        managerCollection[TreeNodeList.DisposeToolbox(30750)] = 190;
        managerCollection[TreeNodeList.DisposeToolbox(31640)] = 191;
        managerCollection[TreeNodeList.DisposeToolbox(31585)] = 192;
        managerCollection[TreeNodeList.DisposeToolbox(31598)] = 193;
        managerCollection[TreeNodeList.DisposeToolbox(31664)] = 194;
        managerCollection[TreeNodeList.DisposeToolbox(31621)] = 195;
        managerCollection[TreeNodeList.DisposeToolbox(31653)] = 196;
        managerCollection[TreeNodeList.DisposeToolbox(30697)] = 197;
        managerCollection[TreeNodeList.DisposeToolbox(31677)] = 198;
        managerCollection[TreeNodeList.DisposeToolbox(31749)] = 199;
        managerCollection[TreeNodeList.DisposeToolbox(31694)] = 200;
        managerCollection[TreeNodeList.DisposeToolbox(31707)] = 201;
        managerCollection[TreeNodeList.DisposeToolbox(31730)] = 202;
        managerCollection[TreeNodeList.DisposeToolbox(31817)] = 203;
        managerCollection[TreeNodeList.DisposeToolbox(31762)] = 204;
        managerCollection[TreeNodeList.DisposeToolbox(31775)] = 205;
        managerCollection[TreeNodeList.DisposeToolbox(31798)] = 206;
        managerCollection[TreeNodeList.DisposeToolbox(31050)] = 207;
        managerCollection[TreeNodeList.DisposeToolbox(31830)] = 208;
        managerCollection[TreeNodeList.DisposeToolbox(31898)] = 209;
        managerCollection[TreeNodeList.DisposeToolbox(31843)] = 210;
        managerCollection[TreeNodeList.DisposeToolbox(31856)] = 211;
        managerCollection[TreeNodeList.DisposeToolbox(31911)] = 212;
        managerCollection[TreeNodeList.DisposeToolbox(31879)] = 213;
        managerCollection[TreeNodeList.DisposeToolbox(30912)] = 214;
        managerCollection[TreeNodeList.DisposeToolbox(30732)] = 215;
        managerCollection[TreeNodeList.DisposeToolbox(31992)] = 216;
        managerCollection[TreeNodeList.DisposeToolbox(31937)] = 217;
        managerCollection[TreeNodeList.DisposeToolbox(31950)] = 218;
        managerCollection[TreeNodeList.DisposeToolbox(31973)] = 219;
        managerCollection[TreeNodeList.DisposeToolbox(32005)] = 220;
        managerCollection[TreeNodeList.DisposeToolbox(30957)] = 221;
        // Code 222 is the highest value stored, so any code kept by the table lies in 0 to 222. A
        // lookup of a name that is not here throws KeyNotFoundException through the indexer, while
        // TryGetValue returns false.
        managerCollection[TreeNodeList.DisposeToolbox(32018)] = 222;
    }
}
