/*
 * Builds a lookup table from strings to small integer codes. RemoveVector puts a new
 * Dictionary<string, int> in the static nodeCollection field and fills it. For each entry it calls
 * ComponentLoader.AttachToolbar with a fixed integer, uses the returned string as the key, and
 * stores the entry's position, 0 through 222, as the value. Every write goes through the
 * dictionary indexer, so a key produced more than once keeps only the value of its last write.
 * Lookups against nodeCollection see this table only after the method has run.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    partial class TreeNodeHelper : ControlConverter
    {
        /// <summary>
        /// Static, and private because it has no access modifier, so only code inside
        /// TreeNodeHelper can call it. It takes no arguments and returns nothing. Its whole effect
        /// is the new value of nodeCollection, plus whatever AttachToolbar does on each of its 223
        /// calls. Calling it again rebuilds the table from scratch and repeats all 223 calls.
        /// </summary>
        static void RemoveVector()
        {
            // The new dictionary is stored in the field before any entry is added. If an
            // AttachToolbar call throws partway through, nodeCollection keeps only the entries
            // added up to that point, and the dictionary it held before is already gone. No
            // comparer is passed, so keys use the default ordinal, case-sensitive string equality.
            // Two strings that differ only in letter case become separate entries.
            nodeCollection = new System.Collections.Generic.Dictionary<string, int>();
            // Every line has the same shape: the integer passed to AttachToolbar selects the key,
            // and the literal on the right is the code stored for it. Codes rise by one per line,
            // so each line's code equals its position counted from zero. The indexer setter adds a
            // missing key or overwrites an existing one and never throws on a repeat. It does
            // throw ArgumentNullException if AttachToolbar returns null.
            nodeCollection[ComponentLoader.AttachToolbar(30922)] = 0;
            nodeCollection[ComponentLoader.AttachToolbar(30933)] = 1;
            nodeCollection[ComponentLoader.AttachToolbar(30946)] = 2;
            nodeCollection[ComponentLoader.AttachToolbar(30963)] = 3;
            nodeCollection[ComponentLoader.AttachToolbar(30984)] = 4;
            nodeCollection[ComponentLoader.AttachToolbar(30997)] = 5;
            nodeCollection[ComponentLoader.AttachToolbar(31012)] = 6;
            nodeCollection[ComponentLoader.AttachToolbar(31807)] = 7;
            nodeCollection[ComponentLoader.AttachToolbar(31052)] = 8;
            nodeCollection[ComponentLoader.AttachToolbar(31071)] = 9;
            nodeCollection[ComponentLoader.AttachToolbar(31092)] = 10;
            nodeCollection[ComponentLoader.AttachToolbar(31109)] = 11;
            nodeCollection[ComponentLoader.AttachToolbar(31118)] = 12;
            nodeCollection[ComponentLoader.AttachToolbar(31129)] = 13;
            nodeCollection[ComponentLoader.AttachToolbar(31142)] = 14;
            nodeCollection[ComponentLoader.AttachToolbar(31155)] = 15;
            nodeCollection[ComponentLoader.AttachToolbar(31166)] = 16;
            nodeCollection[ComponentLoader.AttachToolbar(31175)] = 17;
            nodeCollection[ComponentLoader.AttachToolbar(31182)] = 18;
            nodeCollection[ComponentLoader.AttachToolbar(31189)] = 19;
            nodeCollection[ComponentLoader.AttachToolbar(31200)] = 20;
            nodeCollection[ComponentLoader.AttachToolbar(31209)] = 21;
            nodeCollection[ComponentLoader.AttachToolbar(31218)] = 22;
            nodeCollection[ComponentLoader.AttachToolbar(31225)] = 23;
            nodeCollection[ComponentLoader.AttachToolbar(31236)] = 24;
            nodeCollection[ComponentLoader.AttachToolbar(31247)] = 25;
            nodeCollection[ComponentLoader.AttachToolbar(31256)] = 26;
            nodeCollection[ComponentLoader.AttachToolbar(31267)] = 27;
            nodeCollection[ComponentLoader.AttachToolbar(31286)] = 28;
            nodeCollection[ComponentLoader.AttachToolbar(31295)] = 29;
            nodeCollection[ComponentLoader.AttachToolbar(31306)] = 30;
            nodeCollection[ComponentLoader.AttachToolbar(31321)] = 31;
            nodeCollection[ComponentLoader.AttachToolbar(31338)] = 32;
            nodeCollection[ComponentLoader.AttachToolbar(31343)] = 33;
            nodeCollection[ComponentLoader.AttachToolbar(31346)] = 34;
            nodeCollection[ComponentLoader.AttachToolbar(31349)] = 35;
            nodeCollection[ComponentLoader.AttachToolbar(31352)] = 36;
            nodeCollection[ComponentLoader.AttachToolbar(31355)] = 37;
            nodeCollection[ComponentLoader.AttachToolbar(31358)] = 38;
            nodeCollection[ComponentLoader.AttachToolbar(31361)] = 39;
            // The argument 166 is far below its neighbours but is handled the same way. Nothing
            // here depends on the arguments being ordered or close together, only on the string
            // each call returns.
            nodeCollection[ComponentLoader.AttachToolbar(166)] = 40;
            nodeCollection[ComponentLoader.AttachToolbar(31364)] = 41;
            nodeCollection[ComponentLoader.AttachToolbar(31367)] = 42;
            nodeCollection[ComponentLoader.AttachToolbar(31370)] = 43;
            nodeCollection[ComponentLoader.AttachToolbar(31373)] = 44;
            nodeCollection[ComponentLoader.AttachToolbar(31376)] = 45;
            nodeCollection[ComponentLoader.AttachToolbar(31379)] = 46;
            nodeCollection[ComponentLoader.AttachToolbar(31382)] = 47;
            nodeCollection[ComponentLoader.AttachToolbar(31385)] = 48;
            nodeCollection[ComponentLoader.AttachToolbar(31388)] = 49;
            nodeCollection[ComponentLoader.AttachToolbar(31391)] = 50;
            nodeCollection[ComponentLoader.AttachToolbar(31394)] = 51;
            nodeCollection[ComponentLoader.AttachToolbar(31397)] = 52;
            nodeCollection[ComponentLoader.AttachToolbar(31400)] = 53;
            // Like 166 above, 163 stands apart from the surrounding arguments, yet its result is
            // stored under code 54 like any other line.
            nodeCollection[ComponentLoader.AttachToolbar(163)] = 54;
            nodeCollection[ComponentLoader.AttachToolbar(31403)] = 55;
            nodeCollection[ComponentLoader.AttachToolbar(31406)] = 56;
            nodeCollection[ComponentLoader.AttachToolbar(31409)] = 57;
            nodeCollection[ComponentLoader.AttachToolbar(31412)] = 58;
            nodeCollection[ComponentLoader.AttachToolbar(31415)] = 59;
            nodeCollection[ComponentLoader.AttachToolbar(31438)] = 60;
            nodeCollection[ComponentLoader.AttachToolbar(31457)] = 61;
            nodeCollection[ComponentLoader.AttachToolbar(31482)] = 62;
            nodeCollection[ComponentLoader.AttachToolbar(31505)] = 63;
            nodeCollection[ComponentLoader.AttachToolbar(32229)] = 64;
            nodeCollection[ComponentLoader.AttachToolbar(31545)] = 65;
            nodeCollection[ComponentLoader.AttachToolbar(31548)] = 66;
            nodeCollection[ComponentLoader.AttachToolbar(31551)] = 67;
            nodeCollection[ComponentLoader.AttachToolbar(31554)] = 68;
            nodeCollection[ComponentLoader.AttachToolbar(31557)] = 69;
            nodeCollection[ComponentLoader.AttachToolbar(31560)] = 70;
            nodeCollection[ComponentLoader.AttachToolbar(31563)] = 71;
            nodeCollection[ComponentLoader.AttachToolbar(31566)] = 72;
            nodeCollection[ComponentLoader.AttachToolbar(31569)] = 73;
            nodeCollection[ComponentLoader.AttachToolbar(31572)] = 74;
            nodeCollection[ComponentLoader.AttachToolbar(31575)] = 75;
            nodeCollection[ComponentLoader.AttachToolbar(31578)] = 76;
            nodeCollection[ComponentLoader.AttachToolbar(31581)] = 77;
            nodeCollection[ComponentLoader.AttachToolbar(31584)] = 78;
            nodeCollection[ComponentLoader.AttachToolbar(31587)] = 79;
            nodeCollection[ComponentLoader.AttachToolbar(31590)] = 80;
            nodeCollection[ComponentLoader.AttachToolbar(31593)] = 81;
            nodeCollection[ComponentLoader.AttachToolbar(31596)] = 82;
            nodeCollection[ComponentLoader.AttachToolbar(31599)] = 83;
            nodeCollection[ComponentLoader.AttachToolbar(31602)] = 84;
            nodeCollection[ComponentLoader.AttachToolbar(31605)] = 85;
            nodeCollection[ComponentLoader.AttachToolbar(31608)] = 86;
            nodeCollection[ComponentLoader.AttachToolbar(31611)] = 87;
            nodeCollection[ComponentLoader.AttachToolbar(31614)] = 88;
            nodeCollection[ComponentLoader.AttachToolbar(31617)] = 89;
            nodeCollection[ComponentLoader.AttachToolbar(31620)] = 90;
            nodeCollection[ComponentLoader.AttachToolbar(31623)] = 91;
            nodeCollection[ComponentLoader.AttachToolbar(31642)] = 92;
            nodeCollection[ComponentLoader.AttachToolbar(31649)] = 93;
            nodeCollection[ComponentLoader.AttachToolbar(31670)] = 94;
            // 32041 is passed here for code 95 and again for codes 97, 109, 111, 112, 117 and 125.
            // If AttachToolbar returns the same string whenever it gets the same argument, these
            // seven lines write one key, and each later write replaces the earlier value.
            nodeCollection[ComponentLoader.AttachToolbar(32041)] = 95;
            nodeCollection[ComponentLoader.AttachToolbar(38015)] = 96;
            // Traced in order under that assumption, the key from 32041 holds 95, then 97 after
            // this line, then 109, 111, 112 and 117. It ends at 125, the value it keeps once the
            // method finishes. Codes 95, 97, 109, 111, 112 and 117 then end up stored under no key
            // at all.
            nodeCollection[ComponentLoader.AttachToolbar(32041)] = 97;
            nodeCollection[ComponentLoader.AttachToolbar(32054)] = 98;
            nodeCollection[ComponentLoader.AttachToolbar(31762)] = 99;
            nodeCollection[ComponentLoader.AttachToolbar(32083)] = 100;
            nodeCollection[ComponentLoader.AttachToolbar(32164)] = 101;
            nodeCollection[ComponentLoader.AttachToolbar(31961)] = 102;
            nodeCollection[ComponentLoader.AttachToolbar(31974)] = 103;
            nodeCollection[ComponentLoader.AttachToolbar(32251)] = 104;
            nodeCollection[ComponentLoader.AttachToolbar(32181)] = 105;
            nodeCollection[ComponentLoader.AttachToolbar(33275)] = 106;
            nodeCollection[ComponentLoader.AttachToolbar(31882)] = 107;
            nodeCollection[ComponentLoader.AttachToolbar(32483)] = 108;
            // Another repeat of 32041. Under the same assumption this write replaces 97 with 109
            // for that key rather than adding an entry, so the dictionary's Count stays below the
            // number of lines.
            nodeCollection[ComponentLoader.AttachToolbar(32041)] = 109;
            nodeCollection[ComponentLoader.AttachToolbar(33388)] = 110;
            nodeCollection[ComponentLoader.AttachToolbar(32041)] = 111;
            nodeCollection[ComponentLoader.AttachToolbar(32041)] = 112;
            nodeCollection[ComponentLoader.AttachToolbar(31526)] = 113;
            nodeCollection[ComponentLoader.AttachToolbar(31031)] = 114;
            nodeCollection[ComponentLoader.AttachToolbar(31830)] = 115;
            nodeCollection[ComponentLoader.AttachToolbar(32108)] = 116;
            // Here the 32041 key moves to 117; only the write of code 125 further down survives to
            // the end.
            nodeCollection[ComponentLoader.AttachToolbar(32041)] = 117;
            nodeCollection[ComponentLoader.AttachToolbar(31948)] = 118;
            nodeCollection[ComponentLoader.AttachToolbar(32416)] = 119;
            nodeCollection[ComponentLoader.AttachToolbar(32272)] = 120;
            nodeCollection[ComponentLoader.AttachToolbar(32636)] = 121;
            nodeCollection[ComponentLoader.AttachToolbar(33740)] = 122;
            nodeCollection[ComponentLoader.AttachToolbar(31909)] = 123;
            nodeCollection[ComponentLoader.AttachToolbar(32561)] = 124;
            // Last use of 32041, so under the same assumption a lookup with that string returns
            // 125 after the method ends.
            nodeCollection[ComponentLoader.AttachToolbar(32041)] = 125;
            nodeCollection[ComponentLoader.AttachToolbar(33853)] = 126;
            nodeCollection[ComponentLoader.AttachToolbar(33369)] = 127;
            nodeCollection[ComponentLoader.AttachToolbar(31691)] = 128;
            nodeCollection[ComponentLoader.AttachToolbar(31712)] = 129;
            nodeCollection[ComponentLoader.AttachToolbar(31721)] = 130;
            nodeCollection[ComponentLoader.AttachToolbar(31790)] = 131;
            nodeCollection[ComponentLoader.AttachToolbar(31755)] = 132;
            nodeCollection[ComponentLoader.AttachToolbar(32741)] = 133;
            nodeCollection[ComponentLoader.AttachToolbar(31775)] = 134;
            nodeCollection[ComponentLoader.AttachToolbar(32326)] = 135;
            nodeCollection[ComponentLoader.AttachToolbar(32917)] = 136;
            nodeCollection[ComponentLoader.AttachToolbar(32434)] = 137;
            nodeCollection[ComponentLoader.AttachToolbar(31855)] = 138;
            nodeCollection[ComponentLoader.AttachToolbar(32610)] = 139;
            // 31129 was also passed earlier, for code 13. If both calls return the same string,
            // this line overwrites that entry, so a lookup afterwards gives 140 and 13 is left
            // with no key. With the 32041 repeats, the 223 writes then leave at most 216 entries.
            // There are fewer if different arguments happen to yield equal strings.
            nodeCollection[ComponentLoader.AttachToolbar(31129)] = 140;
            nodeCollection[ComponentLoader.AttachToolbar(32834)] = 141;
            nodeCollection[ComponentLoader.AttachToolbar(32283)] = 142;
            nodeCollection[ComponentLoader.AttachToolbar(32760)] = 143;
            nodeCollection[ComponentLoader.AttachToolbar(32677)] = 144;
            nodeCollection[ComponentLoader.AttachToolbar(32811)] = 145;
            nodeCollection[ComponentLoader.AttachToolbar(32890)] = 146;
            nodeCollection[ComponentLoader.AttachToolbar(32240)] = 147;
            nodeCollection[ComponentLoader.AttachToolbar(32631)] = 148;
            nodeCollection[ComponentLoader.AttachToolbar(32022)] = 149;
            nodeCollection[ComponentLoader.AttachToolbar(31993)] = 150;
            nodeCollection[ComponentLoader.AttachToolbar(32352)] = 151;
            nodeCollection[ComponentLoader.AttachToolbar(32587)] = 152;
            nodeCollection[ComponentLoader.AttachToolbar(32488)] = 153;
            nodeCollection[ComponentLoader.AttachToolbar(32135)] = 154;
            nodeCollection[ComponentLoader.AttachToolbar(32707)] = 155;
            nodeCollection[ComponentLoader.AttachToolbar(32662)] = 156;
            nodeCollection[ComponentLoader.AttachToolbar(32784)] = 157;
            nodeCollection[ComponentLoader.AttachToolbar(32204)] = 158;
            nodeCollection[ComponentLoader.AttachToolbar(32991)] = 159;
            nodeCollection[ComponentLoader.AttachToolbar(32936)] = 160;
            nodeCollection[ComponentLoader.AttachToolbar(32949)] = 161;
            nodeCollection[ComponentLoader.AttachToolbar(33015)] = 162;
            nodeCollection[ComponentLoader.AttachToolbar(32972)] = 163;
            nodeCollection[ComponentLoader.AttachToolbar(33004)] = 164;
            nodeCollection[ComponentLoader.AttachToolbar(32429)] = 165;
            nodeCollection[ComponentLoader.AttachToolbar(33028)] = 166;
            nodeCollection[ComponentLoader.AttachToolbar(33100)] = 167;
            nodeCollection[ComponentLoader.AttachToolbar(33045)] = 168;
            nodeCollection[ComponentLoader.AttachToolbar(33058)] = 169;
            nodeCollection[ComponentLoader.AttachToolbar(33081)] = 170;
            nodeCollection[ComponentLoader.AttachToolbar(33168)] = 171;
            nodeCollection[ComponentLoader.AttachToolbar(33113)] = 172;
            nodeCollection[ComponentLoader.AttachToolbar(33126)] = 173;
            nodeCollection[ComponentLoader.AttachToolbar(33149)] = 174;
            nodeCollection[ComponentLoader.AttachToolbar(32655)] = 175;
            nodeCollection[ComponentLoader.AttachToolbar(33181)] = 176;
            nodeCollection[ComponentLoader.AttachToolbar(33249)] = 177;
            nodeCollection[ComponentLoader.AttachToolbar(33194)] = 178;
            nodeCollection[ComponentLoader.AttachToolbar(33207)] = 179;
            nodeCollection[ComponentLoader.AttachToolbar(33262)] = 180;
            nodeCollection[ComponentLoader.AttachToolbar(33230)] = 181;
            nodeCollection[ComponentLoader.AttachToolbar(32873)] = 182;
            nodeCollection[ComponentLoader.AttachToolbar(32470)] = 183;
            nodeCollection[ComponentLoader.AttachToolbar(33343)] = 184;
            nodeCollection[ComponentLoader.AttachToolbar(33288)] = 185;
            nodeCollection[ComponentLoader.AttachToolbar(33301)] = 186;
            nodeCollection[ComponentLoader.AttachToolbar(33324)] = 187;
            nodeCollection[ComponentLoader.AttachToolbar(33356)] = 188;
            nodeCollection[ComponentLoader.AttachToolbar(32696)] = 189;
            nodeCollection[ComponentLoader.AttachToolbar(32566)] = 190;
            nodeCollection[ComponentLoader.AttachToolbar(33456)] = 191;
            nodeCollection[ComponentLoader.AttachToolbar(33401)] = 192;
            nodeCollection[ComponentLoader.AttachToolbar(33414)] = 193;
            nodeCollection[ComponentLoader.AttachToolbar(33480)] = 194;
            nodeCollection[ComponentLoader.AttachToolbar(33437)] = 195;
            nodeCollection[ComponentLoader.AttachToolbar(33469)] = 196;
            nodeCollection[ComponentLoader.AttachToolbar(32513)] = 197;
            nodeCollection[ComponentLoader.AttachToolbar(33493)] = 198;
            nodeCollection[ComponentLoader.AttachToolbar(33565)] = 199;
            nodeCollection[ComponentLoader.AttachToolbar(33510)] = 200;
            nodeCollection[ComponentLoader.AttachToolbar(33523)] = 201;
            nodeCollection[ComponentLoader.AttachToolbar(33546)] = 202;
            nodeCollection[ComponentLoader.AttachToolbar(33633)] = 203;
            nodeCollection[ComponentLoader.AttachToolbar(33578)] = 204;
            nodeCollection[ComponentLoader.AttachToolbar(33591)] = 205;
            nodeCollection[ComponentLoader.AttachToolbar(33614)] = 206;
            nodeCollection[ComponentLoader.AttachToolbar(32866)] = 207;
            nodeCollection[ComponentLoader.AttachToolbar(33646)] = 208;
            nodeCollection[ComponentLoader.AttachToolbar(33714)] = 209;
            nodeCollection[ComponentLoader.AttachToolbar(33659)] = 210;
            nodeCollection[ComponentLoader.AttachToolbar(33672)] = 211;
            nodeCollection[ComponentLoader.AttachToolbar(33727)] = 212;
            nodeCollection[ComponentLoader.AttachToolbar(33695)] = 213;
            nodeCollection[ComponentLoader.AttachToolbar(32728)] = 214;
            nodeCollection[ComponentLoader.AttachToolbar(32548)] = 215;
            nodeCollection[ComponentLoader.AttachToolbar(33808)] = 216;
            nodeCollection[ComponentLoader.AttachToolbar(33753)] = 217;
            nodeCollection[ComponentLoader.AttachToolbar(33766)] = 218;
            nodeCollection[ComponentLoader.AttachToolbar(33789)] = 219;
            nodeCollection[ComponentLoader.AttachToolbar(33821)] = 220;
            nodeCollection[ComponentLoader.AttachToolbar(32773)] = 221;
            // Last entry, so every stored code lies between 0 and 222; no int outside that range
            // is ever stored here. Dictionary enumeration order is not guaranteed, so code that
            // needs entries in code order must sort by value rather than rely on iterating the
            // dictionary.
            nodeCollection[ComponentLoader.AttachToolbar(33834)] = 222;
        }
    }
}
