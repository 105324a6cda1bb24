/*
 * Builds a static lookup from strings to small integer indices. Each key is the string that
 * ProcessEditor.RebuildConfig returns for an integer argument, and each value is that line's
 * position in a fixed sequence from 0 to 222. SaveConfig does all the work in one pass: it
 * replaces the lastNames dictionary with a fresh instance, then fills it with 223 indexer
 * assignments in line order. The indexer is used rather than Add, so a repeated key never throws;
 * the later assignment overwrites the earlier one, and the final value for any key is the highest
 * index written for it. A lookup in lastNames sees these entries only after SaveConfig has run.
 */
using System.Collections.Generic;
using MivaFen.Resources;

namespace SeldaZo
{
    internal partial class ViewSettings : DomainToken
    {
        /// <summary>
        /// Takes no input and returns nothing. Its only effect is on the static lastNames field.
        /// Calling it again discards the previous dictionary, together with any entries added to it
        /// since, and rebuilds the same mapping from scratch. Being private and static, it can only
        /// be reached from inside ViewSettings.
        /// </summary>
        private static void SaveConfig()
        {
            // A new instance is assigned before the first write, so entries from an earlier call
            // cannot survive. The default comparer makes key matching ordinal and case-sensitive.
            lastNames = new Dictionary<string, int>();
            // Each line calls RebuildConfig first and then stores the next index. A null key would
            // make the indexer throw ArgumentNullException and stop the method part way, leaving
            // lastNames with only the entries written before that line. Example: this line stores
            // 0, so looking up the returned string afterwards yields 0, unless a later line
            // produces the same string.
            lastNames[ProcessEditor.RebuildConfig(31891)] = 0;
            lastNames[ProcessEditor.RebuildConfig(31902)] = 1;
            lastNames[ProcessEditor.RebuildConfig(31915)] = 2;
            lastNames[ProcessEditor.RebuildConfig(31932)] = 3;
            lastNames[ProcessEditor.RebuildConfig(31953)] = 4;
            lastNames[ProcessEditor.RebuildConfig(31966)] = 5;
            lastNames[ProcessEditor.RebuildConfig(31981)] = 6;
            // The arguments are not in ascending order, while the stored values are. An index
            // therefore reflects only the line's position in this list, not the size of the
            // argument passed to RebuildConfig.
            lastNames[ProcessEditor.RebuildConfig(32770)] = 7;
            lastNames[ProcessEditor.RebuildConfig(32021)] = 8;
            lastNames[ProcessEditor.RebuildConfig(32040)] = 9;
            lastNames[ProcessEditor.RebuildConfig(32061)] = 10;
            lastNames[ProcessEditor.RebuildConfig(32078)] = 11;
            lastNames[ProcessEditor.RebuildConfig(32087)] = 12;
            lastNames[ProcessEditor.RebuildConfig(32098)] = 13;
            lastNames[ProcessEditor.RebuildConfig(32111)] = 14;
            lastNames[ProcessEditor.RebuildConfig(32124)] = 15;
            lastNames[ProcessEditor.RebuildConfig(32135)] = 16;
            lastNames[ProcessEditor.RebuildConfig(32144)] = 17;
            lastNames[ProcessEditor.RebuildConfig(32151)] = 18;
            lastNames[ProcessEditor.RebuildConfig(32158)] = 19;
            lastNames[ProcessEditor.RebuildConfig(32169)] = 20;
            lastNames[ProcessEditor.RebuildConfig(32178)] = 21;
            lastNames[ProcessEditor.RebuildConfig(32187)] = 22;
            lastNames[ProcessEditor.RebuildConfig(32194)] = 23;
            lastNames[ProcessEditor.RebuildConfig(32205)] = 24;
            lastNames[ProcessEditor.RebuildConfig(32216)] = 25;
            lastNames[ProcessEditor.RebuildConfig(32225)] = 26;
            lastNames[ProcessEditor.RebuildConfig(32236)] = 27;
            lastNames[ProcessEditor.RebuildConfig(32255)] = 28;
            lastNames[ProcessEditor.RebuildConfig(32264)] = 29;
            lastNames[ProcessEditor.RebuildConfig(32275)] = 30;
            lastNames[ProcessEditor.RebuildConfig(32290)] = 31;
            lastNames[ProcessEditor.RebuildConfig(32307)] = 32;
            lastNames[ProcessEditor.RebuildConfig(32312)] = 33;
            lastNames[ProcessEditor.RebuildConfig(32315)] = 34;
            lastNames[ProcessEditor.RebuildConfig(32318)] = 35;
            lastNames[ProcessEditor.RebuildConfig(32321)] = 36;
            lastNames[ProcessEditor.RebuildConfig(32324)] = 37;
            lastNames[ProcessEditor.RebuildConfig(32327)] = 38;
            lastNames[ProcessEditor.RebuildConfig(32330)] = 39;
            // Small arguments such as 166 here, and 163 at index 54, sit among values above 30000.
            // They go through RebuildConfig the same way, and the stored index still follows line
            // order, here 40.
            lastNames[ProcessEditor.RebuildConfig(166)] = 40;
            lastNames[ProcessEditor.RebuildConfig(32333)] = 41;
            lastNames[ProcessEditor.RebuildConfig(32336)] = 42;
            lastNames[ProcessEditor.RebuildConfig(32339)] = 43;
            lastNames[ProcessEditor.RebuildConfig(32342)] = 44;
            lastNames[ProcessEditor.RebuildConfig(32345)] = 45;
            lastNames[ProcessEditor.RebuildConfig(32348)] = 46;
            lastNames[ProcessEditor.RebuildConfig(32351)] = 47;
            lastNames[ProcessEditor.RebuildConfig(32354)] = 48;
            lastNames[ProcessEditor.RebuildConfig(32357)] = 49;
            lastNames[ProcessEditor.RebuildConfig(32360)] = 50;
            lastNames[ProcessEditor.RebuildConfig(32363)] = 51;
            lastNames[ProcessEditor.RebuildConfig(32366)] = 52;
            lastNames[ProcessEditor.RebuildConfig(32369)] = 53;
            lastNames[ProcessEditor.RebuildConfig(163)] = 54;
            lastNames[ProcessEditor.RebuildConfig(32372)] = 55;
            lastNames[ProcessEditor.RebuildConfig(32375)] = 56;
            lastNames[ProcessEditor.RebuildConfig(32378)] = 57;
            lastNames[ProcessEditor.RebuildConfig(32381)] = 58;
            lastNames[ProcessEditor.RebuildConfig(32384)] = 59;
            lastNames[ProcessEditor.RebuildConfig(32407)] = 60;
            lastNames[ProcessEditor.RebuildConfig(32426)] = 61;
            lastNames[ProcessEditor.RebuildConfig(32451)] = 62;
            lastNames[ProcessEditor.RebuildConfig(32474)] = 63;
            lastNames[ProcessEditor.RebuildConfig(33192)] = 64;
            lastNames[ProcessEditor.RebuildConfig(32514)] = 65;
            lastNames[ProcessEditor.RebuildConfig(32517)] = 66;
            lastNames[ProcessEditor.RebuildConfig(32520)] = 67;
            lastNames[ProcessEditor.RebuildConfig(30634)] = 68;
            lastNames[ProcessEditor.RebuildConfig(32523)] = 69;
            lastNames[ProcessEditor.RebuildConfig(32526)] = 70;
            lastNames[ProcessEditor.RebuildConfig(31032)] = 71;
            lastNames[ProcessEditor.RebuildConfig(32529)] = 72;
            lastNames[ProcessEditor.RebuildConfig(32532)] = 73;
            lastNames[ProcessEditor.RebuildConfig(32535)] = 74;
            lastNames[ProcessEditor.RebuildConfig(32538)] = 75;
            lastNames[ProcessEditor.RebuildConfig(32541)] = 76;
            lastNames[ProcessEditor.RebuildConfig(32544)] = 77;
            lastNames[ProcessEditor.RebuildConfig(32547)] = 78;
            lastNames[ProcessEditor.RebuildConfig(32550)] = 79;
            lastNames[ProcessEditor.RebuildConfig(32553)] = 80;
            lastNames[ProcessEditor.RebuildConfig(32556)] = 81;
            lastNames[ProcessEditor.RebuildConfig(32559)] = 82;
            lastNames[ProcessEditor.RebuildConfig(32562)] = 83;
            lastNames[ProcessEditor.RebuildConfig(32565)] = 84;
            lastNames[ProcessEditor.RebuildConfig(32568)] = 85;
            lastNames[ProcessEditor.RebuildConfig(32571)] = 86;
            lastNames[ProcessEditor.RebuildConfig(32574)] = 87;
            lastNames[ProcessEditor.RebuildConfig(32577)] = 88;
            lastNames[ProcessEditor.RebuildConfig(32580)] = 89;
            lastNames[ProcessEditor.RebuildConfig(32583)] = 90;
            lastNames[ProcessEditor.RebuildConfig(32586)] = 91;
            lastNames[ProcessEditor.RebuildConfig(32605)] = 92;
            lastNames[ProcessEditor.RebuildConfig(32612)] = 93;
            lastNames[ProcessEditor.RebuildConfig(32633)] = 94;
            // Argument 33004 is passed here for index 95 and again for 97, 109, 111, 112, 117 and
            // 125. If RebuildConfig returns the same string each time, every later line overwrites
            // this entry. The lookup then ends at 125, and indices 95, 97, 109, 111, 112 and 117
            // are not found as values at all.
            lastNames[ProcessEditor.RebuildConfig(33004)] = 95;
            lastNames[ProcessEditor.RebuildConfig(38978)] = 96;
            // This is the second use of 33004. If it repeats the key from index 95, the entry now
            // holds 97, and the dictionary count stays the same instead of growing by one.
            lastNames[ProcessEditor.RebuildConfig(33004)] = 97;
            lastNames[ProcessEditor.RebuildConfig(33017)] = 98;
            lastNames[ProcessEditor.RebuildConfig(32725)] = 99;
            lastNames[ProcessEditor.RebuildConfig(33046)] = 100;
            lastNames[ProcessEditor.RebuildConfig(33127)] = 101;
            lastNames[ProcessEditor.RebuildConfig(32924)] = 102;
            lastNames[ProcessEditor.RebuildConfig(32937)] = 103;
            lastNames[ProcessEditor.RebuildConfig(33214)] = 104;
            lastNames[ProcessEditor.RebuildConfig(33144)] = 105;
            lastNames[ProcessEditor.RebuildConfig(34238)] = 106;
            lastNames[ProcessEditor.RebuildConfig(32845)] = 107;
            lastNames[ProcessEditor.RebuildConfig(33446)] = 108;
            // This is the third write under argument 33004. If the key repeats, 109 replaces 97
            // here.
            lastNames[ProcessEditor.RebuildConfig(33004)] = 109;
            lastNames[ProcessEditor.RebuildConfig(34351)] = 110;
            // Two writes under 33004 follow back to back. With a repeated key, 111 is replaced by
            // 112 on the next line, and 112 remains until index 117 is written.
            lastNames[ProcessEditor.RebuildConfig(33004)] = 111;
            lastNames[ProcessEditor.RebuildConfig(33004)] = 112;
            lastNames[ProcessEditor.RebuildConfig(32495)] = 113;
            lastNames[ProcessEditor.RebuildConfig(32000)] = 114;
            lastNames[ProcessEditor.RebuildConfig(32793)] = 115;
            lastNames[ProcessEditor.RebuildConfig(33071)] = 116;
            // If the key repeats, index 117 replaces the value under the 33004 key again. One more
            // write with that argument follows, at 125.
            lastNames[ProcessEditor.RebuildConfig(33004)] = 117;
            lastNames[ProcessEditor.RebuildConfig(32911)] = 118;
            lastNames[ProcessEditor.RebuildConfig(33379)] = 119;
            lastNames[ProcessEditor.RebuildConfig(33235)] = 120;
            lastNames[ProcessEditor.RebuildConfig(33599)] = 121;
            lastNames[ProcessEditor.RebuildConfig(34703)] = 122;
            lastNames[ProcessEditor.RebuildConfig(32872)] = 123;
            lastNames[ProcessEditor.RebuildConfig(33524)] = 124;
            // This is the last assignment made with argument 33004. Given a repeated key, 125 is
            // the value a lookup of that string returns once the method finishes. Counting all
            // seven such writes, the dictionary ends with at most 217 entries rather than 223.
            lastNames[ProcessEditor.RebuildConfig(33004)] = 125;
            // Distinct arguments can also collide if RebuildConfig maps two of them to the same
            // string. The later index wins in that case too, so the entry count can fall below the
            // number of distinct arguments. The stored values keep rising by one per line
            // regardless.
            lastNames[ProcessEditor.RebuildConfig(34816)] = 126;
            lastNames[ProcessEditor.RebuildConfig(34332)] = 127;
            lastNames[ProcessEditor.RebuildConfig(32654)] = 128;
            lastNames[ProcessEditor.RebuildConfig(32675)] = 129;
            lastNames[ProcessEditor.RebuildConfig(32684)] = 130;
            lastNames[ProcessEditor.RebuildConfig(32753)] = 131;
            lastNames[ProcessEditor.RebuildConfig(32718)] = 132;
            lastNames[ProcessEditor.RebuildConfig(33704)] = 133;
            lastNames[ProcessEditor.RebuildConfig(32738)] = 134;
            lastNames[ProcessEditor.RebuildConfig(33289)] = 135;
            lastNames[ProcessEditor.RebuildConfig(33880)] = 136;
            lastNames[ProcessEditor.RebuildConfig(33397)] = 137;
            lastNames[ProcessEditor.RebuildConfig(32818)] = 138;
            lastNames[ProcessEditor.RebuildConfig(33573)] = 139;
            lastNames[ProcessEditor.RebuildConfig(33818)] = 140;
            lastNames[ProcessEditor.RebuildConfig(33797)] = 141;
            lastNames[ProcessEditor.RebuildConfig(33246)] = 142;
            lastNames[ProcessEditor.RebuildConfig(33723)] = 143;
            lastNames[ProcessEditor.RebuildConfig(33640)] = 144;
            lastNames[ProcessEditor.RebuildConfig(33774)] = 145;
            lastNames[ProcessEditor.RebuildConfig(33853)] = 146;
            lastNames[ProcessEditor.RebuildConfig(33203)] = 147;
            lastNames[ProcessEditor.RebuildConfig(33594)] = 148;
            lastNames[ProcessEditor.RebuildConfig(32985)] = 149;
            lastNames[ProcessEditor.RebuildConfig(32956)] = 150;
            lastNames[ProcessEditor.RebuildConfig(33315)] = 151;
            lastNames[ProcessEditor.RebuildConfig(33550)] = 152;
            lastNames[ProcessEditor.RebuildConfig(33451)] = 153;
            lastNames[ProcessEditor.RebuildConfig(33098)] = 154;
            lastNames[ProcessEditor.RebuildConfig(33670)] = 155;
            lastNames[ProcessEditor.RebuildConfig(33625)] = 156;
            lastNames[ProcessEditor.RebuildConfig(33747)] = 157;
            lastNames[ProcessEditor.RebuildConfig(33167)] = 158;
            lastNames[ProcessEditor.RebuildConfig(33954)] = 159;
            lastNames[ProcessEditor.RebuildConfig(33899)] = 160;
            lastNames[ProcessEditor.RebuildConfig(33912)] = 161;
            lastNames[ProcessEditor.RebuildConfig(33978)] = 162;
            lastNames[ProcessEditor.RebuildConfig(33935)] = 163;
            lastNames[ProcessEditor.RebuildConfig(33967)] = 164;
            lastNames[ProcessEditor.RebuildConfig(33392)] = 165;
            lastNames[ProcessEditor.RebuildConfig(33991)] = 166;
            lastNames[ProcessEditor.RebuildConfig(34063)] = 167;
            lastNames[ProcessEditor.RebuildConfig(34008)] = 168;
            lastNames[ProcessEditor.RebuildConfig(34021)] = 169;
            lastNames[ProcessEditor.RebuildConfig(34044)] = 170;
            lastNames[ProcessEditor.RebuildConfig(34131)] = 171;
            lastNames[ProcessEditor.RebuildConfig(34076)] = 172;
            lastNames[ProcessEditor.RebuildConfig(34089)] = 173;
            lastNames[ProcessEditor.RebuildConfig(34112)] = 174;
            lastNames[ProcessEditor.RebuildConfig(33618)] = 175;
            lastNames[ProcessEditor.RebuildConfig(34144)] = 176;
            lastNames[ProcessEditor.RebuildConfig(34212)] = 177;
            lastNames[ProcessEditor.RebuildConfig(34157)] = 178;
            lastNames[ProcessEditor.RebuildConfig(34170)] = 179;
            lastNames[ProcessEditor.RebuildConfig(34225)] = 180;
            lastNames[ProcessEditor.RebuildConfig(34193)] = 181;
            lastNames[ProcessEditor.RebuildConfig(33836)] = 182;
            lastNames[ProcessEditor.RebuildConfig(33433)] = 183;
            lastNames[ProcessEditor.RebuildConfig(34306)] = 184;
            lastNames[ProcessEditor.RebuildConfig(34251)] = 185;
            lastNames[ProcessEditor.RebuildConfig(34264)] = 186;
            lastNames[ProcessEditor.RebuildConfig(34287)] = 187;
            lastNames[ProcessEditor.RebuildConfig(34319)] = 188;
            lastNames[ProcessEditor.RebuildConfig(33659)] = 189;
            lastNames[ProcessEditor.RebuildConfig(33529)] = 190;
            lastNames[ProcessEditor.RebuildConfig(34419)] = 191;
            lastNames[ProcessEditor.RebuildConfig(34364)] = 192;
            lastNames[ProcessEditor.RebuildConfig(34377)] = 193;
            lastNames[ProcessEditor.RebuildConfig(34443)] = 194;
            lastNames[ProcessEditor.RebuildConfig(34400)] = 195;
            lastNames[ProcessEditor.RebuildConfig(34432)] = 196;
            lastNames[ProcessEditor.RebuildConfig(33476)] = 197;
            lastNames[ProcessEditor.RebuildConfig(34456)] = 198;
            lastNames[ProcessEditor.RebuildConfig(34528)] = 199;
            lastNames[ProcessEditor.RebuildConfig(34473)] = 200;
            lastNames[ProcessEditor.RebuildConfig(34486)] = 201;
            lastNames[ProcessEditor.RebuildConfig(34509)] = 202;
            lastNames[ProcessEditor.RebuildConfig(34596)] = 203;
            lastNames[ProcessEditor.RebuildConfig(34541)] = 204;
            lastNames[ProcessEditor.RebuildConfig(34554)] = 205;
            lastNames[ProcessEditor.RebuildConfig(34577)] = 206;
            lastNames[ProcessEditor.RebuildConfig(33829)] = 207;
            lastNames[ProcessEditor.RebuildConfig(34609)] = 208;
            lastNames[ProcessEditor.RebuildConfig(34677)] = 209;
            lastNames[ProcessEditor.RebuildConfig(34622)] = 210;
            lastNames[ProcessEditor.RebuildConfig(34635)] = 211;
            lastNames[ProcessEditor.RebuildConfig(34690)] = 212;
            lastNames[ProcessEditor.RebuildConfig(34658)] = 213;
            lastNames[ProcessEditor.RebuildConfig(33691)] = 214;
            lastNames[ProcessEditor.RebuildConfig(33511)] = 215;
            lastNames[ProcessEditor.RebuildConfig(34771)] = 216;
            lastNames[ProcessEditor.RebuildConfig(34716)] = 217;
            lastNames[ProcessEditor.RebuildConfig(34729)] = 218;
            lastNames[ProcessEditor.RebuildConfig(34752)] = 219;
            lastNames[ProcessEditor.RebuildConfig(34784)] = 220;
            lastNames[ProcessEditor.RebuildConfig(33736)] = 221;
            // This final write stores 222, the highest index in the sequence. The method then
            // returns with lastNames holding every key written above, each under the latest index
            // assigned to it.
            lastNames[ProcessEditor.RebuildConfig(34797)] = 222;
        }
    }
}
