/*
 * Fills the class's static namesHeader dictionary with 223 assignments. Each assignment pairs a
 * string returned by NodeResolver.TestPartition for an integer argument with a consecutive integer
 * from 0 to 222, in statement order. The method takes no input, and its whole result is the
 * replaced static field. Every statement uses the indexer rather than Add, so a key that comes
 * back twice is overwritten without error and keeps the value of its last statement. Anything
 * reading namesHeader before the method returns sees only the entries added so far.
 */
using System.Collections.Generic;

namespace SeldaZo
{
  internal partial class IconConverter : LineSettings
  {
    /// <summary>
    /// Private and static, so it runs only when another member of IconConverter calls it. Each call
    /// discards the previous map and rebuilds every entry, so repeated calls give the same content
    /// as long as TestPartition returns the same strings for the same arguments.
    /// </summary>
    private static void PublishAddin()
    {
      // A fresh dictionary is stored in the field before any entry is added, so the old map is
      // dropped at once and the field holds an empty map until the assignments below finish. No
      // comparer is passed, so keys match by exact, case-sensitive ordinal string equality.
      IconConverter.namesHeader = new Dictionary<string, int>();
      // Each statement calls TestPartition once and stores the next value in sequence. If a
      // returned string is null, the Dictionary indexer throws ArgumentNullException, the
      // remaining statements do not run, and the field is left partly filled.
      IconConverter.namesHeader[NodeResolver.TestPartition(31891)] = 0;
      // Values rise by one per statement with no gaps in the source. Inserting or deleting a
      // statement in the middle therefore shifts every later value by one, and removing one
      // changes what all following keys map to.
      IconConverter.namesHeader[NodeResolver.TestPartition(31902)] = 1;
      IconConverter.namesHeader[NodeResolver.TestPartition(31915)] = 2;
      IconConverter.namesHeader[NodeResolver.TestPartition(31932)] = 3;
      IconConverter.namesHeader[NodeResolver.TestPartition(31953)] = 4;
      IconConverter.namesHeader[NodeResolver.TestPartition(31966)] = 5;
      IconConverter.namesHeader[NodeResolver.TestPartition(31981)] = 6;
      IconConverter.namesHeader[NodeResolver.TestPartition(32770)] = 7;
      IconConverter.namesHeader[NodeResolver.TestPartition(32021)] = 8;
      IconConverter.namesHeader[NodeResolver.TestPartition(32040)] = 9;
      IconConverter.namesHeader[NodeResolver.TestPartition(32061)] = 10;
      IconConverter.namesHeader[NodeResolver.TestPartition(32078)] = 11;
      IconConverter.namesHeader[NodeResolver.TestPartition(32087)] = 12;
      // The argument 32098 is passed again further down, paired with 140. If both calls yield the
      // same string, that later statement replaces 13, so no key ends with value 13 and the map
      // holds one entry fewer than there are statements.
      IconConverter.namesHeader[NodeResolver.TestPartition(32098)] = 13;
      IconConverter.namesHeader[NodeResolver.TestPartition(32111)] = 14;
      IconConverter.namesHeader[NodeResolver.TestPartition(32124)] = 15;
      IconConverter.namesHeader[NodeResolver.TestPartition(32135)] = 16;
      IconConverter.namesHeader[NodeResolver.TestPartition(32144)] = 17;
      IconConverter.namesHeader[NodeResolver.TestPartition(32151)] = 18;
      IconConverter.namesHeader[NodeResolver.TestPartition(32158)] = 19;
      IconConverter.namesHeader[NodeResolver.TestPartition(32169)] = 20;
      IconConverter.namesHeader[NodeResolver.TestPartition(32178)] = 21;
      IconConverter.namesHeader[NodeResolver.TestPartition(32187)] = 22;
      IconConverter.namesHeader[NodeResolver.TestPartition(32194)] = 23;
      IconConverter.namesHeader[NodeResolver.TestPartition(32205)] = 24;
      IconConverter.namesHeader[NodeResolver.TestPartition(32216)] = 25;
      IconConverter.namesHeader[NodeResolver.TestPartition(32225)] = 26;
      IconConverter.namesHeader[NodeResolver.TestPartition(32236)] = 27;
      IconConverter.namesHeader[NodeResolver.TestPartition(32255)] = 28;
      IconConverter.namesHeader[NodeResolver.TestPartition(32264)] = 29;
      IconConverter.namesHeader[NodeResolver.TestPartition(32275)] = 30;
      IconConverter.namesHeader[NodeResolver.TestPartition(32290)] = 31;
      IconConverter.namesHeader[NodeResolver.TestPartition(32307)] = 32;
      IconConverter.namesHeader[NodeResolver.TestPartition(32312)] = 33;
      IconConverter.namesHeader[NodeResolver.TestPartition(32315)] = 34;
      IconConverter.namesHeader[NodeResolver.TestPartition(32318)] = 35;
      IconConverter.namesHeader[NodeResolver.TestPartition(32321)] = 36;
      IconConverter.namesHeader[NodeResolver.TestPartition(32324)] = 37;
      IconConverter.namesHeader[NodeResolver.TestPartition(32327)] = 38;
      IconConverter.namesHeader[NodeResolver.TestPartition(32330)] = 39;
      // This argument, 166, and the one paired with 54, 163, lie far below their neighbours. The
      // stored value depends only on the statement's position, never on the argument, so the order
      // of these statements must be kept when editing.
      IconConverter.namesHeader[NodeResolver.TestPartition(166)] = 40;
      IconConverter.namesHeader[NodeResolver.TestPartition(32333)] = 41;
      IconConverter.namesHeader[NodeResolver.TestPartition(32336)] = 42;
      IconConverter.namesHeader[NodeResolver.TestPartition(32339)] = 43;
      IconConverter.namesHeader[NodeResolver.TestPartition(32342)] = 44;
      IconConverter.namesHeader[NodeResolver.TestPartition(32345)] = 45;
      IconConverter.namesHeader[NodeResolver.TestPartition(32348)] = 46;
      IconConverter.namesHeader[NodeResolver.TestPartition(32351)] = 47;
      IconConverter.namesHeader[NodeResolver.TestPartition(32354)] = 48;
      IconConverter.namesHeader[NodeResolver.TestPartition(32357)] = 49;
      IconConverter.namesHeader[NodeResolver.TestPartition(32360)] = 50;
      IconConverter.namesHeader[NodeResolver.TestPartition(32363)] = 51;
      IconConverter.namesHeader[NodeResolver.TestPartition(32366)] = 52;
      IconConverter.namesHeader[NodeResolver.TestPartition(32369)] = 53;
      // Value 54 goes with the small argument 163. Like every statement here, it adds or replaces
      // exactly one key and leaves all other entries untouched.
      IconConverter.namesHeader[NodeResolver.TestPartition(163)] = 54;
      IconConverter.namesHeader[NodeResolver.TestPartition(32372)] = 55;
      IconConverter.namesHeader[NodeResolver.TestPartition(32375)] = 56;
      IconConverter.namesHeader[NodeResolver.TestPartition(32378)] = 57;
      IconConverter.namesHeader[NodeResolver.TestPartition(32381)] = 58;
      IconConverter.namesHeader[NodeResolver.TestPartition(32384)] = 59;
      IconConverter.namesHeader[NodeResolver.TestPartition(32407)] = 60;
      IconConverter.namesHeader[NodeResolver.TestPartition(32426)] = 61;
      IconConverter.namesHeader[NodeResolver.TestPartition(32451)] = 62;
      IconConverter.namesHeader[NodeResolver.TestPartition(32474)] = 63;
      // Arguments do not rise with the values. For example, 33192 here gets 64 while 32514 in the
      // next statement gets 65, so the value of a key cannot be worked out from its argument.
      IconConverter.namesHeader[NodeResolver.TestPartition(33192)] = 64;
      IconConverter.namesHeader[NodeResolver.TestPartition(32514)] = 65;
      IconConverter.namesHeader[NodeResolver.TestPartition(32517)] = 66;
      IconConverter.namesHeader[NodeResolver.TestPartition(32520)] = 67;
      IconConverter.namesHeader[NodeResolver.TestPartition(30634)] = 68;
      IconConverter.namesHeader[NodeResolver.TestPartition(32523)] = 69;
      IconConverter.namesHeader[NodeResolver.TestPartition(32526)] = 70;
      IconConverter.namesHeader[NodeResolver.TestPartition(31032)] = 71;
      IconConverter.namesHeader[NodeResolver.TestPartition(32529)] = 72;
      IconConverter.namesHeader[NodeResolver.TestPartition(32532)] = 73;
      IconConverter.namesHeader[NodeResolver.TestPartition(32535)] = 74;
      IconConverter.namesHeader[NodeResolver.TestPartition(32538)] = 75;
      IconConverter.namesHeader[NodeResolver.TestPartition(32541)] = 76;
      IconConverter.namesHeader[NodeResolver.TestPartition(32544)] = 77;
      IconConverter.namesHeader[NodeResolver.TestPartition(32547)] = 78;
      IconConverter.namesHeader[NodeResolver.TestPartition(32550)] = 79;
      IconConverter.namesHeader[NodeResolver.TestPartition(32553)] = 80;
      IconConverter.namesHeader[NodeResolver.TestPartition(32556)] = 81;
      IconConverter.namesHeader[NodeResolver.TestPartition(32559)] = 82;
      IconConverter.namesHeader[NodeResolver.TestPartition(32562)] = 83;
      IconConverter.namesHeader[NodeResolver.TestPartition(32565)] = 84;
      IconConverter.namesHeader[NodeResolver.TestPartition(32568)] = 85;
      IconConverter.namesHeader[NodeResolver.TestPartition(32571)] = 86;
      IconConverter.namesHeader[NodeResolver.TestPartition(32574)] = 87;
      IconConverter.namesHeader[NodeResolver.TestPartition(32577)] = 88;
      IconConverter.namesHeader[NodeResolver.TestPartition(32580)] = 89;
      IconConverter.namesHeader[NodeResolver.TestPartition(32583)] = 90;
      IconConverter.namesHeader[NodeResolver.TestPartition(32586)] = 91;
      IconConverter.namesHeader[NodeResolver.TestPartition(32605)] = 92;
      IconConverter.namesHeader[NodeResolver.TestPartition(32612)] = 93;
      IconConverter.namesHeader[NodeResolver.TestPartition(32633)] = 94;
      // 33004 is passed seven times, with values 95, 97, 109, 111, 112, 117 and 125. If
      // TestPartition returns one string for it each time, only the last assignment counts and
      // that key maps to 125. The other six values then appear nowhere in the finished map.
      IconConverter.namesHeader[NodeResolver.TestPartition(33004)] = 95;
      // 38978 is the largest argument in the list and is handled like any other. Nothing here
      // checks the argument's range.
      IconConverter.namesHeader[NodeResolver.TestPartition(38978)] = 96;
      IconConverter.namesHeader[NodeResolver.TestPartition(33004)] = 97;
      IconConverter.namesHeader[NodeResolver.TestPartition(33017)] = 98;
      IconConverter.namesHeader[NodeResolver.TestPartition(32725)] = 99;
      IconConverter.namesHeader[NodeResolver.TestPartition(33046)] = 100;
      IconConverter.namesHeader[NodeResolver.TestPartition(33127)] = 101;
      IconConverter.namesHeader[NodeResolver.TestPartition(32924)] = 102;
      IconConverter.namesHeader[NodeResolver.TestPartition(32937)] = 103;
      IconConverter.namesHeader[NodeResolver.TestPartition(33214)] = 104;
      IconConverter.namesHeader[NodeResolver.TestPartition(33144)] = 105;
      IconConverter.namesHeader[NodeResolver.TestPartition(34238)] = 106;
      IconConverter.namesHeader[NodeResolver.TestPartition(32845)] = 107;
      IconConverter.namesHeader[NodeResolver.TestPartition(33446)] = 108;
      IconConverter.namesHeader[NodeResolver.TestPartition(33004)] = 109;
      IconConverter.namesHeader[NodeResolver.TestPartition(34351)] = 110;
      IconConverter.namesHeader[NodeResolver.TestPartition(33004)] = 111;
      // This statement and the one before it pass the same argument back to back. With equal
      // results, the first assignment is replaced at once, so value 111 never survives past this
      // point.
      IconConverter.namesHeader[NodeResolver.TestPartition(33004)] = 112;
      IconConverter.namesHeader[NodeResolver.TestPartition(32495)] = 113;
      IconConverter.namesHeader[NodeResolver.TestPartition(32000)] = 114;
      IconConverter.namesHeader[NodeResolver.TestPartition(32793)] = 115;
      IconConverter.namesHeader[NodeResolver.TestPartition(33071)] = 116;
      IconConverter.namesHeader[NodeResolver.TestPartition(33004)] = 117;
      IconConverter.namesHeader[NodeResolver.TestPartition(32911)] = 118;
      IconConverter.namesHeader[NodeResolver.TestPartition(33379)] = 119;
      IconConverter.namesHeader[NodeResolver.TestPartition(33235)] = 120;
      IconConverter.namesHeader[NodeResolver.TestPartition(33599)] = 121;
      IconConverter.namesHeader[NodeResolver.TestPartition(34703)] = 122;
      IconConverter.namesHeader[NodeResolver.TestPartition(32872)] = 123;
      IconConverter.namesHeader[NodeResolver.TestPartition(33524)] = 124;
      // Last of the seven uses of 33004. If those calls return equal strings, 125 is the value a
      // lookup of that key returns.
      IconConverter.namesHeader[NodeResolver.TestPartition(33004)] = 125;
      IconConverter.namesHeader[NodeResolver.TestPartition(34816)] = 126;
      IconConverter.namesHeader[NodeResolver.TestPartition(34332)] = 127;
      IconConverter.namesHeader[NodeResolver.TestPartition(32654)] = 128;
      IconConverter.namesHeader[NodeResolver.TestPartition(32675)] = 129;
      IconConverter.namesHeader[NodeResolver.TestPartition(32684)] = 130;
      IconConverter.namesHeader[NodeResolver.TestPartition(32753)] = 131;
      IconConverter.namesHeader[NodeResolver.TestPartition(32718)] = 132;
      IconConverter.namesHeader[NodeResolver.TestPartition(33704)] = 133;
      IconConverter.namesHeader[NodeResolver.TestPartition(32738)] = 134;
      IconConverter.namesHeader[NodeResolver.TestPartition(33289)] = 135;
      IconConverter.namesHeader[NodeResolver.TestPartition(33880)] = 136;
      IconConverter.namesHeader[NodeResolver.TestPartition(33397)] = 137;
      IconConverter.namesHeader[NodeResolver.TestPartition(32818)] = 138;
      IconConverter.namesHeader[NodeResolver.TestPartition(33573)] = 139;
      // Second use of 32098. Because the indexer overwrites, a lookup of that string returns 140
      // rather than 13 whenever both calls give the same string.
      IconConverter.namesHeader[NodeResolver.TestPartition(32098)] = 140;
      IconConverter.namesHeader[NodeResolver.TestPartition(33797)] = 141;
      IconConverter.namesHeader[NodeResolver.TestPartition(33246)] = 142;
      IconConverter.namesHeader[NodeResolver.TestPartition(33723)] = 143;
      IconConverter.namesHeader[NodeResolver.TestPartition(33640)] = 144;
      IconConverter.namesHeader[NodeResolver.TestPartition(33774)] = 145;
      IconConverter.namesHeader[NodeResolver.TestPartition(33853)] = 146;
      IconConverter.namesHeader[NodeResolver.TestPartition(33203)] = 147;
      // Different arguments can also collide if TestPartition returns equal strings for them, for
      // instance this 33594 and the earlier 33599. The rule is the same as for repeated arguments:
      // the later statement wins.
      IconConverter.namesHeader[NodeResolver.TestPartition(33594)] = 148;
      IconConverter.namesHeader[NodeResolver.TestPartition(32985)] = 149;
      IconConverter.namesHeader[NodeResolver.TestPartition(32956)] = 150;
      IconConverter.namesHeader[NodeResolver.TestPartition(33315)] = 151;
      IconConverter.namesHeader[NodeResolver.TestPartition(33550)] = 152;
      IconConverter.namesHeader[NodeResolver.TestPartition(33451)] = 153;
      IconConverter.namesHeader[NodeResolver.TestPartition(33098)] = 154;
      IconConverter.namesHeader[NodeResolver.TestPartition(33670)] = 155;
      IconConverter.namesHeader[NodeResolver.TestPartition(33625)] = 156;
      IconConverter.namesHeader[NodeResolver.TestPartition(33747)] = 157;
      IconConverter.namesHeader[NodeResolver.TestPartition(33167)] = 158;
      IconConverter.namesHeader[NodeResolver.TestPartition(33954)] = 159;
      IconConverter.namesHeader[NodeResolver.TestPartition(33899)] = 160;
      IconConverter.namesHeader[NodeResolver.TestPartition(33912)] = 161;
      IconConverter.namesHeader[NodeResolver.TestPartition(33978)] = 162;
      IconConverter.namesHeader[NodeResolver.TestPartition(33935)] = 163;
      IconConverter.namesHeader[NodeResolver.TestPartition(33967)] = 164;
      IconConverter.namesHeader[NodeResolver.TestPartition(33392)] = 165;
      IconConverter.namesHeader[NodeResolver.TestPartition(33991)] = 166;
      IconConverter.namesHeader[NodeResolver.TestPartition(34063)] = 167;
      IconConverter.namesHeader[NodeResolver.TestPartition(34008)] = 168;
      IconConverter.namesHeader[NodeResolver.TestPartition(34021)] = 169;
      IconConverter.namesHeader[NodeResolver.TestPartition(34044)] = 170;
      IconConverter.namesHeader[NodeResolver.TestPartition(34131)] = 171;
      IconConverter.namesHeader[NodeResolver.TestPartition(34076)] = 172;
      IconConverter.namesHeader[NodeResolver.TestPartition(34089)] = 173;
      IconConverter.namesHeader[NodeResolver.TestPartition(34112)] = 174;
      IconConverter.namesHeader[NodeResolver.TestPartition(33618)] = 175;
      IconConverter.namesHeader[NodeResolver.TestPartition(34144)] = 176;
      IconConverter.namesHeader[NodeResolver.TestPartition(34212)] = 177;
      IconConverter.namesHeader[NodeResolver.TestPartition(34157)] = 178;
      IconConverter.namesHeader[NodeResolver.TestPartition(34170)] = 179;
      IconConverter.namesHeader[NodeResolver.TestPartition(34225)] = 180;
      IconConverter.namesHeader[NodeResolver.TestPartition(34193)] = 181;
      IconConverter.namesHeader[NodeResolver.TestPartition(33836)] = 182;
      IconConverter.namesHeader[NodeResolver.TestPartition(33433)] = 183;
      IconConverter.namesHeader[NodeResolver.TestPartition(34306)] = 184;
      IconConverter.namesHeader[NodeResolver.TestPartition(34251)] = 185;
      IconConverter.namesHeader[NodeResolver.TestPartition(34264)] = 186;
      IconConverter.namesHeader[NodeResolver.TestPartition(34287)] = 187;
      IconConverter.namesHeader[NodeResolver.TestPartition(34319)] = 188;
      IconConverter.namesHeader[NodeResolver.TestPartition(33659)] = 189;
      IconConverter.namesHeader[NodeResolver.TestPartition(33529)] = 190;
      IconConverter.namesHeader[NodeResolver.TestPartition(34419)] = 191;
      IconConverter.namesHeader[NodeResolver.TestPartition(34364)] = 192;
      IconConverter.namesHeader[NodeResolver.TestPartition(34377)] = 193;
      IconConverter.namesHeader[NodeResolver.TestPartition(34443)] = 194;
      IconConverter.namesHeader[NodeResolver.TestPartition(34400)] = 195;
      IconConverter.namesHeader[NodeResolver.TestPartition(34432)] = 196;
      IconConverter.namesHeader[NodeResolver.TestPartition(33476)] = 197;
      IconConverter.namesHeader[NodeResolver.TestPartition(34456)] = 198;
      IconConverter.namesHeader[NodeResolver.TestPartition(34528)] = 199;
      IconConverter.namesHeader[NodeResolver.TestPartition(34473)] = 200;
      IconConverter.namesHeader[NodeResolver.TestPartition(34486)] = 201;
      IconConverter.namesHeader[NodeResolver.TestPartition(34509)] = 202;
      IconConverter.namesHeader[NodeResolver.TestPartition(34596)] = 203;
      IconConverter.namesHeader[NodeResolver.TestPartition(34541)] = 204;
      IconConverter.namesHeader[NodeResolver.TestPartition(34554)] = 205;
      IconConverter.namesHeader[NodeResolver.TestPartition(34577)] = 206;
      IconConverter.namesHeader[NodeResolver.TestPartition(33829)] = 207;
      IconConverter.namesHeader[NodeResolver.TestPartition(34609)] = 208;
      IconConverter.namesHeader[NodeResolver.TestPartition(34677)] = 209;
      IconConverter.namesHeader[NodeResolver.TestPartition(34622)] = 210;
      IconConverter.namesHeader[NodeResolver.TestPartition(34635)] = 211;
      IconConverter.namesHeader[NodeResolver.TestPartition(34690)] = 212;
      IconConverter.namesHeader[NodeResolver.TestPartition(34658)] = 213;
      IconConverter.namesHeader[NodeResolver.TestPartition(33691)] = 214;
      IconConverter.namesHeader[NodeResolver.TestPartition(33511)] = 215;
      IconConverter.namesHeader[NodeResolver.TestPartition(34771)] = 216;
      IconConverter.namesHeader[NodeResolver.TestPartition(34716)] = 217;
      IconConverter.namesHeader[NodeResolver.TestPartition(34729)] = 218;
      IconConverter.namesHeader[NodeResolver.TestPartition(34752)] = 219;
      IconConverter.namesHeader[NodeResolver.TestPartition(34784)] = 220;
      IconConverter.namesHeader[NodeResolver.TestPartition(33736)] = 221;
      // Final assignment, and 222 is the highest value stored. When duplicate keys occur, Count of
      // the finished dictionary falls below 223 and some values in 0 to 222 are absent. Count then
      // no longer equals the largest value plus one.
      IconConverter.namesHeader[NodeResolver.TestPartition(34797)] = 222;
    }
  }
}
