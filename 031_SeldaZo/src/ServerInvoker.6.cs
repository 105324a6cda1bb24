/*
 * Builds one string-to-integer lookup table in the static namesHandle field of ServerInvoker.
 * ViewToolbar runs ReferenceAttribute.CopyFunction over a fixed sequence of integer arguments and
 * pairs each returned string with a literal code from 0 to 223, in the order the lines appear.
 * Each call allocates a fresh dictionary and then makes 224 writes, so the table holds exactly
 * what the last call produced. Some arguments are repeated, so later lines can replace earlier
 * ones, and the finished table may hold fewer than 224 keys.
 */
namespace SeldaZo
{
    internal partial class ServerInvoker : ConditionSerializer
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is on namesHandle. It must run
        /// before any lookup that expects the table to be filled, because until then the field
        /// keeps whatever it held before. Calling it again rebuilds the table from scratch instead
        /// of adding to it, and gives the same contents only if CopyFunction returns the same
        /// strings for the same arguments.
        /// </summary>
        static void ViewToolbar()
        {
            // A new dictionary is created rather than the old one cleared, so code still holding a
            // reference to the previous table keeps its old entries while namesHandle points at
            // the new one. No comparer is passed, so keys match by the default ordinal,
            // case-sensitive string equality: a string differing from a stored key only in letter
            // case will not be found.
            namesHandle = new System.Collections.Generic.Dictionary<string, int>();
            // Every line uses the indexer setter, not Add. Add would throw on a key already
            // present; the setter replaces the stored value, and that decides the outcome of the
            // repeated arguments further down. A null key would still throw ArgumentNullException,
            // stopping the build partway with only the earlier entries written.
            namesHandle[ReferenceAttribute.CopyFunction(31891)] = 0;
            namesHandle[ReferenceAttribute.CopyFunction(31902)] = 1;
            namesHandle[ReferenceAttribute.CopyFunction(31915)] = 2;
            namesHandle[ReferenceAttribute.CopyFunction(31932)] = 3;
            namesHandle[ReferenceAttribute.CopyFunction(31953)] = 4;
            namesHandle[ReferenceAttribute.CopyFunction(31966)] = 5;
            namesHandle[ReferenceAttribute.CopyFunction(31981)] = 6;
            // The arguments do not rise in step with the codes; the code each string receives is
            // set only by the literal on its own line. Reordering lines changes no code, but it
            // does change which of two equal keys is written last and so which code survives.
            namesHandle[ReferenceAttribute.CopyFunction(32770)] = 7;
            namesHandle[ReferenceAttribute.CopyFunction(32021)] = 8;
            namesHandle[ReferenceAttribute.CopyFunction(32040)] = 9;
            namesHandle[ReferenceAttribute.CopyFunction(32061)] = 10;
            namesHandle[ReferenceAttribute.CopyFunction(32078)] = 11;
            namesHandle[ReferenceAttribute.CopyFunction(32087)] = 12;
            // Argument 32098 is passed again on the line that gives code 140. If both calls return
            // the same string, this entry with code 13 is replaced there, and a lookup of that
            // string yields 140, not 13.
            namesHandle[ReferenceAttribute.CopyFunction(32098)] = 13;
            namesHandle[ReferenceAttribute.CopyFunction(32111)] = 14;
            namesHandle[ReferenceAttribute.CopyFunction(32124)] = 15;
            namesHandle[ReferenceAttribute.CopyFunction(32135)] = 16;
            namesHandle[ReferenceAttribute.CopyFunction(32144)] = 17;
            namesHandle[ReferenceAttribute.CopyFunction(32151)] = 18;
            namesHandle[ReferenceAttribute.CopyFunction(32158)] = 19;
            namesHandle[ReferenceAttribute.CopyFunction(32169)] = 20;
            namesHandle[ReferenceAttribute.CopyFunction(32178)] = 21;
            namesHandle[ReferenceAttribute.CopyFunction(32187)] = 22;
            namesHandle[ReferenceAttribute.CopyFunction(32194)] = 23;
            namesHandle[ReferenceAttribute.CopyFunction(32205)] = 24;
            namesHandle[ReferenceAttribute.CopyFunction(32216)] = 25;
            namesHandle[ReferenceAttribute.CopyFunction(32225)] = 26;
            namesHandle[ReferenceAttribute.CopyFunction(32236)] = 27;
            namesHandle[ReferenceAttribute.CopyFunction(32255)] = 28;
            namesHandle[ReferenceAttribute.CopyFunction(32264)] = 29;
            namesHandle[ReferenceAttribute.CopyFunction(32275)] = 30;
            namesHandle[ReferenceAttribute.CopyFunction(32290)] = 31;
            namesHandle[ReferenceAttribute.CopyFunction(32307)] = 32;
            namesHandle[ReferenceAttribute.CopyFunction(32312)] = 33;
            namesHandle[ReferenceAttribute.CopyFunction(32315)] = 34;
            namesHandle[ReferenceAttribute.CopyFunction(32318)] = 35;
            namesHandle[ReferenceAttribute.CopyFunction(32321)] = 36;
            namesHandle[ReferenceAttribute.CopyFunction(32324)] = 37;
            namesHandle[ReferenceAttribute.CopyFunction(32327)] = 38;
            namesHandle[ReferenceAttribute.CopyFunction(32330)] = 39;
            namesHandle[ReferenceAttribute.CopyFunction(166)] = 40;
            namesHandle[ReferenceAttribute.CopyFunction(32333)] = 41;
            namesHandle[ReferenceAttribute.CopyFunction(32336)] = 42;
            namesHandle[ReferenceAttribute.CopyFunction(32339)] = 43;
            namesHandle[ReferenceAttribute.CopyFunction(32342)] = 44;
            namesHandle[ReferenceAttribute.CopyFunction(32345)] = 45;
            namesHandle[ReferenceAttribute.CopyFunction(32348)] = 46;
            namesHandle[ReferenceAttribute.CopyFunction(32351)] = 47;
            namesHandle[ReferenceAttribute.CopyFunction(32354)] = 48;
            namesHandle[ReferenceAttribute.CopyFunction(32357)] = 49;
            namesHandle[ReferenceAttribute.CopyFunction(32360)] = 50;
            namesHandle[ReferenceAttribute.CopyFunction(32363)] = 51;
            namesHandle[ReferenceAttribute.CopyFunction(32366)] = 52;
            namesHandle[ReferenceAttribute.CopyFunction(32369)] = 53;
            namesHandle[ReferenceAttribute.CopyFunction(163)] = 54;
            namesHandle[ReferenceAttribute.CopyFunction(32372)] = 55;
            namesHandle[ReferenceAttribute.CopyFunction(32375)] = 56;
            namesHandle[ReferenceAttribute.CopyFunction(32378)] = 57;
            namesHandle[ReferenceAttribute.CopyFunction(32381)] = 58;
            namesHandle[ReferenceAttribute.CopyFunction(32384)] = 59;
            namesHandle[ReferenceAttribute.CopyFunction(32407)] = 60;
            namesHandle[ReferenceAttribute.CopyFunction(32426)] = 61;
            namesHandle[ReferenceAttribute.CopyFunction(32451)] = 62;
            namesHandle[ReferenceAttribute.CopyFunction(32474)] = 63;
            namesHandle[ReferenceAttribute.CopyFunction(33192)] = 64;
            namesHandle[ReferenceAttribute.CopyFunction(32514)] = 65;
            namesHandle[ReferenceAttribute.CopyFunction(32517)] = 66;
            namesHandle[ReferenceAttribute.CopyFunction(32520)] = 67;
            namesHandle[ReferenceAttribute.CopyFunction(30634)] = 68;
            namesHandle[ReferenceAttribute.CopyFunction(32523)] = 69;
            namesHandle[ReferenceAttribute.CopyFunction(32526)] = 70;
            namesHandle[ReferenceAttribute.CopyFunction(31032)] = 71;
            namesHandle[ReferenceAttribute.CopyFunction(32529)] = 72;
            namesHandle[ReferenceAttribute.CopyFunction(32532)] = 73;
            namesHandle[ReferenceAttribute.CopyFunction(32535)] = 74;
            namesHandle[ReferenceAttribute.CopyFunction(32538)] = 75;
            namesHandle[ReferenceAttribute.CopyFunction(32541)] = 76;
            namesHandle[ReferenceAttribute.CopyFunction(32544)] = 77;
            namesHandle[ReferenceAttribute.CopyFunction(32547)] = 78;
            namesHandle[ReferenceAttribute.CopyFunction(32550)] = 79;
            namesHandle[ReferenceAttribute.CopyFunction(32553)] = 80;
            namesHandle[ReferenceAttribute.CopyFunction(32556)] = 81;
            namesHandle[ReferenceAttribute.CopyFunction(32559)] = 82;
            namesHandle[ReferenceAttribute.CopyFunction(32562)] = 83;
            namesHandle[ReferenceAttribute.CopyFunction(32565)] = 84;
            namesHandle[ReferenceAttribute.CopyFunction(32568)] = 85;
            namesHandle[ReferenceAttribute.CopyFunction(32571)] = 86;
            namesHandle[ReferenceAttribute.CopyFunction(32574)] = 87;
            namesHandle[ReferenceAttribute.CopyFunction(32577)] = 88;
            namesHandle[ReferenceAttribute.CopyFunction(32580)] = 89;
            namesHandle[ReferenceAttribute.CopyFunction(32583)] = 90;
            namesHandle[ReferenceAttribute.CopyFunction(32586)] = 91;
            namesHandle[ReferenceAttribute.CopyFunction(32605)] = 92;
            namesHandle[ReferenceAttribute.CopyFunction(32612)] = 93;
            namesHandle[ReferenceAttribute.CopyFunction(32633)] = 94;
            // First of seven lines passing 33004, for codes 95, 97, 109, 111, 112, 117 and 125.
            // With equal returned strings, each later write overwrites the one before, so after
            // the method ends that key maps to 125 and the other six codes in this group are held
            // by no key.
            namesHandle[ReferenceAttribute.CopyFunction(33004)] = 95;
            // A distinct argument between two 33004 writes, so code 96 is untouched by the
            // replacements around it unless CopyFunction happens to return the same string for it.
            namesHandle[ReferenceAttribute.CopyFunction(38978)] = 96;
            // Replaces the code 95 written two lines above when the strings match; 97 then stands
            // only until the next 33004 write.
            namesHandle[ReferenceAttribute.CopyFunction(33004)] = 97;
            namesHandle[ReferenceAttribute.CopyFunction(33017)] = 98;
            namesHandle[ReferenceAttribute.CopyFunction(32725)] = 99;
            namesHandle[ReferenceAttribute.CopyFunction(33046)] = 100;
            namesHandle[ReferenceAttribute.CopyFunction(33127)] = 101;
            namesHandle[ReferenceAttribute.CopyFunction(32924)] = 102;
            namesHandle[ReferenceAttribute.CopyFunction(32937)] = 103;
            namesHandle[ReferenceAttribute.CopyFunction(33214)] = 104;
            namesHandle[ReferenceAttribute.CopyFunction(33144)] = 105;
            namesHandle[ReferenceAttribute.CopyFunction(34238)] = 106;
            namesHandle[ReferenceAttribute.CopyFunction(32845)] = 107;
            namesHandle[ReferenceAttribute.CopyFunction(33446)] = 108;
            // Third write for 33004; code 97 is replaced by 109 here.
            namesHandle[ReferenceAttribute.CopyFunction(33004)] = 109;
            namesHandle[ReferenceAttribute.CopyFunction(34351)] = 110;
            namesHandle[ReferenceAttribute.CopyFunction(33004)] = 111;
            // Two consecutive writes for the same argument: 111 from the line above is replaced by
            // 112 straight away.
            namesHandle[ReferenceAttribute.CopyFunction(33004)] = 112;
            namesHandle[ReferenceAttribute.CopyFunction(32495)] = 113;
            namesHandle[ReferenceAttribute.CopyFunction(32000)] = 114;
            namesHandle[ReferenceAttribute.CopyFunction(32793)] = 115;
            namesHandle[ReferenceAttribute.CopyFunction(33071)] = 116;
            // Sixth write for 33004, replacing 112 with 117.
            namesHandle[ReferenceAttribute.CopyFunction(33004)] = 117;
            namesHandle[ReferenceAttribute.CopyFunction(32911)] = 118;
            namesHandle[ReferenceAttribute.CopyFunction(33379)] = 119;
            namesHandle[ReferenceAttribute.CopyFunction(33235)] = 120;
            namesHandle[ReferenceAttribute.CopyFunction(33599)] = 121;
            namesHandle[ReferenceAttribute.CopyFunction(34703)] = 122;
            namesHandle[ReferenceAttribute.CopyFunction(32872)] = 123;
            namesHandle[ReferenceAttribute.CopyFunction(33524)] = 124;
            // Final write for 33004, so its key ends with 125. Trace of the key count: 224 writes,
            // minus six repeats of 33004 and one repeat of 32098, leaves at most 217 distinct
            // keys, fewer if two different arguments yield the same string.
            namesHandle[ReferenceAttribute.CopyFunction(33004)] = 125;
            namesHandle[ReferenceAttribute.CopyFunction(34816)] = 126;
            namesHandle[ReferenceAttribute.CopyFunction(34332)] = 127;
            namesHandle[ReferenceAttribute.CopyFunction(32654)] = 128;
            namesHandle[ReferenceAttribute.CopyFunction(32675)] = 129;
            namesHandle[ReferenceAttribute.CopyFunction(32684)] = 130;
            namesHandle[ReferenceAttribute.CopyFunction(32753)] = 131;
            namesHandle[ReferenceAttribute.CopyFunction(32718)] = 132;
            namesHandle[ReferenceAttribute.CopyFunction(33704)] = 133;
            namesHandle[ReferenceAttribute.CopyFunction(32738)] = 134;
            namesHandle[ReferenceAttribute.CopyFunction(33289)] = 135;
            namesHandle[ReferenceAttribute.CopyFunction(33880)] = 136;
            namesHandle[ReferenceAttribute.CopyFunction(33397)] = 137;
            namesHandle[ReferenceAttribute.CopyFunction(32818)] = 138;
            namesHandle[ReferenceAttribute.CopyFunction(33573)] = 139;
            // Second use of 32098; that key finishes with 140, and code 13 is left without a key
            // when both calls return the same string.
            namesHandle[ReferenceAttribute.CopyFunction(32098)] = 140;
            namesHandle[ReferenceAttribute.CopyFunction(33797)] = 141;
            namesHandle[ReferenceAttribute.CopyFunction(33246)] = 142;
            namesHandle[ReferenceAttribute.CopyFunction(33723)] = 143;
            namesHandle[ReferenceAttribute.CopyFunction(33640)] = 144;
            namesHandle[ReferenceAttribute.CopyFunction(33774)] = 145;
            namesHandle[ReferenceAttribute.CopyFunction(33853)] = 146;
            namesHandle[ReferenceAttribute.CopyFunction(33203)] = 147;
            namesHandle[ReferenceAttribute.CopyFunction(33594)] = 148;
            namesHandle[ReferenceAttribute.CopyFunction(32985)] = 149;
            namesHandle[ReferenceAttribute.CopyFunction(32956)] = 150;
            namesHandle[ReferenceAttribute.CopyFunction(33315)] = 151;
            namesHandle[ReferenceAttribute.CopyFunction(33550)] = 152;
            namesHandle[ReferenceAttribute.CopyFunction(33451)] = 153;
            namesHandle[ReferenceAttribute.CopyFunction(33098)] = 154;
            namesHandle[ReferenceAttribute.CopyFunction(33670)] = 155;
            namesHandle[ReferenceAttribute.CopyFunction(33625)] = 156;
            namesHandle[ReferenceAttribute.CopyFunction(33747)] = 157;
            namesHandle[ReferenceAttribute.CopyFunction(33167)] = 158;
            namesHandle[ReferenceAttribute.CopyFunction(33954)] = 159;
            namesHandle[ReferenceAttribute.CopyFunction(33899)] = 160;
            // Codes are plain literals, so a new entry needs its own value chosen by hand; nothing
            // renumbers the rest. The dictionary only requires unique keys, so two different
            // strings given the same code would both look up to it, and nothing here checks for
            // that.
            namesHandle[ReferenceAttribute.CopyFunction(33912)] = 161;
            namesHandle[ReferenceAttribute.CopyFunction(33978)] = 162;
            namesHandle[ReferenceAttribute.CopyFunction(33935)] = 163;
            namesHandle[ReferenceAttribute.CopyFunction(33967)] = 164;
            namesHandle[ReferenceAttribute.CopyFunction(33392)] = 165;
            namesHandle[ReferenceAttribute.CopyFunction(33991)] = 166;
            namesHandle[ReferenceAttribute.CopyFunction(34063)] = 167;
            namesHandle[ReferenceAttribute.CopyFunction(34008)] = 168;
            namesHandle[ReferenceAttribute.CopyFunction(34021)] = 169;
            namesHandle[ReferenceAttribute.CopyFunction(34044)] = 170;
            namesHandle[ReferenceAttribute.CopyFunction(34131)] = 171;
            namesHandle[ReferenceAttribute.CopyFunction(34076)] = 172;
            namesHandle[ReferenceAttribute.CopyFunction(34089)] = 173;
            namesHandle[ReferenceAttribute.CopyFunction(34112)] = 174;
            namesHandle[ReferenceAttribute.CopyFunction(33618)] = 175;
            namesHandle[ReferenceAttribute.CopyFunction(34144)] = 176;
            namesHandle[ReferenceAttribute.CopyFunction(34212)] = 177;
            namesHandle[ReferenceAttribute.CopyFunction(34157)] = 178;
            namesHandle[ReferenceAttribute.CopyFunction(34170)] = 179;
            namesHandle[ReferenceAttribute.CopyFunction(34225)] = 180;
            namesHandle[ReferenceAttribute.CopyFunction(34193)] = 181;
            namesHandle[ReferenceAttribute.CopyFunction(33836)] = 182;
            namesHandle[ReferenceAttribute.CopyFunction(33433)] = 183;
            namesHandle[ReferenceAttribute.CopyFunction(34306)] = 184;
            namesHandle[ReferenceAttribute.CopyFunction(34251)] = 185;
            namesHandle[ReferenceAttribute.CopyFunction(34264)] = 186;
            namesHandle[ReferenceAttribute.CopyFunction(34287)] = 187;
            namesHandle[ReferenceAttribute.CopyFunction(34319)] = 188;
            namesHandle[ReferenceAttribute.CopyFunction(33659)] = 189;
            namesHandle[ReferenceAttribute.CopyFunction(33529)] = 190;
            // Values here keep climbing by one per line, so the position of a line in the sequence
            // and its code still agree; keeping that pattern makes a missing or doubled literal
            // easy to spot.
            namesHandle[ReferenceAttribute.CopyFunction(34419)] = 191;
            namesHandle[ReferenceAttribute.CopyFunction(34364)] = 192;
            namesHandle[ReferenceAttribute.CopyFunction(34377)] = 193;
            namesHandle[ReferenceAttribute.CopyFunction(34443)] = 194;
            namesHandle[ReferenceAttribute.CopyFunction(34400)] = 195;
            namesHandle[ReferenceAttribute.CopyFunction(34432)] = 196;
            namesHandle[ReferenceAttribute.CopyFunction(33476)] = 197;
            namesHandle[ReferenceAttribute.CopyFunction(34456)] = 198;
            namesHandle[ReferenceAttribute.CopyFunction(34528)] = 199;
            namesHandle[ReferenceAttribute.CopyFunction(34473)] = 200;
            namesHandle[ReferenceAttribute.CopyFunction(34486)] = 201;
            namesHandle[ReferenceAttribute.CopyFunction(34509)] = 202;
            namesHandle[ReferenceAttribute.CopyFunction(34596)] = 203;
            namesHandle[ReferenceAttribute.CopyFunction(34541)] = 204;
            namesHandle[ReferenceAttribute.CopyFunction(34554)] = 205;
            namesHandle[ReferenceAttribute.CopyFunction(34577)] = 206;
            namesHandle[ReferenceAttribute.CopyFunction(33829)] = 207;
            namesHandle[ReferenceAttribute.CopyFunction(34609)] = 208;
            namesHandle[ReferenceAttribute.CopyFunction(34677)] = 209;
            namesHandle[ReferenceAttribute.CopyFunction(34622)] = 210;
            namesHandle[ReferenceAttribute.CopyFunction(34635)] = 211;
            namesHandle[ReferenceAttribute.CopyFunction(34690)] = 212;
            namesHandle[ReferenceAttribute.CopyFunction(34658)] = 213;
            namesHandle[ReferenceAttribute.CopyFunction(33691)] = 214;
            namesHandle[ReferenceAttribute.CopyFunction(33511)] = 215;
            namesHandle[ReferenceAttribute.CopyFunction(34771)] = 216;
            namesHandle[ReferenceAttribute.CopyFunction(34716)] = 217;
            namesHandle[ReferenceAttribute.CopyFunction(34729)] = 218;
            namesHandle[ReferenceAttribute.CopyFunction(34752)] = 219;
            namesHandle[ReferenceAttribute.CopyFunction(34784)] = 220;
            namesHandle[ReferenceAttribute.CopyFunction(33736)] = 221;
            namesHandle[ReferenceAttribute.CopyFunction(34797)] = 222;
            // Last write, code 223, the highest value in the table. Nothing after it validates the
            // result, so the dictionary's Count and the set of reachable codes reflect exactly the
            // writes above, including every replacement.
            namesHandle[ReferenceAttribute.CopyFunction(33818)] = 223;
        }
    }
}
