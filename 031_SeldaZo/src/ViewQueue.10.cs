/*
 * Builds a shared lookup from strings returned by CommandResolver.OrderProcess to the integers 0
 * through 222, handed out in line order. AddResource creates a new Dictionary and fills it with
 * one long run of indexer assignments. Each call replaces whatever map optionsAvailable held
 * before rather than adding to it. The number stored for a key is its position in the run, except
 * where a later line produces the same key and overwrites the earlier number. Code that reads
 * optionsAvailable sees this content only after AddResource has run.
 */
using System.Collections.Generic;
using System.Windows;

namespace SeldaZo
{
    internal partial class ViewQueue : DialogLayout
    {
        /// <summary>
        /// Static and parameterless, so it reads no instance state of ViewQueue. Its whole effect
        /// is reassigning the static optionsAvailable field, and every ViewQueue instance sees the
        /// new map at once. Calling it twice costs a second full rebuild but gives the same
        /// content, as long as OrderProcess returns the same strings for the same arguments.
        /// </summary>
        private static void AddResource()
        {
            // A fresh instance is created instead of clearing the old one, so each call starts
            // from empty and never merges with earlier entries. Any reference to the previous
            // dictionary taken before this line keeps the old contents. No comparer is passed, so
            // keys match by the default string equality, which is ordinal and case-sensitive;
            // strings differing only in letter case become separate keys.
            optionsAvailable = new Dictionary<string, int>();
            // Indexer assignment, unlike Dictionary.Add, does not throw on a key that is already
            // present; it replaces the stored value. The order of these lines therefore decides
            // the result for repeated keys. A null key from OrderProcess would make the indexer
            // throw ArgumentNullException and leave the map partly filled, because the field was
            // already assigned the new dictionary on the line above.
            optionsAvailable[CommandResolver.OrderProcess(31891)] = 0;
            // Argument 32098 is passed here with value 13 and again further down with value 140.
            // If OrderProcess gives the same string both times, that later line overwrites this
            // one: the key ends up mapped to 140, and 13 is left with no key that returns it.
            optionsAvailable[CommandResolver.OrderProcess(31902)] = 1;
            optionsAvailable[CommandResolver.OrderProcess(31915)] = 2;
            optionsAvailable[CommandResolver.OrderProcess(31932)] = 3;
            optionsAvailable[CommandResolver.OrderProcess(31953)] = 4;
            optionsAvailable[CommandResolver.OrderProcess(31966)] = 5;
            optionsAvailable[CommandResolver.OrderProcess(31981)] = 6;
            // Values follow line order, not argument order. 32770 sits between 31981 and 32021 in
            // the listing, is larger than both, and still gets 7, the next number after 6. Sorting
            // these lines by argument would renumber every key that moves.
            optionsAvailable[CommandResolver.OrderProcess(32770)] = 7;
            optionsAvailable[CommandResolver.OrderProcess(32021)] = 8;
            optionsAvailable[CommandResolver.OrderProcess(32040)] = 9;
            optionsAvailable[CommandResolver.OrderProcess(32061)] = 10;
            optionsAvailable[CommandResolver.OrderProcess(32078)] = 11;
            optionsAvailable[CommandResolver.OrderProcess(32087)] = 12;
            optionsAvailable[CommandResolver.OrderProcess(32098)] = 13;
            optionsAvailable[CommandResolver.OrderProcess(32111)] = 14;
            optionsAvailable[CommandResolver.OrderProcess(32124)] = 15;
            optionsAvailable[CommandResolver.OrderProcess(32135)] = 16;
            optionsAvailable[CommandResolver.OrderProcess(32144)] = 17;
            optionsAvailable[CommandResolver.OrderProcess(32151)] = 18;
            optionsAvailable[CommandResolver.OrderProcess(32158)] = 19;
            optionsAvailable[CommandResolver.OrderProcess(32169)] = 20;
            optionsAvailable[CommandResolver.OrderProcess(32178)] = 21;
            optionsAvailable[CommandResolver.OrderProcess(32187)] = 22;
            optionsAvailable[CommandResolver.OrderProcess(32194)] = 23;
            optionsAvailable[CommandResolver.OrderProcess(32205)] = 24;
            optionsAvailable[CommandResolver.OrderProcess(32216)] = 25;
            optionsAvailable[CommandResolver.OrderProcess(32225)] = 26;
            optionsAvailable[CommandResolver.OrderProcess(32236)] = 27;
            optionsAvailable[CommandResolver.OrderProcess(32255)] = 28;
            optionsAvailable[CommandResolver.OrderProcess(32264)] = 29;
            optionsAvailable[CommandResolver.OrderProcess(32275)] = 30;
            optionsAvailable[CommandResolver.OrderProcess(32290)] = 31;
            optionsAvailable[CommandResolver.OrderProcess(32307)] = 32;
            optionsAvailable[CommandResolver.OrderProcess(32312)] = 33;
            optionsAvailable[CommandResolver.OrderProcess(32315)] = 34;
            optionsAvailable[CommandResolver.OrderProcess(32318)] = 35;
            optionsAvailable[CommandResolver.OrderProcess(32321)] = 36;
            optionsAvailable[CommandResolver.OrderProcess(32324)] = 37;
            optionsAvailable[CommandResolver.OrderProcess(32327)] = 38;
            optionsAvailable[CommandResolver.OrderProcess(32330)] = 39;
            // The argument 166 here, and 163 further down, lie far below the surrounding run near
            // 32330, yet the value still just counts on. This key gets 40 because it follows the
            // entry for 39, whatever its argument is.
            optionsAvailable[CommandResolver.OrderProcess(166)] = 40;
            optionsAvailable[CommandResolver.OrderProcess(32333)] = 41;
            optionsAvailable[CommandResolver.OrderProcess(32336)] = 42;
            optionsAvailable[CommandResolver.OrderProcess(32339)] = 43;
            optionsAvailable[CommandResolver.OrderProcess(32342)] = 44;
            optionsAvailable[CommandResolver.OrderProcess(32345)] = 45;
            optionsAvailable[CommandResolver.OrderProcess(32348)] = 46;
            optionsAvailable[CommandResolver.OrderProcess(32351)] = 47;
            optionsAvailable[CommandResolver.OrderProcess(32354)] = 48;
            optionsAvailable[CommandResolver.OrderProcess(32357)] = 49;
            optionsAvailable[CommandResolver.OrderProcess(32360)] = 50;
            optionsAvailable[CommandResolver.OrderProcess(32363)] = 51;
            optionsAvailable[CommandResolver.OrderProcess(32366)] = 52;
            optionsAvailable[CommandResolver.OrderProcess(32369)] = 53;
            optionsAvailable[CommandResolver.OrderProcess(163)] = 54;
            optionsAvailable[CommandResolver.OrderProcess(32372)] = 55;
            optionsAvailable[CommandResolver.OrderProcess(32375)] = 56;
            optionsAvailable[CommandResolver.OrderProcess(32378)] = 57;
            optionsAvailable[CommandResolver.OrderProcess(32381)] = 58;
            optionsAvailable[CommandResolver.OrderProcess(32384)] = 59;
            optionsAvailable[CommandResolver.OrderProcess(32407)] = 60;
            optionsAvailable[CommandResolver.OrderProcess(32426)] = 61;
            optionsAvailable[CommandResolver.OrderProcess(32451)] = 62;
            optionsAvailable[CommandResolver.OrderProcess(32474)] = 63;
            optionsAvailable[CommandResolver.OrderProcess(33192)] = 64;
            optionsAvailable[CommandResolver.OrderProcess(32514)] = 65;
            optionsAvailable[CommandResolver.OrderProcess(32517)] = 66;
            optionsAvailable[CommandResolver.OrderProcess(32520)] = 67;
            // Arguments such as 30634 here, and 31032 and 38978 below, are handled the same as
            // their neighbours. The value is 68 because this is the sixty-ninth assignment
            // counting from 0.
            optionsAvailable[CommandResolver.OrderProcess(30634)] = 68;
            optionsAvailable[CommandResolver.OrderProcess(32523)] = 69;
            optionsAvailable[CommandResolver.OrderProcess(32526)] = 70;
            optionsAvailable[CommandResolver.OrderProcess(31032)] = 71;
            optionsAvailable[CommandResolver.OrderProcess(32529)] = 72;
            optionsAvailable[CommandResolver.OrderProcess(32532)] = 73;
            optionsAvailable[CommandResolver.OrderProcess(32535)] = 74;
            optionsAvailable[CommandResolver.OrderProcess(32538)] = 75;
            optionsAvailable[CommandResolver.OrderProcess(32541)] = 76;
            optionsAvailable[CommandResolver.OrderProcess(32544)] = 77;
            optionsAvailable[CommandResolver.OrderProcess(32547)] = 78;
            optionsAvailable[CommandResolver.OrderProcess(32550)] = 79;
            optionsAvailable[CommandResolver.OrderProcess(32553)] = 80;
            optionsAvailable[CommandResolver.OrderProcess(32556)] = 81;
            optionsAvailable[CommandResolver.OrderProcess(32559)] = 82;
            optionsAvailable[CommandResolver.OrderProcess(32562)] = 83;
            optionsAvailable[CommandResolver.OrderProcess(32565)] = 84;
            optionsAvailable[CommandResolver.OrderProcess(32568)] = 85;
            optionsAvailable[CommandResolver.OrderProcess(32571)] = 86;
            optionsAvailable[CommandResolver.OrderProcess(32574)] = 87;
            optionsAvailable[CommandResolver.OrderProcess(32577)] = 88;
            optionsAvailable[CommandResolver.OrderProcess(32580)] = 89;
            optionsAvailable[CommandResolver.OrderProcess(32583)] = 90;
            optionsAvailable[CommandResolver.OrderProcess(32586)] = 91;
            optionsAvailable[CommandResolver.OrderProcess(32605)] = 92;
            optionsAvailable[CommandResolver.OrderProcess(32612)] = 93;
            optionsAvailable[CommandResolver.OrderProcess(32633)] = 94;
            // Argument 33004 first appears here with value 95 and recurs with 97, 109, 111, 112,
            // 117 and 125. If OrderProcess is repeatable, each repeat reassigns the same key. When
            // the method ends only 125 survives, and the numbers 95, 97, 109, 111, 112 and 117
            // cannot be reached through this key.
            optionsAvailable[CommandResolver.OrderProcess(33004)] = 95;
            optionsAvailable[CommandResolver.OrderProcess(38978)] = 96;
            optionsAvailable[CommandResolver.OrderProcess(33004)] = 97;
            optionsAvailable[CommandResolver.OrderProcess(33017)] = 98;
            optionsAvailable[CommandResolver.OrderProcess(32725)] = 99;
            optionsAvailable[CommandResolver.OrderProcess(33046)] = 100;
            optionsAvailable[CommandResolver.OrderProcess(33127)] = 101;
            optionsAvailable[CommandResolver.OrderProcess(32924)] = 102;
            optionsAvailable[CommandResolver.OrderProcess(32937)] = 103;
            optionsAvailable[CommandResolver.OrderProcess(33214)] = 104;
            optionsAvailable[CommandResolver.OrderProcess(33144)] = 105;
            optionsAvailable[CommandResolver.OrderProcess(34238)] = 106;
            optionsAvailable[CommandResolver.OrderProcess(32845)] = 107;
            optionsAvailable[CommandResolver.OrderProcess(33446)] = 108;
            optionsAvailable[CommandResolver.OrderProcess(33004)] = 109;
            optionsAvailable[CommandResolver.OrderProcess(34351)] = 110;
            optionsAvailable[CommandResolver.OrderProcess(33004)] = 111;
            optionsAvailable[CommandResolver.OrderProcess(33004)] = 112;
            optionsAvailable[CommandResolver.OrderProcess(32495)] = 113;
            optionsAvailable[CommandResolver.OrderProcess(32000)] = 114;
            optionsAvailable[CommandResolver.OrderProcess(32793)] = 115;
            optionsAvailable[CommandResolver.OrderProcess(33071)] = 116;
            optionsAvailable[CommandResolver.OrderProcess(33004)] = 117;
            optionsAvailable[CommandResolver.OrderProcess(32911)] = 118;
            optionsAvailable[CommandResolver.OrderProcess(33379)] = 119;
            optionsAvailable[CommandResolver.OrderProcess(33235)] = 120;
            optionsAvailable[CommandResolver.OrderProcess(33599)] = 121;
            optionsAvailable[CommandResolver.OrderProcess(34703)] = 122;
            optionsAvailable[CommandResolver.OrderProcess(32872)] = 123;
            optionsAvailable[CommandResolver.OrderProcess(33524)] = 124;
            // This is the last assignment for argument 33004, so 125 is the value that key keeps.
            // Moving any earlier 33004 line below this one would change the stored number to that
            // line's value. Deleting this line would leave 117 as the stored value instead.
            optionsAvailable[CommandResolver.OrderProcess(33004)] = 125;
            optionsAvailable[CommandResolver.OrderProcess(34816)] = 126;
            optionsAvailable[CommandResolver.OrderProcess(34332)] = 127;
            optionsAvailable[CommandResolver.OrderProcess(32654)] = 128;
            optionsAvailable[CommandResolver.OrderProcess(32675)] = 129;
            optionsAvailable[CommandResolver.OrderProcess(32684)] = 130;
            optionsAvailable[CommandResolver.OrderProcess(32753)] = 131;
            optionsAvailable[CommandResolver.OrderProcess(32718)] = 132;
            optionsAvailable[CommandResolver.OrderProcess(33704)] = 133;
            optionsAvailable[CommandResolver.OrderProcess(32738)] = 134;
            optionsAvailable[CommandResolver.OrderProcess(33289)] = 135;
            optionsAvailable[CommandResolver.OrderProcess(33880)] = 136;
            optionsAvailable[CommandResolver.OrderProcess(33397)] = 137;
            optionsAvailable[CommandResolver.OrderProcess(32818)] = 138;
            optionsAvailable[CommandResolver.OrderProcess(33573)] = 139;
            // Second use of argument 32098. Because this line runs after the one that assigned 13,
            // its 140 replaces that value for the same key. Swapping the two lines would store 13
            // instead.
            optionsAvailable[CommandResolver.OrderProcess(32098)] = 140;
            optionsAvailable[CommandResolver.OrderProcess(33797)] = 141;
            optionsAvailable[CommandResolver.OrderProcess(33246)] = 142;
            optionsAvailable[CommandResolver.OrderProcess(33723)] = 143;
            optionsAvailable[CommandResolver.OrderProcess(33640)] = 144;
            optionsAvailable[CommandResolver.OrderProcess(33774)] = 145;
            optionsAvailable[CommandResolver.OrderProcess(33853)] = 146;
            optionsAvailable[CommandResolver.OrderProcess(33203)] = 147;
            optionsAvailable[CommandResolver.OrderProcess(33594)] = 148;
            optionsAvailable[CommandResolver.OrderProcess(32985)] = 149;
            optionsAvailable[CommandResolver.OrderProcess(32956)] = 150;
            optionsAvailable[CommandResolver.OrderProcess(33315)] = 151;
            optionsAvailable[CommandResolver.OrderProcess(33550)] = 152;
            optionsAvailable[CommandResolver.OrderProcess(33451)] = 153;
            optionsAvailable[CommandResolver.OrderProcess(33098)] = 154;
            optionsAvailable[CommandResolver.OrderProcess(33670)] = 155;
            optionsAvailable[CommandResolver.OrderProcess(33625)] = 156;
            optionsAvailable[CommandResolver.OrderProcess(33747)] = 157;
            optionsAvailable[CommandResolver.OrderProcess(33167)] = 158;
            optionsAvailable[CommandResolver.OrderProcess(33954)] = 159;
            optionsAvailable[CommandResolver.OrderProcess(33899)] = 160;
            optionsAvailable[CommandResolver.OrderProcess(33912)] = 161;
            optionsAvailable[CommandResolver.OrderProcess(33978)] = 162;
            optionsAvailable[CommandResolver.OrderProcess(33935)] = 163;
            optionsAvailable[CommandResolver.OrderProcess(33967)] = 164;
            optionsAvailable[CommandResolver.OrderProcess(33392)] = 165;
            optionsAvailable[CommandResolver.OrderProcess(33991)] = 166;
            optionsAvailable[CommandResolver.OrderProcess(34063)] = 167;
            optionsAvailable[CommandResolver.OrderProcess(34008)] = 168;
            optionsAvailable[CommandResolver.OrderProcess(34021)] = 169;
            optionsAvailable[CommandResolver.OrderProcess(34044)] = 170;
            optionsAvailable[CommandResolver.OrderProcess(34131)] = 171;
            optionsAvailable[CommandResolver.OrderProcess(34076)] = 172;
            optionsAvailable[CommandResolver.OrderProcess(34089)] = 173;
            optionsAvailable[CommandResolver.OrderProcess(34112)] = 174;
            optionsAvailable[CommandResolver.OrderProcess(33618)] = 175;
            optionsAvailable[CommandResolver.OrderProcess(34144)] = 176;
            optionsAvailable[CommandResolver.OrderProcess(34212)] = 177;
            optionsAvailable[CommandResolver.OrderProcess(34157)] = 178;
            optionsAvailable[CommandResolver.OrderProcess(34170)] = 179;
            optionsAvailable[CommandResolver.OrderProcess(34225)] = 180;
            optionsAvailable[CommandResolver.OrderProcess(34193)] = 181;
            optionsAvailable[CommandResolver.OrderProcess(33836)] = 182;
            optionsAvailable[CommandResolver.OrderProcess(33433)] = 183;
            optionsAvailable[CommandResolver.OrderProcess(34306)] = 184;
            optionsAvailable[CommandResolver.OrderProcess(34251)] = 185;
            optionsAvailable[CommandResolver.OrderProcess(34264)] = 186;
            optionsAvailable[CommandResolver.OrderProcess(34287)] = 187;
            optionsAvailable[CommandResolver.OrderProcess(34319)] = 188;
            optionsAvailable[CommandResolver.OrderProcess(33659)] = 189;
            optionsAvailable[CommandResolver.OrderProcess(33529)] = 190;
            optionsAvailable[CommandResolver.OrderProcess(34419)] = 191;
            optionsAvailable[CommandResolver.OrderProcess(34364)] = 192;
            optionsAvailable[CommandResolver.OrderProcess(34377)] = 193;
            optionsAvailable[CommandResolver.OrderProcess(34443)] = 194;
            optionsAvailable[CommandResolver.OrderProcess(34400)] = 195;
            optionsAvailable[CommandResolver.OrderProcess(34432)] = 196;
            optionsAvailable[CommandResolver.OrderProcess(33476)] = 197;
            optionsAvailable[CommandResolver.OrderProcess(34456)] = 198;
            optionsAvailable[CommandResolver.OrderProcess(34528)] = 199;
            optionsAvailable[CommandResolver.OrderProcess(34473)] = 200;
            optionsAvailable[CommandResolver.OrderProcess(34486)] = 201;
            optionsAvailable[CommandResolver.OrderProcess(34509)] = 202;
            optionsAvailable[CommandResolver.OrderProcess(34596)] = 203;
            optionsAvailable[CommandResolver.OrderProcess(34541)] = 204;
            optionsAvailable[CommandResolver.OrderProcess(34554)] = 205;
            optionsAvailable[CommandResolver.OrderProcess(34577)] = 206;
            optionsAvailable[CommandResolver.OrderProcess(33829)] = 207;
            optionsAvailable[CommandResolver.OrderProcess(34609)] = 208;
            optionsAvailable[CommandResolver.OrderProcess(34677)] = 209;
            optionsAvailable[CommandResolver.OrderProcess(34622)] = 210;
            optionsAvailable[CommandResolver.OrderProcess(34635)] = 211;
            optionsAvailable[CommandResolver.OrderProcess(34690)] = 212;
            optionsAvailable[CommandResolver.OrderProcess(34658)] = 213;
            optionsAvailable[CommandResolver.OrderProcess(33691)] = 214;
            optionsAvailable[CommandResolver.OrderProcess(33511)] = 215;
            optionsAvailable[CommandResolver.OrderProcess(34771)] = 216;
            optionsAvailable[CommandResolver.OrderProcess(34716)] = 217;
            optionsAvailable[CommandResolver.OrderProcess(34729)] = 218;
            optionsAvailable[CommandResolver.OrderProcess(34752)] = 219;
            optionsAvailable[CommandResolver.OrderProcess(34784)] = 220;
            optionsAvailable[CommandResolver.OrderProcess(33736)] = 221;
            // This is the last of 223 assignments, covering 0 through 222. Suppose OrderProcess
            // returns equal strings for equal arguments. The six extra uses of 33004 and the extra
            // use of 32098 then collapse into existing keys, so the map holds at most 216 entries.
            // As a result, optionsAvailable.Count need not equal the highest value plus one. A new
            // line appended after this one continues the count at 223 and keeps every earlier
            // value unchanged. Inserting a line in the middle, by contrast, is not renumbered
            // automatically: later values must be shifted by hand, or two keys will share a
            // number.
            optionsAvailable[CommandResolver.OrderProcess(34797)] = 222;
        }
    }
}
