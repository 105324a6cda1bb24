/*
 * Builds a lookup table that maps strings returned by DeviceHelper.DisconnectOutline to
 * consecutive integer codes. ExitDialog puts a brand-new Dictionary<string, int> into the static
 * field syncObjectEnabled of QueueSite, then makes 223 indexer writes, giving the values 0 through
 * 222 in line order. Once it returns, a string in the table yields its number through one hash
 * lookup. The method replaces the field's dictionary rather than clearing it, so a second call
 * starts from an empty table, while any reference kept to the earlier dictionary still sees the
 * old entries.
 */
using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class QueueSite : ActivatorCollection
    {
        /// <summary>
        /// Takes no arguments and returns nothing; its only effect is the new table in
        /// syncObjectEnabled. Each key is the string from a DisconnectOutline call with an integer
        /// argument, and each value is that line's position in the list. For example, the first
        /// call (argument 31891) maps its string to 0 and the last (argument 34797) maps its string
        /// to 222. Code that reads the field before this runs sees whatever the field held earlier,
        /// not these entries.
        /// </summary>
        private static void ExitDialog()
        {
            // A new dictionary is made instead of reusing the old one, so no entries from an
            // earlier call carry over. It uses the default string comparer, which is ordinal and
            // case-sensitive, so a lookup must match the produced string exactly. The field is
            // assigned before any entry is written, so other code sees the table while it is still
            // filling.
            syncObjectEnabled = new Dictionary<string, int>();
            // Every entry uses the indexer rather than Add. Unlike Add, the indexer does not throw
            // when the key is already present; it overwrites that key's value. If
            // DisconnectOutline returned null here, the indexer would throw ArgumentNullException,
            // leaving the field holding a partly filled table.
            syncObjectEnabled[DeviceHelper.DisconnectOutline(31891)] = 0;
            // Values rise by one per line whatever the argument is. The arguments do not follow a
            // fixed step: 31891, 31902, 31915 and 31932 differ by 11, 13 and 17, while the values
            // simply go 0, 1, 2, 3.
            syncObjectEnabled[DeviceHelper.DisconnectOutline(31902)] = 1;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(31915)] = 2;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(31932)] = 3;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(31953)] = 4;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(31966)] = 5;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(31981)] = 6;
            // The arguments are not in ascending order: 32770 sits between 31981 and 32021. Each
            // number therefore depends only on where its line sits, not on the size of its
            // argument. Moving a line shifts the value of every key written after the point it
            // leaves or joins.
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32770)] = 7;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32021)] = 8;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32040)] = 9;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32061)] = 10;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32078)] = 11;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32087)] = 12;
            // Argument 32098 is used again further down, where it is given 140. If both calls
            // return the same string, that later write replaces this 13, so the key ends mapped to
            // 140 and no key keeps 13.
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32098)] = 13;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32111)] = 14;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32124)] = 15;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32135)] = 16;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32144)] = 17;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32151)] = 18;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32158)] = 19;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32169)] = 20;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32178)] = 21;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32187)] = 22;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32194)] = 23;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32205)] = 24;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32216)] = 25;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32225)] = 26;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32236)] = 27;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32255)] = 28;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32264)] = 29;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32275)] = 30;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32290)] = 31;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32307)] = 32;
            // From 32312 to 32330 the arguments step by exactly 3. The step is broken by far lower
            // arguments such as 166 and 163, and later by 33192, 30634 and 31032. The values
            // ignore all of this and keep counting lines.
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32312)] = 33;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32315)] = 34;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32318)] = 35;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32321)] = 36;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32324)] = 37;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32327)] = 38;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32330)] = 39;
            // Argument 166 is far below its neighbours, yet its entry still takes the next number
            // in sequence, 40. The count never skips at such breaks.
            syncObjectEnabled[DeviceHelper.DisconnectOutline(166)] = 40;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32333)] = 41;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32336)] = 42;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32339)] = 43;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32342)] = 44;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32345)] = 45;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32348)] = 46;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32351)] = 47;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32354)] = 48;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32357)] = 49;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32360)] = 50;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32363)] = 51;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32366)] = 52;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32369)] = 53;
            // Argument 163 is another low one; its entry takes 54, one more than the line above.
            syncObjectEnabled[DeviceHelper.DisconnectOutline(163)] = 54;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32372)] = 55;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32375)] = 56;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32378)] = 57;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32381)] = 58;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32384)] = 59;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32407)] = 60;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32426)] = 61;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32451)] = 62;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32474)] = 63;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33192)] = 64;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32514)] = 65;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32517)] = 66;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32520)] = 67;
            // Arguments 30634 here and 31032 three lines down fall below the surrounding range,
            // but they still receive 68 and 71 in line order.
            syncObjectEnabled[DeviceHelper.DisconnectOutline(30634)] = 68;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32523)] = 69;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32526)] = 70;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(31032)] = 71;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32529)] = 72;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32532)] = 73;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32535)] = 74;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32538)] = 75;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32541)] = 76;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32544)] = 77;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32547)] = 78;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32550)] = 79;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32553)] = 80;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32556)] = 81;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32559)] = 82;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32562)] = 83;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32565)] = 84;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32568)] = 85;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32571)] = 86;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32574)] = 87;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32577)] = 88;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32580)] = 89;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32583)] = 90;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32586)] = 91;
            // From here the arguments no longer keep a steady step and rise and fall irregularly.
            // Only line position sets each value.
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32605)] = 92;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32612)] = 93;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32633)] = 94;
            // First of seven writes with argument 33004, given 95, 97, 109, 111, 112, 117 and 125
            // in turn. If the call returns the same string each time, each write replaces the
            // previous value. The key then ends mapped to 125, and 95, 97, 109, 111, 112 and 117
            // are left with no key.
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33004)] = 95;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(38978)] = 96;
            // Second use of 33004; through the indexer this overwrites the 95 written two lines up
            // with 97 instead of adding an entry.
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33004)] = 97;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33017)] = 98;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32725)] = 99;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33046)] = 100;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33127)] = 101;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32924)] = 102;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32937)] = 103;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33214)] = 104;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33144)] = 105;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34238)] = 106;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32845)] = 107;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33446)] = 108;
            // Third use of 33004, overwriting the value with 109.
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33004)] = 109;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34351)] = 110;
            // Fourth and fifth uses of 33004 come back to back, setting the value to 111 and then
            // at once to 112.
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33004)] = 111;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33004)] = 112;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32495)] = 113;
            // Argument 32000 falls back into the lower range seen near the top, but it still gets
            // the next number, 114.
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32000)] = 114;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32793)] = 115;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33071)] = 116;
            // Sixth use of 33004; the value becomes 117.
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33004)] = 117;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32911)] = 118;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33379)] = 119;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33235)] = 120;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33599)] = 121;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34703)] = 122;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32872)] = 123;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33524)] = 124;
            // Seventh and last use of 33004. If all seven calls return equal strings, 125 is the
            // value that key keeps, so moving or deleting this line changes what a lookup of that
            // key returns.
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33004)] = 125;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34816)] = 126;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34332)] = 127;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32654)] = 128;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32675)] = 129;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32684)] = 130;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32753)] = 131;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32718)] = 132;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33704)] = 133;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32738)] = 134;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33289)] = 135;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33880)] = 136;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33397)] = 137;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32818)] = 138;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33573)] = 139;
            // Second use of 32098, first written with 13 near the top. As the later write, this
            // one wins, so a lookup of that key gives 140.
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32098)] = 140;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33797)] = 141;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33246)] = 142;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33723)] = 143;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33640)] = 144;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33774)] = 145;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33853)] = 146;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33203)] = 147;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33594)] = 148;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32985)] = 149;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(32956)] = 150;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33315)] = 151;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33550)] = 152;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33451)] = 153;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33098)] = 154;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33670)] = 155;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33625)] = 156;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33747)] = 157;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33167)] = 158;
            // The arguments from here to the end mostly fall between about 33400 and 34800. They
            // come out of order, for example 33954 before 33899, and the values still only count
            // lines.
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33954)] = 159;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33899)] = 160;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33912)] = 161;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33978)] = 162;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33935)] = 163;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33967)] = 164;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33392)] = 165;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33991)] = 166;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34063)] = 167;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34008)] = 168;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34021)] = 169;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34044)] = 170;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34131)] = 171;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34076)] = 172;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34089)] = 173;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34112)] = 174;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33618)] = 175;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34144)] = 176;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34212)] = 177;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34157)] = 178;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34170)] = 179;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34225)] = 180;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34193)] = 181;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33836)] = 182;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33433)] = 183;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34306)] = 184;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34251)] = 185;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34264)] = 186;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34287)] = 187;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34319)] = 188;
            // Arguments here such as 33659 and 33529 drop back below their neighbours. As
            // everywhere else, the value is the next count, 189 and 190.
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33659)] = 189;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33529)] = 190;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34419)] = 191;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34364)] = 192;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34377)] = 193;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34443)] = 194;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34400)] = 195;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34432)] = 196;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33476)] = 197;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34456)] = 198;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34528)] = 199;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34473)] = 200;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34486)] = 201;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34509)] = 202;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34596)] = 203;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34541)] = 204;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34554)] = 205;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34577)] = 206;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33829)] = 207;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34609)] = 208;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34677)] = 209;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34622)] = 210;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34635)] = 211;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34690)] = 212;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34658)] = 213;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33691)] = 214;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33511)] = 215;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34771)] = 216;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34716)] = 217;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34729)] = 218;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34752)] = 219;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34784)] = 220;
            syncObjectEnabled[DeviceHelper.DisconnectOutline(33736)] = 221;
            // Last entry, value 222. There are 223 writes. If repeated arguments return equal
            // strings, seven of those writes land on keys already present, so the table ends with
            // at most 216 keys. A line added after this one gets 223 only if that number is
            // written by hand, because nothing computes the values.
            syncObjectEnabled[DeviceHelper.DisconnectOutline(34797)] = 222;
        }
    }
}
