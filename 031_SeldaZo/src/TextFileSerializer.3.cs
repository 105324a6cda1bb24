/*
 * Builds a string-to-integer lookup in the shared windowCollection. The static ExitAddin method
 * discards any earlier map, creates a new Dictionary<string,int>, and makes 223 indexer
 * assignments. Each assignment keys the string that StubSettings.RegisterTemplate returns for a
 * fixed number to that line's position in the sequence, counting from 0 to 222. Because every
 * write goes through the indexer, a key produced more than once keeps only its last position, so
 * the map can end up with fewer than 223 entries. Code that reads windowCollection sees these
 * entries only after this method has run.
 */
using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class TextFileSerializer : AspectOptions
    {
        /// <summary>
        /// Takes no arguments and returns nothing. Its visible effect is the rebuilt
        /// windowCollection, plus whatever each RegisterTemplate call does. Because the method is
        /// static, it works on class-level state shared by every instance. Calling it a second time
        /// throws away the first map and repeats all 223 calls rather than adding to what was
        /// there.
        /// </summary>
        static void ExitAddin()
        {
            // The new dictionary is assigned before any entries go in, so entries from an earlier
            // call never carry over. Code that kept a reference to the old instance still sees the
            // old contents. The field points at the new, empty map from this line on, so an
            // exception from any later line leaves windowCollection holding only the entries
            // written before it. With no comparer passed, keys are compared by ordinal,
            // case-sensitive string equality.
            windowCollection = new Dictionary<string, int>();


            // Each line follows one pattern: the string RegisterTemplate returns is the key, and
            // the stored value is the line's position in the sequence, not the number passed in.
            // Here that value is 0, the next line stores 1, and each line stores one more. Indexer
            // assignment, unlike Add, does not throw when the key already exists; it replaces the
            // old value. A null key throws ArgumentNullException.
            windowCollection[StubSettings.RegisterTemplate(31891)] = 0;

            windowCollection[StubSettings.RegisterTemplate(31902)] = 1;

            windowCollection[StubSettings.RegisterTemplate(31915)] = 2;

            windowCollection[StubSettings.RegisterTemplate(31932)] = 3;

            windowCollection[StubSettings.RegisterTemplate(31953)] = 4;

            windowCollection[StubSettings.RegisterTemplate(31966)] = 5;

            windowCollection[StubSettings.RegisterTemplate(31981)] = 6;

            // The arguments are not in ascending order. 32770 sits between 31981 and 32021, and
            // the string for 32770 gets 7 because this is the eighth assignment. Reordering these
            // lines would therefore change the values that readers of the map get.
            windowCollection[StubSettings.RegisterTemplate(32770)] = 7;

            windowCollection[StubSettings.RegisterTemplate(32021)] = 8;

            windowCollection[StubSettings.RegisterTemplate(32040)] = 9;

            windowCollection[StubSettings.RegisterTemplate(32061)] = 10;

            windowCollection[StubSettings.RegisterTemplate(32078)] = 11;

            windowCollection[StubSettings.RegisterTemplate(32087)] = 12;

            windowCollection[StubSettings.RegisterTemplate(32098)] = 13;

            windowCollection[StubSettings.RegisterTemplate(32111)] = 14;

            windowCollection[StubSettings.RegisterTemplate(32124)] = 15;

            windowCollection[StubSettings.RegisterTemplate(32135)] = 16;

            windowCollection[StubSettings.RegisterTemplate(32144)] = 17;

            windowCollection[StubSettings.RegisterTemplate(32151)] = 18;

            windowCollection[StubSettings.RegisterTemplate(32158)] = 19;

            windowCollection[StubSettings.RegisterTemplate(32169)] = 20;

            windowCollection[StubSettings.RegisterTemplate(32178)] = 21;

            windowCollection[StubSettings.RegisterTemplate(32187)] = 22;

            windowCollection[StubSettings.RegisterTemplate(32194)] = 23;

            windowCollection[StubSettings.RegisterTemplate(32205)] = 24;

            windowCollection[StubSettings.RegisterTemplate(32216)] = 25;

            windowCollection[StubSettings.RegisterTemplate(32225)] = 26;

            windowCollection[StubSettings.RegisterTemplate(32236)] = 27;

            windowCollection[StubSettings.RegisterTemplate(32255)] = 28;

            windowCollection[StubSettings.RegisterTemplate(32264)] = 29;

            windowCollection[StubSettings.RegisterTemplate(32275)] = 30;

            windowCollection[StubSettings.RegisterTemplate(32290)] = 31;

            windowCollection[StubSettings.RegisterTemplate(32307)] = 32;

            windowCollection[StubSettings.RegisterTemplate(32312)] = 33;

            windowCollection[StubSettings.RegisterTemplate(32315)] = 34;

            windowCollection[StubSettings.RegisterTemplate(32318)] = 35;

            windowCollection[StubSettings.RegisterTemplate(32321)] = 36;

            windowCollection[StubSettings.RegisterTemplate(32324)] = 37;

            windowCollection[StubSettings.RegisterTemplate(32327)] = 38;

            windowCollection[StubSettings.RegisterTemplate(32330)] = 39;

            // The argument 166 falls far outside its neighbours, but the rule is unchanged:
            // whatever string it yields is stored with 40, its position.
            windowCollection[StubSettings.RegisterTemplate(166)] = 40;

            windowCollection[StubSettings.RegisterTemplate(32333)] = 41;

            windowCollection[StubSettings.RegisterTemplate(32336)] = 42;

            windowCollection[StubSettings.RegisterTemplate(32339)] = 43;

            windowCollection[StubSettings.RegisterTemplate(32342)] = 44;

            windowCollection[StubSettings.RegisterTemplate(32345)] = 45;

            windowCollection[StubSettings.RegisterTemplate(32348)] = 46;

            windowCollection[StubSettings.RegisterTemplate(32351)] = 47;

            windowCollection[StubSettings.RegisterTemplate(32354)] = 48;

            windowCollection[StubSettings.RegisterTemplate(32357)] = 49;

            windowCollection[StubSettings.RegisterTemplate(32360)] = 50;

            windowCollection[StubSettings.RegisterTemplate(32363)] = 51;

            windowCollection[StubSettings.RegisterTemplate(32366)] = 52;

            windowCollection[StubSettings.RegisterTemplate(32369)] = 53;

            // Position 54 goes with the argument 163, following the same rule as the line with
            // 166. Argument size plays no part in the stored value.
            windowCollection[StubSettings.RegisterTemplate(163)] = 54;

            windowCollection[StubSettings.RegisterTemplate(32372)] = 55;

            windowCollection[StubSettings.RegisterTemplate(32375)] = 56;

            windowCollection[StubSettings.RegisterTemplate(32378)] = 57;

            windowCollection[StubSettings.RegisterTemplate(32381)] = 58;

            windowCollection[StubSettings.RegisterTemplate(32384)] = 59;

            windowCollection[StubSettings.RegisterTemplate(32407)] = 60;

            windowCollection[StubSettings.RegisterTemplate(32426)] = 61;

            windowCollection[StubSettings.RegisterTemplate(32451)] = 62;

            windowCollection[StubSettings.RegisterTemplate(32474)] = 63;

            // 33192 breaks the run of rising arguments around it. It still gets 64, its place in
            // the sequence, as every line does.
            windowCollection[StubSettings.RegisterTemplate(33192)] = 64;

            windowCollection[StubSettings.RegisterTemplate(32514)] = 65;

            windowCollection[StubSettings.RegisterTemplate(32517)] = 66;

            windowCollection[StubSettings.RegisterTemplate(32520)] = 67;

            // 30634, like 31032 a few lines on, is lower than the surrounding arguments. It takes
            // 68 by position alone.
            windowCollection[StubSettings.RegisterTemplate(30634)] = 68;

            windowCollection[StubSettings.RegisterTemplate(32523)] = 69;

            windowCollection[StubSettings.RegisterTemplate(32526)] = 70;

            windowCollection[StubSettings.RegisterTemplate(31032)] = 71;

            windowCollection[StubSettings.RegisterTemplate(32529)] = 72;

            windowCollection[StubSettings.RegisterTemplate(32532)] = 73;

            windowCollection[StubSettings.RegisterTemplate(32535)] = 74;

            windowCollection[StubSettings.RegisterTemplate(32538)] = 75;

            windowCollection[StubSettings.RegisterTemplate(32541)] = 76;

            windowCollection[StubSettings.RegisterTemplate(32544)] = 77;

            windowCollection[StubSettings.RegisterTemplate(32547)] = 78;

            windowCollection[StubSettings.RegisterTemplate(32550)] = 79;

            windowCollection[StubSettings.RegisterTemplate(32553)] = 80;

            windowCollection[StubSettings.RegisterTemplate(32556)] = 81;

            windowCollection[StubSettings.RegisterTemplate(32559)] = 82;

            windowCollection[StubSettings.RegisterTemplate(32562)] = 83;

            windowCollection[StubSettings.RegisterTemplate(32565)] = 84;

            windowCollection[StubSettings.RegisterTemplate(32568)] = 85;

            windowCollection[StubSettings.RegisterTemplate(32571)] = 86;

            windowCollection[StubSettings.RegisterTemplate(32574)] = 87;

            windowCollection[StubSettings.RegisterTemplate(32577)] = 88;

            windowCollection[StubSettings.RegisterTemplate(32580)] = 89;

            windowCollection[StubSettings.RegisterTemplate(32583)] = 90;

            windowCollection[StubSettings.RegisterTemplate(32586)] = 91;

            windowCollection[StubSettings.RegisterTemplate(32605)] = 92;

            windowCollection[StubSettings.RegisterTemplate(32612)] = 93;

            windowCollection[StubSettings.RegisterTemplate(32633)] = 94;


            // From here on, the argument 33004 is passed several times, with the values 95, 97,
            // 109, 111, 112, 117 and 125. If RegisterTemplate returns equal strings for equal
            // arguments, each of these writes replaces the one before. That key then ends up
            // mapped to 125, and the earlier six values are no longer held by it.
            windowCollection[StubSettings.RegisterTemplate(33004)] = 95;

            // 38978 is the largest argument in the list. Its string is stored with 96, between two
            // writes for 33004.
            windowCollection[StubSettings.RegisterTemplate(38978)] = 96;

            // This is the second write for 33004. If it yields the same string as the write two
            // lines up, 97 replaces 95 here, without any error.
            windowCollection[StubSettings.RegisterTemplate(33004)] = 97;

            windowCollection[StubSettings.RegisterTemplate(33017)] = 98;

            windowCollection[StubSettings.RegisterTemplate(32725)] = 99;

            windowCollection[StubSettings.RegisterTemplate(33046)] = 100;

            windowCollection[StubSettings.RegisterTemplate(33127)] = 101;

            windowCollection[StubSettings.RegisterTemplate(32924)] = 102;

            windowCollection[StubSettings.RegisterTemplate(32937)] = 103;

            windowCollection[StubSettings.RegisterTemplate(33214)] = 104;

            windowCollection[StubSettings.RegisterTemplate(33144)] = 105;

            windowCollection[StubSettings.RegisterTemplate(34238)] = 106;

            windowCollection[StubSettings.RegisterTemplate(32845)] = 107;

            windowCollection[StubSettings.RegisterTemplate(33446)] = 108;

            // The third write for 33004 stores 109. Under the overwrite rule, 97 is replaced in
            // turn.
            windowCollection[StubSettings.RegisterTemplate(33004)] = 109;

            windowCollection[StubSettings.RegisterTemplate(34351)] = 110;

            windowCollection[StubSettings.RegisterTemplate(33004)] = 111;

            // 111 on the line above and 112 here both go to the 33004 argument. Back to back like
            // this, with equal strings, the first is gone as soon as the second is written.
            windowCollection[StubSettings.RegisterTemplate(33004)] = 112;

            windowCollection[StubSettings.RegisterTemplate(32495)] = 113;

            // 32000 gives 114. It appears only once among the arguments, so its entry is not
            // overwritten later, unless another argument returns the same string.
            windowCollection[StubSettings.RegisterTemplate(32000)] = 114;

            windowCollection[StubSettings.RegisterTemplate(32793)] = 115;

            windowCollection[StubSettings.RegisterTemplate(33071)] = 116;

            // Another write for 33004, storing 117. It is not the last one, so under the overwrite
            // rule this value also gives way to a later line.
            windowCollection[StubSettings.RegisterTemplate(33004)] = 117;

            windowCollection[StubSettings.RegisterTemplate(32911)] = 118;

            windowCollection[StubSettings.RegisterTemplate(33379)] = 119;

            windowCollection[StubSettings.RegisterTemplate(33235)] = 120;

            windowCollection[StubSettings.RegisterTemplate(33599)] = 121;

            windowCollection[StubSettings.RegisterTemplate(34703)] = 122;

            windowCollection[StubSettings.RegisterTemplate(32872)] = 123;

            windowCollection[StubSettings.RegisterTemplate(33524)] = 124;

            // This is the last write for 33004. With equal strings, 125 is the value that stays
            // for that key after the method finishes.
            windowCollection[StubSettings.RegisterTemplate(33004)] = 125;

            windowCollection[StubSettings.RegisterTemplate(34816)] = 126;

            windowCollection[StubSettings.RegisterTemplate(34332)] = 127;

            windowCollection[StubSettings.RegisterTemplate(32654)] = 128;

            windowCollection[StubSettings.RegisterTemplate(32675)] = 129;

            windowCollection[StubSettings.RegisterTemplate(32684)] = 130;

            windowCollection[StubSettings.RegisterTemplate(32753)] = 131;

            windowCollection[StubSettings.RegisterTemplate(32718)] = 132;

            windowCollection[StubSettings.RegisterTemplate(33704)] = 133;

            windowCollection[StubSettings.RegisterTemplate(32738)] = 134;

            windowCollection[StubSettings.RegisterTemplate(33289)] = 135;

            windowCollection[StubSettings.RegisterTemplate(33880)] = 136;

            windowCollection[StubSettings.RegisterTemplate(33397)] = 137;

            windowCollection[StubSettings.RegisterTemplate(32818)] = 138;

            windowCollection[StubSettings.RegisterTemplate(33573)] = 139;

            // 32098 was passed once before, with 13. If both calls return the same string, 140
            // replaces 13 here, and 13 is no longer held by that key.
            windowCollection[StubSettings.RegisterTemplate(32098)] = 140;

            windowCollection[StubSettings.RegisterTemplate(33797)] = 141;

            windowCollection[StubSettings.RegisterTemplate(33246)] = 142;

            windowCollection[StubSettings.RegisterTemplate(33723)] = 143;

            windowCollection[StubSettings.RegisterTemplate(33640)] = 144;

            windowCollection[StubSettings.RegisterTemplate(33774)] = 145;

            windowCollection[StubSettings.RegisterTemplate(33853)] = 146;

            windowCollection[StubSettings.RegisterTemplate(33203)] = 147;

            windowCollection[StubSettings.RegisterTemplate(33594)] = 148;

            windowCollection[StubSettings.RegisterTemplate(32985)] = 149;

            windowCollection[StubSettings.RegisterTemplate(32956)] = 150;

            windowCollection[StubSettings.RegisterTemplate(33315)] = 151;

            windowCollection[StubSettings.RegisterTemplate(33550)] = 152;

            windowCollection[StubSettings.RegisterTemplate(33451)] = 153;

            windowCollection[StubSettings.RegisterTemplate(33098)] = 154;

            windowCollection[StubSettings.RegisterTemplate(33670)] = 155;

            windowCollection[StubSettings.RegisterTemplate(33625)] = 156;

            windowCollection[StubSettings.RegisterTemplate(33747)] = 157;

            windowCollection[StubSettings.RegisterTemplate(33167)] = 158;

            // The remaining lines keep the same position-based numbering. From 159 upwards, each
            // value is still one more than the line before, whatever argument is passed.
            windowCollection[StubSettings.RegisterTemplate(33954)] = 159;

            windowCollection[StubSettings.RegisterTemplate(33899)] = 160;

            windowCollection[StubSettings.RegisterTemplate(33912)] = 161;

            windowCollection[StubSettings.RegisterTemplate(33978)] = 162;

            windowCollection[StubSettings.RegisterTemplate(33935)] = 163;

            windowCollection[StubSettings.RegisterTemplate(33967)] = 164;

            windowCollection[StubSettings.RegisterTemplate(33392)] = 165;

            windowCollection[StubSettings.RegisterTemplate(33991)] = 166;

            windowCollection[StubSettings.RegisterTemplate(34063)] = 167;

            windowCollection[StubSettings.RegisterTemplate(34008)] = 168;

            windowCollection[StubSettings.RegisterTemplate(34021)] = 169;

            windowCollection[StubSettings.RegisterTemplate(34044)] = 170;

            windowCollection[StubSettings.RegisterTemplate(34131)] = 171;

            windowCollection[StubSettings.RegisterTemplate(34076)] = 172;

            windowCollection[StubSettings.RegisterTemplate(34089)] = 173;

            windowCollection[StubSettings.RegisterTemplate(34112)] = 174;

            windowCollection[StubSettings.RegisterTemplate(33618)] = 175;

            windowCollection[StubSettings.RegisterTemplate(34144)] = 176;

            windowCollection[StubSettings.RegisterTemplate(34212)] = 177;

            windowCollection[StubSettings.RegisterTemplate(34157)] = 178;

            windowCollection[StubSettings.RegisterTemplate(34170)] = 179;

            windowCollection[StubSettings.RegisterTemplate(34225)] = 180;

            windowCollection[StubSettings.RegisterTemplate(34193)] = 181;

            windowCollection[StubSettings.RegisterTemplate(33836)] = 182;

            windowCollection[StubSettings.RegisterTemplate(33433)] = 183;

            windowCollection[StubSettings.RegisterTemplate(34306)] = 184;

            windowCollection[StubSettings.RegisterTemplate(34251)] = 185;

            windowCollection[StubSettings.RegisterTemplate(34264)] = 186;

            windowCollection[StubSettings.RegisterTemplate(34287)] = 187;

            windowCollection[StubSettings.RegisterTemplate(34319)] = 188;

            windowCollection[StubSettings.RegisterTemplate(33659)] = 189;

            windowCollection[StubSettings.RegisterTemplate(33529)] = 190;

            windowCollection[StubSettings.RegisterTemplate(34419)] = 191;

            windowCollection[StubSettings.RegisterTemplate(34364)] = 192;

            // 193 follows 192 from the line above. The arguments in this stretch rise and fall in
            // small steps without affecting the values.
            windowCollection[StubSettings.RegisterTemplate(34377)] = 193;

            windowCollection[StubSettings.RegisterTemplate(34443)] = 194;

            windowCollection[StubSettings.RegisterTemplate(34400)] = 195;

            windowCollection[StubSettings.RegisterTemplate(34432)] = 196;

            windowCollection[StubSettings.RegisterTemplate(33476)] = 197;

            windowCollection[StubSettings.RegisterTemplate(34456)] = 198;

            windowCollection[StubSettings.RegisterTemplate(34528)] = 199;

            windowCollection[StubSettings.RegisterTemplate(34473)] = 200;

            windowCollection[StubSettings.RegisterTemplate(34486)] = 201;

            windowCollection[StubSettings.RegisterTemplate(34509)] = 202;

            windowCollection[StubSettings.RegisterTemplate(34596)] = 203;

            windowCollection[StubSettings.RegisterTemplate(34541)] = 204;

            windowCollection[StubSettings.RegisterTemplate(34554)] = 205;

            windowCollection[StubSettings.RegisterTemplate(34577)] = 206;

            windowCollection[StubSettings.RegisterTemplate(33829)] = 207;

            windowCollection[StubSettings.RegisterTemplate(34609)] = 208;

            windowCollection[StubSettings.RegisterTemplate(34677)] = 209;

            windowCollection[StubSettings.RegisterTemplate(34622)] = 210;

            windowCollection[StubSettings.RegisterTemplate(34635)] = 211;

            windowCollection[StubSettings.RegisterTemplate(34690)] = 212;

            windowCollection[StubSettings.RegisterTemplate(34658)] = 213;

            // 33691 stores 214. Each argument from here to the end of the method appears only once
            // in the list.
            windowCollection[StubSettings.RegisterTemplate(33691)] = 214;

            windowCollection[StubSettings.RegisterTemplate(33511)] = 215;

            windowCollection[StubSettings.RegisterTemplate(34771)] = 216;

            windowCollection[StubSettings.RegisterTemplate(34716)] = 217;

            windowCollection[StubSettings.RegisterTemplate(34729)] = 218;

            windowCollection[StubSettings.RegisterTemplate(34752)] = 219;

            windowCollection[StubSettings.RegisterTemplate(34784)] = 220;

            windowCollection[StubSettings.RegisterTemplate(33736)] = 221;

            // This is the final assignment, so 222 is the highest value stored. The map holds at
            // most 223 entries, and exactly 223 only if all returned strings differ. If equal
            // arguments give equal strings, the repeats of 33004 and 32098 alone keep the count
            // below that.
            windowCollection[StubSettings.RegisterTemplate(34797)] = 222;
        }

    }
}
