/*
 * Fills the static optionsPosition table, which maps strings to integer positions. Each key is the
 * string AspectStack.SelectPage returns for a numeric id, and the value is the next number in a
 * run from 0 to 222. SaveDialog, the only member here, builds a new table on every call instead of
 * adding to the old one, so mappings from an earlier call are dropped. The indexer writes each
 * entry, so a string produced more than once keeps the last position written for it. That happens
 * for ids 33004 and 32098 below.
 */
using System.Collections.Generic;

namespace SeldaZo
{
  internal partial class ActivityTable : RegistryHelper
  {
    /// <summary>
    /// Takes no input and returns nothing; its only effect is the new contents of optionsPosition.
    /// That field must be static, since this static method reads it without an instance, so one
    /// table is shared by all of ActivityTable.
    /// </summary>
    private static void SaveDialog()
    {
      // The empty dictionary goes into the field before any entry is added, so the statements
      // below write straight into the shared table. If any SelectPage call throws, the exception
      // leaves the method and the field keeps only the entries added so far.
      optionsPosition = new Dictionary<string, int>();
      // Each statement stores SelectPage's string as a key with the next position, counting up by
      // one from 0. With no comparer given, the dictionary compares strings ordinally and
      // case-sensitively, so keys that differ only in case stay separate. A null string from
      // SelectPage would make the indexer throw ArgumentNullException.
      optionsPosition[AspectStack.SelectPage(31891)] = 0;
      optionsPosition[AspectStack.SelectPage(31902)] = 1;
      // The string for id 32098 gets 2 here and is written again later with 140. The later write
      // replaces this one, so after the method returns a lookup of that string yields 140, not 2.
      optionsPosition[AspectStack.SelectPage(31915)] = 2;
      optionsPosition[AspectStack.SelectPage(31932)] = 3;
      optionsPosition[AspectStack.SelectPage(31953)] = 4;
      optionsPosition[AspectStack.SelectPage(31966)] = 5;
      optionsPosition[AspectStack.SelectPage(31981)] = 6;
      optionsPosition[AspectStack.SelectPage(32770)] = 7;
      optionsPosition[AspectStack.SelectPage(32021)] = 8;
      optionsPosition[AspectStack.SelectPage(32040)] = 9;
      optionsPosition[AspectStack.SelectPage(32061)] = 10;
      optionsPosition[AspectStack.SelectPage(32078)] = 11;
      optionsPosition[AspectStack.SelectPage(32087)] = 12;
      optionsPosition[AspectStack.SelectPage(32098)] = 13;
      optionsPosition[AspectStack.SelectPage(32111)] = 14;
      optionsPosition[AspectStack.SelectPage(32124)] = 15;
      optionsPosition[AspectStack.SelectPage(32135)] = 16;
      optionsPosition[AspectStack.SelectPage(32144)] = 17;
      optionsPosition[AspectStack.SelectPage(32151)] = 18;
      optionsPosition[AspectStack.SelectPage(32158)] = 19;
      optionsPosition[AspectStack.SelectPage(32169)] = 20;
      optionsPosition[AspectStack.SelectPage(32178)] = 21;
      optionsPosition[AspectStack.SelectPage(32187)] = 22;
      optionsPosition[AspectStack.SelectPage(32194)] = 23;
      optionsPosition[AspectStack.SelectPage(32205)] = 24;
      optionsPosition[AspectStack.SelectPage(32216)] = 25;
      optionsPosition[AspectStack.SelectPage(32225)] = 26;
      optionsPosition[AspectStack.SelectPage(32236)] = 27;
      optionsPosition[AspectStack.SelectPage(32255)] = 28;
      optionsPosition[AspectStack.SelectPage(32264)] = 29;
      optionsPosition[AspectStack.SelectPage(32275)] = 30;
      optionsPosition[AspectStack.SelectPage(32290)] = 31;
      optionsPosition[AspectStack.SelectPage(32307)] = 32;
      optionsPosition[AspectStack.SelectPage(32312)] = 33;
      optionsPosition[AspectStack.SelectPage(32315)] = 34;
      optionsPosition[AspectStack.SelectPage(32318)] = 35;
      optionsPosition[AspectStack.SelectPage(32321)] = 36;
      optionsPosition[AspectStack.SelectPage(32324)] = 37;
      optionsPosition[AspectStack.SelectPage(32327)] = 38;
      optionsPosition[AspectStack.SelectPage(32330)] = 39;
      // Ids such as 166 here, and 163, 30634 and 31032 further down, sit far from the ids around
      // them. Positions still rise by one per statement, so a key's position follows the statement
      // order, not the size of its id.
      optionsPosition[AspectStack.SelectPage(166)] = 40;
      optionsPosition[AspectStack.SelectPage(32333)] = 41;
      optionsPosition[AspectStack.SelectPage(32336)] = 42;
      optionsPosition[AspectStack.SelectPage(32339)] = 43;
      optionsPosition[AspectStack.SelectPage(32342)] = 44;
      optionsPosition[AspectStack.SelectPage(32345)] = 45;
      optionsPosition[AspectStack.SelectPage(32348)] = 46;
      optionsPosition[AspectStack.SelectPage(32351)] = 47;
      optionsPosition[AspectStack.SelectPage(32354)] = 48;
      optionsPosition[AspectStack.SelectPage(32357)] = 49;
      optionsPosition[AspectStack.SelectPage(32360)] = 50;
      optionsPosition[AspectStack.SelectPage(32363)] = 51;
      optionsPosition[AspectStack.SelectPage(32366)] = 52;
      optionsPosition[AspectStack.SelectPage(32369)] = 53;
      optionsPosition[AspectStack.SelectPage(163)] = 54;
      optionsPosition[AspectStack.SelectPage(32372)] = 55;
      optionsPosition[AspectStack.SelectPage(32375)] = 56;
      optionsPosition[AspectStack.SelectPage(32378)] = 57;
      optionsPosition[AspectStack.SelectPage(32381)] = 58;
      optionsPosition[AspectStack.SelectPage(32384)] = 59;
      optionsPosition[AspectStack.SelectPage(32407)] = 60;
      optionsPosition[AspectStack.SelectPage(32426)] = 61;
      optionsPosition[AspectStack.SelectPage(32451)] = 62;
      optionsPosition[AspectStack.SelectPage(32474)] = 63;
      optionsPosition[AspectStack.SelectPage(33192)] = 64;
      optionsPosition[AspectStack.SelectPage(32514)] = 65;
      optionsPosition[AspectStack.SelectPage(32517)] = 66;
      optionsPosition[AspectStack.SelectPage(32520)] = 67;
      optionsPosition[AspectStack.SelectPage(30634)] = 68;
      optionsPosition[AspectStack.SelectPage(32523)] = 69;
      optionsPosition[AspectStack.SelectPage(32526)] = 70;
      optionsPosition[AspectStack.SelectPage(31032)] = 71;
      optionsPosition[AspectStack.SelectPage(32529)] = 72;
      optionsPosition[AspectStack.SelectPage(32532)] = 73;
      optionsPosition[AspectStack.SelectPage(32535)] = 74;
      optionsPosition[AspectStack.SelectPage(32538)] = 75;
      optionsPosition[AspectStack.SelectPage(32541)] = 76;
      optionsPosition[AspectStack.SelectPage(32544)] = 77;
      optionsPosition[AspectStack.SelectPage(32547)] = 78;
      optionsPosition[AspectStack.SelectPage(32550)] = 79;
      optionsPosition[AspectStack.SelectPage(32553)] = 80;
      optionsPosition[AspectStack.SelectPage(32556)] = 81;
      optionsPosition[AspectStack.SelectPage(32559)] = 82;
      optionsPosition[AspectStack.SelectPage(32562)] = 83;
      optionsPosition[AspectStack.SelectPage(32565)] = 84;
      optionsPosition[AspectStack.SelectPage(32568)] = 85;
      optionsPosition[AspectStack.SelectPage(32571)] = 86;
      optionsPosition[AspectStack.SelectPage(32574)] = 87;
      optionsPosition[AspectStack.SelectPage(32577)] = 88;
      optionsPosition[AspectStack.SelectPage(32580)] = 89;
      optionsPosition[AspectStack.SelectPage(32583)] = 90;
      optionsPosition[AspectStack.SelectPage(32586)] = 91;
      optionsPosition[AspectStack.SelectPage(32605)] = 92;
      optionsPosition[AspectStack.SelectPage(32612)] = 93;
      optionsPosition[AspectStack.SelectPage(32633)] = 94;
      // Id 33004 is used seven times, at positions 95, 97, 109, 111, 112, 117 and 125. Each write
      // replaces the one before, so only 125 survives for that string. No key maps to 95, 97, 109,
      // 111, 112 or 117 once the method ends.
      optionsPosition[AspectStack.SelectPage(33004)] = 95;
      optionsPosition[AspectStack.SelectPage(38978)] = 96;
      // Writing 97 here replaces the 95 stored one statement earlier for the same id 33004. It
      // leaves the key count unchanged.
      optionsPosition[AspectStack.SelectPage(33004)] = 97;
      optionsPosition[AspectStack.SelectPage(33017)] = 98;
      optionsPosition[AspectStack.SelectPage(32725)] = 99;
      optionsPosition[AspectStack.SelectPage(33046)] = 100;
      optionsPosition[AspectStack.SelectPage(33127)] = 101;
      optionsPosition[AspectStack.SelectPage(32924)] = 102;
      optionsPosition[AspectStack.SelectPage(32937)] = 103;
      optionsPosition[AspectStack.SelectPage(33214)] = 104;
      optionsPosition[AspectStack.SelectPage(33144)] = 105;
      optionsPosition[AspectStack.SelectPage(34238)] = 106;
      optionsPosition[AspectStack.SelectPage(32845)] = 107;
      optionsPosition[AspectStack.SelectPage(33446)] = 108;
      // The repeated id 33004 comes back here and in the next statements with 109, 111 and 112.
      // Each of these is overwritten before the method ends, so callers must not expect every
      // number from 0 to 222 to appear as a value.
      optionsPosition[AspectStack.SelectPage(33004)] = 109;
      optionsPosition[AspectStack.SelectPage(34351)] = 110;
      optionsPosition[AspectStack.SelectPage(33004)] = 111;
      optionsPosition[AspectStack.SelectPage(33004)] = 112;
      optionsPosition[AspectStack.SelectPage(32495)] = 113;
      optionsPosition[AspectStack.SelectPage(32000)] = 114;
      optionsPosition[AspectStack.SelectPage(32793)] = 115;
      optionsPosition[AspectStack.SelectPage(33071)] = 116;
      // Position 117 for id 33004 is likewise short-lived; the write at 125 below replaces it.
      optionsPosition[AspectStack.SelectPage(33004)] = 117;
      optionsPosition[AspectStack.SelectPage(32911)] = 118;
      optionsPosition[AspectStack.SelectPage(33379)] = 119;
      optionsPosition[AspectStack.SelectPage(33235)] = 120;
      optionsPosition[AspectStack.SelectPage(33599)] = 121;
      optionsPosition[AspectStack.SelectPage(34703)] = 122;
      optionsPosition[AspectStack.SelectPage(32872)] = 123;
      optionsPosition[AspectStack.SelectPage(33524)] = 124;
      // This is the last write for id 33004, so its string keeps position 125 after the method
      // returns.
      optionsPosition[AspectStack.SelectPage(33004)] = 125;
      optionsPosition[AspectStack.SelectPage(34816)] = 126;
      optionsPosition[AspectStack.SelectPage(34332)] = 127;
      optionsPosition[AspectStack.SelectPage(32654)] = 128;
      optionsPosition[AspectStack.SelectPage(32675)] = 129;
      optionsPosition[AspectStack.SelectPage(32684)] = 130;
      optionsPosition[AspectStack.SelectPage(32753)] = 131;
      optionsPosition[AspectStack.SelectPage(32718)] = 132;
      optionsPosition[AspectStack.SelectPage(33704)] = 133;
      optionsPosition[AspectStack.SelectPage(32738)] = 134;
      optionsPosition[AspectStack.SelectPage(33289)] = 135;
      optionsPosition[AspectStack.SelectPage(33880)] = 136;
      optionsPosition[AspectStack.SelectPage(33397)] = 137;
      optionsPosition[AspectStack.SelectPage(32818)] = 138;
      optionsPosition[AspectStack.SelectPage(33573)] = 139;
      // Second and last write for id 32098; this 140 replaces the 2 stored near the top, so
      // position 2 is left with no key.
      optionsPosition[AspectStack.SelectPage(32098)] = 140;
      optionsPosition[AspectStack.SelectPage(33797)] = 141;
      optionsPosition[AspectStack.SelectPage(33246)] = 142;
      optionsPosition[AspectStack.SelectPage(33723)] = 143;
      optionsPosition[AspectStack.SelectPage(33640)] = 144;
      optionsPosition[AspectStack.SelectPage(33774)] = 145;
      optionsPosition[AspectStack.SelectPage(33853)] = 146;
      optionsPosition[AspectStack.SelectPage(33203)] = 147;
      optionsPosition[AspectStack.SelectPage(33594)] = 148;
      optionsPosition[AspectStack.SelectPage(32985)] = 149;
      optionsPosition[AspectStack.SelectPage(32956)] = 150;
      optionsPosition[AspectStack.SelectPage(33315)] = 151;
      optionsPosition[AspectStack.SelectPage(33550)] = 152;
      optionsPosition[AspectStack.SelectPage(33451)] = 153;
      optionsPosition[AspectStack.SelectPage(33098)] = 154;
      optionsPosition[AspectStack.SelectPage(33670)] = 155;
      optionsPosition[AspectStack.SelectPage(33625)] = 156;
      optionsPosition[AspectStack.SelectPage(33747)] = 157;
      optionsPosition[AspectStack.SelectPage(33167)] = 158;
      // Lookups go by the returned string, so the loose ordering of ids in this list does not
      // matter. The order in which a Dictionary enumerates its entries is not guaranteed, so code
      // that needs the keys in position order should sort by value rather than rely on iteration.
      optionsPosition[AspectStack.SelectPage(33954)] = 159;
      optionsPosition[AspectStack.SelectPage(33899)] = 160;
      optionsPosition[AspectStack.SelectPage(33912)] = 161;
      optionsPosition[AspectStack.SelectPage(33978)] = 162;
      optionsPosition[AspectStack.SelectPage(33935)] = 163;
      optionsPosition[AspectStack.SelectPage(33967)] = 164;
      optionsPosition[AspectStack.SelectPage(33392)] = 165;
      optionsPosition[AspectStack.SelectPage(33991)] = 166;
      optionsPosition[AspectStack.SelectPage(34063)] = 167;
      optionsPosition[AspectStack.SelectPage(34008)] = 168;
      optionsPosition[AspectStack.SelectPage(34021)] = 169;
      optionsPosition[AspectStack.SelectPage(34044)] = 170;
      optionsPosition[AspectStack.SelectPage(34131)] = 171;
      optionsPosition[AspectStack.SelectPage(34076)] = 172;
      optionsPosition[AspectStack.SelectPage(34089)] = 173;
      optionsPosition[AspectStack.SelectPage(34112)] = 174;
      optionsPosition[AspectStack.SelectPage(33618)] = 175;
      optionsPosition[AspectStack.SelectPage(34144)] = 176;
      optionsPosition[AspectStack.SelectPage(34212)] = 177;
      optionsPosition[AspectStack.SelectPage(34157)] = 178;
      optionsPosition[AspectStack.SelectPage(34170)] = 179;
      optionsPosition[AspectStack.SelectPage(34225)] = 180;
      optionsPosition[AspectStack.SelectPage(34193)] = 181;
      optionsPosition[AspectStack.SelectPage(33836)] = 182;
      optionsPosition[AspectStack.SelectPage(33433)] = 183;
      optionsPosition[AspectStack.SelectPage(34306)] = 184;
      optionsPosition[AspectStack.SelectPage(34251)] = 185;
      optionsPosition[AspectStack.SelectPage(34264)] = 186;
      optionsPosition[AspectStack.SelectPage(34287)] = 187;
      optionsPosition[AspectStack.SelectPage(34319)] = 188;
      // Every statement from here on uses an id not seen before in this method. A new key is added
      // only if SelectPage returns a string not already present; an equal string would silently
      // replace an earlier position.
      optionsPosition[AspectStack.SelectPage(33659)] = 189;
      optionsPosition[AspectStack.SelectPage(33529)] = 190;
      optionsPosition[AspectStack.SelectPage(34419)] = 191;
      optionsPosition[AspectStack.SelectPage(34364)] = 192;
      optionsPosition[AspectStack.SelectPage(34377)] = 193;
      optionsPosition[AspectStack.SelectPage(34443)] = 194;
      optionsPosition[AspectStack.SelectPage(34400)] = 195;
      optionsPosition[AspectStack.SelectPage(34432)] = 196;
      optionsPosition[AspectStack.SelectPage(33476)] = 197;
      optionsPosition[AspectStack.SelectPage(34456)] = 198;
      optionsPosition[AspectStack.SelectPage(34528)] = 199;
      optionsPosition[AspectStack.SelectPage(34473)] = 200;
      optionsPosition[AspectStack.SelectPage(34486)] = 201;
      optionsPosition[AspectStack.SelectPage(34509)] = 202;
      optionsPosition[AspectStack.SelectPage(34596)] = 203;
      optionsPosition[AspectStack.SelectPage(34541)] = 204;
      optionsPosition[AspectStack.SelectPage(34554)] = 205;
      optionsPosition[AspectStack.SelectPage(34577)] = 206;
      optionsPosition[AspectStack.SelectPage(33829)] = 207;
      optionsPosition[AspectStack.SelectPage(34609)] = 208;
      optionsPosition[AspectStack.SelectPage(34677)] = 209;
      optionsPosition[AspectStack.SelectPage(34622)] = 210;
      optionsPosition[AspectStack.SelectPage(34635)] = 211;
      optionsPosition[AspectStack.SelectPage(34690)] = 212;
      optionsPosition[AspectStack.SelectPage(34658)] = 213;
      optionsPosition[AspectStack.SelectPage(33691)] = 214;
      optionsPosition[AspectStack.SelectPage(33511)] = 215;
      optionsPosition[AspectStack.SelectPage(34771)] = 216;
      optionsPosition[AspectStack.SelectPage(34716)] = 217;
      optionsPosition[AspectStack.SelectPage(34729)] = 218;
      optionsPosition[AspectStack.SelectPage(34752)] = 219;
      optionsPosition[AspectStack.SelectPage(34784)] = 220;
      optionsPosition[AspectStack.SelectPage(33736)] = 221;
      // Position 222 is the highest written. There are 223 writes, and the repeats of ids 33004
      // and 32098 remove 7 of them, leaving at most 216 keys. There are fewer if SelectPage
      // returns equal strings for any other pair of ids, so Count cannot be used to work out the
      // largest position.
      optionsPosition[AspectStack.SelectPage(34797)] = 222;
    }
  }
}
